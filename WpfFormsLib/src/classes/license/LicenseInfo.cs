/*
 * Holds licence details read from an XML buffer. The byte-array constructor parses the From and To
 * dates of the Period element and reads the product, edition, subscriber and serial fields.
 * showLicenseInfo reports these fields in one message and flags a term that has ended. transform
 * is a static XOR pass that changes the buffer in place and returns it. Its key stream depends
 * only on position, so applying it twice restores the input.
 */
using System;
using System.IO;
using System.Xml;
using MelveLin;
using System.Xml.Serialization;
using System.Globalization;
using MelveLin.util;

namespace WpfFormsLib.classes.license
{
    public class LicenseInfo
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string Product { get; set; }
        public string Edition { get; set; }
        public string ExtraInfo { get; set; }
        public string AbnCode { get; set; }
        public string AbnName { get; set; }
        public string AbnSubjIdentifier { get; set; }
        public string AbnType { get; set; }
        public string SerialNumber { get; set; }
        public string FileName { get; set; }
        

          
        public LicenseInfo()
         {
             
        }

        public LicenseInfo( byte[] content )
        {
            CultureInfo provider = CultureInfo.GetCultureInfo("En-US");

            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs are not fetched while loading.
            doc.XmlResolver = null;
            doc.Load( new MemoryStream(content) );


            XmlNode node = doc.GetElementsByTagName("Period")[0];
            
            // ParseExact accepts only two-digit day and month and a four-digit year separated by
            // dots. Any other shape throws FormatException.
            From =  DateTime.ParseExact( XmlUtil.getAttrValue( node , "From" ) , "dd.MM.yyyy" , provider );
            To = DateTime.ParseExact(  XmlUtil.getAttrValue( node , "To" ) , "dd.MM.yyyy" , provider );

            Product = XmlUtil.getNodeInnerText( doc,  "Product" , "*" );
            // Edition is optional: any exception while reading it is swallowed, and Edition stays
            // null.
            try
            {
            Edition = XmlUtil.getAttrValue(doc.GetElementsByTagName("Product")[0], "Edition");
            }
            catch
            {
            }
            
            AbnSubjIdentifier = XmlUtil.getNodeInnerText( doc , "AbnSubjIdentifier" , "*" );
            ExtraInfo = XmlUtil.getNodeInnerText(doc, "ExtraInfo", "*");

            AbnCode = XmlUtil.getNodeInnerText( doc , "AbnCode" , "*" );
            AbnType = XmlUtil.getNodeInnerText( doc , "AbnType" , "*" );
            AbnName = XmlUtil.getNodeInnerText( doc , "AbnName" , "*" );
            SerialNumber = XmlUtil.getNodeInnerText(doc, "SerialNumber", "*");
        }

        public static byte[] transform(byte[] buffer)
        {
            // Each byte advances rand to rand*257 mod 99991 and XORs with its low 8 bits. For the
            // first byte, 300172*257 = 77144204, mod 99991 gives 51143, so the key byte is 199.
            long rand = 300172;
            for (int i = 0; i < buffer.Length; i++)
            {
                rand = ((rand) * 257) % 99991;

                buffer[i] = (byte)(buffer[i] ^ (byte)(rand & 0xff));
            }
            return buffer;
        }

        public void showLicenseInfo()
        {

            string s = "";
            // Only an end date strictly before today counts as expired, so a licence ending today
            // is still shown as valid.
            if (To.CompareTo(DateTime.Now.Date) < 0)
                s = "\r\n" + "Лицензия просрочена!";
            engineLib.tell("ЛИЦЕНЗИЯ"
                + "\r\n" + "Продукт: " + Product + " " + Edition
                + "\r\n" + "Срок действия: с " + From.ToString("dd.MM.yyyy") + " по " + To.ToString("dd.MM.yyyy")
                + "\r\n" + "Абонент: " + AbnCode + " " + AbnSubjIdentifier + " " + AbnType + " " + AbnName
                + s
                );

            
        }
    }
}
