/*
 * Base for actions that render an HTML daily report. It loads a code-page-1251 template chosen for
 * the abonent type and parses an optional date range from the parameter. A subclass fills the
 * report through fillDailyBlog, and the result is written to page.htm in the temp folder and
 * opened. Subclasses can use the helpers to build file-box markup around each document.
 */
using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;
using MelveLin.GUI;
using Courier.NET.GUI;

namespace CourierPluginStandard
{
  public abstract class DailyInfoPlugin : IActionPlugin
  {
    /// <summary>
    /// Template file name under the html folder; it must be set before execute is called.
    /// </summary>
    public string templateName;
    public bool execute(GenericArmEngine engine, string parameter)
    {
      return execute(engine as CourierEngine, parameter);
    }

    protected abstract void fillDailyBlog(StringBuilder sb, DateTime? from, DateTime? to);

    /// <summary>
    /// Example: a 120-character string with maxLen 80 and tailLen 10 keeps the first 67 characters,
    /// adds "...", then the last 10, giving 80. A string of exactly maxLen also goes through this
    /// path and keeps its length. maxLen must be at least tailLen + 3.
    /// </summary>
    protected string truncateInMiddle(string s, int maxLen, int tailLen)
    {
      if (s.Length < maxLen) 
        return s;
      return s.Substring(0, maxLen - tailLen - 3) + "..." + s.Substring(s.Length - tailLen);
    }

    public bool execute(CourierEngine engine, string parameter)
    {
      string[] parts = parameter.Split(" ".ToCharArray());

      string filename = engine.getAbnTypeRelatedFileName(Application.StartupPath + "/html/" + templateName);
      StreamReader r = new StreamReader(filename, Encoding.GetEncoding(1251));
      StringBuilder sb = new StringBuilder(r.ReadToEnd());
      DateTime? from = null;
      DateTime? to = null;
      // One or two dd.MM.yyyy dates separated by a space. A single date leaves the end open as
      // null. The second date is moved a day later so the range reaches the end of that day.
      if (!String.IsNullOrEmpty(parameter.Trim()))
      {
        string[] dateParts = parameter.Split(" ".ToCharArray());
        from = DateTime.ParseExact(dateParts[0], "dd.MM.yyyy", GenericArmEngine.providerDMY);
        if (dateParts.Length > 1)
        {
          to = DateTime.ParseExact(dateParts[1], "dd.MM.yyyy", GenericArmEngine.providerDMY);
          to = to.Value.AddDays(1); // we cover inclusive period [from to]
        }
      }
      fillDailyBlog(sb, from, to);
      string s = sb.ToString();
      r.Close();

      // Always overwrites the same page.htm, again in code page 1251.
      File.WriteAllBytes(GenericArmEngine.TempPath + "/page.htm", Encoding.GetEncoding(1251).GetBytes(s));
      GenericArmGUI.getInstance().openUrl(GenericArmEngine.TempPath + "/page.htm");
      return true;
    }

    protected void openFileboxTag(StringBuilder sb1)
    {
      sb1.AppendLine("<div class='dailyblog_filebox'>");
    }

    /// <summary>
    /// docId marks an open box. The closing tags are written only while it has a value, and it is
    /// reset by ref so a repeated call adds nothing.
    /// </summary>
    protected void closeFileboxTag(StringBuilder sb1, ref int? docId)
    {
      if (docId.HasValue)
      {
        docId = null;
        sb1.AppendLine("</div>");
        sb1.AppendLine("<br/>");
      }
    }

    protected void renderFileboxMainInfo(StringBuilder sb1, CourierDocument doc)
    {
      string fileName = HTMLHelper.filterHTML(doc.filename);
      string desc = HTMLHelper.filterHTML(doc.description);
      // The link points to the document's first attachment by Id; the full name is in the title
      // and a shortened form is displayed.
      string aLink = "<a href=\"#cc_view_attachment_0_" + doc.Id.ToString() + "\" title=\"" + fileName + "\">" + truncateInMiddle(fileName, 80, 10) + "</a>";
      // ZIP files are shown as grey, non-clickable text.
      if (fileName.ToLower().EndsWith(".zip"))
      {
        aLink = "<span style=\"color:gray\" title=\"Файл " + fileName + " нельзя просмотреть, скорее всего по причине ошибки при приеме!\">" + truncateInMiddle(fileName, 80, 10) + "</span>";
      }
      sb1.AppendLine("<div class=\"dailyFileboxTitle\" title=\"" + desc + "\">" + truncateInMiddle(desc, 100, 30) + "</div>" +
        "<div class=text12>" + aLink + "</div>");
    }
  }
}
