/*
 * Rebuilds the taxpayer block for an individual. It takes the base FNS taxpayer node, strips its
 * attributes and refills НПФЛ with phone, foreign address, full name, address block, INN, birth
 * date and identity document. svedDate, addrRf, addrOutRf and isInRf are public fields the caller
 * must set before generation, because generateDocNode and generateNPNode read them directly.
 */
using System;
using System.Linq;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using MelveLin.util;
using CourierPluginNalogPFR;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;

namespace CourierPluginCustomForms.generators
{
    class Generator_NO_SVOBNAL : FNSFormatXMLGenerator
    {
        public string svedDate;
        public string addrRf;
        public string addrOutRf;
        public bool isInRf = false;

        public Generator_NO_SVOBNAL( CourierExtDocForm form, CourierDocument document ) 
            : base( form, document ) {}

        protected override XmlNode generateDocNode( XmlDocument xml )
        {
            XmlNode docnode = base.generateDocNode( xml );
            XmlUtil.setAttrValue( docnode, "ДатаСвед", svedDate );
            XmlUtil.setAttrValue( docnode, "КодНО", form.taxAgency.textBox.Text );
            return docnode;
        }

        protected override XmlNode generateNPNode( CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn )
        {
            XmlNode npNode = base.generateNPNode( form, xml, npAbn );
            // Attributes on the taxpayer node and on НПФЛ are cleared so that only those written
            // below remain.
            npNode.Attributes.RemoveAll();
            // Precondition: the base node holds an НПФЛ child.
            XmlNode npflNode = npNode.SelectSingleNode( "НПФЛ" );
            npflNode.Attributes.RemoveAll();
            AbnExtData aed = new AbnExtData( npAbn );
            if( aed.Phone.Length > 0 )
                XmlUtil.setAttrValue( npflNode, "Тлф", aed.Phone );
            
            XmlUtil.setAttrValue( npflNode, "АдрИно", addrOutRf );

            XmlNode fioNode = npflNode.SelectSingleNode( "ФИО" );
            if( fioNode != null )
            {
                XmlNode fioflNode = XmlUtil.AppendNode( npflNode, "ФИОФЛ", null );
                // Each Append detaches the first attribute from ФИО and adds it to ФИОФЛ. The
                // count drops by one per pass, so the loop ends when ФИО has none left, and the
                // emptied ФИО element is then removed.
                while( fioNode.Attributes.Count > 0 )
                    fioflNode.Attributes.Append( fioNode.Attributes[ 0 ] );
                fioNode.RemoveAll();
                npflNode.RemoveChild( fioNode );
            }
            XmlNode adrNode = XmlUtil.AppendNode( npflNode, "СвАдр", null );
            // ПрАдр is 1 when isInRf is true and 2 otherwise. The АдрРФ child is filled from
            // addrRf in both cases.
            XmlUtil.setAttrValue( adrNode, "ПрАдр", isInRf? "1": "2" );

            XmlNode adrrfNode = XmlUtil.AppendNode( adrNode, "АдрРФ", null );
            AddressEditForm.GenerateExternalXML( addrRf, adrrfNode );
                        
            XmlNode svflNode = XmlUtil.AppendNode( npflNode, "СведФЛ1", null );
            XmlUtil.setAttrValue( svflNode, "ИННФЛ", aed.InnFl );
            // The birth date goes into its own attribute.
            XmlUtil.setAttrValueIfNull( svflNode, "ДатаРожд", npAbn.getExtProperty( "ExtInfo/ДатаРождения" ).Trim() );
            
            // The identity document values come from the ExtInfo/УЛ properties of the taxpayer
            // abonent.
            XmlNode udlNode = XmlUtil.AppendNode( svflNode, "УдЛичн", null );
            XmlUtil.setAttrValueIfNull( udlNode, "КодВидДок", npAbn.getExtProperty( "ExtInfo/УЛ/КодВидДок" ) );
            XmlUtil.setAttrValueIfNull( udlNode, "СерНомДок", npAbn.getExtProperty( "ExtInfo/УЛ/СерНом" ).Trim() );
            // ВыдДок joins the issuer code and the issuer name with no separator between them.
            XmlUtil.setAttrValueIfNull( udlNode, "ВыдДок", npAbn.getExtProperty( "ExtInfo/УЛ/КодВыдДок" ) + npAbn.getExtProperty( "ExtInfo/УЛ/ВыдДок" ) );
            XmlUtil.setAttrValueIfNull( udlNode, "ДатаДок", npAbn.getExtProperty( "ExtInfo/УЛ/ДатаВыдачи" ).Trim() );
            return npNode;
        }
    }
}
