/*
 * Holds the parsed header values of one document. setDocParams reads attributes in a fixed order
 * (date, KND, year, correction number, then period), because setDocPeriod(Attributes) uses the
 * year already stored. setDocPeriod(string, string) turns the period code into periodNum and
 * periodType. getPeriod then passes these with the year to MNSPeriodHelper for display.
 */
using System;
using com.rennefen.mns.formatchecker;
using com.rennefen.mns.formatchecker.util;
using java.text;
using java.util;
using org.xml.sax;

namespace com.rennefen.mns.xmlchecker
{
	public class MNSXML40DocHeader : java.lang.Object
	{
		public virtual void setDocParams(Attributes attrs)
		{
			try
			{
				// A date that fails to parse as dd.MM.yyyy falls back to the current date.
				setDocDate(sdf.parse(MNSXMLFile.getAttrValueSafe(attrs, "ДатаДок")));
			}
			catch (Exception e)
			{
				setDocDate(new Date());
			}
			String knd = MNSXMLFile.getAttrValueSafe(attrs, "КНД");
			// "Индекс" is used only when "КНД" is null or empty.
			if (knd == null || knd.Length == 0)
			{
				knd = MNSXMLFile.getAttrValueSafe(attrs, "Индекс");
			}
			setKND(knd);
			String _periodYear = MNSXMLFile.getAttrValueSafe(attrs, "ГодПериодОтч");
			if (_periodYear.Length == 0)
			{
				_periodYear = MNSXMLFile.getAttrValueSafe(attrs, "ОтчетГод");
			}
			// Without either year attribute, the year comes from the clock. It is the previous
			// year, or the current year when KND is "1176004"; a clock year of N with any other
			// KND gives N-1.
			if (_periodYear.Length == 0)
			{
				GregorianCalendar cal = new GregorianCalendar();
				if (knd != "1176004")
				{
					cal.add(Calendar.YEAR, - 1);
				}
				_periodYear = "" + cal.get(Calendar.YEAR);
			}
			setPeriodYear(_periodYear);
			// The correction number is ВидДок, or НомКорр when ВидДок gives 0, plus one. For
			// example, НомКорр="2" gives corrNum 3, and both at 0 give 1.
			int _corrNum = MNSXMLFile.getAttrIntValueSafe(attrs, "ВидДок");
			if (_corrNum == 0)
			{
				_corrNum = MNSXMLFile.getAttrIntValueSafe(attrs, "НомКорр");
			}
			setCorrNum(_corrNum + 1);
			setDocPeriod(attrs);
		}

		public virtual string getPeriodYear()
		{
			return periodYear;
		}

		public virtual string getPeriodNum()
		{
			return periodNum;
		}

		public virtual int getPeriodType()
		{
			return periodType;
		}

		protected internal string periodYear;
		protected internal string periodCodeFormatXML;
		protected internal int corrNum;

		public virtual void setCorrNum(int corrNum)
		{
			this.corrNum = corrNum;
		}

		protected internal string knd;
		protected internal string formatVersion;
		protected internal string idDoc;
		protected internal Date docDate;
		protected internal string periodNum;
		protected internal int periodType;
		protected internal string payerINN;
		protected internal string payerKPP;
		protected internal string payerName;
		protected internal SimpleDateFormat sdf;

		public virtual void setPayerINN(string payerINN)
		{
			this.payerINN = payerINN;
		}

		public virtual void setPayerKPP(string payerKPP)
		{
			this.payerKPP = payerKPP;
		}

		/// <summary>
		/// Period type assigned by setDocPeriod to codes that match none of its known rules.
		/// </summary>
		public const int XML_STUPID_CUSTOM_TYPE = 99;

		/// <summary>
		/// Defaults are correction 1, period "1" of type 1 and code "34", with empty strings and a
		/// null docDate until setDocParams or setDocDate runs.
		/// </summary>
		public MNSXML40DocHeader()
		{
			knd = "";
			formatVersion = "";
			idDoc = "";
			docDate = null;
			corrNum = 1;
			periodNum = "1";
			periodCodeFormatXML = "34";
			periodType = 1;
			periodYear = "";
			payerINN = "";
			payerKPP = "";
			payerName = "";
			sdf = new SimpleDateFormat("dd.MM.yyyy");
		}

		public virtual string getKND()
		{
			return knd;
		}

		public virtual string getPeriod()
		{
			return MNSPeriodHelper.getReadablePeriod(periodNum, periodType + "", periodYear);
		}

