/*
 * Round-trips a named text item through XML: write emits an item element whose name attribute and
 * text the XmlNode constructor reads back.
 */
using System.Xml;

namespace WpfFormsLib.classes.editor
{
    public class JavaItem
    {
        public JavaItem()
        {
            
        }

        public JavaItem(XmlNode n)
        {
            // The node must carry a name attribute, since a missing one makes the indexer return
            // null and reading Value then throws.
            Name= n.Attributes["name"].Value;
            Text =n.InnerText;
        }

        public string Name { get; set; }
        public string Text { get; set; }
        

        public void write(XmlTextWriter w)
        {
            w.WriteStartElement("item");
            w.WriteAttributeString("name", Name);
            w.WriteString(Text);
            w.WriteEndElement();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
