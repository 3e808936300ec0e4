/*
 * Rewrites an imported XML document into a new one with a different root and namespace set, unless
 * the document already contains the newer namespace string, in which case it is returned
 * unchanged. convert first calls readOldData, which walks the ОДВ-1/ОснованияДНП nodes with XPath
 * into a tree of OsnovanijaDNP, Osnovanie and OUT objects, and saves the Руководитель values in
 * four string fields. writeData then replays that state through an XmlTextWriter, with each nested
 * class writing its own element. Reading must come before writing because the writer uses only
 * those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using WpfFormsLib.forms;
using WpfFormsLib.classes.editor;

namespace WpfFormsLib.classes.interfaces.loaders
{
    class LoaderSzvIsh2019 : IFormLoader
    {
        /// <summary>
        /// Filled by readOldData in source order and read by writeData.
        /// </summary>
        List<OsnovanijaDNP> listOsnovanijaDNP = new List<OsnovanijaDNP>();
        /// <summary>
        /// Руководитель values from the source; each is "" when its node is missing.
        /// </summary>
        string dol;
        string fa;
        string im;
        string ot;

        public XmlDocument convert(XmlDocument docImporting, proc2018_hierar proc1)
        {
            // This is a substring test on the whole serialized XML, so the namespace string
            // appearing anywhere, in an attribute or in text, skips conversion.
            if (docImporting.OuterXml.Contains("http://пф.рф/ВС/СЗВ-ИСХ/2018-11-20")) return docImporting;

            readOldData(docImporting);
            MemoryStream ms = new MemoryStream();
            XmlDocument newXmlDocument = new XmlDocument();
            // With Encoding.UTF8 the writer puts a byte-order mark at the start of the stream.
            XmlTextWriter w = new XmlTextWriter(ms, Encoding.UTF8);
            w.WriteStartDocument();
            writeData(w, proc1);
            w.WriteEndDocument();
            w.Flush(); w.Close();
            // Decoding keeps the byte-order mark as U+FEFF at index 0, and Substring(1) drops it
            // so that LoadXml starts at the XML declaration.
            string s = Encoding.UTF8.GetString(ms.ToArray()).Substring(1);
            newXmlDocument.LoadXml(s);
            return newXmlDocument;
        }

        void writeData(XmlTextWriter w, proc2018_hierar proc1)
        {
            // The namespace declarations come from proc1's own document and the default namespace
            // from proc1.Xmlns, not from the imported file.
            List<NamespaceInfo> listInfo = proc1.readNamespaces(proc1.getDoc());
            w.WriteStartElement("ЭДПФР");
            foreach (NamespaceInfo ni in listInfo)
            {
                // Declarations must be written while the root start tag is still open, before any
                // child element.
                w.WriteAttributeString("xmlns:" + ni.prefix, ni.value);
            }
            w.WriteAttributeString("xmlns", proc1.Xmlns);
            w.WriteStartElement("ОДВ-1");

            // Each ОснованияДНП block is written in the order it was read, ahead of Руководитель.
            foreach (OsnovanijaDNP onDNP in listOsnovanijaDNP)
                onDNP.write(w);

            w.WriteStartElement("Руководитель");
            LoaderSzvOdv2019.writeInner(w, "Должность", dol);
            w.WriteStartElement("ФИО");
            // Prefixed names are written as given, so LoadXml in convert accepts them only if
            // proc1's namespace list declared these prefixes on the root.
            LoaderSzvOdv2019.writeInner(w, "УТ2:Фамилия", fa);
            LoaderSzvOdv2019.writeInner(w, "УТ2:Имя", im);
            LoaderSzvOdv2019.writeInner(w, "УТ2:Отчество", ot);
            w.WriteEndElement();
            w.WriteEndElement();

            // These two calls close ОДВ-1 and the ЭДПФР root, the two elements opened at the
            // start.
            w.WriteEndElement();
            w.WriteEndElement();
        }

        /// <summary>
        /// One ОснованияДНП block, written as its Основание entries followed by the two totals.
        /// </summary>
        class OsnovanijaDNP
        {
            public string stat1;
            public string fakt2;

            public List<Osnovanie> listOsnovanija = new List<Osnovanie>();

            public void write(XmlTextWriter w)
            {
                w.WriteStartElement("ОснованияДНП");
                foreach (Osnovanie o in listOsnovanija) o.write(w);
                LoaderSzvOdv2019.writeInner(w, "ИС2:ВсегоШтат", stat1);
                LoaderSzvOdv2019.writeInner(w, "ИС2:ВсегоФакт", fakt2);
                w.WriteEndElement();
            }
        }
        /// <summary>
        /// One Основание entry: its six text fields are written in their numbered order, then its
        /// ОУТ items.
        /// </summary>
        class Osnovanie
        {
            public string podr1;
            public string prof2;
            public string kolStat3;
            public string kolFakt4;
            public string opis5;
            public string docs6;
            
            public List<OUT> listOuts = new List<OUT>();

            public void write(XmlTextWriter w)
            {
                w.WriteStartElement("Основание");
                LoaderSzvOdv2019.writeInner(w, "ИС2:Подразделение", podr1);
                LoaderSzvOdv2019.writeInner(w, "ИС2:ПрофессияДолжность", prof2);
                LoaderSzvOdv2019.writeInner(w, "ИС2:КоличествоШтат", kolStat3);
                LoaderSzvOdv2019.writeInner(w, "ИС2:КоличествоФакт", kolFakt4);
                LoaderSzvOdv2019.writeInner(w, "ИС2:Описание", opis5);
                LoaderSzvOdv2019.writeInner(w, "ИС2:Документы", docs6);
                foreach (OUT o in listOuts) o.write(w);
                w.WriteEndElement();
            }
        }
        /// <summary>
        /// One ОУТ item, holding the Код and ПозицияСписка texts.
        /// </summary>
        class OUT
        {
            public string kod1;
            public string pos2;

            public void write(XmlTextWriter w)
            {
                w.WriteStartElement("ОУТ");
                LoaderSzvOdv2019.writeInner(w, "Код", kod1);
                LoaderSzvOdv2019.writeInner(w, "ПозицияСписка", pos2);
                w.WriteEndElement();
            }
        }

        void readOldData(XmlDocument docImporting1)
        {
            XmlNamespaceManager nsm = new XmlNamespaceManager(docImporting1.NameTable);

            // Source elements sit in this default namespace, and XPath can match them only through
            // a prefix, hence "a".
            nsm.AddNamespace("a", "http://пф.рф/ВС/СЗВ-ИСХ/2017-01-01");
            nsm.AddNamespace("УТ", "http://пф.рф/унифицированныеТипы/2014-01-01");
            nsm.AddNamespace("АФ", "http://пф.рф/АФ");
            nsm.AddNamespace("АФ2", "http://пф.рф/АФ/2016-06-21");
            nsm.AddNamespace("ВС", "http://пф.рф/ВС/типы/2014-01-01");
            nsm.AddNamespace("ИС", "http://пф.рф/ВС/типыИС/2017-01-01");
            nsm.AddNamespace("РВ", "http://пф.рф/ВС/типыРВ/2014-01-01");


            // The path is relative to the root element; when nothing matches, the list stays empty
            // and no ОснованияДНП is written.
            XmlNodeList nlOsnovanijaDNP = docImporting1.DocumentElement.SelectNodes("a:ОДВ-1/a:ОснованияДНП", nsm);
            foreach (XmlNode nodeDNP in nlOsnovanijaDNP)
            {
                OsnovanijaDNP onDNP = new OsnovanijaDNP();
                onDNP.stat1 = readInner(nodeDNP, "ИС:ВсегоШтат", nsm);
                onDNP.fakt2 = readInner(nodeDNP, "ИС:ВсегоФакт", nsm);
                

                // Unlike ОДВ-1 and ОснованияДНП, the Основание and ОУТ elements are matched in the
                // ИС namespace, not the default one.
                XmlNodeList nlOsnovanija = nodeDNP.SelectNodes("ИС:Основание", nsm);
                foreach (XmlNode nodeOsnovanie in nlOsnovanija)
                {
                    Osnovanie on = new Osnovanie();
                    on.podr1 = readInner(nodeOsnovanie, "ИС:Подразделение", nsm);
                    on.prof2 = readInner(nodeOsnovanie, "ИС:ПрофессияДолжность", nsm);
                    on.kolStat3 = readInner(nodeOsnovanie, "ИС:КоличествоШтат", nsm);
                    on.kolFakt4 = readInner(nodeOsnovanie, "ИС:КоличествоФакт", nsm);
                    on.opis5 = readInner(nodeOsnovanie, "ИС:Описание", nsm);
                    on.docs6 = readInner(nodeOsnovanie, "ИС:Документы", nsm);

                    XmlNodeList nlOUTs = nodeOsnovanie.SelectNodes("ИС:ОУТ", nsm);
                    foreach (XmlNode nodeOUT in nlOUTs)
                    {
                        OUT oui = new OUT();
                        oui.kod1               = readInner(nodeOUT, "ИС:Код", nsm);
                        oui.pos2               = readInner(nodeOUT, "ИС:ПозицияСписка", nsm);
                        on.listOuts.Add(oui);
                    }

                    onDNP.listOsnovanija.Add(on);
                }
                listOsnovanijaDNP.Add(onDNP);
            }

           
            XmlNode nodeRuk = docImporting1.DocumentElement.SelectSingleNode("a:ОДВ-1/a:Руководитель", nsm);
            XmlNode nodeDol = nodeRuk.SelectSingleNode("a:Должность", nsm);
            XmlNode nodeFam = nodeRuk.SelectSingleNode("a:ФИО/УТ:Фамилия", nsm);
            XmlNode nodeNam = nodeRuk.SelectSingleNode("a:ФИО/УТ:Имя", nsm);
            XmlNode nodePat = nodeRuk.SelectSingleNode("a:ФИО/УТ:Отчество", nsm);
            
            // A missing node becomes "", so writeData still writes every Руководитель child, just
            // empty.
            dol = nodeDol == null ? "" : nodeDol.InnerText;
            fa = nodeFam == null ? "" : nodeFam.InnerText;
            im = nodeNam == null ? "" : nodeNam.InnerText;
            ot = nodePat == null ? "" : nodePat.InnerText;
        }

        /// <summary>
        /// Returns the InnerText of the first match for tag, or "" when there is none, so callers
        /// never get null. Nested markup is flattened into concatenated text.
        /// </summary>
        string readInner(XmlNode nodeDNP, string tag, XmlNamespaceManager nsm)
        {
            XmlNode nodeDate = nodeDNP.SelectSingleNode(tag, nsm);
            if (nodeDate == null) return "";
            else return nodeDate.InnerText;
        }

        /// <summary>
        /// Writes the tag with v as content. WriteString escapes markup characters, and an empty or
        /// null v leaves the element without content.
        /// </summary>
        public static void writeInner(XmlTextWriter w, string tag, string v)
        {
            w.WriteStartElement(tag);
            w.WriteString(v);
            w.WriteEndElement();
        }
    }
}
