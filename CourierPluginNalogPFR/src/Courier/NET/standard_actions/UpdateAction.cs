/*
 * Handles update commands. "INSTALL" asks for confirmation and then runs the updater. "IMPORT"
 * copies chosen update archives into the application's update folder and offers to install them.
 * Any other parameter shows the online update form modally. Returns true except when the install
 * warning is declined or the file dialog is cancelled.
 */
using System;
using Courier.NET.engine;
using MelveLin.engine;
using Courier.NET.GUI;
using MelveLin.GUI;
using System.IO;
using System.Windows.Forms;

namespace Courier.NET.standard_actions
{
  [Plugin]
  public class UpdateAction : IActionPlugin
  {
    #region IActionPlugin Members

    public bool execute(GenericArmEngine engine, string parameter)
    {
      return execute(engine as CourierEngine, parameter);
    }

    public bool execute(CourierEngine engine, string parameter)
    {
      CourierGUI cGui = CourierGUI.Instance;
      if (parameter == "INSTALL")
      {
        if (!cGui.showWarningDlg("Перед установкой имеющихся обновлений, рекомендуем вначале получить их полный свежий список с сайта Службы Поддержки (кнопка \"Обновления\").\r\nЕсли же Вы уверены, что все необходимые обновления уже получены (в том числе, путем импорта или по почте), и хотите их установить, то нажмите \"ОК\"."))
        {
          return false;
        }
        CourierEngine.Instance.runUpdater();
      }
      else if (parameter == "IMPORT")
      {
        // With the default codename the prefix is "update_Courier.NET", and the dialog shows files
        // matching "update_Courier.NET_*_*_*.7z".
        string prodCodeName = CourierEngine.Instance.getSetting("ProductInfo", "codename", "Courier.NET");
        string fileNamePrefix = "update_" + prodCodeName;
        string filter = "Файлы обновлений Courier.NET|" + fileNamePrefix + "_*_*_*.7z";
        string[] updInstallFiles = CourierGUI.showMultiselectOpenFileDlg("Выберите файлы обновлений (можно несколько)", filter);
        // Cancelling the dialog ends the action with false.
        if (updInstallFiles == null)
          return false;
        int copiedFiles = 0;
        string destDir = Path.Combine(Application.StartupPath, "update");
        if (!Directory.Exists(destDir))
          Directory.CreateDirectory(destDir);
        foreach (string updaterFile in updInstallFiles)
        {
          string shortFileName = Path.GetFileName(updaterFile);
          // Each chosen file is checked again, case-insensitively, for the .7z extension and the
          // prefix, since a name outside the filter can still be picked.
          if (!shortFileName.ToLower().EndsWith(".7z") || !shortFileName.ToLower().StartsWith(fileNamePrefix.ToLower()))
          {
            cGui.showWarningMessage("Файл " + shortFileName + ", скорее всего, не является обновлением Courier.NET и будет пропущен!");
            continue;
          }
          string destFile = Path.Combine(destDir, shortFileName);
          if (File.Exists(destFile))
          {
            if (!cGui.showWarningDlg("Файл обновления " + shortFileName + " уже имеется в каталоге update. Заменить его новым?"))
              continue;
            // The read-only bit is cleared before deleting, because File.Delete refuses read-only
            // files. XOR clears it only because it was just found set.
            FileAttributes fa = File.GetAttributes(destFile);
            if ((fa & FileAttributes.ReadOnly) != 0)
            {
              File.SetAttributes(destFile, fa ^ FileAttributes.ReadOnly);
            }
            File.Delete(destFile);
          }
          File.Copy(updaterFile, destFile, true);
          // The copy keeps the source's read-only attribute, which is cleared so a later import
          // can replace the file.
          FileAttributes newFa = File.GetAttributes(destFile);
          if ((newFa & FileAttributes.ReadOnly) != 0)
          {
            File.SetAttributes(destFile, newFa ^ FileAttributes.ReadOnly);
          }
          copiedFiles++;
        }
        // The install offer appears only if at least one archive was copied.
        if (copiedFiles > 0)
        {
          if (cGui.showConfirmDlg("Обновления успешно импортированы! Установить их прямо сейчас?"))
          {
            CourierEngine.Instance.runUpdater();
          }
          else
          {
            cGui.showWarningMessage("Не забудьте установить импортированные/закачанные обновления!");
          }
        }
      }
      else
      {
        using (OnlineUpdateForm upd = new OnlineUpdateForm())
        {
          upd.ShowDialog();
        }
      }
      return true;
    }

    #endregion
  }
}
