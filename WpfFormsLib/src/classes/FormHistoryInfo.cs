/*
 * Wraps rows of form history, each given as a dictionary keyed by upper-case column names, in
 * typed read-only accessors. getList turns a list of rows into wrappers, and the constructor
 * derives the period category from the period text. The properties cast the stored value on every
 * read, so a missing column or a value of another type throws at that point. killRecord marks the
 * row's record as deleted in the history table through the supplied SQL helper.
 * FormHistoryLastCorr wraps a row the same way and exposes only a form id.
 */
using CommonLib;
using CommonLib.SQL;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WpfFormsLib.classes
{
    public class FormHistoryInfo
    {

        private string perCat = null;

        private Dictionary<string, object> map;

        /// <summary>
        /// The period is parsed on construction, so a row with no FH_PERIOD fails here rather than
        /// later. For "kv_2-2022", the part before the first '-', "kv_2", goes to PeriodItem.parse,
        /// and its Cat is kept as text.
        /// </summary>
        public FormHistoryInfo(Dictionary<string, object> map1)
        {
            map = map1;
            string pe = Period;
            PeriodItem pi = PeriodItem.parse(Period.Split('-').First());
            perCat = pi.Cat.ToString();
        }

        public string PerCat
        {
            get { return perCat; }
        }
        public static List<FormHistoryInfo> getList(List<Dictionary<string, object>> listHist1)
        {
            List<FormHistoryInfo> list1 = new List<FormHistoryInfo>();
            // A null input yields an empty list; otherwise there is one wrapper per row, in the
            // same order.
            if (listHist1 == null) return list1;
            foreach (Dictionary<string, object> aa in listHist1)
            {
                FormHistoryInfo fhi = new FormHistoryInfo(aa);
                list1.Add(fhi);
            }
            return list1;
        }

        public override string ToString()
        {
            return string.Format("Id: {0}, Abn: {1}, Corr: {2}, Per: {3}", Id, Abn, Corr, Period);
        }

        public DateTime Date {
            get {
                DateTime d = (DateTime)map["FH_DATE"];
                return d;
            }
        }
        

        public DateTime? DateDelete {
            get {
                // The cast accepts a boxed DateTime or null; any other stored value throws
                // InvalidCastException.
                DateTime? d = (DateTime?)map["FH_DATE_DELETE"];
                return d;
            }
        }

        public int FormCode {
            get {
                int cod = (int)map["FH_FORM_CODE"];
                return cod;
            }
        }
        public int Id {
            get {
                int id = (int)map["FH_ID"];
                return id;
            }
        }

        public int PeriodYear {
            get {
                string per = Period.Split('-').Last();//2022
                int y = int.Parse(per);
                return y;
            }
        }
        /// <summary>
        /// Takes the part before the first '-', then the text after its last '_'. For example,
        /// "kv_2-2022" gives "kv_2" and then 2. int.Parse throws if that text is not a number.
        /// </summary>
        public int PeriodNum {
            get {
                string per = Period.Split('-').First();//kv_2
                per = per.Split('_').Last();
                int y = int.Parse(per);
                return y;
            }
        }
        public string Period {
            get {
                object o=map["fh_period".ToUpper()];
                string s = (string)o;
                return s;
            }
        }
        public int Corr {
            get {
                int cor = (int)map["FH_CORR"];
                return cor;
            }
        }

        public int Abn {
            get {
                int abn = (int)map["FH_ABN_ID"];
                return abn;
            }
        }
        public int User {
            get {
                int usr = (int)map["FH_USR_ID"];
                return usr;
            }
        }

        public void killRecord(DinamicSQLGeneric sql)
        {
            // Marks the record rather than removing it: fh_date_delete is set from the database
            // clock for this Id. The wrapped map is not updated, so DateDelete keeps returning its
            // old value.
            sql.ExecuteNonQuery("update history set fh_date_delete=getdate() where fh_id=" + Id);
        }


    }


    public class FormHistoryLastCorr
    {

        private Dictionary<string, object> map;

        public FormHistoryLastCorr(Dictionary<string, object> map1)
        {
            map = map1;
        }

        public int IdForm {
            get {
                // Reads only CORR_FORM_ID; the cast throws if that column is missing or does not
                // hold an int.
                return (int)map["corr_form_id".ToUpper()];
            }
        }


    }

    
}
