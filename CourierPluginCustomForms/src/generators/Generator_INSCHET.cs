/*
 * Builds the transport XML for a 501-format form as a file root holding sender, signer and
 * document nodes. The form writes its own content into the document node. The sender and signer
 * builders are overridden so that the sender comes from the given abonent and the signer's name
 * from the local organization.
 */
using System.Xml;
using System.Windows.Forms;
using CourierPluginNalogPFR;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using Courier.NET.VisualComponents;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.util;

namespace CourierPluginCustomForms.generators
{
	class Generator_INSCHET : UTFormatXMLGenerator
	{
		public Generator_INSCHET( CourierExtDocForm form, CourierDocument document ) : base( form, document ) { }

		/// <summary>
		/// The file root gets its children in the order sender, signer, document. НомерСооб is set
		/// before the form fills the document node, and the document's file name becomes idFile
		/// plus .xml.
		/// </summary>
		protected override XmlDocument generateXMLForTransport1( CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry )
		{
			XmlDocument xml = new XmlDocument();
			XmlNode fileNode = generateFileNode( form, xml );
			xml.AppendChild( fileNode );
			XmlNode senderNode = generateSenderNode( xml, senderAbn );
			fileNode.AppendChild( senderNode );
			XmlNode signerNode = generateSignerNode( form, xml, senderAbn, podpisAbnEntry );
			fileNode.AppendChild( signerNode );
			XmlNode docNode = generateDocNode( xml );
			fileNode.AppendChild( docNode );
			// Casts form to Form_1114605_501, so this generator works only with that form.
			XmlUtil.setAttrValue( docNode, "НомерСооб", ( (Form_1114605_501)form ).messageNumber.textBox.Text );
			form.generateXMLForTransport( docNode ); // опись вложений по 501
			document.filename = idFile + ".xml"; // переименовываем файл в c formatedFileName на idFile
			return xml;
		}

		protected override XmlNode generateSignerNode( CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpAbnEntry )
		{
			XmlElement signerNode = xml.CreateElement( "Подписант" );
			// Signing counts as by representative when any taxpayer past the first combo entry is
			// chosen or a warrant must be attached. For example, SelectedIndex 1 gives ПрПодп 2
			// and an СвПред warrant node.
			bool isUP = form.npComboBox.SelectedIndex > 0 || isAddWarrantToMyDocs( podpAbnEntry );
			XmlUtil.setAttrValueIfNull( signerNode, "ПрПодп", isUP ? "2" : "1" );
			// ФИО always comes from the local organization, whoever podpAbnEntry names.
			signerNode.AppendChild( ION501Generator.GetFIONode( signerNode.OwnerDocument, CourierEngine.Instance.LocalOrganization, "ФИО" ) );
			bool isAddWarrant = CourierAbonentNP.isAddOwnWarrantNeeded( CourierEngine.Instance.LocalOrganization, podpAbnEntry );
			if( isUP )
			{
				XmlElement warrant = xml.CreateElement( "СвПред" );
				XmlUtil.setAttrValue( warrant, "НаимДок", "Доверенность" );
				signerNode.AppendChild( warrant );
			}
			return signerNode;
		}

		protected override XmlNode generateSenderNode( XmlDocument xml, CourierAbonent senderAbn )
		{
			XmlNode SvotprNode = xml.CreateElement( "СвОтпр" );
			SvotprNode.AppendChild( SetNPNode( xml, senderAbn, senderAbn.getExtProperty( "КПП" ), "ОтпрЮЛ", "ОтпрФЛ" ) );
			return SvotprNode;
		}
	}
}
