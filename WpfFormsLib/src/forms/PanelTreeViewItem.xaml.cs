/*
 * Shows one node of a hierarchy as a label plus a round marker, keeping both in step with the
 * node's Light.Excluded flag. Clicking the marker, or calling MouseDownFromOuter, toggles the flag
 * unless the owning procedure is read-only, repaints, and reports the change through OnExclude.
 * setExclude and turn also change the flag and repaint, but they do not call OnExclude.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WpfFormsLib.classes.nabivalka.panelext;
using CommonLib;

namespace WpfFormsLib.forms
{
    public partial class PanelTreeViewItem : UserControl
    {
        /// <summary>
        /// Receives the node and this item after every toggle in Ellipse_MouseDown; it is called
        /// there without a null check, so the owner has to assign it before the marker can be
        /// clicked.
        /// </summary>
        public Action<PanelHierar, PanelTreeViewItem> OnExclude = null;
        private proc2018_hierar proc;
        public TreeViewItem treeViewItem;    //wpf
        private PanelHierar hierar1;

        public PanelTreeViewItem(PanelHierar h1, TreeViewItem treeViewItem1, proc2018_hierar proc1)
        {
            InitializeComponent();
            this.proc = proc1;
            this.treeViewItem = treeViewItem1;
            hierar1 = h1;
            tb1.Text = hierar1.DisplayName;
            this.setColors();
        }

        public void setDisplay(string s)
        {
            tb1.Text = s;
        }

        public string HeaderText
        {
            get
            {
                return tb1.Text;
            }
        }
        public PanelHierar Hierar
        {
            get
            {
                return hierar1;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            tb1.Foreground = Brushes.Gray;
        }

        /// <summary>
        /// Passes null arguments, which the handler never reads, so an outside caller gets the same
        /// read-only check and callback as a real click.
        /// </summary>
        public void MouseDownFromOuter()
        {
            this.Ellipse_MouseDown(null, null);
        }

        private void Ellipse_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (proc.IsReadOnly) return;
            hierar1.Light.Excluded = !hierar1.Light.Excluded;
            this.setColors();
            this.OnExclude(hierar1, this);
        }

        public void setExclude(bool ex)
        {
            hierar1.Light.Excluded = ex;
            this.setColors();
        }

        /// <summary>
        /// turn(true) sets Excluded to false, which removes the strikethrough and, for an
        /// excludable node, makes the marker transparent.
        /// </summary>
        public void turn(bool on)
        {
            hierar1.Light.Excluded = !on;
            this.setColors();
        }

        /// <summary>
        /// The marker shows the state only when Light.IsExcludable is set; otherwise it is hidden
        /// but keeps its space. The strikethrough follows Excluded in both cases.
        /// </summary>
        private void setColors()
        {
            if (hierar1.Light.IsExcludable)
            {
                if (hierar1.Light.Excluded)
                {
                    el.Fill = Brushes.Red;
                }
                else
                {
                    el.Fill = Brushes.Transparent;
                }
            }
            else el.Visibility = Visibility.Hidden;

            if (hierar1.Light.Excluded)
            {
                tb1.TextDecorations = TextDecorations.Strikethrough;
            }
            else
            {
                tb1.TextDecorations = null;
            }
        }
    }
}
