/*
 * Converts an older XML form into the newer layout. A document already in the newer namespace is
 * returned as is. Otherwise readOldData copies Тип, the ОснованияДНП groups and the Руководитель
 * data into fields and nested helper classes, and writeData re-emits them under new prefixes. The
 * output root takes its namespace declarations and default namespace from proc1, and is built in a
 * memory stream, then reparsed into a new XmlDocument. readOldData must run before writeData,
 * because the writer only reads instance state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using WpfFormsLib.classes.editor;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.interfaces.loaders
{
    public class LoaderSzvOdv2019 : IFormLoader
    {
        /// <summary>
        /// These hold the text of Должность and the three ФИО parts of Руководитель, or empty
        /// strings when absent; readOldData sets them and writeData writes them.
        /// </summary>
        String dol;
        String fa;
        String im;
        String ot;

        public XmlDocument convert(XmlDocument docImporting, proc2018_hierar proc1)
        {
            // A plain substring test on the whole serialised document; a match returns the same
            // instance unchanged.
            if (docImporting.OuterXml.Contains("http://пф.рф/ВС/ОДВ-1/2017-12-25")) return docImporting;

            readOldData(docImporting);

            MemoryStream memoryStream = new MemoryStream();
            XmlDocument ret = new XmlDocument();
            // Encoding.UTF8 emits a byte-order mark, which GetString keeps as a leading U+FEFF
            // character; the Substring(1) below removes it so LoadXml accepts the text.
            XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
            xmlWriter.WriteStartDocument();

            writeData(xmlWriter, proc1);

            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();

            // ToArray still works after Close has disposed the memory stream, and the Flush above
            // puts every buffered byte in it.
            String sXml = Encoding.UTF8.GetString(memoryStream.ToArray()).Substring(1);
            ret.LoadXml(sXml);

            return ret;
        }

        /// <summary>
        /// Text of the old Тип element; when absent it stays empty and is still written as an empty
        /// Тип element.
        /// </summary>
        String tip_sved = "";
        /// <summary>
        /// In-memory copy of one ОснованияДНП group; write emits its Основание entries before the
        /// two totals.
        /// </summary>
        class OsnovanijaDNP
        {
            public List<Osnovanie> listOsnovanija = new List<Osnovanie>();
            public String stat1;
            public String fakt2;

            public void write(XmlTextWriter w)
            {
                w.WriteStartElement("ОснованияДНП");
                foreach (Osnovanie os in listOsnovanija) os.write(w);
                writeInner(w, "ИС2:ВсегоШтат", stat1);
                writeInner(w, "ИС2:ВсегоФакт", fakt2);
                w.WriteEndElement();
            }
        }
        /// <summary>
        /// One Основание entry: six text fields written in fixed order, followed by its ОУТ
        /// children.
        /// </summary>
        class Osnovanie
        {
            public List<OUT> listOuts = new List<OUT>();
            public String podr1;
            public String prof2;
            public String kolStat3;
            public String kolFakt4;
            public String opis5;
            public String docs6;

            public void write(XmlTextWriter w)
            {
                w.WriteStartElement("Основание");
                writeInner(w, "ИС2:Подразделение", podr1);
                writeInner(w, "ИС2:ПрофессияДолжность", prof2);
                writeInner(w, "ИС2:КоличествоШтат", kolStat3);
                writeInner(w, "ИС2:КоличествоФакт", kolFakt4);
                writeInner(w, "ИС2:Описание", opis5);
                writeInner(w, "ИС2:Документы", docs6);
                foreach (OUT out1 in listOuts) out1.write(w);
                w.WriteEndElement();
            }
        }
        class OUT
        {
            public String kod1;
            public String pos2;

            public void write(XmlTextWriter w)
            {
                w.WriteStartElement("ОУТ");
                writeInner(w, "Код", kod1);
                writeInner(w, "ПозицияСписка", pos2);
                w.WriteEndElement();
            }
        }



        /// <summary>
        /// Each readOldData call appends to this list and never clears it, so one instance holds
        /// groups from every document it has converted.
        /// </summary>
        List<OsnovanijaDNP> listOsnovanijaDNP = new List<OsnovanijaDNP>();
        void readOldData(XmlDocument docImporting1)
        {
            // These prefixes serve only the XPath queries below; the output uses its own prefixes,
            // such as ИС2 and УТ2, declared from proc1.
            XmlNamespaceManager nsm = new XmlNamespaceManager(docImporting1.NameTable);
            nsm.AddNamespace("a", "http://пф.рф/ВС/ОДВ-1/2017-01-01");
            nsm.AddNamespace("УТ", "http://пф.рф/унифицированныеТипы/2014-01-01");
            nsm.AddNamespace("АФ", "http://пф.рф/АФ");
            nsm.AddNamespace("АФ2", "http://пф.рф/АФ/2016-06-21");
            nsm.AddNamespace("ВС", "http://пф.рф/ВС/типы/2014-01-01");
            nsm.AddNamespace("ИС", "http://пф.рф/ВС/типыИС/2017-01-01");
            nsm.AddNamespace("РВ", "http://пф.рф/ВС/типыРВ/2014-01-01");

            // All paths start below the document element, so ОДВ-1 must be a direct child of the
            // root.
            XmlNode nodeTip = docImporting1.DocumentElement.SelectSingleNode("a:ОДВ-1/a:Тип", nsm);
            if (nodeTip != null) tip_sved = nodeTip.InnerText;
            XmlNodeList nodeOsnDNPs = docImporting1.DocumentElement.SelectNodes("a:ОДВ-1/a:ОснованияДНП", nsm);
            foreach (XmlNode nodeOsnDNP in nodeOsnDNPs)
            {
                OsnovanijaDNP osnDNP = new OsnovanijaDNP();
                osnDNP.stat1 = readInner(nodeOsnDNP, "ИС:ВсегоШтат", nsm);
                osnDNP.fakt2 = readInner(nodeOsnDNP, "ИС:ВсегоФакт", nsm);
                // An empty match list just yields a group with no entries, and readInner turns a
                // missing child into an empty string, so every field is still written.
                XmlNodeList nodeOsns = nodeOsnDNP.SelectNodes("ИС:Основание", nsm);
                foreach (XmlNode nodeOsn in nodeOsns)
                {
                    Osnovanie os = new Osnovanie();
                    os.podr1 = readInner(nodeOsn, "ИС:Подразделение", nsm);
                    os.prof2 = readInner(nodeOsn, "ИС:ПрофессияДолжность", nsm);
                    os.kolStat3 = readInner(nodeOsn, "ИС:КоличествоШтат", nsm);
                    os.kolFakt4 = readInner(nodeOsn, "ИС:КоличествоФакт", nsm);
                    os.opis5 = readInner(nodeOsn, "ИС:Описание", nsm);
                    os.docs6 = readInner(nodeOsn, "ИС:Документы", nsm);
                    XmlNodeList nodeOUTS = nodeOsn.SelectNodes("ИС:ОУТ", nsm);
                    foreach (XmlNode nodeOUT in nodeOUTS)
                    {
                        OUT out1 = new OUT();
                        out1.kod1 = readInner(nodeOUT, "ИС:Код", nsm);
                        out1.pos2 = readInner(nodeOUT, "ИС:ПозицияСписка", nsm);
                        os.listOuts.Add(out1);
                    }
                    osnDNP.listOsnovanija.Add(os);
                }
                listOsnovanijaDNP.Add(osnDNP);
            }

            XmlNode nodeDol = docImporting1.DocumentElement.SelectSingleNode("a:ОДВ-1/a:Руководитель", nsm);
            // The name parts sit under ФИО in the УТ prefix, while Должность sits directly under
            // Руководитель.
            XmlNode nodeDol2 = nodeDol.SelectSingleNode("a:Должность", nsm);
            XmlNode nodeF1 = nodeDol.SelectSingleNode("a:ФИО/УТ:Фамилия", nsm);
            XmlNode nodeF2 = nodeDol.SelectSingleNode("a:ФИО/УТ:Имя", nsm);
            XmlNode nodeF3 = nodeDol.SelectSingleNode("a:ФИО/УТ:Отчество", nsm);
             dol = (nodeDol2 == null) ? "" : nodeDol2.InnerText;
             fa = (nodeF1 == null) ? "" : nodeF1.InnerText;
             im = (nodeF2 == null) ? "" : nodeF2.InnerText;
             ot = (nodeF3 == null) ? "" : nodeF3.InnerText;
        }
        /// <summary>
        /// Returns the InnerText of the first match, or an empty string when the path finds
        /// nothing.
        /// </summary>
        String readInner(XmlNode nodeDNP, String tag, XmlNamespaceManager nsm)
        {
            XmlNode nodeI = nodeDNP.SelectSingleNode(tag, nsm);
            if (nodeI == null) return "";
            else return nodeI.InnerText;
        }

        void writeData(XmlTextWriter w, proc2018_hierar proc1)
        {
            // Each namespace that proc1 reads from its own document becomes an xmlns:prefix
            // attribute on the root, followed by the default namespace, so the prefixed tags
            // written later resolve against these declarations.
            List<NamespaceInfo> listIn = proc1.readNamespaces(proc1.getDoc());

            w.WriteStartElement("ЭДПФР");

            foreach (NamespaceInfo ni in listIn)
            {
                w.WriteAttributeString("xmlns:" + ni.prefix, ni.value);
            }
            w.WriteAttributeString("xmlns", proc1.Xmlns);

            w.WriteStartElement("ОДВ-1");
            writeInner(w, "Тип", tip_sved);
            foreach (OsnovanijaDNP osnovanijaDNP1 in listOsnovanijaDNP) osnovanijaDNP1.write(w);

            //Элемент Руководитель входит в Группу атрибутов ГРП_РКВЗ  Группы элементов Документ
            w.WriteStartElement("Руководитель");
            writeInner(w, "Должность", dol);
            w.WriteStartElement("ФИО");
            writeInner(w, "УТ2:Фамилия", fa);
            writeInner(w, "УТ2:Имя", im);
            writeInner(w, "УТ2:Отчество", ot);
            w.WriteEndElement();
            w.WriteEndElement();


            // Closes ОДВ-1; the next call closes the ЭДПФР root.
            w.WriteEndElement();

            w.WriteEndElement();
        }
        /// <summary>
        /// Static so the nested helper classes, which hold no loader reference, can call it.
        /// </summary>
        public static void writeInner(XmlTextWriter w, String tag, String v)
        {
            w.WriteStartElement(tag);
            w.WriteString(v);
            w.WriteEndElement();
        }
    }
}
