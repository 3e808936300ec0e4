// MelveLin.sf.SFFileParser: reads the header data of an invoice file (ON_SFAKT) or a corrective
// invoice file (ON_KORSFAKT) of the SF exchange - written for the 019 imports, which are its only callers.
using System;
using System.IO;
using System.Xml;

using MelveLin.util;

namespace MelveLin.sf {

    /// <summary>
    /// Разбор заголовка файла Счета-Фактуры (КСФ): ИдФайл, версия формата, КНД, номера и даты, продавец и покупатель.
    /// </summary>
    public class SFFileParser {

        /// <summary>
        /// Участник (продавец / покупатель) из блока ИдСв
        /// </summary>
        public class Participant {
            /// <summary>
            /// Fields default to "" so a missing block leaves empty strings rather than null.
            /// </summary>
            public string INN = "";
            public string KPP = "";
            public string Name = "";
        }

        public string IdFile = "";
        public string Version = "";
        public string KND = "";
        public string DocNumber = "";
        public string DocDate = "";
        public string KSFDocNumber = "";
        public string KSFDocDate = "";
        public string Description = "";
        public Participant Sender = new Participant();
        public Participant Recipient = new Participant();

        /// <summary>
        /// Fills every field from the XML at construction. It throws on invalid XML, on a root
        /// other than Файл, on a missing Документ, and when neither СвСчФакт nor СвКСчФ is present.
        /// </summary>
        public SFFileParser(string filename, byte[] content) {
            var xml = new XmlDocument();
            try {
                xml.Load(new MemoryStream(content));
            } catch (Exception ex) {
                throw new Exception("Файл " + filename + " не является корректным XML-документом: " + ex.Message);
            }
            XmlElement root = xml.DocumentElement;
            if (root.Name != "Файл")
                throw new Exception("Файл " + filename + " не является файлом Счета-Фактуры (нет тэга Файл)");
            // XmlElement.GetAttribute returns "" for an absent attribute.
            IdFile = root.GetAttribute("ИдФайл");
            Version = root.GetAttribute("ВерсФорм");

            XmlNode docNode = XmlUtil.getFirstSubnodeByTag(root, "Документ");
            if (docNode == null)
                throw new Exception("Не найден тэг Документ в файле " + filename);
            KND = XmlUtil.getAttrValue(docNode, "КНД");

            XmlNode sfNode = XmlUtil.getFirstSubnodeByTag(docNode, "СвСчФакт");
            // A plain invoice fills DocNumber and DocDate and leaves the KSF fields empty.
            if (sfNode != null) {
                DocNumber = XmlUtil.getAttrValue(sfNode, "НомерСчФ");
                DocDate = XmlUtil.getAttrValue(sfNode, "ДатаСчФ");
                Description = "Счет-фактура № " + DocNumber + " от " + DocDate;
            } else {
                sfNode = XmlUtil.getFirstSubnodeByTag(docNode, "СвКСчФ");
                if (sfNode == null)
                    throw new Exception("Не найден ни тэг СвСчФакт, ни СвКСчФ в файле " + filename);
                KSFDocNumber = XmlUtil.getAttrValue(sfNode, "НомерКСчФ");
                KSFDocDate = XmlUtil.getAttrValue(sfNode, "ДатаКСчФ");
                // For a corrective invoice, DocNumber and DocDate come from the nested original
                // СчФ when present; otherwise they stay empty.
                XmlNode origNode = XmlUtil.getFirstSubnodeByTag(sfNode, "СчФ");
                if (origNode != null) {
                    DocNumber = XmlUtil.getAttrValue(origNode, "НомерСчФ");
                    DocDate = XmlUtil.getAttrValue(origNode, "ДатаСчФ");
                }
                Description = "Корректировочный счет-фактура № " + KSFDocNumber + " от " + KSFDocDate;
            }
            // Seller and buyer are read from whichever node matched, invoice or corrective.
            Sender = parseParticipant(XmlUtil.getFirstSubnodeByTag(sfNode, "СвПрод"));
            Recipient = parseParticipant(XmlUtil.getFirstSubnodeByTag(sfNode, "СвПокуп"));
        }

        /// <summary>
        /// Prefers the legal-entity block СвЮЛ and falls back to the individual block СвФЛ. A
        /// missing node, ИдСв or both blocks yields an all-empty participant.
        /// </summary>
        private static Participant parseParticipant(XmlNode node) {
            var p = new Participant();
            XmlNode idSv = node == null ? null : XmlUtil.getFirstSubnodeByTag(node, "ИдСв");
            if (idSv == null) return p;
            XmlNode ul = XmlUtil.getFirstSubnodeByTag(idSv, "СвЮЛ");
            if (ul != null) {
                p.INN = XmlUtil.getAttrValue(ul, "ИННЮЛ");
                p.KPP = XmlUtil.getAttrValue(ul, "КПП");
                p.Name = XmlUtil.getAttrValue(ul, "НаимОрг");
            } else {
                XmlNode fl = XmlUtil.getFirstSubnodeByTag(idSv, "СвФЛ");
                if (fl == null) return p;
                p.INN = XmlUtil.getAttrValue(fl, "ИННФЛ");
                XmlNode fio = XmlUtil.getFirstSubnodeByTag(fl, "ФИОИП");
                if (fio != null)
                    p.Name = (XmlUtil.getAttrValue(fio, "Фамилия") + " " + XmlUtil.getAttrValue(fio, "Имя") + " " + XmlUtil.getAttrValue(fio, "Отчество")).Trim();
            }
            return p;
        }
    }
}
