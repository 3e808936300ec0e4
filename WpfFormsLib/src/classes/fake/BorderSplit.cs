/*
 * A Border subclass that acts as one cell of a grid. It reads its row, column and spans from the
 * parent Grid's attached properties. Its content lives in an inner Border whose child Panel
 * receives inserted elements. Selection is read from the border brush, and setting a non-blank
 * style name paints the background with a shared editor brush.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using WpfFormsLib.classes.editor;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.fake
{
    public class BorderSplit : Border
    {
        public bool IsHighlightedCyan { get; set; }
        /// <summary>
        /// Compares by reference with the shared Brushes.Black instance, so only a brush assigned
        /// from Brushes.Black counts as selected, not a separately created black brush.
        /// </summary>
        public bool IsSelected { get { return BorderBrush == Brushes.Black; } }
        public bool IsLastInColumn { get { return GetIsLastInColumn(); } }
        public bool IsHasStyle { get { return !String.IsNullOrWhiteSpace(StyleName); } }
        public int ZIndex { get; set; }
        public String HtmlData { get; set; }

        public bool hasHtmlDataSubstring(String s)
        {
            return HtmlData != null && HtmlData.Contains(s);
        }

        public int Row
        {
            get { return Grid.GetRow(this); }
        }
        public int Col
        {
            get { return Grid.GetColumn(this); }
        }
        /// <summary>
        /// Takes the inner panel's first child, or null when the panel is empty.
        /// </summary>
        public IFakeAttrib FirstChild
        {
            get
            {
                return GetChild(0);
            }
        }
        public Grid Grid
        {
            get { return this.Parent as Grid; }
        }
        public GridSplittered2 GridSplittered2
        {
            get { return this.Parent as GridSplittered2; }
        }
        /// <summary>
        /// Expects Child to be a Border whose Child is a Panel; SetAnotherPanel swaps that inner
        /// panel.
        /// </summary>
        public Panel Panel
        {
            get
            {
                return ((Child as Border).Child as Panel);
            }
        }

        String styleName;

        public String StyleName
        {
            get
            {
                return styleName;
            }

            set
            {
                styleName = value;
                ReloadBack();
            }
        }

        public bool IsLastInRow
        {
            get
            {
                // Adds the extra rows covered by the span to find the bottom row. For example, at
                // row 3 with span 2 in a five-row grid r is 4, which reaches the last index 4, so
                // the cell is last.
                int rowSpan = Grid.GetRowSpan(this) - 1;
                int r = Grid.GetRow(this) + rowSpan;
                Grid grid1 = this.Parent as Grid;
                return (r >= grid1.RowDefinitions.Count - 1);
            }
        }


        public override string ToString()
        {
            return base.ToString() + String.Format(", Z: {0}, Padd: {1}, St: {2}", ZIndex, Padding, StyleName);
        }

        public IFakeAttrib GetChild(int i)
        {
            // An empty panel yields null, and a child that isn't IFakeAttrib also yields null
            // through the as cast.
            if (Panel.Children.Count == 0) return null;
            return Panel.Children[i] as IFakeAttrib;
        }

        public void InsertElem(FrameworkElement fe)
        {
            Panel p = Panel;
            p.Children.Add(fe);
        }
        public void InsertElemAtTop(FrameworkElement fe)
        {
            Panel p = Panel;
            p.Children.Insert(0, fe);
        }
        public bool GetIsLastInColumn()
        {
            int colSpan = Grid.GetColumnSpan(this) - 1;
            int c = Grid.GetColumn(this) + colSpan;
            Grid grid1 = this.Parent as Grid;
            return (c >= grid1.ColumnDefinitions.Count - 1);
        }
        public void SetAnotherPanel(Panel stack)
        {
            (this.Child as Border).Child = stack;
        }

        void ReloadBack()
        {
            // Clearing the style leaves the current background in place; only a non-blank name
            // applies the brush.
            if (IsHasStyle) SetStyledBack();
        }
        public void SetStyledBack()
        {
            Background = engineLib.brushPaddingEditor;
        }
    }
}
