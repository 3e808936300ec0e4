/*
 * Diagnostic, validation and toolbar-state code for the PanelNabivalka control, all acting through
 * the shared proc object and the selected tab of tab1. Debug handlers walk the selected tab's
 * elements with proc.processElements, run proc.check or proc.showAllErrorField, or serialize the
 * current panel to XML, and write results into tb1, tb2 or tbControlErr. XSD validation looks up a
 * schema path in mapXsd by a processor-and-form key and asks the user for one when it is missing,
 * then runs two validators in turn. The setEnable and setVisibility methods switch block and
 * section buttons. setBlockId starts a ten-second timer that polls DOC_BLOCKINGS and closes the
 * panel on the UI thread once the blocking row is gone.
 */
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using Color = System.Windows.Media.Color;
using TextBox = System.Windows.Controls.TextBox;
using CheckBox = System.Windows.Controls.CheckBox;
using System.Drawing;
using WpfFormsLib;
using Microsoft.Win32;
using System.Xml.Schema;
using System.Security.Policy;
using CommonLib.util;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.nabivalka.shematron;
using WpfFormsLib.forms;
using static WpfFormsLib.engineLib;
using Button = System.Windows.Controls.Button;
using TreeView = System.Windows.Controls.TreeView;
using System.Windows.Media;
using System.Timers;
using fake = WpfFormsLib.classes.fake;


namespace WpfFormsLib.forms
{
	public partial class PanelNabivalka : UserControl, IPanelNabivalka
	{
		/// <summary>
		/// Writes the properties of the selected tab's main panel, then of each child panel, into
		/// tb1. The tab's main element must be a PanelMul for the cast to yield a panel.
		/// </summary>
		private void Button_Click_14(object sender, RoutedEventArgs e)
		{
			var panel1 = proc.getMainElementOfTabItem(tab1.SelectedItem as TabItem) as PanelMul;
			tb1.Text = "главная: " + panel1.getPropsAsString() + "\r\n";
			var list = panel1.getChildPanels();
			tb1.Text += "дочерних: " + list.Count.ToString() + "\r\n";
			foreach (PanelMul p1 in list)
			{
				tb1.Text += p1.getPropsAsString() + "\r\n=================================\r\n";
			}
		}

		private void Button_Click_17(object sender, RoutedEventArgs e)
		{
			lighOff();
			TabItem tab1 = this.tab1.SelectedItem as TabItem;

			// Only the selected tab is checked. The error list goes to the bottom table with a
			// caption and the text shown when the list is empty.
			List<ErrorItem> errors = proc.check(tab1, false);
			showErrorsInBottomTable(errors, "Ошибки заполнения","Ошибок нет");
		}

		
		void xsd_Click(Object sender, RoutedEventArgs e)
		{
			// The test file is written first, so the validator reads data that matches the current
			// form contents.
			createTestXml();
			runXsdValidator(test_xml);
		}

		/// <summary>
		/// Asks for an XSD file and stores its path in mapXsd under proc11, replacing any earlier
		/// entry, then persists the map with saveMapXsd. Returns false on cancel and leaves the map
		/// unchanged.
		/// </summary>
		bool askXsdSchema(string proc11)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "Схема XSD|*.xsd";
			ofd.Title = "Выберите схему для проверки документа этого типа (" + proc11 + ")";
			bool result = ofd.ShowDialog().Value == true;
			if (result)
			{
				if (mapXsd.ContainsKey(proc11))
				{
					mapXsd[proc11] = ofd.FileName;
				}
				else mapXsd.Add(proc11, ofd.FileName);
				saveMapXsd();
				return true;
			}
			else return false;
		}

		void Button_Click_18(object sender, System.Windows.RoutedEventArgs e)
		{
			// Clears Excluded on every PanelMul and inner tab control in all sections. For tab
			// controls it also calls includeAllPages so that their pages are restored as well.
			proc.processRazdelsAll((f) =>
			{
				if (f is PanelMul) (f as PanelMul).Excluded = false;
				else if (f is fake.TabControl1)
				{
					fake.TabControl1 tc = f as fake.TabControl1;
					tc.Excluded = false;
					tc.includeAllPages();
				}
			});
		}

