/*
 * Lays out the FNS transport XML for Form1165034_502: a file root whose document node holds
 * sender, receiver, taxpayer, form content and finally the signer, plus a file count. Subclasses
 * change the result through the protected tag names and flag set in their constructors, and
 * through virtual hooks for receiver, signer type, position, file count and where the count is
 * written. Sender and signer work out the representative flag the same way: the taxpayer combo
 * index is above 0, or a warrant is needed for the signer entry.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using CourierPluginNalogPFR;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginCustomForms.generators
{
	public class Generator_OPDOCNO : FNSFormatXMLGenerator
	{
		public Generator_OPDOCNO( CourierExtDocForm form, CourierDocument document ) : base( form, document ) {}

        /// <summary>
        /// These are the element names and the ПризОтпрУП switch that subclasses replace in their
        /// constructors, before any node is built.
        /// </summary>
        protected string SvedPoluchTagName = "СвПолуч";
		protected string SvedOtprTagName = "СвОтпр";
		protected bool isPrOtprUPNeeded = true;

		protected override XmlNode generateSignerNode( CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry )
		{
			XmlNode signerNode = base.generateSignerNode( form, xml, senderAbn, podpisAbnEntry );
			bool isUP = form.npComboBox.SelectedIndex > 0 || isAddWarrantToMyDocs( podpisAbnEntry );
			setSignerType( signerNode, isUP );
			// With no separate signer entry, the sender abonent signs, so position, INN, phone and
			// e-mail come from its extended properties. Otherwise only the INN is taken, from the
			// signer entry's ИНН column.
			if( podpisAbnEntry == null )
			{
				fixPodpDolzhn( senderAbn, signerNode );
				XmlUtil.setAttrValueIfNull( signerNode, "ИННФЛ", senderAbn.getExtProperty( "ExtInfo/ИННФЛ" ).Trim() );
				XmlUtil.setAttrValueIfNull( signerNode, "Тлф", senderAbn.getExtProperty( "ExtInfo/PhoneNumber" ).Trim() );
				XmlUtil.setAttrValueIfNull( signerNode, "E-mail", senderAbn.getExtProperty( "ExtInfo/additionalEmail" ).Trim() );
			}
			else
			{
				XmlUtil.setAttrValueIfNull( signerNode, "ИННФЛ", podpisAbnEntry.getColumnValue( "ИНН" ) );
			}
			if( isUP )
			{
				XmlElement warrant = xml.CreateElement( "СвПред" );
				XmlUtil.setAttrValue( warrant, "НаимДок", "Доверенность" );
				signerNode.AppendChild( warrant );
			}
			return signerNode;
		}

		protected virtual void setSignerType( XmlNode signerNode, bool isUP )
		{
			CourierAbonent npAbn = getNPAbonent();
			// The taxpayer code length picks the signer kind. For example, a 10-character code
			// without a representative gives ПрПодп 3, and a 12-character code with one gives 2.
			// Any other length only shows a warning and sets no ПрПодп.
			if( npAbn.code.Length == 10 )
			{ // ЮЛ
				XmlUtil.setAttrValueIfNull( signerNode, "ПрПодп", isUP ? "4" : "3" );
			}
			else if( npAbn.code.Length == 12 )
			{ // ИП
				XmlUtil.setAttrValueIfNull( signerNode, "ПрПодп", isUP ? "2" : "1" );
			}
			else
			{
				((GenericArmGUI)CourierGUI.Instance).showWarningMessage( "ИНН НП " + npAbn.code + " не соответствует по длине ни ЮЛ, ни ФЛ, что не позволяет корректно выставить ПрПодп!" );
			}
		}

		protected virtual void fixPodpDolzhn( CourierAbonent senderAbn, XmlNode signerNode )
		{
			// Replaces the base's Должн attribute with ДолжнПодп, taken from the sender's position
			// property.
			if( XmlUtil.getAttrValue( signerNode, "Должн" ) != null )
			{
				signerNode.Attributes.RemoveNamedItem( "Должн" );
			}
			XmlUtil.setAttrValueIfNull( signerNode, "ДолжнПодп", senderAbn.getExtProperty( "ExtInfo/Должность" ).Trim() );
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
			form.generateXMLForTransport( docNode ); // опись вложений по 501
			// The count is taken and written before the signer is appended. So КолФайл lands on
			// the last node the form added, or on the taxpayer node, and never on Подписант.
			int n = getTotalAttCount();
			addAttNumToXml( docNode, n );
			XmlNode signerNode = generateSignerNode( form, xml, senderAbn, podpisAbnEntry );
			docNode.AppendChild( signerNode );
			document.filename = idFile + ".xml"; // переименовываем файл в c formatedFileName на idFile
			return xml;
		}

		protected virtual void addAttNumToXml( XmlNode docNode, int n )
		{
			XmlUtil.setAttrValue( docNode.LastChild, "КолФайл", n.ToString() );
		}

        protected virtual int getTotalAttCount()
		{
			// Casts form to Form1165034_502, so subclasses for other forms override this. The
			// count is the sum of formalized, non-formalized and PDF files.
			int n = ( ( (Form1165034_502)form ).getAllFormalFiles().Count +
					  ( (Form1165034_502)form ).getAllNonFormalFiles().Count +
					  ( (Form1165034_502)form ).getAllPdfFiles().Count );
			return n;
		}

		protected virtual XmlNode generateRcvNode( XmlNode docNode )
		{
			// The node is created under the file root and moved into the document node by the
			// caller's AppendChild.
			XmlElement rcvNode = XmlUtil.AppendNode( docNode.ParentNode, this.SvedPoluchTagName, null );
		    XmlUtil.setAttrValue( rcvNode, "КодНО", form.taxAgency.getValue() );
			return rcvNode;
		}

	    protected override XmlNode generateSenderNode( XmlDocument xml, CourierAbonent senderAbn )
		{
            XmlNode SvotprNode = xml.CreateElement( this.SvedOtprTagName );
            SvotprNode.AppendChild( this.SetNPNode( xml, senderAbn, senderAbn.getExtProperty( "КПП" ), "ОтпрЮЛ", "ОтпрФЛ") );
			// Reads the signer entry held by the base class, since this method has no such
			// parameter.
			bool isUP = form.npComboBox.SelectedIndex > 0 || isAddWarrantToMyDocs( podpisAbnEntry );
            if (this.isPrOtprUPNeeded)
                XmlUtil.setAttrValueIfNull(SvotprNode, "ПризОтпрУП", isUP ? "2" : "1");
            return SvotprNode;
		}
	}
}
