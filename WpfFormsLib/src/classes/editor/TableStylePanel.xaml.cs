/*
 * Provides an editor for a TableStyle, with one column width per line and two margin boxes. Each
 * text change revalidates all three boxes, colours any invalid one red, and stores the combined
 * result in IsGood. setInfoToPanel loads a style, turning semicolons into line breaks;
 * TableStyle.readDataFromPanel reverses that conversion.
 */
using CommonLib;
using CommonWpfLib;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace WpfFormsLib.classes.editor
{
    public partial class TableStylePanel : UserControl
    {
        public event Action<TableStylePanel> OnTextChanging1 = null;
        public event Action<TableStylePanel> OnEnterPress = null;

        public TableStylePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set while Cols is assigned in code, so OnTextChanging1 fires only for edits the user
        /// makes.
        /// </summary>
        bool autochange = false;

        public string Cols
        {
            get
            {
                return tbCols.Text;
            }
            set
            {
                autochange = true;
                tbCols.Text = value;
                autochange = false;
            }
        }

        public string M1
        {
            get
            {
                return tbM1.Text;
            }
            set
            {
                tbM1.Text = value;
            }
        }

        public string M2
        {
            get
            {
                return tbM2.Text;
            }
            set
            {
                tbM2.Text = value;
            }
        }

        bool good = true;

        public bool IsGood { get { return good; } }
        
        /// <summary>
        /// Does nothing when the style or its column text is null, so the boxes keep their old
        /// contents. "*;2*" is shown as two lines.
        /// </summary>
        public void setInfoToPanel(TableStyle t)
        {
            if (t == null)
            {
                return;
            }

            var s = t.getColsText();

            if (s == null)
                return;

            s = s.Replace(";", "\r\n");

            Cols = s;
            M1 = t.getM1();
            M2 = t.getM2();

        }

        bool testCols()
        {
            var s = TableStyle.getColsAsTableView(Cols);
            var b = TableStyle.checkCols(s);
            if (b)
                tbCols.Foreground = Brushes.Black;
            else
            {
                tbCols.Foreground = Brushes.Red;
            }
            return b;
        }

        bool testM(TextBox t)
        {
            bool b1;
            b1 = TableStyle.checkMarg(t.Text);
            if (b1)
            {
                t.Foreground = Brushes.Black;
            }
            else
            {
                t.Foreground = Brushes.Red;
            }
            return b1;
        }

        /// <summary>
        /// All three boxes are checked each time, so IsGood reflects the whole panel rather than
        /// just the box that changed.
        /// </summary>
        private void tbCols_TextChanged(object sender, TextChangedEventArgs e)
        {
            var b = testCols();
            var b1 = testM(tbM1);
            var b2 = testM(tbM2);

            good = b && b1 && b2;

            if (!autochange && OnTextChanging1 != null)
                OnTextChanging1(this);

        }

        public void clear()
        {
            Cols = "";
            M1 = M2 = "";
        }

        private void tbCols_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                if (OnEnterPress != null)
                    OnEnterPress(this);

        }
    }
}
