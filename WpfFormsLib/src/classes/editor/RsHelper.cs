/*
 * Holds the header attributes of a statistical form template (okud, code, title, date, idp and
 * others), its year list, period list and a list of control nodes, and moves them between XML and
 * an "item" fragment. An RsHelper is filled either from an XmlDocument or through parseFromNode,
 * setYearsList, setPeriods and setControlsList. writeAll writes the header back as an rshelper
 * element, and getXmlItem builds a hand-made item string from the same state. The idp string, with
 * its leading zeros trimmed, selects the period category that getPeriodStart, getPeriodEnd and
 * getPeriodsForForm use. A small sum function for the evaluator is declared alongside.
 */
using WpfFormsEditor.classes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Reflection;
using System.Xml.Serialization;
using CommonLib;
using CommonLib.util;
using WpfFormsLib.forms;

namespace WpfFormsLib.classes.editor
{
    public class RsHelper
    {
        public const string TAG = "rshelper";
        public string okud { get; set; }
        public string code { get; set; }
        public string shifr { get; set; }
        public string form { get; set; }
        public string title { get; set; }
        public string date { get; set; }
        public string idp { get; set; }
        public string region { get; set; }
        public string obj { get; set; }

        const string CONTROLS = "controls";
        const string CONTROL = "control";

        public const string PRIM = "prim";


        /// <summary>
        /// Writes the rshelper element with the header attributes; the title goes out under "name",
        /// and region is not written. The controls element is added only when there is at least one
        /// control.
        /// </summary>
        public void writeAll(XmlTextWriter w)
        {
            w.WriteStartElement(TAG);
            w.WriteAttributeString("okud", okud);
            w.WriteAttributeString("code", code);
            w.WriteAttributeString("name", title);
            w.WriteAttributeString("date", date);
            w.WriteAttributeString("shifr", shifr);
            w.WriteAttributeString("form", form);
            w.WriteAttributeString("idp", idp);
            w.WriteAttributeString("obj", obj);
            if (listControls != null && listControls.Count > 0)
            {
                writeControls(w);
            }
            w.WriteEndElement();

        }