		/// <summary>
		/// Fills text boxes with test values. IProc2018 processors handle this through
		/// setDigits(true) and nothing else runs. Otherwise each TextBox1 gets "a" plus a counter.
		/// </summary>
		private void Button_Click_19(object sender, System.Windows.RoutedEventArgs e)
		{
			int cnt1 = 1;
			if(proc is IProc2018)
			{
				(proc as IProc2018).setDigits(true);
				return;
			}
			proc.processElements(proc.getTabControl(), (u) =>
			{
				if (u is WpfFormsLib.classes.TextBox1)
				{
					(u as WpfFormsLib.classes.TextBox1).Text = "a" + cnt1;
					cnt1++;
					// The counter wraps: after "a998" is written it reaches 999 and resets to 1,
					// so values cycle from a1 to a998.
					if (cnt1 == 999) cnt1 = 1;
				}
			});
		}

		private void Button_Click_20(object sender, System.Windows.RoutedEventArgs e)
		{
			tb1.Text = proc.getLogRes();
		}

		/// <summary>
		/// Validates an arbitrary XML file chosen by the user against the schema mapped for the
		/// current processor and form. runXsdValidator may first ask for that schema.
		/// </summary>
		void xsdFromFile_click(Object sender, RoutedEventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Filter = "*.xml|*.xml";
			ofd.Title = "Выберите файл xml, который хотите проверить по текущей схеме";
			bool result = ofd.ShowDialog().Value == true;
			if (result)
			{
				runXsdValidator(ofd.FileName);
			}
		}

		private void showAllErrors_Click(object sender, RoutedEventArgs e)
		{
			// Highlights the invalid fields of the selected tab, then shows how many were
			// highlighted followed by the processor's conditional-requirement log.
			int cnt = proc.showAllErrorField(tab1.SelectedItem as TabItem);
			tb1.Text = "Подсвечено: " + cnt.ToString();
			tb1.Text += proc.CondiReqLastLog;
		}

		private void Button_Click_21(object sender, RoutedEventArgs e)
		{
			// Turns off AC on every TextBox1 of the selected tab only. Button_Click_26 does the
			// same across the whole tab control.
			if (this.tab1.SelectedItem == null) return;
			TabItem tab1 = this.tab1.SelectedItem as TabItem;
			proc.processElements(tab1, (u) =>
			{
				if (u is WpfFormsLib.classes.TextBox1) (u as WpfFormsLib.classes.TextBox1).AC = false;
			});
		}

		private void Button_Click_22(object sender, RoutedEventArgs e)
		{
		}

		private void Button_Click_23(object sender, RoutedEventArgs e)
		{
			// Test digits are filled in before the XML is built, so the output contains the
			// generated values.
			setDigitsCurr_Click1(null, null);
			btnCreateXML_Click(null, null);

		}

		private void Button_Click_24(object sender, RoutedEventArgs e)
		{
			// Finds the first PanelMul whose tag matches the text in tbPanelInfo. A match must
			// exist before AutoActive is read.
			PanelMul p = proc.findFirstPanelMulByTagname1(tab1,tbPanelInfo.Text);
			tb1.Text = "AutoActive:" + p.AutoActive.ToString();
		}

		private void Button_Click_25(object sender, RoutedEventArgs e)
		{
			// Replaces each text box's content with its tab order, for example "3/1" for TabIndex
			// 3 with IsTabStop true and "3/0" when it is false.
			proc.processElements(tab1, (u) =>
			{
				if (u is TextBox)
				{
					TextBox tb = u as TextBox;
					string tb_isStop = tb.IsTabStop ? "1" : "0";
					tb.Text = tb.TabIndex.ToString() + "/" + tb_isStop;
				}
			});
		}

		private void Button_Click_25_condi(object sender, RoutedEventArgs e)
		{
			proc.processElements(tab1, (u) =>
			{
				if (u is WpfFormsLib.classes.TextBox1)
				{
					var ui = u as WpfFormsLib.classes.TextBox1;
					// Shows each TextBox1's Required and CondiReq flags in place of its text, for
					// example "R:True, CR: False".
					ui.Text = string.Format("R:{0}, CR: {1}", ui.Required, ui.CondiReq);
				}
			});
		}

