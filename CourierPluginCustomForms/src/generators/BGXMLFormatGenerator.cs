/*
 * Generates the XML notice a bank files with the tax agency, extending the FNS generator.
 * generateXMLForTransport1 drives the build: it warns about missing bank settings, builds the file
 * and document nodes, and lets the form fill the document. It then moves АдрНО under УведПравОсв
 * and inserts one or two Подписант nodes. Finally it stamps the time, names the document from
 * idFile and appends СвБанк after АдрНО. The id and the static check helpers can be called on
 * their own.
 */
using System;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.VisualComponents;
using MelveLin.GUI;
using MelveLin.util;
using CourierPluginNalogPFR.standard_plugins;
using CourierPluginNalogPFR.standard_plugins.nalog534;
using System.Windows.Forms;
using System.Xml;
using CourierPluginNalogPFR.standard_plugins.nalog534.ION;
namespace CourierPluginCustomForms.generators
{
	public class BGXMLFormatGenerator : FNSFormatXMLGenerator
	{
		public BGXMLFormatGenerator(CourierExtDocForm form, CourierDocument document) : base(form, document)
		{
		}
		/// <summary>
		/// Joins the form prefix, agency code, officer taxpayer code, organization id, today's date
		/// and a new GUID. For example, prefix P and agency 7701 give
		/// "P7701_&lt;officer&gt;_&lt;org&gt;_yyyyMMdd_&lt;guid&gt;", so repeated calls never
		/// repeat.
		/// </summary>
		public override string GenerateIdFile(CourierExtDocForm form)
		{
			CourierAbonent senderAbn = CourierEngine.Instance.LocalOrganization;
			string taxAgencyCode = form.taxAgency.getValue();
			string taxAgencyStr = taxAgencyCode;
			// Find(...)[0] throws when the form has no control named TaxCodeNPEdit.
			string pInnOfficer = form.Controls.Find("TaxCodeNPEdit", true)[0].Text;
			// A 10-character code gets КПП appended, and any other length is used alone. For
			// example, a 10-digit code becomes code+КПП, while a 12-digit code stays as is.
			string pIdPred = senderAbn.code + ((senderAbn.code.Length == 10) ? senderAbn.getExtProperty("КПП") : "");
			return string.Concat(new string[]
			{
				form.FileNamePrefix,
				taxAgencyStr,
				"_",
				pInnOfficer,
				"_",
				pIdPred,
				"_",
				DateTime.Now.ToString("yyyyMMdd"),
				"_",
				Guid.NewGuid().ToString()
			});
		}
		protected virtual XmlNode generateBankNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent npAbn)
		{
			XmlNode node = xml.CreateElement("СвБанк");
			XmlUtil.setAttrValue(node, "НаимБанк", npAbn.Name);
			XmlUtil.setAttrValue(node, "ИННБанк", npAbn.code);
			XmlUtil.setAttrValue(node, "КППБанк", form.kppTextBox.Text);
			XmlUtil.setAttrValue(node, "ОГРНБанк", npAbn.getExtProperty("ExtInfo/OGRN"));
			XmlUtil.setAttrValue(node, "БИК", npAbn.getExtProperty("ExtInfo/БИК"));
			XmlUtil.setAttrValueIfNull(node, "НомФил", npAbn.getExtProperty("ExtInfo/НомФил"));
			XmlUtil.setAttrValue(node, "РегНом", npAbn.getExtProperty("ExtInfo/РегНомерБанка"));
			node.AppendChild(FNSFormatXMLGenerator.SetAddress(xml, npAbn, "АдрМНБанк"));
			return node;
		}
		public static void warnAboutBankSettings(CourierAbonent npAbn)
		{
			string absent = BGXMLFormatGenerator.checkAbnBankData(npAbn);
			if (!string.IsNullOrEmpty(absent))
			{
				((GenericArmGUI)CourierGUI.Instance).showWarningMessage("В настройках текущей организации не заполнены поля, специфичные для Кредитной Организации:\r\n" + absent + "Без их заполнения сгенерированный документ не пройдет форматно-логический контроль. Советуем заполнить их, а затем приступить к созданию/редактированию документа.", null);
			}
		}
		/// <summary>
		/// Adds one line per blank or whitespace-only OGRN, БИК or registration number, and returns
		/// an empty string when all three are filled. warnAboutBankSettings relies on that empty
		/// result to stay silent.
		/// </summary>
		public static string checkAbnBankData(CourierAbonent npAbn)
		{
			StringBuilder bld = new StringBuilder();
			if (string.IsNullOrWhiteSpace(npAbn.getExtProperty("ExtInfo/OGRN")))
			{
				bld.AppendLine("Не заполнен ОГРН");
			}
			if (string.IsNullOrWhiteSpace(npAbn.getExtProperty("ExtInfo/БИК")))
			{
				bld.AppendLine("Не заполнен БИК");
			}
			if (string.IsNullOrWhiteSpace(npAbn.getExtProperty("ExtInfo/РегНомерБанка")))
			{
				bld.AppendLine("Не заполнен Рег.Номер Банка");
			}
			return bld.ToString();
		}
		/// <summary>
		/// With a chosen signer entry, ПрПодп is "2" and the name goes under ФИООтвБанк. Without
		/// one, it is "1" and the sender's name goes under ФИОРукБанк.
		/// </summary>
		protected override XmlNode generateSignerNode(CourierExtDocForm form, XmlDocument xml, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
		{
			XmlNode signerNode = xml.CreateElement("Подписант");
			bool isPdp = podpisAbnEntry != null;
			XmlUtil.setAttrValue(signerNode, "ПрПодп", isPdp ? "2" : "1");
			if (podpisAbnEntry != null)
			{
				XmlNode fioNode = ION501Generator.GetFIONode(xml, podpisAbnEntry, "ФИООтвБанк");
				signerNode.AppendChild(fioNode);
			}
			else
			{
				XmlNode fioNode2 = ION501Generator.GetFIONode(xml, senderAbn, "ФИОРукБанк");
				signerNode.AppendChild(fioNode2);
			}
			return signerNode;
		}
		protected override XmlDocument generateXMLForTransport1(CourierAbonent npAbn, CourierAbonent senderAbn, CourierRefEntry podpisAbnEntry)
		{
			BGXMLFormatGenerator.warnAboutBankSettings(npAbn);
			XmlDocument xml = new XmlDocument();
			XmlNode fileNode = generateFileNode(form, xml);
			xml.AppendChild(fileNode);
			XmlNode docNode = generateDocNode(xml);
			fileNode.AppendChild(docNode);
			form.generateXMLForTransport(docNode);
			XmlNode АдрНО = XmlUtil.getFirstSubnodeByTag(docNode, "АдрНО");
			XmlNode УведПрав = XmlUtil.getFirstSubnodeByTag(docNode, "УведПравОсв");
			// AppendChild on a node already in the tree moves it, so АдрНО leaves its old place.
			// It must come before СвБанк is appended, which keeps the address ahead of the bank
			// block.
			УведПрав.AppendChild(АдрНО);
			if (podpisAbnEntry == null)
			{
				try
				{
					// Any failure, such as no selected item, leaves podpisAbnEntry null, and the
					// signer is then built from the sender with ПрПодп "1".
					podpisAbnEntry = CourierEngine.Instance.Reference.get((form.signerComboBox.SelectedItem as TextAndValueItem).value, "Физлица");
				}
				catch (Exception)
				{
				}
			}
			XmlNode signerNode = generateSignerNode(form, xml, senderAbn, podpisAbnEntry);
			// The first signer goes right after the document node's first child, and the second
			// right after the first signer.
			docNode.InsertAfter(signerNode, docNode.ChildNodes[0]);
			CourierRefEntry подписант2 = null;
			// Index 0 means no second signer. The cast requires the form to be a Form1114308_501.
			// If the lookup fails, the second node is still added, built from the sender.
			if (((Form1114308_501)this.form).signerComboBox2.SelectedIndex > 0)
			{
				try
				{
					подписант2 = CourierEngine.Instance.Reference.get((((Form1114308_501)this.form).signerComboBox2.SelectedItem as TextAndValueItem).value, "Физлица");
				}
				catch (Exception)
				{
				}
				XmlNode signerNode2 = generateSignerNode(form, xml, senderAbn, подписант2);
				docNode.InsertAfter(signerNode2, signerNode);
			}
			XmlUtil.setAttrValue(docNode, "ВремяДок", DateTime.Now.ToString("HH.mm.ss"));
			document.filename = this.idFile + ".xml";
			XmlNode bankNode = generateBankNode(form, xml, npAbn);
			УведПрав.AppendChild(bankNode);
			return xml;
		}
	}
}
