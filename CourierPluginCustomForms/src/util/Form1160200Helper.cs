/*
 * Builds and maintains the review grids of the 1160200 form: the getRow*Data methods turn one XML
 * row element into an object array for a grid row, with the status as its last cell.
 * fixGridControls rewires a grid's toolbar. The added buttons change the status of selected
 * unprocessed rows, recolour them and refresh the tab counters. The status strings are shared keys
 * across the code: the last cell of every row holds one, both colour tables are indexed by it, and
 * updateTabHeaders and the selection handler compare against it.
 */
using MelveLin.util;
using Courier.NET.VisualComponents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.GUI;
using System.Drawing;
using MelveLin.GUI;
using MelveLin;

namespace CourierPluginCustomForms.util {
	public class Form1160200Helper {
		/// <summary>
		/// Row background per status; onChangeRowStateBtnClick and updateGridRowColors index it
		/// directly, so any status written to a row must be a key here.
		/// </summary>
		public static readonly Dictionary<string, Color> StateColors = new Dictionary<string, Color> {
			{ STATE_NON_PROCESSED, Color.White },
			{ STATE_IN_PROGRESS, Color.DarkOrange },
			{ STATE_ALL_CORRECT, Color.LightGreen },
			{ STATE_DIFFERENCE, Color.HotPink },
			{ STATE_EXCLUDED, Color.DarkRed },
			{ STATE_ABSENT, Color.Gray }
		};

		/// <summary>
		/// Background used while a row is selected, keyed by the same status strings as
		/// StateColors.
		/// </summary>
		public static readonly Dictionary<string, Color> SelectionStateColors = new Dictionary<string, Color> {
			{ STATE_NON_PROCESSED, Color.DodgerBlue },
			{ STATE_ALL_CORRECT, Color.LimeGreen },
			{ STATE_IN_PROGRESS, Color.Coral },
			{ STATE_DIFFERENCE, Color.Crimson },
			{ STATE_EXCLUDED, Color.Red },
			{ STATE_ABSENT, Color.LightGray }
		};

		public const string STATE_NON_PROCESSED = "Не обработан";
		public const string STATE_IN_PROGRESS = "Редактирование";
		public const string STATE_ALL_CORRECT = "Соответствие";
		public const string STATE_DIFFERENCE = "Расхождение";
		public const string STATE_EXCLUDED = "Удалён";
		public const string STATE_ABSENT = "Отсутствует";

		/// <summary>
		/// Column indices into the array built by getRow8Data: eight positions, with the status
		/// last.
		/// </summary>
		public enum Columns8 {
			SERNUM = 0,
			ERRCODE,
			INN,
			SFNUMBER, //Номер счет-фактуры
			DATE, //Дата счет-фактуры
			SUMM, //Стоимость покупок по счету-фактуре с НДС, руб. коп.
			SUMMNDS, //Сумма НДС, принимаемая к вычету
			STATE
		}

		/// <summary>
		/// Column indices into the array built by getRow9Data: ten positions, with the status last.
		/// </summary>
		public enum Columns9 {
			SERNUM = 0,
			ERRCODE,
			INN,
			SFNUMBER, //Номер счет-фактуры
			DATE, //Дата счет-фактуры
			SUMM, //Стоимость продаж по счету-фактуре с НДС, руб. коп.
			SUMMNDS, //Сумма НДС, исчисленная с суммы стоимости продажи
			SUMM18, //Сумма НДС, исчисленная с суммы стоимости продажи.Расчетная ставка 18/118
			SUMM10, //Сумма НДС, исчисленная с суммы стоимости продажи.Расчетная ставка 10/110
			STATE
		}

		/// <summary>
		/// Runs a row builder and turns any exception into an error dialog plus a seven-slot array
		/// of nulls, so the caller still gets a row to add.
		/// </summary>
		private static object[] tryParse(string elName, MyDelegate f) {
			object[] ret;
			try {
				ret = f();
			} catch (Exception ex) {
				CourierGUI.Instance.showErrorMessage("Ошибка при парсинге раздела " + elName + "\r\n" + ex.Message);
				ret = new object[7];
			}
			return ret;
		}