		private void Button_Click_26(object sender, RoutedEventArgs e)
		{
			proc.processElements(proc.getTabControl(), (u) =>
			{
				if (u is WpfFormsLib.classes.TextBox1)
				{
					((u as WpfFormsLib.classes.TextBox1)).AC = false;
				}
			});
		}

		public static PanelNabivalka getPanelAsAncestor(FrameworkElement fe)
		{
			// getAncestor takes a Type and returns an object, so the result is cast through
			// object. It is null when fe has no PanelNabivalka above it.
			var panel = CommonHelper.getAncestor(typeof(PanelNabivalka),fe);
			if (panel == null) return null;
			return (PanelNabivalka)(object)panel;
		}

		public static PanelNabivalka getPanelNabivalka(UIElement ui)
		{
			return engineLib.getPanelNabivalka(ui);
		}

		public static PanelNabivalka getPanelNabivalka(Button b)
		{
			return engineLib.getPanelNabivalka(b);
		}

		private void showPanelInfo(PanelMul p)
		{
			// CheckFormula and checkers are reported only as present or absent, which keeps tb2
			// short.
			bool hasExpr=!string.IsNullOrWhiteSpace(p.CheckFormula);
			bool hasChecher = !string.IsNullOrWhiteSpace(p.checkers);
			tb2.Text = $"TagName: {p.TagName}, AutoActive: {p.AutoActive}, MaxCount: {p.MaxCount}, Empty: {p.IsEmptyText}, HdrAdd: {p.HeaderAdd},\r\n"
			+ $"Req: {p.Required}\r\nHalfPass: {p.PassHalf}\r\ncustomInfo:{p.getCustomInfo()}\r\nZ:{p.ZIndex}\r\nRef: {p.Ref}; NameRef: {p.NameRef}, check: {hasExpr}, checkers: {hasChecher}";
		}

		void showTextBoxesInfo_Click(Object sender, RoutedEventArgs e)
		{
			List<UIElement> list = CommonHelper.getAllChild(tab1.SelectedItem as TabItem,false);
			List<string> list1 = new List<string>();
			foreach (UIElement u in list)
			{
				if (u is WpfFormsLib.classes.TextBox1)
				{
					WpfFormsLib.classes.TextBox1 t = u as WpfFormsLib.classes.TextBox1;
					list1.Add($"TextBox Tag: {t.TagName}; Member: {t.CalcMember} Req: {t.Required}, Pass: {t.Pass}");
				}
				if(u is WpfFormsLib.classes.DatePicker1)
				{
					var u1 = u as WpfFormsLib.classes.DatePicker1;
					list1.Add($"== DatePic TabStop: {u1.IsTabStop}");
				}
			}
			tb2.Text = string.Join("\r\n", list1);
		}

		private void viewWithDigitsAsBase_Click(object sender, RoutedEventArgs e)
		{
			// The checkbox is set before viewWithDigits_Click runs, so that handler sees base mode
			// on.
			cbAsToBase.IsChecked = true;
			viewWithDigits_Click(null, null);
		}

		private void Button_Click_13(object sender, RoutedEventArgs e)
		{
			// Digits are filled first, so the preview shows the generated values.
			setDigitsCurr_Click1(null, null);
			runCurrentTabToPreview();
		}

		/// <summary>
		/// Shows the XML of the current tab in tb1. A top-level tab control is followed one level
		/// down to the main element of its selected page. That element must be a PanelMul.
		/// </summary>
		void runCurrentTabToPreview()
		{
			var tabItem = tab1.SelectedItem as TabItem;
			FrameworkElement fe = proc.getMainElementOfTabItem(tabItem);
			if (!(fe is PanelMul) && !(fe is fake.TabControl1))
			{
				tell("можно рисовать только если во вкладке PanelMul");
				return;
			}
			if (fe is fake.TabControl1) fe = proc.getMainElementOfTabItem((fe as fake.TabControl1).SelectedItem as TabItem);

			var panel1 = fe as PanelMul;
			// runThruPanels runs before serializing so the panel tree reflects the current state.
			proc.runThruPanels();
			string s = panel1.serializeToXml(proc);
			// XmlDocument.Save writes in the encoding named by the declaration, so the bytes come
			// out as windows-1251 and are decoded with the processor's encoding. LoadXml throws if
			// the serialized text is not well-formed.
			s = "<?xml version='1.0' encoding='windows-1251'?>" + s;

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(s);
			MemoryStream ms = new MemoryStream();
			doc.Save(ms);

			string s1 = proc.getEncoding().GetString(ms.ToArray());

			tb1.Text = s1;
		}

