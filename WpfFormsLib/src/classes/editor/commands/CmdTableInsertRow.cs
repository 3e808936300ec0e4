/*
 * Undo record for a row insert done elsewhere: run does nothing, and undo deletes the row at the
 * index given to the constructor, then refreshes the parent wrapper.
 */
using CommonLib.util.undo;
using System.Windows.Controls;
using System.Windows;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor.commands
{
    public class CmdTableInsertRow : ICommand
    {
        GridSplittered2 g;
        int row;

        public CmdTableInsertRow(GridSplittered2 g1,int row1)
        {
            g = g1; row = row1;
        }

        public void run()
        {
          
        }

        public void undo()
        {
            g.deleteRow(row);
            g.updateInfoInParentWrapper();
        }

        public string name
        {
            get { return GetType().Name; }
        }
    }
}
