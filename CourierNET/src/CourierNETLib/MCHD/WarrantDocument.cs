/*
 * Parses power-of-attorney XML into the shared model in two layouts. FSSWarrantDocument reads a
 * document rooted at powerOfAttorney; MCHD003Document reads one with Russian element names, whose
 * header, grantor and representative tags depend on IsPeredoverie. Each constructor loads the
 * bytes, fills the number, dates and rights, then passes each subject element to its own class's
 * getSvedOrgOrPerson. That method picks a nested record type by the element's local name; unknown
 * names produce a warning and are left out of the lists. Elements are looked up by local name in
 * any namespace.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.GUI;

namespace CourierNETLib.MCHD {
	public class FSSWarrantDocument : AMCHDDocument {
		/// <summary>
		/// Maps the subject element's local name to a record built from that element. For an
		/// unrecognized name the user sees a warning and null is returned, which both constructor
		/// loops skip.
		/// </summary>
		public ASvedOrgOrPerson getSvedOrgOrPerson(XmlNode dovNode) {
			ASvedOrgOrPerson res = null;
			switch(dovNode.LocalName) {
				case "legalOrganization":
					res = new SvedOrgFSS(dovNode);
					break;
				case "legalPerson":
				case "person":
					res = new SvedFLFSS(dovNode);
					break;
				case "certificate":
					res = new SvedFLCertFSS(dovNode);
					break;
				default:
					CourierGUI.Instance.showWarningMessage("Импорт субъекта с типом " + dovNode.Name + " не реализован!");
					break;
			}
			return res;
		}
		public FSSWarrantDocument(byte[] content) {
			XmlDocument doc = new XmlDocument();
			doc.Load(new MemoryStream(content));
			XmlElement root = doc.DocumentElement;
			// Any root other than powerOfAttorney is rejected before any field is read.
			if(root.LocalName != "powerOfAttorney")
				throw new Exception($"Корневой тэг <{root.LocalName}> не равен <powerOfAttorney>");
			// Only the first generalInfo element in document order supplies the number and the
			// dates.
			XmlNode dovNode = doc.GetElementsByTagName("generalInfo", "*")[0];
			MCHDNumber = XmlUtil.getFirstSubnodeByTagLocalName(dovNode, "uuid")?.InnerText;
			NotaryDoverNumber = "";
			// A single startDate value sets both the start date and the issue date.
			StartDate = IssueDate = AMCHDDocument.parseDate(XmlUtil.getFirstSubnodeByTagLocalName(dovNode, "startDate")?.InnerText);
			EndDate = AMCHDDocument.parseDate(XmlUtil.getFirstSubnodeByTagLocalName(dovNode, "endDate")?.InnerText);
			XmlNodeList doveritels = doc.GetElementsByTagName("owner", "*");
			foreach(XmlNode dov in doveritels) {
				// The subject is the first child of each owner element, and that child's name
				// selects the record type.
				ASvedOrgOrPerson sved = getSvedOrgOrPerson(dov.FirstChild);
				if(sved != null)
					Doveritels.Add(sved);
			}
			XmlNodeList predstavitels = doc.GetElementsByTagName("representative", "*");
			foreach(XmlNode dov in predstavitels) {
				ASvedOrgOrPerson sved = getSvedOrgOrPerson(dov.FirstChild);
				if(sved != null)
					Predstavitels.Add(sved);
			}
			XmlNodeList authorities = doc.GetElementsByTagName("authorities", "*");
			if(authorities.Count > 0) {
				// Only the first authorities element is read. Each authority contributes its
				// mnemonic, trimmed and upper-cased, and authorities without a mnemonic are
				// skipped.
				var authorityList = XmlUtil.getSubnodesByLocalName(authorities[0], "authority");
				foreach(XmlNode authority in authorityList) {
					XmlNode mnemonic = XmlUtil.getFirstSubnodeByTagLocalName(authority, "mnemonic");
					if(mnemonic != null)
						Rights.Add(mnemonic.InnerText.Trim().ToUpper());
				}
			}
		}

		public class SvedOrgFSS : SvedOrg {
			public SvedOrgFSS(XmlNode node) {
				Name = XmlUtil.getSubNodeText(node, "fullName", "");
				INN = XmlUtil.getSubNodeText(node, "inn", "");
				OGRN = XmlUtil.getSubNodeText(node, "ogrn", "");
				KPP = XmlUtil.getSubNodeText(node, "kpp", "");
			}
		}

		public class SvedFLFSS : SvedFL {
			public SvedFLFSS(XmlNode node) {
				// Missing parts come back as empty strings, and Trim removes the spaces this
				// leaves at the ends: with lastName A, firstName B and no middleName, "A B "
				// becomes "A B".
				Name = (XmlUtil.getSubNodeText(node, "lastName", "") + " " + XmlUtil.getSubNodeText(node, "firstName", "") + " " + XmlUtil.getSubNodeText(node, "middleName", "")).Trim();
				SNILS = XmlUtil.getSubNodeText(node, "snils", "");
				INN = XmlUtil.getSubNodeText(node, "inn", "");
				OGRN = XmlUtil.getSubNodeText(node, "ogrnip", "");
			}
		}

		public class SvedFLCertFSS : SvedFL {
			public SvedFLCertFSS(XmlNode node) {
				// Strips the PEM header, the footer and the line breaks so that only the Base64
				// body is decoded; raw Base64 without these lines passes through unchanged.
				string certValue = node.InnerText
					.Replace("\r", "")
					.Replace("\n", "")
					.Replace("-----BEGIN CERTIFICATE-----", "")
					.Replace("-----END CERTIFICATE-----", "").Trim();
				X509Certificate2 cert = CryptUtils.getCertFromBytes(Convert.FromBase64String(certValue));
				// The certificate's subject name supplies the name, INN, SNILS and OGRN, in place
				// of separate XML fields.
				var details = ASN1Parser.parse(cert.Subject);
				Name = ASN1Parser.getName(details);
				INN = ASN1Parser.getOwnerINNFL(details);
				SNILS = ASN1Parser.getSnils(details);
				OGRN = ASN1Parser.getOgrn(details);
			}
		}

	}

	public class MCHD003Document : AMCHDDocument {
		public MCHD003Document(byte[] content) {
			XmlDocument doc = new XmlDocument();
			doc.Load(new MemoryStream(content));
			// The presence of any Передов element switches the whole parse: the header, grantor
			// and representative tags all change.
			IsPeredoverie = doc.GetElementsByTagName("Передов", "*").Count > 0;
			XmlNode svDov;
			if(IsPeredoverie) {
				svDov = doc.GetElementsByTagName("СвПереДовер", "*")[0];
			}
			else {
				svDov = doc.GetElementsByTagName("СвДов", "*")[0];
			}
			MCHDNumber = XmlUtil.getAttrValue(svDov, "НомДовер");
			NotaryDoverNumber = XmlUtil.getAttrValue(svDov, "НомРНДДовер");
			StartDate = AMCHDDocument.parseDate(XmlUtil.getAttrValue(svDov, "ДатаВыдДовер"));
			// The start date and the issue date are both read from ДатаВыдДовер.
			IssueDate = AMCHDDocument.parseDate(XmlUtil.getAttrValue(svDov, "ДатаВыдДовер"));
			EndDate = AMCHDDocument.parseDate(XmlUtil.getAttrValue(svDov, "СрокДейст"));
			bool isPerv = doc.GetElementsByTagName("СвДоверПерв", "*").Count > 0;
			// With IsPeredoverie true and an СвДоверПерв element present, grantors are read from
			// СвДоверПерв. With IsPeredoverie true and no such element, they come from
			// СвПередПолн. With IsPeredoverie false, they come from СвДоверит.
			string dovTagName = IsPeredoverie ? (isPerv ? "СвДоверПерв" : "СвПередПолн") : "СвДоверит";
			XmlNodeList doveritels = doc.GetElementsByTagName(dovTagName, "*");
			foreach(XmlNode dov in doveritels) {
				// The subject element sits two levels below each grantor element, so FirstChild is
				// taken twice.
				ASvedOrgOrPerson sved = getSvedOrgOrPerson(dov.FirstChild.FirstChild);
				if(sved != null)
					Doveritels.Add(sved);
			}
			string predTagName = IsPeredoverie ? "СвПолучПолн" : "СвУпПред";
			XmlNodeList predstavitelsNodes = doc.GetElementsByTagName(predTagName, "*");
			foreach(XmlNode predstavitelsNode in predstavitelsNodes) {
				// Representatives are the children of the first Пред element inside each
				// representative container, and each child goes to getSvedOrgOrPerson.
				XmlNode predsNode = XmlUtil.getFirstSubnodeByTagLocalName(predstavitelsNode, "Пред");
				foreach(XmlNode dov in predsNode.ChildNodes) {
					ASvedOrgOrPerson sved = getSvedOrgOrPerson(dov);
					if(sved != null)
						Predstavitels.Add(sved);
				}
			}
			XmlNodeList mchds = doc.GetElementsByTagName("СвПолн","*");
			foreach(XmlNode mchd in mchds) {
				// Free-text rights are added as their inner text and coded rights as their
				// НаимПолн attribute. Neither is trimmed or case-changed, unlike the mnemonics in
				// the FSS layout.
				var rightsList = XmlUtil.getSubnodesByLocalName(mchd, "ТекстПолн");
				foreach(XmlNode rigth in rightsList) {
					Rights.Add(rigth.InnerText);
				}
				rightsList = XmlUtil.getSubnodesByLocalName(mchd, "МашПолн");
				foreach(XmlNode rigth in rightsList) {
					Rights.Add(XmlUtil.getAttrValue(rigth, "НаимПолн"));
				}
			}
		}

		public ASvedOrgOrPerson getSvedOrgOrPerson(XmlNode dovNode) {
			ASvedOrgOrPerson res = null;
			switch(dovNode.LocalName) {
				case "РосОргДовер":
				case "РосОргПерПолн":
					XmlNode svRosOrg = XmlUtil.getFirstSubnodeByTagLocalName(dovNode, "СвРосОрг");
					// When an СвРосОрг child exists, the organization attributes come from it;
					// otherwise they come from the subject element itself.
					res = (svRosOrg != null) ? new SvedOrg003(dovNode, svRosOrg) : new SvedOrg003(dovNode, dovNode);
					break;
				case "СведОрг":
					res = new SvedOrg003(dovNode, dovNode);
					break;
				case "ИПДовер":
				case "ИППерПолн":
				case "ИпДовер":
				case "СведИП":
				case "СведФизЛ":
				case "СведФЛ":
				case "ФЛДовер":
				case "ФЛПерПолн":
				case "ФилПерПолн":
					res = new SvedFL003(dovNode);
					break;
				default:
					CourierGUI.Instance.showWarningMessage("Импорт субъекта с типом " + dovNode.Name + " не реализован!");
					break;
			}
			return res;
		}

		public class SvedOrg003 : SvedOrg {
			public SvedOrg003(XmlNode dovNode, XmlNode orgNode) {
				Name = XmlUtil.getAttrValue(orgNode, "НаимОрг");
				INN = XmlUtil.getAttrValue(orgNode, "ИННЮЛ");
				KPP = XmlUtil.getAttrValue(orgNode, "КПП");
				OGRN = XmlUtil.getAttrValue(orgNode, "ОГРН");
				// ЛицоБезДов is always looked for under the subject element, and only the first
				// one and its first СвФЛ are used. Without them DovPerson keeps its empty default
				// record.
				var lbd = XmlUtil.getFirstSubnodeByTagLocalName(dovNode, "ЛицоБезДов");
				if(lbd != null) {
					var svFLNode = XmlUtil.getFirstSubnodeByTagLocalName(lbd, "СвФЛ");
					if(svFLNode!=null) {
						DovPerson = new SvedFL003(svFLNode);
					}
				}
			}
		}

		public class SvedFL003 : SvedFL {
			public SvedFL003(XmlNode node) {
				// INN and SNILS are attributes on the subject element itself, while the name comes
				// from the nested СведФЛ and then ФИО elements.
				INN = XmlUtil.getAttrValue(node, "ИННФЛ");
				SNILS = XmlUtil.getAttrValue(node, "СНИЛС");
				XmlNode fioNode = XmlUtil.getFirstSubnodeByTagLocalName(node, "СведФЛ");
				fioNode = XmlUtil.getFirstSubnodeByTagLocalName(fioNode, "ФИО");
				Name = getFIO(fioNode);
			}
		}

		/// <summary>
		/// Joins the surname, given name and patronymic with spaces and trims the ends, so an
		/// absent patronymic leaves no trailing space.
		/// </summary>
		private static string getFIO(XmlNode fioNode) {
			return (XmlUtil.getAttrValue(fioNode, "Фамилия") + " " + XmlUtil.getAttrValue(fioNode, "Имя") + " " + XmlUtil.getAttrValue(fioNode, "Отчество")).Trim();
		}
	}
}
