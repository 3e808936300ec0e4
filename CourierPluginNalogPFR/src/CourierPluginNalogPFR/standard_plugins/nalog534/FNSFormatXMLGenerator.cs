/*
 * Builds the FNS transport XML for a document form and names the document file after it.
 * generateXMLForTransport resolves the taxpayer from the form, takes the local organization as
 * sender and resolves the signer. It stores the signer and a fresh file identifier in fields.
 * generateXMLForTransport1 then assembles Файл, Документ, СвНП, the form's own fields and
 * Подписант, in that order. The virtual node builders are hooks that subclasses override;
 * UTFormatXMLGenerator adds ОГРН to a legal-entity taxpayer node. The identifier must be set
 * before the Файл node is built, because generateFileNode and the final file name both read it.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using MelveLin.engine;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.nalog534
{
    /// <summary>
    /// Генератор транспортного XML документов ФНС формата 5.0x:
    /// Файл(ИдФайл, ВерсПрог, ВерсФорм) / Документ(КНД, ДатаДок, КодНО) / СвНП, поля формы, Подписант.
    /// Имя файла документа - ИдФайл + ".xml".
    /// </summary>
    public class FNSFormatXMLGenerator : BasicFormatXMLGenerator
    {
        protected CourierExtDocForm form;
        protected CourierDocument document;
        /// <summary>
        /// Set by generateXMLForTransport on each call and read by generateFileNode for ИдФайл and
        /// by generateXMLForTransport1 for document.filename, so the attribute and the file name
        /// always carry the same value.
        /// </summary>
        protected string idFile;
        /// <summary>Подписант из справочника "Физлица" (null - руководитель организации).</summary>
        protected CourierRefEntry podpisAbnEntry;
        /// <summary>Подписанту-представителю добавляется СвПред с наименованием документа (доверенность).</summary>
        protected bool isSignerNaimDocNodeNeeded = false;
        /// <summary>Адрес НП в сведениях о налогоплательщике.</summary>
        protected bool isNPAddressNeeded = false;

        /// <summary>
        /// Only stores the form and the document; nothing is read from the form until
        /// generateXMLForTransport runs.
        /// </summary>
        public FNSFormatXMLGenerator(CourierExtDocForm form, CourierDocument document)
        {
            this.form = form;
            this.document = document;
        }

        public override XmlDocument generateXMLForTransport()
        {
            CourierAbonent npAbn = getNPAbonent();
            CourierAbonent senderAbn = CourierEngine.Instance.LocalOrganization;
            // Kept in a field as well as passed on, so overridden builders can see the signer.
            podpisAbnEntry = getSignerEntry();
            // A new GUID is made on every call, so generating twice for the same document gives
            // two different identifiers and file names.
            idFile = GenerateIdFile(form);
            return generateXMLForTransport1(npAbn, senderAbn, podpisAbnEntry);
        }

        /// <summary>Налогоплательщик, выбранный в форме (0 - текущая организация).</summary>
        protected CourierAbonent getNPAbonent()
        {
            // Int32.Parse throws FormatException when the selected item's value is not an integer;
            // index 0 or a non-TextAndValueItem falls through to the local organization.
            if (form.npComboBox.SelectedIndex > 0 && form.npComboBox.SelectedItem is TextAndValueItem)
                return AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", Int32.Parse((form.npComboBox.SelectedItem as TextAndValueItem).value));
            return CourierEngine.Instance.LocalOrganization;
        }

        /// <summary>Подписант, выбранный в форме (0 - руководитель текущей организации).</summary>
        protected virtual CourierRefEntry getSignerEntry()
        {
            // The item's value is the key into the "Физлица" reference; returning null means the
            // head of the sending organization signs, as generateSignerNode shows.
            if (form.signerComboBox.SelectedIndex > 0 && form.signerComboBox.SelectedItem is TextAndValueItem)
                return CourierEngine.Instance.Reference.get((form.signerComboBox.SelectedItem as TextAndValueItem).value, "Физлица");
            return null;
        }

        /// <summary>Идентификатор отправителя: ИНН+КПП для ЮЛ, ИНН для ФЛ.</summary>
        public static string getSenderId(CourierAbonent abn)
        {
            // A code of exactly 10 characters is treated as a legal entity and gets its КПП
            // appended; any other length stands alone. Example: code 7701234567 with КПП 770101001
            // gives 7701234567770101001.
            return abn.code + (abn.code.Length == 10 ? abn.getExtProperty("КПП") : "");
        }

        /// <summary>Префикс_A_K_O_ГГГГММДД_GUID: A, K - код НО получателя, O - отправитель.</summary>
        public virtual string GenerateIdFile(CourierExtDocForm form)
        {
            // The one recipient code fills both code positions. Example: with tax code 7700 the
            // identifier is the prefix, then 7700_7700_, the sender id, today's date as yyyyMMdd
            // and a dashed GUID; no underscore is added after the prefix itself.
            string taxCode = form.taxAgency.getValue();
            return form.FileNamePrefix + taxCode + "_" + taxCode + "_" + getSenderId(CourierEngine.Instance.LocalOrganization) + "_" +
                DateTime.Now.ToString("yyyyMMdd") + "_" + Guid.NewGuid().ToString();
        }

        protected virtual XmlNode generateFileNode(CourierExtDocForm form, XmlDocument xml)
        {
            XmlNode fileNode = xml.CreateElement("Файл");
            XmlUtil.setAttrValue(fileNode, "ИдФайл", idFile);
            // Trim drops the joining space when either the product name or the version is empty.
            XmlUtil.setAttrValue(fileNode, "ВерсПрог", (GenericArmEngine.ProductName + " " + GenericArmEngine.ProductVersion).Trim());
            XmlUtil.setAttrValue(fileNode, "ВерсФорм", form.DocVersion);
            return fileNode;
        }

        protected virtual XmlNode generateDocNode(XmlDocument xml)
        {
            XmlNode docNode = xml.CreateElement("Документ");
            XmlUtil.setAttrValue(docNode, "КНД", form.DocCode);
            // ДатаДок is the generation date in dd.MM.yyyy, not a date entered in the form.
            XmlUtil.setAttrValue(docNode, "ДатаДок", DateTime.Now.ToString("dd.MM.yyyy"));
            // Same tax code that GenerateIdFile puts into the identifier.
            XmlUtil.setAttrValue(docNode, "КодНО", form.taxAgency.getValue());
            return docNode;
        }

        /// <summary>КПП налогоплательщика: из поля формы, иначе из свойств абонента.</summary>
        protected virtual string getNPKpp(CourierAbonent npAbn)
        {
            string kpp = form.kppTextBox.Text.Trim();
            // A non-blank form value wins; only a blank field falls back to the abonent's КПП
            // property.
            return kpp != "" ? kpp : npAbn.getExtProperty("КПП");
        }

        protected virtual XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = xml.CreateElement("СвНП");
            // Same builder as the sender node, differing only in the element names passed.
            np.AppendChild(SetNPNode(xml, npAbn, getNPKpp(npAbn), "НПЮЛ", "НПФЛ"));
            // Off by default; a subclass sets isNPAddressNeeded to add АдрРФ after the taxpayer
            // element.
            if (isNPAddressNeeded)
                np.AppendChild(SetAddress(xml, npAbn, "АдрРФ"));
            return np;
        }

        /// <summary>Узел ЮЛ (НаимОрг, ИННЮЛ, КПП) или ФЛ (ИННФЛ, ФИО) по длине ИНН абонента.</summary>
        public XmlNode SetNPNode(XmlDocument xml, CourierAbonent abn, string kpp, string ulTag, string flTag)
        {
            XmlNode node;
            // Legal entity versus individual is decided only by code length: exactly 10 selects
            // ulTag, anything else selects flTag.
            if (abn.code.Length == 10)
            {
                node = xml.CreateElement(ulTag);
                XmlUtil.setAttrValue(node, "НаимОрг", abn.Name);
                XmlUtil.setAttrValue(node, "ИННЮЛ", abn.code);
                // The kpp argument is used only on this branch, so a КПП given for an individual
                // is ignored.
                XmlUtil.setAttrValue(node, "КПП", kpp);
            }
            else
            {
                node = xml.CreateElement(flTag);
                XmlUtil.setAttrValue(node, "ИННФЛ", abn.code);
                // The individual's name comes from the abonent's ExtInfo name fields via
                // ION501Generator.
                node.AppendChild(ION501Generator.GetFIONode(xml, abn, "ФИО"));
            }
            return node;
        }

        protected virtual XmlNode generateSenderNode(XmlDocument xml, CourierAbonent senderAbn)
        {
            XmlNode sender = xml.CreateElement("СвОтпр");
            // Sender КПП comes only from the abonent property; unlike the taxpayer's, it cannot be
            // overridden in the form.
            sender.AppendChild(SetNPNode(xml, senderAbn, senderAbn.getExtProperty("КПП"), "ОтпрЮЛ", "ОтпрФЛ"));
            return sender;
        }

        /// <summary>Подписант: ПрПодп 1 - руководитель, 2 - представитель; ФИО подписанта; должность руководителя.</summary>
        protected virtual XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode signer = xml.CreateElement("Подписант");
            bool up = isUP(form, podpisAbnEntry);
            // 2 when isUP holds (another taxpayer chosen or a reference signer set), otherwise 1.
            XmlUtil.setAttrValue(signer, "ПрПодп", up ? "2" : "1");
            // With no reference signer, the sender's head signs: Должн is written from
            // ExtInfo/Должность when non-blank, and ФИО comes from the sender abonent.
            if (podpisAbnEntry == null)
            {
                string position = senderAbn.getExtProperty("ExtInfo/Должность").Trim();
                if (position != "") XmlUtil.setAttrValue(signer, "Должн", position);
                signer.AppendChild(ION501Generator.GetFIONode(xml, senderAbn, "ФИО"));
            }
            else
                signer.AppendChild(ION501Generator.GetFIONode(xml, podpisAbnEntry, "ФИО"));
            // СвПред/НаимДок is added only when the signer is a representative and the subclass
            // flag is set. Example: taxpayer index 0 with a reference signer makes up true, but
            // with the flag false no СвПред appears.
            if (up && isSignerNaimDocNodeNeeded)
                XmlUtil.setAttrValue(XmlUtil.AppendNode(signer, "СвПред", null), "НаимДок", "Доверенность");
            return signer;
        }

        /// <summary>Файл/Документ/СвНП, поля формы, Подписант.</summary>
        protected virtual XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlDocument xml = new XmlDocument();
            // The declaration has to be the first child, so it is appended before the Файл root.
            xml.AppendChild(xml.CreateXmlDeclaration("1.0", "windows-1251", null));
            XmlNode fileNode = generateFileNode(form, xml);
            xml.AppendChild(fileNode);
            XmlNode docNode = generateDocNode(xml);
            fileNode.AppendChild(docNode);
            docNode.AppendChild(generateNPNode(form, xml, npAbn));
            // The form writes its own fields into Документ at this point, so they land between
            // СвНП and Подписант in the output order.
            form.generateXMLForTransport(docNode);
            docNode.AppendChild(generateSignerNode(form, xml, senderAbn, podpisAbnEntry));
            // This is the only place that renames the document; callers compare the name before
            // and after to remove the previous file.
            document.filename = idFile + ".xml";
            return xml;
        }

        /// <summary>Подписант из справочника (не руководитель) подписывает по доверенности, которая прикладывается к документам.</summary>
        public static bool isAddWarrantToMyDocs(CourierRefEntry podpisAbnEntry)
        {
            // Any reference signer counts as signing under a warrant; null stands for the
            // organization's head.
            return podpisAbnEntry != null;
        }

        /// <summary>Уполномоченный представитель: выбран другой НП или подписант по доверенности.</summary>
        public static bool isUP(CourierExtDocForm form, CourierRefEntry podpisAbnEntry)
        {
            // Either condition alone is enough: choosing a taxpayer other than index 0 makes the
            // signer a representative even when the head signs.
            return form.npComboBox.SelectedIndex > 0 || isAddWarrantToMyDocs(podpisAbnEntry);
        }

        /// <summary>Адрес абонента (ExtInfo/Address) в узле с заданным именем.</summary>
        public static XmlNode SetAddress(XmlDocument xml, CourierAbonent abn, string tagName)
        {
            XmlNode adr = xml.CreateElement(tagName);
            setIfNotEmpty(adr, "Индекс", abn.getExtProperty("ExtInfo/Address/Index"));
            setIfNotEmpty(adr, "КодРегион", abn.getExtProperty("ExtInfo/Address/RegionCode"));
            // Type and name are joined with a space and trimmed, so a missing type leaves just the
            // name, and both missing leave the attribute out.
            setIfNotEmpty(adr, "Район", (abn.getExtProperty("ExtInfo/Address/DistrictType") + " " + abn.getExtProperty("ExtInfo/Address/District")).Trim());
            // The city is stored as a key into the "Cities" reference; Город takes the entry's
            // Value, or is omitted when no entry is found.
            CourierRefEntry city = CourierEngine.Instance.Reference.get(abn.getExtProperty("ExtInfo/Address/City"), "Cities");
            setIfNotEmpty(adr, "Город", city == null ? "" : city.Value);
            setIfNotEmpty(adr, "НаселПункт", (abn.getExtProperty("ExtInfo/Address/LocalityType") + " " + abn.getExtProperty("ExtInfo/Address/Locality")).Trim());
            setIfNotEmpty(adr, "Улица", (abn.getExtProperty("ExtInfo/Address/StreetType") + " " + abn.getExtProperty("ExtInfo/Address/Street")).Trim());
            setIfNotEmpty(adr, "Дом", abn.getExtProperty("ExtInfo/Address/House"));
            setIfNotEmpty(adr, "Корпус", abn.getExtProperty("ExtInfo/Address/Corp"));
            setIfNotEmpty(adr, "Кварт", abn.getExtProperty("ExtInfo/Address/Apartment"));
            return adr;
        }

        private static void setIfNotEmpty(XmlNode node, string name, string value)
        {
            // Null, empty and whitespace-only values add no attribute; other values are written
            // trimmed.
            if (!string.IsNullOrEmpty(value) && value.Trim() != "") XmlUtil.setAttrValue(node, name, value.Trim());
        }
    }

    /// <summary>
    /// Генератор документов "УТ" (уведомления, сообщения): НПЮЛ с ОГРН, телефон и ИНН подписанта.
    /// </summary>
    public class UTFormatXMLGenerator : FNSFormatXMLGenerator
    {
        /// <summary>Дополнительные сведения абонента или подписанта (телефон, ИНН ФЛ, ОГРН).</summary>
        public class AbnExtData
        {
            public string Phone { get; set; }
            public string InnFl { get; set; }
            public string Ogrn { get; set; }

            public AbnExtData(CourierRefEntry podpisAbnEntry)
            {
                // Built from a reference entry: the ИНН and ОГРН columns, with null mapped to
                // empty; there is no phone source, so Phone stays empty.
                InnFl = podpisAbnEntry.getColumnValue("ИНН") ?? "";
                Ogrn = podpisAbnEntry.getColumnValue("ОГРН") ?? "";
                Phone = "";
            }

            public AbnExtData(CourierAbonent abn)
            {
                // Built from an abonent: each value is the trimmed ExtInfo property.
                Phone = abn.getExtProperty("ExtInfo/PhoneNumber").Trim();
                InnFl = abn.getExtProperty("ExtInfo/ИННФЛ").Trim();
                Ogrn = abn.getExtProperty("ExtInfo/OGRN").Trim();
            }
        }

        public UTFormatXMLGenerator(CourierExtDocForm form, CourierDocument document) : base(form, document) { }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = base.generateNPNode(form, xml, npAbn);
            // Only the legal-entity branch gets ОГРН; for an individual the НПЮЛ lookup returns
            // null and the node stays as the base built it.
            XmlNode ul = np.SelectSingleNode("НПЮЛ");
            if (ul != null)
                XmlUtil.setAttrValue(ul, "ОГРН", new AbnExtData(npAbn).Ogrn);
            return np;
        }
    }

    /// <summary>
    /// Генератор документов "УТ", которые подает и физлицо: налогоплательщик-ФЛ (ИНН из 12 цифр) пишется в НПФЛ.
    /// </summary>
    public class UTFLFormatXMLGenerator : UTFormatXMLGenerator
    {
        public UTFLFormatXMLGenerator(CourierExtDocForm form, CourierDocument document) : base(form, document) { }

        /// <summary>Налогоплательщик формы - физлицо.</summary>
        public bool IsTaxpayerFL
        {
            // Exactly 12 characters counts as an individual. Each access re-reads the form's
            // taxpayer selection, which queries the database when another taxpayer is chosen.
            get { return getNPAbonent().code.Length == 12; }
        }
    }
}
