/*
 * A variant of the Generator_OPDOCNO layout that renames the sender and receiver elements and
 * turns off ПризОтпрУП. It describes the receiver as a sending tax authority with code and name,
 * and appends the signer before the form's own content. Its empty fixPodpDolzhn keeps any Должн
 * attribute from the base signer and adds no ДолжнПодп.
 */
using System.Xml;
using MelveLin.util;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginNalogPFR;

namespace CourierPluginCustomForms.generators
{
	public class Generator_ON_DOCNPNO : Generator_OPDOCNO
	{
		public Generator_ON_DOCNPNO( CourierExtDocForm form, CourierDocument document ) : base( form, document )
		{
            SvedPoluchTagName = "СвПолДок";
			SvedOtprTagName = "СвОтпрДок";
			isPrOtprUPNeeded = false;
		}

	    protected override XmlNode generateRcvNode( XmlNode docNode )
	    {
            // The node is created under the file root and then moved into the document node by the
            // caller's AppendChild. НаимНО is looked up in the AGENCIES reference by the same tax
            // authority code.
            XmlElement svpoldokNode = XmlUtil.AppendNode( docNode.ParentNode, SvedPoluchTagName, null );
            XmlElement otprnoNode = XmlUtil.AppendNode( svpoldokNode, "ОтпрНО", null );
            XmlUtil.setAttrValue( otprnoNode, "КодНО", form.taxAgency.getValue() );
            string agencyName = CourierEngine.Instance.Reference.getColValueByCode( "AGENCIES", form.taxAgency.getValue(), "Наименование" );
            XmlUtil.setAttrValue( otprnoNode, "НаимНО", agencyName );
            return svpoldokNode;
        }

        protected override XmlDocument generateXMLForTransport1( CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry )
		{
			XmlDocument xml = new XmlDocument();
			XmlNode fileNode = generateFileNode( form, xml );
			xml.AppendChild( fileNode );
			XmlNode docNode = generateDocNode( xml );
			fileNode.AppendChild( docNode );
			XmlNode senderNode = generateSenderNode( xml, senderAbn );
			docNode.AppendChild( senderNode );
			XmlNode rcvNode = generateRcvNode( docNode );
			docNode.AppendChild( rcvNode );
			XmlNode docNPNode = generateNPNode( form, xml, npAbn );
			docNode.AppendChild( docNPNode );
			XmlNode signerNode = generateSignerNode( form, xml, senderAbn, podpisAbnEntry );
			docNode.AppendChild( signerNode );
			form.generateXMLForTransport( docNode ); // опись вложений по 501
			// The inherited addAttNumToXml writes КолФайл on docNode.LastChild. That is the last
			// node the form added, or the signer if the form added none.
			var n = getTotalAttCount();
			addAttNumToXml( docNode, n );
			document.filename = idFile + ".xml"; // переименовываем файл в c formatedFileName на idFile
			return xml;
		}

		protected override void fixPodpDolzhn( CourierAbonent senderAbn, XmlNode signerNode )
		{
		}
	}
}