		public MNSXML40DocHeader(string idDoc) : this()
		{
			this.idDoc = idDoc;
		}

		public virtual void setDocDate(Date docDate)
		{
			this.docDate = docDate;
		}

		public virtual void setKND(string knd)
		{
			this.knd = knd;
		}

		public virtual void setPeriodYear(string periodYear)
		{
			this.periodYear = periodYear;
		}

		public virtual void setDocPeriod(Attributes attrs)
		{
			String per = MNSXMLFile.getAttrValueSafe(attrs, "ПериодОтч");

			if (per.Length == 0)
			{
				per = MNSXMLFile.getAttrValueSafe(attrs, "Период");
			}
			setDocPeriod(per, getPeriodYear());
		}

		public virtual void setPeriodNum(string periodNum)
		{
			this.periodNum = periodNum;
		}

		public virtual void setPeriodType(int periodType)
		{
			this.periodType = periodType;
		}

		public virtual void setPeriodNum(int periodNum)
		{
			this.periodNum = periodNum + "";
		}

		/// <summary>
		/// Maps a period code, checking in order: alphanumeric codes via MNSPeriodHelper (type 1);
		/// "34" gives 1 of type 0; 1–12 gives the month with type 1; 21–24 gives the code minus 20
		/// with type 3; "30"/"31" give 1 and "32" gives 2, both type 6; "33" gives 1 of type 9.
		/// Anything else keeps the parsed number with type 99. For example, "23" gives periodNum
		/// "3" and type 3.
		/// </summary>
		public virtual void setDocPeriod(string per, string year)
		{
			periodCodeFormatXML = per;
			// An empty code is stored as "34" and handled like it.
			if (per.Length == 0)
			{
				periodCodeFormatXML = "34";
				setPeriodNum("1");
				setPeriodType(0);
				return;
			}
			int perInt = 0;
			try
			{
				// A non-numeric code leaves perInt at 0. Unless the alphanumeric check accepts it,
				// it ends as periodNum "0" with type 99.
				perInt = java.lang.Integer.parseInt(per);
			}
			catch (Exception e)
			{
			}
			MNSXMLChecker.log("Код периода в декларации: " + per);
			if (MNSPeriodHelper.isNewAlphanumericCode(per))
			{
				perInt = MNSPeriodHelper.getPeriod12(per);
				setPeriodNum(perInt);
				setPeriodType(1);
				MNSXMLChecker.log("Определили месяц по цифробуквенным кодам: " + perInt);
			}
			else if (per == "34")
			{
				setPeriodNum("1");
				setPeriodType(0);
			}
			else if (perInt >= 1 && perInt <= 12)
			{
				setPeriodNum(perInt <= 0?1:perInt);
				setPeriodType(1);
			}
			else if (perInt >= 21 && perInt <= 24)
			{
				int nQuar = perInt - 20;
				setPeriodNum(nQuar <= 0?1:nQuar);
				setPeriodType(3);
			}
			else if (per == "30" || per == "31")
			{
				setPeriodNum(1);
				setPeriodType(6);
			}
			else if (per == "32")
			{
				setPeriodNum(2);
				setPeriodType(6);
			}
			else if (per == "33")
			{
				setPeriodNum(1);
				setPeriodType(9);
			}
			else
			{
				setPeriodNum(perInt);
				setPeriodType(XML_STUPID_CUSTOM_TYPE);
			}
			MNSXMLChecker.log("Окончательно определили код периода как " + getPeriodNum() + " и тип периода как " + getPeriodType());
		}

		public virtual Date getDocDate()
		{
			return docDate;
		}

		public virtual string getPayerINN()
		{
			return payerINN;
		}

		public virtual string getPayerKPP()
		{
			return payerKPP;
		}

		public virtual int getCorrNum()
		{
			return corrNum;
		}

		public virtual string getIdDoc()
		{
			return idDoc;
		}

		public virtual void setIdDoc(string idDoc)
		{
			this.idDoc = idDoc;
		}

		public virtual string getFormatVersion()
		{
			return formatVersion;
		}

		public virtual void setFormatVersion(string formatVersion)
		{
			this.formatVersion = formatVersion;
		}

		public virtual string getPayerName()
		{
			return payerName;
		}

		public virtual void setPayerName(string payerName)
		{
			this.payerName = payerName;
		}

		public virtual string getPeriodCodeFormatXML()
		{
			return periodCodeFormatXML;
		}
	}
}
