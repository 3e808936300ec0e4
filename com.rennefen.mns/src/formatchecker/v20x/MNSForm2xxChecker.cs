/*
 * Validates the header of a form whose reporting period is given as two explicit dates, and
 * answers requisite lookups across several header maps. checkFormPeriod parses НачПериодОтч and
 * КонПериодОтч from formHeaderInfo and runs the shared period check. It then requires the dates to
 * cover whole months forming one month, a quarter, or 6, 9 or 12 months from January. getReqValue
 * searches the requisite maps in a fixed order, and the payer map supplied by the constructor is
 * one of them. getPayerInfo is not supported here and returns null.
 */
using System;

using com.rennefen.mns.formatchecker.doc;
using com.rennefen.mns.formatchecker.intf;
using com.rennefen.mns.formatchecker.util;


using Boolean = System.Boolean;
using Byte = System.Byte;
using Char = System.Char;
using Console = java.lang.System;
using Double = System.Double;
using Exception = java.lang.Exception;
using Integer = System.Int32;
using IO = java.io;
using Math = System.Math;
using RuntimeException = java.lang.RuntimeException;
using Single = System.Single;
using StringBuilder = java.lang.StringBuilder;
using StringComparer = System.StringComparer;
using TimeSpan = System.TimeSpan;


namespace com.rennefen.mns.formatchecker.v20x
{
	public class MNSForm2xxChecker : com.rennefen.mns.formatchecker.util.GenericMNSFormChecker, IMNSFormChecker
	{
	    public MNSForm2xxChecker(com.rennefen.mns.formatchecker.intf.IMNSFormatChecker checker, com.rennefen.mns.formatchecker.util.MNSDocByteArrayReader reader, com.rennefen.mns.formatchecker.util.CaseInsensitiveHashMap fileHeaderInfo, com.rennefen.mns.formatchecker.util.CaseInsensitiveHashMap payerInfo)
            : base(checker, reader, fileHeaderInfo)
	    {
	        // Kept only for getReqValue, which consults it after the form header and before the
	        // file header.
	        this.payerInfo = payerInfo;
	    }

	    protected internal com.rennefen.mns.formatchecker.util.CaseInsensitiveHashMap payerInfo;

	    /// <summary>
	    /// Recognises the form by a first line that begins with the ПризФОтч: marker, compared
	    /// without regard to case.
	    /// </summary>
	    protected internal override bool prizFOtchFound(string firstLine)
	    {
	        return com.rennefen.mns.formatchecker.util.MNSDocByteArrayReader.startsWithIgnoreCase(firstLine, "ПризФОтч:");
	    }

