/*
 * Adapts the Generator_OPDOCNO output for Form_1125045_502. It drops ПризОтпрУП and the receiver
 * block, sets Номер from OtkazNum, moves СвНП to second place, adds a КодНО element after it and
 * renames ДатаДок to Дата. OtkazNum must be set before generation.
 */
using System.Xml;
using System.Windows.Forms;
using MelveLin.util;
using Courier.NET.VisualComponents;
using Courier.NET.DB;

namespace CourierPluginCustomForms.generators
{
	public class Generator_ON_UVNPDUS_502 : Generator_OPDOCNO
	{
		public Generator_ON_UVNPDUS_502( CourierExtDocForm form, CourierDocument document ) : base( form, document ) { }

		public string OtkazNum { get; set; }

		protected override XmlDocument generateXMLForTransport1( CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry )
		{
			XmlDocument doc = base.generateXMLForTransport1( npAbn, senderAbn, podpisAbnEntry );
			XmlNode documentNode = doc.GetElementsByTagName( "Документ" )[0];
			int n = getTotalAttCount();
			addAttNumToXml( documentNode, n );

			XmlNode sender = doc.GetElementsByTagName( "СвОтпр" )[0];
			XmlNode receiver = doc.GetElementsByTagName( "СвПолуч" )[0];
			sender.Attributes.RemoveNamedItem( "ПризОтпрУП" );
			// СвПолуч can be removed from the document node because the base appended it there.
			documentNode.RemoveChild( receiver );

			XmlUtil.setAttrValue( documentNode, "Номер", OtkazNum );

			XmlNode svnpNode = doc.GetElementsByTagName( "СвНП" )[0];
			// InsertAfter detaches СвНП first, so it ends up directly after the document's first
			// child.
			documentNode.InsertAfter( svnpNode, documentNode.ChildNodes[0] );

			XmlElement noNode = XmlUtil.AppendNode( documentNode, "КодНО", form.taxAgency.getValue() );
			documentNode.InsertAfter( noNode, svnpNode ); // после СвНП

			XmlUtil.setAttrValue( documentNode, "Дата", XmlUtil.getAttrValue( documentNode, "ДатаДок" ) );
			documentNode.Attributes.RemoveNamedItem( "ДатаДок" );

			return doc;
		}

		protected override int getTotalAttCount()
		{
			int n = ( (Form_1125045_502)form ).getAllNonFormalFiles().Count;
			return n;
		}

		protected override void addAttNumToXml( XmlNode docNode, int n )
		{
			// Only counts from 1 to 99 are written; for example, 100 files leave КолФайл out. The
			// count covers non-formalized files only.
			if( n > 0 & n < 100 ) XmlUtil.setAttrValue( docNode, "КолФайл", n.ToString() );
		}
	}
}
