/*
 * Runs an online check of the installed files against a checklist published on the update server
 * and lists each mismatch in the update form. check locks the form's buttons and switches to the
 * check list view. It then delegates the comparison to the inherited checkFileVersions and
 * re-enables the buttons whatever the outcome. The two overrides supply the checklist and receive
 * each reported problem.
 */
using System.Collections.Generic;
using MelveLin.util;
using System.Windows.Forms;
using Courier.NET.engine;
using MelveLin.GUI;
using MelveLin.network;
using System.Net;
using System.IO;
using System.Xml;
using System.Security.Cryptography;

namespace Courier.NET.updates
{
    public class FileChecker : FileVersionChecker
    {
        public OnlineUpdateForm Form { get; set; }
        public string ProgramDirectory { get; set; }

        /// <summary>
        /// Exceptions propagate to the caller; the finally block still re-enables the buttons, but
        /// the updates list view stays hidden.
        /// </summary>
        public void check(string appVersion)
        {
            Form.loadUpdatesBtn.Enabled = false;
            Form.installUpdatesBtn.Enabled = false;
            Form.checkFilesButton.Enabled = false;
            Form.updatesListView.Visible = false;
            Form.checkListView.Visible = true;

            Form.checkListView.Items.Clear();
            RennefenLogger.info("Online-сверка версий файлов...");
            try
            {
                checkFileVersions(appVersion);
            }
            catch
            {
                throw;
            }
            finally
            {
                Form.loadUpdatesBtn.Enabled = true;
                Form.installUpdatesBtn.Enabled = true;
                Form.checkFilesButton.Enabled = true;
            }
        }

        protected override void addErrorToList(FileInfo fileInfo, string desc)
        {
            ListViewItem item = new ListViewItem(new string[] { fileInfo.fileName, desc });
            Form.checkListView.Items.Add(item);
            RennefenLogger.warn(fileInfo.fileName + ": " + desc);
        }

        protected override CheckList downloadCheckList()
        {
            UpdatesLoader.setProxySettings();
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Path.Combine(CourierEngine.Instance.UpdatesURL, "checklist.zip"));
            req.Method = "GET";

            WebResponse response = req.GetResponse();
            using (Stream stream = response.GetResponseStream())
            {
                // Only checklist.xml is extracted from the archive, and the first extracted file
                // is parsed into the CheckList.
                List<MemoryFile> files = ZipUtils.unzipToMemory(stream, new List<string>() { "checklist.xml" });
                XmlDocument document = new XmlDocument();

                document.Load(new MemoryStream(files[0].Content));
                CheckList checkList = CheckList.fromXml(document);

                return checkList;
            }
        }
    }
}