		private void Button_Click_27(object sender, RoutedEventArgs e)
		{
			runCurrentTabToPreview();
		}

		private void calcRes_Click(Object sender, RoutedEventArgs e)
		{
			tb1.Text = proc.sbCalcLog.ToString();
		}
		
		private void btnCalcSelected_Click(Object sender, RoutedEventArgs e)
		{
		}

		public void showInfo(string log)
		{
			tb1.Text = log;
		}
		
		public void showInfoAdd(string log)
		{
			tb1.Text += log;
		}
		
		/// <summary>
		/// Repeats the last single-field check or calculation with the same context, element, check
		/// and formula flags, and conditional-requirement flag stored in checkPointer.
		/// </summary>
		private void checkAgain_Click(object sender, RoutedEventArgs e)
		{
			if (checkPointer == null)
			{
				showInfo("еще не делалось точечных вычислений");
				return;
			}
			CalcedItem2.checkOrCalcThisField(checkPointer.ct, checkPointer.u, checkPointer._Check,
				checkPointer._Formula, checkPointer._CondiReq);
		}

		private void Button_Click_8(object sender, RoutedEventArgs e)
		{
			// Lists the SelectedIndex of every inner tab control, one per line.
			List<fake.TabControl1> list3=proc.getInnerTabControls(null);
			var sb = new StringBuilder();
			for (int i1 = 0; i1 < list3.Count;i1++)
			{
				sb.AppendLine(list3[i1].SelectedIndex.ToString());
			}
			showInfo(sb.ToString());
		}
		
		public void setSimpleMode(bool p)
		{
			var tabItem = tab1.Items[0] as TabItem;
			// Hides the title and right toolbar, then applies setVisToGroup to the section and
			// page controls.
			gridTitle.Visibility = Visibility.Hidden;
			toolbarTrayRight.Visibility = Visibility.Hidden;
			engineLib.setVisToGroup(brdRazdels,btnClonePage, btnClonePageFull, btnDeleteTab,cbPassPage);
		}

		private void snilsTestCopy_Click(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(tbTestSnils.Text);
		}

		public bool isOnlyWarnings()
		{
			return _isOnlyWarnings;
		}

		private void printRosstatNewWay_Click(Object sender, RoutedEventArgs e)
		{
			// Only generic_rosstat processors are handled. The pure XML from savePure is passed to
			// visualize, which here receives a null header.
			if (proc is generic_rosstat)
			{
				string xml = savePure(out string header1, true);

				string header = "<h1 style='position: absolute; left:100; top: 100; width:200px; height: 100px; background: pink;' >адский хэдэр</h1>";
				header = null;

				generic_rosstat.visualize(xml, header);
				return;
			}
		}

		void runShematron2()
		{
			// Order matters: panels are walked, calculated fields are cleared and then
			// recalculated before saving, so the saved XML holds fresh results.
			proc.runThruPanels();
			proc.clearCalcedFields();
			proc.calc(false);

			var s = savePure(out _, true);
		}

		

