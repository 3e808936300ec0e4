/*
 * Settings dialog for four folder paths and the tips flag held in SettHelper2. The constructor
 * copies the values into the panels, and OK copies them back and closes with DialogResult true.
 * Editing a path re-checks that the folder exists, colours the text and marks the panel good or
 * bad. runPanels then enables OK only while every path panel in stack1 is good.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfFormsLib;
using CommonWpfLib.utils;
using CommonWpfLib.utils.check;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka.dirs;

namespace ValmeVex.forms
{
    /// <summary>
    /// Interaction logic for winSettings.xaml
    /// </summary>
    public partial class WinSettings : Window
    {
        SettHelper2 settHelper;

        public WinSettings(SettHelper2 settHelper1)
        {
            InitializeComponent();
            engineLib.setIconAndBackground(this);
            settHelper=settHelper1;
            panel1.setValue1(settHelper.pathFns);
            panel_pfr.setValue1(settHelper.pathPfr);
            panel_rs.setValue1(settHelper.pathRS);
            panel_fss.setValue1(settHelper.pathFss);
            cbTips.IsChecked = settHelper.IsShowTips;
        }

        void init()
        {
            Title = "Настройки";
            foreach (DirGeneric d in engineLib.listDirs)
            {
                TabItem ti = new TabItem();
                ti.Header = d.Title;
            }
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            settHelper.pathFns = panel1.getValueOfPligin();
            settHelper.pathPfr = panel_pfr.getValueOfPligin();
            settHelper.pathRS = panel_rs.getValueOfPligin();
            settHelper.pathFss = panel_fss.getValueOfPligin();
            // An indeterminate checkbox is saved as false.
            settHelper.IsShowTips = cbTips.IsChecked.GetValueOrDefault() && cbTips.IsChecked.HasValue;
            DialogResult = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.showXaml(stack1);

        }

        void runPanels()
        {
            // OK is enabled unless some PanelFilenameCheck in stack1 is bad. Other children are
            // ignored, and an empty stack leaves OK enabled.
            bool b = true;
            PanelFilenameCheck pfc;
            foreach (var ii in stack1.Children)
            {
                if (ii is PanelFilenameCheck)
                {
                    pfc = ii as PanelFilenameCheck;
                    if (!pfc.Good) b = false;
                }
            }
            panel_1.OkButtonEnable = b;
        }

        private void panel1_OnTextChange1(PanelFilenameCheck pa, TextBox tb, string arg2)
        {
            bool b;
            // Any exception from the existence check counts as a missing folder. For example,
            // empty text gives false, so the text turns red, Good is set false and OK is disabled.
            try
            {
                b = System.IO.Directory.Exists(arg2);
            }
            catch (Exception)
            {
                b = false;
            }
            if (b)
            {
                tb.Foreground = Brushes.Black;
                pa.Good = true;
            }
            else
            {
                tb.Foreground = Brushes.Red;
                pa.Good = false;
            }
            runPanels();
        }
    }
}
