/*
 * Hosts a tabbed form whose tab layout is read from a .cu XML file next to the form's own file.
 * Closing goes through a save prompt when the form reports changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using WpfFormsLib.uc;
using System.Xml;
using CommonWpfLib;
using CommonLib;
using WpfFormsLib.classes;
using System.IO;
using System.Xml.Serialization;
using WpfFormsLib.forms.nabi2;

namespace WpfFormsLib.forms.nabi2
{
    public partial class PanelNabivalka2 : UserControl , IPanelNabivalka
    {
        public event Action OnCloseForm = null;
        private FormProcGeneric proc;
        private Abonent abn;

        /// <summary>
        /// The layout path keeps the form file's folder and name and swaps the extension for .cu,
        /// so forms\f1.xml becomes forms\f1.cu. The root's tabs child is passed to taber1 together
        /// with the procedure, and XmlDocument.Load throws if the file is missing or is not
        /// well-formed XML.
        /// </summary>
        public PanelNabivalka2(FormProcGeneric pro1 , Abonent abn1)
        {
            InitializeComponent();
            abn = abn1;
            proc = pro1;

            var xmlpath = proc.FormInfo.FilePath;
            var dir = System.IO.Path.GetDirectoryName(xmlpath);
            var fn = System.IO.Path.GetFileNameWithoutExtension(xmlpath);
            xmlpath = System.IO.Path.Combine(dir, fn + ".cu");

            XmlDocument doc = new XmlDocument();
            doc.Load(xmlpath);

            taber1.init(doc.DocumentElement.SelectSingleNode("tabs"), proc);
            
        }

        /// <summary>
        /// Returns false, leaving the panel open, only when a close handler is attached, IsMody is
        /// true and the user picks Cancel. With no subscriber it returns true without asking.
        /// </summary>
        public bool close_panel_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.OnCloseForm != null)
            {
                if (IsMody)
                {
                    var q = engineLib.askCancel("Сохранить форму?");
                    if (q == MessageBoxResult.Cancel)
                    {
                        return false;
                    }
                }
                this.OnCloseForm();
            }
            return true;
        }

        bool mody = false;
        public bool IsMody
        {
            get
            {
                return mody;
            }
        }
    }
}
