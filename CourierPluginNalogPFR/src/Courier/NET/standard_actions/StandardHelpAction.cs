/*
 * Turns help-menu commands into actions. With no parameter it opens the local help index in the
 * shell. If that index is absent, it opens the online help URL from the OnlineService settings, or
 * shows a message when that setting is empty too. A parameter is matched as a keyword and leads to
 * one of these: the chat window, an online help page, the FAQ, the about box, a saved screenshot,
 * a remote-assistance tool, the log folder, or the license information. The typed execute returns
 * false on every path that does not throw.
 */
using System;
using System.Windows.Forms;
using Courier.NET.engine;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.GUI;
using Courier.NET.Utils;

namespace Courier.NET.standard_actions
{
  [Plugin]
  public class StandardHelpAction : IActionPlugin
  {
    #region IActionPlugin Members

    /// <summary>
    /// The as cast passes null to the typed overload when the engine is a GenericArmEngine that is
    /// not a CourierEngine.
    /// </summary>
    public bool execute(GenericArmEngine engine, string parameter)
    {
      return execute(engine as CourierEngine, parameter);
    }

    public bool execute(CourierEngine engine, string parameter)
    {
      string onlineHelpUrl = CourierEngine.Instance.getSetting("OnlineService", "HelpURL");
      // Checked before the parameter is looked at, but the result is only used when the parameter
      // is empty.
      bool hasLocalHelp = File.Exists(Application.StartupPath + "/help/index.html");
      if (String.IsNullOrEmpty(parameter))
      {
        if (hasLocalHelp)
        {
          GenericArmEngine.viewInShell("file://" + Application.StartupPath + "/help/index.html");
        }
        else
        {
          if (String.IsNullOrEmpty(onlineHelpUrl))
          {
            engine.getGUI().showMessage("Локальный файл Справки не обнаружен, ссылка на Online-версию тоже!");
          }
          else
          {
            GenericArmEngine.viewInShell(CourierEngine.Instance.getSetting("OnlineService", "HelpURL"));
          }
        }
      }
      else
      {
        // Comparisons are exact and case-sensitive, and a keyword that matches nothing does
        // nothing. The exact "ONLINE" test must stay ahead of StartsWith("ONLINE"): that branch
        // takes Substring(7), which throws on the six-character "ONLINE".
        if (parameter.Equals("KRANIK"))
            CourierNETLib.RobotKranikForm.getInstance().openChatWindow(CourierEngine.Instance.getSetting("GUI", "KranikUrl"));
        else if (parameter.Equals("ONLINE"))
          GenericArmEngine.viewInShell(CourierEngine.Instance.getSetting("OnlineService", "HelpURL"));
        else if (parameter.StartsWith("ONLINE"))
        {
          // Skips "ONLINE" plus one separator character, so "ONLINE license.htm" yields
          // "license.htm". A parameter exactly seven characters long yields an empty string.
          string onlineDot = parameter.Substring(7).Trim();
          if (onlineDot.Equals("license.htm"))
          {
            // Opening the license page removes the NO_LICENSE warning before the browser is
            // launched.
            CourierGUI.Instance.clearGenericWarning("NO_LICENSE");
          }
          // The page is appended as a query string, giving HelpURL + "?license.htm".
          GenericArmEngine.viewInShell(CourierEngine.Instance.getSetting("OnlineService", "HelpURL") + "?" + onlineDot);
        }
        else if (parameter.Equals("FAQ"))
        {
          if (!String.IsNullOrEmpty(GenericArmEngine.SupportFAQ))
          {
            GenericArmEngine.viewInShell(GenericArmEngine.SupportFAQ);
          }
          else
          {
            // When no FAQ address is configured, the url of the ONLINESERVICE folder is used
            // instead.
            GenericArmEngine.viewInShell(GenericArmEngine.Folders.getFolder("ONLINESERVICE").url);
          }
        }
        else if (parameter.Equals("ABOUT"))
          engine.getGUI().showAboutBox();
        else if (parameter.Equals("SCREENSHOT"))
          makeScreenShot();
        else if (parameter.Equals("TEAMVIEWER"))
          runTeamViewer();
        else if (parameter.Equals("OPEN_LOGS_DIR"))
          openLogsDir();
        else if (parameter.Equals("LICENSE"))
          showLicenseInfo();
      }

      return false;
    }

    private void showLicenseInfo()
    {
      CourierEngine eng = CourierEngine.Instance;
      if (eng.currentLicense != null)
      {
        LicenseInfo licInfo = eng.currentLicense;
        licInfo.showLicenseInfo();
      }
      else
      {
        CourierGUI.Instance.showMessage("Лицензии не обнаружено!");
      }
    }

    private void makeScreenShot()
    {
      // The file is named from the current time to the second and placed in the logger's logs
      // directory.
      string imageFile = RennefenLogger.LogsDir + "\\Error" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
      // Captures only the primary screen, at 16 bits per pixel (RGB565), which lowers colour depth
      // compared with the screen.
      Bitmap screenshot = new Bitmap(Screen.PrimaryScreen.Bounds.Width,
                                      Screen.PrimaryScreen.Bounds.Height,
                                      System.Drawing.Imaging.PixelFormat.Format16bppRgb565);
      Graphics gr = Graphics.FromImage(screenshot);
      gr.CopyFromScreen(Screen.PrimaryScreen.Bounds.X,
                         Screen.PrimaryScreen.Bounds.Y,
                         0, 0, Screen.PrimaryScreen.Bounds.Size,
                         CopyPixelOperation.SourceCopy);
      screenshot.Save(imageFile, System.Drawing.Imaging.ImageFormat.Png);
      CourierGUI.Instance.showWarningMessage("Диагностическая информация сохранена." +
        "\r\nТеперь Вы можете приложить её к письму для Службы Поддержки." +
        "\r\n\r\nВнимание! Перед отправкой снимка экрана убедитесь, что он не содержит конфиденциальной информации." +
        "\r\nПри необходимости отредактируйте изображение в любом графическом редакторе (например, в Paint).");
      // Explorer's /select switch opens the folder with the new PNG highlighted.
      Process.Start("explorer.exe", "/select, \"" + imageFile + "\"");
    }

    private void runTeamViewer()
    {
      // The display name and executable fall back to TeamViewerQS values when RemoteAssistant
      // settings are absent.
      string tvdName = CourierEngine.Instance.getSetting("RemoteAssistant", "displayName", "TeamViewerQS");
      string tvdExe = CourierEngine.Instance.getSetting("RemoteAssistant", "exeName", "TeamViewerQS.exe");
      ProcessStartInfo path = new ProcessStartInfo();
      path.FileName = Application.StartupPath + "\\" + tvdExe;
      path.WorkingDirectory = Application.StartupPath;
      // With shell execute off, the executable is started directly from the application folder.
      path.UseShellExecute = false;
      path.WindowStyle = ProcessWindowStyle.Normal;
      try
      {
        // WaitForExit blocks this thread until the tool closes. A failure to start is shown as an
        // error rather than thrown.
        using (Process p = Process.Start(path))
          p.WaitForExit();
      }
      catch (Exception ee)
      {
        GenericArmGUI.getInstance().showErrorMessage("Ошибка запуска утилиты " + tvdName + ": ", ee);
      }
    }

    private void openLogsDir()
    {
      // Opens Explorer with courier.log selected inside the logs directory.
      Process.Start("explorer.exe", "/select, \"" + RennefenLogger.LogsDir + "\\courier.log\"");
    }

    #endregion
  }
}
