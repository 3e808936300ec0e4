/*
 * Adapts the inherited XML generator by overriding its node builders. The file node gets the
 * tax-office code and a fixed ТипИнф. The document node gets a СвОтпр sender block for the local
 * organization. The signer node gets a ПрПодп code, position, personal INN and, when a
 * representative is chosen in the combo box, warrant details. The transport override takes the
 * base's finished XML, removes СвНП, and keeps, creates or drops СвПредДок depending on the form's
 * pvdoc choice. Members that read pvdoc or the accountant checkbox cast the form to
 * form1110017_507.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using MelveLin.util;

namespace CourierPluginCustomForms.generators
{
    class Generator_ZVLRPOK_507 : FNSFormatXMLGenerator
    {
        public Generator_ZVLRPOK_507(CourierExtDocForm form, CourierDocument document) : base(form, document)
        {
        }

        /// <summary>
        /// Starts from the base file node, then adds КодНО exactly as typed in the form's
        /// tax-agency text box and a fixed ТипИнф value.
        /// </summary>
        protected override XmlNode generateFileNode(CourierExtDocForm form, XmlDocument xml)
        {
            XmlNode fileNode = base.generateFileNode(form, xml);
            string taxAgency = this.form.taxAgency.textBox.Text;
            XmlUtil.setAttrValueIfNull(fileNode, "КодНО", taxAgency);
            XmlUtil.setAttrValueIfNull(fileNode, "ТипИнф", "ЭСНДСТСНП");
            return fileNode;
        }

        /// <summary>
        /// СвОтпр is appended before its content is decided, and the local organization's code
        /// length picks the variant. With 12 characters it holds ОтпрФЛ with ИННФЛ and a ФИО child.
        /// With 10 characters it holds ОтпрЮЛ with ИННЮЛ, the КПП ext property and the organization
        /// name. Any other length leaves СвОтпр empty.
        /// </summary>
        protected override XmlNode generateDocNode(XmlDocument xml)
        {
            XmlNode docNode = base.generateDocNode(xml);
            XmlElement otpr = docNode.OwnerDocument.CreateElement("СвОтпр");  
            docNode.AppendChild(otpr);
            if (CourierEngine.Instance.LocalOrganization.code.Length == 12)
            {
                XmlElement fromPersone = otpr.OwnerDocument.CreateElement("ОтпрФЛ");
                XmlUtil.setAttrValueIfNull(fromPersone, "ИННФЛ", CourierEngine.Instance.LocalOrganization.code);
                otpr.AppendChild(fromPersone);
                XmlNode fioNode = ION501Generator.GetFIONode(docNode.OwnerDocument, CourierEngine.Instance.LocalOrganization, "ФИО");
                fromPersone.AppendChild(fioNode);
            }
            if (CourierEngine.Instance.LocalOrganization.code.Length == 10)
            {
                XmlElement fromOrg = otpr.OwnerDocument.CreateElement("ОтпрЮЛ");
                XmlUtil.setAttrValueIfNull(fromOrg, "ИННЮЛ", CourierEngine.Instance.LocalOrganization.code);
                XmlUtil.setAttrValueIfNull(fromOrg, "КПП", CourierEngine.Instance.LocalOrganization.getExtProperty("КПП"));
                XmlUtil.setAttrValueIfNull(fromOrg, "НаимОрг", CourierEngine.Instance.LocalOrganization.Name);
                otpr.AppendChild(fromOrg);
            }
            return docNode;
        }

        protected override XmlNode generateSenderNode(XmlDocument xml, CourierAbonent senderAbn)
        {
            XmlNode senderNode = base.generateSenderNode(xml, senderAbn);
            return senderNode;
        }

        //Генерируем для ИТ
        protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            // The base builds the whole document first; everything below edits that result in
            // place.
            XmlDocument xml = base.generateXMLForTransport1(npAbn, senderAbn, podpisAbnEntry);

            // Expects Файл/Документ/СвНП to exist in the base output and removes it from this
            // document.
            XmlNode fake = xml.SelectSingleNode("Файл/Документ/СвНП");
            fake.ParentNode.RemoveChild(fake);
        
            
            // Only pvdoc's third option (index 2) keeps СвПредДок; the form must be a
            // form1110017_507 for this cast to succeed.
            if (((form1110017_507)form).pvdoc.SelectedIndex == 2)
            {
               
                if(xml.GetElementsByTagName("СвПредДок").Count == 0)
                {
                    //Генерация ноды СвПредДок если не нашли
                    xml.GetElementsByTagName("СвЗвл")[0].AppendChild(xml.CreateElement("СвПредДок"));
                }
                else { 
                    // An existing СвПредДок is detached from wherever the base put it and
                    // re-appended as the last child of Файл/Документ/СвЗвл. For example, a
                    // СвПредДок nested deeper in the document ends up directly under СвЗвл.
                    fake = xml.GetElementsByTagName("СвПредДок")[0];
                    fake.ParentNode.RemoveChild(fake);
                    xml.SelectSingleNode("Файл/Документ/СвЗвл").AppendChild(fake);
                }
            }else {
                //удалили нод если нет значения
                fake = xml.GetElementsByTagName("СвПредДок")[0];
                // Any other option removes СвПредДок when the base emitted one.
                if (fake != null) fake.ParentNode.RemoveChild(fake);
            }
            return xml;
        }

        /// <summary>
        /// The signer node is refined in steps: getPrPodp recalculates ПрПодп, Должн is replaced by
        /// ДолжнПодп from the sender's ExtInfo/Должность, and ИННФЛ comes from ExtInfo/ИННФЛ. Both
        /// ext properties are trimmed, so they must not be null.
        /// </summary>
        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode signerNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);

            signerNode = getPrPodp(signerNode, podpisAbnEntry);

            if (XmlUtil.getAttrValue(signerNode, "Должн") != null) signerNode.Attributes.RemoveNamedItem("Должн");
            XmlUtil.setAttrValueIfNull(signerNode, "ДолжнПодп", senderAbn.getExtProperty("ExtInfo/Должность").Trim());
            XmlUtil.setAttrValueIfNull(signerNode, "ИННФЛ", senderAbn.getExtProperty("ExtInfo/ИННФЛ").Trim());

            // Any combo entry after the first counts as a chosen representative. Its value string
            // is parsed as an abonent ID (int.Parse throws on non-numeric text) and that abonent
            // is loaded. A СвПред element is then added with a fixed НаимДов and the abonent's
            // WarrantNum and WarrantFromDate.
            if (form.npComboBox.SelectedIndex > 0)
            {
                int abn_id = int.Parse((form.npComboBox.SelectedItem as TextAndValueItem).value);
                CourierAbonent selectedNPAbonent = CourierAbonent.get<CourierAbonent>("ABN_ID=@param1", abn_id);
                XmlElement warrant = xml.CreateElement("СвПред");
                XmlUtil.setAttrValueIfNull(warrant, "НаимДов", "Доверенность");
                XmlUtil.setAttrValueIfNull(warrant, "НомерДов", selectedNPAbonent.getExtProperty("WarrantNum"));
                XmlUtil.setAttrValueIfNull(warrant, "ДатаДов", selectedNPAbonent.getExtProperty("WarrantFromDate"));
                signerNode.AppendChild(warrant);
            }

            CourierCheckBox currentAccountantSign = (form as form1110017_507).ifAccountantSignNeed;

            return signerNode;
        }

        /// <summary>
        /// Replaces ПрПодп: "2" when the taxpayer from Utils.getNpAbonent has a 10-character code,
        /// otherwise "1". "3" overrides both when a combo representative is selected or
        /// isAddOwnWarrantNeeded returns true. For example, a 12-character code, nothing selected
        /// and no extra warrant gives "1".
        /// </summary>
        private XmlNode getPrPodp(XmlNode node, CourierRefEntry podpisAbnEntry)
        {
            XmlNode res = node;
            res.Attributes.RemoveNamedItem("ПрПодп");
            string prPodpValue = "";
            CourierAbonent npAbonent = Utils.getNpAbonent(form);
            ComitaLogger.info("получили нп " + npAbonent.Name);
            prPodpValue = npAbonent.code.Length == 10 ? "2" : "1";
            bool addWarrantNeeded = CourierAbonentNP.isAddOwnWarrantNeeded(CourierEngine.Instance.LocalOrganization, podpisAbnEntry);
            bool withWarrant = (form.npComboBox.SelectedIndex > 0) || addWarrantNeeded;
            if (withWarrant) prPodpValue = "3";
            SetAttrValueIfNull(res, "ПрПодп", prPodpValue);
            return res;
        }

        /// <summary>
        /// Clears ПрПодп and sets it to "4" unless showPrPodp is false, in which case the node is
        /// left without ПрПодп.
        /// </summary>
        private XmlNode getBuhPrPodp(XmlNode node, bool showPrPodp = true)
        {
            XmlNode res = node;
            res.Attributes.RemoveNamedItem("ПрПодп");
            if (showPrPodp) SetAttrValueIfNull(res, "ПрПодп", "4");
            return res;
        }

        /// <summary>
        /// Despite the name, only the value is checked. A null or empty value leaves the node
        /// untouched; otherwise an attribute with that name and value is appended.
        /// </summary>
        static void SetAttrValueIfNull(XmlNode node, string attrName, string attrValue)
        {
            if (string.IsNullOrEmpty(attrValue)) return;

            XmlAttribute newAttr = node.OwnerDocument.CreateAttribute(attrName);
            newAttr.Value = attrValue;
            node.Attributes.Append(newAttr);
        }

        /// <summary>
        /// Builds a chief-accountant signer with ПрПодп "4" and a fixed ДолжнПодп. Each ФИО child
        /// is stripped of its attributes and refilled from the sender's LastNameBuh, FirstNameBuh
        /// and MiddleNameBuh properties. Instead of returning the node, the method appends it to
        /// the document itself.
        /// </summary>
        private void generateBuhSingerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode signerNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);

            signerNode = getBuhPrPodp(signerNode);

            if (XmlUtil.getAttrValue(signerNode, "Должн") != null) signerNode.Attributes.RemoveNamedItem("Должн");
            XmlUtil.setAttrValueIfNull(signerNode, "ДолжнПодп", "Главный бухгалтер");
            XmlUtil.setAttrValueIfNull(signerNode, "ИННФЛ", senderAbn.getExtProperty("ExtInfo/ИННФЛ").Trim());

            foreach (XmlNode node in signerNode.ChildNodes)
                if (node.Name == "ФИО")
                {
                    node.Attributes.RemoveAll();
                    XmlUtil.setAttrValueIfNull(node, "Фамилия", senderAbn.getExtProperty("ExtInfo/LastNameBuh").Trim());
                    XmlUtil.setAttrValueIfNull(node, "Имя", senderAbn.getExtProperty("ExtInfo/FirstNameBuh").Trim());
                    XmlUtil.setAttrValueIfNull(node, "Отчество", senderAbn.getExtProperty("ExtInfo/MiddleNameBuh").Trim());
                }

            if (form.npComboBox.SelectedIndex > 0)
            {
                int abn_id = int.Parse((form.npComboBox.SelectedItem as TextAndValueItem).value);
                CourierAbonent selectedNPAbonent = CourierAbonent.get<CourierAbonent>("ABN_ID=@param1", abn_id);
                XmlElement warrant = xml.CreateElement("СвПред");
                // Here НаимДов comes from the representative's "value" ext property rather than
                // from fixed text.
                XmlUtil.setAttrValueIfNull(warrant, "НаимДов", selectedNPAbonent.getExtProperty("value"));
                XmlUtil.setAttrValueIfNull(warrant, "НомерДов", selectedNPAbonent.getExtProperty("WarrantNum"));
                XmlUtil.setAttrValueIfNull(warrant, "ДатаДов", selectedNPAbonent.getExtProperty("WarrantFromDate"));
                signerNode.AppendChild(warrant);
            }

            // Requires at least one Документ element; the accountant signer becomes its last
            // child.
            XmlNode node1 = xml.GetElementsByTagName("Документ")[0];
            node1.AppendChild(signerNode);
        }
    }
}
