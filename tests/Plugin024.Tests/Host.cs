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

namespace Plugin024.Tests
{
    /// <summary>
    /// Courier.NET started as its Program does (main window, engine, login, plugins from Plugins/) in the test folder,
    /// a copy of the installation. Started once.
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

        /// <summary>Поле формы (в том числе закрытое, базового класса)</summary>
        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new ArgumentException(name);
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
    /// Stands for the user at the screen: logs in (sa, empty password), presses the button named answer (else OK) in the
    /// dialogs shown, runs act on a form of the given type first, and keeps the texts of the message boxes.
    /// </summary>
    sealed class User : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Timer timer = new Timer { Interval = 100 };

        public User(string answer = null, string formType = null, Action<Form> act = null)
        {
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Button b = f.Controls.OfType<Button>().FirstOrDefault(x => x.Text == answer);
                    if (text != null) Shown.Add((string)text.GetValue(f));
                    if (f is GenericLoginForm)
                    {
                        ((GenericLoginForm)f).LoginBox.Text = "sa";
                        ((GenericLoginForm)f).PwdBox.Text = "";
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (act != null && f.GetType().Name == formType)
                        act(f);
                    else
                        f.DialogResult = b != null ? b.DialogResult : DialogResult.OK;
                }
            };
            timer.Start();
        }

        public void Dispose() { timer.Dispose(); }
    }
}
