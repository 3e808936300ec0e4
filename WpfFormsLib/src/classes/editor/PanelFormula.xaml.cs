/*
 * A user control that moves formulas between the selected attributes and a property panel. Copy
 * builds a sum of the selected fakes' Ids and puts it on the clipboard. Paste writes the clipboard
 * text into the shared PanelOneProp and commits it with enterPress. The editor button opens
 * WinEditFormula on the panel's current text and, if that window closes with OK, writes the result
 * back the same way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonLib;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.compo;
using CommonWpfLib;

namespace WpfFormsLib.classes.editor
{
	public partial class PanelFormula : UserControl
	{
		List<IFake> listSelectedFakes;

		PanelOneProp pan;

		public PanelFormula(PanelOneProp pan1, List<IFake> listSelectedFakes1)
		{
			this.InitializeComponent();

			this.pan = pan1;
			this.listSelectedFakes = listSelectedFakes1;
		}


		private void copy_Click(object sender, RoutedEventArgs e)
		{
			var v = new List<string>();

			for (var i = 0; i < listSelectedFakes.Count; i++)
			{
				// One blank Id stops the whole copy, so the clipboard keeps its previous text.
				if (string.IsNullOrWhiteSpace(listSelectedFakes[i].Id))
				{
					engineLib.tell("Среди выбранных атрибутов не у всех установлен Id!");
					return;
				}
				v.Add("[" + listSelectedFakes[i].Id + "]");
			}

			// Ids A and B give "[A]+[B]"; an empty selection gives an empty string.
			var as1 = string.Join("+", v.ToArray());

			Clipboard.SetText(as1);
		}

		private void paste_Click(object sender, RoutedEventArgs e)
		{
			if (listSelectedFakes.Count != 1)
			{
				engineLib.tell("Для вставки формулы должен быть выделен один атрибут!");
				return;
			}

			var s = Clipboard.GetText();
			// Calling settext and then enterPress is the same commit sequence the formula window
			// uses.
			pan.settext(s);
			pan.enterPress();

			var ca = listSelectedFakes[0] as ICheckAttrib;
			ca.AC = true;
			ca.CanAC = true;
		}

		private void showWindowFormula_Click(object sender, RoutedEventArgs e)
		{
			TextBox a = pan.getElement() as TextBox;

			var txt = a.Text;
			var w = new WinEditFormula(txt);
			w.Topmost = true;
			w.onClose += (ww) =>
			 {
				 if (ww.OkResult)
				 {
					 txt = w.getText();
					 pan.settext(txt);
					 pan.enterPress();
				 }
			 };

			w.Show();
		}
	}
}
