/*
 * Imports document files through an import plugin chosen from the parameter's type, subtype and
 * extra fields. An empty parameter only shows the local import page. Otherwise the plugin's
 * availability for the local organization is checked first. Files then come from a dialog or from
 * a folder by mask, and scans that fail ImageChecker trigger a warning. Files are imported one by
 * one, with a fresh plugin each, or handed over together as a "|"-joined list. In auto-script runs
 * each file is moved to a Processed or ERROR subfolder with a report. Outside them a single
 * imported document that is not STORED is taken through the wizard.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.GUI;
using Courier.NET.GUI;
using MelveLin.util;
using Courier.NET.Utils;
using CourierPluginStandard.standard_actions;

namespace Courier.NET.standard_actions
{
  [Plugin]
  public class StandardImportDocAction : ShowLocalPagePlugin
  {
    /// <summary>
    /// When set, its Id becomes parentDocId of each per-file DefaultImportDocPlugin; this applies
    /// in single-file mode only.
    /// </summary>
    public CourierDocument parentDoc = null;
    /// <summary>
    /// Handed to the selecting plugin and to every per-file plugin, so all of them share one
    /// dictionary across this instance's calls.
    /// </summary>
    public Dictionary<string, object> multiDocContext { get; set; } = new Dictionary<string, object>();

    protected override string getPageName()
    {
      return "importdocument.htm";
    }

    public override bool execute(CourierEngine engine, string parameter)
    {
      if (String.IsNullOrEmpty(parameter))
      {
        // The base class writes the page, which is then opened from its temporary file name.
        base.execute(engine, parameter);
        ((CourierGUI)engine.getGUI()).openUrl(getTmpPageFileName());
        return false;
      }

      // Fields are split on tabs if any tab is present, otherwise on spaces. Example: "T * * .
      // *.xml X" gives type T, empty subtype and extra, no folder, mask *.xml and extra params X.
      char sep = parameter.Contains("\t") ? '\t' : ' ';
      string[] parts = parameter.Split(sep);
      string itype = "";
      string isubtype = "";
      string iextra = "";
      string srcFolder = "";
      string mask = "*.*";
      string xpars = "";
      // A short parameter throws IndexOutOfRange here. The fields read before that point keep
      // their values and the rest stay at defaults, so "T S" imports via the dialog with mask *.*
      // and no extra params.
      try
      {
        itype = parts[0];
        isubtype = parts[1];
        if (isubtype == "*")
          isubtype = "";
        iextra = parts[2];
        if (iextra == "*")
          iextra = "";
        srcFolder = parts[3];
        if (srcFolder == ".")
          srcFolder = "";
        mask = parts[4];
        xpars = parts[5];
      }
      catch (Exception)
      {
        //devmode - ничего не делаем, все параметры по умолчанию;
      }

      // This instance decides availability, the file filter and multi-file mode, and in multi-file
      // mode it performs the import itself.
      IImportDocPlugin ip = engine.PluginsManager.getImportDocPlugin(itype, isubtype, iextra);
      ip.multiDocContext = multiDocContext;

      CourierAbonent senderOrg = engine.LocalOrganization;
      string notAvailReason = "";
      if (!ip.isAvailableForAbonent(senderOrg, out notAvailReason))
      {
        if (string.IsNullOrEmpty(notAvailReason))
        {
          notAvailReason = "Импорт данного типа (" + parameter + ") документов недоступен для выбранной организации-отправителя " + senderOrg.type + " " + senderOrg.code + " " + senderOrg.Name;
        }
        engine.getGUI().showWarningMessage(notAvailReason);
        return false;
      }

      // The default mask is replaced by one derived from the plugin's dialog filter; the mask is
      // only used when a source folder is given.
      if (mask == "*.*")
        mask = FileUtils.getMaskFromFilter(ip.getFileDialogFilter());
      bool multi = ip.isMultiFile();
      Type fileParsingFilterType = ip.getFileParsingFilterType();
      customizeParsingFilterPlugin();

      // An empty or "." source folder means the user picks files in a dialog.
      string[] files = String.IsNullOrEmpty(srcFolder) ? selectFiles(ip, multi, fileParsingFilterType) : selectFromFolder(srcFolder, mask, fileParsingFilterType);

      if (files == null || files.Length == 0)
        return false;

      // Every selected file is checked; the user can still go ahead despite the listed problems.
      Dictionary<string, string> badImageFiles = ImageChecker.checkImagesPack(new List<string>(files));
      if (badImageFiles.Count > 0)
      {
        if (!CourierEngine.Instance.getGUI().showWarningDlg("Некоторые файлы отсканированных документов не прошли проверку на соответствие требованиям ФНС:\r\n" +
          ImageChecker.dictionaryToString(badImageFiles) + " Все равно выполнить импорт файлов?", "Найдены некорректные сканы документов!"))
        {
          return false;
        }
      }
      bool res = false;
      List<CourierDocument> affectedDocs = new List<CourierDocument>();
      if (!multi)
      {
        for (int i = 0; i < files.Length; i++)
        {
          // A new list per file makes the .warnings and .errorlog reports hold only that file's
          // messages.
          RennefenLogger.LocalWarningsAndErrors = new List<RennefenLogger.LogEntry>();
          string filename = files[i];
          if (AutoScripterSettings.isAutoScripterOperationShouldBreak())
            break;
          bool eachRes = false;
          // A new plugin per file keeps one import's state out of the next. When it is not a
          // DefaultImportDocPlugin, dip is null, so the parent id, ExtraParams and the exclusion
          // check are skipped and moved files take no attachments along.
          IImportDocPlugin eachIp = engine.PluginsManager.getImportDocPlugin(itype, isubtype, iextra);
          DefaultImportDocPlugin dip = eachIp as DefaultImportDocPlugin;
          eachIp.multiDocContext = multiDocContext;
          if (dip != null)
          {
            if (parentDoc != null)
            {
              dip.parentDocId = parentDoc.Id;
            }
            dip.ExtraParams = xpars;
          }

          // Excluded files are skipped without being moved, even in auto-script runs.
          if (dip != null && dip.isExcludedFromAutoImportAsMainDocument(filename))
          {
            if (AutoScripterSettings.IsAutoScriptRunning)
            {
              RennefenLogger.infoDevMode("Пропускаем неосновной документ " + filename);
            }
            else
            {
              CourierGUI.Instance.showWarningMessage("Файл " + filename + " не может быть импортирован как основной документ (возможно, его можно приложить как вложение)");
            }
            continue;
          }
          RennefenLogger.info("Импортируем файл " + filename);
          string errMsg = "";
          try
          {
            // An exception counts as a failed import, and its message is kept for the error log.
            eachRes = eachIp.import(filename);
            if (eachRes)
            {
              RennefenLogger.info("Файл " + filename + " импортирован успешно!");
            }
            else
            {
              RennefenLogger.warn("Файл " + filename + " НЕ ИМПОРТИРОВАН!");
            }
          }
          catch (Exception ee)
          {
            eachRes = false;
            errMsg = ee.Message;
            CourierGUI.Instance.showErrorMessage("Ошибка импорта файла " + TextUtils.truncateFileName(filename, 32), ee);
          }
          if (AutoScripterSettings.IsAutoScriptRunning)
          {
            if (eachRes)
            {
              moveImportedDocsToProcessed(filename, dip);
            }
            else
            {
              moveImportedDocsToError(filename, dip, errMsg);
            }
          }
          // The overall result is true if at least one file was imported.
          res |= eachRes;
          if (eachRes)
          {
            affectedDocs.Add(eachIp.getDocument() as CourierDocument);
          }
          else
          {
            // After a failure the user is asked whether to continue, except after the last file.
            if (i < files.Length - 1)
            {
              if (!CourierGUI.Instance.showWarningDlg("Продолжить импорт оставшихся файлов?"))
                break;
            }
          }
        }
      }
      else
      {
        // Every name gets a trailing separator, so two files give "a.xml|b.xml|".
        string fileList = "";
        foreach (string fname in files)
        {
          fileList = fileList + fname + "|";
        }
        res = ip.import(fileList);
        if (res)
        {
          // If the plugin reports no imported documents, its current document is added so that
          // affectedDocs has one entry.
          if ((ip as DefaultImportDocPlugin).getImportedDocs().Count == 0)
          {
            (ip as DefaultImportDocPlugin).getImportedDocs().Add(ip.getDocument() as CourierDocument);
          }
          affectedDocs = (ip as DefaultImportDocPlugin).getImportedDocs();
        }
      }

      // The wizard runs only when WizardMode is "true" in any case (default "true"), exactly one
      // document was affected, and no auto-script is running. With that count the loop body runs
      // at most once.
      if (res && engine.getSetting("GUI", "WizardMode", "true").Equals("true", StringComparison.OrdinalIgnoreCase) && affectedDocs.Count == 1 && !AutoScripterSettings.IsAutoScriptRunning)
      {
        // run wizard for imported doc(s)
        for (int i = 0; i < affectedDocs.Count; i++)
        {
          CourierDocument corrDoc = affectedDocs[i];
          string corrDocSt = corrDoc.state;
          // STORED documents are passed over without the wizard.
          if (corrDocSt == "STORED")
          { // skip stored docs - they do not require processing with wizard
            continue;
          }
          CourierDocWizard wizard = new CourierDocWizard(corrDoc);
          wizard.askForStart = (i == 0); //if there are more than 1 doc imported, we ask user about start only once
          if (!wizard.Run())
          {
            if (i < affectedDocs.Count - 1)
            {
              if (!CourierGUI.Instance.showConfirmDlg("Запустить Помощника для оставшихся файлов?"))
              {
                break;
              }
            }
          }
        }
        ip = null;
      }
      // Ends per-file log collection for this run.
      RennefenLogger.LocalWarningsAndErrors = null;
      return res;
    }

    /// <summary>
    /// Moves the file and its attachments into a Processed subfolder beside it. A .warnings file in
    /// code page 1251 is written there when the run logged warnings or errors.
    /// </summary>
    private void moveImportedDocsToProcessed(string filename, DefaultImportDocPlugin plugin)
    {
      RennefenLogger.info("Перемещаем в обработанные");
      string importFolder = Path.GetDirectoryName(filename);
      string procFolder = importFolder + "\\" + "Processed";
      moveProcessedFiles(filename, plugin, importFolder, procFolder);
      string warningReport = RennefenLogger.getLocalWarningsAndErrorsLog(true);
      if (!String.IsNullOrEmpty(warningReport))
      {
        File.WriteAllText(procFolder + "\\" + Path.GetFileNameWithoutExtension(filename) + ".warnings", warningReport, Encoding.GetEncoding(1251));
      }
    }

    /// <summary>
    /// Shared by both outcomes. Creates the target folder, replaces any same-named file there, and
    /// moves the main file. Attachments are then looked up by FileName in the import folder, and
    /// those not found are skipped.
    /// </summary>
    private static void moveProcessedFiles(string filename, DefaultImportDocPlugin plugin, string importFolder, string procFolder)
    {
      if (!Directory.Exists(procFolder))
        Directory.CreateDirectory(procFolder);
      string procFile = procFolder + "\\" + Path.GetFileName(filename);
      if (File.Exists(procFile))
        File.Delete(procFile);
      RennefenLogger.infoDevMode("Переносим файл " + filename);
      File.Move(filename, procFile);
      if (plugin == null || !(plugin.getDocument() is CourierDocument))
        return;
      List<CourierAttachment> attachments = (plugin.getDocument() as CourierDocument).getAttachments();
      if (attachments != null)
        foreach (CourierAttachment att in attachments)
        {
          string attFileName = importFolder + "\\" + att.FileName;
          RennefenLogger.infoDevMode("Переносим вложение " + att.FileName);
          if (File.Exists(attFileName))
          {
            procFile = procFolder + "\\" + Path.GetFileName(attFileName);
            if (File.Exists(procFile))
              File.Delete(procFile);
            File.Move(attFileName, procFile);
          }
        }
    }

    /// <summary>
    /// Moves into an ERROR subfolder. The .errorlog combines the exception message with collected
    /// warnings and is written only when that text is non-empty, for example not when import simply
    /// returned false with nothing logged.
    /// </summary>
    private void moveImportedDocsToError(string filename, DefaultImportDocPlugin plugin, string errMsg)
    {
      RennefenLogger.warn("Перемещаем в ОШИБОЧНЫЕ");
      string importFolder = Path.GetDirectoryName(filename);
      string errFolder = importFolder + "\\" + "ERROR";
      moveProcessedFiles(filename, plugin, importFolder, errFolder);
      string warningReport = RennefenLogger.getLocalWarningsAndErrorsLog(true);
      if (!String.IsNullOrEmpty(warningReport))
      {
        errMsg = errMsg + "\r\nИные предупреждения, выдававшиеся по ходу импорта:\r\n" + warningReport;
      }
      if (!String.IsNullOrEmpty(errMsg))
      {
        File.WriteAllText(errFolder + "\\" + Path.GetFileNameWithoutExtension(filename) + ".errorlog", errMsg, Encoding.GetEncoding(1251));
      }
    }

    /// <summary>
    /// Keeps files that match any of the ";"-separated masks and, when a parsing filter type is
    /// given, that the parsing filter both parses and accepts. A file that matches two masks is
    /// listed twice.
    /// </summary>
    protected virtual string[] selectFromFolder(string folder, string mask, Type parsingFilterType)
    {
      List<string> files = new List<string>();
      // One filter instance, built with its parameterless constructor, is reused for every file
      // and mask.
      IFileParsingFilter pf = parsingFilterType == null ? null : (IFileParsingFilter)Activator.CreateInstance(parsingFilterType);
      RennefenLogger.info("Просмотр каталога " + folder + " по маске " + mask);
      string[] masks = mask.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
      foreach (string msk in masks)
      {
        IEnumerable<string> curfiles = Directory.EnumerateFiles(folder, msk);
        List<string> curFilesToImport = new List<string>();
        foreach (string curfile in curfiles)
        {
          // isContentSuitable takes no file argument and is called right after a successful parse,
          // so it judges the file just parsed.
          if (pf == null || pf.parse(curfile))
          {
            if (pf == null || pf.isContentSuitable())
              curFilesToImport.Add(curfile);
          }
        }
        files.AddRange(curFilesToImport);
      }
      RennefenLogger.info("Найдено " + files.Count + " файлов");
      return files.ToArray();
    }

    /// <summary>
    /// Returns null when no files are chosen. With a parsing filter type the extended dialog always
    /// allows multiple files, even when multi is false.
    /// </summary>
    protected virtual string[] selectFiles(IImportDocPlugin plugin, bool multi, Type parsingFilterType)
    {
      string[] to_return = null;
      if (parsingFilterType == null)
      {
        to_return = CourierGUI.showMultiselectOpenFileDlg(multi ? "Импорт файлов (для выбора нескольких используйте Ctrl и Shift)" : "Импорт файла", plugin.getFileDialogFilter());
      }
      else
      {
        ExtChooseFileDlg dlg = new ExtChooseFileDlg();
        dlg.IsMultiSelect = true;
        if (dlg.execute(plugin.getFileDialogFilter(), parsingFilterType))
          to_return = dlg.FileNames.ToArray();
      }
      return to_return;
    }

    /// <summary>
    /// Hook for subclasses. It runs after the plugin is chosen and before files are selected.
    /// </summary>
    protected virtual void customizeParsingFilterPlugin()
    {
      //nothing
    }

    /// <summary>
    /// Available only with a license that passes the check and when the local organization's type
    /// is not "Нотариат".
    /// </summary>
    public override bool isAvailableInCurrentMode()
    {
      CourierEngine ce = CourierEngine.Instance;
      if (!ce.checkCurrentLicense())
      {
        return false;
      }
      return CourierEngine.Instance.LocalOrganization.type != "Нотариат";
    }
  }
}
