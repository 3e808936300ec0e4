using System;
using System.IO;
using System.Xml;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.fake.boxes;

namespace WpfFormsLib.classes.editor.html
{
    /// <summary>
    /// The extra data of the online form (info.xml): page barcodes, the fields bound to references,
    /// the pairs of fields that make one signed sum (nalpualter), and the form's title from ref.xml.
    /// </summary>
    public static class OnlineGenerator2
    {
        public static void writeBarcodes(XmlTextWriter w, EditorPanel2018 editor)
        {
            w.WriteStartElement("barcodes");
            editor.processNodesAndElementsIncludeTemplates(u =>
            {
                if (u is BarcodeFake) { w.WriteStartElement("barcode"); w.WriteAttributeString("code", (u as BarcodeFake).TagName); w.WriteEndElement(); }
            });
            w.WriteEndElement();
        }

        public static void writeRefAtribsPaths(XmlTextWriter w, EditorPanel2018 editor)
        {
            w.WriteStartElement("refatribs");
            editor.processNodesAndElementsIncludeTemplates(u =>
            {
                var f = u as IFakeAttrib;
                if (f != null && !string.IsNullOrWhiteSpace(f.RefText))
                {
                    w.WriteStartElement("item"); w.WriteAttributeString("tag", f.TagName); w.WriteAttributeString("ref", f.RefText); w.WriteEndElement();
                }
            });
            w.WriteEndElement();
        }

        /// <summary>
        /// The fields with an Id "nalpualter1_X" / "nalpualter2_X": one sum X written with a sign
        /// (PanelLight.setNalPuAlter).
        /// </summary>
        public static void writeNalPuAlter(XmlTextWriter w, EditorPanel2018 editor)
        {
            w.WriteStartElement("nalpualter");
            editor.processNodesAndElementsIncludeTemplates(u =>
            {
                var f = u as IFakeAttrib;
                if (f != null && f.Id != null && f.Id.StartsWith("nalpualter"))
                {
                    w.WriteStartElement("item"); w.WriteAttributeString("id", f.Id); w.WriteAttributeString("tag", f.TagName); w.WriteEndElement();
                }
            });
            w.WriteEndElement();
        }

        /// <summary>The title of the form with this KND and version in CU\ref.xml, or null.</summary>
        public static string getTitleFromRefXml(string knd, string ver)
        {
            string fn = Path.Combine(engineLib.getFull_CU_pathOnly(), "ref.xml");
            if (!File.Exists(fn)) return null;
            var doc = new XmlDocument();
            doc.Load(fn);
            foreach (XmlNode n in doc.DocumentElement.SelectNodes("//*[@knd]"))
            {
                if (n.Attributes["knd"].Value == knd && (n.Attributes["version"]?.Value ?? "") == ver)
                    return n.Attributes["title"]?.Value;
            }
            return null;
        }
    }
}
