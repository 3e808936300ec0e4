/*
 * Dialog for choosing one PeriodInfo from a list shown in listView1. OK is enabled only while an
 * item is selected, and a double-click acts like OK. The caller reads the chosen item through
 * getSelectedPerInfo. A help control with an explanatory popup is added to the left side of the
 * button panel.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using CommonWpfLib.utils;
using System.Windows;

namespace WpfFormsLib.classes.nabivalka
{
    public partial class WinSelectHiddenPeriod : Window
    {
        public WinSelectHiddenPeriod(List<PeriodInfo> perInfo)
        {
            InitializeComponent();
            panel1.addElementLeft(getButtonHelp());

            listView1.ItemsSource = perInfo;
            // When there is only one candidate it is preselected, so the user can confirm at once.
            if (perInfo.Count == 1)
            {
                listView1.SelectedIndex = 0;
            }
        }

        private FrameworkElement getButtonHelp()
        {
            HelperFake1 hf = new HelperFake1();
            // The popup text explains which periods the filter can show and that a period already
            // in the general list is not shown.
            string descr = "Фильтрация может показать формы в трех периодах:\r\n" +
                "- текущий период;\r\n" +
                "- предыдущий по отношению к текущему период;\r\n" +
                "- период, выбранный на форме.\r\n"+
                "Не показывается период, который уже есть в общем списке.\r\n" +
                "Если форма уже не действует - показывается последний активный период, если еще не действует - первый активный.\r\n";
            hf.setPopup(descr);
            return hf;
        }

        private void b_Click(object sender, RoutedEventArgs e)
        {
            string descr = "Фильтрация может показать формы в трех периодах:\r\n" +
                "- текущий период;\r\n" +
                "- предыдущий по отношению к текущему период;\r\n" +
                "- период, выбранный на форме.\r\n" +
                "Не показывается период, который уже есть в общем списке.\r\n"+
                "Если форма уже не действует - показывается последний активный период, если еще не действует - первый активный.\r\n";
            engineLib.tell(descr);
        }

        internal PeriodInfo getSelectedPerInfo()
        {
            return listView1.SelectedItem as PeriodInfo;
        }

        private void PanelOkCancel_OnOkClick(object obj)
        {
            // This guard covers the double-click path, which calls the handler directly and so
            // bypasses the disabled button.
            if (!panel1.OkButtonEnable)
                return;

            this.DialogResult = true;
        }

        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            panel1.OkButtonEnable = (listView1.SelectedItem != null);
        }

        private void listView1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            PanelOkCancel_OnOkClick(null);
        }
    }
}
