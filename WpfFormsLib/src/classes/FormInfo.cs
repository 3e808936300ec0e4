/*
 * Holds one form's catalog row, its database connection and its save history. From these it works
 * out the current period and correction, fills the correction choices and stores or loads the form
 * body. On MSSQL, bodies are GZip blobs in the filestore table, read back through temporary files.
 * On the other backend they are files handled by FilestoreHelper. Each save adds or touches a row
 * in the history table, and the chosen correction is kept in the lastcorr table. The main
 * constructor must set the period before findCorr runs, and must load the history before
 * reloadCorsList runs, because each step reads state the previous one wrote.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Media;
using WpfFormsLib.classes.procInfos;
using CommonLib.SQL;
using System.Xml;
using WpfFormsLib.forms;
using System.Windows.Controls;
using CommonLib;
using System.Linq;
using System.IO;
using System.IO.Compression;
using WpfFormsLib.classes.nabivalka;
using MelveLin.util;

namespace WpfFormsLib.classes
{
    public class FormInfo
    {
        /// <summary>
        /// When true, the period string goes into history queries and inserts. When false, the
        /// period is written and matched as SQL NULL.
        /// </summary>
        bool hasPeriods1 = false;
        XmlDocument dx;


		/// <summary>
		/// CORR_PERV is always the first choice offered. CORR_ADD is appended after a correction
		/// number, so correction 2 shows as "2" + CORR_ADD, and getCorrValueFromFullString reads
		/// the digits before the first "-" back out.
		/// </summary>
		public const string CORR_PERV = "Первичный";
		public const string CORR_ADD = "-я корректировка";
		/// <summary>
		/// Sentinel that getPeriodString returns for forms without periods. Callers either put it
		/// into SQL unchanged or turn it into a C# null before comparing with history Period
		/// values.
		/// </summary>
		const string NULL = "NULL";
        DinamicSQLGeneric sql;

        /// <summary>
        /// This constructor leaves map and sql unset, so Name, Id and every query fail until setMap
        /// and setSql have been called.
        /// </summary>
        public FormInfo()
        {
            Year = "1977";
            LastFSid = -1;
        }
        Dictionary<string, object> map;

		public string UserName { get; set; } 
		public bool IsOld { get; set; }

		/// <summary>
		/// Old forms are drawn in light gray and all others in black.
		/// </summary>
		public Brush ForegroundBrush
		{
			get
			{
				if (IsOld)
					return Brushes.LightGray;
				return Brushes.Black;
			}

		}


        /// <summary>
        /// The order matters: initAbnPer sets PeriodOnForm, which findCorr reads. listHistory must
        /// be loaded before reloadCorsList builds the choices and picks Corr.
        /// </summary>
        public FormInfo(Dictionary<string, object> map1, DinamicSQLGeneric sql1, List<Dictionary<string, object>> listCorrsAll, List<Dictionary<string, object>> listHist1, int? abn_id, PeriodInfo Period1Curr1, bool hasPeriods)
        {
            CorsList = new List<string>();
            sql = sql1;
            map = map1;
            initAbnPer(abn_id, Period1Curr1, hasPeriods);
            findCorr(listCorrsAll);
            listHistory = FormHistoryInfo.getList(listHist1);

            reloadCorsList();
        }
        /// <summary>
        /// -1 means no lastcorr row is known for this form. SaveCorrLast then inserts a row instead
        /// of updating one.
        /// </summary>
        int corrId = -1;
        List<FormHistoryLastCorr> listCorrs1 = new List<FormHistoryLastCorr>();
        List<FormHistoryInfo> listHistory = new List<FormHistoryInfo>();

        /// <summary>
        /// Looks through every lastcorr row for one whose form id matches; keys are upper-cased to
        /// match the row dictionaries. With a period set, the row's period must also equal
        /// PeriodOnForm.getFull(). When several rows match, the last one read wins and sets both
        /// corrId and lastCorr.
        /// </summary>
        private void findCorr(List<Dictionary<string, object>> listCorrsAll)
        {
            listCorrsAll.ForEach(m =>
            {
                if ((int)m["corr_form_id".ToUpper()] == Id)
                {
                    if (PeriodOnForm == null)
                    {
                        corrId = (int)m["corr_ID".ToUpper()];
                        lastCorr = (int)m["CORR_VALUE"];
                    }
                    else
                    {
                        string per = PeriodOnForm.getFull();
                        string corr_period = (string)m["corr_period".ToUpper()];
                        if (corr_period == per)
                        {
                            corrId = (int)m["corr_ID".ToUpper()];
                            lastCorr = (int)m["CORR_VALUE"];

                        }
                    }

                }
            }
            );
        }

        /// <summary>
        /// A missing ProcInfo prints as the NULL sentinel instead of throwing.
        /// </summary>
        public override string ToString()
        {
			string pi;
			if (ProcInfo==null) pi= NULL;else pi=ProcInfo.ToString();
			return string.Format("Id: {0}, {1}, ProcInfo {2}, PerOnForm: {3}, Old: {4}", Id, Name, pi, PeriodOnForm, IsOld);
        }




        public PeriodInfo PeriodOnForm
        {
            get;
            set;
        }
        public bool HasPeriods1
        {
            get
            {
                return hasPeriods1;
            }
        }
        /// <summary>
        /// Changes only the flag. PeriodOnForm is left as it is, so turning periods on for a form
        /// built without them leaves PeriodOnForm null.
        /// </summary>
        public void setHasPeriods(bool hp)
        {
            hasPeriods1 = hp;
        }
 
        /// <summary>
        /// A period is kept only for forms that use periods. Otherwise PeriodOnForm is forced to
        /// null, which makes findCorr match lastcorr rows by form id alone.
        /// </summary>
        void initAbnPer(int? abn_id, PeriodInfo Period1Curr1, bool hasPeriods)
        {
            hasPeriods1 = hasPeriods;
            AbnId = abn_id;

            if (hasPeriods)
            {
                PeriodOnForm = Period1Curr1;
            }
            else
            {
                PeriodOnForm = null;
            }
        }

        /// <summary>
        /// Any non-null FORM_DELETE_DATE value in the form row counts as deleted.
        /// </summary>
        public bool Deleted
        {
            get
            {
                object dateDel = map["form_delete_date".ToUpper()];
                if (dateDel == null) return false;
                return (DateTime?)dateDel != null;
            }
        }



        List<FormHistoryInfo> getHistFromList(List<Dictionary<string, object>> list)
        {
            List<FormHistoryInfo> lst = new List<FormHistoryInfo>();
            foreach (var m in list)
            {
                FormHistoryInfo fhi = new FormHistoryInfo(m);
                lst.Add(fhi);
            }
            return lst;
        }




        public string Year
        {
            get;
            set;
        }
        /// <summary>
        /// Needs PeriodOnForm to be set. It reads the year straight from the period.
        /// </summary>
        public string yearFromForm
        {
            get
            {
                return PeriodOnForm.Year.ToString();
            }
        }

        public XmlDocument DocXml
        {
            get
            {
                return dx;
            }
            set
            {
                dx = value;
            }
        }

        public object ObjectToSend
        {
            get;
            set;
        }
        public int rowCurrent
        {
            get;
            set;
        }
   
        /// <summary>
        /// Rebuilds the combo from scratch. Entries start at index 1 of the ascending correction
        /// list, so its first (lowest) element gets no entry of its own; the CORR_PERV item stands
        /// for it. The item whose digits equal lastCorr is then selected, and index 0 is used when
        /// none matches.
        /// </summary>
        public void fillCombo(ComboBox comboCorr)
        {
            comboCorr.Items.Clear();

            comboCorr.Items.Add(CORR_PERV);

            if (IsHasCorr)
            {
                var lst = getCorrsList();
                for (int i = 1; i < lst.Count; i++)
                {
                    comboCorr.Items.Add(lst[i] + CORR_ADD);
                }
            }

            var lc = getLastCorr();

            int index = findIndexByCorr(comboCorr, lc);
            if (index == -1) index = 0;

            comboCorr.SelectedIndex = index;

        }

        /// <summary>
        /// Compares each item's digits, as extracted by GridSort2.getCorrOnlyDigit, with the number
        /// as text. Returns -1 when no item matches.
        /// </summary>
        int findIndexByCorr(ComboBox comboCorr, int corr)
        {
            for (int i = 0; i < comboCorr.Items.Count; i++)
            {
                string obj = comboCorr.Items[i] as string;
                obj = GridSort2.getCorrOnlyDigit(obj);
                if (obj == corr.ToString()) return i;
            }
            return -1;
        }


		int lastCorr = 0;
		

		/// <summary>
		/// The value found by findCorr in lastcorr, or 0 when no matching row was found.
		/// </summary>
		public int getLastCorr()
		{
			return lastCorr;
		}




		public ProcInfo Proc
		{
			get { return ProcInfo; }
		}

		public ProcInfo ProcInfo
		{
			get;
			set;
		}


		/// <summary>
		/// The list is sorted in ascending order, so the last element is the highest correction.
		/// The result is 0 when there is none.
		/// </summary>
		public int CorrMax
		{
			get
			{
				if (!IsHasCorr) return 0;
				var lst = getCorrsList();
				return lst[lst.Count - 1];
			}
		}

        /// <summary>
        /// Returns null when there is no history at all, and an empty list when history exists but
        /// none of it belongs to the current period. For forms without periods, the NULL sentinel
        /// becomes null so it matches rows with no period. Duplicate correction numbers are kept.
        /// </summary>
        public List<int> getCorrsList()
        {
            if (listHistory == null || listHistory.Count == 0) return null;

            string per1 = getPeriodString(false);
            if (per1 == NULL)
                per1 = null;

            var lst = listHistory.Where(
                  lh => lh.Period == per1

            ).OrderBy(lh => lh.Corr).Select(lh => lh.Corr).ToList();

            return lst;
        }


        /// <summary>
        /// True only when the current period has at least one history row.
        /// </summary>
        public bool getIsHasCorr()
        {
            var lst = getCorrsList();
            return lst != null && lst.Count > 0;
        }

        public bool IsHasCorr
        {
            get
            {
                return getIsHasCorr();

            }

        }


        /// <summary>
        /// Replaces the in-memory history only. CorsList and lastCorr are not rebuilt here.
        /// </summary>
        public void setListHistory(List<FormHistoryInfo> listHistory1)
        {
            listHistory = listHistory1;
        }

		/// <summary>
		/// Returns the first matching history row in list order, whatever its correction.
		/// </summary>
		public FormHistoryInfo getHistoryByPeriod(PeriodInfo pPrev)
		{
			if (listHistory == null || listHistory.Count == 0) return null;
			string s = pPrev.getFull();
			var list = listHistory.Where(a => a.Period == s).ToList();
			if (list.Count == 0) return null;
			else return list[0];
		}


		/// <summary>
		/// Finds the nearest earlier period of the same category. Example: if the current period is
		/// number 3 of 2020, then number 2 of 2020 and number 4 of 2019 both qualify, and number 1
		/// of 2021 does not. Sorting by year and then number, both descending, puts the nearest
		/// first. Of the rows for that period, the last one in list order is returned. Needs
		/// PeriodOnForm to be set.
		/// </summary>
		FormHistoryInfo getPrevFormHistoryInfo()
		{
			var list = getListHistory();
			if (list.Count == 0) return null;
			string curr = PeriodOnForm.getFull();

	        // An earlier period is one from an earlier year, or from the same year with a lower
	        // period number.
	        int currY =int.Parse(PeriodOnForm.Year.ToString());
	        int currN = PeriodOnForm.Period.Num;
            FormInfo fi = this;

			var list1 = list.Where(a => 
                a.PerCat == PeriodOnForm.Period.Cat.ToString()
                && a.Period != curr && a.PeriodYear <= PeriodOnForm.Year 
                && (int.Parse( a.PeriodYear.ToString())<currY || a.PeriodNum<currN))

                
                .OrderByDescending(a=>a.PeriodYear).ThenByDescending(a=>a.PeriodNum).ToList();

			if (list1.Count == 0) 
				return null;

            var list2 = list1.Where(a => a.Period == list1[0].Period).ToList();
            var fhi = list2.Last();

			return fhi;
		}


        

		/// <summary>
		/// Loads the earlier document only when its period number is exactly one below the current
		/// one. Current 3 with previous 2 loads it, but current 3 with previous 1 returns null.
		/// Years are not compared, so current 1 with a previous number 4 also returns null.
		/// </summary>
		public XmlDocument getPreviosDocHard()
		{
			var fhi =getPrevFormHistoryInfo();

			if (fhi == null) return null;
			else
			{
                int num = PeriodOnForm.Period.Num;
                if (num == fhi.PeriodNum + 1)
                    return getDocByFHI(fhi);
                else return null;
			}
		}

		/// <summary>
		/// Parses the whole stream as XML and closes it. The temporary file behind an MSSQL stream
		/// is not removed here.
		/// </summary>
		private XmlDocument getDocByFHI(FormHistoryInfo h)
		{
			using (var streamLoad = readFormByFilestoreCode(h.FormCode))
			{
				XmlDocument dx = new XmlDocument();
				dx.Load(streamLoad);
                streamLoad.Close();
				return dx;
			}
		}

		/// <summary>
		/// Unlike getPreviosDocHard, this loads the nearest earlier period even when periods are
		/// missing in between.
		/// </summary>
		public XmlDocument getPreviosDoc()
		{
			var fhi = getPrevFormHistoryInfo();

			if (fhi == null) return null;
			else
			{
				return getDocByFHI(fhi);
			}
		}

		public List<FormHistoryInfo> getListHistory()
		{
			return listHistory;
		}


        /// <summary>
        /// Picks history rows of the current period, the current Corr and the current AbnId, sorts
        /// them by date in ascending order and returns the last, which is the newest. Returns null
        /// when there are none.
        /// </summary>
        public DateTime? getLastDate()
        {
            if (listHistory.Count == 0) return default(DateTime?);
            int cor = 1;
            string ps = getPeriodString(false);
            if (ps == NULL)
                ps = null;

            var list = listHistory.Where(
                lh => lh.Period == ps
                     && lh.Corr == Corr
                     && lh.Abn == AbnId
                ).OrderBy(lh => lh.Date).ToList();


            if (list == null || list.Count == 0) return default(DateTime?);
            return list[list.Count - 1].Date;
        }

        public DinamicSQLGeneric Sql
        {
            get
            {
                return sql;
            }
        }

		/// <summary>
		/// Resolves the stored body for correction co through the history table, then opens it.
		/// Throws when no history row exists.
		/// </summary>
		public Stream readForm(int co)
		{
			engineLib.log("загружаем форму...", false);
			int fCode = getFilestoreCode(co);
			Stream stream = readFormByFilestoreCode(fCode);
			return stream;
		}

		/// <summary>
		/// Unpacks the GZip blob into a temporary file with a random name and returns its path. The
		/// file stays on disk after the call.
		/// </summary>
		private string decompressToFile(byte[] content)
		{
			string fileInTemp = engineLib.getFileInTemp(Path.GetRandomFileName());
			using (var fstr = new FileStream(fileInTemp, FileMode.Create))
			{
				GZipStream gz = new GZipStream(new MemoryStream(content), CompressionMode.Decompress);
				Stream toStream = fstr;

                ZipUtils.copyStream(gz, toStream);
			}
			return fileInTemp;
		}

		/// <summary>
		/// Returns null when no filestore row has that id. Otherwise it returns the path of the
		/// unpacked temporary file.
		/// </summary>
		public string decompressToFileByFormCode(int formCode1)
		{
			//формы хранятся в MSSQL
			string s = string.Format("select fs_body from filestore where fs_id = " + formCode1.ToString());

			var list4 = sql.ExecuteQuery(s);
			if (list4.Count > 0)
			{
				byte[] content = list4[0]["FS_BODY"] as byte[];
				string fi=decompressToFile(content);
				return fi;
			}
			else
				return null;
		}

        /// <summary>
        /// On MSSQL it returns a FileStream over the unpacked temporary file, or null when the blob
        /// is missing. On the other backend, FilestoreHelper reads the file. The caller owns the
        /// returned stream and must close it.
        /// </summary>
        public Stream readFormByFilestoreCode(int formCode1)
        {
            engineLib.log("код формы в хранилище: " + formCode1.ToString(), false);
            if (sql.IsMSSQL)
            {
                string fi = decompressToFileByFormCode(formCode1);
                if (fi != null)
                {
                    FileStream fstr = new FileStream(fi, FileMode.Open);
                    return fstr;
                }
            }
            else
            {
                //формы хранятся в SQL Compact
                return FilestoreHelper.read(formCode1);
             }
            return null;
        }


        /// <summary>
        /// Uses the current Corr and throws when no live history row matches it.
        /// </summary>
        public int getFilestoreCodeFromCurrentCorr()
		{
			int fCode = getFilestoreCode(Corr);
			return fCode;
		}

		/// <summary>
		/// Builds a single-row query for a history row that is not deleted and matches the form,
		/// correction co and AbnId. The period is added only when a period is set and hasPeriods1
		/// is true. The TOP syntax differs by backend: "top 1" on MSSQL and "top (1)" otherwise.
		/// There is no ORDER BY, so with several matches the row is whichever the database returns
		/// first.
		/// </summary>
		private int getFilestoreCode(int co)
		{
			string ss = "";
			if (PeriodOnForm != null && hasPeriods1)
			{
				ss = " and fh_period='" + PeriodOnForm.getFull() + "'";
			}
			string ts = "(1)";
			if (sql.IsMSSQL)
				ts = "1";
			string s = string.Format("select top " + ts + "  fh_form_code from history where fh_date_delete is NULL and fh_form_id={0} and fh_corr={1} " + ss, Id, co);
            s += " and fh_abn_id=" + AbnId.ToString();
			var list3 = sql.ExecuteQuery(s);
			if (list3.Count == 0) throw new Exception(string.Format("Не найдено кода формы с периодом {0} и корректировкой {1}", PeriodOnForm.getFull(), co));
			int fCode1 = (int)list3[0]["fh_form_code".ToUpper()];
			return fCode1;
		}

		/// <summary>
		/// Without an AbnId, the condition "1=0" makes the query return no rows. InsertOrUpdate
		/// then takes the insert path, where cryIfAbonentNull throws. Forms without periods match
		/// only history rows whose period is NULL.
		/// </summary>
		private string getScriptOfHistory()
		{
			string s = string.Format("select * from [history] where fh_date_delete is NULL and  fh_form_id={0} ", Id);
            string ab = " and 1=0 ";
            if (!AbnId.HasValue)
            {
                ab = " and 1=0 ";
            }
            else
            {
                ab = " and fh_abn_id=" + AbnId.ToString();
            }
            s += ab;
			if (hasPeriods1)
			{
				s += " and fh_period='" + PeriodOnForm.getFull() + "'";
			}
			else
			{
				s += " and fh_period is NULL ";
			}
			return s;
		}
		/// <summary>
		/// A negative Corr leaves the correction filter off, so every correction of the period
		/// comes back.
		/// </summary>
		public List<FormHistoryInfo> readHistory()
		{
			string s = getScriptOfHistory();
			// Only history rows of the current correction come back, including 0 (the primary
			// form).
			if (Corr>=0)
			{
				s += " and fh_corr=" + Corr;
			}
			var list = sql.ExecuteQuery(s);
			List<FormHistoryInfo> li = getHistFromList(list);
			return li;
		}


		/// <summary>
		/// Saves a body file already written at fn2, as prepared by getFileStream. On MSSQL the
		/// file is gzipped into a blob. On the other backend the file itself is the stored body, so
		/// barr stays null. Returns the row count of the last statement run.
		/// </summary>
		public int InsertOrUpdate1(string fn2, int formCode)
		{		//чтение из базы информации об этой форме

			byte[] barr = null;
			if (sql.IsMSSQL)
			{
                barr = getArhivedBlob(fn2);
			}

			//сама форма

			int res = -1;
			string s;
			List<FormHistoryInfo> list = readHistory();
			// No live history row exists, so a new filestore entry and a new history row are
			// created.
			if (list.Count == 0)
			{
				res = insertPure1(barr, formCode);
			}
			else
			{
				if (!sql.IsMSSQL)
				{
					string dir = FilestoreHelper.getDirByCode(formCode);
					// The file is missing, or the history row points to another code. The old
					// record is dropped and a new one is inserted for formCode.
					if (!FilestoreHelper.ExistsDirAndFile(dir, formCode) || list[0].FormCode!=formCode)
					{
						list[0].killRecord(sql);
						res = insertPure1(barr, formCode);
						return res;
					}
				}
				int idm = list[0].Id;


				if (sql.IsMSSQL)
				{
					s = "update filestore set fs_body=@par1, fs_size=@par2 where fs_id=" + list[0].FormCode;
					sql.ExecuteNonQuery(s, barr, barr.Length);
				}
				else
				{
					//компакт
				}

				// Only the save date changes. The history row keeps its period, correction and
				// code.
				s = "update [history] set fh_date=getdate() where fh_id=" + idm;
				res = sql.ExecuteNonQuery(s);
			}

			return res;
		}


		/// <summary>
		/// Reads the file in 64 KB chunks into a GZip stream over a memory buffer and returns the
		/// compressed bytes. The fpos and maxpos counters are computed but do not affect the
		/// result.
		/// </summary>
		public static byte[] getArhivedBlob(string fname)
		{
			FileInfo fi = new FileInfo(fname);
			long diflen = fi.Length;


			using (MemoryStream ms = new MemoryStream())
			{
				// leaveOpen is true so the memory stream stays readable after the GZip stream is
				// closed.
				using (GZipStream zipStream = new GZipStream(ms, CompressionMode.Compress, true))
				{
					using (FileStream InFileStream = new FileStream(fname, FileMode.Open, FileAccess.Read))
					{
						byte[] buffer = new byte[65536];
						long fpos = 0, maxpos = 0;
						int mb = 1024 * 1024;// (1048576)
						while (true)
						{
							var m = InFileStream.Read(buffer, 0, buffer.Length);
							if (!(m > 0)) break;
							zipStream.Write(buffer, 0, m);
							fpos += m;

							var g = fpos / mb;
							if (g > maxpos)
							{
								maxpos = g;
							}
						}
						// The GZip stream writes its final block and trailer only on close, so it
						// must be closed before ToArray or the blob would be cut short.
						zipStream.Close();

						var barr = ms.ToArray();


						long diflen2 = barr.Length;

						return barr;
					}
				}
			}
		}

		/// <summary>
		/// Works like InsertOrUpdate1, but takes bytes that are already compressed. On the
		/// non-MSSQL backend those bytes are written with FilestoreHelper. An existing row is
		/// reused unless its directory is missing.
		/// </summary>
		public int InsertOrUpdate(byte[] barr)
		{
            //чтение из базы информации об этой форме
			int res = -1;
			string s;
			List<FormHistoryInfo> list = readHistory();
			if (list.Count == 0)
			{
				res = insertPure(barr);
			}
			else
			{
				int formCode = list[0].FormCode;
				if (!sql.IsMSSQL)
				{
					string dir = FilestoreHelper.getDirByCode(formCode);
					if (!Directory.Exists(dir))
					{
                        // The stale history row is soft-deleted by setting its delete date, and a
                        // fresh body and history row replace it.
                        sql.ExecuteNonQuery("update history set fh_date_delete=getdate() where fh_id="+list[0].Id);
						res = insertPure(barr);
						return res;
					}
				}
				int idm = list[0].Id;


				if (sql.IsMSSQL)
				{
					s = "update filestore set fs_body=@par1, fs_size=@par2 where fs_id=" + formCode;
					sql.ExecuteNonQuery(s, barr, barr.Length);
				}
				else
				{
					//компакт
					FilestoreHelper.updateByCode(formCode, barr);
				}

				//хистори
				s = "update [history] set fh_date=getdate() where fh_id=" + idm;
				res = sql.ExecuteNonQuery(s);
			}

			return res;
		}
		/// <summary>
		/// The filestore code of the most recent insert, or -1 before any insert.
		/// </summary>
		public int LastFSid {get;set;}
		

        /// <summary>
        /// On MSSQL a new filestore row is added and its identity replaces the formCode argument.
        /// On the other backend the given formCode is recorded as it is.
        /// </summary>
        public int insertPure1(byte[] barr, int formCode)
        {

            string s;
            if (sql.IsMSSQL)
            {
                //filestore
                s = "insert into filestore (fs_body, fs_size) values (@par1, @par2)";
                sql.ExecuteNonQuery(s, barr, barr.Length);
                formCode = Convert.ToInt32(sql.Identity);
            }

            LastFSid = formCode;
			engineLib.log("last_fs_id="+formCode.ToString(),false);
            string s1 = getPeriodString(true);

            // The period is already quoted or is the literal NULL. The user column and delete date
            // are written as NULL, and the date comes from the server.
            s = "INSERT INTO [history] \r\n" +
              "([fh_form_id],[fh_usr_id],[fh_abn_id], [fh_form_code],[fh_period],[fh_date],[fh_date_delete], [fh_corr])\r\n" +

              "VALUES ({0} ,NULL,{1}, {2} , {3}, getdate(),NULL, {4})";
            cryIfAbonentNull();
            s = string.Format(s, Id, AbnId, formCode, s1, Corr);
            int res = sql.ExecuteNonQuery(s);
            return res;
        }

		/// <summary>
		/// Same as insertPure1, except that on the other backend the code comes from
		/// FilestoreHelper.writeFile.
		/// </summary>
		private int insertPure(byte[] barr)
		{
            string s;
			int formCode;
			if (sql.IsMSSQL)
			{
				//filestore
				s = "insert into filestore (fs_body, fs_size) values (@par1, @par2)";
				sql.ExecuteNonQuery(s, barr, barr.Length);
				formCode = Convert.ToInt32(sql.Identity);
			}
			else
			{
				formCode=FilestoreHelper.writeFile(barr);
			}

			LastFSid = formCode;
			engineLib.log("last_fs_id="+formCode.ToString(),false);
			string s1=getPeriodString(true);

			s = "INSERT INTO [history] \r\n"+
			  "([fh_form_id],[fh_usr_id],[fh_abn_id], [fh_form_code],[fh_period],[fh_date],[fh_date_delete], [fh_corr])\r\n"+

			  "VALUES ({0} ,NULL,{1}, {2} , {3}, getdate(),NULL, {4})";
            cryIfAbonentNull();
            s = string.Format(s, Id, AbnId, formCode, s1, Corr);
			int res = sql.ExecuteNonQuery(s);
			return res;
		}
        /// <summary>
        /// Throws when no AbnId is set. Both history inserts call it before writing the history
        /// row.
        /// </summary>
        private void cryIfAbonentNull()
        {
            if (!AbnId.HasValue)
                throw new Exception("Нельзя сохранять форму, не выбрав абонента!");
        }

		/// <summary>
		/// Name and Id read the FORM_NAME and FORM_ID entries of the row map. Id throws if the
		/// value is not a boxed int.
		/// </summary>
		public string Name
		{
			get { return map["FORM_NAME"].ToString(); }
		}
		public int Id
		{
			get { return (int)map["FORM_ID"]; }
		}

		public int? AbnId
		{
			get;
			set;
		}
        public int? UserId
        {
            get;
            set;
        }

        
            


		/// <summary>
		/// Gives null instead of the NULL sentinel, which suits comparison with history Period
		/// values.
		/// </summary>
		string getPeriodStringOrNull(bool bra=true)
		{
			string ps = getPeriodString(bra);
			if (ps == NULL) return null;
			return ps;
		}

		/// <summary>
		/// Example: with periods on, bra=true wraps the full period in single quotes for SQL.
		/// Without periods it returns the NULL sentinel whatever bra is.
		/// </summary>
		string getPeriodString(bool bra=true)
		{
			string per;
			if (hasPeriods1)
			{
				per = PeriodOnForm.getFull();
				if (bra) per="'" + per + "'";
				return per;
			}
			else
			{
				return NULL;
			}

		}

        /// <summary>
        /// Does nothing without an AbnId. Otherwise it writes the current Corr.
        /// </summary>
        public void SaveCorrLast()
        {
            if (!AbnId.HasValue) return;

			engineLib.log("сохраняем корректировку",false);

			// The quoted period, or NULL, goes straight into the insert. Once a row is inserted,
			// corrId takes its new id, so a second call updates that row.
			string per = getPeriodString();
            if (corrId!=-1)
            {
                string s = string.Format("update lastcorr set corr_value={0} where corr_id={1}", Corr, corrId);
                engineLib.log("обновляем: "+s, false);
                int z = sql.ExecuteNonQuery(s);
				engineLib.log("обновлено: "+z.ToString(), false);
			}
            else
            {
				engineLib.log("добавляем", false);

				string s = "insert into lastcorr (corr_form_id, corr_abn_id, corr_usr_id, corr_period, corr_value) "+
					  string.Format("values ({0}, {1},NULL, {2}, {3})", Id, AbnId, per, Corr);
				int z = sql.ExecuteNonQuery(s);
				corrId = Convert.ToInt32(sql.Identity);
				engineLib.log("добавлено "+z.ToString(), false);
            }
        }
        public int Corr
        {
            get;
            set;
        }

        /// <summary>
        /// False when there is no history for the period or co is not among its corrections.
        /// </summary>
        public bool IsHasCorrNumber(int co)
        {
            var d = getCorrsList();
            return d != null && d.Contains(co);
        }

		//удаляет только текущую корректировку, то есть подразумевает что эта корректировка последняя и здесь самый большой номер корректировки
		public int deleteHistoryOneCorr()
		{
			string s = getPeriodStringOrNull(false);
			string[] arr = listHistory.Where(lh => lh.Period == s && lh.Corr == Corr).Select(lh => lh.FormCode.ToString()).ToArray();
			string[] arr2 = listHistory.Where(lh => lh.Period == s && lh.Corr == Corr).Select(lh => lh.Id.ToString()).ToArray();
			int res= deleteHistory1(arr, arr2);

			if (listHistory.Count > 2)
			{
				var list = listHistory.Where(a => a.Period == s && a.Corr<Corr).OrderByDescending(a=>a.Corr).ToList();
				if (list.Count > 0)
				{
					Corr = list[0].Corr;
					SaveCorrLast();
				}
			}
			

			return res;
		}

		//удаляет ВСЕ корректировки за этот период
		public int deleteHistory()
		{
			string s = getPeriodStringOrNull(false);
			string[] arr = listHistory.Where(lh => lh.Period == s).Select(lh => lh.FormCode.ToString()).ToArray();
			string[] arr2 = listHistory.Where(lh => lh.Period == s).Select(lh => lh.Id.ToString()).ToArray();
			return deleteHistory1(arr, arr2);
		}

	
		/// <summary>
		/// iarr holds filestore codes and iarr1 holds the matching history ids. Bodies are removed,
		/// from the filestore table on MSSQL or through FilestoreHelper otherwise. History rows are
		/// kept and marked with a delete date. Returns the count of history rows marked.
		/// </summary>
		public int deleteHistory1(string[] iarr, string[] iarr1)
	        {
		    string s = string.Join(",", iarr);
		    engineLib.log("удаляем записи filestore", false);
		    int res = -1;
		    if (sql.IsMSSQL)
		    {
			engineLib.log("MSSQL", false);

			//formes in MSSQL
			s = string.Format("delete from [filestore] where fs_id in ({0})", s);
			engineLib.log(s, false);
			res = sql.ExecuteNonQuery(s);
		    }
		    else
		    {
			engineLib.log("SQL Compact", false);
			//forms in files
			res = FilestoreHelper.deleteByCodes(iarr);
		    }
		    
		    engineLib.log("удалено: "+res.ToString(),false);
		    s = string.Join(",", iarr1);


		    string s1 = string.Format("update [history] set fh_date_delete=getdate() where fh_id in ({0})", s);
		    engineLib.log("удаляем записи history", false);
		    engineLib.log(s1, false);
		    int res1 = -1;
		    res1 = sql.ExecuteNonQuery(s1);
			engineLib.log("удалено: "+res1.ToString(),false);
		    return res1;
	        }


		public string FilePath
		{
			get;
			set;
		}
		/// <summary>
		/// FilePath with ".cu" appended.
		/// </summary>
		public string FilePathWithExt
		{
			get
			{
				return FilePath+".cu";
			}
		}
		/// <summary>
		/// Looks up the processor type registered under ProcInfo.ProcName and creates it with its
		/// parameterless constructor. It then binds this form to it. Throws when the name is not
		/// registered.
		/// </summary>
		public FormProcGeneric createProcessor()
		{
			string procName = ProcInfo.ProcName;
			if (!engineLib.listProcessorsTypes.ContainsKey(procName))
				throw new Exception("Не найден тип процессора: " + procName);

			Type pt = engineLib.listProcessorsTypes[procName];

			FormProcGeneric p3 = (FormProcGeneric)Activator.CreateInstance(pt);
			p3.setFormInfo(this);
			// A form whose file has a loader converts imported files with it.
			string fn = ProcInfo.getFormFilename();
			if (!string.IsNullOrWhiteSpace(fn) && engineLib.listLoadersTypes.ContainsKey(fn))
				p3.setLoader((WpfFormsLib.classes.interfaces.loaders.IFormLoader)Activator.CreateInstance(engineLib.listLoadersTypes[fn]));
			return p3;

		}

		public DinamicSQLGeneric getSql()
		{
			return sql;
		}

		public void setSql(DinamicSQLGeneric s)
		{
			sql = s;
		}

		public Dictionary<string, object> getMap()
		{
			return map;
		}

		public void setMap(Dictionary<string, object> m)
		{
			map = m;
		}





		public List<String> CorsList
		{
			get;
			set;
		}
		public int CorListIndex
		{
			get;
			set;
		}

		/// <summary>
		/// True once at least one correction besides the primary is listed.
		/// </summary>
		public bool CorrEnab { get {
			return CorsList.Count >1;
		} }

		/// <summary>
		/// Appends to CorsList without clearing it. Correction 0 is skipped because CORR_PERV
		/// already stands for it. Example: corrections 0, 1 and 3 with lastCorr 3 give three
		/// entries; i=2 matches, so Corr becomes 3 and CorListIndex 2. With lastCorr 0 nothing
		/// matches and the index stays 0. With lastCorr 5 the index 5 is out of range and resets to
		/// 0.
		/// </summary>
		public void reloadCorsList()
		{
			CorsList.Add(FormInfo.CORR_PERV);
			var list = getCorrsList();
	
			if (list != null)
			{
				foreach (var s in list)
				{
                    if (s == 0)//поэтому сначала формат был - 0.. и т.д.
                    {
                    }
                    else
					CorsList.Add(s + FormInfo.CORR_ADD);
				}
			}
			int lc = getLastCorr();
			for (int i = 1; i < CorsList.Count; i++)
			{
				int corrX=getCorrValueFromFullString(CorsList[i]);
				if (corrX == lc)
				{
					Corr = corrX;
					lc = i;
					break;
				}
			}

			CorListIndex = lc;
			if (CorListIndex > CorsList.Count - 1) CorListIndex = 0;

		}


        /// <summary>
        /// An empty string when getLastDate finds no row. Otherwise the date formatted with the
        /// current culture.
        /// </summary>
        public String LastDate
        {
            get
            {
                var d = getLastDate();
                if (!d.HasValue) return "";
                return d.Value.ToString();
            }
        }

        /// <summary>
        /// Initial contents, shown until reloadFormItems replaces both arrays.
        /// </summary>
        string[] array1 = new string[] { "test1","test2","test3" };
        string[] array2 = new string[] { "dop1","dop2" };

        public Array Array1
        {
            get
            {
                return array1;
            }
        }

        public Array Array2
        {
            get
            {
                return array2;
            }
        }


        /// <summary>
        /// array1 takes the items from ProcInfo.Dir. array2 becomes the readable period followed by
        /// span.
        /// </summary>
        public void reloadFormItems(string span)
        {
            array1 = ProcInfo.Dir.getFormItems(ProcInfo);
            array2 = new string[] { ProcInfo.getPeriodVerbosed(), span };
        }

        /// <summary>
        /// Example: "3-я корректировка" is cut at the first "-" to "3", which parses as 3. The
        /// string must contain "-" and start with digits, so CORR_PERV must not be passed in:
        /// IndexOf returns -1 and Substring throws.
        /// </summary>
        int getCorrValueFromFullString(object valu)
        {
            string s1 = valu as string;
            int prob = s1.IndexOf("-");
            s1 = s1.Substring(0, prob);
            int s = int.Parse(s1);
            return s;
        }
        public void SetCorrFromNotPrimary(object valu)
        {
            int s =getCorrValueFromFullString(valu);
            Corr = s;
        }

		/// <summary>
		/// Returns -1 when the period has no recorded corrections, and 1 otherwise.
		/// </summary>
		public int getPrevCorr()
		{
			var lst = getCorrsList();
			if (lst == null||lst.Count==0) return -1;
			return 1;
		}

		/// <summary>
		/// -1 until SpecFilestoreCode is set.
		/// </summary>
		int specFsCode = -1;

		public int SpecFilestoreCode
		{
			get
			{
				return specFsCode;
			}
			set
			{
				specFsCode = value;
			}
		}

		/// <summary>
		/// Builds the period key as category, "_", number, "-", year; for example number 2 of year
		/// 2021 gives "&lt;category&gt;_2-2021". It then opens the body of the highest correction
		/// stored for that period. Returns null when there is no history or no match.
		/// </summary>
		public Stream readByPeriod(PerCat perCat, int num, int y)
		{
			if (listHistory == null || listHistory.Count == 0) return null;
			string per1 = perCat.ToString() + "_" + num.ToString() + "-" + y.ToString();

			var list = listHistory.Where(
				  h => h.Period == per1

			).OrderByDescending(h => h.Corr).ToList();

			if (list.Count == 0) return null;

			var hf = list[0];

			Stream st = readFormByFilestoreCode(hf.FormCode);

			return st;
		}

		/// <summary>
		/// On MSSQL the body is staged in the temporary file "1.xml" with code -1, and insertPure1
		/// later replaces that code with the filestore identity. Otherwise an existing code is
		/// reused when its file exists, and a new file name and code are allocated when it does
		/// not. FileMode.Create truncates any existing file, and the caller must close the stream.
		/// </summary>
		public FileStream getFileStream(out int formCode, out string fn)
		{
			FileStream filestream;
			if (sql.IsMSSQL)
			{
				formCode = -1;
				fn = engineLib.getFileInTemp("1.xml");
			}
			else
			{
				var list = readHistory();
				if (list.Count == 0)
				{
					fn = FilestoreHelper.getNewFilename(out formCode);
				}
				else
				{
					formCode = list[0].FormCode;
					string dir = FilestoreHelper.getDirByCode(formCode);
					if (!FilestoreHelper.ExistsDirAndFile(dir, formCode))
						fn = FilestoreHelper.getNewFilename(out formCode);
					else
						fn = FilestoreHelper.getFilenameByCode(formCode);
				}
			}
			filestream = new FileStream(fn, FileMode.Create);
			return filestream;
		}


        /// <summary>
        /// Writes into the same dictionary given to the constructor or setMap, so its owner sees
        /// the new name too.
        /// </summary>
        public void setName(string id)
        {
            map["FORM_NAME"] = id;
        }
    }
}
