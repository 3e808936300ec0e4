/*
 * Represents a reporting period as a PeriodItem paired with a year. parse reads a name-year text
 * split on a hyphen, ToString writes Period-Year, and Equals compares those strings. CompareTo and
 * the comparison operators order by year first and then by the period's end date. Years MIN_YEAR
 * and MAX_YEAR serve as open bounds through PeriodPast and PeriodFuture. Static helpers list all
 * quarters, half years, months or weeks from names such as kvartal_1, and compute start and end
 * dates through PeriodItem or, for the Periods enum, from the number after the underscore.
 */
using System;
using WpfFormsLib.forms;
using CommonWpfLib;
using System.Collections.Generic;

namespace WpfFormsLib.classes {
	public class PeriodInfo : IComparable, IEquatable<PeriodInfo> {

		public const int MAX_YEAR = 5000;

		public const int MIN_YEAR = 1917;

		private const string DIV = "-";

		private const string KVAR = "kvar";

		public PeriodInfo() { }

		public static PeriodInfo parse(string s) {
			// The piece before the first hyphen names the period and the second piece is the year.
			// Text without a hyphen throws IndexOutOfRangeException, and a non-numeric year throws
			// FormatException.
			string[] ss = s.Split(new string[] { DIV }, StringSplitOptions.None);
			PeriodItem p = PeriodItem.parse(ss[0]);
			int y = int.Parse(ss[1]);
			var pi = new PeriodInfo(p, y);
			return pi;
		}

		public bool Equals(PeriodInfo other) {
			// A null other throws NullReferenceException.
			return ToString().Equals(other.ToString());
		}

		public bool IsFarAway {
			get {
				return Year == MAX_YEAR;
			}
		}

		/// <summary>
		/// getFull uses Period.Name while ToString uses Period itself, so the two differ whenever
		/// PeriodItem's text form is not its name.
		/// </summary>
		public string getFull() {
			return String.Format("{0}-{1}", Period.Name, Year);
		}

		public static PeriodInfo PeriodFuture {
			get {
				// Both bounds use the third quarter; only the year sets them apart.
				var p = PeriodItem.getPeriodItem(PerCat.kvartal, 3);
				return new PeriodInfo(p, MAX_YEAR);
			}
		}

		public static PeriodInfo PeriodPast {
			get {
				var p = PeriodItem.getPeriodItem(PerCat.kvartal, 3);
				return new PeriodInfo(p, MIN_YEAR);
			}
		}

		public override string ToString() {
			return String.Format("{0}-{1}", Period, Year);
		}

		/// <summary>
		/// месяц_1 -> 1  (получить порядковый номер периода)
		/// </summary>
		/// <returns></returns>
		public string getSubPeriodNumber() {
			// Returns the piece after the first underscore, so "month_1" gives "1". A name without
			// an underscore throws.
			string p = Period.Name;
			if (!p.Contains("_")) {
				throw new Exception(String.Format("В периоде [{0}] нет порядкового номера!", p));
			}
			string[] ss = p.Split(new string[] { "_" }, StringSplitOptions.None);
			return ss[1];
		}

		public string verboseAny() {
			string s = String.Format("{0} {1} года", Period.Verbosed, this.Year);
			return s;
		}

		public string verbose() {
			// The bound years render as an empty string.
			if (Year == MAX_YEAR || Year == MIN_YEAR) return "";
			return verboseAny();
		}


		/// <summary>
		/// Within one year, a quarter ending in June sorts after a month ending in April. A first
		/// quarter and month 3 compare as equal, since both end on day 31 of month 3. A null or
		/// non-PeriodInfo argument throws NullReferenceException.
		/// </summary>
		public int CompareTo(object obj) {
			var another = obj as PeriodInfo;
			if (Year != another.Year) return Year.CompareTo(another.Year);
			var d1 = getDateOfEndOfPeriod(Period, Year);
			var d2 = getDateOfEndOfPeriod(another.Period, another.Year);
			int res = d1.CompareTo(d2);
			return res;
		}

		public static DateTime getDateOfEndOfPeriod(Periods Period) {
			// Uses the fixed year 1977, which is not a leap year, so a period ending in February
			// gets day 28.
			return getDateOfEndOfPeriod(Period, 1977);
		}

		//рабочий
		public static List<PeriodItem> getAllQuarts() {
			var i1 = getAllPers(PerCat.kvartal.ToString(), 4);
			return i1;
		}

        public static List<PeriodItem> getAllYearHalf() {
            var i1 = getAllPers(PerCat.yearHalf.ToString(), 2);
            return i1;
        }

        //рабочий
        public static List<PeriodItem> getAllMonths() {
			var i1 = getAllPers(PerCat.month.ToString(), 12);
			return i1;
		}

