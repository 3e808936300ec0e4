/*
 * Describes one reportable form read from an XML node. ProcInfo reads the node's attributes on
 * demand through getAtr, and init caches the flags, the exclusion list, the filter map, the
 * allowed periods and the start, end and previous periods. init must run before any other member,
 * because almost everything reads the stored node n. resetPeriods relies on getPeriodsForForm,
 * getPerEnd and IsPeriodReallyExists, which subclasses override. ProcInfoFns, ProcInfoPfr,
 * ProcInfoFss and ProcInfoRosstat each create their own direction object and apply their own
 * search rules. ProcInfoRosstat adds a list of allowed years that limits year periods and can set
 * the end period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using WpfFormsLib.classes.nabivalka.dirs;

namespace WpfFormsLib.classes.procInfos
{
    /// <summary>
    /// Abstract base for a form description; each instance is bound to the one XmlNode that init
    /// stores in n.
    /// </summary>
    public abstract class ProcInfo
    {
        /// <summary>
        /// n is stored first because getAtr, resetPeriods and the overridable period methods all
        /// read it. Optional boolean attributes keep their field defaults when absent or blank, but
        /// any text other than true or false makes bool.Parse throw.
        /// </summary>
        public virtual void init(XmlNode n1)
        {
            n = n1;
            // The attribute is read directly, so when it is absent AbonentOnly stays null rather
            // than becoming empty.
            XmlAttribute atr = n.Attributes["abonentonly"];
            if (atr != null)
                AbonentOnly = atr.Value;
            string parms = getAtr("params",false);
            // Params is stored trimmed and only when it is not blank; getIdentifier reads the raw
            // attribute instead.
            if (!string.IsNullOrWhiteSpace(parms)) Params = parms.Trim();
            resetPeriods();
           
            // getDirection is abstract, so each subclass picks the direction object, and every
            // init builds a new one.
            dir = getDirection();
            
            string coren1 = getAtr("IsCorrEnab", false);
            if (!string.IsNullOrWhiteSpace(coren1))
            {
                coren = bool.Parse(coren1);
            }
            string corload1 = getAtr("IsDefPassCorrLoad", false);
            if (!string.IsNullOrWhiteSpace(corload1))
            {
                che = bool.Parse(corload1);
            }

            string cl1 = getAtr("IsCloneEnab", false);
            if (!string.IsNullOrWhiteSpace(cl1))
            {
                cl = bool.Parse(cl1);
            }


            string imp1 = getAtr("IsCloneEnab", false);
            if (!string.IsNullOrWhiteSpace(imp1))
            {
                imp = bool.Parse(imp1);
            }
        }

        /// <summary>
        /// Defaults used when the attribute is absent: correction on here, IsDefPassCorrLoad off,
        /// and clone and import on.
        /// </summary>
        private bool coren = true;

        public string AbonentOnly { get; set; }
        public string Params { get; set; }
        /// <summary>
        /// Leaves n null, so init must be called before any member that reads attributes or
        /// periods.
        /// </summary>
        public ProcInfo() { }

        public XmlNode Node
        {
            get { return n; }
        }
        public override string ToString()
        {
            return GetType().Name + ", " + getIdentifier();
        }

        public abstract WpfFormsLib.classes.nabivalka.dirs.DirGeneric getDirection();

        /// <summary>
        /// Calls the virtual init, so a subclass override runs from here, before the subclass
        /// constructor body.
        /// </summary>
        public ProcInfo(XmlNode n1)
        {
            init(n1);
        }

        /// <summary>
        /// Distinct categories of listPeriods, rebuilt on every resetPeriods.
        /// </summary>
        private List<PerCat> listPerCats;

        public List<PerCat> ListPerCats
        {
            get
            {
                return listPerCats;
            }
        }
        /// <summary>
        /// Rebuilds all period state from n in dependency order: exclusions and filters, then the
        /// allowed periods, then the start and end bounds, and last the previous period, which
        /// needs all of them.
        /// </summary>
        public void resetPeriods()
        {
            periodsExcl.Clear();
            string s = getAtr("perExcl");
            // getAtr returns "" for a missing attribute, so nothing is added. Entries are
            // comma-separated and trimmed: " a , b" gives "a" and "b".
            if (s != "")
            {
                string[] sarr = s.Split(',');
                foreach (string s2 in sarr)
                {
                    periodsExcl.Add(s2.Trim());
                }
            }
           
					loadFilters();

            listPeriods = getPeriodsForForm();
            listPerCats = listPeriods.Select(a => a.Cat).Distinct().ToList();

            perStart = getPerStart();
            perEnd = getPerEnd();

            // Picks prevPeriod relative to today. After the end bound it is the end; before the
            // start bound it is the start. Otherwise it is the period before the one containing
            // today, or the start bound when no allowed period contains today.
            DateTime now = DateTime.Now;
            if (now > perEnd.dateEnd)
            {
                prevPeriod = perEnd;
            }
            else if (now < perStart.dateStart)
            {
                prevPeriod = perStart;
            }
            else
            {
                // periodActual is refreshed only in this branch, so it keeps its earlier value, or
                // null, when today lies outside the bounds.
                periodActual = getActualPeriod();
                if (periodActual == null)
                {
                    prevPeriod = perStart;
                }
                else
                {
                    prevPeriod = getPreviosPer(periodActual);
                }
            }
        }



        protected XmlNode n;
        protected PeriodInfo perEnd;
        protected PeriodInfo perStart;
        public PeriodInfo getPeriodActual()
        {
            // Pairs the period last found by getActualPeriod with the current year.
            PeriodInfo pi = new PeriodInfo(periodActual, DateTime.Now.Year);
            return pi;
        }

        public List<PeriodItem> getAvailablePeriods()
        {
            return listPeriods;

        }
        /// <summary>
        /// Maps one aggregate keyword to its period items; for example "year" gives a single year
        /// item numbered 1. Any other text, including an empty token, throws.
        /// </summary>
        private List<PeriodItem> getPeriodsFromAtrib(string s)
        {
            List<PeriodItem> l = new List<PeriodItem>();
            if (s == "all_quarts")
            {
                l.AddRange(PeriodInfo.getAllQuarts());
                return l;
            }
            else
                if (s == "all_months")
                {
                    l.AddRange(PeriodInfo.getAllMonths());
                    return l;
                }
            else
                    if (s == "all_weeks")
                    {
                        l.AddRange(PeriodInfo.getAllWeeks());
                        return l;
                    }
                    else
                        if (s == "all_yearhalf")
                        {
                            l.AddRange(PeriodInfo.getAllYearHalf());
                            return l;
                        }
                        else
                            if (s == "year")
                            {
                                l.Add(PeriodItem.getPeriodItem(PerCat.year, 1));
                                return l;
                            }
                            else
                                throw new Exception("Неизвестный агрегатор периодов: " + s);

        }
        /// <summary>
        /// Splits the attribute on commas and concatenates each keyword's items, so
        /// "all_quarts,year" yields all quarters followed by one year item.
        /// </summary>
        protected List<PeriodItem> getPeriodsFromAtrib(XmlAttribute atr)
        {
            List<PeriodItem> l = new List<PeriodItem>();
            string[] arr = atr.Value.Split(',');
            foreach (string s in arr)
            {
                List<PeriodItem> peri = getPeriodsFromAtrib(s.Trim());
                l.AddRange(peri);
            }
            
            
                
            return l;
        }

        /// <summary>
        /// True when loadFilters stored at least one name.
        /// </summary>
        public bool IsHasPeriodFilters { get { return mapFilter.Count > 0; } }

        public bool containsFilter(string s) 
            {return mapFilter.ContainsKey(s);}

        private Dictionary<string, string> mapFilter = new Dictionary<string, string>();

        /// <summary>
        /// Reads filters/item children into mapFilter as name to code. Each item needs both
        /// attributes, and when a name repeats the first code wins.
        /// </summary>
        private void loadFilters()
        {
            mapFilter.Clear();
            XmlNode filters=n.SelectSingleNode("filters");
            if (filters != null)
            {
                XmlNodeList xnl = filters.SelectNodes("item");
                foreach (XmlNode xn in xnl)
                {
                    string name = xn.Attributes["name"].Value;
                    string code= xn.Attributes["code"].Value;
                    if (!mapFilter.ContainsKey(name))
                    {
                        mapFilter.Add(name, code);
                    }
                }
            }
            
        }
        /// <summary>
        /// Three cases. With no periods element, one default item of category none is returned.
        /// With a per attribute, the keywords are expanded and any period children are ignored.
        /// Otherwise each period child's text is parsed, and a periods element with neither gives
        /// an empty list.
        /// </summary>
        public virtual List<PeriodItem> getPeriodsForForm()
        {
            XmlNode xn = n.SelectSingleNode("periods");
            List<PeriodItem> lpi = new List<PeriodItem>();
            if (xn == null)
            {
                PeriodItem perdef = PeriodItem.getPeriodItem(PerCat.none, 1, true);
                lpi.Add(perdef);
            }

            if (xn == null)
                return lpi;

            XmlAttribute xa = xn.Attributes["per"];
            if (xa != null)
            {
                List<PeriodItem> lpi2 = getPeriodsFromAtrib(xa);
                lpi.AddRange(lpi2);
                return lpi;
            }

            XmlNodeList xnl = xn.SelectNodes("period");
            foreach (XmlNode x in xnl)
            {
                PeriodItem period = PeriodItem.parse(x.InnerText);
                lpi.Add(period);
            }
            return lpi;
        }
        /// <summary>
        /// Text before the first hyphen is parsed as the period item and the text after it as the
        /// year. Text after a second hyphen is ignored, and input without a hyphen throws.
        /// </summary>
        protected PeriodInfo parsePeriodInfo(string s)
        {
            string[] arr = s.Split('-');
            PeriodItem pi = PeriodItem.parse(arr[0]);
            int year = int.Parse(arr[1]);
            PeriodInfo pini = new PeriodInfo(pi, year);
            return pini;
        }

        /// <summary>
        /// With no p1 attribute the start is open: PeriodInfo.PeriodPast.
        /// </summary>
        private PeriodInfo getPerStart() 
        {
           string s = CommonLib.XmlUtils.ReadAttr(n, "p1");
           if (s == null)
               return PeriodInfo.PeriodPast;
           PeriodInfo p = parsePeriodInfo(s);
           return p;
        }
        /// <summary>
        /// With no p2 the end is open: PeriodInfo.PeriodFuture. The method is virtual so
        /// ProcInfoRosstat can narrow it.
        /// </summary>
        protected virtual PeriodInfo getPerEnd()
        {
            string s = CommonLib.XmlUtils.ReadAttr(n, "p2");
            if (s == null)
                return PeriodInfo.PeriodFuture;
            PeriodInfo p = parsePeriodInfo(s);
            return p;
        }
		
	public PeriodInfo PeriodEnd
	{
	    get
	    {
		return perEnd;
	    }
	}
	
	public PeriodInfo PeriodStart
	{
	    get
	    {
		return perStart;
	    }
	}
	
        public const string HIE_DEF = "proc2018_hierar_def";
			
        /// <summary>
        /// The identifier is proc followed by the raw params text. Only when that equals HIE_DEF
        /// exactly are "_" and the file name appended; for example proc HIE_DEF, empty params and
        /// filename "f" give "proc2018_hierar_def_f".
        /// </summary>
        public virtual string getIdentifier()
        {
            string s2 = getAtr("params");
            string prc = getAtr("proc") + s2;
            if (prc == HIE_DEF)
            {
                string fname = getAtr("filename");
                prc += "_" + fname;
            }
            return prc;
        }
        /// <summary>
        /// The base returns the same value as getIdentifier; ProcInfoRosstat returns a shorter key.
        /// </summary>
        public virtual string getIdentifierOld()
        {
            return getIdentifier();
        }
		
		public string Identifier
		{
			get
			{
				return getIdentifier();
			}
		}
		public string getFormFilename()
        {
            return getAtr("filename");
        }
        /// <summary>
        /// active is required, so a missing attribute throws, as does any value bool.Parse rejects.
        /// </summary>
        public bool IsActive()
        {
            string s = getAtr("active", true);
            bool b = bool.Parse(s);
            return b;
        }
        private WpfFormsLib.classes.nabivalka.dirs.DirGeneric dir;
        public WpfFormsLib.classes.nabivalka.dirs.DirGeneric Dir
        {
            get { return dir; }
        }
        


        public string Version
        {
            get { return getAtr("version"); }
        }
        /// <summary>
        /// A missing attribute throws when req is true and otherwise becomes "", so callers never
        /// get null.
        /// </summary>
        protected string getAtr(string s, bool req=false)
        {
            string s2 = CommonLib.XmlUtils.ReadAttr(n, s);
            if (s2 == null)
            {
                if (req)
                    throw new Exception(string.Format("Не найден атрибут {0} в узле {1}", s, n.Name));
                s2 = "";
            }
            return s2;
        }

        

        private List<PeriodItem> listPeriods;

       

        /// <summary>
        /// Lists each distinct category label once, in first-seen order, joined by commas. An empty
        /// period list gives a fixed placeholder text.
        /// </summary>
        public string getPeriodVerbosed()
        {
            List<PeriodItem> lpi = getAvailablePeriods();
            if (lpi.Count == 0)
                return "Отсутствует";
            List<string> ls = new List<string>();
            foreach (PeriodItem p in lpi)
            {
                string st = p.CatVerbosed;
                if (!ls.Contains(st))
                    ls.Add(st);
            }
            return string.Join(",",ls.ToArray());
        }

        private FormInfo fi;
        public FormInfo FormInfo
        {
            get { return fi; }
        }
        public void setFormInfo(FormInfo fi)
        {
            this.fi = fi;
        }

        /// <summary>
        /// Matches on category and number only.
        /// </summary>
        public bool IsPeriodExist(PeriodItem pi)
        {
            List<PeriodItem> lpi = listPeriods.Where(p => pi.Cat == p.Cat && pi.Num == p.Num).ToList();
            return lpi.Count > 0;
        }
        public virtual string getPrikaz()
        {
            return getAtr("prikaz");
        }

        public string Prim
        {
            get
            { return getPrim();}
        }
        public virtual string getPrim()
        {
            return getAtr("prim");
        }
        /// <summary>
        /// Trims the title and turns each CRLF pair into one space.
        /// </summary>
        public string getTitlePure()
        {
            string s = getAtr("title");
            s = s.Trim();
            if (s.Contains("\r\n"))
            {
                s = s.Replace("\r\n", " ");
            }
            return s;
        }
        /// <summary>
        /// In dev mode the proc name and a space are put in front of the title.
        /// </summary>
        public virtual string FormTitle
        {
            get
            {
                string sRet= getTitlePure();
                string sAdd = "";
                string addAdd = "";
                if (engineLib.IsDevMode)
                {
                    addAdd = ProcName + " ";
                    sAdd = "";
                }
                return addAdd + sRet + sAdd;
            }
        }
        
        public virtual string getAlias()
        {
            return "";
        }
        

        public string Knd
        {
            get { return getAtr("knd"); }
        }
        
        public string ProcName
        {
            get { return getAtr("proc"); }
        }

        public List<PerCat> getCatsList()
        {
            List<PerCat> lpc = new List<PerCat>();
            foreach(PeriodItem p in listPeriods)
            {
                if (!lpc.Contains(p.Cat))
                    lpc.Add(p.Cat);

            }
            return lpc;
        }
        public string Prikaz
        {
            get
            { 
                string s = getPrikaz();            
                return s; 
            }
        }

        public virtual bool filterize(string[] sarr)
        {
            return true;
        }

        /// <summary>
        /// Only the field values are lower-cased, so the term must already be lower case to match.
        /// </summary>
        public virtual bool filterizeSingle(string sarr)
        {
            bool b1 = FormTitle.ToLower().Contains(sarr);
            bool b2 = Version.ToLower().Contains(sarr);
            bool b3 = Prim.ToLower().Contains(sarr);
            bool b4 = Prikaz.ToLower().Contains(sarr);

            return b1 || b2 || b3 || b4;
        }

        public virtual bool IsGoodYear(int p)
        {
            return true;
        }
        /// <summary>
        /// Returns the first allowed period, in list order, whose start-to-end range in the current
        /// year contains now, with both ends inclusive; returns null if there is none.
        /// </summary>
        private PeriodItem getActualPeriod()
        {
            
            DateTime dt = DateTime.Now;
            foreach (PeriodItem pi in listPeriods)
            {
                DateTime dt1 = pi.getDateStart(dt.Year);
                DateTime dt2 = pi.getDateEnd(dt.Year);
                if (dt1 <= dt && dt <= dt2)
                {
                    return pi;
                }
            }
            return null;
        }
        /// <summary>
        /// Scans the years from five before to four after the current one, and the periods in list
        /// order within each year. Periods that end before the start bound are skipped, and the
        /// first period containing d wins; null if none does.
        /// </summary>
        private PeriodInfo getPeriodByDate(DateTime d)
        {
            for (int ye = DateTime.Now.Year - 5; ye < DateTime.Now.Year + 5; ye++)
            {
                for (int i = 0; i < listPeriods.Count; i++)
                {
                    DateTime dt2 = listPeriods[i].getDateEnd(ye);
                    if (dt2 < perStart.dateStart)
                    {
                        continue;
                    }
                    DateTime dt1 = listPeriods[i].getDateStart(ye);
                    if (d >= dt1 && d <= dt2)
                    {
                        PeriodInfo per = new PeriodInfo(listPeriods[i], ye);
                        return per;
                    }
                }
            }
            
            return null;
        }
        /// <summary>
        /// Steps back from the start of the actual period by its half-life in whole days and takes
        /// the period containing that date; a period starting 1 July with 15 days lands on 16 June.
        /// If that date is before the start bound, the actual period itself is used. A result the
        /// subclass rejects through IsPeriodReallyExists becomes null.
        /// </summary>
        protected PeriodInfo getPreviosPer(PeriodItem perActual)
        {
            int year = DateTime.Now.Year;
            
            
			TimeSpan v = perActual.getHalfLifeInDays(year);
			DateTime dt = perActual.getDateStart(year).AddDays(-v.Days);

			PeriodInfo periodFine;
			if (dt >=perStart.dateStart )
			{
				 periodFine = getPeriodByDate(dt);
			}
			else
			{
				periodFine = new PeriodInfo(perActual, year);
			}

			if (periodFine != null && !IsPeriodReallyExists(periodFine))
				return null;
			return periodFine;
		}
        /// <summary>
        /// Hook for subclasses; the base accepts every period.
        /// </summary>
        protected virtual bool IsPeriodReallyExists(PeriodInfo p)
        {
            return true;

        }

        internal PeriodInfo getNearestPer()
        {
            return prevPeriod;
        }


        PeriodInfo prevPeriod;

        PeriodItem periodActual;

        /// <summary>
        /// True when selPI's full text exactly equals one of the perExcl entries.
        /// </summary>
        public bool isCurrentPeriodMustBeExclude(PeriodInfo selPI)
        {
            if (periodsExcl == null || periodsExcl.Count == 0)
                return false;

            string fu = selPI.getFull();

            return periodsExcl.Contains(fu);
        }

        List<string> periodsExcl = new List<string>();
        public bool IsCorrEnabled
        {
            get { return coren; }
        }
        private bool che = false;
        public bool IsDefPassCorrLoad
        {
            get { return che; }
        }

        private bool cl = true;
        public bool IsCloneEnabled
        {
            get { return cl; }
        }
        private bool imp = true;
        public bool IsImportEnabled
        {
            get { return imp; }
            set { imp = value; }
        }

        /// <summary>
        /// A name not in the map gives the fixed code "-8".
        /// </summary>
        internal string getFilteredPeriodCode(string p)
        {
            if (mapFilter.ContainsKey(p))
                return mapFilter[p];
            return "-8";
        }

        /// <summary>
        /// Joins the enum names of the distinct categories with ", ".
        /// </summary>
        public  string getPeriodsAsString()
        {
            List<string> ls = listPerCats.Select(c => c.ToString()).ToList();
            return string.Join(", ", ls);
        }
    }
    public class ProcInfoFns : ProcInfo
    {
        public override WpfFormsLib.classes.nabivalka.dirs.DirGeneric getDirection()
        {
            return new WpfFormsLib.classes.nabivalka.dirs.DirFns();
        }
        /// <summary>
        /// A blank term matches everything, so each term must either match or be blank. sarr needs
        /// at least two elements: the title term, then the knd term.
        /// </summary>
        public override bool filterize(string[] sarr)
        {
            bool b1 = FormTitle.ToLower().Contains(sarr[0]) || (string.IsNullOrWhiteSpace(sarr[0]));
            bool b2 = Knd.ToLower().Contains(sarr[1]) || (string.IsNullOrWhiteSpace(sarr[1]));

            return b1 && b2;
        }

        /// <summary>
        /// Adds knd to the fields the base searches.
        /// </summary>
        public override bool filterizeSingle(string sarr)
        {
            bool b0=base.filterizeSingle(sarr);

            bool b2 = Knd.ToLower().Contains(sarr) ;

            return  b0 || b2;
        }

    }

    /// <summary>
    /// Inherits the Pfr alias rules, so its node also needs an alias attribute.
    /// </summary>
    public class ProcInfoFss : ProcInfoPfr
    {
        public override WpfFormsLib.classes.nabivalka.dirs.DirGeneric getDirection()
        {
            return new WpfFormsLib.classes.nabivalka.dirs.DirFss();
        }

    }
    public class ProcInfoPfr : ProcInfo
    {
        public override WpfFormsLib.classes.nabivalka.dirs.DirGeneric getDirection()
        {
            return new WpfFormsLib.classes.nabivalka.dirs.DirPfr();
        }
        string alias;
        /// <summary>
        /// alias is required; a node without it throws after the base initialisation has already
        /// run.
        /// </summary>
        public override void init(XmlNode n1)
        {
            base.init(n1);
            alias = getAtr("alias", true);
        }
        public override string getAlias()
        {
            return alias;
        }
        /// <summary>
        /// Same two-term rule as the Fns form, with alias in place of knd.
        /// </summary>
        public override bool filterize(string[] sarr)
        {
            bool b1 = FormTitle.ToLower().Contains(sarr[0]) || (string.IsNullOrWhiteSpace(sarr[0]));
            bool b2 = alias.ToLower().Contains(sarr[1]) || (string.IsNullOrWhiteSpace(sarr[1]));

            return b1 && b2;
        }

        public override bool filterizeSingle(string sarr)
        {
            bool b0 = base.filterizeSingle(sarr);

            bool b2 = alias.ToLower().Contains(sarr);

            return b0 || b2;
        }
    }
    public class ProcInfoRosstat : ProcInfo
    {
        public ProcInfoRosstat()
        { }
        /// <summary>
        /// Appends a space and the region even when the region is empty.
        /// </summary>
        public override string FormTitle
        {
            get
            {
                string s = base.FormTitle;
                string reg = getAtr("region");
                return s + " " + reg;
            }
        }

        public ProcInfoRosstat(XmlNode n1) : base(n1) { }

        private DateTime dtPrikaz;

        public string okud;
        public string idf;

        public string code;
        
        public string idp;
        
        public string title;
        public string prikaz;
        public string obj;
        public string date;
        public string shifr;
        public string region;

        private string identi;
        private string identiOld;

        private List<int> listYears = new List<int>();

        private string getOkud()
        {
            return getAtr("okud");
        }

        private string getIdp()
        {
            return getAtr("idp");
        }

        

        private string getIdf()
        {
            return getAtr("form");
        }
        public string FileNameInit { get; set; }
		
		/// <summary>
		/// years/year values are loaded before base.init because base.init runs resetPeriods, which
		/// calls the getPerEnd and IsPeriodReallyExists overrides that read listYears. Each year
		/// text must parse as an integer.
		/// </summary>
		public override void init(XmlNode n1)
        {
            listYears.Clear();
            XmlNodeList xnl=n1.SelectNodes("years/year");
            
            foreach (XmlNode xn in xnl)
            {
                listYears.Add(int.Parse(xn.InnerText));
            }

            
		n = n1;
		base.init(n);

            okud = getOkud();
            idf = getIdf();
            code = getAtr("code");
            idp = getIdp();

            title = getAtr("title");
            title = title.Trim();
            title = title.Replace("\r\n", " ");

            prikaz = getAtr("prikaz");
            obj = getAtr("obj");
            date = getAtr("date");
            dtPrikaz = DirRS.getDTfromDefisedString(date);
            shifr = getAtr("shifr");

            region = getAtr("region");

            // identiOld leaves out region and date; identi adds them, so forms that differ only by
            // region or date get distinct identifiers.
            identiOld = okud + "_" + idf + "_" + idp;
            identi = okud + "_" + idf + "_" + idp + "_" + region + "_" + date;
            FileNameInit = getAtr("filename");

            // notEmpty is inverted: true means the form cannot be empty. An absent or unparseable
            // value keeps CanBeEmpty false.
            string s3 = CommonLib.XmlUtils.ReadAttr(n, "notEmpty", null);
            CanBeEmpty = false;
            if (s3 != null)
            {
                bool b;
                if (bool.TryParse(s3, out b))
                {
                    CanBeEmpty = !b;
                }
            }            

        }

        public bool CanBeEmpty { get;set; }

        public DateTime DatePrikaz
        {         
            get { return dtPrikaz; }
        }
        /// <summary>
        /// Year periods count only when their year is listed, so with no years listed every year
        /// period is rejected. Other categories fall through to the base, which accepts them.
        /// </summary>
        protected override bool IsPeriodReallyExists(PeriodInfo a)
        {
            if (a.Period.Cat == PerCat.year)
            {
                if (!listYears.Contains(a.Year))
                {
                    return false;
                }
            }

            return base.IsPeriodReallyExists(a);
        }
        public override string getIdentifier()
        {
            return identi;
        }
        public override string getIdentifierOld()
        {
            return identiOld;
        }
        public override WpfFormsLib.classes.nabivalka.dirs.DirGeneric getDirection()
        {
            return new WpfFormsLib.classes.nabivalka.dirs.DirRS();
        }

        public string idp_verb()
        {
            string s= idp_verb1(idp);
            return s;
        }
        /// <summary>
        /// Leading zeros are stripped before matching the periods-per-year counts 1, 2, 4, 12, 36
        /// and 56, so "004" gets the quarterly label. An unmatched value is returned as given,
        /// zeros included, and a blank one gives "NO_IDP".
        /// </summary>
        private string idp_verb1(string IDP)
        {
            if (string.IsNullOrWhiteSpace(IDP))
                return "NO_IDP";
            string s = IDP.TrimStart(new char[] { '0' });
            if (s == "1")
                return "Годовая";
            if (s == "2")
                return "Полугодовая";
            if (s == "4")
                return "Квартальная";
            if (s == "12")
                return "Месячная";
            if (s == "36")
                return "Декадная";
            if (s == "56")
                return "Недельная";
            return IDP;
        }

        public string OKUD
        {
            get { return okud; }
        }
        public string CODE
        {
            get { return code; }
        }

        

        /// <summary>
        /// For these forms the prikaz text is the date attribute.
        /// </summary>
        public override string getPrikaz()
        {
            return getAtr("date");
        }

        /// <summary>
        /// Collapses runs of spaces and line breaks to single spaces, then inserts ";" before the
        /// first space; "a  b\r\nc" becomes "a; b c".
        /// </summary>
        public override string getPrim()
        {
            string prim1 = base.getPrim();
            string[] arr = prim1.Split(" \r\n".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
            prim1= string.Join(" ", arr);
            int n = prim1.IndexOf(" ");
            if (n != -1)
                prim1=prim1.Insert(n, ";");
            return prim1;
        }

        /// <summary>
        /// The OKUD term is matched case-sensitively, without lowering.
        /// </summary>
        public override bool filterize(string[] sarr)
        {
            bool b1 = FormTitle.ToLower().Contains(sarr[0])  || (string.IsNullOrWhiteSpace(sarr[0]));
            bool b2 = OKUD.Contains(sarr[1]) || (string.IsNullOrWhiteSpace(sarr[1]));
            
           
            return b1 && b2;
        }

        public override bool filterizeSingle(string sarr)
        {
            bool b0 = base.filterizeSingle(sarr);

            bool b2 = OKUD.Contains(sarr);
            bool b3 = CODE.Contains(sarr);
            


            return b0||b2||b3;
        }

        public static Dictionary<string, string> mapWarn = new Dictionary<string, string>
        {
            {"a","b"},
            {"0607019","проверить периоды май и июнь (отключены в ProcInfoRosstat для idp=12, idf=1)"}
        };

        /// <summary>
        /// For that okud with exactly twelve items, the fifth and sixth entries are removed. The
        /// second RemoveAt(4) takes the item that shifted into index 4.
        /// </summary>
        public override List<PeriodItem> getPeriodsForForm()
        {
            string okud1 = getOkud();
            List<PeriodItem> lpi = base.getPeriodsForForm();
            if (okud1 == "0607019" && lpi.Count == 12)
            {
                lpi.RemoveAt(4);
                lpi.RemoveAt(4);
            }
            return lpi;
        }

        /// <summary>
        /// With no years listed every year is accepted, unlike IsPeriodReallyExists.
        /// </summary>
        public override bool IsGoodYear(int p)
        {
            if (listYears == null || listYears.Count == 0)
                return true;
            bool b = listYears.Contains(p);
            return b;
        }

        /// <summary>
        /// When the base end is open (year MAX_YEAR), a per attribute exists and years are listed,
        /// the end becomes the last item of the per expansion in the last listed year. That is the
        /// last year in document order, not the largest: years 2021 then 2020 give 2020.
        /// </summary>
        protected override PeriodInfo getPerEnd()
        {
            PeriodInfo xn = base.getPerEnd();
            if (xn.Year ==PeriodInfo.MAX_YEAR)
            {
                XmlNode xnper=  n.SelectSingleNode("periods");
                if (xnper != null)
                {
                    XmlAttribute xa = xnper.Attributes["per"];
                    if (xa != null)
                    {

                        List<PeriodItem> lpi = getPeriodsFromAtrib(xa);
                        if (listYears.Count > 0)
                        {
                            PeriodInfo pi = new PeriodInfo(lpi.Last(), listYears.Last());
                            return pi;
                        }

                    }
                }
            }
            return xn;
        }

    }
}
