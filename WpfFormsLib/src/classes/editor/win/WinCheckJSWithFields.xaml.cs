/*
 * Tests a JavaScript expression by substituting sample values for its field names. The constructor
 * takes the names CalcedUni finds in the source, adds VALUE, and builds one row per name. Each row
 * has a text box that defaults to 1 and two links that fill in sample dates in different formats;
 * the check then runs once. The check replaces each name in the text with its row's value, runs
 * the result in a Jint engine, and shows the completion value colored by its boolean value, or
 * shows the exception text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WpfFormsLib.classes.nabivalka.panelext;
using Jint.Native;
using Jint;

namespace WpfFormsLib.classes.editor.win
{
	public partial class WinCheckJSWithFields : Window
	{
		private string srcText;
		private HashSet<string> hash;
		public WinCheckJSWithFields(string srcText1)
		{
			this.InitializeComponent();

			this.srcText = srcText1;

			var list = CalcedUni.getTextBoxesStrings(srcText1);

			hash = new HashSet<string>();
			// The set drops duplicate names, so each name gets exactly one row.
			list.ForEach((s1) => { hash.Add(s1); });
			hash.Add("VALUE");

			foreach (var s in hash)
			{
				var p = new WrapPanel();

				// добавить текстблок
				p.Children.Add(new TextBlock() { Text = s });

				// добавить текстбокс
				var tb = new TextBox() { Width = 100, Text = "1" };
				p.Children.Add(tb);

				//добавить ссылки
				{
					var y = getHyper("Дата простая", () => { tb.Text = "11.04.1978"; });
					p.Children.Add(y);

				}
				{
					var y = getHyper("Дата ПФР", () => { tb.Text = "1978-04-11"; });
					p.Children.Add(y);

				}

				//завершить строку
				stack1.Children.Add(p);
			}

			tbInit.Text = srcText;

			startCheck_Click(null, null);
		}


		private FrameworkElement getHyper(string text, Action act)
		{
			// TextBlock
			var tb = new TextBlock();
			tb.Margin = new Thickness(5, 0, 0, 0);

			// Hyperlink
			var hh = new Hyperlink(new Run(text));
			tb.Inlines.Add(hh);

			// события
			hh.Click += (ss, oo) =>
			{
				act();
			};

			return tb;
		}

		private void startCheck_Click(object sender, RoutedEventArgs e)
		{
			var s = tbInit.Text;
			// Replacement is plain text in row order, so a name is also replaced wherever it
			// appears inside a longer name or other text. For example, with A=1, AB becomes 1B if
			// A's row comes first.
			foreach (WrapPanel p in stack1.Children)
			{
				var tbname = ((p.Children[0]) as TextBlock).Text;
				var tbvalue = ((p.Children[1]) as TextBox).Text;

				s = s.Replace(tbname, tbvalue);
			}

			tbResolved.Text = s;

			try
			{
				var eng = new Engine();
				Engine engine = eng.Execute(s);

				var result = engine.GetCompletionValue();
				var bbb = result.AsBoolean();
				setResult(result + "", bbb ? MyCols.green : MyCols.red);
			}
			catch (Exception ee)
			{
				setResult(ee.ToString(), MyCols.black);
				tbRes.Text = ee.ToString();
			}

		}

		/// <summary>
		/// A result shows at size 30 on a green or red background; black marks an error and
		/// restores size 12 with no background.
		/// </summary>
		void setResult(string s, MyCols col)
		{
			tbRes.FontSize = 30;
			tbRes.Text = s;

			if (col == MyCols.black)
			{
				tbRes.FontSize = 12;
				tbRes.Background = null;
			}
			else
			{
				if (col == MyCols.green)
				{
					tbRes.Background = System.Windows.Media.Brushes.Green;
				}
				else
					tbRes.Background = System.Windows.Media.Brushes.Red;
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			tbInit.Text = srcText;
		}
	}
}
