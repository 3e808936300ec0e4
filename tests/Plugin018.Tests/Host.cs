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

namespace Plugin018.Tests
{
    /// <summary>
    /// Courier.NET started as its Program does (main window, engine, login, plugins from Plugins/) in the test folder,
    /// which the build makes a copy of the installation: once for all tests, closed at the end.
    /// </summary>
    public class Host : IDisposable
    {
        private static CourierNETMainForm form;

        public static CourierEngine Engine { get { return CourierEngine.Instance; } }

        public Host()
        {
            // a new installation: the database is created at the start
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "courier6.sdf"));
            using (new User())
            {
                form = new CourierNETMainForm();
                form.Show();
                GenericArmGUI.getInstance().selectFolder("SENT");
                Application.DoEvents();
            }
        }

        public void Dispose()
        {
            form.Dispose();
        }
    }

    [Xunit.CollectionDefinition("host")]
    public class HostCollection : Xunit.ICollectionFixture<Host> { }

    /// <summary>
    /// Stands for the user at the screen: logs in (sa, empty password), answers message boxes with OK (or No when asked
    /// with answerNo), picks the first entry of the user choice, cancels other dialogs, and keeps the texts shown, so that a job that asks or reports runs through.
    /// </summary>
    sealed class User : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Timer timer = new Timer { Interval = 100 };

        public User(bool answerNo = false)
        {
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Shown.Add((string)text.GetValue(f));
                        f.DialogResult = answerNo && f.Controls.OfType<Button>().Any(b => b.DialogResult == DialogResult.No) ? DialogResult.No : DialogResult.OK;
                    }
                    else if (f is ErrorBox && f.Visible)
                    {
                        Shown.Add(f.Controls.OfType<Label>().First().Text);
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f is ChooseOrgLoginForm && f.Visible)
                    {
                        ListView list = f.Controls.OfType<ListView>().First();
                        if (list.Items.Count > 0) list.Items[0].Selected = true;
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f is GenericLoginForm && f.Visible)
                    {
                        ((GenericLoginForm)f).LoginBox.Text = "sa";
                        ((GenericLoginForm)f).PwdBox.Text = "";
                        f.DialogResult = DialogResult.OK;
                    }
                    else if (f.Modal && f.Visible)
                    {
                        // any other dialog (e.g. the update window the start may open) is closed
                        Shown.Add("[" + f.Text + "]");
                        f.DialogResult = DialogResult.Cancel;
                    }
                }
            };
            timer.Start();
        }

        public string All { get { return string.Join("\n", Shown); } }

        public void Dispose() { timer.Dispose(); }
    }
}
