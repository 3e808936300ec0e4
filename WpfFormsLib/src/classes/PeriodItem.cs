/*
 * Builds and looks up a fixed set of reporting periods: half-years, quarters, months, one year, 53
 * weeks and one period of category none. createPeriods must run first, because it fills the static
 * category-to-list map that parse, getPeriodItem, getLastByCat, getIndexOfPeriod and
 * getPeriodNubers all read. Each period keeps only a month and day in the fixed year 2000, and
 * getDateStart and getDateEnd apply the real year later. Week periods ignore those stored dates
 * and compute Monday-based ranges from the year. recalcWeeks fills the shared week labels that
 * getVerbosed shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.classes.nabivalka.dirs;

namespace WpfFormsLib.classes
{
    public class PeriodItem
    {
        /// <summary>
        /// 2000 is a leap year, so any month and day, including 29.02, can be stored here; only
        /// Month and Day are read back.
        /// </summary>
        const int YEAR = 2000;
        
        int num;
        DateTime dtStart, dtEnd; PerCat cat;

        /// <summary>
        /// Stays null until createPeriods runs, so the static lookups fail before then; each list
        /// keeps the order in which createPeriods adds its items, which is ascending num.
        /// </summary>
        static Dictionary<PerCat, List<PeriodItem>> mp = null;
        
        static string[] mon = "январь,февраль,март,апрель,май,июнь,июль,август,сентябрь,октябрь,ноябрь,декабрь".Split(new char[]{','});
        /// <summary>
        /// Stays null until recalcWeeks runs; getVerbosed falls back to the generic text for weeks
        /// while it is null.
        /// </summary>
        static string[] weeks = null;
        public static string[] Weeks1 { get { return PeriodItem.weeks; } }

        const string DT_FORM = "dd.MM";

        /// <summary>
        /// Optional; when set, getVerbosed appends dir.getExtendedPeriodVerb for categories other
        /// than month and year, and for weeks while no week labels exist.
        /// </summary>
        WpfFormsLib.classes.nabivalka.dirs.DirGeneric dir = null;
        public void setCurrDir(WpfFormsLib.classes.nabivalka.dirs.DirGeneric dir1) {
            dir = dir1;
        }

        /// <summary>
        /// The range runs from the first day of m1 to the last day of m2, for example (kvartal, 2,
        /// 4, 6) gives 01.04 to 30.06.
        /// </summary>
        public PeriodItem(PerCat cat,int num,int m1,int m2){
            init(cat,num);
            dtStart = new DateTime(YEAR, m1, 1);
            int days=DateTime.DaysInMonth(YEAR, m2);

            dtEnd = new DateTime(YEAR, m2,days);
        }

        /// <summary>
        /// Two items are equal here when number and category match; their dates are not compared.
        /// </summary>
        public bool compareWith(PeriodItem other) {
            bool b = this.Num == other.Num && this.Cat==other.Cat;
            return b;
        }

        public string Name {
            // Produces "category_number", for example kvartal_2, which is the form parse reads
            // back.
            get { return cat.ToString() + "_" + this.num.ToString(); }
        }

        public override string ToString()
        {
            return getVerbosed();
        }

        public PeriodItem(PerCat cat,int num,int d1, int m1, int d2,int m2) {
            init(cat,num);
            dtStart = new DateTime(YEAR, m1, d1);
            dtEnd = new DateTime(YEAR, m2, d2);
        }

        private void init(PerCat cat,int num){
            this.cat = cat;
            this.num = num;
        }

        /// <summary>
        /// возвращает номер периода - квартал, год, месяц, день, неделя и так далее.
        /// </summary>
        public int Num { get { return num; } set { num = value; } }

        public static string[] getWeeks() {
            return weeks;
        }

        public string CatVerbosed { get { return engineLib.verbosePerCat(Cat); } }

        public PerCat Cat { get { return cat; } set { cat = value; } }

        public static Dictionary<PerCat, List<PeriodItem>> Map { get { return mp; } }

        /// <summary>
        /// Returns null when the part before '_' is not a PerCat name; a non-numeric second part
        /// makes int.Parse throw, and an unknown number throws inside getPeriodItem.
        /// </summary>
        public static PeriodItem parse(string s) {
            
            string[] strs = s.Split(new char[] { '_' });
            if (!Enum.IsDefined(typeof(PerCat), strs[0])) return null;
            PerCat pc=(PerCat)Enum.Parse(typeof(PerCat), strs[0]);
            int va = int.Parse(strs[1]);
            return getPeriodItem(pc,va);
        }

        /// <summary>
        /// With more than one item this sorts the shared list in Map in place by num, so later
        /// index lookups see the sorted order; the last element has the highest number.
        /// </summary>
        public static PeriodItem getLastByCat(PerCat cat) {
            List<PeriodItem> lp = PeriodItem.Map[cat];
            if (lp.Count == 1) return lp[0];
            lp.Sort(delegate(PeriodItem p1, PeriodItem p2)
            {
                return p1.num.CompareTo(p2.num);
            });
            PeriodItem p = lp[lp.Count - 1];
            return p;
        }

        public static PeriodItem getPeriodItem(string cat, int num1, bool cry)
        {
            // Enum.Parse throws when the name is not a PerCat member.
            PerCat pc = (PerCat)Enum.Parse(typeof(PerCat), cat);
            PeriodItem p=getPeriodItem(pc, num1, cry);
            return p;
        }

        public static PeriodItem getPeriodItem(PerCat cat, int num1)
        {
            return getPeriodItem(cat, num1, true);
        }

        public static PeriodItem getPeriodItem(PerCat cat, int num1, bool cry)
        {
            // Categories that createPeriods does not add, such as decade, always end up here.
            if (!Map.ContainsKey(cat)) throw new Exception("Нет периодов для категории " + cat.ToString());
            List<PeriodItem> lpat = Map[cat];
            List<PeriodItem> lty = lpat.Where(a => a.num == num1).ToList();
            if (lty.Count == 0)
            {
                // With cry set, a missing number throws; otherwise the caller gets null. When
                // several items match, the first in list order wins.
                if (cry) throw new Exception(String.Format("Не найдено периода номер {0} категории {1}", num1, cat.ToString()));
                return null;
            }
            else
            {
                return lty[0];
            }
        }

        public static void createPeriods()
        {
            // Replaces any earlier map, so calling this again discards previously built items.
            mp = new Dictionary<PerCat, List<PeriodItem>>();

            List<PeriodItem> lit = new List<PeriodItem>();
            lit.Add(new PeriodItem(PerCat.none, 1, 1, 6));
            
            lit.Add(new PeriodItem(PerCat.yearHalf, 1, 1, 6));
            lit.Add(new PeriodItem(PerCat.yearHalf, 2, 7, 12));

            lit.Add(new PeriodItem(PerCat.kvartal, 1, 1, 3));
            lit.Add(new PeriodItem(PerCat.kvartal, 2, 4, 6));
            lit.Add(new PeriodItem(PerCat.kvartal, 3, 7, 9));
            lit.Add(new PeriodItem(PerCat.kvartal, 4, 10, 12));

            for (int i = 1; i < 13; i++)
            {
                PeriodItem pi = new PeriodItem(PerCat.month, i, i, i);
                lit.Add(pi);
            }

            lit.Add(new PeriodItem(PerCat.year, 1, 1, 12));

            for (int i = 1; i < 54; i++)
            {
                // The 1 January dates are placeholders; week ranges come from getStartOfWeek.
                lit.Add(new PeriodItem(PerCat.week, i, 1, 1));
            }

            foreach (PeriodItem pi in lit)
            {
                if (mp.ContainsKey(pi.cat))
                    mp[pi.cat].Add(pi);
                else
                {
                    List<PeriodItem> li = new List<PeriodItem>();
                    li.Add(pi);
                    mp.Add(pi.cat, li);
                }
            }
        }

        private string getVerbosed()
        {
            // Week and month texts index their arrays with num - 1, so week 1 reads weeks[0] and
            // month 12 reads mon[11].
            if (cat == PerCat.week && weeks != null) return weeks[this.num - 1];
            else if (cat == PerCat.month)
                return mon[this.num - 1];
            else if (cat == PerCat.year)
                return "год";
            else
            {
                // Example: a quarter numbered 3 gives "3 " followed by the lowercased category
                // text, plus the dir text when dir is set.
                string s = this.num.ToString() + " " + engineLib.verbosePerCat(this.cat).ToLower();
                if (this.dir != null)
                    s += dir.getExtendedPeriodVerb(this);
                return s;
            }
        }

        public string Verbosed { get { return getVerbosed(); } }

        public DateTime getDateStart(int year) {
            if (year == 0)
            {
                // Year 0 falls back to PeriodInfo.MIN_YEAR here, while getDateEnd uses year 1 for
                // the same input.
                year = PeriodInfo.MIN_YEAR;
            }
            if (Cat == PerCat.week || Cat == PerCat.decade)
            {
                if (Cat == PerCat.week) return getStartOfWeek(year);
                throw new NotImplementedException();
            }
            DateTime d1 = dtStart;
            return new DateTime(year, d1.Month, d1.Day);
        }

        public DateTime getDateEnd(int year) {
            if (year == 0) year = 1;
            if (Cat == PerCat.week || Cat == PerCat.decade)
            {
                if (Cat == PerCat.week) return getStartOfWeek(year).AddDays(6);
                throw new NotImplementedException();
            }
            // The end day is always the last day of the end month in the given year, so an end day
            // passed to the six-argument constructor is not used; month 2 of 2023 ends on 28.02.
            DateTime d1 = new DateTime(year,dtEnd.Month,DateTime.DaysInMonth(year,dtEnd.Month));
            return d1;
        }

        DateTime getStartOfWeek(int year) {
            // Num is one-based, while the static overload takes a zero-based week index.
            return getStartOfWeek(year,Num-1);
        }

        public static DateTime getStartOfWeek(int year, int num)
        {
            DateTime yearStart = new DateTime(year, 1, 1);
            // Moves 1 January to the Monday of its week: a Wednesday (DayOfWeek 3) goes back 2
            // days, and a Sunday (DayOfWeek 0) goes forward 1 day. For 2025 this gives 30.12.2024,
            // and for 2023 it gives 02.01.2023.
            yearStart = yearStart.AddDays(-1 * ((int)yearStart.DayOfWeek - 1));
            yearStart = yearStart.AddDays(num * 7); ;
            return yearStart;
        }

        public static void recalcWeeks(int year) {
            // Builds 53 labels to match the 53 week items; for 2025 the first is "с 30.12.24 по
            // 05.01" and the last is "с 29.12 по 04.01.26".
            weeks = new string[53];
            for (int i = 0; i < weeks.Length; i++)
            {
                DateTime d1 = getStartOfWeek(year, i);
                DateTime d2 = d1.AddDays(6);
                string ds = d1.ToString(DT_FORM);
                string de = d2.ToString(DT_FORM);
                // A two-digit year is added only to a date that falls outside the requested year.
                if(d1.Year<year)
                    ds += "." + d1.Year.ToString().Substring(2);
                if(d2.Year>year)
                    de += "." + d2.Year.ToString().Substring(2);
                weeks[i] = string.Format("с {0} по {1}", ds, de);
            }
        }

        public static int getIndexOfPeriod(PeriodItem per) {
            List<PeriodItem> li = PeriodItem.Map[per.Cat];
            for (int i = 0; i < li.Count; i++)
            {
                if (li[i].Name == per.Name) return i;
            }
            // A period that is not found also gives 0, the same as the first element.
            return 0;
        }

        public static List<int> getPeriodNubers(PerCat c) {
            List<PeriodItem> li = PeriodItem.Map[c];
            if (li == null && li.Count == 0) return null;
            // Numbers come back in the current list order, which getLastByCat may have re-sorted.
            List<int> nums = li.Select(a => a.Num).ToList();
            return nums;
        }

        public TimeSpan getHalfLifeInDays(int y)
        {
            DateTime s = getDateStart(y);
            DateTime e = getDateEnd(y);
            TimeSpan ts1= e - s;
            // Half of the whole days between start and end, truncated; quarter 1 of 2023 spans 89
            // days, so the result is 44 days.
            TimeSpan res = TimeSpan.FromDays((int)(ts1.Days/2));
            return res;
        }

    }
}
