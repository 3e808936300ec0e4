/*
 * Base for settings classes. A subclass passes a file path, and its public read-write properties
 * are persisted as child elements of a "settings" root, one per property. save writes values in
 * invariant culture, and load converts the text back through PropHelper.getObjectFromString.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CommonLib.util
{
    /// <summary>
    /// Настройки: открытые свойства наследника хранятся в xml-файле, по элементу на свойство.
    /// </summary>
    public abstract class SettHelper
    {
        string fileName;

        protected SettHelper(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// Нет файла - свойства остаются по умолчанию; неизвестные и неверные значения пропускаются.
        /// </summary>
        public void load()
        {
            if (!File.Exists(fileName)) return;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(fileName);
            // Element names are matched to properties of the runtime subclass; text and comment
            // nodes are skipped.
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
            {
                if (!(n is XmlElement)) continue;
                PropertyInfo pi = GetType().GetProperty(n.Name);
                if (pi == null || !pi.CanWrite) continue;
                try
                {
                    // Conversion errors are swallowed, so a bad value leaves that property
                    // unchanged and loading goes on.
                    pi.SetValue(this, PropHelper.getObjectFromString(pi.PropertyType, n.InnerText), null);
                }
                catch (System.Exception)
                {
                }
            }
        }

        public void save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(fileName));
            // Creates any missing folders on the path.
            Directory.CreateDirectory(dir);
            using (XmlTextWriter w = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                XmlUtils.setStandardIndents(w);
                w.WriteStartDocument();
                w.WriteStartElement("settings");
                foreach (PropertyInfo pi in GetType().GetProperties())
                {
                    // Skips properties that load could not restore: read-only, write-only or
                    // indexed.
                    if (!pi.CanRead || !pi.CanWrite || pi.GetIndexParameters().Length > 0) continue;
                    object v = pi.GetValue(this, null);
                    // Null values are omitted, so load later leaves those properties at their
                    // defaults.
                    if (v == null) continue;
                    // Formats numbers in invariant culture, e.g. 1.5 is written as "1.5" even
                    // under a culture that uses a comma.
                    w.WriteElementString(pi.Name, v is System.IFormattable ? ((System.IFormattable)v).ToString(null, System.Globalization.CultureInfo.InvariantCulture) : v.ToString());
                }
                w.WriteEndElement();
                w.WriteEndDocument();
            }
        }
    }
}
