/*
 * Builds printable documents from the form's data, lets the user exclude pages, loads the form
 * when it opens, and adds diagnostic buttons that inspect elements and run generic_rosstat
 * controls. Printing starts in print_Click or print2_Click and goes through print1. print1
 * recalculates the processor and writes the form XML with savePure, or writes one chosen section.
 * It then picks a template with getXslNameAny, turns the XML into HTML with Visualize and passes
 * the file name and title1 to a callback. runLoaded fills the form from XML held in FormInfo, from
 * a test file or from the stored correction, then hooks processor events and sets the modified
 * flag. Most handlers branch on the processor type: IProc2018 processors have their own section
 * and error-list operations, and generic_rosstat processors expose control nodes that are chosen
 * by the id in tbCurrControlId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using MelveLin.util;
using CommonLib.forms;
using CommonLib.util;
using CommonWpfLib;
using CommonWpfLib.components.gridsort;
using CommonWpfLib.components.highlight;
using CommonWpfLib.forms;
using CommonWpfLib.utils;
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.forms.rosstat2;
using System.Windows.Threading;
using System.Timers;
using WpfFormsLib.classes.nabivalka.dirs;
using Microsoft.Win32;
using System.Xml.Serialization;
using CommonLib;

namespace WpfFormsLib.forms
{
	/// <summary>
	/// Interaction logic for PanelNabivalka.xaml
	/// </summary>
	public partial class PanelNabivalka : UserControl, IPanelNabivalka
	{
		/// <summary>
		/// Writes the form's XML to a file and returns the path. When printing, the file goes to
		/// the application's forms\pfredo folder if the saxon file name contains "pfredo", and to
		/// the temp folder otherwise. A normal save takes the path and the manual text from
		/// getFullFilenameToSave.
		/// </summary>
		private string savePure(out string manual1,bool print)
		{
			// IsPrint is true only while this write runs and is reset to false before returning.
			proc.IsPrint = print;
			string manual = "";
			string fn;
			if (print)
			{
				string fn1 = proc.getFilename();
				if (proc.getSaxonFilename().Contains("pfredo"))
				{
					fn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "forms\\pfredo\\" + fn1);
				}
				else fn = engineLib.getFileInTemp(fn1);
			}
			else
				fn = getFullFilenameToSave(out manual);
			string dir = Path.GetDirectoryName(fn);
			// The target folder is created on demand, so a fresh temp or pfredo path does not make
			// FileStream fail.
			if (!Directory.Exists(dir))
			{
				log("пытаемся создать папку " + dir);
				Directory.CreateDirectory(dir);
				log("готово.");
			}
			// When printing, manual1 is always the empty string.
			manual1 = manual;
			// FileMode.Create truncates an existing file of the same name, so a previous print
			// output is overwritten.
			Stream s1 = new FileStream(fn,FileMode.Create);
			// The hooks that follow run with IsDatabaseSaveLoad false, marking this as a file
			// write. The order is beforeUpload, then beforeUploadExt with the path, then createRes
			// writing the stream, then afterUpload with the same path.
			proc.IsDatabaseSaveLoad = false;
			proc.beforeUpload();
			proc.beforeUploadExt(fn);
			createRes(s1, false, false);
			proc.afterUpload(fn);
			proc.IsPrint = false;

            return fn;
		}

		/// <summary>
		/// IProc2018 processors delete the current section themselves. Other processors delete from
		/// tab1, and the form is marked modified only when deleteTab reports success.
		/// </summary>
		private void DeleteTab_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (proc is IProc2018)
				{
					(proc as IProc2018).razdelDelete();
				}
				else
				{
					bool ok = proc.deleteTab(tab1);
					if (ok)
					{
						setMody(true);
					}
				}
			}
			catch (Exception ex)
			{
				runEx(ex);
			}
		}

		/// <summary>
		/// Returns null when the errors scroll viewer does not hold a GridSortErrors.
		/// </summary>
		private GridSortErrors getGridSortErrors()
		{
			var gs = scrollErrors.Content as GridSortErrors;
			return gs;
		}

        private void listBoxErrors_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }//eof m

		/// <summary>
		/// Runs the XML-creation button handler with null sender and arguments, the same way the
		/// button would.
		/// </summary>
		public void showPreview()
		{
			btnCreateXML_Click(null, null);
		}


		/// <summary>
		/// Builds the XML first, then validates the test_xml text against a schema next to the form
		/// file. For example, a form at "f.xml" uses "f.xml.cu.xsd".
		/// </summary>
		private void btnXsd_Click(object sender, RoutedEventArgs e)
		{
			btnCreateXML_Click(null, null);
			string fn = proc.FormInfo.FilePath;
			string xsd = fn + ".cu.xsd";
			if (!File.Exists(xsd))
			{
				engineLib.tell("Не найден файл схемы:\r\n" + xsd);
				return;
			}

			string xml = test_xml;
			string xsdName = xsd;
			var valid = new XMLValidator(xml, xsdName);
			valid.Validate();
			// An error message that is empty or only whitespace is reported as no errors.
			string res = valid.ErrorMessage.Trim().Length == 0 ? "Ошибок нет" : valid.ErrorMessage;
			engineLib.tell(res);
		}

		/// <summary>
		/// Serializes the first child of gridMain into memory and shows the bytes in tb1, decoded
		/// with code page 1251.
		/// </summary>
		private void ser2_Click(object sender, RoutedEventArgs e)
		{
			MemoryStream m = new MemoryStream();
			WpfFormsLib.classes.nabivalka.Serializer2 ser2 = new WpfFormsLib.classes.nabivalka.Serializer2(m);
			ser2.serialize(gridMain.Children[0]);
			ser2.close();
			string wt = Encoding.GetEncoding(1251).GetString(m.ToArray());
			tb1.Text = wt;
		}

		private void runElem(XmlTextWriter w, FrameworkElement fe)
		{
			
		}

		private void deser2_Click(object sender, RoutedEventArgs e)
		{
			
		}

		private void path1_MouseUp(object sender, MouseButtonEventArgs e)
		{
			
		}

		/// <summary>
		/// Returns false only when the user cancels the save prompt. In every other case it returns
		/// true, including when no OnCloseForm handler is attached.
		/// </summary>
		public bool close_panel_Click(object sender, MouseButtonEventArgs e)
		{
            // The database timer is stopped before asking anything, so it also stays stopped when
            // the user then cancels.
            if (timerDB != null)
            {
                timerDB.Stop();
                Console.WriteLine("остановили таймер");
            }
			if (OnCloseForm != null)
			{
				// The prompt appears only for a modified, editable form. Yes saves through
				// serialize1_click, No closes without saving.
				if (isMody && !isReadOnly)
				{
                    var mbr = engineLib.askCancel("Сохранить форму?");
                    if (mbr == MessageBoxResult.Cancel)
                        return false;
                    if (mbr == MessageBoxResult.Yes)
                    {
					    serialize1_click(null, null);
                    }
				}
				OnCloseForm(this, false);
			}
            return true;
		}

		private void Button_Click_9(object sender, RoutedEventArgs e)
		{
			throw new Exception("a");
		}

		private string getXslNameAny()
		{
			return getXslNameAny(proc.getSaxonFilename());
		}

		/// <summary>
		/// Resolves a template name under the application folder. The folder is "forms" for names
		/// ending in ".xsl", or for ".saxon" names when the processor is a proc2018_hierar whose
		/// Dir is a DirPfr. All other names use "xml".
		/// </summary>
		private string getXslNameAny(string pureSaxon1)
		{
			pureSaxon1 = pureSaxon1.ToLower();
			string dir = "xml";
			bool isScalAdd = proc is proc2018_hierar && (proc as proc2018_hierar).Dir is DirPfr;
			// && binds tighter than ||, so ".xsl" alone is enough. For example, "A.XSL" becomes
			// base\forms\a.xsl, and "b.saxon" with any other processor becomes base\xml\b.saxon.
			if (pureSaxon1.EndsWith(".xsl") || pureSaxon1.EndsWith(".saxon") && isScalAdd)
				dir = "forms";
			var xslName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir, pureSaxon1);
			return xslName;

		}

		
		private void print_Click(object sender, RoutedEventArgs e)
		{
			// The modified flag is saved and restored around printing, so the recalculation and
			// saving inside print1 leave it as it was.
			bool wasMody = IsMody;
            print1((htm, tit) =>
			{
                if (string.IsNullOrWhiteSpace(htm))
                {
                    engineLib.tell("Не удалось сформировать документ для визуализации!");
                    return;
                }

                tit = tit.Trim();
				// After the preview closes, the shown file is deleted only when its path contains
				// "forms" and "pfredo", ends in ".xml" and brow is false. Failures to delete are
				// swallowed.
				FormShowHtml.showHtml(htm, (fn1,brow) =>
				{
					engineLib.log("закрыли просмотр. fn1=" + fn1);
                    if (fn1.Contains("forms") && fn1.Contains("pfredo") && fn1.ToLower().EndsWith(".xml"))
                    {
                        try
                        {
                                if (!brow)
                                    File.Delete(fn1);
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        engineLib.log("не отработало условия после визуализации");
                    }
				}, tit);
			});
			IsMody = wasMody;
		}

		/// <summary>
		/// Test visu
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void print2_Click(object sender, RoutedEventArgs e)
		{
			print1((htm, tit) =>
			{
				WinWebBrowser.showHtml(htm, tit);
			});
		}



		/// <summary>
		/// Prepares the printable file and calls act with its path and title1. Nothing is called
		/// when the user cancels section selection, the template is missing, the result is blank or
		/// an exception occurs.
		/// </summary>
		private void print1(Action<string,string> act)
        {

			string manual;
            try
            {

                // generic_rosstat processors produce the document themselves through printDoc, and
                // every step below is skipped.
                if (proc is generic_rosstat)
                {
                    string ret = (this.proc as generic_rosstat).printDoc();

                    act.Invoke(ret, title1);
                    return;
                }

                log("Начинаем приготовления к печати...");
				log("выгружаем во временную папку...");
				PanelLight rv = null;
				// Hierarchical processors save the current page and offer print candidates. A
				// dialog result other than true aborts printing, and OK leaves rv as the one
				// section to print.
				if (proc is proc2018_hierar)
				{
					proc2018_hierar prc = proc as proc2018_hierar;
                    prc.saveCurrentPage1();

					List<PanelLight> candidates = prc.getPrintCandidates();
					if (candidates != null && candidates.Count > 0)
					{
						WinSelectPrintRazdels win2 = new WinSelectPrintRazdels(candidates);
                        engineLib.setIconAndBackground(win2);
						win2.Owner = CommonHelper.getParentalWindow(this);
						bool? show2 = win2.ShowDialog();
						if (show2 != true)
							return;
						rv = win2.getLightToPrint();
					}
				}
				// All panels are walked and calculated fields are cleared and recomputed before
				// anything is written, so the output reflects current values.
				proc.runThruPanels();

				proc.clearCalcedFields();
				proc.calc(false);

				string fnPure = null;
				if (rv == null)
				{
					fnPure = savePure(out manual, true);
				}
				else
				{
					// A single section is written to razdel.xml in the temp folder after
					// calc1(true). Its light panel gets the parent's ExtraRoot as its tag name.
					fnPure = engineLib.getFileInTemp("razdel.xml");
					proc2018_hierar prc = proc as proc2018_hierar;
					prc.calc1(true);
					PanelLight lgh = prc.updateLightMain(rv.ParentHierar, null);
					lgh.TagName = rv.ParentHierar.ExtraRoot;
					prc.writeOneRazdel(fnPure, lgh);
				}
				
				log("выгружено: " + fnPure);
				fnPure = fnPure.ToLower();
				string xslSelected = null;
				if (rv == null)
				{
					xslSelected = getXslNameAny();
				}
				else
				{
					// SaxonRazdel can list several templates separated by '|', and only the first
					// is used. For example, "a.saxon|b.saxon" gives "a.saxon".
					string pureSaxon1 = rv.ParentHierar.SaxonRazdel.Split('|').First();
					xslSelected = getXslNameAny(pureSaxon1);
				}

				if (!File.Exists(xslSelected))
				{
					engineLib.tell("Не найден шаблон " + xslSelected);
					return;
				}

				log("получили имя файла шаблона: " + xslSelected);
				log("визуализируем...");
				string fnHtml;
				// pfredo templates are not transformed here: the written XML file itself is handed
				// on as the document to show.
				if (xslSelected.Contains("pfredo"))
				{
					fnHtml = fnPure;
				}
				else  fnHtml = Visualize(fnPure, xslSelected);
				log("визуализация завершена, res=" + fnHtml);
				if (string.IsNullOrWhiteSpace(fnHtml))
				{
					engineLib.tell("Визуализированный файл не найден: " + fnHtml);
					return;
				}

				// The processor post-processes the HTML and barcodes are generated for it before
				// the callback sees the file.
				proc.afterVisualize(fnHtml);
				var bar = new BarcodeCreator(fnHtml);
				List<string> files = bar.generate();

				act.Invoke(fnHtml, title1);
			}
			catch (Exception ex)
			{
				engineLib.runEx(ex);
			}
		}


		/// <summary>
		/// Transforms an XML file with a template and returns the path of temp\1.html. The same
		/// name is used on every call, so each call overwrites the last result.
		/// </summary>
		public static string Visualize(string xmlName, string xslName)
		{
			byte[] xml = File.ReadAllBytes(xmlName);
			byte[] xsl = File.ReadAllBytes(xslName);

			// When the user temp setting is on, blacksq2.jpg is copied from the application's xml
			// folder into the temp xml folder. The copy happens only if the source exists and the
			// target is not there yet.
			if (engineLib.settHelper.isUserTmp)
			{
				var src = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xml", "blacksq2.jpg");
				if (File.Exists(src))
				{
					var tmpBase = engineLib.getTmpBaseDir();
					var dir1 = Path.Combine(tmpBase, "xml");
					Directory.CreateDirectory(dir1);
					var dst = Path.Combine(dir1, "blacksq2.jpg");
					if (!File.Exists(dst))
					{
						File.Copy(src, dst);
					}
				}
			}
			
			string name = engineLib.getFileInTemp("1.html");
			byte[] html = null;
			// Only names ending in ".xsl" (any case) use the plain transform. Any other extension,
			// such as ".saxon", goes through transformCompiled.
			if (xslName.ToLower().EndsWith(".xsl"))
			{
				html = XsltUtils.transform(xml, xsl);
			}
			else 
			{
				html = XsltUtils.transformCompiled(xml,xsl);
			}
			string dir = Path.GetDirectoryName(name);
			if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
			// The path is returned whether or not a file was written here.
			if (html!=null)
				File.WriteAllBytes(name, html);
			return name;
		
		}


		/// <summary>
		/// Read from the processor on every access rather than cached.
		/// </summary>
		private TabControl tab1
		{
			get
			{
				return proc.getTabControl();
			}
		}



		private void ser3_Click(object sender, RoutedEventArgs e)
		{
			
		}





		/// <summary>
		/// Shows the XAML of the element in the current row of the error grid. The grid's List is
		/// indexed by RowCurrent.
		/// </summary>
		private void btnElems_Click(object sender, RoutedEventArgs e)
		{
			GridSortErrors gs = getGridSortErrors();
			var uie = (gs.List as List<object>)[gs.RowCurrent] as UIElement;
			string xaml = CommonHelper.getXamlFromElement(uie);
			engineLib.tell(xaml);
		}

		private void Button_Click_10(object sender, RoutedEventArgs e)
		{
			close_panel_Click(null, null);
		}

        
		/// <summary>
		/// Shows the XAML of the last clicked element, or a message when there is none.
		/// </summary>
		private void Button_Click_11(object sender, RoutedEventArgs e)
		{
			if (currClicked == null)
			{
				engineLib.tell("нет объекта");
				return;
			}
			CommonHelper.showXaml(currClicked as FrameworkElement);
		}

		/// <summary>
		/// Lists the type names of the clicked element's parent chain, one per line.
		/// </summary>
		private void Button_Click_12(object sender, RoutedEventArgs e)
		{
			var lst = CommonHelper.getParentalsChain(currClicked);
			string[] ss = lst.Select(a1 => a1.GetType().Name).ToArray();
			engineLib.tell(string.Join("\r\n", ss));
		}
        
		/// <summary>
		/// Only for generic_rosstat: writes the processor's section list to a fixed file path and
		/// reports it.
		/// </summary>
		private void test_Click(object sender, RoutedEventArgs e)
		{
			if (!(proc is generic_rosstat))
			{
				engineLib.tell("только для росстата!");
				return;
			}
			string fn = @"d:\doc\razdels.xml";
			(proc as generic_rosstat).writeRazdels(fn);
			engineLib.tell("сохранено: " + fn);
		}

		private void getFilename_Click(object sender, RoutedEventArgs e)
		{
			string fn = proc.getFilename();
			engineLib.tell(fn);
		}

		/// <summary>
		/// Fills test values. IProc2018 processors do this through setDigits(false). Otherwise
		/// every TextBox1 whose AC is false in the whole tab control gets a running number, and
		/// every DatePicker1 gets one fixed date.
		/// </summary>
		private void setDigits_Click(object sender, RoutedEventArgs e)
		{
			int PlusCounter = 1;
			if (proc is IProc2018)
			{
				(proc as IProc2018).setDigits(false);
				return;
			}
			proc.processElements(proc.getTabControl(), (u) =>
			{
				if (u is TextBox1 && (u as TextBox1).AC==false)
				{
					(u as TextBox1).Text = PlusCounter.ToString();
					PlusCounter++;
					// The counter wraps when it reaches 999, so values run 1 to 998. The 998th box
					// gets "998" and the 999th gets "1".
					if (PlusCounter == 999)
						PlusCounter = 1;
				}
				if (u is DatePicker1)
				{
					(u as DatePicker1).setText("10.03.1977");
				}
			});
		}

		/// <summary>
		/// Same as setDigits_Click but limited to the selected tab item. The wrap at 9999 gives
		/// values 1 to 9998.
		/// </summary>
		private void setDigitsCurr_Click1(object sender, RoutedEventArgs e)
		{
			int PlusCounter = 1;
			proc.processElements(proc.getTabControl().SelectedItem as TabItem, (u) =>
			{
				if (u is TextBox1 && (u as TextBox1).AC == false)
				{
					(u as TextBox1).Text = PlusCounter.ToString();
					PlusCounter++;
					if (PlusCounter == 9999)
						PlusCounter = 1;
				}
				if (u is DatePicker1)
				{
					(u as DatePicker1).setText("10.03.1977");
				}
			});
		}


        
		/// <summary>
		/// Returns the chosen XML file path, or null when the dialog is not confirmed.
		/// </summary>
		private string getFreeXml()
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "xml|*.xml";
			bool? res = ofd.ShowDialog();
			if (res == true)
			{
				return ofd.FileName;
			}
			return null;
		}

		/// <summary>
		/// Fills the current tab with numbers, finds the panel tagged "b" under the tab's main
		/// panel, and refreshes its descendants against the processor.
		/// </summary>
		private void test_Click1(object sender, RoutedEventArgs e)
		{
			setDigitsCurr_Click1(null, null);
			PanelMul root = proc.getMainElementOfTabItemAsPanel(tab1.SelectedItem as TabItem);
            
			PanelMul p1 = root.findPanelByTagName("b");
			if (p1==null)
			{
				engineLib.tell("нет главного тега");
				return;
			}
			p1.refreshOwnDescedants(proc);
		}

		/// <summary>
		/// Lists all controls of a generic_rosstat form in a grid with eight attribute columns.
		/// Missing attributes show as empty strings.
		/// </summary>
		private void allControls_Click(object sender, RoutedEventArgs e)
		{
			if (proc is generic_rosstat)
			{
				var pro = proc as generic_rosstat;
				var nodes = pro.getControls();
				var gs = new GridSort(new string[] { "id", "name", "rule", "condition", "periodClause", "precision", "fault", "tip" });
				foreach (XmlNode x in nodes)
				{
					var list1 = new List<string>();
					list1.Add(generic_rosstat.getAtr(x, "id", ""));
					list1.Add(generic_rosstat.getAtr(x, "name", ""));
					list1.Add(generic_rosstat.getAtr(x, "rule", ""));
					list1.Add(generic_rosstat.getAtr(x, "condition", ""));
					list1.Add(generic_rosstat.getAtr(x, "periodClause", ""));
					list1.Add(generic_rosstat.getAtr(x, "precision", ""));
					list1.Add(generic_rosstat.getAtr(x, "fault", ""));
					list1.Add(generic_rosstat.getAtr(x, "tip", ""));
					var arr = list1.ToArray();
					gs.addValues(arr, false);
					(gs.List as List<object>).Add(x);
				}
				var scrl = new ScrollViewer();
				scrl.Content = gs;
				WinCommonDialog win = new WinCommonDialog();
				// A double click anywhere in the dialog confirms it, taking the current row.
				win.MouseDoubleClick += (s, e1) =>
				{
					object src = e1.Source;
					var src2 = e1.OriginalSource;
					int row = gs.RowCurrent;
					int d = 1;
					win.pressOK();
				
				};
				win.Width = 1024;
				win.Height = 768;
				win.init(scrl);
				bool? res = win.ShowDialog();
				if (res == true)
				{
					int rn = gs.RowCurrent;
					var node = (gs.List as List<object>)[rn] as XmlNode;
					// The chosen control's id goes into tbCurrControlId. A node without an id
					// attribute gives "err".
					tbCurrControlId.Text = generic_rosstat.getAtr(node,"id","err");
				}
			}
		}

		private void tellAboutCtrl(string s)
		{
			tb1.Text = s;
		}

		/// <summary>
		/// Finds the control whose id is typed in tbCurrControlId. The checks run in order: the
		/// form has controls, the id is non-empty, the id is an integer, and a match exists. Each
		/// failure writes a message to tb1 and returns null.
		/// </summary>
		private System.Xml.XmlNode getControlByCurrentId(generic_rosstat pro)
		{
			var nodes = pro.getControls();
			if (nodes.Count == 0)
			{
				tellAboutCtrl("у этой формы нет контролей");
				return null;
			}
			if (tbCurrControlId.Text.Trim() == "")
			{
				tellAboutCtrl("не выбран номер");
				return null;
			}
			int id;
			if (int.TryParse(tbCurrControlId.Text.Trim(), out id) == false)
			{
				tellAboutCtrl("неверное число");
				return null;
			}
			var parent = nodes[0].ParentNode;
			// The id is searched as the parsed integer among siblings of the first control node.
			// For example, " 012 " becomes 12 and matches only id='12', not id='012'.
			string ss = string.Format("control[@id='{0}']", id);
			var ctrl = parent.SelectSingleNode(ss);
			if (ctrl == null)
			{
				tellAboutCtrl("не найдено контроля с id=" + id);
				return null;
			}
			return ctrl;
		}


		private void showCurrControl_Click(object sender, RoutedEventArgs e)
		{
			if (proc is generic_rosstat)
			{
				var gr = proc as generic_rosstat;
				XmlNode node = getControlByCurrentId(gr);
				if (node == null)
					return;
				string s = gr.showControlAsString(node);
				tb1.Text = s;
			}
		}

		public void runControlCheck()
		{
			runCurrentControl_Click(null, null);
		}

		/// <summary>
		/// Runs the control selected in tbCurrControlId with periods ignored and shows the outcome
		/// in tbResControl. Exceptions are shown in tbControlErr.
		/// </summary>
		private void runCurrentControl_Click(object sender, RoutedEventArgs e)
		{
			if (proc is generic_rosstat)
			{
				// The id is remembered in the settings before validation, so even an invalid id is
				// stored.
				if (engineLib.settHelper!=null) engineLib.settHelper.lastRsCtrlId = tbCurrControlId.Text;
				var gr = proc as generic_rosstat;
				XmlNode node = getControlByCurrentId(gr);
				if (node == null)
					return;
			
           
				Dictionary<string, Dictionary<string, List<ColAndRowCode>>> MapCodeInControl;
				Dictionary<string, List<RowRosstat>> MapRows;
				List<XmlDocument> a1 = gr.getRazdels1(true, out MapCodeInControl, out MapRows);
				List<XmlDocument> mainForms = null;

				var mapcollnames = gr.getMapColNames();
				string styledPeriodFromRef = gr.getRsStyledPeriodFromRef();
                
				RsControlHelper ctrl = null;
				try {
					tbControlErr.Text = "";
					showResCtrl("",0);
					var list0 = generic_rosstat.getParticularControls();
			
					// mainForms is passed as null. The sections and the code map come from
					// getRazdels1 above.
					ctrl = gr.getController(list0, node, a1, mainForms,
							styledPeriodFromRef,MapCodeInControl);
			
					log(string.Format("{0}, ({1}) запускаем контроль {2}",
						proc.FormInfo.ProcInfo.getIdentifier(),
						proc.FormInfo.ProcInfo.getFormFilename(),
						ctrl.Id));
					ctrl.IgnorePeriods = true;
					bool res = ctrl.getResult();
					if (res == true)
					{
						showResCtrl("хорошо",0);
						log("хорошо");
					}
					else
					{
						showResCtrl("плохо",1);
						log("плохо");
					}
					
				}
				catch (Exception ex) {
					log("исключение: " + ex.Message);
					// The error colour starts as red, becomes orange when a controller exists with
					// Req false, and becomes green for ExceptionNotEnough. That last check comes
					// after the others and wins over them.
					var clr1 = Brushes.Red;
					if (ctrl != null && ctrl.Req==false)
						clr1 = Brushes.Orange;
					if (ex is ExceptionNotEnough)
						clr1 = Brushes.Green;
					tbControlErr.Foreground = clr1;
					tbControlErr.Text = ex.ToString();
					engineLib.log(ex.ToString());
				}
				// The control's text is shown in tb1 after every run, even a failed one. The
				// controller's type, operands and log are appended when it was created.
				showCurrControl_Click(null, null);
				if (ctrl != null)
				{
					tb1.Text += "\r\n" + ctrl.GetType().Name;
					tb1.Text += "\r\nоперанды:\r\n" + ctrl.getOperandsAsString() + "\r\n" + ctrl.getListLog();
				}
			}
		}

		/// <summary>
		/// err 0 is green, 1 is orange, 2 is red, and any other value is black.
		/// </summary>
		private void showResCtrl(string s, int err)
		{
			tbResControl.Text = s;
			var clr1 = null as Brush;
			if (err == 0)
				clr1 = Brushes.Green;
			else if (err == 1)
				clr1 = Brushes.Orange;
			else if (err == 2)//красный
				clr1 = Brushes.Red;
			else//чёрный
				clr1 = Brushes.Black;
			tbResControl.Foreground = clr1;
		}

		private void Button_Click_15(object sender, RoutedEventArgs e)
		{
			engineLib.tell(tbResControl.Text);
		}

		private void tbCurrControlId_TextChanged(object sender, TextChangedEventArgs e)
		{

		}

		/// <summary>
		/// Clears highlighting, then runs the test control check with IgnorePer set to true and
		/// shows the errors in the bottom table. IgnorePer is not reset afterwards.
		/// </summary>
		private void controlsWithoutPer_Click(object sender, RoutedEventArgs e)
		{
			if (proc is generic_rosstat)
			{
                lighOff();
				(proc as generic_rosstat).IgnorePer = true;
                List<ErrorItem> errs = (proc as generic_rosstat).checkOnlyControlsTest();
                showErrorsInBottomTable(errs, "Ошибки заполнения11", "Ошибок нет");
			}
		}

		private void subscribes_Click(object sender, RoutedEventArgs e)
		{
			if (proc is generic_rosstat)
			{
				(proc as generic_rosstat).setSubscribes(true);
			}
		}


		/// <summary>
		/// Expects b to sit inside a PanelNabivalka, whose processor it returns.
		/// </summary>
		public static FormProcGeneric getPanelsCurrentProcessor(UIElement b)
		{
            PanelNabivalka panBase = getPanelAsParent(b);
            FormProcGeneric form = panBase.getProc();
			return form;
		}

        /// <summary>
        /// Walks up the parent chain of b and returns the first PanelNabivalka, or null when none
        /// is found.
        /// </summary>
        public static PanelNabivalka getPanelAsParent(UIElement b)
        {
            var lst = CommonHelper.getParentalsChain(b);
            foreach (object o in lst)
            {
                if (o is PanelNabivalka)
                    return o as PanelNabivalka;
            }
            return null;
        }

		/// <summary>
		/// Ticks the exclude box, and for IProc2018 also cbPassPage1, then runs the same handler as
		/// a user click.
		/// </summary>
		public void ExcludeCurrentTabItem()
		{
			cbPassPage.IsChecked = true;
			if (proc is IProc2018)
				cbPassPage1.IsChecked = true;
			cbPassPage_Click(null, null);
		}

		/// <summary>
		/// IProc2018 processors exclude the current section using cbPassPage1. A TabControl1 page
		/// only gets its Excluded flag. A panel page also updates buttons, selects the panel and
		/// notifies the processor, and marks the form modified only when the flag actually changed.
		/// </summary>
		private void cbPassPage_Click(object sender, RoutedEventArgs e)
		{
			if (proc is IProc2018)
			{
				(proc as IProc2018).razdelExclude(cbPassPage1.IsChecked == true);
				return;
			}
			TabItem tab = tab1.SelectedItem as TabItem;
			FrameworkElement content = proc.getMainElementOfTabItem(tab);

			if (content is TabControl1)
			{
				TabControl1 tabCtrl = content as TabControl1;
				(content as TabControl1).Excluded = cbPassPage.IsChecked == true;
			}
			else
			{
				PanelMul panmul = proc.getMainPanelOfCurrentPage(tab);
				bool isChanged = panmul.Excluded != (cbPassPage.IsChecked == true);
				panmul.Excluded = cbPassPage.IsChecked == true;
				setEnabToButtonsByPageProps(panmul);
				selectMainMul(panmul);
				proc.OnPanelExcluding(panmul);
				if (isChanged)
					setMody(true);
			}
		}

		private void Button_Click_16(object sender, RoutedEventArgs e)
		{
			proc.showExcludedPages();
		}

		/// <summary>
		/// Fills the form when it opens. onlyDefaults decides the modified flag at the end.
		/// External XML gives true. A stored correction that is loaded gives false. With no stream
		/// the form keeps its defaults and the result is false.
		/// </summary>
		public void runLoaded(bool loadInit, bool checkAtRan, bool pass_corr)
		{
			try
			{
				bool onlyDefaults = false;
				if (loadInit)
				{
                    
					// XML already held in FormInfo wins over the database, and IsLoadingExternal
					// is set before loading.
					if (proc.FormInfo.DocXml != null)
					{
						log("загружаем из внешнего хмл...");
						log("размер данных хмл: " + proc.FormInfo.DocXml.OuterXml.Length);
						proc.IsLoadingExternal = true;
						loadAndShowErrors(proc.FormInfo.DocXml);
						if (proc is IProc2018)
						{
							runCalc2018();
						}
						else runCalc();
						onlyDefaults = true;
					}
					else
					{
                        log("загружаем из базы...");
						bool isCorr = proc.isThereSuchCorrInBase();
						onlyDefaults = !isCorr;
						Stream s1 = null;
						// A test file named in editorTestFile replaces the database correction.
						// pass_corr skips reading the correction.
						if (editorTestFile == null)
						{
							if (!pass_corr)
								s1 = getStreamForCurrentCorr();
						}
						else
						{
							s1 = File.OpenRead(editorTestFile);
						}

						if (s1!=null)
						{
							XmlDocument doc = new XmlDocument();
							// Whitespace is preserved so values are loaded exactly as stored.
							doc.PreserveWhitespace = true;
							doc.Load(s1);
							s1.Close();
							log("размер данных хмл: " + doc.OuterXml.Length);
							proc.IsDatabaseSaveLoad = true;
							loadAndShowErrors(doc);
						}
						else
						{
							onlyDefaults = false;
							if (proc is IProc2018)
							{
								(proc as IProc2018).setFirstTextBoxesRefs2018();
							}
							else proc.setFirstTextBoxesRefs();
						}
					}
					log("загружено");
					proc.afterRestore();
					// The processor's tab-change and panel-select events are wired only on this
					// loading path.
					proc.MakeTabChanging += proc_MakeTabChanging;
					proc.SelectOnePanel += selectOnePanel;
					
					if (proc.IsCalcAtStart)
					{
						proc.calcAuto();
					}
                    if (engineLib.IsDevMode && proc is generic_rosstat)
                    {
                    }
				}
				else
				{
					// Without loadInit, content is reloaded from the map only when oldWay is set.
					if (oldWay) proc.loadContentFromMap();
				}

				// Non-2018 forms run the tab selection handler once so the panel state matches the
				// initially selected tab.
				if (!(proc is IProc2018)) tabMain_SelectionChanged(null, null);
				if (OnTabLoad != null)
				{
					OnTabLoad(this);
				}

				if (engineLib.IsDevMode & checkAtRan)
				{
				}

				// Every TabItem in the panel is taken out of keyboard tab order.
				CommonHelper.processChildren3(this, d =>
				{
					if (d is TabItem) (d as TabItem).IsTabStop = false;
				});
				setMody(onlyDefaults);
			}
			catch (Exception ex)
			{
				engineLib.runEx(ex);
			}
		}

		private void runCalc2018()
		{

		}

        /// <summary>
        /// Copies the selected error to the clipboard. IProc2018 forms read the selected
        /// PanelErrorControl and copy nothing when no item is selected. Other forms copy the grid's
        /// current error and report when its text is blank. Failures are wrapped with a message and
        /// passed to runEx.
        /// </summary>
        private void btnCopySelectedError_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (proc is IProc2018)
                {
                    if (listBoxErrors.SelectedItem != null)
                    {
                        ListBoxItem li = listBoxErrors.SelectedItem as ListBoxItem;
                        PanelErrorControl pec = li.Content as PanelErrorControl;
                        string text = pec.getTextFull();
                        Clipboard.SetText(text);
                    }
                }
                else
                {
                    GridSortErrors gs = getGridSortErrors();
                    string text = gs.getErrorFullText();
                    if (string.IsNullOrWhiteSpace(text))
                    {
                        engineLib.tell("Нет данных для копирования");
                        return;
                    }
                    Clipboard.SetText(text);
                }
            }
            catch (Exception ex)
            {
                engineLib.runEx(new Exception("Ошибка при копировании ошибки в буфер ", ex));
            }
        }

        /// <summary>
        /// Copies all errors, one per line for IProc2018 lists, or the grid's text of all rows for
        /// other forms.
        /// </summary>
        private void btnCopySelectedError_Click1(object sender, RoutedEventArgs e)
        {
            try
            {
                if (proc is IProc2018)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (ListBoxItem li in listBoxErrors.Items)
                    {
                        PanelErrorControl pec = li.Content as PanelErrorControl;
                        string text = pec.getTextFull();
                        sb.AppendLine(text);
                    }
                    Clipboard.SetText(sb.ToString());
                }
                else
                {
                    GridSortErrors gs = getGridSortErrors();
                    string text = gs.getTextsOfAllRows();
                    Clipboard.SetText(text);
                }
            }
            catch (Exception ex)
            {
                engineLib.runEx(new Exception("Ошибка при копировании ошибки в буфер ", ex));
            }
        }

        /// <summary>
        /// Shows the XAML of the selected tab's content.
        /// </summary>
        private void btnXamlCurrTab_Click(object sender, RoutedEventArgs e)
        {
            TabItem tab = tab1.SelectedItem as TabItem;
            FrameworkElement content = tab.Content as FrameworkElement;
            CommonHelper.showXaml(content);
        }

        /// <summary>
        /// Fills test numbers across the form, then builds the XML preview from them.
        /// </summary>
        private void viewWithDigits_Click(object sender, RoutedEventArgs e)
        {
            setDigits_Click(null, null);
            btnCreateXML_Click(null, null);
        }

        

	}//eof c
}//eof n
