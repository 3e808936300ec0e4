/*
 * Statistics-agency recipient kind of DirGeneric. Its forms live in the "rs" subfolder, they
 * cannot be corrected, and they show the categories month, kvartal, week and year with no extended
 * period suffix. Its grid has OKUD and code columns. Three columns are sorted by the dates inside
 * their text: Утверждено as d-m-y, Опубликовано by its first ten characters, and Срок действия by
 * the end of its span. Those dates are used both for grid cells (comparePrikaz, comparePrim) and
 * for FormInfo lists through compare1, which relies on the column and direction stored by setCol.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.components.gridsort;
using WpfFormsLib.classes.procInfos;
using CommonLib;

namespace WpfFormsLib.classes.nabivalka.dirs
{
    public class DirRS : DirGeneric
    {
        public override string Title
        {
            get
            {
                return "Росстат";
            }
        }

        public override string getPathToSave()
        {
            return engineLib.settHelper.pathRS;
        }

        public override bool IsShowPerCats
        {
            get
            {
                // Turns on the period-category choice, which the base leaves off.
                return true;
            }
        }

        public override ProcInfo getProcessor()
        {
            return new ProcInfoRosstat();
        }

        public override string getSubFolderOfForms()
        {
            // Forms for this kind are looked up in the "rs" subfolder.
            return "rs";
        }

        public override bool canBeCorrected
        {
            get
            {
                // The only shown kind that reports it cannot be corrected.
                return false;
            }
        }

        public override int ZIndex
        {
            get
            {
                return 3;
            }
        }

        public override string getTextForCombo()
        {
            return "Орган статистики";
        }

        public override string[] getOriginalHeaders()
        {
            return new string[] { "ОКУД|70","Код"};
        }

        public override string AbnTypeKO
        {
            get
            {
                return ABN_TYPE_RS;
            }
        }

        public override void setPathForImport(string s)
        {
            engineLib.settHelper.pathRSImprt = s;
        }

        public override string getInitialDirToLoad()
        {
            return engineLib.settHelper.pathRSImprt;
        }

        public override string[] getFormItems(ProcInfo proc)
        {
            ProcInfoRosstat pr = proc as ProcInfoRosstat;
            // proc must be a ProcInfoRosstat, or pr is null and the next line throws; the two
            // values match the two headers.
            return new string[]{ pr.OKUD, pr.CODE };
        }

        public override void setColumns(GridSort gs)
        {
            // Both the ОКУД and Код columns size to their content.
            gs.setColumnWidth(new GridLength(1, GridUnitType.Auto), 0);
            gs.setColumnWidth(new GridLength(1, GridUnitType.Auto), 1);
        }

        public override List<PerCat> getPeriodCategories()
        {
            // The result is [month, kvartal, week, year].
            List<PerCat> res = base.getPeriodCategories();
            res.Add(PerCat.week);
            res.Add(PerCat.year);
            return res;
        }

        public override string getExtendedPeriodVerb(PeriodItem periodItem)
        {
            // Removes the base suffixes such as "/полугодие" for this kind.
            return "";
        }

        public override string HDR_PRIM
        {
            get
            {
                // Because this header text changes, IsColNeedsCustom and compare1 look for
                // "Опубликовано" rather than "Примечание".
                return "Опубликовано";
            }
        }

        private DateTime getDateFromTextBlock(TextBlock t)
        {


            // A blank cell becomes default(DateTime), so it sorts first in ascending order.
            if (string.IsNullOrWhiteSpace(t.Text))
            {
                return new DateTime();
            }

            string s = t.Text;
            DateTime dt = getDTfromDefisedString(s);
            return dt;
        }

        /// <summary>
        /// Expects day-month-year separated by dashes, so "15-03-2019" gives 15 March 2019. Any
        /// character besides digits and dashes, or a part count other than three, gives
        /// default(DateTime). A date that does not exist, such as "31-02-2019", or a number too
        /// large to parse, throws inside the try and also yields default(DateTime).
        /// </summary>
        public static DateTime getDTfromDefisedString(string s)
        {
            if (!TextUtils.IsDigitString(s.Replace("-", "")))
            {
                return new DateTime();
            }
            string[] items = s.Split(new char[] { '-' });
            if (items.Length != 3)
            {
                return new DateTime();
            }
            try
            {
                int d = int.Parse(items[0]);
                int m = int.Parse(items[1]);
                int y = int.Parse(items[2]);
                DateTime dt = new DateTime(y, m, d);
                return dt;
            }
            catch (Exception)
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// Compares two grid cells by the d-m-y date in their text; ChildMain must be a TextBlock.
        /// </summary>
        public override int comparePrikaz(ItemForSort s1, ItemForSort s2)
        {
            TextBlock t1 = s1.ChildMain as TextBlock;
            TextBlock t2 = s2.ChildMain as TextBlock;
            DateTime dt1 = getDateFromTextBlock(t1);
            DateTime dt2 = getDateFromTextBlock(t2);
            return dt1.CompareTo(dt2);
        }

        private System.DateTime getDateFromTextBlockPrim(ItemForSort i)
        {
            TextBlock t = i.ChildMain as TextBlock;
            string s = t.Text;
            return getDTfromTrickyString(s);
        }

        /// <summary>
        /// Only the first ten characters are tried as a date, in the current culture. For example,
        /// "12.05.2018 приказ" gives 12 May 2018. Shorter or unparsable text gives
        /// default(DateTime).
        /// </summary>
        private DateTime getDTfromTrickyString(string s)
        {
            string[] strs = s.Split(new char[] { ' ' });
            if (s.Length >= 10)
            {
                string t = s.Substring(0, 10);
                DateTime dDate;
                if (DateTime.TryParse(t, out dDate))
                {
                    return dDate;
                }

            }
            return new DateTime();
        }

        public override int comparePrim(ItemForSort s1, ItemForSort s2)
        {
            // Both cells are compared by the date in their first ten characters.
            DateTime dt1 = getDateFromTextBlockPrim(s1);
            DateTime dt2 = getDateFromTextBlockPrim(s2);
            return dt1.CompareTo(dt2);

        }

        const string HDR_OKUD = "ОКУД";

        public override List<string> getHeadersToSearch()
        {
            List<string> res = base.getHeadersToSearch();
            // The result is [Наименование, ОКУД].
            res.Add(HDR_OKUD);
            return res;
        }

        public override bool IsColNeedsCustom(GridViewColumnHeader column)
        {
            // A header whose content is not a string gives null and matches none of the three
            // names.
            string s = column.Content as string;
            bool b1 = s == HDR_PRIKAZ;
            bool b2 = s == HDR_PRIM;
            bool b3 = s == HDR_SROK_DEY;
            return b1 || b2 || b3;
        }

        protected override int compare1(FormInfo f, FormInfo f1)
        {
            // column is the header stored by setCol and must be set before any compare.
            string s = column.Content as string;

            if (s == HDR_PRIKAZ)
            {
                string s1 = f.ProcInfo.Prikaz;
                string s2 = f1.ProcInfo.Prikaz;
                DateTime dt1 = getDTfromDefisedString(s1);
                DateTime dt2 = getDTfromDefisedString(s2);
                // The direction is applied here rather than by the caller. With dt1 earlier than
                // dt2, ascending returns 1 × -1 = -1, while descending returns -1 × -1 = 1, which
                // places dt1 after dt2.
                int co = -1;
                if (di == ListSortDirection.Ascending)
                {
                    co = 1;
                }
                int result = co * dt1.CompareTo(dt2);
                return result;
            }
            else if (s == HDR_PRIM)
            {
                string s1 = f.ProcInfo.Prim;
                string s2 = f1.ProcInfo.Prim;
                DateTime dt1 = getDTfromTrickyString(s1);
                DateTime dt2 = getDTfromTrickyString(s2);
                int co = -1;
                if (di == ListSortDirection.Ascending)
                {
                    co = 1;
                }
                int result = co * dt1.CompareTo(dt2);
                return result;
            }
            else if (s == HDR_SROK_DEY)
            {
                object o = f.Array2;
                // Array2 must be a string[] with at least two entries; entry 1 holds the "start -
                // end" span whose end date is compared.
                string s1 =  (f.Array2 as string[])[1];
                string s2 = (f1.Array2 as string[])[1] ;
                DateTime dt1 = DirGeneric.getDateLifeSpan(s1);
                DateTime dt2 = DirGeneric.getDateLifeSpan(s2);
                int co = -1;
                if (di == ListSortDirection.Ascending)
                {
                    co = 1;
                }
                int result = co * dt1.CompareTo(dt2);
                return result;
            }
            else return base.compare1(f, f1);
        }
    }
}