		private struct trebRowDataBase {
			public string RowNum { get; set; }
			public string INNKPP { get; set; }
			public string ErrCode { get; set; }
		}

		/// <summary>
		/// Prefers the СведЮЛ child of orgTag and falls back to СведИП. The two ИНН attributes are
		/// concatenated, and КПП is appended after a slash only when non-empty: inn "123" with kpp
		/// "456" gives "123/456", with kpp "" just "123". The error code is taken from the first
		/// attribute of СпрКодОш.
		/// </summary>
		private static trebRowDataBase getTrebDataFromNode(XmlNode node, string orgTag) {
			//анализ ячеек ИНН/КПП
			XmlNode orgNode = null;
			orgNode = node.SelectSingleNode(orgTag + "/СведЮЛ");
			if (orgNode == null)
				orgNode = node.SelectSingleNode(orgTag + "/СведИП");

			string inn = "";
			string kpp = "";
			if (orgNode != null) {
				inn = XmlUtil.getAttrValue(orgNode, "ИННФЛ") + XmlUtil.getAttrValue(orgNode, "ИННЮЛ");
				kpp = XmlUtil.getAttrValue(orgNode, "КПП");
			}

			string errCode = "";
			orgNode = node.SelectSingleNode("СпрКодОш");
			if (orgNode != null)
				errCode = orgNode.Attributes[0].InnerText;

			var ret = new trebRowDataBase {
				INNKPP = inn + (kpp == "" ? "" : "/" + kpp),
				ErrCode = errCode,
				RowNum = XmlUtil.getAttrValue(node, "НомерПор")
			};

			return ret;
		}
		/// <summary>
		/// strNum is read from trebData, which the lambda assigns. If parsing throws before
		/// getTrebDataFromNode returns, trebData stays default and strNum is null.
		/// </summary>
		public static object[] getRow8Data(XmlNode el, out string strNum) {
			trebRowDataBase trebData = new trebRowDataBase();

			var ret = tryParse(el.Name, () => {
				trebData = getTrebDataFromNode(el, "СвПрод");
				return new object[] {
					trebData.RowNum,
					trebData.ErrCode,
					trebData.INNKPP,
					XmlUtil.getAttrValue(el, "НомСчФПрод"),
					XmlUtil.getAttrValue(el, "ДатаСчФПрод"), 
					XmlUtil.getAttrValue(el, "СтоимПокупВ"), 
					XmlUtil.getAttrValue(el, "СумНДСВыч"), 
					STATE_NON_PROCESSED 
				};
			});
			strNum = trebData.RowNum;
			return ret;
		}

		/// <summary>
		/// Same pattern as getRow8Data, but the counterparty is read from СвПокуп and the array
		/// matches Columns9.
		/// </summary>
		public static object[] getRow9Data(XmlNode el, out string strNum) {
			trebRowDataBase trebData = new trebRowDataBase();
			var ret = tryParse(el.Name, () => {
				trebData = getTrebDataFromNode(el, "СвПокуп");
				return new object[] {
					trebData.RowNum,
					trebData.ErrCode,
					trebData.INNKPP,
					XmlUtil.getAttrValue(el, "НомСчФПрод"),
					XmlUtil.getAttrValue(el, "ДатаСчФПрод"), 
					XmlUtil.getAttrValue(el, "СтоимПродСФВ"),
					XmlUtil.getAttrValue(el, "СумНДССФ20"),
					XmlUtil.getAttrValue(el, "СумНДССФ18"),
					XmlUtil.getAttrValue(el, "СумНДССФ10"),
					STATE_NON_PROCESSED 
				};
			});
			strNum = trebData.RowNum;
			return ret;
		}

		/// <summary>
		/// Shorter row: number, error code, ИНН/КПП, invoice number and date, then status.
		/// </summary>
		public static object[] getRow10Data(XmlNode el, out string strNum) {
			trebRowDataBase trebData = new trebRowDataBase();
			object[] ret = tryParse(el.Name, () => {
				trebData = getTrebDataFromNode(el, "СвПокуп");
				return new object[] {
					trebData.RowNum,
					trebData.ErrCode,
					trebData.INNKPP,
					XmlUtil.getAttrValue(el, "НомСчФПрод"),
					XmlUtil.getAttrValue(el, "ДатаСчФПрод"), 
					STATE_NON_PROCESSED 
				};
			});
			strNum = trebData.RowNum;
			return ret;
		}

