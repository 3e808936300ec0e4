/*
 * Reads ON_ZVLRPOK headers without a period. It takes taxpayer details from the first contract
 * block, the statement number and date, and the sender's full name. getSignerFIO prefers the
 * signature-block name and falls back to that sender name.
 */
using System;
using com.rennefen.mns.formatchecker;
using org.xml.sax;
namespace com.rennefen.mns.xmlchecker
{
	public class TCZayavHeaderReader : MNSXMLHeaderReaderNoPeriod
	{
		protected internal string senderName;

		private string tcDocNum;

		private java.util.Date tcDocDate;

		public TCZayavHeaderReader(MNSFormatCache formatCache)
			: base(formatCache)
		{
			senderName = "";
		}

		protected internal override void processExtraStartElement(string sName, Attributes attrs)
		{
			if (sName == "СвКонтракт1")
			{
				// An ordinal string comparison chooses the attribute set: 5.05 or 5.06 reads the
				// R1 names, while 5.04 reads the older ones.
				if (string.CompareOrdinal(formatVersionAttr, "5.05") >= 0)
				{
					inn = MNSXMLHeaderReader.getAttrValue(attrs, "ИдНомПокР1");
					kpp = MNSXMLHeaderReader.getAttrValue(attrs, "КПППокР1");
					payerName = MNSXMLHeaderReader.getAttrValue(attrs, "НаимПокР1");
				}
				else
				{
					inn = MNSXMLHeaderReader.getAttrValue(attrs, "ИдНомПок1");
					kpp = MNSXMLHeaderReader.getAttrValue(attrs, "КПППок1");
					payerName = MNSXMLHeaderReader.getAttrValue(attrs, "НаимПок1");
				}
				// A null kpp becomes empty, so later string use needs no null check.
				if (kpp == null)
				{
					kpp = "";
				}
			}
			else if (sName == "СвЗвл")
			{
				tcDocNum = attrs.getValue("НомерДокНП");
				tcDocDate = MNSXMLHeaderReader.getSafeDateAttrValue(attrs, "ДатаДокНП");
			}
			else if (sName == "ФИО" || sName == "ФИО")
			{
				if (getParent() == "ОтпрФЛ")
				{
					// The surname, name and patronymic are joined with spaces and trimmed, so an
					// empty patronymic leaves no trailing space.
					senderName = (MNSXMLHeaderReader.getAttrValue(attrs, "Фамилия") + " " + MNSXMLHeaderReader.getAttrValue(attrs, "Имя") + " " + MNSXMLHeaderReader.getAttrValue(attrs, "Отчество")).Trim();
				}
			}
		}

		public virtual string getTcDocNum()
		{
			return tcDocNum;
		}

		public virtual java.util.Date getTcDocDate()
		{
			return tcDocDate;
		}

		public override string getSignerFIO()
		{
			if (signerFIOInPodpTag != null && signerFIOInPodpTag.Length != 0)
			{
				return signerFIOInPodpTag;
			}
			if (inn.Length == 12 && senderType == "1")
			{
				return senderName;
			}
			return "";
		}
	}
}
