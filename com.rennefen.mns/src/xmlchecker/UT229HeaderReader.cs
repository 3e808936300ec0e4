/*
 * Header reader shared by many UT_, ON_ and similar files. It adds signer-name fallbacks and picks
 * up a few extra values from start tags.
 */
using System;
using com.rennefen.mns.formatchecker;
using org.xml.sax;
namespace com.rennefen.mns.xmlchecker
{
	public class UT229HeaderReader : MNSXMLHeaderReaderNoPeriod
	{
		public UT229HeaderReader(MNSFormatCache formatCache, string SvedULTag, string SvedFLTag)
			: base(formatCache)
		{
			SvNPULTag = SvedULTag;
			SvNPFLTag = SvedFLTag;
		}

		public UT229HeaderReader(MNSFormatCache formatCache)
			: base(formatCache)
		{
		}

		/// <summary>
		/// Tries the signature-block name first, then signerFIO, then payerName when inn has 12
		/// characters and signerType is 1 or 5. Blank or whitespace values count as missing.
		/// </summary>
		public override string getSignerFIO()
		{
			if (signerFIOInPodpTag != null && signerFIOInPodpTag.Trim().Length != 0)
			{
				return signerFIOInPodpTag;
			}
			if (signerFIO != null && signerFIO.Trim().Length != 0)
			{
				return signerFIO;
			}
			string text = ((signerType == null) ? "" : signerType);
			if (inn != null && inn.Length == 12 && (text.Equals("1") || text.Equals("5")))
			{
				return payerName;
			}
			return "";
		}

		protected internal override void processExtraStartElement(string name, Attributes attrs)
		{
			if (name == "Документ" && knd == "1150007")
			{
				readHeaderOnly = false;
			}
			else if (name == "УВПСХ")
			{
				extraValues.put("УВПСХ@ПрЗаяв", MNSXMLHeaderReader.getAttrValue(attrs, "ПрЗаяв"));
			}
			else if (name == "Файл")
			{
				// SAX getValue returns null for a missing attribute, so an absent НомКорр keeps
				// the earlier corrNum.
				string value = attrs.getValue("НомКорр");
				if (value != null)
				{
					corrNum = value;
				}
			}
		}
	}
}
