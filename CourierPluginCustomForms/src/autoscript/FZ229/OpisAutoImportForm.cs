/*
 * Runs a batch import of folders into documents. The user picks a source folder, and folders
 * inside the application's startup path are refused. If splitting is checked,
 * FZ229OpisNDFAutoSplitter first splits the folder contents by size. If import is checked, each
 * immediate subfolder then goes through the create-doc plugin in auto-create mode, with
 * FZ229OpisAutoFiller filling the plugin's form. A subfolder is deleted only after its import
 * succeeds. trebDoc, trebAttFile and selectedDoveritel carry over from one subfolder to the next,
 * and opisKND, opisFormatVersion and trebDoc must be set before Start is pressed.
 */
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using Courier.NET.GUI;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CourierPluginCustomForms.uc;
namespace CourierPluginCustomForms.autoscript.FZ229
{
    public partial class OpisAutoImportForm : SimpleOKCancelForm
    {
        /// <summary>
        /// Megabyte limit per split part. The constructor replaces it with a setting, and
        /// startImport turns it into bytes as an int, so only values up to 2047 fit.
        /// </summary>
        private int MaxTotalAttSizeMB = 60;
        /// <summary>
        /// Null at first. After each successful import it takes the plugin's SelectedDoveritel, so
        /// later subfolders reuse that choice.
        /// </summary>
        private Courier.NET.DB.CourierAbonent selectedDoveritel = null;

        /// <summary>
        /// Chosen once per run in startImport and handed to every plugin instance and every filler.
        /// </summary>
        public string trebAttFile;

        public OpisAutoImportForm()
        {
            InitializeComponent();
            // Reads the setting and falls back to 60 if it is not set.
            MaxTotalAttSizeMB = ((MelveLin.engine.GenericArmEngine)Courier.NET.engine.CourierEngine.Instance).getIntSetting("FZ229", "AutoImportOpisMaxSizeMB", 60);
            SplitOpisCheckbox.Text = string.Format("Разбить описи по размеру ({0}MB)", MaxTotalAttSizeMB);
        }

        public string opisKND
        {
            get;
            set;
        }

        public string opisFormatVersion { get; set; }

        public Courier.NET.DB.CourierDocument trebDoc
        {
            get;
            set;
        }

        protected void startImport(Courier.NET.DB.CourierDocument treb)
        {
            trebDoc = treb;
            string importDir = ImportDirEdit.Text;
            // An empty field opens the folder dialog. An empty result means the dialog was
            // cancelled or the folder was rejected.
            if (string.IsNullOrEmpty(importDir)) importDir = selectImportDir();

            if (string.IsNullOrEmpty(importDir)) return; // exit on cancel

            LogBox.Items.Clear();

            var eng = Courier.NET.engine.CourierEngine.Instance;

            // If the plugin is not a CreateDOCNPNOPlugin, the as-cast yields null and the next
            // line throws. OKBtn_Click catches that exception.
            var gen = eng.PluginsManager.getCreateDocPlugin("UT229", opisKND, opisFormatVersion) as CourierPluginCustomForms.standard_plugins.CreateDOCNPNOPlugin;
            gen.originalDocument = treb;
            // Splitting runs before importing, so the import loop sees the subfolders the splitter
            // has just produced.
            if (SplitOpisCheckbox.Checked) // разбиваем большие описи
            {
                var fza = new FZ229OpisNDFAutoSplitter(importDir);
                fza.TargetTaxCode = treb.getSender().code;
                fza.ScanNumDoc = PorNomDocEdit.Text.Trim();
                fza.ScanKodDoc = KodDocEdit.Text.Trim();
                fza.LogCallback = this.log;
                // With the default of 60 this passes 60 * 1024 * 1024 = 62914560 bytes.
                fza.splitBySize(MaxTotalAttSizeMB * 1024 * 1024);
            }
            if (ImportOpisCheckbox.Checked) // формируем Описи (ЭД6)
            {
                this.trebAttFile = gen.selectTrebAttFile();
                var opisRootDir = new System.IO.DirectoryInfo(importDir);
                // Only immediate subdirectories are imported. Loose files in the root folder are
                // ignored.
                var opisDirs = opisRootDir.GetDirectories();

                int nSuccess = 0, nFailures = 0;
                foreach (var opisDir in opisDirs)
                {
                    var createdOpis = importOpisFromDir(opisDir.FullName);
                    if (createdOpis != null)
                    {
                        nSuccess++;
                        log("На основе каталога " + opisDir.Name + " создана опись " + createdOpis.filename);
                    }
                    else
                    {
                        nFailures++;
                        log($"На основе каталога {opisDir.Name} НЕ УДАЛОСЬ создать опись", 4);
                        // After a failure the user is asked whether to go on, unless this was the
                        // last subfolder. The failed folder is left on disk.
                        if (opisDirs.Last() != opisDir && !CourierGUI.Instance.showConfirmDlg("Продолжить автоматический импорт следующих доверенностей?")) break;
                    }
                }

                if (nFailures == 0)
                {
                    CourierGUI.Instance.showMessage(string.Format("Создано описей: {0}", nSuccess));
                }
                else
                {
                    CourierGUI.Instance.showWarningMessage(string.Format("Создано описей: {0}, не удалось создать: {1}", nSuccess, nFailures));
                }
            }

        }

