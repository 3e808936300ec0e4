using System;
using System.Globalization;
using System.IO;
using System.Xml;
using MelveLin.util;

namespace csv_parser_lib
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

        public LicenseInfo() { }

        public LicenseInfo(byte[] content)
        {

            var culture = CultureInfo.GetCultureInfo("En-US");
            var doc = new XmlDocument();
            doc.Load(new MemoryStream(content));
            var firstNode = doc.GetElementsByTagName("Period")[0];
            this.From = DateTime.ParseExact(XmlUtil.getAttrValue(firstNode, "From"), "dd.MM.yyyy", culture);
            this.To = DateTime.ParseExact(XmlUtil.getAttrValue(firstNode, "To"), "dd.MM.yyyy", culture);
            this.Product = XmlUtil.getNodeInnerText(doc, "Product", "*", "");
            try
            {
                Edition = XmlUtil.getAttrValue(doc.GetElementsByTagName("Product")[0], "Edition");
            }
            catch { }
            this.AbnSubjIdentifier = XmlUtil.getNodeInnerText(doc, "AbnSubjIdentifier", "*", "");
            this.ExtraInfo = XmlUtil.getNodeInnerText(doc, "ExtraInfo", "*", "");
            this.AbnCode = XmlUtil.getNodeInnerText(doc, "AbnCode", "*", "");
            this.AbnType = XmlUtil.getNodeInnerText(doc, "AbnType", "*", "");
            this.AbnName = XmlUtil.getNodeInnerText(doc, "AbnName", "*", "");
            this.SerialNumber = XmlUtil.getNodeInnerText(doc, "SerialNumber", "*", "");
        }

        public static byte[] transform(byte[] buffer)
        {
            long SEED = 300172;

            for(int i = 0; i < buffer.Length; i++)
            {
                SEED = SEED * 257 % 99991;
                buffer[i] = (byte) (buffer[i] ^ (SEED & 0xFF));
            }

            return buffer;
        }

        public void showLicenseInfo()
        {
            var str = "";
            if (this.To.CompareTo(DateTime.Now.Date) < 0)
            {
                str = "\r\nЛицензия просрочена!";
            }
            engineLib.tell(
            "ЛИЦЕНЗИЯ" +
            "\r\n" +
            "Продукт: " + Product + " " + Edition +
            "\r\n" +
            "Срок действия: с " + From.ToString("dd.MM.yyyy") + " по " + To.ToString("dd.MM.yyyy") +
            "\r\n" +
            "Абонент: " + AbnCode + " " + AbnSubjIdentifier + " " + AbnType + " " + AbnName +
            str
            );
        }
    }
}