        /// <summary>
        /// Copies every attribute of each stored control node verbatim onto a new control element,
        /// so attribute names and order follow the source nodes.
        /// </summary>
        private void writeControls(XmlTextWriter w)
        {
            w.WriteStartElement(CONTROLS);

            foreach (XmlNode n in listControls)
            {
                w.WriteStartElement(CONTROL);

                foreach (XmlAttribute n2 in n.Attributes)
                {
                    w.WriteAttributeString(n2.Name, n2.Value);
                }

                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// Returns the controls element as a string, produced by passing writeControls to
        /// XmlUtils.procXml.
        /// </summary>
        public string getControls()
        {
            string s = XmlUtils.procXml("a", w =>
            {
                writeControls(w);
            }

            );

            return s;
        }


        public void setControlsList(XmlNodeList a)
        {
            listControls = a;
        }

        XmlNodeList listControls = null;

        List<int> listYears = new List<int>();
        List<String> listPeriods = new List<String>();

        public RsHelper()
        {

        }

        /// <summary>
        /// Returns 0 when no control list has been set, so callers need not check for null.
        /// </summary>
        public int ControlsCount
        {
            get
            {
                if (listControls == null)
                    return 0;
                else
                    return listControls.Count;
            }
        }

        /// <summary>
        /// считывание данных из файла .xml
        /// </summary>
        /// <param name="doc"></param>
        public RsHelper(XmlDocument doc)
        {
            // Looks for rshelper only as a direct child of the root element; if it is missing, the
            // constructor returns with all fields left unset and no controls.
            var node = doc.DocumentElement.SelectSingleNode(TAG);
            if (node == null)
                return;

            parseFromNode(node);

            listControls = node.SelectNodes("controls/control");
        }


        /// <summary>
        /// Missing attributes become "" through readAtr. Each years/year element's inner text is
        /// parsed with int.Parse, so non-numeric text throws. The year list is cleared first, so a
        /// second call replaces the years rather than adding to them.
        /// </summary>
        public void parseFromNode(XmlNode n)
        {
            okud = readAtr("okud", n);
            code = readAtr("code", n);
            shifr = readAtr("shifr", n);
            form = readAtr("form", n);
            idp = readAtr("idp", n);
            date = readAtr("date", n);
            // Reads "title", falling back to "name", under which writeAll stores the title.
            title = readAtr("title", n);
            if (title == "")
                title = readAtr("name", n);
            obj = readAtr("obj", n);

            listYears.Clear();
            XmlNodeList a = n.SelectNodes("years/year");
            foreach (XmlNode n1 in a)
            {
                listYears.Add(int.Parse(n1.InnerText));
            }
        }


        /// <summary>
        /// Escapes &amp;, &lt; and &gt; by assigning the text to an element and reading back its
        /// markup; quotes are left as they are, which is why getXmlItem also replaces apostrophes.
        /// </summary>
        public static String XmlEscape(String unescaped)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateElement("root");
            node.InnerText = unescaped;
            return node.InnerXml;
        }

        /// <summary>
        /// возвращает фрагмент xml для item
        /// </summary>
        /// <param name="fn">путь к файлу .formPack</param>
        /// <returns></returns>
        public string getXmlItem(string fn,XmlDocument docInfo,Action<System.Text.StringBuilder> addAtrib
            ,List<string> periodsText,bool notEmpty)
        {
            string idp1 = Path.GetFileNameWithoutExtension(fn);
            var xpath = "";
            XmlNodeList list = null;
            try
            {
                xpath = string.Format("item[@okud='{0}']", okud);
                string name = "";
                if (list != null && list.Count > 0)
                    name = XmlUtils.ReadAttr(list[0], "text");

                StringBuilder sb = new StringBuilder("<item ");

                var props = GetType().GetProperties();


                PropHelper.processProps(this, (s, o) =>
                {
                    if (o != null)
                    {
                        var se = o.ToString();
                        // Apostrophes must become &apos; because the value is placed between
                        // single quotes.
                        se = XmlEscape(se).Replace("'", "&apos;");
                        sb.AppendFormat(" {0}='{1}' ", s, se);
                    }

                }
                );

                if (addAtrib != null)
                    addAtrib(sb);

                sb.AppendFormat(" {0}='{1}' ", "notEmpty", notEmpty);
                sb.AppendFormat(" {0}='{1}' ", "filename", idp1);
                sb.AppendFormat(" {0}='{1}' ", "proc", "generic_rosstat");
                sb.AppendFormat(" {0}='{1}' ", "active", "true");
                // The timestamp uses the current culture's format, so its text depends on the
                // machine.
                sb.AppendFormat(" {0}='{1}' ", "date1", DateTime.Now.ToString());

                // getPeriodStart sorts listYears in place, so the years element below comes out in
                // ascending order.
                var pf = getPeriodStart(); 
                string a1 = pf.verbose();
                string a3 = string.Format(" {0}='{1}' ", "p1", pf.getFull());
                sb.AppendFormat(a3);

                var pe = getPeriodEnd();

                if (periodsText != null)
                {
                    // Two entries are always added; the second is "" when there is no end period.
                    periodsText.Add(getTextOfPeriod(pf));
                    periodsText.Add(getTextOfPeriod(pe));
                }
                // p2 is omitted when getPeriodEnd returns null, that is, when the year list is
                // empty or contains the current year.
                if (pe != null)
                {
                    sb.AppendFormat(" {0}='{1}' ", "p2", pe.getFull());
                }
                sb.AppendFormat(" {0}='{1}' ", PRIM, name);

                sb.Append(" >");

                sb.Append("<years>");

                for (int i = 0; i < listYears.Count; i++)
                {
                    sb.AppendFormat("<year>{0}</year>", listYears[i]);
                }
                sb.Append("</years>");

                var sfp = getPeriodsForForm();

                sb.AppendLine(sfp);

                sb.Append("</item>");

                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("проблема с шаблоном " + idp1, ex);
            }

        }

        /// <summary>
        /// For a yearly period, 2020 gives "2020 год"; otherwise the period's string form is
        /// followed by the year and "года".
        /// </summary>
        string getTextOfPeriod(PeriodInfo p1)
        {
            if (p1 == null)
                return "";
            if (p1.Period.Cat == PerCat.year)
            {
                return p1.Year + " год";
            }

            var s1 = string.Format("{0} {1} года", p1.Period, p1.Year);

            return s1;

        }

        /// <summary>
        /// получение списка периодов(дат) для отчетов в виде xml для атрибута периодов
        /// <period>kvartal_1,kvartal_2,kvartal_3</period>
        /// </summary>
        string getPeriodsForForm()
        {
            // Monthly forms with fewer than 12 selected periods, and quarterly forms with fewer
            // than 4, get an explicit list of period elements. Every other case gets a single
            // periods element whose per attribute names the whole range. An empty explicit list
            // throws, and so does any other idp value, including PER_DECADE_36.
            var p3 = idp.TrimStart('0');

            if ((p3 == RsHelper.PER_MONTH_12) && listPeriods.Count < 12 || p3 == "4" && listPeriods.Count < 4)
            {
                var sb = new StringBuilder();
                sb.AppendLine("<periods>");
                int j = 0;
                foreach (string s in listPeriods)
                {
                    sb.AppendFormat("<period>{0}</period>", s);
                    j++;
                }
                if (j == 0)
                    throw new Exception("нет ни одного периода!");

                sb.AppendLine("</periods>");
                return sb.ToString();
            }
            else
                if (p3 == "1")
                {
                    return string.Format("<periods per='{0}' />", "year");
                }
                else
                    if (p3 == "2")
                    {
                        return string.Format("<periods per='{0}' />", "all_yearhalf");
                    }
                    else
                    if (p3 == "4")
                    {
                        return string.Format("<periods per='{0}' />", "all_quarts");
                    }
                    else
                        if (p3 == RsHelper.PER_MONTH_12)
                        {
                            return string.Format("<periods per='{0}' />", "all_months");
                        }
                        else
                            if (p3 == RsHelper.PER_WEEK_56)
                            {
                                return string.Format("<periods per='{0}' />", "all_weeks");
                            }
                            else
                                throw new Exception("Неизвестный период для обработки: " + p3);
        }

        /// <summary>
        /// возвращает begin дату аргументов как дату Дата1
        /// </summary>
        /// <returns></returns>
        PeriodInfo getPeriodStart()
        {
            // Uses the first period of the category and the smallest year, so years {2019, 2017}
            // give the first period of 2017. With no years, 1980 is used.
            var p1 = getPeriodBeginFromIdp();

            var l = listYears;
            l.Sort();

            if (l.Count == 0)
            {
                return new PeriodInfo(p1, 1980);
            }
            else
                return new PeriodInfo(p1, l[0]);
            
        }
        /// <summary>
        /// возвращает end дату аргументов как дату Дата2
        /// </summary>
        /// <returns></returns>
        PeriodInfo getPeriodEnd()
        {
            // The end is the last period of the category in the largest year. There is no end when
            // the list is empty or already includes the current year.
            var l = listYears;
            if (l.Contains(DateTime.Now.Year) || l.Count == 0)
            {
                return null;
            }
            else
            {
                var p1 = getPeriodBeginFromIdp();

                var pLast = PeriodItem.getLastByCat(p1.Cat);

                l.Sort();
                int y = l[l.Count - 1];

                return new PeriodInfo ( pLast, y);
            }
        }

        PeriodItem getPeriodBeginFromIdp()
        {
            // Leading zeros are ignored, so "04" and "4" both map to the first quarter. An unknown
            // value throws with the raw idp in the message.
            var s3 = idp.TrimStart('0');
            if (s3 == "1")
                return PeriodItem.getPeriodItem(PerCat.year, 1);
            else if (s3 == "2")
                return PeriodItem.getPeriodItem(PerCat.yearHalf, 1);
            else if (s3 == "4")
                return PeriodItem.getPeriodItem(PerCat.kvartal, 1);
            else if (s3 == PER_MONTH_12)
                return PeriodItem.getPeriodItem(PerCat.month, 1);
            else if (s3 == PER_DECADE_36)
                return PeriodItem.getPeriodItem(PerCat.decade, 1);
            else if (s3 == PER_WEEK_56)
                return PeriodItem.getPeriodItem(PerCat.week, 1);
            else
                throw new Exception("не реализованный тип периода: " + idp);
        }

        /// <summary>
        /// Each value is compared with idp after its leading zeros are trimmed.
        /// </summary>
        public const string PER_YEAR_1 = "1";
        public const string PER_YEAR_HALF_2 = "2";
        public const string PER_QUARTALS_4 = "4";
        public const string PER_MONTH_12 = "12";
        public const string PER_DECADE_36 = "36";
        public const string PER_WEEK_56 = "56";


        /// <summary>
        /// Appends to listPeriods without clearing it. For idp "4" (padded to "04") with at least
        /// four terms, kvartal_1..kvartal_4 are added. With fewer terms, the loop below maps ids
        /// 401–404 to 1–4. For monthly, exactly 12 terms give month_1..month_12; otherwise each
        /// term's id, minus its first two characters, is parsed as a month number. Any other idp
        /// adds nothing.
        /// </summary>
        public void setPeriods(XmlNodeList listTerms1)
        {
            var pp = idp.PadLeft(2, '0');
            var period_base = "";
            if (pp == "04")
            {
                period_base = "kvartal";
                if (listTerms1.Count >= 4)
                {
                    for (int i = 1; i < 4 + 1; i++)
                        listPeriods.Add(period_base + "_" + i);
                    return;
                }
            }
            else

                if (pp == RsHelper.PER_MONTH_12)
                {
                    period_base = "month";
                    if (listTerms1.Count == 12)
                    {
                        for (int i = 1; i < 12 + 1; i++)
                            listPeriods.Add(period_base + "_" + i);
                        return;
                    }
                    else
                        for (int i = 0; i < listTerms1.Count; i++)
                        {
                            var n = listTerms1[i];
                            var s1 = n.Attributes["id"].Value.Substring(2);
                            var iMonth = int.Parse(s1);
                            listPeriods.Add(period_base + "_" + iMonth);
                        }
                    return;

                }
                else
                {
                    return;
                }

            // Reached only for quarterly forms with fewer than four terms. Ids that are empty, or
            // that PeriodItem.getPeriodItem does not resolve, are skipped.
            foreach (XmlNode n in listTerms1)
            {
                var s3 = generic_rosstat.getAtr(n, "id", "");
                if (s3 != "")
                {
                    int i = int.Parse(s3);
                    if (i == 401) i = 1;
                    if (i == 402) i = 2;
                    if (i == 403) i = 3;
                    if (i == 404) i = 4;
                    var p1 = PeriodItem.getPeriodItem(period_base, i, false);

                    if (p1 != null)
                    {
                        listPeriods.Add(p1.Name);
                    }
                }
            }
        }


        /// <summary>
        /// Replaces the year list with a new one, so a list returned earlier by getListYears keeps
        /// the old years. An id that is absent or not numeric throws from int.Parse.
        /// </summary>
        public void setYearsList(XmlNodeList listTerms1)
        {
            listYears = new List<int>();
            foreach (XmlNode n in listTerms1)
            {
                var v = generic_rosstat.getAtr(n, "id", "");
                var iy = int.Parse(v);
                listYears.Add(iy);
            }
        }



        public List<int> getListYears()
        {
            return listYears;
        }

        public XmlNodeList getListOfControls()
        {
            return listControls;
        }




        /// <summary>
        /// Returns "no node" for a null node and "" for a missing attribute, so callers can tell
        /// the two cases apart.
        /// </summary>
        private string readAtr(string s, XmlNode n)
        {
            if (n == null)
                return "no node";

            var a = n.Attributes[s];
            if (a == null)
                return "";
            return a.Value;
        }
    }

    public class sum : CommonLib.util.eval.IFunc
    {
        /// <summary>
        /// Expects a string array whose first two entries are integers, and returns their sum as an
        /// int.
        /// </summary>
        public object getVal(object o)
        {
            var ar = o as string[];
            var v1 = int.Parse(ar[0]);
            var v2 = int.Parse(ar[1]);


            return v1 + v2;
        }
    }
}
