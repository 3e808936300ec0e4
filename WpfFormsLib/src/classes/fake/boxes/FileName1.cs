/*
 * Text box for picking a file: a template button opens a file dialog, the full path is kept
 * privately and only the file name is shown. The path and Templ are saved together as extra data
 * in the form "path|templ" and restored from it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace WpfFormsLib.classes.fake.boxes
{
    public class FileName1 : TextBox1
    {
        public FileName1()
            : base()
        { }

        public string Templ { get; set; }
        public string FnFilter { get; set; }

        string full;
        /// <summary>
        /// A missing path becomes empty, so with Templ "a" the result is "|a".
        /// </summary>
        public override object getExtraData()
        {
            string f = full;
            if (f == null) f = "";
            string s = f + "|" + Templ;
            return s;
        }

        public override void setExtraData(object o)
        {
            string s = (string)o;
            if (s != null)
            {
                // Expects the "path|templ" form written by getExtraData; a string without a
                // separator has no second part for Templ.
                string[] ss = s.Split('|');
                full = ss[0];
                Templ = ss[1];
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            DependencyObject btn = GetTemplateChild("btnSelectFile");
            if (btn != null)
            {
                Button btnn = btn as Button;
                btnn.Click += (se, ev) =>
                {
                    OpenFileDialog ofd = new OpenFileDialog();
                    if (!string.IsNullOrWhiteSpace(FnFilter))
                    {
                        // A dialog filter takes description and pattern pairs, so one value serves
                        // as both; for example "*.xml" becomes "*.xml|*.xml".
                        ofd.Filter = FnFilter + "|" + FnFilter;
                    }
                    var result = ofd.ShowDialog();
                    if (result == true)
                    {
                        full=ofd.FileName;
                        Text = Path.GetFileName(full);
                    }
                };
            }
        }
    }
}
