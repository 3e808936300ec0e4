/*
 * Builds the minimal FNS transport XML: a file root with one document node whose content is
 * written entirely by the form, with the file name set to idFile plus .xml. The constructor
 * accepts only a Form1160200 and passes it on to the base.
 */
using System.Xml;
using MelveLin.util;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using CourierPluginNalogPFR;
using CourierPluginNalogPFR.standard_plugins.nalog534;

namespace CourierPluginCustomForms.generators
{
    class Generator_ON_OTTRNDS : FNSFormatXMLGenerator
    {
		public Generator_ON_OTTRNDS( Form1160200 form, CourierDocument document )
			: base( (CourierExtDocForm)form, document ) { }
		
		protected override XmlDocument generateXMLForTransport1( CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry )
		{
			XmlDocument xml = new XmlDocument();
			XmlNode fileNode = generateFileNode( form, xml );
			xml.AppendChild( fileNode );
			XmlNode docNode = generateDocNode(xml); // переименовываем тэг "Файл в тэг заданный формой!
			fileNode.AppendChild( docNode );
			form.generateXMLForTransport( docNode ); // опись вложений по 501
			document.filename = idFile + ".xml"; // переименовываем файл в c formatedFileName на idFile
			return xml;
		}
	}
}