        /// <summary>
        /// Shows a message in the list and writes it to the logger. Levels 5 and 6 are red errors,
        /// 4 is a brown warning, and every other level is plain info. DoEvents lets the list
        /// repaint during the long synchronous run. The splitter and the filler also report through
        /// this method.
        /// </summary>
        public void log(string msg, int alertLevel = 3)
        {
            var item = new ListViewItem(msg);
            switch (alertLevel)
            {
                case 5:
                case 6:
                    item.ForeColor = Color.Red;
                    MelveLin.util.ComitaLogger.error(msg);
                    break;
                case 3: MelveLin.util.ComitaLogger.info(msg); break;
                case 4:
                    item.ForeColor = Color.Brown;
                    MelveLin.util.ComitaLogger.warn(msg);
                    break;
                default:
                    MelveLin.util.ComitaLogger.info(msg);
                    break;
            }

            this.LogBox.Items.Add(item);
            Application.DoEvents();
        }

        private CourierDocument importOpisFromDir(string opisDir)
        {
            var eng = Courier.NET.engine.CourierEngine.Instance;

            var gen = eng.PluginsManager.getCreateDocPlugin("UT229", opisKND, opisFormatVersion) as CourierPluginCustomForms.standard_plugins.CreateDOCNPNOPlugin;
            gen.originalDocument = trebDoc;
            gen.trebAttFile = trebAttFile;
            gen.SelectedDoveritel = selectedDoveritel;
            // The callback fills the plugin's form from this folder. The AutoImportOpisManualOK
            // setting (default false) is the second argument.
            gen.setAutoCreateMode(form => createOpisAction(opisDir, form), CourierEngine.Instance.getBoolSetting("FZ229", "AutoImportOpisManualOK", false));

            var result = gen.createDoc();
            
            // A null or 0 id counts as failure.
            if(result != null && result != 0)
            {
                log("Удаляем каталог успешно импортированной описи: " + opisDir);
                deleteDir(opisDir);
                selectedDoveritel = gen.SelectedDoveritel;
                // Loads the created document by the id the plugin returned.
                return CourierDocument.getById<CourierDocument>(result.Value); // получаем созданный документ  
            }
                            
            return null;
        }

        /// <summary>
        /// Deletes recursively: first the files, then each subdirectory, then the now-empty
        /// directory. Every removed directory is logged.
        /// </summary>
        private void deleteDir(string opisDir)
        {
            var dirInfo = new DirectoryInfo(opisDir);
            var files = dirInfo.GetFiles();
            foreach (var file in files)
            {
                file.Delete();
            }

            var dirs = dirInfo.GetDirectories();
            foreach (var dir in dirs) deleteDir(dir.FullName);

            dirInfo.Delete();
            log("Удалили каталог " + opisDir);
        }

