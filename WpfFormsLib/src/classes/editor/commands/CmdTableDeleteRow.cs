/*
 * Undoable deletion of the current grid row. run records the row index from getCurrRow1, keeps the
 * elements deleteRow returns and refreshes the parent wrapper. undo inserts an empty row at that
 * index, removes the BorderSplit cells the insert created there, adds back the saved BorderSplit
 * cells, refreshes the wrapper again and finally calls resetRowIfNeeded for that row.
 */
using System.Collections.Generic;
using CommonLib.util.undo;
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.components;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor.commands
{
    public class CmdTableDeleteRow : ICommand
    {
        GridSplittered2 g;
        int rowNumber;
        List<UIElement> list;

        public CmdTableDeleteRow(GridSplittered2 g1)
        {
            g = g1;
        }

        public void run()
        {
            // The index comes from getCurrRow1, not getCurrRow; undo reinserts at the same index.
            rowNumber = g.getCurrRow1();
            list = g.deleteRow(rowNumber);
            g.updateInfoInParentWrapper();
        }

        public void undo()
        {
            g.insertRow(rowNumber); //надо вставить пустую строку на место удаленной, подвинув оставшиеся строки вниз
            List<UIElement> el = new List<UIElement>(); //теперь убираем пустые ячейки, которые были созданы на место удаленной строки
            foreach (UIElement elem in g.Children)
            {
                if (elem is BorderSplit)
                {
                    // Cells are matched by Grid.Row, so only cells starting in the reinserted row
                    // are removed.
                    if (Grid.GetRow(elem) == rowNumber)
                    {
                        el.Add(elem);
                    }
                }
            }

            foreach (UIElement elem in el)
            {
                g.Children.Remove(elem);
            }

            foreach (UIElement elem in list)
            {
                if (elem is BorderSplit) g.Children.Add(elem);
            }

            // The wrapper is refreshed only after the saved cells are back, so it sees the
            // restored row count.
            g.updateInfoInParentWrapper();
            GridSplittered2.resetRowIfNeeded(rowNumber,g);
        }

        public string name
        {
            get { return GetType().Name; }
        }
    }

}
