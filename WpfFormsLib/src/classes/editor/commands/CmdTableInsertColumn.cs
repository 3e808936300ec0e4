/*
 * Undo record for a column insert done elsewhere: run does nothing, and undo deletes the column at
 * the index given to the constructor, so that index must be where the column was placed.
 */
using CommonLib.util.undo;
using System.Windows;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor.commands
{
    public class CmdTableInsertColumn : ICommand
    {
        GridSplittered2 g;
        int col;

        public CmdTableInsertColumn(GridSplittered2 g1, int col1)
        {
            g = g1; col = col1;
        }

        public void run()
        {
          
        }

        public void undo()
        {
            g.deleteCol(col);
        }

        public string name
        {
            get { return GetType().Name; }
        }
    }
}
