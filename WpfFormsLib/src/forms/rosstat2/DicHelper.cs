/*
 * Wraps an XML dictionary node whose "term" children carry an id attribute and text, and builds
 * string lists from those terms. All three create methods clear and refill one shared list, which
 * is also what getList returns, so each call changes lists handed out earlier. createList and
 * createListByVld4 produce "id-text" entries, while createListFill produces bare ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WpfFormsLib.forms.rosstat2
{
    public class DicHelper
    {
        private XmlNode nodeDic;

        public string id { get; set; }

        public List<string> getList()
        {
            return list;
        }

        List<string> list = new List<string>();

        public DicHelper(XmlNode nodeDic1, string _id)
        {
            id = _id;
            nodeDic = nodeDic1;
        }
        /// <summary>
        /// A null atrName takes every term. A given atrName with a blank value gives an empty list.
        /// Otherwise a term without that attribute is included, and a term with it is included only
        /// if its value equals value. A term with id="1" and text "A" yields "1-A".
        /// </summary>
        public List<string> createList(string atrName, string value)
        {
            XmlNodeList xnl = nodeDic.SelectNodes("term");
            list.Clear();
            if (atrName != null && String.IsNullOrWhiteSpace(value))
            {
                return list;
            }
            foreach (XmlNode ln in xnl)
            {
                string terValId = getAtr(ln, "id");
                if (atrName == null || ln.Attributes[atrName] == null)
                {
                    list.Add(terValId + '-' + ln.InnerText);
                }
                else
                {
                    XmlAttribute xa = ln.Attributes[atrName];
                    if (xa.Value.Equals(value)) list.Add(terValId + '-' + ln.InnerText);
                }
            }
            return list;
        }

        /// <summary>
        /// Keeps only the terms whose id appears in listFilter, in document order.
        /// </summary>
        public List<string> createListByVld4(List<string> listFilter)
        {
            XmlNodeList xnl = nodeDic.SelectNodes("term");
            list.Clear();
            foreach (XmlNode ln in xnl)
            {
                string terValId = getAtr(ln, "id");
                if (listFilter.Contains(terValId)) list.Add(terValId + '-' + ln.InnerText);
            }
            return list;
        }

        public List<string> createListFill()
        {
            XmlNodeList xnl = nodeDic.SelectNodes("term");
            list.Clear();
            foreach (XmlNode ln in xnl)
            {
                string terValId = getAtr(ln, "id");
                list.Add(terValId);
            }
            return list;
        }

        /// <summary>
        /// A missing attribute yields "", so a term without an id gives entries like "-text".
        /// </summary>
        private string getAtr(XmlNode n, string name)
        {
            XmlAttribute a = n.Attributes[name];
            if (a == null) return ""; else return a.Value;
        }

        internal XmlNode getNode()
        {
            return nodeDic;
        }
    }
}
