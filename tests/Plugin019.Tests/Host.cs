using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.GUI;
using MelveLin.util;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin019.Tests
{
    /// <summary>
    /// Courier.NET started as its Program does (main window, engine, login, plugins from Plugins/) in the test folder,
    /// which the build makes a copy of the installation. Started once for all tests.
    /// </summary>
    static class Host
    {
        private static CourierNETMainForm form;

        public static CourierEngine Engine
        {
            get
            {
                if (form == null)
                {
                    Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                    File.Delete("courier6.sdf");
                    // the SF service and SOED portal stand-ins of the tests
                    string settings = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText("config/settings.xml"), "\\s*<(SF|CZNParams) [^>]*/>", "");
                    File.WriteAllText("config/settings.xml", settings.Replace("</Settings>", "  <SF ServiceURL=\"http://127.0.0.1:18391/SfdoService\" />\n" +
                        "  <CZNParams SOEDHTTPPortalURL=\"http://127.0.0.1:18389/SOEDHttpPortal\" InDir=\"czn/in\" OutDir=\"czn/out\" />\n</Settings>"));
                    // Mono's WCF client completes its calls through the current synchronization context: a window's
                    // context would wait for the very thread that waits for the call (see the README notes)
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    using (new User())
                        form = new CourierNETMainForm();
                    // the test certificates are self-signed
                    CourierEngine.Instance.checkCertChain = false;
                }
                return CourierEngine.Instance;
            }
        }

        /// <summary>A plugin class as the host loaded it from Plugins/, created with the given arguments.</summary>
        public static dynamic Create(string typeName, params object[] args)
        {
            return Activator.CreateInstance(Engine.PluginsManager.findType(typeName), args);
        }

        /// <summary>An exchange action of a plugin with its progress window, working for the given account.</summary>
        public static object ExchangeAction(string typeName, CourierAbonent account)
        {
            CourierEngine engine = Host.Engine;
            object action = Host.Create(typeName);
            var mailform = (Form)Host.Create("Courier.NET.forms.MailExchangeForm");
            mailform.CreateControl();
            IntPtr handle = mailform.Handle;
            Set(action, "engine", engine);
            Set(action, "currentAccount", account);
            Set(action, "mailform", mailform);
            return action;
        }

        public static void Set(object o, string name, object value)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (fi != null) { fi.SetValue(o, value); return; }
            }
        }

        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null);
            return m.Invoke(o, args);
        }

        /// <summary>
        /// An abonent of the given type with a user and a valid encryption certificate (self-signed RSA), its ext
        /// properties given as name/value pairs.
        /// </summary>
        public static CourierAbonent Abonent(string type, string name, string identifier, string inn, params string[] ext)
        {
            string extInfo = "<extInfo>";
            for (int i = 0; i < ext.Length; i += 2) extInfo += "<" + ext[i] + ">" + ext[i + 1] + "</" + ext[i] + ">";
            DBHelper.execute("INSERT INTO ABONENTS (ABN_NAME, ABN_EMAIL, ABN_IDENTIFIER, ABN_CODE, ABN_TYPE, ABN_EXT_INFO) VALUES (@param1, @param2, @param2, @param3, @param4, @param5)",
                name, identifier, inn, type, extInfo + "</extInfo>");
            CourierAbonent abn = CourierAbonent.get<CourierAbonent>("ABN_IDENTIFIER=@param1 AND ABN_TYPE=@param2", identifier, type);
            DBHelper.execute("INSERT INTO USERS (USER_LOGIN, USER_NAME, USER_POSITION, USER_ABN_ID, USER_ROLE_ID) VALUES (@param1, @param1, '', @param2, 1)", identifier, abn.Id);
            int userId = DBHelper.executeScalar<int>("SELECT MAX(USER_ID) FROM USERS");
            X509Certificate2 cert = MakeCert("CN=" + name);
            DBHelper.execute("INSERT INTO CERTIFICATES (CERT_USER_ID, CERT_SIGN_STAMP, CERT_CRYPT_FLAG, CERT_SIGN_RIGHTS, CERT_SIGN_FIO, CERT_START_DATE, CERT_END_DATE, CERT_FILE) " +
                "VALUES (@param1, @param2, 1, 1024, @param3, @param4, @param5, @param6)", userId, cert.Thumbprint, name, cert.NotBefore, cert.NotAfter, cert.RawData);
            return abn;
        }

        public static X509Certificate2 MakeCert(string subject)
        {
            var gen = new RsaKeyPairGenerator();
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair kp = gen.GenerateKeyPair();
            var cg = new X509V3CertificateGenerator();
            cg.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            cg.SetIssuerDN(new X509Name(subject));
            cg.SetSubjectDN(new X509Name(subject));
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddDays(30));
            cg.SetPublicKey(kp.Public);
            var store = new Org.BouncyCastle.Pkcs.Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("k", new Org.BouncyCastle.Pkcs.AsymmetricKeyEntry(kp.Private),
                new[] { new Org.BouncyCastle.Pkcs.X509CertificateEntry(cg.Generate(new Asn1SignatureFactory("SHA256WITHRSA", kp.Private))) });
            var pfx = new MemoryStream();
            store.Save(pfx, "pw".ToCharArray(), new SecureRandom());
            return new X509Certificate2(pfx.ToArray(), "pw", X509KeyStorageFlags.Exportable);
        }
    }

    /// <summary>
    /// Stands for the user at the screen: logs in (sa, empty password), answers message boxes with OK and keeps the
    /// texts shown, fills other dialogs through onDialog or closes them (error details), so that a job that asks or reports runs through.
    /// </summary>
    sealed class User : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Timer timer = new Timer { Interval = 100 };

        public User(Action<Form> onDialog = null)
        {
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Shown.Add((string)text.GetValue(f));
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f is GenericLoginForm && f.Visible)
                    {
                        ((GenericLoginForm)f).LoginBox.Text = "sa";
                        ((GenericLoginForm)f).PwdBox.Text = "";
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f.Modal && onDialog != null && f.Visible)
                        onDialog(f);
                    else if (f.Modal)
                        f.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
        }

        public string All { get { return string.Join("\n", Shown); } }

        public void Dispose() { timer.Dispose(); }
    }
}
