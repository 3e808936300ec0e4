/*
 * Turns the WPF controls of a report grid into XML written with an XmlTextWriter:
 * proc2018_hierar_RS changes how the hierarchical form builds its panels, and the row and cell
 * classes read the visual children of a grid row into values. RosstatRow2 and RowRosstat each wrap
 * one row: they take the row code from a cell with leading zeros removed and sort cells into spec
 * cells, written as attributes of the row element, and ordinary cells, written as col children.
 * Attributes of an element must be written before any of its children, so spec values have to go
 * out before col elements. RowRosstat also normalizes numeric text and takes the spec attribute
 * name from the first '♣'-separated part of a TextBox1 description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.forms;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using WpfFormsLib.classes;
using System.Xml;
using CommonWpfLib.utils;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Form variant in which every panel except the one tagged "title" is built by
    /// PanelMul.getPanelLight_RS_new, and in which no section is rejected by the empty check.
    /// </summary>
    public class proc2018_hierar_RS : proc2018_hierar
    {
        #region Atrists

        public proc2018_hierar_RS()
        {
            
        }

        #endregion

        #region fns

        /// <summary>
        /// Returns true for every panel, whatever its content, so no section fails the empty check
        /// here.
        /// </summary>
        protected override bool isPassRazdelCheckOfEmpty(PanelLight panelLight)
        {
            return true;
        }

        protected override PanelLight getPanelLightFromHard(PanelMul pm)
        {
            // Only the title panel keeps the base construction; every other tag goes through
            // getPanelLight_RS_new with this form passed in.
            if (pm.TagName == "title")
            {
                return base.getPanelLightFromHard(pm);
            }
            else
            {
                PanelLight res = pm.getPanelLight_RS_new(this);
                return res;
            }
            
        }

        /// <summary>
        /// Opens a section element whose code is the tag name after its first three characters, so
        /// "sec2" gives code "2". It then collects the filled attributes whose tag names contain a
        /// dash into RowData entries.
        /// </summary>
        private void runSection(XmlTextWriter w, PanelLight psec)
        {
            string secCode = psec.TagName.Substring("sec".Length);
            w.WriteStartElement("section");
            w.WriteAttributeString("code", secCode);

            List<RowData> map1 = new List<RowData>();

            psec.listAtribs.ForEach(atr =>
            {
                // Only attributes that are not empty and have a dash in their tag name are treated
                // as cells.
                if (atr.TagName.Contains("-") && atr.IsNotEmpty)
                {
                    // The first four characters of the tag are dropped and the rest is split on
                    // '-', so a tag "abcd12-3" gives row 12 and column "3". int.Parse throws if
                    // the part before the dash is not an integer.
                    string suffix = atr.TagName.Substring(4);
                    string[] arra = suffix.Split(new char[] { '-' });
                    int row = int.Parse(arra[0]);
                    string col = arra[1];
                    map1.Add(new RowData(row, col, atr.Value));
                }
            });

            w.WriteEndElement();

        }

        /// <summary>
        /// Holds a parsed row number together with one cell, so a row with several filled cells
        /// produces several RowData entries that share the same rowCode.
        /// </summary>
        class RowData
        {
            public int rowCode;
            public CellData cellData;

            public RowData(int r1, string c1, string v1)
            {
                this.rowCode = r1;
                this.cellData = new CellData(c1, v1);
            }
        }

        class CellData
        {
            public string code;
            public string value;

            public CellData(string c, string v)
            {
                this.code = c;
                this.value = v;
            }
        }

        /// <summary>
        /// Copies the period and year attributes of the first title grid onto the element currently
        /// open on the writer. It must therefore be called before any child element of that element
        /// is written.
        /// </summary>
        private void runReportAtribs(XmlTextWriter w, PanelLight titleFirstGrid)
        {
            string period = titleFirstGrid.getAtribValueByTagname("period");
            w.WriteAttributeString("period", period);

            w.WriteAttributeString("year", titleFirstGrid.getAtribValueByTagname("year"));

        }
    }
        #endregion


    /// <summary>
    /// Holds the state of one grid cell: its text, whether its TextBox is read-only, and the column
    /// and spec name taken from the CellInfo stored in the border's Tag.
    /// </summary>
    public class RosstatCell2
    {
        string code;
        string text;
        string spec = "";

        /// <summary>
        /// Expects a Border whose child is either a TextBox or a DockPanel ending in a TextBox, and
        /// whose Tag holds a CellInfo. Any other kind of child raises an exception that names its
        /// type.
        /// </summary>
        public RosstatCell2(UIElement u)
        {
            Border b = u as Border;
            CellInfo ci;

            if (b.Child is TextBox)
            {
                TextBox t1 = b.Child as TextBox;
                this.text = t1.Text;

                // ReadOnly is only taken from a direct TextBox child; for a DockPanel cell it
                // stays false.
                if (t1.IsReadOnly) 
                    ReadOnly = t1.IsReadOnly;
            }
            else
            {
                DockPanel p1 = b.Child as DockPanel;

                if (p1 == null)
                {
                    //ошибка
                    throw new Exception("неизвестный тип в ячейке: " + b.Child.GetType().Name);
                }

                // Only the last child of the DockPanel is read as the text field; the earlier
                // children are ignored.
                TextBox t = p1.Children[p1.Children.Count - 1] as TextBox;
                text = t.Text;
            }

            ci = b.Tag as CellInfo;
            this.spec = ci.SpecName;
            this.code = ci.Column;
        }

        public bool ReadOnly { get; set; }
        
        /// <summary>
        /// A cell is a spec cell when its CellInfo supplied a SpecName that is not blank. Such
        /// cells are written as row attributes rather than as col elements.
        /// </summary>
        public bool IsSpec
        {
            get
            {
                return !string.IsNullOrWhiteSpace(spec);
            }
        }

        public string ColCode
        {
            get
            {
                return code;
            }
        }

        public string Spec
        {
            get
            {
                return spec;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrWhiteSpace(text);
            }
        }

        /// <summary>
        /// Writes the cell as a col element with a code attribute and the cell text as its content.
        /// </summary>
        public void write(XmlTextWriter w)
        {
            w.WriteStartElement("col");
            w.WriteAttributeString("code", code);
            w.WriteString(text);
            w.WriteEndElement();
        }
    }

    /// <summary>
    /// Represents one grid row read from its UI elements. Element 2 holds the row-code TextBlock
    /// and every element from index 3 on becomes a cell. Spec cells are kept both in the full list
    /// and in listSpecs.
    /// </summary>
    public class RosstatRow2
    {
        string code;
        /// <summary>
        /// Stays true until a cell is found that is both filled and editable, so read-only cells
        /// with prefilled text never make a row non-empty.
        /// </summary>
        bool empty = true;
        List<RosstatCell2> listSpecs = new List<RosstatCell2>();
        List<RosstatCell2> list = new List<RosstatCell2>();

        public RosstatRow2(List<UIElement> _list)
        {
            TextBlock tb1 = findTextBlock(_list[2]);
            // Text is trimmed first and then leading zeros are removed, so " 010 " becomes "10". A
            // code made only of zeros becomes empty, and such a row is never written.
            code = tb1.Text.Trim().TrimStart(new char[] { '0' });

            for (int i = 3; i < _list.Count; i++)
            {
                UIElement elem = _list[i];

                RosstatCell2 rsc = new RosstatCell2(elem);
                if (!rsc.IsEmpty && !rsc.ReadOnly)
                    empty = false;

                list.Add(rsc);
                if (rsc.IsSpec)
                {
                    listSpecs.Add(rsc);
                }
            }
        }

        /// <summary>
        /// With isBase false, empty rows and empty cells are skipped; with isBase true, every row
        /// that has a code is written with all its cells. Spec cells become attributes, and a
        /// read-only spec cell that is empty is written as "0".
        /// </summary>
        public void write(XmlTextWriter w, bool isBase)
        {
            if (string.IsNullOrWhiteSpace(code) ) return;
            if (!isBase && empty) return;

            w.WriteStartElement("row");
            w.WriteAttributeString("code", code);

            if (listSpecs.Count > 0)
            {
                foreach (RosstatCell2 c in listSpecs)
                {
                    if (isBase || !c.IsEmpty)
                    {
                        string val = c.Text;
                        // This case can only occur with isBase true, because empty cells are
                        // filtered out above otherwise.
                        if (c.IsEmpty && c.ReadOnly)
                            val = "0";

                        w.WriteAttributeString(c.Spec, val);
                    }
                }
            }

            //есть вопросы по порядку атрибутов - должны быть первее, чем дочерние отдельные элементы
            foreach (RosstatCell2 c in list)
            {
                // Spec cells were already written as attributes, so they are skipped here.
                // Read-only ordinary cells are never written as col elements, even with isBase
                // true.
                if (!c.IsSpec)
                {

                    if (isBase || !c.IsEmpty)
                    {
                        //запись отдельных элементов
                        if (!c.ReadOnly)
                            c.write(w);
                    }
                }
            }

            w.WriteEndElement();
        }

        public string RowCode
        {
            get
            {
                return code;
            }
        }

        /// <summary>
        /// Expects a Border; returns null when its child is not a TextBlock.
        /// </summary>
        private TextBlock findTextBlock(UIElement u)
        {
            Border b = u as Border;
            TextBlock t = b.Child as TextBlock;

            return t;
        }

        /// <summary>
        /// Searches the cells in order for an exact column code match and returns the first match,
        /// or null when there is none.
        /// </summary>
        public RosstatCell2 getCellByColName(string p)
        {
            foreach (RosstatCell2 rsc in list)
            {
                if (rsc.ColCode.Equals(p))
                    return rsc;
            }

            return null;
        }
    }



    /// <summary>
    /// Keeps, from a list of Borders, each PanelMul child whose own child is not a TextBlock1,
    /// together with the tag name of the given PanelMulPfr. Every input element must be a Border,
    /// because the foreach casts each one.
    /// </summary>
    public class RowPfr
    {
        String wrapperDef;
        List<UIElement> listSorted;

        public RowPfr(List<UIElement> listSorted1, PanelMulPfr pfr)
        {
            wrapperDef = pfr.TagName;
            listSorted = new List<UIElement>();
            foreach (Border b in listSorted1)
            {
                UIElement u = b.Child;
                if (u is PanelMul)
                {
                    PanelMul pm = u as PanelMul;
                    UIElement u1 = pm.Child;
                    if (!(u1 is TextBlock1))
                        listSorted.Add(u);
                }
            }
        }

        public List<UIElement> getList() { return listSorted; }
        public String getWrap() { return wrapperDef; }
    }

    /// <summary>
    /// Holds the data of one cell for RowRosstat, while elem refers to the live WPF element.
    /// Because this is a struct, changing a copy taken from ListCells does not update the stored
    /// cell.
    /// </summary>
    public struct RSCell
    {
        public string Value { get; set; }
        public Type type { get; set; }
        public string ColName { get; set; }
        public FrameworkElement elem { get; set; }
        public bool ReadOnly { get; set; }
        public bool IsRef { get; set; }
        public bool IsManually { get; set; }
        public string Spec { get; set; }

        public override string ToString()
        {
            return string.Format("{0}, val: {1}, type: {2}, spec: {3}",
                this.GetType().Name,
                Value, type.Name, Spec);
        }

        /// <summary>
        /// Tag string that marks a Run as one that isBadRun accepts and that clearSubscr may
        /// remove.
        /// </summary>
        public const string RUN_DESCR = "run_descr";

        public void writeTag(XmlTextWriter w)
        {
            w.WriteStartElement("col");
            w.WriteAttributeString("code", ColName);
            w.WriteString(Value);
            w.WriteEndElement();
        }

        public bool HasSpec
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Spec);
            }
        }

        /// <summary>
        /// Returns false only for a Run whose Tag is the string RUN_DESCR; any other inline, any
        /// untagged run and any other tag count as bad.
        /// </summary>
        public static bool isBadRun(Inline inl)
        {
            if (!(inl is Run)) return true;
            Run r = inl as Run;
            if (r.Tag == null) return true;
            if (!(r.Tag is string)) return true;
            if ((r.Tag as string) != RUN_DESCR) return true;

            return false;
        }

        /// <summary>
        /// Requires elem to be a TextBlock. If its only inline is a RUN_DESCR run, all inlines are
        /// cleared; if there are several and the last is such a run, everything after the first
        /// inline is removed, so three inlines are reduced to one.
        /// </summary>
        public void clearSubscr()
        {
            TextBlock tb = this.elem as TextBlock;
            bool s1 = tb.Inlines.Count == 1 && !isBadRun(tb.Inlines.FirstInline);
            bool s2 = tb.Inlines.Count > 1 && !isBadRun(tb.Inlines.LastInline);
            if (s1)
            {
                tb.Inlines.Clear();
            }

            if (s2)
            {
                while (tb.Inlines.Count > 1)
                    tb.Inlines.Remove(tb.Inlines.LastInline);
            }
        }
    }

    /// <summary>
    /// Reads one grid row into RSCell values. Element 0 holds the button panel and each later
    /// element holds one cell, so cell k in ListCells comes from element k+1 and takes colNames[k]
    /// as its name.
    /// </summary>
    public class RowRosstat
    {
        public bool HasButtons { get; set; }
        public bool alreadySubscribe { get; set; }
        /// <summary>
        /// Lists each column that holds a spec cell, once.
        /// </summary>
        public List<string> listSpecColumns = new List<string>();

        public RowRosstat(List<UIElement> list, List<string> colNames) : this(list, colNames, null)
        {
        }

        public override string ToString()
        {
            string[] arr = listCells1.Select(x => x.Value).ToArray();
            return string.Join("; ", arr);
        }

        /// <summary>
        /// The first element must be a Border around a Panel; a Button as the first child of that
        /// panel sets HasButtons. A failure while reading any cell is rethrown with the column
        /// index in the message.
        /// </summary>
        public RowRosstat(List<UIElement> list, List<string> colNames, List<string> colNamesTop)
        {
            Panel panel0 = (list[0] as Border).Child as Panel;

            if (panel0.Children.Count > 0 && panel0.Children[0] is Button)
            {
                HasButtons = true;
            }


            for (int i = 1; i < list.Count; i++)
            {
                try
                {
                    RSCell cell1 = getMainElementInCell(list[i], colNamesTop, i);
                    // colNames is indexed from 0 while the elements start at 1, so it needs at
                    // least list.Count - 1 entries. When colNames is null, the names stay unset.
                    if (colNames != null)
                        cell1.ColName = colNames[i - 1];


                    if (cell1.Spec != null && !listSpecColumns.Contains(cell1.ColName))
                    {
                        listSpecColumns.Add(cell1.ColName);
                    }

                    listCells1.Add(cell1);

                }
                catch (Exception e) {
                    throw new Exception("колонка "+i, e);
                }
            }
        }

        /// <summary>
        /// Passes the action a copy of each cell in order. Since RSCell is a struct, assignments
        /// made inside the action do not change the stored cells.
        /// </summary>
        public void processCells(Action<RSCell> act)
        {
            foreach (RSCell RS in ListCells)
            {
                act(RS);
            }
        }

        /// <summary>
        /// Characters removed from the start of numeric values: plus signs and zeros.
        /// </summary>
        private char[] arrLeaderSymbolsToTrim = "+0".ToCharArray();

        /// <summary>
        /// Writes each cell that has a spec as an attribute of the open element, so it has to be
        /// called before any child element is written. With passEmpty, blank cells that are not
        /// references are skipped; otherwise a blank, read-only, non-reference cell is written as
        /// "0".
        /// </summary>
        public void writeSpecifics(XmlTextWriter w, bool passEmpty)
        {
            processCells(c =>
            {
                if (c.Spec != null)
                {
                    if ((!c.IsRef && string.IsNullOrWhiteSpace(c.Value)) && passEmpty) return;

                    string value1 = c.Value;
                    if (!c.IsRef && value1.Trim() == "" && c.ReadOnly)
                    {
                        value1 = "0";
                    }

                    w.WriteAttributeString(c.Spec, value1);
                }
            });
        }

        /// <summary>
        /// Skips the first two cells (getRowCode reads the row code from index 1). A later cell
        /// that is not blank makes the row non-empty, unless it is a TextBox1 whose non-blank
        /// ValueDefault equals its value, so untouched defaults still count as empty.
        /// </summary>
        public bool isEmpty2()
        {
            bool has = false;
            int x = 0;
            listCells1.ForEach(c =>
            {
                if (x >= 2)
                {
                    if (!string.IsNullOrWhiteSpace(c.Value))
                    {
                        if (c.elem is TextBox1 && (c.elem as TextBox1).ValueDefault != null 
                            && (c.elem as TextBox1).ValueDefault.Trim().Length > 0
                            && (c.elem as TextBox1).ValueDefault == c.Value)
                        {
                        }
                        else
                        {
                            has = true;
                        }
                    }

                }
                x++;
            });

            return !has;
        }

        /// <summary>
        /// Skips the first two cells in the same way, but any non-blank editable cell makes the row
        /// non-empty. Read-only cells never do, whatever their value.
        /// </summary>
        public bool isEmpty()
        {
            bool has = false;
            int x = 0;
            listCells1.ForEach(c =>
            {
                if (x >= 2)
                {
                    if (!string.IsNullOrWhiteSpace(c.Value) && !c.ReadOnly)
                        has = true;
                }

                x++;
            });

            return !has;
        }

        public List<RSCell> ListCells
        {
            get
            {
                return listCells1;
            }
        }

        /// <summary>
        /// Returns the trimmed value of the second cell with its leading zeros removed, so "012"
        /// becomes "12". The value "00" is mapped to "0" explicitly, but "000" still becomes empty.
        /// </summary>
        public string getRowCode()
        {
            if (listCells1.Count < 2)
                throw new Exception("Неестественная ситуация - в ряду меньше двух ячеек");

            string res = listCells1[1].Value.Trim();

            if (res == "00") {
                return "0";
            }

            return res.TrimStart(new char[] { '0' });
        }

        /// <summary>
        /// Reads the first child of the cell's Panel according to its kind: a Border around a
        /// TextBox1, a Grid whose first child is a TextBox1 (marked IsRef), a TextBlock1 whose
        /// inlines are joined with spaces, or a bare TextBox1 that also carries IsManually. Any
        /// other kind throws with its type name.
        /// </summary>
        private RSCell getMainElementInCell(UIElement ui, List<string> colNamesTop, int col_index)
        {
            Panel p = (ui as Border).Child as Panel;

            UIElement ui1 = p.Children[0];
            RSCell res;

            res = new RSCell();

            if (ui1 is Border)
            {
                res.Value = ((ui1 as Border).Child as TextBox1).Text;
                res.type = typeof(TextBox1);
                res.elem = (ui1 as Border).Child as TextBox1;
            }
            else
            {
                if (ui1 is Grid)
                {
                    res.Value = ((ui1 as Grid).Children[0] as TextBox1).Text;
                    res.type = typeof(Grid);
                    res.elem = (ui1 as Grid).Children[0] as TextBox1;
                    res.IsRef = true;
                }
                else
                {
                    if (ui1 is TextBlock1)
                    {
                        TextBlock1 tb1 = ui1 as TextBlock1;
                        res.Value = CommonHelper.getInlinesTextsOneString(tb1, " ");
                        res.type = typeof(TextBlock1);
                        res.elem = ui1 as TextBlock1;
                    }
                    else
                    {
                        if (ui1 is TextBox1)
                        {
                            res.Value = (ui1 as TextBox1).Text;
                            res.type = typeof(TextBox1);
                            res.elem = ui1 as TextBox1;
                            res.IsManually = (ui1 as TextBox1).IsManuallyAllowRosstat;
                        }
                        else
                        {
                            throw new Exception("Неизвестный тип в ячейке росстата: " + ui1.GetType().Name);
                        }
                    }
                }
            }

            // Number normalization, the read-only rule and spec extraction apply only to TextBox1
            // cells.
            if (res.elem is TextBox1) 
            {
                TextBox1 t1 = res.elem as TextBox1;
                if (t1.IsNonEmptyDecimalOrIntegerBase)
                {
                    // Leading '+' and '0' are trimmed only when the value contains a character
                    // other than '0' and the cell is neither a reference nor manual, so "007"
                    // becomes "7" while "000" stays. "0.5" is trimmed to ".5", which the decimal
                    // step below turns back into "0.5" when IsNonEmptyDEcimalBase is set.
                    string r1 = res.Value.Replace("0", "");
                    if (r1 != "" && !res.IsRef && !res.IsManually)
                    {
                        res.Value = res.Value.TrimStart(arrLeaderSymbolsToTrim);
                    }
                }

                // Decimal values use a dot as separator: "3," becomes "3.0" and ",5" becomes
                // "0.5".
                if (t1.IsNonEmptyDEcimalBase)
                {
                    res.Value = res.Value.Replace(",", ".").Trim();
                    if (res.Value.EndsWith(".")) res.Value = res.Value + "0";
                    if (res.Value.StartsWith(".")) res.Value = "0" + res.Value;
                }



                // A TextBox1 with AC set and CanAC unset counts as read-only, except in reference
                // cells.
                if (t1.AC && !t1.CanAC && !res.IsRef)
                    res.ReadOnly = true;

                // Descr may hold several parts separated by '♣'; only a non-blank first part
                // becomes the spec attribute name.
                if (!string.IsNullOrWhiteSpace(t1.Descr))
                {
                    string[] arr = t1.Descr.Split(new char[] { '♣' });
                    if (arr.Length > 0)
                    {
                        if (!string.IsNullOrWhiteSpace(arr[0]))
                        {
                            res.Spec = arr[0];
                        }
                    }
                }
            }


            return res;
        }

        /// <summary>
        /// Returns null when no cell matches. Only the stored names are trimmed, not the argument,
        /// so colName has to be passed without leading zeros.
        /// </summary>
        public RSCell? getCellByColName(string colName)
        {
            RSCell? ce;
            ce = null;
            processCells(c =>
            {
                // Column names are compared after trimming spaces and leading zeros, so "05" matches "5";
                // the first match wins.
                if (c.ColName.Trim().TrimStart('0') == colName && ce == null)
                {
                    ce = c;
                }
            });

            return ce;
        }

        
        /// <summary>
        /// Cells in column order, filled by the constructor and exposed through ListCells.
        /// </summary>
        List<RSCell> listCells1 = new List<RSCell>();

        /// <summary>
        /// Получить строковые названия для колонок
        /// </summary>
        public static List<string> getColsStringNames(List<UIElement> listColsNames)
        {
            // Runs the row reader on a header row without column names, so the text of each header
            // becomes a name. The names come out in the order the colNames parameter of the
            // constructor expects.
            RowRosstat r1 = new RowRosstat(listColsNames, null);
            List<string> list = r1.ListCells.Select(r =>
            {
                return r.Value;
            }).ToList();

            return list;
        }

        public List<string> listXaml = new List<string>();

        /// <summary>
        /// Removes description runs from the first cell only, whose element must be a TextBlock.
        /// </summary>
        public void clearSubscr()
        {
            ListCells[0].clearSubscr();
        }
    }

    /// <summary>
    /// Interaction logic for UserControlTabTest.xaml
    /// </summary>
    public partial class UserControlTabTest : UserControl
    {
        public UserControlTabTest()
        {
            InitializeComponent();
        }
    }
}
