/*
 * Checks the reporting period of forms that give it as a period type, a period number and a year
 * rather than as dates. checkFormPeriod reads these from formHeaderInfo and derives start and end
 * dates through MNSPeriodHelper. It then validates the correction number against ПризВидДок and
 * calls checkFormPeriodExt, which subclasses override to compare ИдДок fragments. After that it
 * calls checkPeriodCodeAndType and finally the shared period check. getPayerInfo packages the form
 * header with the collected kbkLists and okatoLists.
 */
using System;

using com.rennefen.mns.formatchecker;
using com.rennefen.mns.formatchecker.doc;
using com.rennefen.mns.formatchecker.intf;
using com.rennefen.mns.formatchecker.util;


using Boolean = System.Boolean;
using Byte = System.Byte;
using Char = System.Char;
using Console = java.lang.System;
using Double = System.Double;
using Exception = java.lang.Exception;
using Integer = java.lang.Integer;
using Math = System.Math;
using RuntimeException = java.lang.RuntimeException;
using Single = System.Single;
using StringBuilder = java.lang.StringBuilder;
using StringComparer = System.StringComparer;
using TimeSpan = System.TimeSpan;


namespace com.rennefen.mns.formatchecker.v300
{
	public class MNSForm300Checker : com.rennefen.mns.formatchecker.util.GenericMNSFormChecker, IMNSFormChecker
	{
		protected internal virtual void checkFormPeriodExt(string idDoc, string varOtch, int numCorr, int perType, string perNum, int perYear)
		{
			// Indexes 21-24 of ИдДок, reported as characters 22-25, must equal the year as text,
			// e.g. 2024.
			string fYear = idDoc.Substring(21, 25 - 21);
			if (!fYear.Equals("" + perYear))
			{
				logError("Год отчетности " + perYear + " не совпадает с указанным в ИдДок (символы 22-25) " + fYear);
			}
			// ПризВидДок 1 must go with НомерКорр 0 and any other value with a non-zero number;
			// both mismatches log the same error.
			if ((numCorr != 0 && varOtch.Equals("1")) || (numCorr == 0 && !varOtch.Equals("1")))
			{
				logError("Некорректное сочетание ПризВидДок и НомерКорр или аналогичных им реквизитов");
			}
		}

	    public MNSForm300Checker(IMNSFormatChecker checker, MNSDocByteArrayReader reader, CaseInsensitiveHashMap fileHeaderInfo)
			: base (checker, reader, fileHeaderInfo)
		{
		}

		protected internal override bool prizFOtchFound(string firstLine)
		{
			// This form kind is never recognised by a ПризФОтч line.
			return false;
		}

