/*
 * Undoable removal of a set of tables from the editor. For each table, run finds its GridWrapper,
 * records the parent panel and the wrapper's index, turns off its highlight and selected check
 * box, then removes it. When any table was given, the editor's current table and grid property
 * boxes are cleared afterwards. undo reinserts the wrappers in reverse order.
 */
using System;
using System.Collections.Generic;
using CommonLib.util.undo;
using System.Windows.Controls;
using WpfFormsLib.classes.fake;
using System.Windows;

namespace WpfFormsLib.classes.editor.commands
{
    public class CmdTablesDelete : ICommand
    {
        EditorPanel2018 editor;
        List<GridSplittered2> tables;
        List<TablePanelInfo> list = new List<TablePanelInfo>();

        public CmdTablesDelete(List<GridSplittered2> list1, EditorPanel2018 editor1)
        {
            tables = list1;
            editor = editor1;
        }

        public void run()
        {
            //Remove tables, saving their data

            foreach (GridSplittered2 g in tables)
            {
                GridWrapper gw = g.getParentalWrapper();

                Panel p = gw.Parent as Panel;
                // The index is taken after earlier removals in this loop, so it is valid only once
                // those wrappers are out.
                int index = p.Children.IndexOf(gw);

                TablePanelInfo tp = new TablePanelInfo();
                tp.panel = p;
                tp.index = index;
                tp.wrapper = gw;

                gw.light(false);
                gw.clearSelectedCheckBox();

                p.Children.Remove(gw);
                list.Add(tp);
                GridSplittered2.resetRowIfNeeded(p);
            }

            if(tables.Count > 0)
            {
                editor.clearCurTable();
                editor.clearGridPropsFromTextboxes();
            }
        }

        public void undo()
        {
            // Reverse order keeps the indexes valid: removing B then D from [A,B,C,D] records B at
            // 1 and D at 2 (in [A,C,D]); inserting D at 2 gives [A,C,D], then B at 1 gives
            // [A,B,C,D].
            for (int i = list.Count - 1; i >= 0; i--)
            {
                TablePanelInfo tp = list[i];
                tp.panel.Children.Insert(tp.index, tp.wrapper);
                GridSplittered2.resetRowIfNeeded(tp.panel);
            }
        }

        public string name
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>
    /// Where a removed wrapper lived: its parent panel and its index at the moment of removal.
    /// </summary>
    public class TablePanelInfo
    {
        public UIElement wrapper { get; set; }
        public Panel panel { get; set; }
        public int index { get; set; }
    }
}
