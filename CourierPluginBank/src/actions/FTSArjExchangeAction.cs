using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using Courier.NET.standard_actions;

namespace CourierPluginBank.actions
{
    /// <summary>
    /// Обмен с ФТС для организации "ФТСКлиент" (его вызывает действие MAIL): подписанные уведомления с их
    /// подписями выгружаются в каталог обмена (ftsExportDir, спрашивается один раз), документы - в SENT.
    /// </summary>
    public class FTSArjExchangeAction : StandardExchangeAction
    {
        protected override bool initExchangeEngine()
        {
            ExchangeServerName = "Файловый обмен с ФТС";
            ShowMsgBoxForResult = false;
            return true;
        }

        protected override bool receiveMail()
        {
            return true;
        }

        protected override bool transferOutcomingDocuments(List<CourierDocument> docsToSend)
        {
            if (docsToSend.Count == 0)
                return true;
            string dir = engine.LocalOrganization.getExtProperty("ftsExportDir");
            if (string.IsNullOrEmpty(dir))
                using (FolderBrowserDialog dlg = new FolderBrowserDialog { Description = "Выберите каталог обмена с ФТС" })
                {
                    if (dlg.ShowDialog() != DialogResult.OK)
                        return false;
                    engine.LocalOrganization.setExtInfoProperty("ftsExportDir", dlg.SelectedPath);
                    dir = dlg.SelectedPath;
                }
            foreach (CourierDocument doc in docsToSend)
            {
                File.WriteAllBytes(Path.Combine(dir, doc.filename), CourierEngine.Instance.getFileStore().readFile(doc.Id, doc.filename, true));
                int i = 0;
                foreach (CourierSignature sig in doc.getSignatures())
                    File.WriteAllBytes(Path.Combine(dir, doc.filename + (i++ == 0 ? "" : "." + i) + ".sig"), sig.File);
                doc.updateDocState("SENT");
                doc.transferDate = System.DateTime.Now;
                doc.update();
                doc.addDocHistoryItem("INFO", "MAIL", "Уведомление выгружено в каталог обмена с ФТС");
            }
            CourierGUI.Instance.showMessage("Уведомления (" + docsToSend.Count + " шт.) выгружены в каталог " + dir);
            return true;
        }
    }
}