		void runShematronFromNabivalka_Click(Object sender, RoutedEventArgs e)
		{
			// Only proc2018_generic processors run the schematron. Errors are collected into the
			// list and then displayed.
			if(proc is proc2018_generic)
			{
				proc2018_generic pr = proc as proc2018_generic;
				var list=new List<PanelError>();
				pr.runShematron(list, true);

				showErrors2018(list);
			}
		}


		
		/// <summary>
		/// Builds one schematron pattern by hand. One rule has two asserts: when ФормРеорг is not
		/// 0, the ИННЮЛ and КПП attributes must be present; otherwise they must be absent. Each
		/// assert carries an error with the same code. The pattern is applied to a fixed XML file
		/// and the error texts, or a no-errors message, appear in a message box.
		/// </summary>
		public static void runShematron1()
		{
			string xp0 = "Файл/Документ/СвНП/НПЮЛ/СвРеоргЮЛ";

			Pattern p = new Pattern("Присутствие атрибутов ИННЮЛ и КПП",xp0);
			Rule r = new Rule("СвРеоргЮЛ");
			p.addRule(r);

			Assert assert1 = new Assert("usch:iif(@ФормРеорг!=0, count(@ИННЮЛ)!=0, count(@ИННЮЛ)=0)",xp0);
			Error error = new Error("0400300003", "@ИННЮЛ", "@ФормРеорг", "@ФормРеорг", "Не выполнено условие присутствия (отсутствия) элемента Файл/Документ/СвНП/НПЮЛ/СвРеоргЮЛ/ИННЮЛ при значении элемента ФормРеорг, равном {0}.");
			assert1.addError(error);
					
			Assert assert2 = new Assert("usch:iif(@ФормРеорг!=0, count(@КПП)!=0, count(@КПП)=0)", xp0);
			Error error1 = new Error("0400300003", "@КПП", "@ФормРеорг", "@ФормРеорг", "Не выполнено условие присутствия (отсутствия) элемента Файл/Документ/СвНП/НПЮЛ/СвРеоргЮЛ/КПП при значении элемента ФормРеорг, равном {0}.");
			assert2.addError(error1);

			r.addAssert(assert1);
			r.addAssert(assert2);

			XmlDocument doc2=new XmlDocument();
			doc2.Load(@"d:\doc\ФНС\1152016_5.06 NO_ENVD\NO_ENVD_1_029_00_05_06_01.xml");

			List<Error> errors=p.getErrors(doc2);

			string s = "Нет ошибок";
			if (errors.Count > 0)
				s = String.Join("\r\n", errors.Select((a) => a.getTextovka()).ToArray());

			MessageBox.Show(s);
		}

		private void openFileStoreFolder_Click(object sender, RoutedEventArgs e)
		{
			// Opens the file store directory in Explorer.
			string dir = FilestoreHelper.getFilestoreDir();
			Process.Start("explorer.exe", dir);
		}

		private void openInEditor_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Process process = new Process();
				// The loaded file path is quoted so paths with spaces stay a single argument.
				string args = "\"" + fnLoaded + "\"";

