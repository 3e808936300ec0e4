/*
 * Adds alcohol-form checks that compare fields stored at fixed positions in ИдДок with the
 * header's period and correction requisites, after the inherited year and document-kind checks.
 * Mismatches are logged through logError rather than thrown, so every comparison runs.
 */
using System;

using com.rennefen.mns.formatchecker.intf;
using com.rennefen.mns.formatchecker.util;


using Boolean = System.Boolean;
using Byte = System.Byte;
using Char = System.Char;
using Integer = java.lang.Integer;
using Single = System.Single;
using StringBuilder = java.lang.StringBuilder;

namespace com.rennefen.mns.formatchecker.v300
{
	public class Alcohol301FormChecker:MNSForm300Checker
	{
		public Alcohol301FormChecker(com.rennefen.mns.formatchecker.intf.IMNSFormatChecker checker, com.rennefen.mns.formatchecker.util.MNSDocByteArrayReader reader, com.rennefen.mns.formatchecker.util.CaseInsensitiveHashMap fileHeaderInfo) : 
			base(checker, reader, fileHeaderInfo)
		{
		}
		
        protected internal override void  readKndAndVersion()
		{
			// Form kind and version come from the file header's ТипИнф and ВерсФорм entries.
			knd = (string) fileHeaderInfo.get("ТипИнф");
			version = (string) fileHeaderInfo.get("ВерсФорм");
		}
		
        protected internal override void  checkFormPeriodExt(string idDoc, string varOtch, int numCorr, int perType, string perNum, int perYear)
		{
			base.checkFormPeriodExt(idDoc, varOtch, numCorr, perType, perNum, perYear);
			
			// Zero-based slices of ИдДок: index 25 is the period type, 26-27 the period number, 28
			// the licence flag and 31-32 the correction number; an ИдДок shorter than 33
			// characters makes Substring throw.
			string fPerType = idDoc.Substring(25, 26 - 25);
			string fPerNum = idDoc.Substring(26, 28 - 26);
			string fLicense = idDoc.Substring(28, 29 - 28);
			
			string fNumCorr = idDoc.Substring(31, 33 - 31);
			// A non-numeric correction fragment throws here, and MNSForm300Checker.checkFormPeriod
			// wraps it in its additional-checks error.
			int fNumCorrInt = Integer.parseInt(fNumCorr);
			
			// Only ИдДок type "1" with ПризПериодОтч 1 and type "2" with ПризПериодОтч 3 pass.
			// All other combinations are flagged.
			if (!fPerType.Equals("1") || perType != 1)
			{
				if (!(fPerType.Equals("2") && perType == 3))
				{
					logError(new StringBuilder().append("Некорректное сочетание ПризПериодОтч ").append(perType).append(" и фрагмента (символ 26) ИдДок ").append(fPerType).toString());
				}
			}
			// The fragment must be one above НомерКорр, e.g. НомерКорр 0 must appear as 01.
			if (fNumCorrInt != numCorr + 1)
			{
				logError(new StringBuilder().append("Некорректное сочетание НомерКорр ").append(numCorr).append(" и фрагмента (символы 32-33) ИдДок ").append(fNumCorr).toString());
			}
			if (!fLicense.Equals("1") && !fLicense.Equals("2"))
			{
				logError(new StringBuilder().append("Некорректное значение ИдДок, символ 29 должен быть 1 или 2 (при наличии/отсутствии лицензии), найден ").append(fLicense).toString());
			}
			if (fPerType.Equals("1"))
			{
				// For type 1 the period number is left-padded to two digits, so 3 must appear as
				// 03.
				string numbersTa20 = new StringBuilder().append("").append(perNum).toString();
				if (numbersTa20.Length < 2)
				{
					numbersTa20 = new StringBuilder().append("0").append(numbersTa20).toString();
				}
				if (!fPerNum.Equals(numbersTa20))
				{
					logError(new StringBuilder().append("Некорректное сочетание НомерПериодОтч ").append(perNum).append(" и фрагмента (символы 27-28) ИдДок ").append(fPerNum).toString());
				}
			}
			else if (fPerType.Equals("2"))
			{
				// For type 2, period numbers map to month counts: 1 to 03, 2 to 06, 3 to 09 and 4
				// to 00.
				if (!(perNum.Equals("1") && fPerNum.Equals("03")))
				{
					if (!(perNum.Equals("2") && fPerNum.Equals("06")))
					{
						if (!(perNum.Equals("3") && fPerNum.Equals("09")))
						{
							if (!(perNum.Equals("4") && fPerNum.Equals("00")))
							{
								logError(new StringBuilder().append("Некорректное сочетание НомерПериодОтч ").append(perNum).append(" и фрагмента (символы 27-28) ИдДок ").append(fPerNum).toString());
							}
						}
					}
				}
			}
		}
	}
}