		public static object[] getRow11Data(XmlNode el, out string strNum) {
			trebRowDataBase trebData = new trebRowDataBase();
			object[] ret = tryParse(el.Name, () => {
				trebData = getTrebDataFromNode(el, "СвПрод");
				return new object[] {
					trebData.RowNum,
					trebData.ErrCode,
					trebData.INNKPP,
					XmlUtil.getAttrValue(el, "НомСчФПрод"),
					XmlUtil.getAttrValue(el, "ДатаСчФПрод"), 
					XmlUtil.getAttrValue(el, "СтоимТовСчФВс"),
					XmlUtil.getAttrValue(el, "СумНДССчФ"),
					STATE_NON_PROCESSED 
				};
			});
			strNum = trebData.RowNum;
			return ret;
		}

		/// <summary>
		/// This row carries no serial number. The key is instead invoice number and date, each
		/// followed by "_", the same shape GenericNDSBookParser builds for a two-attribute key.
		/// </summary>
		public static object[] getRow12Data(XmlNode el, out string strNum) {
			trebRowDataBase trebData = new trebRowDataBase();
			object[] ret = tryParse(el.Name, () => {
				trebData = getTrebDataFromNode(el, "СвПокуп");
				return new object[] {
					trebData.ErrCode,
					trebData.INNKPP,
					XmlUtil.getAttrValue(el, "НомСчФ"),
					XmlUtil.getAttrValue(el, "ДатаСчФ"), 
					XmlUtil.getAttrValue(el, "СтоимТовБНалВс"),
					XmlUtil.getAttrValue(el, "СумНалПокуп"),
					STATE_NON_PROCESSED 
				};
			});
			strNum = XmlUtil.getAttrValue(el, "НомСчФ") + "_" + XmlUtil.getAttrValue(el, "ДатаСчФ") + "_";
			return ret;
		}

		/// <summary>
		/// Walks up the parent chain to the nearest TabPage. Reaching a Form or the top of the
		/// chain yields null, because neither is a TabPage.
		/// </summary>
		public static TabPage getGridPage(CourierGridView grid) {
			Control parent = grid.Parent;
			while (parent != null && !(parent is Form)) {
				if (parent is TabPage)
					break;
				parent = parent.Parent;
			}
			return parent as TabPage;
		}

		/// <summary>
		/// Expects the page's first control to be a GroupBox holding the grid and returns the first
		/// CourierGridView in it. Any exception, such as an empty page or a non-GroupBox, gives
		/// null.
		/// </summary>
		public static CourierGridView findGridOnPage(TabPage page) {
			try {
				GroupBox box = page.Controls[0] as GroupBox;
				foreach (CourierGridView grid in box.Controls.OfType<CourierGridView>()) {
					return grid;
				}
			} catch { }
			return null;
		}

		/// <summary>
		/// Pages without a grid are ignored. A previous " (x из y)" suffix is cut off before a new
		/// count is appended.
		/// </summary>
		public static void updateTabHeaders(TabControl ctrl) {
			for (int i = 0; i < ctrl.TabPages.Count; i++) {
				TabPage page = ctrl.TabPages[i];

				CourierGridView grid = findGridOnPage(page);
				if (grid == null)
					continue;

				string pageText = page.Text;
				if (pageText.Contains(" ("))
					pageText = pageText.Substring(0, pageText.IndexOf(" ("));

				// An empty grid gets the no-lines icon and a disabled edit button; its page text
				// is not reassigned.
				if (grid.RowCount == 0) {
					page.ImageIndex = Form1160200.NO_LINES_IMG;
					grid.GridControls.EditBtn.Enabled = false;
				} else {
					grid.GridControls.EditBtn.Enabled = true;
					int unfixedLinesCount = 0;
					// Counts as unfixed every row whose last cell is unprocessed, in progress or
					// empty. For example, 3 such rows in 10 give "Title (3 из 10)" and the
					// not-fixed icon. Rows whose cell is missing or non-string are skipped by the
					// catch.
					foreach (DataGridViewRow r in grid.Rows) {
						try {
							string stateVal = r.Cells[r.DataGridView.Columns.Count - 1].Value as string;
							if (stateVal == STATE_NON_PROCESSED || stateVal == "" || stateVal == STATE_IN_PROGRESS)
								unfixedLinesCount++;
						} catch { }
					}

					page.ImageIndex = (unfixedLinesCount == 0 ? Form1160200.ALL_FIXED_IMG : Form1160200.NON_FIXED_IMG);
					page.Text = pageText + " (" + unfixedLinesCount + " из " + grid.RowCount + ")";
				}
			}
		}

