/*
 * Customizes the UT-format generator for this form. It rewrites the signer's ПрПодп with
 * getPrPodpOnlyForUL, which Gen1111053_54 also uses, and adds phone, ИННФЛ and E-mail. It also
 * puts ОГРНИП on the НПФЛ node when one exists. Email must be set to a non-null value before
 * signer generation, since its Length is read.
 */
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.util;
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;

namespace CourierPluginCustomForms.generators
{
	public class Gen1111052 : UTFormatXMLGenerator
	{
		public Gen1111052(CourierExtDocForm form, CourierDocument document)
			: base(form, document)
		{
			this.isSignerNaimDocNodeNeeded = true;
		}

		public string Email {get;set;}
		public static string getPrPodpOnlyForUL(ComboBox npComboBox, CourierRefEntry podpisAbnEntry)
		{
			// Returns "4" when an item past index 0 is picked in npComboBox or a warrant applies
			// to the signer, otherwise "3".
			return (npComboBox.SelectedIndex > 0 || FNSFormatXMLGenerator.isAddWarrantToMyDocs(podpisAbnEntry)) ? "4" : "3";
		}
		protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
		{
			XmlNode signerNode = base.generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
			// The base value is read before it is overwritten, because ИННФЛ is added only when
			// that original value was not "1".
			string prPodpUL = signerNode.Attributes["ПрПодп"].Value.Trim();
			string prPodp0 = Gen1111052.getPrPodpOnlyForUL(form.npComboBox, podpisAbnEntry);
			XmlUtil.setAttrValue(signerNode, "ПрПодп", prPodp0);
			// Phone and ИННФЛ come from the signer entry when there is one, otherwise from the
			// sender.
			UTFormatXMLGenerator.AbnExtData abnExtData = (podpisAbnEntry == null) ? new UTFormatXMLGenerator.AbnExtData(senderAbn) : new UTFormatXMLGenerator.AbnExtData(podpisAbnEntry);
			if (abnExtData.Phone.Length > 0)
			{
				signerNode.Attributes.Append(Gen1111052.getAttr(xml, "Тлф", abnExtData.Phone));
			}
			if (!prPodpUL.Equals("1") && abnExtData.InnFl.Length > 0)
			{
				XmlUtil.setAttrValue(signerNode, "ИННФЛ", abnExtData.InnFl);
			}
			if (this.Email.Length > 0)
			{
				XmlUtil.setAttrValue(signerNode, "E-mail", this.Email);
			}
			return signerNode;
		}
		protected override XmlNode generateNPNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
		{
			XmlNode result = base.generateNPNode(form, xml, npAbn);
			// Only a direct НПФЛ child gets ОГРНИП, and results without one are returned
			// unchanged.
			XmlNode npflNode = result.SelectSingleNode("НПФЛ");
			if (npflNode == null)
			{
				return result;
			}
			npflNode.Attributes.Append(Gen1111052.getAttr(xml, "ОГРНИП", npAbn.getExtProperty("ExtInfo/OGRN").Trim()));
			return result;
		}
		public static XmlAttribute getAttr(XmlDocument xml, string name, string value)
		{
			XmlAttribute attr = xml.CreateAttribute(name);
			attr.Value = value;
			return attr;
		}
	}
}
