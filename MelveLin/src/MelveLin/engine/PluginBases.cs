/*
 * Base and default implementations that plugins build on. They cover a column formatter that turns
 * a raw database value into a list cell, a date column, an always-visible tree-folder check, a
 * report action, and the shared auto-script state. DefaultFilterPlugin is both a WinForms panel
 * and the folder filter. getSQLFilterExpression reads its pickers and text boxes and rebuilds the
 * SQL condition and the parameter dictionary, which getSQLFilterParams then returns, so the two
 * must be called in that order. Its search button asks the GUI singleton to refresh the document
 * list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.engine;
using MelveLin.GUI;

namespace MelveLin.engine
{
    /// <summary>
    /// Плагин форматирования колонки списка документов.
    /// </summary>
    public abstract class AbstractColumnPlugin : IColumnPlugin
    {
        public virtual void init() { }

        /// <summary>
        /// A null value becomes an empty string; any other value uses ToString.
        /// </summary>
        public virtual string formatLine(object val, IGenericArmDocument doc)
        {
            return val == null ? "" : val.ToString();
        }

        public virtual bool isWithIcon() { return false; }

        public virtual string getIconName(object val, IGenericArmDocument doc) { return null; }

        public virtual CourierDocListColumn.CourierDocListCell getCellData(object val, IGenericArmDocument doc)
        {
            // The text comes from formatLine and the icon name only when isWithIcon is true;
            // dbValue and sortTag both keep the raw value.
            return new CourierDocListColumn.CourierDocListCell(formatLine(val, doc), isWithIcon() ? getIconName(val, doc) : null) { dbValue = val, sortTag = val };
        }

        public virtual bool isVisibleInCurrentMode() { return true; }
    }

    /// <summary>
    /// Колонка даты: dd.MM.yyyy HH:mm, сортировка по значению даты.
    /// </summary>
    public class DateColumnPlugin : AbstractColumnPlugin
    {
        public override string formatLine(object val, IGenericArmDocument doc)
        {
            // Non-date values fall back to the base formatting.
            return val is DateTime ? ((DateTime)val).ToString("dd.MM.yyyy HH:mm") : base.formatLine(val, doc);
        }

        /// <summary>Ключ сортировки даты: yyyyMMddHHmmss (пустая дата - "", в начале списка).</summary>
        protected virtual object getSortTagValue(object val, IGenericArmDocument doc)
        {
            return val is DateTime ? ((DateTime)val).ToString("yyyyMMddHHmmss") : "";
        }
    }

    /// <summary>
    /// Плагин видимости папки дерева в текущем режиме.
    /// </summary>
    public class DefaultTreeFolderPlugin
    {
        /// <summary>
        /// Visible unless a subclass overrides this.
        /// </summary>
        public virtual bool isVisibleInCurrentMode() { return true; }
    }

    /// <summary>
    /// Панель фильтра папки: период, имя файла, описание.
    /// </summary>
    [FilterPlugin]
    public class DefaultFilterPlugin : UserControl, IFilterPlugin
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Дата, к которой применяется период: дата передачи (по ней ежедневная страница группирует документы и задает период ссылкам дней).</summary>
        protected string periodDateColumn = "DOC_TRANSFER_DATE";
        public Label label1 = new Label { Text = "Период с", AutoSize = true, Location = new Point(4, 8) };
        /// <summary>
        /// With ShowCheckBox set and Checked false, a period bound joins the filter only after the
        /// user ticks it.
        /// </summary>
        public DateTimePicker dateFromPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(70, 4), Width = 100, ShowCheckBox = true, Checked = false };
        public Label label2 = new Label { Text = "по", AutoSize = true, Location = new Point(176, 8) };
        public DateTimePicker dateToPicker = new DateTimePicker { Format = DateTimePickerFormat.Short, Location = new Point(200, 4), Width = 100, ShowCheckBox = true, Checked = false };
        public ComboBox predefinedPeriodsCB = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(306, 4), Width = 120 };
        public Label filenamelabel = new Label { Text = "Файл", AutoSize = true, Location = new Point(4, 34) };
        public TextBox FileNameEdit = new TextBox { Location = new Point(70, 30), Width = 230 };
        public Label label4 = new Label { Text = "Описание", AutoSize = true, Location = new Point(306, 34) };
        public TextBox DescBox = new TextBox { Location = new Point(370, 30), Width = 230 };
        public Button searchButton = new Button { Text = "Найти", Location = new Point(606, 28), Width = 120 };
        /// <summary>Меню фильтра: очистка полей.</summary>
        public Button MenuBtn = new Button { Text = "...", Location = new Point(732, 28), Width = 28 };

        public DefaultFilterPlugin()
        {
            Height = 58;
            Controls.AddRange(new Control[] { label1, dateFromPicker, label2, dateToPicker, predefinedPeriodsCB, filenamelabel, FileNameEdit, label4, DescBox, searchButton, MenuBtn });
            // Finds the GUI through its singleton and does nothing when there is none.
            searchButton.Click += (s, e) => { GenericArmGUI g = GenericArmGUI.getInstance(); if (g != null) g.refreshDocList1(); };
            ContextMenuStrip menu = new ContextMenuStrip();
            // Clearing the fields also clicks search, so the list is refreshed without the filter
            // straight away.
            menu.Items.Add("Очистить фильтр", null, (s, e) => { resetFilter(); searchButton.PerformClick(); });
            MenuBtn.Click += (s, e) => menu.Show(MenuBtn, new Point(0, MenuBtn.Height));
            // Both boxes share one handler, which colours whichever box raised the event.
            FileNameEdit.TextChanged += DescBox_TextChanged;
            DescBox.TextChanged += DescBox_TextChanged;
        }

        /// <summary>Заполненное текстовое поле фильтра выделяется желтым (фильтр по нему действует).</summary>
        protected void DescBox_TextChanged(object sender, EventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null) box.BackColor = box.Text == "" ? Color.White : Color.Yellow;
        }

        /// <summary>Сброс фильтра перед периодом, заданным извне (INIT в параметрах папки): период остается единственным условием.</summary>
        public virtual void init() { resetFilter(); }

        public virtual string getSQLFilterExpression()
        {
            // A fresh dictionary on each call, so values from a field that has since been emptied
            // do not carry into the next query.
            parameters = new Dictionary<string, object>();
            List<string> cond = new List<string>();
            // Dates are taken without their time, and the lower bound is inclusive.
            if (dateFromPicker.Checked) { cond.Add(periodDateColumn + ">=@fltFrom"); parameters["fltFrom"] = dateFromPicker.Value.Date; }
            // The upper bound is the next midnight and is exclusive. For a To date of day D the
            // condition is "<" the start of D+1, so every time on D matches.
            if (dateToPicker.Checked) { cond.Add(periodDateColumn + "<@fltTo"); parameters["fltTo"] = dateToPicker.Value.Date.AddDays(1); }
            // The text is passed as a parameter wrapped in %, which gives a contains-match; any %
            // or _ the user types still acts as a LIKE wildcard.
            if (FileNameEdit.Text.Trim() != "") { cond.Add("DOC_FILENAME LIKE @fltFile"); parameters["fltFile"] = "%" + FileNameEdit.Text.Trim() + "%"; }
            if (DescBox.Text.Trim() != "") { cond.Add("DOC_DESCRIPTION LIKE @fltDesc"); parameters["fltDesc"] = "%" + DescBox.Text.Trim() + "%"; }
            // Conditions are joined with AND. With nothing set, the result is an empty string and
            // parameters is empty.
            return string.Join(" AND ", cond);
        }

        public virtual Dictionary<string, object> getSQLFilterParams()
        {
            // Returns what the last getSQLFilterExpression call built, so it must be called after
            // that method.
            return parameters;
        }

        public void setGUIEnabled(bool enabled)
        {
            Enabled = enabled;
        }

        /// <summary>Период отбора, заданный извне (например, в параметрах папки).</summary>
        public virtual void setCustomPeriod(DateTime? from, DateTime? to)
        {
            // A null bound unticks its picker and leaves the picker's date value as it was.
            dateFromPicker.Checked = from != null;
            if (from != null) dateFromPicker.Value = from.Value;
            dateToPicker.Checked = to != null;
            if (to != null) dateToPicker.Value = to.Value;
        }

        /// <summary>
        /// The interface member forwards to the protected virtual method, so subclass overrides
        /// also apply to callers that go through the interface.
        /// </summary>
        void IFilterPlugin.resetFilter()
        {
            resetFilter();
        }

        protected virtual void resetFilter()
        {
            // Unticking the pickers drops the period; emptying the boxes also resets their colour
            // through TextChanged.
            dateFromPicker.Checked = dateToPicker.Checked = false;
            FileNameEdit.Text = DescBox.Text = "";
        }
    }

    /// <summary>
    /// Действие "отчет": форма параметров отчета.
    /// </summary>
    public class GenericReportPlugin : IActionPlugin
    {
        /// <summary>
        /// Returns null here, so the base action does nothing; subclasses supply a form.
        /// </summary>
        protected virtual IReportParamsForm createReportParamsForm()
        {
            return null;
        }

        public virtual bool execute(GenericArmEngine engine, string parameter)
        {
            IReportParamsForm form = createReportParamsForm();
            // Returns true only when a form exists and the user closes it with OK.
            return form != null && form.ShowDialog() == DialogResult.OK;
        }
    }

    /// <summary>
    /// Состояние сценария автоматизации (запускается из меню Сервис).
    /// </summary>
    public static class AutoScripterSettings
    {
        public static bool IsAutoScriptRunning { get; set; }
        public static bool BreakRequested { get; set; }

        public static bool isAutoScripterOperationShouldBreak()
        {
            // A break request counts only while a script is running.
            return IsAutoScriptRunning && BreakRequested;
        }
    }
}
