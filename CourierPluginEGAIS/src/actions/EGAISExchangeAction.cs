/*
 * Replaces network exchange with a file export for the portal. Nothing is received. Each outgoing
 * document's encrypted container is read from the file store and copied into a local directory.
 * The document is then marked as sent, and the recipient's portal page is opened so the user can
 * upload the files by hand.
 */
using System.Collections.Generic;

using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.standard_actions;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace CourierPluginEGAIS.actions
{
    public class EGAISExchangeAction : StandardExchangeAction
    {
        protected override bool initExchangeEngine()
        {
            this.ExchangeServerName = "Файловый обмен с ФСРАР";

            // The action shows its own summary message in transferOutcomingDocuments.
            this.ShowMsgBoxForResult = false;

            return true;
        }

        /// <summary>
        /// No incoming mail is fetched; receiving always reports success.
        /// </summary>
        protected override bool receiveMail()
        {
            return true;
        }

        protected override bool transferOutcomingDocuments(List<CourierDocument> docsToSend)
        {
            // Returning here also keeps the later docsToSend[0] access from running on an empty
            // list.
            if (docsToSend.Count == 0)
                return true;

            var fileStore = CourierEngine.Instance.getFileStore();

            var dir = engine.LocalOrganization.getExtProperty("alcoExportDir");
            // If the directory is not set, the user is asked for one. The choice is saved on the
            // local organization, so later runs reuse it. Cancelling returns false before any
            // document is written or changed.
            if (string.IsNullOrEmpty(dir))
                using (var dlg = new FolderBrowserDialog())
                {
                    dlg.Description = "Выберите каталог для экспорта";
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        engine.LocalOrganization.setExtInfoProperty("alcoExportDir", dlg.SelectedPath);
                        dir = dlg.SelectedPath;
                    }
                    else
                        return false;
                }

            foreach (var doc in docsToSend)
            {
                // This must match the name EGAISExchangeDocPlugin.prepareToSend used when storing
                // the container. For example, "report.xml" becomes "REPORT.XML.sig.zip.enc".
                var name = doc.filename.ToUpper() + ".sig.zip.enc";
                var buf = fileStore.readFile(doc.Id, name, true);

                // File.WriteAllBytes overwrites a file of the same name that is already in the
                // directory.
                File.WriteAllBytes(dir + "/" + name, buf);

                // State, date and history are changed only after the file was written. If a write
                // throws, earlier documents in the loop stay marked SENT.
                doc.updateDocState("SENT");
                doc.transferDate = System.DateTime.Now;
                doc.update();
                doc.addDocHistoryItem("INFO", "MAIL", "Зашифрованный контейнер экспортирован для отправки на портал ФСРАР");
            }

            CourierGUI.Instance.showMessage("Зашифрованные контейнеры (" + docsToSend.Count + "шт.) экспортированы. Не забудьте отправить их через портал!");
            // Only the first document's recipient is asked for its Url property, which is opened
            // through the shell.
            Process.Start(docsToSend[0].getRecipient().getExtProperty("Url"));

            return true;
        }
    }
}