        /// <summary>
        /// Called by the plugin with its document form. The first signer item is a plain string,
        /// not a TextAndValueItem, so choosing it passes an empty GUID.
        /// </summary>
        private void createOpisAction(string opisDir, Courier.NET.VisualComponents.CourierDocumentBaseForm form)
        {
            var formOpis = form as Form_1184002_502;
            new FZ229OpisAutoFiller() { OpisForm = formOpis, OpisDir = opisDir, TrebAttFile = trebAttFile, TrebDoc = trebDoc, LogCallback = this.log,
                PayerKPP = KPPEdit.Text.Trim(), SignerRefEntryGuid = (signerComboBox.SelectedItem as TextAndValueItem)?.value ?? ""
            }.autoFill();
        }

        /// <summary>
        /// Returns the chosen path, or "" when the dialog is cancelled or the path is refused. Only
        /// success updates the field and enables OK.
        /// </summary>
        protected string selectImportDir()
        {
            using (var folderDlg = new FolderBrowserDialog())
            {
                if (folderDlg.ShowDialog() != DialogResult.OK) return "";

                var folder = folderDlg.SelectedPath;
                // This is a substring test, so any path that contains the startup path text is
                // refused.
                if (folder.Contains(Application.StartupPath))
                {
                    CourierGUI.Instance.showErrorMessage("Вы не можете выбирать каталог внутри АРМ!");
                    return "";
                }

                ImportDirEdit.Text = folder;
                OKBtn.Enabled = true;

                return folder;
            }
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SelectFolderBtn_Click(object sender, EventArgs e)
        {
            selectImportDir();
        }

        /// <summary>
        /// Locks the inputs while the import runs. The finally block unlocks them even after an
        /// error, and OK stays enabled only while a folder is set.
        /// </summary>
        private void OKBtn_Click(object sender, EventArgs e)
        {
            try
            {
                OKBtn.Enabled = false;
                CancelBtn.Enabled = false;
                groupBox1.Enabled = false;
                groupBox2.Enabled = false;

                // Passes the trebDoc set by the caller. startImport assigns the same value back to
                // it.
                startImport(trebDoc);
            }
            catch (Exception ex)
            {
                CourierGUI.Instance.showErrorMessage("Ошибка автоматического импорта", ex);
            }
            finally
            {
                OKBtn.Enabled = !string.IsNullOrEmpty(ImportDirEdit.Text);
                CancelBtn.Enabled = true;
                groupBox1.Enabled = true;
                groupBox2.Enabled = true;
            }
        }

        /// <summary>
        /// The first signer item is the director of the local organization. It is followed by the
        /// entries of the Физлица reference, sorted by Value, Val2 and Val3, with each entry's Key
        /// kept as the item value.
        /// </summary>
        private void OpisAutoImportForm_Load(object sender, EventArgs e)
        {
            var eng = Courier.NET.engine.CourierEngine.Instance;
            var localOrg = eng.LocalOrganization;
            string directorFio = Courier.NET.DB.CourierAbonentNP.getDirectorFIO(localOrg);
            KPPEdit.Text = localOrg.getExtProperty("КПП");
            signerComboBox.Items.Clear();
            signerComboBox.Items.Add(directorFio + " (руководитель текущей организации)");
            signerComboBox.SelectedIndex = 0;
            foreach (var entry in from r in eng.Reference.getAllEntries("Физлица") orderby r.Value, r.Val2, r.Val3 select r)
            {
                signerComboBox.Items.Add(new TextAndValueItem((entry.Value + " " + entry.Val2 + " " + entry.Val3).Trim(), entry.Key));
            }

            // The default scan number and code come from settings, and the user can edit them
            // before splitting.
            PorNomDocEdit.Text = eng.getSetting("FZ229", "AutoImportOpisScanNumDoc", "1.01");
            KodDocEdit.Text = eng.getSetting("FZ229", "AutoImportOpisScanKodDoc", "9998");
        }
        /// <summary>
        /// Prompts for a folder as soon as the form appears.
        /// </summary>
        private void OpisAutoImportForm_Shown(object sender, EventArgs e)
        {
            selectImportDir();
        }
    }
}
