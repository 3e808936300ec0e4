/*
 * Converts an older СЗВ-ИСХ XML document into the newer layout. convert returns the input
 * unchanged when it already mentions the 2018-11-20 namespace. Otherwise readOldData parses the
 * old document into instance fields and a tree of OsnovanijaDNP, Osnovanie and OUT objects.
 * writeData then replays that state through an XmlTextWriter under a new ЭДПФР root. readOldData
 * also stores the namespace manager that getNodeValue needs, so it has to run before any
 * getNodeValue call.
 */
using System;
using System.Text;
using System.Collections.Generic;
using WpfFormsLib.classes.interfaces.loaders;
using System.Xml;
using System.IO;
using WpfFormsLib.classes.editor;
using WpfFormsLib.forms;

namespace LoadersExt
{
    [LoaderAtr("szv_ish_2019")]
    public class LoaderSzvIsh2019 : IFormLoader
    {
        /// <summary>
        /// One entry per ОснованияДНП element of the old document, in document order; writeData
        /// writes them back in that same order.
        /// </summary>
        List<OsnovanijaDNP> listOsnovanijaDNP = new List<OsnovanijaDNP>();
        /// <summary>
        /// Header and manager values; each is "" when its node is absent, because getNodeValue
        /// returns "" for a missing node.
        /// </summary>
        String dol, f, i, o, o_tip, o_koli;
        /// <summary>
        /// Null until readOldData assigns it.
        /// </summary>
        XmlNamespaceManager nsm;
    
        public XmlDocument convert(XmlDocument docImporting, proc2018_hierar proc1)
        {
            // A plain substring test over the whole outer XML, so the namespace string anywhere in
            // the document, text included, counts as already converted.
            if (docImporting.OuterXml.Contains(@"http://пф.рф/ВС/СЗВ-ИСХ/2018-11-20")) return docImporting;
            
            readOldData(docImporting);
           
            MemoryStream memoryStream = new MemoryStream();
            
            XmlDocument doc=new XmlDocument();
            XmlTextWriter w = new XmlTextWriter(memoryStream, Encoding.UTF8);
            w.WriteStartDocument();
            writeData(w, proc1);
            w.WriteEndDocument();
            // Flush pushes the buffered output into the stream before ToArray reads it;
            // MemoryStream.ToArray still works after Close.
            w.Flush();
            w.Close();
            string text1 = Encoding.UTF8.GetString(memoryStream.ToArray());
            // With Encoding.UTF8 the writer emits a byte order mark, which GetString decodes to a
            // leading U+FEFF character; Substring(1) drops it so LoadXml receives text that starts
            // with the declaration.
            text1 = text1.Substring(1);
            doc.LoadXml(text1);
            return doc;
        }

