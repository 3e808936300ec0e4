/*
 * Turns a row of fake form controls into an HTML table row and fills it from an XML row element.
 * getRow1 maps each cell's first child to an RSItem: an RSLabel for text blocks, and an RSSpec or
 * RSEdit for boxes depending on their Descr. fillData sets edit texts from col elements and spec
 * texts from row attributes, gathering reference tips into the first label; writeRowHtml then
 * writes the items as td cells. RSItem replaces blank text with "&nbsp;" so empty cells still
 * render.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;

namespace WpfFormsLib.forms.rosstatHtml
{
    public class Row1
    {
        /// <summary>
        /// Projects item texts in order; an RSLabel's text includes its extra part.
        /// </summary>
        public List<string> getList()
        {
            return lstItems.Select<RSItem, string>(a => a.text).ToList<string>();
        }

        internal string getValue(int j)
        {
            return lstItems[j].text;
        }
        List<RSItem> lstItems = new List<RSItem>();

        internal void addItem(RSItem item)
        {
            lstItems.Add(item);
        }

        /// <summary>
        /// Texts are appended verbatim, so values such as "&amp;nbsp;" and "&lt;br /&gt;" act as
        /// markup; a header row makes every cell bold and centred.
        /// </summary>
        internal void writeRowHtml(StringBuilder sb, bool hdr)
        {
            string fonthdr = "";
            if (hdr)
            {
                fonthdr = "style='font-weight:bold; text-align:center; '";
            }
            sb.AppendLine("<tr>");
            for (int i = 0; i < getList().Count; i++)
            {
                sb.AppendLine("<td " + fonthdr + " >");
                string s = getValue(i);
                sb.Append(s);
                sb.AppendLine("</td>");
            }

            sb.AppendLine("</tr>");
        }

        public bool isDup { get; set; }

        /// <summary>
        /// Skips GridSplitter elements; every other element must be a BorderSplit. A cell with an
        /// empty panel adds no item, so item indexes count only non-empty cells. Any dup-marked
        /// text block or text box sets isDup, and an unknown child type becomes a label showing its
        /// type name.
        /// </summary>
        public static Row1 getRow1(List<UIElement> list)
        {
            Row1 row1 = new Row1();
            foreach (UIElement u in list)
            {
                if (u is GridSplitter) continue;
                BorderSplit bs = u as BorderSplit;
                if (bs.Panel.Children.Count == 0) continue;
                TextBlockFake tbf = bs.Panel.Children[0] as TextBlockFake;
                if (tbf != null)
                {
                    if (tbf.IsDup) row1.isDup = true;
                    row1.addItem(new RSLabel(tbf.Text));
                    continue;
                }
                TextBoxFake tbfake = bs.Panel.Children[0] as TextBoxFake;
                if (tbfake != null)
                {
                    if (tbfake.IsDup) row1.isDup = true;
                    // A text box with a non-blank Descr and AC false becomes an RSSpec when the
                    // first '♣' segment, trimmed, starts with "s" ("s1♣x" gives specName "s1");
                    // otherwise it becomes an RSEdit.
                    if (!String.IsNullOrWhiteSpace(tbfake.Descr) && !tbfake.AC)
                    {
                        string[] specsArr = tbfake.Descr.Split('♣');
                        if (!String.IsNullOrWhiteSpace(specsArr[0]) && specsArr[0].Trim().StartsWith("s")) row1.addItem(new RSSpec("", tbfake.Descr, ""));
                        else row1.addItem(new RSEdit("", tbfake));
                        continue;
                    }
                    else
                    {
                        row1.addItem(new RSEdit("", tbfake));
                        continue;
                    }
                }
                RefBoxFake rbf = bs.Panel.Children[0] as RefBoxFake;
                if (rbf != null)
                {
                    string sRef = rbf.RefText;
                    string desc = rbf.Descr;
                    // A ref box without a description is an edit; otherwise RefText is kept as the
                    // spec's refText for the tip lookup in fillData.
                    if (String.IsNullOrWhiteSpace(desc))
                    {
                        row1.addItem(new RSEdit("", rbf));
                        continue;
                    }
                    string[] specsArr = desc.Split('♣');
                    if (!String.IsNullOrWhiteSpace(specsArr[0]) && specsArr[0].Trim().StartsWith("s")) row1.addItem(new RSSpec("", desc, sRef));
                    else row1.addItem(new RSEdit("", rbf));
                    continue;
                }
                row1.addItem(new RSLabel(bs.Panel.Children[0].GetType().Name));
            }
            return row1;
        }

        /// <summary>
        /// The row code is the item at index 1; Code strips leading zeros, so "010" becomes "10".
        /// </summary>
        internal string getRowCode()
        {
            return getValue(1);
        }

        public override string ToString()
        {
            return "Code: "+Code;
        }

        public string Code
        {
            get
            {
                return getRowCode().TrimStart('0');
            }
        }

        /// <summary>
        /// colsNames is indexed in parallel with lstItems, so it needs at least as many entries. An
        /// RSEdit takes the text of the col element whose code matches; if none exists it becomes
        /// "&amp;nbsp;" unless read-only, which keeps its default. An RSSpec takes the row
        /// attribute named specName and, if refText is a key in map1, looks up a tip under the
        /// value with "-" replaced by "#MINUS#".
        /// </summary>
        internal void fillData(List<string> colsNames, XmlNode nRow, Dictionary<string, Dictionary<string, string>> map1)
        {
            List<string> lstTips = new List<string>();
            for (int i = 0; i < lstItems.Count; i++)
            {
                if (lstItems[i] is RSEdit)
                {
                    RSEdit rse = lstItems[i] as RSEdit;
                    string scol = colsNames[i];
                    string xpath = String.Format("col[@code='{0}']", scol);
                    XmlNode ncol = nRow.SelectSingleNode(xpath);
                    if (ncol != null)
                    {
                        rse.text = ncol.InnerText;
                    }
                    else
                    {
                        if (!rse.ReadOnly) rse.text = "&nbsp;";
                    }
                }
                if (lstItems[i] is RSSpec)
                {
                    RSSpec rss = lstItems[i] as RSSpec;
                    var atrValue = nRow.Attributes[rss.specName];
                    if (atrValue != null)
                    {
                        rss.text = atrValue.Value;
                        if (!String.IsNullOrWhiteSpace(rss.refText) && map1.ContainsKey(rss.refText))
                        {
                            var mTerm = map1[rss.refText];
                            string key = atrValue.Value.Replace("-", "#MINUS#");
                            if (mTerm.ContainsKey(key))
                            {
                                lstTips.Add(mTerm[key]);
                            }
                        }
                    }
                }
            }
            // Tips are joined with commas in brackets and attached to the first item, which is
            // cast to RSLabel; tips "A" and "B" give "(A,B)".
            if(lstTips.Count>0)
            {
                ((lstItems[0] as RSLabel)).setExtra("("+String.Join(",",lstTips)+")");
            }
        }
    }

    /// <summary>
    /// Read-only when AC is set but CanAC is not; the initial text is ValueDefault if that is
    /// non-blank, otherwise s.
    /// </summary>
    public class RSEdit : RSItem
    {
        public bool ReadOnly=false;
        public RSEdit(string s, AttribFakeGeneric atr):base(s)
        {
            ReadOnly = atr.AC && !atr.CanAC;
            if (!String.IsNullOrWhiteSpace(atr.ValueDefault)) setText(atr.ValueDefault);
            else setText(s);
        }
    }

    public abstract class RSItem
    {
        public const string nbsp = "&nbsp;";
        string txt;
        public virtual string text
        {
            get
            {
                return txt;
            }
            set
            {
                txt = value;
            }
        }
        public RSItem(string s)
        {
            setText(s);
        }

        /// <summary>
        /// Sets the text through the virtual property, so a blank or null value is stored as
        /// "&amp;nbsp;".
        /// </summary>
        protected void setText(string s)
        {
            text = s;
            if (String.IsNullOrWhiteSpace(text)) text = nbsp;
        }

        public override string ToString()
        {
            return this.GetType().Name + "; "+text;
        }
    }

    public class RSLabel:RSItem
    {
        string txtExtra = "";
        public RSLabel(string s):base(s)
        {
            
        }

        public void setExtra(string s)
        {
            txtExtra = s;
        }

        /// <summary>
        /// With no extra text this returns the base text; with a base of "&amp;nbsp;" it returns
        /// only the extra; otherwise "Row" plus "(A)" gives "Row&lt;br /&gt;(A)".
        /// </summary>
        public override string text
        {
            get
            {
                if (String.IsNullOrWhiteSpace(txtExtra)) return base.text;
                else
                {
                    if (base.text == nbsp) return txtExtra;
                    else
                        return base.text+"<br />"+txtExtra;
                }
            }
            set
            {
                base.text = value;
            }
        }
    }

    public class RSSpec:RSItem
    {
        public string specName;
        public string refText;
        /// <summary>
        /// specName is the first '♣' segment of desc as it stands, untrimmed; the text starts as s.
        /// </summary>
        public RSSpec(string s, string desc, string refText1):base(s)
        {
            string[] arr = desc.Split('♣');
            specName = arr[0];
            refText = refText1;

        }
    }
}
