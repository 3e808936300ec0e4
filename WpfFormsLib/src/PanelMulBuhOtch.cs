/*
 * Rebuilds a grid of bordered cells as a list of row panels. Cells are grouped by row, each cell's
 * tagged inputs are copied into new text boxes, and each row becomes a PanelMul tagged with the
 * first non-blank row node name found in it.
 */
using CommonWpfLib.utils;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes;

namespace WpfFormsLib
{
    public class PanelMulBuhOtch : PanelMul
    {
        /// <summary>
        /// Fallback tag for a row panel when none of its inputs gives a row node name.
        /// </summary>
        private readonly string ROW_NAME = "ROW_NODE_DEF";
        public override System.Collections.IList getChildrenList()
        {
            /*
             * Берем грид. Организовать матрицу текстбоксов
             */
            var grid = Child as Grid;

            var dic = CommonHelper.getMapOfRowsSorted(grid);
            List<PanelMul> list = new List<PanelMul>();
            for (int i = 0; i < dic.Count; i++)
            {
                var lst = dic[i];
                var grd = new Grid();
                string rnName = ROW_NAME;
                // Each cell must be a Border around a Panel whose children all implement
                // ITagableAttrib, or these foreach casts throw.
                foreach (Border b in lst)
                {
                    var p = b.Child as Panel;

                    foreach (ITagableAttrib txt in p.Children)
                    {
                        string s = txt.getText();
                        var bord = getBorderPacked(s, txt.TagName);
                        grd.Children.Add(bord);
                        if (!string.IsNullOrWhiteSpace(txt.RowNodeName))
                        {
                            // Only the first non-blank name is kept, because later ones no longer
                            // see the default.
                            if (rnName == ROW_NAME) rnName = txt.RowNodeName;
                        }
                    }
                }
                var pan=new PanelMul();
                pan.TagName = rnName;
                pan.Child = grd;
                list.Add(pan);
            }
            return list;
        }
        
        private Border getBorderPacked(string txt,string tag)
        {
            TextBox1 t = new TextBox1();
            t.TagName = tag;
            t.Text = txt;
            WrapPanel wp = new WrapPanel();
            Border b = new Border();
            wp.Children.Add(t);
            b.Child = wp;
            return b;
        }
    }
}
