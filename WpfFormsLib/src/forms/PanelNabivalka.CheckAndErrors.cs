using CommonWpfLib.utils;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using static WpfFormsLib.engineLib;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// The form panel's own state and jobs: the modified flag, calculate, check, upload and the
    /// error table at the bottom.
    /// </summary>
    public partial class PanelNabivalka : UserControl, IPanelNabivalka
    {
        public bool IsMody
        {
            get { return isMody; }
            set { setMody(value); }
        }

        public void setMody(bool b)
        {
            isMody = b;
        }

        public void setCheckerPoint(CalcType ct, FrameworkElement u, string _Check, string _Formula, string _CondiReq)
        {
            checkPointer = new CheckerPoint { ct = ct, u = u, _Check = _Check, _Formula = _Formula, _CondiReq = _CondiReq };
        }

        /// <summary>
        /// Selects every tab that holds the element, so it is on screen, and moves the focus to it.
        /// </summary>
        public static void goToTabAndElement1(FrameworkElement fe)
        {
            for (DependencyObject d = fe; d != null; d = LogicalTreeHelper.GetParent(d))
            {
                if (d is TabItem) (d as TabItem).IsSelected = true;
            }
            fe.BringIntoView();
            fe.Focus();
        }

        /// <summary>
        /// The header: the form's title and the organisation; the same text titles the print view.
        /// </summary>
        private void setOrganizeInfo()
        {
            var pi = proc.FormInfo.ProcInfo;
            title1 = (pi != null ? pi.FormTitle : proc.GetType().Name) + (_abn == null ? "" : " - " + _abn.Name);
            panelTitle.Title = title1;
        }

        /// <summary>
        /// The file goes to the export folder of the form's direction (the settings); without one the
        /// user picks a folder, and manual returns it.
        /// </summary>
        private string getFullFilenameToSave(out string manual)
        {
            manual = null;
            string dir = proc.FormInfo.ProcInfo.Dir.getPathToSave();
            if (string.IsNullOrWhiteSpace(dir) || !Directory.Exists(dir))
            {
                dir = askFolder("Выберите папку для выгрузки", null);
                if (dir == null) throw new Exception("Не выбрана папка для выгрузки");
                manual = dir;
            }
            return Path.Combine(dir, proc.getFilename());
        }

        /// <summary>
        /// The calculation of the older forms; its errors are shown and returned (empty when none).
        /// </summary>
        internal List<ErrorItem> runCalc()
        {
            proc.calc();
            var errs = proc.getListCalcErrors();
            if (errs.Count > 0) showErrorsInBottomTable(errs, "Ошибки расчета", "Ошибок нет");
            return errs;
        }

        /// <summary>
        /// The calculation of the 2018 forms; null or an empty list when it went well.
        /// </summary>
        internal List<PanelError> calcAndShow2018(IProc2018 p)
        {
            var res = p.calc();
            if (res != null && res.Count > 0) showErrors2018(res);
            else showNoErrorsPanel(true, "Ошибок нет");
            return res;
        }

        private void lighOff()
        {
            proc.lightOff();
        }

        private void showNoErrorsPanel(bool show, string text)
        {
            gridNoErrors.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            tbNoErrors.Text = text;
            if (show) dockErrors.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The errors of the older forms, one row each (number, rule, text); a click on a row goes
        /// to the field.
        /// </summary>
        private void showErrorsInBottomTable(List<ErrorItem> errors, string title, string noErrorsText)
        {
            if (errors == null || errors.Count == 0)
            {
                showNoErrorsPanel(true, noErrorsText);
                return;
            }
            showNoErrorsPanel(false, noErrorsText);
            dockErrors.Visibility = Visibility.Visible;
            tbErrTitle.Text = title;
            tbErrorsInfo.Text = " (" + errors.Count + ")";
            var gs = new GridSortErrors(new string[] { "№", "Правило", "Ошибка" });
            gs.List.Add(null); // row 0 is the header: List is indexed by row, as btnElems reads it
            for (int i = 0; i < errors.Count; i++)
            {
                ErrorItem ei = errors[i];
                string text = string.IsNullOrWhiteSpace(ei.text) ? string.Join(" ", ei.getList().Where(o => o != null && !(o is UIElement))) : ei.text;
                gs.addValues(new string[] { (i + 1).ToString(), ei.getPartName() ?? "", text }, ei.Foreground);
                gs.List.Add(ei.getUI());
            }
            gs.OnRowClick += r =>
            {
                var fe = gs.List[r] as FrameworkElement;
                if (fe != null) goToTabAndElement1(fe);
            };
            scrollErrors.Content = gs;
            _isOnlyWarnings = errors.All(a => a.LevelCrit == ErrorItem.LVL_WARN);
        }

        /// <summary>
        /// The errors of the 2018 forms in the list; a double click goes to the field.
        /// </summary>
        private void showErrors2018(List<PanelError> list)
        {
            if (list == null || list.Count == 0)
            {
                showNoErrorsPanel(true, "Ошибок нет");
                return;
            }
            showNoErrorsPanel(false, "Ошибок нет");
            dockErrors.Visibility = Visibility.Visible;
            listBoxErrors.Visibility = Visibility.Visible;
            scrollErrors.Content = listBoxErrors;
            listBoxErrors.Items.Clear();
            BitmapImage biErr = CommonHelper.getBitmapImage(getImgPath("agt_stop.png"), typeof(PanelNabivalka));
            BitmapImage biWarn = CommonHelper.getBitmapImage(getImgPath("warn.png"), typeof(PanelNabivalka));
            foreach (PanelError pe in list)
            {
                var pec = new PanelErrorControl(proc, pe, biErr, biWarn);
                pec.OnNavigate += navi2018;
                listBoxErrors.Items.Add(new ListBoxItem { Content = pec });
            }
            int cntErr = list.Count(a => a.ErrType == ErrorType.error);
            tbErrTitle.Text = "Ошибки заполнения";
            tbErrorsInfo.Text = string.Format(" (ошибок: {0}, предупреждений: {1})", cntErr, list.Count - cntErr);
            _isOnlyWarnings = cntErr == 0;
        }

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (proc is IProc2018) showErrors2018((proc as IProc2018).control());
                else
                {
                    lighOff();
                    showErrorsInBottomTable(proc.check(), "Ошибки заполнения", "Ошибок нет");
                }
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        /// <summary>
        /// The form is checked first and goes out only without errors (warnings pass); the file is
        /// written to the direction's export folder. Needs the licence of the direction.
        /// </summary>
        private void btnUpload_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Licenzer.isHasLicenceForDir(proc.FormInfo.ProcInfo.Dir))
                {
                    tell(Licenzer.WrongOperText);
                    return;
                }
                btnCheck_Click(null, null);
                if (dockErrors.Visibility == Visibility.Visible && !_isOnlyWarnings) return;
                string manual;
                string fn = savePure(out manual, false);
                log("выгружено: " + fn);
                tell("Файл выгружен: " + fn);
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        private void cbHelper_Click_1(object sender, RoutedEventArgs e)
        {
            bool on = cbHelper.IsChecked == true;
            gridHelp.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
            gridBig.ColumnDefinitions[2].Width = on ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
        }

        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            dockErrors.Visibility = Visibility.Collapsed;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            tb1.TextWrapping = cbWrap.IsChecked == true ? TextWrapping.Wrap : TextWrapping.NoWrap;
        }
    }
}
