/*
 * Finds schema files by form code and version through xdesc/lifespan.xml next to the application.
 * The constructor loads the document once, and only when the file exists. getShema then runs an
 * XPath query against it and returns a path inside xdesc, or null when the file was absent or no
 * span matched.
 */
using System;
using System.IO;
using System.Xml;
using CommonLib;

namespace WpfFormsLib.classes {

    /// <summary>
    /// сроки действия форматов (lifespan.xml)
    /// </summary>
    public class Lifespan {

        private string dirXdesc;
        private XmlDocument doc;

        public Lifespan() {
            dirXdesc = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xdesc");
            string fileName = Path.Combine(dirXdesc, "lifespan.xml");
            if (File.Exists(fileName)) {
                doc = new XmlDocument();
                // With XmlResolver null, external resources referenced by the file are not fetched
                // while loading.
                doc.XmlResolver = null;
                doc.Load(fileName);
            }
        }

        // путь к схеме для указанного КНД и версии
        public string getShema(string knd, string ver) {
            if (doc == null) return null;
            // For code 1151001 and version 5.01 the query is lifespans/span[@code='1151001' and
            // @ver='5.01'], and the first matching span is used.
            string xpath = string.Format("lifespans/span[@code='{0}' and @ver='{1}']", knd, ver);
            XmlNode node = doc.DocumentElement.SelectSingleNode(xpath);
            if (node != null) {
                string schema = XmlUtils.ReadAttr(node, "schema");
                string path = Path.Combine(dirXdesc, schema);
                return path;
            }
            return null;
        }
    }
}
