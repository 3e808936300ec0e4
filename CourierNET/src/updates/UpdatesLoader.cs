/*
 * Downloads application update packages listed in an XML manifest at the engine's updates URL into
 * an "update" folder under the startup path, and shows progress on an OnlineUpdateForm. load()
 * first configures the process-wide proxy, then starts a one-second UI timer and a worker thread.
 * The worker calls loadUpdateList to fetch, sort and filter the manifest into list-view rows, then
 * loadUpdates to get each missing file from the SQL UPDATES table or over HTTP through a .part
 * file that is checked by MD5. File and byte counters are shared between the worker and the timer
 * tick, and the worker touches controls only through form.Invoke. The static getLastVersion and
 * downloadUpdateList read the same manifest without the form.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Threading;
using System.Xml;
using System.Windows.Forms;
using Courier.NET.engine;
using System.Data.Common;
using MelveLin.util;
using MelveLin.GUI;
using Courier.NET.GUI;
using MelveLin.engine;

namespace Courier.NET.updates
{
    public class UpdatesLoader
    {
        /// <summary>
        /// Target of every label, bar and list update. The worker thread reaches it only through
        /// Invoke.
        /// </summary>
        private OnlineUpdateForm form;

        /// <summary>
        /// Created in the constructor. getLocalPath refuses any file name that resolves outside
        /// this folder.
        /// </summary>
        string updatesFolder = Application.StartupPath + Path.DirectorySeparatorChar + "update";
        string updateListUrl;
        string updatesWebFolder;
        WebClient webClient;
        /// <summary>
        /// Set by loadUpdateList and sorted newest first. Its accepted entries are copied into
        /// updateItems, which loadUpdates then walks in that order.
        /// </summary>
        UpdateList updateList;
        List<UpdateItem> updateItems = new List<UpdateItem>();
        /// <summary>
        /// Counts only listed updates whose file is not yet in the local folder. totalBytes sums
        /// their sizes, so both are the basis for the progress percentages.
        /// </summary>
        int totalFiles;
        public int filesDownloaded;
        /// <summary>
        /// Counts every accepted manifest row, including files already present. It enables the
        /// install button and feeds the final message.
        /// </summary>
        public int filesToInstall;
        long totalBytes;
        /// <summary>
        /// Written by the worker and read by timer_Tick. It also includes bytes of a resumed .part
        /// file and blobs read from the database.
        /// </summary>
        long bytesDownloaded;

        /// <summary>
        /// Kept so form_FormClosing can abort a download still in progress.
        /// </summary>
        Thread downloadThread;

        /// <summary>
        /// Taken from the manifest response's Accept-Ranges header. downloadFile resumes a partial
        /// file only when this is true.
        /// </summary>
        bool acceptRanges = false;
        DateTime startDate;
        /// <summary>
        /// True when the engine's dbProv is "SQL". Every database helper below returns early
        /// without it.
        /// </summary>
        bool isSQL;
        
        /// <summary>
        /// A WinForms timer, so its Tick handler runs on the UI thread and can set labels directly.
        /// </summary>
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        
        protected Version currentAppVersion = new Version(GenericArmEngine.ProductVersion);
        /// <summary>
        /// Highest version accepted from the manifest. It stays null when nothing newer applies,
        /// and load() uses that to choose the closing message.
        /// </summary>
        protected Version maxUpdateVersionInList;

        private long lastBytesCount = 0;
        /// <summary>
        /// Tick counter for the speed estimate. timerTicked is raised each tick and cleared by
        /// downloadFile when it flushes the .part file.
        /// </summary>
        int cnt5 = 0;
        private bool timerTicked;

        /// <summary>
        /// The manifest URL is the engine's UpdatesURL joined with "armnpupdates.xml" by
        /// Path.Combine, and files are fetched relative to the same base.
        /// </summary>
        public UpdatesLoader(OnlineUpdateForm form)
        {
            this.form = form;
            form.FormClosing += new FormClosingEventHandler(form_FormClosing);

            this.timer.Tick += new EventHandler(timer_Tick);
            // 1000 ms, which makes the elapsed-time label count whole seconds.
            this.timer.Interval = 1000;

            Directory.CreateDirectory(updatesFolder);

            updateListUrl = Path.Combine(Courier.NET.engine.CourierEngine.Instance.UpdatesURL, "armnpupdates.xml");
            updatesWebFolder = Courier.NET.engine.CourierEngine.Instance.UpdatesURL;
            isSQL = CourierEngine.Instance.dbProv == "SQL";
        }

        /// <summary>
        /// Every tick refreshes the elapsed time and the file counter. When cnt5 passes delta,
        /// which happens on every sixth tick, it also works out speed as the byte delta divided by
        /// delta. For example, 614400 new bytes / 5 = 122880, shown as "120.00 Кб/сек". Remaining
        /// time is the bytes left divided by that speed.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            int delta = 5;
            timerTicked = true;
            try
            {
                cnt5++;
                if (cnt5 > delta)
                {
                    cnt5 = 0;
                    int speed = (int)(bytesDownloaded - lastBytesCount) / delta;
                    lastBytesCount = bytesDownloaded;
                    form.speedLabel.Text = "Скорость закачки: " + getReadableSize(speed) + "/сек";
                    int estimate = (int)(totalBytes - bytesDownloaded) / speed;
                    TimeSpan time = TimeSpan.FromSeconds(estimate);
                    form.totalTimeLabel.Text = "Осталось примерно: " + getTimeString(time);
                }

                TimeSpan timeFromStart = TimeSpan.FromSeconds((DateTime.Now - startDate).TotalSeconds);
                form.timeLabel.Text = "Время закачки: " + getTimeString(timeFromStart);
                // filesDownloaded + 1 numbers the file currently in progress, so the label reads
                // like "3/7" while the third file loads.
                setTotalFilesLabelText(this.filesDownloaded + 1, this.totalFiles, this.bytesDownloaded, this.totalBytes);
            }
            catch { }
        }

        /// <summary>
        /// Built only from the Hours, Minutes and Seconds components, and zero parts are left out.
        /// So 3725 s gives "1 ч. 2 мин. 5 сек. " and zero seconds gives an empty string.
        /// </summary>
        private string getTimeString(TimeSpan time)
        {
            StringBuilder sb = new StringBuilder();
            if (time.Hours > 0)
            {
                sb.Append(time.Hours.ToString() + " ч. ");
            }
            if (time.Minutes > 0)
            {
                sb.Append(time.Minutes.ToString() + " мин. ");
            }
            if (time.Seconds > 0)
            {
                sb.Append(time.Seconds.ToString() + " сек. ");
            }

            return sb.ToString();
        }

        private void setTotalFilesLabelText(int _filesDownloladed, int _totalFiles, long _bytesDownloaded, long _totalBytes)
        {
            this.form.totalFilesLabel.Text = String.Format("{0}/{1}, скачано {2}/{3}", _filesDownloladed, _totalFiles, getReadableSize(_bytesDownloaded), getReadableSize(_totalBytes));
        }

        /// <summary>
        /// The catch also covers a null downloadThread when load() was never called.
        /// </summary>
        void form_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                downloadThread.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Runs before any instance or static member is used. It sets a blank WebProxy with default
        /// credentials as the process default until setProxySettings replaces it.
        /// </summary>
        static UpdatesLoader()
        {
            WebRequest.DefaultWebProxy = new WebProxy() { UseDefaultCredentials = true };
        }

        public static bool isProxySet = false;
        /// <summary>
        /// Password held in memory across calls. It is filled by the login dialogs and emptied by
        /// clearProxyPwd.
        /// </summary>
        protected static string proxyPassword;
        protected static bool preAuthenticate;

        /// <summary>
        /// Erases both the saved and the cached password. It is called after failed requests, so
        /// the next attempt prompts again.
        /// </summary>
        public static void clearProxyPwd()
        {
            Properties.Settings.Default.WebProxyPwd = "";
            Properties.Settings.Default.Save();

            proxyPassword = "";
        }

        /// <summary>
        /// Chooses and installs WebRequest.DefaultWebProxy from the Updater settings. In "auto"
        /// mode it may detect a system proxy and ask the user once. Credentials come from the saved
        /// login and password, from login dialogs, or from the default credentials.
        /// </summary>
        public static void setProxySettings()
        {
            if (isProxySet)
                return;
            CourierEngine engine = CourierEngine.Instance;
            IWebProxy sys = WebRequest.GetSystemWebProxy();
            // A system proxy is treated as a candidate only when its runtime type name starts with
            // "WebProxy".
            bool useProxy = sys != null && sys.GetType().Name.StartsWith("WebProxy");
            string acm = engine.getSetting("Updater", "UseProxy", "auto");
            if (acm == "auto")
            {
                if (useProxy)
                {
                    string addr = null;
                    try
                    {
                        addr = sys.GetProxy(new Uri(CourierEngine.Instance.UpdatesURL)).AbsoluteUri;
                    }
                    catch { }
                    // GetProxy returns the destination itself when the address bypasses the proxy.
                    // So a proxy is assumed only when the returned URI differs from UpdatesURL.
                    useProxy = !string.IsNullOrEmpty(addr) && !addr.Equals(CourierEngine.Instance.UpdatesURL, StringComparison.OrdinalIgnoreCase);
                    if (useProxy)
                    {
                        bool dlgres = CourierGUI.Instance.showConfirmDlg(
                            "Программа определила, что доступ в Интернет с Вашего компьютера, скорее всего, должен осуществляться через прокси-сервер " + addr + ".\r\n" +
                            "Уточните у Вашего системного администратора, используется ли в Вашей организации Web-Proxy.\r\n" +
                            "Настроить Загрузчик Обновлений на работу через прокси-сервер?");
                        // The answer is stored as "True" or "False", so later runs take the user's
                        // choice.
                        engine.setSetting("Updater", "UseProxy", dlgres.ToString());
                        engine.saveSettings();
                    }
                }
            }
            // The stored choice wins, and the detected value is only the fallback default.
            useProxy = engine.getBoolSetting("Updater", "UseProxy", useProxy);
            if (!useProxy)
                return;
            string addrStr = engine.getSetting("Updater", "Proxy", "SYSTEM");
            // "SYSTEM" or an empty value means the system proxy. Any other value must be a URI
            // string for an explicit WebProxy.
            bool isSystem = addrStr.Equals("SYSTEM") || addrStr == "";
            IWebProxy proxy = isSystem ? WebRequest.GetSystemWebProxy() : new WebProxy();
            if (!isSystem)
                (proxy as WebProxy).Address = new Uri(addrStr);

            string login = Properties.Settings.Default.WebProxyLogin;
            bool savePwd = false;
            
            bool auth = engine.getBoolSetting("Updater", "Authenticate", true);
            // With authentication on and no saved login, a dialog asks once. The password it
            // collects goes into proxyPassword, so askForProxyPassword below reuses it without a
            // second prompt.
            if (auth && login == "")
            {
                using (GenericLoginForm dlg = new GenericLoginForm("Авторизация на Web-Proxy"))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        login = dlg.LoginBox.Text.Trim();
                        proxyPassword = dlg.PwdBox.Text.Trim();

                        Properties.Settings.Default.WebProxyLogin = login;
                        Properties.Settings.Default.Save();

                        savePwd = dlg.RememberPwd.Checked;
                    }
                }
            }

            // An empty login, including a cancelled dialog, falls back to the current Windows
            // credentials.
            if (string.IsNullOrEmpty(login))
            {
                proxy.Credentials = CredentialCache.DefaultCredentials;
            }
            else
            {
                // The saved setting is passed through DBLoginForm.func2 before use. When it yields
                // nothing and auth is on, the cached or prompted password is used.
                string pwd = DBLoginForm.func2(Properties.Settings.Default.WebProxyPwd);
                if (auth)
                {
                    if (string.IsNullOrEmpty(pwd))
                    {
                        askForProxyPassword(ref login, ref savePwd, ref pwd);
                    }
                }

                // savePwd is true only when a dialog was confirmed with RememberPwd checked. Even
                // then, the user must accept the warning before proxyPassword is stored through
                // DBLoginForm.func1.
                if (savePwd)
                {
                    if (CourierGUI.Instance.showWarningDlg("Сохраняйте пароль к прокси-серверу лишь в том случае, если к Вашей машине имеете доступ только Вы!\r\nСохранить пароль?"))
                    {
                        Properties.Settings.Default.WebProxyPwd = DBLoginForm.func1(proxyPassword);
                        Properties.Settings.Default.Save();
                    }
                }

                // ProxyDomain is optional and selects the three-argument NetworkCredential.
                string domain = engine.getSetting("Updater", "ProxyDomain");
                if (string.IsNullOrEmpty(domain))
                    proxy.Credentials = new NetworkCredential(login, pwd);
                else
                    proxy.Credentials = new NetworkCredential(login, pwd, domain);

            }
            // Affects every later WebRequest that does not set its own proxy, including the
            // manifest and file requests below.
            WebRequest.DefaultWebProxy = proxy;
        }

        /// <summary>
        /// Prompts only when no password is cached. The dialog is pre-filled with the current
        /// login, and the progress form is hidden first so it does not cover the dialog. On cancel,
        /// proxyPwd gets whatever proxyPassword already held.
        /// </summary>
        public static void askForProxyPassword(ref string proxyLogin, ref bool savePwd, ref string proxyPwd)
        {
            if (string.IsNullOrEmpty(proxyPassword))
            {
                using (GenericLoginForm dlg = new GenericLoginForm("Авторизация на Web-Proxy"))
                {
                    dlg.LoginBox.Text = proxyLogin;
                    GenericArmGUI.hideProgressForm();
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        proxyLogin = dlg.LoginBox.Text.Trim();
                        proxyPassword = dlg.PwdBox.Text.Trim();
                        Properties.Settings.Default.WebProxyLogin = proxyLogin;
                        Properties.Settings.Default.Save();

                        savePwd = dlg.RememberPwd.Checked;
                    }
                }
            }
            proxyPwd = proxyPassword;
        }

        /// <summary>
        /// Runs on the UI thread. It switches the form to the download list, locks the three
        /// buttons, starts the timer and hands all network and disk work to a background thread.
        /// </summary>
        public void load()
        {
            form.checkListView.Visible = false;
            form.updatesListView.Visible = true;
            form.updatesListView.Items.Clear();

            // Must run before the thread starts, because its dialogs need the UI thread.
            setProxySettings();

            timer.Start();
            startDate = DateTime.Now;

            form.loadUpdatesBtn.Enabled = false;
            form.installUpdatesBtn.Enabled = false;
            form.checkFilesButton.Enabled = false;

            downloadThread = new Thread(delegate()
            {
                bool aborted = false;
                bool exceptionOccurred = false;
                try
                {
                    // BeginUpdate/EndUpdate bracket the row additions in loadUpdateList, so the
                    // list redraws once.
                    form.Invoke(new MethodInvoker(delegate
                    {
                        form.updatesListView.BeginUpdate();
                    }));
                    loadUpdateList();
                    form.Invoke(new MethodInvoker(delegate
                    {
                        form.updatesListView.EndUpdate();
                    }));

                    loadUpdates();

                    // Reached only when every listed file was fetched. The labels are then forced
                    // to show full totals.
                    timer.Stop();
                    form.Invoke(new MethodInvoker(delegate
                    {
                        form.loadUpdatesBtn.Enabled = true;
                        form.installUpdatesBtn.Enabled = true;
                        form.checkFilesButton.Enabled = true;
                        form.speedLabel.Text = "";
                        setTotalFilesLabelText(totalFiles, totalFiles, totalBytes, totalBytes);
                        form.updatesListView.Refresh();
                    }));
                }
                catch (ThreadAbortException)
                {
                    // Raised when form_FormClosing aborts the thread while the window closes.
                    aborted = true;
                }
                catch (Exception ex)
                {
                    // Marks the run as partial, so the summary below can warn that some updates
                    // may be missing.
                    exceptionOccurred = true;

                    string msgproxy = "У Вас неверно заполнены настройки доступа в Интернет через прокси-сервер (для получения обновлений).\r\n" +
                        "Проверьте настройки программы (кнопка \"Настройки\" - \"Настройки программы\" - блок \"Настройки прокси для ...\").";

                    CourierEngine.Instance.getGUI().showErrorMessage("Ошибка при загрузке обновлений!\r\n" + msgproxy, ex);
                    // Clears the proxy password, so a wrong password is asked for again on the
                    // next attempt.
                    clearProxyPwd();
                }
                form.Invoke(new MethodInvoker(delegate
                {
                    form.loadUpdatesBtn.Enabled = true;
                    // Install stays disabled when no manifest row was accepted.
                    form.installUpdatesBtn.Enabled = filesToInstall > 0;
                    form.checkFilesButton.Enabled = true;
                }));

                if (aborted)
                    return;

                // Chooses one message: files fetched now, files fetched earlier, newer versions
                // still listed, or, when no error occurred, that the program is up to date.
                if (filesDownloaded > 0)
                {
                    CourierEngine.Instance.getGUI().showMessage("Было загружено " + MelveLin.util.TextUtils.verboseUpdateNum(filesDownloaded) + ". Не забудьте установить " + (filesDownloaded == 1 ? "его" : "их") + "!" +
                        (exceptionOccurred ? "\r\nПоскольку при загрузке обновлений произошла ошибка - возможно, Вы загрузили не все обновления, имеющиеся на Сайте Поддержки." : ""));
                }
                else
                {
                    if (filesToInstall > 0)
                    {
                        CourierEngine.Instance.getGUI().showMessage("Было загружено (ранее) " + MelveLin.util.TextUtils.verboseUpdateNum(filesToInstall) + ". Не забудьте установить " + (filesToInstall == 1 ? "его" : "их") + "!");
                    }
                    else if (maxUpdateVersionInList != null)
                    {
                        CourierEngine.Instance.getGUI().showWarningMessage("На сайте Службы Поддержки имеются обновления до версии " + maxUpdateVersionInList.ToString() + ", которые еще не загружены. Обязательно загрузите и установите их!");
                    }
                    else if (!exceptionOccurred)
                        CourierEngine.Instance.getGUI().showMessage("Новые обновления на данный момент отсутствуют. Текущая версия программы является последней!");
                }
            });
            downloadThread.Start();
        }

        /// <summary>
        /// Pairs a manifest entry with its list row. The row's Tag holds the update only when the
        /// file still has to be fetched.
        /// </summary>
        private class UpdateItem
        {
            public Update update;
            public ListViewItem listItem;
        }

        /// <summary>
        /// Fetches the manifest, sorts it newest first, filters it down to the updates that apply
        /// to the current version, and adds one row per accepted update. The whole body is buffered
        /// in memory, so a response that is not valid XML can be written out for inspection.
        /// </summary>
        private void loadUpdateList()
        {
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(updateListUrl);
            request.Method = "GET";
            if (preAuthenticate)
                request.PreAuthenticate = true;
            
            WebResponse response = request.GetResponse();
            // Only the presence of the header is checked, not its value.
            acceptRanges = !string.IsNullOrEmpty(response.Headers["Accept-Ranges"]);

            byte[] buffer;
            MemoryStream ms;
            using (Stream stream = response.GetResponseStream())
            {
                buffer = new byte[32768];
                ms = new MemoryStream();

                while (true)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        break;
                    ms.Write(buffer, 0, read);
                }
                
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the parser from fetching external DTDs or entities named
                // in the downloaded document.
                doc.XmlResolver = null;
	            ms.Position = 0;
                try
                {
                    doc.Load(ms);
                }
                catch (Exception ex)
                {
                    // The raw response, for example an HTML login page returned by a proxy, is
                    // saved to tmp/error.htm and opened in the shell before the wrapped exception
                    // is thrown.
                    var content = ms.ToArray();
                    string fname = Application.StartupPath + "/tmp/error.htm";
                    File.WriteAllBytes(fname, content);
                    GenericArmEngine.viewInShell(fname);
                    throw new Exception("Ошибка чтения списка обновлений - предположительно, проблема с настройкой прокси (возвращенный результат будет открыт в браузере)", ex);
                }
                updateList = UpdateList.fromXml(doc);

                // Arguments are compared as u2 to u1, giving descending version order, which the
                // chain filter below relies on.
                updateList.Sort(new Comparison<Update>(
                        delegate(Update u1, Update u2)
                        {
                            return new Version(u2.Version).CompareTo(new Version(u1.Version));
                        }));
            }
            
            // MinVersion of the last accepted update. A newer update is kept only if the next,
            // older one is not above that MinVersion. Example with current 2.0: 2.3 (min 2.2) is
            // kept, 2.2 (min 2.0) is kept, and 2.1 is skipped because 2.1 > 2.0.
            Version previousMinVersion = null;

            foreach (Update update in updateList)
            {
                Version updateVersion = new Version(update.Version);
                if (updateVersion.CompareTo(this.currentAppVersion) <= 0)
                    continue;

                // MaxVersion, when present, is the highest installed version the update accepts.
                // The update is skipped when the current version is above it.
                if (!string.IsNullOrEmpty(update.MaxVersion))
                {
                    Version maxVersion = new Version(update.MaxVersion);
                    if (maxVersion.CompareTo(this.currentAppVersion) < 0)
                        continue;
                }

                if (previousMinVersion != null && previousMinVersion.CompareTo(updateVersion) < 0)
                    continue;

                previousMinVersion = new Version(update.MinVersion);

                if (maxUpdateVersionInList == null || updateVersion.CompareTo(maxUpdateVersionInList) > 0)
                {
                    maxUpdateVersionInList = updateVersion;
                }

                string[] strings = new string[] { update.Version, update.Date.ToShortDateString(), update.FileName, getReadableSize(update.Size), update.Description };
                ListViewItem listItem = new ListViewItem(strings);

                // A file already in the update folder is marked checked and left out of the
                // download totals. It is still counted in filesToInstall.
                if (File.Exists(getLocalPath(update.FileName)))
                {
                    listItem.Checked = true;
                }
                else
                {
                    listItem.Tag = update;
                    this.totalFiles++;
                    this.totalBytes += update.Size;
                }
                this.filesToInstall++;
                // The row is added on the UI thread. The closure captures this iteration's
                // listItem.
                form.Invoke(new MethodInvoker(delegate { form.updatesListView.Items.Add(listItem); }));
                UpdateItem uitem = new UpdateItem() { listItem = listItem, update = update };
                updateItems.Add(uitem);
            }


            // The total bar works in percent. updateDownloadProgressbars scales bytesDownloaded
            // against totalBytes to 0–100.
            form.Invoke(new MethodInvoker(delegate { form.totalDownloadBar.Maximum = 100; }));
        }

        /// <summary>
        /// Walks the accepted rows in manifest order. Checked rows count as already present and are
        /// skipped. Each other file comes from the database when a matching row exists, or else
        /// from HTTP. A row is marked checked once its file is stored.
        /// </summary>
        private void loadUpdates()
        {
            foreach (UpdateItem item in updateItems)
            {
                bool bContinue = false;
                // The row's Checked state must be read on the UI thread. bContinue is written
                // inside the Invoke delegate and read after it returns.
                form.Invoke(new MethodInvoker(delegate { bContinue = item.listItem.Checked; form.fileLabel.Text = item.update.FileName; }));

                if (bContinue)
                {
                    form.Invoke(new MethodInvoker(delegate { item.listItem.ImageIndex = 0; }));
                    continue;
                }
                else
                {
                    // Image index 1 marks the row being processed, and index 0 marks it finished.
                    form.Invoke(new MethodInvoker(delegate { item.listItem.ImageIndex = 1; }));
                }

                if (checkUpdateFileInDB(item.update))
                {
                    GetUpdateFromDB(item.update);
                }
                else
                {
                    // Retried until downloadFile returns true. Each checksum mismatch shows a
                    // message box and restarts the file from zero.
                    while (!downloadFile(item.update)) { }
                }
                form.Invoke(new MethodInvoker(delegate { item.listItem.ImageIndex = 0; item.listItem.Checked = true; }));

            }
            form.Invoke(new MethodInvoker(delegate
            {
                form.fileLabel.Text = "";
                form.totalDownloadBar.Value = form.totalDownloadBar.Maximum;
                form.downloadBar.Value = Convert.ToInt32(0);
            }));
        }

        /// <summary>
        /// Downloads one file into "&lt;name&gt;.part" and keeps any usable partial content. It
        /// then checks the MD5 and renames the file to its final name. It returns false, with
        /// bytesDownloaded rolled back, when the checksum differs.
        /// </summary>
        private bool downloadFile(Update update)
        {
            long oldTotalBytes = bytesDownloaded;
            form.Invoke(new MethodInvoker(delegate { form.downloadBar.Maximum = update.Size; }));
            string filePath = getLocalPath(update.FileName + ".part");
            using (FileStream fs = File.Open(filePath, FileMode.OpenOrCreate))
            {
                // A .part file already at full size skips the request and goes straight to the
                // checksum.
                if (fs.Length != update.Size)
                {
                    if (fs.Length > 0)
                    {
                        if (acceptRanges && fs.Length < update.Size)
                        {
                            // The partial file is cut down to a whole multiple of 2048 bytes
                            // before resuming. For example, 5000 bytes become 4096, and the
                            // request then asks for bytes from offset 4096.
                            long rem = fs.Length / 2048 * 2048;
                            
                            if (rem < fs.Length)
                                fs.SetLength(rem);
                            fs.Seek(fs.Length, SeekOrigin.Begin);
                            // Resumed bytes count as downloaded so the totals and percentages stay
                            // consistent.
                            this.bytesDownloaded += Convert.ToInt32(fs.Length);
                        }
                        else
                        {
                            // Without range support, or when the part is larger than expected, the
                            // download starts over.
                            fs.SetLength(0);
                        }
                    }

                    byte[] readbuffer = new byte[4096];
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Path.Combine(updatesWebFolder, update.FileName));
                    if (fs.Length > 0)
                        request.AddRange(Convert.ToInt32(fs.Length));
                    // Both no-cache headers ask proxies and caches for a fresh copy of the file.
                    request.Headers.Add(HttpRequestHeader.Pragma, "no-cache");
                    request.Headers.Add(HttpRequestHeader.CacheControl, "no-cache");
                    request.Method = "GET";
                    using (Stream stream = request.GetResponse().GetResponseStream())
                    {
                        int read = 1;
                        while (read > 0)
                        {
                            read = stream.Read(readbuffer, 0, readbuffer.Length);
                            this.bytesDownloaded += read;
                            // Read before the write, so the file bar lags one buffer behind the
                            // actual length.
                            long currBytesDownloaded = fs.Length;
                            updateDownloadProgressbars(currBytesDownloaded);
                            if (read > 0)
                            {
                                fs.Write(readbuffer, 0, read);

                                // Flushes at most once per timer tick, so the bytes on disk keep
                                // close to the progress in case of a later resume.
                                if (this.timerTicked)
                                {
                                    this.timerTicked = false;
                                    fs.Flush();
                                }
                            }
                        }
                    }
                }
            }
            string md5 = Update.CreateMD5(filePath);
            if (md5 != update.MD5)
            {
                string message = "Полученное обновление " + update.FileName + "\r\nявляется некорректным, поскольку его контрольная сумма не совпадает с ожидаемым значением.\r\nАРМ попытается повторно загрузить его. В случае повторения ситуации остановите процесс и обратитесь в Службу Поддержки.";
                MessageBox.Show(
                    message,
                    "Неверное обновление",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                File.Delete(filePath);
                // Restores the counter saved at entry, so the failed attempt's bytes are not
                // counted twice on retry.
                bytesDownloaded = oldTotalBytes;
                return false;
            }

            string targetPath = getLocalPath(update.FileName);
            File.Move(filePath, targetPath);
            // In SQL mode the finished file is also stored in the UPDATES table for other users of
            // the same database.
            SaveUpdateToDB(update, targetPath);
            filesDownloaded++;
            return true;
        }

        /// <summary>
        /// The total bar gets a percentage; for example, 3 MB of 12 MB gives 25. The file bar gets
        /// the raw byte count. Exceptions from values outside a bar's range are swallowed.
        /// </summary>
        private void updateDownloadProgressbars(long currBytesDownloaded)
        {
            form.Invoke(new MethodInvoker(delegate
            {
                try
                {
                    form.totalDownloadBar.Value = (int)(100L * bytesDownloaded / totalBytes);
                    form.downloadBar.Value = Convert.ToInt32(currBytesDownloaded);
                }
                catch { }
            }));
        }
        /// <summary>
        /// Normalizes both paths and requires the result to start with the update folder plus a
        /// separator. A name such as "..\\x.exe" resolves outside the folder and raises
        /// IOException.
        /// </summary>
        private string getLocalPath(string fileName)
        {
            string baseDir = Path.GetFullPath(updatesFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                throw new IOException("Недопустимое имя файла обновления: " + fileName);
            return fullPath;
        }

        /// <summary>
        /// SQL mode only. If the folder already holds a file whose MD5 matches, nothing changes and
        /// nothing is counted. Otherwise any stale file is replaced with the stored blob, which
        /// counts as one downloaded file.
        /// </summary>
        private void GetUpdateFromDB(Update update)
        {
            if (!isSQL)
                return;
            string fileName = getLocalPath(update.FileName);
            if (!checkUpdateFileInDB(update))
            {
                return;
            }
            if (CheckUpdateInFolder(update))
            {
                return;
            }
            File.Delete(fileName);
            string sql = 
                "SELECT TOP 1 UPD_FILE FROM UPDATES WHERE UPD_FILENAME = @param1 AND UPD_VERSION = @param2 AND UPD_MD5 = @param3; ";
            // The row is matched on file name, version and MD5 together, the same key
            // checkUpdateFileInDB counts.
            var content = DBHelper.executeScalar<byte[]>(sql, update.FileName, update.Version, update.MD5);
            File.WriteAllBytes(fileName, content);
            this.filesDownloaded++;
            this.bytesDownloaded += content.Length;
            form.Invoke(new MethodInvoker(delegate
            {
                try
                {
                    form.totalDownloadBar.Value = (int)(100L * bytesDownloaded / totalBytes);
                    form.downloadBar.Value = 0;
                }
                catch { }
            }));
        }

        /// <summary>
        /// Inserts the file bytes as a blob unless a row with the same name, version and MD5
        /// already exists. ExecuteScalar is used only to run the INSERT.
        /// </summary>
        private void SaveUpdateToDB(Update update,string fileName)
        {
            if (!isSQL)
                return;
            if (checkUpdateFileInDB(update))
            {
                return;
            }
            byte[] content = File.ReadAllBytes(fileName);
            string sql = 
                "INSERT INTO UPDATES (UPD_VERSION, UPD_FILENAME, UPD_FILE, UPD_MD5) " +
                "VALUES (@ver, @fname, @cont, @md5); ";
            var cmd = DBHelper.createCommand(sql, CourierEngine.Instance.getDBConnection());
            DBHelper.addWithValue(cmd, "ver", update.Version);
            DBHelper.addWithValue(cmd, "fname", update.FileName);
            DBHelper.addWithValue(cmd, "cont", content);
            DBHelper.addWithValue(cmd, "md5", update.MD5);
            cmd.ExecuteScalar();
        }

        /// <summary>
        /// Always false outside SQL mode, which sends loadUpdates straight to the HTTP download.
        /// </summary>
        private bool checkUpdateFileInDB(Update info)
        {
            if (!isSQL)
                return false;
                string sql = "SELECT COUNT(*) FROM UPDATES WHERE UPD_FILENAME = @param1 AND UPD_VERSION = @param2 AND UPD_MD5 = @param3";
                int res = DBHelper.executeScalar<int>(sql, new object[] { info.FileName, info.Version, info.MD5 });
                return res > 0;
        }

        /// <summary>
        /// True only in SQL mode, when the local file exists and its MD5 equals the manifest's
        /// value.
        /// </summary>
        private bool CheckUpdateInFolder(Update update)
        {
            if (!isSQL)
                return false;
            string fileName = getLocalPath(update.FileName);
            if (!File.Exists(fileName))
            {
                return false;
            }
            else
            {
                if (File.Exists(fileName))
                {
                    if (update.MD5 != Update.CreateMD5(fileName)) 
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The thresholds are strictly greater than. So 1024 stays "1024 б", and 1536 gives "1.50
        /// Кб" with the decimal separator of the current culture. Each later threshold overwrites
        /// the earlier text.
        /// </summary>
        private string getReadableSize(long size)
        {
            string res = size.ToString() + " б";
            if (size > 1024)
            {
                float ksize = size / 1024f;
                res = ksize.ToString("F2") + " Кб";
            }

            if (size > 1048576)
            {
                float msize = (size / 1024f) / 1024f;
                res = msize.ToString("F2") + " Мб";
            }

            if (size > 1048576 * 1024)
            {
                res = ((size / 1024f) / 1024f / 1024f).ToString("F2") + " Гб";
            }

            return res;
        }

		/// <summary>
		/// Возвращает (из XML на сайте производителя ПО) последнюю версию еще не проинстальированного ПО.
		/// </summary>
		public static string getLastVersion()
		{
            // Applies proxy settings first, because this static path can run without load().
            setProxySettings();
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Path.Combine(CourierEngine.Instance.UpdatesURL, "armnpupdates.xml"));
            request.Method = "GET";
            if (preAuthenticate)
                request.PreAuthenticate = true;

            int compareToLast = 0;
            try
            {
                // The string comparison is kept only if building a Version from either value
                // throws. Otherwise the Version comparison replaces it.
                compareToLast = GenericArmEngine.ProductVersion.CompareTo(Properties.Settings.Default.LastVersion);
                compareToLast= new Version(GenericArmEngine.ProductVersion).CompareTo(new Version(Properties.Settings.Default.LastVersion));
            }
            catch (Exception) { }

            // The saved ETag is sent only while the running version is not older than the last
            // version seen in the manifest, so an unchanged manifest can answer 304.
            if (!string.IsNullOrEmpty(Properties.Settings.Default.UpdatesETag) && !string.IsNullOrEmpty(Properties.Settings.Default.LastVersion)
                && compareToLast >= 0)
            {
                request.Headers.Add(HttpRequestHeader.IfNoneMatch, Properties.Settings.Default.UpdatesETag);
            }

            HttpWebResponse response = null;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                HttpWebResponse errResponse = ex.Response as HttpWebResponse;
                if (errResponse != null && errResponse.StatusCode == HttpStatusCode.NotModified)
                {
                    // 304 Not Modified means nothing newer than the running version was published
                    // since the last check.
                    return GenericArmEngine.ProductVersion;
                }
                clearProxyPwd();
                throw;
            }

            // The new ETag is written to settings in memory. It reaches disk only through the Save
            // below, once the UpdateList element is found.
            Properties.Settings.Default.UpdatesETag = response.Headers[HttpResponseHeader.ETag];

			using (Stream stream = response.GetResponseStream())
			{
				XmlReader xmlReader = XmlReader.Create(stream);
                // Streams the XML and stops at the first UpdateList element. Its LastVersion
                // attribute is returned and cached. Null is returned when no such element appears.
                while (xmlReader.Read())
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "UpdateList")
                    {
                        string s = xmlReader.GetAttribute("LastVersion");
                        Properties.Settings.Default.LastVersion = s;
                        
                        Properties.Settings.Default.Save();
                        return s;
                    }
				return null;
			}
		}

        /// <summary>
        /// Возвращает (из XML на сайте производителя ПО) список последних версий еще не проинстальированного ПО.
        /// </summary>
        public static UpdateList downloadUpdateList()
        {
            // Uses whatever DefaultWebProxy is currently installed and does not call
            // setProxySettings.
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(Path.Combine(CourierEngine.Instance.UpdatesURL, "armnpupdates.xml"));
            request.Method = "GET";
            WebResponse response = request.GetResponse();
            using (Stream stream = response.GetResponseStream())
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(stream);

                UpdateList res = UpdateList.fromXml(doc);
                try
                {
                    // Sorts ascending, the reverse of loadUpdateList. A failed comparison, for
                    // example an unparsable version string, is swallowed and the list is returned
                    // in whatever order it has.
                    res.Sort(new Comparison<Update>(
                        delegate(Update u1, Update u2)
                        {
                            return new Version(u1.Version).CompareTo(new Version(u2.Version));
                        }));
                }
                catch (Exception) { }
                return res;
            }
        }
    }
}
