/*
 * Undoable command that splits the current merged cell back into single cells. run asks the grid
 * to drop the spans, getting back the old row span, column span and spanned elements, then fills
 * every freed slot with a new default border and its two splitters, recording each such group.
 * undo puts the old spans back on the saved elements and removes every recorded group, so it must
 * follow run.
 */
using System.Collections.Generic;
using CommonLib.util.undo;
using System.Windows;
using WpfFormsLib.classes.fake;
using System.Windows.Controls;

namespace WpfFormsLib.classes.editor.commands
{
    public class CmdSpan_Reset : ICommand
    {
        GridSplittered2 g;
        int rs, cs;
        UIElement[] elems;

        /// <summary>
        /// Groups a border inserted by run with the two splitters created alongside it, so undo can
        /// remove all three together.
        /// </summary>
        class Triada
        {
            public Border border { get; set; }
            public GridSplitter gs1 { get; set; }
            public GridSplitter gs2 { get; set; }
        }

        List<Triada> listAdded = new List<Triada>();

        public CmdSpan_Reset(GridSplittered2 g1)
        {
            g = g1; 
        }

        public void run()
        {
            int row = g.getCurrRow();
            int col = g.getCurrCol();

            // rs and cs receive the spans the cell had before the reset; undo uses them to restore
            // it.
            g.restorePureExt(row, col, out rs, out cs, out elems);

            // Freed rows are filled in the starting column only; the column loop below covers the
            // rest of each spanned row, so no slot is filled twice.
            if (rs > 1)
            {
                for (int a = 0; a < rs - 1; a++) //досоздаем строки
                {
                    GridSplitter gs1, gs2;
                    Border border2 = g.insertBorderWithDefaultContentPublic(row + 1 + a, col, out gs1, out gs2);
                    Triada tr = new Triada();
                    tr.border = border2;
                    tr.gs1 = gs1;
                    tr.gs2 = gs2;
                    listAdded.Add(tr);
                }
            }

            // Freed columns are filled along every row the cell spanned.
            if (cs > 1)
            {
                // With rs 2 and cs 3, the row loop adds (row+1, col) and this one adds (row,
                // col+1), (row, col+2), (row+1, col+1) and (row+1, col+2): five cells, rs*cs-1 in
                // all.
                for (int r = 0; r < rs; r++)
                for (int a = 0; a < cs - 1; a++) //досоздаем столбцы
                {
                    GridSplitter gs1, gs2;
                    Border border2 = g.insertBorderWithDefaultContentPublic(row + r, col + 1 + a, out gs1, out gs2);
                    Triada tr = new Triada();
                    tr.border = border2;
                    tr.gs1 = gs1;
                    tr.gs2 = gs2;
                    listAdded.Add(tr);
                }
            }

            g.paintBordersByTagName();
        }

        public void undo()
        {
            // The spans reported by restorePureExt are put back on the same elements before the
            // added cells are removed.
            for (int i = 0; i < elems.Length; i++)
            {
                Grid.SetRowSpan(elems[i], rs);
                Grid.SetColumnSpan(elems[i], cs);
            }

            for (int i = 0; i < listAdded.Count; i++)
            {
                Triada tr = listAdded[i];
                g.Children.Remove(tr.border);
                g.Children.Remove(tr.gs1);
                g.Children.Remove(tr.gs2);
            }
        }

        public string name
        {
            get { return GetType().Name; }
        }
    }
}
