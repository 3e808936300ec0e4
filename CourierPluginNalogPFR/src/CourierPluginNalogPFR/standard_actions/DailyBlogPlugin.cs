/*
 * Builds the HTML body of a day-by-day feed of documents sent or received by the local
 * organization and swaps it into the page template in place of the ###doclist### marker.
 * fillDailyBlog overrides the DailyInfoPlugin hook and queries either a requested period or the
 * 100 newest documents. It then walks them newest day first, writing month headers, day anchors, a
 * folder link per direction, a heading per correspondent and a box per document with its status
 * and attachments. Each month's day links are collected during the walk and inserted back at the
 * spot recorded under that month's header. addPeriodLinks writes the month navigation row at the
 * top, and addAttachmentsInfo lists one document's attachments.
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
    public class DailyBlogPlugin : DailyInfoPlugin
    {
        public DailyBlogPlugin()
        {
            this.templateName = "daily.htm";
        }

        /// <summary>
        /// When from and to are both null, the method works in last-100 mode; otherwise from is the
        /// inclusive start of the period and to its exclusive end. sb is touched only by the final
        /// Replace, so an exception before it leaves the template unchanged and is reported through
        /// the GUI rather than rethrown.
        /// </summary>
        protected override void fillDailyBlog(StringBuilder sb, DateTime? from, DateTime? to)
        {
            GenericArmGUI gui = (GenericArmGUI)GenericArmGUI.getInstance();
            try
            {
                StringBuilder sb1 = new StringBuilder();
                // Without a period, the inner query keeps only the 100 newest rows within the last
                // 365 days; with a period, neither limit applies.
                string top = from == null && to == null ? "TOP(100)" : "";
                string dateRange = from == null && to == null ? " AND DOC_TRANSFER_DATE>(getDate()-365) " : "";
                if (from != null)
                {
                    // Only the date part of from is used, so the range starts at midnight of that
                    // day and includes it.
                    dateRange = " AND DOC_TRANSFER_DATE>=(CONVERT(DATETIME, '" + from.Value.ToString("yyyy-MM-dd") + " 00:00:00', 102)) ";
                }
                if (from != null)
                {
                    // The end bound is exclusive, so the parameter pair 01.MM.yyyy 01.MM.yyyy
                    // produced by addPeriodLinks covers exactly one calendar month.
                    dateRange += " AND DOC_TRANSFER_DATE<(CONVERT(DATETIME, '" + to.Value.ToString("yyyy-MM-dd") + " 00:00:00', 102)) ";
                }
                int abnId = CourierEngine.Instance.LocalOrganization.Id;
                string abnFilter = " AND (DOC_SENDER_ABN_ID=" + abnId.ToString() + " OR DOC_RECIPIENT_ABN_ID=" + abnId.ToString() + ") ";
                // The inner SELECT applies the filters and, in last-100 mode, takes the newest
                // rows. The outer ORDER BY sorts newest day first, then by DOC_INCOMING, then by
                // the sum of both party ids. Because one party is always the local organization,
                // the sum groups rows by the other party: with a local id of 5, partners 7 and 9
                // sort as 12 and 14. The direction and correspondent headings in the loop rely on
                // this grouping.
                List<CourierDocument> docsForReg = CourierDocument.select<CourierDocument>("(SELECT " + top + " DOC.*, DT.*, \r\n                    ABNR.ABN_NAME AS ABN_NAME_R, ABNR.ABN_CODE AS ABN_CODE_R,\r\n                    ABNS.ABN_NAME AS ABN_NAME_S, ABNS.ABN_CODE AS ABN_CODE_S\r\n                    FROM (DOCS AS DOC LEFT OUTER JOIN\r\n                    DOC_TYPES AS DT ON DOC.DOC_TYPE_ID = DT.DT_ID) LEFT OUTER JOIN\r\n                    ABONENTS AS ABNR ON DOC.DOC_RECIPIENT_ABN_ID = ABNR.ABN_ID\r\n                    LEFT OUTER JOIN\r\n                    ABONENTS AS ABNS ON DOC.DOC_SENDER_ABN_ID = ABNS.ABN_ID\r\n                    WHERE DOC_PURGED=0 AND DOC_SERVICE_MSG=0 " + dateRange + abnFilter + (top != "" ? " ORDER BY DOC_TRANSFER_DATE DESC" : "") + ") \r\n                    ORDER BY DATEPART(year, DOC_TRANSFER_DATE) DESC, \r\n                    DATEPART(dayofyear, DOC_TRANSFER_DATE) DESC, \r\n                    DOC_INCOMING, (DOC_RECIPIENT_ABN_ID+DOC_SENDER_ABN_ID)");

                // The start value lies well ahead of now, so a document dated in the past never
                // matches it and the first document opens a day heading.
                DateTime curDt = DateTime.Now.AddDays(100);
                bool? curIsIncoming = null;
                Courier.NET.standard_plugins.VerboseDocStatePlugin vdsp = new Courier.NET.standard_plugins.VerboseDocStatePlugin();
                vdsp.init();
                CourierPluginNalogPFR.standard_plugins.VerboseExtDocStatePlugin vextdsp = new CourierPluginNalogPFR.standard_plugins.VerboseExtDocStatePlugin();
                vextdsp.init();
                int? curAbnId = null;
                addPeriodLinks(sb1, from);
                // dayLinks holds the period string for the folder link. dayLinks0 collects the
                // current month's day anchors, and dayLinks0pos is where they will be inserted.
                string dayLinks = "";
                string dayLinks0 = "";
                int dayLinks0pos = 0;
                bool isFirstDay = true;
                string dayBacklink = "<div class=small style=\"width=100%;text-align:right\"><a href=\"#toc\">(к оглавлению)</a></div>";
                foreach (CourierDocument doc in docsForReg)
                {
                    DateTime curDoc = doc.transferDate.Value;
                    if (curDoc.Month != curDt.Month)
                    {
                        sb1.AppendLine("<br/><div class=\"dailyblog_month\">" + curDoc.ToString("MMMM yyyy") + "</div>");
                        // The previous month's day links are inserted at that month's recorded
                        // position before the new position is taken. Taking the new position first
                        // would leave it short by the length of the inserted text.
                        if (dayLinks0 != "" && dayLinks0pos > 0)
                        {
                            sb1.Insert(dayLinks0pos, dayLinks0);
                        }
                        dayLinks0pos = sb1.Length;
                        dayLinks0 = "";
                    }
                    // A new day resets direction and correspondent, so both headings are written
                    // again under it.
                    if (curDoc.Date != curDt.Date)
                    {
                        if(!isFirstDay) {
                            sb1.AppendLine(dayBacklink);
                        }
                        sb1.AppendLine("<br/><a id=\"" + curDoc.ToString("dd_MM") + "\"/><div class=\"main14green dailyblog_day\">" + curDoc.ToString("dd MMMM") + "</div>");
                        // Days arrive newest first, so prepending leaves the links in ascending
                        // order: days 20, 15 and 3 visited in that order yield 03 15 20.
                        dayLinks0 = "<a class=small href=\"#" + curDoc.ToString("dd_MM") + "\">" + curDoc.ToString("dd") + "</a>&nbsp;" + dayLinks0;
                        curDt = curDoc;
                        curIsIncoming = null;
                        curAbnId = null;
                        isFirstDay = false;
                    }
                    // A change of direction writes a folder icon whose link opens the Incoming or
                    // Sent folder filtered to this single day, with the same date given as both
                    // ends of the period. Clearing curAbnId forces a new correspondent heading.
                    if (curIsIncoming == null || curIsIncoming != doc.isIncoming)
                    {
                        string curDocMovingDate = curDoc.ToString("dd.MM.yyyy");
                        dayLinks = curDocMovingDate + " " + curDocMovingDate;
                        string folderimg = doc.isIncoming ? "folder_inbox.png" : "folder_outbox.png";
                        string foldername = doc.isIncoming ? "Входящие" : "Отправленные";
                        string foldermethod = doc.isIncoming ? "INCOMING" : "SENT";
                        sb1.AppendLine("<div class=small><a style=\"vertical-align:middle;\" href=\"#cc_select_folder_"+foldermethod+" PERIOD "+dayLinks+" INIT\" title=\"Щелкните по иконке для перехода в папку ["+foldername+"] с фильтром за "+curDocMovingDate+"\"><img src='../images/24x24/" + folderimg + "' border=0/></a></div>");
                        curIsIncoming = doc.isIncoming;
                        curAbnId = null;
                    }
                    int? abnId0 = doc.isIncoming ? doc.senderAbnId : doc.receiverAbnId;
                    if (curAbnId != abnId0)
                    {
                        string movingText = doc.isIncoming ? "Получено из " : "Отправлено в ";
                        // Names come from the ABN_NAME_S and ABN_NAME_R aliases joined in the
                        // query. The correspondent is the sender for incoming documents and the
                        // recipient for outgoing ones.
                        string movingAbnName = doc.isIncoming ? doc.dbFields["ABN_NAME_S"].ToString() : doc.dbFields["ABN_NAME_R"].ToString();

                        sb1.AppendLine("<div class=boldlink12>" + movingText + truncateInMiddle(HTMLHelper.filterHTML(movingAbnName), 80, 30) + "</div>");
                        curAbnId = abnId0;
                    }

                    // The box opened here is closed by the </div> appended after the status line
                    // and attachments.
                    openFileboxTag(sb1);
                    renderFileboxMainInfo(sb1, doc);

                    // If either state value contains ERROR or REJECTED in any letter case, the
                    // status line turns red. For example, a state of Sent with an extended state
                    // of Rejected gives SENTREJECTED.
                    string state = (doc.state + doc.extState).ToUpper();
                    bool isError = state.Contains("ERROR") || state.Contains("REJECTED");
                    sb1.AppendLine("<div class=small " + (isError ? "style='color:red'" : "") + ">Статус: " + vdsp.formatLine(null, doc) + " " + vextdsp.formatLine(null, doc) + "</div>");
                    if (doc.hasAttachments)
                    {
                        addAttachmentsInfo(sb1, doc);
                    }
                    sb1.AppendLine("</div>");
                    sb1.AppendLine("<br/>");
                }
                // The loop writes a backlink and a month's day links only when the day or month
                // changes, so the last day and the last month get them here.
                if (!isFirstDay)
                {
                    sb1.AppendLine(dayBacklink);
                }
                if (dayLinks0 != "" && dayLinks0pos > 0)
                {
                    sb1.Insert(dayLinks0pos, dayLinks0);
                }
                sb.Replace("###doclist###", sb1.ToString());
            }
            catch (Exception ex)
            {
                gui.showErrorMessage("Ошибка генерации страницы", ex);
            }
        }
        
        /// <summary>
        /// Writes the Последние 100 entry, as plain text in last-100 mode and as a link otherwise.
        /// It then adds month links for the reference month and six months on either side, skipping
        /// months after now. The reference is from, or now in last-100 mode, where only the current
        /// month and the six before it appear.
        /// </summary>
        private void addPeriodLinks(StringBuilder sb1, DateTime? from)
        {
            if (from == null)
            {
                sb1.AppendLine("<span class=small>Последние 100</span>&nbsp;");
            }
            else
            {
                sb1.AppendLine("<a class=small href=\"#cc_action_DAILY_BLOG\">Последние 100</a>&nbsp;");
            }
            bool last100 = (from == null);
            if(last100) {
                from = DateTime.Now;
            }
            for (int k = -6; k <= 6; k++)
            {
                var om = from.Value.AddMonths(k);
                if (om.CompareTo(DateTime.Now) <= 0)
                {

                    // In last-100 mode no month is marked as current; otherwise the month of from
                    // is written as plain text instead of a link.
                    bool isCurrent = !last100 && om.ToString("MM.yy").Equals(from.Value.ToString("MM.yy"));
                    // Each link carries the first day of the month and the first day of the next
                    // one, which the exclusive end bound turns into one whole month.
                    var omstr = "01." + om.ToString("MM.yyyy") + " 01." + om.AddMonths(1).ToString("MM.yyyy");
                    if (isCurrent)
                    {
                        sb1.AppendLine("<span class=small>" + om.ToString("MMM yy") + "</span>");
                    }
                    else
                    {
                        sb1.AppendLine("<a class=small href=\"#cc_action_DAILY_BLOG " + omstr + "\">" + om.ToString("MMM yy") + "</a>");
                    }
                }
            }
            sb1.AppendLine("<br/><br/><br/>");
        }
        
        /// <summary>
        /// Writes the attachment list, skipping attachments of type описание. The heading and
        /// opening box div are inserted at the saved start position only when at least one
        /// attachment was listed, so nothing appears when all are skipped.
        /// </summary>
        private void addAttachmentsInfo(StringBuilder sb1, CourierDocument doc)
        {
            int attachmentsPos = sb1.Length;
            var atts = doc.getAttachments();
            int realAttNum = 0;
            foreach (CourierAttachment att in atts)
            {
                if (att.attDocType == "описание") continue;
                string attName = HTMLHelper.filterHTML(att.FileName);
                sb1.AppendLine("<div class=small><img src='../images/16x16/attach.png'/><a href=\"#cc_view_attachment_" + att.Id.ToString() + "_" + doc.Id.ToString() + "\" title=\"" + attName + "\">" + truncateInMiddle(attName, 80, 10) + "</a></div>");
                realAttNum++;
            }
            if (realAttNum > 0)
            {
                sb1.Insert(attachmentsPos, "<div class=small><b>У документа имеются вложения:</b></div>\r\n<div class=dailyblog_attbox>");
                sb1.AppendLine("</div>");
            }
        }
    }
}
