/*
 * Starts the workstation program once as a fresh installation in the test output directory, and
 * shares it with every test class in the "start" collection. The constructor clears the local
 * database file and compiles a small plugin assembly into Plugins. It registers TEST_ACTION in a
 * copied actions file and points the settings at that copy. It then starts a timer that answers
 * dialogs, and only after that builds the main form. The timer logs in as Login and closes any
 * other modal window with the result of Answer, or Cancel when Answer is null or returns null. The
 * tests reach the started program through CourierEngine.Instance.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.GUI;
using Xunit;

namespace CourierNET.Tests
{
    /// <summary>
    /// Запуск АРМ на новой установке (каталог тестов): главное окно создается как в программе, диалоги
    /// отвечает таймер - вход под логином Login, прочие модальные окна закрываются.
    /// </summary>
    public class CourierStartFixture : IDisposable
    {
        /// <summary>
        /// Static so a test can change the login the timer types before a login dialog appears.
        /// </summary>
        public static string Login = "sa";
        /// <summary>Ответ теста модальному окну (null - окно закрывается отменой).</summary>
        public static Func<Form, DialogResult?> Answer;
        /// <summary>
        /// Created last in the constructor, after the responder is already running.
        /// </summary>
        public CourierNETMainForm Form;
        /// <summary>
        /// Made the current directory, so relative paths such as config/... and checklist.xml
        /// resolve here.
        /// </summary>
        public string Dir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, and a modal dialog's message loop keeps it
        /// ticking. That lets it set DialogResult on a dialog that is blocking the caller.
        /// </summary>
        private Timer responder = new Timer { Interval = 200 };

        public CourierStartFixture()
        {
            Directory.SetCurrentDirectory(Dir);
            // Removing the database file makes the next start build a new schema. File.Delete does
            // nothing when the file is absent.
            File.Delete("courier6.sdf");
            // Compiled before the main form is created, so the plugin is already in Plugins when
            // the program looks there.
            compileTestPlugin();
            // The action is inserted in front of the literal "</Actions>". If that text is
            // missing, Replace changes nothing and TEST_ACTION is not registered.
            File.WriteAllText("config/test_actions.xml", File.ReadAllText("config/actions.xml").Replace("</Actions>",
                "  <Action tag=\"TEST_ACTION\" title=\"Тест\" plugin=\"TestPlugins.TestActionPlugin\" />\n</Actions>"));
            // Rewrites settings.xml in place. Once the attribute already names test_actions.xml
            // the pattern no longer matches, so a repeated run leaves the file as it is.
            File.WriteAllText("config/settings.xml", File.ReadAllText("config/settings.xml").Replace("ActionsFileName=\"actions.xml\"", "ActionsFileName=\"test_actions.xml\""));
            responder.Tick += (s, e) =>
            {
                // ToList takes a snapshot, because setting DialogResult closes forms and changes
                // OpenForms while it is being enumerated.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    GenericLoginForm login = f as GenericLoginForm;
                    if (login != null)
                    {
                        // Login forms are filled on every tick whether or not they are shown
                        // modally.
                        login.LoginBox.Text = Login;
                        login.PwdBox.Text = "pwd";
                        login.DialogResult = DialogResult.OK;
                    }
                    else if (f.Modal) f.DialogResult = (Answer == null ? null : Answer(f)) ?? DialogResult.Cancel;
                }
            };
            // Started before the main form is built, so dialogs raised while it is being built are
            // already answered.
            responder.Start();
            Form = new CourierNETMainForm();
        }

        /// <summary>Сборка плагинов в Plugins/: действие с атрибутом [Plugin], плагин создания документа TESTDOC/C1 с [CourierDocPlugin].</summary>
        private void compileTestPlugin()
        {
            Directory.CreateDirectory("Plugins");
            // References the framework assemblies and the two program libraries from Dir, and
            // writes Plugins/TestPlugins.dll.
            CompilerParameters p = new CompilerParameters(new[] { "System.dll", "System.Windows.Forms.dll", Path.Combine(Dir, "MelveLin.dll"), Path.Combine(Dir, "CourierNETLib.dll") }, Path.Combine(Dir, "Plugins", "TestPlugins.dll"));
            // TestActionPlugin stores its parameter in a static field that a test reads back.
            // TestCreatePlugin sets docType TESTDOC and code C1 after base.init().
            CompilerResults r = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(p,
                "namespace TestPlugins { [MelveLin.engine.Plugin] public class TestActionPlugin : MelveLin.engine.IActionPlugin {" +
                " public static string lastParameter; public bool execute(MelveLin.engine.GenericArmEngine e, string p) { lastParameter = p; return true; } }" +
                " [Courier.NET.engine.CourierDocPlugin] public class TestCreatePlugin : Courier.NET.engine.DefaultCreateDocPlugin {" +
                " protected override void init() { base.init(); docType = \"TESTDOC\"; code = \"C1\"; } } }");
            // A compile error fails the fixture, and with it every test in the collection.
            Assert.False(r.Errors.HasErrors);
        }

        public void Dispose()
        {
            // Stopped before the form is disposed, so no tick touches disposed forms.
            responder.Stop();
            Form.Dispose();
        }
    }

    /// <summary>
    /// xUnit gives every class marked [Collection("start")] the same fixture instance and runs
    /// those classes one after another.
    /// </summary>
    [CollectionDefinition("start")]
    public class StartCollection : ICollectionFixture<CourierStartFixture> { }

    [Collection("start")]
    public class CourierStartTests
    {
        private CourierStartFixture f;
        private CourierEngine engine { get { return CourierEngine.Instance; } }

        public CourierStartTests(CourierStartFixture f)
        {
            this.f = f;
        }

        [Fact]
        public void NewInstallation_SchemaCreated_LoggedIn_FoldersShown()
        {
            Assert.True(File.Exists(Path.Combine(f.Dir, "courier6.sdf")));
            // The login the fixture timer typed, "sa", must now be the engine's user.
            Assert.Equal("sa", engine.User.login);
            Assert.Equal("НП", engine.LocalOrganization.type);
            Assert.NotNull(GenericArmEngine.Folders.getFolder("DRAFT"));
            Assert.Contains(f.Form.MainTreeView.Nodes.Cast<TreeNode>(), n => (string)n.Tag == "DOCMAIN");
            Assert.Equal("DOCMAIN", Courier.NET.GUI.CourierGUI.Instance.currentFolder.name);
            // Adds a document type, then a DRAFT document sent from and to the local organisation.
            // Selecting DRAFT must then list exactly one item.
            MelveLin.util.DBHelper.execute("INSERT INTO DOC_TYPES (DT_TYPE, DT_CODE, DT_VERSION) VALUES ('TEST', '', '')");
            MelveLin.util.DBHelper.execute("INSERT INTO DOCS (DOC_FILENAME, DOC_DESCRIPTION, DOC_CREATE_DATE, DOC_SENDER_ABN_ID, DOC_RECIPIENT_ABN_ID, DOC_STATE, DOC_TYPE_ID) "
                + "VALUES ('test.xml', 'Тест', GETDATE(), @param1, @param1, 'DRAFT', 1)", engine.LocalOrganization.Id);
            Courier.NET.GUI.CourierGUI.Instance.selectFolder("DRAFT");
            Assert.Equal("test.xml", f.Form.DocList.Items.Cast<ListViewItem>().Single().Text);
        }

        [Fact]
        public void Login_RefusedForUnknownUserOrWrongPassword()
        {
            string login = "nobody", pwd = "pwd";
            // Refusals are recorded first and asserted last, after the closing successful login. A
            // failed check therefore still leaves the shared engine logged in as sa.
            bool refused = !engine.authorizeAndSetUser(ref login, ref pwd, true);
            login = "sa"; pwd = "wrong";
            bool wrongPwdRefused = !engine.authorizeAndSetUser(ref login, ref pwd, true);
            login = "sa"; pwd = "pwd";
            Assert.True(engine.authorizeAndSetUser(ref login, ref pwd, true));
            Assert.True(refused);
            Assert.True(wrongPwdRefused);
        }

        [Fact]
        public void ActionTag_GoesToPluginRegisteredFromPluginsFolder()
        {
            Assert.NotNull(engine.PluginsManager.getActionPlugin("TestPlugins.TestActionPlugin"));
            // The tag and the parameter are separated by a space, so the plugin receives "p1".
            Assert.True(engine.performAction("TEST_ACTION p1"));
            // Looked up by name, because the type lives only in the assembly compiled at run time.
            Type t = engine.PluginsManager.findType("TestPlugins.TestActionPlugin");
            Assert.Equal("p1", t.GetField("lastParameter").GetValue(null));
        }

        [Fact]
        public void UnknownTag_GoesToAbsentAction()
        {
            // An unknown tag resolves to DefaultAbsentAction, and performing it returns false.
            Assert.IsType<DefaultAbsentAction>(GenericArmEngine.ActionList.getAction("NO_SUCH_TAG"));
            Assert.False(engine.performAction("NO_SUCH_TAG"));
        }

        [Fact]
        public void IntegrityCheck_CatchesChangedFile()
        {
            string file = Path.Combine(f.Dir, "integrity_test.bin");
            File.WriteAllText(file, "original");
            // BitConverter gives "AB-CD-..." and removing the dashes leaves the uppercase hex
            // digest.
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(File.ReadAllBytes(file))).Replace("-", "");
            File.WriteAllText("checklist.xml", "<CheckList Version=\"1.0\" Date=\"01.01.2026 00:00:00\"><File name=\"" + file + "\" MD5=\"" + md5 + "\" CheckOnStartup=\"true\" /></CheckList>");
            // The checklist holds the file's absolute path with the digest of "original", so the
            // first check passes and the check after rewriting fails.
            Assert.True(engine.checkFileVersions(true));
            File.WriteAllText(file, "changed");
            Assert.False(engine.checkFileVersions(true));
        }

        [Fact]
        public void Licence_RefusedWithoutLicenceFile()
        {
            // Precondition: no files in Licenses. The check must then fail and leave
            // currentLicense null.
            Assert.False(Directory.Exists(Path.Combine(f.Dir, "Licenses")) && Directory.GetFiles(Path.Combine(f.Dir, "Licenses")).Length > 0);
            Assert.False(engine.checkCurrentLicense());
            Assert.Null(engine.currentLicense);
        }
    }
}
