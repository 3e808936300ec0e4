/*
 * Lists by name, in a list box, the types that AssemblyHelper.loadSomeTypes returns for
 * RefPluginGeneric. The button writes "custom:" plus the selected type name into tb1 and copies it
 * to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CommonLib.util;
using WpfFormsLib.classes.refplugins;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Логика взаимодействия для WinShowRefPlugins.xaml
    /// </summary>
    public partial class WinShowRefPlugins : Window
    {
        public WinShowRefPlugins()
        {
            InitializeComponent();

            List<Type> lst = AssemblyHelper.loadSomeTypes(typeof(RefPluginGeneric), typeof(RefPluginGeneric));
            listBox1.ItemsSource = lst;
            listBox1.DisplayMemberPath = "Name";
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no type is selected.
            if (listBox1.SelectedItems.Count == 0) return;

            Type t = listBox1.SelectedItems[0] as Type;
            
            tb1.Text = "custom:" + t.Name;
            Clipboard.SetText(tb1.Text);
        }
    }
}
