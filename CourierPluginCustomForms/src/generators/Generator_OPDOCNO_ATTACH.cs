/*
 * Extends the base FNS transport XML for an attachment inventory. It adds the tax authority code
 * to the document node, fills the taxpayer node with residency sign, address, OGRN or OGRNIP and
 * identity data, and recodes the signer. Once the base has built the whole tree, any УдЛичнФЛ
 * element under Документ is removed. getPrizRez and generateSignerNode both read the taxpayer
 * chosen on the form through Utils.getNpAbonent. udLich must be set before generation for identity
 * data to be written.
 */
using System;
using System.Windows.Forms;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginCustomForms.BS;
using System.Xml;
using MelveLin.util;

namespace CourierPluginCustomForms.generators
{
    public class Generator_OPDOCNO_ATTACH : FNSFormatXMLGenerator
    {
        /// <summary>
        /// Set as a side effect of generateSignerNode: it is true when the taxpayer has a non-blank
        /// OGRN.
        /// </summary>
        private bool individ = false;

        public Generator_OPDOCNO_ATTACH(CourierExtDocForm form, CourierDocument document)
            : base( form, document ) {}

        protected override XmlDocument generateXMLForTransport1( CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry ) 
        {
            XmlDocument xml = base.generateXMLForTransport1( npAbn, senderAbn, podpisAbnEntry );
            XmlNode udlnode = xml.DocumentElement.SelectSingleNode( "Документ/УдЛичнФЛ" );
            if( udlnode != null )
            {
                xml.DocumentElement.SelectSingleNode( "Документ" ).RemoveChild( udlnode );
            }
            return xml;
        }

        protected override XmlNode generateDocNode( XmlDocument xml ) 
        {
            XmlNode docnode = base.generateDocNode( xml ); 
            string taxAgencyCode = form.taxAgency.textBox.Text; // в Документ добавляем "КодНО" 
            XmlUtil.setAttrValueIfNull( docnode, "КодНО", taxAgencyCode );
            return docnode;
        }

        public PanelUdLichn udLich { get; set; }

        private string getPrizRez()
        {
            // A 10-character code gives 1. A 12-character code gives 2 without an OGRN and 3 with
            // one. Any other length keeps -1.
            string resPrz = "-1";
            CourierAbonent npAbn = Utils.getNpAbonent( form );
            string ogrn = npAbn.getExtProperty( "ExtInfo/OGRN" ).Trim();
            if( npAbn.code.Length == 10 ) resPrz = "1";
            if( npAbn.code.Length == 12 & string.IsNullOrWhiteSpace( ogrn ) ) resPrz = "2";
            if( npAbn.code.Length == 12 & !string.IsNullOrWhiteSpace( ogrn ) ) resPrz = "3";
            return resPrz;
        }

        protected override XmlNode generateNPNode( CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn )
        {
            XmlNode svNp = base.generateNPNode( form, xml, npAbn );
            return generateNPNodeExt( xml, npAbn, svNp );
        }

        protected virtual XmlNode generateNPNodeExt( XmlDocument xml, CourierAbonent npAbn, XmlNode svNp )
        {
            string ogrn = npAbn.getExtProperty( "ExtInfo/OGRN" ).Trim();
            string resPrz = getPrizRez();
            XmlUtil.setAttrValueIfNull( svNp, "ПризРез", resPrz );
            svNp.AppendChild( SetAddress( xml, npAbn, "АдрМНРез" ) );
            XmlNode squl = svNp.SelectSingleNode( "НПЮЛ" );
            // The OGRN goes on НПЮЛ as ОГРН and on НПФЛ as ОГРНИП, and only when it is not blank.
            if( squl != null && !string.IsNullOrWhiteSpace( ogrn ) )
                XmlUtil.setAttrValue( squl, "ОГРН", ogrn );
            XmlNode sfl = svNp.SelectSingleNode( "НПФЛ" );
            if( sfl != null )
            {
                if( !string.IsNullOrWhiteSpace( ogrn ) )
                    XmlUtil.setAttrValue( sfl, "ОГРНИП", ogrn );
                // Without udLich, the identity document, birth place and birth date are skipped.
                if( udLich != null )
                {
                    udLich.writeToExternalXML( sfl );
                    XmlUtil.setAttrValue( sfl, "МестоРожд", udLich.getBurthPlace() );
                    XmlUtil.setAttrValue( sfl, "ДатаРожд", udLich.getBurthDate() );
                }
            }
            return svNp;
        }

        protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry) {
            XmlNode signerNode = base.generateSignerNode( form, xml, senderAbn, podpisAbnEntry );
            // Any Должн attribute from the base signer is dropped.
            var xn = signerNode.Attributes[ "Должн" ];
            if( xn != null ) signerNode.Attributes.Remove( xn );
            // Unlike the base, only the taxpayer combo decides representation here; no warrant
            // check is made.
            bool isUP = form.npComboBox.SelectedIndex > 0;
                CourierAbonent npAbn = Utils.getNpAbonent( form );
                string ogrn = npAbn.getExtProperty( "ExtInfo/OGRN" ).Trim();
                individ = !string.IsNullOrWhiteSpace( ogrn ); 
                string priz;
                // A 10-character code gives ПрПодп 5, or 6 by representative. Otherwise signing
                // directly gives 1 or 3, and signing by representative gives 2 or 4, with the
                // higher value of each pair when an OGRN exists. For example, a 12-character code
                // with an OGRN and no representative gives 3.
                if( npAbn.code.Length == 10 )
                        priz = isUP ? "6" : "5";
                else
                    if(isUP)
                        priz = individ ? "4" : "2";
                    else
                        priz = individ ? "3" : "1";
                XmlUtil.setAttrValueIfNull( signerNode, "ПрПодп", priz);
                XmlUtil.setAttrValueIfNull( signerNode, "ИННФЛ", senderAbn.getExtProperty( "ExtInfo/ИННФЛ" ).Trim() );
                XmlUtil.setAttrValueIfNull( signerNode, "Тлф", senderAbn.getExtProperty( "ExtInfo/PhoneNumber" ).Trim() );
            return signerNode;
        }
    }
}
