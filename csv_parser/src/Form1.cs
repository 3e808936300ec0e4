/*
 * Main window of a converter that reads a purchase book, sales book or invoice journal from an
 * xls, xlsx or csv file, finds the data rows through an import profile, and exports them to an XML
 * file that can then be checked against format rules. Opening a file goes through runCommon, which
 * picks a special or saved profile and an NdsImporterGeneric subclass by currProfName, and then
 * runInitial, which parses the file and either shows the detected row range and totals or opens
 * the profile editor. Saving an edited profile reruns runCommon on the same file. convert checks
 * the taxpayer fields, exports, and offers a format check that MNSFileParser runs on a background
 * thread while the form polls it. The nds field holds the importer that every handler works with,
 * and it is null until a file has been opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using com.rennefen.mns.formatchecker.intf;
using MelveLin.mns;
using MelveLin.util;
using csv_parser.classes;
using csv_parser.Properties;
using csv_parser.forms;
using ComitaLogger = csv_parser.classes.ComitaLogger1;

namespace csv_parser
{
	public class Form1 : Form
	{
		/// <summary>
		/// List entry with a numeric index, a value and a display text; ToString returns the
		/// display text, so list controls show that text.
		/// </summary>
		private class IndexItem
		{
			private int indexValue;

			private string valueText;

			private string displayText;

			public int index
			{
				get
				{
					return indexValue;
				}
				set
				{
					indexValue = value;
				}
			}

			public string val
			{
				get
				{
					return valueText;
				}
				set
				{
					valueText = value;
				}
			}

			public string display
			{
				get
				{
					return displayText;
				}
				set
				{
					displayText = value;
				}
			}

			public override string ToString()
			{
				return display;
			}
		}

		private const string SOOBSH = "Сообщение";

		private const string PROFILE_CREATE = "Создание правил экспорта";

		/// <summary>
		/// Importer for the file that is currently open; runCommon replaces it on each load, and
		/// handlers that read it before any file is opened meet null.
		/// </summary>
		private NdsImporterGeneric nds = null;

		private string title = "Конвертер приложений НДС";

		/// <summary>
		/// Database path in the program folder; it is also one of the files checkMandatory requires
		/// at startup.
		/// </summary>
		private string courier6basename = Path.Combine(Application.StartupPath, "courier6.sdf");

		/// <summary>
		/// Profile name such as "NDS_8_profile"; it selects the importer class in runCommon and the
		/// file name under which Profiler saves and finds the profile.
		/// </summary>
		private string currProfName;

		/// <summary>
		/// Path of the file being processed, kept so that processProfile can reload the same file
		/// after the profile changes.
		/// </summary>
		private string currCsvWay;

		/// <summary>
		/// Passed to the next importer created in runCommon and set back to false once runInitial
		/// has analysed a file, so it affects a single load.
		/// </summary>
		private bool extraCsvMode = false;

		/// <summary>
		/// Helper files made while reading xls/xlsx sources; Form1_FormClosing deletes them.
		/// </summary>
		private List<string> listToDelete = new List<string>();

		/// <summary>
		/// When set, runCommon takes profiles from it and never asks about saved profiles.
		/// </summary>
		private SpecProfile specProfile = null;

		private int counter = 0;

		private int currCount = -1;

		private List<IndexItem> listChangeIndices;

		private TextBox tbFirstLineIndex;

		private Label label2;

		private Button btnRecalc;

		private TextBox tbLastLineIndex;

		private Label label3;

		private ProgressBar progressBar1;

		private TextBox tbNomKorr;

		private Label label4;

		private GroupBox groupBox1;

		private TextBox tbKpp;

		private TextBox tbTaxcode2;

		private Label label8;

		private Label label6;

		private TextBox tbInn;

		private Label label7;

		private TextBox tbTaxcode1;

		private Label label5;

		private MenuStrip menuStrip1;

		private ToolStripMenuItem файлToolStripMenuItem;

		private ToolStripMenuItem конвертироватьКнигуПокупокToolStripMenuItem;

		private Button button8;

		private Panel panel4_recalc_show;

		private Panel panel5;

		private Button button11;

		private Label lblErrorCount;

		private LinkLabel lblProfile;

		private Button button12;

		private ToolStripSeparator toolStripMenuItem1;

		private ToolStripMenuItem выходToolStripMenuItem;

		private ToolStripMenuItem создатьПрофильToolStripMenuItem;

		private Panel panel1_label_button;

		private Panel panel2;

		private WebBrowser webBrowser1;

		private Panel panel_error_inner_lines;

		private Button btnErrorCount;

		private Panel panel1_hidden2;

		private Panel panel1;

		private Label lblItogo;

		private Label label10;

		private Button btnAutoRecalct;

		private Button button4;

		private Button button14;

		private Button button16;

		private Button button15;

		private ToolStrip toolStrip1;

		private ToolStripButton btnExport;

		private ToolStripButton btnProfile;

		private ToolStripDropDownButton btnSelectFile;

		private ToolStripMenuItem книгаПокупокToolStripMenuItem;

		private ImageList imageList1;

		private CheckBox cbActual;

		private StatusStrip statusStrip1;

		private ToolStripStatusLabel lblStatus;

		private ToolStripButton toolStripButton1;

		private Label lblFilename;

		private ToolStripMenuItem книгаПродажToolStripMenuItem;

		private ToolStripSeparator toolStripMenuItem2;

		private ToolStripMenuItem проверкаФЛКToolStripMenuItem;

		private Button button17;

		private Button btnViewErrorsCount;

		private Label lblErrorFormat;

		private Button btnErrorFormat;

		private Button btnViewErrorsFormat;

		private Label lblCurrencyWarn;

		private Panel panel_itogo;

		private Label lblExportWarn;

		private ToolStripDropDownButton toolStripButton2;

		private ToolStripMenuItem запуститьОбучающийРоликToolStripMenuItem;

		private ToolTip toolTip1;

		private Button button19;

		private Button button18;

		private Button button13;

		private Button button21;

		private Button button20;

		private Label lblNoItogoFound;

		private Button button22;

		private Panel panel3;

		private Button button1;

		private Button button2;

		private Button button3;

		private ToolStripMenuItem журналВыставленныхСФToolStripMenuItem;

		private ToolStripMenuItem журналПолученныхСФToolStripMenuItem;

		private Button button5;

		private IContainer components = null;

		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Switches the list view to a grid with full-row selection and adds two columns,
		/// "Реквизит" 200 pixels wide and "Значение" 100 pixels wide.
		/// </summary>
		private void prepareLV(ListView lv)
		{
			lv.View = View.Details;
			lv.GridLines = true;
			lv.HideSelection = false;
			lv.FullRowSelect = true;
			string[] array = new string[2]
			{
				"Реквизит",
				"Значение"
			};
			int[] array2 = new int[2]
			{
				200,
				100
			};
			for (int i = 0; i < array.Length; i++)
			{
				ColumnHeader columnHeader = new ColumnHeader();
				columnHeader.Width = array2[i];
				columnHeader.Text = array[i];
				lv.Columns.Add(columnHeader);
			}
		}

		/// <summary>
		/// Returns false as soon as one of the three listed files is missing from the program
		/// folder; Form1_Load then refuses to start.
		/// </summary>
		private bool checkMandatory()
		{
			string[] array = new string[3]
			{
				"courier6.sdf",
				"MelveLin.dll",
				"MelveLin.pdb"
			};
			foreach (string fileName in array)
			{
				string path = Path.Combine(Application.StartupPath, fileName);
				if (!File.Exists(path))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Looks for specprofile.xml in engine.APP_FOLDER_FULL and loads it only if the user
		/// agrees; after that runCommon uses its profiles for every file.
		/// </summary>
		private void findSpecProfile()
		{
			string text = Path.Combine(engine.APP_FOLDER_FULL, "specprofile.xml");
			if (File.Exists(text) && MessageBox.Show("Для вашего экземпляра программы обнаружен корректировочный спецпрофиль. Хотите загрузить его?", "Сообщение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				specProfile = new SpecProfile(text);
			}
		}

		/// <summary>
		/// Startup: sets up logging, checks the required files, offers a special profile when
		/// engine.isMyMachine is false, shows the hidden test panel and error-view buttons only
		/// when it is true, and refills the taxpayer fields from settings.
		/// </summary>
		private void Form1_Load(object sender, EventArgs e)
		{
			try
			{
				журналПолученныхСФToolStripMenuItem.Visible = (журналВыставленныхСФToolStripMenuItem.Visible = false);
				ComitaLogger.APP_FOLDER = engine.APP_FOLDER_NAME;
				ComitaLogger.info("=== запуск программы " + base.ProductName + " ===");
				// Throwing here sends control to the catch below, which shows a fixed "cannot
				// start" message for FileNotFoundException and closes the form.
				if (!checkMandatory())
				{
					throw new FileNotFoundException();
				}
				if (!engine.isMyMachine)
				{
					findSpecProfile();
				}
				btnViewErrorsCount.Visible = (btnViewErrorsFormat.Visible = engine.isMyMachine);
				Text = title + " " + base.ProductVersion;
				lblStatus.Text = "";
				lblFilename.Text = "";
				lblProfile.Text = "";
				lblItogo.Text = "";
				panel1_hidden2.Visible = engine.isMyMachine;
				panel4_recalc_show.Dock = DockStyle.Fill;
				// The stored value is the four fields joined by '☺' in saveInnKppToConfig; an
				// empty or whitespace value leaves the fields blank.
				string inn = Settings.Default.inn;
				if (!string.IsNullOrWhiteSpace(inn))
				{
					Abn data = new Abn(inn);
					setAbnData(data);
				}
			}
			catch (Exception ex)
			{
				string str;
				if (ex is FileNotFoundException)
				{
					str = "Запуск программы невозможен!";
					ComitaLogger.error(str);
				}
				else
				{
					str = ex.Message;
					ComitaLogger.error(ex.ToString());
				}
				dia(str);
				Close();
			}
		}

		private void log(string s)
		{
			ComitaLogger.info(s);
		}

		/// <summary>
		/// Reads the first DataBase element of config\settings.xml in the program folder and
		/// returns its ConnectionString; sql comes out true only when DBProvider is exactly "SQL".
		/// Any failure is logged and shown, the form is closed and null is returned.
		/// </summary>
		private string getConnString(out bool sql)
		{
			sql = false;
			try
			{
				string text = Path.Combine(Application.StartupPath, "config\\settings.xml");
				if (!File.Exists(text))
				{
					throw new Exception("Файл не найден: " + text);
				}
				XmlDocument xmlDocument = new XmlDocument();
				// With a null resolver the document loads without fetching external references it
				// may name.
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(text);
				XmlNodeList xmlNodeList = xmlDocument.DocumentElement.SelectNodes("DataBase");
				if (xmlNodeList.Count == 0)
				{
					throw new Exception("В конфигурационном файле не найдено ни одного тега DataBase");
				}
				string value = "Data Source=" + courier6basename;
				value = xmlNodeList[0].Attributes["ConnectionString"].Value;
				XmlAttribute xmlAttribute = xmlNodeList[0].Attributes["DBProvider"];
				if (xmlAttribute != null && xmlAttribute.Value == "SQL")
				{
					sql = true;
				}
				return value;
			}
			catch (Exception ex)
			{
				ComitaLogger.error(ex.ToString());
				dia(ex.Message);
				Close();
				return null;
			}
		}

		/// <summary>
		/// Returns a connection-string fragment " user id=...; password=...; " built from the login
		/// dialog, or null when the dialog is cancelled or throws.
		/// </summary>
		private string getLoginPassw(string conn)
		{
			try
			{
				FormSqlAutrize1 formSqlAutrize = new FormSqlAutrize1(conn);
				if (formSqlAutrize.ShowDialog() == DialogResult.OK)
				{
					return $" user id={formSqlAutrize.getLogin()}; password={formSqlAutrize.getPassw()}; ";
				}
				return null;
			}
			catch (Exception ex)
			{
				dia(ex.Message);
				return null;
			}
		}

		private void setAbnData(Abn a)
		{
			tbInn.Text = a.inn;
			tbKpp.Text = a.kpp;
			tbTaxcode1.Text = a.taxcode;
			tbTaxcode2.Text = a.taxcode1;
		}

		/// <summary>
		/// Updates the result area after a recalculation. Export becomes enabled only when the
		/// importer reports no errors and the computed totals match the ones found in the table.
		/// The hint about a missing total row is shown only when there are no errors and the totals
		/// do not match.
		/// </summary>
		private void showRecalcedInfo()
		{
			bool itogoShown = showItogo();
			panel_error_inner_lines.Visible = nds.hasErrors;
			lblNoItogoFound.Visible = !panel_error_inner_lines.Visible && !itogoShown;
			lblErrorCount.Text = (lblErrorFormat.Text = "");
			btnErrorCount.Visible = (btnErrorFormat.Visible = false);
			// Each error kind gets its own label and save button, shown only when its counter is
			// above zero; both are cleared first so counts from an earlier pass do not remain.
			if (nds.ErrorCountCount > 0)
			{
				lblErrorCount.Text = "Есть ошибки количества сегментов: " + nds.ErrorCountCount;
				btnErrorCount.Visible = true;
			}
			if (nds.ErrorFormatCount > 0)
			{
				lblErrorFormat.Text = "Есть ошибки формата внутри ячеек: " + nds.ErrorFormatCount;
				btnErrorFormat.Visible = true;
			}
			btnExport.Enabled = !nds.hasErrors && itogoShown;
		}

		/// <summary>
		/// Shows the totals text in green when the importer reports them as consistent and in red
		/// otherwise, and returns that flag.
		/// </summary>
		private bool showItogo()
		{
			lblItogo.Text = nds.getItogoStrings(out var ok);
			lblItogo.ForeColor = Color.Green;
			if (!ok)
			{
				lblItogo.ForeColor = Color.Red;
			}
			return ok;
		}

		/// <summary>
		/// Copies the start and end rows found by the importer into the text boxes, then
		/// recalculates from those boxes so the preview and totals match the displayed range.
		/// </summary>
		private void showWhenFirstlineFound(NdsImporterGeneric nds1)
		{
			tbFirstLineIndex.Text = nds.FirstLineIndex;
			tbLastLineIndex.Text = nds.LastLineIndex;
			nds1.recalcAndShowFirstStringValues(tbFirstLineIndex.Text, tbLastLineIndex.Text, webBrowser1);
			showRecalcedInfo();
		}

		private void runKnigaPokup8(string s3, bool silentReload = false)
		{
			currProfName = "NDS_8_profile";
			runCommon(s3, silentReload);
		}

		private void runKnigaPokup9(string s3, bool silentReload = false)
		{
			currProfName = "NDS_9_profile";
			runCommon(s3, silentReload);
		}

		/// <summary>
		/// Prepares a fresh importer for file s3 and runs the first analysis. The UI is reset
		/// first, so that nothing from the previous file remains if loading fails part way.
		/// </summary>
		private void runCommon(string s3, bool silentReload)
		{
			try
			{
				ComitaLogger.info("обрабатываем файл " + s3);
				currCsvWay = s3;
				Profiler profiler = null;
				lblExportWarn.Visible = false;
				lblCurrencyWarn.Visible = false;
				panel_error_inner_lines.Visible = false;
				lblProfile.Text = "";
				lblItogo.Text = "";
				lblNoItogoFound.Visible = false;
				lblFilename.Text = "Файл: " + currCsvWay;
				lblProfile.Tag = null;
				btnAutoRecalct.Enabled = (btnRecalc.Enabled = false);
				// Profile choice: a special profile wins; otherwise a saved profile under
				// currProfName is used if the user agrees, and silentReload answers yes without
				// asking. With neither, the importer gets a null profiler.
				if (specProfile == null)
				{
					if (Profiler.isProfileExists(currProfName))
					{
						DialogResult dialogResult = DialogResult.Yes;
						if (!silentReload)
						{
							dialogResult = MessageBox.Show($"Для данного документа обнаружен сохраненный профиль. Загрузить его?", base.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						}
						if (dialogResult == DialogResult.Yes)
						{
							profiler = new Profiler(currProfName);
							btnProfile.Tag = profiler;
						}
					}
				}
				else
				{
					profiler = specProfile.getProfile(currProfName);
				}
				btnExport.Enabled = false;
				// Profile name to importer: 8 is the purchase book, 9 the sales book, 10 and 11
				// the issued and received invoice journals; any other name throws and ends in the
				// catch below.
				if (currProfName == "NDS_8_profile")
				{
					nds = new NdsImporterKnigaPokup(profiler, cbActual.Checked);
				}
				else if (currProfName == "NDS_9_profile")
				{
					nds = new NdsKnigaProdag(profiler, cbActual.Checked);
				}
				else if (currProfName == "NDS_10_profile")
				{
					nds = new Nds10Выставленных(profiler, cbActual.Checked);
				}
				else
				{
					if (!(currProfName == "NDS_11_profile"))
					{
						throw new Exception("неизвестный тип профиля: " + currProfName);
					}
					nds = new Nds11Полученных(profiler, cbActual.Checked);
				}
				// The importer reports progress through this event; nds_showInfo puts the text in
				// the status bar.
				nds.showInfo += nds_showInfo;
				nds.extraCsvMode = extraCsvMode;
				btnAutoRecalct.Enabled = (btnRecalc.Enabled = true);
				nds.specProfile = specProfile;
				runInitial();
			}
			catch (Exception ex)
			{
				string text = ex.Message;
				// A COM failure is reported as a spreadsheet application missing on this computer
				// instead of showing the raw COM message.
				if (ex is System.Runtime.InteropServices.COMException)
				{
					text = "Импорт файла невозможен, т.к. на Вашем компьютере не установлен MS Excel";
				}
				ComitaLogger.error(ex.ToString());
				dia(text, isLogging: false);
				// For a divider error the saved profile is deleted and the editor opens, so the
				// next pass builds a new profile rather than failing again on the old one.
				if (ex is ExceptionWrongDividers)
				{
					string profileFullName = Profiler.getProfileFullName(currProfName);
					if (File.Exists(profileFullName))
					{
						File.Delete(profileFullName);
					}
					runEditProfile();
				}
			}
		}

		/// <summary>
		/// Parses the current file with the current importer and decides what to show. Controls
		/// stay blocked until the finally clause, even when an exception leaves this method.
		/// </summary>
		private void runInitial()
		{
			blockElems(en: false, "Первичная обработка...");
			try
			{
				string text = currCsvWay.ToLower();
				// For a spreadsheet source the lowercased path with ".dat" appended is recorded
				// for deletion on close; for "C:\In\Book.XLSX" that is "c:\in\book.xlsx.dat". The
				// check keeps repeated loads from adding it twice.
				if (text.EndsWith("xls") || text.EndsWith("xlsx"))
				{
					text += ".dat";
					if (!listToDelete.Contains(text))
					{
						listToDelete.Add(text);
					}
				}
				nds.runCsv(currCsvWay, progressBar1);
				int num = nds.analize(out var countOfSameSegmentCount);
				// No match and no first data line means rows with the expected segment count exist
				// but none parsed; the message reports the expected count and how many rows had
				// it.
				if (num == 0 && !nds.hasFirstLine)
				{
					dia(string.Format("В импортируемом файле были найдены строки, с подходящим количеством сегментов ({0}). Количество таких строк - {1}, но ни в одной из них не найдено данных в правильном формате.", nds.ColCount, countOfSameSegmentCount));
				}
				else
				{
					if (nds.hasFirstLine)
					{
						showWhenFirstlineFound(nds);
						btnProfile.Visible = true;
						lblExportWarn.Visible = true;
						lblCurrencyWarn.Visible = nds.isHasCurr();
					}
					else
					{
						// Without a detected first line the user has to describe the layout; a
						// saved profile reruns runCommon, so the cycle repeats until a first line
						// is found or the editor is cancelled.
						runEditProfile();
					}
					extraCsvMode = false;
				}
			}
			finally
			{
				blockElems(en: true, "");
			}
		}

		/// <summary>
		/// Opens the editor for a new profile based on the current importer and its profiler; OK
		/// saves the profile and reloads the file without asking.
		/// </summary>
		private void runEditProfile()
		{
			FormEditProfile formEditProfile = new FormEditProfile(nds, nds.Profiler, true);
			formEditProfile.Text = "Создание правил экспорта";
			if (formEditProfile.ShowDialog() == DialogResult.OK)
			{
				processProfile(formEditProfile, silentReload: true);
			}
		}

		/// <summary>
		/// DoEvents lets the status text repaint while long work runs on the UI thread; empty texts
		/// are shown but not logged.
		/// </summary>
		private void nds_showInfo(string s)
		{
			lblStatus.Text = s;
			if (!string.IsNullOrWhiteSpace(s))
			{
				ComitaLogger.info(s);
			}
			Application.DoEvents();
		}

		/// <summary>
		/// Enables or disables the recalculation, file selection and profile controls together,
		/// sets the wait cursor while disabled and shows s in the status bar.
		/// </summary>
		private void blockElems(bool en, string s)
		{
			List<Control> list = new List<Control>
			{
				btnAutoRecalct,
				btnRecalc
			};
			for (int i = 0; i < list.Count; i++)
			{
				list[i].Enabled = en;
			}
			List<ToolStripItem> list2 = new List<ToolStripItem>
			{
				btnSelectFile,
				btnProfile
			};
			for (int i = 0; i < list2.Count; i++)
			{
				list2[i].Enabled = en;
			}
			lblStatus.Text = s;
			Cursor = (en ? Cursors.Default : Cursors.WaitCursor);
			Application.DoEvents();
		}

		/// <summary>
		/// Turns the editor's column rules into break indices through the importer, saves them as a
		/// new Profiler under currProfName, and reloads the current file so the new profile is
		/// applied at once.
		/// </summary>
		private void processProfile(FormEditProfile form, bool silentReload)
		{
			List<ColumnInfo> breakColInfo = nds.getBreakColInfo();
			List<LogicItem> logicalProgression = form.getLogicalProgression(out var logicRule);
			List<CutItem> realIndicesToBreak = nds.getRealIndicesToBreak(breakColInfo, logicalProgression);
			ComitaLogger.info("создаем профиль из данных пользовательской формы для " + currProfName);
			ComitaLogger.info(string.Join(" | ", (object[])realIndicesToBreak.ToArray()));
			Profiler profiler = new Profiler(realIndicesToBreak, logicRule);
			profiler.save(currProfName, logicalProgression);
			runCommon(currCsvWay, silentReload);
		}

		private void listBox2_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void button1_Click(object sender, EventArgs e)
		{
		}

		private void button2_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Runs the format check on file s1 and waits for it. The working directory is switched to
		/// the program folder so that the relative "XDesc" folder resolves, and it is set back
		/// after the wait.
		/// </summary>
		private List<IMNSFormatError> checkFLK_ToList(string s1)
		{
			nds_showInfo("Проверка по схеме...");
			ComitaLogger.info("Проверка по схеме...");
			ComitaLogger.info("инициализируем MNSFileParser...");
			string currentDirectory = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(Application.StartupPath);
			MNSFileParser mNSFileParser = new MNSFileParser("XDesc");
			if (mNSFileParser == null)
			{
				ComitaLogger.error("ошибка инициализации MNSFileParser");
				throw new Exception("Ошибка проверки ФЛК файла " + s1);
			}
			ComitaLogger.info(mNSFileParser.GetType().ToString());
			ComitaLogger.info("потоковая проверка ФЛК...");
			// Passing null content makes the parser read the file from disk on its own thread; it
			// sets CheckCompleted back to true only after storing the new error list.
			mNSFileParser.checkXMLFile(s1, null);
			// The loop polls every 50 ms and keeps the window responsive with DoEvents, so the
			// returned Errors list holds the result of this run.
			while (!mNSFileParser.CheckCompleted)
			{
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Directory.SetCurrentDirectory(currentDirectory);
			nds_showInfo("");
			return mNSFileParser.Errors;
		}

		private List<string> checkOne(string s1)
		{
			List<IMNSFormatError> list = checkFLK_ToList(s1);
			List<string> list2 = new List<string>();
			foreach (IMNSFormatError item in list)
			{
				list2.Add($"строка: {item.getErrorLine()}, столбец: {item.getErrorCol()}, {item.getErrorDesc()}");
			}
			return list2;
		}

		/// <summary>
		/// Shows all errors in one message box, headed by their count.
		/// </summary>
		private void check(string s)
		{
			List<string> list = checkOne(s);
			string value = string.Join("\r\n", list.ToArray());
			value = "ошибок обнаружено: " + list.Count + "\r\n" + value;
			dia(value);
		}

		/// <summary>
		/// Adds a reference to the exported file into a main VAT file chosen by the user. Choosing
		/// a file of the wrong version asks for another one; a failed insert asks whether to try
		/// another file, and only "No" ends the loop. Cancelling the file dialog also ends it.
		/// </summary>
		private void addToMainNds(string xmlResult)
		{
			if (MessageBox.Show("Файл успешно сохранен:\r\n" + xmlResult + ".\r\nДобавить информацию о нём в основной файл НДС?", "Сообщение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			while (true)
			{
				OpenFileDialog fileDialog = new OpenFileDialog();
				fileDialog.Title = "Выберите файл НДС (NO_NDS_*.xml)";
				fileDialog.Filter = "Файлы НДС|NO_NDS_*.xml";
				if (fileDialog.ShowDialog() == DialogResult.OK)
				{
					string text = checkIsNDS504(fileDialog.FileName);
					if (text != null)
					{
						MessageBox.Show(text, "Сообщение");
						continue;
					}
					string text2 = insertTag(fileDialog.FileName, xmlResult);
					if (text2 == null)
					{
						MessageBox.Show($"Информация о файле {xmlResult} успешно добавлена.", "Сообщение");
						break;
					}
					string str = "задать тег";
					if (MessageBox.Show(string.Format(text2 + ". Хотите выбрать другой файл НДС (если возникли неясности, вам нужно обратиться в техподдержку)?", str), "Сообщение", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.No)
					{
						continue;
					}
				}
				break;
			}
		}

		/// <summary>
		/// Checks the file and shows either a no-errors message or the error window; controls are
		/// unblocked before the modal window opens, because convert calls this while they are still
		/// blocked.
		/// </summary>
		private void flkFullCheck(string xmlResult)
		{
			List<IMNSFormatError> list = checkFLK_ToList(xmlResult);
			if (list == null || list.Count == 0)
			{
				dia("Ошибок ФЛК не обнаружено!");
				return;
			}
			ComitaLogger.info("обнаружены ошибки ФЛК: " + list.Count);
			List<string> list2 = new List<string>();
			for (int i = 0; i < list.Count; i++)
			{
				list2.Add(list[i].getErrorDesc());
			}
			ComitaLogger.info(string.Join("\r\n", list2.ToArray()));
			blockElems(en: true, "");
			new FormErrors(xmlResult, list)
			{
				Text = "Результат проверки ФЛК"
			}.ShowDialog();
		}

		/// <summary>
		/// Stores INN, KPP and both tax office codes, trimmed and joined with '☺', in the user
		/// settings that Form1_Load reads back at startup.
		/// </summary>
		private void saveInnKppToConfig()
		{
			string value = string.Join('☺'.ToString(), tbInn.Text.Trim(), tbKpp.Text.Trim(), tbTaxcode1.Text.Trim(), tbTaxcode2.Text.Trim());
			Settings.Default.inn = value;
			Settings.Default.Save();
		}

		/// <summary>
		/// Requires both row boxes to parse as integers; only parseability is checked here, and the
		/// importer receives the values as typed.
		/// </summary>
		private bool arrangeCheck()
		{
			if (!int.TryParse(tbFirstLineIndex.Text.Trim(), out var _))
			{
				dia("В поле \"Номер строки начала данных\" присутствует недопустимое значение");
				return false;
			}
			if (int.TryParse(tbLastLineIndex.Text.Trim(), out var _))
			{
				return true;
			}
			dia("В поле \"Номер строки конца данных\" присутствует недопустимое значение");
			return false;
		}

		/// <summary>
		/// Export flow: field validation, row range check, settings save, then export into the
		/// default place when folder is blank or into folder otherwise. A non-null result is the
		/// written file; its size is shown and a format check is offered.
		/// </summary>
		private void convert(string folder)
		{
			try
			{
				if (!digitCheck())
				{
					return;
				}
				if (!arrangeCheck())
				{
					return;
				}
				saveInnKppToConfig();
				blockElems(en: false, "Экспорт...");
				ComitaLogger.info("начали экспорт...");
				int rowStart = int.Parse(tbFirstLineIndex.Text.Trim());
				int rowEndex = int.Parse(tbLastLineIndex.Text.Trim());
				string text;
				if (string.IsNullOrWhiteSpace(folder))
				{
					text = nds.Export(rowStart, rowEndex, int.Parse(tbNomKorr.Text.Trim()), tbTaxcode1.Text, tbTaxcode2.Text, tbInn.Text, tbKpp.Text, null);
				}
				else
				{
					text = nds.Export(rowStart, rowEndex, int.Parse(tbNomKorr.Text.Trim()), tbTaxcode1.Text, tbTaxcode2.Text, tbInn.Text, tbKpp.Text, null, folder);
				}
				ComitaLogger.info("закончили экспорт. результирующий файл: " + text);
				if (text != null)
				{
					string str = TextUtils.verboseFileSize(new FileInfo(text).Length);
					string text2 = $"Файл сохранен: {text}, его размер {str}. Хотите сделать его проверку по ФЛК?";
					DialogResult dialogResult = MessageBox.Show(text2, "Сообщение", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dialogResult == DialogResult.Yes)
					{
						flkFullCheck(text);
					}
					// The exported file is opened with its associated program only when
					// engine.isMyMachine is true.
					if (engine.isMyMachine)
					{
						System.Diagnostics.Process.Start(text);
					}
				}
			}
			catch (Exception ex)
			{
				// An export error can be followed by a second export over the same rows that
				// writes the bad rows into a chosen text file in code page 1251, using the result
				// folder carried by the exception.
				if (ex is ExceptionExport)
				{
					DialogResult dialogResult = MessageBox.Show("В процессе экспорта произошла ошибка. Экспорт остановлен. Хотите провести полную проверку и выгрузить все ошибочные строки в файл?", "Сообщение", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (dialogResult != DialogResult.Yes)
					{
						return;
					}
					try
					{
						ComitaLogger.info("сохраняем ошибочную строку...");
						FileDialog obj = new SaveFileDialog
						{
							InitialDirectory = engine.APP_FOLDER_FULL,
							Filter = "Текстовые файлы|*.txt",
							FileName = "error_string.txt"
						};
						if (obj.ShowDialog() == DialogResult.OK)
						{
							StreamWriter swError = new StreamWriter(obj.FileName, append: false, Encoding.GetEncoding(1251));
							int rowStart = int.Parse(tbFirstLineIndex.Text.Trim());
							int rowEndex = int.Parse(tbLastLineIndex.Text.Trim());
							nds.Export(rowStart, rowEndex, int.Parse(tbNomKorr.Text.Trim()), tbTaxcode1.Text, tbTaxcode2.Text, tbInn.Text, tbKpp.Text, swError, (ex as ExceptionExport).resDir);
							dia("Файл сохранен: " + obj.FileName);
						}
					}
					catch (Exception)
					{
						ComitaLogger.error(ex.ToString());
					}
				}
				else
				{
					dia(ex);
				}
			}
			finally
			{
				// Runs on every exit path, including the early returns, so the controls and cursor
				// always come back.
				blockElems(en: true, "");
			}
		}

		private void btnConvert_Click(object sender, EventArgs e)
		{
			convert(null);
		}

		/// <summary>
		/// Adds to file s an element named by nds.getNdsTag under Документ/НДС, with an attribute
		/// named by nds.getNdsAttrib that holds the export's file name. Returns null on success and
		/// an error text otherwise; a tag that is already present is refused, not duplicated.
		/// </summary>
		private string insertTag(string s, string xmlRes)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(s);
				XmlNode xmlNode = xmlDocument.DocumentElement.SelectSingleNode("Документ/НДС");
				if (xmlNode == null)
				{
					return "Не найден тег [Файл/Документ/НДС]";
				}
				XmlNode xmlNode2 = xmlNode.SelectSingleNode(nds.getNdsTag());
				if (xmlNode2 != null)
				{
					return $"Тег {nds.getNdsTag()} уже есть в файле";
				}
				xmlNode2 = xmlDocument.CreateElement(nds.getNdsTag());
				XmlAttribute xmlAttribute = xmlDocument.CreateAttribute(nds.getNdsAttrib());
				xmlAttribute.Value = Path.GetFileName(xmlRes);
				xmlNode2.Attributes.Append(xmlAttribute);
				xmlNode.AppendChild(xmlNode2);
				xmlDocument.Save(s);
				return null;
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}

		/// <summary>
		/// Returns null only when the root element has ВерсФорм equal to "5.04"; otherwise an error
		/// text, including load failures.
		/// </summary>
		private string checkIsNDS504(string s)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(s);
				XmlAttribute xmlAttribute = xmlDocument.DocumentElement.Attributes["ВерсФорм"];
				if (xmlAttribute == null)
				{
					return "Отсуствует атрибут ВерсФорм!";
				}
				if (xmlAttribute.Value != "5.04")
				{
					return $"Необходим файл НДС версии [5.04], а у вас: [{xmlAttribute.Value}]";
				}
				return null;
			}
			catch (Exception ex)
			{
				return ex.Message;
			}
		}

		/// <summary>
		/// Recalculates using the row numbers typed by the user instead of the detected ones, after
		/// checking that both are integers.
		/// </summary>
		private void btnRecalc_Click(object sender, EventArgs e)
		{
			try
			{
				if (arrangeCheck())
				{
					nds.recalcAndShowFirstStringValues(tbFirstLineIndex.Text.Trim(), tbLastLineIndex.Text.Trim(), webBrowser1);
					showRecalcedInfo();
				}
			}
			catch (Exception e2)
			{
				dia(e2);
			}
		}

		private void button5_Click(object sender, EventArgs e)
		{
		}

		private void button6_Click(object sender, EventArgs e)
		{
		}

		private void button7_Click(object sender, EventArgs e)
		{
		}

		private void button8_Click(object sender, EventArgs e)
		{
			runKnigaPokup8("c:\\0\\excel\\orig\\Книга покупок _декабрь 2014.csv");
		}

		private void конвертироватьКнигуПокупокToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string filenameOfBook = getFilenameOfBook("книга покупок");
			if (filenameOfBook != null)
			{
				runKnigaPokup8(filenameOfBook);
			}
		}

		/// <summary>
		/// Shows the short message to the user and logs the full exception text.
		/// </summary>
		private void dia(Exception ex)
		{
			dia(ex.Message, isLogging: false);
			ComitaLogger.error(ex.ToString());
		}

		/// <summary>
		/// Message box titled "Сообщение"; by default the text is also logged with a "[MESSAGEBOX]"
		/// prefix.
		/// </summary>
		private void dia(string s, bool isLogging = true)
		{
			if (isLogging)
			{
				ComitaLogger.info("[MESSAGEBOX] " + s);
			}
			MessageBox.Show(s, "Сообщение");
		}

		private void button3_Click_1(object sender, EventArgs e)
		{
		}

		private void button9_Click(object sender, EventArgs e)
		{
		}

		private void button10_Click(object sender, EventArgs e)
		{
		}

		private void button11_Click(object sender, EventArgs e)
		{
			runKnigaPokup8("c:\\0\\excel\\orig\\Пример Книга покупок (заполненная).csv");
		}

		/// <summary>
		/// Opens the editor for the Profiler kept in lblProfile.Tag (null when none), saving and
		/// reloading on OK.
		/// </summary>
		private void lblProfile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Profiler profiler = lblProfile.Tag as Profiler;
			FormEditProfile formEditProfile = new FormEditProfile(nds, profiler, false);
			if (formEditProfile.ShowDialog() == DialogResult.OK)
			{
				processProfile(formEditProfile, silentReload: true);
			}
		}

		/// <summary>
		/// Deletes the saved purchase-book and sales-book profiles so the next load of those
		/// documents starts without a saved profile.
		/// </summary>
		private void button12_Click(object sender, EventArgs e)
		{
			string profileFullName = Profiler.getProfileFullName("NDS_8_profile");
			File.Delete(profileFullName);
			profileFullName = Profiler.getProfileFullName("NDS_9_profile");
			File.Delete(profileFullName);
		}

		private void выходToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// btnProfile.Tag holds the Profiler that runCommon loaded from disk; with one present the
		/// editor opens as editing it, otherwise as creating a new one. OK in either case saves and
		/// reloads.
		/// </summary>
		private void создатьПрофильToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (btnProfile.Tag is Profiler profiler)
			{
				FormEditProfile formEditProfile = new FormEditProfile(nds, profiler, false)
				{
					Text = "Редактирование правил экспорта"
				};
				if (formEditProfile.ShowDialog() == DialogResult.OK)
				{
					processProfile(formEditProfile, silentReload: true);
				}
			}
			else
			{
				FormEditProfile formEditProfile = new FormEditProfile(nds, null, false)
				{
					Text = "Создание правил экспорта"
				};
				if (formEditProfile.ShowDialog() == DialogResult.OK)
				{
					processProfile(formEditProfile, silentReload: true);
				}
			}
		}

		/// <summary>
		/// Profile creation is offered only after an importer exists.
		/// </summary>
		private void файлToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			создатьПрофильToolStripMenuItem.Enabled = nds != null;
		}

		/// <summary>
		/// Writes rows of segments to a chosen text file in code page 1251: a header with the
		/// expected segment count, the extra line, then one line per row such as "[сегментов: 3]
		/// a|b|c".
		/// </summary>
		private void saveLines(List<string[]> lines, string extra)
		{
			if (lines != null && lines.Count > 0)
			{
				SaveFileDialog obj = new SaveFileDialog
				{
					Filter = "Текстовые файлы|*.txt",
					InitialDirectory = engine.APP_FOLDER_FULL
				};
				if (obj.ShowDialog() == DialogResult.OK)
				{
					StreamWriter streamWriter = new StreamWriter(obj.FileName, append: false, Encoding.GetEncoding(1251));
					streamWriter.WriteLine("Необходимое количество сегментов для этого типа документа: " + nds.ColCount);
					streamWriter.WriteLine(extra);
					foreach (string[] item in lines)
					{
						string value = "[сегментов: " + item.Length + "] " + string.Join("|", item);
						streamWriter.WriteLine(value);
					}
					streamWriter.Flush();
					streamWriter.Close();
					dia("Файл сохранен: " + obj.FileName);
				}
			}
			else
			{
				dia("");
			}
		}

		private void btnSaveWrongCount_Click(object sender, EventArgs e)
		{
			if (nds != null)
			{
				saveLines(nds.getErrCountLines(), "Строки с ошибочным количеством сегментов:");
			}
		}

		private void btnAutoRecalc_Click(object sender, EventArgs e)
		{
			runInitial();
		}

		private void button4_Click_1(object sender, EventArgs e)
		{
			runKnigaPokup8("c:\\0\\excel\\orig\\Книга покупок _декабрь 2014.xls");
		}

		private void button14_Click_1(object sender, EventArgs e)
		{
			runKnigaPokup8("c:\\0\\excel\\orig\\Пример Книга покупок (заполненная).xlsx");
		}

		private void button15_Click(object sender, EventArgs e)
		{
			runKnigaPokup8("c:\\Users\\user1\\Documents\\книга покупок csv.csv");
		}

		private void button16_Click(object sender, EventArgs e)
		{
			extraCsvMode = true;
			runKnigaPokup8("c:\\0\\excel\\orig\\Пример Книга покупок (заполненная).xlsx.csv");
		}

		/// <summary>
		/// The checkbox is enabled for any text other than exactly "0", so "00" or an empty box
		/// also enable it.
		/// </summary>
		private void tbNomKorr_TextChanged(object sender, EventArgs e)
		{
			cbActual.Enabled = tbNomKorr.Text != "0";
		}

		private void digitCheckOneField()
		{
		}

		private void tbFirstLineIndex_TextChanged(object sender, EventArgs e)
		{
		}

		private void tbLastLine_TextChanged(object sender, EventArgs e)
		{
		}

		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Saves the taxpayer fields, then deletes the recorded helper files; a failed delete is
		/// ignored so closing still goes ahead.
		/// </summary>
		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			saveInnKppToConfig();
			foreach (string item in listToDelete)
			{
				try
				{
					if (File.Exists(item))
					{
						File.Delete(item);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		private void btnSelectFile_Click(object sender, EventArgs e)
		{
		}

		private void btnSelectFile_DropDownOpening(object sender, EventArgs e)
		{
		}

		private OpenFileDialog getOpenDialog(string s)
		{
			return new OpenFileDialog
			{
				Title = "Открыть: " + s
			};
		}

		/// <summary>
		/// Returns the chosen spreadsheet or csv path, or null when the dialog is cancelled.
		/// </summary>
		private string getFilenameOfBook(string typeOfBook)
		{
			OpenFileDialog openFileDialog = getOpenDialog(typeOfBook);
			string filter = "Excel|*.xls;*.xlsx|Csv|*.csv";
			openFileDialog.Filter = filter;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				return openFileDialog.FileName;
			}
			return null;
		}

		private void книгаПродажToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string filenameOfBook = getFilenameOfBook("книга продаж");
			if (filenameOfBook != null)
			{
				runKnigaPokup9(filenameOfBook);
			}
		}

		private void проверкаФЛКToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog
			{
				Filter = "XML|*.xml"
			};
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				flkFullCheck(openFileDialog.FileName);
			}
		}

		private void button17_Click(object sender, EventArgs e)
		{
			runKnigaPokup9("c:\\0\\excel\\продаж\\Книга продаж_декабрь 2014.xls");
		}

		private void btnViewErrors_Click(object sender, EventArgs e)
		{
			FormErrorLines formErrorLines = new FormErrorLines(nds.getErrCountLines());
			formErrorLines.ShowDialog();
		}

		private void btnSaveWrongFormat_Click(object sender, EventArgs e)
		{
			if (nds != null)
			{
				saveLines(nds.getErrFormatLines(), "Строки с ошибками формата внутри ячеек:");
			}
		}

		private void btnViewErrorsFormat_Click(object sender, EventArgs e)
		{
			FormErrorLines formErrorLines = new FormErrorLines(nds.getErrFormatLines());
			formErrorLines.ShowDialog();
		}

		/// <summary>
		/// TaxHelper.checkINN returns an error text; an empty or whitespace result means the INN is
		/// accepted.
		/// </summary>
		private bool testInn()
		{
			string text = TaxHelper.checkINN(tbInn.Text);
			if (string.IsNullOrWhiteSpace(text))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Field checks before export, in order: correction number digits only, each tax office
		/// code four digits, INN accepted, no KPP with a 12-digit INN, and a KPP that passes
		/// kppCheck with a 10-digit INN. The first failure is shown and stops the export.
		/// </summary>
		private bool digitCheck()
		{
			if (!NdsImporterGeneric.IsDigitString(tbNomKorr.Text.Trim()))
			{
				dia("Корректировка должна содержать только цифры");
				return false;
			}
			if (!(NdsImporterGeneric.IsDigitString(tbTaxcode1.Text.Trim()) && tbTaxcode1.Text.Trim().Length == 4))
			{
				dia("Код НО должен содержать 4 цифры");
				return false;
			}
			if (!(NdsImporterGeneric.IsDigitString(tbTaxcode2.Text.Trim()) && tbTaxcode2.Text.Trim().Length == 4))
			{
				dia("Код НО2 должен содержать 4 цифры");
				return false;
			}
			if (!testInn())
			{
				dia("ИНН содержит недопустимое значение!");
				return false;
			}
			if (tbInn.Text.Trim().Length == 12 && tbKpp.Text.Trim().Length != 0)
			{
				dia("Для ИП необходимо не заполнять поле КПП");
				return false;
			}
			if (tbInn.Text.Trim().Length == 10 && !kppCheck())
			{
				dia("КПП содержит недопустимое значение!");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns the url attribute of the root element of the given XML file, or null when
		/// loading fails or the attribute is missing.
		/// </summary>
		private string getUrlFromConfig(string confWay)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(confWay);
				return xmlDocument.DocumentElement.Attributes["url"].Value;
			}
			catch (Exception ex)
			{
				ComitaLogger.error(ex.ToString());
				return null;
			}
		}

		/// <summary>
		/// Reads the link from settings.xml in engine.APP_FOLDER_FULL, not the config file in the
		/// program folder, and starts it through the shell with the working directory briefly set
		/// to the program folder.
		/// </summary>
		private void запуститьОбучающийРоликToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				ComitaLogger.info("запускаем демо-ролик...");
				string text = Path.Combine(engine.APP_FOLDER_FULL, "settings.xml");
				if (!File.Exists(text))
				{
					dia("Не найден файл настроек: " + text);
					return;
				}
				string urlFromConfig = getUrlFromConfig(text);
				if (urlFromConfig == null)
				{
					dia("Не задана ссылка на обучающий ролик.");
					return;
				}
				ComitaLogger.info("получили url: " + urlFromConfig);
				string currentDirectory = Directory.GetCurrentDirectory();
				Directory.SetCurrentDirectory(Application.StartupPath);
				System.Diagnostics.Process.Start(urlFromConfig);
				Directory.SetCurrentDirectory(currentDirectory);
			}
			catch (Exception ex)
			{
				ComitaLogger.error(ex.ToString());
				dia(ex.Message);
			}
		}

		private void tbInn_TextChanged(object sender, EventArgs e)
		{
			string text = TaxHelper.checkINN(tbInn.Text);
			if (string.IsNullOrWhiteSpace(text))
			{
				tbInn.ForeColor = Color.Black;
			}
			else
			{
				tbInn.ForeColor = Color.Red;
			}
		}

		/// <summary>
		/// Nine characters: two digits not both zero, two digits, two digits or letters A-F, three
		/// digits; "773601001" splits as 77, 36, 01, 001 and matches.
		/// </summary>
		private bool kppCheck()
		{
			return new Regex("^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$").IsMatch(tbKpp.Text.Trim());
		}

		/// <summary>
		/// Colours the KPP box red while the text does not match; an empty box is red as well.
		/// </summary>
		private void tbKpp_TextChanged(object sender, EventArgs e)
		{
			if (kppCheck())
			{
				tbKpp.ForeColor = Color.Black;
			}
			else
			{
				tbKpp.ForeColor = Color.Red;
			}
		}

		/// <summary>
		/// Uses specprofile1.xml as the special profile for this one load and clears it afterwards,
		/// so later loads go back to saved profiles.
		/// </summary>
		private void button13_Click(object sender, EventArgs e)
		{
			string profileName = Path.Combine(engine.APP_FOLDER_FULL, "specprofile1.xml");
			specProfile = new SpecProfile(profileName);
			runKnigaPokup8("d:\\doc\\конвертер\\cxls\\1151001 2015 Раздел 8 (Аксапта).xlsx");
			specProfile = null;
		}

		private void button18_Click(object sender, EventArgs e)
		{
			string profileName = Path.Combine(engine.APP_FOLDER_FULL, "specprofile1.xml");
			specProfile = new SpecProfile(profileName);
			runKnigaPokup9("d:\\doc\\конвертер\\cxls\\1151001 2015 Раздел 9 (Аксапта).xlsx");
			specProfile = null;
		}

		private void button20_Click(object sender, EventArgs e)
		{
			string profileName = Path.Combine(engine.APP_FOLDER_FULL, "specprofile1.xml");
			specProfile = new SpecProfile(profileName);
			runKnigaPokup8("d:\\doc\\конвертер\\cxls\\1151001 2015 Раздел 8 (Аксапта).csv");
			specProfile = null;
		}

		private void button21_Click(object sender, EventArgs e)
		{
			string profileName = Path.Combine(engine.APP_FOLDER_FULL, "specprofile1.xml");
			specProfile = new SpecProfile(profileName);
			runKnigaPokup9("d:\\doc\\конвертер\\cxls\\1151001 2015 Раздел 9 (Аксапта).csv");
			specProfile = null;
		}

		private void btn_Pelvitix_9_Click(object sender, EventArgs e)
		{
			string profileName = Path.Combine(engine.APP_FOLDER_FULL, "specprofile_pelvitix9.xml");
			specProfile = new SpecProfile(profileName);
			runKnigaPokup9("d:\\doc\\конвертер\\cxls\\1151001 2015 Раздел 9 (Клиент).xlsx");
			specProfile = null;
		}

		/// <summary>
		/// Copies the importer's column names to the clipboard, one per line.
		/// </summary>
		private void button22_Click(object sender, EventArgs e)
		{
			string[] columns = nds.getColumns();
			string text = string.Join("\r\n", columns);
			Clipboard.SetText(text);
		}

		private void runKnigaPokup11_полученных(string s3, bool silentReload = false)
		{
			currProfName = "NDS_11_profile";
			runCommon(s3, silentReload);
		}

		private void runKnigaPokup10_выставленных(string s3, bool silentReload = false)
		{
			currProfName = "NDS_10_profile";
			runCommon(s3, silentReload);
		}

		/// <summary>
		/// Loads the fixed journal file as the received-invoices journal and exports straight away
		/// into its folder, skipping the manual review step.
		/// </summary>
		private void button1_Click_1(object sender, EventArgs e)
		{
			string text = "c:\\0\\excel\\журнал\\Журнал мой.XLS";
			runKnigaPokup11_полученных(text);
			convert("c:\\0\\excel\\журнал\\");
		}

		private void button2_Click_1(object sender, EventArgs e)
		{
			string text = "c:\\0\\excel\\журнал\\Журнал мой.XLS";
			runKnigaPokup10_выставленных(text);
			convert("c:\\0\\excel\\журнал\\");
		}

		private void button3_Click(object sender, EventArgs e)
		{
			string text = "c:\\0\\excel\\журнал\\Журнал1с.xls";
			runKnigaPokup10_выставленных(text);
		}

		private void журналВыставленныхСФToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string filenameOfBook = getFilenameOfBook("Журнал учета полученных и выставленных СФ");
			if (filenameOfBook != null)
			{
				runKnigaPokup10_выставленных(filenameOfBook);
			}
		}

		private void журналПолученныхСФToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string filenameOfBook = getFilenameOfBook("Журнал учета полученных и выставленных СФ");
			if (filenameOfBook != null)
			{
				runKnigaPokup11_полученных(filenameOfBook);
			}
		}

		private void button5_Click_1(object sender, EventArgs e)
		{
			runKnigaPokup9("c:\\0\\excel\\петров\\1311_SB_1Q2015 русификация.xlsx");
			convert("c:\\0\\excel\\петров\\");
		}

		/// <summary>
		/// Releases the components container that owns the image list and tooltip, then the form
		/// itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls. Several start hidden and are shown by code: the error panel, the
		/// profile button after a first data line is found, and the test panel by Form1_Load; the
		/// menu strip and the format-check menu item stay hidden. The purchase-book menu items
		/// share one Click handler, as do the profile button and the "Создать профиль" item.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			tbFirstLineIndex = new System.Windows.Forms.TextBox();
			label2 = new System.Windows.Forms.Label();
			btnRecalc = new System.Windows.Forms.Button();
			tbLastLineIndex = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			progressBar1 = new System.Windows.Forms.ProgressBar();
			tbNomKorr = new System.Windows.Forms.TextBox();
			label4 = new System.Windows.Forms.Label();
			groupBox1 = new System.Windows.Forms.GroupBox();
			cbActual = new System.Windows.Forms.CheckBox();
			panel1_hidden2 = new System.Windows.Forms.Panel();
			button5 = new System.Windows.Forms.Button();
			button3 = new System.Windows.Forms.Button();
			button2 = new System.Windows.Forms.Button();
			button1 = new System.Windows.Forms.Button();
			panel3 = new System.Windows.Forms.Panel();
			button21 = new System.Windows.Forms.Button();
			button17 = new System.Windows.Forms.Button();
			button22 = new System.Windows.Forms.Button();
			button12 = new System.Windows.Forms.Button();
			button11 = new System.Windows.Forms.Button();
			button16 = new System.Windows.Forms.Button();
			button8 = new System.Windows.Forms.Button();
			button15 = new System.Windows.Forms.Button();
			button13 = new System.Windows.Forms.Button();
			button14 = new System.Windows.Forms.Button();
			button18 = new System.Windows.Forms.Button();
			button4 = new System.Windows.Forms.Button();
			button20 = new System.Windows.Forms.Button();
			button19 = new System.Windows.Forms.Button();
			lblProfile = new System.Windows.Forms.LinkLabel();
			tbKpp = new System.Windows.Forms.TextBox();
			tbTaxcode2 = new System.Windows.Forms.TextBox();
			label8 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			tbInn = new System.Windows.Forms.TextBox();
			label7 = new System.Windows.Forms.Label();
			tbTaxcode1 = new System.Windows.Forms.TextBox();
			label5 = new System.Windows.Forms.Label();
			menuStrip1 = new System.Windows.Forms.MenuStrip();
			файлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			конвертироватьКнигуПокупокToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			создатьПрофильToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			выходToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			panel4_recalc_show = new System.Windows.Forms.Panel();
			webBrowser1 = new System.Windows.Forms.WebBrowser();
			panel5 = new System.Windows.Forms.Panel();
			lblExportWarn = new System.Windows.Forms.Label();
			lblFilename = new System.Windows.Forms.Label();
			btnAutoRecalct = new System.Windows.Forms.Button();
			lblErrorCount = new System.Windows.Forms.Label();
			panel1_label_button = new System.Windows.Forms.Panel();
			panel_error_inner_lines = new System.Windows.Forms.Panel();
			btnViewErrorsFormat = new System.Windows.Forms.Button();
			btnErrorFormat = new System.Windows.Forms.Button();
			btnViewErrorsCount = new System.Windows.Forms.Button();
			btnErrorCount = new System.Windows.Forms.Button();
			lblErrorFormat = new System.Windows.Forms.Label();
			panel2 = new System.Windows.Forms.Panel();
			panel1 = new System.Windows.Forms.Panel();
			panel_itogo = new System.Windows.Forms.Panel();
			lblItogo = new System.Windows.Forms.Label();
			lblNoItogoFound = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			lblCurrencyWarn = new System.Windows.Forms.Label();
			toolStrip1 = new System.Windows.Forms.ToolStrip();
			btnSelectFile = new System.Windows.Forms.ToolStripDropDownButton();
			книгаПокупокToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			книгаПродажToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			журналВыставленныхСФToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			журналПолученныхСФToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			проверкаФЛКToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			btnExport = new System.Windows.Forms.ToolStripButton();
			toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			btnProfile = new System.Windows.Forms.ToolStripButton();
			toolStripButton2 = new System.Windows.Forms.ToolStripDropDownButton();
			запуститьОбучающийРоликToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			imageList1 = new System.Windows.Forms.ImageList(components);
			statusStrip1 = new System.Windows.Forms.StatusStrip();
			lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			toolTip1 = new System.Windows.Forms.ToolTip(components);
			groupBox1.SuspendLayout();
			panel1_hidden2.SuspendLayout();
			panel3.SuspendLayout();
			menuStrip1.SuspendLayout();
			panel4_recalc_show.SuspendLayout();
			panel5.SuspendLayout();
			panel1_label_button.SuspendLayout();
			panel_error_inner_lines.SuspendLayout();
			panel1.SuspendLayout();
			panel_itogo.SuspendLayout();
			toolStrip1.SuspendLayout();
			statusStrip1.SuspendLayout();
			SuspendLayout();
			tbFirstLineIndex.Location = new System.Drawing.Point(353, 24);
			tbFirstLineIndex.Name = "tbFirstLineIndex";
			tbFirstLineIndex.Size = new System.Drawing.Size(70, 20);
			tbFirstLineIndex.TabIndex = 21;
			tbFirstLineIndex.TextChanged += new System.EventHandler(tbFirstLineIndex_TextChanged);
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(189, 27);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(160, 13);
			label2.TabIndex = 9;
			label2.Text = "Номер строки начала данных:";
			btnRecalc.Enabled = false;
			btnRecalc.Location = new System.Drawing.Point(104, 22);
			btnRecalc.Name = "btnRecalc";
			btnRecalc.Size = new System.Drawing.Size(80, 23);
			btnRecalc.TabIndex = 20;
			btnRecalc.Text = "Пересчитать";
			btnRecalc.UseVisualStyleBackColor = true;
			btnRecalc.Click += new System.EventHandler(btnRecalc_Click);
			tbLastLineIndex.Location = new System.Drawing.Point(589, 24);
			tbLastLineIndex.Name = "tbLastLineIndex";
			tbLastLineIndex.Size = new System.Drawing.Size(75, 20);
			tbLastLineIndex.TabIndex = 22;
			tbLastLineIndex.TextChanged += new System.EventHandler(tbLastLine_TextChanged);
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(428, 27);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(155, 13);
			label3.TabIndex = 14;
			label3.Text = "Номер строки конца данных:";
			progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			progressBar1.Location = new System.Drawing.Point(0, 615);
			progressBar1.Name = "progressBar1";
			progressBar1.Size = new System.Drawing.Size(1111, 17);
			progressBar1.TabIndex = 20;
			tbNomKorr.Location = new System.Drawing.Point(15, 28);
			tbNomKorr.MaxLength = 3;
			tbNomKorr.Name = "tbNomKorr";
			tbNomKorr.Size = new System.Drawing.Size(134, 20);
			tbNomKorr.TabIndex = 21;
			tbNomKorr.Text = "0";
			toolTip1.SetToolTip(tbNomKorr, "0 - первичная,\r\n1-999 - корректировка");
			tbNomKorr.TextChanged += new System.EventHandler(tbNomKorr_TextChanged);
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(12, 12);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(124, 13);
			label4.TabIndex = 14;
			label4.Text = "Номер корректировки:";
			groupBox1.Controls.Add(cbActual);
			groupBox1.Controls.Add(panel1_hidden2);
			groupBox1.Controls.Add(lblProfile);
			groupBox1.Controls.Add(tbKpp);
			groupBox1.Controls.Add(tbTaxcode2);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(label6);
			groupBox1.Controls.Add(tbInn);
			groupBox1.Controls.Add(label7);
			groupBox1.Controls.Add(tbTaxcode1);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(tbNomKorr);
			groupBox1.Controls.Add(label4);
			groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			groupBox1.Location = new System.Drawing.Point(0, 39);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new System.Drawing.Size(1111, 86);
			groupBox1.TabIndex = 22;
			groupBox1.TabStop = false;
			cbActual.AutoSize = true;
			cbActual.Enabled = false;
			cbActual.Location = new System.Drawing.Point(15, 52);
			cbActual.Name = "cbActual";
			cbActual.Size = new System.Drawing.Size(313, 17);
			cbActual.TabIndex = 30;
			cbActual.Text = "Признак актуальности ранее представленных сведений";
			cbActual.UseVisualStyleBackColor = true;
			cbActual.Visible = false;
			panel1_hidden2.BackColor = System.Drawing.SystemColors.AppWorkspace;
			panel1_hidden2.Controls.Add(button5);
			panel1_hidden2.Controls.Add(button3);
			panel1_hidden2.Controls.Add(button2);
			panel1_hidden2.Controls.Add(button1);
			panel1_hidden2.Controls.Add(panel3);
			panel1_hidden2.Location = new System.Drawing.Point(587, 10);
			panel1_hidden2.Name = "panel1_hidden2";
			panel1_hidden2.Size = new System.Drawing.Size(847, 71);
			panel1_hidden2.TabIndex = 29;
			button5.BackColor = System.Drawing.Color.FromArgb(255, 128, 128);
			button5.Location = new System.Drawing.Point(115, 39);
			button5.Name = "button5";
			button5.Size = new System.Drawing.Size(75, 23);
			button5.TabIndex = 45;
			button5.Text = "русиф";
			button5.UseVisualStyleBackColor = false;
			button5.Click += new System.EventHandler(button5_Click_1);
			button3.Location = new System.Drawing.Point(94, 9);
			button3.Name = "button3";
			button3.Size = new System.Drawing.Size(106, 23);
			button3.TabIndex = 44;
			button3.Text = "ж выставл реал";
			button3.UseVisualStyleBackColor = true;
			button3.Click += new System.EventHandler(button3_Click);
			button2.Location = new System.Drawing.Point(13, 9);
			button2.Name = "button2";
			button2.Size = new System.Drawing.Size(75, 23);
			button2.TabIndex = 43;
			button2.Text = "ж выставл";
			button2.UseVisualStyleBackColor = true;
			button2.Click += new System.EventHandler(button2_Click_1);
			button1.Location = new System.Drawing.Point(13, 34);
			button1.Name = "button1";
			button1.Size = new System.Drawing.Size(75, 23);
			button1.TabIndex = 42;
			button1.Text = "ж получ";
			button1.UseVisualStyleBackColor = true;
			button1.Click += new System.EventHandler(button1_Click_1);
			panel3.Controls.Add(button21);
			panel3.Controls.Add(button17);
			panel3.Controls.Add(button22);
			panel3.Controls.Add(button12);
			panel3.Controls.Add(button11);
			panel3.Controls.Add(button16);
			panel3.Controls.Add(button8);
			panel3.Controls.Add(button15);
			panel3.Controls.Add(button13);
			panel3.Controls.Add(button14);
			panel3.Controls.Add(button18);
			panel3.Controls.Add(button4);
			panel3.Controls.Add(button20);
			panel3.Controls.Add(button19);
			panel3.Location = new System.Drawing.Point(242, 7);
			panel3.Name = "panel3";
			panel3.Size = new System.Drawing.Size(560, 57);
			panel3.TabIndex = 41;
			button21.Location = new System.Drawing.Point(213, 32);
			button21.Name = "button21";
			button21.Size = new System.Drawing.Size(50, 23);
			button21.TabIndex = 39;
			button21.Text = "ax9csv";
			button21.UseVisualStyleBackColor = true;
			button21.Click += new System.EventHandler(button21_Click);
			button17.BackColor = System.Drawing.Color.FromArgb(255, 224, 192);
			button17.Location = new System.Drawing.Point(408, 4);
			button17.Name = "button17";
			button17.Size = new System.Drawing.Size(59, 23);
			button17.TabIndex = 34;
			button17.Text = "продаж";
			button17.UseVisualStyleBackColor = false;
			button17.Click += new System.EventHandler(button17_Click);
			button22.Location = new System.Drawing.Point(268, 10);
			button22.Name = "button22";
			button22.Size = new System.Drawing.Size(62, 21);
			button22.TabIndex = 40;
			button22.Text = "button22";
			button22.UseVisualStyleBackColor = true;
			button22.Click += new System.EventHandler(button22_Click);
			button12.Location = new System.Drawing.Point(398, 32);
			button12.Name = "button12";
			button12.Size = new System.Drawing.Size(90, 23);
			button12.TabIndex = 29;
			button12.Text = "убить профиль";
			button12.UseVisualStyleBackColor = true;
			button12.Click += new System.EventHandler(button12_Click);
			button11.Enabled = false;
			button11.Location = new System.Drawing.Point(347, 4);
			button11.Name = "button11";
			button11.Size = new System.Drawing.Size(59, 23);
			button11.TabIndex = 28;
			button11.Text = "большая";
			button11.UseVisualStyleBackColor = true;
			button11.Click += new System.EventHandler(button11_Click);
			button16.Enabled = false;
			button16.Location = new System.Drawing.Point(108, 30);
			button16.Name = "button16";
			button16.Size = new System.Drawing.Size(50, 23);
			button16.TabIndex = 33;
			button16.Text = "csv big";
			button16.UseVisualStyleBackColor = true;
			button16.Click += new System.EventHandler(button16_Click);
			button8.Enabled = false;
			button8.Location = new System.Drawing.Point(347, 32);
			button8.Name = "button8";
			button8.Size = new System.Drawing.Size(48, 23);
			button8.TabIndex = 24;
			button8.Text = "малая";
			button8.UseVisualStyleBackColor = true;
			button8.Click += new System.EventHandler(button8_Click);
			button15.BackColor = System.Drawing.SystemColors.ActiveBorder;
			button15.Location = new System.Drawing.Point(11, 5);
			button15.Name = "button15";
			button15.Size = new System.Drawing.Size(67, 23);
			button15.TabIndex = 32;
			button15.Text = "csv битый";
			toolTip1.SetToolTip(button15, "kjhlkjhlkjhlkjh");
			button15.UseVisualStyleBackColor = false;
			button15.Click += new System.EventHandler(button15_Click);
			button13.Location = new System.Drawing.Point(174, 6);
			button13.Name = "button13";
			button13.Size = new System.Drawing.Size(38, 23);
			button13.TabIndex = 35;
			button13.Text = "ax8";
			button13.UseVisualStyleBackColor = true;
			button13.Click += new System.EventHandler(button13_Click);
			button14.Location = new System.Drawing.Point(38, 31);
			button14.Name = "button14";
			button14.Size = new System.Drawing.Size(66, 23);
			button14.TabIndex = 31;
			button14.Text = "excel big";
			button14.UseVisualStyleBackColor = true;
			button14.Click += new System.EventHandler(button14_Click_1);
			button18.Location = new System.Drawing.Point(174, 32);
			button18.Name = "button18";
			button18.Size = new System.Drawing.Size(38, 23);
			button18.TabIndex = 36;
			button18.Text = "ax9";
			button18.UseVisualStyleBackColor = true;
			button18.Click += new System.EventHandler(button18_Click);
			button4.Location = new System.Drawing.Point(86, 5);
			button4.Name = "button4";
			button4.Size = new System.Drawing.Size(66, 23);
			button4.TabIndex = 30;
			button4.Text = "excel small";
			button4.UseVisualStyleBackColor = true;
			button4.Click += new System.EventHandler(button4_Click_1);
			button20.Location = new System.Drawing.Point(213, 6);
			button20.Name = "button20";
			button20.Size = new System.Drawing.Size(50, 23);
			button20.TabIndex = 38;
			button20.Text = "ax8csv";
			button20.UseVisualStyleBackColor = true;
			button20.Click += new System.EventHandler(button20_Click);
			button19.Location = new System.Drawing.Point(269, 33);
			button19.Name = "button19";
			button19.Size = new System.Drawing.Size(51, 18);
			button19.TabIndex = 37;
			button19.Text = "irb9";
			button19.UseVisualStyleBackColor = true;
			button19.Click += new System.EventHandler(btn_Pelvitix_9_Click);
			lblProfile.AutoSize = true;
			lblProfile.Location = new System.Drawing.Point(497, 54);
			lblProfile.Name = "lblProfile";
			lblProfile.Size = new System.Drawing.Size(55, 13);
			lblProfile.TabIndex = 22;
			lblProfile.TabStop = true;
			lblProfile.Text = "linkLabel1";
			lblProfile.Visible = false;
			lblProfile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lblProfile_LinkClicked);
			tbKpp.Location = new System.Drawing.Point(483, 28);
			tbKpp.MaxLength = 9;
			tbKpp.Name = "tbKpp";
			tbKpp.Size = new System.Drawing.Size(100, 20);
			tbKpp.TabIndex = 25;
			tbKpp.TextChanged += new System.EventHandler(tbKpp_TextChanged);
			tbTaxcode2.Location = new System.Drawing.Point(267, 28);
			tbTaxcode2.MaxLength = 4;
			tbTaxcode2.Name = "tbTaxcode2";
			tbTaxcode2.Size = new System.Drawing.Size(100, 20);
			tbTaxcode2.TabIndex = 23;
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(480, 12);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(33, 13);
			label8.TabIndex = 14;
			label8.Text = "КПП:";
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(264, 12);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(54, 13);
			label6.TabIndex = 14;
			label6.Text = "Код НО2:";
			tbInn.Location = new System.Drawing.Point(374, 28);
			tbInn.MaxLength = 12;
			tbInn.Name = "tbInn";
			tbInn.Size = new System.Drawing.Size(100, 20);
			tbInn.TabIndex = 24;
			tbInn.TextChanged += new System.EventHandler(tbInn_TextChanged);
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(371, 12);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(34, 13);
			label7.TabIndex = 14;
			label7.Text = "ИНН:";
			tbTaxcode1.Location = new System.Drawing.Point(160, 28);
			tbTaxcode1.MaxLength = 4;
			tbTaxcode1.Name = "tbTaxcode1";
			tbTaxcode1.Size = new System.Drawing.Size(100, 20);
			tbTaxcode1.TabIndex = 22;
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(157, 12);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(48, 13);
			label5.TabIndex = 14;
			label5.Text = "Код НО:";
			menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { файлToolStripMenuItem });
			menuStrip1.Location = new System.Drawing.Point(0, 0);
			menuStrip1.Name = "menuStrip1";
			menuStrip1.Size = new System.Drawing.Size(947, 24);
			menuStrip1.TabIndex = 23;
			menuStrip1.Text = "menuStrip1";
			menuStrip1.Visible = false;
			файлToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[4] { конвертироватьКнигуПокупокToolStripMenuItem, создатьПрофильToolStripMenuItem, toolStripMenuItem1, выходToolStripMenuItem });
			файлToolStripMenuItem.Name = "файлToolStripMenuItem";
			файлToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
			файлToolStripMenuItem.Text = "Файл";
			файлToolStripMenuItem.DropDownOpening += new System.EventHandler(файлToolStripMenuItem_DropDownOpening);
			конвертироватьКнигуПокупокToolStripMenuItem.Name = "конвертироватьКнигуПокупокToolStripMenuItem";
			конвертироватьКнигуПокупокToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
			конвертироватьКнигуПокупокToolStripMenuItem.Text = "Конвертировать книгу покупок...";
			конвертироватьКнигуПокупокToolStripMenuItem.Click += new System.EventHandler(конвертироватьКнигуПокупокToolStripMenuItem_Click);
			создатьПрофильToolStripMenuItem.Name = "создатьПрофильToolStripMenuItem";
			создатьПрофильToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
			создатьПрофильToolStripMenuItem.Text = "Создать профиль...";
			создатьПрофильToolStripMenuItem.Click += new System.EventHandler(создатьПрофильToolStripMenuItem_Click);
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new System.Drawing.Size(245, 6);
			выходToolStripMenuItem.Name = "выходToolStripMenuItem";
			выходToolStripMenuItem.Size = new System.Drawing.Size(248, 22);
			выходToolStripMenuItem.Text = "Выход";
			выходToolStripMenuItem.Click += new System.EventHandler(выходToolStripMenuItem_Click);
			panel4_recalc_show.Controls.Add(webBrowser1);
			panel4_recalc_show.Controls.Add(panel5);
			panel4_recalc_show.Location = new System.Drawing.Point(38, 188);
			panel4_recalc_show.Name = "panel4_recalc_show";
			panel4_recalc_show.Size = new System.Drawing.Size(399, 197);
			panel4_recalc_show.TabIndex = 28;
			webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			webBrowser1.Location = new System.Drawing.Point(0, 85);
			webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			webBrowser1.Name = "webBrowser1";
			webBrowser1.Size = new System.Drawing.Size(399, 112);
			webBrowser1.TabIndex = 21;
			panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panel5.Controls.Add(lblExportWarn);
			panel5.Controls.Add(lblFilename);
			panel5.Controls.Add(btnAutoRecalct);
			panel5.Controls.Add(btnRecalc);
			panel5.Controls.Add(label3);
			panel5.Controls.Add(label2);
			panel5.Controls.Add(tbFirstLineIndex);
			panel5.Controls.Add(tbLastLineIndex);
			panel5.Dock = System.Windows.Forms.DockStyle.Top;
			panel5.Location = new System.Drawing.Point(0, 0);
			panel5.Name = "panel5";
			panel5.Size = new System.Drawing.Size(399, 85);
			panel5.TabIndex = 15;
			lblExportWarn.Dock = System.Windows.Forms.DockStyle.Bottom;
			lblExportWarn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			lblExportWarn.ForeColor = System.Drawing.Color.Maroon;
			lblExportWarn.Location = new System.Drawing.Point(0, 48);
			lblExportWarn.Name = "lblExportWarn";
			lblExportWarn.Size = new System.Drawing.Size(397, 35);
			lblExportWarn.TabIndex = 21;
			lblExportWarn.Text = "Перед экспортом убедитесь, что программа верно определила начальную и конечную строку данных для экспорта в файл формата ФНС";
			lblExportWarn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			lblExportWarn.Visible = false;
			lblFilename.AutoSize = true;
			lblFilename.Location = new System.Drawing.Point(3, 4);
			lblFilename.Name = "lblFilename";
			lblFilename.Size = new System.Drawing.Size(59, 13);
			lblFilename.TabIndex = 20;
			lblFilename.Text = "lblFilename";
			btnAutoRecalct.Enabled = false;
			btnAutoRecalct.Location = new System.Drawing.Point(5, 22);
			btnAutoRecalct.Name = "btnAutoRecalct";
			btnAutoRecalct.Size = new System.Drawing.Size(95, 23);
			btnAutoRecalct.TabIndex = 19;
			btnAutoRecalct.Text = "Автоматически";
			btnAutoRecalct.UseVisualStyleBackColor = true;
			btnAutoRecalct.Click += new System.EventHandler(btnAutoRecalc_Click);
			lblErrorCount.AutoSize = true;
			lblErrorCount.ForeColor = System.Drawing.Color.Red;
			lblErrorCount.Location = new System.Drawing.Point(131, 10);
			lblErrorCount.Name = "lblErrorCount";
			lblErrorCount.Size = new System.Drawing.Size(35, 13);
			lblErrorCount.TabIndex = 29;
			lblErrorCount.Text = "label9";
			panel1_label_button.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panel1_label_button.Controls.Add(panel_error_inner_lines);
			panel1_label_button.Controls.Add(panel2);
			panel1_label_button.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1_label_button.Location = new System.Drawing.Point(0, 547);
			panel1_label_button.Name = "panel1_label_button";
			panel1_label_button.Size = new System.Drawing.Size(1111, 68);
			panel1_label_button.TabIndex = 30;
			panel_error_inner_lines.Controls.Add(btnViewErrorsFormat);
			panel_error_inner_lines.Controls.Add(btnErrorFormat);
			panel_error_inner_lines.Controls.Add(btnViewErrorsCount);
			panel_error_inner_lines.Controls.Add(btnErrorCount);
			panel_error_inner_lines.Controls.Add(lblErrorFormat);
			panel_error_inner_lines.Controls.Add(lblErrorCount);
			panel_error_inner_lines.Dock = System.Windows.Forms.DockStyle.Fill;
			panel_error_inner_lines.Location = new System.Drawing.Point(0, 0);
			panel_error_inner_lines.Name = "panel_error_inner_lines";
			panel_error_inner_lines.Size = new System.Drawing.Size(963, 66);
			panel_error_inner_lines.TabIndex = 31;
			panel_error_inner_lines.Visible = false;
			btnViewErrorsFormat.Location = new System.Drawing.Point(877, 37);
			btnViewErrorsFormat.Name = "btnViewErrorsFormat";
			btnViewErrorsFormat.Size = new System.Drawing.Size(75, 23);
			btnViewErrorsFormat.TabIndex = 33;
			btnViewErrorsFormat.Text = "button13";
			btnViewErrorsFormat.UseVisualStyleBackColor = true;
			btnViewErrorsFormat.Click += new System.EventHandler(btnViewErrorsFormat_Click);
			btnErrorFormat.Location = new System.Drawing.Point(4, 34);
			btnErrorFormat.Name = "btnErrorFormat";
			btnErrorFormat.Size = new System.Drawing.Size(117, 23);
			btnErrorFormat.TabIndex = 32;
			btnErrorFormat.Text = "Выгрузить в файл...";
			btnErrorFormat.UseVisualStyleBackColor = true;
			btnErrorFormat.Click += new System.EventHandler(btnSaveWrongFormat_Click);
			btnViewErrorsCount.Location = new System.Drawing.Point(877, 8);
			btnViewErrorsCount.Name = "btnViewErrorsCount";
			btnViewErrorsCount.Size = new System.Drawing.Size(77, 23);
			btnViewErrorsCount.TabIndex = 31;
			btnViewErrorsCount.Text = "button18";
			btnViewErrorsCount.UseVisualStyleBackColor = true;
			btnViewErrorsCount.Click += new System.EventHandler(btnViewErrors_Click);
			btnErrorCount.Location = new System.Drawing.Point(4, 5);
			btnErrorCount.Name = "btnErrorCount";
			btnErrorCount.Size = new System.Drawing.Size(117, 23);
			btnErrorCount.TabIndex = 30;
			btnErrorCount.Text = "Выгрузить в файл...";
			btnErrorCount.UseVisualStyleBackColor = true;
			btnErrorCount.Click += new System.EventHandler(btnSaveWrongCount_Click);
			lblErrorFormat.AutoSize = true;
			lblErrorFormat.ForeColor = System.Drawing.Color.Red;
			lblErrorFormat.Location = new System.Drawing.Point(131, 39);
			lblErrorFormat.Name = "lblErrorFormat";
			lblErrorFormat.Size = new System.Drawing.Size(35, 13);
			lblErrorFormat.TabIndex = 29;
			lblErrorFormat.Text = "label9";
			panel2.Dock = System.Windows.Forms.DockStyle.Right;
			panel2.Location = new System.Drawing.Point(963, 0);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(146, 66);
			panel2.TabIndex = 30;
			panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panel1.Controls.Add(panel_itogo);
			panel1.Controls.Add(lblCurrencyWarn);
			panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(0, 446);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(1111, 101);
			panel1.TabIndex = 31;
			panel_itogo.Controls.Add(lblItogo);
			panel_itogo.Controls.Add(lblNoItogoFound);
			panel_itogo.Controls.Add(label10);
			panel_itogo.Dock = System.Windows.Forms.DockStyle.Fill;
			panel_itogo.Location = new System.Drawing.Point(0, 35);
			panel_itogo.Name = "panel_itogo";
			panel_itogo.Size = new System.Drawing.Size(1109, 64);
			panel_itogo.TabIndex = 3;
			lblItogo.Dock = System.Windows.Forms.DockStyle.Fill;
			lblItogo.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204);
			lblItogo.Location = new System.Drawing.Point(0, 17);
			lblItogo.Name = "lblItogo";
			lblItogo.Size = new System.Drawing.Size(1109, 34);
			lblItogo.TabIndex = 1;
			lblItogo.Text = "label11";
			lblNoItogoFound.AutoSize = true;
			lblNoItogoFound.Dock = System.Windows.Forms.DockStyle.Bottom;
			lblNoItogoFound.ForeColor = System.Drawing.Color.Red;
			lblNoItogoFound.Location = new System.Drawing.Point(0, 51);
			lblNoItogoFound.Name = "lblNoItogoFound";
			lblNoItogoFound.Size = new System.Drawing.Size(967, 13);
			lblNoItogoFound.TabIndex = 2;
			lblNoItogoFound.Text = "Если значения \"Итого\", вычисленные и полученные из таблицы, не совпадают, проверьте расположение строки \"Итого\" в таблице. Помните, что некоторые строки могут быть скрытыми.";
			lblNoItogoFound.Visible = false;
			label10.AutoSize = true;
			label10.Dock = System.Windows.Forms.DockStyle.Top;
			label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			label10.Location = new System.Drawing.Point(0, 0);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(50, 17);
			label10.TabIndex = 0;
			label10.Text = "Итого:";
			lblCurrencyWarn.Dock = System.Windows.Forms.DockStyle.Top;
			lblCurrencyWarn.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
			lblCurrencyWarn.ForeColor = System.Drawing.Color.Maroon;
			lblCurrencyWarn.Location = new System.Drawing.Point(0, 0);
			lblCurrencyWarn.Name = "lblCurrencyWarn";
			lblCurrencyWarn.Size = new System.Drawing.Size(1109, 35);
			lblCurrencyWarn.TabIndex = 2;
			lblCurrencyWarn.Text = componentResourceManager.GetString("lblCurrencyWarn.Text");
			lblCurrencyWarn.Visible = false;
			toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[5] { btnSelectFile, btnExport, toolStripButton1, btnProfile, toolStripButton2 });
			toolStrip1.Location = new System.Drawing.Point(0, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new System.Drawing.Size(1111, 39);
			toolStrip1.TabIndex = 32;
			toolStrip1.Text = "toolStrip1";
			btnSelectFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[6] { книгаПокупокToolStripMenuItem, книгаПродажToolStripMenuItem, журналВыставленныхСФToolStripMenuItem, журналПолученныхСФToolStripMenuItem, toolStripMenuItem2, проверкаФЛКToolStripMenuItem });
			btnSelectFile.Image = Resources.fileimport;
			btnSelectFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			btnSelectFile.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnSelectFile.Name = "btnSelectFile";
			btnSelectFile.Size = new System.Drawing.Size(139, 36);
			btnSelectFile.Text = "Импорт из xls/csv";
			btnSelectFile.DropDownOpening += new System.EventHandler(btnSelectFile_DropDownOpening);
			btnSelectFile.Click += new System.EventHandler(btnSelectFile_Click);
			книгаПокупокToolStripMenuItem.Name = "книгаПокупокToolStripMenuItem";
			книгаПокупокToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
			книгаПокупокToolStripMenuItem.Text = "Книга покупок...";
			книгаПокупокToolStripMenuItem.Click += new System.EventHandler(конвертироватьКнигуПокупокToolStripMenuItem_Click);
			книгаПродажToolStripMenuItem.Name = "книгаПродажToolStripMenuItem";
			книгаПродажToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
			книгаПродажToolStripMenuItem.Text = "Книга продаж...";
			книгаПродажToolStripMenuItem.Click += new System.EventHandler(книгаПродажToolStripMenuItem_Click);
			журналВыставленныхСФToolStripMenuItem.Name = "журналВыставленныхСФToolStripMenuItem";
			журналВыставленныхСФToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
			журналВыставленныхСФToolStripMenuItem.Text = "Журнал выставленных СФ...";
			журналВыставленныхСФToolStripMenuItem.Click += new System.EventHandler(журналВыставленныхСФToolStripMenuItem_Click);
			журналПолученныхСФToolStripMenuItem.Name = "журналПолученныхСФToolStripMenuItem";
			журналПолученныхСФToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
			журналПолученныхСФToolStripMenuItem.Text = "Журнал полученных СФ...";
			журналПолученныхСФToolStripMenuItem.Click += new System.EventHandler(журналПолученныхСФToolStripMenuItem_Click);
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new System.Drawing.Size(219, 6);
			toolStripMenuItem2.Visible = false;
			проверкаФЛКToolStripMenuItem.Name = "проверкаФЛКToolStripMenuItem";
			проверкаФЛКToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
			проверкаФЛКToolStripMenuItem.Text = "Проверка ФЛК...";
			проверкаФЛКToolStripMenuItem.Visible = false;
			проверкаФЛКToolStripMenuItem.Click += new System.EventHandler(проверкаФЛКToolStripMenuItem_Click);
			btnExport.Enabled = false;
			btnExport.Image = Resources.filesave;
			btnExport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			btnExport.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnExport.Name = "btnExport";
			btnExport.Size = new System.Drawing.Size(125, 36);
			btnExport.Text = "Экспорт в xml...";
			btnExport.Click += new System.EventHandler(btnConvert_Click);
			toolStripButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			toolStripButton1.Image = Resources.exit;
			toolStripButton1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButton1.Name = "toolStripButton1";
			toolStripButton1.Size = new System.Drawing.Size(76, 36);
			toolStripButton1.Text = "Выход";
			toolStripButton1.Click += new System.EventHandler(toolStripButton1_Click);
			btnProfile.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			btnProfile.Image = Resources.configure;
			btnProfile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			btnProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
			btnProfile.Name = "btnProfile";
			btnProfile.Size = new System.Drawing.Size(135, 36);
			btnProfile.Text = "Правила экспорта";
			btnProfile.Visible = false;
			btnProfile.Click += new System.EventHandler(создатьПрофильToolStripMenuItem_Click);
			toolStripButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[1] { запуститьОбучающийРоликToolStripMenuItem });
			toolStripButton2.Image = Resources.agt_support;
			toolStripButton2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
			toolStripButton2.Name = "toolStripButton2";
			toolStripButton2.Size = new System.Drawing.Size(95, 36);
			toolStripButton2.Text = "Справка";
			запуститьОбучающийРоликToolStripMenuItem.Name = "запуститьОбучающийРоликToolStripMenuItem";
			запуститьОбучающийРоликToolStripMenuItem.Size = new System.Drawing.Size(223, 22);
			запуститьОбучающийРоликToolStripMenuItem.Text = "Запустить обучающий ролик";
			запуститьОбучающийРоликToolStripMenuItem.Click += new System.EventHandler(запуститьОбучающийРоликToolStripMenuItem_Click);
			imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject("imageList1.ImageStream");
			imageList1.TransparentColor = System.Drawing.Color.Transparent;
			imageList1.Images.SetKeyName(0, "exec.png");
			imageList1.Images.SetKeyName(1, "folder_blue.png");
			imageList1.Images.SetKeyName(2, "kuser.png");
			statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[1] { lblStatus });
			statusStrip1.Location = new System.Drawing.Point(0, 632);
			statusStrip1.Name = "statusStrip1";
			statusStrip1.Size = new System.Drawing.Size(1111, 22);
			statusStrip1.TabIndex = 33;
			statusStrip1.Text = "statusStrip1";
			lblStatus.Name = "lblStatus";
			lblStatus.Size = new System.Drawing.Size(109, 17);
			lblStatus.Text = "toolStripStatusLabel1";
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(1111, 654);
			Controls.Add(panel4_recalc_show);
			Controls.Add(groupBox1);
			Controls.Add(toolStrip1);
			Controls.Add(panel1);
			Controls.Add(panel1_label_button);
			Controls.Add(progressBar1);
			Controls.Add(menuStrip1);
			Controls.Add(statusStrip1);
			MainMenuStrip = menuStrip1;
			Name = "Form1";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "Form1";
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form1_FormClosing);
			Load += new System.EventHandler(Form1_Load);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			panel1_hidden2.ResumeLayout(false);
			panel3.ResumeLayout(false);
			menuStrip1.ResumeLayout(false);
			menuStrip1.PerformLayout();
			panel4_recalc_show.ResumeLayout(false);
			panel5.ResumeLayout(false);
			panel5.PerformLayout();
			panel1_label_button.ResumeLayout(false);
			panel_error_inner_lines.ResumeLayout(false);
			panel_error_inner_lines.PerformLayout();
			panel1.ResumeLayout(false);
			panel_itogo.ResumeLayout(false);
			panel_itogo.PerformLayout();
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			statusStrip1.ResumeLayout(false);
			statusStrip1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