				// Hierarchical processors open a different editor, and the tag of the current
				// light panel, if any, is added as a second argument. Both executable paths are
				// relative to the working directory. Start failures are shown in a message box.
				if(proc is proc2018_hierar)
				{
					process.StartInfo.FileName = @"..\..\..\EditorFix\bin\Debug\EditorFix.exe";
					proc2018_hierar pr=proc as proc2018_hierar;
					var pl=pr.getCurPanelLight();
					if (pl!=null)
						args += " " + pl.TagName;
				}
				else
				{
					process.StartInfo.FileName = @"..\..\..\WpfFormsEditor\bin\Debug\WpfFormsEditor.exe";
				}
				process.StartInfo.Arguments = args;
				process.Start();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}

		}

		/// <summary>
		/// Scans top-level tabs for tab controls whose first panel is tagged РасчНал. Only the
		/// first match (cnt equal to 1) is processed; later matches are counted and skipped.
		/// </summary>
		void Button_Click_29(Object sender, RoutedEventArgs e)
		{
			int cnt = 0;
			foreach (var c in tab1.Items)
			{
				var fe = proc.getMainElementOfTabItem(c as TabItem);
				if (fe is fake.TabControl1 == false) continue;
				var ft = fe as fake.TabControl1;

				if (ft.PanelFirst.TagName.Equals("РасчНал")) cnt++;
				else continue;

				if (cnt == 1)
				{
					// Takes the first text box for each tag, so both tags must exist. The
					// calculation context is the main element of the control's second page, so it
					// needs at least two pages.
					var list1 = proc.findTextBoxesByTagname(ft, "ВырРеалИтог");
					var list2 = proc.findTextBoxesByTagname(ft, "ВырРеалОпер32");
					TextBox1 tbItog = list1[0];
					TextBox1 tbOper32 = list2[0];
					var fe1 = proc.getMainElementOfTabItem(ft.Items[1] as TabItem);
					List<CalcedItemGeneric> list3 = new List<CalcedItemGeneric>();
					CalcedItem2 ci1 = new CalcedItem2(tbItog, fe1, proc, tab1);
					// init returns an error object instead of throwing. Its message is logged and
					// the item still joins the batch passed to getCalcResult.
					var error1 = ci1.init(CalcType.CALC);
					StringBuilder sb = new StringBuilder();
					if (error1 != null) sb.AppendLine("ОШИБКИ ИНИЦИАЛИЗАЦИИ:\r\n" + error1.Exception.Message);
					sb.AppendLine("****************");
					list3.Add(ci1);

					CalcedItem2 ci2 = new CalcedItem2(tbOper32, fe1, proc, tab1);
					var error2 = ci2.init(CalcType.CALC);
					if (error2 != null) sb.AppendLine("ОШИБКИ ИНИЦИАЛИЗАЦИИ:\r\n" + error2.Exception.Message);
					sb.AppendLine("****************");
					list3.Add(ci2);

					var list4 = proc.getCalcResult(list3, CalcType.CALC);
					sb.AppendLine(proc.sbCalcLog.ToString());
					sb.AppendLine("****************");
					sb.AppendLine(ci1.LastLog);
					sb.AppendLine("****************");
					sb.AppendLine(ci2.LastLog);

					tb1.Text = sb.ToString();
				}
			}
		}

		void Button_Click_28(Object sender, RoutedEventArgs e)
		{
			if(proc is proc2018_hierar)
			{
				(proc as proc2018_hierar).saveCurrentSpravkaTreeView();
			}
		}

		void listViewErrors_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
		{
			if(listBoxErrors.SelectedItem==null) return;
			var item1 = listBoxErrors.SelectedItem as ListBoxItem;
			// Each list item must be a ListBoxItem holding a PanelErrorControl, and proc must
			// implement IProc2018.
			PanelErrorControl pe = item1.Content as PanelErrorControl;
			(proc as IProc2018).navigateToError(pe.PanelError, null, -1);
		}

		/// <summary>
		/// Same navigation as a double-click, but with a path extension and index instead of null
		/// and -1.
		/// </summary>
		void navi2018(PanelError pe,string pathExt,int i)
		{
			(proc as IProc2018).navigateToError(pe,pathExt,i);
		}

		public void disableBlockButtons()
		{	
			// Disables the add, copy and delete block buttons and the tab delete and full clone
			// buttons together.
			setEnableToButtons(false,
				btnAddBlock, btnCopyBlock, btnDeleteBlock, btnDeleteTab, btnClonePageFull);
		}

		public void setEnableBlockAdd(bool p)
		{
			setEnableToButtons(p, btnAddBlock);
		}

		public void setEnableBlockCopy(bool p)
		{
			setEnableToButtons(p, btnCopyBlock);
		}

		public void setEnableBlockDisable(bool p)
		{
			setEnableToButtons(p, cbPass);
		}

		public void setEnableBlockDelete(bool p)
		{
			setEnableToButtons(p, btnDeleteBlock);
		}
		public void setEnableRazdelCopy(bool p)
		{
			setEnableToButtons(p, btnClonePageFull);
		}
		public void setEnableRazdelAdd(bool p)
		{
			setEnableToButtons(p, btnClonePage);
		}
		public void setEnableRazdelDelete(bool p)
		{
			setEnableToButtons(p, btnDeleteTab);
		}

		/// <summary>
		/// Hidden keeps the checkbox's layout space, so neighbouring controls do not shift when it
		/// toggles.
		/// </summary>
		public void setVisibilityBlockExclude(bool visible)
		{
			if (visible)
			{
				cbPass.Visibility = Visibility.Visible;
			}
			else
			{
				cbPass.Visibility = Visibility.Hidden;
			}
		}

		private void listBoxErrors_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
		{
			// Any selection change enables the copy button, including one that clears the
			// selection.
			btnCopySelectedError.IsEnabled = true;
		}

		public void setRazdelExcludeButtEnabled(bool enable)
		{
			cbPassPage1.IsEnabled = enable;
		}

		public void setRazdelExcludeButtPressed(bool p)
		{
			cbPassPage1.IsChecked = p;
		}

		public void setRazdelExcludeButtVisible(bool p)
		{
			// cbPassPage is always hidden; cbPassPage1 takes its place and only its visibility
			// follows p.
			cbPassPage.Visibility = Visibility.Hidden;
			if (p)
			{
				cbPassPage1.Visibility = Visibility.Visible;
			}
			else
			{
				cbPassPage1.Visibility = Visibility.Hidden;
			}
		}

		internal void setPathHierar(string pathHierar1)
		{
			// The path is stored for every processor, but only hierarchical processors are asked
			// to locate the node.
			pathHierar = pathHierar1;
			if(proc is proc2018_hierar)
			{
				(proc as proc2018_hierar).findNode(pathHierar);
			}
		}

		void savePreview_Click(Object sender, RoutedEventArgs e)
		{
			SaveFileDialog ofd = new SaveFileDialog();
			ofd.Filter = "*.xml|*.xml";
			bool result = ofd.ShowDialog().Value == true;

			if(result)
			{
				// Written in code page 1251 to match the windows-1251 declaration that the preview
				// puts at the top of tb1.
				Encoding enc = Encoding.GetEncoding(1251);
				File.WriteAllText(ofd.FileName, tb1.Text, enc);
			}
		}

		void btnSortSubRazdels_Click(Object sender, RoutedEventArgs e)
		{
			(proc as proc2018_hierar).sortSubRazdels();
		}

		internal void setSortButtVisible(bool vi,string tip)
		{
			if(vi)
			{
				btnSortSubRazdels.Visibility = Visibility.Visible;
				// A null tip keeps the existing tooltip. Hiding the button leaves the tooltip as
				// it is.
				if (tip != null)
					btnSortSubRazdels.ToolTip = tip;
			}
			else btnSortSubRazdels.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// Validates test_xml twice, first with XMLValidator and then with checkViaSAXON1, and
		/// shows both results in tbControlErr.
		/// </summary>
		void runXsdValidator(string test_xml)
		{
			var fnXsd = Path.GetFileName(proc.FormInfo.FilePath);
			// Schemas are mapped per processor type and form file. For example, processor type
			// proc2018_generic with a form file named form1.xml gives the key
			// "proc2018_generic_form1.xml".
			var key = proc.GetType().Name + "_" + fnXsd;
			if (!mapXsd.ContainsKey(key))
			{
				var success = askXsdSchema(key);
				// Cancelling the schema dialog stops validation with no output.
				if (!success) return;
			}
			string xsdFn = mapXsd[key];
			if (!File.Exists(xsdFn))
			{
				engineLib.tell("файл схемы не найден: " + xsdFn);
				return;
			}
			XMLValidator validator = new XMLValidator(test_xml, xsdFn);
			validator.Validate();
			string xsdResult = validator.getErrorText();
			xsdResult = "Количество: " + validator.CountErrors.ToString() + "\r\n" + Path.GetFileName(xsdFn) + "\r\n" + xsdResult;
			tbControlErr.Text = xsdResult;


			VSAX3.SnpXmlValidatingReader VSax1 = new VSAX3.SnpXmlValidatingReader();
			var error1=checkViaSAXON1(test_xml, xsdFn, out int cnt);
			tbControlErr.Text += $"\r\nСхематрон ({cnt}):\r\n{error1}";
		}

		/// <summary>
		/// Validates an XML file against the XSD with the VSAX3 reader in XS mode. The schema is
		/// added by absolute path with an empty target namespace. Errors are numbered from 1. Any
		/// exception comes back as text instead of being thrown, and cnt stays 0 if the failure
		/// happens before the error count is read.
		/// </summary>
		string checkViaSAXON1(string fileXml, string fileXsd, out int cnt)
		{
			cnt = 0;
			try
			{
				using (FileStream fs = new FileStream(fileXml, FileMode.Open, FileAccess.Read))
				{
					System.Xml.Schema.XmlSchemaSet schset = new XmlSchemaSet();
					string fn_abs = Path.GetFullPath(fileXsd);
					schset.Add("", fn_abs);
					VSAX3.SnpXmlValidatingReader vsa = new VSAX3.SnpXmlValidatingReader();

					vsa.ValidatingType = VSAX3.EVsaxValidateType.VSAX_XS;
					vsa.ErrorCounter = 100;

					vsa.Validate(fs, Path.GetFileName(fileXml), schset);

					VSAX3.IVsaxErrorHandler eh = vsa.ErrorHandler;

					List<string> list1 = new List<string>();

					cnt = eh.Errors.Count;

					for (int i = 0; i < eh.Errors.Count; i++)
					{
						VSAX3.ErrorsStruct err = eh.Errors[i];

						list1.Add((i + 1).ToString() + ") " + String.Format("IdDocNaim: {0}, ErrorCode: {1}, ErrorText: {2}, Value: {3}, XPath: {4}",
							err.IdDocNaim, err.ErrorCode, err.ErrorText, err.Value, err.XPath));
					}
					vsa.Close();

					if (list1.Count == 0) return "ошибок нет";
					return String.Join("\r\n", list1);
				}
			}
			catch (Exception ex)
			{
				return "ошибка проверки!!!! " + ex.ToString();
			}
		}
		public void setBlockId(int block_id1,CommonLib.SQL.DinamicSQLGeneric sql1)
		{
			block_id = block_id1;
			sql = sql1;
			// Any earlier polling timer is stopped before a new one is created, so a second call
			// does not start a second poll.
			if(timerDB!=null)
			{
				timerDB.Stop();
			}
			// A block id of -1 means no blocking row is tracked. In that case no polling timer is
			// started, and any timer already running has been stopped above.
			if (block_id == -1) return;
			// Polls every 10,000 ms, that is ten seconds.
			timerDB = new System.Timers.Timer(10_000);
			// Hook up the Elapsed event for the timer. 
			timerDB.Elapsed += t_Elapsed;
			timerDB.Start();
		}

		/// <summary>
		/// Runs on a thread-pool thread because the timer has no synchronizing object. block_id is
		/// an int, so the query reads like "where BLK_ID=42". When the row is gone, polling stops
		/// and the notice and close are marshalled to the UI dispatcher. Any exception also stops
		/// polling.
		/// </summary>
		private void t_Elapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				var sql1 = "select BLK_ID from [DOC_BLOCKINGS] where BLK_ID=" + block_id;
				var list1 = sql.ExecuteQuery(sql1);
				if (list1.Count == 0)
				{
					timerDB.Stop();

					this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
					new System.Threading.ThreadStart(() =>
					{
						engineLib.tell("Другой пользователь открыл документ на редактирование");
						close_panel_Click(null, null);
					}));
				}
			}
			catch(Exception)
			{
				if(timerDB!=null)
				{
					try
					{
						timerDB.Stop();
					}
					catch(Exception)
					{
					}
				}
			}
		}
		
		public int BlockId
		{ get {return block_id;} }

		private void include_razdels_Click(Object sender, RoutedEventArgs e)
		{
			if(proc is proc2018_hierar)
			{
				(proc as proc2018_hierar).include_all();
			}
		}

		void CheckBox_Click_1(Object sender, RoutedEventArgs e)
		{
			var cb = sender as CheckBox;
			// A null IsChecked counts as false, so an indeterminate checkbox turns the 2021
			// visualization off.
			if (proc is proc2018_hierar)
			{
				proc2018_hierar pr=proc as proc2018_hierar;
				pr.IsVisualize2021 = cb.IsChecked == true;
			}
		}

		private void selectShema_click(Object sender, RoutedEventArgs e)
		{
			// The key is the processor type name plus form file name, the same key that
			// runXsdValidator looks schemas up by.
			askXsdSchema(proc.GetType().Name + "_" + Path.GetFileName(proc.FormInfo.FilePath));
		}

		private void show_log_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// Opens the logger's file in Notepad. Failures go to engineLib.runEx instead of
				// escaping the handler.
				CommonHelper.openInNotepad(CommonLib.RennefenLogger.full_fn);
			}
			catch (Exception ex)
			{
				engineLib.runEx(ex);
			}
		}
	}
}
