/*
 * Collects extra subscriber details (phone, personal tax ID, OGRN and identity-document name) from
 * either a reference-book entry or a subscriber's extended-info XML. Each constructor reads the
 * raw values, then resolves the identity-document type code to its name through getNaimDocFromDB.
 * Missing values end up as empty strings.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;

namespace CourierPluginCustomForms
{
	/// <summary>
	/// Дополнительная информация об абоненте
	/// </summary>
	public class AbnExtData
	{
		/// <summary>
		/// Номер телефона
		/// </summary>
		public string Phone { get; set; }
		/// <summary>
		/// ИНН ФЛ
		/// </summary>
		public string InnFl { get; set; }
		/// <summary>
		/// Документ удостоверения личности - наименоавние
		/// </summary>
		public string NaimDoc { get; set; }
		/// <summary>
		/// ОГРН
		/// </summary>
		public string Ogrn { get; set; }
		/// <summary>
		/// ПодписантАбонента
		/// </summary>
		/// <param name="podpisAbnEntry"></param>
		public AbnExtData( CourierRefEntry podpisAbnEntry)
		{
			InnFl = podpisAbnEntry.getColumnValue("ИНН");
			Ogrn = podpisAbnEntry.getColumnValue("ОГРН");
			string ko = podpisAbnEntry.getColumnValue("Код вида документа");
			// ko may be null if the column is absent; getNaimDocFromDB returns "" for null or
			// empty codes.
			NaimDoc = getNaimDocFromDB( ko).Trim();

			if( InnFl==null)
				InnFl = "";
			if( Ogrn==null)
				Ogrn = "";
			Phone = "";
		}
		/// <summary>
		/// Отправитель (из старого шаблона)
		/// </summary>
		/// <param name="senderAbn"></param>
		public AbnExtData( CourierAbonent senderAbn)
		{
			XmlDocument docAbnExt  = senderAbn.getExtInfoXml();
			XmlNode node;
            // The paths are relative to the root element, so ExtInfo must be a direct child of it.
            node = docAbnExt.DocumentElement.SelectSingleNode("ExtInfo/PhoneNumber");
			Phone = node == null ? "" : node.InnerText.Trim();
			node = docAbnExt.DocumentElement.SelectSingleNode("ExtInfo/ИННФЛ");
			InnFl = node == null ? "" : node.InnerText.Trim();
			node = docAbnExt.DocumentElement.SelectSingleNode("ExtInfo/OGRN");
			Ogrn = node == null ? "" : node.InnerText.Trim();
			node = docAbnExt.DocumentElement.SelectSingleNode("ExtInfo/УЛ/КодВидДок");
			string kodVidDok = node == null ? "" : node.InnerText.Trim();
			NaimDoc = getNaimDocFromDB( kodVidDok).Trim();
		}

		private string getNaimDocFromDB( string code)
		{
			if( string.IsNullOrEmpty( code))
			{
				return "";
			}
			CourierReference cref = new CourierReference( CourierEngine.Instance);
			// Doubling single quotes keeps the code inside the filter literal, e.g. O'K becomes
			// O''K.
			List<CourierRefEntry> lstEnt = cref.getAllEntries( "ДокУЛ", String.Format("REF_CATEGORY='ДокУЛ' and REF_KEY='{0}'", code.Replace("'", "''")));
			if( lstEnt.Count==0)
                return "";
			// If several entries share the key, only the first one is used.
			CourierRefEntry ent =lstEnt[0];
			return ent.Value; 
		}

	}
}
