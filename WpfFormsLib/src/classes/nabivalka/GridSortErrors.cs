/*
 * Error grid built on GridSort whose readers collect the inline texts of column 2 for a row and
 * join them with spaces. Rows from index 1 onward can be joined into one CRLF-separated text, and
 * every text block is centered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonLib;
using CommonWpfLib.components.gridsort;
using CommonWpfLib.utils;
using System.Windows.Documents;

namespace WpfFormsLib.classes.nabivalka {
	public class GridSortErrors : GridSort {

		public GridSortErrors(string[] s)
			: base(s) {
		}


		public string getErrorFullText() {
			List<string> lsAll = getAllTextes(RowCurrent);
			// If the current row has no column-2 text block, the list is empty and this index
			// throws.
			string s = lsAll[0];
			return s;
		}



		/// <summary>
		/// для гуи - собрать одним текстом
		/// </summary>
		public string getTextsOfAllRows() {
			List<string> ls = new List<string>();
			// Starts at 1, so row 0 is never included.
			for (int i = 1; i < RowDefinitions.Count; i++) {
				string s = getAllTextes(i)[0];
				ls.Add(s);
			}
			return string.Join("\r\n", ls.ToArray());
		}



		public override List<string> getAllTextes(int r) {
			List<string> res1 = new List<string>();
			// The callback runs for each cell, and only the cell at row r and column 2 adds its
			// text.
			processElemsWithPanelAndText((b, r1, c, p, tb) => {
				if (r == r1) {
					if (c == 2) {
						List<string> ls = CommonHelper.getInlinesTexts(tb);
						string s = String.Join(" ", ls.ToArray());
						res1.Add(s);
					}
				}
			});
			return res1;
		}

		protected override double getMinWidth() {
			return 0;
		}


		/// <summary>
		/// перекрывает базовый метод - выравнивание по центру
		/// </summary>
		protected override FrameworkElement getTextBlock(string s, Brush brText) {
			FrameworkElement ui = base.getTextBlock(s, brText);
			ui.HorizontalAlignment = HorizontalAlignment.Center;
			return ui;

		}
	}

}
