/*
 * Converts an imported XML document to the 5.06 form layout. A document whose root already says
 * ВерсФорм 5.06 is returned as is. Otherwise each Документ child of the root becomes an НДФЛ-2
 * element under one new Файл/Документ root, keeping its НомСпр and НомКорр attributes and its
 * inner XML. The result is built as text and then parsed into a new document.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.interfaces.loaders
{
    public class Loader2Ndfl506 : IFormLoader
    {
        
        public XmlDocument convert(XmlDocument docImporting, proc2018_hierar proc)
        {
            
            XmlAttribute xAttrVersForm = docImporting.DocumentElement.Attributes["ВерсФорм"];
            if (xAttrVersForm == null)
                throw new Exception("В импортируемом документе нет обязательного атрибута ВерсФорм");

            // The same instance comes back here, not a copy, so later changes by the caller affect
            // the imported document.
            if (xAttrVersForm.Value == "5.06")
                return docImporting;

            // Only direct Документ children of the root are selected, so other root attributes and
            // elements are left out of the result.
            XmlNodeList list = docImporting.DocumentElement.SelectNodes("Документ");
            StringBuilder sb = new StringBuilder( "<?xml version='1.0' encoding='windows-1251'?>" );
            sb.Append("<Файл>");
            sb.Append("<Документ>");
            string sXml;
            foreach (XmlNode d0 in list)
            {
                XmlAttribute xaSpr = d0.Attributes["НомСпр"];
                XmlAttribute xaKorr = d0.Attributes["НомКорр"];

                string sNomSpr = "";
                string sNomKorr = "";
                if (xaSpr != null)
                {
                    sNomSpr = string.Format("НомСпр='{0}'",xaSpr.Value);
                }
                if (xaKorr != null)
                {
                    sNomKorr = string.Format("НомКорр='{0}'",xaKorr.Value);
                }
                // A missing attribute gives an empty string, so an element with neither attribute
                // is written with extra spaces only.
                sb.AppendFormat("<НДФЛ-2 {0} {1} >" , sNomSpr, sNomKorr);
                string inner = d0.InnerXml;
                sb.Append(inner);
                sb.Append("</НДФЛ-2>");

            }
            sb.Append("</Документ>");
            sb.Append("</Файл>");

            sXml = sb.ToString();
            XmlDocument doc2 = new XmlDocument();
            doc2.LoadXml(sXml);

            return doc2;
 
           
        }

        

       
            
    }
}
