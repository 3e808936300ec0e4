using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonLib.util.undo;
using CommonWpfLib.components;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor.commands
{
    /// <summary>
    /// Undoable command that widens the current cell over the cell that starts just past its
    /// span, absorbing that cell.
    /// </summary>
    public class CmdSpanAdd_Right : ICommand
    {
        GridSplittered2 grid;
        UIElement[] elems;
        UIElement[] elems2;
        int colSpan;

        public CmdSpanAdd_Right(GridSplittered2 g1)
        {
            grid = g1;
        }

        public void run()
        {
            int row = grid.getCurrRow();
            int col = grid.getCurrCol();

            // With no current row or column the selection belongs to an enclosing grid, so the
            // command retargets to the nearest GridSplittered2 ancestor.
            if(row<0 && col < 0)
            {
                grid = CommonWpfLib.utils.CommonHelper.getAncestorByType(typeof(GridSplittered2), grid) as GridSplittered2;
                row = grid.getCurrRow();
                col = grid.getCurrCol();
            }

            elems = GridExGenericBase.findElements(grid, row, col);
            if (elems.Length == 0) { elems2 = new UIElement[0]; return; }

            // The span is read from the first element found; every element at the cell is then
            // given the same new span.
            colSpan = Grid.GetColumnSpan(elems[0]);

            // The neighbour starts at col + colSpan. With colSpan 2 at column 1, the cell at
            // column 3 is absorbed and the span grows by the neighbour's own span (to 3 for a
            // single cell, to 4 for a neighbour spanning two columns).
            elems2 = GridExGenericBase.findElements(grid, row, col + colSpan);
            // With no neighbour nothing is removed and the span is kept, so undo re-adds nothing
            // and sets the same span again.
            if (elems2.Length != 0)
            {
                for (int j = 0; j < elems2.Length; j++)
                {
                    grid.Children.Remove(elems2[j]);
                }

                for (int j = 0; j < elems.Length; j++)
                {
                    Grid.SetColumnSpan(elems[j], colSpan + Grid.GetColumnSpan(elems2[0]));
                }
            }
        }

        /// <summary>
        /// Puts the absorbed elements back and restores the span saved by run.
        /// </summary>
        public void undo()
        {
            for (int j = 0; j < elems2.Length; j++)
            {
                grid.Children.Add(elems2[j]);
            }

            for (int j = 0; j < elems.Length; j++)
            {
                Grid.SetColumnSpan(elems[j], colSpan);
            }
        }

        public string name
        {
            get { return GetType().Name; }
        }
    }
}
