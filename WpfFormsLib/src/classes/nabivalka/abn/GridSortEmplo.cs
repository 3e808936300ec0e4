/*
 * A GridSort whose cells are editable check text boxes instead of plain text, used for fast entry
 * of employee lists and similar tables. Row 0 holds the headers, and data cells are read back by
 * row and column through getValueOfTextBox and getAllTextes. When a data row is added, the new
 * row's text boxes are gathered, capped by the per-column lengths from setMaxLengths, and handed
 * to OnAddRow so a subscriber can attach its own handling.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CommonWpfLib.components.gridsort;
using CommonWpfLib.utils.check;
using System.Windows.Input;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// для быстрой загрузки списка сотрудников
    /// может использоваться кроме как для сотрудников
    /// </summary>
    public class GridSortEmplo : GridSort
    {
        /// <summary>
        /// добавление строчки
        /// </summary>
        public event Action<GridSortEmplo, List<TextBox>> OnAddRow = null;

        /// <summary>
        /// массив макс. длин, -1 - не ограничивать
        /// </summary>
        int[] arrMaxLengths = null;

        public GridSortEmplo() : base()
        {
            this.OnAddRow = null;
            this.arrMaxLengths = null;

            this.SnapsToDevicePixels = true;
            // The base selection handler is detached from MouseLeftButtonDown and registered for
            // MouseDown with handledEventsToo set to true. Clicks that the cell text boxes mark as
            // handled therefore still reach it, and it now also runs for other mouse buttons.
            this.MouseLeftButtonDown -= this.GridSort_MouseLeftButtonDown;
            this.AddHandler(UIElement.MouseDownEvent, new MouseButtonEventHandler(this.GridSort_MouseLeftButtonDown), true);
        }

        protected override void afterLightBorder(Border b, bool isLight)
        {
            base.afterLightBorder(b, isLight);
            // Expects the cell control to be the first child of the border's panel. It is tinted
            // light cyan when highlighted and returned to the window background otherwise.
            FrameworkElement uc = (b.Child as Panel).Children[0] as Control;
            if (isLight) (uc as Control).Background = Brushes.LightCyan;
            else
            {
                (uc as Control).Background = SystemColors.WindowBrush;
            }
        }

        protected override Thickness getBorders(bool hdr, int col)
        {
            double offsetLeft = 0;
            // Header cells get a one-unit frame, with a left edge only on column 0 so that
            // neighbouring cells do not double it; data cells get no border.
            if (col == 0) offsetLeft = 1;
            if (hdr)
            {
                return new Thickness(offsetLeft, 1, 1, 1);
            }
            else
            {
                return new Thickness(0);
            }
        }

        protected override Brush getBrushForSimpleRows()
        {
            return Brushes.White;
        }

        public GridSortEmplo(string[] sarr) : this()
        {
            addValues(sarr, true);

        }


        /// <summary>
        /// получаем значения текстбоксов
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public override List<string> getAllTextes(int r)
        {
            List<string> res1 = new List<string>();

            processElemsWithPanel((b, r1, c, p) =>
            {
                // Skips the header row and empty panels. It collects the text of a TextBox or
                // ComboBox in row r, in the order processElemsWithPanel visits them, and leaves
                // out other control types.
                if (r1 == 0) return;
                if (p.Children.Count == 0) return;
                if (r1 == r)
                {
                    UIElement el = p.Children[0];

                    if (el is TextBox)
                        res1.Add((el as TextBox).Text);
                    else if (el is ComboBox)
                        res1.Add((el as ComboBox).Text);
                }
            });
            return res1;
        }

        /// <summary>
        /// поиск тексбокса с координатами и получение значения
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="c1"></param>
        /// <returns></returns>
        public string getValueOfTextBox(int r1, int c1)
        {
            // Stays 'not found' when no cell has these coordinates. A cell whose first child is
            // not a TextBox is read as a ComboBox.
            string res = "not found";

            processElems((b,r, c) =>
            {
                if (r == r1 && c == c1)
                {
                    FrameworkElement el = ((b.Child as Panel).Children[0] as FrameworkElement);
                    if (el is TextBox) {
                        TextBox tb = (el as TextBox);
                        res = tb.Text;
                    }
                    else
                    {
                        ComboBox cmb = (el as ComboBox);
                        res = cmb.Text;
                    }
                       
                }
            });

            return res;
        }

        protected override Brush getSelectedBrush()
        {
            return getBrush(false);

        }

        /// <summary>
        /// переопределяем грид
        /// </summary>
        /// <param name="s"></param>
        /// <param name="brText"></param>
        /// <returns></returns>
        protected override FrameworkElement getTextBlock(string s, Brush brText)
        {
            // Cells built here are editable TextBoxCheckGeneric boxes, which is why the readers
            // above look for TextBox or ComboBox.
            TextBoxCheckGeneric textBox = new TextBoxCheckGeneric();
            textBox.SnapsToDevicePixels = true;
            textBox.Text = s;
            textBox.Margin = new Thickness(0);

            return textBox;
        }

        /// <summary>
        /// добавить массив
        /// </summary>
        /// <param name="sarr"></param>
        /// <param name="isHeader"></param>
        public override void addValues(string[] sarr, bool isHeader = false)
        {
            base.addValues(sarr, isHeader);

            // Text boxes and length limits are handled only for data rows and only while OnAddRow
            // has a subscriber; otherwise the row keeps its default lengths.
            if (!isHeader && OnAddRow != null)
            {
                List<TextBox> lst = new List<TextBox>();
                int count = 0;

                // Relies on base.addValues appending one Border per value at the end of Children,
                // so the last sarr.Length children form the new row. arrMaxLengths is read by
                // column position and must have at least sarr.Length entries, and 0 or below
                // leaves a box unlimited. Example: {12, -1, 11} gives MaxLength 12, no limit, and
                // 11.
                for (int i = base.Children.Count - sarr.Length; i < base.Children.Count; i++)
                {
                    Border b0 = base.Children[i] as Border;
                    TextBox tb = (b0.Child as Panel).Children[0] as TextBox;
                    lst.Add(tb);
                    if (arrMaxLengths != null)
                    {
                        int curMax = arrMaxLengths[count];
                        if (curMax > 0) tb.MaxLength = curMax;
                    }
                    count++;
                }
                OnAddRow(this, lst);

            }
        }


        /// <summary>
        /// устанавливает массив максимальных длин ячеек
        /// </summary>
        /// <param name="arr1"></param>
        public void setMaxLengths(int[] arr1)
        {
            // Stored for rows added later; rows already in the grid keep their current MaxLength.
            this.arrMaxLengths = arr1;
        }
    }
}
