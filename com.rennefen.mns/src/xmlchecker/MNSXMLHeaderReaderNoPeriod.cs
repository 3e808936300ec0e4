/*
 * Header reader that sets isPeriodForcedTo99 and ignores the document's own period.
 * defineDocPeriod stamps start and end with the current time, takes the current year and uses code
 * "99".
 */
using System;
using com.rennefen.mns.formatchecker;
using java.util;

namespace com.rennefen.mns.xmlchecker
{
	public class MNSXMLHeaderReaderNoPeriod : MNSXMLHeaderReader
	{
		public MNSXMLHeaderReaderNoPeriod(MNSFormatCache formatCache) : base(formatCache)
		{
			isPeriodForcedTo99 = true;
		}

		protected internal override void defineDocPeriod(MNSXML40DocHeader doc)
		{
			start = new Date();
			end = new Date();
			periodYear = DateTime.Now.Year.ToString() + "";
			periodCode = "99";
		}
	}
}
