/*
 * Builds the bank guarantee transport XML. The form fills the document node, then СвНО and the
 * signer are moved into fixed positions and ВремяДок is stamped. The signer builder here also
 * writes the phone from tel, which the caller must set beforehand.
 */
using System;
using System.Xml;
using MelveLin.util;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using CourierPluginNalogPFR;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using Courier.NET.engine;
using System.Windows.Forms;

namespace CourierPluginCustomForms.generators
{
    class Generator_ON_SVBANKGAR : BGXMLFormatGenerator
    {
        public string tel { get; set; }

		public Generator_ON_SVBANKGAR( CourierExtDocForm form, CourierDocument document ) : base( form, document ) { }

		protected override XmlDocument generateXMLForTransport1( CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry )
		{
			XmlDocument xml = new XmlDocument();

			XmlNode fileNode = generateFileNode( form, xml );
			xml.AppendChild( fileNode );

			XmlNode docNode = generateDocNode( xml );
			fileNode.AppendChild( docNode );

			form.generateXMLForTransport( docNode );
			XmlNode svNo = XmlUtil.getFirstSubnodeByTag( docNode, "СвНО" );
			// InsertAfter detaches СвНО first and then places it directly after the node that was
			// the second child when the call was evaluated.
			docNode.InsertAfter( svNo, docNode.ChildNodes[1] ); // вторым в документе

            // With no signer passed in, the one chosen in signerComboBox is looked up in the
            // Физлица reference. Any failure, such as an empty selection, is swallowed and leaves
            // the entry null, which makes the sender abonent the signer.
            if (podpisAbnEntry == null)
            {
                try
                {
                    podpisAbnEntry = CourierEngine.Instance.Reference.get((((ComboBox)form.signerComboBox).SelectedItem as TextAndValueItem).value, "Физлица");
                }
                catch (Exception) { }
            }
            XmlNode signerNode = generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
			docNode.InsertAfter( signerNode, docNode.LastChild ); // последним в документе

			// Local time in this format; for example, 14:05:09 becomes 14.05.09.
			XmlUtil.setAttrValue( docNode, "ВремяДок", DateTime.Now.ToString( "HH.mm.ss" ) );

			document.filename = idFile + ".xml"; // переименовываем файл в c formatedFileName на idFile

			return xml;
		}

        #region пришлось переопределить, т.к. в этой форме есть небольшие отличия (подставляем телефон)
        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
        {
            XmlNode signerNode = xml.CreateElement("Подписант");
            // A named signer means signing by representative: ПрПодп 2, ФИО from that entry and an
            // СвПред warrant node. Without one, ПрПодп is 1 and ФИО comes from the sender abonent.
            bool isUP = podpisAbnEntry != null;

            XmlUtil.setAttrValue(signerNode, "ПрПодп", isUP ? "2" : "1");

            XmlUtil.setAttrValue(signerNode, "ТелОтв", tel);

            if (podpisAbnEntry != null)
            { // подписант-доверитель
                XmlNode fioVerNode = ION501Generator.GetFIONode(xml, podpisAbnEntry, "ФИО");
                signerNode.AppendChild(fioVerNode);
            } else // подписант - сам абонент
            {
                XmlNode fioNode = ION501Generator.GetFIONode(xml, senderAbn, "ФИО");
                signerNode.AppendChild(fioNode);
            }

            if (isUP)
            {
                XmlElement warrant = xml.CreateElement("СвПред");
                XmlUtil.setAttrValue(warrant, "НаимДок", "Доверенность");
                signerNode.AppendChild(warrant);
            }
            return signerNode;
        }
        #endregion
    }
}
