/*
 * Creates and edits a taxpayer's letter to a tax authority through LetterForm. Both plugins fill
 * the form's recipient list with НО abonents and hand over to NalogLetter.edit. That method shows
 * the dialog, stores the chosen recipient, inserts a new document and lets the form save its file,
 * deleting the old file if the name changed. Creation starts from a draft with a GUID file name,
 * and history entries are added only after the dialog is confirmed.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.util;

namespace CourierPluginNalogPFR.standard_plugins.nalog534
{
    /// <summary>
    /// Письмо налогоплательщика в НО (тип NALOGLetter, пункт меню "Письмо налогоплательщика"): форма LetterForm,
    /// получатель - НО из ее списка; транспортный файл (обращение IU_OBRNP, PismoNP534Doc) пишет LetterForm.saveChanges.
    /// </summary>
    static class NalogLetter
    {
        public const string DOC_TYPE = "NALOGLetter";

        /// <summary>Форма над документом (новым - без Id); OK - документ сохранен (новый - добавлен) с получателем из формы.</summary>
        public static bool edit(CourierEngine engine, CourierDocument doc, LetterForm form, List<CourierAbonent> rcpts)
        {
            // Preselects the document's current recipient; if it is not in the list, the box keeps
            // the selection it already had.
            int rcpt = rcpts.FindIndex(a => a.Id == doc.receiverAbnId);
            if (rcpt >= 0) form.RcptBox.SelectedIndex = rcpt;
            form.Document = doc;
            form.GetAttachmentsFunc = doc.getAttachments;
            form.GetAttachmentDocTypeFunc = file => "приложение";
            form.load();
            // Cancelling changes nothing; for a new document nothing is inserted.
            if (form.ShowDialog() != DialogResult.OK) return false;
            // saveChanges may rename the file, so the old name is kept to remove the stale file
            // afterwards.
            string oldFilename = doc.filename;
            doc.receiverAbnId = rcpts[form.RcptBox.SelectedIndex].Id;
            doc.state = CourierDocument.STATE_CHECKED;
            // Id 0 marks an unsaved document; it must get an Id before saveChanges stores files
            // under it.
            if (doc.Id == 0) doc.insert();
            form.saveChanges();
            if (oldFilename != doc.filename) engine.getFileStore().deleteFile(doc.Id, oldFilename);
            return true;
        }
    }

    [CourierDocPlugin]
    public class CreateNalogLetterPlugin : DefaultCreateDocPlugin
    {
        protected override void init()
        {
            base.init();
            docType = NalogLetter.DOC_TYPE;
            AvailableRecipientType = "НО";
        }

        public override int? createDoc(string doctype, string code, string version, CourierDocument docToClone)
        {
            using (LetterForm form = new LetterForm())
            {
                List<CourierAbonent> rcpts = fillRecipientsList(form.RcptBox);
                // With no НО abonents the letter cannot be addressed, so creation stops before any
                // document exists.
                if (rcpts.Count == 0)
                {
                    engine.getGUI().showErrorMessage("Не найдено налоговых органов - получателей письма!");
                    return null;
                }
                chooseDefaultRecipient(rcpts, form.RcptBox);
                document = new CourierDocument(engine.getDBConnection(), engine);
                // GUID file name and the default recipient chosen above; edit replaces the
                // recipient with the form's choice on OK.
                document.init(doctype, code, version, TextUtils.getGUIDNoDashes() + ".xml", "", engine.LocalOrganization.Id, rcpts[form.RcptBox.SelectedIndex].Id, CourierDocument.STATE_DRAFT);
                if (!NalogLetter.edit(engine, document, form, rcpts)) return null;
                document.addDocHistoryItem("INFO", "CREATEDOC", "Документ создан");
                return document.Id;
            }
        }
    }

    [CourierDocPlugin]
    public class EditNalogLetterPlugin : DefaultEditDocPlugin
    {
        protected override void init()
        {
            base.init();
            docType = NalogLetter.DOC_TYPE;
            AvailableRecipientType = "НО";
        }

        public override bool edit()
        {
            using (LetterForm form = new LetterForm())
            {
                if (!NalogLetter.edit(engine, document, form, fillRecipientsList(form.RcptBox))) return false;
                document.updateDocStateWithDate(document.state, "DOC_LAST_EDITED_DATE");
                document.addDocHistoryItem("INFO", "EDIT", "Документ отредактирован");
                return true;
            }
        }
    }
}
