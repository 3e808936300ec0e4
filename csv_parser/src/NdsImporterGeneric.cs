using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Globalization;
using System.Windows.Forms;

using System.Xml;
using System.Diagnostics;
#if CSV_PARSER_LIB
using csv_parser_lib.classes;
#else
using csv_parser.classes;
using RennefenLogger1 = csv_parser.classes.ComitaLogger1;
#endif
using System.Runtime.InteropServices;
using System.Linq;
using System.Net;

#if CSV_PARSER_LIB
namespace csv_parser_lib
#else
namespace csv_parser
#endif
{
    public delegate void showInfoDelegate(string s);

    public abstract class NdsImporterGeneric
    {
        protected const char SEP_STICK = '|';
        private const int MAX_FLOAT_ERR = 100;

        /// <summary>
        /// Subscription uses a compare-and-swap loop so adds and removes from several threads do
        /// not lose each other.
        /// </summary>
        public event showInfoDelegate showInfo
        {
            add
            {
                showInfoDelegate current;
                showInfoDelegate expected;
                current = showInfoHandlers;
                do
                {
                    expected = current;
                    showInfoDelegate updated = (showInfoDelegate)System.Delegate.Combine(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<showInfoDelegate>(ref showInfoHandlers, updated, expected);
                }
                while ((object)current != (object)expected);
            }
            remove
            {
                showInfoDelegate current;
                showInfoDelegate expected;
                current = showInfoHandlers;
                do
                {
                    expected = current;
                    showInfoDelegate updated = (showInfoDelegate)System.Delegate.Remove(expected, value);
                    current = System.Threading.Interlocked.CompareExchange<showInfoDelegate>(ref showInfoHandlers, updated, expected);
                }
                while ((object)current != (object)expected);
            }
        }
        private showInfoDelegate showInfoHandlers = null;
        private List<string> listWrongDates = new List<string>();

        public const string CSV_EXT = ".dat";

        protected char SEP_CHAR;

        protected int nomCorr;
        private string tax1;
        private string tax2;
        private string inn;
        private string kpp;
        protected bool actual1;
        protected string idFile;

        protected List<string> listHeaders;
        protected List<string[]> listWrongCountLines;
        protected List<string[]> listWrongFormatLines;
        protected object itogoFromTable;

        protected CultureInfo culture;
        private List<string> floatErrorsList;
        internal char separatorCommon = ';';
        char[] currencySplit = new char[] { ' ', ';', '|' };

        protected string[] sarrFirst = null;
        protected string[] sarrLast = null;
        protected int firstLineIndex = -1;
        protected int lastLineIndex = -1;
        public static Encoding enc1251 = Encoding.GetEncoding(1251);

        public const string VER_504 = "5.04";
        /// <summary>
        /// ВерсФорм of the written file; the importer of a newer format version gets it from the form.
        /// </summary>
        public string versForm = VER_504;
        public const string TEMPL_TABL = "{0} [из таблицы]\r\n{1} [расчетное]";
        /// <summary>
        /// Whether a totals mismatch is shown in red; the journals have no totals.
        /// </summary>
        public bool needsRedWarning = true;
        protected char[] spliter = { SEP_STICK };

        public static string VERS_PROG
        {
            get { return Application.ProductName + " " + Application.ProductVersion; }
        }

        string filenameCSV = null;

        protected string dangerSep = ";";

        private List<string> listKodVidOper;

        protected struct NomDate
        {
            public string nomer;
            public string date;
            /// <summary>
            /// Drops a midnight time part, then every space, so "01.02.2020 0:00:00" becomes
            /// "01.02.2020".
            /// </summary>
            public static void killZeroesInData(ref string date)
            {
                if (date.Contains(" 0:00:00")) date = date.Replace(" 0:00:00", "");

                date = date.Replace(" ", "");
            }
            public NomDate(string[] sarr, int indBase)
            {
                nomer = sarr[indBase];
                date = sarr[indBase + 1];

                killZeroesInData(ref date);
            }
            public override string ToString()
            {
                return nomer + "; " + date;
            }
            public bool legitimNumber()
            {
                return isLegitimString(nomer);
            }
            public bool legitimDate()
            {
                return isLegitimString(date);
            }
            public void writeAttribs(XmlTextWriter w, string nomerTag, string dateTag)
            {
                if (this.legitimDate()) w.WriteAttributeString(dateTag, this.date);
                if (this.legitimNumber()) w.WriteAttributeString(nomerTag, this.nomer);
            }
        }
        private int specRowCount = 0;

        private List<int> listOfSegmentsCount = new List<int>();

        public NdsImporterGeneric(Profiler profiler1, bool actualEarly)
        {
            actual1 = actualEarly;
            SEP_CHAR = ';';

            separatorCommon = SEP_CHAR;

            profiler = profiler1;
            if (profiler != null) separatorCommon = profiler.separatorCommon;


        }

        /// <summary>
        /// Allowed operation codes are "01" to "28" without "14" and "15", plus "99"; the two-digit
        /// padding matters because cells are matched as text. A format version gives its own list.
        /// </summary>
        protected virtual List<string> getKodListOperList()
        {
            List<string> list = new List<string>();
            for (int c = 1; c < 29; c++)
            {
                if (c == 14 || c == 15) continue;

                string a = c.ToString().PadLeft(2, '0');
                list.Add(a);
            }
            list.Add("99");
            return list;
        }

        /// <summary>
        /// Columns of required values left blank in the row, or null when all are filled.
        /// </summary>
        protected virtual string getRequiredErrors(string[] sarr)
        {
            return null;
        }

        /// <summary>
        /// Called for every row of the file while runCsv looks for the first and last rows.
        /// </summary>
        protected virtual void earlyCheck(string[] sarr)
        {
        }

        protected virtual void writeNomTdAtrib(XmlTextWriter w, string nomTd)
        {
            writeAttribIfValueLegitime(w, "НомТД", nomTd);
        }

        /// <summary>
        /// Adds the row to the list when it is a totals row: the cell count of a data row and a cell
        /// starting with "Итого".
        /// </summary>
        protected void findItogoString(List<string[]> list, string[] sarr)
        {
            if (sarr.Length != ColCount) return;
            foreach (string s in sarr)
            {
                if (s.Trim().StartsWith("Итого", StringComparison.OrdinalIgnoreCase))
                {
                    list.Add(sarr);
                    return;
                }
            }
        }

        protected void log(string s)
        {
            RennefenLogger1.info(s);
        }

        protected bool isArrayEmpty(string[] sarr)
        {
            foreach (string s in sarr) if (isLegitimString(s)) return false;
            return true;
        }

        /// <summary>
        /// "Иванов Иван Иванович" in one cell gives surname, name and patronymic; missing parts are empty.
        /// </summary>
        protected void getFioFromOneCell(string s, out string fam, out string ima, out string otch)
        {
            string[] arr = (s ?? "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            fam = arr.Length > 0 ? arr[0] : "";
            ima = arr.Length > 1 ? arr[1] : "";
            otch = arr.Length > 2 ? string.Join(" ", arr, 2, arr.Length - 2) : "";
        }

        /// <summary>
        /// Blank values write nothing; with skipZero a zero sum is left out as well.
        /// </summary>
        protected void writeDoubleNotRequiredAttrib(XmlTextWriter w, string name, string val, bool skipZero)
        {
            if (!isLegitimString(val)) return;
            double d = roundOne(getDoubleOrZero(val));
            if (skipZero && d == 0) return;
            w.WriteAttributeString(name, d.ToString(providerFinal));
        }

        /// <summary>
        /// Writer of a tax-office XML file: code page 1251, tab indents, the declaration written.
        /// </summary>
        public static XmlTextWriter getXmlTextWriter(string path)
        {
            XmlTextWriter w = new XmlTextWriter(path, enc1251);
            w.Indentation = 1;
            w.IndentChar = '\t';
            w.Formatting = System.Xml.Formatting.Indented;
            w.WriteStartDocument();
            return w;
        }

        public classes.SpecProfile specProfile { get; set; }

        public int ColCount
        {
            get
            {
                return listHeaders.Count;
            }
        }

        /// <summary>
        /// A value holding '|' produces one element per non-blank part; blank values produce no
        /// element.
        /// </summary>
        protected void writeSimple(XmlTextWriter w, string name, string value)
        {
            if (value.Contains(NdsImporterGeneric.SEP_STICK))
            {
                string[] multy = value.Split(NdsImporterGeneric.SEP_STICK);
                foreach (string val in multy)
                {
                    if (!string.IsNullOrWhiteSpace(val))
                    {
                        w.WriteStartElement(name);
                        w.WriteString(val);
                        w.WriteEndElement();
                    }
                }
                return;
            }

            if (!string.IsNullOrWhiteSpace(value))
            {
                w.WriteStartElement(name);
                w.WriteString(value);
                w.WriteEndElement();
            }
        }

        protected void writeNomerDataMulty(System.Xml.XmlTextWriter w, NomDate ndPodtv_, string tagDocPodtvName, string attrNomerName, string attrDataName)
        {
            if (isLegitimString(ndPodtv_.nomer) || isLegitimString(ndPodtv_.date))
            {
                if (ndPodtv_.nomer.Contains(SEP_STICK))
                {
                    Del2
                        del2 = (s1, s2) =>
                        {
                            this.writeWithAtribs(w, tagDocPodtvName, true, new string[] { attrNomerName, s1, attrDataName, s2 });
                        };
                    coupleBreak(ndPodtv_.nomer, ndPodtv_.date, del2);
                }
                else this.writeWithAtribs(w, tagDocPodtvName, true, new string[] { attrNomerName, ndPodtv_.nomer, attrDataName, ndPodtv_.date });


            }
        }
        public static bool isLegitimString(string s)
        {
            return !string.IsNullOrWhiteSpace(s) && s != "-";
        }

        protected string[] processDates(string[] sarr)
        {
            var arrInd = getDateIndices();
            foreach (int ind in arrInd)
            {
                if (sarr[ind].Contains(NdsImporterGeneric.SEP_STICK)) continue;
                sarr[ind] = dateNorm(sarr[ind]);
            }
            return sarr;
        }

        /// <summary>
        /// Keeps "-", blanks and "1/0/1900" as given, requires the last four characters to be
        /// digits, and reparses only slash dates with the current culture. Example in comma mode:
        /// "3/15/2021" becomes the short date form of the current thread culture.
        /// </summary>
        protected string dateNorm(string s)
        {
            if (!isLegitimString(s)) return s;
            if (s == "1/0/1900") return s;
            string s7 = s.Length > 3 ? s.Substring(s.Length - 4) : s;
            if (s.Length > 3 && !IsDigitString(s7))
            {
                throw new Exception(string.Format("неверный формат даты: [{0}] последние 4 символа должны быть цифрами", s));
            }
            if (!s.Contains("/")) return s;

            try
            {
                DateTime d1 = Convert.ToDateTime(s, culture);
                return d1.ToShortDateString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + string.Format(": [{0}]", s));
            }
        }

        /// <summary>
        /// Returns the larger part count of number and date, so a row with "1|2|3" numbers and one
        /// date gives 3.
        /// </summary>
        protected int getMaxMulty(NomDate nd)
        {
            int res1 = 0;
            int res2 = 0;
            if (!string.IsNullOrWhiteSpace(nd.date))
            {
                string[] arrDate_ = nd.date.Split(SEP_STICK);
                res1 = arrDate_.Length;
            }
            if (!string.IsNullOrWhiteSpace(nd.nomer))
            {
                string[] arrNomer_ = nd.nomer.Split(SEP_STICK);
                res2 = arrNomer_.Length;
            }

            if (res2 > res1) return res2;
            return res1;
        }

        protected void writeDoubleAttributeIfLegitimeValue(System.Xml.XmlTextWriter w, string name, double val)
        {
            val = roundOne(val);
            string s = val.ToString(providerFinal);
            writeAttribIfValueLegitime(w, name, s);
        }
        public static void writeAttribIfValueLegitime(XmlTextWriter w, string name, string val)
        {
            if (isLegitimString(val)) w.WriteAttributeString(name, val);
        }

        /// <summary>
        /// Arguments are name and value pairs; with writeEmpty an empty value still writes an
        /// attribute, otherwise it is left out.
        /// </summary>
        protected void writeWithAtribs(XmlTextWriter w, string name, bool writeEmpty, params string[] sarr)
        {
            if (sarr.Length % 2 != 0) throw new Exception("должно быть четное число аргументов!");
            w.WriteStartElement(name);
            for (int c = 0; c < sarr.Length; c = c + 2)
            {
                string n = sarr[c];
                string v = sarr[c + 1];
                if (string.IsNullOrWhiteSpace(v))
                {
                    if (writeEmpty)
                    {
                        w.WriteAttributeString(n, v);
                    }
                }
                else w.WriteAttributeString(n, v);
            }
            w.WriteEndElement();
        }


        /// <summary>
        /// Pairs '|' separated parts by position; the first string sets the count and missing parts
        /// of the second become empty. Example: "a|b" with "1" gives (a,1) and (b,"").
        /// </summary>
        protected void coupleBreak(string firstString, string secString, Del2 del2)
        {
            string[] res1 = firstString.Split(NdsImporterGeneric.SEP_STICK);
            string[] res2 = secString.Split(NdsImporterGeneric.SEP_STICK);
            for (int c = 0; c < res1.Length; c++)
            {
                string s2 = c <= res2.Length - 1 ? res2[c] : "";
                del2(res1[c], s2);
            }
        }

        protected void writeKontraIfLegitime(System.Xml.XmlTextWriter w, string tag, string prodInn_, string prodKpp_)
        {
            if (isLegitimString(prodInn_) || isLegitimString(prodKpp_))
            {
                writeKontragent(w, tag, prodInn_, prodKpp_);
            }
        }

        protected void writeKontragent(XmlTextWriter w, string name, string inn, string kpp)
        {
            if (inn.Contains(SEP_STICK))
            {
                Del2
                    del2 = (s1, s2) =>
                    {
                        writeKontragentSingle(w, name, s1, s2);
                    };
                coupleBreak(inn, kpp, del2);
                return;
            }
            writeKontragentSingle(w, name, inn, kpp);
        }

        /// <summary>
        /// A 12-digit INN is treated as a person, with tag СведИП, attribute ИННФЛ and no КПП; any
        /// other length is treated as a company with ИННЮЛ and КПП.
        /// </summary>
        private void writeKontragentSingle(System.Xml.XmlTextWriter w, string name, string inn, string kpp)
        {
            string kontragentTag = "СведЮЛ";
            string innAttrib = "ИНН";
            string postfix = "ЮЛ";
            string kppAttrib = "КПП";

            if (inn.Length == 12)
            {
                kontragentTag = "СведИП";
                postfix = "ФЛ";
                kppAttrib = null;
            }

            w.WriteStartElement(name);
            w.WriteStartElement(kontragentTag);
            w.WriteAttributeString(innAttrib + postfix, inn);
            if (kppAttrib != null) w.WriteAttributeString(kppAttrib, kpp);
            w.WriteEndElement();
            w.WriteEndElement();
        }

        protected string realize(string s)
        {
            try
            {
                double dbl = Convert.ToDouble(s, provider);
                return dbl.ToString(providerFinal);
            }
            catch (Exception) { return s; }
        }

        public void runException()
        {
            throw new Exception("не найдено строки с обязательным количеством ячеек - " + ColCount);
        }

        public string Export(int s1, int s2, int corr, string _tax1, string _tax2, string _inn, string _kpp, StreamWriter sw)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "Выберите папку, в которую будет экспортирован результирующий XML-файл";
            fbd.SelectedPath = Path.GetDirectoryName(this.filenameCSV);
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                return Export(s1, s2, corr, _tax1, _tax2, _inn, _kpp, sw, fbd.SelectedPath);
            }
            return null;
        }

        public string Export(int s1, int s2, int corr, string _tax1, string _tax2, string _inn, string _kpp, StreamWriter sw, string folder)
        {
            this.tax1 = _tax1;
            this.tax2 = _tax2;
            this.inn = _inn;
            this.kpp = _kpp;

            this.nomCorr = corr;
            this.createIdFile();
            try
            {
                string username_ = idFile + ".XML";
                string filename_ = Path.Combine(folder, username_);
                export(filename_, sw);
                return filename_;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this.showInfo1("");
            }

        }

        private void showInfo1(string s)
        {
            if (this.showInfoHandlers != null)
            {
                showInfoHandlers(s);
            }
        }

        /// <summary>
        /// The file id is prefix, tax codes, INN with KPP, today's date and a GUID, or a fixed
        /// suffix on one machine, so names repeat there within a day.
        /// </summary>
        private void createIdFile()
        {
            string s0 = getPref();
            string s1 = getTaxAndInn();
#if CSV_PARSER_LIB
            string s2 = Guid.NewGuid().ToString();
#else
            string s2 = engine.isMyMachine ? "2048" : Guid.NewGuid().ToString();
#endif
            string s3 = string.Format("{0}_{1}_{2}_{3}", s0, s1, DateTime.Now.ToString("yyyyMMdd"), s2);
            this.idFile = s3;
        }

        /// <summary>
        /// The data attribute is written only for correction numbers other than zero.
        /// </summary>
        protected void writeDocumentAttribs(XmlTextWriter w)
        {
            w.WriteAttributeString("НомКорр", this.nomCorr.ToString());
            w.WriteAttributeString("Индекс", getIndex());
            string ds = this.actual1 ? "1" : "0";
            if (this.nomCorr != 0) w.WriteAttributeString(getPriznSved(), ds);
        }

        private string getTaxAndInn()
        {
            return string.Format("{0}_{1}_{2}", this.tax1, this.tax2, this.inn + this.kpp);
        }

        protected abstract int[] getDateIndices();
        public abstract string getNdsTag();
        public abstract string getNdsAttrib();

        protected abstract string getPref();
        protected abstract string getIndex();
        protected abstract string getPriznSved();

        protected void writeFileAttribs(XmlTextWriter w)
        {
            w.WriteAttributeString("ВерсФорм", versForm);
            w.WriteAttributeString("ВерсПрог", VERS_PROG);

            w.WriteAttributeString("ИдФайл", this.idFile);
        }

        #region XML chapters

        protected abstract void writeOneMultyTag(System.Xml.XmlTextWriter w, string[] sarr);

        protected abstract void writeMainTag(XmlTextWriter w);

        #endregion

        private bool isDigitTriplex(string s)
        {
            return Char.IsDigit(s[0]) && Char.IsDigit(s[1]) && Char.IsDigit(s[2]);
        }

        /// <summary>
        /// Takes the currency code from a cell such as "Рубль 643" or "643;..." by checking the
        /// last token, then the first, for exactly three digits. Returns null for shorter input or
        /// when neither token fits.
        /// </summary>
        protected string calcCurrency(string s)
        {
            // With length at least three the split leaves at least one token unless the cell is
            // only separators, in which case indexing the last token throws.
            if (s.Length < 3) return null;
            string[] s1 = s.Split(currencySplit, StringSplitOptions.RemoveEmptyEntries);
            string s2 = s1[s1.Length - 1];
            string s3 = s1[0];
            if (s2.Length == 3 && isDigitTriplex(s2))
            {
                return s2;
            }
            if (s3.Length == 3 && isDigitTriplex(s3))
            {
                return s3;
            }
            return null;
        }

        /// <summary>
        /// Only cells that are neither empty nor already three characters long need extracting; "-"
        /// and "," stand for no currency.
        /// </summary>
        protected bool isNeedToCheckCurrency(string[] sarr)
        {
            var currency = getCurrencyIndex();
            if (currency != -1)
            {
                string s = sarr[currency].Trim();
                if (s == "-" || s == ",") return false;

                if (!string.IsNullOrWhiteSpace(s) && s.Length != 3)
                {
                    return true;
                }
            }

            return false;
        }

        protected abstract void readItigoLocal(string[] sarr);

        protected abstract string calcLocal(string[] sarr);

        public abstract string getItogoStrings(out bool isEqual);

        protected abstract int getCurrencyIndex();

        protected abstract int getKodVidOperIndex();

        /// <summary>
        /// Writes the XML for the chosen range. With an error writer, row failures are logged to it
        /// and the XML is deleted afterwards, so that mode produces only the error list; without
        /// one the first failing row stops the export.
        /// </summary>
        private void export(string fn, StreamWriter sw)
        {
            this.showInfo1("Выгрузка в XML...");
            int count;
            int count1 = 0;
            int currencyIndex = getCurrencyIndex();
            try
            {
                this.listWrongDates = new List<string>();
                using (XmlTextWriter w = getXmlTextWriter(fn))
                {
                    w.WriteStartElement("Файл");
                    this.writeFileAttribs(w);

                    w.WriteStartElement("Документ");
                    this.writeDocumentAttribs(w);

                    this.writeMainTag(w);



                    this.pb1.Value = 0;
                    count = this.lastLineIndex - this.firstLineIndex;
                    this.pb1.Maximum = count;


                    linesProcessor((c, stringWork) =>
                    {
                        if (c >= this.firstLineIndex && c <= this.lastLineIndex)
                        {
                            try
                            {
                                string[] a = cutString(stringWork);
                                // Dates are normalised only in comma mode, where slash dates in US
                                // order come from Excel.
                                if (SEP_CHAR == ',' && stringWork.Contains("/")) a = this.processDates(a);
                                if (this.isNeedToCheckCurrency(a))
                                {
                                    string s7 = this.calcCurrency(a[getCurrencyIndex()]);
                                    if (s7 != null)
                                    {
                                        a[currencyIndex] = s7;
                                    }
                                }

                                writeOneMultyTag(w, a);


                            }
                            catch (Exception ex)
                            {
                                if (sw == null)
                                {
                                    var ee = new ExceptionExport
                                         (
                                             stringWork,
                                             string.Format("Ошибка экспорта в XML.\r\nстрока {0}", stringWork) + ex.ToString(),
                                             Path.GetDirectoryName(fn)
                                         );

                                    RennefenLogger1.error(ex.ToString());
                                    resetProgress();
                                    throw ee;
                                }
                                else
                                {
                                    sw.WriteLine(ex.Message + " | " + stringWork);
                                }
                            }
                            finally
                            {
                                // The bar maximum is last minus first, one less than the row
                                // count, so the final value is skipped instead of exceeding the
                                // maximum.
                                if (count1 <= this.pb1.Maximum) this.pb1.Value = count1;
                                count1++;
                                Application.DoEvents();
                            }
                        }

                        return true;
                    });

                    // The error writer is closed here, so the caller cannot use it after export.
                    if (sw != null) { sw.Flush(); sw.Close(); }
                    this.resetProgress();
                    // Three closes match Файл, Документ and the element opened by writeMainTag.
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndDocument();
                    w.Flush();
                    w.Close();

                    if (sw != null)
                    {
                        try
                        {
                            RennefenLogger1.info("удаляем результатный xml, т.к. прогоняли только ради ошибок...");
                            RennefenLogger1.info(fn);
                            File.Delete(fn);
                            RennefenLogger1.info("удалено");

                        }
                        catch (Exception ex)
                        {
                            RennefenLogger1.error("проблема с удалением результатного хмл: "+ex.ToString());
                        }
                    }

                    RennefenLogger1.info("listWrongDates: " + string.Join("\r\n", this.listWrongDates.ToArray()));
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                this.showInfo1("");
            }
        }

        public static void roundDoubleArray(double[] sarr)
        {
            for (int c = 0; c < sarr.Length; c++) sarr[c] = roundOne(sarr[c]);
        }
        protected static double roundOne(double dbl)
        {
            return Math.Round(dbl, 2);
        }

        protected void resetProgress()
        {
            this.pb1.Value = 0;
            this.pb1.Maximum = MAX_FLOAT_ERR;
        }

        public string[] getColumns()
        {
            return this.listHeaders.ToArray();
        }

        private delegate bool Del1(int c, string s);
        protected delegate void Del2(string s1, string s2);

        /// <summary>
        /// Line numbers passed to the callback start at 1, matching firstLineIndex and
        /// lastLineIndex. Returning false stops the read.
        /// </summary>
        private void linesProcessor(Del1 del1)
        {
            using (FileStream fs = new FileStream(filenameCSV, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(fs, enc1251))
                {
                    string s = sr.ReadLine();
                    int cnt = 1;
                    while (s != null)
                    {
                        bool res = del1(cnt, s);
                        if (!res) break;
                        s = sr.ReadLine();
                        cnt++;
                    }
                    sr.Close();
                }
            }
        }

        public void openExcel()
        {
            Process.Start(filenameCSV);
        }

        public string FirstLineIndex
        {
            get
            {
                return this.firstLineIndex.ToString();
            }
        }

        public string LastLineIndex
        {
            get
            {
                return this.lastLineIndex.ToString();
            }
        }

        public void recalcAndShowFirstStringValues(string s1, string s2, Control p)
        {
            recalcAndShowFirstStringValues(int.Parse(s1), int.Parse(s2), p);
        }

        public void recalcAndShowFirstStringValues(int s1, int s2, Control p)
        {
            this.recalc(s1, s2);
            showFirstStringValues(p);
        }

        public bool hasFirstLine
        {
            get
            {
                return sarrFirst != null;
            }
        }

        /// <summary>
        /// Both boundary rows must exist; the preview control must be a WebBrowser.
        /// </summary>
        public void showFirstStringValues(Control p)
        {
            if (sarrFirst == null)
                throw new Exception("Не найдена строка с номером " + this.firstLineIndex);
            if (sarrLast == null)
                throw new Exception("Не найдена строка с номером " + this.lastLineIndex);
            WebBrowser wb1 = (p as WebBrowser);
            string s = getHtmlString();
            wb1.DocumentText = s;
        }

        private string getHeader()
        {
            StringBuilder sb = new StringBuilder("<head><style>");
            sb.Append(@"
body
{
padding:0px;
margin:0px;


font-style:italic;
font-family:arial;
color:black;
}
table
{
font-size:8pt;
width:100%;    
border-collapse: collapse;
}

td
{
border: 1px solid black;
}
");

            sb.Append("</style></head>");
            return sb.ToString();
        }

        private string getTableHeader()
        {
            StringBuilder sb = new StringBuilder("<tr>");
            //добавляем нумерацию столбцов
            sb.Append("<td>&nbsp;</td>");
            foreach (string s in listHeaders)
            {
                sb.Append("<td style='vertical-align:top; text-align:center; font-weight:bold; font-size:80%;' >");
                sb.Append(s);
                sb.Append("</td>");
            }
            sb.Append("</tr>");
            return sb.ToString();
        }

        private string getHtmlString()
        {
            StringBuilder sb = new StringBuilder("<html>");
            sb.Append(this.getHeader());
            sb.Append("<body><table>");
            sb.Append(this.getTableHeader());
            writeData(sb, "начальная строка", sarrFirst, true);

            //заполнение многоточием
            string[] sarrLocal = new string[sarrFirst.Length];
            for (int c = 0; c < sarrLocal.Length; c++) sarrLocal[c] = "...";
            writeData(sb, "...", sarrLocal, false);
            writeData(sb, "конечная строка", sarrLast, true);
            sb.Append("</table></body></html>");
            return sb.ToString();
        }

        /// <summary>
        /// Cells are HTML-encoded and the currency column shows the extracted code when one is
        /// found.
        /// </summary>
        private void writeData(StringBuilder sb, string header, string[] sarrLast1, bool calcCurr)
        {
            sb.Append("<tr>");
            sb.Append("<td>" + header + "</td>");
            int currencyIndex = getCurrencyIndex();
            for (int c = 0; c < sarrLast1.Length; c++)
            {
                sb.Append("<td>");
                string s = sarrLast1[c];
                if (c == currencyIndex)
                {
                    string sd = this.calcCurrency(s);
                    if (sd != null) s = sd;
                }
                sb.Append(WebUtility.HtmlEncode(s));
                sb.Append("</td>");
            }
            sb.Append("</tr>");
        }

        private void runPanel(Control p, string[] sarr)
        {
            ListView lw = p as ListView;
            lw.Items.Clear();
            for (int c = 0; c < listHeaders.Count; c++)
            {
                if (c >= sarr.Length) return;
                ListViewItem lwi = new ListViewItem(new string[]{
                listHeaders[c],sarr[c]
            });
                lw.Items.Add(lwi);
            }
        }

        /// <summary>
        /// Rechecks the chosen range: rows with the wrong cell count and rows that fail the format
        /// check are kept apart, and only rows that pass reach calc. Every list and both boundary
        /// rows are reset first so a new range leaves nothing from the old one.
        /// </summary>
        protected virtual void recalc(int firstInd, int lastInd)
        {
            showInfo1("Пересчет...");
            RennefenLogger1.info("начали пересчет...");
            floatErrorsList = new List<string>();
            listWrongCountLines = new List<string[]>();
            listWrongFormatLines = new List<string[]>();
            this.firstLineIndex = firstInd;
            this.lastLineIndex = lastInd;
            sarrFirst = null;
            sarrLast = null;
            itogoFromTable = null;

            this.linesProcessor((c, s) =>
            {
                if (c >= firstInd && c <= lastInd)
                {
                    string[] sarr = this.cutString(s);
                    if (sarr.Length != this.ColCount)
                    {
                        this.listWrongCountLines.Add(sarr);
                    }
                    else
                    {
                        string errmess = this.checkStartValues(sarr, true);
                        if (errmess != null)
                        {
                            var llst = new List<string>(sarr); llst.Add(errmess);
                            this.listWrongFormatLines.Add(llst.ToArray());
                        }
                        else
                        {
                            this.calc(sarr);
                        }
                    }
                }

                // Boundary rows are taken whatever their cell count, so the preview can show a row
                // that was also reported as wrong.
                if (sarrFirst == null && firstInd == c)
                {
                    sarrFirst = this.cutString(s);
                }
                if (sarrFirst != null && lastInd == c)
                {
                    sarrLast = this.cutString(s);
                }

                // The line right after the last data row is read as the totals row;
                // readItogoCellsFromTable ignores it unless its cell count matches.
                if (sarrLast != null && c == lastInd + 1)
                {
                    string[] ss = this.cutString(s);
                    this.readItogoCellsFromTable(ss);
                }




                this.showProgress(c, lastLineIndex);


                return true;
            });

            if (this.floatErrorsList.Count > 0)
            {
                RennefenLogger1.warn("были ошибки подсчетов:");
                RennefenLogger1.warn("\r\n" + string.Join("\r\n", floatErrorsList.ToArray()));
            }
            RennefenLogger1.info("закончили пересчет.");

            this.showProgress(0, MAX_FLOAT_ERR);

            this.showInfo1("");

        }

        public int ErrorCountCount
        {
            get
            {
                return listWrongCountLines.Count;
            }
        }
        public int ErrorFormatCount
        {
            get
            {
                return listWrongFormatLines.Count;
            }
        }

        /// <summary>
        /// Blank or "-" counts as zero; anything else must parse with the input provider or throws.
        /// </summary>
        protected double getDoubleOrZero(string s)
        {
            if (string.IsNullOrWhiteSpace(s) || s.Trim() == "-") return 0;

            return Convert.ToDouble(s, provider);
        }

        private void getWrongLinesInBetween(List<string[]> wrongLines)
        {
            List<string[]> res = new List<string[]>();
            this.linesProcessor((c, s) =>
            {
                if (c >= this.firstLineIndex && c <= this.lastLineIndex)
                {
                    string[] sarr = this.cutString(s);
                    if (sarr.Length != this.ColCount)
                    {
                        res.Add(sarr);
                    }
                }

                return true;
            });

            if (res.Count > 0) wrongLines.AddRange(res);
        }

        public bool hasErrors
        {
            get
            {
                return this.ErrorCountCount > 0 || this.ErrorFormatCount > 0;
            }
        }

        private void readItogoCellsFromTable(string[] sarr)
        {
            if (sarr.Length != ColCount) return;
            readItigoLocal(sarr);
        }

        /// <summary>
        /// Once MAX_FLOAT_ERR number errors are logged, later rows are no longer totaled, so totals
        /// can be partial after many bad rows.
        /// </summary>
        private void calc(string[] sarr)
        {
            if (floatErrorsList.Count >= MAX_FLOAT_ERR) return;
            string errorId = calcLocal(sarr);
            if (errorId != null)
            {
                floatErrorsList.Add(getPref() + " " + errorId);
                if (floatErrorsList.Count >= MAX_FLOAT_ERR)
                {
                    RennefenLogger1.warn("Много ошибок парсинга вещественных чисел, больше " + MAX_FLOAT_ERR);
                }
            }
        }

        private string getValuesFromRow(Microsoft.Office.Interop.Excel.Worksheet xlSht, int rowCount, int lastCol)
        {
            List<string> lstRes = this.getValuesFromRowViaList(xlSht, rowCount, lastCol);
            return string.Join(SEP_STICK.ToString(), lstRes.ToArray());
        }

        private List<string> getValuesFromRowViaList(Microsoft.Office.Interop.Excel.Worksheet xlSht, int rowCount, int lastCol)
        {
           
            List<string> lst1 = new List<string>();
            for (int c = 1; c <= lastCol; c++)
            {
                string s = this.getCellValue(xlSht, rowCount, c);
                lst1.Add(s);
            }
            return lst1;
        }

        protected string getCellValue(Microsoft.Office.Interop.Excel.Worksheet sheet, int row, int col)
        {
            dynamic range = (Microsoft.Office.Interop.Excel.Range)sheet.Cells[row, col];
            String s1;
            if (range.get_Value(System.Reflection.Missing.Value) == null)
            {
                s1 = "";
            }
            else
            {
                s1 = range.get_Value(System.Reflection.Missing.Value).ToString();
            }
            return s1;
        }

        /// <summary>
        /// Finds the last used row in a column by jumping up from the sheet's bottom row.
        /// </summary>
        private int getLastByColumn(Microsoft.Office.Interop.Excel.Worksheet sheet, string letter)
        {
            Microsoft.Office.Interop.Excel.Range range = sheet.get_Range(letter + sheet.Rows.Count, System.Type.Missing);
            return range.get_End(Microsoft.Office.Interop.Excel.XlDirection.xlUp).Row;
        }

        private int getBiggest(Microsoft.Office.Interop.Excel.Worksheet sheet, string letters)
        {
            List<int> lst1 = new List<int>();
            for (int c = 0; c < letters.Length; c++)
            {
                int cnt = this.getLastByColumn(sheet, letters[c].ToString());
                lst1.Add(cnt);
            }
            lst1.Sort();
            return lst1[lst1.Count - 1];
        }

        /// <summary>
        /// Saves the workbook as comma separated text beside the source with ".dat" added. Alerts
        /// are turned off before saving so an overwrite prompt does not block the hidden Excel.
        /// </summary>
        public static string convertExcel2CsvViaSaveAs(string srcExcel)
        {
            Microsoft.Office.Interop.Excel.Application xlApp = null;
            try
            {
                string s1 = Path.GetFileName(srcExcel);
                string dstCsv = Path.Combine(Path.GetDirectoryName(srcExcel), s1 + CSV_EXT);

                xlApp = new Microsoft.Office.Interop.Excel.Application();
                xlApp.Visible = false;
                xlApp.Workbooks.Open(srcExcel);
                xlApp.DisplayAlerts = false;
                xlApp.Workbooks[1].SaveAs(
                  dstCsv, Microsoft.Office.Interop.Excel.XlFileFormat.xlCSV, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange
                   );
                return dstCsv;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (xlApp != null)
                {
                    xlApp.Quit(); xlApp = null;
                    // The pause gives Excel time to release the file before it is opened for
                    // reading.
                    System.Threading.Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Each entry with breakSign 0 moves its own index and every later one by one, so later cut
        /// positions account for the cells before them. The two lists must be the same length.
        /// </summary>
        public List<CutItem> getRealIndicesToBreak(List<ColumnInfo> listOfBreakable, List<LogicItem> listLogic)
        {
            if (listOfBreakable.Count != listLogic.Count) throw new Exception("Количество разбиваемых индексов и список признаков разбивания должны совпадать!");

            List<CutItem> lst1 = new List<CutItem>();

            for (int c = 0; c < listLogic.Count; c++)
            {
                if (listLogic[c].breakSign == 0)
                {
                    for (int c1 = c; c1 < listOfBreakable.Count; c1++)
                    {
                        listOfBreakable[c1].index += 1;
                    }
                }
                else
                {
                    CutItem ci = new CutItem() { index=listOfBreakable[c].index, symbol=listLogic[c].symbol};
                    lst1.Add(ci);
                }
            }

            return lst1;
        }

        /// <summary>
        /// Returns how many columns the most segmented line is short of the header count, and
        /// outputs how many lines have that count. Needs runCsv to have filled the segment list,
        /// otherwise indexing the empty list throws.
        /// </summary>
        public int analize(out int maxCount)
        {
            Dictionary<int, int> sortDict = new Dictionary<int, int>();
            foreach (int c in listOfSegmentsCount)
            {
                if (!sortDict.ContainsKey(c)) sortDict.Add(c, 1);
                else sortDict[c]++;
            }

            List<int> sortList = new List<int>();
            foreach (KeyValuePair<int, int> kvp in sortDict)
            {
                sortList.Add(kvp.Key);
            }

            sortList.Sort();

            int largeCount = sortList[sortList.Count - 1];

            maxCount = sortDict[largeCount];

            int breakable = this.ColCount - largeCount;

            return breakable;
        }

        private CultureInfo getRussianCulture()
        {
            return new CultureInfo("ru-RU");
        }
        private CultureInfo getAmericanCulture()
        {
            return new CultureInfo("en-US");
        }

        /// <summary>
        /// Input numbers are parsed with provider, which depends on the separator: ';' means
        /// decimal comma and Russian dates, ',' means decimal point and US dates. Output always
        /// uses providerFinal with '.' and no grouping, so 1 234,5 is read and written back as
        /// 1234.5.
        /// </summary>
        private void setFloatProvider()
        {
            this.providerFinal.NumberDecimalSeparator = ".";
            this.providerFinal.NumberGroupSeparator = "";

            if (SEP_CHAR == ';')
            {
                provider.NumberDecimalSeparator = ",";
                provider.NumberGroupSeparator = " ";
                provider.NumberGroupSizes = new int[] { 3 };
                culture = getRussianCulture();
            }
            else
                if (SEP_CHAR == ',')
                {
                    provider.NumberDecimalSeparator = ".";
                    provider.NumberGroupSeparator = " ";
                    provider.NumberGroupSizes = new int[] { 3 };
                    culture = getAmericanCulture();
                }
                else throw new Exception("Неизвестный разделитель: " + SEP_CHAR + ". Допустимы только запятая или точка с запятой!");
        }

        protected ProgressBar pb1 = null;
        protected NumberFormatInfo provider = new NumberFormatInfo();
        protected NumberFormatInfo providerFinal = new NumberFormatInfo(); //провайдер для записи вещественных чисел final

        protected void showProgress(int val, int max)
        {
            pb1.Maximum = max;
            if (val <= max) pb1.Value = val;
            Application.DoEvents();
        }

        public bool extraCsvMode = false;

        public virtual void runCsv(string s1, ProgressBar pb)
        {
            this.pb1 = pb;
            try
            {
                // The source file is resolved once per object; later calls reuse the converted
                // file and its separator.
                if (filenameCSV == null)
                {
                    SEP_CHAR = ';';
                    if (this.extraCsvMode) SEP_CHAR = ','; 
                    if (!s1.ToLower().EndsWith(".csv"))
                    {
                        RennefenLogger1.info("преобразуем excel в csv...");
                        filenameCSV = convertExcel2CsvViaSaveAs(s1);
                        RennefenLogger1.info("завершили преобразование. файл: " + filenameCSV);
                        // Excel saves in the comma format, so the separator is switched after the
                        // conversion whatever extraCsvMode asked for.
                        SEP_CHAR = ',';
                    }
                    else
                    {

                        filenameCSV = s1;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                pb.Value = 0;
                pb.Maximum = MAX_FLOAT_ERR;
            }

            sarrFirst = null;
            sarrLast = null;
            this.firstLineIndex = -1;
            this.lastLineIndex = -1;
            this.listKodVidOper = getKodListOperList();
            int cnt = 0;
            // The number providers depend on SEP_CHAR, so this must run after the separator is
            // settled and before any parsing.
            setFloatProvider();

            RennefenLogger1.info("начинаем автоматический поиск начальной и конечной строк...");

            // Scans the whole file once. The first row that passes checkFirstLine becomes the
            // first data row, and every later passing row moves the last row forward, so the last
            // index ends on the final passing row in the file unless findSuperLast stops the scan.
            this.linesProcessor((c, s) =>
            {
                string[] sarr = this.cutString(s);
                this.earlyCheck(sarr);
                cnt = sarr.Length;
                // Segment counts of every line are stored for analize; the list is never cleared
                // here, so a second run on the same object adds to the old counts.
                this.listOfSegmentsCount.Add(cnt);
                if (sarrFirst == null && checkFirstLine(sarr))
                {
                    sarrFirst = sarr;
                    firstLineIndex = c;
                }

                if (sarrFirst != null)
                {
                    // The first row also counts as a candidate last row, so a file with only one
                    // valid row gets the same first and last index.
                    bool lastLine = checkFirstLine(sarr);
                    if (lastLine)
                    {
                        sarrLast = sarr;
                        lastLineIndex = c;
                    }
                }

                if (this.sarrFirst != null && this.sarrLast != null)
                {
                    // Only after both ends are found may a subclass stop the scan by returning
                    // false from findSuperLast.
                    return this.findSuperLast(sarr, s);
                }
                return true;
            });

            RennefenLogger1.info(string.Format("закончили автоматический поиск.", firstLineIndex, lastLineIndex));
        }

        protected virtual bool findSuperLast(string[] sarr, string s)
        {
            return true;
        }

        private Profiler profiler = null;
        public Profiler Profiler
        {
            get { return profiler; }
        }

        public bool isHasCurr()
        {
            int a = this.getCurrencyIndex();
            return a != -1;
        }

        /// <summary>
        /// Splits one raw line into cells. Doubled quotes are parked as a stub first so they
        /// survive the quote toggling; inside a quoted span the common separator becomes '|' so one
        /// cell can hold several values, and in comma mode inside commas become spaces so the final
        /// split on SEP_CHAR does not break the cell.
        /// </summary>
        protected string[] cutString(string s)
        {
            string[] sarr = cutStringShortWay(s);
            // The special profile runs before the profiler split, so the profiler sees the already
            // rearranged cells.
            if (specProfile != null) //сначала специальный перевод, если он есть для данного формата
            {
                sarr = specProfile.getProcessedArray(sarr);
            }
            // The profiler split runs only when the row reaches its highest index, which keeps
            // short rows from being indexed out of range.
            if (profiler != null && sarr.Length - 1 >= profiler.MaxIndice)
            {

                //сначала для этого местного параметра надо поделить элементы
                sarr = profiler.cutElements(sarr, SEP_CHAR, SEP_STICK);
            }
            //теперь запятые через запятые
            if (separatorCommon != SEP_CHAR)
            {
                int[] arrCommInd = this.getMultyColIndices();
                for (int c2 = 0; c2 < arrCommInd.Length; c2++)
                {
                    int i = arrCommInd[c2];
                    // Rows shorter than a multi-value index are skipped here and not rejected.
                    if (i > sarr.Length - 1) continue;
                    if (sarr[i].Contains(separatorCommon)) sarr[i] = sarr[i].Replace(separatorCommon, SEP_STICK);
                }
            }
            return sarr;
        }

        /// <summary>
        /// The quote handling and the split on SEP_CHAR alone, without the profiles.
        /// </summary>
        public string[] cutStringShortWay(string s)
        {
            
            //этим методом ломаем ячейки с | дальше - работа ведется в постоянных текущих переменных sarr и s


            //превозможем конфликт со встроенными ковычками;
            string stub = "&quot";
            // A pair of quotes is an escaped quote; replacing it first keeps it from flipping the
            // quoted state. Example: a""b turns into a&quotb and is restored as a"b after all
            // quotes are stripped.
            s = s.Replace("\"\"", stub);

            var sb = new StringBuilder(s);
            //вычисляем begin end-наборы
            bool ignoreSeparator = false;
            char spec = ' ';
            int c = 0;
            while (c < sb.Length)
            {
                char c1 = sb[c];
                // Each quote flips the state, so an odd number of quotes leaves the rest of the
                // line treated as quoted.
                if (c1 == '"') ignoreSeparator = !ignoreSeparator;
                if (c1 == this.separatorCommon && ignoreSeparator)
                {
                    sb.Replace(separatorCommon, SEP_STICK, c, 1);
                }
                if (ignoreSeparator && SEP_CHAR == ',' && c1 == ',')
                {
                    sb.Replace(',', spec, c, 1);
                }
                c++;
            }

            

            // All remaining quotes are removed before the stub is restored, so only escaped quotes
            // appear in the output.
            sb.Replace("\"", "");
            sb.Replace(stub, "\"");
            return sb.ToString().Split(SEP_CHAR);
        }

        public static bool IsDigitString(string bc)
        {
            char[] ca = bc.ToCharArray();
            for (int c = 0; c < ca.Length; c++) if (!Char.IsDigit(ca[c])) return false;
            return true;

        }

        /// <summary>
        /// Older rule set: the second cell must be a two-digit code, or '|' separated two-digit
        /// codes.
        /// </summary>
        private bool checkStartValues1(string[] sarr, bool isSoft = false)
        {
            bool b = IsDigitString(sarr[0]);
            if (isSoft && !b)
            {
                if (string.IsNullOrWhiteSpace(sarr[0])) b = true;
            }
            if (sarr.Length < 2) return false;
            bool b2, is2;
            if (sarr[1].Contains(NdsImporterGeneric.SEP_STICK))
            {
                string[] multy = sarr[1].Split(NdsImporterGeneric.SEP_STICK);
                b2 = true; is2 = true;
                foreach (string s in multy)
                {
                    if (s.Length != 2)
                    {
                        is2 = false;
                        break;
                    }
                    if (!IsDigitString(s))
                    {
                        b2 = false;
                        break;
                    }
                }
            }
            else
            {
                b2 = IsDigitString(sarr[1]);
                is2 = sarr[1].Length == 2;
            }
            bool currencyOk = true;


            if (this.isNeedToCheckCurrency(sarr))
            {
                string s = sarr[this.getCurrencyIndex()];
                string s7 = this.calcCurrency(s);
                currencyOk = s7 != null;

            }

            if (b && b2 != false && is2 != false
                && currencyOk
                ) return true;

            return false;

        }

        /// <summary>
        /// Returns null when the row is valid, or a bracketed list of reasons such as
        /// "[reason1][reason2]". In soft mode an empty first cell counts as a digit string.
        /// </summary>
        private string checkStartValues(string[] sarr, bool isSoft = false)
        {
            bool b = IsDigitString(sarr[0]);
            if (isSoft && !b)
            {
                if (string.IsNullOrWhiteSpace(sarr[0])) b = true;
            }
            // This length check comes after sarr[0] is read, so it only protects the index reads
            // that follow.
            if (sarr.Length < 2) return "количество ячеек меньше двух";
            bool b2;
            int cntOfNeededInd = getKodVidOperIndex();
            // A multi-value operation code is valid only when every part is in the allowed list;
            // one bad part fails the whole cell.
            if (sarr[cntOfNeededInd].Contains(NdsImporterGeneric.SEP_STICK))
            {
                string[] multy = sarr[cntOfNeededInd].Split(NdsImporterGeneric.SEP_STICK);
                b2 = true;
                foreach (string s in multy)
                {
                    if (!this.listKodVidOper.Contains(s))
                    {
                        b2 = false;
                        break;
                    }
                }
            }
            else
            {
                b2 = this.listKodVidOper.Contains(sarr[cntOfNeededInd]);
                }
            bool currencyOk = true;


            if (this.isNeedToCheckCurrency(sarr))
            {
                string s = sarr[this.getCurrencyIndex()];
                string s7 = this.calcCurrency(s);
                currencyOk = s7 != null;

            }

            List<string> slist = new List<string>();
            if (!b) slist.Add("некорретктное значение в первой ячейке");
            string required = getRequiredErrors(sarr);
            if (required != null) slist.Add("не заполнены обязательные поля в столбцах " + required);
            if (!b2) slist.Add("отсутствует или несоответствует формату значения поля 'Код вида операции'");
            if (!currencyOk)
            {
                slist.Add("некорректные данные в столбце 'Наименование и код валюты'");
            }

             string res = null;
             if (slist.Count > 0)
             {
                 res = "[" + string.Join("][", slist.ToArray()) + "]";
                 
             }

             return res;
        }

        /// <summary>
        /// Cell count must equal the header count before content is checked; this also keeps
        /// checkStartValues from indexing past a short row.
        /// </summary>
        protected bool checkFirstLine(string[] sarr, bool isSoft = false)
        {
            if (sarr.Length != ColCount) return false;


            string s = checkStartValues(sarr, isSoft);
            Boolean b = s == null;

            return b;
        }




        public int ambigCount
        {
            get
            {
                var lst1 = this.getMultyColumns();
                return lst1.Count;
            }
        }

        public List<string> getMultyColumns()
        {
            int[] arrInd = this.getMultyColIndices();
            List<string> lst1 = new List<string>();
            foreach (int c in arrInd)
            {
                lst1.Add(listHeaders[c]);
            }
            return lst1;
        }

        protected abstract int[] getMultyColIndices();

        internal List<string[]> getErrCountLines()
        {
            return listWrongCountLines;
        }

        internal List<string[]> getErrFormatLines()
        {
            return listWrongFormatLines;
        }

        public abstract List<ColumnInfo> getBreakColInfo();
    }
}
