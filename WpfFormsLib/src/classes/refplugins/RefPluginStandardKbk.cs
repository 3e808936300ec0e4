/*
 * Standard reference plugin for KBK codes that lets the user add and delete custom codes stored in
 * an XML file whose path comes from the form. getExtraElement builds a banner with Add and Delete
 * links, unless the form gives a reason to forbid editing; in that case the reason replaces the
 * banner text and no links are shown. processSelectedListViewItem shows Delete only for items
 * tagged "kbk" and stores that item in lviCurr, which the delete handler needs. Both handlers edit
 * the root's children, shaped as <a b="code" h="tags">description</a>, save the file and reload
 * the form's KBK data. Adding also rebuilds the rows and re-initialises the window, while deleting
 * removes the item from the list view.
 */
using WpfFormsLib.classes;
using WpfFormsLib.forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using CommonLib;
using WpfFormsLib.uc;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Documents;
using CommonWpfLib.utils;
using System.Windows.Interop;
using System.Resources;

namespace WpfFormsLib.classes.refplugins
{
    public class RefPluginStandardKbk : RefPluginStandard
    {
        /// <summary>
        /// Created in getExtraElement, so processSelectedListViewItem must not run before that
        /// method.
        /// </summary>
        TextBlock tbDeleteKbk;
        private ListViewItem lviCurr = null;

        public RefPluginStandardKbk(string[] sarr1, TextBox1 tb1)
            : base(sarr1, tb1)
        {
        }
        public override bool processTextItemsBeforeAdd(string [] p)
        {
            // The marker prefix is stripped in place: "#KBKCUSTOMPREF#X" becomes "X". True means
            // the item carried the marker.
            if (p[0].StartsWith("#KBKCUSTOMPREF#"))
            {
                p[0] = p[0].Remove(0, "#KBKCUSTOMPREF#".Length);
                return true;
            }
            else return false;
        }
        public override void processSelectedListViewItem(System.Windows.Controls.ListViewItem lvi)
        {
            // Each selection first hides Delete and forgets the previous item, so Delete never
            // points at a stale row.
            tbDeleteKbk.Visibility = System.Windows.Visibility.Hidden;
            lviCurr = null;
            if (lvi.Tag != null)
            {
                // Only items whose Tag is the string "kbk" can be deleted.
                if (Object.Equals(lvi.Tag as string, "kbk"))
                {
                    tbDeleteKbk.Visibility = System.Windows.Visibility.Visible;
                    lviCurr = lvi;

                }
            }
        }
        public override FrameworkElement getExtraElement(WinRefSelectExt w, string debugInfo1, FormProcGeneric proc1)
        {

            Border b = new Border();
            b.Background = new System.Windows.Media.BrushConverter().ConvertFromString("#ffcc00") as System.Windows.Media.SolidColorBrush;
            TextBlock tb = new TextBlock();
            tb.TextWrapping = System.Windows.TextWrapping.Wrap;
            tb.Text = "Если в списке не найдено нужного Вам КБК, Вы можете добавить его вручную";
            tb.Margin = new Thickness(3);
            tb.FontWeight = FontWeights.Bold;

            WrapPanel wp = new WrapPanel();
            TextBlock a = getHyperLinkAdd(proc1, w, debugInfo1);
            tbDeleteKbk = getHyperLinkDelete(proc1, w, debugInfo1);
            tbDeleteKbk.Margin = new Thickness(5, 0, 0, 0);
            tbDeleteKbk.Visibility = Visibility.Hidden;
            wp.Children.Add(tb);
            // A null reason means editing is allowed; otherwise the reason replaces the hint and
            // neither link is added.
            string s = proc1.getReasonToNotEditKbk();
            if (s != null)
            {
                tb.Text = s;
            }
            else
            {
                wp.Children.Add(a);
                wp.Children.Add(tbDeleteKbk);
            }
            b.Child = wp;
            return b;
        }

        /// <summary>
        /// The target box's Descr, or null when it is blank; it becomes the second tag of a newly
        /// added code.
        /// </summary>
        private String getSubHash()
        {
            if (String.IsNullOrWhiteSpace(tb.Descr)) return null;
            return tb.Descr;
        }

        public static bool isRefNameStartsWithKbk(String RefText)
        {
            // Checks, without regard to case, whether the text starts with "кбк" or "kbk".
            return RefText.ToLower().StartsWith("кбк") || RefText.ToLower().StartsWith("kbk");
        }

        /// <summary>
        /// XPath 1.0 string literals have no escapes. The value is wrapped in single quotes, or
        /// double quotes if it contains a single quote, or else split into concat parts: a'b"c
        /// becomes concat('a',"'",'b"c').
        /// </summary>
        private static string toXpathLiteral(string s)
        {
            if (s == null) s = "";
            if (!s.Contains("'")) return "'" + s + "'";
            if (!s.Contains("\"")) return "\"" + s + "\"";
            return "concat('" + s.Replace("'", "',\"'\",'") + "')";
        }

