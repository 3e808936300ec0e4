using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Shapes;
using System.Data.SqlClient;
using System.Windows.Media;
using System.Security.Cryptography;
using System.Xml;
using System.Data;
using WpfFormsLib.classes;
using WpfFormsLib.classes.refplugins;

using Microsoft.WindowsAPICodePack.Dialogs;
using System.IO;
using System.Windows.Media.Imaging;
using CommonLib;
using System.Reflection;
using System.Data.OleDb;
using WpfFormsLib.uc;
using CommonLib.util;
using CommonLib.SQL;
using System.Text;
using System.Xml.XPath;
using CommonLib.util.eval;
using WpfFormsLib.forms;
using WpfFormsLib.forms.rosstat2;
using Jint;
using CommonWpfLib;
using CommonWpfLib.utils;
using WpfFormsLib.classes.abn;
using System.IO.Packaging;
using System.Windows.Controls.Primitives;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka.abn;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.dirs;
using Path = System.IO.Path;


namespace WpfFormsLib
{
    /// <summary>
    /// Every member is static, so all forms and windows share one copy of these maps, settings and
    /// flags. If a step of the static constructor throws, the remaining steps are skipped and the
    /// fields they would have set keep their initializers or stay null.
    /// </summary>
    public static class engineLib
    {
        /// <summary>
        /// The steps run in a fixed order: the CU path is needed to find settings.xml, the settings
        /// decide where the logger writes, and the logger must be configured before the first log
        /// call. Only after that are periods, directories, functions and plugins loaded.
        /// </summary>
        static engineLib()
        {
            string settingsPath;
            // When the base directory path contains this development-environment folder name, no
            // CU folder is created; the fixed literal becomes the CU path, and plugin discovery
            // further down is skipped as well.
            if (AppDomain.CurrentDomain.BaseDirectory.Contains("Microsoft Visual Studio"))
            {
                _full_CU_pathOnly = "112233";
            }
            else
            {
                // Directory.CreateDirectory does nothing if the folder already exists, so this is
                // safe to repeat on every start and guarantees the folder exists before
                // settings.xml is looked up inside it.
                string cuDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CU_FOLDER);
                Directory.CreateDirectory(cuDir);
                _full_CU_pathOnly = cuDir;
            }
            settingsPath = Path.Combine(_full_CU_pathOnly, "settings.xml");
            settHelper = new SettHelper2(settingsPath);
            // The settings are loaded here because isUserTmp, read just below, decides both the
            // log location and, later, what getTmpBaseDir returns.
            settHelper.load();
            VerProg = "1.0.0.0";

            // With per-user temp enabled, logs go under the user's application-data folder
            // returned by getUserFolder, with a folder prefix and the fixed file name uchet.log.
            if (settHelper.isUserTmp)
            {
                suffixUserName = Environment.UserName;
                string userDir = getUserFolder();
                CommonLib.RennefenLogger.logsFolderPrefix = "cu_";
                CommonLib.RennefenLogger.dirBegin = userDir;
                CommonLib.RennefenLogger.logFileName = "uchet.log";
            }
            else
            {
                CommonLib.RennefenLogger.dirExtra = CU_FOLDER;
                // suffixUserName is assigned only in the other branch, so here it still holds its
                // empty initializer and the log file name comes out as uchet.log inside the CU
                // subfolder.
                CommonLib.RennefenLogger.logFileName = "uchet" + suffixUserName + ".log";
            }

            try
            {
                log("====== запуск ========");
                log("инициализация engineLib...");
                lifespan = new Lifespan();
                PeriodItem.createPeriods();
                createWarnTri();
                loadDirs();
                loadRSfunctions();

                // Under the development-folder path this block is skipped, so mapRefPlugins and
                // listProcessorsTypes stay null and getCustomRefPlugin returns null for every
                // custom reference, because its catch swallows the resulting exception.
                if (!AppDomain.CurrentDomain.BaseDirectory.Contains("Microsoft Visual Studio"))
                {
                    List<Assembly> listAssm = loadProcessorsTypes();
                    Type tpRefPlugin = typeof(IRefPlugin);
                    // The map starts with the plugins found in FormProcGeneric's own assembly.
                    // Plugins from each loaded assembly are then added only under names not yet
                    // present, so the first type found for a short name wins.
                    mapRefPlugins = loadSomeInterfacesAsMap(typeof(FormProcGeneric), tpRefPlugin);
                    foreach (Assembly asm in listAssm)
                    {
                        Dictionary<string, Type> map = loadSomeInterfacesAsMap(asm, tpRefPlugin);
                        foreach (KeyValuePair<string, Type> kv in map)
                        {
                            if (!mapRefPlugins.ContainsKey(kv.Key)) mapRefPlugins.Add(kv.Key, kv.Value);
                        }
                    }
                }

                // listCustomFacets is filled here, and getTypeOfCustomFacet depends on it being
                // non-null.
                listCustomFacets = CommonLib.XSD.XsdNodeInfo.getCustomFacetsTypes();
                CommonWpfLib.XSD.PanelCreateRestrict.addCustomFacets();

                reloadReadableXmlPers();
                // A relative pack URI into the CommonWpfLib assembly. Application.LoadComponent
                // needs that assembly to be loadable at this point.
                dicCommon = (ResourceDictionary)Application.LoadComponent(new Uri("/CommonWpfLib;component/resdic/dic1.xaml", UriKind.Relative));
                FiasUrl = getFiasUrl();
                log("инициализация engineLib закончена");
            }
            catch (Exception ex)
            {
                // Any failure during initialization is logged and shown to the user instead of
                // escaping, so the type still finishes initializing and later calls see partly
                // filled state.
                runEx(ex);
            }
        }

        /// <summary>
        /// Shows a folder picker and returns the chosen path, or null when the dialog is cancelled.
        /// A blank title is replaced with a default caption, and a null dirInit leaves the dialog's
        /// own starting folder.
        /// </summary>
        public static string askFolder(string titul, string dirInit)
        {
            CommonOpenFileDialog dlg = new CommonOpenFileDialog() { IsFolderPicker = true };
            dlg.Title = string.IsNullOrWhiteSpace(titul) ? "Выберите папку" : titul;
            if (dirInit != null) dlg.InitialDirectory = dirInit;
            if (dlg.ShowDialog() == CommonFileDialogResult.Ok)
            {
                return dlg.FileName;
            }
            return null;
        }

        public static System.Windows.ResourceDictionary dicCommon { get; set; }




        /// <summary>
        /// Holds the Windows user name only when per-user temp folders are on; otherwise it stays
        /// the empty string.
        /// </summary>
        private static string suffixUserName = "";

