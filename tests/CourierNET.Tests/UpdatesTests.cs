/*
 * Runs the update and news checks against a local SupportSiteServer that serves files written into
 * the fixture directory. The first test rewrites armnpupdates.xml between calls to
 * UpdatesLoader.getLastVersion, showing when the listed version comes back and when the program's
 * own version does. The second seeds news and an update list and waits for the news warning, then
 * checks that it is absent once the news is marked read. Finally it presses the update window's
 * download button and checks the file arrives. Both tests point UpdatesURL at the local site and
 * restore it in finally.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using Courier.NET;
using Courier.NET.engine;
using Courier.NET.updates;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.GUI;
using SupportSite;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>Проверка обновлений и новостей на сайте поддержки (замена сайта на 127.0.0.1).</summary>
    [Collection("start")]
    public class UpdatesTests
    {
        private CourierStartFixture f;

        public UpdatesTests(CourierStartFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void UpdateCheck_AsksAgainOnlyWhileTheSiteVersionIsNewer()
        {
            string updates = Path.Combine(f.Dir, "site", "updates");
            Directory.CreateDirectory(updates);
            string list = Path.Combine(updates, "armnpupdates.xml");
            // The OS assigns a free port to a listener bound to port 0; it is stopped so the site
            // server can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string oldUrl = CourierEngine.Instance.UpdatesURL;
            using (SupportSiteServer site = new SupportSiteServer(Path.Combine(f.Dir, "site"), port))
                try
                {
                    CourierEngine.Instance.UpdatesURL = site.Url + "updates/";
                    // On the first read, the list's LastVersion comes back as written.
                    File.WriteAllText(list, "<UpdateList LastVersion=\"99.0.0\" />");
                    Assert.Equal("99.0.0", UpdatesLoader.getLastVersion());
                    // the program is older than the version last seen: the unchanged list is read again, not "not modified"
                    Assert.Equal("99.0.0", UpdatesLoader.getLastVersion());
                    File.WriteAllText(list, "<UpdateList LastVersion=\"0.1\" />");
                    Assert.Equal("0.1", UpdatesLoader.getLastVersion());
                    // now the program is up to date: the unchanged list (same ETag) gives the program's own version
                    Assert.NotEqual("", GenericArmEngine.ProductVersion);
                    Assert.Equal(GenericArmEngine.ProductVersion, UpdatesLoader.getLastVersion());
                }
                finally
                {
                    CourierEngine.Instance.UpdatesURL = oldUrl;
                }
        }
    
        [Fact]
        public void NewsCheck_UnseenNewsOnTheSiteWarned_SeenNewsNot_ThenAnUpdateDownloads()
        {
            string updates = Directory.CreateDirectory(Path.Combine(f.Dir, "news", "updates")).FullName;
            File.WriteAllText(Path.Combine(updates, "news.xml"), "<News><Item>Новая версия</Item></News>");
            // an update newer than the program on the site, not yet downloaded
            File.WriteAllText(Path.Combine(updates, "upd_99.zip"), "update 99");
            // Size 9 is the byte length of "update 99". The MD5 is computed from the written zip,
            // so the list matches the file the site serves.
            File.WriteAllText(Path.Combine(updates, "armnpupdates.xml"), "<UpdateList LastVersion=\"99.0.0\"><Update Version=\"99.0.0\" MinVersion=\"0.1\" Date=\"01.01.2026\" Filename=\"upd_99.zip\" Size=\"9\" MD5=\""
                + Update.CreateMD5(Path.Combine(updates, "upd_99.zip")) + "\">Версия 99</Update></UpdateList>");
            string downloaded = Path.Combine(f.Dir, "update", "upd_99.zip");
            // A download left by an earlier run is removed so the final content check passes only
            // on a fresh download.
            File.Delete(downloaded);
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string oldUrl = CourierEngine.Instance.UpdatesURL;
            GenericArmGUI gui = GenericArmGUI.getInstance();
            string version = GenericArmEngine.ProductVersion;
            using (SupportSiteServer site = new SupportSiteServer(Path.Combine(f.Dir, "news"), port))
                try
                {
                    CourierEngine.Instance.UpdatesURL = site.Url + "updates/";
                    // Clearing the stored news ETag and the warnings text starts the first check
                    // free of state from earlier runs.
                    Courier.NET.Properties.Settings.Default.NewsEtag = "";
                    gui.setGenericWarnings("");
                    CourierEngine.Instance.checkForNews();
                    // Polls for up to 100 × 100 ms, pumping Windows messages so work posted to the
                    // UI thread can run. It stops as soon as the news warning appears.
                    for (int i = 0; i < 100 && !gui.NotEmptyFoldersWarnings.Contains("новости"); i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    Assert.Contains("непросмотренные {новости|#cc_select_folder_NEWS}", gui.NotEmptyFoldersWarnings);
                    // the same news, already read: no warning
                    Courier.NET.Properties.Settings.Default.LastNewsViewed = true;
                    gui.setGenericWarnings("");
                    CourierEngine.Instance.checkForNews();
                    // A fixed two-second wait is used because the absence of a warning gives no
                    // signal to stop earlier.
                    for (int i = 0; i < 20; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    Assert.Equal("", gui.NotEmptyFoldersWarnings);

                    // "Загрузить" of the update window, after both news checks (at the start and by the timer) have run
                    string report = null;
                    // Captures the private msgbox_text field of the first dialog that has one. ?.
                    // yields null for dialogs without the field, and ?? keeps the first text
                    // captured.
                    CourierStartFixture.Answer = d => { report = report ?? (string)d.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(d); return null; };
                    // the installation's version (its checklist.xml's; the runner's own here)
                    GenericArmEngine.ProductVersion = "1.0";
                    using (OnlineUpdateForm window = new OnlineUpdateForm())
                    {
                        window.Show();
                        window.loadUpdatesBtn.PerformClick();
                        // Waits up to 15 s for the download report.
                        for (int i = 0; i < 150 && report == null; i++)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    Assert.StartsWith("Было загружено", report);
                    Assert.Equal("update 99", File.ReadAllText(downloaded));
                }
                finally
                {
                    CourierStartFixture.Answer = null;
                    GenericArmEngine.ProductVersion = version;
                    CourierEngine.Instance.UpdatesURL = oldUrl;
                    Courier.NET.GUI.CourierGUI.Instance.selectFolder("DOCMAIN");
                }
        }
    }
}
