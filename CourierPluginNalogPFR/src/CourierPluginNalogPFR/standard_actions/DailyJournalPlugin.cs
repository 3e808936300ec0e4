/*
 * Builds the same dated HTML page as the document feed, but from document history entries. Each
 * DOC_HISTORY row, joined to its document, becomes one line, grouped under month and day headings
 * by the entry's own date. Consecutive entries of one document within a day share a box, and
 * curDocId records which document's box is open. closeFileboxTag is called before every month
 * header, day heading and document change, and once more at the end, so no box stays open across
 * them. Each line is coloured by the entry's alert level and shows an icon chosen by its type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.engine;
using MelveLin.util;
using MelveLin.GUI;
using CourierPluginStandard;

namespace CourierPluginNalogPFR.standard_actions
{
    [PluginAttribute]
    public class DailyJournalPlugin : DailyInfoPlugin
    {
        public DailyJournalPlugin()
        {
            this.templateName = "dailyJournal.htm";
        }


        /// <summary>
        /// from and to work as in the document feed, but on DH_DATE. An exception before the final
        /// Replace leaves the template unchanged and is shown through the GUI.
        /// </summary>
        protected override void fillDailyBlog(StringBuilder sb, DateTime? from, DateTime? to)
        {
            GenericArmGUI gui = (GenericArmGUI)GenericArmGUI.getInstance();
            try
            {
                StringBuilder sb1 = new StringBuilder();
                string top = from == null && to == null ? "TOP(100)" : "";
                string dateRange = from == null && to == null ? " AND DH_DATE>(getDate()-365) " : "";
                if (from != null)
                {
                    dateRange = " AND DH_DATE>=(CONVERT(DATETIME, '" + from.Value.ToString("yyyy-MM-dd") + " 00:00:00', 102)) ";
                }
                if (from != null)
                {
                    dateRange += " AND DH_DATE<(CONVERT(DATETIME, '" + to.Value.ToString("yyyy-MM-dd") + " 00:00:00', 102)) ";
                }
                int abnId = CourierEngine.Instance.LocalOrganization.Id;
                string abnFilter = " AND (DOC_SENDER_ABN_ID=" + abnId.ToString() + " OR DOC_RECIPIENT_ABN_ID=" + abnId.ToString() + ") ";
                // The query returns one row per history entry, sorted newest day first, then by
                // document file name, then oldest entry first. So within each day, the entries of
                // a document with its own file name are adjacent and in time order.
                List<CourierDocument> docsForHist = CourierDocument.select<CourierDocument>("(SELECT " + top + " DOC.*, DT.*, DH.*\r\n                    FROM DOC_HISTORY AS DH\r\n                    LEFT OUTER JOIN DOCS AS DOC ON DOC_ID=DH_DOC_ID\r\n                    LEFT OUTER JOIN\r\n                    DOC_TYPES AS DT ON DOC.DOC_TYPE_ID = DT.DT_ID\r\n                    WHERE DOC_PURGED=0 AND DOC_SERVICE_MSG=0 " + dateRange + abnFilter + (top != "" ? " ORDER BY DH_DATE DESC" : "") + ") \r\n                    ORDER BY DATEPART(year, DH_DATE) DESC, \r\n                    DATEPART(dayofyear, DH_DATE) DESC, \r\n                    DOC_FILENAME,\r\n                    DH_DATE");

                DateTime curDt = DateTime.Now.AddDays(100);
                Courier.NET.standard_plugins.VerboseDocStatePlugin vdsp = new Courier.NET.standard_plugins.VerboseDocStatePlugin();
                vdsp.init();
                CourierPluginNalogPFR.standard_plugins.VerboseExtDocStatePlugin vextdsp = new CourierPluginNalogPFR.standard_plugins.VerboseExtDocStatePlugin();
                vextdsp.init();
                // Id of the document whose box is open, or null when none is open; closeFileboxTag
                // receives it by ref.
                int? curDocId = null;
                addPeriodLinks(sb1, from);
                // Here dayLinks collects the current month's day anchors, with the newest day
                // prepended, and dayLinks0pos marks where they go under the month header.
                string dayLinks = "";
                int dayLinks0pos = 0;
                bool isFirstDay = true;
                string dayBacklink = "<div class=small style=\"width=100%;text-align:right\"><a href=\"#toc\">(к оглавлению)</a></div>";
                foreach (CourierDocument doc in docsForHist)
                {
                    DateTime curDoc = (DateTime)doc.dbFields["DH_DATE"];
                    if (curDoc.Month != curDt.Month)
                    {
                        // The open box is closed first so the month header is not written inside
                        // it.
                        closeFileboxTag(sb1, ref curDocId);
                        sb1.AppendLine("<br/><div class=\"dailyblog_month\">" + curDoc.ToString("MMMM yyyy") + "</div>");
                        if (dayLinks != "" && dayLinks0pos > 0)
                        {
                            sb1.Insert(dayLinks0pos, dayLinks);
                        }
                        dayLinks0pos = sb1.Length;
                        dayLinks = "";
                        curDocId = null;
                    }
                    if (curDoc.Date != curDt.Date)
                    {
                        closeFileboxTag(sb1, ref curDocId);
                        if (!isFirstDay)
                        {
                            sb1.AppendLine(dayBacklink);
                        }
                        sb1.AppendLine("<br/><a id=\"" + curDoc.ToString("dd_MM") + "\"/><div class=\"main14green dailyblog_day\">" + curDoc.ToString("dd MMMM") + "</div>");

                        dayLinks = "<a class=small href=\"#" + curDoc.ToString("dd_MM") + "\">" + curDoc.ToString("dd") + "</a>&nbsp;" + dayLinks;
                        curDt = curDoc;
                        curDocId = null;
                        isFirstDay = false;
                    }
                    // After a day change curDocId is null, so a document with entries on two days
                    // gets a box under each day.
                    if (curDocId != doc.Id) //если документ сменился, закрываем сверху и открываем новый
                    {
                        closeFileboxTag(sb1, ref curDocId);
                        openFileboxTag(sb1);
                        renderFileboxMainInfo(sb1, doc);
                        curDocId = doc.Id;
                    }
                    string histTypeColor = "";
                    // WARN lines are brown, ERROR lines are red, and any other level keeps the
                    // default colour.
                    if (doc.dbFields["DH_ALERT_LEVEL"].Equals("WARN"))
                    {
                        histTypeColor = "style=\"color:brown\"";
                    }
                    else if (doc.dbFields["DH_ALERT_LEVEL"].Equals("ERROR"))
                    {
                        histTypeColor = "style=\"color:red\"";
                    }
                    string imgUrl = "greenled.png";
                    // Any failure of the icon lookup by DH_TYPE, such as a missing key, leaves the
                    // default greenled.png.
                    try
                    {
                        imgUrl = GenericArmEngine.ActionList.actionIcons[doc.dbFields["DH_TYPE"].ToString()];
                    }
                    catch 
                    {
                    }
                    // A null comment becomes empty text through concatenation with an empty
                    // string. The full comment goes into the title and a shortened one into the
                    // line.
                    sb1.AppendLine("<p class=small " + histTypeColor + " title=\"" + HTMLHelper.filterHTML(doc.dbFields["DH_COMMENT"] + "") + "\"><img src=\"../images/16x16/" + imgUrl + "\"/>" + HTMLHelper.filterHTML(truncateInMiddle(doc.dbFields["DH_COMMENT"] + "", 100, 30)) + "</p>");
                }
                // The last box is closed before the final backlink and before the last month's day
                // links are inserted.
                closeFileboxTag(sb1, ref curDocId);
                if (!isFirstDay)
                {
                    sb1.AppendLine(dayBacklink);
                }
                if (dayLinks != "" && dayLinks0pos > 0)
                {
                    sb1.Insert(dayLinks0pos, dayLinks);
                }
                sb.Replace("###doclist###", sb1.ToString());
            }
            catch (Exception ex)
            {
                gui.showErrorMessage("Ошибка генерации страницы", ex);
            }
        }

        /// <summary>
        /// Writes the same navigation row as the document feed, but the links call the
        /// DAILY_JOURNAL action. It shows the reference month and six months on either side, skips
        /// months after now, and writes Последние 100 as plain text when already in that mode.
        /// </summary>
        private void addPeriodLinks(StringBuilder sb1, DateTime? from)
        {
            if (from == null)
            {
                sb1.AppendLine("<span class=small>Последние 100</span>&nbsp;");
            }
            else
            {
                sb1.AppendLine("<a class=small href=\"#cc_action_DAILY_JOURNAL\">Последние 100</a>&nbsp;");
            }
            bool last100 = (from == null);
            if (last100)
            {
                from = DateTime.Now;
            }
            for (int k = -6; k <= 6; k++)
            {
                var om = from.Value.AddMonths(k);
                if (om.CompareTo(DateTime.Now) <= 0)
                {

                    bool isCurrent = !last100 && om.ToString("MM.yy").Equals(from.Value.ToString("MM.yy"));
                    var omstr = "01." + om.ToString("MM.yyyy") + " 01." + om.AddMonths(1).ToString("MM.yyyy");
                    if (isCurrent)
                    {
                        sb1.AppendLine("<span class=small>" + om.ToString("MMM yy") + "</span>");
                    }
                    else
                    {
                        sb1.AppendLine("<a class=small href=\"#cc_action_DAILY_JOURNAL " + omstr + "\">" + om.ToString("MMM yy") + "</a>");
                    }
                }
            }
            sb1.AppendLine("<br/><br/><br/>");
        }
    }
}
