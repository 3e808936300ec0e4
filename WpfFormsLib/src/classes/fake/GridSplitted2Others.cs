/*
 * Two grid types built on GridSplittered2, each supplying its own table background brushes and its
 * own PanelMul subclass through overridden hooks. GridPfr also rebuilds each cell: it turns the
 * cell's first child into a full-width inner-text editing element wrapped in a PanelMul, collects
 * rows holding duplicable elements into a shared list, and gives tab order to the wrapped element
 * instead of the PanelMul wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfFormsLib.forms;
using WpfFormsLib.classes.editor;

namespace WpfFormsLib.classes.fake
{
    public class GridBuhOtch : GridSplittered2
    {
        public GridBuhOtch(int r, int c) : base(r, c)
        {
        }
        public GridBuhOtch() : base()
        {
        }

        /// <summary>
        /// The brush depends only on the tagable flag: blue when true, maroon when false.
        /// </summary>
        protected override Brush getBackForTable(bool tagable)
        {
            if (tagable)
            {
                return Brushes.Blue;
            }
            else
            {
                return Brushes.Maroon;
            }
        }
        protected override PanelMul getPanelMul()
        {
            // Each call builds a new PanelMulBuhOtch, so cells never share one panel instance.
            return new PanelMulBuhOtch();
        }

    }
    public class GridPfr : GridSplittered2
    {
        public GridPfr() : base() { }
        public GridPfr(int r, int c) : base(r, c) { }

        protected override Brush getBackForTable(bool tagable)
        {
            if (tagable)
            {
                return Brushes.Green;
            }
            else
            {
                return Brushes.RosyBrown;
            }
        }

        /// <summary>
        /// listDupRows is supplied by the caller and grows in place, so the row numbers gathered
        /// across all processed cells end up in that one list.
        /// </summary>
        protected override void processInnerBorder(FormProcGeneric proc, Border bForCell, int row1, int col1, List<int> listDupRows)
        {
            // A null child or one that is not a Panel throws a NullReferenceException on the next
            // line.
            Panel p = bForCell.Child as Panel;
            List<UIElement> listChild = new List<UIElement>();
            foreach (UIElement u in p.Children) { listChild.Add(u); }
            // Only the first child of the cell becomes the editing element; the rest are dropped
            // when the cell's child is replaced.
            if (listChild.Count > 0)
            {
                UIElement uElem = listChild[0];
                // A first child that does not implement IFakeAttrib leaves fa null, and the next
                // line then throws.
                IFakeAttrib fa = uElem as IFakeAttrib;
                fa.IsInnerText = true;
                fa.StyleName = engineEdit.STYLE_WIDE_FULL;
                PanelMul pm = new PanelMul();
                UIElement u2 = fa.getElement(proc);
                Control elem1 = getCon(u2);
                // When getCon finds no control, the element keeps its own alignment and border.
                if (elem1 != null)
                {
                    elem1.VerticalAlignment = VerticalAlignment.Stretch;
                    elem1.BorderThickness = new Thickness(0);
                }
                pm.Child = u2;
                pm.TagName = fa.TagName;
                bForCell.Child = pm;
                // Each row with a duplicable element is recorded once in listDupRows.
                if (uElem is ICheckAttrib && (uElem as ICheckAttrib).IsDup)
                {
                    int rowAddition = row1;
                    if (!listDupRows.Contains(rowAddition)) listDupRows.Add(rowAddition);
                }
            }
            // Every processed cell gets a thin black border, so it also reads as selected under
            // BorderSplit's rule.
            bForCell.BorderBrush = Brushes.Black;
            bForCell.BorderThickness = new Thickness(1);
        }

        /// <summary>
        /// Only TextBox, DatePicker and Grid results yield a control. For a Grid whose first child
        /// is not a TextBox the result is null, and an empty Grid throws.
        /// </summary>
        Control getCon(UIElement u2)
        {
            if (u2 is TextBox)
            {
                TextBox tb = u2 as TextBox;
                return tb;
            }
            else if (u2 is DatePicker)
            {
                return u2 as DatePicker;
            }
            else if (u2 is Grid)
            {
                Grid g = u2 as Grid;
                // A Grid result is taken to hold its TextBox as the first child.
                return g.Children[0] as TextBox;
            }
            return null;
        }

        protected override List<UIElement> getElementsToSetTabOrder(Border bb)
        {
            UIElement o = bb.Child;
            UIElement u;
            u = o;
            // Tab order targets the element inside the PanelMul, not the wrapper.
            if (o is PanelMul) u = (o as PanelMul).Child;
            List<UIElement> listX = new List<UIElement>();
            // The list always holds exactly one element, which can be null if the border has no
            // child.
            listX.Add(u);
            return listX;
        }

        protected override PanelMul getPanelMul()
        {
            return new PanelMulPfr();
        }
    }
}
