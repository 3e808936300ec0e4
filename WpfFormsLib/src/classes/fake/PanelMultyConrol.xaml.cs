/*
 * Hosts a PanelMul page together with its form processor, both supplied through setPanelMul, which
 * must run before the add button is clicked. The add handler serializes the page in full to XML
 * and keeps the text in a dictionary keyed by the current index, replacing any earlier entry for
 * that key. It then builds a GridSplittered2 from the page's grid node and asks it for a form
 * element.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CommonLib;
using CommonWpfLib.forms;
using CommonLib.util;
using WpfFormsLib.classes.editor;
using WpfFormsLib.forms;
using CommonWpfLib.utils;

namespace WpfFormsLib.classes.fake
{
    /// <summary>
    /// Логика взаимодействия для PanelMultyConrol.xaml
    /// </summary>
    public partial class PanelMultyConrol : UserControl
    {
        public PanelMultyConrol()
        {
            InitializeComponent();
        }

        PanelMul pm;
        FormProcGeneric proc;
        internal void setPanelMul(PanelMul pm1, FormProcGeneric proc1)
        {
            this.pm = pm1;
            this.proc = proc1;
        }

        Dictionary<int, string> map = new Dictionary<int, string>();
        int index = 0;
        private void add_Click(object sender, RoutedEventArgs e)
        {
            string ser = pm.serializeToXmlFull(proc);
            if (map.ContainsKey(index)) map[index] = ser;
            else map.Add(index, ser);
            GridSplittered2 gs = new GridSplittered2();
            gs.initFromXml(pm.getGridNode());
            FrameworkElement el = gs.getElement(proc);
        }

        private void copy_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
