/*
 * Edits a formula string held in tb1, either typed directly or assembled from a row of bordered
 * tokens in wrap1 (links, signs, free text and brackets). selectSpecBorder selects a token, and
 * holding left Ctrl extends the selection; the compose handlers then join token texts in order
 * into tb1. setFake turns the editor's currently selected element path into a local reference,
 * which addFormulaItem_Click appends as a link token. Other handlers insert preset snippets,
 * expand #name# macros from the list given to setJavaList, and run the text as JavaScript through
 * Jint. OkResult becomes true only through the OK handlers, while onClose fires on every close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Data;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml;
using System.ComponentModel;
using Jint;
using WpfFormsLib.forms;
using WpfFormsLib.classes;
using WpfFormsLib.panelmu;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.nabivalka;
using WpfFormsEditor.compo.borders;
using CommonWpfLib.utils;
using System.Xml.Serialization;
using CommonLib;
using WpfFormsLib.classes.editor.win;

namespace WpfFormsLib.uc {
	public partial class WinEditFormula2018 : Window {
		/// <summary>
		/// Shows the check panel only for the Check and CheckMul properties and the formula-check
		/// panel only for Formula. It then snapshots the editor's current element path, fills the
		/// property and function pickers, and lists the editor's tips as bold lines.
		/// </summary>
		public WinEditFormula2018(IFake ff, string txt, EditorPanel2018 editor1, String propName) {
			InitializeComponent();
			gridNewJsTest.Visibility = Visibility.Collapsed;
			if (propName == "Check" || propName == "CheckMul")
				panelCheck.Visibility = Visibility.Visible;
			else
				panelCheck.Visibility = Visibility.Collapsed;

			panelCheckFormula.Visibility = Visibility.Collapsed;
			if (propName == "Formula")
				panelCheckFormula.Visibility = Visibility.Visible;

			editor = editor1;

			// A copy, so later changes to the editor's path list leave this snapshot as it was.
			listXpathIncome = new List<EditorPanel2018.HierarHelper>(editor.listPathToSelectedElement);
			tb1.Text = txt;
			tabItem = getTabItem(ff);

			// The picker holds PropertyInfo objects; Button_Click_2 reads the Name of the selected
			// one.
			var ps = typeof(Abonent).GetProperties();
			cbAbonentProps.ItemsSource = ps;

			FormulasHelper fff = new FormulasHelper(null, null);
			var names = fff.getFunctionsNames().ToArray();
			List<FormulaInfo>	list = names.Select(a => new FormulaInfo(a)).ToList();
			cbFormulas.ItemsSource = list;
			cbFormulas.SelectedIndex = 0;

			foreach ( string tip in editor.tipsEditFormula) {
				TextBlock t = new TextBlock();
				t.Margin = new Thickness( 10, 3, 0, 3);
				t.Text = tip;
				t.FontWeight = FontWeights.Bold;
				panelTips.Children.Add( t);
			}



		}

		/// <summary>
		/// Parses "name|description": "sum | adds values" gives Text "sum" and Descr "adds values".
		/// With no '|', or with more than one, Descr stays empty and only the first part is kept as
		/// Text.
		/// </summary>
		private class FormulaInfo {
			public String Text { get; set; }
			public String Descr { get; set; }
			public FormulaInfo( String s) {
				String[] ss = s.Split('|');
				Text = ss[0].Trim();
				Descr = ss.Length == 2 ? ss[1].Trim() : "";
			}
		}


		/// <summary>
		/// Raised from Window_Closing on every close, whether or not it went through OK.
		/// </summary>
		public event Action<WinEditFormula2018> onClose = null;

		/// <summary>
		/// Finds the TabItem enclosing the field through CommonHelper.getAncestor; the result is
		/// null whenever the ancestor found is not a TabItem.
		/// </summary>
		TabItem getTabItem( IFake ff ) {
			TabItem res = CommonHelper.getAncestor( typeof( TabItem ), ff as DependencyObject ) as TabItem;
			return res;
		}


		/// <summary>
		/// Only fills the text. The editor, the path snapshot, the pickers and the tips stay unset,
		/// and setFake dereferences editor when interactive adding is checked.
		/// </summary>
		public  WinEditFormula2018( string s ) {
			InitializeComponent();
			tb1.Text = s;
		}

		List<EditorPanel2018.HierarHelper>	listXpathIncome;

		public string getText() {
			return tb1.Text;
		}

		/// <summary>
		/// Sets the result before closing, so a caller reading OkResult after ShowDialog sees true.
		/// </summary>
		private void PanelOkCancel_OnOkClick(object obj) {
			OkResult = true;
			Close();
		}

		EditorPanel2018		editor;

		TabItem tabItem;
		public bool OkResult { get; set; }

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if (onClose != null)
				onClose(this);
		}

		/// <summary>
		/// Text as it was before the last macro expansion; reternText_Click restores it.
		/// </summary>
		string last;
		ObservableCollection<JavaItem> listJava;

		private void cbAdd_Click(object sender, RoutedEventArgs e) {
		}

		/// <summary>
		/// Collects the selected tokens in display order.
		/// </summary>
		private List<BorderFormula> getSelBords() {
			List<BorderFormula> res = new List<BorderFormula>();
			procBorders((b) => {
				if (b.isSelected) {
					res.Add(b);
				}
			});
			return res;
		}

		private void clearSelectionOfBorders() {
			procBorders((bb) => bb.select(false));
		}

		/// <summary>
		/// A plain call replaces the selection with b; while left Ctrl is held, b is added to the
		/// existing selection instead.
		/// </summary>
		public void selectSpecBorder( BorderFormula b ) {
			Boolean ctrlDown = Keyboard.IsKeyDown(Key.LeftCtrl);
			if (!ctrlDown)
				clearSelectionOfBorders();
			b.select(true);
		}

		/// <summary>
		/// Visits every child of wrap1 in order and casts it to BorderFormula. The cast holds for
		/// tokens made by getBordWithData, because the default kind and every factory passed to it
		/// are BorderFormula subclasses.
		/// </summary>
		private void procBorders( Action<BorderFormula> act ) {
			for (int i = 0; i < wrap1.Children.Count; i++) {
				BorderFormula bb = wrap1.Children[i] as BorderFormula;
				act(bb);
			}
		}


		private void addSign( String s ) {
			addText(s, () => new BorderSign());
		}

		/// <summary>
		/// Builds a token: the factory picks its kind, with BorderLink when none is given. The text
		/// goes into a TextBlock child, which the compose handlers read back.
		/// </summary>
		private Border getBordWithData( string s, Func<Border> getBorder = null ) {
			Border bb;
			if (getBorder != null)
				bb = getBorder();
			else
				bb = new BorderLink();

			TextBlock tb = new TextBlock();
			tb.Text = s;
			bb.Child = tb;
			bb.BorderThickness = new Thickness(1);
			bb.Background = Brushes.Wheat;
			bb.Padding = new Thickness(3);
			bb.Margin = new Thickness(3);

			return bb;
		}

		private void addText( string s, Func<Border> getBorder = null ) {
			Border bb = getBordWithData(s, getBorder);
			wrap1.Children.Add(bb);
		}

		private void warn( string s ) {
		}

		public void setFake( IFake fake ) {
			if (cbAddInteractivley.IsChecked == false)
				return;

			List<EditorPanel2018.HierarHelper>	l = editor.listPathToSelectedElement;

			List<String>	ll = l.Select(aa => aa.Name).ToList();
			ll[ll.Count - 1] = "@" + ll.Last();
			ll.RemoveAt(0);

			tbPathLocal.Text = "[" + string.Join("\\", ll) + "]";
		}

		/// <summary>
		/// Relies on the tab layout ScrollViewer, then StackPanel, whose first child is the
		/// GridWrapper.
		/// </summary>
		private GridWrapper getGridWrapper( TabItem t ) {
			GridWrapper	gg = ((t.Content as ScrollViewer).Content
				as StackPanel).Children[0] as GridWrapper;
			return gg;
		}

		/// <summary>
		/// Removes the last token; an empty row is left as it is.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e) {
			if (wrap1.Children.Count == 0)
				return;
			wrap1.Children.RemoveAt(wrap1.Children.Count - 1);
		}

		public Boolean IsIdFromLineCode => cbAutoId.IsChecked == true;

		/// <summary>
		/// A click whose Source is the window itself, not a token, clears the selection.
		/// </summary>
		private void Window_MouseDown(object sender, MouseButtonEventArgs e) {
			object s = e.Source;
			object r= e.OriginalSource;
			if (e.Source is WinEditFormula2018) {
				clearSelectionOfBorders();
			}
		}

		/// <summary>
		/// Composes the tokens into tb1 in the bracket format, then closes as OK.
		/// </summary>
		private void Button_Click_1(object sender, RoutedEventArgs e) {
			compose_Click(null, null);
			PanelOkCancel_OnOkClick(null);
		}


		/// <summary>
		/// The sign comes from the button's caption. With nothing selected, a new sign token is
		/// appended. Otherwise only the selected sign tokens are rewritten, and other selected
		/// kinds are left unchanged.
		/// </summary>
		private void changeSign_Click(object sender, RoutedEventArgs e) {
			Button b = sender as Button;
			String textOfSign = b.Content as string;

			List<BorderFormula>		sb = getSelBords();
			if (sb.Count == 0) {
				addSign(textOfSign);
			} else {
				procBorders((bo) => {
					if (bo is BorderSign && bo.isSelected)
						bo.setText(textOfSign);
				});
			}
		}

		class BorderLink : BorderFormula {
		}

		class BorderText : BorderFormula {
		}

		class BorderSign : BorderFormula {
		}

		class BorderBra : BorderFormula {
		}

		private void insertBra( String s, int x ) {
			Border bb = getBordWithData(s, () => new BorderBra());
			wrap1.Children.Insert(x,bb);
		}

		/// <summary>
		/// Wraps the selected span in brackets, where x is the first selected index and y the last.
		/// Inserting '(' at x shifts the later tokens by one, so ')' goes at y+2, just after the
		/// former y. For example, with tokens a b c and b, c selected: x=1 and y=2, '(' gives a ( b
		/// c, then ')' at 4 gives a ( b c ).
		/// </summary>
		private void brakets_Click(object sender, RoutedEventArgs e) {
			if (wrap1.Children.Count == 0)
				return;
			int x = -1;
			for (int i = 0; i < wrap1.Children.Count; i++) {
				BorderFormula bb = wrap1.Children[i] as BorderFormula;
				if (bb.isSelected) {
					x = i;
					break;
				}
			}
			if (x == -1)
				return;
			int y = wrap1.Children.Count - 1;
			for (int i = wrap1.Children.Count-1; i>=0 ; i--) {
				BorderFormula bb = wrap1.Children[i] as BorderFormula;
				if (bb.isSelected) {
					y = i;
					break;
				}
			}
			insertBra("(", x);
			insertBra(")", y + 2);
		}

		private void insertText_Click(object sender, RoutedEventArgs e) {
			if (string.IsNullOrWhiteSpace(tbSimpleText.Text))
				return;
			addText( tbSimpleText.Text, () => new BorderText());
		}

		private void help_Click(object sender, RoutedEventArgs e) {
			UIElement uiel = engineLib.getHelpEditor();
			CommonWpfLib.forms.WindowShowHelp ww = new CommonWpfLib.forms.WindowShowHelp(uiel);
			ww.Owner = this;
			ww.ShowDialog();
		}

		/// <summary>
		/// Replaces every #Name# with its item's text and repeats while any '#' remains, so macros
		/// whose text holds other macros also expand. It stops after 100 passes, which also ends
		/// the loop when a '#' matches no macro.
		/// </summary>
		private void expandMacros_Click(object sender, RoutedEventArgs e) {
			if (listJava == null)
				return;
			last = tb1.Text;
			int safe = 0;
			while (tb1.Text.Contains("#")) {
				foreach (JavaItem j in listJava) {
					string to = "#" + j.Name + "#";
					tb1.Text = tb1.Text.Replace(to, j.Text);
				}
				safe++;
				if (safe == 100)
					return;
			}
		}

		/// <summary>
		/// Supplies the macros for expandMacros_Click; until this is called, expansion does
		/// nothing.
		/// </summary>
		public void setJavaList( ObservableCollection<JavaItem> listJava1 ) {
			this.listJava = listJava1;
		}

		private void reternText_Click(object sender, RoutedEventArgs e) {
			tb1.Text = last;
		}

		/// <summary>
		/// Replaces the whole text with a ${abn.Name} placeholder for the chosen Abonent property.
		/// </summary>
		private void Button_Click_2(object sender, RoutedEventArgs e) {
			if (cbAbonentProps.SelectedItem == null)
				return;
			PropertyInfo p = cbAbonentProps.SelectedItem as PropertyInfo;
			tb1.Text = "${abn." + p.Name + "}";
		}

		/// <summary>
		/// Concatenates token texts in order with no separators, wrapping link tokens in square
		/// brackets: link x, sign +, link y gives [x]+[y].
		/// </summary>
		private void compose_Click(object sender, RoutedEventArgs e) {
			String res = "";
			procBorders((bb) => {
				String s = (bb.Child as TextBlock).Text;
				if(bb is BorderLink)
					s = "[" + s + "]";
				res += s;
			});
			tb1.Text = res;
		}

		private void compose2018_Click(object sender, RoutedEventArgs e) {
			String res = "";
			procBorders((bb) => {
				String s = (bb.Child as TextBlock).Text;
				if (bb is BorderLink)
					s = "\"[..\\@" + s + "]\"";
				res += s;
			});
			tb1.Text = res;
		}

		private void copyPathLocal_Click(object sender, RoutedEventArgs e) {
			Clipboard.SetText( tbPathLocal.Text);
		}

		/// <summary>
		/// Appends the current local path as a link token, the default kind, followed by a '+'
		/// sign, so successive picks build a sum.
		/// </summary>
		private void addFormulaItem_Click(object sender, RoutedEventArgs e) {
			addText( tbPathLocal.Text);
			addSign("+");
		}

		private void formula_SelectionChanged(object sender, SelectionChangedEventArgs e){
			if (cbFormulas.SelectedItem == null)
				return;
			FormulaInfo f = cbFormulas.SelectedItem as FormulaInfo;
			tbFormulaDescr.Text = f.Descr;
		}
		/// <summary>
		/// Replaces the text with the chosen function name followed by empty parentheses.
		/// </summary>
		private void btnInsertFormula_Click(object sender, RoutedEventArgs e) {
			if (cbFormulas.SelectedItem == null)
				return;
			FormulaInfo f = cbFormulas.SelectedItem as FormulaInfo;
			tb1.Text = f.Text + "()";
		}

		private void checkOnline_Click(object sender, RoutedEventArgs e) {
		}

		/// <summary>
		/// Builds a calculator with a blank Abonent and a fixed period, loads a one-tab layout from
		/// the inline XML and runs calc1(false). Any exception is only written to the console.
		/// </summary>
		private void check_formula_js_Click(object sender, RoutedEventArgs e) {
			proc2018_hierar_def p = new proc2018_hierar_def();
			Abonent	abonent = new Abonent();
			p.setAbonent(abonent);
			FormInfo formInfo = new FormInfo();
			formInfo.PeriodOnForm = new PeriodInfo(new PeriodItem(PerCat.kvartal,1,1,3),2020);
			p.setFormInfo(formInfo);

			String data = "<?xml version='1.0' encoding='UTF-8'?>\r\n<root117>\r\n    <tabs>\r\n        <tab text='1' guid='1'>\r\n<GridSplittered2 TagName='Файл' MaxCount='0' Margin1='0,0,0,0' Margin2='0,0,0,0'>\r\n            <cols>\r\n               <col w='*' mw='0' />\r\n            </cols>\r\n            <rows>\r\n               <row h='Auto' />\r\n            </rows>\r\n            <elems>\r\n                <Border c='0' r='0' z='0'>\r\n                    <StackPanel va='center' >\r\n                        <TextBoxFake TagName='a' Formula='7*8' />\r\n                    </StackPanel>\r\n                </Border>\r\n             </elems>\r\n        </GridSplittered2>\r\n        </tab>\r\n\r\n    </tabs>\r\n<editor2>\r\n    <elem guid='1' tag='Файл' display='Файл' index='0' />\r\n</editor2>\r\n</root117>\r\n";

			XmlDocument doc = new XmlDocument();
			try {
				doc.LoadXml(data);
				p.init(doc);
				var list=p.calc1(false);
			} catch ( Exception ex ) {
				Console.WriteLine(ex.ToString());
			}
		}

		private void insertCRofParentInclude_Click( object sender, RoutedEventArgs e ) {
			tb1.Text = "INCLUDED(\"[..\\]\")";
		}

		private void Hyperlink_Click( object sender, RoutedEventArgs e ) {
			tb1.Text = "!CODE_INNER funcName";
		}

		/// <summary>
		/// Runs the text in a fresh Jint engine and reports the completion value, which is the
		/// value of the last evaluated statement, or the exception text.
		/// </summary>
		private void Hyperlink_Click_1( object sender, RoutedEventArgs e ) {
			try {
				Engine engine = new Engine();
				Engine engine1 = engine.Execute(tb1.Text);
				var res = engine1.GetCompletionValue();
				engineLib.tell(res.ToString());
			} catch ( Exception ex ) {
				engineLib.tell(ex.ToString());
			}
		}

		private void checkJSWithFields_Click( object sender, RoutedEventArgs e ) {
			WinCheckJSWithFields	win = new WinCheckJSWithFields(tb1.Text);
			win.ShowDialog();
		}

		/// <summary>
		/// Appends the marker comment only once; repeated clicks leave the text unchanged.
		/// </summary>
		private void insertAtLeastOneSibling_Click( object sender, RoutedEventArgs e ) {

			var comm = "/*AT_LEAST_ONE_SIBLING*/";
			if (!tb1.Text.Contains(comm)) {
				tb1.Text += $" {comm}";
			}
		}

		private void Button_Click_3( object sender, RoutedEventArgs e ) {
			gridNewJsTest.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Builds a test script from the createPrev2 prelude, an empty hierarMain object, and the
		/// formula as the body of function foo followed by foo(). The completion value is therefore
		/// foo's return value. The script goes to tbUpper, and the result or exception text goes to
		/// tbBottom, in a panel one third as wide as the split area.
		/// </summary>
		private void testNewJs_Click( object sender, RoutedEventArgs e ) {

			gridNewJsTest.Visibility = Visibility.Visible;
			gridNewJsTest.Width = dockSplitted.ActualWidth/3;

			proc2018_hierar_def p = new proc2018_hierar_def();
			Abonent	abonent = new Abonent();
			p.setAbonent(abonent);
			string js1 = p.createPrev2();
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(js1);
			sb.AppendLine( @"
let hierarMain = {
listAtribs:[],
listPanels:[]
};
");
			sb.AppendLine("function foo (){");
			sb.AppendLine(tb1.Text);
			sb.AppendLine("}");
			sb.AppendLine("foo();");

			string js=sb.ToString();

			tbUpper.Text = js;
			try {
				Engine engine = new Engine();
				var engine1 = engine.Execute(js);
				var res = engine1.GetCompletionValue();
				tbBottom.Text = res.ToString(); 

			} catch ( Exception ex ) {
				tbBottom.Text = ex.ToString();

			}
		}
	}
}
