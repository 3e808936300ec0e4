/*
 * Adapts the inherited XML generator by overriding its node builders. The file node gets КодНО and
 * a fixed ТипИнф. The document node gets a СвОтпр sender block for the local organization. The
 * signer node gets a ПрПодп code, position, personal INN and, when isUP holds, warrant details
 * taken from stored representative abonents. The transport override edits the base's finished XML,
 * removing СвНП and moving any СвПредДок under СвЗвл. A failed representative lookup, or a
 * representative without a warrant date, aborts generation with an exception.
 */
using System;
using System.Collections.Generic;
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
    class Generator_ZVLRPOK_508 : FNSFormatXMLGenerator
    {
        public Generator_ZVLRPOK_508(CourierExtDocForm form, CourierDocument document) : base(form, document)
        {
        }

        /// <summary>
        /// Adds КодНО, read from the form's tax-agency text box, and a fixed ТипИнф to the file
        /// node the base produced.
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
        /// The sender variant inside СвОтпр depends on the local organization's code length. 12
        /// characters give ОтпрФЛ with ИННФЛ and ФИО. 10 characters give ОтпрЮЛ with ИННЮЛ, КПП and
        /// the name. Other lengths leave СвОтпр empty.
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
            return base.generateSenderNode(xml, senderAbn);
        }

        //Генерируем для ИТ
        protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            // All changes below are made on the XML the base has already fully built.
            XmlDocument xml = base.generateXMLForTransport1(npAbn, senderAbn, podpisAbnEntry);

            // Expects Файл/Документ/СвНП in the base output and removes it.
            XmlNode fake = xml.SelectSingleNode("Файл/Документ/СвНП");
            fake.ParentNode.RemoveChild(fake);

            // СвПредДок is never created here. When the base emitted one, the first is moved to be
            // the last child of Файл/Документ/СвЗвл; otherwise the document is left unchanged.
            if (xml.GetElementsByTagName("СвПредДок").Count != 0)
            {
                fake = xml.GetElementsByTagName("СвПредДок")[0];
                fake.ParentNode.RemoveChild(fake);
                xml.SelectSingleNode("Файл/Документ/СвЗвл").AppendChild(fake);
            }
            return xml;
        }

        /// <summary>
        /// The base signer node gets ПрПодп recalculated, Должн swapped for ДолжнПодп from
        /// ExtInfo/Должность, and ИННФЛ from ExtInfo/ИННФЛ. Both values are trimmed, so these ext
        /// properties must be non-null.
        /// </summary>
        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode signerNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);

            signerNode = getPrPodp(signerNode, podpisAbnEntry);

            if (XmlUtil.getAttrValue(signerNode, "Должн") != null) signerNode.Attributes.RemoveNamedItem("Должн");
            XmlUtil.setAttrValueIfNull(signerNode, "ДолжнПодп", senderAbn.getExtProperty("ExtInfo/Должность").Trim());
            XmlUtil.setAttrValueIfNull(signerNode, "ИННФЛ", senderAbn.getExtProperty("ExtInfo/ИННФЛ").Trim());

            // isUP decides whether warrant details are written. The representative's INN then
            // comes from getNPAbonent, not from the combo box.
            if (isUP(form, podpisAbnEntry))
            {
                CourierAbonent restrictedNpAbon = getNPAbonent();
                List<CourierAbonent> npAbns;
                // With an empty КПП field, every non-deleted, non-blocked ПредстЛицо abonent whose
                // code equals that INN qualifies.
                if (string.IsNullOrEmpty(form.kppTextBox.getValue()))
                {
                    npAbns = CourierAbonent.getAll<CourierAbonent>("ABN_CODE=@param1 AND ABN_TYPE='ПредстЛицо' AND ABN_DELETED=0 AND ABN_BLOCKED=0", "ABN_ID", restrictedNpAbon.code);
                }
                else
                {
                    // With a КПП entered, candidates are kept only on an exact match of their КПП
                    // ext property. If none match, those whose КПП is the literal "000000000" are
                    // used instead. For example, candidates A (КПП equal to the entry) and B (the
                    // zero literal) give [A]; with only B stored the result is [B].
                    List<CourierAbonent> tmpNpAbns = CourierAbonent.getAll<CourierAbonent>("ABN_CODE=@param1 AND ABN_TYPE='ПредстЛицо' AND ABN_DELETED=0 AND ABN_BLOCKED=0", "ABN_ID", restrictedNpAbon.code);
                    npAbns = new List<CourierAbonent>();
                    foreach (CourierAbonent ab in tmpNpAbns)
                    {
                        if (ab.getExtProperty("КПП") == form.kppTextBox.getValue())
                        {
                            npAbns.Add(ab);
                        }
                    }
                    if (npAbns.Count == 0)
                    {
                        foreach (CourierAbonent ab in tmpNpAbns)
                        {
                            if (ab.getExtProperty("КПП") == "000000000")
                            {
                                npAbns.Add(ab);
                            }
                        }
                    }
                }

                // No exact match and no fallback leaves the list empty, which stops generation
                // with an exception naming the INN.
                if (npAbns.Count == 0)
                {
                    string errorMsg = "Не обнаружен абонент (Представляемое Лицо) с ИНН " + restrictedNpAbon.code;
                    throw new Exception(errorMsg);
                }
                XmlElement warrant = xml.CreateElement("СвПред");
                XmlUtil.setAttrValueIfNull(warrant, "НаимДов", "Доверенность");
                // The last abonent in the list supplies the warrant, and a missing number is
                // written as "БН". Every candidate shares the queried code, so the INN in the
                // missing-date message is the same one.
                string warrantNumber = npAbns[npAbns.Count - 1].getExtProperty("WarrantNum");
                if (string.IsNullOrEmpty(warrantNumber)) warrantNumber = "БН";
                XmlUtil.setAttrValueIfNull(warrant, "НомерДов", warrantNumber);
                string warrantDate = npAbns[npAbns.Count - 1].getExtProperty("WarrantFromDate");
                // A missing warrant date is not defaulted; it aborts generation.
                if (string.IsNullOrEmpty(warrantDate))
                {
                    throw new Exception("Предположительно, данные доверенности для представляемого лица с ИНН " + npAbns[0].code + " не заполнены!");
                }

                XmlUtil.setAttrValueIfNull(warrant, "ДатаДов", warrantDate);
                signerNode.AppendChild(warrant);
            }

            CourierCheckBox currentAccountantSign = (form as form1110017_508).ifAccountantSignNeed;

            return signerNode;
        }

        /// <summary>
        /// ПрПодп is "2" when the taxpayer code from Utils.getNpAbonent has 10 characters and "1"
        /// otherwise. It becomes "3" when a combo entry after the first is selected or
        /// isAddOwnWarrantNeeded is true. The "3" test reads the combo box, while the warrant block
        /// in generateSignerNode depends on isUP.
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
        /// Removes ПрПодп and writes "4" unless showPrPodp is false, which leaves the node with no
        /// ПрПодп at all.
        /// </summary>
        private XmlNode getBuhPrPodp(XmlNode node, bool showPrPodp = true)
        {
            XmlNode res = node;
            res.Attributes.RemoveNamedItem("ПрПодп");
            if (showPrPodp) SetAttrValueIfNull(res, "ПрПодп", "4");
            return res;
        }

        /// <summary>
        /// Only the value is tested, whatever the name suggests. Null or empty values are skipped;
        /// otherwise a new attribute is appended. Callers remove any old attribute first so only
        /// one remains.
        /// </summary>
        static void SetAttrValueIfNull(XmlNode node, string attrName, string attrValue)
        {
            if (string.IsNullOrEmpty(attrValue)) return;

            XmlAttribute newAttr = node.OwnerDocument.CreateAttribute(attrName);
            newAttr.Value = attrValue;
            node.Attributes.Append(newAttr);
        }

        /// <summary>
        /// Builds a chief-accountant signer with ПрПодп "4", a fixed ДолжнПодп and the sender's
        /// ИННФЛ. Every ФИО child has its attributes cleared and refilled from the sender's
        /// *NameBuh ext properties. The node is attached to the first Документ element rather than
        /// returned.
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

            // This warrant follows the combo box rather than isUP. НаимДов is read from the
            // selected abonent's "value" property, and int.Parse throws if the item value is not
            // numeric.
            if (form.npComboBox.SelectedIndex > 0)
            {
                int abn_id = int.Parse((form.npComboBox.SelectedItem as TextAndValueItem).value);
                CourierAbonent selectedNPAbonent = CourierAbonent.get<CourierAbonent>("ABN_ID=@param1", abn_id);
                XmlElement warrant = xml.CreateElement("СвПред");
                XmlUtil.setAttrValueIfNull(warrant, "НаимДов", selectedNPAbonent.getExtProperty("value"));
                XmlUtil.setAttrValueIfNull(warrant, "НомерДов", selectedNPAbonent.getExtProperty("WarrantNum"));
                XmlUtil.setAttrValueIfNull(warrant, "ДатаДов", selectedNPAbonent.getExtProperty("WarrantFromDate"));
                signerNode.AppendChild(warrant);
            }

            // Requires a Документ element to exist; the accountant signer is appended as its last
            // child.
            XmlNode node1 = xml.GetElementsByTagName("Документ")[0];
            node1.AppendChild(signerNode);
        }
    }
}
