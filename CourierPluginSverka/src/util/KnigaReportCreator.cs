/*
 * Builds a per-book report as XML: for each selected date period it parses the book, takes the
 * counterparty digest and attaches the invitation documents recorded for that book. generateReport
 * reads the options from a modal dialog, turns them into one to five periods, loads the
 * invitations once through getInvitations, then re-parses the book for each period. Each
 * counterparty is kept or dropped by isRowInReport, and the kept rows of a period are ordered by
 * sortRows. The public header names and the parser are shared state that must be assigned before
 * generateReport is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using CourierPluginSverka.documents;
using CourierPluginSverka.plugins;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace CourierPluginSverka.util
{
    /// <summary>
    /// Отчет по книге: контрагенты книги (дайджест разбора за выбранные периоды) и проведенные с ними сверки
    /// (приглашения по этой книге и их статусы). Параметры - KnigaReportParamsForm.
    /// </summary>
    public class KnigaReportCreator
    {
        /// <summary>
        /// Document header names that hold a counterparty's INN, KPP and name on an invitation;
        /// getInvitations builds its join and keys from them, and the name header fills the "Наим"
        /// attribute.
        /// </summary>
        public String innContragentHeader;
        public String kppContragentHeader;
        public String nameContragentHeader;
        /// <summary>
        /// Re-run once per period; its contragentData is read right after each parse, so a period's
        /// rows come from that period's parse.
        /// </summary>
        public KnigaSaxParser parser;

        /// <summary>
        /// Fixed culture so amounts are written with "." as the decimal separator and sortRows can
        /// parse them back the same way.
        /// </summary>
        private CultureInfo enUS = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// null - пользователь отказался от формирования отчета
        /// </summary>
        public SverkaBookReportXmlDocument generateReport(CourierDocument book)
        {
            int reportType, periodIdx, sortIdx;
            bool onlyLast;
            DateTime quaterStart;
            // All dialog values are copied to locals before the form is disposed at the end of the
            // using block.
            using (KnigaReportParamsForm form = new KnigaReportParamsForm())
            {
                form.setPeriods(book);
                if (form.ShowDialog() != DialogResult.OK)
                    return null;
                reportType = form.ReportTypeBox.SelectedIndex;
                periodIdx = form.periodComboBox.SelectedIndex;
                sortIdx = form.sortBox.SelectedIndex;
                onlyLast = form.OnlyLastCheckbox.Checked;
                quaterStart = form.QuaterStartDate;
            }

            // периоды отчета: "все сделки" (без ограничения), квартал, месяцы квартала
            List<KeyValuePair<DateTime?, DateTime?>> periods = new List<KeyValuePair<DateTime?, DateTime?>>();
            // Period choices: 0 gives every period, 1 only the unbounded one, 2 only the quarter,
            // and 3 to 5 a single month. With quaterStart 01.04 the quarter is 01.04–30.06,
            // because AddMonths(3).AddDays(-1) lands on the last day.
            if (periodIdx == 0 || periodIdx == 1) periods.Add(new KeyValuePair<DateTime?, DateTime?>(null, null));
            if (periodIdx == 0 || periodIdx == 2) periods.Add(new KeyValuePair<DateTime?, DateTime?>(quaterStart, quaterStart.AddMonths(3).AddDays(-1)));
            // Months of the quarter, each running from its first to its last day, for example
            // 01.05–31.05 for i = 1.
            for (int i = 0; i < 3; i++)
            {
                if (periodIdx == 0 || periodIdx == 3 + i)
                    periods.Add(new KeyValuePair<DateTime?, DateTime?>(quaterStart.AddMonths(i), quaterStart.AddMonths(i + 1).AddDays(-1)));
            }

            // Loaded once for the whole report; the per-period loop only looks counterparties up
            // in it.
            Dictionary<String, List<CourierDocument>> invitations = getInvitations(book);
            // Codes of non-deleted abonents of the counterparty type; report type 4 compares them
            // against the row's INN alone, not the INN_KPP key.
            HashSet<String> knownContragents = new HashSet<String>(
                DBHelper.executeQuery("SELECT ABN_CODE FROM ABONENTS WHERE ABN_TYPE='СверкаКонтрагент' AND ABN_DELETED=0")
                    .Select(row => row["ABN_CODE"] as String).Where(s => !String.IsNullOrEmpty(s)));

            SverkaBookReportXmlDocument report = new SverkaBookReportXmlDocument();
            report.Sender = report.Recipient = CourierEngine.Instance.LocalOrganization.getAbonentInfo();
            report.softwareVersion = GenericArmEngine.ProductName + " " + GenericArmEngine.ProductVersion;
            // The XML skeleton has to exist before getSverkaNode can return the node that receives
            // the book attributes.
            report.generateXml();
            XmlNode bookNode = report.getSverkaNode();
            XmlUtil.setAttrValue(bookNode, "ИмяКниги", book.filename);
            XmlUtil.setAttrValue(bookNode, "Квартал", book.getXmlDocHeader(book.getDocumentXmlNode(), "Квартал"));
            // The dialog index is zero-based; the written report type is one-based.
            XmlUtil.setAttrValue(bookNode, "ТипОтчета", (reportType + 1).ToString());

            VerboseExtDocStatePlugin extStatePlg = new VerboseExtDocStatePlugin();
            // Initialised once and then used to format every invitation's status line.
            extStatePlg.init();
            foreach (var period in periods)
            {
                // A fresh stream is opened for each parse, because each period needs a full pass
                // over the book.
                using (System.IO.Stream bookStream = book.getStream())
                {
                    parser.parse(bookStream, null, null, period.Key, period.Value);
                }
                XmlElement periodNode = XmlUtil.AppendNode(bookNode, "Период", null);
                if (period.Key.HasValue) XmlUtil.setAttrValue(periodNode, "Начало", period.Key.Value.ToString("dd.MM.yyyy"));
                if (period.Value.HasValue) XmlUtil.setAttrValue(periodNode, "Конец", period.Value.Value.ToString("dd.MM.yyyy"));

                List<XmlElement> rows = new List<XmlElement>();
                foreach (KeyValuePair<String, KnigaDigestEntry> kv in parser.contragentData)
                {
                    KnigaDigestEntry entry = kv.Value;
                    List<CourierDocument> invs;
                    // A counterparty with no invitations gets an empty list, which types 4 and 5
                    // of isRowInReport rely on.
                    if (!invitations.TryGetValue(kv.Key, out invs)) invs = new List<CourierDocument>();
                    // последние по дате приглашения - с тем же периодом и кодами операций, что у самого нового
                    if (onlyLast && invs.Count > 0)
                    {
                        // Example: invitations of 10.03 and 15.04, where the 15.04 one has
                        // different bounds. Only the 15.04 invitation and any others with exactly
                        // its Начало, Конец and КодыОпераций are kept.
                        CourierDocument last = invs.OrderByDescending(d => d.createDate).First();
                        invs = invs.Where(d => d.getDBField("Начало") == last.getDBField("Начало") && d.getDBField("Конец") == last.getDBField("Конец")
                            && d.getDBField("КодыОпераций") == last.getDBField("КодыОпераций")).ToList();
                    }
                    if (!isRowInReport(reportType, invs, knownContragents.Contains(entry.INN)))
                        continue;

                    XmlElement row = report.xml.CreateElement("Контрагент");
                    XmlUtil.setAttrValue(row, "ИНН", entry.INN);
                    if (!String.IsNullOrEmpty(entry.KPP)) XmlUtil.setAttrValue(row, "КПП", entry.KPP);
                    // The name comes from the first matching invitation, so a counterparty without
                    // invitations gets an empty name.
                    XmlUtil.setAttrValue(row, "Наим", invs.Count > 0 ? invs[0].getDBField(nameContragentHeader) : "");
                    XmlUtil.setAttrValue(row, "КолСделок", entry.Count.ToString());
                    XmlUtil.setAttrValue(row, "Сумма", entry.Sum.ToString("0.00", enUS));
                    XmlUtil.setAttrValue(row, "НДС", entry.NDS.ToString("0.00", enUS));
                    XmlUtil.setAttrValue(row, "КодыОпераций", TextUtils.getCommaSeparatedList(entry.OperationCodes, false, ","));
                    // Invitations are appended oldest first, so the date-sort case of sortRows
                    // sees the earliest invitation date.
                    foreach (CourierDocument inv in invs.OrderBy(d => d.createDate))
                    {
                        XmlElement invNode = XmlUtil.AppendNode(row, SverkaDocPlugin.SVERKA_INVITATION_DOC_CODE, null);
                        XmlUtil.setAttrValue(invNode, "ИмяФайла", inv.filename);
                        XmlUtil.setAttrValue(invNode, "ДатаПриглашения", inv.createDate.Value.ToString("dd.MM.yyyy"));
                        XmlUtil.setAttrValue(invNode, "Статус", extStatePlg.formatLine(inv.extState, inv));
                    }
                    rows.Add(row);
                }
                foreach (XmlElement row in sortRows(rows, sortIdx))
                    periodNode.AppendChild(row);
            }
            return report;
        }

        /// <summary>
        /// Типы отчета (KnigaReportParamsForm.ReportTypeBox): 0 - все проведенные сверки, 1 - без расхождений,
        /// 2 - с расхождениями, 3 - незавершенные, 4 - контрагенты из БД без сверок, 5 - все контрагенты без сверок
        /// </summary>
        public static bool isRowInReport(int reportType, List<CourierDocument> invs, bool isInDB)
        {
            // The invitation list may already be narrowed by the "only last" option. "EOD_OK" and
            // "EOD_UU" are the states that mark the first two report types.
            switch (reportType)
            {
                case 0: return invs.Count > 0;
                case 1: return invs.Any(d => d.extState == "EOD_OK");
                case 2: return invs.Any(d => d.extState == "EOD_UU");
                // An invitation in neither state makes the counterparty count as unfinished only
                // if none of its invitations reached one of them.
                case 3: return invs.Count > 0 && !invs.Any(d => d.extState == "EOD_OK" || d.extState == "EOD_UU");
                case 4: return invs.Count == 0 && isInDB;
                // Type 5 and any other index keep every counterparty without invitations, whether
                // or not it is in the database.
                default: return invs.Count == 0;
            }
        }

        /// <summary>
        /// Rows are read back from their own attributes, so the formats written in generateReport
        /// must match the parsing here.
        /// </summary>
        private IEnumerable<XmlElement> sortRows(List<XmlElement> rows, int sortIdx)
        {
            switch (sortIdx)
            {
                case 1: return rows.OrderBy(r => r.GetAttribute("Наим"));
                // Sorts by the date of the first invitation child. Rows without one use
                // DateTime.MinValue and come first.
                case 2: return rows.OrderBy(r => r.SelectSingleNode(SverkaDocPlugin.SVERKA_INVITATION_DOC_CODE) == null ? DateTime.MinValue
                    : DateTime.ParseExact(((XmlElement)r.SelectSingleNode(SverkaDocPlugin.SVERKA_INVITATION_DOC_CODE)).GetAttribute("ДатаПриглашения"), "dd.MM.yyyy", enUS));
                // The count, sum and VAT orders are descending, so the largest come first; 0 and
                // any unknown index sort by INN.
                case 3: return rows.OrderByDescending(r => int.Parse(r.GetAttribute("КолСделок")));
                case 4: return rows.OrderByDescending(r => decimal.Parse(r.GetAttribute("Сумма"), enUS));
                case 5: return rows.OrderByDescending(r => decimal.Parse(r.GetAttribute("НДС"), enUS));
                default: return rows.OrderBy(r => r.GetAttribute("ИНН"));
            }
        }

        /// <summary>
        /// Приглашения по книге (заголовок ИмяКниги), по ключу контрагента "ИНН" или "ИНН_КПП", как в разборе книги
        /// </summary>
        private Dictionary<String, List<CourierDocument>> getInvitations(CourierDocument book)
        {
            // ${V_OUT_DOCS} is replaced by resolveVariables, then the listed headers are joined in
            // as columns.
            String selQuery = "SELECT * FROM ${V_OUT_DOCS} WHERE DT_TYPE='Сверка' AND DT_CODE='Приглашение' AND DOC_STATE<>'DELETED'";
            selQuery = GenericArmFolders.resolveVariables(selQuery);
            selQuery = CourierEngine.Instance.dbAdapter.joinDocHeadersToQuery(selQuery,
                new String[] { "ИмяКниги", "Начало", "Конец", "КодыОпераций", innContragentHeader, kppContragentHeader, nameContragentHeader });
            // The outer query can then filter on the joined book-name column; book.filename is
            // bound as @param1 by select.
            selQuery = "SELECT * FROM(" + selQuery + ") TT WHERE [ИмяКниги]=@param1";

            Dictionary<String, List<CourierDocument>> res = new Dictionary<String, List<CourierDocument>>();
            foreach (CourierDocument inv in CourierDocument.select<CourierDocument>(selQuery, book.filename))
            {
                // The key is the INN alone, or the INN and KPP joined with "_", for example
                // "1234567890_123401001".
                String key = inv.getDBField(innContragentHeader);
                if (!String.IsNullOrEmpty(inv.getDBField(kppContragentHeader)))
                    key += "_" + inv.getDBField(kppContragentHeader);
                if (!res.ContainsKey(key)) res.Add(key, new List<CourierDocument>());
                res[key].Add(inv);
            }
            return res;
        }
    }
}
