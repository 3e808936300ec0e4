/*
 * A user control around an editable grid (grid1) whose row 0 holds headers and whose data rows
 * start at row 1. Rows are saved to and loaded from XML as an element named after the control,
 * holding one row element per data row and one a element per cell. Buttons add a row, prefilled
 * through GetInitValue, or delete the selected row after confirmation. grid1_OnAddRow forwards the
 * grid's row-added notifications to this control's OnAddRow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Xml;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.nabivalka.abn
{
    /// <summary>
    /// Логика взаимодействия для Emplo2.xaml
    /// </summary>
public partial class Emplo2 : UserControl
{
    /// <summary>
    /// Last array passed to addValuesToGrid; it is only stored here.
    /// </summary>
    string[] sarr;

    public Emplo2()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Asked for a value for each column index when the add button creates a row. With several
    /// handlers attached, the call returns the last handler's value.
    /// </summary>
    public event Func<int, string> GetInitValue = null;

    public event Action<GridSortEmplo, List<TextBox>> OnAddRow = null;

    public GridSortEmplo getGrid() { return grid1; }


    /// <summary>
    /// записать в xml поток
    /// </summary>
    /// <param name="w"></param>
    public void writeToXml(XmlTextWriter w)
    {
        // The element takes the control's Name, which readFromXml looks up again, so the name must
        // be set and must stay the same. Row 0 holds headers and is skipped.
        w.WriteStartElement(this.Name);

        for (int r = 1; r < grid1.RowDefinitions.Count; r++)
        {
            w.WriteStartElement("row");
            List<string> lstVals = getValuesOfRow(r);
            foreach (string cellText in lstVals)
            {
                w.WriteStartElement("a");
                w.WriteString(cellText);
                w.WriteEndElement();
            }
            w.WriteEndElement();

        }

        w.WriteEndElement();

    }

    /// <summary>
    /// прочитать из xml узла
    /// </summary>
    /// <param name="doc"></param>
    public void readFromXml(XmlDocument doc)
    {
        // Searches only the direct children of the document element. If no element is found, the
        // grid keeps its rows. Otherwise the existing rows are removed first, and each row
        // element's child texts are added as a data row without padding them to the column count.
        XmlNode node1 = doc.DocumentElement.SelectSingleNode(this.Name);
        if (node1 != null)
        {
            XmlNodeList nl = node1.SelectNodes("row");

            grid1.deleteRows();

            foreach (XmlNode node in nl)
            {
                List<string> strs = new List<string>();
                foreach (XmlNode node2 in node.ChildNodes)
                {
                    strs.Add(node2.InnerText);
                }
                grid1.addValues(strs.ToArray(), false);
            }
        }
    }

    /// <summary>
    /// получить значения из данного ряда r
    /// </summary>
    /// <param name="r"></param>
    /// <returns></returns>
    List<string> getValuesOfRow(int r)
    {
        List<string> lst = new List<string>();

        // Reads one value per column; getValueOfTextBox returns 'not found' for a cell that does
        // not exist.
        for (int c = 0; c < grid1.ColumnDefinitions.Count; c++)
        {
            string res = grid1.getValueOfTextBox(r, c);

            lst.Add(res);
        }

        return lst;
    }

    /// <summary>
    /// /добавить массив значений
    /// </summary>
    /// <param name="sarr"></param>
    public void addValuesToGrid(string[] sarr1, bool header)
    {
        this.sarr = sarr1;
        grid1.addValues(sarr1, header);
    }

    public void setStars(double[] arr)
    {
        grid1.setStarsToColumns(arr);
    }

    /// <summary>
    /// добавить ряд
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void add_Click(object sender, RoutedEventArgs e)
    {
        // Builds a row as wide as the grid, asking GetInitValue for each column index and using
        // empty text when no handler is attached.
        string[] sarr1 = new string[grid1.ColumnDefinitions.Count];
        for (int i = 0; i < sarr1.Length; i++)
        {
            if (GetInitValue != null)
                sarr1[i] = GetInitValue(i);
            else sarr1[i] = "";
        }

        grid1.addValues(sarr1, false);
    }

    /// <summary>
    /// добавление значения отдельного сотрудника
    /// </summary>
    /// <param name="sarr"></param>
    public void addValues(string[] sarr)
    {
        //сделать того же размера, что колонок таблицы
        if (sarr.Length != grid1.ColumnDefinitions.Count)
        {
            // Pads with empty strings or truncates so the row matches the column count. With 3
            // columns, {"a"} becomes {"a","",""}, and a 5-value array keeps its first 3 values.
            List<string> lst = new List<string>();
            for (int i = 0; i < grid1.ColumnDefinitions.Count; i++)
            {
                if (i > sarr.Length - 1)
                    //добавить пустое значение
                    lst.Add("");
                else lst.Add(sarr[i]);
            }
            sarr = lst.ToArray();
        }

        grid1.addValues(sarr, false);
    }

    /// <summary>
    /// удаление ряда
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void delete_Click(object sender, RoutedEventArgs e)
    {
        // RowCurrent 0 is the header row and a negative value means nothing is selected, so both
        // are refused before confirmation is asked.
        int cur = grid1.RowCurrent;
        if (cur <= 0)
        {
            engineLib.tell("Не выбран ряд!", this);
            return;
        }

        if (!engineLib.ask("Удалить ряд?")) return;

        grid1.deleteRow(grid1.RowCurrent);
    }

    /// <summary>
    /// Passes the grid's new-row notification on to OnAddRow subscribers, if there are any.
    /// </summary>
    void grid1_OnAddRow(GridSortEmplo gri, List<TextBox> obj)
    {
        if (OnAddRow != null)
        {
            OnAddRow(gri, obj);
        }
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        CommonWpfLib.utils.CommonHelper.showXaml(grid1);
    }

    public void setRestricts(SetRestrDelegate del)
    {
        
    }

    /// <summary>
    /// устанавливает максимальные длины ячеек
    /// -1 - не ограничивать
    /// </summary>
    /// <param name="arr"></param>
    public void setMaxLengths(int[] arr)
    {
        // Takes effect only for rows added afterwards, and GridSortEmplo applies the limits only
        // while its own OnAddRow has a handler.
        grid1.setMaxLengths(arr);
    }
}
}
