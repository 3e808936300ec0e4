/*
 * Runs each CourierDoctor job the way a user would reach it: through Main, through the form's
 * tabs, or through a link clicked on the database page. Each test gets a fresh temporary folder as
 * the current directory, because the jobs find checklist.xml, config/ and courier6.sdf relative to
 * it. Files the jobs need beside the exe are put there by install, and whatever a test leaves in
 * backup/ or tmp/ is removed in Dispose. The User helper answers message boxes with OK and records
 * their texts, so each assertion checks what was shown. Private form members are reached through
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CourierFileChecker;
using MelveLin.util;
using Xunit;

namespace MelveLin.Tests
{
    /// <summary>CourierDoctor's jobs, each from the program's own start: Main, its form's tabs and the DB page's links.</summary>
    public class CourierDoctorTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so the folder exists by the time
        /// it becomes the current directory.
        /// </summary>
        private readonly string dir = TestDir.Create();
        private readonly CurrentDir cwd;
        private readonly string[] startupFilesBefore;

        /// <summary>
        /// The newest entry is inserted at the front, so a file always comes before the folder that
        /// was created for it, and Dispose can delete the file before the now-empty folder.
        /// </summary>
        private readonly List<string> installed = new List<string>();

        public CourierDoctorTests()
        {
            // From here on, relative paths such as courier6.sdf and config/settings.xml resolve
            // inside the test's own folder.
            cwd = new CurrentDir(dir);
            // This snapshot is taken before any job runs, so Dispose deletes only files that this
            // test created.
            startupFilesBefore = startupFiles();
        }

        /// <summary>Puts what an installation has beside the program (the folder backup/, the page templates of html/)
        /// beside the running exe, where the jobs look for it, unless it is there.</summary>
        private void install(string name)
        {
            // Only paths that are missing beside the running exe are installed and recorded;
            // anything already there is left alone and never deleted.
            string target = Path.Combine(Application.StartupPath, name);
            if (File.Exists(target) || Directory.Exists(target)) return;
            string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
            // For a file, the parent folder is installed first. For
            // "html/CourierDoctorSysInfo.htm" the recursion creates html/ and then copies the
            // page. For a top-level name, GetDirectoryName returns "", the target is StartupPath
            // itself, which exists, so the recursion stops there.
            if (File.Exists(source))
            {
                install(Path.GetDirectoryName(name));
                File.Copy(source, target);
            }
            else
                Directory.CreateDirectory(target);
            installed.Insert(0, target);
        }

        // The jobs write beside the running exe (backup/, tmp/); what a test made there is taken away again.
        private static string[] startupFiles()
        {
            // Only files directly inside backup/ and tmp/ are listed, and only for whichever of
            // those folders exist.
            return new[] { "backup", "tmp" }.Select(d => Path.Combine(Application.StartupPath, d))
                .Where(Directory.Exists).SelectMany(d => Directory.GetFiles(d)).ToArray();
        }

        public void Dispose()
        {
            // New job outputs are deleted first. Then installed entries go in front-to-back order,
            // and a folder is removed only if it ended up empty.
            foreach (string f in startupFiles().Except(startupFilesBefore)) File.Delete(f);
            foreach (string path in installed)
                if (File.Exists(path)) File.Delete(path);
                else if (Directory.Exists(path) && !Directory.EnumerateFileSystemEntries(path).Any()) Directory.Delete(path);
            // The working directory is restored last, after every file in the test folder is no
            // longer needed.
            cwd.Dispose();
        }

        private static T field<T>(object form, string name)
        {
            // Reads a private instance field of the form by name, such as a control. It throws if
            // no field has that name.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static CourierDoctorForm showForm()
        {
            CourierDoctorForm form = new CourierDoctorForm();
            form.Show();
            // Lets the form process its queued messages, so its load-time work has run before the
            // test looks at it.
            Application.DoEvents();
            return form;
        }

        private static void selectTab(CourierDoctorForm form, string page)
        {
            TabControl tabs = field<TabControl>(form, "tabControl1");
            tabs.SelectedTab = field<TabPage>(form, page);
        }

        /// <summary>A click on a link of html/CourierDoctorDBPage.htm, as the page's browser reports it.</summary>
        private static void clickDbLink(CourierDoctorForm form, string anchor)
        {
            // Calls the form's navigation handler directly. Only the URI fragment (#SQLCE_VERIFY
            // and the others) picks the database job.
            form.GetType().GetMethod("SQLDBBrowser_Navigating", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { null, new WebBrowserNavigatingEventArgs(new Uri("file:///courier/html/CourierDoctorDBPage.htm" + anchor), "") });
        }

        private static int createDb(int rows)
        {
            // Creates a new courier6.sdf in the current folder. This throws if the file already
            // exists, so each test can call it only once.
            new SqlCeEngine("Data Source = courier6.sdf").CreateDatabase();
            using (SqlCeConnection conn = new SqlCeConnection("Data Source = courier6.sdf"))
            {
                conn.Open();
                new SqlCeCommand("CREATE TABLE DOCS (DOC_ID int IDENTITY(1,1) PRIMARY KEY, DOC_FILENAME nvarchar(255), DOC_DATE datetime)", conn).ExecuteNonQuery();
                // All inserts go into one transaction. Each row holds "file_" plus its index plus
                // 200 'x' characters, about 206–209 characters, so 2000 rows fill many pages.
                SqlCeTransaction tx = conn.BeginTransaction();
                for (int i = 0; i < rows; i++)
                {
                    SqlCeCommand cmd = new SqlCeCommand("INSERT INTO DOCS (DOC_FILENAME, DOC_DATE) VALUES (@param1, GETDATE())", conn, tx);
                    cmd.Parameters.AddWithValue("@param1", "file_" + i + new string('x', 200));
                    cmd.ExecuteNonQuery();
                }
                tx.Commit();
            }
            // Returns the row count so a caller can compare it with what survives a repair.
            return rows;
        }

        private static int countDocs()
        {
            using (SqlCeConnection conn = new SqlCeConnection("Data Source = courier6.sdf"))
            {
                conn.Open();
                return (int)new SqlCeCommand("SELECT COUNT(*) FROM DOCS", conn).ExecuteScalar();
            }
        }

        /// <summary>Overwrites a page in the middle of the file, as a crash or a bad disk would.</summary>
        private static void damageDb()
        {
            using (FileStream fs = new FileStream("courier6.sdf", FileMode.Open))
            {
                // Rounds the file's midpoint down to a 4096-byte boundary. For a 1,000,000-byte
                // file this gives 500,000 / 4096 = 122, and 122 × 4096 = 499,712. One whole
                // 4096-byte block is then overwritten with a fixed byte.
                fs.Seek(fs.Length / 2 / 4096 * 4096, SeekOrigin.Begin);
                fs.Write(Enumerable.Repeat((byte)0x5A, 4096).ToArray(), 0, 4096);
            }
        }

        [Fact]
        public void RefusesToRunBesideItselfOrCourierNet()
        {
            // Main is private and static inside Program, so it is found and invoked through
            // reflection.
            MethodInfo main = typeof(CourierDoctorForm).Assembly.GetType("CourierFileChecker.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Each pair gives a mutex name to hold and the start of the message Main is expected
            // to show while that mutex is held.
            foreach (var held in new[] { new[] { "CourierDoctor", "Утилита диагностики уже запущена" }, new[] { "Courier.NET", "Запущено основное приложение" } })
            {
                ManualResetEvent taken = new ManualResetEvent(false), done = new ManualResetEvent(false);
                // A separate thread takes the named mutex and keeps it until done is set. The test
                // thread that runs Main therefore finds it owned by another thread.
                Thread other = new Thread(() => { Mutex m = new Mutex(false, held[0]); m.WaitOne(); taken.Set(); done.WaitOne(); m.ReleaseMutex(); });
                other.Start();
                // Waits until the mutex is actually held before Main runs.
                taken.WaitOne();
                // The User is created with closeMainWindow, so if Main opened the form instead of
                // refusing, the form would be closed and recorded as "[title]". The test then
                // fails rather than hangs.
                using (User user = new User(true))
                {
                    main.Invoke(null, null);
                    // Compares only the text before the first '!' of everything shown.
                    Assert.Equal(held[1], user.All.Split('!')[0]);
                }
                done.Set();
                other.Join();
            }
        }

        [Fact]
        public void StartShowsCheckListVersionProductAndSettings()
        {
            TestDir.WriteCheckList(dir);
            Directory.CreateDirectory("config");
            File.WriteAllText("config/settings.xml", "<Settings><ProductInfo name=\"АРМ Курьер.NET\"/></Settings>");
            using (User user = new User())
            using (CourierDoctorForm form = showForm())
            {
                // The title ends with the product name read from config/settings.xml.
                Assert.Equal("Диагностическая утилита ПО АРМ Курьер.NET", form.Text);
                // The version is the one WriteCheckList always writes into checklist.xml.
                Assert.Equal("Версия CheckList.xml: 6.1.2.3", field<Label>(form, "CheckListVersLabel").Text);
                selectTab(form, "SettingsPage");
                // Switching to the settings tab must show no message box.
                Assert.Empty(user.Shown);
            }
        }

        [Fact]
        public void FileCheckTabListsWhatDiffersFromCheckList()
        {
            // MelveLin.dll exists and matches its recorded MD5. CourierNETLib.dll does not exist
            // and is recorded as "00", so it is the only file reported.
            TestDir.WriteCheckList(dir, TestDir.Write(dir, "MelveLin.dll", "ok"), Path.Combine(dir, "CourierNETLib.dll"));
            using (User user = new User())
            using (CourierDoctorForm form = showForm())
            {
                selectTab(form, "FileVersPage");
                Assert.Equal(Path.Combine(dir, "CourierNETLib.dll") + ": Файл не найден\r\n", field<TextBox>(form, "fileCheckBox").Text);
                Assert.StartsWith("Обнаружены ошибки", user.All);
            }
        }

        [Fact]
        public void SystemTabWritesSysInfoAndCopiesIt()
        {
            // The job builds sysinfo.htm in tmp/ from the installed html/ page.
            install("html/CourierDoctorSysInfo.htm");
            install("tmp");
            using (User user = new User())
            using (CourierDoctorForm form = showForm())
            {
                selectTab(form, "DiagInfoPage");
                Assert.Empty(user.Shown);
                // The page is written in code page 1251, so it is read back with that encoding.
                Assert.Contains("Версия .Net", File.ReadAllText(Path.Combine(Application.StartupPath, "tmp/sysinfo.htm"), System.Text.Encoding.GetEncoding(1251)));
                Assert.Contains("Диагностическая информация", Clipboard.GetText());
            }
        }

        [Fact]
        public void VerifyLinkTellsSoundDatabaseFromDamagedOne()
        {
            createDb(2000);
            using (User user = new User())
            using (CourierDoctorForm form = showForm())
            {
                // The first check runs on the sound database, and the second runs after the
                // damage. user.Shown must hold both results, in that order.
                clickDbLink(form, "#SQLCE_VERIFY");
                damageDb();
                clickDbLink(form, "#SQLCE_VERIFY");
                Assert.Equal(new[] { "Проверка базы данных успешно завершена! Ошибок не обнаружено!", "Вероятно, база данных повреждена и нуждается в восстановлении!" }, user.Shown);
            }
        }

        [Fact]
        public void CompactLinkShrinksDatabase()
        {
            install("backup");
            createDb(2000);
            using (SqlCeConnection conn = new SqlCeConnection("Data Source = courier6.sdf"))
            {
                conn.Open();
                // IDENTITY starts at 1, so exactly rows 1 to 100 remain. The deleted space stays
                // in the file until the database is compacted.
                new SqlCeCommand("DELETE FROM DOCS WHERE DOC_ID > 100", conn).ExecuteNonQuery();
            }
            long before = new FileInfo("courier6.sdf").Length;
            using (User user = new User())
            using (CourierDoctorForm form = showForm())
            {
                clickDbLink(form, "#SQLCE_COMPACT");
                Assert.EndsWith("База данных успешно оптимизирована!", user.All);
            }
            // The file must shrink to under a quarter of its size: 100 of 2000 long rows remain.
            Assert.True(new FileInfo("courier6.sdf").Length < before / 4);
            Assert.Equal(100, countDocs());
        }

        [Fact]
        public void RepairLinkRebuildsDamagedDatabaseFromReadableRows()
        {
            install("backup");
            int rows = createDb(2000);
            // The damage happens before the form opens, so the repair runs on a file with one
            // corrupted block.
            damageDb();
            using (User user = new User())
            using (CourierDoctorForm form = showForm())
            {
                clickDbLink(form, "#SQLCE_REPAIR");
                Assert.EndsWith("База данных восстановлена (возможна незначительная потеря данных)!", user.All);
            }
            Assert.True(SQLCEDBUtils.verifyDB(true));
            // Some rows are expected to be lost with the damaged block, but at least half of the
            // 2000 must be recovered. For 2000 rows this means 1000 to 1999.
            Assert.InRange(countDocs(), rows / 2, rows - 1);
        }

        [Fact]
        public void BackupLinkZipsDatabaseBesideTheProgram()
        {
            install("backup");
            createDb(10);
            using (User user = new User())
            using (CourierDoctorForm form = showForm())
            {
                clickDbLink(form, "#SQLCE_BACKUP");
                Assert.StartsWith("Создана резервная копия БД с именем courier6_", user.All);
            }
            // The backup must be the only new file in backup/ or tmp/. Single throws if there are
            // none or several.
            string zip = startupFiles().Except(startupFilesBefore).Single();
            string outDir = Directory.CreateDirectory("restored").FullName;
            ZipUtils.unzip(File.OpenRead(zip), outDir);
            Assert.Equal(File.ReadAllBytes("courier6.sdf"), File.ReadAllBytes("restored/courier6.sdf"));
        }
    }
}
