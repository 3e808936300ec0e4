/*
 * Reuses the Generator_OPDOCNO layout for Form_1125045_501 and then adds one ИмяФайл element per
 * attachment row. It also renames the document's ДатаДок attribute to Дата and inserts СвНО with
 * the tax authority code right after СвНП. It expects the form to have written an СвНевозмПред
 * element.
 */
using System.Windows.Forms;
using System.Xml;
using System.IO;
using MelveLin.util;
using Courier.NET.VisualComponents;
using Courier.NET.DB;

namespace CourierPluginCustomForms.generators
{
	public class Generator_ON_UVNPDUS : Generator_OPDOCNO
	{
		public Generator_ON_UVNPDUS( CourierExtDocForm form, CourierDocument document ) : base( form, document ) { }

		protected override int getTotalAttCount()
		{
			int n = ( (Form_1125045_501)form ).AttListView.Items.Count;
			return n;
		}

		protected override XmlDocument generateXMLForTransport1( CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry )
		{
			XmlDocument doc = base.generateXMLForTransport1( npAbn, senderAbn, podpisAbnEntry );
			XmlNode documentNode = doc.GetElementsByTagName( "Документ" )[0];
			XmlNode sendHimselfNode = doc.GetElementsByTagName( "СвНевозмПред" )[0];

			foreach( ListViewItem lvi in ( (Form_1125045_501)form ).AttListView.Items )
			{ // Если взять имя с расширением, то это название будет совпадать c логином из БУ
				// For example, a row with the text report.pdf gives ИмяФайл report.
				XmlUtil.AppendNode( sendHimselfNode, "ИмяФайл", Path.GetFileNameWithoutExtension( lvi.Text ) );
			}

			// The value is copied before the old attribute is removed, so the date is kept.
			XmlUtil.setAttrValue( documentNode, "Дата", XmlUtil.getAttrValue( documentNode, "ДатаДок" ) );
			documentNode.Attributes.RemoveNamedItem( "ДатаДок" );
			
			XmlNode svnpNode = doc.GetElementsByTagName( "СвНП" )[0];
			XmlElement svNo = XmlUtil.AppendNode( documentNode, "СвНО", null );
			XmlUtil.setAttrValue( svNo, "КодНО", form.taxAgency.getValue() ); 
			documentNode.InsertAfter( svNo, svnpNode ); // после СвНП

			return doc;
		}

		protected override void addAttNumToXml( XmlNode docNode, int n )
		{
			// Unlike the base, КолФайл goes on the document node itself and is left out when the
			// list is empty.
			if( n > 0 ) XmlUtil.setAttrValue( docNode, "КолФайл", n.ToString() );
		}
	}
}
