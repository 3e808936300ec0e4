/*
 * A sortable grid whose cells are plain text blocks with a small margin. It adds a
 * case-insensitive text search that scrolls to and selects the first matching row at or after a
 * given row index. Rows are read through generic_rosstat.getMapOfRows.
 */
namespace WpfFormsLib.uc
{
    using WpfFormsLib.forms;

    using CommonWpfLib.components.gridsort;
    using CommonWpfLib.utils;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class Grid22 : GridSort
    {
        public Grid22(string[] a) : base(a)
        {
        }



        /// <summary>
        /// Takes the base text cell and adds a 3-unit margin on every side.
        /// </summary>
        protected override FrameworkElement getTextBlock(String s, Brush brText)
        {
            FrameworkElement fe = base.getTextBlock(s, brText);
            fe.Margin = new Thickness(3);
            return fe;

        }

    

        /// <summary>
        /// Cells come from the override above, so every cell is a bare text block with the 3-unit
        /// margin.
        /// </summary>
        protected override FrameworkElement getPanel(String ss, Brush brr)
        {
            FrameworkElement fe = getTextBlock(ss, brr);
          

            return fe;
        }

        public bool selectRowByText1(string s, int start)
        {

            if (String.IsNullOrWhiteSpace(s)) return false;

            

            // A start of 0 becomes 1, so a search from 0 never looks at row 0; a match found only
            // in row 0 returns false.
            if (start == 0) start = 1;

            s = s.ToLower();
            Dictionary<int, List<UIElement>> map = generic_rosstat.getMapOfRows(this);


            // Row indexes from start to map.Count - 1 are used as keys, and each cell is cast to
            // Border, so every cell element in the map must be a Border.
            for (int m = start; m < map.Count; m++)
            {
                List<UIElement> lst = map[m];
                foreach (Border tb in lst)
                {
                    TextBlock tbm = tb.Child as TextBlock;
                    string s1 = CommonHelper.getInlinesTextsOneString(tbm,
                        " ").ToLower();

                    // Matching is a lowercase substring test on the cell's inline texts joined by
                    // spaces, so "ab" finds a cell reading "Cab".
                    if (s1.Contains(s))
                    {
                        tbm.BringIntoView();
                        selRow(m
                            );

                        return true;
                    }

                }

            }
            return false;
        }


    }
}