        #region переносимые CU
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string getReadableXmlPer(string s)
        {
            // Returns the readable name for a period key from ReadableXMLPeriods.txt, or null when
            // the key is unknown or the file was missing.
            if (mapReadableXmlPers.ContainsKey(s)) return mapReadableXmlPers[s];
            else return null;
        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static Lifespan lifespan;
        public const string CANCEL_CONNECT = "CANCEL_CONNECT";
        public const string CONDI_REC_ONLY_IF_INCLUDED = "CONDI_REC_ONLY_IF_INCLUDED";
        /// <summary>
        /// COPYPASTE
        /// </summary>

        private static Dictionary<string, string> mapReadableXmlPers = new Dictionary<string, string>();

        /// <summary>
        /// Rebuilds the period-name map from base\ref\ReadableXMLPeriods.txt, read as Windows-1251
        /// text. Without the file the map stays empty and every lookup returns null.
        /// </summary>
        private static void reloadReadableXmlPers()
        {
            mapReadableXmlPers.Clear();
            string fn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ref", "ReadableXMLPeriods.txt");
            if (File.Exists(fn))
            {
                string[] arr = File.ReadAllLines(fn, Encoding.GetEncoding(1251));
                foreach (string s in arr)
                {
                    string[] m1 = s.Split('=');
                    // Only lines with exactly one '=' are used: "a=b" adds key "a" with value "b",
                    // while "a=b=c" splits into three parts and is skipped, as are lines without
                    // '='.
                    if (m1.Length != 2) continue;
                    // For a repeated key the first line in the file wins and later ones are
                    // ignored.
                    if (mapReadableXmlPers.ContainsKey(m1[0])) continue;
                    mapReadableXmlPers.Add(m1[0], m1[1]);
                }
            }
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        private static List<Type> listCustomFacets = null;
        public static Abonent abnCurr = null;

        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static Dictionary<string, Type> mapRefPlugins;
        /// <summary>
        /// Maps a short type name (Type.Name, not the full name) to a FormProcGeneric subclass. It
        /// is filled only by loadProcessorsTypes and stays null if that never runs.
        /// </summary>
        public static Dictionary<string, Type> listProcessorsTypes;
        /// <summary>
        /// Maps the Name of a LoaderAtr attribute to a loader type. A later assembly with the same
        /// name overwrites an earlier entry.
        /// </summary>
        public static Dictionary<string, Type> listLoadersTypes = new Dictionary<string, Type>();
        public static List<IFunc> listRSfuncs;

        /// <summary>
        /// Holds one instance of each DirGeneric subclass, created once by loadDirs.
        /// </summary>
        public static List<DirGeneric> listDirs;
        /// <summary>
        /// Collects FormProcGeneric subclasses by short type name from this assembly and from every
        /// RennefenUchetRes*.dll in the base and CU folders. For a duplicate name the first one is
        /// kept and the second is logged as an error. The returned list is passed on for plugin
        /// lookup.
        /// </summary>
        private static List<Assembly> loadProcessorsTypes()
        {
            // ЗАГОТОВКА ПОД ФОРМЫ, СПРАВОЧНИКИ И ИНТЕРФЕЙСНЫЕ ОБЪЕКТЫ

            log("начали loadProcessorsTypes...");

            // A new dictionary is made on each call, so types from a previous run are dropped
            // rather than merged.
            listProcessorsTypes = new Dictionary<string, Type>();

            Assembly asm = Assembly.GetExecutingAssembly();
            log("текущая сборка: " + asm.FullName);

            List<Assembly> listAssm = new List<Assembly>();
            listAssm.Add(asm);
            log("загружаем дополнительные сборки с ресурсами...");

            // getExtraResLibs returns the matching DLLs from the base folder first and then from
            // the CU folder, which fixes the order assemblies are scanned in and therefore which
            // duplicate type name is kept.
            string[] dlls = getExtraResLibs();
            log("найдено дополнительных: " + dlls.Length.ToString());
            foreach (string dll in dlls)
            {
                log("загружаем сборку из файла " + dll);
                // Paths come from a directory listing, so this check only matters if a file
                // disappears between listing and loading; in that case it is logged and skipped.
                if (File.Exists(dll))
                {
                    Assembly asm2 = Assembly.LoadFrom(dll);
                    log("загружено");
                    listAssm.Add(asm2);
                }
                else
                {
                    log("не найден файл, ничего не загружаем");
                }
            }

            foreach (Assembly asm1 in listAssm)
            {
                string s1 = asm1.Location;
                log("загружаем типы с формами из " + s1);
                int n = 0;

                try
                {
                    Type[] types = asm1.GetTypes();
                }
                catch (Exception e)
                {
                    // Type-loading failures are only logged here and do not stop the loop. For a
                    // ReflectionTypeLoadException each LoaderException is logged with its index,
                    // because the outer message alone seldom names the missing dependency.
                    log("проблема загрузки типов из сборки " + asm1 + ": " + e.ToString());

                    if (e is ReflectionTypeLoadException)
                    {
                        var typeLoadException = e as ReflectionTypeLoadException;
                        var loaderExceptions = typeLoadException.LoaderExceptions;

                        log("исключений: " + loaderExceptions.Length);
                        for (int i1 = 0; i1 < loaderExceptions.Length; i1++)
                        {
                            log(i1 + ") " + loaderExceptions[i1].ToString());
                        }
                    }
                }

                // processTypes2 calls the callback for each FormProcGeneric type in the assembly.
                // Every callback here returns true.
                AssemblyHelper.processTypes2(asm1, typeof(FormProcGeneric), (t) =>
                {
                    // Abstract processors cannot be created, so they are left out of the map.
                    if (t.IsAbstract) return true;

                    if (asm1.FullName.Contains("RennefenUchetRes"))
                    {
                        var all = asm1.GetTypes();
                    }


                    // Keys are short names, so two classes with the same name in different
                    // namespaces or assemblies collide. The one met first stays and the second is
                    // reported through the error log.
                    if (listProcessorsTypes.ContainsKey(t.Name))
                    {
                        string s = string.Format("Тип {0} встретился второй раз!", t.Name);
                        log(s, true);
                        return true;
                    }


                    listProcessorsTypes.Add(t.Name, t);
                    n++;

                    return true;
                });


                log("загружено типов: " + n);

                // Loaders of imported files ([LoaderAtr] IFormLoader), by the name of the form
                // file they convert for.
                AssemblyHelper.processTypes2(asm1, typeof(WpfFormsLib.classes.interfaces.loaders.IFormLoader), (t) =>
                {
                    var atr = (WpfFormsLib.classes.interfaces.loaders.LoaderAtrAttribute)Attribute.GetCustomAttribute(t, typeof(WpfFormsLib.classes.interfaces.loaders.LoaderAtrAttribute));
                    // Only concrete types carrying the attribute are registered. Assignment
                    // through the indexer means that for a repeated name the last assembly scanned
                    // wins, which is the opposite rule from the processor map above.
                    if (atr != null && !t.IsAbstract) listLoadersTypes[atr.Name] = t;
                    return true;
                });

            }



            // Distinct drops repeated Assembly objects so that callers scanning for plugins do not
            // process the same assembly twice.
            var ret = listAssm.Select(a => a).Distinct().ToList();
            return ret;


        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static object getResource(string s)
        {
            // The dictionary is reloaded from the pack URI on every call and is not cached. A
            // ResourceDictionary indexer returns null for a missing key, so an unknown name gives
            // null rather than an exception.
            ResourceDictionary dict = (ResourceDictionary)Application.LoadComponent(new Uri("/LorveTecLib;component/src/Dictionary1.xaml", UriKind.Relative));
            object o = dict[s];
            return o;
        }
        /// <summary>
        /// Returns null when the key is missing; a resource that exists but is not a
        /// ControlTemplate makes the cast throw InvalidCastException.
        /// </summary>
        public static ControlTemplate getControlTEmplate(string s)
        {
            var t = getResource(s);
            if (t == null) return null;
            return (ControlTemplate)t;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static string getProgName()
        {
            return "Астра Учет";
        }

        /// <summary>
        /// Creates one instance of every IFunc implementation in engineLib's assembly through its
        /// parameterless constructor and keeps them in listRSfuncs.
        /// </summary>
        private static void loadRSfunctions()
        {
            listRSfuncs = new List<IFunc>();
            List<Type> list = loadSomeInterfaces(typeof(engineLib), typeof(IFunc));
            foreach (Type t in list)
            {
                IFunc func = (IFunc)Activator.CreateInstance(t);
                listRSfuncs.Add(func);
            }
        }
        private static Dictionary<string, Type> loadSomeInterfacesAsMap(Type tbAssm, Type tpInterface)
        {
            var asm = tbAssm.Assembly;
            return loadSomeInterfacesAsMap(asm, tpInterface);
        }
        /// <summary>
        /// Builds a short-name to type map. When two types share Type.Name, the first one returned
        /// by GetTypes is kept.
        /// </summary>
        private static Dictionary<string, Type> loadSomeInterfacesAsMap(Assembly aaa, Type tpInterface)
        {
            List<Type> list = loadSomeInterfaces(aaa, tpInterface);

            Dictionary<string, Type> ret = new Dictionary<string, Type>();
            foreach (Type t in list)
            {
                if (!ret.ContainsKey(t.Name)) ret.Add(t.Name, t);
            }

            return ret;
        }
        private static List<Type> loadSomeInterfaces(Type tbAssm, Type tpInterface)
        {
            var asm = tbAssm.Assembly;
            return loadSomeInterfaces(asm, tpInterface);
        }
        /// <summary>
        /// GetInterface matches by the interface's simple name, so any type that implements an
        /// interface with that name, including through a base class, is selected whatever its
        /// namespace.
        /// </summary>
        private static List<Type> loadSomeInterfaces(Assembly asm, Type tpInterface)
        {
            List<Type> ls = new List<Type>(asm.GetTypes());
            List<Type> ret = ls.FindAll(t =>
            {

                Type t1 = t.GetInterface(tpInterface.Name);

                var ret2 = (t1 != null);
                return ret2;
            });



            return ret;
        }

        /// <summary>
        /// Creates one instance of every class in DirGeneric's assembly that derives from
        /// DirGeneric, directly or further down the chain, using parameterless constructors.
        /// </summary>
        private static void loadDirs()
        {
            Type tt = typeof(DirGeneric);
            Assembly asm = tt.Assembly;
            List<Type> ls = new List<Type>(asm.GetTypes());
            List<Type> objects = ls.FindAll(t =>
            {
                return t.IsSubclassOf(tt);
            });

            listDirs = new List<DirGeneric>();
            foreach (Type o in objects)
            {
                DirGeneric dg = (DirGeneric)Activator.CreateInstance(o);
                listDirs.Add(dg);

                // If several DirRS instances exist, dirRS ends up holding the last one created.
                if (dg is DirRS) dirRS = dg;
            }

        }
        public static DirGeneric dirRS { get; set; }

        private static FrameworkElement warnTri = null;
        /// <summary>
        /// Loads img/warn.png from FormProcGeneric's assembly. If loading throws, a 16 by 16 red
        /// ellipse is used instead, so warnTri is never left null after this runs.
        /// </summary>
        private static void createWarnTri()
        {
            try
            {
                var img = CommonHelper.getImageFromRes("img/warn.png", typeof(FormProcGeneric));
                warnTri = img;
            }
            catch (Exception ex)
            {
                Ellipse ell = new Ellipse();
                ell.Width = 16;
                ell.Height = 16;
                ell.Fill = Brushes.Red;
                warnTri = ell;
            }

        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static FrameworkElement getWarnTriangle()
        {
            // Returns the same element instance on every call; callers do not get a fresh copy.
            return warnTri;
        }

        public static void loadPeriods()
        {
        }

        public static char CHAR_RESTR_DIVIDER
        {
            get
            {
                return '☺';
            }
        }

        public static char CHAR_EQUAL_DIVIDER
        {
            get
            {
                return '☻';
            }
        }

        public static List<string> listRestr
        {
            get
            {
                return CommonWpfLib.XSD.PanelCreateRestrict.listRestr;
            }
        }

        public static bool ask(string s)
        {
            MessageBoxResult mr = MessageBox.Show(s, "Вопрос", MessageBoxButton.YesNo, MessageBoxImage.Question);
            return mr == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Fills the combo with years from 2010 up to the current year, or one year further in dev
        /// mode. With current year Y, the loop runs while year &lt; Y + 1 (normal) or year &lt; Y +
        /// 2 (dev), so the last entry is Y or Y + 1.
        /// </summary>
        public static void loadYears(System.Windows.Controls.ComboBox cbYear)
        {
            int addYears = 1;
            if (IsDevMode) addYears = 2;

            for (int year = 2010; year < DateTime.Now.AddYears(addYears).Year; year++)
            {
                cbYear.Items.Add(year.ToString());
            }

            // Selects the last, newest year. With an empty combo the index would be -1, which
            // clears the selection.
            cbYear.SelectedIndex = cbYear.Items.Count - 1;
        }

        public static string VerProg { get; set; }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static Brush brushPink = Brushes.Pink;
        public static Brush brushRosstatGrid = new SolidColorBrush(Color.FromRgb(230, 230, 230));
        public static Brush brushWindow = SystemColors.WindowBrush;
        public const char CHAR_COPYPASTE_DIVIDER = '♥';
        public static int tab_order_index = 0;

        public static SettHelper2 settHelper = null;
        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static SettHelperLocal settLocal = null;
        /// <summary>
        /// Per reference name, the item count and first value. Database refs fill it first;
        /// loadRefsLocal then overwrites or adds entries for refs defined in the form file.
        /// </summary>
        public static Dictionary<string, RefInfo> mapRefsCount = new Dictionary<string, RefInfo>();
        public static Dictionary<string, string> mapOksm;
        /// <summary>
        /// Database reference name to the whole reference packed into one string. It is rebuilt by
        /// loadRefsFromDb and merged into mapRefsLocal by loadRefsLocal.
        /// </summary>
        public static Dictionary<string, string> mapRefs;
        public static Dictionary<string, string> mapHints = new Dictionary<string, string>();
        public const string EXT_WPFFORMS = "cu";
        /// <summary>
        /// Re-entrancy guard for the reference-button click handler. It is set before a dialog
        /// opens and always cleared in the handler's finally block, so a second click while a
        /// selection window is open is ignored.
        /// </summary>
        private static bool isOpeningRef = false;

        public const string REF_VALUE_INSTEAD_CODE = "REF_VALUE_INSTEAD_CODE";
        public const string SET_ALSO_VALUE = "SET_ALSO_VALUE(";
        public const string ONLINE_WRAP_TEXTBLOCK = "ONLINE_WRAP_TEXTBLOCK";
        public const string FE_COLLAPSED = "FE_COLLAPSED";
        public const string NEED_CLEAR = "NEED_CLEAR_ON_BLOCK_DELETE";
        public const string ALLOW_GROUPED_EXCLUDED_BLOCK = "ALLOW_GROUPED_EXCLUDED_BLOCK";
        public const string REF_IN_CODE = "REF_IN_CODE";
        public const string ERROR_ON_ENUMERATE = "ERROR_ON_ENUMERATE";
        public const string MULTY_FOR_TEMPLATE = "MULTY_FOR_TEMPLATE";
        private const string CO_REF_PREFIX = "CO_REF:";
        /// <summary>
        /// Every reference name visible to the open form: form-file refs first, then database refs
        /// whose names are not already taken. isRefExist and getCustomRefPlugin read it.
        /// </summary>
        public static Dictionary<string, string> mapRefsLocal;
        public static List<string> listNamesLocal = new List<string>();

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public static string[] verbosePeriod(int i)
        {
            // Casts the integer to Periods and returns a two-element array: element 0 is a
            // two-digit code and element 1 a display name. For example, Periods.month_3 gives
            // {"03", "март"}, and Periods.kvartal_2 gives code "22".
            Periods p = (Periods)i;
            string[] ret = new string[2];
            switch (p)
            {
                case Periods.kvartal_1:
                    ret[0] = "21";
                    ret[1] = "1 квартал";
                    break;
                case Periods.kvartal_2:
                    ret[0] = "22";
                    ret[1] = "2 квартал/полугодие";
                    break;
                case Periods.kvartal_3:
                    ret[0] = "23";
                    ret[1] = "3 квартал/9 месяцев";
                    break;
                case Periods.kvartal_4:
                    ret[0] = "24";
                    ret[1] = "4 квартал/год";
                    break;
                case Periods.month_1:
                    ret[0] = "01";
                    ret[1] = "январь";
                    break;
                case Periods.month_2:
                    ret[0] = "02";
                    ret[1] = "февраль";
                    break;
                case Periods.month_3:
                    ret[0] = "03";
                    ret[1] = "март";
                    break;
                case Periods.month_4:
                    ret[0] = "04";
                    ret[1] = "апрель";
                    break;
                case Periods.month_5:
                    ret[0] = "05";
                    ret[1] = "май";
                    break;
                case Periods.month_6:
                    ret[0] = "06";
                    ret[1] = "июнь";
                    break;
                case Periods.month_7:
                    ret[0] = "07";
                    ret[1] = "июль";
                    break;
                case Periods.month_8:
                    ret[0] = "08";
                    ret[1] = "август";
                    break;
                case Periods.month_9:
                    ret[0] = "09";
                    ret[1] = "сентябрь";
                    break;
                case Periods.month_10:
                    ret[0] = "10";
                    ret[1] = "октябрь";
                    break;
                case Periods.month_11:
                    ret[0] = "11";
                    ret[1] = "ноябрь";
                    break;
                case Periods.month_12:
                    ret[0] = "12";
                    ret[1] = "декабрь";
                    break;
                // A value with no matching Periods member still gets a result built from the raw
                // number, so 99 yields {"п 99", "период 99"}.
                default:
                    ret[0] = "п " + i.ToString();
                    ret[1] = "период " + i.ToString();
                    break;
            }

            return ret;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static MessageBoxResult askCancel(string s)
        {
            // Unlike ask, returns the full result so callers can tell No apart from Cancel or
            // closing the box.
            MessageBoxResult mr = MessageBox.Show(s, "Вопрос", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            return mr;
        }

        

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="pathToCu"></param>
        public static void loadRefsFromDb(string pathToCu)
        {
            // A null path means the standard CU folder from getFull_CU_pathOnly.
            string cu_path;
            if (pathToCu == null) cu_path = getFull_CU_pathOnly();
            else cu_path = pathToCu;

            var listRefs = loadXmlRefs(cu_path);
            // Counts are cleared before reloading so names of references that no longer exist do
            // not remain. mapRefs is replaced by a new dictionary below.
            mapRefsCount.Clear();


            mapRefs = new Dictionary<string, string>();
            foreach (XmlDocumentRef xr in listRefs)
            {
                if (!mapRefs.ContainsKey(xr.Name))
                {
                    // A reference named "kbk" is never put into mapRefs or mapRefsCount. For any
                    // other repeated name only the first XML file is used.
                    if (xr.Name == "kbk")
                    {
                        continue;
                    }
                    mapRefs.Add(xr.Name, xr.getRefOneString());

                    string def1 = xr.getFirstVal();
                    mapRefsCount.Add(xr.Name, new RefInfo(xr.Count, def1));

                }
            }


            // The country map is only built when an "oksm" reference was loaded; otherwise mapOksm
            // keeps its previous value or stays null.
            if (mapRefs.ContainsKey("oksm"))
            {
                createOksmMap();
            }

        }

        /// <summary>
        /// Splits the one-string "oksm" reference into lines and maps the text before the first '-'
        /// to the text after it. A line "A-B" gives key "A" and value "B".
        /// </summary>
        private static void createOksmMap()
        {
            var str = mapRefs["oksm"];

            var lines = PanelReference.getLinesFromOneStringRef(str);
            mapOksm = new Dictionary<string, string>();

            foreach (string line in lines)
            {
                // Only the first two pieces are used, so in "A-B-C" the value is "B". A line
                // without '-' makes arr[1] throw, and a repeated key makes Add throw.
                string[] arr = line.Split('-');
                mapOksm.Add(arr[0], arr[1]);
            }

        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public static int getIndexInParentPanel(FrameworkElement ui)
        {
            // The element must sit directly inside a Panel; for any other parent the exception
            // message names both the element type and the actual parent type.
            Panel p = ui.Parent as Panel;
            if (p == null) throw new Exception(string.Format("Родителем элемента {0} является {1}, а не {2}"
                , ui.GetType().Name, ui.Parent.GetType().Name, typeof(Panel).Name));

            // Stays -1 if the element is somehow not among the children, and the loop stops at the
            // first match.
            int index = -1;
            for (int i = 0; i < p.Children.Count; i++)
            {
                if (p.Children[i] == ui)
                {

                    index = i;
                    break;
                }
            }

            return index;

        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="ex"></param>
        public static void runEx(Exception ex)
        {
            // The full exception text always goes to the log as an error. The user sees the full
            // text only in dev mode and otherwise just the message.
            log(ex.ToString(), true);
            string s;
            if (engineLib.IsDevMode) s = ex.ToString();
            else s = ex.Message;

            try
            {

                // If showing the dialog fails, for example when no window can be shown, that
                // failure is logged so runEx itself never throws from here.
                tell(s);
            }
            catch (Exception ex1)
            {
                log("не удалось отобразить диалоговое окно: " + ex1);
            }
        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="a"></param>

        public static void tellStringList(List<string> a)
        {
            // Joins the strings with CRLF so each item appears on its own line in one message box.
            string s = string.Join("\r\n", a.ToArray());
            tell(s);
        }





        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        private static string getUserFolder()
        {
            // Per-user data folder under the roaming application-data path. Used both for logs
            // and, when isUserTmp is set, as the base for temp files.
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + "/RennefenUchet"
                ;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static string getTmpBaseDir()
        {


            // Reads settHelper, so it depends on the static constructor having loaded the
            // settings.
            if (settHelper.isUserTmp)
            {
                string s = getUserFolder();
                return s;
            }

            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public static string getTmpDir()
        {
            string s1 = getTmpBaseDir();
            // Returns base\cu_tmp and creates the folder if missing, so callers can write into it
            // straight away.
            string s = Path.Combine(s1, "cu_tmp");

            Directory.CreateDirectory(s);

            return s;
        }
        public static string getFileInTemp(string s)
        {
            var ret = getTmpDir();
            // Only builds the path inside the temp folder; the file itself is neither created nor
            // checked.
            string resultPath = Path.Combine(ret, s);


            return resultPath;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="s"></param>
        public static void tell(object s, UIElement ui)
        {
            // Forwards to the overload that finds the element's window, with no extra buttons.
            tell(s, ui, null);
        }




        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="s"></param>
        /// <param name="listButts"></param>



        public static void tell(object s, UIElement ui, List<Button> listButts)
        {


            // Uses the window containing the element as the owner of the message box.
            var win = CommonHelper.getParentalWindow(ui);
            tell(s, win, listButts);
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="s"></param>
        public static void tell(object s, params object[] arr)
        {
            // Uses the application's main window as owner. The extra arguments are passed along to
            // the central overload.
            tell(s, Application.Current.MainWindow, null, arr);
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>

        public static void tell(object s, Window owner1)
        {
            tell(s, owner1, null);
        }

        public static void tell(object obj, Window owner1, List<Button> listButts, params object[] arr)
        {
            tell(obj, owner1, listButts, null, arr);
        }
        /// <summary>
        /// Lets the caller adjust the message window through setWin before it is shown, with the
        /// main window as owner.
        /// </summary>
        public static void tell2(object s, Action<Window> setWin)
        {
            tell(s, Application.Current.MainWindow, null, setWin, null);
        }
        /// <summary>
        /// Central overload that every other tell ends in. obj must be a string or a TextBlock: the
        /// text is taken from one of them for the log, while the original object is handed to the
        /// message window for display.
        /// </summary>
        public static void tell(object obj, Window owner1, List<Button> listButts, Action<Window> setWin, params object[] arr)
        {
            string s;
            if (obj is string) s = obj as string;
            else
            {
                var tb = obj as TextBlock;
                s = tb.Text;
            }
            log(s);

            // Each call builds a new modal message window with a fixed caption.
            CommonWpfLib.forms.MessageBox1 w = new CommonWpfLib.forms.MessageBox1(obj, "Сообщение");
            if (setWin != null)
            {
                // setWin runs before the icon, buttons and owner are set, so those later steps can
                // override what it changes.
                setWin(w);
            }

            // A 16 by 16 icon taken from this assembly's resources through the panel's image path
            // helper.
            var img1 = CommonHelper.getImageFromRes(  PanelNabivalka.getImgPath("agt_support.png"  ),typeof(engineLib));
            img1.Height = img1.Width = 16;


            w.setEllipse(img1);

            // Custom buttons are added only when at least one is given.
            if (listButts != null && listButts.Count > 0) w.addButtons(listButts);
            if (owner1 != null)
            {
                // WPF throws when Owner is set to a window that has never been shown, so an
                // invisible owner is skipped and the box opens without one.
                if (owner1.IsVisible)
                {
                    w.Owner = owner1;
                }
            }

            // Blocks until the user closes the box.
            w.ShowDialog();

        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="bb"></param>
        /// <param name="b"></param>
        public static void setBtnEnab(ButtonBase bb, bool b)
        {
            WpfFormsLib.forms.PanelNabivalka.setButtEnab(bb, b);
        }

        public static void setBackground(Control w)
        {
            // Uses the "brushGlobal" resource. When it is missing or not a Brush, the as-cast
            // gives null and the background is cleared.
            object o = getResource("brushGlobal");
            Brush brush = o as Brush;
            w.Background = brush;
        }

        public static void setIconAndBackground(Window w)
        {
            setIcon(w);
            setBackground(w);
        }

        public static void setIcon(Window w)
        {
            string icoName = "иконка.ico";
            // The icon is loaded from the img folder of FormProcGeneric's assembly through a URI
            // from CommonHelper.
            Uri uri = CommonHelper.getUri("img/" + icoName, typeof(FormProcGeneric));
            ImageSource src = BitmapFrame.Create(uri);
            w.Icon = src;
        }

        public static void setVisToGroup(params UIElement[] arr)
        {
            foreach (UIElement ui in arr) setVis(ui);
        }

        public static void setVis(UIElement ui)
        {
            // Shows developer-only elements in dev mode and collapses them otherwise, so they take
            // no layout space for normal users.
            if (IsDevMode) ui.Visibility = Visibility.Visible;
            else ui.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Routes messages to the shared logger: error level when err is true, info level
        /// otherwise.
        /// </summary>
        public static void log(string s, bool err = false)
        {
            if (err) CommonLib.RennefenLogger.error(s);
            else CommonLib.RennefenLogger.info(s);
        }

        public static bool isRefButton(UIElement ui)
        {
            // A reference button is any Button whose Tag is the string "btn1_ref"; RefButton
            // instances are recognised separately by the callers.
            bool ret = ui is Button && (ui as Button).Tag != null && (ui as Button).Tag as string == "btn1_ref";
            return ret;
        }

        public static TextBox1 getTextBoxFromButton(Button b)
        {
            // RefButton instances have no neighbouring text box, so null is returned and callers
            // skip text handling.
            if (b is classes.fake.boxes.RefButton) return null;

            // Expects the button to sit in a Grid whose first child is the TextBox1. If the first
            // child is something else, the as-cast yields null.
            Grid g = b.Parent as Grid;
            TextBox1 tb = g.Children[0] as TextBox1;
            return tb;
        }

        /// <summary>
        /// Builds a context menu with one "Очистить" item that clears the text box attached to
        /// whichever reference button opened the menu.
        /// </summary>
        private static ContextMenu getContextForButton(AfterRefPressedDel afterRefPressed)
        {
            ContextMenu cm = new ContextMenu();
            // Each time the menu opens it re-reads the button it was opened on through
            // PlacementTarget. Clearing is allowed for buttons without a text box and is otherwise
            // left to the processor; Items[0] is the clear item, the only one in the menu.
            cm.Opened += (s, e) =>
            {
                Button btn = cm.PlacementTarget as Button;
                PanelNabivalka pn = getPanelNabivalka(btn);
                FormProcGeneric proc = pn.getProc();
                TextBox1 tb = getTextBoxFromButton(btn);
                bool isEnabled;
                if (tb == null) isEnabled = true;
                else isEnabled = proc.isButtonCanResetText(tb);
                (cm.Items[0] as MenuItem).IsEnabled = isEnabled;
            };

            MenuItem miClear = new MenuItem();
            miClear.Header = "Очистить";
            miClear.Click += (s, e) =>
            {
                Button btn = cm.PlacementTarget as Button;
                PanelNabivalka pn = PanelNabivalka.getPanelNabivalka(btn);
                // The panel is marked modified before anything else, so the change is recorded
                // even if a later step throws.
                pn.setMody(true);
                FormProcGeneric proc = pn.getProc();
                TextBox1 tb = getTextBoxFromButton(btn);
                if (tb != null)
                {
                    tb.Text = "";
                    if (afterRefPressed != null)
                    {
                        // The callback gets empty strings for both the new and the previous value,
                        // and null for the last argument.
                        afterRefPressed(tb, btn, "", "", null);
                    }
                    proc.afterClearRef(tb, btn);
                }
                // Runs even when there is no text box, so multi-field cleanup still happens for
                // RefButton-style buttons.
                proc.clearMultyFields(btn, pn, tb);

                generic_rosstat gr = proc as generic_rosstat;
                // For generic_rosstat forms, fields that depend on this one are reset and the red
                // error marking is removed.
                if (gr != null && tb != null)
                {
                    tb.DependsReset(gr);
                    tb.clearRed();
                }
            };
            cm.Items.Add(miClear);
            return cm;
        }

        public static FormProcGeneric getProcFromElementOnNabivalka(UIElement u)
        {
            // Returns null when the element is not inside a PanelNabivalka.
            PanelNabivalka pn = getPanelNabivalka(u);
            if (pn == null) return null;

            FormProcGeneric proc = pn.getProc();
            return proc;
        }

        public static PanelNabivalka getPanelNabivalka(UIElement tbTarget)
        {
            // Returns the first PanelNabivalka in the order getParentalsChain lists the element
            // and its parents, or null if none.
            List<object> chain = CommonHelper.getParentalsChain(tbTarget, true);
            foreach (object o in chain)
            {
                if (o is PanelNabivalka)
                {
                    return o as PanelNabivalka;
                }
            }
            return null;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static string[] getSarr(FormProcGeneric proc, TextBox1 tbTarget)
        {
            // Returns the lines of the reference named by the text box's RefText, already passed
            // through the processor's filter; a reference the processor does not know gives an
            // empty array rather than null.
            string[] arrSorted;

            // "a+b" combines several references: each part's lines are fetched and filtered
            // separately, then concatenated in the order written. In this branch the parts are
            // used untrimmed and the "[" and "@" rules below are not applied.
            if (tbTarget.RefText.Contains("+"))
            {
                string[] arr = tbTarget.RefText.Split('+');
                List<string> listLines = new List<string>();
                foreach (string refme in arr)
                {
                    string[] temp = proc.getRefLines(refme);
                    if (temp == null) temp = new string[] { };

                    temp = proc.filterRef(temp, tbTarget);
                    listLines.AddRange(temp);
                }

                return listLines.ToArray();
            }

            // The base name is cut out of RefText step by step: "okved [x]" becomes "okved", and
            // "a@b@c" becomes "a@b" because only the text after the last '@' is removed.
            // isRefExist applies the same rules.
            string refname = tbTarget.RefText.Trim();
            if (refname.Contains("["))
            {

                refname = refname.Substring(0, refname.IndexOf("[")).Trim();
            }
            if (refname.Contains("@"))
            {

                refname = refname.Substring(0, refname.LastIndexOf("@"));
            }

            // Names starting with CO_REF: are read from a text file under the base Ref folder
            // instead of from the processor.
            if (refname.StartsWith(CO_REF_PREFIX))
            {
                arrSorted = getLinesFromKO_Ref(refname);
            }
            else
            {
                arrSorted = proc.getRefLines(refname);
            }

            // A missing reference gives an empty array, so the filter and the selection window
            // always receive a non-null array.
            if (arrSorted == null) arrSorted = new string[] { };

            // фильтровать предварительно
            arrSorted = proc.filterRef(arrSorted, tbTarget);

            return arrSorted;
        }

        private static string[] getLinesFromKO_Ref(string ref1)
        {

            // Reads the file as Windows-1251 lines and turns every '=' into '-', so "k=v" becomes
            // "k-v", the dash-separated form used for other reference lines. A missing file makes
            // ReadAllLines throw.
            string fnFull = getKORefFullName(ref1);
            string[] arr = System.IO.File.ReadAllLines(fnFull, Encoding.GetEncoding(1251));
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = arr[i].Replace("=", "-");
            }

            return arr;
        }

        /// <summary>
        /// Handles only custom (plugin) references for a TextBoxRS. When the selection window
        /// returns true, the text box gets the plugin's combined result; any other reference name
        /// gets a "not found" message box.
        /// </summary>
        public static void buttPressed(TextBoxRS tbTarget)
        {

            FormProcGeneric proc = tbTarget.getProc();
            RefPluginGeneric reff = getCustomRefPlugin(tbTarget.RefText, proc);
            if (reff != null)
            {
                WinRefSelectExt win = new WinRefSelectExt(reff, proc, null);
                win.Owner = Application.Current.MainWindow;
                bool? dr = win.ShowDialog();
                if (dr == true)
                {
                    var sarr = win.getSubItems();
                    string final = reff.getResultValue(sarr, proc, null);
                    tbTarget.Text = final;
                }
            }
            else
            {
                MessageBox.Show("не найден справочник: " + tbTarget.RefText);
            }
        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="ui"></param>
        public static void setReferenceButton(UIElement ui, AfterRefPressedDel afterRefPressed)
        {
            // Accepts either a Tag-marked Button or a RefButton. The context menu is replaced on
            // every call, but the click handler is attached at most once per ButtonRef thanks to
            // the IsHasHandler flag.
            if (isRefButton(ui) || ui is classes.fake.boxes.RefButton)
            {
                Button btn = ui as Button;

                btn.IsTabStop = false;
                btn.ContextMenu = getContextForButton(afterRefPressed);
                if (btn is classes.fake.boxes.ButtonRef && (btn as classes.fake.boxes.ButtonRef).IsHasHandler) return;

                btn.Click += (s, e) =>
                {
                    try
                    {
                        Button tb = s as Button;
                        // A click that arrives while another selection is running is dropped. The
                        // guard is cleared in the outer finally block, including on every early
                        // return below.
                        if (isOpeningRef)
                        {
                            return;
                        }

                        isOpeningRef = true;

                        // A RefButton shows its own dialog and skips all text-box logic below.
                        if (ui is classes.fake.boxes.RefButton)
                        {
                            (ui as classes.fake.boxes.RefButton).showDialog();
                            return;
                        }

                        FormProcGeneric proc = null;
                        TextBox1 tbTarget = getTextBoxFromButton(btn);

                        // The processor comes from the PanelNabivalka around the text box. Outside
                        // such a panel, panelNabiv is null and the call below throws into runEx.
                        var panelNabiv = getPanelNabivalka(tbTarget);
                        proc = (panelNabiv.getProc());

                        // A non-null string from beforeRefPressed vetoes opening and is shown to
                        // the user as the reason.
                        string notAllowed = proc.beforeRefPressed(tbTarget);
                        if (notAllowed != null)
                        {
                            tell(notAllowed);
                            return;
                        }

                        // Computed before the blank check so the existence test below can use it.
                        bool isDecline = proc.IsDeclineRefText(tbTarget.RefText);

                        // если попал в табличку которую вручную очистили
                        if (string.IsNullOrWhiteSpace(tbTarget.RefText))
                        {

                            // A blank RefText, such as in a table row cleared by hand, gets a
                            // processor-specific message instead of a selection window.
                            string message = proc.getStringNeZadanSpravochnik(tbTarget);
                            tell(message);


                            return;
                        }

                        // The non-short-circuit '&' evaluates isRefExist every time. The "not
                        // found" message appears only when the reference is missing and the
                        // processor declines this RefText.
                        if (!isRefExist(tbTarget.RefText) & isDecline)
                        {
                            tell("Не найден справочник с именем " + tbTarget.RefText);
                            return;
                        }

                        // текст вручную введенный
                        string valu1 = tbTarget.getText();
                        string desc1 = tbTarget.Descr;


                        // valu1, read above before any change, is the text the user typed; the
                        // callbacks receive it as the previous value next to the newly chosen one.
                        var custom = getCustomRefPlugin(tbTarget.RefText, proc);
                        if (custom != null)
                        {
                            // Lets the plugin read parameters encoded in RefText before it is
                            // shown, and gives it the clicked button.
                            RefPluginGeneric.setParamsToPluginIfNeeded(custom, tbTarget.RefText);
                            custom.setButton(tb);
                            WinRefSelectExt win = new WinRefSelectExt(custom, proc, null);
                            win.Owner = Application.Current.MainWindow;
                            bool? dr = win.ShowDialog();
                            if (dr == true)
                            {
                                var subItems = win.getSubItems();
                                string final = custom.getResultValue(subItems, proc, btn);
                                // A null result from the plugin leaves the text box unchanged,
                                // though the callback still receives null as the new value.
                                if (final != null) tbTarget.Text = final;
                                if (afterRefPressed != null) afterRefPressed(tbTarget, btn, final, valu1, null);

                                // Both after-hooks run only on a confirmed selection, after the
                                // text and the callback have been applied.
                                custom.afterAll(tbTarget);
                                custom.afterAllExt1(tbTarget, proc, subItems);
                                return;
                            }
                            else
                            {
                                // Cancelling lets the processor react, for example by restoring
                                // state; the text is not touched.
                                proc.afterRefCancel(tbTarget);
                                return;
                            }
                        }

                        // строки справочника
                        string[] sarr = getSarr(proc, tbTarget);
                        // The KBK-specific plugin is used only when the processor allows editing
                        // KBK and the reference name is "kbkrefauto" or is recognised as a KBK
                        // name.
                        bool isOkei = proc.isCanEditKbk();

                        RefPluginStandard refImpl;
                        if ((tbTarget.RefText == "kbkrefauto" || RefPluginStandardKbk.isRefNameStartsWithKbk(tbTarget.RefText)) && isOkei)
                        {
                            refImpl = new RefPluginStandardKbk(sarr, tbTarget);
                        }
                        else if (tbTarget.RefText.EndsWith("abn"))
                        {
                            // Names ending in "abn" use the classifier plugin; every other
                            // reference falls back to the processor's standard plugin.
                            refImpl = new RefPluginStandardClassifs(sarr, tbTarget);
                        }
                        else refImpl = proc.getStandardPlugin(sarr, tbTarget);

                        WinRefSelectExt win1 = null;

                        try
                        {
                            // The text box's validation info is passed to the window only for
                            // standard references, not for custom plugins.
                            win1 = new WinRefSelectExt(refImpl, proc, tbTarget.VldInfo);
                            win1.Owner = Application.Current.MainWindow;
                            bool? dr = win1.ShowDialog();
                            if (dr == true)
                            {
                                var sarr1 = win1.getSubItems();

                                string valu;
                                // When Descr contains REF_VALUE_INSTEAD_CODE and the chosen row
                                // has exactly two parts, the second part (the value) goes into the
                                // box instead of the plugin's result. For sub-items {"01", "Name"}
                                // the text becomes "Name".
                                if (tbTarget.Descr != null && tbTarget.Descr.Contains(REF_VALUE_INSTEAD_CODE) && sarr1.Length == 2)
                                {
                                    valu = sarr1[1];
                                }
                                else
                                {
                                    valu = refImpl.getResultValue(sarr1, proc, btn);

                                    // With SET_ALSO_VALUE in Descr and a two-part row, the plugin
                                    // result goes here and the second part is also written into
                                    // another field whose path is given inside the marker.
                                    if (tbTarget.Descr != null && tbTarget.Descr.Contains(SET_ALSO_VALUE) && sarr1.Length == 2)
                                    {
                                        setValueByPathFromDescr(tbTarget, sarr1[1], proc);
                                    }

                                }



                                // For generic_rosstat forms the check is switched off while the
                                // text is set and switched back on right after, so assigning the
                                // chosen value does not trigger the text box's check in between.
                                if (proc is generic_rosstat)
                                {
                                    tbTarget.UseCheck = false;
                                }



                                // The processor gets the final say on the stored text, given the
                                // box and the raw chosen value.
                                tbTarget.Text = proc.processValueAfterRef(tbTarget, valu);


                                if (proc is generic_rosstat)
                                {
                                    tbTarget.UseCheck = true;
                                }


                                // также после выбора зависимостей
                                if (proc is generic_rosstat)
                                {
                                    // Dependent fields are reset after the new value is in place,
                                    // so they see the selection.
                                    tbTarget.DependsReset(proc as generic_rosstat);
                                }


                                // The callback gets the value chosen before processValueAfterRef,
                                // together with the text the user had typed.
                                if (afterRefPressed != null) afterRefPressed(tbTarget, btn, valu, valu1, null);
                                return;
                            }
                            else
                            {
                                proc.afterRefCancel(tbTarget);
                            }

                        }
                        catch (Exception ex)
                        {
                            throw;
                        }
                        finally
                        {
                            // The selection window is closed in every case, including when an
                            // exception is rethrown to the outer handler.
                            if (win1 != null) win1.Close();
                        }


                    }
                    catch (Exception ex)
                    {
                        // Any failure in the click handler is logged and shown through runEx
                        // instead of escaping into the WPF event loop.
                        runEx(ex);
                    }
                    finally
                    {
                        isOpeningRef = false;
                    }




                };
                // Marks the ButtonRef so a later call to setReferenceButton only refreshes the
                // context menu and does not add a second click handler.
                if (btn is classes.fake.boxes.ButtonRef) (btn as classes.fake.boxes.ButtonRef).IsHasHandler = true;
            }
        }


        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="s"></param>
        public static bool calcBool(string s)
        {
            // Evaluates the script with calc1 and reads the completion value as a boolean.
            Jint.Native.JsValue jsv = calc1(s);
            bool bQwe = jsv.AsBoolean();

            return bQwe;

        }
        /// <summary>
        /// Returns defValue whenever calcObject yields null, which includes every evaluation
        /// failure, and the result's ToString otherwise.
        /// </summary>
        public static string calcString(string s, string defValue = "js eval error")
        {
            object o = calcObject(s);
            if (o == null) return defValue;
            return o.ToString();
        }
        /// <summary>
        /// Runs the script in a new Jint engine each call, so no variables or functions carry over
        /// between calls. The completion value, the value of the last evaluated statement, is
        /// converted to a .NET object.
        /// </summary>
        public static object calcObject(string s)
        {
            try
            {
                Jint.Engine engine = new Jint.Engine();
                engine = engine.Execute(s);
                Jint.Native.JsValue jsv = engine.GetCompletionValue();

                return jsv.ToObject();
            }
            catch (Exception ex)
            {

                string s1 = ex.ToString();
                // Errors are logged only at info level and turned into null; callers cannot tell a
                // failure from a script whose result converts to null.
                log(s1);
                return null;
            }
        }
        /// <summary>
        /// Same evaluation as calcObject but returns the raw JsValue, or null on failure.
        /// </summary>
        public static Jint.Native.JsValue calc1(string s)
        {
            try
            {
                Jint.Engine engine = new Jint.Engine();
                engine = engine.Execute(s);
                Jint.Native.JsValue jsv = engine.GetCompletionValue();

                return jsv;
            }
            catch (Exception ex)
            {

                string s1 = ex.ToString();
                log(s1);
                return null;
            }
        }

        /// <summary>
        /// Writes secVal into a second text box whose path is written in Descr as
        /// SET_ALSO_VALUE(path). For Descr "x SET_ALSO_VALUE(..\name) y", the path read is
        /// "..\name".
        /// </summary>
        private static void setValueByPathFromDescr(TextBox1 tbTarget, string secVal, FormProcGeneric proc)
        {
            //прочитать теперь путь и повторить поиск значения в элементе
            string descr = tbTarget.Descr;
            int n = descr.IndexOf(SET_ALSO_VALUE);
            n += SET_ALSO_VALUE.Length;
            int n1 = descr.IndexOf(")", n);
            // The path is the text between the marker and the first ')' after it, so a path cannot
            // itself contain ')'.
            string prrr = descr.Substring(n, n1 - n);

            //прочитали путь
            List<DependencyObject> listA = CommonHelper.getAncestors(tbTarget);
            string prrr2;
            // getParentByPoints uses the leading dot steps to climb to the right PanelMul and
            // gives back the rest of the path in prrr2, which is then resolved inside that panel.
            PanelMul pm = PanelMul.getParentByPoints(tbTarget, listA, prrr, out prrr2);

            object el = pm.getElementByXpath(prrr2, proc);
            // Only TextBox targets are written; any other element found is left unchanged.
            if (el is TextBox)
            {
                (el as TextBox).Text = secVal;
            }
        }

        /// <summary>
        /// Strips the CO_REF: prefix and builds base directory + "Ref\" + name + ".txt", so
        /// "CO_REF:abc" maps to the file abc.txt in the Ref folder.
        /// </summary>
        private static string getKORefFullName(string nameWithPref)
        {

            string s1 = nameWithPref.Substring(CO_REF_PREFIX.Length);
            string fnFull = AppDomain.CurrentDomain.BaseDirectory + "Ref\\" + s1 + ".txt";
            return fnFull;
        }
        /// <summary>
        /// Checks a RefText against the same forms getSarr accepts: a CO_REF: file must exist,
        /// every part of "a+b" (trimmed) must be in mapRefsLocal, and for "[" or "@" forms only the
        /// base name is looked up.
        /// </summary>
        private static bool isRefExist(string refName)
        {
            if (refName.StartsWith(CO_REF_PREFIX))
            {

                string fnFull = getKORefFullName(refName);
                return File.Exists(fnFull);
            }
            // For combined names all parts are required; one unknown part makes the whole
            // reference count as missing.
            if (refName.Contains("+"))
            {
                string[] arr1 = refName.Split('+');
                foreach (string s in arr1)
                {
                    if (!mapRefsLocal.ContainsKey(s.Trim())) return false;
                }

                return true;
            }
            if (refName.Contains("["))
            {
                int n = refName.IndexOf("[");

                refName = refName.Substring(0, n).Trim();
                return mapRefsLocal.ContainsKey(refName);

            }
            // The part after the last '@' is dropped and the rest is rejoined, so "a@b@c" is
            // looked up as "a@b", matching getSarr.
            if (refName.Contains("@"))
            {
                var temp = new List<string>(refName.Split('@'));
                temp.RemoveAt(temp.Count - 1);
                refName = string.Join("@", temp);
                return mapRefsLocal.ContainsKey(refName);

            }

            return mapRefsLocal.ContainsKey(refName);

        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static string loadRefsLocal(System.Xml.XmlDocument doc)
        {
            // Rebuilds mapRefsLocal from the form document's refs/ref nodes, then adds the
            // database refs in mapRefs. It returns null when everything merged, or text describing
            // name clashes.
            mapRefsLocal = new Dictionary<string, string>();
            XmlNodeList xl = doc.DocumentElement.SelectNodes("refs/ref");
            string err = null;
            foreach (XmlNode xn in xl)
            {

                // Each ref node must have a name attribute; without one, indexing Attributes
                // returns null and reading Value throws.
                string name = xn.Attributes["name"].Value;

                List<string> items = new List<string>();


                var xl1 = xn.SelectNodes("item");
                int countRef = xl1.Count;
                string def1 = "";
                // The default shown for the reference is the first value parsed from the first
                // item.
                if (xl1.Count > 0) def1 = PanelReference.getFirstValue(xl1[0].InnerText);

                foreach (XmlNode xn1 in xl1)
                {
                    string s1 = xn1.InnerText;
                    // Line breaks inside an item are replaced by spaces so that after joining
                    // items with CRLF each item stays on exactly one line.
                    if (s1.Contains("\r\n"))
                    {
                        s1 = s1.Replace("\r\n", " ");
                    }
                    items.Add(s1);
                }
                string val = string.Join("\r\n", items.ToArray());

                // For a repeated name the first definition stays and only the first clashing name
                // is reported.
                if (mapRefsLocal.ContainsKey(name))
                {
                    if (err == null)
                    {
                        err = "Раздел справочников в файле содержит повторяющиеся имена, например " + name;
                    }
                }
                else
                {
                    // тут локальный справочник может сбиться : count только для удаленных
                    mapRefsLocal.Add(name, val);
                    // Local refs overwrite the counts loaded from the database, so mapRefsCount
                    // reflects what the form actually uses.
                    if (mapRefsCount.ContainsKey(name))
                    {
                        mapRefsCount[name] = new RefInfo(countRef, def1);
                    }
                    else mapRefsCount.Add(name, new RefInfo(countRef, def1));
                }




            }

            // если есть удаленные справочники
            if (mapRefs != null && mapRefs.Count > 0)
            {
                // Database refs are added only under names the form file did not define. Each
                // clash appends a line to err; when err was still null the result starts with
                // CRLF, because null concatenates as empty.
                foreach (var v in mapRefs)
                {
                    if (mapRefsLocal.ContainsKey(v.Key))
                    {
                        err = err + "\r\nСправочник в шаблоне повторяет имена справочников из БД, например " + v.Key;
                    }
                    else mapRefsLocal.Add(v.Key, v.Value);
                }
            }
            return err;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static string getRef()
        {
            // Full path of ref.xml inside the CU folder.
            string resultName = getFull_CU_path("ref.xml");


            return resultName;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static string getFull_CU_pathOnly()
        {
            return _full_CU_pathOnly;
        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static string getFull_CU_path(string s)
        {
            // Only the file-name part of s is kept, so "x\y\ref.xml" resolves to ref.xml directly
            // in the CU folder.
            string s1 = getFull_CU_pathOnly();
            s = Path.GetFileName(s);
            return Path.Combine(s1, s);
        }

        public const string CU_FOLDER = "CU";

        public const string DEV = "dev";
        public const int MAX_CORR = 999;

        private static string _full_CU_pathOnly = null;

        public const string CU_DB_NAME_PURE = "uchet.sdf";
        public static List<string> listFindLast = new List<string>();

        public const string CUO_CELL_ONE_LINE = "CUO_CELL_ONE_LINE";

        public const string CUO_CLASS = "CUO_CLASS";


        public static string loginCurrent;
        // список юзеров записанных в настройках или введенный руками
        public static List<UserEntry> listAllUsers = new List<UserEntry>();

        /// <summary>
        /// Writes one audit row with the server's getdate() time, for MSSQL only; on SQL CE the
        /// call does nothing. user_cu must already be set because its Id is read without a check.
        /// </summary>
        public static void addLogToDB(DinamicSQLGeneric sql, int abn_id, int form_id, string cmd, string ext)
        {
            if (!sql.IsMSSQL) return;

            string userId = user_cu.Id.ToString();
            // The ids are inserted as numbers, while the action and extra text are placed inside
            // quotes after escapeSql doubles every quote. A null cmd or ext formats as an empty
            // string, giving ''.
            string query = string.Format("insert into [LOG]([LOG_ABN_ID] ,[LOG_FORM_ID], [LOG_USER_ID] ,[LOG_ACTION] ,[LOG_DATE] ,[LOG_EXT]) values({0},{1}, {2}, '{3}', getdate(), '{4}')"
                , abn_id, form_id, userId, escapeSql(cmd), escapeSql(ext));
            sql.ExecuteNonQuery(query);
        }

        /// <summary>
        /// Doubles each single quote so text can sit inside a quoted SQL literal: O'Neil becomes
        /// O''Neil. Null passes through as null.
        /// </summary>
        private static string escapeSql(string s)
        {
            if (s == null) return null;
            return s.Replace("'", "''");
        }

        public static void processFile()
        {
        }

        /// <summary>
        /// The writer is only flushed and not disposed, because disposing it would also close the
        /// MemoryStream. Position is reset to 0 so the caller reads from the start; the caller owns
        /// the stream.
        /// </summary>
        public static Stream GenerateStreamFromString(string s)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter writer = new StreamWriter(ms);
            writer.Write(s);
            writer.Flush();
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Gives the adjective form of the period category; any other value, including none, falls
        /// back to the enum name.
        /// </summary>
        public static string verbosePerCatPrilag(PerCat cat)
        {
            if (cat == PerCat.decade) return "декадная";
            else if (cat == PerCat.kvartal) return "квартальная";
            else if (cat == PerCat.month) return "месячная";
            else if (cat == PerCat.week) return "недельная";
            else if (cat == PerCat.year) return "годовая";
            else if (cat == PerCat.yearHalf) return "полугодовая";
            else return cat.ToString();
        }

        /// <summary>
        /// Gives the noun form, including a text for none; unknown values fall back to the enum
        /// name.
        /// </summary>
        public static string verbosePerCat(PerCat cat)
        {
            if (cat == PerCat.decade) return "Декада";
            else if (cat == PerCat.kvartal) return "Квартал";
            else if (cat == PerCat.month) return "Месяц";
            else if (cat == PerCat.week) return "Неделя";
            else if (cat == PerCat.year) return "Год";
            else if (cat == PerCat.yearHalf) return "Полугодие";
            else if (cat == PerCat.none) return "Отсутствует";
            else return cat.ToString();
        }

        /// <summary>
        /// Looks for an exact, case-sensitive match among all command-line arguments, including the
        /// executable path in position 0.
        /// </summary>
        public static bool isComArgHasValue(string p)
        {
            string[] arr = Environment.GetCommandLineArgs();
            List<string> list = new List<string>(arr);
            return list.Contains(p);
        }

        /// <summary>
        /// Returns the first custom facet type whose short name equals qua, or null when none
        /// matches. listCustomFacets must already be set by the static constructor.
        /// </summary>
        public static Type getTypeOfCustomFacet(string qua)
        {
            List<Type> found = listCustomFacets.FindAll(t => t.Name == qua);
            if (found == null || found.Count == 0) return null;
            return found[0];
        }

        /// <summary>
        /// Collects extension DLLs from the base directory first and then from the CU folder;
        /// loadProcessorsTypes scans assemblies in this order.
        /// </summary>
        public static string[] getExtraResLibs()
        {
            List<string> list = new List<string>();
            string[] files = getResFiles(AppDomain.CurrentDomain.BaseDirectory);
            list.AddRange(files);
            string cuPath = getFull_CU_pathOnly();
            files = getResFiles(cuPath);
            list.AddRange(files);
            return list.ToArray();
        }

        private static string[] getResFiles(string dir)
        {
            // Two patterns are searched in the top folder only, and loader DLLs are listed after
            // the resource DLLs.
            string[] files = Directory.GetFiles(dir, "RennefenUchetRes*.dll", SearchOption.TopDirectoryOnly);
            return files.Concat(Directory.GetFiles(dir, "Loaders*.dll", SearchOption.TopDirectoryOnly)).ToArray();
        }

        public static Stream getStreamFromFile(string way)
        {
            // Opens read-only but lets other processes keep the file open for reading and writing.
            // The caller must dispose the stream.
            FileStream fs = new FileStream(way, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            return fs;
        }

        /// <summary>
        /// Extracts the value after a key up to the next ';'. For full "a=1;width=20;" and begin
        /// "width", the key starts at 4, the next ';' is at 12, the value starts at 4 + 5 + 1 = 10,
        /// giving "20". Without a later ';' the rest of the string is returned.
        /// </summary>
        public static string getValueFromBorderHrml(string full, string begin)
        {
            int nBegin = full.IndexOf(begin);
            int nEnd = full.IndexOf(";", nBegin + 1);
            nBegin += begin.Length + 1;
            string ret;
            if (nEnd < 0)
            {
                ret = full.Substring(nBegin);
            }
            else
            {
                ret = full.Substring(nBegin, nEnd - nBegin);
            }
            return ret;
        }

        public static string getConnStr()
        {
            return ConnStr;
        }

        /// <summary>
        /// Builds the SQL CE connection string for uchet.sdf inside the given CU folder, with the
        /// maximum database size set to 400.
        /// </summary>
        private static string getFullPathConnStr(string s, string cu)
        {
            string dbPath = Path.Combine(cu, CU_DB_NAME_PURE);
            return "Max Database Size=400; Data Source=" + dbPath;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="sqlLocal"></param>
        public static void reloadAllUsers(DinamicSQLGeneric sqlLocal)
        {
            // Reloads every user not marked deleted, but only on MSSQL; on SQL CE the list is left
            // empty.
            listAllUsers.Clear();
            List<Dictionary<string, object>> dlist = new List<Dictionary<string, object>>();
            if (sqlLocal.IsMSSQL)
            {
                dlist = sqlLocal.ExecuteQuery("select * from [user] where usr_deleted is null");
                listAllUsers.Clear();
                foreach (Dictionary<string, object> d in dlist)
                {

                    UserEntry u = new UserEntry(d);

                    listAllUsers.Add(u);
                }

            }
        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="sqlLocal"></param>

        public static void loadAbonentsToCombo(DinamicSQLGeneric sqlLocal, System.Windows.Controls.ComboBox cbAbonents1, bool withDeleted)
        {
            // The combo is emptied first so repeated calls do not add the same abonents again.
            cbAbonents1.Items.Clear();

            string s1 = "select * from [abonent] ";
            if (!withDeleted)
            {
                s1 += " where abn_deleted is null";
            }

            List<Dictionary<string, object>> dlist = sqlLocal.ExecuteQuery(s1);

            // db_ver defaults to "1" when nothing has set it yet.
            if (db_ver == null) db_ver = "1";
            // Users are reloaded before the loop so each Abonent can match logins against a
            // current list.
            reloadAllUsers(sqlLocal);
            foreach (Dictionary<string, object> d in dlist)
            {

                Abonent a1 = new Abonent();
                a1.Name = d["ABN_NAME"].ToString();

                a1.Inn = d["ABN_INN"].ToString();
                a1.DateDeleted = (DateTime?)d["ABN_DELETED"];

                a1.xml = d["ABN_EXT"].ToString();
                a1.listUsersTemp = new System.Collections.ObjectModel.ObservableCollection<UserEntry>();

                a1.Id = (int)d["ABN_ID"];



                // Users are loaded before the XML settings are applied, and both run before the
                // login check below.
                a1.reloadUsers();
                a1.initViaXml();


                bool isCanShow = false;
                if (sqlLocal.IsMSSQL) isCanShow = a1.isHasCurrentLogin(loginCurrent);

                // вообще вторая часть условия - для активного юзера абонент однозначно содержит юзера с таким логином, ввиду других условий выборки
                // но это без кеширования
                if (!sqlLocal.IsMSSQL || isCanShow) cbAbonents1.Items.Add(a1);
            }

        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static DinamicSQL getSql()
        {
            // Opens the database for the standard CU folder.
            string cu_path = getFull_CU_pathOnly();

            var ret = getSql(cu_path);

            return ret;

        }

        public static DinamicSQL getSql(string cu_path)
        {
            DinamicSQL sqlLocal;
            string cs1 = getConnStr();

            // A connection string naming an .sdf file (case-insensitive) means a local SQL CE
            // database in cu_path; anything else is used as an MSSQL connection string unchanged.
            if (cs1.ToLower().Contains(".sdf"))
            {
                cs1 = getFullPathConnStr(cs1, cu_path);
                sqlLocal = new DinamicSQL(cs1, MyDBType.SQL_CE);

                // перед любым дальнейшим обращением обновить 
                string srcDB = Path.Combine(cu_path, engineLib.CU_DB_NAME_PURE);

                // The file is upgraded to the 4.0 format before it is verified or opened, so later
                // checks run on the current format.
                DinamicSQL.UpgradeTo40IfNecessary(cs1, srcDB);


                log("проверяем целостность БД " + cs1);
                bool isGood = true;
                // The integrity check is skipped in dev mode, and isGood then stays true.
                if (!IsDevMode)
                {
                    isGood = DinamicSQL.verify(cs1);
                }

                if (!isGood)
                {
                    try
                    {
                        log("БД не в порядке. Пытаемся восстановить...");
                        // A normal repair is tried first. If it throws, the user is asked before
                        // the lossy repair runs, since that one may lose data; answering no leaves
                        // the database as it is.
                        DinamicSQL.repair(cs1);
                        log("БД восстановлено");
                    }
                    catch (Exception ex)
                    {

                        string s1 = string.Format("Ошибка восстановления базы данных: {0}. \r\nПроизвести восстановление БД с возможной потерей/порчей некоторой части данных?", ex.Message);
                        log(ex.ToString());
                        if (ask(s1))
                        {
                            try
                            {
                                log("пытаемся восстановить с потерей...");
                                DinamicSQL.repairExt(cs1);
                                log("восстановлено с потерей");

                            }
                            catch (Exception ex1)
                            {
                                log(ex1.ToString());
                                string s2 = "Восстановление завершилось ошибкой: " + ex1.Message + "\r\nОбратитесь в Центр поддержки клиентов!";
                                tell(s2);

                            }
                        }
                    }

                }
                else
                {
                    log("БД в порядке");
                }
            }
            else
            {
                sqlLocal = new DinamicSQL(cs1, MyDBType.MSSQL);
            }

            // The connection object is returned even when repair failed, so callers may still hit
            // errors on first use.
            return sqlLocal;
        }

        public static string db_ver { get; set; }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="fnsql"></param>
        /// <param name="ver"></param>
        public static void updateDb(DinamicSQLGeneric sql, string fnsql, string ver)
        {
            // Runs the update script file, read as Windows-1251, then stores ver in the [ver]
            // table. Any error goes to runEx, and the version row is only updated if the whole
            // script ran.
            try
            {
                log("выполняем обновление структуры базы...");
                string txt = File.ReadAllText(fnsql, Encoding.GetEncoding(1251));
                scriptExecute(sql, txt);

                log("обновление завершено.");
                log("обновляем БД до версии " + ver);
                // The version is written into a quoted literal after escapeSql doubles its quotes.
                int ret = sql.ExecuteNonQuery(string.Format("update [ver] set ver_value='{0}'", escapeSql(ver)));
                log("обновлено записей: " + ret.ToString());
            }
            catch (Exception ex)
            {
                runEx(ex);

            }
        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="txt"></param>
        public static void scriptExecute(DinamicSQLGeneric sql, string txt)
        {
            log("разбиваем скрипт на команды...");
            // Split uses each character of "\r\n;" as a separator, so every line and every
            // semicolon-separated piece becomes its own command. "a;\r\nb" yields "a" and "b".
            string[] arr = txt.Split("\r\n;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            log("команд получилось: " + arr.Length.ToString());
            int qq = 0;
            for (int i = 0; i < arr.Length; i++)
            {
                string cmd1 = arr[i];
                // Whitespace-only pieces are skipped and not counted; the remaining commands run
                // in file order and the first failing one throws to the caller.
                if (string.IsNullOrWhiteSpace(cmd1)) continue;
                {
                    cmd1 = cmd1.Trim();

                    log("выполняем: " + cmd1);
                    int n = 0;
                    n = sql.ExecuteNonQuery(cmd1);
                    log("вернулось значение (ноль не обязательно значит, что не отработало): " + n.ToString());
                    qq++;
                }
            }
            log("выполнено команд: " + qq.ToString());
        }


        /// <summary>
        /// Filled only by loadXmlRefs; getRefByName reads it.
        /// </summary>
        private static List<XmlDocumentRef> listXmlRefs;

        public const string ADD_COPY = "добавить(копировать)";
        public const string NULLABLE_EMPTY = "NULLABLE_EMPTY";
        public const string COPYPASTE_INFO = "1";
        public const string REF_CUSTOM_PREFIX = "custom:";
        public static Brush brushPaddingEditor = new SolidColorBrush(Color.FromArgb(64, 128, 128, 128));
        public static string KO_14 = "АСТРА ОТЧЕТ";
        public static string REF_CUSTOM_NAME = "ref_custom.xml";
        public const string POLIZ = "Польз.";
        public static UserCU user_cu = null;
        public const string JORNAL_NEW = "NEW";
        public const string JORNAL_CHANGE = "CHANGE";
        public const string JORNAL_DELETE = "DEL";
        public static string PASS_AUTO_RESTRICT = "PASS_AUTO_RESTRICT";
        public static bool CorporateMode = false;

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="s1"></param>
        /// <returns></returns>
        public static XmlDocumentRef getRefByName(string s1)
        {
            // Linear search by exact name. listXmlRefs must already be loaded by loadXmlRefs or
            // the loop throws on null.
            foreach (XmlDocumentRef xdr in listXmlRefs)
            {
                if (s1 == xdr.Name) return xdr;
            }

            return null;
        }
        public static XmlDocumentRef getRefOkei()
        {
            return getRefByName("okei");
        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static List<XmlDocumentRef> loadXmlRefs(string cu_path)
        {

            // Each call replaces the list, so earlier loaded refs are dropped.
            listXmlRefs = new List<XmlDocumentRef>();

            string refs = Path.Combine(cu_path, "refs");


            // A missing refs folder gives an empty list rather than an error.
            if (!Directory.Exists(refs)) return listXmlRefs;
            string[] files = Directory.GetFiles(refs, "*.xml", SearchOption.TopDirectoryOnly);

            foreach (string fn in files)
            {
                try
                {
                    XmlDocumentRef doc = new XmlDocumentRef(Path.GetFileNameWithoutExtension(fn));
                    doc.Load(fn);
                    listXmlRefs.Add(doc);
                }
                catch (Exception ex)
                {
                    // A file that fails to load is logged and skipped, and the rest still load.
                    log("ошибка загрузки справочника " + fn + ": " + ex.ToString());
                }
            }

            return listXmlRefs;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <returns></returns>
        public static string getVklOtklButtonName()
        {
            return "вкл./откл.";
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static int brCount { get; set; }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static bool isEditor { get; set; }


        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="gs"></param>
        /// <returns></returns>
        public static bool IsTopLevelGrid(GridSplittered2 gs)
        {
            // Walks the ancestors in the order getAncestors returns them: meeting another
            // GridSplittered2 first means nested and gives false, meeting a ScrollViewer first
            // gives true, and reaching neither gives false.
            List<DependencyObject> list = CommonHelper.getAncestors(gs);
            foreach (DependencyObject o in list)
            {
                if (o is GridSplittered2)
                {
                    return false;
                }

                if (o is ScrollViewer)
                {
                    return true;
                }


            }


            return false;

        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="refText"></param>
        /// <returns></returns>
        public static RefPluginGeneric getCustomRefPlugin(string refText)
        {
            // Everything from the first '(' on is dropped before the lookup, so this overload
            // never reaches the bracketed-reference branch that would need a processor.
            if (string.IsNullOrWhiteSpace(refText)) return null;
            if (refText.Contains("("))
            {
                int n = refText.IndexOf("(");
                refText = refText.Substring(0, n);
            }

            return getCustomRefPlugin(refText, null);

        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        /// <param name="refText"></param>
        /// <returns></returns>
        public static RefPluginGeneric getCustomRefPlugin(string refText, FormProcGeneric proc)
        {
            try
            {

                refText = refText.Trim();

                // Only names starting with "custom:" are plugins; any other RefText gives null so
                // callers fall back to standard references.
                if (refText == null || !refText.StartsWith(engineLib.REF_CUSTOM_PREFIX)) return null;
                string s1 = refText.Substring(engineLib.REF_CUSTOM_PREFIX.Length);
                // если внутри скобки(справочник)
                object o2 = null;
                if (s1.Contains("("))
                {
                    int n = s1.IndexOf("(");
                    // For "custom:Plug(okved)" the plugin name is "Plug" and the reference is
                    // "okved", with spaces and brackets trimmed. When that reference is known, its
                    // lines come from the processor and go to the plugin constructor.
                    string s2 = s1.Substring(n).Trim(" ()".ToCharArray());
                    s1 = s1.Substring(0, n).Trim();
                    if (mapRefsLocal.ContainsKey(s2))
                    {
                        string[] arr = proc.getRefLines(s2);
                        o2 = arr;
                    }
                }

                // An unknown plugin name throws, but the catch below turns it into null, so
                // callers only see null.
                if (!mapRefPlugins.ContainsKey(s1)) throw new Exception("Не найден плагин формирования справочника: " + s1);
                Type t1 = mapRefPlugins[s1];

                RefPluginGeneric ret;
                // Without reference lines the parameterless constructor is used; otherwise the
                // plugin type must have a constructor taking a string array.
                if (o2 == null)
                {
                    object o1 = Activator.CreateInstance(t1);
                    ret = (RefPluginGeneric)o1;
                }
                else
                {
                    ret = (RefPluginGeneric)Activator.CreateInstance(t1, o2);
                }

                return ret;
            }
            catch (Exception ex)
            {
                // Any failure, including a null refText, a missing plugin or a failing
                // constructor, returns null.
                return null;
            }
        }

        /// <summary>
        /// Wrapped 16-point text with a 10-unit margin for the help panel.
        /// </summary>
        private static TextBlock getHelpTextblock(string txt)
        {
            TextBlock tb = new TextBlock();
            tb.Text = txt;
            tb.FontSize = 16;
            tb.Margin = new Thickness(10);
            tb.TextWrapping = TextWrapping.Wrap;

            return tb;
        }

        public static UIElement getHelpEditor()
        {
            string form = @"Формулы
[id1] + [razdel2\id2] + [\razdel3\id3]
ищем в текущем разделе или в текущем табконтроле по заданному разделу 
или в верхнем табконтроле по заданному разделу
[titul\tb_id] - ищет на титульнике верхнего табконтрола

заполненность (количество) панелей для CondiReq:

пример:

countPanels([..\..\bb0\bb])==0

Здесь поднимаемся на два реальных родителя (PanelMul а не просто Grid) вверх и от полученного получаем
список множественных bb (или список из одной панели).
Работает через точки (хотя бы одно двоеточие) относительно панели, в которой сидит формула. 
Кроме точек указываем тагнеймы панелей (а не Id)
На саму себя можно сослаться так: countPanels(THIS)


суммирование множественных: sum(razdel\tb_id) -внутри скобок квадратные не ставим

Для формул проверки. Текст, выводимый при непрохождении проверки обвернуть хитрым комментарием:
/*==Текст ошибки==*/
EMPTY,FULL,VALUE - константы для проверяемого поля, возвращают истину при пустом/непустом, или значение

Для подстановки макросов:
имя джава-макроса в формуле (и в тексте других макросов) обернуть одной решеткой с двух сторон:
#macro#



";

            string mul = @"Вложенный таб:
Если множественный узел, то множественность ставится не на первом листе а 
на самом внутреннем табе (так же как и отключенность при необязательности";

            string ext = @"Для выгрузки последовательности
атрибутов без обворачивающего узла, надо табличку с атрибутами обвернуть в другую табличку, этой верхней
задать фейковый TagName, флажок Pass и какой-то ID. Затем в коде найти по этому Id панель и запустить
на выгрузку не саму панель, а ее чайлда (это будет штатная Grid)
";

            string alter = @"Если на форме (например Прибыль 507) есть альтернативные поля
наподобие НалПУ, из которых
выгружается всегда одно значение, но либо просто, либо с добавлением минуса:
1. пара полей должны жить в одной PanelMul (а панелей может быть несколько)
2. идентификаторы должны быть такими: nalpualter1_НалПУ и nalpualter2_НалПУ. После подчерка идет
имя выгружаемого атрибута, поэтому хвостовики должны быть одинаковые. Тагнеймы у полей должны различаться,
например НалПу1 и НалПу2, тогда не будет конфликта при загрузке из базы
3. в обработчике переопределить метод IsFormHasAlterNalPuAtribs(), чтобы вернул true,
тогда поля будут автоматически проверяться, чтобы только один был заполнен и т.д.
При таких значениях идентификаторов
1. в PanelMul в методе procTags эти атрибы выгружаются хитро отдельно от остальных
2. там же в методе setValsWithStates атрибы загружаются хитро
3. в FormProcGeneric если переопределен IsFormHasAlterNalPuAtribs то при проверке эти поля
специально взаимоисключающе проверяются

";

            // The four help blocks are stacked in a fixed order: formulas, alternative fields,
            // nested tabs, attribute export.
            StackPanel sp = new StackPanel();

            sp.Children.Add(getHelpTextblock(form));
            sp.Children.Add(getHelpTextblock(alter));
            sp.Children.Add(getHelpTextblock(mul));
            sp.Children.Add(getHelpTextblock(ext));

            return sp;
        }

        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static string FiasUrl { get; set; }
        private static string getFiasUrl()
        {
            // Reads the FIASUrl attribute of the GUI element from the settings file, returning
            // null when the file or the attribute is missing.
            string fn = CommonLib.util.COHelper.getSettingsFilename();
            if (!File.Exists(fn))
            {
                return null;
            }
            else
            {

                XmlDocument xd = new XmlDocument();
                // With no XmlResolver the document does not fetch external DTDs or entities while
                // loading.
                xd.XmlResolver = null;

                // The stream is opened with shared read/write, so the settings file can be read
                // while another process holds it open.
                using (var s = getStreamFromFile(fn))
                {
                    xd.Load(s);
                    s.Close();
                }


                XmlNode xn = xd.DocumentElement.SelectSingleNode("GUI/@FIASUrl");
                if (xn == null) return null;
                XmlAttribute xa1 = xn as XmlAttribute;
                return xa1.Value;

            }
        }
        /// <summary>
        /// COPYPASTE
        /// </summary>
        public static void create2ndfl()
        {

            var ret = getResource("tabControlNdfl2Template");
        }

        internal static void setNonSizeble(Window w)
        {
            w.ResizeMode = ResizeMode.NoResize;
        }

        public static bool IsDevMode { get; set; }
        public static bool IsMultyUser { get; set; }

        /// <summary>
        /// True only when "-devmode" appears as an exact argument; the length check skips the
        /// search when just the executable path is present.
        /// </summary>
        public static bool isDevModeLikeKO
        {
            get
            {
                string[] arr = Environment.GetCommandLineArgs();

                if (arr.Length > 1)
                {
                    List<string> coll1 = new List<string>(arr);
                    return coll1.Contains("-devmode");
                }

                return false;
            }
        }

        public static string ConnStr
        {
            get
            {
                return connStr;
            }

            set
            {
                connStr = value;
            }
        }
        /// <summary>
        /// The default names an .sdf file, so getSql treats it as local SQL CE until ConnStr is set
        /// to something else.
        /// </summary>
        static string connStr = @"Data Source=uchet.sdf;Max Database Size=400;";
        #endregion
    }
}
