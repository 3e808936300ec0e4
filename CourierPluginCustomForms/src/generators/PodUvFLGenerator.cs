/*
 * Builds four tax-document XML generators, each subclassing a format-specific base generator and
 * overriding its node hooks. Most overrides call the base method first and then patch the returned
 * node: they add or remove attributes, restructure children, or append extra nodes.
 * Generator_VO_FVBG instead assembles the whole document itself, calling its own hooks in a fixed
 * order. Whether the sender acts as an agent usually comes from npComboBox.SelectedIndex > 0 (a
 * taxpayer other than the first entry is chosen), and some overrides also check a warrant on the
 * signer entry. Those results decide the ПрОтпр, ПрПодп and СвПред values.
 */
using System;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using System.Linq;
using System.Windows.Forms;
using System.Xml;


namespace CourierPluginCustomForms.generators
{
    /// <summary>
    /// Generator for the ЗВЛРПОК form: patches the file, document, sender and signer nodes built by
    /// FNSFormatXMLGenerator, and can add a second, chief-accountant signer node.
    /// </summary>
    class Generator_ZVLRPOK : FNSFormatXMLGenerator
    {
        public Generator_ZVLRPOK(CourierExtDocForm form, CourierDocument document) : base(form, document) { }

        protected override XmlNode generateFileNode(CourierExtDocForm form, XmlDocument xml)
        {
            XmlNode fileNode = base.generateFileNode(form, xml);

            // The tax authority code is read straight from the form's tax agency text box, and the
            // information type is fixed for this form.
            string KodNO = this.form.taxAgency.textBox.Text;
            XmlUtil.setAttrValueIfNull(fileNode, "КодНО", KodNO);
            XmlUtil.setAttrValueIfNull(fileNode, "ТипИнф", "ЭСНДСТСНП");
            return fileNode;
        }

        protected override XmlNode generateDocNode(XmlDocument xml)
        {
            XmlNode docNode = base.generateDocNode(xml);
            XmlElement senderNode = docNode.OwnerDocument.CreateElement("СвОтпр");

            // The sender counts as an agent when a separate taxpayer is selected or the signer
            // entry carries a warrant for the local organization's own documents; an agent gets
            // ПрОтпр "2", otherwise "1".
            bool senderIsAgent = (form.npComboBox.SelectedIndex > 0) || isAddWarrantToMyDocs(podpisAbnEntry);

            XmlUtil.setAttrValueIfNull(senderNode, "ПрОтпр", senderIsAgent ? "2" : "1");
            docNode.AppendChild(senderNode);
            // The local organization's INN length picks the sender structure: 12 characters (an
            // individual) gives ОтпрФЛ with INN and FIO, and 10 (a legal entity) gives ОтпрЮЛ with
            // INN, KPP and name. Any other length leaves СвОтпр with no child.
            if (CourierEngine.Instance.LocalOrganization.code.Length == 12)
            {
                XmlElement senderStructNode = senderNode.OwnerDocument.CreateElement("ОтпрФЛ");
                XmlUtil.setAttrValueIfNull(senderStructNode, "ИННФЛ", CourierEngine.Instance.LocalOrganization.code);
                senderNode.AppendChild(senderStructNode);
                XmlNode aFIONode = ION501Generator.GetFIONode(docNode.OwnerDocument, CourierEngine.Instance.LocalOrganization, "ФИО");
                senderStructNode.AppendChild(aFIONode);
            }

            if (CourierEngine.Instance.LocalOrganization.code.Length == 10)
            {
                XmlElement senderStructNode = senderNode.OwnerDocument.CreateElement("ОтпрЮЛ");
                XmlUtil.setAttrValueIfNull(senderStructNode, "ИННЮЛ", CourierEngine.Instance.LocalOrganization.code);
                XmlUtil.setAttrValueIfNull(senderStructNode, "КПП", CourierEngine.Instance.LocalOrganization.getExtProperty("КПП"));
                XmlUtil.setAttrValueIfNull(senderStructNode, "НаимОрг", CourierEngine.Instance.LocalOrganization.Name);
                senderNode.AppendChild(senderStructNode);
            }
            return docNode;
        }

