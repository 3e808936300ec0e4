/*
 * Extends the cell grid so that each cell made by insertToCell also gets two transparent 3-pixel
 * GridSplitters at the same position. The one on the right edge resizes columns, and the one on
 * the bottom edge resizes rows. Because each position then holds a Border plus its splitters, the
 * span and restore overrides act on every element anchored there rather than on the Border alone.
 * A drag that starts on any splitter raises splitHandler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonWpfLib.utils;

namespace CommonWpfLib.components
{
    public class GridSplittered : GridExGenericBase
    {
        public GridSplittered(int rows, int cols)
            : base(rows, cols)
        {
        }
        public GridSplittered()
        {
        }
        /// <summary>
        /// Moves all of a cell's elements together. Every element anchored just below the span in
        /// column c is removed, and the Border and both splitters get the new row span, which keeps
        /// the bottom splitter on the merged cell's lower edge. Example: three elements at (0,0)
        /// with span 1 and three at (1,0) leave three elements with span 2.
        /// </summary>
        public override void spanDownAdd(int r, int c)
        {
            UIElement[] arr = this.findElements(r, c);
            if (arr.Length == 0) return;
            int rowSpan = Grid.GetRowSpan(arr[0]);

            UIElement[] arr2 = this.findElements(r + rowSpan, c);
            if (arr2.Length > 0)
            { // found
                for (int k = 0; k < arr2.Length; k++)
                {
                    Children.Remove(arr2[k]);
                }
                for (int k = 0; k < arr.Length; k++)
                {
                    // arr2[0] has already been removed from Children, but it still carries its
                    // RowSpan value, which is read here.
                    Grid.SetRowSpan(arr[k], rowSpan + Grid.GetRowSpan(arr2[0]));
                }
            }
        }
        /// <summary>
        /// An empty position reports spans of 1, so spanRestore then inserts nothing.
        /// </summary>
        protected override void restorePure(int r, int c, out int rSpan, out int cSpan)
        {
            UIElement[] arr = findElements(r, c);
            if (arr.Length == 0)
            {
                rSpan = cSpan = 1;
            }
            else
            {
                rSpan = Grid.GetRowSpan(arr[0]);
                cSpan = Grid.GetColumnSpan(arr[0]);
            }
            for (int k = 0; k < arr.Length; k++)
            {
                Grid.SetColumnSpan(arr[k], 1);
                Grid.SetRowSpan(arr[k], 1);
            }
        }
        public override void spanRightAdd(int r, int c)
        {
            UIElement[] arr = this.findElements(r, c);
            if (arr.Length == 0) return;
            // rowSpan holds the column span here, and the cell to the right is looked up only in
            // row r.
            int rowSpan = Grid.GetColumnSpan(arr[0]);

            UIElement[] arr2 = this.findElements(r, c + rowSpan);
            if (arr2.Length > 0)
            { // found
                for (int k = 0; k < arr2.Length; k++)
                {
                    Children.Remove(arr2[k]);
                }
                for (int k = 0; k < arr.Length; k++)
                {
                    Grid.SetColumnSpan(arr[k], rowSpan + Grid.GetColumnSpan(arr2[0]));
                }
            }
        }
        /// <summary>
        /// Calls base.insertToCell rather than the override, so only the two splitters created here
        /// are added; the out parameters hand them back to the caller.
        /// </summary>
        public Border insertToCellExt(UIElement ui, int r, int c, out GridSplitter gs1, out GridSplitter gs2)
        {
            Border b = base.insertToCell(ui, r, c);
            GridSplitter g = getSplitter();
            gs1 = g;
            g.HorizontalAlignment = HorizontalAlignment.Right;
            Grid.SetRow(g, r);
            Grid.SetColumn(g, c);
            Children.Add(g);

            g = getSplitter(true);
            gs2 = g;
            g.VerticalAlignment = VerticalAlignment.Bottom;
            Grid.SetRow(g, r);
            Grid.SetColumn(g, c);
            Children.Add(g);
            return b;
        }
        /// <summary>
        /// The Border goes into Children first, so findBorder, which takes the first anchored
        /// element, still returns it.
        /// </summary>
        public override Border insertToCell(UIElement ui, int r, int c)
        {
            Border b = base.insertToCell(ui, r, c);
            GridSplitter g = getSplitter();
            g.HorizontalAlignment = HorizontalAlignment.Right;
            Grid.SetRow(g, r);
            Grid.SetColumn(g, c);
            Children.Add(g);

            g = getSplitter(true);
            g.VerticalAlignment = VerticalAlignment.Bottom;
            Grid.SetRow(g, r);
            Grid.SetColumn(g, c);
            Children.Add(g);
            return b;
        }

        public event EventHandler splitHandler = null;
        /// <summary>
        /// Each call adds another subscription on every splitter, on top of the one getSplitter
        /// attaches, and each subscription raises splitHandler once per drag start.
        /// </summary>
        public void setAllSplitHandlers()
        {
            processChildren((ui, r, c) =>
            {
                if (ui is GridSplitter)
                {
                    GridSplitter gs = ui as GridSplitter;
                    gs.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(g_DragStarted);
                }
            });
        }
        /// <summary>
        /// Callers overwrite the alignment set here: Right for the vertical splitter and Bottom for
        /// the horizontal one. With GridSplitter's default Auto direction, the first splitter's
        /// non-stretched horizontal alignment makes it resize columns. The second one stretches
        /// across with bottom alignment, so it resizes rows.
        /// </summary>
        private GridSplitter getSplitter(bool hor = false)
        {
            GridSplitter ret = new GridSplitter();
            ret.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(g_DragStarted);
            ret.Background = Brushes.Transparent;
            int sz = 3;
            if (hor)
            {
                ret.Height = sz;
                ret.VerticalAlignment = VerticalAlignment.Center;
                ret.HorizontalAlignment = HorizontalAlignment.Stretch;
            }
            else
            {
                ret.Width = sz;
                ret.VerticalAlignment = VerticalAlignment.Stretch;
                ret.HorizontalAlignment = HorizontalAlignment.Center;
            }
            return ret;
        }

        /// <summary>
        /// Passes this grid as the sender, not the splitter.
        /// </summary>
        void g_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            if (splitHandler != null) splitHandler(this, EventArgs.Empty);
        }

    }
}
