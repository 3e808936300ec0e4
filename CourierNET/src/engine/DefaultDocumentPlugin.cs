/*
 * Implements the default document plugin. It decides which user actions apply to a document, based
 * on the document's state and flags, and then carries those actions out. performAction is the
 * single entry point: it re-reads the document, checks isActionEnabled, then dispatches to
 * handlers for viewing, editing, format checking, signing, encrypting, deleting, saving, archiving
 * and reprocessing. Handlers report back through GoToFolder and HotCountFoldersToRefresh. In batch
 * runs they share multiDocContext and multiDocAbort with the check, sign, edit and exchange
 * plugins they call. The gating follows a state chain: draft or checked, then signing, signed,
 * crypted and sent, with deleted as a side branch. Virtual hooks let subclasses change attachment
 * rules, container lookup and text encoding.
 */
using com.rennefen.mns.formatchecker.intf;
using MelveLin.engine;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.GUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Courier.NET.engine
{
   public partial class DefaultDocumentPlugin : GenericDocPlugin, IDocumentPlugin
   {
      #region constants

      /// <summary>
      /// Indices for the overlay icon of a list item. In this class getOverlayIconIndex only ever
      /// returns OVERLAY_IMG_NONE (-1), meaning no overlay.
      /// </summary>
      public const int OVERLAY_IMG_NONE = -1;
      public const int OVERLAY_IMG_OK = 0;
      public const int OVERLAY_IMG_ERR = 1;
      public const int OVERLAY_IMG_WARNING = 2;
      public const int OVERLAY_IMG_QUESTION = 3;

      /// <summary>
      /// Category values that the REPLY_RETRO "_YES" and "_NO" branches of performAction pass to
      /// performReplyRetro for accepting or rejecting.
      /// </summary>
      public const String CatRetro_ACCEPT = "принятьРетроконверсию";
      public const String CatRetro_REJECT = "отвергнутьРетроконверсию";
      #endregion

      /// <summary>
      /// When false, EDIT and DELETE_ATTACHMENT are disabled whatever the document state is.
      /// </summary>
      protected bool isEditApplicable = true;

      /// <summary>
      /// Флаг применимости форматно-логического контроля
      /// </summary>
      protected bool isFormatCheckApplicable = true;

      /// <summary>
      /// Флаг применимости редактирования описания документа
      /// </summary>
      protected bool isEditDescApplicable = false;

      public DefaultDocumentPlugin()
      {
      }

      /// <summary>
      /// Reports every action as visible. Whether an action can actually run is decided by
      /// isActionEnabled, and whether it is offered prominently by isActionAdvertised.
      /// </summary>
      public bool isActionVisible(string actionName)
      {
         return true;
      }

      /// <summary>
      /// Hook for subclasses. The default false keeps ATTACH disabled even for editable documents
      /// until a subclass returns true.
      /// </summary>
      protected virtual bool isAttachAvailable()
      {
         return false;
      }

      /// <summary>
      /// Maps each known action name to a rule over the document's state and flags. Any name not
      /// matched by a branch falls through to false. VIEW, VIEW_ATTACHMENT and SAVE are the only
      /// actions allowed in every state. The signing chain is expressed here: SIGN needs draft,
      /// checked or signing; CRYPT and SIGN_EXTRA need signed; SEND needs crypted.
      /// </summary>
      public virtual bool isActionEnabled(string actionName)
      {
         if (actionName.Equals(CourierAction.ARM_ACTION_VIEW) || actionName.Equals(CourierAction.ARM_ACTION_VIEW_ATTACHMENT) ||
             actionName.Equals(CourierAction.ARM_ACTION_SAVE))
            return true;
         else if (actionName.Equals(CourierAction.ARM_ACTION_MARK_READ))
            return document.isIncoming && document.isUnread(); 
         else if (actionName.Equals(CourierAction.ARM_ACTION_CHECK))
            return isFormatCheckApplicable && !document.isServiceMessage && !document.isIncoming;
         else if (actionName.Equals(CourierAction.ARM_ACTION_CHECK_SIGNATURES))
            return !document.state.Equals(CourierDocument.STATE_DRAFT) && !document.state.Equals(CourierDocument.STATE_CHECKED)
                && !document.state.Equals(CourierDocument.STATE_DELETED) && !document.state.Equals(CourierDocument.STATE_STORED);
         else if (actionName.Equals(CourierAction.ARM_ACTION_EDIT))
            return isEditApplicable && (document.state.Equals(CourierDocument.STATE_DRAFT) || document.state.Equals(CourierDocument.STATE_CHECKED));
         else if (actionName.Equals(CourierAction.ARM_ACTION_ATTACH))
         {
            // Attachments may only be added while the document is still editable (draft or
            // checked). Only after that does the subclass hook get a say.
            if (!document.state.Equals(CourierDocument.STATE_DRAFT) && !document.state.Equals(CourierDocument.STATE_CHECKED))
               return false;
            return isAttachAvailable();
         }
         else if (actionName.Equals(CourierAction.ARM_ACTION_SIGN))
            return document.state.Equals(CourierDocument.STATE_DRAFT) || document.state.Equals(CourierDocument.STATE_CHECKED)
                || document.state.Equals(CourierDocument.STATE_SIGNING);
         else if (actionName.Equals(CourierAction.ARM_ACTION_CRYPT) || actionName.Equals(CourierAction.ARM_ACTION_SIGN_EXTRA))
            return document.state.Equals(CourierDocument.STATE_SIGNED);
         else if (actionName.Equals(CourierAction.ARM_ACTION_SEND))
            return document.state.Equals(CourierDocument.STATE_CRYPTED);
         else if (actionName.Equals(CourierAction.ARM_ACTION_UNSIGN))
         {
            // Service messages can never be unsigned. In dev mode unsigning is also allowed for
            // draft and checked documents, in addition to the signed, signing and crypted states.
            return !document.isServiceMessage && (document.state.Equals(CourierDocument.STATE_SIGNED) || document.state.Equals(CourierDocument.STATE_SIGNING)
                || document.state.Equals(CourierDocument.STATE_CRYPTED)
                || (GenericArmEngine.devMode && ((document.state.Equals(CourierDocument.STATE_DRAFT) || document.state.Equals(CourierDocument.STATE_CHECKED)))));
         }
         else if (actionName.Equals(CourierAction.ARM_ACTION_UNSIGN_MY))
            return false;
         else if (actionName.Equals(CourierAction.ARM_ACTION_DELETE))
            return document.state.Equals(CourierDocument.STATE_DRAFT) || document.state.Equals(CourierDocument.STATE_CHECKED)
                || document.state.Equals(CourierDocument.STATE_SIGNING)
                || document.state.Equals(CourierDocument.STATE_SIGNED) || document.state.Equals(CourierDocument.STATE_CRYPTED);
         else if (actionName.Equals(CourierAction.ARM_ACTION_UNDELETE))
            return document.state.Equals(CourierDocument.STATE_DELETED);
         else if (actionName.Equals(CourierAction.ARM_ACTION_PURGE))
            return document.state.Equals(CourierDocument.STATE_DELETED);
         else if (actionName.Equals(CourierAction.ARM_ACTION_PROCESS_AGAIN))
            return document.state.Equals(CourierDocument.STATE_PROCESSING_ERROR)
                || document.state.Equals(CourierDocument.STATE_RECEIVED);
         else if (actionName.Equals(CourierAction.ARM_ACTION_SAVE_INCOMING_CONTAINER))
            return document.isIncoming && GenericArmEngine.devMode;
         else if (actionName.Equals(CourierAction.ARM_ACTION_SEND_AGAIN))
            return GenericArmEngine.devMode && (document.state.Equals(CourierDocument.STATE_SENT))
                && (String.IsNullOrEmpty(document.extState) || document.extState.Equals("ERROR"));
         else if (actionName.Equals(CourierAction.ARM_ACTION_DELETE_ATTACHMENT))
            return isEditApplicable && (document.state.Equals(CourierDocument.STATE_DRAFT) || document.state.Equals(CourierDocument.STATE_CHECKED));
         else if (actionName.Equals(CourierAction.ARM_ACTION_ARCHIVEDOC))
            return document.isArchived || document.state.Equals(CourierDocument.STATE_SENT) || (document.isIncoming && !document.isUnread());
         else if (actionName.Equals(CourierAction.ARM_ACTION_WIZARD))
         {
            // The wizard needs exactly one document selected in the GUI list, and that document
            // must be anywhere from draft up to signed.
            return (engine.getGUI().getSelectedDocs().Count == 1 && (document.state == CourierDocument.STATE_DRAFT || document.state == CourierDocument.STATE_CHECKED
               || document.state == CourierDocument.STATE_SIGNING || document.state == CourierDocument.STATE_SIGNED));
         }
         // Иное - недоступно
         return false;
      }

      /// <summary>
      /// Returns the subset of enabled actions to put forward for the current state. For example, a
      /// draft document advertises EDIT and CHECK but not SIGN, while a checked one advertises
      /// SIGN. Any unmatched name returns false.
      /// </summary>
      public virtual bool isActionAdvertised(string actionName)
      {
         // VIEW is always advertised, whatever the state.
         if (actionName.Equals(CourierAction.ARM_ACTION_VIEW))
            return true;
         else if (actionName.Equals(CourierAction.ARM_ACTION_EDIT) || actionName.Equals(CourierAction.ARM_ACTION_CHECK))
            return document.state.Equals(CourierDocument.STATE_DRAFT);
         else if (actionName.Equals(CourierAction.ARM_ACTION_CHECK_SIGNATURES))
            return document.isIncoming && document.state != CourierDocument.STATE_DRAFT && document.state != CourierDocument.STATE_CHECKED
                && document.state != CourierDocument.STATE_DELETED;
         else if (actionName.Equals(CourierAction.ARM_ACTION_SIGN))
            return (document.state.Equals(CourierDocument.STATE_CHECKED) || document.state.Equals(CourierDocument.STATE_SIGNING));
         else if (actionName.Equals(CourierAction.ARM_ACTION_CRYPT))
            return (document.state.Equals(CourierDocument.STATE_SIGNED));
         else if (actionName.Equals(CourierAction.ARM_ACTION_SEND))
            return (document.state.Equals(CourierDocument.STATE_CRYPTED));
         else if (actionName.Equals(CourierAction.ARM_ACTION_PROCESS_AGAIN))
            return document.state.Equals(CourierDocument.STATE_PROCESSING_ERROR);
         else if (actionName.Equals(CourierAction.ARM_ACTION_WIZARD))
         {
            // Same condition as the WIZARD branch of isActionEnabled, so the wizard is advertised
            // exactly when it is enabled.
            return (engine.getGUI().getSelectedDocs().Count == 1 && (document.state == CourierDocument.STATE_DRAFT || document.state == CourierDocument.STATE_CHECKED
               || document.state == CourierDocument.STATE_SIGNING || document.state == CourierDocument.STATE_SIGNED));
         }
         else if (actionName.Equals(CourierAction.ARM_ACTION_ATTACH))
            return isActionEnabled(CourierAction.ARM_ACTION_ATTACH);
         // Иное - по умолчанию недоступно
         return false;
      }

      /// <summary>
      /// Returns the same attachment type for every file. performAttachAction passes this value to
      /// document.attachFile as the new attachment's type.
      /// </summary>
      protected virtual String getAttacmentDocType(String file)
      {
         return "Вложение";
      }

      protected virtual void performAttachAction()
      {
         // A null result means the dialog was cancelled, and nothing is attached.
         String filename = GenericArmGUI.showOpenFileDlg("Выберите файл для вложения", "");
         if (filename != null)
            attachFile(filename);
      }

      /// <summary>
      /// Veto hook for subclasses. Returning false makes attachFile return silently, with no
      /// message and no change.
      /// </summary>
      protected virtual bool isFileAttacheable(String file)
      {
         return true;
      }

      /// <summary>
      /// Adds the file as an attachment, stores the document, then reloads the new attachment
      /// record and hands it to afterAddAttachment before refreshing the GUI list.
      /// </summary>
      public virtual void attachFile(String file)
      {
         try
         {
            if (!isFileAttacheable(file))
               return;
            // attachFile returns the id of the new attachment record; that id is used below to
            // load it.
            int attId = document.attachFile(file, getAttacmentDocType(file));
            // The edit date is set before update() so that it is stored in the same write as the
            // attachment change.
            document.lastEditedDate = DateTime.Now; // таков протокол редактирования - обнуляем инфо об отправке
            document.update();
            // The attachment is read back from the database by id, so afterAddAttachment receives
            // the stored record rather than just the file name.
            CourierAttachment att = new CourierAttachment();
            att.getById(attId);
            afterAddAttachment(att);
            engine.getGUI().fillAttachmentsList(document); // ВНИМАНИЕ! НЕЛЬЗЯ ВЫКЛЮЧАТЬ, ТАК КАК МОЖЕТ БЫТЬ ПРОЦИКЛИВАНИЕ ЭП!!!
         }
         catch (Exception e)
         {
            // Every failure in the block is shown and logged but not rethrown, so
            // performAttachAction and performAction still see success.
            CourierGUI.Instance.showWarningMessage("Ошибка добавления вложения:\r\n" + e.Message);
            RennefenLogger.error("Ошибка добавления вложения " + file, e);
         }
      }

      /// <summary>
      /// Выполнить действие "сохранить"
      /// </summary>
      protected virtual void performSaveAction(string parameter)
      {
         // parameter must be non-null, since Equals is called on it. "CONTAINER" saves the
         // transport container instead. "WITHSIGN", "WITHATT" and "WITHALL" add signatures and/or
         // attachments; any other value saves only the main file.
         if (parameter.Equals("CONTAINER"))
         {
            saveTransportContainer();
            return;
         }
         String filename = document.filename;
         int fileSaved = 0; // количество сохраненных файлов
         // The filter uses the stored file's extension. For example, "report.xml" gives
         // "Файлы|*.xml".
         String fileToSave = GenericArmGUI.showSaveFileDlg("Сохранение файла", "Файлы|*" + Path.GetExtension(filename), filename);
         if (fileToSave == null)
            return;
         String fileDir = Path.GetDirectoryName(fileToSave);
         byte[] bb = document.getDocContent();
         // Refuses any target whose path string starts with the application's startup folder. The
         // check runs after the dialog and before anything is written.
         if (fileToSave.StartsWith(Application.StartupPath))
            throw new Exception("Во избежание порчи данных или ПО запрещается сохранять файлы внутрь рабочего каталога и подкаталогов!");
         // The warning appears only when the chosen name differs from the stored one
         // (case-insensitive) and the stored name ends in ".xml". If the user declines, an
         // INFO-level exception aborts the save before any file is written.
         if (!filename.Equals(Path.GetFileName(fileToSave), StringComparison.CurrentCultureIgnoreCase)
             && filename.ToLower().EndsWith(".xml")
             && !engine.getGUI().showWarningDlg("Изменение имени файла может привести к ошибке его импорта, т.к. некоторые части имени соответствуют идентификатору отправителя, получателя и другой служебной информации.\r\nСохранить изменения?"))
         {
            throw new RegularExceptionWithMessage("Действие отменено", "INFO");
         }
         // The main document content is written first; fileSaved then counts it as one.
         File.WriteAllBytes(fileToSave, bb);
         fileSaved++;
         if (parameter.Equals("WITHSIGN") || parameter.Equals("WITHALL"))
         {
            // Each document signature is written next to the main file with a numbered suffix,
            // e.g. "report.xml.sign1", "report.xml.sign2".
            List<CourierSignature> sign = document.getSignatures(false, false);
            int signc = 1;
            foreach (CourierSignature s in sign)
            {
               File.WriteAllBytes(fileToSave + ".sign" + signc, s.File);
               signc++;
               fileSaved++;
            }
         }
         if (parameter.Equals("WITHATT") || parameter.Equals("WITHALL"))
         {
            // Attachments go into the same directory as the main file, each under its own file
            // name without any stored path.
            List<CourierAttachment> atts = document.getAttachments();
            foreach (CourierAttachment a in atts)
            {
               String fileName = fileDir + Path.DirectorySeparatorChar + Path.GetFileName(a.FileName);
               File.WriteAllBytes(fileName, a.getFile());
               fileSaved++;
               // Under "WITHALL", each attachment's signatures are numbered from 1 again, e.g.
               // "scan.pdf.sign1".
               if (parameter.Equals("WITHALL"))
               {
                  int signc = 1;
                  List<CourierSignature> sign = a.getSignatures();
                  foreach (CourierSignature s in sign)
                  {
                     File.WriteAllBytes(fileName + ".sign" + signc, s.File);
                     signc++;
                     fileSaved++;
                  }
               }
            }
         }
         // fileSaved counts every file written. For example, WITHALL with 2 document signatures
         // and 1 attachment carrying 1 signature gives 1 + 2 + 1 + 1 = 5.
         engine.getGUI().showMessage("Операция завершена успешно, сохранен(о) " + TextUtils.verboseFileNum(fileSaved));
      }

      /// <summary>
      /// Сохранить транспортный контейнер
      /// </summary>
      protected virtual void saveTransportContainer()
      {
         // The default container name is the document file name plus ".zip". A
         // "MailAttachmentName" header, when present, replaces it as the proposed save name.
         String zipname = document.filename + ".zip";
         String fileToSave = document.getHeader("MailAttachmentName"); // имя из расширенного конверта
         if (String.IsNullOrEmpty(fileToSave))
            fileToSave = zipname;
         // The dialog filter comes from the extension of the proposed name. A null result means
         // the user cancelled.
         String destFile = GenericArmGUI.showSaveFileDlg("Сохранение файла", "Файлы|*" + Path.GetExtension(fileToSave), fileToSave);
         if (destFile == null)
            return;
         String fileDir = Path.GetDirectoryName(destFile); // директория сохранения
         byte[] bb = null;
         try
         {
            // Иещем файл контейнера
            bb = engine.Filestore.readFile(document.Id, zipname, false);
            // If the default name is not in the filestore and the header supplied a different
            // name, that name is tried as is and then with ".zip" appended.
            if (bb == null && zipname != fileToSave)
            {
               zipname = document.getHeader("MailAttachmentName");
               bb = engine.Filestore.readFile(document.Id, fileToSave, false);
               if (bb == null)
                  bb = engine.Filestore.readFile(document.Id, fileToSave + ".zip", false);
            }
            if (bb == null)
               throw new Exception("Контейнер не обнаружен.");
         }
         catch (Exception exc)
         {
            // Any exception in the lookup, including the explicit not-found one, is reported here
            // and the method returns without writing anything.
            engine.getGUI().showErrorMessage("Не удалось обнаружить файл контейнера! Возможно, он еще не создан (см. статус документа) или отсутствует по технологии обмена.", exc);
            return;
         }
         // The same startup-folder guard as in performSaveAction, applied after the container has
         // been found.
         if (destFile.StartsWith(Application.StartupPath))
            throw new Exception("Во избежание порчи данных или ПО запрещается сохранять файлы внутрь рабочего каталога и подкаталогов!");
         File.WriteAllBytes(destFile, bb);
         engine.getGUI().showMessage("Файл успешно сохранен!");
      }

      /// <summary>
      /// Получить кодировку документа для корректного декодирования, при отображении.
      /// Определяется кодировкой формата. Если нужно производить декодирование на уровне 
      /// документа - следует переопределить этот метод
      /// </summary>
      /// <returns></returns>
      public virtual int getDocumentEncoding()
      {
         // Windows code page 1251 (Cyrillic). performCheckAction uses it to decode document bytes
         // for the error dialog; subclasses override it for other encodings.
         return 1251;
      }

      /// <summary>
      /// Выполнить действие "повторного принятия": переобработка документа без создания "принятия повторно"
      /// </summary>
      protected virtual void performProcessAgain()
      {
         // The exchange plugin matching this document does the actual reprocessing of the received
         // container.
         IExchangeDocPlugin xdoc = engine.PluginsManager.getExchangeDocPlugin(document);
         String zipname = document.filename;
         // loadIncomingContainerFile replaces zipname with the name under which the container was
         // actually found.
         byte[] bt = loadIncomingContainerFile(ref zipname); // ищем входной

         if (bt == null)
         {
            GenericArmGUI.getInstance().showErrorMessage("Не обнаружен исходный полученный контейнер, переобработка невозможна!");
            return;
         }
         // The document's file name is set to the found container name before processing, and the
         // messages below report that name.
         document.filename = zipname;
         // processIncoming receives the raw container bytes; its boolean result decides which
         // message is shown below.
         bool res1 = xdoc.processIncoming(bt); // принимаем
         engine.getGUI().MainFoldersTree.refreshHotCount();
         String exceptMsg = "";
         // Only DefaultExchangeDocPlugin exposes errorMsgForIncoming. For any other exchange
         // plugin the message stays empty.
         if (xdoc is DefaultExchangeDocPlugin)
            exceptMsg = (xdoc as DefaultExchangeDocPlugin).errorMsgForIncoming;
         // перевыводим список
         engine.getGUI().selectFolder(engine.getGUI().currentFolder.name);
         // A failure always shows a warning, even if the message is empty. A success shows a
         // warning only when the plugin left a non-empty message.
         if (!res1)
            engine.getGUI().showWarningMessage("Сообщение " + document.filename + " переобработано с ошибкой:\r\n" + exceptMsg);
         else
         {
            if (!String.IsNullOrEmpty(exceptMsg))
               engine.getGUI().showWarningMessage("В ходе переобработки сообщения " + document.filename + " возникли следующие возможные проблемы:\r\n" + exceptMsg);
         }
      }

      /// <summary>
      /// Загрузка входного контейнера для документа - в общем случае как файл с именем документа с окончанием .zip
      /// При использовании других алгоритмов обмена - следует переопределить этот метод. В типовом случае лучше все-же
      /// сохранять входящие контейнеры
      /// </summary>
      /// <returns>Входной контейнер или null</returns>
      protected virtual byte[] loadIncomingContainerFile(ref String zipname)
      {
         // Lookup order: the "MailAttachmentName" header value, that value plus ".zip", the
         // document file name plus ".zip", the name without extension plus ".zip", and finally a
         // scan of associated files. For "a.xml" without a header, the tries are "a.xml.zip" and
         // then "a.zip".
         zipname = document.getXmlDocHeader(document.getDocumentXmlNode(), "MailAttachmentName");
         byte[] zipOrig = null;
         if (!String.IsNullOrEmpty(zipname))
         {
            if (!String.IsNullOrEmpty(zipname))
            {
               RennefenLogger.info("Пытаемся найти исходный контейнер с именем " + zipname);
               zipOrig = engine.Filestore.readFile(document.Id, zipname, false);
            }
            // Covers a header name that lacks the ".zip" ending under which the container may have
            // been stored.
            if (zipOrig == null)
            {
               zipname += ".zip";
               RennefenLogger.info("Пытаемся найти исходный контейнер с именем (двойное zip) " + zipname);
               zipOrig = engine.Filestore.readFile(document.Id, zipname, false);
            }
         }
         if (zipOrig == null)
         {
            // From here on zipname is overwritten with each candidate, so on failure it holds the
            // last name tried.
            zipname = document.filename + ".zip";
            zipOrig = engine.Filestore.readFile(document.Id, zipname, false);
         }
         if (zipOrig == null)
         {
            zipname = Path.GetFileNameWithoutExtension(document.filename) + ".zip";
            zipOrig = engine.Filestore.readFile(document.Id, zipname, false);
         }
         // Last resort: the associated-files scan in findOriginalIncomingContainer.
         if (zipOrig == null)
            findOriginalIncomingContainer(ref zipname, ref zipOrig);
         return zipOrig;
      }

      /// <summary>
      /// Takes the first associated file whose lower-cased name starts with "fns" and ends with
      /// ".zip". If none matches, zipname and bb keep the values passed in.
      /// </summary>
      protected virtual void findOriginalIncomingContainer(ref String zipname, ref byte[] bb)
      {
         List<String> assoclist = engine.Filestore.getAssociatedFilenames(document.Id); // список связанных с документом файлов
         foreach (String fn in assoclist)
         {
            String fn1 = fn.ToLower();
            if (fn1.StartsWith("fns") && fn1.EndsWith(".zip"))
            {
               RennefenLogger.info("Нашли предположительно контейнер: " + zipname);
               zipname = fn;
               // The read result may still be null; the loop stops at the first name match either
               // way.
               bb = engine.Filestore.readFile(document.Id, zipname, false);
               break;
            }
         }
      }

      /// <summary>
      /// Выполнить действие "Удалить приложение"
      /// </summary>
      protected virtual void performDeleteAttachmentAction(int attId)
      {
         // The attachment is loaded by id so that its type can be checked before deleting it.
         CourierAttachment att = new CourierAttachment();
         att.getById(attId);
         // Attachments typed "доверенность" are refused before the subclass hook is asked, so no
         // override can make them deletable.
         if (att.attDocType.Equals("доверенность"))
         {
            CourierGUI.Instance.showWarningMessage("Доверенности из списка вложений удалять нельзя!\r\nОтсутствие доверенности (в случае УП) приведет к гарантированному отказу в приеме документа Налоговым Органом.");
            return;
         }
         if (!isAttachmentDeletable(att))
         {
            CourierGUI.Instance.showWarningMessage("Данный тип вложений удалять нельзя!");
            return;
         }
         // After deletion, the remaining attachments are counted to keep the document's attachment
         // flag correct.
         att.delete();
         // Attachments typed "описание" are not counted. If only those remain, the document is
         // marked as having no attachments, both in memory and in the DOCS row.
         int cnt = DBHelper.executeScalar<int>("SELECT COUNT(*) FROM DOC_ATTACHMENTS WHERE ATT_DOC_ID=@param1 AND ATT_DOC_TYPE<>'описание'", document.Id);
         if (cnt == 0)
         {
            document.hasAttachments = false;
            DBHelper.execute("UPDATE DOCS SET DOC_HAS_ATTACHMENT=0 WHERE DOC_ID=@param1", document.Id);
         }
         // Called with the unchanged current state, so the state stays the same while the edit
         // date is refreshed.
         document.updateDocStateAndLastEditedDate(document.state);
         GenericArmGUI ag = GenericArmGUI.getInstance();
         // Re-selects the current folder and keeps the last selected document selected.
         ag.selectGUIFolder(ag.currentFolder.name, ag.lastSelectedDocId);
      }

      /// <summary>
      /// Определить, подлежит ли удалению приложенный к документу файл
      /// </summary>
      protected virtual bool isAttachmentDeletable(CourierAttachment att)
      {
         // Subclass hook; by default any attachment not already refused by type can be deleted.
         return true;
      }

      /// <summary>
      /// Выполнить проверку документа
      /// </summary>
      /// <param name="action">действие по проверке или null</param>
      /// <param name="silentIfOK">Если проверка пройдена, не вывоить сообщений</param>
      /// <param name="showCancelBtn">Показывать кнопку "Отмена" в диалоге вывода ошибок</param>
      /// <param name="dialogResult">Код возврата диалога, выводящего ошибки проверки или DialogResult.None, если диалог в результате проверки не выводился</param>
      /// <returns></returns>
      protected virtual bool performCheckAction(CourierAction action, bool silentIfOK, bool showCancelBtn, out DialogResult dialogResult)
      {
         // Stays None unless the error dialog is actually shown.
         dialogResult = DialogResult.None;
         // Only draft and checked documents change state as a result of checking. Documents in
         // later states are checked without moving.
         bool isUpdateState = document.state.Equals(CourierDocument.STATE_DRAFT) || document.state.Equals(CourierDocument.STATE_CHECKED);
         ICheckDocPlugin chk = engine.PluginsManager.getCheckDocPlugin(document);
         chk.multiDocContext = multiDocContext;
         // Incoming documents and types without format checking count as passed. The warning is
         // shown only when silentIfOK is false.
         if (!isFormatCheckApplicable || document.isIncoming)
         {
            if (!silentIfOK)
               engine.getGUI().showWarningMessage("Для данного документа проверка не предусмотрена");
            return true;
         }
         if (chk.check())
         {
            if (isUpdateState)
            {
               // A passed check moves the document to CHECKED. The folder to go to is taken from
               // the action only when one was passed.
               document.updateDocState(CourierDocument.STATE_CHECKED, "");
               if (action != null)
                  GoToFolder = action.GoToFolder;
            }
            if (!silentIfOK)
               engine.getGUI().showMessage("Ошибок не обнаружено!");
            // multiDocAbort is copied from the checker only on the passing path.
            multiDocAbort = chk.multiDocAbort;
            return true;
         }
         else
         {
            List<IMNSFormatError> errs = chk.getErrorList();
            // A failed check with an empty error list is taken as a user abort: false is returned
            // with no state change and no dialog.
            if (errs.Count == 0) // операция была прервана пользователем
               return false;
            if (isUpdateState)
            {
               // A failed check returns an editable document to DRAFT.
               document.updateDocState(CourierDocument.STATE_DRAFT, "");
               if (action != null)
                  GoToFolder = action.GoToFolder;
            }
            // блок отображения ошибок
            byte[] filecontent = document.getDocContent();
            String filename = document.filename;
            // When the errors are in an attachment, the dialog shows that attachment's name and
            // content instead of the main document's.
            if (chk.incorrectAttachment != null)
            {
               filename = chk.incorrectAttachment.FileName;
               // Attachments over 1 MiB (1,048,576 bytes) are read only up to their first
               // mebibyte, through a stream closed after reading.
               if (chk.incorrectAttachment.Size > 1024 * 1024)
               {
                  CourierGUI.Instance.showWarningMessage("Вложение, в котором найдены ошибки, имеет большой размер - будет загружен первый мегабайт!");
                  using (Stream inf = chk.incorrectAttachment.getFileStream())
                  {
                     filecontent = FileUtils.ReadNoMoreThan(inf, 1024 * 1024);
                  }
               }
               else
                  filecontent = chk.incorrectAttachment.getFile();
            }
            // Bytes are decoded with getDocumentEncoding (1251 by default). Whether the dialog's
            // cancel button is enabled depends on showCancelBtn, and the dialog result reaches the
            // caller through dialogResult.
            using (CheckResultForm1 f = new CheckResultForm1(Encoding.GetEncoding(getDocumentEncoding()).GetString(filecontent), errs))
            {
               f.Text = filename;
               f.cancelBtn.Enabled = showCancelBtn;
               dialogResult = f.ShowDialog();
            }
            return false;
         }
      }

      /// <summary>
      /// Выполнить редактирование описания документа
      /// </summary>
      /// <returns>True - редактирование произведено, false - изменений не было</returns>
      protected virtual bool performEditDescription()
      {
         // Refused unless isEditDescApplicable is true, which it is not by default.
         if (!isEditDescApplicable)
         {
            CourierGUI.Instance.showWarningMessage("Для данного типа документов редактирование описания не предусмотрено!");
            return false;
         }
         // A null or empty input is treated as no change, so a description cannot be set to empty
         // here.
         String txt = GenericArmGUI.getSimpleTextInputFromUser("Введите новое описание документа", document.description, "");
         if (String.IsNullOrEmpty(txt))
            return false;
         this.document.description = txt;
         this.document.lastEditedDate = DateTime.Now;
         // The new description and edit date are stored together, then a history entry records the
         // change.
         this.document.update();
         this.document.addDocHistoryItem(CourierDocHistoryItem.TYPE_INFO, "EDIT", "Отредактировано описание документа");
         GoToFolder = "*";
         return true;
      }

      /// <summary>
      /// Выполнить подписание документа
      /// </summary>
      protected virtual bool performSignDoc()
      {
         // Signs with a certificate taken from the batch context or chosen by the user. After
         // signing, the state moves to SIGNED when the signature set is complete, or to SIGNING
         // when more signatures are still needed.
         ISignDocPlugin sign = engine.PluginsManager.getSignDocPlugin(document);
         List<CourierSignature> currentSigns = document.getSignatures();

         bool isExtraSign = false; // признак того, что для подписания был выбран сертификат, 
                                   // с которым документ уже подписан, но требуется дополнительная подпись
         // Идентификация сертификата, под которым следует подписывать (возможно, он найден плагином)
         CourierCert cert = null;
         // Проверка, не выбран ли сертификат ранее (пакетный режим)
         String ctxkey = "AUTOCHOSENCERT " + permittedSignFlags;
         object chosen;
         // In a batch, a certificate cached by an earlier document (or seeded from the SIGN
         // parameter) skips the chooser.
         if (multiDocContext != null && multiDocContext.TryGetValue(ctxkey, out chosen))
         {
            cert = (CourierCert)chosen;
         }
         if (cert == null)
            cert = chooseCertificate("Выберите сертификат для подписи",
                delegate(ListViewItem listItem, CourierCert candidate, System.Security.Cryptography.X509Certificates.X509Certificate2 x509cert)
                {
                   // The chooser's per-candidate filter, which judges each certificate against the
                   // signatures the document already has.
                   return chooseCertHandlerCondition(currentSigns, listItem, candidate);
                },
                out isExtraSign);
         if (cert == null)
            return false;
         // The chosen certificate is cached only when the chooser reports an extra signature, so
         // later documents in the batch reuse it.
         if (isExtraSign && !multiDocContext.ContainsKey(ctxkey))
            multiDocContext.Add(ctxkey, cert);
         // проверка, не был ли документ уже подписан этим сертификатом
         if (document.isDocSignedByCert(cert.Thumbprint))
         {
            engine.getGUI().showErrorMessage("Документ уже подписан ЭП " + cert.OwnerFIO +
                (isExtraSign ? ", но его полномочий недостаточно для отправки документа.\r\nПредположительно, документ должен быть дополнительно подписан кем-то еще." : ""));
            return false;
         }
         sign.multiDocContext = multiDocContext;
         // sign() performs the signature. checkSignaturesSet then decides whether the document is
         // fully signed or stays waiting for more signatures.
         if (sign.sign(cert))
         {
            if (sign.checkSignaturesSet())
            {
               // Records SIGNED together with the sign date column, and clears any extended state
               // left over.
               document.updateDocStateWithDate(CourierDocument.STATE_SIGNED, CourierDocument.COLUMN_DOC_SIGN_DATE);
               if (!String.IsNullOrEmpty(document.extState))
                  document.updateDocExtState(""); // сбрасываем доп. статус
               GoToFolder = GenericArmEngine.FOLDER_SIGNED;
               // With the Cryptography/AutoCryptSigned setting on (default off), the document is
               // encrypted straight away. Its result is not checked, and the crypted folder is
               // added to the refresh list.
               if (engine.getBoolSetting("Cryptography", "AutoCryptSigned", false))
               {
                  performCryptDoc();
                  setHotCountFoldersToRefresh(GenericArmEngine.FOLDER_DRAFT, GenericArmEngine.FOLDER_EDITING, GenericArmEngine.FOLDER_SIGNING, 
                     GenericArmEngine.FOLDER_SIGNED, GenericArmEngine.FOLDER_CRYPTED, "DRAFT_ALL");
               }
               else
               {
                  setHotCountFoldersToRefresh(GenericArmEngine.FOLDER_DRAFT, GenericArmEngine.FOLDER_EDITING, GenericArmEngine.FOLDER_SIGNING,
                     GenericArmEngine.FOLDER_SIGNED, "DRAFT_ALL");

               }
            }
            else
            {
               // Signed but incomplete: the document waits in SIGNING for further signatures.
               document.updateDocState(CourierDocument.STATE_SIGNING, "");
               GoToFolder = GenericArmEngine.FOLDER_SIGNING;
               setHotCountFoldersToRefresh(GenericArmEngine.FOLDER_DRAFT, GenericArmEngine.FOLDER_EDITING, GenericArmEngine.FOLDER_SIGNING, 
                     "DRAFT_ALL");
            }
            return true;
         }
         else
         {
            // On failure the plugin's abort flag is passed on so that a batch can stop.
            this.multiDocAbort = sign.multiDocAbort;
            return false;
         }
      }

      private bool performCryptDoc()
      {
         // Only administrators, or users whose role grants "CRYPT", may encrypt. Others get a log
         // warning and false, with no message in the UI.
         if (!(engine.User.isAdmin() || engine.User.getUserRole(false).grantedActionsMap.ContainsKey("CRYPT")))
         {
            RennefenLogger.warn("У пользователя нет прав на шифрование. Смотрите права роли.");
            return false;
         }
         IExchangeDocPlugin exp = engine.PluginsManager.getExchangeDocPlugin(document);
         // Recipient certificates come from the exchange plugin. The state becomes CRYPTED only if
         // prepareToSend succeeds, and CRYPTED is the state in which SEND is enabled.
         System.Security.Cryptography.X509Certificates.X509Certificate2Collection coll = exp.calcRecipientCerts(false);
         exp.multiDocContext = multiDocContext;
         if (!exp.prepareToSend(coll))
            return false;
         document.updateDocState(CourierDocument.STATE_CRYPTED);
         return true;
      }

      /// <summary>
      /// Folder the GUI should move to after an action. performAction presets it from the action's
      /// definition; handlers may override it, and the view branches clear it to null.
      /// </summary>
      public string GoToFolder { get; set; }

      /// <summary>
      /// Folder names whose counters the GUI should refresh, set through
      /// setHotCountFoldersToRefresh.
      /// </summary>
      public string[] HotCountFoldersToRefresh { get; set; }

      /// <summary>
      /// Получить значок типа документа
      /// </summary>
      public string getDocTypeIcon()
      {
         // Uses the document type string as the icon key.
         return document.docType;
      }

      /// <summary>
      /// Получить значок состояния документа
      /// </summary>
      public string getDocStateIcon()
      {
         return null;
      }

      /// <summary>
      /// Получить индекс оверлейного значка элемента архива
      /// </summary>
      public int getOverlayIconIndex()
      {
         return OVERLAY_IMG_NONE;
      }

      /// <summary>
      /// Выполнить действие в списке документов с указанием параметра
      /// </summary>
      /// <param name="actionName">Имя действия по списку ACTION_LIST</param>
      /// <param name="parameter">Параметр действия</param>
      /// <param name="targets">Список целей действия</param>
      public virtual bool performAction(String actionName, String parameter, params object[] targets)
      {
         // The action definition supplies GoToFolder and UpdateHotCountFolders for the branches
         // below; getAction may return null for an unlisted name.
         GenericArmAction action = GenericArmEngine.ActionList.getAction(actionName);
         // Snapshot of the document's database fields taken before the re-read. The row-refresh
         // callbacks below copy back any key the fresh record lacks.
         Dictionary<String, object> oldDBFields = document.dbFields == null ? new Dictionary<String, object>() : new Dictionary<String, object>(document.dbFields);
         // Re-reading comes before the enabled check, so the check uses the current stored state
         // rather than a cached one.
         document.getById(document.Id); // повторное считывание, так как признаки могут быть изменены другими плагинами
         if (!isActionEnabled(actionName))
            return false;
         if (action != null)
            GoToFolder = action.GoToFolder;
         if (actionName.Equals(CourierAction.ARM_ACTION_VIEW))
         {
            // PROCESS_AGAIN is enabled for PROCESSING_ERROR and RECEIVED, so viewing such a
            // document first offers reprocessing; accepting replaces the view.
            bool reproc = isActionEnabled(CourierAction.ARM_ACTION_PROCESS_AGAIN);
            if (reproc && engine.getGUI().showWarningDlg("Данный документ, судя по статусу, был принят с ошибкой.\r\nВ зависимости от типа ошибки (например, не удалось расшифровать или проверить ЭП) Вам либо не удастся просмотреть его, либо Вы не будете уверены в юрзначимости содержимого, и так далее.\r\nПопытаться переобработать документ прямо сейчас?"))
            {
               performProcessAgain();
               return true;
            }
            IEditDocPlugin dp = engine.PluginsManager.getEditDocPlugin(document);
            dp.multiDocContext = multiDocContext;
            try
            {
               // Parameter "TEXT" shows the raw text view. Any other non-null value uses the
               // normal view.
               if (parameter.Equals("TEXT"))
                  dp.viewDocAsText();
               else
                  dp.view();
            }
            catch (Exception exp)
            {
               // On a view error, an unread document asks whether to clear its unread flag.
               // Declining returns false and leaves it unread; accepting falls through to setRead
               // below.
               if (document.isUnread())
               {
                  if (!CourierGUI.Instance.showErrorDlg("Ошибка просмотра документа: " + exp.Message + "\r\nВы можете сбросить флаг \"Не прочитан\", если желаете разрешить для этого документа перенос в архив.Производите эту операцию лишь в крайнем случае, для документов, которые невозможно корректно переобработать.\r\nСнять флаг\"Не прочитан\"?"))
                     return false;
               }
               else
                  CourierGUI.Instance.showErrorMessage("Ошибка просмотра документа", exp);
            }
            multiDocAbort = dp.multiDocAbort;
            // Viewing never moves to another folder.
            GoToFolder = null;
            if (document.isUnread())
            {
               // если документ просмотрен - снимаем флаг непрочитанности
               document.setRead();
               // обновление списка документов
               try
               {
                  // Refreshes the document's row in the main list, or in the related list when the
                  // main list is hidden, then re-fires that list's selection handler. Any
                  // exception in this block is swallowed.
                  CourierNETMainForm mainFrm = (MelveLin.GUI.GenericArmGUI.mainForm as CourierNETMainForm);
                  CourierGUI.Instance.refreshDocRow(document, GenericArmGUI.DocList, CourierGUI.Instance.currentListView,
                     delegate (CourierDocument doc)
                     {
                        foreach (String k in oldDBFields.Keys)
                           if (!doc.dbFields.ContainsKey(k))
                              doc.dbFields[k] = oldDBFields[k];
                     });
                  if (GenericArmGUI.DocList.Visible)
                     mainFrm.DocList_ItemSelectionChanged(mainFrm.DocList, null);
                  else
                  {
                     ListView rlw = mainFrm.RelatedDocList;
                     CourierGUI.Instance.refreshDocRow(document, rlw, CourierGUI.Instance.relatedListView,
                     delegate (CourierDocument doc)
                     {
                        foreach (String k in oldDBFields.Keys)
                           if (!doc.dbFields.ContainsKey(k))
                              doc.dbFields[k] = oldDBFields[k];
                     });
                     mainFrm.RelatedDocList_ItemSelectionChanged(mainFrm.RelatedDocList, null);
                  }

               }
               catch { }
               // After marking a document read, the unread and incoming folder counters are
               // refreshed. One of those folders is reloaded only if it is the one currently open.
               GenericArmGUI.getInstance().MainFoldersTree.refreshHotCount("UNREAD_MESSAGES", "INCOMING_FZ229");
               String cfn1 = CourierGUI.Instance.currentFolder.name;
               if (cfn1 == "UNREAD_MESSAGES" || cfn1 == "INCOMING_FZ229")
                  CourierGUI.Instance.selectFolder(CourierGUI.Instance.currentFolder.name);
            }
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_VIEW_ATTACHMENT))
         {
            if (isActionEnabled(CourierAction.ARM_ACTION_PROCESS_AGAIN)
                && engine.getGUI().showWarningDlg("Данный документ, судя по статусу, был принят с ошибкой.\r\nВ зависимости от типа ошибки (например, не удалось расшифровать или проверить ЭП) Вам либо не удастся просмотреть его, либо Вы не будете уверены в юрзначимости содержимого, и так далее.\r\nПопытаться переобработать документ прямо сейчас?"))
            {
               performProcessAgain();
               return true;
            }
            // Viewing an attachment needs exactly one target, the attachment; otherwise false is
            // returned without viewing.
            if (targets.Length != 1)
               return false;
            IEditDocPlugin dp = engine.PluginsManager.getEditDocPlugin(document);
            dp.multiDocContext = multiDocContext;
            if (parameter.Equals("TEXT"))
               dp.viewAttachmentAsText(targets[0] as CourierAttachment);
            else
               dp.viewAttachment(targets[0] as CourierAttachment);
            multiDocAbort = dp.multiDocAbort;
            GoToFolder = null;
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_EDIT))
         {
            // Parameter "DESC" edits only the description, and the folder is re-selected only if a
            // change was saved.
            if (parameter == "DESC")
            {
               bool result = performEditDescription();
               if (result)
                  GenericArmGUI.getInstance().selectGUIFolder(action.GoToFolder, document.Id);
               return result;
            }
            else
            {
               IEditDocPlugin dp = engine.PluginsManager.getEditDocPlugin(document);
               dp.multiDocContext = multiDocContext;
               // In multi-user mode the document is marked EDITING while the editor is open. Each
               // return path below clears the mark.
               if (engine.dbAdapter.isMultiUser)
                  document.updateDocExtState(CourierDocument.EXTSTATE_EDITING);
               // Each accepted edit is followed by a silent check that has a cancel button. OK, or
               // no dialog at all, ends editing with true. Cancelling the error dialog reopens the
               // editor, and closing the editor without accepting ends with false.
               while (dp.edit())
               {
                  DialogResult dr = DialogResult.Cancel;
                  performCheckAction(null, true, true, out dr);
                  GenericArmGUI.getInstance().selectGUIFolder(action.GoToFolder, document.Id);
                  if (dr == DialogResult.OK || dr == DialogResult.None)
                  {
                     if (engine.dbAdapter.isMultiUser)
                        document.updateDocExtState("");
                     return true;
                  }
               }
               if (engine.dbAdapter.isMultiUser)
                  document.updateDocExtState("");
               multiDocAbort = dp.multiDocAbort;
               return false;
            }
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_ATTACH))
         {
            performAttachAction();
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_REPLY))
         {
            performReplyAction();
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_REPLY_RETRO + "_YES"))
         {
            GenericArmGUI gag = GenericArmGUI.getInstance();
            if (gag.showWarningDlg("Вы подтверждаете соответствие полученных сведений ранее представленным Вами отчетам в ПФР.\r\nДокумент будет подписан Вашей подписью.\r\nИнспекция будет уведомлена о приеме автоматически.", "Внимание"))
            {
               performReplyRetro(CatRetro_ACCEPT);
               return true;
            }
            return false;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_REPLY_RETRO + "_NO"))
         {
            GenericArmGUI gag = GenericArmGUI.getInstance();
            if (gag.showWarningDlg("Вы отказываетесь подтвердить соответствие полученных сведений ранее представленным Вами отчетам в ПФР.\r\nИнспекция будет уведомлена об отказе автоматически.", "Внимание"))
            {
               performReplyRetro(CatRetro_REJECT);
               return true;
            }
            return false;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_DELETE_ATTACHMENT))
         {
            // The parameter carries the attachment id; Int32.Parse throws if it is not a number.
            performDeleteAttachmentAction(Int32.Parse(parameter));
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_SAVE))
         {
            performSaveAction(parameter);
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_ARCHIVEDOC))
         {
            performArchiveAction(parameter);
            return true;
         }

         // The folder and counter list are taken from the action definition, since marking read
         // changes the unread counters.
         if (actionName.Equals(CourierAction.ARM_ACTION_MARK_READ))
         {
            performMarkReadAction(parameter);
            GoToFolder = action.GoToFolder;
            setHotCountFoldersToRefresh(action.UpdateHotCountFolders.ToArray());
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_CHECK))
         {
            DialogResult dr;
            // The check result is returned directly; dr is not used here.
            return performCheckAction((CourierAction)action, false, false, out dr);
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_CHECK_SIGNATURES))
         {
            engine.checkCurrentDocSignatures();
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_SIGN) || actionName.Equals(CourierAction.ARM_ACTION_SIGN_EXTRA))
         {
            // задание сертификата подписания через параметр - совместимость с web-интерфейсом
            if (!String.IsNullOrWhiteSpace(parameter) || parameter.Length == 40)
            {
               try
               {
                  String ctxkey = "AUTOCHOSENCERT " + permittedSignFlags;
                  if (!multiDocContext.ContainsKey(ctxkey))
                  {
                     CourierCert cc = AGenericDBRecord.get<CourierCert>(
                        "CERT_USER_ID=@param1 && CERT_SIGN_STAMP=@param2", engine.User.Id, parameter);
                     if (cc != null)
                        multiDocContext[ctxkey] = cc;
                  }
               }
               catch { }
            }
            return performSignDoc();
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_UNSIGN))
         {
            ISignDocPlugin sign = engine.PluginsManager.getSignDocPlugin(document);
            sign.multiDocContext = multiDocContext;

            // The unsign reason is asked once per batch and stored under "UnsignReason", so the
            // following documents reuse it.
            object reason = null;
            if (!multiDocContext.TryGetValue("UnsignReason", out reason))
            {
               GenericArmGUI.hideProgressForm();
               reason = GenericArmGUI.getSimpleTextInputFromUser("Укажите причину отзыва ЭП, для внесения в Журнал", "", "");
               // A null answer means the input was cancelled. The user then confirms unsigning
               // without a reason, and a placeholder reason is stored.
               if (reason == null)
               {
                  if (!GenericArmGUI.getInstance().showWarningDlg("Отозвать ЭП без указания причины?"))
                     return false;
                  reason = "[Не указана]";
               }
               multiDocContext.Add("UnsignReason", reason);
            }
            if (sign.unsign())
            {
               // The document's own signature data is cleared only after the sign plugin's unsign
               // succeeds.
               document.unsign();
               // очищаем статус
               if (!isFormatCheckApplicable)
                  document.state = CourierDocument.STATE_CHECKED;

               // Types without format checking return to CHECKED instead of going through a check,
               // since SIGN is enabled in CHECKED.
               document.update();
               GoToFolder = action.GoToFolder;
               setHotCountFoldersToRefresh(action.UpdateHotCountFolders.ToArray());

               // The reason is written to the document history as a warning entry.
               document.addDocHistoryItem(CourierDocHistoryItem.TYPE_WARN, "UNSIGN", "Отзыв ЭП. Причина: " + reason.ToString());
               return true;
            }
            return false;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_CRYPT))
         {
            // The folder and counters change only when encryption succeeds.
            bool res = performCryptDoc();
            if (res)
            {
               GoToFolder = action.GoToFolder;
               setHotCountFoldersToRefresh(action.UpdateHotCountFolders.ToArray());
            }
            return res;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_DELETE))
         {
            // The folder and counters change only when deletion succeeds.
            bool delres = performDelete(parameter);
            if (delres)
            {
               GoToFolder = action.GoToFolder;
               setHotCountFoldersToRefresh(action.UpdateHotCountFolders.ToArray());
            }
            return delres;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_PURGE))
            return performPurge(action);
         if (actionName.Equals(CourierAction.ARM_ACTION_UNDELETE))
         {
            // A restored document returns to DRAFT when format checking applies, otherwise to
            // CHECKED, so it can be edited or signed again.
            String toState = isFormatCheckApplicable ? CourierDocument.STATE_DRAFT : CourierDocument.STATE_CHECKED;
            document.updateDocState(toState);
            document.addDocHistoryItem(CourierDocHistoryItem.TYPE_INFO, "UNDELETE", "Документ восстановлен из корзины");
            GoToFolder = action.GoToFolder;
            setHotCountFoldersToRefresh(action.UpdateHotCountFolders.ToArray());
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_PROCESS_AGAIN))
         {
            // Reprocessing reports its outcome through its own messages; this branch always
            // returns true.
            performProcessAgain();
            GoToFolder = action.GoToFolder;
            setHotCountFoldersToRefresh(action.UpdateHotCountFolders.ToArray());
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_SAVE_INCOMING_CONTAINER))
         {
            performSaveIncomingContainerAction();
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_SEND_AGAIN))
         {
            // Repeats the state guard from isActionEnabled; that gate also requires dev mode and
            // an empty or "ERROR" extended state.
            if (!document.state.Equals(CourierDocument.STATE_SENT))
            {
               engine.getGUI().showWarningDlg("Это действие применимо только к сообщениям, имеющим статус \"Отправлено\"!");
               return false;
            }
            if (!engine.getGUI().showWarningDlg("Сбросить флаг отправки для файла " + document.filename + "?\r\n(Рекомендуется проконсультироваться со Службой Поддержки)"))
               return false;
            // Putting the document back to CRYPTED re-queues it, since CRYPTED is the state from
            // which sending starts.
            document.updateDocState(CourierDocument.STATE_CRYPTED, "");
            document.addDocHistoryItem(CourierDocHistoryItem.TYPE_INFO, "SEND_AGAIN", "Файл поставлен в очередь на повторную отправку");
            engine.getGUI().showMessage("Файл " + document.filename + " будет отправлен в ближайшем сеансе связи!");
            engine.getGUI().selectFolder(action.GoToFolder);
            GoToFolder = action.GoToFolder;
            setHotCountFoldersToRefresh(action.UpdateHotCountFolders.ToArray());
            return true;
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_WIZARD))
         {
            // The wizard works on the GUI's selected document. Exactly one is selected when this
            // action is enabled.
            CourierDocWizard cdw = new CourierDocWizard((CourierDocument)CourierEngine.Instance.getGUI().getSelectedDocument());
            cdw.askForStart = false;
            return cdw.Run();
         }
         if (actionName.Equals(CourierAction.ARM_ACTION_SEND))
         {
            // Sending goes through the engine's mail action; this branch always returns false.
            engine.performAction(CourierAction.ARM_ACTION_MAIL); // обработает из очереди только текущий документ
            return false;
         }
         return false;
      }

      protected virtual bool performDelete(String parameter)
      {
         // A service message bypasses the recycle bin: after confirmation it is marked deleted and
         // then purged immediately.
         if (document.isServiceMessage && !engine.getGUI().showWarningDlg("Служебное сообщение " + document.filename + " будет удалено мимо корзины (полное удаление).\r\nУдалить?"))
            return false;
         // Signatures are removed before the state changes to DELETED, so undeleting later yields
         // an unsigned document.
         document.unsign();
         document.updateDocState(CourierDocument.STATE_DELETED);
         document.addDocHistoryItem(CourierDocHistoryItem.TYPE_INFO, "DELETE", "Документ перемещен в корзину");
         if (document.isServiceMessage)
         {
            document.isPurged = true;
            document.updateColumnValue("DOC_PURGED", document.isPurged);
            document.addDocHistoryItem(CourierDocHistoryItem.TYPE_INFO, "PURGE", "Документ полностью удален");
            engine.getGUI().refreshDocList1();
         }
         return true;
      }

      /// <summary>
      /// Выполнить действие "Безвозвратно удалить документ" с параметром
      /// </summary>
      private bool performPurge(GenericArmAction action)
      {
         // A purge removes signatures, marks the document purged, records the history entry,
         // deletes the main file from the filestore and then deletes each attachment.
         document.unsign();
         document.isPurged = true;
         document.updateColumnValue("DOC_PURGED", document.isPurged);
         document.addDocHistoryItem(CourierDocHistoryItem.TYPE_INFO, "PURGE", "Документ полностью удален");
         // Only the document's main file name is removed from the filestore here; any other stored
         // files such as containers are left as they are.
         engine.Filestore.deleteFile(document.Id, document.filename);
         List<CourierAttachment> lst = document.getAttachments(); // удалим и приложения
         foreach (CourierAttachment att in lst)
            att.delete();
         GoToFolder = action.GoToFolder;
         setHotCountFoldersToRefresh(action.UpdateHotCountFolders.ToArray());
         engine.getGUI().refreshDocList1();
         return true;
      }

      /// <summary>
      /// Выполнить действие "Пометить как прочитанный" с указанием параметра действия.
      /// Если параметр не указан - значит двойным щелчком
      /// </summary>
      private void performMarkReadAction(String parameter)
      {
         // The parameter is not used; the flag is cleared only if the document is still unread.
         if (document.isUnread())
         {
            // если документ просмотрен - снимаем флаг непрочитанности
            document.setRead();
         }
      }

      /// <summary>
      /// Выполнить действие "Сохранить входящий контейнер"
      /// </summary>
      protected virtual void performSaveIncomingContainerAction()
      {
         String fileName = document.filename;
         // fileName becomes the name under which the container was found, and it is proposed in
         // the save dialog.
         byte[] bt = loadIncomingContainerFile(ref fileName); // ищем входной
         if (bt == null)
            throw new Exception("Не удалось найти контейнер для сохранения!");
         String destFile = GenericArmGUI.showSaveFileDlg("Сохранение файла", "*.*|Все Файлы", fileName);
         // A null or empty path means the dialog was cancelled.
         if (String.IsNullOrEmpty(destFile))
            return;
         File.WriteAllBytes(destFile, bt);
         CourierGUI.Instance.showMessage("Файл успешно сохранен!");
      }

      /// <summary>
      /// Called by attachFile with the freshly reloaded attachment. The default does nothing.
      /// </summary>
      public virtual void afterAddAttachment(CourierAttachment att)
      {
         // переопределяется в наследниках
      }

      /// <summary>
      /// Default does nothing; subclasses override it.
      /// </summary>
      public virtual void afterDeleteAttachment(CourierAttachment att)
      {
         // переопределяется в наследниках
      }


      /// <summary>
      /// Выполнение архивации
      /// </summary>
      protected virtual void performArchiveAction(String parameter)
      {
         // Toggles the archived flag, so the same action both archives a document and restores it
         // from the archive.
         document.isArchived = !document.isArchived;
         document.update();
         document.addDocHistoryItem(CourierDocHistoryItem.TYPE_INFO, CourierAction.ARM_ACTION_ARCHIVEDOC, "Документ " + (document.isArchived ? "перемещен в архив" : "извлечен из архива"));
         GoToFolder = "*";
      }

      /// <summary>
      /// Replaces any earlier list rather than adding to it, so the last call in a handler wins.
      /// </summary>
      public void setHotCountFoldersToRefresh(params string[] folders)
      {
         HotCountFoldersToRefresh = folders;
      }
   }
}
