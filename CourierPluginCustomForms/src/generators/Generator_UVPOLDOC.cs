/*
 * Assembles the whole output XML for one document type in its own order. generateXMLForTransport1
 * creates the file and document nodes and lets the form add its content. It then inserts the
 * taxpayer node first and the signer second, and names the document after idFile. Any СвФЛ block
 * under СвПолДок receives an ФИО and is moved to the front. The signer node is built from scratch,
 * while the document and taxpayer nodes are base output with НаимОрг and ОГРН removed.
 */
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using System.Xml;
using MelveLin;
using MelveLin.util;
using System.Windows.Forms;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using CourierPluginNalogPFR.standard_plugins;
using CourierPluginNalogPFR.standard_plugins.nalog534;



namespace CourierPluginCustomForms.generators
{
    class Generator_UVPOLDOC : UTFormatXMLGenerator
    {
        public Generator_UVPOLDOC(CourierExtDocForm form, CourierDocument document) : base(form, document)
        { }


        protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlDocument xml = new XmlDocument();

            XmlNode xmlFile = generateFileNode(form, xml);
            xml.AppendChild(xmlFile);
            XmlNode xmlDoc = generateDocNode(xml);
            xmlFile.AppendChild(xmlDoc);
            // The form writes its content into xmlDoc before the taxpayer and signer exist, so
            // their positions depend on the insert calls below.
            form.generateXMLForTransport(xmlDoc);
            // нужен для того, чтобы подншёл СвФЛ, не соблюдается налоговый формат, но беда в том, что нет СвФЛ подписанта
            XmlNode docToFilter = XmlUtil.getFirstSubnodeByTag(xmlDoc, "СвПолДок");

            XmlNode naimdocnode;
            XmlNode inn;

            inn = generateNPNode(form, xml, npAbn);
            naimdocnode = generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
            // Order matters: the taxpayer becomes the first child, then the signer goes right
            // after it. For example, form children A, B become NP, Signer, A, B.
            xmlDoc.InsertBefore(inn, xmlDoc.FirstChild);
            xmlDoc.InsertAfter(naimdocnode, xmlDoc.ChildNodes[0]);
            // The file name is the generated id plus ".xml".
            document.filename = idFile + ".xml";

            //обработка блока подписанта
            XmlNode fl = XmlUtil.getFirstSubnodeByTag(docToFilter, "СвФЛ");
            if (fl != null)
            {
                // The ФИО comes from the signer entry if one was chosen, and from the sender
                // abonent otherwise.
                if (podpisAbnEntry == null)
                    fl.AppendChild(ION501Generator.GetFIONode(fl.OwnerDocument, senderAbn, "ФИО"));
                else
                    fl.AppendChild(ION501Generator.GetFIONode(fl.OwnerDocument, podpisAbnEntry, "ФИО"));
                // InsertBefore detaches a node that is already in the tree, so СвФЛ ends up as the
                // first child of СвПолДок.
                docToFilter.InsertBefore(fl, docToFilter.FirstChild);
            }
            return xml;
        }

        protected override XmlNode generateDocNode(XmlDocument xml)
        {

            XmlNode xmlDoc = base.generateDocNode(xml);
            XmlUtil.removeAttr(xmlDoc, "НаимОрг");
            return xmlDoc;
        }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlElement XRS = xml.CreateElement("Подписант");
            // A representative applies when a non-first combo entry is chosen or the signer entry
            // calls for attaching a warrant.
            bool isSP = (form.npComboBox.SelectedIndex > 0) || FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry);

            // ПрПодп is "2" for a representative and "1" otherwise. The ФИО and optional СвПред
            // children follow it.
            XmlUtil.setAttrValueIfNull(XRS,"ПрПодп",isSP ? "2":"1");
            if (podpisAbnEntry == null)
                XRS.AppendChild(ION501Generator.GetFIONode(XRS.OwnerDocument, senderAbn, "ФИО"));
            else
                XRS.AppendChild(ION501Generator.GetFIONode(XRS.OwnerDocument, podpisAbnEntry, "ФИО"));
            if (isSP)
            {
                XmlElement SP = xml.CreateElement("СвПред");
                XmlUtil.setAttrValue(SP, "НаимДок", "Доверенность");
                XRS.AppendChild(SP);
            }
            return XRS;
        }

        protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
        {
            XmlNode np = base.generateNPNode(form, xml, npAbn);
            // For a 10-character code, ОГРН is removed from the first child of the base taxpayer
            // node.
            if(npAbn.code.Length == 10)
                XmlUtil.removeAttr(np.ChildNodes[0], "ОГРН");
            return np;
        }
    }
}
