/*
 * Main window of the converter. A menu starts importing a book or journal, converting the
 * registry, editing export rules or listing licences. Import runs getFilenameOfBook and then
 * runCommon, which picks a saved or special profile and builds the importer for the chosen
 * version. runInitial then parses the file and either fills the data-row range and preview or
 * opens the profile editor. The importer, profile name and path stay in fields so the editor,
 * recalculation and export can reuse them. Export and registry conversion first pass digitCheck
 * and licenseCheck and save the taxpayer fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using csv_parser_lib.classes;
using csv_parser_lib.classes.v505;
using csv_parser_lib.classes.v506;
using csv_parser_lib.classes.v508;
using csv_parser_lib.classes.v511;
using csv_parser_lib.classes.v512;
using csv_parser_lib.classes.y2018;
using csv_parser_lib.forms;
using csv_parser_lib.reestr;

namespace csv_parser_lib
{
    /// <summary>
    /// Main form of the converter: imports a VAT book, its additional sheet or an invoice journal
    /// of the chosen format version from csv/xls/xlsx, shows the first and last data rows, exports
    /// the tax-office XML and converts the document registry (KO_RROBNL). Export and registry
    /// conversion need a licence for the INN.
    /// </summary>
    public class FormCsvGeneric : Form
    {
        /// <summary>
        /// Caption of the message boxes raised by dia and of the export confirmation.
        /// </summary>
        private const string SOOBSH = "Сообщение";

        /// <summary>
        /// Format versions offered; "2018" is the 5.05 sales book with the 2018 columns.
        /// </summary>
        private static readonly string[] VERSIONS = { "5.04", "5.05", "2018", "5.06", "5.08", "5.11", "5.12" };

        /// <summary>
        /// Taxpayer fields in the order of the '☺'-joined string that Abn reads.
        /// </summary>
        private static readonly string[] ABN_FIELDS = { "ИНН", "КПП", "Код НО", "Код НО 2", "Наименование", "Подписант: фамилия",
            "имя", "отчество", "Период", "Имя файла требования", "Отчетный год", "Признак подписанта", "Организация представителя",
            "Документ представителя", "ИНН 2", "КПП 2" };

        /// <summary>
        /// Resolved through engine on each read; saveAbnData writes the taxpayer fields here before
        /// each export or registry conversion.
        /// </summary>
        private static string FILE_ABN { get { return engine.getPathToFile("lastAbn.txt"); } }

        /// <summary>
        /// Null until an import builds an importer; runEditProfile, the export handler and the
        /// rules menu item check it before use.
        /// </summary>
        private NdsImporterGeneric nds = null;
        private string title = "Конвертер приложений НДС";
        /// <summary>
        /// Profile name and source path of the current import, reused when the editor reloads the
        /// file.
        /// </summary>
        private string currProfName;
        private string currCsvWay;
        /// <summary>
        /// Set only when the user accepts specprofile.xml at start; while set, runCommon takes
        /// profiles from it instead of the saved ones.
        /// </summary>
        private SpecProfile specProfile = null;
        /// <summary>
        /// Companion csv paths of imported xls/xlsx books, deleted when the form closes.
        /// </summary>
        private List<string> listToDelete = new List<string>();

        private MenuStrip menuStrip1;
        private ToolStripMenuItem файлToolStripMenuItem;
        private ComboBox cbVersion;
        private CheckBox cbActual;
        private CheckBox cbUseInn2;
        private TextBox[] tbAbn;
        private TextBox tbNomKorr;
        private TextBox tbFirstLineIndex;
        private TextBox tbLastLineIndex;
        private Button btnRecalc;
        private Button btnAutoRecalc;
        private Button btnExport;
        private Button btnSaveWrongCount;
        private Button btnSaveWrongFormat;
        private LinkLabel lblProfile;
        private Label lblFilename;
        private Label lblItogo;
        private Label lblErrors;
        private Label lblStatus;
        private ProgressBar progressBar1;
        private WebBrowser webBrowser1;

        public FormCsvGeneric()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Aliases for the first four taxpayer boxes, in ABN_FIELDS order.
        /// </summary>
        private TextBox tbInn { get { return tbAbn[0]; } }
        private TextBox tbKpp { get { return tbAbn[1]; } }
        private TextBox tbTaxcode1 { get { return tbAbn[2]; } }
        private TextBox tbTaxcode2 { get { return tbAbn[3]; } }

        private void FormCsvGeneric_Load(object sender, EventArgs e)
        {
            try
            {
                // The logger folder is set before the first log call so that call already writes
                // to the application folder.
                RennefenLogger1.APP_FOLDER = engine.APP_FOLDER_NAME;
                RennefenLogger1.info("=== запуск программы " + ProductName + " ===");
                Text = title + " " + ProductVersion;
                RegistryProgInfo prog = new RegistryProgInfo("PRIRAREN");
                RennefenLogger1.info("ПК PRIRAREN ОТЧЕТ: " + (prog.DisplayName == null ? "не установлен" : prog.ToString()));
                string spec = Path.Combine(engine.APP_FOLDER_FULL, "specprofile.xml");
                if (File.Exists(spec) && MessageBox.Show("Для вашего экземпляра программы обнаружен корректировочный спецпрофиль. Хотите загрузить его?", SOOBSH, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    specProfile = new SpecProfile(spec);
                }
                // Refills the form with the last saved taxpayer fields, if any were saved.
                if (File.Exists(FILE_ABN)) setAbnData(new Abn(File.ReadAllText(FILE_ABN, Encoding.UTF8)));
            }
            catch (Exception ex)
            {
                dia(ex);
            }
        }

        private void setAbnData(Abn a)
        {
            // Order must match ABN_FIELDS and tbAbn, 16 values; a null value shows as an empty
            // box.
            string[] values = { a.inn, a.kpp, a.taxcode, a.taxcode1, a.naimnp, a.podpfam, a.podpima, a.podpotch, a.period,
                a.filetreb, a.year, a.prizn, a.org, a.doc, a.inn2, a.kpp2 };
            for (int i = 0; i < tbAbn.Length; i++) tbAbn[i].Text = values[i] ?? "";
            cbUseInn2.Checked = a.useInn2;
        }

        private void saveAbnData()
        {
            List<string> values = new List<string>();
            foreach (TextBox tb in tbAbn) values.Add(tb.Text.Trim());
            // The use-INN-2 flag goes last, after the 16 trimmed fields, so the file holds 17
            // parts joined by Abn.FACE.
            values.Add(cbUseInn2.Checked.ToString());
            // The application folder may not exist yet on a first run.
            Directory.CreateDirectory(engine.APP_FOLDER_FULL);
            File.WriteAllText(FILE_ABN, string.Join(Abn.FACE.ToString(), values.ToArray()), Encoding.UTF8);
        }

        /// <summary>
        /// The importer of the document kind (profile name) in the format version chosen.
        /// </summary>
        private NdsImporterGeneric createImporter(string prof, int v, Profiler p, bool a)
        {
            // Each case passes seven factories, one per VERSIONS entry in order, and pick runs the
            // one at the version index; for example, index 2 ("2018") for the purchase book builds
            // the 5.05 importer. The 2018 profile names share the cases of their older names
            // because getProfName can return them.
            switch (prof)
            {
                case engine.PROF_NDS8_покупок:
                    return pick(v, () => new NdsImporterKnigaPokup(p, a), () => new NdsImporterKnigaPokup_505(p, a), () => new NdsImporterKnigaPokup_505(p, a),
                        () => new NdsPokup_8_506(p, a), () => new ImporterPokupok8_508(p, a), () => new ImporterPokupok8_508(p, a), () => new ImporterPokupok8_512(p, a));
                case engine.PROF_NDS81_Доплист_покупок:
                    return pick(v, () => new NdsDoplistPokupok_81(p, a), () => new NdsDoplistPokupok_81_505(p, a), () => new NdsDoplistPokupok_81_505(p, a),
                        () => new NdsPokupDop_81_506(p, a), () => new ImporterPokupokDoplist81_508(p, a), () => new ImporterPokupokDoplist81_508(p, a), () => new ImporterPokupok81_512(p, a));
                case engine.PROF_NDS9:
                case engine.PROF_NDS9_2018:
                    return pick(v, () => new NdsKnigaProdag_9(p, a), () => new NdsKnigaProdag_9_505(p, a), () => new NdsKnigaProdag_9_2018(p, a),
                        () => new NdsKnigaProdag_9_506(p, a), () => new ImporterProdag9_508(p, a), () => new ImporterProdag9_511(p, a), () => new ImporterProdag9_512(p, a));
                case engine.PROF_NDS91_доплист_продаж:
                case engine.PROF_NDS91_доплист_продаж_2018:
                    return pick(v, () => new NdsDoplistProdag_91(p, a), () => new NdsDoplistProdag_91_505(p, a), () => new NdsDoplistProdag_91_506(p, a),
                        () => new NdsDoplistProdag_91_506(p, a), () => new ImporterProdagDop91_508(p, a), () => new ImporterProdagDop91_511(p, a), () => new ImporterProdag91_512(p, a));
                case engine.PROF_NDS10_выставл1:
                    return pick(v, () => new Nds10Выставленных(p, a), () => new Nds10Выставленных_505(p, a), () => new Nds10Выставленных_505(p, a),
                        () => new Nds10Выставленных_505(p, a), () => new Importer_10_выставленных_508(p, a), () => new Importer_10_выставленных_508(p, a), () => new Importer_10_выст_512(p, a));
                case engine.PROF_NDS11_получ2:
                    return pick(v, () => new Nds11Полученных(p, a), () => new Nds11Полученных_505(p, a), () => new Nds11Полученных_505(p, a),
                        () => new Nds11Полученных_505(p, a), () => new Importer_11_полученных_508(p, a), () => new Importer_11_полученных_508(p, a), () => new Importer_11_плч_512(p, a));
            }
            // Reached only for a name no case knows; runCommon's handler shows the message.
            throw new Exception("неизвестный тип профиля: " + prof);
        }

        private static NdsImporterGeneric pick(int v, params Func<NdsImporterGeneric>[] byVersion)
        {
            // v must be 0 to 6; only the selected lambda runs, so only one importer is built.
            return byVersion[v]();
        }

        /// <summary>
        /// Sales books from the 2018 layout on keep their profiles apart from the older layout.
        /// </summary>
        private string getProfName(string prof)
        {
            // Indices 0 and 1 are 5.04 and 5.05; from index 2 on, the two sales profiles are
            // renamed, so PROF_NDS9 at 5.06 becomes PROF_NDS9_2018, and other profiles pass
            // through.
            if (cbVersion.SelectedIndex < 2) return prof;
            if (prof == engine.PROF_NDS9) return engine.PROF_NDS9_2018;
            if (prof == engine.PROF_NDS91_доплист_продаж) return engine.PROF_NDS91_доплист_продаж_2018;
            return prof;
        }

        private void runBook(string prof, string typeOfBook)
        {
            string fn = getFilenameOfBook(typeOfBook, "Excel|*.xls;*.xlsx|Csv|*.csv");
            // A cancelled dialog returns null and nothing is imported.
            if (fn != null) runCommon(getProfName(prof), fn, false);
        }

        private void runCommon(string profName, string s3, bool silentReload)
        {
            try
            {
                RennefenLogger1.info("обрабатываем файл " + s3);
                currProfName = profName;
                currCsvWay = s3;
                Profiler profiler = null;
                lblItogo.Text = lblErrors.Text = lblProfile.Text = "";
                btnSaveWrongCount.Visible = btnSaveWrongFormat.Visible = false;
                lblFilename.Text = "Файл: " + currCsvWay;
                // Export and recalculation stay off until the new importer is built, so a failed
                // load leaves the previous one unusable from these buttons.
                btnExport.Enabled = btnAutoRecalc.Enabled = btnRecalc.Enabled = false;
                if (specProfile == null)
                {
                    if (Profiler.isProfileExists(currProfName))
                    {
                        DialogResult dialogResult = DialogResult.Yes;
                        // On a silent reload after the editor saved a profile, the saved profile
                        // is taken without asking.
                        if (!silentReload)
                        {
                            dialogResult = MessageBox.Show("Для данного документа обнаружен сохраненный профиль. Загрузить его?", ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        }
                        if (dialogResult == DialogResult.Yes)
                        {
                            // When no profile exists or the user declines, profiler stays null and
                            // the importer is built without one.
                            profiler = new Profiler(currProfName);
                            lblProfile.Text = "Профиль: " + engine.verboseProfileType(currProfName);
                        }
                    }
                }
                else
                {
                    profiler = specProfile.getProfile(currProfName);
                }
                nds = createImporter(currProfName, cbVersion.SelectedIndex, profiler, cbActual.Checked);
                // The 2018 entry exports as format 5.05; every other entry passes its version text
                // unchanged.
                nds.versForm = VERSIONS[cbVersion.SelectedIndex] == "2018" ? "5.05" : VERSIONS[cbVersion.SelectedIndex];
                // Each run builds a new importer, so its status messages are subscribed afresh.
                nds.showInfo += nds_showInfo;
                nds.specProfile = specProfile;
                btnAutoRecalc.Enabled = btnRecalc.Enabled = true;
                runInitial();
            }
            catch (Exception ex)
            {
                string text = ex.Message;
                // A COM failure is reported as Excel not being installed, in place of its own
                // message.
                if (ex is System.Runtime.InteropServices.COMException)
                {
                    text = "Импорт файла невозможен, т.к. на Вашем компьютере не установлен MS Excel";
                }
                RennefenLogger1.error(ex.ToString());
                // Not logged as info, since the full exception was just logged as an error.
                dia(text, false);
                // On wrong separators the saved profile file is deleted so it is not offered
                // again, and the editor opens as it does for a wrong segment count.
                if (ex is ExceptionWrongDividers)
                {
                    string profileFullName = Profiler.getProfileFullName(currProfName);
                    if (File.Exists(profileFullName)) File.Delete(profileFullName);
                    runEditProfile(nds.Profiler, true);
                }
            }
        }

        private void runInitial()
        {
            blockElems(false, "Первичная обработка...");
            try
            {
                string text = currCsvWay.ToLower();
                // For an xls/xlsx book, path plus CSV_EXT is recorded once among the files deleted
                // on close.
                if ((text.EndsWith("xls") || text.EndsWith("xlsx")) && !listToDelete.Contains(currCsvWay + NdsImporterGeneric.CSV_EXT))
                {
                    listToDelete.Add(currCsvWay + NdsImporterGeneric.CSV_EXT);
                }
                nds.runCsv(currCsvWay, progressBar1);
                // The out value counts rows whose segment count fits the document type; the shown
                // message reports it together with ColCount.
                int num = nds.analize(out int countOfSameSegmentCount);
                // Three outcomes: nothing usable is reported, a first data row fills the range and
                // the preview, or rows were counted without a first row and the editor opens.
                if (num == 0 && !nds.hasFirstLine)
                {
                    dia(string.Format("В импортируемом файле были найдены строки, с подходящим количеством сегментов ({0}). Количество таких строк - {1}, но ни в одной из них не найдено данных в правильном формате.", nds.ColCount, countOfSameSegmentCount));
                }
                else if (nds.hasFirstLine)
                {
                    tbFirstLineIndex.Text = nds.FirstLineIndex;
                    tbLastLineIndex.Text = nds.LastLineIndex;
                    nds.recalcAndShowFirstStringValues(tbFirstLineIndex.Text, tbLastLineIndex.Text, webBrowser1);
                    showRecalcedInfo();
                }
                else
                {
                    runEditProfile(nds.Profiler, true);
                }
            }
            finally
            {
                // Controls come back even when parsing throws; the exception still reaches the
                // caller.
                blockElems(true, "");
            }
        }

        private void showRecalcedInfo()
        {
            lblItogo.Text = nds.getItogoStrings(out bool ok);
            // ok false with needsRedWarning false still shows green, and export is then allowed if
            // no errors remain.
            lblItogo.ForeColor = ok || !nds.needsRedWarning ? Color.Green : Color.Red;
            List<string> errors = new List<string>();
            if (nds.ErrorCountCount > 0) errors.Add("Есть ошибки количества сегментов: " + nds.ErrorCountCount);
            if (nds.ErrorFormatCount > 0) errors.Add("Есть ошибки формата внутри ячеек: " + nds.ErrorFormatCount);
            lblErrors.Text = string.Join("; ", errors.ToArray());
            btnSaveWrongCount.Visible = nds.ErrorCountCount > 0;
            btnSaveWrongFormat.Visible = nds.ErrorFormatCount > 0;
            btnExport.Enabled = !nds.hasErrors && (ok || !nds.needsRedWarning);
        }

        private void runEditProfile(Profiler profiler, bool wrongCount)
        {
            if (nds == null) return;
            // wrongCount tells the editor whether it opened because of a segment-count problem.
            FormEditProfile form = new FormEditProfile(nds, profiler, wrongCount);
            form.Text = profiler == null ? "Создание правил экспорта" : "Редактирование правил экспорта";
            if (form.ShowDialog() == DialogResult.OK)
            {
                List<ColumnInfo> breakColInfo = nds.getBreakColInfo();
                List<LogicItem> logicalProgression = form.getLogicalProgression(out object logicRule);
                // Turns the user's per-column choices into the real column indices to cut.
                List<CutItem> realIndicesToBreak = nds.getRealIndicesToBreak(breakColInfo, logicalProgression);
                RennefenLogger1.info("создаем профиль из данных пользовательской формы для " + currProfName);
                Profiler p = new Profiler(realIndicesToBreak, logicRule);
                p.save(currProfName, logicalProgression);
                // Silent reload so the profile just saved is applied without a question.
                runCommon(currProfName, currCsvWay, true);
            }
        }

        private void nds_showInfo(string s)
        {
            lblStatus.Text = s;
            if (!string.IsNullOrWhiteSpace(s)) RennefenLogger1.info(s);
            // Processes pending messages so the label repaints during long work on the UI thread.
            Application.DoEvents();
        }

        private void blockElems(bool en, string s)
        {
            // The export button is not touched here; the menu is locked with the recalculation
            // buttons.
            btnAutoRecalc.Enabled = btnRecalc.Enabled = menuStrip1.Enabled = en;
            lblStatus.Text = s;
            Cursor = en ? Cursors.Default : Cursors.WaitCursor;
            Application.DoEvents();
        }

        /// <summary>
        /// Each field checked by its rule; the first failing one is reported.
        /// </summary>
        private bool digitCheck()
        {
            var checks = new List<KeyValuePair<TextBox, ErrorItem>>()
            {
                new KeyValuePair<TextBox, ErrorItem>(tbInn, new ErrorItem() { descr = "ИНН", isInn = true }),
                new KeyValuePair<TextBox, ErrorItem>(tbTaxcode1, new ErrorItem() { descr = "Код НО", digitsOnly = true, lenReqire = 4 }),
                new KeyValuePair<TextBox, ErrorItem>(tbTaxcode2, new ErrorItem() { descr = "Код НО 2", digitsOnly = true, lenReqire = 4 }),
                new KeyValuePair<TextBox, ErrorItem>(tbNomKorr, new ErrorItem() { descr = "Номер корректировки", digitsOnly = true }),
                new KeyValuePair<TextBox, ErrorItem>(tbFirstLineIndex, new ErrorItem() { descr = "Номер строки начала данных", digitsOnly = true }),
                new KeyValuePair<TextBox, ErrorItem>(tbLastLineIndex, new ErrorItem() { descr = "Номер строки конца данных", digitsOnly = true }),
            };
            // KPP is checked only for a 10-character INN; a 12-character INN skips it.
            if (tbInn.Text.Trim().Length == 10)
                checks.Add(new KeyValuePair<TextBox, ErrorItem>(tbKpp, new ErrorItem() { descr = "КПП", lenReqire = 9 }));
            foreach (var kv in checks)
            {
                // The trimmed text is written back so later parsing and saving see the same value.
                kv.Key.Text = kv.Key.Text.Trim();
                // A null result means the field passed.
                string err = kv.Value.check(kv.Key);
                if (err != null)
                {
                    dia(string.Format("{0}: {1}", kv.Value.descr, err));
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Export and registry conversion are refused without a licence for the INN.
        /// </summary>
        private bool licenseCheck()
        {
            // Checks the trimmed INN, the same value the licence list menu uses.
            if (Licenzer.isHasLicenses(tbInn.Text.Trim())) return true;
            dia(Licenzer.WrongOperText);
            return false;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Without an importer the export returns silently; each check shows its own message
            // when it fails.
            if (nds == null || !digitCheck() || !licenseCheck()) return;
            // Parsed only after digitCheck has checked these three boxes.
            int rowStart = int.Parse(tbFirstLineIndex.Text);
            int rowEnd = int.Parse(tbLastLineIndex.Text);
            int corr = int.Parse(tbNomKorr.Text);
            try
            {
                // Saved before exporting, so the fields are kept even if the export fails.
                saveAbnData();
                blockElems(false, "Экспорт...");
                string text = nds.Export(rowStart, rowEnd, corr, tbTaxcode1.Text, tbTaxcode2.Text, tbInn.Text, tbKpp.Text, null);
                RennefenLogger1.info("закончили экспорт. результирующий файл: " + text);
                // A null result shows no message.
                if (text != null) dia("Файл сохранен: " + text);
            }
            catch (ExceptionExport ex)
            {
                // Returning here still runs the finally, so the controls are unlocked.
                if (MessageBox.Show("В процессе экспорта произошла ошибка. Экспорт остановлен. Хотите провести полную проверку и выгрузить все ошибочные строки в файл?", SOOBSH, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
                SaveFileDialog sfd = new SaveFileDialog() { InitialDirectory = engine.APP_FOLDER_FULL, Filter = "Текстовые файлы|*.txt", FileName = "error_string.txt" };
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    StreamWriter swError = new StreamWriter(sfd.FileName, false, Encoding.GetEncoding(1251));
                    // Second pass over the same range writes every failing line into the chosen
                    // cp1251 file, continuing from ex.resDir.
                    nds.Export(rowStart, rowEnd, corr, tbTaxcode1.Text, tbTaxcode2.Text, tbInn.Text, tbKpp.Text, swError, ex.resDir);
                    dia("Файл сохранен: " + sfd.FileName);
                }
            }
            catch (Exception ex)
            {
                dia(ex);
            }
            finally
            {
                blockElems(true, "");
            }
        }

        private FormInfo getFormInfo()
        {
            // Indices follow ABN_FIELDS: 0 is INN, 4 the name, 14 and 15 the second INN and KPP.
            string[] v = Array.ConvertAll(tbAbn, tb => tb.Text.Trim());
            return new FormInfo()
            {
                inn = v[0], kpp = v[1], taxcode1 = v[2], taxcode2 = v[3], naimorg = v[4], podpfam = v[5], podpima = v[6], podpotch = v[7],
                period = v[8], filetreb = v[9], year = v[10], prizn = v[11], org = v[12], doc = v[13], inn2 = v[14], kpp2 = v[15],
                useInn2 = cbUseInn2.Checked, nomcorr = tbNomKorr.Text.Trim()
            };
        }

        private void runReestr()
        {
            if (!digitCheck() || !licenseCheck()) return;
            string fn = getFilenameOfBook("реестр документов", "Реестр|*.xls;*.xlsx;*.csv");
            if (fn == null) return;
            try
            {
                saveAbnData();
                ReestrKonverter rk = new ReestrKonverter(fn);
                // Rows the converter rejected are listed; declining stops before any file is
                // written.
                if (rk.bad.Count > 0 && MessageBox.Show("Строки с ошибками:\r\n" + string.Join("\r\n", rk.bad.ToArray()) + "\r\nПродолжить?", SOOBSH, MessageBoxButtons.YesNo) != DialogResult.Yes) return;
                // The folder dialog starts in the source file's folder.
                FolderBrowserDialog fbd = new FolderBrowserDialog() { Description = "Выберите папку для XML-файла реестра", SelectedPath = Path.GetDirectoryName(fn) };
                if (fbd.ShowDialog() != DialogResult.OK) return;
                dia("Файл сохранен: " + rk.export(getFormInfo(), fbd.SelectedPath));
            }
            catch (Exception ex)
            {
                dia(ex);
            }
        }

        private string getFilenameOfBook(string typeOfBook, string filter)
        {
            OpenFileDialog ofd = new OpenFileDialog() { Title = "Открыть: " + typeOfBook, Filter = filter };
            // The last chosen file is remembered, and the next dialog opens in its folder.
            if (File.Exists(engine.FILE_LAST_FULL_NAME)) ofd.InitialDirectory = Path.GetDirectoryName(File.ReadAllText(engine.FILE_LAST_FULL_NAME).Trim());
            if (ofd.ShowDialog() != DialogResult.OK) return null;
            Directory.CreateDirectory(engine.APP_FOLDER_FULL);
            // Records the new choice for the next dialog.
            File.WriteAllText(engine.FILE_LAST_FULL_NAME, ofd.FileName);
            return ofd.FileName;
        }

        private void saveLines(List<string[]> lines, string extra)
        {
            SaveFileDialog sfd = new SaveFileDialog() { Filter = "Текстовые файлы|*.txt", InitialDirectory = engine.APP_FOLDER_FULL };
            // With no lines the method returns before showing any dialog, because of the
            // short-circuit.
            if (lines == null || lines.Count == 0 || sfd.ShowDialog() != DialogResult.OK) return;
            using (StreamWriter sw = new StreamWriter(sfd.FileName, false, Encoding.GetEncoding(1251)))
            {
                sw.WriteLine("Необходимое количество сегментов для этого типа документа: " + nds.ColCount);
                sw.WriteLine(extra);
                // Each row is written with its count, e.g. ["a","b"] becomes "[сегментов: 2] a|b".
                foreach (string[] item in lines) sw.WriteLine("[сегментов: " + item.Length + "] " + string.Join("|", item));
            }
            dia("Файл сохранен: " + sfd.FileName);
        }

        private void btnRecalc_Click(object sender, EventArgs e)
        {
            try
            {
                // Uses trimmed values but, unlike digitCheck, does not write them back.
                nds.recalcAndShowFirstStringValues(tbFirstLineIndex.Text.Trim(), tbLastLineIndex.Text.Trim(), webBrowser1);
                showRecalcedInfo();
            }
            catch (Exception ex)
            {
                dia(ex);
            }
        }

        private void FormCsvGeneric_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Deletion failures, such as a file still open elsewhere, are ignored so closing goes
            // on.
            foreach (string item in listToDelete)
            {
                try
                {
                    if (File.Exists(item)) File.Delete(item);
                }
                catch (Exception)
                {
                }
            }
        }

        private void dia(Exception ex)
        {
            // Shown without info logging; the full exception, stack included, is then logged as an
            // error.
            dia(ex.Message, false);
            RennefenLogger1.error(ex.ToString());
        }

        private void dia(string s, bool isLogging = true)
        {
            // Messages are logged as info by default before they are shown.
            if (isLogging) RennefenLogger1.info("[MESSAGEBOX] " + s);
            MessageBox.Show(s, SOOBSH);
        }

        private ToolStripMenuItem addMenu(ToolStripMenuItem parent, string text, EventHandler click)
        {
            // Items are created without an image.
            ToolStripMenuItem item = new ToolStripMenuItem(text, null, click);
            parent.DropDownItems.Add(item);
            return item;
        }

        private Button addButton(Control parent, string text, int x, int y, int w, EventHandler click)
        {
            // All buttons share the height of 23 pixels.
            Button b = new Button() { Text = text, Location = new Point(x, y), Size = new Size(w, 23) };
            b.Click += click;
            parent.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// Builds the whole form in code. The 16 taxpayer boxes sit four to a row: box i is at x =
        /// 8 + (i % 4) * 270 and y = 18 + (i / 4) * 26, so i = 5 lands at (278, 44). The version
        /// list starts at its last entry. The browser is added first so its Fill dock takes only
        /// the space left by the panels and menu. The rules item is enabled only after an importer
        /// exists.
        /// </summary>
        private void InitializeComponent()
        {
            menuStrip1 = new MenuStrip();
            файлToolStripMenuItem = new ToolStripMenuItem("Файл");
            ToolStripMenuItem импорт = new ToolStripMenuItem("Импорт из xls/csv");
            addMenu(импорт, "Книга покупок...", (s, e) => runBook(engine.PROF_NDS8_покупок, "книга покупок"));
            addMenu(импорт, "Дополнительный лист книги покупок...", (s, e) => runBook(engine.PROF_NDS81_Доплист_покупок, "доп. лист книги покупок"));
            addMenu(импорт, "Книга продаж...", (s, e) => runBook(engine.PROF_NDS9, "книга продаж"));
            addMenu(импорт, "Дополнительный лист книги продаж...", (s, e) => runBook(engine.PROF_NDS91_доплист_продаж, "доп. лист книги продаж"));
            addMenu(импорт, "Журнал выставленных СФ...", (s, e) => runBook(engine.PROF_NDS10_выставл1, "журнал выставленных СФ"));
            addMenu(импорт, "Журнал полученных СФ...", (s, e) => runBook(engine.PROF_NDS11_получ2, "журнал полученных СФ"));
            файлToolStripMenuItem.DropDownItems.Add(импорт);
            addMenu(файлToolStripMenuItem, "Конвертировать реестр документов (KO_RROBNL)...", (s, e) => runReestr());
            ToolStripMenuItem profile = addMenu(файлToolStripMenuItem, "Правила экспорта...", (s, e) => runEditProfile(nds == null ? null : nds.Profiler, false));
            addMenu(файлToolStripMenuItem, "Лицензии...", (s, e) => Licenzer.showListOfLicenzes(tbInn.Text.Trim()));
            файлToolStripMenuItem.DropDownItems.Add(new ToolStripSeparator());
            addMenu(файлToolStripMenuItem, "Выход", (s, e) => Close());
            файлToolStripMenuItem.DropDownOpening += (s, e) => profile.Enabled = nds != null;
            menuStrip1.Items.Add(файлToolStripMenuItem);

            GroupBox groupBox1 = new GroupBox() { Text = "Налогоплательщик", Dock = DockStyle.Top, Height = 150 };
            tbAbn = new TextBox[ABN_FIELDS.Length];
            for (int i = 0; i < ABN_FIELDS.Length; i++)
            {
                int x = 8 + (i % 4) * 270, y = 18 + (i / 4) * 26;
                groupBox1.Controls.Add(new Label() { Text = ABN_FIELDS[i], Location = new Point(x, y + 3), Size = new Size(130, 20) });
                tbAbn[i] = new TextBox() { Location = new Point(x + 132, y), Size = new Size(130, 20) };
                groupBox1.Controls.Add(tbAbn[i]);
            }
            cbUseInn2 = new CheckBox() { Text = "В реестр - ИНН 2/КПП 2", Location = new Point(8, 122), Size = new Size(250, 20) };
            groupBox1.Controls.Add(cbUseInn2);

            Panel panelTop = new Panel() { Dock = DockStyle.Top, Height = 95 };
            panelTop.Controls.Add(new Label() { Text = "Версия формата", Location = new Point(8, 10), Size = new Size(100, 20) });
            cbVersion = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 7), Size = new Size(80, 21) };
            cbVersion.Items.AddRange(VERSIONS);
            cbVersion.SelectedIndex = VERSIONS.Length - 1;
            panelTop.Controls.Add(cbVersion);
            panelTop.Controls.Add(new Label() { Text = "Номер корректировки", Location = new Point(210, 10), Size = new Size(130, 20) });
            tbNomKorr = new TextBox() { Text = "0", Location = new Point(340, 7), Size = new Size(40, 20) };
            panelTop.Controls.Add(tbNomKorr);
            cbActual = new CheckBox() { Text = "Сведения актуальны", Location = new Point(400, 8), Size = new Size(160, 20), Checked = true };
            panelTop.Controls.Add(cbActual);
            btnExport = addButton(panelTop, "Экспорт в xml...", 580, 6, 140, btnExport_Click);
            btnExport.Enabled = false;
            panelTop.Controls.Add(new Label() { Text = "Строки данных: с", Location = new Point(8, 40), Size = new Size(100, 20) });
            tbFirstLineIndex = new TextBox() { Location = new Point(110, 37), Size = new Size(60, 20) };
            panelTop.Controls.Add(tbFirstLineIndex);
            panelTop.Controls.Add(new Label() { Text = "по", Location = new Point(175, 40), Size = new Size(25, 20) });
            tbLastLineIndex = new TextBox() { Location = new Point(200, 37), Size = new Size(60, 20) };
            panelTop.Controls.Add(tbLastLineIndex);
            btnRecalc = addButton(panelTop, "Пересчитать", 270, 36, 100, btnRecalc_Click);
            btnAutoRecalc = addButton(panelTop, "Автоматически", 375, 36, 100, (s, e) => runInitial());
            btnRecalc.Enabled = btnAutoRecalc.Enabled = false;
            lblProfile = new LinkLabel() { Location = new Point(490, 40), Size = new Size(300, 20) };
            lblProfile.LinkClicked += (s, e) => runEditProfile(nds.Profiler, false);
            panelTop.Controls.Add(lblProfile);
            lblFilename = new Label() { Location = new Point(8, 68), Size = new Size(1000, 20) };
            panelTop.Controls.Add(lblFilename);

            Panel panelBottom = new Panel() { Dock = DockStyle.Bottom, Height = 110 };
            lblItogo = new Label() { Location = new Point(8, 4), Size = new Size(600, 34) };
            lblErrors = new Label() { Location = new Point(8, 40), Size = new Size(600, 20), ForeColor = Color.Maroon };
            btnSaveWrongCount = addButton(panelBottom, "Сохранить строки с ошибками количества...", 620, 4, 280, (s, e) => saveLines(nds.getErrCountLines(), "Строки с ошибочным количеством сегментов:"));
            btnSaveWrongFormat = addButton(panelBottom, "Сохранить строки с ошибками формата...", 620, 32, 280, (s, e) => saveLines(nds.getErrFormatLines(), "Строки с ошибками формата внутри ячеек:"));
            btnSaveWrongCount.Visible = btnSaveWrongFormat.Visible = false;
            progressBar1 = new ProgressBar() { Location = new Point(8, 64), Size = new Size(600, 16) };
            lblStatus = new Label() { Location = new Point(8, 84), Size = new Size(600, 20) };
            panelBottom.Controls.AddRange(new Control[] { lblItogo, lblErrors, progressBar1, lblStatus });

            webBrowser1 = new WebBrowser() { Dock = DockStyle.Fill };

            SuspendLayout();
            Controls.Add(webBrowser1);
            Controls.Add(panelBottom);
            Controls.Add(panelTop);
            Controls.Add(groupBox1);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            ClientSize = new Size(1110, 640);
            Text = title;
            Load += FormCsvGeneric_Load;
            FormClosing += FormCsvGeneric_FormClosing;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
