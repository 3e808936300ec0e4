/*
 * Edits a named text item (JavaItem) that holds a check formula, with helpers to fill, test and
 * expand it. Macro markers of the form #Name# are expanded from the other items in the shared list
 * passed to the constructor. The check path works in two steps: create_fields_Click builds one
 * input box per [token] found in the text plus one for VALUE, then check_Click substitutes those
 * inputs into the formula and runs it through Evaluator2018 against a throwaway form context. The
 * generated program text from the last successful run is kept in code and copied by btnCode.
 */
using CommonWpfLib.XSD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.editor
{
	public partial class WinJava : Window
	{
		/// <summary>
		/// Subclass with only a public parameterless constructor, used by check_Click as the
		/// form-processing object passed to the evaluator.
		/// </summary>
		class FormProcGeneric1 : FormProcGeneric
		{
			public FormProcGeneric1()
			{
			}
		}

		/// <summary>
		/// All items known to the caller; macro markers are looked up by Name in this list.
		/// </summary>
		ObservableCollection<JavaItem> list;
		/// <summary>
		/// The item being edited; it stays null when the list-only constructor is used, and
		/// updateJava writes to it.
		/// </summary>
		JavaItem j = null;
		/// <summary>
		/// Program text produced by the last check run, copied to the clipboard by btnCode_Click.
		/// </summary>
		string code = "";

		public WinJava(ObservableCollection<JavaItem> list1)
		{
			InitializeComponent();
			tbMacroEditMode.Visibility = Visibility.Hidden;
			list = list1;
			Width = 1024;
			Height = 768;
		}

		public WinJava(JavaItem j1, ObservableCollection<JavaItem> list1) : this(list1)
		{
			tbName.Text = j1.Name;
			tbText.Text = j1.Text;
			j = j1;
		}

		public const string REG_EXP_DESCRIPTION = "REG_EXP_DESCRIPTION";

		public bool MyEnab { get => false; }

		private void panel1_OnOkClick(object obj)
		{
			DialogResult = true;
		}

		public void updateJava()
		{
			j.Name = tbName.Text.Trim();
			j.Text = tbText.Text.Trim();
		}

		public JavaItem getJava()
		{
			JavaItem ret = new JavaItem();
			ret.Name = tbName.Text.Trim();
			ret.Text = tbText.Text.Trim();
			return ret;
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			//из буфера копируем и делаем классы
			string s = Clipboard.GetText();
			if (string.IsNullOrWhiteSpace(s))
			{
				tbText.Text = "в буфере нет текста";
				return;
			}
			try
			{
				string s1;
				string s2;
				// Only the first output of WinCreateFromXsd1.run replaces the editor text; the
				// second is not used. Any exception is written into the editor in place of the
				// result.
				WinCreateFromXsd1.run(s, out s1, out s2);
				tbText.Text = s1;
			}
			catch (Exception ee)
			{
				tbText.Text = "Ошибка при преобразовании узла " + s + "\r\n" + ee.ToString();
			}
		}

		private void addRegExDescr_Click(object sender, RoutedEventArgs e)
		{
			tbText.Text += REG_EXP_DESCRIPTION + "не соответствует паттерну";
		}

		private bool isContainMacros(string check1, out string retMacro)
		{
			retMacro = null;
			// The first item in list order whose #Name# marker occurs in check1 is returned, even
			// when several markers are present.
			foreach (JavaItem ji in list)
			{
				string junk1 = "#" + ji.Name + "#";
				if (check1.Contains(junk1))
				{
					retMacro = ji.Name;
					return true;
				}
			}
			return false;
		}

		private void resolve_Click(object sender, RoutedEventArgs e)
		{
			string retMacro;
			string s = tbText.Text;
			bool f0 = isContainMacros(s, out retMacro);
			bool changeFlag = false;
			// Loops until no marker remains, so macros nested inside expanded text are expanded
			// too; expansion stops at a macro whose text leads back to its own marker. A marker whose
			// item has null Text is replaced by an empty string.
			while (f0)
			{
				if (isRecursiveMacro(retMacro, new HashSet<string>())) break;
				string z = getText(retMacro);
				s = s.Replace("#" + retMacro + "#", z);
				changeFlag = true;
				f0 = isContainMacros(s, out retMacro);
			}

			if(changeFlag)
			{
				tbText.Text = s;
				// Once any marker has been expanded, OK is disabled, so the dialog cannot be
				// confirmed with the expanded text through the OK button.
				panel1.OkButtonEnable = false;
			}

		}

		/// <summary>
		/// Depth-first walk over the macros that a macro's text refers to; path holds only the
		/// current chain, so meeting a name already on it means a cycle. For example, A with text
		/// "#B#" and B with text "#A#" gives path {A}, then {A,B}, then Add(A) fails and true is
		/// returned. A name is removed on the way back, so two macros that both use a third one are
		/// not mistaken for a cycle.
		/// </summary>
		private bool isRecursiveMacro(string macro, HashSet<string> path)
		{
			if (!path.Add(macro)) return true;
			string text = getText(macro) ?? "";
			foreach (JavaItem ji in list)
			{
				if (text.Contains("#" + ji.Name + "#") && isRecursiveMacro(ji.Name, path)) return true;
			}
			path.Remove(macro);
			return false;
		}

		/// <summary>
		/// Exact, case-sensitive match on Name; returns null when no item has that name.
		/// </summary>
		private string getText(string macro)
		{
			foreach (JavaItem ji in list)
			{
				if (ji.Name == macro) return ji.Text;
			}
			return null;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(tbText.Text.Trim());
		}

		private void create_fields_Click(object sender, RoutedEventArgs e)
		{
			List<string> ls = getTextBoxesStrings(tbText.Text);
			// VALUE is always added as an extra input, on top of the bracketed tokens.
			ls.Add("VALUE");

			panelForCheck.Children.Clear();
			foreach (string s in ls)
			{
				TextBlock tb = new TextBlock() { Text = s + ":", Margin = new Thickness(3) };
				TextBox tt1 = new TextBox() { Width = 50, Margin = new Thickness(3, 3, 10, 3), Text = "1", Tag = s };
				panelForCheck.Children.Add(tb);
				panelForCheck.Children.Add(tt1);
			}

		}

		/// <summary>
		/// Collects each [..] token with its brackets, in order of first appearance and without
		/// duplicates; for example "[a]+[b]*[a]" gives "[a]" and "[b]". An unclosed '[' at the end
		/// of the text is dropped.
		/// </summary>
		public static List<string> getTextBoxesStrings(string s)
		{
			List<string> lr = new List<string>();
			bool f = false;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '[') f = true;
				if (f) sb.Append(s[i]);
				if (s[i] == ']')
				{
					f = false;
					string z = sb.ToString();
					if (!lr.Contains(z)) lr.Add(z);
					sb.Clear();
				}
			}

			return lr;
		}

		private void check_Click(object sender, RoutedEventArgs e)
		{
			string tx = tbText.Text;

			// Each TextBox Tag holds the token set by create_fields_Click, so every occurrence of
			// that token in the formula is replaced by the box's text.
			foreach (FrameworkElement fe in panelForCheck.Children)
			{
				if (fe is TextBox)
				{
					string s1 = (string)fe.Tag;
					tx = tx.Replace(s1, (fe as TextBox).Text);
				}
			}

			int per = 1;
			FormProcGeneric1 pg1 = new FormProcGeneric1();
			Abonent ab1 = new Abonent();
			pg1.setAbonent(ab1);
			FormInfo f1 = new FormInfo();
			// The check runs with a fixed period and year and a new empty Abonent, so its result
			// does not depend on any open form.
			f1.PeriodOnForm = new PeriodInfo(new PeriodItem(PerCat.kvartal, 1, per, 3), 2020);
			pg1.setFormInfo(f1);
			List<PanelError> lpe = new List<PanelError>();
			Evaluator2018 ev2018 = new Evaluator2018(lpe, pg1);
			CheckInfo ci = new CheckInfo();
			ci.formula = tx;
			ci.atrib = new PanelAtribText(pg1) { TagName = "SingleTagNameIndividualFormulaCheck" };
			ev2018.addExpression2018Check(ci);
			try
			{
				List<string> strs = ev2018.run();
				panelResult.Children.Clear();
				btnCode.IsEnabled = true;
				// Green when run reports nothing and no PanelError was collected; orange when only
				// PanelErrors were collected; otherwise each returned string is listed in red.
				if (strs == null || strs.Count == 0)
				{
					if (lpe.Count == 0)
					{
						TextBlock tb = new TextBlock() { Text = "Все хорошо", Foreground = Brushes.Green };
						panelResult.Children.Add(tb);
					}
					else
					{
						TextBlock tb = new TextBlock() { Text = "Проверка не прошла", Foreground = Brushes.Orange };
						panelResult.Children.Add(tb);
					}
				}
				else
				{
					foreach (string ss in strs)
					{
						TextBlock tb = new TextBlock() { Text = ss, Foreground = Brushes.Red };
						panelResult.Children.Add(tb);
					}
				}
				code = ev2018.CodeOfProgram;
			}
			catch (Exception ee)
			{
				MessageBox.Show(ee.ToString());
			}

		}

		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			// The inputs are rebuilt first, so every token is reset to "1" before checking.
			create_fields_Click(null, null);
			check_Click(null, null);
		}

		private void btnCode_Click(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(code);
		}

		internal void setRenameEnable(bool enableRename)
		{
			tbName.IsEnabled = enableRename;
			// Disabling rename also shows the macro edit notice; passing true re-enables the name
			// box but leaves the notice as it is.
			if (!enableRename) tbMacroEditMode.Visibility = Visibility.Visible;
		}
	}

}
