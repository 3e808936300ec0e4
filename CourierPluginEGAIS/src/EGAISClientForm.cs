/*
 * Edit form for an abonent of type "АлкоКлиент", which EGAISImportDocPlugin accepts as a sender.
 * It adds an export-directory field with a folder picker and checks the ИНН in codeTextBox on
 * every edit. The OK button is enabled only while that code passes the check. The export field's
 * XML tag, "alcoExportDir", matches the key that EGAISExchangeAction reads from the local
 * organization.
 */
using System.ComponentModel;

using Courier.NET;
using Courier.NET.engine;
using MelveLin.util;
using Courier.NET.VisualComponents;
using MelveLin.engine;
using System.Windows.Forms;

namespace CourierPluginEGAIS
{
    public partial class EGAISClientForm : EditAbonentForm
    {
        /// <summary>
        /// The getter always returns "АлкоКлиент", whatever was set. The setter passes the value to
        /// the base class, but the getter never reads it back.
        /// </summary>
        public override string AbnType
        {
            get
            {
                return "АлкоКлиент";
            }
            set
            {
                base.AbnType = value;
            }
        }
        
        public EGAISClientForm()
        {
            // While plugins are loading, the form is created without its controls. Any handler
            // that touches them would fail on such an instance.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;

            InitializeComponent();
        }

        /// <summary>
        /// Puts the chosen folder into the export field. If the dialog is cancelled, the current
        /// text is left unchanged.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            using (var dlg = new FolderBrowserDialog())
            {
                dlg.Description = "Выберите каталог для экспорта";
                if (dlg.ShowDialog() == DialogResult.OK)
                    alcoExportDir.textBox.Text = dlg.SelectedPath;
            }
        }

        /// <summary>
        /// A string of twelve zeros is rejected without calling the checker. For any other code,
        /// checkINN's result counts as a pass only when it is null or empty. An empty code
        /// therefore depends on what checkINN returns for it.
        /// </summary>
        private void codeTextBox_TextChanged(object sender, System.EventArgs e)
        {
            var code = codeTextBox.Text;
            var ok = false;

            if (code != "000000000000")
                ok = string.IsNullOrEmpty(TaxHelper.checkINN(code));

            codeTextBox.ForeColor = ok ? System.Drawing.Color.Black : System.Drawing.Color.Red;
            okButton.Enabled = ok;
        }
    }
}
