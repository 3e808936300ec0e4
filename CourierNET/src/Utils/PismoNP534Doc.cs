/*
 * Builds a taxpayer's free-form letter to the tax office. The constructor sets КНД, format 5.01
 * and the program version. The base generateXml then calls fillDocumentNode, which writes its
 * parts in a fixed order: recipient code, optional letter number, payer with address, optional
 * sender, signer, and finally the text with attachment names. payerInfo and signerInfo must be set
 * before generating, while senderInfo may be null. The 5.03 subclass changes only the format
 * version.
 */
using System.Collections.Generic;
using System.Xml;
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.nalog534.Documents
{
    /// <summary>
    /// Обращение налогоплательщика в НО (письмо в свободной форме, файл IU_OBRNP_...), формат 5.01:
    /// Документ (КодНО получателя, номер обращения) / СвНП (НПЮЛ или НПФЛ с адресом) / СвОтпр / Подписант /
    /// Обращение (текст письма и имена приложенных файлов).
    /// </summary>
    public class PismoNP534Doc : Document534Base
    {
        /// <summary>
        /// Each name becomes one ПрилФайл element in list order. An empty list writes no attachment
        /// elements.
        /// </summary>
        public List<string> attachments = new List<string>();
        public string LetterNumber = "";
        public string TaxCode = "";
        public string LetterText = "";
        public AbonentInfo payerInfo;
        public AbonentInfo senderInfo;
        public AbonentInfo signerInfo;

        public PismoNP534Doc()
        {
            knd = "1166102";
            formatVersion = "5.01";
            // Trim removes the separating space when either the product name or the version is
            // empty.
            softwareVersion = (GenericArmEngine.ProductName + " " + GenericArmEngine.ProductVersion).Trim();
        }

        protected override void fillDocumentNode(XmlElement docNode)
        {
            XmlUtil.setAttrValue(docNode, "КодНО", TaxCode);
            // The letter number is written only when it is not the empty string.
            if (LetterNumber != "")
                XmlUtil.setAttrValue(docNode, "НомОбр", LetterNumber);
            XmlElement np = docNode.AppendNode("СвНП");
            // payerInfo must be set. The element name is chosen by its INN length: НПЮЛ for an
            // organization, НПФЛ for an individual.
            XmlElement payer = payerInfo.appendAbonentInfoXML(np, "НПЮЛ", "НПФЛ");
            // The address goes inside the payer element just created, not inside СвНП.
            appendAddress(payer, payerInfo.address);
            if (senderInfo != null)
                appendAddress(senderInfo.appendAbonentInfoXML(docNode.AppendNode("СвОтпр"), "ОтпрЮЛ", "ОтпрФЛ"), senderInfo.address);
            // The signer block is always written, so signerInfo must be set.
            appendSigner(docNode.AppendNode("Подписант"));
            XmlElement letter = docNode.AppendNode("Обращение");
            letter.AppendNode("ТекстОбр", LetterText);
            foreach (string file in attachments)
                XmlUtil.setAttrValue(letter.AppendNode("ПрилФайл"), "ИмяФайла", file);
        }

        /// <summary>Подписант: признак (1 - руководитель, 2 - представитель), должность, ФИО из имени подписанта.</summary>
        protected virtual void appendSigner(XmlElement signer)
        {
            // With no extra info, ПрПодп is 1 and Должн is omitted.
            AbonentInfo.SignerExtraInfo extra = signerInfo.signerExtraInfo ?? new AbonentInfo.SignerExtraInfo();
            XmlUtil.setAttrValue(signer, "ПрПодп", extra.signType.ToString());
            if (!string.IsNullOrEmpty(extra.position))
                XmlUtil.setAttrValue(signer, "Должн", extra.position);
            // At most three parts are taken, and the last one keeps any remainder. For example, "A
            // B C D" gives Фамилия A, Имя B and Отчество "C D". Repeated spaces are dropped as
            // empty entries.
            string[] fio = (signerInfo.name ?? "").Trim().Split(new[] { ' ' }, 3, System.StringSplitOptions.RemoveEmptyEntries);
            XmlElement fioNode = signer.AppendNode("ФИО");
            XmlUtil.setAttrValue(fioNode, "Фамилия", fio.Length > 0 ? fio[0] : "");
            XmlUtil.setAttrValue(fioNode, "Имя", fio.Length > 1 ? fio[1] : "");
            // Отчество is written only when the name has a third part.
            if (fio.Length > 2)
                XmlUtil.setAttrValue(fioNode, "Отчество", fio[2]);
        }

        /// <summary>Адрес в РФ участника (АдрРФ); без адреса - ничего.</summary>
        protected void appendAddress(XmlElement node, AbonentInfo.Address address)
        {
            // A null address writes nothing. A non-null one always produces an АдрРФ element, even
            // if every field is empty.
            if (address == null)
                return;
            XmlElement adr = node.AppendNode("АдрРФ");
            setIfNotEmpty(adr, "Индекс", address.postIndex);
            setIfNotEmpty(adr, "КодРегион", address.regionCode);
            setIfNotEmpty(adr, "Район", address.rajon);
            setIfNotEmpty(adr, "Город", address.city);
            setIfNotEmpty(adr, "НаселПункт", address.town);
            setIfNotEmpty(adr, "Улица", address.street);
            setIfNotEmpty(adr, "Дом", address.houseNum);
            setIfNotEmpty(adr, "Корпус", address.buildingNum);
            setIfNotEmpty(adr, "Кварт", address.appartmentNum);
        }

        private static void setIfNotEmpty(XmlNode node, string name, string value)
        {
            // Null and empty values are both skipped, so the attribute is simply absent.
            if (!string.IsNullOrEmpty(value))
                XmlUtil.setAttrValue(node, name, value);
        }
    }

    /// <summary>
    /// Обращение налогоплательщика в формате 5.03 (с даты настройки NPLetter/Date503): номер обращения необязателен.
    /// </summary>
    public class PismoNP534Doc_503 : PismoNP534Doc
    {
        public PismoNP534Doc_503()
        {
            // Generation and the other fields are inherited unchanged; only the version string
            // differs.
            formatVersion = "5.03";
        }
    }
}
