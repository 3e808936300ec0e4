/*
 * Saves a tab-control form as its own XML file and writes a tag pointing to that file into a main
 * XML document. writeAsFile creates or overwrites dir/idFile.xml. It writes a root element with
 * the subclass's index, wraps the body in the union element when there is one, and lets the base
 * write fill it. writeTagToMainFile puts the same file name under the attribute from getAtribName.
 * Call createIdFile before either method, or the file is named "1.xml".
 */
using WpfFormsLib.classes.fake;
using System.Xml;
using WpfFormsLib.forms;
using System.IO;

namespace WpfFormsRes.forms.fns.nds.nds505
{
    public abstract class TabControlNds505 : TabControl1
    {

        string idFile = "1";
        public string IdFile { get { return idFile; } }

        /// <summary>
        /// For example, a prefix of "A" gives "A_100", so the output file becomes "A_100.xml".
        /// </summary>
        public void createIdFile() { idFile = getPrefix() + "_100"; }

        private string resXml = null;
        public string ResXml { get { return resXml; } set { resXml = value; } }
        protected abstract string getPrefix();

        protected abstract string getIndex();
        protected abstract string getAtribName();

        public virtual void writeUnionAtribs(XmlTextWriter w) { }

        public void writeAsFile(string dir, FormProcGeneric proc)
        {
            string path = System.IO.Path.Combine(dir, idFile + ".xml");
            Stream f = new FileStream(path, FileMode.Create);

            XmlTextWriter w = new XmlTextWriter(f, proc.getEncoding());

            w.Formatting = Formatting.Indented;
            w.Indentation = 5;
            w.IndentChar = ' ';
            w.WriteStartDocument();

            w.WriteStartElement("Документъ1");
            w.WriteAttributeString("НомКорр", "0");
            w.WriteAttributeString("Индекс", getIndex());

            if (IsHasUnion)
            {
                w.WriteStartElement(Union);
                writeUnionAtribs(w);
            }

            base.write(w, proc, proc.getStringBuilder());

            if (IsHasUnion) w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndDocument();
            w.Flush();
            w.Close();
        }

        public void writeTagToMainFile(XmlTextWriter w)
        {
            // The tag matches the outer element of the separate file: the union name if there is
            // one, otherwise the first panel's tag.
            string tagName = (IsHasUnion) ? Union : PanelFirst.TagName;
            w.WriteStartElement(tagName);
            w.WriteAttributeString(getAtribName(), idFile + ".xml");
            w.WriteEndElement();
        }
    }
}
