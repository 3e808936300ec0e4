/*
 * This is the main window of a WPF program that fills in reporting forms for one current
 * organization, called an abonent. On load it checks that only one copy is running and that the
 * required files exist. It creates or updates a local database from an SQL script, reads a
 * reference file of form descriptions into refHelper, and then picks or creates the current
 * abonent, optionally from another database named by an "AbnId=" argument. The direction,
 * periodicity, year and period combos then decide which forms from listFormInfo are shown in
 * listView1. Toolbar actions work on the selected FormInfo and open a PanelNabivalka in grid2
 * through start. The flags isLoadingProg, loadingDirs, isReloadDir and isReloadПериодичность stop
 * the combos' selection handlers from firing refreshes in a chain, and the settings in
 * engineLib.settHelper are saved when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Xml;
using System.Reflection;
using System.Diagnostics;
using System.ComponentModel;
using CommonLib;
using WpfFormsLib.classes;
using CommonWpfLib.components.gridsort;
using WpfFormsLib;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.forms;
using WpfFormsLib.classes.nabivalka.dirs;
using CommonLib.SQL;
using CommonLib.forms;
using WpfFormsLib.classes.nabivalka.abn;
using ValmeVex.forms;
using WpfFormsLib.classes.procInfos;
using WpfFormsLib.uc;
using System.Runtime.Serialization.Formatters.Binary;
using CommonLib.util;
using CommonWpfLib.components;
using Microsoft.Win32;
using CommonWpfLib.forms;
using CommonWpfLib.utils;

namespace ValmeVex
{
    /// <summary>
    /// Логика взаимодействия для Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        private const string UPD_SQL_PREF = "cu_db_";
        /// <summary>
        /// Selects abonents that are neither deleted nor blocked. The same condition is written out
        /// again in the queries against the other database below.
        /// </summary>
        private const string ABN_SELECT = "select * from abonents where abn_deleted=cast(0 as bit) and abn_blocked=cast(0 as bit) ";

        private Dictionary<string, PeriodInfo[]> mapSpans;
        /// <summary>
        /// Local database access, assigned in Window_Loaded only after createDbIfAbsent has run.
        /// Every later query in the window goes through it, so code that runs before that point
        /// must not use it.
        /// </summary>
        private DinamicSQLGeneric sql;
        /// <summary>
        /// Lower-cased texts of the search TextBoxes, rebuilt on each text change. The list filter
        /// predicate reads them, and fillPanelToSearch2 puts the first value back into the first
        /// box when the panel is rebuilt.
        /// </summary>
        private List<string> listFilterValues;

        /// <summary>
        /// Called last in Window_Loaded. Outside dev mode it returns after the colour conversions,
        /// so no form is opened automatically.
        /// </summary>
        private void start1()
        {
            string col1 = getHexByDec("178 178 192");
            string col2 = getHexByDec("140 140 161");
            string col3 = getHexByDec("178 178 192");

            if (!engineLib.IsDevMode) return;

            string text1;

            text1 = @"
               NoEnvd506
            ";
            
            // Trim removes the line breaks and indentation that the verbatim string carries, so
            // the text can equal a form file name exactly.
            text1 = text1.Trim();
            start1(text1);
        }

        private bool quick = false;
        private string find = "rsv1";
        private string find1 = "ndfl";

        /// <summary>
        /// Text after ":" is stored as the last control id, and the part before it is matched
        /// against form file names; the first match opens.
        /// </summary>
        private void start1(string s)
        {
            if (s.Contains(":"))
            {
                // Only the first two parts are used, so for "a:b:c" the stored control id is "b"
                // and the form name is "a".
                var spo = s.Split(':');

                engineLib.settHelper.lastRsCtrlId = spo[1].Trim();
                s = spo[0].Trim();
            }
            // pro stays null when no file name matches, and then nothing opens.
            FormProcGeneric pro = null;
            foreach (FormInfo fi in listFormInfo)
            {
                if (fi.ProcInfo.getFormFilename() == s)
                {
                    pro = fi.createProcessor();
                    // FilePath is built from the doc folder, the direction's subfolder and the
                    // form's file name.
                    setFullPath(fi);
                    break;
                }
            }
            if (pro != null) start(pro);
        }



        /// <summary>
        /// True from construction until the forms are in the database in Window_Loaded. refreshList
        /// does nothing while it is set, and cbYear1_SelectionChanged also raises it for a short
        /// time.
        /// </summary>
        private bool isLoadingProg = true;
        private bool starting = true;

        /// <summary>
        /// Built from the reference file in Window_Loaded. It supplies the ProcInfo lists by
        /// direction and the form-existence check used by loadFormsFromDB.
        /// </summary>
        private RefHelper refHelper = null;

        private bool isFakeKoAbonent = true;


        /// <summary>
        /// setWinSize enlarges the window only while this is false; setInitSize clears it again.
        /// </summary>
        private bool bigSize = false;
        private string settPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settingsKillMe.xml");

        /// <summary>
        /// Field initializers run before the constructor body, so the CU path is resolved while the
        /// window is being constructed. initGraphics loads this file into engineLib.settHelper.
        /// </summary>
        private string settPath1 = Path.Combine(engineLib.getFull_CU_pathOnly(), "settings.xml");

        /// <summary>
        /// Replaced in runList by an empty grid that holds the direction. runForm1 takes its
        /// SortInfo, and the keyboard and combo handlers read its current row.
        /// </summary>
        private GridSort2 gs = null;
        /// <summary>
        /// Star width shared by the document kind, note and calculation date columns in
        /// createGridForDirection.
        /// </summary>
        private GridLength grid025 = new GridLength(0.275, GridUnitType.Star);
        /// <summary>
        /// Text of column 0 of the row last clicked in gs.
        /// </summary>
        private string okudCurr = null;
        private int rowIndexLast = -1;
        /// <summary>
        /// Identifier of the form last opened through runForm1. findLastForm selects it again after
        /// the list is rebuilt.
        /// </summary>
        private string lastFormIdeny = null;
        /// <summary>
        /// Sort state of gs, taken just before a form opens.
        /// </summary>
        private SortInfo si = new SortInfo() { colIndex = 0, sortOrder = default(GridSort.SortOrder) };
        /// <summary>
        /// Rebuilt as a new list by every loadFormsFromDB call. isFormExistInbase scans it by form
        /// name.
        /// </summary>
        private List<FormInfo> listFormInfo = new List<FormInfo>();
        /// <summary>
        /// Set only through showCurrAbonent. Null means there is no current abonent, which
        /// getSelectedAbn reports unless it is called silently.
        /// </summary>
        private Abonent abnCurr = null;
        /// <summary>
        /// Id of the current abonent, or -1 when there is none.
        /// </summary>
        private int currAbnId = -1;
        /// <summary>
        /// True until loadDirsToComboBox finishes. While it is set, reloadPeriods,
        /// cbDir_SelectionChanged and cbPerCategory_SelectionChanged return at once;
        /// cbYear_SelectionChanged and cbDir_SelectionChanged also raise it for a short time.
        /// </summary>
        private bool loadingDirs = true;
        /// <summary>
        /// Index of the column used for the initial sort. -1 means the list has not been sorted
        /// yet, and направление_SelectionChanged resets it to that value.
        /// </summary>
        private int lastCol = -1;

        public Window1()
        {
            // The XAML controls exist only after InitializeComponent, and every following line
            // uses them.
            InitializeComponent();
            // grid2 holds an open form panel; showPAnels switches between it and the form list.
            grid2.Visibility = Visibility.Collapsed;
            listView1.setColsClickers();
            // listView1 gets the selected direction by calling back into getSelectedDir.
            listView1.getSelectedDir += getSelectedDir;
            // A 64-bit process gets the x64 subfolder as its extra native DLL search folder before
            // any native library is loaded.
            if (Environment.Is64BitProcess)
                FileUtils.SetDllDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "x64"));
            // Writes engineLib.VerProg. isMandatory may later replace it with the version read
            // from checklist.xml.
            version1 = CommonHelper.ProductVersion();
            showTitle("");
            engineLib.setIcon(this);
            setWinSize();
            // Index 0 is the executable path, so a Length above 1 means at least one real
            // argument.
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length > 1)
            {
                var argList = new List<string>(args);
                // "dev" is matched after trimming and lower-casing, at any position. Dev mode
                // skips isMandatory and lets start1 and fillPrimary act.
                var devArgs = argList.FindAll(s => s.ToLower().Trim() == "dev");
                engineLib.IsDevMode = devArgs.Count > 0;
            }
        }


        #region load
        /// <summary>
        /// Order matters. Settings must load in initGraphics before anything reads
        /// engineLib.settHelper. The DB version must be read before the update script is compared
        /// against it. The reference file must exist before the refs, abonent and forms load.
        /// isLoadingProg stays true until the forms are in the DB, so combo handlers do not refresh
        /// the list early.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception during loading goes to runEx, and the window stays open in whatever
            // state it reached.
            try
            {
                initGraphics();

                // processExist counts processes with this assembly's name; more than one means
                // another copy is already running.
                bool ck1 = processExist();
                if (ck1)
                {
                    engineLib.tell("Программа уже запущена!");
                    this.Close();
                    return;
                }


                bool ck = true;
                if (!engineLib.IsDevMode)
                {
                    // The required files are checked only outside dev mode.
                    ck = isMandatory();
                }
                // Close is asynchronous, so a failed check or connection returns at once rather
                // than going on to the queries below.
                if (!ck)
                {
                    engineLib.tell(String.Format("Запуск программы {0} невозможен", engineLib.getProgName()));
                    this.Close();
                    return;
                }
                engineLib.log("версия " + version1, false);

                string sss = engineLib.getConnStr();

                // Must run before getSql, so that a newly made SQL CE file exists when the
                // connection is tested.
                createDbIfAbsent(sss);
                sql = engineLib.getSql();
                try
                {
                    sql.testConnection();
                }
                catch (Exception ex)
                {
                    engineLib.runEx(new Exception("Ошибка при работе с БД. Программа будет закрыта.", ex));
                    this.Close();
                    return;
                }

                // The first row of the ver table is the database version. An empty table throws,
                // and the outer catch reports it.
                List<Dictionary<String, object>> data1 = sql.ExecuteQuery("select ver_value from [ver]");
                if (data1.Count == 0)
                {
                    throw new Exception("Не найдена версия базы!");
                }
                // Result keys are upper-case, so the column is read as "VER_VALUE".
                engineLib.db_ver = (string)data1[0]["VER_VALUE"];
                string s1 = "версия БД: " + engineLib.db_ver;

                //обновляем базу
                var sqlFile = getFileSqlUpdate();
                // sqlFile is null when the sql folder or the script is missing, and then no update
                // runs.
                if (sqlFile != null && File.Exists(sqlFile))
                {
                    var fname = Path.GetFileNameWithoutExtension(sqlFile);
                    // The update file name is split on "_", and the third part is taken as the
                    // target DB version. For "cu_db_42.sql" without its extension, the parts are
                    // "cu", "db" and "42", so the version is "42". A name with fewer parts throws
                    // here.
                    var spp = fname.Split('_');

                    // The versions are compared as text, so any difference, older or newer, makes
                    // updateDb run with the file's version.
                    if (spp[2] == engineLib.db_ver)
                    { engineLib.log("версия в файле обновления равна текущей, ничего не делаем"); }

                    else engineLib.updateDb(sql, sqlFile, spp[2]);
                }

                engineLib.log(s1);

                tbSqlConn.Text = sss;

                // A missing reference file throws here, and the rest of the load is skipped with
                // refHelper still null.
                string ref1 = engineLib.getRef();
                if (File.Exists(ref1))
                    refHelper = new RefHelper(ref1, false);
                else throw new Exception("Не найден файл " + ref1);

                engineLib.loadRefsFromDb(null);
                string typeInKoBase = null;
                // typeInKoBase gets a value only when the abonent came from the other database.
                // restoreComboBoxes then uses it to choose the direction.
                loadOrCreateAbonent(ref typeInKoBase);


                engineLib.loadYears(cbYear1);
                // Items are labelled with getTextForCombo; setDirInComboByAbnType later compares
                // against that same text.
                loadDirsToSomeCombo(cbDir1, dg => dg.getTextForCombo());
                // Must run before restoreComboBoxes, because selecting a direction makes
                // направление_SelectionChanged read mapPerCats.
                getPerCatsForDirs();

                // Restoring the combos fires their handlers, but refreshList returns because
                // isLoadingProg is still true.
                restoreComboBoxes(typeInKoBase);
                // Forms are read from the DB before missing ones are inserted, because
                // loadFormsToDB checks existence against listFormInfo. Newly inserted forms
                // therefore appear only after the next loadFormsFromDB.
                int n = loadFormsFromDB();
                int n1 = loadFormsToDB();
                // From here on, combo changes refresh the list; refreshList then reloads the forms
                // and shows them through runList.
                isLoadingProg = false;
                refreshList();
                // Adds dev-mode buttons, one for each sample file, that open forms by file name.
                fillPrimary();

                start1();
            }
            catch (Exception ex)
            { this.runEx(ex); }
        }

        /// <summary>
        /// Distinct period categories per direction, keyed by the direction's runtime type.
        /// направление_SelectionChanged sorts these lists in place.
        /// </summary>
        Dictionary<Type, List<PerCat>> mapPerCats;
        private void getPerCatsForDirs()
        {
            List<ProcInfo> list = this.refHelper.getProcInfoList();
            mapPerCats = new Dictionary<Type, List<PerCat>>();
            List<WpfFormsLib.classes.procInfos.ProcInfo> plist;
            List<WpfFormsLib.classes.PerCat> pcl;
            List<PerCat> pcats;
            foreach (var dg in engineLib.listDirs)
            {
                plist = refHelper.getProcInfoListByDir(dg);
                pcl = new List<PerCat>();
                foreach (var proc in plist)
                {
                    pcats = proc.getCatsList();
                    // Collects the distinct period categories used by any form of the direction;
                    // the map is keyed by the direction's runtime type.
                    foreach (PerCat pc in pcats) if (!pcl.Contains(pc)) pcl.Add(pc);
                }

                // Add throws if engineLib.listDirs holds two directions of the same type.
                mapPerCats.Add(dg.GetType(), pcl);
            }
        }

        /// <summary>
        /// Short name for engineLib.settHelper. It is valid only after initGraphics has created it.
        /// </summary>
        private SettHelper2 set1
        {
            get
            {
                return engineLib.settHelper;
            }
        }

        /// <summary>
        /// get sql file
        /// </summary>
        /// <returns>null if not needed or doesnt exist</returns>
        private string getFileSqlUpdate()
        {
            // The update scripts live in an "sql" folder next to the executable.
            string sqlPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sql");
            if (!Directory.Exists(sqlPath))
            {
                engineLib.log("Не нашли папку со скриптом обновления базы: " + sqlPath);
                return null;
            }

            string template = "cu_db_*.sql";

            // Only the folder itself is searched. The order of several matches is whatever
            // GetFiles returns.
            string[] files1 = Directory.GetFiles(sqlPath, template, SearchOption.TopDirectoryOnly);
            if (files1.Length == 0)
                return null;
            if(files1.Length>1)
            {
                engineLib.log(string.Format("в папке {0} обнаружено больше одного файла {1} ({2}), берем первый", "sql", template, files1.Length));
            }

            return files1[0];
        }


        /// <summary>
        /// New installation: CU\uchet.sdf is absent, so an empty SQL CE database is made and the
        /// database script (sql\cu_db_N.sql) applied to it; the version check then reads its version.
        /// </summary>
        private void createDbIfAbsent(string connStr)
        {
            // Database file path: the CU folder combined with engineLib.CU_DB_NAME_PURE.
            string fn = Path.Combine(engineLib.getFull_CU_pathOnly(), engineLib.CU_DB_NAME_PURE);
            var sqlFile = getFileSqlUpdate();
            // Returns at once for a connection string that names no .sdf file, when the file
            // already exists, or when there is no script to apply.
            if (!connStr.ToLower().Contains(".sdf") || File.Exists(fn) || sqlFile == null) return;
            engineLib.log("нет базы " + fn + ", создаем новую по " + sqlFile);
            // Max Database Size is the SQL CE size limit in megabytes.
            string cs = "Max Database Size=400; Data Source=" + fn;
            DinamicSQL.create(cs);
            // The script is read in the Windows-1251 code page and run on a new SQL CE connection.
            engineLib.scriptExecute(new DinamicSQL(cs, MyDBType.SQL_CE), File.ReadAllText(sqlFile, Encoding.GetEncoding(1251)));
        }

        private void fillPrimary()
        {
            // Only dev mode shows the sample-file buttons.
            if (!engineLib.IsDevMode) return;

            string dir1 = @"d:\svn\TaxTestModel\Model\RennefenCourierNET\StForms\Data\";
            fillPrimary1(dir1, "xml");
        }

        private void fillPrimary1(string dir1, string ext)
        {
            // A missing folder adds no buttons and raises no error.
            if (!Directory.Exists(dir1)) return;
            string[] files = Directory.GetFiles(dir1, "*." + ext, SearchOption.TopDirectoryOnly);
            foreach (string s in files)
            {
                // One button per file, labelled with the name without extension. A click greys the
                // button and opens the form of that file name through start1.
                Button b = new Button();
                string wi = Path.GetFileNameWithoutExtension(s);
                b.Content = wi;
                b.Click += (se, ev) =>
                {
                    b.Background = Brushes.DarkGray;
                    start1(wi);
                };
                stackPrimary.Children.Add(b);
            }
        }

        /// <summary>
        /// Setting cbDir1 rebuilds периодичность through its handler, so the stored indexes for
        /// periodicity and period are applied only after the direction. Each stored index is used
        /// only when it is within range, otherwise index 0.
        /// </summary>
        private void restoreComboBoxes(string typeInKoBase)
        {
            // An abonent opened from the other database decides the direction by its type instead
            // of the stored index.
            if (typeInKoBase != null)
            { setDirInComboByAbnType(typeInKoBase); }
            else
            {
                // A negative stored index leaves the direction selection as it is.
                if (!(set1.LastDirIndex < 0))
                    cbDir1.SelectedIndex = set1.LastDirIndex;
            }
           
            // The year is restored before periodicity and period, whose lists depend on it.
            restoreYear();

            if (периодичность.Items.Count > 0)
            {
                if (set1.PerCatIndex >= 0 && set1.PerCatIndex<периодичность.Items.Count)
                    периодичность.SelectedIndex = set1.PerCatIndex;
                else периодичность.SelectedIndex = 0;
            }

            if (cbPeriods1.Items.Count > 0)
            {
                if (set1.PerIndex >= 0 && set1.PerIndex < cbPeriods1.Items.Count)
                    cbPeriods1.SelectedIndex = set1.PerIndex;
                else
                    cbPeriods1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Each item's Tag is the DIR_KEEPER built by loadDirsToComboBox. Returns null when nothing
        /// is selected.
        /// </summary>
        private DirGeneric getSelectedDir()
        {
            if (cbDir1.SelectedItem == null) return null;
            return ((DIR_KEEPER)(cbDir1.SelectedItem as ComboBoxItem).Tag).Dir;
        }

        /// <summary>
        /// Finds the cbPerCats item whose text equals the stored category name and selects it.
        /// Returns its index, or -1 when the name is blank or no item matches.
        /// </summary>
        private int restorePerCat()
        {
            string s = engineLib.settHelper.PerCatName;
            if (!String.IsNullOrWhiteSpace(s))
            {
                for (int i = 0; i < cbPerCats.Items.Count; i++)
                {
                    string s1 = getPerCatText(i);
                    if (s1 == s)
                    {
                        cbPerCats.SelectedIndex = i;
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// An "AbnId=" argument opens that organization from the other database. The value is read
        /// from args[1] whatever position the matching argument had. If the lookup fails or returns
        /// nothing, the normal local abonent selection runs instead.
        /// </summary>
        private void loadOrCreateAbonent(ref string typeInKoBase)
        {
            #region openBase
            //определяем, открыта ли конкретная организация
            string[] args = Environment.GetCommandLineArgs();

            // has1 becomes true when any argument contains "AbnId=".
            bool has1 = false;
            var args1 = new List<string>(args);
            args1.ForEach(s =>
            {
                if (s.Contains("AbnId="))
                {
                    has1 = true;
                }
            });
            if (has1)
            {
                // For "AbnId=57" the split gives "AbnId" and "57", and "57" is passed on as the
                // id.
                var abnEqual = args[1].Split('=');

                Abonent ab = null;
                try
                {
                    ab = getAbnFromKObase(abnEqual[1], out typeInKoBase);
                }
                catch (Exception ex)
                {
                    ab = null;
                    engineLib.runEx(ex);
                }
                // A null result, whether from an early exit, a declined creation or an exception,
                // falls back to the local abonent selection.
                if (ab == null)
                {
                    loadAbonents();
                }
                return;
            }
            #endregion

            loadAbonents();
        }

        private bool processExist()
        {
            Process[] Processes = Process.GetProcesses();
            Assembly thisAssem = System.Reflection.Assembly.GetExecutingAssembly();
            AssemblyName asmName = thisAssem.GetName();
            // The name comparison is exact and case-sensitive, and the current process is one of
            // the matches.
            var proces = new List<String>(from process in Processes where process.ProcessName == asmName.Name orderby process.ProcessName ascending select process.ProcessName);
            return (proces.Count > 1);
        }

        /// <summary>
        /// Measures how many bytes BinaryFormatter writes for o. The object must be serializable,
        /// otherwise Serialize throws.
        /// </summary>
        private long sz(object o)
        {
            long size = 0;
            using (Stream s = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(s, o);
                size = s.Length;
            }
            return size;
        }

        /// <summary>
        /// Returns false when either the settings file or checklist.xml is missing. A successful
        /// read of the Version attribute replaces the program version shown in the title.
        /// </summary>
        private bool isMandatory()
        {
            // Path of the settings file that must exist before the program may start.
            string s = COHelper.getSettingsFilename();
            if (!File.Exists(s)) return false;
                      

            string fn1 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "checklist.xml");
            if (!File.Exists(fn1)) return false;
            XmlDocument doc1 = new XmlDocument();
            try
            {
                doc1.Load(fn1);
                // A missing Version attribute or unreadable XML lands in the catch, which tells
                // the user, closes the window and returns false.
                string s1 = doc1.DocumentElement.Attributes["Version"].Value;
                version1 = s1;
                showTitle("");
            }
            catch (Exception ex)
            {
                engineLib.tell("Ошибка получения версии!");
                this.Close();
                return false;
            }
            return true;
        }

        private void initGraphics()
        {
            // These controls are handed to engineLib.setVisToGroup as one group.
            engineLib.setVisToGroup(new UIElement[] { btnJournal, panelHidden1, btnExit,tbSqlConn });

            // With handledEventsToo set to true, Window_KeyDown gets key presses even after a
            // child control has handled them.
            AddHandler(KeyDownEvent, new KeyEventHandler(Window_KeyDown), true);

            engineLib.settHelper = new SettHelper2(settPath1);
            // Settings are read here, before any code reads engineLib.settHelper.
            engineLib.settHelper.load();

            tbYear.Text = DateTime.Now.Year.ToString();
            tbVersion.Text = @"Версия " + CommonHelper.ProductVersion();
            setPicsForMainForm();
            // The toolbar stays disabled until a form row with an abonent is selected.
            toolBarMainEnability(false);
        }

        private void toolBarMainEnability(bool b)
        {
            // Only Button items are switched; other toolbar items are skipped.
            for (int i = 0; i < toolBar1.Items.Count; i++)
            {
                UIElement o = toolBar1.Items[i] as UIElement;
                if (o is Button)
                {
                    PanelNabivalka.setButtEnab((o as Button), b);
                }
            }
            var cou = toolBar1.Items.Count;
        }
        private void loadDirsToSomeCombo(ComboBox c, Func<DirGeneric, string> getText)
        {
            // Groups the reference forms by direction type; loadDirsToComboBox then orders the
            // directions and fills the combo.
            Dictionary<Type, List<ProcInfo>> map = loadDirections1();

            loadDirsToComboBox(c, map, getText);
        }

        /// <summary>
        /// Grid of local abonents for the representative choice. g.List holds the Abonent objects
        /// in row order, so askPredstInn can return the one at RowCurrent.
        /// </summary>
        private GridSort getArrayOfKO_predsts1(List<Abonent> abnList)
        {
            GridSort g = new GridSort("Название", "ИНН", "КПП");
            g.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            foreach (var item in abnList)
            {
                g.addValues(new string[] { item.Name, item.Inn, item.Kpp });
                ((List<object>)g.List).Add(item);
            }
            return g;
        }

        private GridSort getArrayOfKO_predsts(DinamicSQL sql2)
        {
            // Reads the representatives from the other database. Returns null when there are none.
            List<Dictionary<string, object>> data = sql2.ExecuteQuery("select * from abonents where abn_deleted=cast(0 as bit) and abn_blocked=cast(0 as bit) " +
                " and abn_type='ПредстЛицо'");
            if (data.Count == 0) return null;
            GridSort g = new GridSort("Название", "ИНН", "КПП");
            g.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            foreach (var item in data)
            {
                String kpp;
                try
                {
                    // A record whose stored XML cannot be read is skipped instead of failing the
                    // whole list.
                    kpp = getFromMap(null, "КПП", item);
                }
                catch (Exception ex)
                {
                    continue;
                }
                // Each row shows name, ABN_CODE as INN, and KPP, and g.List receives the raw
                // record dictionary.
                g.addValues(new string[] { item["ABN_NAME"] as string, item["ABN_CODE"] as string, kpp });
                ((List<object>)g.List).Add(item);
            }
            return g;
        }

        private Object askPredstInn(DinamicSQL sql2, GridSort g, string txt)
        {
            // Modal chooser. OK is enabled only after a click on a real row, and a double-click
            // presses OK.
            WinAskPredst w = new WinAskPredst();
            engineLib.setIconAndBackground(w);
            w.Title = "Список организаций";
            w.Width = w.MinWidth = 640;
            w.Height = 480;

            TextBlock tb = new TextBlock();
            tb.Margin = new Thickness(5);
            tb.Text = txt + ":";
            tb.FontWeight = FontWeights.Bold;
            tb.TextWrapping = TextWrapping.Wrap;
            w.setText(tb);
            w.initWithScroll(g);

            g.MouseDoubleClick += (x) => { w.pressOK(); };
            g.OnRowClick += (rr) =>
            {
                
                if (g.RowCurrent < 0)
                {                    
                    return;
                }
                w.okButtEnab(true);
            };
            // Returns the g.List entry of the current row on OK, and null on cancel or close.
            bool? dr = w.ShowDialog();
            if (dr == true)
            {
                return (g.List as List<Object>)[g.RowCurrent];
            }
            else return null;
        }

        private string getLoginPasw(string conn)
        {
            using (FormSqlAutorizeExt f1 = new FormSqlAutorizeExt())
            {
                // The dialog starts with Windows authentication off. If the user turns it on, the
                // dialog's own connection string replaces conn.
                f1.IsNTautentificate = false;
                ConnHelper ch = new ConnHelper(conn);
                f1.setServer(ch.DataSource);
                // The login form is a WinForms form, so its result is a WinForms DialogResult.
                if (f1.ShowDialog() != System.Windows.Forms.DialogResult.OK) return null;

                if (f1.IsNTautentificate)
                {
                    conn = f1.ConnectionString;
                }
                else
                {
                    // Otherwise the login and password are appended to conn as "user id" and
                    // "password" pairs. A cancelled dialog returns null.
                    conn = conn + String.Format(
                        "user id={0} ; password={1}; ", f1.Login, f1.Password);
                }
            }
            return conn;
        }

        private void printAbonents(DinamicSQL sql2)
        {
            // Logs ABN_ID, ABN_NAME and ABN_TYPE of every record, one record per line.
            var abns = sql2.ExecuteQuery("select * from abonents");
            var sb = new StringBuilder();
            foreach (var abn in abns)
            {
                string s = string.Format("{0}, {1}, {2}", abn["ABN_ID"], abn["ABN_NAME"], abn["ABN_TYPE"]);
                sb.AppendLine(s);
            }
            log(sb.ToString());
        }

        /// <summary>
        /// ABN_TYPE value of a taxpayer record in the other database.
        /// </summary>
        private const string TYPE_NP = "НП";

        /// <summary>
        /// Values returned by the getCorr callbacks to stop runForm1. Being negative, they cannot
        /// collide with correction numbers from 0 to 999.
        /// </summary>
        private const int CORR_CANCEL = -100;
        private const int CORR_DONTRUN = -200;

        /// <summary>
        /// Returns null when the connection string is missing, the login dialog is cancelled, the
        /// user declines to create the abonent, or the creation dialog is not confirmed. Throws
        /// when abnId is not a number or no record has that id. On return, typeKO holds the
        /// ABN_TYPE of the record, or null on the early exits.
        /// </summary>
        private Abonent getAbnFromKObase(String abnId, out String typeKO)
        {
            log("пробуем открыть запись по id=" + abnId);
            typeKO = null;
            bool isServerDb;
            // isServerDb picks MS SQL; otherwise the connection is opened as Firebird.
            string conn = COHelper.getConnString(out isServerDb);
            if (conn == null) return null;
            DinamicSQL sql2;
            if (isServerDb)
            {
                log("соединение с сервером MS SQL");
                // A server connection with neither "user id" nor integrated security gets
                // credentials from a login dialog.
                if (!conn.Contains("user id") && !conn.ToLower().Contains("integrated security"))
                {
                    conn = getLoginPasw(conn);
                    if (conn == null) return null; 
                }
                sql2 = new DinamicSQL(conn, MyDBType.MS_SQL);
            }
            else
                sql2 = new DinamicSQL(conn, MyDBType.FIREBIRD);

            

            // Only the masked form of the connection string goes into the log.
            log("строка соединения: " + hidePassword(conn));

            long abnIdNum;
            // The id is parsed to a long before it goes into the query text, so only digits reach
            // the SQL.
            if (!long.TryParse(abnId, out abnIdNum))
                throw new Exception("Не найдено в базе КО абонентов по идентификатору: " + abnId);
            List<Dictionary<String, object>> data = sql2.ExecuteQuery("select * from abonents where abn_id=" + abnIdNum);
            if (data.Count == 0) throw new Exception("Не найдено в базе КО абонентов по идентификатору: " + abnId);
            // ABN_CARD_ID links records of the same organization across types and is used as the
            // INN in the searches below.
            string cardAbnId = data[0]["ABN_CARD_ID"] as string;

            log("получен ABN_CARD_ID: " + cardAbnId);

            typeKO = data[0]["ABN_TYPE"] as string;
            Abonent abnTemp = null;
            bool isUpState = false;
            // For a taxpayer in the "РежимУП" state, the user first picks the represented taxpayer
            // from the representatives in the other database. abnTemp stays null if the user
            // cancels.
            if (typeKO == "НП")
            {
                // The "РежимУП" value is read from the record's XML. Text that does not parse as a
                // bool leaves isUpState false.
                string s = getRef(null, "РежимУП", data, typeKO);
                bool.TryParse(s, out isUpState);
                if (isUpState)
                {
                    GridSort g = getArrayOfKO_predsts(sql2);
                    if (g == null)
                    {
                        tellNotFoundPredstLits();
                        return null;
                    }                                        
                    string txt = "Выберите налогоплательщика из списка зарегистрированных в КОМИТА ОТЧЕТ 14, " +
                        "для которого Вы собираетесь подготовить отчетность в КОМИТА УЧЕТ и нажмите “Ок” или “Отмена” для выбора соответствующего абонента в КОМИТА УЧЕТ вручную";
                    
                    object o1 = askPredstInn(sql2, g, txt);
                    if (o1 != null)
                    {
                        var dp = o1 as Dictionary<string,object>;
                        abnTemp = getAbnFromRecord(dp, sql2);
                        // The INN of the chosen taxpayer is taken from the representative row's
                        // ABN_CODE.
                        if (abnTemp != null) abnTemp.Inn = dp["ABN_CODE"] as string;
                    }
                }
            }
            Abonent aCu = null;

            Abonent abnFromKO;
            // When there is no card id, reason keeps "1", and that is the text shown in the
            // question about creating the abonent.
            string reason = "1";

            #region lorvetec searching
            // Without a card id, the abonent is built from the single record alone and no matching
            // against local abonents is done, so aCu stays null and the user is asked to create
            // it.
            if (string.IsNullOrWhiteSpace(cardAbnId))
            {
                abnFromKO = getAbnFromRecord(data, sql2);
            }
            else
            {
                bool isClearPredst = false;
                string sql1;
                List<Dictionary<string, object>> data1;
                // For non-taxpayer types the query also matches representative rows whose code
                // equals the card id, and clearPredstIfNeeded then removes them when a taxpayer
                // row is present.
                if (typeKO == "НП")
                {
                    sql1 = String.Format("select * from abonents where abn_deleted=cast(0 as bit) and abn_blocked=cast(0 as bit) " +
                    " and ABN_CARD_ID='{0}' ", escapeSql(cardAbnId));
                    data1 = sql2.ExecuteQuery(sql1);
                }
                else
                {
                    sql1 = String.Format("select * from abonents where abn_deleted=cast(0 as bit) and abn_blocked=cast(0 as bit) " +
                        " and (ABN_CARD_ID='{0}' or (abn_type='ПредстЛицо' and abn_code='{0}') )", escapeSql(cardAbnId));

                    data1 = sql2.ExecuteQuery(sql1);

                    isClearPredst = clearPredstIfNeeded(data1);
                }

                log("найдено всего абонентов с таким же inn: " + data1.Count);
                // The abonent is assembled from every matching record; getRef picks the record by
                // type for each field.
                abnFromKO = getAbnFromRecord(data1, sql2);
                abnFromKO.isUP = isClearPredst;
                reason = getTextToAsk(abnFromKO);

                // Local abonents, deleted ones excluded; its items are Abonent objects.
                ComboBox c = getComboWithAbonents(false);

                if (abnTemp != null)
                {
                    // A local abonent matches when its INN is the chosen taxpayer's and its
                    // representative INN is this record's INN.
                    aCu = findPreds(c, abnTemp.Inn, abnFromKO);
                    if (aCu == null)
                    {
                        //ищем в базе ктоб такой же Inn был, но не УП
                        string spr = String.Format("select * from abonents where abn_deleted=cast(0 as bit) and abn_blocked=cast(0 as bit) " +
                        " and  ((ABN_CARD_ID='{0}' and ABN_TYPE != 'НП' ) or ABN_ID='{1}') ", escapeSql(abnTemp.Inn), escapeSql(abnTemp.Id_in_KO));
                        // The records found by INN or by the taxpayer's id in the other database
                        // form the represented party, and ClonePredstavitel then adds this
                        // organization to it as its representative.
                        var sprd = sql2.ExecuteQuery(spr);

                        var abnNa = getAbnFromRecord(sprd, sql2);

                        abnFromKO = ClonePredstavitel(abnNa, abnFromKO);
                        reason = getTextToAsk(abnFromKO);
                    }
                }
                else
                {
                    if (isUpState)
                    {
                        List<Abonent> l = new List<Abonent>();
                        // Local abonents whose representative INN is this organization's INN.
                        foreach (Abonent item in c.Items)
                        {
                            if (item.PredstInn == abnFromKO.Inn) l.Add(item);
                        }
                        // With no local abonent represented by this INN, a blank represented party
                        // is prepared. Its INN, KPP and names are cleared so that the creation
                        // dialog starts empty, and reason names the representative instead.
                        if (l.Count == 0)
                        {
                            abnFromKO = ClonePredstavitel(abnFromKO, abnFromKO);
                            reason = String.Format(" с УП [{0} {1}]", abnFromKO.Inn, abnFromKO.NameOrFio);
                            abnFromKO.Inn = "";
                            abnFromKO.Kpp = "";
                            abnFromKO.NaimOrg = "";
                            abnFromKO.Name = "";
                        }
                        else if (l.Count == 1)
                        {
                            aCu = l[0];
                        }
                        else //более 1: Необходимо выбрать представляемое лицо
                        {

                            GridSort g = getArrayOfKO_predsts1(l);
                            if (g == null)
                            {
                                tellNotFoundPredstLits();
                                return null;
                            }
                            string txt = String.Format("Выберите представляемое лицо уполномоченного представителя " +
                                "[{0} {1}] из списка зарегистрированных в КОМИТА УЧЕТ, для которого Вы собираетесь подготовить отчетность " +
                                "и нажмите “Ок”", abnFromKO.Name, abnFromKO.Inn);

                            object o1 = askPredstInn(sql2, g, txt);
                            if (o1 == null) return null;
                            else
                            {
                                aCu = o1 as Abonent;
                            }

                        }
                    }
                    else //не УП
                    {
                        // The card id serves as the INN to match local abonents against.
                        aCu = findSimple(typeKO, abnFromKO, c, cardAbnId);
                    }
                }
            }
            #endregion
           

            // Selecting the direction by abonent type runs before the abonent is shown, so the
            // combo matches the opened organization.
            if (aCu != null)
            {
                // setDirInComboByAbnType throws when no direction has this type, and the exception
                // reaches the caller.
                setDirInComboByAbnType(typeKO);
                showCurrAbonent(aCu);
                return aCu;
            }
            else
            {
                // reason names the organization, or the representative, in the question.
                bool ck = engineLib.ask(String.Format("Абонент {0} не найден в базе. Хотите создать его?", reason));
                if (ck)
                {
                    WinOrganiz win = new WinOrganiz();
                    win.setVisualActions();
                    try
                    {
                        Abonent aNew=abnFromKO;
                        // The dialog opens prefilled with the data gathered above.
                        win.init(aNew);                        
                        var nu = win.ShowDialog();
                        if (nu == true)
                        {
                            aNew = win.getAbonent();
                            // Saving gives the abonent its database Id and makes it current.
                            addAbonentToDB(aNew);
                            return aNew;
                        }
                    }
                    catch (Exception ex1)
                    {
                        // The rethrow keeps the original stack trace; finally closes the dialog in
                        // every case.
                        throw;
                    }
                    finally
                    {
                        win.Close();
                    }


                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Masks "password=" or "pwd=" values, case-insensitively, up to the next ";" before the
        /// string is logged.
        /// </summary>
        private static string hidePassword(string conn)
        {
            // "Server=x;Password=abc;" becomes "Server=x;Password=***;", and $1 keeps the key with
            // the case it was written in.
            return Regex.Replace(conn, @"(?i)\b(password|pwd)\s*=[^;]*", "$1=***");
        }

        /// <summary>
        /// Doubles single quotes for values placed inside quoted SQL literals; null stays null.
        /// </summary>
        private static string escapeSql(string s)
        {
            // "O'Neil" becomes "O''Neil", which stays one literal inside '...'.
            return s == null ? null : s.Replace("'", "''");
        }

        private void tellNotFoundPredstLits()
        {
            engineLib.tell("Не найдено представляемых лиц!");
        }

        /// <summary>
        /// When the same card yields both an "НП" row and a "ПредстЛицо" row, the representative
        /// row is dropped so that later getRef lookups for "НП" resolve to the taxpayer row.
        /// Returns true when a row was removed, and that result becomes isUP on the abonent. With
        /// several rows of one type, only the last index of each is recorded.
        /// </summary>
        private bool clearPredstIfNeeded(List<Dictionary<string, object>> listAllByName)
        {
            int ind1 = -1;
            int ind2 = -1;
            for (int i = 0; i < listAllByName.Count; i++)
            {
                string typ = listAllByName[i]["ABN_TYPE"] as string;
                if (typ == "НП") ind1 = i;
                if (typ == "ПредстЛицо") ind2 = i;
            }
            bool isClearPredst = false;
            // For rows of types [НП, ПредстЛицо], index 1 is removed and true is returned.
            if (ind2 != -1 && ind1 != -1)
            {
                listAllByName.RemoveAt(ind2);
                isClearPredst = true;
            }
            return isClearPredst;
        }

        /// <summary>
        /// Active records of the other database whose card id equals inn.
        /// </summary>
        private List<Dictionary<string, object>> getSameAbonentsByAbnCard(DinamicSQL sql2, string inn)
        {
            string sql1 = String.Format("select * from abonents where abn_deleted=cast(0 as bit) and abn_blocked=cast(0 as bit) " +
               " and ABN_CARD_ID='{0}' ", escapeSql(inn));
            return sql2.ExecuteQuery(sql1);
        }

        private string getTextToAsk(Abonent abnFromKO)
        {
            // Gives "[<INN> <name or full name>]" for the user prompts.
            return String.Format("[{0} {1}]", abnFromKO.Inn, abnFromKO.NameOrFio);
        }

        /// <summary>
        /// Mutates and returns abnPredst itself rather than a copy; when both arguments are the
        /// same object, the Predst* fields are filled from that object's own values.
        /// </summary>
        private Abonent ClonePredstavitel(Abonent abnPredst, Abonent abnKO)
        {
            Abonent abnFromKO = abnPredst; 
            
            // The representative's INN and OGRN come from abnKO, whichever branch follows.
            abnFromKO.PredstInn = abnKO.Inn;
            abnFromKO.PredstOgrn = abnKO.Ogrn;

            // A 12-digit INN is treated as an individual, so the representative gets a person's
            // name; any other length is treated as an organization and gets KPP and organization
            // name.
            if (abnKO.Inn.Length == 12)
            {
                abnFromKO.PredstIma = abnKO.Ima;
                abnFromKO.PredstOtch = abnKO.Otch;
                abnFromKO.PredstFam = abnKO.Fam;
            }
            else //юрик
            {
                abnFromKO.PredstKpp = abnKO.Kpp;
                abnFromKO.PredstNaimOrg = abnKO.Name;
            }


            // The result is always marked as having a representative.
            abnFromKO.isUP = true;

            // Only the first employee row is taken as the representative's signer; each row holds
            // surname, first name and patronymic at indexes 0, 1 and 2.
            var liEmplo = abnKO.getListEmplo();
            if (liEmplo.Count > 0)
            {
                abnFromKO.PredstFamUL = liEmplo[0][0];
                abnFromKO.PredstImaUL = liEmplo[0][1];
                abnFromKO.PredstOtchUL = liEmplo[0][2];
            }
            return abnFromKO;
        }

        private Abonent findPreds(ComboBox cb, string innPredst, Abonent aTemp)
        {
            List<Abonent> l = new List<Abonent>();
            foreach (Abonent item in cb.Items)
            {
                // A local abonent matches on both its own INN and its representative INN. The
                // first match in combo order wins.
                if (item.Inn == innPredst && item.PredstInn == aTemp.Inn)
                {
                    l.Add(item);
                }
            }
            if (l.Count > 0)
                return l[0];
            return null;
        }

        /// <summary>
        /// Candidates have the same INN as the card id. Within them, the first one whose
        /// type-specific key also matches wins: KPP for a taxpayer, FSS number, PFR number or OKPO.
        /// Otherwise the first INN match is used. An unknown type throws only when at least one INN
        /// match exists. Returns null when there is no INN match.
        /// </summary>
        private Abonent findSimple(string typeKO, Abonent aTemp, ComboBox cb, String inn)
        {
                    #region old code
                    Abonent aCu = null;
                    List<Abonent> l = new List<Abonent>();
                    foreach (Abonent item in cb.Items)
                    {
                        if (item.Inn == inn)
                        {
                            l.Add(item);
                        }
                    }
                    if (l.Count > 0)
                    {
                        List<Abonent> lType = null;
                        if (typeKO == TYPE_NP)
                        {
                            // Each type keys on its own registration field. The lambdas capture
                            // aTemp, the abonent read from the other database.
                            lType = l.Where((a) => a.Kpp == aTemp.Kpp).ToList();
                        }
                        else if (typeKO == "КлиентФСС")
                        {
                            lType = l.Where((a) => a.FssRegNom == aTemp.FssRegNom).ToList();
                        }
                        else if (typeKO == "Страхователь")
                        {
                            lType = l.Where((a) => a.PfrRegNom == aTemp.PfrRegNom).ToList();
                        }
                        else if (typeKO == "Респондент")
                        {
                            lType = l.Where((a) => a.Okpo == aTemp.Okpo).ToList();
                        }
                        else throw new Exception("Неизвестный тип абонента в КО: " + typeKO);

                        // With two INN matches and neither KPP equal for an "НП" type, the first
                        // INN match is returned.
                        if (lType != null && lType.Count > 0)
                        {
                            aCu = lType[0];
                        }
                        else
                        {
                            aCu = l[0];
                        }
                    }
                    return aCu;
                    #endregion

        }

        private Abonent getAbnFromRecord(Dictionary<string, object> map, DinamicSQL sql2)
        {
            // Wraps one record in a list so the list version of getAbnFromRecord can read it.
            var l = new List<Dictionary<string, object>>(); l.Add(map);
            return getAbnFromRecord(l, sql2);
        }
        /// <summary>
        /// actualized v1
        /// </summary>
        /// <param name="list1"></param>
        /// <param name="sql2"></param>
        /// <returns></returns>
        private Abonent getAbnFromRecord(List<Dictionary<string, object>> list1, DinamicSQL sql2)
        {
            try
            {
                Abonent a = new Abonent();
                // Every field below is read through getRef, so a field missing from the records
                // becomes an empty string rather than null.
                a.Phone = getRef(null, "ExtInfo/PhoneNumber", list1, TYPE_NP);
                // INN is the ABN_CODE of the first "НП" or "ПредстЛицо" record.
                a.Inn = getRef("ABN_CODE", null, list1, TYPE_NP);

                //если не нашли по другим типам, то берем из АБН_КАРД_ИД
                if (String.IsNullOrWhiteSpace(a.Inn))
                {
                    //если есть представительство, то ищем пока непредставительство
                    var l1 = new List<Dictionary<string, object>>();
                    // The fallback takes ABN_CARD_ID from the first record of any other type.
                    foreach(var recordD in list1)
                    {
                        string tt = recordD["ABN_TYPE"] as string;
                        if (tt == TYPE_NP || tt == "ПредстЛицо") continue;
                        else
                        {
                            l1.Add(recordD);
                            break;
                        }
                    }
                    if(l1.Count>0)                    
                        a.Inn = getFromMap("ABN_CARD_ID", null, l1[0]);
                }

                // Id_in_KO keeps the record's id in the other database; the later search of
                // represented parties uses it.
                a.Id_in_KO = getRef("ABN_ID", null, list1, TYPE_NP);
                a.Kpp = getRef(null, "КПП", list1, TYPE_NP);
                a.Ogrn = getRef(null, "ExtInfo/OGRN", list1, TYPE_NP);
                a.Taxcode1 = getRef(null, "КодНО", list1, TYPE_NP);


                string WarrantNum = getRef(null, "WarrantNum", list1, "ПредстЛицо");
                string WarrantFromDate = getRef(null, "WarrantFromDate", list1, "ПредстЛицо");
                // The power-of-attorney text is built when either the number or the date is
                // present, so one of the two may be blank in the result.
                if (WarrantNum != "" || WarrantFromDate != "")
                {
                    a.PredstNaimDoc = String.Format("Доверенность № {0} от {1}", WarrantNum, WarrantFromDate);
                }

                if (!String.IsNullOrWhiteSpace(a.Taxcode1))
                {
                    // The tax office name is looked up in the other database's reference table by
                    // its code.
                    List<Dictionary<string, object>> data2 = sql2.ExecuteQuery(
                        String.Format("select ref_value from [reference] where REF_CATEGORY='AGENCIES' and ref_key='{0}'", escapeSql(a.Taxcode1)));
                    if (data2.Count > 0)
                    {
                        a.Taxcode1Name = data2[0]["ref_value".ToUpper()] as string;
                    }
                }

                // fieldName is set and wins over the empty xpath, so OKPO comes from ABN_CODE of
                // the "Респондент" record.
                a.Okpo = getRef("ABN_CODE", "", list1, "Респондент");
                a.PfrRegNom = getRef("ABN_CODE", null, list1, "Страхователь");
                // fieldName is empty, so this reads the KodУчасткаПФР node from the "Страхователь"
                // record's XML.
                a.PfrCodeTO = getRef("", "КодУчасткаПФР", list1, "Страхователь");
                a.FssRegNom = getRef("ABN_CODE", null, list1, "КлиентФСС");

                
                // The director and chief accountant rows are added to this list only when their
                // surname is not blank.
                var emplo = a.getListEmplo();

                string[] arr;
                arr = getGendir(list1);
                if (!String.IsNullOrWhiteSpace(arr[0]))
                    emplo.Add(arr);

                arr = getBuhgal(list1);
                if (!String.IsNullOrWhiteSpace(arr[0]))
                    emplo.Add(arr);

                // The organization name is always read from the first record in the list,
                // whichever type that record has.
                string naimOrg = list1[0]["ABN_NAME"] as string;
                // A 12-digit INN means an individual: the name goes into surname, first name and
                // patronymic from the director fields instead of Name.
                if (a.Inn.Length == 12)
                {
                    arr = getGendir(list1);
                    a.Fam = arr[0];
                    if (arr.Length > 1) a.Ima = arr[1];
                    if (arr.Length > 2) a.Otch = arr[2];
                }
                else
                {
                    a.Name = naimOrg;
                }

                return a;
            }
            catch (Exception ex)
            {
                // Any failure, a missing column or bad XML included, surfaces as this one generic
                // message.
                throw new Exception("Ошибка получения данных абонента из Комита Отчет!");
            }
        }

        /// <summary>
        /// Picks the first record whose ABN_TYPE matches type. For "НП", "ПредстЛицо" records also
        /// match, so a representative row can supply taxpayer fields. Returns an empty string,
        /// never null, when no record matches.
        /// </summary>
        private string getRef(string fieldName, string xpath, List<Dictionary<string, object>> list1, string type)
        {
            var l = new List<string>(); l.Add(type);
            if (type == TYPE_NP) l.Add("ПредстЛицо");
            // Records keep the order of list1, so the first matching record supplies the value.
            var l1 = list1.Where((a) => l.Contains(a["ABN_TYPE"] as String)).ToList();
            if (l1.Count == 0)
                return "";

            return getFromMap(fieldName, xpath, l1[0]);
        }

        /// <summary>
        /// A non-blank fieldName wins over xpath. The xpath is evaluated relative to the root of
        /// the XML stored in ABN_EXT_INFO; a missing or blank ABN_EXT_INFO or a missing node gives
        /// an empty string. Throws if both fieldName and xpath are blank, or if fieldName names an
        /// absent column.
        /// </summary>
        private string getFromMap(string fieldName, string xpath, Dictionary<string, object> map)
        {
            if (!String.IsNullOrWhiteSpace(fieldName))
            {
                // A named column must be present in the record, otherwise the indexer throws.
                return map[fieldName].ToString();
            }
            else if (!String.IsNullOrWhiteSpace(xpath))
            {
                string s = map["ABN_EXT_INFO"] as string;
                if (String.IsNullOrWhiteSpace(s)) return "";
                XmlDocument d = new XmlDocument();
                // Malformed XML throws here. getArrayOfKO_predsts then skips the record, and
                // getAbnFromRecord turns the error into its generic message.
                d.LoadXml(s);
                string ext = getExt(d);
                // The path is relative to the root element, so "ExtInfo/OGRN" means the OGRN child
                // of the root's ExtInfo child.
                var node = d.DocumentElement.SelectSingleNode(xpath);
                if (node == null) return "";
                return node.InnerText;
            }
            else throw new Exception("должно быть указано поле или xpath!");
        }

        private string[] getGendir(List<Dictionary<string, object>> list1)
        {
            // Row layout: surname, first name, patronymic, position, with the fifth slot left
            // null. ClonePredstavitel reads slots 0 to 2 in this layout.
            string[] arr = new string[5];
            string fam = getRef("", "ExtInfo/LastName1", list1, TYPE_NP);
            string ima = getRef("", "ExtInfo/FirstName1", list1, TYPE_NP);
            string otch = getRef("", "ExtInfo/MiddleName1", list1, TYPE_NP);
            arr[0] = fam;
            arr[1] = ima; arr[2] = otch;
            arr[3] = "Генеральный директор";
            return arr;
        }

        private string[] getBuhgal(List<Dictionary<string, object>> list1)
        {
            // Same five-slot layout as getGendir, filled from the accountant fields.
            string[] arr = new string[5];
            string fam = getRef("", "ExtInfo/LastNameBuh", list1, TYPE_NP);
            string ima = getRef("", "ExtInfo/FirstNameBuh", list1, TYPE_NP);
            string otch = getRef("", "ExtInfo/MiddleNameBuh", list1, TYPE_NP);
            arr[0] = fam;
            arr[1] = ima; arr[2] = otch;
            arr[3] = "Главный бухгалтер";
            return arr;
        }

        private string getExt(XmlDocument doc)
        {
            // Serializes the document into memory and decodes the bytes as UTF-8.
            MemoryStream s = new MemoryStream();
            doc.Save(s);
            Encoding e = Encoding.UTF8;
            return e.GetString(s.ToArray());
        }

        /// <summary>
        /// Throws when no direction has this abonent type. If the direction's text is not in the
        /// combo, the selection is left unchanged.
        /// </summary>
        private void setDirInComboByAbnType(string s)
        {
            var cb = cbDir1;
            // Only the first direction with this abonent type is used.
            var dri = engineLib.listDirs.Where((a) => a.AbnTypeKO == s).ToList();
            if (dri.Count == 0)
                throw new Exception("Не найдено направления типа " + s);
            for (int i = 0; i < cb.Items.Count; i++)
            {
                // Item texts come from getTextForCombo, so the combo must have been filled with
                // that getter for a match to occur.
                string s1 = (cb.Items[i] as ComboBoxItem).Content as string;
                if (dri[0].getTextForCombo() == s1)
                {
                    cb.SelectedIndex = i;
                    return;
                }
            }
        }

        private void selectLastDir()
        {
            // Works on cbDir and not cbDir1. A negative stored index selects item 0.
            if (cbDir.Items.Count > 0)
            {
                int i = 0;
                if (!(engineLib.settHelper.LastDirIndex < 0))
                    i = engineLib.settHelper.LastDirIndex;
                cbDir.SelectedIndex = i;
            }
        }

        private void selectLastForm()
        {
            if (cbDir.Items.Count > 0)
            {
                // The row whose text matches find is tried first, then find1. A grid with exactly
                // one row has it selected anyway.
                bool flag = gs.selectRowByText(find);
                if (!flag)
                    flag = gs.selectRowByText(find1);
                //select alone
                if(gs.Count==1)
                {
                    gs.selectRow(0);
                    flag = true;
                }

                // In quick mode a selected row opens at once, for editing when Edit is enabled and
                // as new otherwise.
                if (quick && flag)
                {
                    if (btnEdit.IsEnabled)
                    {
                        edit_Click(null, null);
                    }
                    else
                    {
                        new_Click(null, null);
                    }
                }
            }
        }

        private void offer()
        {
            bool ck = addAbn();
            // The toolbar is enabled only when an abonent was created.
            toolBar1.IsEnabled = ck;
        }

        /// <summary>
        /// With no local abonents, creating one is offered, and the toolbar stays disabled if that
        /// is declined.
        /// </summary>
        private void loadAbonents()
        {
            ComboBox cb = getComboWithAbonents(false);
            if (cb.Items.Count == 0)
            {
                offer();
                return;
            }
            // Makes current the abonent whose Id equals the stored LastAbnId. If none matches, no
            // abonent becomes current.
            findAbnById(cb);
        }

        private void loadSpans()
        {
        }
        #endregion


        private void setWinSize()
        {
            if (bigSize) return;
            // Width at 80% of the screen and height at 90% of the work area, then centred. bigSize
            // keeps this from running twice.
            CommonHelper.SetAlmostFullscreenWindowSize(this, 0.8);
            this.Height = SystemParameters.WorkArea.Height*0.9;
            setToCenter();
            bigSize = true;
        }

        private void setInitSize()
        {
            bigSize = false;
            // Compact 1024 by 150 layout with the panel removed.
            this.Width = 1024;
            this.Height = 150;
            showToolBars(false);
            grid2.Children.Clear();
            setToCenter();
        }

        private void setToCenter()
        {
            // The width is centred against the primary screen width and the height against the
            // work area. A width of 1536 on a 1920-pixel screen gives Left 192.
            double figWidth = SystemParameters.PrimaryScreenWidth - Width;
            double figHeight = SystemParameters.WorkArea.Height - Height;
            Left = figWidth / 2;
            Top = figHeight / 2;
        }


        private void setPicsForMainForm()
        {
            setPic(btnNew, "01_new.png");
            setPic(btnEdit, "edit.png");
            setPic(btnClone, "clone.png");
            setPic(btnClearHistory, "cancel.png");
            setPic(btnLoad, "fileimport.png");

            setPic(btnJournal, "contents.png");
            setPic(btnExit, "exit.png");

            setImg(imgAbonents, "identity.png");
            setPic(btnSettings,"configure.png");
        }

        private void setImg(Image img, string s)
        {
            var path = PanelNabivalka.getImgPath(s);
            // The images are looked up relative to FormProcGeneric's type, not this window's.
            Type t = typeof(FormProcGeneric);
            BitmapImage bi = CommonWpfLib.utils.CommonHelper.getBitmapImage(path, t);
            img.Source = bi;
        }

        private void setPic(Button b, string s)
        {
            Type t = typeof(FormProcGeneric);
            PanelNabivalka.setPic1(b, s, t);
            b.Margin = new Thickness(0, 0, 10, 0);
        }

        /// <summary>
        /// Any mismatch between the row count and the Periods enum rewrites the table: all rows are
        /// deleted and one is inserted per enum value.
        /// </summary>
        private void updatePeriodsInDB()
        {
            // Only the row count is compared. A table with the right number of rows but other
            // content is left as it is.
            var data = sql.ExecuteQuery("select per_id from [period]");
            var map = new Dictionary<int, string>();
            foreach (Periods pp in Enum.GetValues(typeof(Periods)))
                map.Add((int)pp, pp.ToString());
            // With five enum values and four rows, all rows are deleted and five are inserted.
            if (data.Count != map.Count)
            {
                engineLib.log("добавляем периоды в базу...");
                int n1 = sql.ExecuteNonQuery("delete from [period]");
                int n = 0;
                foreach (var pair in map)
                {
                    n = n + sql.ExecuteNonQuery("insert into [period] (per_id, per_name) values (@par1, @par2)",
                                                                  new object[] { pair.Key, pair.Value });
                }

                engineLib.log("добавлено периодов: " + n);
            }
        }

        private void restoreYear()
        {
            try
            {
                // Any exception is swallowed, and the year selection stays as it was.
                cbYear1.SelectedIndex = getYearIndexByText(engineLib.settHelper.year);
            }
            catch (Exception)
            {

            }
        }

        private void findAbnById(ComboBox cb)
        {
            foreach (Abonent u in cb.Items)
            {
                // Id is compared with the stored id; the first equal abonent becomes current.
                if (u.Id == engineLib.settHelper.LastAbnId)
                {
                    showCurrAbonent(u);
                    break;
                }
            }
        }

        /// <summary>
        /// A blank stored year means the current year; an unmatched year falls back to the last
        /// item.
        /// </summary>
        private int getYearIndexByText(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                s = DateTime.Now.Year.ToString();
            }

            for (int i = 0; i < cbYear1.Items.Count; i++)
            {
                if ((cbYear1.Items[i] as string) == s)
                {
                    return i;
                }
            }
            // A stored "2031" that is missing from a list ending at 2025 selects the last item.
            return cbYear1.Items.Count - 1;
        }

        #region saveSettings
        private int getIntFromNode(XmlDocument d, string tag)
        {
            // Throws when the tag is missing, because nu is null, or when its text is not an
            // integer.
            var nu = d.DocumentElement.SelectSingleNode(tag);
            return Int32.Parse(nu.InnerText);
        }

        /// <summary>
        /// An abonent without an Id throws at .Value, which is caught and logged, so no settings
        /// are saved.
        /// </summary>
        private void saveSettings()
        {
            try
            {
                int lastAbnId = -1;                
                if (abnCurr != null)
                {                    
                    lastAbnId = abnCurr.Id.Value;
                }
                engineLib.settHelper.LastAbnId = lastAbnId;
                // The direction index is stored only when the combo has items.
                if (cbDir1.Items.Count > 0)
                    engineLib.settHelper.LastDirIndex = cbDir1.SelectedIndex;
                engineLib.settHelper.PerIndex = cbPeriods1.SelectedIndex;
                // For string items, SelectedValue is the string itself.
                engineLib.settHelper.year = cbYear1.SelectedValue as String;
                set1.PerCatIndex = периодичность.SelectedIndex;
                // The category name is cleared, so restorePerCat finds nothing on the next run.
                engineLib.settHelper.PerCatName = "";
                var dg = this.getSelectedDir();

                // Writes the values to the file that initGraphics loaded, settings.xml in the CU
                // folder.
                engineLib.settHelper.save();
            }
            catch (Exception ex)
            {
                engineLib.log("не удалось сохранить настройки: " + ex.ToString());
            }
        }

        private string getPerCatText(int i)
        {
            // Item 0 is the plain string "любая" and has no PerCat tag, so it is answered without
            // getPerCatFromItem.
            if (i == 0) return PER_CAT_VSE;
            var pc = getPerCatFromItem(cbPerCats.Items[i]);
            return engineLib.verbosePerCat(pc);
        }

        private string getSelectedPerCatText()
        {
            return getPerCatText(cbPerCats.SelectedIndex);
        }

        private void writeInner(XmlTextWriter w, string tag, string text)
        {
            // Writes <tag>text</tag> at the writer's current position.
            w.WriteStartElement(tag);
            w.WriteString(text);
            w.WriteEndElement();
        }
        #endregion

        private void fore(Action<String> act, string[] arr)
        {
            // Calls act once for each string, in array order.
            foreach (string s in arr)
            {
                act.Invoke(s);
            }
        }


        

        /// <summary>
        /// Directions are ordered by ZIndex, one throwaway instance per comparison. Each item's Tag
        /// keeps its direction with the forms that belong to it.
        /// </summary>
        private void loadDirsToComboBox(ComboBox combo1, Dictionary<Type, List<ProcInfo>> map, Func<DirGeneric, string> getText)
        {
            combo1.Items.Clear();
            var list = new List<Type>();
            foreach (var pair in map)
            {
                list.Add(pair.Key);
            }
            list.Sort((t1,t2)=>
                {
                    // Activator needs a public parameterless constructor on every direction type.
                    var d1 = (DirGeneric)Activator.CreateInstance(t1);
                    var d2 = (DirGeneric)Activator.CreateInstance(t2);
                    return d1.ZIndex.CompareTo(d2.ZIndex);
                });
            foreach (Type t in list)
            {
                var item = new ComboBoxItem();
                DirGeneric d = (DirGeneric)Activator.CreateInstance(t);
                item.Content = getText(d);
                // DIR_KEEPER pairs the direction with its forms; getSelectedDir and
                // getListFromCurrentDirection read it back.
                item.Tag = new DIR_KEEPER() { Dir = d, ProcInfoList = map[t] };
                combo1.Items.Add(item);
            }
            // Lowering the flag lets the direction and category handlers run again.
            loadingDirs = false;
        }

        private void showFormListTitle(string s1)
        {
            string tit = "Список форм направления " + s1;
        }

        private ContextMenu getContextForGrid()
        {
            ContextMenu context = new ContextMenu();
            MenuItem m = new MenuItem();
            m.Header = "Периоды";
            // Shows the current processor's validity range and the combined range of all active
            // forms with the same file name.
            m.Click += (s, e) =>
            {
                FormInfo f1 = getFormInfoFromTable();
                if (f1 == null)
                {
                    engineLib.tell("не выбрано");
                }
                else
                {
                    var alls = new List<string>();
                    alls.Add("Текущий формат: " + f1.Proc.PeriodStart + " - " + f1.Proc.PeriodEnd);
                    var perPair = getWholePeriod(getSimularProcs(f1.ProcInfo));
                    alls.Add("Форма: " + perPair[0].ToString() + " - " + perPair[1].ToString());
                    engineLib.tell(String.Join("\r\n", alls.ToArray()));
                }
            };
            context.Items.Add(m);
            return context;
        }

        #region showdirs

        
        /// <summary>
        /// Column order is the direction's own headers, then name, order, note, calculation date,
        /// document kind, then any headers from addHdr; addValues must follow the same order. Rows
        /// are black when a .cu save file exists, red otherwise.
        /// </summary>
        private GridSort2 createGridForDirection(
            List<ProcInfo> list, Func<ProcInfo,bool> isGoodFormByFilter1, 
            Func<DirGeneric, string[], string[]> addHdr, Func<ProcInfo, string[], string[]> addValues)
        {
            // list must not be empty; its first element supplies the direction and its headers.
            var dir = list[0].Dir;
            string[] gridHeaders;
            gridHeaders = dir.getOriginalHeaders();
            gridHeaders = addElement(gridHeaders, dir.HDR_NAIMENOVANIE);
            gridHeaders = addElement(gridHeaders, dir.HDR_PRIKAZ);
            gridHeaders = addElement(gridHeaders, dir.HDR_PRIM);
            gridHeaders = addElement(gridHeaders, dir.HDR_DATA_RASCHETA);
            gridHeaders = addElement(gridHeaders, dir.HDR_VID_DOCUMENTA);
            if(addHdr!=null)
                gridHeaders = addHdr(dir, gridHeaders);
            
            GridSort2 gs1 =    new GridSort2(gridHeaders, dir);
            
            // Exceptions raised inside the grid are reported through engineLib.runEx.
            gs1.OnException += (ex) =>
            {
                engineLib.runEx(ex);
            };
            gs1.MouseDoubleClick += gs1_MouseDoubleClick;
            gs1.CanSort = true;
            gs1.getSelectedBrushDel += gs_getSelectedBrushDel;
            // The direction applies its own column settings before the widths below.
            list[0].Dir.setColumns(gs1);


            GridLength add = grid025;
            GridLength add1 = new GridLength(0.35, GridUnitType.Star);
            gs1.setColumnWidthByHeaderName(dir.HDR_VID_DOCUMENTA, add);
            gs1.setColumnWidthByHeaderName(dir.HDR_PRIM, add);
            gs1.setColumnWidthByHeaderName(dir.HDR_PRIKAZ, add1);
            gs1.setColumnWidthByHeaderName(dir.HDR_DATA_RASCHETA, add);
            //"Наименование документа" 
            int colInd = gs1.getColIndexByHeaderName(dir.HDR_NAIMENOVANIE);
            gs1.ColumnDefinitions[colInd].MinWidth = 150;
            
            gs1.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            gs1.OnRowClick += gs_OnRowClick;
            int i1 = 0;
            var d00 = DateTime.Now;
            engineLib.log("загружаем формы в таблицу...");
            int i2 = 0;
            foreach (var pro in list)            
            {
                FormInfo f = pro.FormInfo;
                if (f == null)
                {
                    log("отсутствует FormInfo: " + pro.getIdentifier());
                }
                else
                {
                    this.setFullPath(f);
                    string path = f.FilePath;
                    // Periods are reset before the filter tests them.
                    pro.resetPeriods();
                    if (!isGoodFormByFilter1(pro)) continue;

                    i2++;
                    Brush bru = Brushes.Red;
                    // Links the FormInfo back to this ProcInfo before the save path is built from
                    // it.
                    f.ProcInfo = pro;
                    string textSave = getFullFilename(f.ProcInfo) + ".cu";
                    if (File.Exists(textSave))
                    {
                        bru = Brushes.Black;
                        
                    }
                    int ii2 = f.getLastCorr();

                    // A last correction above CorrMax is ignored and Corr is left as it was.
                    if (ii2 > f.CorrMax)
                    {

                    }
                    else
                    {
                        f.Corr = ii2;
                    }

                    var dal = f.getLastDate();
                    var date1 = dal.ToString();
                    
                    setFullPath(f);
                    // The direction's own cells come first, in the same order as
                    // getOriginalHeaders.
                    string[] arr = pro.Dir.getFormItems(pro);


                    string printFn = "";
                    // Dev mode appends the form file name, and for Rosstat forms also idp_verb, to
                    // the title.
                    if (engineLib.IsDevMode)
                    {
                        printFn = " " + pro.getFormFilename();
                        if(pro is ProcInfoRosstat)
                        {
                            printFn = printFn + " " + (pro as ProcInfoRosstat).idp_verb();
                        }
                    }

                    string fty = pro.FormTitle;
                    if (fty != null)
                    {
                        fty = fty.Trim();
                        // Titles that span several lines are joined into one line.
                        if (fty.Contains("\r\n"))
                        {
                            fty = fty.Replace("\r\n", " ");
                        }
                    }
                    arr = addElement(arr, fty + printFn);
                    string prikaz = pro.getPrikaz();
                    arr = addElement(arr, prikaz);
                    string dff = pro.getPrim();
                    arr = addElement(arr, dff);
                    arr = addElement(arr, date1);
                    // Blank cell for the document kind column; the correction combo is placed
                    // there below.
                    arr = addElement(arr, "");
                    if(addValues!=null)
                        arr = addValues( pro, arr);

                    gs1.addValues(arr, bru);


                    ComboBox c = new ComboBox();

                    // The combo lists the form's corrections and is enabled only when there is
                    // more than one choice.
                    f.fillCombo(c);
                    i1++;
                    c.IsEnabled = c.Items.Count > 1;
                    c.VerticalAlignment = VerticalAlignment.Center;
                    
                    // The combo goes into the row just added, the last RowDefinition.
                    gs1.setElementByHeaderName(c, dir.HDR_VID_DOCUMENTA, gs1.RowDefinitions.Count - 1);
                    c.SelectionChanged += cb1_SelectionChanged;

                    // The row's Tag carries the FormInfo that getFormInfoFromTable reads.
                    gs1.RowDefinitions[gs1.RowDefinitions.Count - 1].Tag = f;
                }
            }
            gs1.reloadListFast();
            engineLib.log("загружено в таблицу " + i2 + ", " + (DateTime.Now - d00));
                      


            return gs1;
        }

        private void gs1_MouseDoubleClick(int obj)
        {
            FormInfo f = getFormInfoFromTable();
            List<int> l = f.getCorrsList();
            // A form without saved corrections opens as new, otherwise for editing.
            if (l == null || l.Count == 0)
            {
                new_Click(null, null);
            }
            else
                edit_Click(null, null);
        }

        private void runList(List<WpfFormsLib.classes.procInfos.ProcInfo> list)
        {
            if (list.Count == 0)
            {
                engineLib.tell("Нет форм по этому направлению!");
                return;
            }
            toolBarMainEnability(false);
            // Forms are reloaded from the database, so corrections and dates are current. With no
            // forms, the method stops and leaves the list as it was.
            int n = loadFormsFromDB();
            if (n == 0) return;
            
           
            showFormListTitle(list[0].Dir.Title);
            // gs is replaced by an empty grid that holds only the direction; runForm1 later reads
            // its SortInfo.
            gs = new GridSort2(new string[] { "" }, list[0].Dir);
            // Any open form panel is removed and the list is shown instead.
            grid2.Children.Clear();
            showPAnels(true);                    

            var procList = getListFromCurrentDirection();

                  
            // Only forms that pass isGoodFormByFilter for the selected year and period are listed.
            loadFormsToListView(listView1, procList, ref lastCol, isGoodFormByFilter);


            showFormsCount();
            
            // The form opened last is selected again, if it is still listed.
            findLastForm();
            panelSearch1.run();
        }
        #endregion


        private Style getStyle1()
        {
            // FindResource throws when no resource has the key "dirStyle1".
            var c1 = this.FindResource("dirStyle1");
            return (Style)c1;
        }

        private Brush gs_getSelectedBrushDel()
        {
            // Vertical gradient, darker green at the top and bottom and pale in the middle. A new
            // brush is made on each call.
            Color col1 = Color.FromArgb(255, 128, 200, 128);
            Color col2 = Color.FromArgb(255, 225, 255, 225);
            LinearGradientBrush brush = new LinearGradientBrush()
            {
                EndPoint = new Point(0, 1),
                StartPoint = new Point(0, 0),
                GradientStops =
            {
                new GradientStop { Color = col1, Offset = 0 },
                new GradientStop { Color = col2, Offset = 0.5 },
                new GradientStop { Color = col1, Offset = 1 }
            }
            };
            return brush;
        }

        private string getFullFilename(ProcInfo Proc)
        {
            string s = Proc.Dir.getSubFolderOfForms();
            // Gives <CU>\doc\<direction subfolder>\<form file name>.
            return Path.Combine(DirWithFormsFullPath,  s, Proc.getFormFilename());
        }

        private void setFullPath(FormInfo fi)
        {
            fi.FilePath = getFullFilename(fi.ProcInfo);
        }


        private void showToolBars(bool en)
        {
            Visibility v = en ? Visibility.Visible : Visibility.Collapsed;
        }


        private void cb1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox c1 = sender as ComboBox;

            // The combo's row index is one higher than the index selectRow takes, the same offset
            // Window_KeyDown uses.
            int i = gs.getRowIndByCombo(c1);
            gs.selectRow(i - 1);

            var f1 = getFormInfoFromTable();

            string s = (c1.SelectedItem as string);
            // The result of getCorrOnlyDigit must parse as an int, otherwise Parse throws.
            s = GridSort2.getCorrOnlyDigit(s);
            int ii = Int32.Parse(s);

            // Switching the correction also updates the calculation date shown in the same row.
            f1.Corr = ii;
            var dt1x = f1.getLastDate();

            var tb1 = gs.getElementByHeaderName(f1.ProcInfo.Dir.HDR_DATA_RASCHETA, gs.RowCurrent) as TextBlock;
            tb1.Text = dt1x.ToString();
        }

        private void gs_OnRowClick(int obj)
        {
            rowIndexLast = gs.RowCurrent;
            
            // Column 0 holds the first of the direction's own headers.
            okudCurr = gs.getValueByColIndex(0);

            var ff = getFormInfoFromTable();

            setToolBarsDependOfCurFormInfo(ff);
        }

        /// <summary>
        /// Edit and delete need saved corrections. Copy also needs more than one available period
        /// or a single primary-documents period. Once saved, New is allowed only when the direction
        /// permits corrections.
        /// </summary>
        private void setToolBarsDependOfCurFormInfo(FormInfo fi)
        {
            // Silent check: without a current abonent the buttons stay as they are.
            var ck1 = getSelectedAbn(true) != null;

            if (fi != null && ck1)
            {
                // All buttons are enabled first, then narrowed by the rules below.
                toolBarMainEnability(true);
                PanelNabivalka.setButtEnab(btnEdit, fi.IsHasCorr);
                var pears = fi.Proc.getAvailablePeriods();
                bool isMul = pears.Count > 1;
                // One period of category none counts as copyable; a single quarterly period does
                // not.
                bool isSinglePrimary = pears.Count == 1 && pears[0].Cat == PerCat.none;
                bool canBeCopied = isMul ? true : isSinglePrimary;
                PanelNabivalka.setButtEnab(btnClone, fi.IsHasCorr && canBeCopied);

                bool isExist = fi.IsHasCorr;
                PanelNabivalka.setButtEnab(btnClearHistory, isExist);

                // Without saved corrections, New stays enabled from the general enable above.
                if (isExist)
                {
                    PanelNabivalka.setButtEnab(btnNew, fi.Proc.Dir.canBeCorrected);
                }
            }
        }

        private string[] addElement(string[] sarr, string el)
        {
            // Copies into a new array one element longer, so each append copies the whole array.
            var l = new List<string>(sarr);
            l.Add(el);
            return l.ToArray();
        }


        private void lvi_MouseDoubleClick(object s, MouseButtonEventArgs e)
        {
           
        }

        private string getSelectedYear()
        {
            // Needs a selected year.
            return cbYear1.SelectedItem.ToString();
        }



        /// <summary>
        /// getCorr decides the correction number. CORR_CANCEL tells the user and stops, and
        /// CORR_DONTRUN stops silently. When the number already has saved history, it is stored as
        /// the last correction before the form opens.
        /// </summary>
        private void runForm1(FormInfo fi, FormProcGeneric proc, Func<FormInfo,int> getCorr)
        {
            try
            {
                // A document left by an earlier import is cleared, so a form opened here does not
                // receive it.
                fi.DocXml = null;
                // Year and period are set on the FormInfo before getCorr runs.
                fi.Year = getSelectedYear();
                fi.PeriodOnForm = getSelectedPeriodInfo();
                int c = getCorr(fi);
                if (c == CORR_CANCEL)
                {
                    engineLib.tell("Первичная корректировка уже сохранялась. Введите корректировку или удалите все!");
                    return;
                }
                if (c == CORR_DONTRUN) return;
                fi.Corr = c;

                // The wait cursor is restored in finally, also when opening fails.
                Cursor = Cursors.Wait;
                var l1 = fi.getCorrsList();
                if(l1!=null && l1.Contains(fi.Corr))
                    fi.SaveCorrLast();
                // gs is assigned only in runList, so this needs runList to have run first.
                si = gs.SortInfo;
                lastFormIdeny = fi.ProcInfo.getIdentifier();
                start(proc);
            }
            catch (Exception ex)
            {
                this.runEx(ex);
            }
            finally
            {
                Cursor = Cursors.Arrow;
            }
        }

        private void saveKorrlast(int c)
        {
        }

        private void loadPeriods()
        {
            // Fills the older cbYear and cbPeriods combos. Each item's Tag is a Periods value, and
            // the second text from verbosePeriod is shown.
            engineLib.loadYears(cbYear);
            foreach (Periods p1 in Enum.GetValues(typeof(Periods)))
            {
                ComboBoxItem i = new ComboBoxItem();
                i.Tag = p1;
                i.Content = engineLib.verbosePeriod((int)p1)[1];
                cbPeriods.Items.Add(i);
            }
            cbPeriods.SelectedIndex = 0;
        }

        private void setListBox()
        {

        }


        private string getConnStr()
        {
            string confPath1 = Path.Combine(engineLib.getFull_CU_pathOnly(), "conn.txt");
            if (!File.Exists(confPath1))
                throw new Exception("не найден файл подключения: " + confPath1);
            var arr = File.ReadAllLines(confPath1);
            // Only the first line of conn.txt is used; an empty file throws.
            return arr[0];
        }


        /// <summary>
        /// Rebuilds listFormInfo from non-deleted forms, skipping names the reference file lacks.
        /// History rows are grouped by form id and limited to the current abonent. Without an
        /// abonent, history of all abonents is read and lastcorr is empty. Throws when no period is
        /// selected.
        /// </summary>
        private int loadFormsFromDB()
        {
            engineLib.log("Начинаем загрузку форм...");
            var perinf = getSelectedPeriodInfo();
            var abn1 = getSelectedAbn(true);
            engineLib.log("текущий абонент: " + (abn1 == null ? "NULL" : abn1.ToString()));
            var d1 = DateTime.Now;
            listFormInfo = new List<FormInfo>();
            string sql1 = "select * from form where form_delete_date is null";

            string f0 = " 1=1 ";
            // For abonent 12 the history condition is " fh_abn_id=12"; without an abonent it is
            // the always-true " 1=1 ".
            if (abn1 != null) f0 = " fh_abn_id=" + abn1.Id.ToString();
            string per1 = perinf.getFull();
            string sql11 = string.Format("select * from history where {0} and fh_date_delete is null ", f0);

            log("получаем формы: " + sql1);
            var data1 = sql.ExecuteQuery(sql1);
            var data2 = sql.ExecuteQuery(sql11);
            List<Dictionary<String, object>> data3 = new List<Dictionary<String, object>>();
            if (abn1 != null)
            {
                string sqlLast = "select * from lastcorr where corr_abn_id=" + abn1.Id.ToString();
                data3 = sql.ExecuteQuery(sqlLast);
            }
            var map = new Dictionary<int, List<Dictionary<String, object>>>();
            foreach (Dictionary<String, object> a in data2)
            {
                // The column keys are upper-case, hence ToUpper on the name.
                int id = (int)a["fh_form_id".ToUpper()];
                // History rows are grouped by form id, so each FormInfo receives only its own
                // rows.
                if (map.ContainsKey(id))
                {
                    map[id].Add(a);
                }
                else
                {
                    List<Dictionary<string, Object>> l = new List<Dictionary<string, object>>();
                    l.Add(a);
                    map.Add(id, l);
                }
            }

            foreach (Dictionary<String, object> rec in data1)
            {

                var h1 = rec;
                string name = h1["FORM_NAME"] as string;                                                

                // This check is skipped when refHelper is null, but the next lines call refHelper
                // anyway.
                if (refHelper!=null && !refHelper.isFormExist(name)) continue;

                int fid = (int)h1["FORM_ID"];
                List<Dictionary<String, object>> prips = null;
                if (map.ContainsKey(fid)) prips = map[fid];
                // The first ProcInfo with this name is used.
                ProcInfo pi = refHelper.getProcsById(name)[0];
                var list1 = pi.getAvailablePeriods();
                int? abnId=null;
                if (abn1 != null) abnId = abn1.Id;
                // isAv is true when the form has at least one available period.
                bool isAv = list1.Count > 0;
                FormInfo fi = new FormInfo(h1, sql, data3, prips,abnId, perinf, isAv);
                // ProcInfo and FormInfo are linked both ways; the list view and the grid rely on
                // pro.FormInfo.
                pi.setFormInfo(fi);
                fi.ProcInfo = pi;
                
                listFormInfo.Add(fi);
            }
            engineLib.log("Закончили загрузку форм..., " + (DateTime.Now - d1).ToString());
            return listFormInfo.Count;
        }

        private ComboBox getComboWithKUabonents(bool withDeleted = false)
        {
            // Used as a factory by WinAbnSelect in manageAbonents_Click.
            ComboBox c = new ComboBox();
            loadAbonentsToCombo(c, withDeleted);
            return c;
        }

        private void loadAbonentsToCombo(ComboBox cbAbonents1, bool withDeleted)
        {
            loadAbonentsToCombo(sql, cbAbonents1, withDeleted);
        }


        private static void loadAbonentsToCombo(DinamicSQLGeneric sqlLocal, ComboBox cbAbonents1, bool withDeleted)
        {
            engineLib.loadAbonentsToCombo(sqlLocal, cbAbonents1, withDeleted);
        }

        /// <summary>
        /// currAbnId is an abonent Id but is used as a list index; an out-of-range value falls back
        /// to index 0.
        /// </summary>
        private void loadAbonentsFromDB(ComboBox cbAbonents1, bool with)
        {
            this.loadAbonentsToCombo(cbAbonents1, with);
            if (cbAbonents1.Items.Count > 0)
            {
                if (currAbnId != -1)
                {
                    try
                    {
                        cbAbonents1.SelectedIndex = currAbnId;
                    }
                    catch (Exception)
                    {
                        cbAbonents1.SelectedIndex = 0;
                    }
                }
                else cbAbonents1.SelectedIndex = 0;
            }

        }

        #region loadproc
        private bool isFormExistInbase(string formName)
        {
            // Exact, case-sensitive match on the form name.
            foreach (FormInfo f in listFormInfo)
            {
                if (formName == f.Name) return true;
            }
            return false;
        }

        private void addFormToBase(ProcInfo proc1, DinamicSQLGeneric sql)
        {
            string ident = proc1.getIdentifier();
            engineLib.log("добавляем в базу форму [" + ident + "]");

            // Stores the name, the direction's type name and getdate(); year and delete date stay
            // NULL. Example values: ('abc', NULL, 'DirFns', getdate(), NULL).
            string sql1 = "insert into [form] \r\n([form_NAME],[form_year],[form_direction],[form_create_date],[form_delete_date])\r\nvalues ('{0}', NULL,  '{1}', getdate(), NULL )";
            var dirType = proc1.getDirection();
            sql1 = string.Format(sql1, escapeSql(ident), dirType.GetType().Name);

            int n = sql.ExecuteNonQuery(sql1);
            engineLib.log("добавлено: " + n);
        }

        private string DirWithFormsFullPath
        {
            get
            {
                // Returns the doc folder under the CU path.
                string based = engineLib.getFull_CU_pathOnly();
                string s = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "doc");
                s = Path.Combine(based, "doc");
                return s;
            }
        }

        private void loadProcessors()
        {
        }              


        /// <summary>
        /// Every ProcInfo from the reference file whose identifier is not already among the loaded
        /// form names is inserted. Returns the number inserted.
        /// </summary>
        private int loadFormsToDB()
        {
            log("добавляем недостающие формы в базу...");
            // Every form described in the reference file is checked against the loaded form names.
            var ll = getProcList();
            int n = 0;
            foreach (ProcInfo pr in ll)
            {


                string s = pr.getIdentifier();
                var ck = isFormExistInbase(s);
                if (!ck)
                {
                    log("добавляем " + s);
                    addFormToBase(pr, sql);
                    n++;
                }
            }
            log("добавлено в базу: " + n);
            return n;
        }

        private List<ProcInfo> getProcList()
        {
            return refHelper.getProcInfoList();
        }

        /// <summary>
        /// для комбобокса
        /// </summary>
        private Dictionary<Type, List<ProcInfo>> loadDirections1()
        {
            Dictionary<Type, List<ProcInfo>> map = new Dictionary<Type, List<ProcInfo>>();

            var ll = getProcList();

            // Groups the forms by the direction's runtime type and keeps reference-file order
            // within each group.
            foreach (ProcInfo proc in ll)
            {
                Type t1 = proc.Dir.GetType();
                if (map.ContainsKey(t1))
                    map[t1].Add(proc);
                else
                {
                    List<ProcInfo> l = new List<ProcInfo>();
                    l.Add(proc);
                    Type t = proc.Dir.GetType();
                    map.Add(t, l);
                }
            }

            return map;
        }
        #endregion

        private Periods getSelectedPeriodOld()
        {
            // Throws when nothing is selected in the older period combo.
            if (cbPeriods.SelectedItem==null) throw new Exception("Не выбран период");
            return (Periods)(cbPeriods.SelectedItem as ComboBoxItem).Tag;
        }

        /// <summary>
        /// When the period combo is disabled, periodicity "all documents" is in effect, and the
        /// fixed period "ВсеДокументы", number 1, stands for everything.
        /// </summary>
        private PeriodItem getSelectedPeriod(bool cry = true)
        {
            // With cry false, a missing selection returns null instead of throwing.
            if (cbPeriods1.SelectedItem == null)
            {
                if (cry) throw new Exception("Не выбран период");
                else return null;
            }
            else
            if (!cbPeriods1.IsEnabled)
            {
                return PeriodItem.getPeriodItem(PerCat.none, 1);
            }
            return cbPeriods1.SelectedItem as PeriodItem;
        }

        private int getSelectedYearInt()
        {
            // The selected year text must parse as an int.
            string s = getSelectedYear();
            return Int32.Parse(s);
        }

        /// <summary>
        /// The selected year text must parse as an int, otherwise this throws.
        /// </summary>
        private PeriodInfo getSelectedPeriodInfo()
        {
            var pi = getSelectedPeriod();

            string s = cbYear1.SelectedValue as string;
            int a = Int32.Parse(s);
            return new PeriodInfo(pi, a);
        }



        /// <summary>
        /// A form passes when it is active, its validity range contains the selected year and
        /// period, and it supports the selected period.
        /// </summary>
        private bool isGoodFormByFilter(ProcInfo proc)
        {

            if (!proc.IsActive()) return false;

            PeriodInfo pinf = getSelectedPeriodInfo();
            // Example: a form valid from 2019 Q1 to 2021 Q4 with 2022 Q1 selected makes b2 true
            // and is rejected.
            bool b1 = pinf < proc.PeriodStart;
            bool b2 = pinf > proc.PeriodEnd;
            if (b1 || b2)
                return false;

            var p = getSelectedPeriod();

            return proc.IsPeriodExist(p);
        }

        private string version1
        {
            // Shared with engineLib, so the About window and the log show the same version.
            get { return engineLib.VerProg; }
            set { engineLib.VerProg = value; }
        }
        private void showTitle(string s)
        {
            // Example: "<program>, версия: <version> - [<name> <INN>]".
            this.Title = engineLib.getProgName() + ", версия: " + version1;
            if (!string.IsNullOrWhiteSpace(s))
                this.Title = this.Title + " - " + s;
        }

        private PanelNabivalka getPanelFull(FormProcGeneric pro)
        {
            // Without an abonent the user is told and null is returned, so nothing opens.
            var abn = getSelectedAbn();
            if (abn == null)
                return null;
            // The abonent's XML data is loaded before the panel is built around it.
            abn.initViaXml();
            return new PanelNabivalka(pro, abn);
        }



        private PanelNabivalka getPanelNabivalka()
        {
            // A panel is returned only when grid2 holds exactly one child and that child is a
            // PanelNabivalka.
            if (grid2.Children.Count == 1 && grid2.Children[0] is PanelNabivalka)
                return grid2.Children[0] as PanelNabivalka;
            return null;
        }
        
        /// <summary>
        /// The panel takes the whole window. On close it flips isEditForm back and reloads the
        /// list, so the rows reflect what was saved.
        /// </summary>
        private void start(FormProcGeneric pro, bool autocalc=false)
        {
            Action<PanelNabivalka, bool> cl = null;
            try
            {
                engineLib.log("начали start");
                var panel = getPanelFull(pro);
                // No abonent means no panel and nothing opens.
                if (panel == null) return;

                panel.OnTabLoad += (p) =>
                {
                };
               
                grid2.Children.Clear();
                // The panel replaces whatever grid2 held.
                grid2.Children.Add(panel);
                int n = grid2.Children.Count;

                
                isEditForm = true;

                // cl is null here, so a new handler is created on each call; the ?? only caches it
                // in the local.
                panel.OnCloseForm += cl ?? (cl = new Action<PanelNabivalka, bool>((p, b) =>
                    {
                        isEditForm = false;
                        refreshList();
                    }));

                // Hides the list and shows grid2.
                showPAnels(false);
                engineLib.log("закончили start");
            }
            catch (Exception ex)
            {
                runEx(ex);
            }            
        }

        private bool isEditForm = false;
        private void showPAnels(bool isListForms)
        {
            Visibility v = isListForms ? Visibility.Visible : Visibility.Collapsed;
            // panelUpper, with the combos, is shown only with the list.
            panelUpper.Visibility = v;

            bool en1 = !isListForms;
            // The abonent menu items are disabled while a form is open.
            foreach (MenuItem mi in menuAbonents.Items)
            {
                mi.IsEnabled = !en1;
            }

            if (isListForms)
            {
                gridLV.Visibility = System.Windows.Visibility.Visible;
                grid2.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                gridLV.Visibility = System.Windows.Visibility.Collapsed;
                grid2.Visibility = System.Windows.Visibility.Visible;
            }

        }

        private void runEx(Exception ex)
        {
            engineLib.runEx(ex);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            setListBox();
        }           

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            refreshList();
        }

        private PeriodItem periodLast = null;
        /// <summary>
        /// Index 0, "любая", stands for all categories, so every category's periods are listed.
        /// Only in that mode is the previously selected period kept by name and number.
        /// </summary>
        private void reloadPeriods()
        {
            // Handlers can fire while the direction combos are rebuilt; the flag makes them wait.
            if (loadingDirs) return;
            if (cbPerCats.SelectedItem == null)//если пераводим файлы по кнопке
                return;

            var list1 = new List<PerCat>();

            if (cbPerCats.SelectedIndex == 0)//все
            {
                for (int i=1;i<cbPerCats.Items.Count;i++)
                {
                    PerCat pc = getPerCatFromItem(cbPerCats.Items[i]);
                    list1.Add(pc);
                }                
            }
            else
            {
                var pc = getPerCatFromItem(cbPerCats.SelectedItem);
                list1.Add(pc);
            }
            cbPeriods.Items.Clear();
            var dg = getSelectedDir();
            int year = getSelectedYearInt();
            // Weeks are recalculated for the selected year before the week periods are listed.
            PeriodItem.recalcWeeks(year);
            foreach (var pe1 in list1)
            {
                // Map must contain every listed category, otherwise the lookup throws.
                List<PeriodItem> l1 = PeriodItem.Map[pe1];
                for (int i = 0; i < l1.Count; i++)
                {
                    // Each period is told the current direction before it is shown.
                    l1[i].setCurrDir(dg);                    
                    cbPeriods.Items.Add(l1[i]);
                }
            }
            int ind1 = 0;
            if (cbPerCats.SelectedIndex == 0 && periodLast != null)
            {
                ind1 = findIndexInPeriodsList(periodLast);
            }
            // ind1 is 0 unless the "любая" mode found the remembered period.
            if (cbPeriods.Items.Count > 0)
                cbPeriods.SelectedIndex = ind1;
        }

        /// <summary>
        /// по name и номеру
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private int findIndexInPeriodsList(PeriodItem item)
        {
            for (int i = 0; i < cbPeriods.Items.Count; i++)
            {
                PeriodItem pi1 = cbPeriods.Items[i] as PeriodItem;
                if (pi1.compareWith(item))
                {
                    return i;
                }
            }
            // 0 when no period matches, the same as no remembered period.
            return 0;
        }

        private PerCat getPerCatFromItem(object o)
        {
            ComboBoxItem c0 = o as ComboBoxItem;
            // A string item such as "любая" has no PerCat tag, so this cast fails on it.
            return (PerCat)c0.Tag;
        }

        /// <summary>
        /// Skipped while loading, because the combos fire selection events while their lists are
        /// still being changed.
        /// </summary>
        private void refreshList()
        {
            if (isLoadingProg) //если рояв даситься оконьная форма кидается exception из-за смены папок и списков
            {
                return;
            }
            try
            {
                // Uses the forms of the selected direction, so cbDir1 needs a selection.
                var li = getListFromCurrentDirection();
                runList(li);
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        private List<ProcInfo> getListFromCurrentDirection()
        {
            // Throws when cbDir1 has no selection.
            DIR_KEEPER dk = (DIR_KEEPER)(cbDir1.SelectedItem as ComboBoxItem).Tag;
            return dk.ProcInfoList;
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {

        }

        private void references_Click(object sender, RoutedEventArgs e)
        {
            WinRefEditor w = new WinRefEditor(sql);
            var ck1 = w.ShowDialog();
            if (ck1 == true)
            {
                // Changes are written to the database only when the editor is confirmed.
                w.updateToDb();
            }
        }


        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // Adds a fixed test organization to the local database on each click.
            Abonent ab = new Abonent(new WpfFormsLib.classes.nabivalka.dirs.DirFns());
            ab.NaimOrg = "Тестовый юрик";
            ab.Inn = "7725000900";

            ab.addToDb(sql);
        }

        private Abonent getSelectedAbn(bool silent=false)
        {
            if (abnCurr == null)
            {
                // In silent mode the missing abonent is only returned as null.
                if(!silent)
                engineLib.tell("Не выбран абонент!");
                return null;
            }
            return abnCurr;
        }


        private bool addAbn()
        {
            var w = new WinOrganiz();
            w.setVisualActions();
            // On OK the abonent is saved, made current and the list refreshed; the result tells
            // whether that happened.
            var result1 = w.ShowDialog();
            if (result1 == true)
            {
                var aa = w.getAbonent();
                addAbonentToDB(aa);
                refreshList();
                return true;
            }
            return false;
        }

        private void addAbonentToDB(Abonent a)
        {
            // addToDb returns the new database id, which becomes the abonent's Id before it is
            // shown.
            int id = a.addToDb(sql);
            a.Id = id;
            showCurrAbonent(a);
            engineLib.log("новый добавленный абонент: " + a);
        }

        private void manageAbonents_Click(object sender, RoutedEventArgs e)
        {
            // The selector gets the abonent loader, the add callback and activateAbonent for
            // making a choice current.
            WinAbnSelect w = new WinAbnSelect(getComboWithKUabonents, addAbn, sql, true, activateAbonent);
            var n = w.ShowDialog();
            if (n == true)
            {
                
            }
        }

        private void editAbonent_Click(object sender, RoutedEventArgs e)
        {
            var a = getSelectedAbn();
            if (a == null) return;

            // editAbn returns null when editing is cancelled, and then nothing changes.
            var a1 = WinOrganiz.editAbn(a, sql, this);
            if (a1 != null)
            {
                var s = a1.xml;
                showCurrAbonent(a1);
                refreshList();
            }
        }

        private void showCurrAbonent(Abonent abn)
        {
            abnCurr = abn;
            // Id.Value throws when the abonent has no database Id, so only saved abonents can
            // become current.
            currAbnId = abn.Id.Value;            
            showTitle(string.Format("[{0} {1}]", abn.Name, abn.Inn));
        }


        private ComboBox getComboWithAbonents(bool withDel)
        {
            ComboBox c = new ComboBox();
            loadAbonentsFromDB(c, withDel);
            return c;
        }

        private void activateAbonent(Abonent a)
        {
            // Making an abonent current reloads the forms for that abonent.
            showCurrAbonent(a);
            refreshList();
        }

        private void btnSelectAbonent_Click(object sender, RoutedEventArgs e)
        {
            WinAbnSelect w = new WinAbnSelect(getComboWithAbonents, addAbn, sql, false);
            var n = w.ShowDialog();
            if (n == true)
            {
                Abonent a = w.getAbonent();
                activateAbonent(a);
            }
        }


        /// <summary>
        /// Closing is cancelled when the open form has changes and its close prompt returns false.
        /// Settings are saved only when closing goes ahead.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (isEditForm)
            {
                bool ck = false;
                var p = getPanelNabivalka();
                if (p != null && p.IsMody)
                {
                    ck = p.close_panel_Click(null, null);
                    if (ck == false)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            saveSettings();
            engineLib.log("******* работа программы завершена *******");
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {

        }

        
       
        private void cbPeriods_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both period combos' handlers just refresh the list.
            refreshList();
        }

        private void cbYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // periodLast is cleared, so reloadPeriods starts at index 0; the old index is then put
            // back while loadingDirs is raised.
            periodLast = null;

            int ind1 = cbPeriods.SelectedIndex;
            reloadPeriods();
            loadingDirs = true;
            cbPeriods.SelectedIndex = ind1;
            loadingDirs = false;
            refreshList();
        }

        private FormInfo getFormInfoFromTable()
        {
            // Returns null when no row is current or its Tag is not a FormInfo.
            if (gs.RowCurrent == -1) return null;
            var fi = gs.RowDefinitions[gs.RowCurrent].Tag as FormInfo;
            if (fi == null) return null;
            // The correction is read from the row's combo, so the FormInfo matches what the row
            // shows.
            fi.Corr = gs.getCorrFromRow(gs.RowCurrent);
            fi.rowCurrent = gs.RowCurrent;
            return fi;
        }

        private bool testRealizingXml(FormProcGeneric pro)
        {
            // Forms whose processor cannot load from XML cannot be edited or given a new
            // correction.
            bool ck = pro.isCanLoad();
            if (!ck)
            {
                engineLib.tell("Для этого файла не реализована загрузка из XML!");
                return false;
            }
            return true;
        }

        private void new_Click(object sender, RoutedEventArgs e)
        {
            // runCurrentForm passes the selected FormInfo, or tells the user that none is
            // selected.
            runCurrentForm(fi =>
            {
                new1(fi);
                return;
            });
        }

        /// <summary>
        /// A form with a saved date asks for a new correction number, defaulting to the highest
        /// plus one and capped at 999. A never-saved form opens as primary, 0, optionally after a
        /// pre-open dialog; cancelling that dialog gives CORR_DONTRUN.
        /// </summary>
        private void new1(FormInfo fi1)
        {
            try
            {
                FormProcGeneric pro = fi1.createProcessor();
                runForm1(fi1, pro,fi=>
                    {
                        int corr;
                        if (fi.getLastDate().HasValue)
                        {
                            if (!testRealizingXml(pro)) return CORR_DONTRUN;
                            // CorrMax 4 gives a default of 5. CorrMax 999 gives 1000, which the
                            // cap turns back into 999.
                            int n12 = fi.CorrMax + 1;
                            if (n12 > engineLib.MAX_CORR) n12 = engineLib.MAX_CORR;
                            corr = askCorr(n12);
                        }
                        else
                        {
                            corr = 0;
                            UIElement elemToAsk = pro.getElementToAsk();
                            if (elemToAsk != null)
                            {
                                var wab = new WinAskBefore(elemToAsk);
                                wab.Title = "Открытие формы";
                                if (wab.ShowDialog() == true)
                                    fi.ObjectToSend = wab.getResult();
                                else
                                    corr = CORR_DONTRUN;
                            }
                        }
                        // A NEW entry is logged with the chosen number, also when that number is
                        // one of the stop values.
                        engineLib.addLogToDB(sql, getSelectedAbn(false).Id.Value, fi1.Id, "NEW", "Корр " + corr);
                        return corr;
                    });                    
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        /// <summary>
        /// Accepts integers from defa upward. A default of 999 rejects every input, because 999 is
        /// then both the cap and an existing number. Cancel returns CORR_CANCEL.
        /// </summary>
        private int askCorr(int defa)
        {
            var w = new FormAskNumeric("Корректировка", "Введите номер корректировки (1-999):", defa);
            engineLib.setIconAndBackground(w);
            // At most three digits can be typed.
            w.setMaxLength(3);
            w.checkText += (txt) =>
                {
                    int n;
                    // With defa 5, "4" is refused, "5" is accepted and "abc" is refused as not a
                    // number.
                    if (!int.TryParse(txt, out n)) return "Должно быть целое число!";
                    else if (n < defa || (n == engineLib.MAX_CORR && defa == engineLib.MAX_CORR))
                    {
                        return "Нельзя ввести номер корректировки меньший или равный уже существующему!";
                    }
                    return null;
                };
            
            var d = w.ShowDialog();
            if (d == true)
            {
                return w.Number;
            }
            // Cancel returns CORR_CANCEL, which runForm1 reports as an already saved primary
            // calculation.
            return CORR_CANCEL;
        }

        private Abonent getTestAbn()
        {
            // Builds an abonent with fixed sample values in memory only; it is not stored.
            Abonent ab = new Abonent();
            ab.Inn = "7725000888";
            ab.Name = "Моя организация";
            
            ab.xml = @"<?xml version=""1.0"" encoding=""windows-1251""?>  
<root>   
<selhox>False</selhox>   
<neselhox>True</neselhox>   
<ip>False</ip>   
<taxcode1>7</taxcode1>   
<taxcode2>8</taxcode2>   
<okopf>100</okopf>   
<doc_udostov>40</doc_udostov>   
<doc_podtver>41</doc_podtver>   
<obosob>    
    <row>     
<name>23</name>     <inn>24</inn>     <kpp>25</kpp>     <ogrn>26</ogrn>     <number>27</number>    </row>    <row>     <name>28</name>     <inn>29</inn>     <kpp>30</kpp>     <ogrn>31</ogrn>     <number>32</number>    </row>   </obosob>   <emplo>    <row>     <fio>12</fio>     <dolg>13</dolg>     <inn>14</inn>    </row>    <row>     <fio>15</fio>     <dolg>16</dolg>     <inn>17</inn>    </row>    <row>     <fio>Иванов</fio>     <dolg>технолог</dolg>     <inn>772500002010</inn>    </row>   </emplo>   

<panelUl1>    
    <name>Моя организация</name>    
    <fam>1</fam>    <ima>2</ima>    <otch>3</otch>    
    <inn>7725000900</inn>    
    <kpp>772502002</kpp>    

<ogrn>6</ogrn>   </panelUl1>   

<panel_predst>    <name>33</name>    <fam>34</fam>    <ima>35</ima>    <otch>36</otch>    

<inn>37</inn>    
<kpp>38</kpp>    
<ogrn>39</ogrn>   
</panel_predst>  </root>";
            int n2 = ab.xml.Length;
            return ab;
        }

        #region edit
        private void tellFormNotSelected()
        {
            // Tells the user that no form is selected.
            engineLib.tell("Не выбрана форма");
        }


        private void edit_Click(object sender, RoutedEventArgs e)
        {
            // Opens the selected form with its current correction through edit2.
            runCurrentForm(fi =>
            {
                edit2(fi);
                return;
            });
        }
        #endregion


        private void log(string s)
        {
            // Forwards to engineLib.log.
            engineLib.log(s);
        }

        /// <summary>
        /// Returns the earliest start and the latest end over the list; an empty list throws.
        /// </summary>
        private PeriodInfo[] getWholePeriod(List<ProcInfo> list)
        {
            // Start and end are sorted separately, so the result pairs the overall earliest start
            // with the overall latest end.
            var ll = list.Select(l => l.PeriodStart).ToList();
            ll.Sort();
            var ll2 = list.Select(l => l.PeriodEnd).ToList();
            ll2.Sort();

            return new PeriodInfo[2] { ll[0], ll2[ll2.Count - 1] };
        }

        private List<ProcInfo> getSimularProcs(ProcInfo pr)
        {
            //все имена с таким же идЕнтификатором
            List<ProcInfo> list = getProcList();
            // The result includes pr itself when pr is active.
            return list.Where((l) => l.IsActive() && l.getFormFilename() == pr.getFormFilename()).ToList();
        }

        /// <summary>
        /// The target period must fall within the combined range of all active forms with the same
        /// file name. The form is recalculated for that period and saved there as primary,
        /// correction 0.
        /// </summary>
        private void clone_Click(object sender, RoutedEventArgs e)
        {
            runCurrentForm(fi =>
            {
                if (!fi.IsHasCorr)
                {
                    engineLib.tell("Нельзя клонировать форму, если она еще не сохранялась!");
                    return;
                }
                // fi was already dereferenced above, so this null check cannot help.
                if (fi == null) return;

                var list2 = getSimularProcs(fi.ProcInfo);
                var pair = getWholePeriod(list2);
                // getSelectedAbn tells the user when no abonent is selected.
                var abn = getSelectedAbn();

                // The period dialog is bounded by the combined range of the forms that share this
                // file name.
                WinSelectPeriod w = new WinSelectPeriod(abn, list2, 
                    getSelectedPeriodInfo(),pair[0],pair[1], sql);

                log("диалог клонирования периода...");
                var ck = w.ShowDialog();
                if (ck == true)
                {
                    var perNew1 = w.getPeriod();
                    log("выбрали целевой период: " + perNew1);
                    log("текущий обработчик: " + fi.Proc.GetType().Name);
                    var all = getProcList();
                    // The first processor whose validity range contains the target period is used.
                    List<ProcInfo> ss = all.Where((a) => perNew1>=a.PeriodStart && perNew1<=a.PeriodEnd && a.getFormFilename() == fi.Proc.getFormFilename()).ToList();
                        
                    if (ss.Count == 0)
                    {
                        engineLib.tell("Не найдено обработчиков за период {0} для формы {1}", perNew1, fi.Proc.GetType().Name);
                        return;
                    }
                    log("найден обработчик: " + ss[0].GetType().Name);
                    ProcInfo pr1 = ss[0];
                    // The target FormInfo gets its file path before its processor is created.
                    setFullPath(pr1.FormInfo);

                      
                    FormProcGeneric pro1 = pr1.FormInfo.createProcessor();


                    var panel = getPanelFull(pro1);
                    if (panel == null) return;
                    // The panel is loaded without being shown, only to obtain a processor filled
                    // with the saved data.
                    panel.runLoaded(true, true, false);
                    var pro2 = panel.getProc();
                    // The period is set before calc, so the results are computed for the target
                    // period.
                    pro2.FormInfo.PeriodOnForm = perNew1;
                    pro2.calc(true);
                    MemoryStream str = new MemoryStream();
                    bool ck1 = pro2.IsDatabaseSaveLoad;
                    // The result is written into the memory stream, and its bytes are stored as
                    // the saved data.
                    pro2.createRes1(str, false);
                    byte[] arr = str.ToArray();
                    pro2.FormInfo.Corr = 0;


                    // Stores the result as the primary calculation, correction 0, of the target
                    // period.
                    pro2.FormInfo.InsertOrUpdate(arr);


                    engineLib.tell("Клонировано в период " + perNew1.verboseAny());

                    refreshList();
                }
                else log("отмена");
            });
        }

        /// <summary>
        /// The journal of the selected form's correction for the current organization.
        /// </summary>
        private void Button_Click_4(object sender, RoutedEventArgs e)
        {
            runCurrentForm(fi =>
            {
                var abn = getSelectedAbn();
                if (abn == null) return;
                WinCommonDialog w = new WinCommonDialog();
                // The journal is limited to this form, the current abonent and the correction
                // shown in the row.
                var p = new PanelJournal(sql, fi.Id, abn.Id.Value, fi.Corr, null);
                w.init(p);
                var ck1 = w.ShowDialog();
                if (ck1 == true)
                {

                }
            });
        }

        /// <summary>
        /// Deleting the primary, correction 0, removes the form's whole history for the period. Any
        /// other number deletes only that correction.
        /// </summary>
        private void delete_Click(object sender, RoutedEventArgs e)
        {
            runCurrentForm(fi =>
            {
                string ask1 = "";
                if (fi.Corr == 0)
                {
                    // With CorrMax 0 there is only the primary calculation, so the simpler
                    // question is asked.
                    if(fi.CorrMax==0)
                        ask1 = "Удалить первичный расчет?";
                    else
                        ask1 = "При удалении первичного расчета будут автоматически удалены все уточненные расчеты для данного документа за выбранный период. Продолжить?";
                }
                else
                {
                    ask1 = "Удалить корректировку " + fi.Corr + "?";
                }
                if (!engineLib.ask(ask1)) return;

               
                    try
                    {
                        if (fi.Corr == 0)
                            fi.deleteHistory();
                        else
                            fi.deleteHistoryOneCorr();
                        // The list is reloaded, so the removed corrections disappear from the
                        // rows.
                        refreshList();
                    }
                    catch (Exception ex)
                    {
                        runEx(ex);
                    }             
            });
        }

        private void Button_Click_5(object sender, RoutedEventArgs e)
        {
            // Closing goes through Window_Closing, which can still cancel it.
            Close();
        }

        /// <summary>
        /// The import needs a selected abonent. The dialog's chosen folder is stored as the next
        /// start folder. The file must load as XML and pass the format check. When the processor
        /// requires organization data in the file, that data must match the current abonent.
        /// </summary>
        private void load_Click(object sender, RoutedEventArgs e)
        {
            runCurrentForm(fi =>
                {
                    var ab = getSelectedAbn(false);
                    if (ab == null) return;
                    ab.initViaXml();

                    // fil receives the chosen file only if the dialog is confirmed; otherwise the
                    // handler returns before fil is read.
                    string fil = @"d:\svn\TaxServerRegion\Tools\ValmeVex\ValmeVex\bin\Debug\doc\ndfl_6.xml";


                    var pro1 = fi.createProcessor();


                    OpenFileDialog d = new OpenFileDialog();
                    // The processor builds the file filter for this abonent.
                    d.Filter = pro1.getFilterForImportFile(ab);
                    // The dialog starts in the direction's import folder, else its save folder,
                    // else the dialog's default.
                    string pa = fi.Proc.Dir.getInitialDirToLoad();
                    if (String.IsNullOrWhiteSpace(pa)) 
                    {
                        pa = fi.Proc.Dir.getPathToSave();
                    }
                    if(!String.IsNullOrWhiteSpace(pa))
                        d.InitialDirectory = pa;
                    var nu = d.ShowDialog();
                    if (nu == true)
                    {
                        fil = d.FileName;                     
                        // The chosen folder is stored and the settings are saved at once, so the
                        // next import starts there.
                        fi.Proc.Dir.setPathForImport(Path.GetDirectoryName(d.FileName));
                        engineLib.settHelper.save();
                    }
                    else return;


                    var doc1 = new XmlDocument();

                    try
                    {
                        // Unreadable XML is reported, and nothing is imported.
                        doc1.Load(engineLib.getStreamFromFile(fil));
                    }
                    catch (Exception ex)
                    {
                        engineLib.runEx(ex);
                        return;
                    }

                    var reasons = pro1.checkImportingFormat(doc1);
                    // A null result means the processor has no format check; the user is told and
                    // nothing is imported.
                    if (reasons == null)
                    {
                        engineLib.tell("Проверка форматов не реализована в " + fi.Proc.GetType().Name);
                    }
                    else if (reasons.Count > 0)
                    {
                        // Each mismatch is shown as "<found> (ожидалось: <expected>)" under a
                        // heading line.
                        var li = reasons.Select(e2 => e2.wrong + " (ожидалось: " + e2.expected + ")").ToList();
                        li.Insert(0, "Формат не соответствует:");
                        string reason = string.Join("\r\n", li.ToArray());
                        engineLib.tell(reason);
                    }
                    else
                    {
                        Abonent abn1;
                        try
                        {
                            abn1 = pro1.readAbonentDataFromXml(doc1);
                        }
                        catch (Exception ex)
                        {
                            engineLib.runEx(new Exception("Ошибка получения данных об организации!", ex));
                            return;
                        }
                        // The abonent check is skipped when the processor does not need
                        // organization data in the file.
                        bool ck = !pro1.NeedAbnInfoInXml || pro1.compareAbonents(abn1, ab);
                        if (ck)
                        {
                            var fi1 = new FileInfo(fil);

                            log(string.Format("импортируем файл {0}, размер {1}", fil, 
                                FileUtils.verboseFileSize(fi1.Length)));

                                // The document goes to the FormInfo and the form opens through
                                // start directly, so runForm1 does not clear it.
                                fi.DocXml = doc1;
                                start(pro1 );                            
                        }
                        else
                        {
                            engineLib.tell("Не совпадают реквизиты текущей организации и организации в импортируемом файле.");
                        }                                                
                    }                
            });
        }

        private Abonent findAbnInBase(Abonent abnBase)
        {
            var l = sql.ExecuteQuery(string.Format("select * from [abonent] where abn_inn='{0}'", escapeSql(abnBase.Inn)));
            return null;
        }



        /// <summary>
        /// The up and down keys are handled only while gs has a current row. RowCurrent is treated
        /// as off by one from selectRow's index, so Up selects RowCurrent-2 and Down passes
        /// RowCurrent.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the grid gs is handled; the list view uses its own key handling.
            if (gs != null && gs.RowCurrent != -1)
            {
                if (e.Key == Key.Up)
                {
                    if (gs.RowCurrent > 1)
                    {
                        gs.selectRow(gs.RowCurrent - 2);
                    }
                    // Handled is set even at the top or bottom edge, so the key goes no further.
                    e.Handled = true;
                }
                if (e.Key == Key.Down)
                {
                    var row1 = gs.RowCurrent;
                    if (row1 < gs.RowDefinitions.Count - 1)
                    {
                        gs.selectRow(row1);
                    }
                    e.Handled = true;
                }
            }
        }

        private void bntAbout_Click(object sender, RoutedEventArgs e)
        {
            WinAbout w = new WinAbout();
            // The About window shows the same version as the title.
            w.init(version1);
            w.ShowDialog();
        }

        /// <summary>
        /// Trims engineLib.listFindLast to its first entry. Then periodicity categories are rebuilt
        /// with "любая" at index 0, and loadingDirs silences their handler during the rebuild. With
        /// categories shown, the first real one is selected.
        /// </summary>
        private void cbDir_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loadingDirs) return;            

            int n = engineLib.listFindLast.Count;
            if (n > 1)
            {
                engineLib.listFindLast.RemoveRange(1, n - 1);
            }
            var dir1 = getSelectedDir();

            var vi = dir1.IsShowPerCats ? Visibility.Visible : Visibility.Collapsed;
            panelPerCat.Visibility = vi;


            loadingDirs = true;
            cbPerCats.Items.Clear();
            var pers = dir1.getPeriodCategories();
            // Categories are shown in enum order.
            pers.Sort((pp1, pp2) => ((int)pp1).CompareTo((int)pp2));
            // "любая" is added as a plain string, so it has no PerCat tag.
            cbPerCats.Items.Add(PER_CAT_VSE);
            foreach (var p2 in pers)
            {
                var item = new ComboBoxItem();
                item.Content = engineLib.verbosePerCatPrilag(p2);
                item.Tag = p2;
                cbPerCats.Items.Add(item);
            }            
            loadingDirs = false;
            if (dir1.IsShowPerCats && cbPerCats.Items.Count > 1)
            {
                cbPerCats.SelectedIndex = 1;
            }
            else
                cbPerCats.SelectedIndex = 0;
            // The category and period handlers are also called directly, in that order, with null
            // arguments; neither of them reads those arguments.
            cbPerCategory_SelectionChanged(null, null);

            cbPeriods_SelectionChanged(null, null);            
        }

        /// <summary>
        /// Label of the "all categories" entry, always at index 0 of cbPerCats.
        /// </summary>
        private const string PER_CAT_VSE = "любая";

        private void cbPerCategory_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (loadingDirs) return;
            // The current period is remembered before the list is rebuilt, so reloadPeriods can
            // select it again in "любая" mode.
            periodLast = getSelectedPeriod(false);
            
            reloadPeriods();
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            engineLib.tell("1");
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            engineLib.tell("hl");
        }

        private void settings_Click(object sender, RoutedEventArgs e)
        {
            // WinSettings receives the shared settings object itself.
            WinSettings w = new WinSettings(engineLib.settHelper);
            bool? i = w.ShowDialog();
            if (i == true)
            { }
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            StringBuilder s = new StringBuilder();
            s.AppendLine("");

            string s1 = s.ToString();
            engineLib.tell(s1);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
        }

        private void templateTest_Click(object sender, RoutedEventArgs e)
        {
            engineLib.tell("это некоторый текст для определенного сообщения");
        }

        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            // Does the same as the abonent edit menu item.
            editAbonent_Click(null, null);
        }

        /// <summary>
        /// forStruct1
        /// </summary>
        /// <param name="dg"></param>
        /// <param name="sarr"></param>
        /// <returns></returns>
        private string[] addHdr1(DirGeneric dg, string[] sarr)
        {
            // Appends the periodicity and validity headers; addVals1 appends the values in the
            // same order.
            var spa = addElement(sarr, dg.HDR_PERIODICHNOST);
            spa = addElement(spa, dg.HDR_SROK_DEY);
            return spa;
        }

        /// <summary>
        /// forStruct
        /// </summary>
        /// <param name="pr"></param>
        /// <param name="sarr"></param>
        /// <returns></returns>
        private string[] addVals1(ProcInfo pr, string[] sarr)
        {
            // Appends the periodicity text, then the validity span from getLifeSpan.
            var s1 = pr.getPeriodVerbosed();
            var spa = addElement(sarr, s1);
            string s2 = getLifeSpan(pr);
            spa = addElement(spa, s2);
            return spa;
        }

        /// <summary>
        /// forStruct
        /// </summary>
        /// <param name="pr"></param>
        /// <returns></returns>
        private string getLifeSpan(ProcInfo pr)
        {
            // The span covers all active forms that share this form's file name.
            var list = getSimularProcs(pr);
            var perPair = getWholePeriod(list);
            var per1 = perPair[0];
            var per2 = perPair[1];

            string s1 =    "error";
            // A range from MIN_YEAR to MAX_YEAR means unlimited, and the text stays empty.
            if (per2.Year==PeriodInfo.MAX_YEAR && per1.Year==PeriodInfo.MIN_YEAR)
            {
                s1 = "";
            }
            else
            {
                // Dates are formatted with the current culture's short date pattern.
                string st = PeriodInfo.getDateOfStartOfPeriod(per1).ToShortDateString();
                
                string end = "";
                // An open end, MAX_YEAR, leaves the end blank, which gives "<start date> - ".
                if (per2.Year < PeriodInfo.MAX_YEAR) 
                        end = PeriodInfo.getDateOfEndOfPeriod(per2.Period, per2.Year).ToShortDateString();
                s1 = string.Format("{0} - {1}", st, end);
            }
            return s1;
        }

        /// <summary>
        /// Removes the two columns just before the last two, which are calculation date and
        /// document kind, after the periodicity and validity headers were appended.
        /// </summary>
        private GridSort2 getFullTable(List<ProcInfo> list)
        {
            var dg1 = createGridForDirection(list, (p) => p.IsActive(), addHdr1, addVals1);
            GridLength add = new GridLength(1, GridUnitType.Auto);
            // Uses gs.Dir, so gs must already exist.
            dg1.setColumnWidthByHeaderName(gs.Dir.HDR_PERIODICHNOST, add);
            dg1.setColumnWidthByHeaderName(gs.Dir.HDR_SROK_DEY, add);

            int j = dg1.ColumnDefinitions.Count;

            int iii = 2;
            //удаляем последние ненужные стобцы - данные расчета и вид корректировки
            dg1.deleteColumn(dg1.ColumnDefinitions.Count - (iii + 1));
            dg1.deleteColumn(dg1.ColumnDefinitions.Count - (iii + 1));
            dg1.VerticalAlignment = System.Windows.VerticalAlignment.Top;

            return dg1;
        }

        private void bntAllForms_Click(object sender, RoutedEventArgs e)
        {
            log("открываем полный список форм...");
            WinAllForms w = null;
            try
            {
                // The window receives the list loader, the direction loader, the current direction
                // index and start1 for opening a form by file name.
                w = new WinAllForms(loadFormsToListView, loadDirsToSomeCombo, cbDir1.SelectedIndex, start1);
                var ck=w.ShowDialog();
                if (ck == true)
                { }
            }
            catch (Exception ex)
            {
                engineLib.runEx(ex);
            }
            finally
            {
                if(w!=null)w.Close();
            }
        }

        private void killAllSaves_Click(object sender, RoutedEventArgs e)
        {
            if (!engineLib.ask("удалить все сохранения?")) return;

            // Marks every history row of every abonent as deleted; there is no filter.
            sql.ExecuteNonQuery("update history set fh_date_delete=getdate()");
            refreshList();
        }

        /// <summary>
        /// Sorts the shared list from mapPerCats in place, by enum value. isReloadDir suppresses
        /// the periodicity handler while items are replaced, and the explicit SelectedIndex=0 then
        /// fires it once.
        /// </summary>
        private void направление_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            lastCol = -1;
            listView1.clearSortCol();
            isReloadDir = true;
            var dir = getSelectedDir();

            var pers = mapPerCats[dir.GetType()];
            pers.Sort((pp1, pp2) => ((int)pp1).CompareTo((int)pp2));
            периодичность.Items.Clear();
            foreach (var p2 in pers)
            {
                var item = new ComboBoxItem();
                item.Content = engineLib.verbosePerCat(p2);
                item.Tag = p2;
                периодичность.Items.Add(item);
            }           
            isReloadDir = false;
            периодичность.SelectedIndex = 0;

            // The search panel gets the direction, the list and the count callback.
            panelSearch1.fill(dir, listView1, showFormsCount1, null, null, null, null);
        }

        private PerCat getSelectedPerCat()
        {
            // Throws when no periodicity is selected.
            if (периодичность.SelectedItem == null)
                throw new Exception("не выбрана периодичность");

            var cboi=периодичность.SelectedItem as ComboBoxItem;
            return (PerCat)cboi.Tag;
        }

        private void setPanelEnab(Panel p, bool enab)
        {
            // Every child must be a FrameworkElement.
            for (int i=0;i< p.Children.Count;i++)
                (p.Children[i] as FrameworkElement).IsEnabled = enab;
        }

        /// <summary>
        /// "All documents" disables year and period and refreshes at once. Otherwise the periods
        /// get the current direction and weeks for the year. Reassigning ItemsSource is guarded so
        /// it does not refresh, and selecting index 0 triggers the refresh.
        /// </summary>
        private void периодичность_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isReloadDir) return;
            var pc = getSelectedPerCat();
            if (pc == PerCat.none)
            {
                setPanelEnab(panelYearPer, false);
                refreshList();
            }
            else
            {
                setPanelEnab(panelYearPer, true);
                var list = PeriodItem.Map[pc];
                var d1 = getSelectedDir();
                int y1 = getSelectedYearInt();
                PeriodItem.recalcWeeks(y1);
                string[] arr = PeriodItem.Weeks1;

                // Each period of the category is told the current direction before the list is
                // shown.
                for (int i = 0; i < list.Count; i++) list[i].setCurrDir(d1);

                isReloadПериодичность = true;
                cbPeriods1.ItemsSource = null;
                cbPeriods1.ItemsSource = list;

                isReloadПериодичность = false;
                // Selecting index 0 fires период_SelectionChanged, which refreshes the list.
                selectCurrentRealPeriod();
            }
        }

        private void selectCurrentRealPeriod()
        {
            // The first period of the list is always selected.
            cbPeriods1.SelectedIndex = 0;
        }

        private void период_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes caused by replacing ItemsSource are ignored.
            if (isReloadПериодичность) return;
            refreshList();
        }

        /// <summary>
        /// isLoadingProg suppresses refreshes while periods are rebuilt for the new year. The
        /// previous period index is kept when still in range, then the list refreshes once.
        /// </summary>
        private void cbYear1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!isLoadingProg)
            {
                isLoadingProg = true;
                int n = getSelectedYearInt();
                int n2  = cbPeriods1.SelectedIndex;
                // Rebuilds the periods for the new year while refreshes are suppressed.
                периодичность_SelectionChanged(null, null);
                if (n2 >= 0 && n2 < cbPeriods1.Items.Count)
                    cbPeriods1.SelectedIndex = n2;
                
                isLoadingProg = false;
            }
            refreshList();
        }

        /// <summary>
        /// Set while направление_SelectionChanged rebuilds the periodicity items.
        /// </summary>
        private bool isReloadDir = false;
        /// <summary>
        /// Set while периодичность_SelectionChanged replaces the period list.
        /// </summary>
        private bool isReloadПериодичность = false;

        /// <summary>
        /// Converts decimal "R G B" text to an opaque ARGB hex string: "178 178 192" gives
        /// "#FFB2B2C0". Needs at least three numbers.
        /// </summary>
        private string getHexByDec(string s)
        {
            // Spaces and commas both split. A doubled separator gives an empty part, which Parse
            // rejects.
            string[] arr = s.Trim().Split(" ,".ToCharArray());
            string s1 = Int32.Parse(arr[0].Trim()).ToString("X").PadLeft(2, '0');
            string s2 = Int32.Parse(arr[1].Trim()).ToString("X").PadLeft(2, '0');
            string s3 = Int32.Parse(arr[2].Trim()).ToString("X").PadLeft(2, '0');
            return "#FF" + s1 + s2 + s3;
        }

        private void mnuExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public static T FindAncestorOrSelf<T>(DependencyObject obj)
        where T : DependencyObject
        {
            // Walks up the visual tree. obj itself is returned if it is already a T, and null if
            // no ancestor is.
            while (obj != null)
            {
                T objTest = obj as T;
                if (objTest != null)
                    return objTest;
                obj = VisualTreeHelper.GetParent(obj);
            }

            return null;
        }

        /// <summary>
        /// Index 0 is the primary calculation and is set directly. Other entries are resolved
        /// through the selected value. The view refresh makes the bound date and other columns
        /// re-read the changed correction.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var cb = sender as ComboBox;
                // An empty combo has no correction to apply.
                if (cb.Items.Count == 0) return;
                var lvi = FindAncestorOrSelf<ListViewItem>(sender as ComboBox);
                var s = ItemsControl.ItemsControlFromItemContainer(lvi) as ListView;
                if (s == null) return;

                // -1 means the container does not belong to this list.
                int index = s.ItemContainerGenerator.IndexFromContainer(lvi);
                if (index == -1) return;
                FormInfo fi = lvi.Content as FormInfo;

                object yy = cb.SelectedValue;
                // The primary calculation is index 0, so 0 is assigned as the correction directly.
                if (cb.SelectedIndex == 0)
                    fi.Corr = cb.SelectedIndex;
                else
                    fi.SetCorrFromNotPrimary(yy);

                var collectionView = CollectionViewSource.GetDefaultView(listView1.ItemsSource);
                collectionView.Refresh();
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        private void edit2(FormInfo fi1)
        {
            try
            {
                var pro = fi1.createProcessor();
                // Editing needs XML load support from the processor.
                if (!testRealizingXml(pro)) return;
                runForm1(fi1, pro,fi=> 
                    {
                        // The correction shown in the row is opened and logged as CHANGE.
                        int os2 = fi1.Corr;
                        engineLib.addLogToDB(sql, getSelectedAbn(false).Id.Value, fi1.Id, "CHANGE", "Корр "+os2);
                        return os2;
                    });                
            }
            catch (Exception ex)
            {
                runEx(ex);
            }
        }

        /// <summary>
        /// Only a double-click on the selected row itself acts, not on headers or empty space. A
        /// form with no saved corrections opens as new, otherwise it opens for editing.
        /// </summary>
        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs ev)
        {
            if (listView1.SelectedIndex == -1) return;
            UIElement src=(UIElement)ev.MouseDevice.DirectlyOver;
            var d1 = (ListViewItem)listView1.ItemContainerGenerator.ContainerFromIndex(listView1.SelectedIndex);

            if (d1 != null && src.IsDescendantOf(d1))
            {
            }
            else return;
            var abn = getSelectedAbn(false);
            if (abn == null) return;
                        

            if (listView1.SelectedItems.Count == 0) return;

            FormInfo fi = listView1.SelectedItems[0] as FormInfo;
            var fi1 = fi as FormInfo;
            List<int> l = fi1.getCorrsList();
            if (l == null || l.Count == 0)
            {
               new1(fi1);
            }
            else
                edit2(fi1);
        }

        /// <summary>
        /// Removes only the per-direction GridViewColumn1 columns, restarting the scan after each
        /// removal. The fixed XAML columns stay.
        /// </summary>
        private void clearCols(ListVewWpfExt listView2)
        {
            GridView v1 = listView2.View as GridView;
            while (true)
            {
                bool ck = true;
                for (int i = 0; i < v1.Columns.Count; i++)
                {
                    var ck1 = v1.Columns[i];
                    if (ck1 is GridViewColumn1)
                    {
                        v1.Columns.RemoveAt(i);
                        ck = false;
                        break;
                    }
                }
                if (ck) break;
            }
            // The sort marker is cleared, since the sorted column may have been removed.
            listView2.clearSortCol();
        }

        private void fillPanelToSearch2(Panel p, DirGeneric dg)
        {
            // Each search header gets a label, a TextBox, 200 pixels wide for the first and 100
            // for the others, and a clear button.
            List<string> heads = dg.getHeadersToSearch();

            p.Children.Clear();

            double d = 20;
            double d1 = 14;
            for (int i = 0; i < heads.Count; i++)
            {
                TextBlock tb = new TextBlock();
                tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                tb.Margin = new Thickness(3, 0, 6, 0);
                tb.Text = heads[i];
                p.Children.Add(tb);
                TextBox tb1 = new TextBox();
                tb1.Width = i == 0 ? 200 : 100;
                if (i == 0 && listFilterValues != null && listFilterValues.Count > 0)
                    tb1.Text = listFilterValues[0];
                tb1.TextChanged += contextFilter_TextChanged;
                // Tag points back to the panel. contextFilter_TextChanged reads the panel's own
                // Tag as the ListView, so the panel's Tag must be set.
                tb1.Tag = p;
                p.Children.Add(tb1);

                Button b = new Button();
                var img = PanelNabivalka.getImagePng("cancel");                
                img.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                img.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                b.Margin = new Thickness(0, 0, 5, 0);
                b.Height = d;
                b.Width = d;
                b.Padding = new Thickness(0);
                img.Margin = new Thickness(0);
                img.Width = img.Height = d1;
                b.Content = img;
                // Clearing the text fires TextChanged, which filters the list again.
                b.Click += (s, e) =>
                {               
                    tb1.Text = "";
                };
                p.Children.Add(b);
            }
        }
        

        /// <summary>
        /// Filter values are read from every TextBox in the panel, in order and lower-cased, and
        /// each form's ProcInfo.filterize applies them.
        /// </summary>
        private void contextFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = sender as TextBox;
            var panel = tb.Tag as Panel;
            // The panel's Tag must hold the list view to filter.
            var listView1 = panel.Tag as ListView;
            var col = (CollectionView)CollectionViewSource.GetDefaultView(listView1.ItemsSource);
            listFilterValues = new List<string>();
            foreach (UIElement u in panel.Children)
            {
                if (u is TextBox) listFilterValues.Add((u as TextBox).Text.ToLower());
            }
            
            // Each form keeps its own matching rule, given all the box values in order.
            col.Filter = (obj) =>
                {
                    var fi = obj as FormInfo;

                    return fi.ProcInfo.filterize(listFilterValues.ToArray());
                };
            col.Refresh();
            showFormsCount();
        }



        private void findLastForm()
        {
            if (lastFormIdeny == null) return;
            foreach (FormInfo fi in listView1.Items)
            {
                // Matches by identifier, since the FormInfo objects are new after each reload.
                if (fi.ProcInfo.getIdentifier() == lastFormIdeny)
                {
                    listView1.SelectedItem = fi;
                    break;
                }
            }
        }

        private void showFormsCount()
        {
            // Items reflects the filtered view, so the filtered count is shown.
            showFormsCount1(listView1.Items.Count.ToString());
        }

        private void showFormsCount1(string s)
        {
            tbFormsCount.Text = s;
        }

        /// <summary>
        /// With no selection, the user is told unless silent; act never receives null.
        /// </summary>
        private void runCurrentForm(Action<FormInfo> act, bool silent=false)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                if (silent) return;
                engineLib.tell("Не выбрана форма");                
            }
            else
            {
                // Only the first selected form is used.
                FormInfo fi = listView1.SelectedItems[0] as FormInfo;

                act(fi);
            }
        }

        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Silent, so clearing the selection shows no message.
            runCurrentForm(fi=>
                {
                    setToolBarsDependOfCurFormInfo(fi);
                }, true);
        }

        #region overloadedList
        /// <summary>
        /// Per-direction columns bind to Array1[i] and are inserted before the fixed columns. On
        /// the first load, lastCol of -1, the first column is clicked once to set the initial sort.
        /// </summary>
        private void loadFormsToListView(ListVewWpfExt listView2, List<ProcInfo> piList, 
            ref int lastCol, Func<ProcInfo,bool> isGoodFormByFilter1 )
        {
            var dir = piList[0].Dir;
            // The fixed note and order column headers are renamed to the direction's texts before
            // the columns are rebuilt.
            string[] headers = dir.getOriginalHeaders();
            (colPrim.Header as GridViewColumnHeader).Content = dir.HDR_PRIM;
            (colPrikaz.Header as GridViewColumnHeader).Content = dir.HDR_PRIKAZ;

            clearCols(listView2);
            int i;
            for (i = 0; i < headers.Length; i++)
            {
                // Header 2, for example, binds to "Array1[2]" of each FormInfo.
                var bin = new Binding("Array1[" + i + "]");
                var co1 = new GridViewColumn1(headers[i], bin, listView2);
                (listView2.View as GridView).Columns.Insert(i, co1);
            }
            var obsColl = new System.Collections.ObjectModel.ObservableCollection<FormInfo>();
            foreach (ProcInfo pro in piList)
            {
                var fi = pro.FormInfo;
                bool ck = isGoodFormByFilter1(pro);
                if (ck)
                {
                    setFullPath(fi);
                    string st2 = fi.ProcInfo.FormTitle;
                    string span1 = getLifeSpan(fi.ProcInfo);
                    // The row items are rebuilt, with the validity span passed in.
                    fi.reloadFormItems(span1);
                    int ijk = fi.CorListIndex;
                    var date2 = fi.getLastDate();
                    obsColl.Add(fi);
                }
            }
            // A new collection gets a new default view, so a filter set on the old view no longer
            // applies.
            listView2.ItemsSource = obsColl;

            if (lastCol == -1)
            {
                lastCol = 0;
                var grid = (listView2.View as GridView);
                var hea = grid.Columns[lastCol].Header as GridViewColumnHeader;
                GridViewColumn col = hea.Column;
                var g11 = listView2.GridView.Columns;
                // Simulates a click on the first header to apply the initial sort.
                listView2.hea_Click(hea, null);
            }
        }
        #endregion
    }
}
