using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace MelveLin.Tests
{
    /// <summary>Temporary folders and the files the jobs read (checklist.xml).</summary>
    static class TestDir
    {
        public static string Create()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "melvelin-tests", Guid.NewGuid().ToString("N"))).FullName;
        }

        public static string Write(string dir, string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>checklist.xml in dir listing the files (absolute names) with their MD5 as they are now.</summary>
        public static void WriteCheckList(string dir, params string[] files)
        {
            string xml = "<CheckList Version=\"6.1.2.3\" Date=\"01.02.2024 10:00:00\">";
            using (MD5 md5 = MD5.Create())
                foreach (string f in files)
                    xml += "<File name=\"" + f + "\" MD5=\"" + (File.Exists(f) ? BitConverter.ToString(md5.ComputeHash(File.ReadAllBytes(f))).Replace("-", "") : "00") + "\" CheckOnStartup=\"true\"/>";
            File.WriteAllText(Path.Combine(dir, "checklist.xml"), xml + "</CheckList>");
        }
    }

    /// <summary>Runs a block with another current folder (the jobs read checklist.xml and courier6.sdf from there).</summary>
    sealed class CurrentDir : IDisposable
    {
        private readonly string old = Environment.CurrentDirectory;
        public CurrentDir(string dir) { Environment.CurrentDirectory = dir; }
        public void Dispose() { Environment.CurrentDirectory = old; }
    }

    /// <summary>
    /// Stands for the user at the screen: answers every message box the program shows with OK (and closes a main
    /// window it opens), keeping the texts shown, so that a job that asks or reports runs through.
    /// </summary>
    sealed class User : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        private readonly Timer timer = new Timer { Interval = 100 };

        public User(bool closeMainWindow = false)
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
                    else if (closeMainWindow && f is CourierFileChecker.CourierDoctorForm)
                    {
                        Shown.Add("[" + f.Text + "]");
                        f.Close();
                    }
                }
            };
            timer.Start();
        }

        public string All { get { return string.Join("\n", Shown); } }

        public void Dispose() { timer.Dispose(); }
    }
}