        /// <summary>
        /// Fills listOsnovanijaDNP and the header fields from the old document. Each child that is
        /// missing is stored as "".
        /// </summary>
        private void readOldData(XmlDocument docImporting1)
        {
            XmlNamespaceManager nsmEx = new XmlNamespaceManager(docImporting1.NameTable);
            nsmEx.AddNamespace("СЗВ-ИСХ", "http://пф.рф/ВС/СЗВ-ИСХ/2017-01-01");
            nsmEx.AddNamespace("УТ", "http://пф.рф/унифицированныеТипы/2014-01-01");
            nsmEx.AddNamespace("АФ", "http://пф.рф/АФ");
            nsmEx.AddNamespace("АФ2", "http://пф.рф/АФ/2016-06-21");
            nsmEx.AddNamespace("ВС", "http://пф.рф/ВС/типы/2014-01-01");
            nsmEx.AddNamespace("ИС", "http://пф.рф/ВС/типыИС/2017-01-01");
            nsmEx.AddNamespace("РВ", "http://пф.рф/ВС/типыРВ/2014-01-01");
            nsm = nsmEx;

            // The path takes the СЗВ-ИСХ prefix (getPrefixes), as every read of getNodeValue does.
            // The ИС: children below are looked up with their prefix.
            XmlNodeList nodesDNP = docImporting1.DocumentElement.SelectNodes(getPrefixes("ОДВ-1/ОснованияДНП"), nsmEx);
            // With no matching nodes the list stays empty and writeData emits no ОснованияДНП
            // elements.
            foreach (XmlNode nodeDNP in nodesDNP)
            {
                OsnovanijaDNP odnp =new OsnovanijaDNP();
                odnp.stat1 = readInner(nodeDNP, "ИС:ВсегоШтат", nsmEx);
                odnp.fakt2 = readInner(nodeDNP, "ИС:ВсегоФакт", nsmEx);

                XmlNodeList nodesOsnovanija = nodeDNP.SelectNodes("ИС:Основание", nsmEx);
                foreach (XmlNode nodeOsn in nodesOsnovanija)
                {
                    Osnovanie osn = new Osnovanie();
                    osn.podr1 = readInner(nodeOsn, "ИС:Подразделение", nsmEx);
                    osn.prof2 = readInner(nodeOsn, "ИС:ПрофессияДолжность", nsmEx);
                    osn.kolStat3 = readInner(nodeOsn, "ИС:КоличествоШтат", nsmEx);
                    osn.kolFakt4 = readInner(nodeOsn, "ИС:КоличествоФакт", nsmEx);
                    osn.opis5 = readInner(nodeOsn, "ИС:Описание", nsmEx);
                    osn.docs6 = readInner(nodeOsn, "ИС:Документы", nsmEx);

                    XmlNodeList nodesOUTs = nodeOsn.SelectNodes("ИС:ОУТ", nsmEx);
                    foreach (XmlNode nodeOUT in nodesOUTs)
                    {
                        OUT out1 = new OUT();
                        out1.kod1 = readInner(nodeOUT, "ИС:Код", nsmEx);
                        out1.pos2 = readInner(nodeOUT, "ИС:ПозицияСписка", nsmEx);
                        osn.listOuts.Add(out1);
                    }
                    odnp.listOsnovanija.Add(osn);
                }
                listOsnovanijaDNP.Add(odnp);
            }

            // For example, "ОДВ-1/Тип" is turned into "СЗВ-ИСХ:ОДВ-1/СЗВ-ИСХ:Тип" before the
            // query, while the УТ:-prefixed segments below stay as given.
            o_tip = getNodeValue(docImporting1.DocumentElement, "ОДВ-1/Тип");
            o_koli = getNodeValue(docImporting1.DocumentElement, "ОДВ-1/КоличествоЗЛ");
            dol = getNodeValue(docImporting1.DocumentElement, "ОДВ-1/Руководитель/Должность");
            f = getNodeValue(docImporting1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Фамилия");
            i = getNodeValue(docImporting1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Имя");
            o = getNodeValue(docImporting1.DocumentElement, "ОДВ-1/Руководитель/ФИО/УТ:Отчество");           
        }
        
        class OsnovanijaDNP
        {
            public string stat1;
            public string fakt2;
            public List<Osnovanie> listOsnovanija = new List<Osnovanie>();

            /// <summary>
            /// The Основание children are written first and the two totals after them, in that
            /// order. The ИС2: prefix is part of the element name, so it resolves only through a
            /// declaration among the root's xmlns attributes.
            /// </summary>
            public void write(XmlTextWriter w)
            {
                w.WriteStartElement("ОснованияДНП");
                foreach (Osnovanie osn in listOsnovanija) osn.write(w);
                writeInner(w, "ИС2:ВсегоШтат", stat1);
                writeInner(w, "ИС2:ВсегоФакт", fakt2);
                w.WriteEndElement();
            }
      }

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
          public string kod1;
          public string pos2;

          /// <summary>
          /// Код and ПозицияСписка are unprefixed, so they fall into the default namespace that
          /// writeData sets on the root.
          /// </summary>
          public void write(XmlTextWriter w)
          {
              w.WriteStartElement("ОУТ");
              writeInner(w, "Код", kod1);
              writeInner(w, "ПозицияСписка", pos2);
              w.WriteEndElement();
          }
      }

      #region формирование нового xml

        /// <summary>
        /// An empty v produces an element with no text content rather than no element at all.
        /// </summary>
        public static void writeInner(XmlTextWriter w, string tag, string v)
        {
            w.WriteStartElement(tag);
            w.WriteString(v);
            w.WriteEndElement();
        }

        /// <summary>
        /// The cast to FormProcGeneric throws InvalidCastException when proc1 is another type. The
        /// prefix declarations are copied from that form's document, and the default xmlns comes
        /// from proc1.Xmlns.
        /// </summary>
        void writeData(XmlTextWriter w, proc2018_hierar proc1)
        {
            List<NamespaceInfo> lns=proc1.readNamespaces(((FormProcGeneric)proc1).getDoc());
            
            w.WriteStartElement("ЭДПФР");
            foreach (NamespaceInfo ns in lns)
            {
                w.WriteAttributeString("xmlns:" + ns.prefix, ns.value);
                
            }
            w.WriteAttributeString("xmlns", proc1.Xmlns);
            
            w.WriteStartElement("ОДВ-1");
            writeInner(w, "Тип", o_tip);
            writeInner(w, "КоличествоЗЛ", o_koli);
            
            // The ОснованияДНП blocks are written between КоличествоЗЛ and Руководитель.
            foreach (OsnovanijaDNP odnp in listOsnovanijaDNP) odnp.write(w);
           
            w.WriteStartElement("Руководитель");
            writeInner(w, "Должность", dol);
            w.WriteStartElement("ФИО");
            writeInner(w, "УТ2:Фамилия", f);
            writeInner(w, "УТ2:Имя", i);
            writeInner(w, "УТ2:Отчество", o);
            w.WriteEndElement();
            w.WriteEndElement();
            
            // Closes ОДВ-1; the next WriteEndElement closes ЭДПФР.
            w.WriteEndElement();
            
            w.WriteEndElement();
        }
        #endregion

      #region методы поиска узлов XML
        /// <summary>
        /// Adds "СЗВ-ИСХ:" to every path segment that has no colon. For example,
        /// "ОДВ-1/Руководитель/УТ:Имя" becomes "СЗВ-ИСХ:ОДВ-1/СЗВ-ИСХ:Руководитель/УТ:Имя". Only
        /// the segments that get prefixed are trimmed.
        /// </summary>
        public static string getPrefixes(string s)
        {
            //СЗВ-ИСХ:
            string ns1 = "СЗВ-ИСХ:";

            string[] pathes = s.Split(new char[] { '/' });
            for (int i = 0; i < pathes.Length; i++)
            {
                string sss = pathes[i].Trim();
                if (sss.Contains(":")) continue;
                pathes[i] = ns1 + sss;
            }
            return string.Join("/", pathes);
        }

        public string getNodeValue(XmlNode nBase, string xp1)
        {
            // A null base gives "" instead of a NullReferenceException.
            if (nBase == null) return "";
            string xp2 = getPrefixes(xp1);

            XmlNode node1;
            try
            {
               node1 = nBase.SelectSingleNode(xp2, nsm);
            }
            catch (Exception e)
            {
              string s=e.ToString();
              // The bare throw re-raises XPath errors to the caller with their stack trace intact.
              throw;
            }

            if (node1 == null) return "";
            return node1.InnerText;
        }

        /// <summary>
        /// Runs a relative lookup from the given node with the passed manager rather than the
        /// field, and returns "" when no node matches.
        /// </summary>
        String readInner(XmlNode nodeDNP, string tag, XmlNamespaceManager nsm)
        {
            XmlNode nodeST = nodeDNP.SelectSingleNode(tag, nsm);
            if(nodeST==null) return "";

            return nodeST.InnerText;
        }

      #endregion
    }
}
