using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Courier.NET;
using Courier.NET.engine;
using MelveLin.GUI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin017.Tests
{
    /// <summary>
    /// Courier.NET started as its Program does (main window, engine, login, plugins from Plugins/) in the test folder,
    /// a copy of the installation, with the Sverka settings pointing at the portal stand-in on 127.0.0.1. Started once.
    /// </summary>
    static class Host
    {
        public const string PortalUrl = "http://127.0.0.1:18089/SOEDHttpPortal";
        private static CourierNETMainForm form;

        public static CourierEngine Engine
        {
            get
            {
                if (form == null)
                {
                    Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                    File.Delete("courier6.sdf");
                    string settings = File.ReadAllText("config/settings.xml");
                    if (!settings.Contains("<SverkaParams"))
                        File.WriteAllText("config/settings.xml", settings.Replace("</Settings>",
                            "  <SverkaParams SOEDHTTPPortalURL=\"" + PortalUrl + "\" PostServerDomain=\"post-server.example\" />\n</Settings>"));
                    using (new User())
                        form = new CourierNETMainForm();
                }
                return CourierEngine.Instance;
            }
        }

        public static void Close()
        {
            if (form != null) form.Dispose();
            form = null;
        }

        public const string Me = "SV7705000002000000000";

        /// <summary>The controls of type T anywhere in c</summary>
        public static IEnumerable<T> All<T>(Control c) where T : Control
        {
            return c.Controls.OfType<T>().Concat(c.Controls.Cast<Control>().SelectMany(All<T>));
        }

        /// <summary>The local organization made a Sverka client account (7705000002, password pwd) until disposed</summary>
        public static IDisposable AsSverkaClient()
        {
            Courier.NET.DB.CourierAbonent org = Engine.LocalOrganization;
            string type = org.type, code = org.code, id = org.subjectIdentifier, ext = org.extendedInfo;
            org.type = "СверкаКлиент";
            org.code = "7705000002";
            org.subjectIdentifier = Me;
            org.extendedInfo = "<extInfo><Пароль>pwd</Пароль></extInfo>";
            org.update();
            return new Restore(() =>
            {
                org.type = type; org.code = code; org.subjectIdentifier = id; org.extendedInfo = ext;
                org.update();
            });
        }

        private sealed class Restore : IDisposable
        {
            private readonly Action undo;
            public Restore(Action undo) { this.undo = undo; }
            public void Dispose() { undo(); }
        }
    }

    /// <summary>
    /// Before the tests: the plugin the tests are compiled against is taken from Plugins/, where the host loads it from.
    /// After them: the started host's window is closed (left to the finalizer, its controls crash the runner).
    /// </summary>
    public sealed class HostWindow : IDisposable
    {
        public HostWindow()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
            {
                string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins", new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(dll) ? Assembly.LoadFrom(dll) : null;
            };
        }

        public void Dispose()
        {
            Host.Close();
        }
    }

    [Xunit.CollectionDefinition("host")]
    public class HostCollection : Xunit.ICollectionFixture<HostWindow> { }

    /// <summary>
    /// Stands for the user at the screen: logs in (sa, empty password), presses the button named answer (Да/Нет also
    /// Yes/No; else OK) in the
    /// dialogs shown, runs act once on a form of the given type, and keeps the texts of the message boxes.
    /// </summary>
    sealed class User : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly HashSet<Form> acted = new HashSet<Form>();

        public User(string answer = null, string formType = null, Action<Form> act = null)
        {
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    string alt = answer == "Да" ? "Yes" : answer == "Нет" ? "No" : null;
                    Button b = Host.All<Button>(f).FirstOrDefault(x => x.Text == answer || (alt != null && x.Text == alt));
                    if (text != null) Shown.Add((string)text.GetValue(f));
                    if (f is GenericLoginForm)
                    {
                        ((GenericLoginForm)f).LoginBox.Text = "sa";
                        ((GenericLoginForm)f).PwdBox.Text = "";
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (act != null && f.GetType().Name == formType)
                    {
                        if (acted.Add(f)) act(f);
                    }
                    else
                    {
                        if (b != null) b.PerformClick();
                        else f.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose() { timer.Dispose(); }
    }
}