        //рабочий
        public static List<PeriodItem> getAllWeeks() {
            // Lists 53 weeks, so PeriodItem.parse has to accept a week numbered 53.
            var i1 = getAllPers(PerCat.week.ToString(), 53);
            return i1;
        }

        //рабочий
        private static List<PeriodItem> getAllPers(string s, int cnt) {
            // For s "month" and cnt 12 this parses month_1 through month_12 in order, numbering
            // from 1.
            var res = new List<PeriodItem>();
			for (int i = 1; i < cnt + 1; i++) {
				string ss = s + "_" + i.ToString();
				var p = PeriodItem.parse(ss);
				res.Add(p);
			}
			return res;
		}



        //рабочий
        private static List<Periods> getAllPers1(string s, int cnt) {
            var res = new List<Periods>();
            for (int i = 1; i < cnt + 1; i++) {
                string ss = s + "_" + i.ToString();
                var p = (Periods)Enum.Parse(typeof(Periods), ss);
                res.Add(p);
            }
            return res;
        }

        public static DateTime getDateOfStartOfPeriod(PeriodInfo pi) {
			return getDateOfStartOfPeriod(pi.Period, pi.Year);
		}

		public static DateTime getDateOfStartOfPeriod(PeriodItem Period, int Year) {
			return Period.getDateStart(Year);
		}

		/// <summary>
		/// Quarters start in months 1, 4, 7 and 10, and any quarter number above 3 falls to 10.
		/// Other names use their number as the month, so month_5 starts on day 1 of month 5.
		/// </summary>
		public static DateTime getDateOfStartOfPeriod( Periods Period, int Year) {
			Periods p = Period;
			string s = p.ToString();
			int number = getNumber(s);
			if (s.Contains(KVAR)) {
				int firstMonth; // номер первого месяца
				if (number == 1) firstMonth = 1;
				else if (number == 2) firstMonth = 4;
				else if (number == 3) firstMonth = 7;
				else firstMonth = 10;
				return new DateTime(Year, firstMonth, 1);
			} else return new DateTime(Year, number, 1);
		}

		private static int getNumber(string s) {
			string[] ss = s.Split(new string[] { "_" }, StringSplitOptions.None);
			int number = int.Parse(ss[1]);
			return number;
		}

		public static DateTime getDateOfEndOfPeriod(PeriodItem Period1, int Year1) {
			var r = Period1.getDateEnd(Year1);
			return r;
		}

		/// <summary>
		/// A quarter k ends in month 3k: for quarter 2, k = 2*2+2-2 = 4 and lastMonth is 6. Names
		/// containing "mo" use their number as the month; anything else ends in month 12.
		/// DaysInMonth supplies the last day, so February follows leap years.
		/// </summary>
		public static DateTime getDateOfEndOfPeriod(Periods Period, int Year) {
			Periods p = Period;
			string s = p.ToString();
			int lastMonth; // номер последнего месяца
			if (s.Contains(KVAR)) {
				int number = getNumber(s);
				int k = number;
				k = k * 2 + k - 2;
				lastMonth = k + 2;
			} else if (s.Contains("mo")) {
				lastMonth = getNumber(s);
			} else {
				lastMonth = 12;
			}
			int lastDay = System.DateTime.DaysInMonth(Year, lastMonth); // число дней в
            // месяце
            var ret = new DateTime(Year, lastMonth, lastDay);
			return ret;
		}

        #region Параметры

        public PeriodInfo(PeriodItem p, int y) : this() {
            Period = p;
            Year = y;
        }

        public PeriodItem Period { get; set; } // период

        public int Year { get; set; }

		#endregion

		/// <summary>
		/// All four operators defer to CompareTo. A null left operand throws, and two periods
		/// ending on the same date count as both &gt;= and &lt;=.
		/// </summary>
		public static bool operator >=(PeriodInfo p1, PeriodInfo p2) {
			int res = p1.CompareTo(p2);
			return res >= 0;
		}

		public static bool operator >(PeriodInfo p1, PeriodInfo p2) {
			int res = p1.CompareTo(p2);
			return res > 0;
		}

		public static bool operator <(PeriodInfo p1, PeriodInfo p2) {
			int res = p1.CompareTo(p2);
			return res < 0;
		}

		public static bool operator <=(PeriodInfo p1, PeriodInfo p2) {
			int res = p1.CompareTo(p2);
			return res <= 0;
		}


        /// <summary>
        /// Gives the same dates as the static overloads that take a PeriodItem and this year.
        /// </summary>
        public DateTime dateEnd {
            get {
				var d = Period.getDateEnd(Year);
                return d;
			}
        }

        public DateTime dateStart {
            get {
				var d = Period.getDateStart(Year);
				return d;
			}
        }


    }
}