	    protected internal override void checkFormPeriod(IMNSDocSchema schema)
	    {
	        java.text.SimpleDateFormat dateFormat = new java.text.SimpleDateFormat("dd.MM.yyyy");
	        string startPeriodDateS = (string)this.formHeaderInfo.get("НачПериодОтч");
	        string endPeriodDateS = (string)this.formHeaderInfo.get("КонПериодОтч");
	        java.util.Date d1;
	        java.util.Date d2;
	        // A missing or unparsable date is rethrown as one checked exception whose message
	        // carries the parser's message after the common prefix.
	        try
	        {
	            d1 = dateFormat.parse(startPeriodDateS);
	            d2 = dateFormat.parse(endPeriodDateS);
	        }
	        catch (System.Exception dateE)
	        {
	            string msg = new StringBuilder().append("Общая ошибка определения периода отчетности (НачПериодОтч/КонПериодОтч): ").append(java.lang.Throwable.instancehelper_getMessage(dateE)).toString();
	            throw new Exception(msg);
	        }

	        GenericMNSFormChecker.checkFormatPeriodCommon(d1, d2, 0, schema, checker.getSchemaCache());
	        java.util.GregorianCalendar c1 = new java.util.GregorianCalendar();
	        c1.setTime(d1);
	        java.util.GregorianCalendar c2 = new java.util.GregorianCalendar();
	        c2.setTime(d2);
	        if (c1.get(java.util.Calendar.DAY_OF_MONTH) != 1)
	        {
	            string msg2 = new StringBuilder().append("Отчетный период '").append(startPeriodDateS).append("..").append(endPeriodDateS)
	                .append("' должен начинаться с первого числа месяца")
	                .toString();
	            throw new Exception(msg2);
	        }

	        // The end date is tested by stepping c2 one unit of calendar field 5 forward and
	        // requiring day of month 1; the step is undone before the end month is read.
	        c2.add(5, 1);
	        if (c2.get(java.util.Calendar.DAY_OF_MONTH) != 1)
	        {
	            string msg3 = new StringBuilder().append("Отчетный период '").append(startPeriodDateS).append("..").append(endPeriodDateS)
	                .append("' должен заканчиваться последним числом месяца")
	                .toString();
	            throw new Exception(msg3);
	        }

	        c2.add(5, -1);
	        int month1 = c1.get(java.util.Calendar.MONTH) + 1;
	        int month2 = c2.get(java.util.Calendar.MONTH) + 1;
	        // Counts the months covered inclusively, e.g. 01.04..30.06 gives 6 - 4 + 1 = 3; only
	        // month numbers enter this count.
	        int diff = month2 - month1 + 1;
	        switch (diff)
	        {
	            case 1:
	            case 3:
	            case 6:
	            case 9:
	            case 12:
	            {
	                // A three-month span must start a calendar quarter, so 01.02..30.04 gives diff
	                // 3 but is rejected.
	                if (diff == 3 && month1 != 1 && month1 != 4 && month1 != 7 && month1 != 10)
	                {
	                    string msg4 = new StringBuilder().append("Отчетный период '").append(startPeriodDateS).append("..").append(endPeriodDateS)
	                        .append("' имеет некорректное начало для квартала")
	                        .toString();
	                    throw new Exception(msg4);
	                }

	                // Spans of 6, 9 or 12 months must start in January, so 01.01..30.09 passes and
	                // 01.04..31.12 fails.
	                if (diff >= 6 && month1 != 1)
	                {
	                    string msg5 = new StringBuilder().append("Отчетный период '").append(startPeriodDateS).append("..").append(endPeriodDateS)
	                        .append("' этого типа должен начинатся с первого января")
	                        .toString();
	                    throw new Exception(msg5);
	                }

	                break;
                }
	            // Any other count, such as 2, or a negative one when the end month precedes the
	            // start month, is rejected.
	            default:
	            {
	                string msg6 = new StringBuilder().append("Отчетный период '").append(startPeriodDateS).append("..").append(endPeriodDateS)
	                    .append("' не является ни месяцом, ни кварталом, ни иным допустимым промежутком")
	                    .toString();
	                throw new Exception(msg6);
                }
            }

        }

	    protected internal override bool checkFIOReqs()
	    {
	        // Reports the full-name requisites as acceptable without checking anything.
	        return true;
	    }

	    public override string getReqValue(string reqName)
	    {
	        // The first non-null value wins in the order importantRequisites, formHeaderInfo,
	        // payerInfo, fileHeaderInfo; a name found in none of them yields null.
	        string v = (string)this.importantRequisites.get(reqName);
	        if (v != null)
	        {
	            return v;
	        }

	        v = (string)this.formHeaderInfo.get(reqName);
	        if (v != null)
	        {
	            return v;
	        }

	        v = (string)this.payerInfo.get(reqName);
	        if (v != null)
	        {
	            return v;
	        }

	        v = (string)this.fileHeaderInfo.get(reqName);
	        return v;
	    }

	    public override SimpleMNSPayer getPayerInfo()
	    {
	        // Writes a warning to standard error that the method must not be called in this class
	        // and returns null, so callers must handle a null payer.
	        Console.err.println("Метод getPayerInfo() в этом классе не должен вызываться!");
	        return null;
	    }
	}
}
