using System.Collections.Generic;
using System.Xml;
using CommonLib;

namespace WpfFormsLib.classes.editor.shematron
{
    /// <summary>
    /// One Schematron rule (sch:assert) of a form: its test, its converted test, the error text of
    /// usch:error split into plain text, values (ElementValue) and links (ElementLink), and the
    /// flag that it is used by the form. Kept in the form as shematron/tags/tag/item.
    /// </summary>
    public class ShematronItemEdit
    {
        public int Number { get; set; }
        public bool Checked { get; set; }
        public string Test { get; set; }
        public string Converted { get; set; }
        public string Descr { get; set; }
        /// <summary>The parts of the error text with the values and elements found (calcFullDescr).</summary>
        public object[] DescrExt { get; set; }
        public string Temp { get; set; }
        public List<object> listErrors = new List<object>();

        /// <summary>
        /// A rule saved by writeToXml.
        /// </summary>
        public ShematronItemEdit(XmlNode item)
        {
            Number = int.Parse(XmlUtils.ReadAttr(item, "number", "0"));
            Checked = XmlUtils.ReadAttrBool(item, "checked");
            Test = XmlUtils.ReadAttr(item, "test");
            Converted = XmlUtils.ReadAttr(item, "converted");
            Descr = XmlUtils.ReadAttr(item, "descr");
            foreach (XmlNode n in item.ChildNodes)
            {
                if (n.Name == "text") listErrors.Add(n.InnerText);
                else if (n.Name == "value") listErrors.Add(new ElementValue { Text = XmlUtils.ReadAttr(n, "select") });
                else if (n.Name == "link") listErrors.Add(new ElementLink { Link = XmlUtils.ReadAttr(n, "path") });
            }
        }

        /// <summary>
        /// A rule read from the Schematron of an XSD: the assert's test and its usch:error, whose
        /// text parts, value-of selects and path become the items of listErrors.
        /// </summary>
        public ShematronItemEdit(XmlNode assert, XmlNode error, int nRule, string path, string rootPref, IEditorPanel editor)
        {
            Number = nRule;
            Test = XmlUtils.ReadAttr(assert, "test");
            Descr = (error ?? assert).InnerText.Trim();
            if (error == null) return;
            string link = XmlUtils.ReadAttr(error, "path", true);
            if (link != null) listErrors.Add(new ElementLink { Link = link });
            foreach (XmlNode n in error.ChildNodes)
            {
                if (n.NodeType == XmlNodeType.Text) listErrors.Add(n.Value);
                else if (n.Attributes != null && n.Attributes["select"] != null) listErrors.Add(new ElementValue { Text = n.Attributes["select"].Value });
            }
        }

        /// <summary>
        /// The parts of the error text with what the check found put in: the value for ElementValue,
        /// the element for ElementLink (its link text when none was found).
        /// </summary>
        public void calcFullDescr()
        {
            var parts = new List<object>();
            foreach (object o in listErrors)
            {
                if (o is ElementValue) parts.Add((o as ElementValue).CalcedValue ?? (o as ElementValue).Text);
                else if (o is ElementLink) parts.Add((o as ElementLink).LinkFounded ?? (o as ElementLink).Link);
                else parts.Add(o);
            }
            if (parts.Count == 0) parts.Add(Descr);
            DescrExt = parts.ToArray();
        }

        public void writeToXml(XmlTextWriter w, string tag, string rootPref)
        {
            w.WriteStartElement("item");
            w.WriteAttributeString("number", Number.ToString());
            w.WriteAttributeString("checked", Checked.ToString());
            w.WriteAttributeString("test", Test ?? "");
            w.WriteAttributeString("converted", Converted ?? "");
            w.WriteAttributeString("descr", Descr ?? "");
            foreach (object o in listErrors)
            {
                if (o is string) w.WriteElementString("text", (string)o);
                else if (o is ElementValue) { w.WriteStartElement("value"); w.WriteAttributeString("select", (o as ElementValue).Text); w.WriteEndElement(); }
                else if (o is ElementLink) { w.WriteStartElement("link"); w.WriteAttributeString("path", (o as ElementLink).Link); w.WriteEndElement(); }
            }
            w.WriteEndElement();
        }

        public override string ToString()
        {
            return Number + ": " + Test;
        }
    }
}