		protected internal override void checkFormPeriod(IMNSDocSchema schema)
		{
			java.util.Date startPeriodDate;
			java.util.Date endPeriodDate;
			try
			{
                // Two spellings of the period-type key are tried, and a missing type defaults to
                // 0.
                string periodTypeS = (string)this.formHeaderInfo.get("ПризПериодОтч");
				if (periodTypeS == null)
				{
					periodTypeS = (string)this.formHeaderInfo.get("ПризПеридОтч");
				}
				
				if (periodTypeS == null)
				{
					periodTypeS = "0";
				}

				int periodType;
				try
				{
					periodType = Integer.parseInt(periodTypeS);
				}
				catch (Exception)
				{
					string msg = new StringBuilder().append("Признак периода отчетности ")
						.append(periodTypeS)
						.append(" должен быть целым числом!")
						.toString();
					throw new RuntimeException(msg);
				}

                // A missing period number defaults to 1.
                string perNum = (string)this.formHeaderInfo.get("НомерПериодОтч");
				if (perNum == null)
				{
					perNum = "1";
				}

				string perYear = (string)this.formHeaderInfo.get("ГодПериодОтч");
				if (perYear == null || perYear.Length == 0)
				{
					string msg = "Не заполнен реквизит Год Отчетности!";
					throw new RuntimeException(msg);
				}

				int perYearInt;
				try
				{
					perYearInt = Integer.parseInt(perYear);
				}
				catch (Exception)
				{
					string msg = new StringBuilder().append("Год периода отчетности ")
						.append(perYear)
						.append(" должен быть целым числом!")
						.toString();
					throw new RuntimeException(msg);
				}

				// Dates are computed before the correction checks; a null from either call is
				// caught only after the try block.
				startPeriodDate = MNSPeriodHelper.getPeriodStart(perNum, periodType, perYearInt);
				endPeriodDate = MNSPeriodHelper.getPeriodEnd(perNum, periodType, perYearInt);
				try
				{
	                string idDoc = (string)this.formHeaderInfo.get("ИдДок");
				    string numCorrS = (string)this.formHeaderInfo.get("НомерКорр");
				    string varOtch = (string)this.formHeaderInfo.get("ПризВидДок");
				    // Only ПризВидДок 3 marks a correcting document; for any other kind an empty
				    // НомерКорр counts as 0.
				    int fp = varOtch.Equals("3") ? 1 : 0;
				    if (fp == 0 && (numCorrS == null || numCorrS.Equals("")))
				    {
				        numCorrS = "0";
				    }

				    int numCorrInt;
				    try
				    {
				        numCorrInt = Integer.parseInt(numCorrS);
				    }
				    catch (Exception)
				    {
					    string msg = new StringBuilder().append("Номер Корректировки [")
					        .append(numCorrS)
					        .append("] не является числом!")
					        .toString();
					    throw new Exception(msg);
				    }

					// A primary document must have number 0 and a correcting one 1 to 999;
					// ПризВидДок 3 with an empty number already fails parsing, since the default
					// applies only to primary documents.
					if (fp == 0 && numCorrInt > 0)
					{
						string msg = "Номер Корректировки не должен указываться для первичных документов (ПризВидДок<>3)!";
						throw new Exception(msg);
					}
					
					if (fp != 0)
					{
						if (numCorrInt < 1 || numCorrInt > 999)
						{
							string msg = new StringBuilder().append("Номер Корректировки [").append(numCorrS).append("] должен находиться в пределах 1..999 для корректирующих документов (ПризВидДок=3)!")
								.toString();
							throw new Exception(msg);
						}
					}

				    this.checkFormPeriodExt(idDoc, varOtch, numCorrInt, periodType, perNum, perYearInt);
				}
				catch (System.Exception ex)
				{
				    string msg = new StringBuilder().append("Ошибка дополнительных проверок (ИдДок, ДатаДок и т.д.): ")
				        .append(java.lang.Throwable.instancehelper_getMessage(ex))
				        .toString();
				    throw new Exception(msg);
				}

				this.checkPeriodCodeAndType(perNum, periodTypeS);
			}
			catch (System.Exception exception6)
			{
				string msg9 = new StringBuilder().append("Общая ошибка определения отчетного периода (проверьте реквизиты ПризПериодОтч, НомерПериодОтч, ГодПериодОтч): ").append(java.lang.Throwable.instancehelper_getMessage(exception6)).toString();
				throw new Exception(msg9);
			}

			// This check runs outside the try, so its message gets no prefix.
			if (startPeriodDate == null || endPeriodDate == null)
			{
				string msg10 = "Не удалось определить отчетный период (проверьте реквизиты ПризПериодОтч, НомерПериодОтч, ГодПериодОтч)";
				throw new Exception(msg10);
			}

			// The shared check runs last and only once both dates exist.
			GenericMNSFormChecker.checkFormatPeriodCommon(startPeriodDate, endPeriodDate, 0, schema, this.checker.getSchemaCache());
		}

		public override SimpleMNSPayer getPayerInfo()
		{
		    // The payer is built from the form header, which is also added to its header list;
		    // kbkLists and okatoLists are appended to its own lists.
		    SimpleMNSPayer bi = new SimpleMNSPayer(this.formHeaderInfo);
			bi.getFormHeaders().add(this.formHeaderInfo);
			bi.getKbkLists().addAll((java.util.Collection)this.kbkLists);
			bi.getOkatoLists().addAll((java.util.Collection)this.okatoLists);
			return bi;
		}
	}
}