        protected override XmlNode generateSenderNode(XmlDocument xml, CourierAbonent senderAbn)
        {
            XmlNode senderNode = base.generateSenderNode(xml, senderAbn);
            // Unlike generateDocNode, this marks an agent only by the taxpayer combo box and
            // ignores any warrant.
            XmlUtil.setAttrValueIfNull(senderNode, "ПрОтпр", form.npComboBox.SelectedIndex > 0 ? "2" : "1");

            return senderNode;
        }

        protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlDocument xml = base.generateXMLForTransport1(npAbn, senderAbn, podpisAbnEntry);
            // This form carries no taxpayer block, so СвНП is cut from the base output. The base
            // XML must contain that path; otherwise npNode is null and RemoveChild throws.
            XmlNode npNode = xml.SelectSingleNode("Файл/Документ/СвНП");
            npNode.ParentNode.RemoveChild(npNode);
            return xml;
        }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode podpNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);

            // getPrPodp sets the signer-type attribute first; the generic Должн attribute is then
            // replaced by ДолжнПодп from the sender's ExtInfo/Должность.
            podpNode = getPrPodp(podpNode);
            if (XmlUtil.getAttrValue(podpNode, "Должн") != null)
            {
                podpNode.Attributes.RemoveNamedItem("Должн");
            }
            XmlUtil.setAttrValueIfNull(podpNode, "ДолжнПодп", senderAbn.getExtProperty("ExtInfo/Должность").Trim());
            XmlUtil.setAttrValueIfNull(podpNode, "ИННФЛ", senderAbn.getExtProperty("ExtInfo/ИННФЛ").Trim());

            if (form.npComboBox.SelectedIndex > 0)
            {
                // The combo item's value holds the taxpayer's ABN_ID as a string; int.Parse throws
                // if it is not numeric. The record's warrant number and date fill СвПред.
                int npId = int.Parse((form.npComboBox.SelectedItem as MelveLin.util.TextAndValueItem).value as string);
                CourierAbonent np = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", npId);

                XmlElement svPredNode = xml.CreateElement("СвПред");
                XmlUtil.setAttrValueIfNull(svPredNode, "НаимДов", "Доверенность");
                XmlUtil.setAttrValueIfNull(svPredNode, "НомерДов", np.getExtProperty("WarrantNum"));
                XmlUtil.setAttrValueIfNull(svPredNode, "ДатаДов", np.getExtProperty("WarrantFromDate"));

                podpNode.AppendChild(svPredNode);
            }
            // The form must be a form1110017_506; any other type makes the cast null and the next
            // line throws. The accountant signer node is added only when the checkbox is both
            // enabled and checked.
            CourierCheckBox ifAccountantSignNeed = ((form as form1110017_506).ifAccountantSignNeed);
            if (ifAccountantSignNeed.Enabled && ifAccountantSignNeed.Checked)
                generateBuhSingerNode(form, xml, senderAbn, podpisAbnEntry);
            return podpNode;
        }

        /// <summary>
        /// Recomputes ПрПодп on the signer node. With a taxpayer selected, the attribute is removed
        /// and not written again. Otherwise a local INN of 10 or 12 characters gives "1", and a
        /// needed own-warrant raises it to "3". Example: a 10-character INN with no warrant needed
        /// gives "1". An INN of any other length with no warrant leaves prPodp empty, and the
        /// helper then writes nothing.
        /// </summary>
        private XmlNode getPrPodp(XmlNode node)
        {
            XmlNode currNode = node;

            // удаляем необязательный параметр
            currNode.Attributes.RemoveNamedItem("ПрПодп");
            // если подписывает агент
            string pr = form.npComboBox.SelectedIndex > 0 ? "2" : "1";
            string prPodp = "";
            if (pr == "2") { return node; }
            // Past the early return, pr is "1" and SelectedIndex is 0, so SenderIsAgent equals
            // addWarrantNeeded.
            bool addWarrantNeeded = CourierAbonentNP.isAddOwnWarrantNeeded(CourierEngine.Instance.LocalOrganization, this.podpisAbnEntry);
            bool SenderIsAgent = ((form.npComboBox.SelectedIndex > 0) | addWarrantNeeded);

            if (pr == "1")
            {

                if ((CourierEngine.Instance.LocalOrganization.code.Length == 12) || (CourierEngine.Instance.LocalOrganization.code.Length == 10))
                {
                    prPodp = "1";
                }

                if ((SenderIsAgent))
                {
                    prPodp = "3";
                }
            };

            setAttrValueIfNull(currNode, "ПрПодп", prPodp);

            return node;

        }

        #region Get выбор признака подписанта
        /// <summary>
        /// Marks a signer node as the chief accountant: any existing ПрПодп is dropped, and "4" is
        /// written unless showPrPodp is false.
        /// </summary>
        private XmlNode getBuhPrPodp(XmlNode node, bool showPrPodp = true)
        {
            XmlNode currNode = node;
            // удаляем необязательный параметр
            currNode.Attributes.RemoveNamedItem("ПрПодп");

            if (showPrPodp) setAttrValueIfNull(currNode, "ПрПодп", "4");

            return node;
        }
        #endregion
        #region Set если нужно
        /// <summary>
        /// Appends the attribute unless the value is null or empty. It does not check for an
        /// existing attribute, so callers remove ПрПодп before calling it.
        /// </summary>
        private static void setAttrValueIfNull(XmlNode node, string attrName, string attrValue)
        {
            if (string.IsNullOrEmpty(attrValue)) return;
            XmlAttribute attr = node.OwnerDocument.CreateAttribute(attrName);
            attr.Value = attrValue;
            node.Attributes.Append(attr);
        }
        #endregion

        /// <summary>
        /// Builds a second signer node with the base generator, relabels it as the chief accountant
        /// and appends it to the first Документ element. It does not return the node to the caller.
        /// </summary>
        private void generateBuhSingerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode podpNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            podpNode = getBuhPrPodp(podpNode);
            if (XmlUtil.getAttrValue(podpNode, "Должн") != null)
            {
                podpNode.Attributes.RemoveNamedItem("Должн");
            }
            XmlUtil.setAttrValueIfNull(podpNode, "ДолжнПодп", "Главный бухгалтер");
            XmlUtil.setAttrValueIfNull(podpNode, "ИННФЛ", senderAbn.getExtProperty("ExtInfo/ИННФЛ").Trim());
            // Inside the FIO child, all attributes are cleared and refilled from the sender's
            // ExtInfo LastNameBuh, FirstNameBuh and MiddleNameBuh, so the signer's own name does
            // not remain.
            foreach (XmlNode xmlNode in podpNode.ChildNodes)
            {
                if (xmlNode.Name == "ФИО")
                {
                    xmlNode.Attributes.RemoveAll();
                    XmlUtil.setAttrValueIfNull(xmlNode, "Фамилия", senderAbn.getExtProperty("ExtInfo/LastNameBuh").Trim());
                    XmlUtil.setAttrValueIfNull(xmlNode, "Имя", senderAbn.getExtProperty("ExtInfo/FirstNameBuh").Trim());
                    XmlUtil.setAttrValueIfNull(xmlNode, "Отчество", senderAbn.getExtProperty("ExtInfo/MiddleNameBuh").Trim());
                }
            }

            if (form.npComboBox.SelectedIndex > 0)
            {
                int npId = int.Parse((form.npComboBox.SelectedItem as MelveLin.util.TextAndValueItem).value as string);
                CourierAbonent np = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", npId);

                XmlElement svPredNode = xml.CreateElement("СвПред");
                // Unlike the main signer, the warrant name here comes from the taxpayer's "value"
                // property rather than the fixed text.
                XmlUtil.setAttrValueIfNull(svPredNode, "НаимДов", np.getExtProperty("value"));
                XmlUtil.setAttrValueIfNull(svPredNode, "НомерДов", np.getExtProperty("WarrantNum"));
                XmlUtil.setAttrValueIfNull(svPredNode, "ДатаДов", np.getExtProperty("WarrantFromDate"));

                podpNode.AppendChild(svPredNode);
            }

            var file = xml.GetElementsByTagName("Документ")[0];
            file.AppendChild(podpNode);
        }
    }

    /// <summary>
    /// Generator for the trade-fee notice on the UT format: sets the signer type, tags the taxpayer
    /// block with the trade-fee flag and renumbers trade-object entries.
    /// </summary>
    class Generator_UVTORGSB : UTFormatXMLGenerator
    {
        /// <summary>
        /// Written into ПрТоргСбор on the taxpayer node; a value of "1" also triggers the
        /// renumbering in generateXMLForTransport1.
        /// </summary>
        public string PrTorgSbor = "0";

        public Generator_UVTORGSB(CourierExtDocForm form, CourierDocument document) : base(form, document) { }
        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode signerNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            bool senderIsAgent = (form.npComboBox.SelectedIndex > 0) || FNSFormatXMLGenerator.isAddWarrantToMyDocs(
                podpisAbnEntry);
            int npABNId = 0;
            CourierAbonent npAbn = null;
            // For an agent, npAbn is the selected taxpayer, or the local organization itself when
            // only a warrant made the sender an agent. Either way, СвПред names the local
            // organization.
            if (senderIsAgent)
            {
                if (form.npComboBox.SelectedIndex > 0)
                {
                    npABNId = Int32.Parse((form.npComboBox.SelectedItem as TextAndValueItem).value as string);
                    npAbn = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", npABNId);
                }
                else
                {
                    npAbn = CourierEngine.Instance.LocalOrganization;
                }

                XmlElement npWarrantNode = XmlUtil.AppendNode(signerNode, "СвПред");
                XmlUtil.setAttrValue(npWarrantNode, "НаимДок", "Доверенность");
                XmlUtil.setAttrValue(npWarrantNode, "НаимОрг", CourierEngine.Instance.LocalOrganization.Name);
            }
            // ПрПодп by INN lengths. With a 12-character local INN: agent for a 10-character
            // taxpayer gives "4", any other agent gives "2", and no agent gives "1". With any
            // other local INN: agent for a 12-character taxpayer gives "2", any other agent gives
            // "4", and no agent gives "3". Example: a 10-character local INN that is an agent only
            // by warrant uses itself as npAbn, so the result is "4".
            if (CourierEngine.Instance.LocalOrganization.code.Length == 12)
            {
                if (senderIsAgent)
                {
                    if (npAbn.code.Length == 10)
                    {
                        XmlUtil.setAttrValueIfNull(signerNode, "ПрПодп", "4");
                    }
                    else
                    {
                        XmlUtil.setAttrValueIfNull(signerNode, "ПрПодп", "2");
                    }
                }
                else
                {
                    XmlUtil.setAttrValueIfNull(signerNode, "ПрПодп", "1");
                }
            }
            else
            {
                if (senderIsAgent)
                {
                    if (npAbn.code.Length == 12)
                    {
                        XmlUtil.setAttrValueIfNull(signerNode, "ПрПодп", "2");
                    }
                    else
                    {
                        XmlUtil.setAttrValueIfNull(signerNode, "ПрПодп", "4");
                    }
                }
                else
                {
                    XmlUtil.setAttrValueIfNull(signerNode, "ПрПодп", "3");
                }
            }
            return signerNode;
        }
        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode npNode = base.generateNPNode(form, xml, npAbn);
            XmlUtil.setAttrValue(npNode, "ПрТоргСбор", PrTorgSbor);
            // For a 12-character taxpayer INN, a non-blank ExtInfo/OGRN overwrites ОГРНИП. For
            // others, an ОГРН attribute that is present but blank is removed rather than sent
            // empty.
            if (npAbn.code.Length == 12)
            {
                XmlNode npflNode = npNode.SelectSingleNode("НПФЛ");
                string newOGRNIP = npAbn.getExtProperty("ExtInfo/OGRN").Trim();
                if (!string.IsNullOrWhiteSpace(newOGRNIP))
                {
                    XmlUtil.setAttrValue(npflNode, "ОГРНИП", newOGRNIP);
                }
            }
            else
            {
                XmlNode npulNode = npNode.SelectSingleNode("НПЮЛ");
                if (npulNode.Attributes["ОГРН"] != null && string.IsNullOrWhiteSpace(XmlUtil.getAttrValue(npulNode, "ОГРН")))
                {
                    npulNode.Attributes.RemoveNamedItem("ОГРН");
                }
            }
            return npNode;
        }

        protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlDocument doc = base.generateXMLForTransport1(npAbn, senderAbn, podpisAbnEntry);

            if (this.PrTorgSbor == "1")
            {
                XmlNodeList listControl = doc.GetElementsByTagName("СведОбТорг");

                if (listControl.Count > 0)
                {
                    // Each СведОбТорг gets a НомОбъект starting at 2, zero-padded to three digits:
                    // index 0 gives "002", index 8 gives "010", and index 98 gives "100". Numbers
                    // of four or more digits stay unpadded.
                    for (int i = 0; i < listControl.Count; i++)
                    {
                        string number = (2 + i).ToString();
                        if (number.Length == 1) number = "00" + number;
                        else if (number.Length == 2) number = "0" + number;
                        XmlUtil.getFirstSubnodeByTag(listControl[i], "НомОбъект").InnerText = number;
                    }
                }
            }
            return doc;
        }
    }

    /// <summary>
    /// Generator for a bank notice in the BG XML format: builds the whole document itself, with its
    /// own bank and signer nodes.
    /// </summary>
    class Generator_VO_FVBG : BGXMLFormatGenerator
    {
        public string podpisant2 { get; set; }
        public CourierPluginNalogPFR.standard_plugins.nalog534.Documents.AbonentInfo.FIO fio;

        public Generator_VO_FVBG(CourierExtDocForm form, CourierDocument document) : base(form, document) { }
        protected override XmlNode generateBankNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            // Bank details come from the taxpayer record, but the KPP is taken from the form's KPP
            // text box.
            XmlNode bankRekv = xml.CreateElement("СвБанк");
            XmlUtil.setAttrValue(bankRekv, "НаимБанк", npAbn.Name);
            XmlUtil.setAttrValue(bankRekv, "ИННБанк", npAbn.code);
            XmlUtil.setAttrValue(bankRekv, "КППБанк", form.kppTextBox.Text);
            XmlUtil.setAttrValue(bankRekv, "ОГРНБанк", npAbn.getExtProperty("ExtInfo/OGRN"));
            XmlUtil.setAttrValue(bankRekv, "БИК", npAbn.getExtProperty("ExtInfo/БИК"));
            XmlUtil.setAttrValueIfNull(bankRekv, "НомФил", npAbn.getExtProperty("ExtInfo/НомФил"));

            XmlUtil.setAttrValue(bankRekv, "РегНом", npAbn.getExtProperty("ExtInfo/РегНомерБанка"));
            return bankRekv;
        }
        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            // The node is built from scratch rather than from the base: ПрПодп is "2" for an agent
            // and "1" otherwise. FIO is taken from the signer entry when there is one, or from the
            // sender when there is not.
            XmlNode podpisant = xml.CreateElement("Подписант");
            bool senderIsAgent = (form.npComboBox.SelectedIndex > 0) ||
                FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry);
            string prPodpVal = senderIsAgent ? "2" : "1";
            XmlUtil.setAttrValue(podpisant, "ПрПодп", prPodpVal);
            if (podpisAbnEntry != null)
            {
                XmlNode podpisantFIO = ION501Generator.GetFIONode(xml, podpisAbnEntry, "ФИО");
                podpisant.AppendChild(podpisantFIO);
            }
            else
            {
                XmlNode podpisantFIO = ION501Generator.GetFIONode(xml, senderAbn, "ФИО");
                podpisant.AppendChild(podpisantFIO);
            }

            if (senderIsAgent)
            {
                XmlElement npWarrantNode = xml.CreateElement("СвПред");
                XmlUtil.setAttrValue(npWarrantNode, "НаимДок", "Доверенность");
                podpisant.AppendChild(npWarrantNode);
            }
            return podpisant;
        }
        protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            BGXMLFormatGenerator.warnAboutBankSettings(npAbn);

            XmlDocument xml = new XmlDocument();
            XmlNode fileNode = generateFileNode(form, xml);
            xml.AppendChild(fileNode);
            XmlNode documentNode = generateDocNode(xml);
            fileNode.AppendChild(documentNode);
            // The form writes its own content under Документ, and that content must include
            // УведПравОсв, because the bank node is inserted into it below.
            form.generateXMLForTransport(documentNode);
            XmlNode svUvedNode = XmlUtil.getFirstSubnodeByTag(documentNode, "УведПравОсв");
            // Without a signer entry, one is looked up in the "Физлица" reference by the signer
            // combo value. Any failure, such as no selection, is swallowed, and the signer node
            // then falls back to the sender's name.
            if (podpisAbnEntry == null)
            {
                try
                {
                    podpisAbnEntry = CourierEngine.Instance.Reference.get((form.signerComboBox.SelectedItem as MelveLin.util.TextAndValueItem).value as string,
                                                       "Физлица");
                }
                catch (System.Exception)
                {
                }
            }
            XmlNode podpisantNode = generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            // The signer goes right after Документ's first child. If Документ has no children, the
            // reference is null and InsertAfter puts it first.
            documentNode.InsertAfter(podpisantNode, documentNode.ChildNodes[0]);

            // меняем атрибут 'ВремяДок'
            XmlUtil.setAttrValue(documentNode, "ВремяДок", DateTime.Now.ToString("HH.mm.ss"));

            document.filename = idFile + ".xml";
            XmlNode bankNode = generateBankNode(form, xml, npAbn);
            // The bank block becomes the first child of УведПравОсв.
            svUvedNode.InsertBefore(bankNode, svUvedNode.FirstChild);
            return xml;
        }
    }

    /// <summary>
    /// Generator for an individual's application on the UTFL format: adds contact data to the
    /// signer and flattens the taxpayer's FIO into attributes.
    /// </summary>
    public class Generator_ZPUFL : UTFLFormatXMLGenerator
    {
        public Generator_ZPUFL(CourierExtDocForm form, CourierDocument document) : base(form, document)
        {
            // Tells the base generator to leave out its document-name node for the signer.
            isSignerNaimDocNodeNeeded = false;
        }

        /// <summary>
        /// Must be set before generation: a null value makes the Length check throw, and an empty
        /// string skips the E-mail attribute.
        /// </summary>
        public string Email { get; set; }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode signerNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            if (Email.Length > 0) XmlUtil.setAttrValue(signerNode, "E-mail", Email);
            bool senderIsAgent = (form.npComboBox.SelectedIndex > 0) ||
                FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry);
            // This format codes the signer type as "6" for an agent and "5" for the taxpayer
            // themselves.
            string prPodpVal = senderIsAgent ? "6" : "5";
            XmlUtil.setAttrValue(signerNode, "ПрПодп", prPodpVal);

            UTFormatXMLGenerator.AbnExtData extData;
            // The phone is read from the signer entry's extended data when there is one, otherwise
            // from the sender's. A blank phone leaves Тлф out.
            if (podpisAbnEntry == null)
                extData = new UTFormatXMLGenerator.AbnExtData(senderAbn);
            else
                extData = new UTFormatXMLGenerator.AbnExtData(podpisAbnEntry);

            string phone = extData.Phone;
            if (!string.IsNullOrWhiteSpace(phone)) XmlUtil.setAttrValue(signerNode, "Тлф", phone);

            if (senderIsAgent)
            {
                XmlNode svPredNode = XmlUtil.AppendNode(signerNode, "СвПред");
                XmlUtil.setAttrValue(svPredNode, "НаимДок", "Доверенность");
            }
            return signerNode;
        }

        /// <summary>
        /// The names are read before the ФИО child is removed. Surname and first name then become
        /// attributes of НПФЛ, and the patronymic becomes a child element.
        /// </summary>
        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode npNode = base.generateNPNode(form, xml, npAbn);
            XmlNode npflNode = npNode.SelectSingleNode("НПФЛ");
            XmlNode fioNode = npflNode.SelectSingleNode("ФИО");
            string lastName = XmlUtil.getAttrValue(fioNode, "Фамилия", null);
            string firstName = XmlUtil.getAttrValue(fioNode, "Имя", null);
            string middleName = XmlUtil.getAttrValue(fioNode, "Отчество", null);
            npflNode.RemoveChild(fioNode);
            XmlUtil.setAttrValue(npflNode, "Фамилия", lastName);
            XmlUtil.setAttrValue(npflNode, "Имя", firstName);

            XmlElement middleNameNode;
            // A missing or blank patronymic is replaced by a ПрОтч element with text "1";
            // otherwise an Отчество element carries the value.
            if (string.IsNullOrWhiteSpace(middleName))
            {
                middleNameNode = npflNode.OwnerDocument.CreateElement("ПрОтч");
                middleNameNode.InnerText = "1";
            }
            else
            {
                middleNameNode = npflNode.OwnerDocument.CreateElement("Отчество");
                middleNameNode.InnerText = middleName;
            }
            npflNode.AppendChild(middleNameNode);
            return npNode;
        }
    }
}
