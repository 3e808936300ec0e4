/*
 * Tracks the cells of one form row. It keeps the Borders in the order they were added, plus
 * lookups by column code and by special name, both taken from each Border's CellInfo tag.
 * loadDataFromNode fills editable cells from a saved row element, and setSubscribesForRow shows
 * the row's reference texts under its first cell. getXamlList serializes the cells. AddBorder must
 * be called for each cell first, since the other methods read only what it registered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace WpfFormsLib.forms.rosstat2
{
    public class RowInfo
    {
        private Panel panelButtons = null;
        /// <summary>
        /// Every added Border in order. list[0] is the row's first cell, which setSubscribesForRow
        /// expects to hold a StackPanel.
        /// </summary>
        private List<Border> list = new List<Border>();
        /// <summary>
        /// Keyed by CellInfo.Column. A Border whose CellInfo also has a SpecName sits in both
        /// dictionaries.
        /// </summary>
        private Dictionary<string, Border> cells = new Dictionary<string, Border>();
        private Dictionary<string, Border> specs = new Dictionary<string, Border>();


        private string rowType;
        public int r;
        public XmlNode nRow;
        public Grid gridPar;
        public XmlNodeList rowsList;
        public XmlNodeList cols;

        public RowInfo(string rowType1, int r1, XmlNode nRow1, Grid gridPar1, XmlNodeList rowsList1, XmlNodeList cols1)
        {
            this.rowType = rowType1;
            r = r1;
            nRow = nRow1;
            gridPar = gridPar1;
            rowsList = rowsList1;
            cols = cols1;
        }


        /// <summary>
        /// Collects getRefText from each non-empty TextBoxRS that is the second child of a
        /// DockPanel cell and joins the results with commas; for two fields yielding A and B the
        /// subscript shows A,B. The subscript is the second child of the StackPanel in the first
        /// cell, and it is collapsed when no text was found. The row needs at least one Border, and
        /// every DockPanel cell must hold a TextBoxRS at index 1.
        /// </summary>
        public void setSubscribesForRow()
        {

            object e = list[0].Child;


            StringBuilder sb = new StringBuilder();
            foreach (Border b in list)
            {
                FrameworkElement fe = b.Child as FrameworkElement;
                if (fe is DockPanel)
                {
                    DockPanel dp = fe as DockPanel;
                    UIElementCollection ch = dp.Children;
                    TextBoxRS tb2 = dp.Children[1] as TextBoxRS;

              


                    if (tb2.IsNotEmpty)
                    {
                        string text1 = tb2.getRefText();

                        if (!String.IsNullOrWhiteSpace(text1))
                            sb.Append(text1 + ",");
                    
                    }
                }
            }

            // Trims the trailing comma left by the loop; blank or null reference texts were never
            // appended.
            String refs = sb.ToString().TrimEnd(new[] { ',' });

            TextBlock textSubscript = (((e as StackPanel).Children[1]) as TextBlock);
            textSubscript.Visibility = System.Windows.Visibility.Collapsed;

            if (!String.IsNullOrWhiteSpace(refs))
            {
                textSubscript.Visibility = System.Windows.Visibility.Visible;
                textSubscript.Text = sb.ToString().TrimEnd(new[] { ',' });
            }
        }

        public bool IsMul
        {
            get
            {
                return this.rowType == "M";
            }
        }

        /// <summary>
        /// Must be called before getButt1, which reads the first child of this panel.
        /// </summary>
        public void setPanelButts(Panel bu1)
        {
            panelButtons = bu1;
        }

        public Button getButt1()
        {
            return panelButtons.Children[0] as Button;
        
        }

        internal List<string> getXamlList()
        {
            List<string> xamlList = new List<string>();
            xamlList = list.Select(a => CommonWpfLib.utils.CommonHelper.getXamlFromElement(a)).ToList();
            return xamlList;
        }

        /// <summary>
        /// Accepts a TextBox directly or the second child of a DockPanel, and ignores any other
        /// child. Read-only boxes are left unchanged, such as TextBoxRS fields with AC set.
        /// </summary>
        private void setTextToBorder(Border b, string text)
        {
            TextBox tb = null;

            if(b.Child is TextBox)
            {
                tb = b.Child as TextBox;
            }
            else if(b.Child is DockPanel)
            {
                tb = ((b.Child as DockPanel).Children[1] as TextBox);
            }

            if (tb != null && tb.IsReadOnly == false)
            {
                tb.Text = text;
            }
        }

        private void setTextByColCode(string colCode, string text)
        {
            if (!cells.ContainsKey(colCode))
                return;
            Border b = cells[colCode];
            setTextToBorder(b, text);
        }

        public void AddBorder(Border b1)
        {
            list.Add(b1);

            
            if (b1.Tag is CellInfo)
            {
                CellInfo ci = b1.Tag as CellInfo;
                // Dictionary.Add throws if two cells share a column code or a special name.
                cells.Add(ci.Column, b1);
                if (!String.IsNullOrWhiteSpace(ci.SpecName))
                {
                    specs.Add(ci.SpecName, b1);
                }
            }


        }

        /// <summary>
        /// Column values are written first, then the special-name attributes, so a Border
        /// registered under both gets the attribute value. For &lt;row s1="x"&gt;&lt;col
        /// code="3"&gt;5&lt;/col&gt;&lt;/row&gt;, the cell of column 3 gets 5 and the cell named s1
        /// gets x. col elements with no code attribute or an unknown code are skipped.
        /// </summary>
        internal void loadDataFromNode(XmlNode nodeRow)
        {
            if (nodeRow == null)
                return;

            
            // This local hides the cols field; the field is not used here.
            XmlNodeList cols = nodeRow.SelectNodes("col");
            foreach (XmlNode n in cols)
            {
                XmlAttribute attCode = n.Attributes["code"];
                if (attCode == null)
                    continue;
                setTextByColCode(attCode.Value, n.InnerText);
            }

            foreach (XmlAttribute att in nodeRow.Attributes)
            {
                // Only attributes whose name starts with s and matches a registered special name
                // are applied.
                if (att.Name.StartsWith("s") && specs.ContainsKey(att.Name))
                {
                    Border b = specs[att.Name];
                    setTextToBorder(b, att.Value);
                }
            }
        }
    }
}