		public static object[] getRowNetVKnigeData(XmlNode el, out string strNum) {
			trebRowDataBase trebData = new trebRowDataBase();
			object[] ret = tryParse(el.Name, () => {
				trebData = getTrebDataFromNode(el, "СвПокуп");
				return new object[] {
					XmlUtil.getAttrValue(el, "НомСчФПрод"),
					XmlUtil.getAttrValue(el, "ДатаСчФПрод"), 
					trebData.INNKPP,
					XmlUtil.getAttrValue(el, "СтоимПродСФВ"),
					STATE_NON_PROCESSED 
				};
			});
			strNum = trebData.RowNum;
			return ret;
		}

		/// <summary>
		/// Hides the add, delete, move and copy buttons and moves edit into add's place.
		/// </summary>
		public static void fixGridControls(CourierGridControls ctrls) {
			ctrls.AddBtn.Visible = false;
			ctrls.DeleteBtn.Visible = false;
			ctrls.UpBtn.Visible = false;
			ctrls.DownBtn.Visible = false;
			ctrls.CopyBtn.Visible = false;
			ctrls.EditBtn.Left = ctrls.AddBtn.Left;

			// Only multi-select grids get the accept and exclude buttons. Their names end in fixed
			// suffixes so gridSelectionChanged can find them, and their Tag holds the status the
			// click handler writes.
			if (ctrls.GridView.MultiSelect) {
				Button btnAccept = new Button();
				ctrls.panel1.Controls.Add(btnAccept);
				btnAccept.Text = "Подтвердить соответствие";
				btnAccept.Name = (ctrls.Name + "_acceptBtn");
				btnAccept.Top = ctrls.EditBtn.Top;
				btnAccept.Left = ctrls.EditBtn.Right + 5;
				btnAccept.Width = 180;
				btnAccept.Height = ctrls.EditBtn.Height;
				btnAccept.Tag = STATE_ALL_CORRECT;
				btnAccept.TextImageRelation = TextImageRelation.ImageBeforeText;
				btnAccept.Image = (Image)GenericArmGUI.iconsCache.getIcon("ok.png", 16);
				btnAccept.Click += new EventHandler(onChangeRowStateBtnClick);

				Button btnDelete = new Button();
				ctrls.panel1.Controls.Add(btnDelete);
				btnDelete.Text = "Удалить";
				btnDelete.Name = (ctrls.Name + "_excludeBtn");
				btnDelete.Top = ctrls.EditBtn.Top;
				btnDelete.Left = btnAccept.Right + 5;
				btnDelete.Height = ctrls.EditBtn.Height;
				btnDelete.Tag = STATE_EXCLUDED;
				btnDelete.TextImageRelation = TextImageRelation.ImageBeforeText;
				btnDelete.Image = (Image)GenericArmGUI.iconsCache.getIcon("edit_remove.png", 16);
				btnDelete.Click += new EventHandler(onExcludeRowBtnClick);
			}
			// Called once directly after subscribing so the new buttons start with the right
			// enabled state for the current selection.
			ctrls.GridView.SelectionChanged += gridSelectionChanged;
			gridSelectionChanged(ctrls.GridView, null);
		}