        private TextBlock getHyperLinkDelete(FormProcGeneric proc1, WinRefSelectExt w, string debugInfo1)
        {
            Hyperlink h = new Hyperlink();
            Run r = new Run("Удалить...");
            h.Inlines.Add(r);
            h.Click += (s, e) =>
            {
                // Does nothing until a "kbk" item has been selected.
                if (lviCurr == null) return;
                String fn = proc1.getKbkExtraFileName();
                if (!File.Exists(fn))
                {
                    engineLib.tell("Не найден файл " + fn);
                    return;
                }
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities in the file are not fetched.
                doc.XmlResolver = null;
                doc.Load(fn);
                string[] item = lviCurr.Content as string[];
                string xp;
                // An item with an empty description is matched by code alone; otherwise both code
                // and text must match.
                if (String.IsNullOrWhiteSpace(item[1]))
                    xp = String.Format( "a[@b={0}]", toXpathLiteral(item[0]));
                else
                    xp = String.Format("a[text()={1} and @b={0}]", toXpathLiteral(item[0]), toXpathLiteral(item[1]));
                XmlNode nd = doc.DocumentElement.SelectSingleNode(xp);
                // Re-queries after each removal, so every duplicate of the entry is deleted, not
                // just the first.
                while(nd!=null)
                {
                    doc.DocumentElement.RemoveChild(nd);
                    nd = doc.DocumentElement.SelectSingleNode(xp);
                }
                doc.Save(fn);
                // перезапросить инфомацию из XML- ресурса и переинициализировать список кбков на окне...

                if (proc1 is generic_nbo) (proc1 as generic_nbo).reloadKbkListOneLine();
                // proc2018_hierar forms reload their references so the deleted code drops out of
                // their lists.
                if (proc1 is proc2018_hierar)
                {
                    var map = engineLib.mapRefsLocal;
                    (proc1 as proc2018_hierar).loadReferencesPure();
                    var map2 = engineLib.mapRefsLocal;
                }

                // The item is removed from the list view directly, without re-initialising the
                // window.
                ListView lv = lviCurr.Parent as ListView;
                lv.Items.Remove( lviCurr);
                lviCurr = null;
                tbDeleteKbk.Visibility = Visibility.Hidden;
            };
            TextBlock txtBlock = new TextBlock();
            txtBlock.VerticalAlignment = VerticalAlignment.Center;
            txtBlock.Inlines.Add(h);
            return txtBlock;
        }

        private TextBlock getHyperLinkAdd(FormProcGeneric proc1, WinRefSelectExt w, string debugInfo1)
        {

            Hyperlink h = new Hyperlink();
            Run r = new Run("Добавить...");
            h.Inlines.Add(r);
            h.Click += (s, e) =>
            {
                // The first column of the window's current rows is passed to the add dialog.
                List<String> currentSpravItems = w.getFirstValues();
                WinAddCustomKbk win = new WinAddCustomKbk(currentSpravItems);
                engineLib.setIconAndBackground(win);
                win.Owner = w;
                bool? bres = win.ShowDialog();
                if (bres == true)
                {
                    try
                    {
                        String kbk, kbkDescr;
                        win.getValues(out kbk, out kbkDescr);
                        String fn = proc1.getKbkExtraFileName();
                        // When the file is missing, it is created with an empty root first, so
                        // Load has something to read.
                        if (!File.Exists(fn)) createFile(fn);
                        XmlDocument doc = new XmlDocument();
                        doc.XmlResolver = null;
                        doc.Load(fn);
                        XmlElement elem = doc.CreateElement("a");
                        addAtrib(elem,"b", kbk);
                        String hash = null;
                        if (proc1 is generic_nbo) hash = (proc1 as generic_nbo).getHashtagForKbkPublic();
                        String subHash = getSubHash();
                        // Tags are combined only when both are present: form tag "x" and sub-tag
                        // "y" give h="x,y". With a blank form tag, no h attribute is written even
                        // if the sub-tag is set.
                        if (!String.IsNullOrWhiteSpace(hash) && !String.IsNullOrWhiteSpace(subHash)) hash += "," + subHash;
                        if (!String.IsNullOrWhiteSpace(hash)) addAtrib(elem, "h", hash);
                        elem.InnerText = kbkDescr.Trim();
                        doc.DocumentElement.AppendChild(elem);
                        doc.Save(fn);

                        // перезапросить инфомацию из XML- ресурса и переинициализировать список кбков на окне...


                        if (proc1 is generic_nbo) (proc1 as generic_nbo).reloadKbkListOneLine();
                        if (proc1 is proc2018_hierar)
                        {
                            var map = engineLib.mapRefsLocal;
                            (proc1 as proc2018_hierar).loadReferencesPure();
                            var map2 = engineLib.mapRefsLocal;
                        }
                        // The rows are rebuilt after the reload, so the new code shows up when
                        // w.init redraws the list.
                        String[] sarr = engineLib.getSarr(proc1, this.tb);
                        setArray(sarr);
                        w.init(this, proc1, debugInfo1);
                    }
                    catch (Exception ex)
                    {
                        // Any failure while reading or saving the file is shown as a message; the
                        // window is not re-initialised.
                        engineLib.tell(ex.Message);
                    }
                }
            };
            TextBlock tb = new TextBlock();
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.Inlines.Add(h);
            return tb;

        }

        private void addAtrib(XmlElement elem, string p, string k)
        {
            XmlAttribute attrib = elem.OwnerDocument.CreateAttribute(p);
            // Values are trimmed before they are stored as attributes.
            attrib.Value = k.Trim();
            elem.Attributes.Append(attrib);
        }

        private void createFile(string fn)
        {
            // Missing folders on the path are created first.
            string fold = Path.GetDirectoryName(fn);
            if (!Directory.Exists(fold)) Directory.CreateDirectory(fold);
            // The new file is written in code page 1251 and holds only the root element produced
            // by XmlUtils.procXml.
            var enc = Encoding.GetEncoding(1251);
            var str = XmlUtils.procXml("root", true, enc, w => { });
            File.WriteAllText(fn, str, enc);
        }

    }
}
