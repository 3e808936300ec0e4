/*
 * Splits an XML book stream into raw outer-XML strings keyed by an attribute value, reading
 * forward only with XmlReader instead of loading the whole document. keyAttrName may list several
 * attributes separated by commas. Their values are then joined, each followed by "_": values "A17"
 * and "2" give "A17_2_". Duplicate keys keep the first element and are reported together in one
 * warning after the pass.
 */
using MelveLin.util;
using Courier.NET.GUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace CourierPluginCustomForms.util {
	public class GenericNDSBookParser {

		/// <summary>
		/// Получение строк из xml в виде таблицы первичных/входящих документов
		/// </summary>
		/// <param name="stream">Поток со строкой</param>
		/// <param name="tagName">Тэг жедминимальных подразделений</param>
		/// <param name="keyAttrName">Атрибут тэга, значение которого выбирается в качестве значения ключей</param>
		/// <returns>пара "ключ - строка"</returns>
		public static Dictionary<string, string> getXmlLinesByTagName(Stream stream, string tagName, string keyAttrName, HashSet<string> filterKeys = null) {
			string[] keyAttrs = keyAttrName.Split(',');
			bool keyIsMultivalued = keyAttrs.Length > 1;

			var ret = new Dictionary<string, string>();
			XmlReader xmlReader = XmlReader.Create(stream);
			StringBuilder errText = new StringBuilder();
			bool noReadFlag = false;
			// ReadOuterXml already moves the reader past the element, so noReadFlag skips the next
			// Read(). Without it an adjacent sibling would be missed. Matching elements nested
			// inside a captured one are consumed with it.
			while (noReadFlag || xmlReader.Read()) {
				noReadFlag = false;
				if (xmlReader.NodeType != XmlNodeType.Element)
					continue;
				if (xmlReader.Name == tagName) {
					string keyValue = "";
					if (keyIsMultivalued) {
						foreach (string a in keyAttrs) {
							keyValue += xmlReader.GetAttribute(a) + "_";
						}
					} else {
						keyValue = xmlReader.GetAttribute(keyAttrName);
					}
					string outerText = xmlReader.ReadOuterXml();
					noReadFlag = true;

					// Elements without a key attribute are dropped. A composite key is never
					// empty, since it contains at least the separators.
					if (!string.IsNullOrEmpty(keyValue)) {
						if (filterKeys == null || filterKeys.Contains(keyValue)) {
							try {
								// Dictionary.Add throws on a duplicate key. The catch records the
								// reader's line so later duplicates are reported and skipped.
								ret.Add(keyValue, outerText);
							} catch {
								int num = XmlUtil.getCurrentLineNum(xmlReader);
								errText.AppendLine(string.Format("Обнаружен дубликат значения в строке {0} в тэге {1}, атрибут {2}={3}", num, tagName, keyAttrName, keyValue));
							}
						}
					}
				}
			}

			string err = errText.ToString();
			showDuplicatesWarning(err);
			return ret;
		}

		/// <summary>
		/// Shows at most the first 1000 characters in the dialog and sends the full text to the
		/// log.
		/// </summary>
		private static void showDuplicatesWarning(string err) {
			if (!string.IsNullOrEmpty(err)) {
				if (err.Length > 1000) {
					CourierGUI.Instance.showWarningMessage(err.Substring(0, 1000) + "...\r\n(Полный список ошибок - в логе)");
					RennefenLogger.warn("Полный список ошибок:\r\n" + err);
				} else {
					CourierGUI.Instance.showWarningMessage(err);
				}
			}
		}

		/// <summary>
		/// Same scan, but it captures several tag names at once and groups the results per tag. No
		/// key filter is applied, and duplicates are checked within each tag only.
		/// </summary>
		public static Dictionary<string, Dictionary<string, string>> getXmlLinesByTagNames(Stream stream, HashSet<string> tagNames, string keyAttrName) {
			string[] keyAttrs = keyAttrName.Split(',');
			bool keyIsMultivalued = keyAttrs.Length > 1;

			var ret = new Dictionary<string, Dictionary<string, string>>();
			XmlReader xmlReader = XmlReader.Create(stream);
			StringBuilder errText = new StringBuilder();
			bool noReadFlag = false;
			while (noReadFlag || xmlReader.Read()) {
				noReadFlag = false;
				if (xmlReader.NodeType != XmlNodeType.Element)
					continue;
				string tagName = xmlReader.Name;
				if (tagNames.Contains(tagName)) {
					string keyValue = "";
					if (keyIsMultivalued) {
						foreach (string a in keyAttrs) {
							keyValue += xmlReader.GetAttribute(a) + "_";
						}
					} else {
						keyValue = xmlReader.GetAttribute(keyAttrName);
					}
					string outerText = xmlReader.ReadOuterXml();
					noReadFlag = true;

					if (!string.IsNullOrEmpty(keyValue)) {
						if (!ret.ContainsKey(tagName))
							ret.Add(tagName, new Dictionary<string, string>());
						try {
							ret[tagName].Add(keyValue, outerText);
						} catch {
							int num = XmlUtil.getCurrentLineNum(xmlReader);
							errText.AppendLine(string.Format("Обнаружен дубликат значения в строке {0} в тэге {1}, атрибут {2}={3}", num, tagName, keyAttrName, keyValue));
						}
					}
				}
			}

			string err = errText.ToString();
			showDuplicatesWarning(err);
			return ret;
		}
	}
}