		/// <summary>
		/// Both added buttons are enabled only when the selection contains at least one unprocessed
		/// row. Grids without them are left alone.
		/// </summary>
		public static void gridSelectionChanged(object sender, EventArgs e) {
			CourierGridView grid = sender as CourierGridView;
			int cnt = 0;
			foreach (DataGridViewRow r in grid.SelectedRows) {
				// The loop stops at the first unprocessed row, so cnt is only ever 0 or 1. A null
				// state cell reads as an empty string.
				string val = Convert.ToString(r.Cells[r.DataGridView.Columns.Count - 1].Value);
				if (val == STATE_NON_PROCESSED) {
					cnt++;
					break;
				}
			}
			Control[] b = grid.GridControls.panel1.Controls.Find(grid.GridControls.Name + "_acceptBtn", false);
			if (b.Length != 0) {
				Button acceptBtn = b[0] as Button;
				acceptBtn.Enabled = (cnt > 0);
			}
			b = grid.GridControls.panel1.Controls.Find(grid.GridControls.Name + "_excludeBtn", false);
			if (b.Length != 0) {
				Button excludeBtn = b[0] as Button;
				excludeBtn.Enabled = (cnt > 0);
			}
		}

		/// <summary>
		/// Asks for a warning confirmation first and then applies the button's Tag status like the
		/// accept button.
		/// </summary>
		private static void onExcludeRowBtnClick(object sender, EventArgs e) {
			if (!CourierGUI.Instance.showWarningDlg("Удалять строку следует только если счет-фактура был отправлен ошибочно."
				+ "\r\n" + "В этом случае дополнительно требуется отправить корректировочную декларацию НДС."))
				return;
			Form1160200Helper.onChangeRowStateBtnClick(sender, e);
		}

		/// <summary>
		/// Assumes the button sits in panel1 directly inside the CourierGridControls, and that the
		/// form is a Form1160200.
		/// </summary>
		private static void onChangeRowStateBtnClick(object sender, EventArgs e) {
			Button btn = sender as Button;
			CourierGridControls ctrl = btn.Parent.Parent as CourierGridControls;
			if (ctrl.GridView.SelectedRows.Count == 0)
				return;
			string newState = btn.Tag as string;
			if (!CourierGUI.Instance.showConfirmDlg("Выставить статус '" + newState + "' для всех выбранных строк С ЕЩЕ НЕ ВЫБРАННЫМ СТАТУСОМ?"))
				return;

			int processed = 0;
			int skipped = 0;

			// Only unprocessed rows change; the others are counted as skipped and reported. With 5
			// selected and 2 already set, 3 are updated and 2 are reported as skipped.
			foreach (DataGridViewRow r in ctrl.GridView.SelectedRows) {
				string val = Convert.ToString(r.Cells[r.DataGridView.Columns.Count - 1].Value);
				if (val != STATE_NON_PROCESSED) {
					skipped++;
				} else {
					r.Cells[r.DataGridView.Columns.Count - 1].Value = newState;
					r.DefaultCellStyle.BackColor = StateColors[newState];
					r.DefaultCellStyle.SelectionBackColor = SelectionStateColors[newState];
					processed++;
				}
			}

			updateTabHeaders((ctrl.ParentForm as Form1160200).courierTabControl1);
			string additionalMessage = (skipped > 0 ? "\r\nПропущено (статус уже был задан) " + skipped + " " + TextUtils.getWordFlexyForNumber(skipped, "строк", "и", "", "") + "." : "");

			CourierGUI.Instance.showMessage("Задан статус '" + newState + "' для " + processed + " " + TextUtils.getWordFlexyForNumber(processed, "строк", "и", "", "") + "." + additionalMessage);
			(sender as Button).Enabled = false;
		}

		/// <summary>
		/// Recolours every row of every grid from its last cell. An unknown status throws
		/// KeyNotFoundException, the catch swallows it, and that row keeps its colours.
		/// </summary>
		internal static void updateGridRowColors(Dictionary<string, CourierGridView> grids) {
			foreach (string k in grids.Keys) {
				CourierGridView grid = grids[k];
				foreach (DataGridViewRow r in grid.Rows) {
					try {
						if (r.Cells[r.Cells.Count - 1].Value != null) {
							r.DefaultCellStyle.BackColor = StateColors[r.Cells[r.Cells.Count - 1].Value.ToString()];
							r.DefaultCellStyle.SelectionBackColor = SelectionStateColors[r.Cells[r.Cells.Count - 1].Value.ToString()];
						}
					} catch { }
				}
			}
		}

		private delegate object[] MyDelegate();
	}
}
