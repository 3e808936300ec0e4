/*
 * Dialog for creating or editing a directory entry of a type chosen from DirGeneric.getDirs.
 * Picking a type replaces the field panels with that type's getPanels, and each panel re-checks
 * whether OK may be enabled whenever it changes. The edit constructor picks the matching type and
 * copies the name, deleted flag, Inn and attributed property values into the panels, finding each
 * panel by the PropertyInfo in its Tag. getFilledDir writes the controls back into the selected
 * type's object and builds its XML from the panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes;
using CommonWpfLib.utils.check;
using System.Reflection;
using WpfFormsLib.classes.nabivalka.dirs;
using CommonWpfLib.utils;
using WpfFormsLib;

namespace ValmeVex.forms
{
    /// <summary>
    /// Логика взаимодействия для winAbonent.xaml
    /// </summary>
    public partial class WinAbonent : Window
    {
        public WinAbonent():base()
        {
            InitializeComponent();
            init();
        }

        public WinAbonent(DirGeneric dir):this()
        {
            // The combo holds its own instances from getDirs, so the type is matched by runtime
            // type name and not by reference.
            foreach (ComboBoxItem co in cbType.Items)
            {
                DirGeneric d = co.Tag as DirGeneric;
                if (dir.GetType().Name == d.GetType().Name)
                {
                    cbType.SelectedItem = co;
                    // The handler is called directly so the panels exist before the values below
                    // are filled in. Setting SelectedItem raises no event when that item is
                    // already selected.
                    cbType_SelectionChanged(null, null);
                    break;
                }
            }
            tbName.Text = dir.Name;
            cbDeleted.IsChecked = (dir.DateDeleted.HasValue);
            tbInn.Text = dir.Inn;
            dir.processAtributedProps((pi,atr)=> {
                // Properties without the attribute have no panel and are skipped.
                if (atr == null) return;
                var val = pi.GetValue(dir, null);
                PanelCheck pc = findPanel(pi.Name);
                pc.setValue1(val);
            }
                );
        }
        
        void init()
        {
            DirGeneric[] dirs = DirGeneric.getDirs();
            foreach (DirGeneric d in dirs)
            {
                ComboBoxItem co = new ComboBoxItem();
                co.Tag = d;
                co.Content = d.Title;
                cbType.Items.Add(co);
            }
            if (cbType.Items.Count > 0) cbType.SelectedIndex = 0;
        }

        public string getAbnName()
        {
            return tbName.Text;
        }

        public DirGeneric getFilledDir()
        {
            var dir = getCurrDir();
            dir.Name = tbName.Text;
            dir.Inn = tbInn.Text;
            // Only a checked box sets DateDeleted. Unchecking leaves any value already on the
            // object.
            if (cbDeleted.IsChecked.GetValueOrDefault() && cbDeleted.IsChecked.HasValue) dir.DateDeleted = DateTime.Now;
            var lpc = getListPanels();
            // The XML is built from the current panels, and the XML just built is then passed back
            // to init.
            dir.createXml(lpc);
            dir.init(dir.getXml());
            return dir;
        }

        public DirGeneric getCurrDir()
        {
            // The items are ComboBoxItems and no value path is used, so SelectedValue is the item
            // itself and its Tag holds the DirGeneric.
            return (cbType.SelectedValue as ComboBoxItem).Tag as DirGeneric;
        }

        private void cbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbType.SelectedValue == null) return;
            DirGeneric dir = getCurrDir();
                        
            // The previous type's panels are dropped, so change handlers are wired only to the
            // panels of the new type.
            stackItems.Children.Clear();
            foreach(PanelCheck ii in dir.getPanels())
            {
                stackItems.Children.Add(ii);
                ii.OnPluginChanging += (p, res) =>
                {
                    panelOK.OkButtonEnable = checkPanels();
                };
            }
            panelOK.OkButtonEnable = checkPanels();
        }

        void processPanels(Action<PanelCheck> act)
        {
            foreach (var ii in stackItems.Children) {
                // Every child is cast to PanelCheck, so stackItems must hold nothing else.
                act((PanelCheck)ii);                
            }            
        }

        public List<PanelCheck> getListPanels()
        {
            var res=new List<PanelCheck>();
            processPanels(p=>res.Add(p));
            return res;
        }

        bool checkPanels()
        { 
            // Stops at the first panel whose check fails.
            foreach (var ii in stackItems.Children) if(!((PanelCheck)ii).check()) {
                 return false;
            }            
            return true;
        }

        /// <summary>
        /// Panel checks come first, then a non-blank name. Each failure shows a message and leaves
        /// the dialog open.
        /// </summary>
        private void PanelOkCancel_OnOkClick(object obj)
        {
            bool b=checkPanels();
            if (!b)
            {
                engineLib.tell("Некоторые поля не прошли проверку!");
                return;
            } else if (string.IsNullOrWhiteSpace(tbName.Text))
            {
                engineLib.tell("Не введено название!");
                return;
            }
            DialogResult = true;
        }

        PanelCheck findPanel(string s)
        {
            foreach (var ii in stackItems.Children.OfType<PanelCheck>())
            {
                PropertyInfo pi = (ii as FrameworkElement).Tag as PropertyInfo;
                if (pi.Name == s) return ii;                
            }
            return null;            
        }

        /// <summary>
        /// A name with no matching panel is ignored.
        /// </summary>
        void setValIfPanExis(string name, string val)
        {
            PanelCheck pc = findPanel(name);
            if (pc != null) pc.setValue1(val);
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Fills fixed sample values, but only into panels that this type has.
            setValIfPanExis("Inn", "7725111900");
            setValIfPanExis("Taxcode", "7725");            
        }
    }
}
