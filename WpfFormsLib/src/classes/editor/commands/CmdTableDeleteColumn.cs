/*
 * Undoable deletion of the current grid column. run records the column index and the elements
 * deleteCol returns; undo inserts an empty column at that index, discards the BorderSplit cells
 * the insert created there and adds back the saved BorderSplit elements.
 */
using System.Collections.Generic;
using CommonLib.util.undo;
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.components;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor.commands
{
    public class CmdTableDeleteColumn : ICommand
    {
        GridSplittered2 g;
        int col;
        List<UIElement> list;

        public CmdTableDeleteColumn(GridSplittered2 g1)
        {
            g = g1;
        }

        public void run()
        {
            col = g.getCurrCol();
            // This list is the only copy of the removed cells, and undo reads it, so undo requires
            // run first.
            list = g.deleteCol(col);
        }

        public void undo()
        {
            g.insertColumn(col); //надо вставить пустой столбец на место удаленного, подвинув оставшиеся столбцы вправо
            List<UIElement> el = new List<UIElement>(); //теперь убираем пустые ячейки, которые были созданы на место удаленного столбца
            foreach (UIElement elem in g.Children)
            {
                // Cells are matched by Grid.Column, so only cells starting in the reinserted
                // column are removed.
                if (elem is BorderSplit)
                {
                    if (Grid.GetColumn(elem) == col)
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
                // Only saved BorderSplit cells are added back to the grid.
                if (elem is BorderSplit) g.Children.Add(elem);
            }
        }

        public string name
        {
            get { return GetType().Name; }
        }
    }
}
