/*
 * XmlDocument subclass for a reference list whose entries are the root's "a" elements. Each entry
 * has a code in attribute "b", text in its body and an optional tag in attribute "h". Load counts
 * the entries. getList and getRefOneString filter them by tag prefix, and getRefOneString also
 * joins them into "code-text" lines and records the first code for getFirstVal. getWindowRefSelect
 * passes the unfiltered lines into a selection window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WpfFormsLib.classes
{
    /// <summary>
    /// элемент базы данных с определённым идентификатором и блоком ссылок
    /// </summary>
    public class XmlDocumentRef : XmlDocument
    {
        /// <summary>
        /// Set only by the Load(string) override; other loading methods such as LoadXml leave it at
        /// 0.
        /// </summary>
        int cnt = 0;
        string name;
        string firstVa;

        public XmlDocumentRef(string nm)
        {
            // The name is stored lowercased.
            this.name = nm.ToLower();
        }

        public static XmlDocumentRef getRefFromEngineLib(string refName) {
            return engineLib.getRefByName(refName);
        }

        public override void Load(string filename)
        {
            base.Load(filename);
            XmlNodeList x = DocumentElement.SelectNodes("a");
            this.cnt = x.Count;
        }

        public int Count {
            get { return this.cnt; }
        }

        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// A blank tag returns every entry; otherwise only entries whose "h" value starts with the
        /// tag, so entries without "h" are left out.
        /// </summary>
        public List<XmlNode> getList(string hashTag) {
            XmlNodeList x = DocumentElement.SelectNodes("a");
            List<XmlNode> lres = new List<XmlNode>();
            int cnt1 = 0;
            foreach (XmlNode n in x)
            {
                if (string.IsNullOrWhiteSpace(hashTag))
                {
                    lres.Add(n);
                }
                else
                {
                    XmlAttribute xad = n.Attributes["h"];
                    if (xad == null)
                    {
                        continue;
                    }
                    bool b = xad.Value.StartsWith(hashTag);
                    if (b) lres.Add(n);
                }
            }
            return lres;
        }

        public string getRefOneString(string hashTag)
        {
            string s = getRefOneString((n) =>
            {
                if (string.IsNullOrWhiteSpace(hashTag))
                {
                    return true;
                }
                else
                {
                    XmlAttribute xad = n.Attributes["h"];
                    if (xad == null)
                    {
                        // Same filter as getList: with a non-blank tag, untagged entries never
                        // match.
                        return false; //тег "без пометок", значит НЕ подходит!
                    }
                    bool b = xad.Value.StartsWith(hashTag);
                    return b;
                }
            });
            return s;
        }

        public string getRefOneString() {
            return getRefOneString(n => { return true; });
        }

        /// <summary>
        /// Every entry that passes the filter must have a "b" attribute, or reading its Value
        /// throws. Example: entries b="01" text "A" and b="02" text "B" give "01-A\r\n02-B", and
        /// firstVa becomes "01".
        /// </summary>
        public string getRefOneString(Func<XmlNode, bool> isGood)
        {
            XmlNodeList x = DocumentElement.SelectNodes("a");
            List<string> lres = new List<string>();
            int cnt1 = 0;
            foreach (XmlNode n in x)
            {
                if (isGood(n))
                {
                    string va = n.Attributes["b"].Value;
                    if (cnt1 == 0)
                        firstVa = va;
                    lres.Add(va + "-" + n.InnerText);
                    cnt1++;
                }
            }
            string s = string.Join("\r\n", lres.ToArray());
            return s;
        }

        /// <summary>
        /// Reflects the most recent getRefOneString call, and is null before any call.
        /// </summary>
        public string getFirstVal() {
            return firstVa;
        }

        public forms.WinRefSelectExt getWindowRefSelect()
        {
            // Always uses the unfiltered list of all entries.
            string s = getRefOneString();
            string[] subs = uc.PanelReference.getLinesFromOneStringRef(s);
            refplugins.RefPluginStandard rps = new refplugins.RefPluginStandard(subs);
            forms.WinRefSelectExt wr = new forms.WinRefSelectExt(rps,null,null);
            return wr;
        }

    }
}
