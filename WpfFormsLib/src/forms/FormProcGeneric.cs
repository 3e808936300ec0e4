/*
 * Builds a tabbed WPF form from an XML description and then fills its controls from a stored XML
 * document. init(XmlDocument) first reads styles, key/value tables, restrictions, hints and
 * embedded shematron data from the description. It then turns each page under "tabs" into a
 * TabItem of a new TabControl, wires handlers, loads references and numbers the tab stops.
 * xmlLoadFromDoc1 drives loading of stored data: xmlSetVal and setAcIfNeeded copy attribute values
 * and "_AC_" flags onto controls found by id, and xmlLoadErrorsAdd collects problems unless a
 * database load is running. Fields such as doc1, tab1, the counter cc, mapLabels and mapJava are
 * set by init and read by later calls, so init has to run first.
 */
using System;
using System.Windows.Controls;
using System.Xml;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using WpfFormsEditor.classes;
using System.Text;
using WpfFormsLib.classes;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Reflection;
using CommonWpfLib;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.abn;
using System.Windows.Documents;
using WpfFormsLib.classes.fake;
using System.IO;
using WpfFormsLib.classes.nabivalka.shematron;
using CommonWpfLib.utils;
using WpfFormsLib.classes.interfaces.loaders;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.classes.editor;

namespace WpfFormsLib.forms
{
    public abstract partial class FormProcGeneric
    {
        #region загрузка XML

        /// <summary>
        /// Map handed in through setDataForChildWindow; here it is only stored.
        /// </summary>
        protected Dictionary<string, object> mapForChildWin;

        public const string ALIAS_NAME = "Псевдоним";
        /// <summary>
        /// Suffix appended to an attribute name to find the attribute holding that control's AC
        /// flag; see setAcIfNeeded.
        /// </summary>
        public const string AC_1 = "_AC_";
        public const string REQ_1 = "__REQINFO__";
        public const string ATR_EXTRA = "__ATREXTRA__";

        #region полезные функции для XML
        /// <summary>
        /// For each LinkSetting, appends to tb1 a Hyperlink showing the setting's name, followed by
        /// a space. Clicking the link opens WinOrganiz.editAbn for the current abonent with that
        /// setting and its index, and applies the returned abonent only when it is not null. An
        /// empty array adds nothing.
        /// </summary>
        public void setLinkSettings(LinkSetting[] arr, TextBlock tb1)
        {
            foreach (LinkSetting ls in arr)
            {
                Hyperlink l1 = new Hyperlink();
                // The lambda captures the foreach variable ls, which C# gives a fresh copy on each
                // pass, so every link opens the editor with its own setting.
                l1.Click += new RoutedEventHandler((se, ev) =>
                    {
                        Abonent abn2 = WinOrganiz.editAbn(getAbn(), FormInfo.Sql, System.Windows.Application.Current.MainWindow, ls.index, ls);
                        if (abn2 != null) setAbonent(abn2);
                    });
                l1.Inlines.Add(new Run(ls.name));
                tb1.Inlines.Add(l1);
                tb1.Inlines.Add(new Run(" "));
            }
        }
        
        /// <summary>
        /// The base class supplies no data; subclasses override this for their own child windows.
        /// </summary>
        public virtual Dictionary<string, object> getDataForChildWindow(FrameworkElement fe)
        {
            return null;
        }

        public void setDataForChildWindow(Dictionary<string, object> mapForChildWin1)
        {
            this.mapForChildWin = mapForChildWin1;
        }

        /// <summary>
        /// Maps the Id of each TextBlockFake in the description to its label text; rebuilt by
        /// createMapWithTextBlockLabels.
        /// </summary>
        public Dictionary<string, string> mapLabels = new Dictionary<string, string>();

        /// <summary>
        /// Joins the trimmed text attributes of all inlines/Run children, each followed by a space,
        /// so runs " A " and "B" give "A B ". Returns null when there is no Run node or when the
        /// joined text is only whitespace.
        /// </summary>
        private static string getTextFromInlines(XmlNode n)
        {
            XmlNodeList list1 = n.SelectNodes("inlines/Run");
            if (list1.Count == 0) return null;
            StringBuilder sb = new StringBuilder();
                foreach (XmlNode n1 in list1)
                {
                    XmlAttribute a = n1.Attributes["text"];
                    if (a != null) sb.Append(a.Value.Trim()+" ");
                }
            string ttt = sb.ToString();
            if (string.IsNullOrWhiteSpace(ttt)) return null;
            return ttt;
        }

        /// <summary>
        /// получает из узла атрибутов атрибут text  - текст и если его не находит - то ищет в inlines/Run - и 
        /// возвращает содержание всех атрибутов text - в одну строку.
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        private static string getTextFromTextBlockNode(XmlNode n)
        {
            XmlAttribute textAtr = n.Attributes["text"];
            if (textAtr == null)
            {
                string strInlines = getTextFromInlines(n);
                return strInlines;
            }
            else if (string.IsNullOrWhiteSpace(textAtr.Value)) return "пустой текст в TextBlock";
            return textAtr.Value;
        }

        /// <summary>
        /// Scans doc1 for elements named after the TextBlockFake type. Only the first block with a
        /// given Id is used, and blocks whose text resolves to null are skipped. doc1 must already
        /// be set by init.
        /// </summary>
        protected void createMapWithTextBlockLabels()
        {
            mapLabels.Clear();
            XmlNodeList nlBlocks = doc1.GetElementsByTagName(typeof(TextBlockFake).Name);
            foreach (XmlNode n in nlBlocks)
            {
                XmlAttribute idA = n.Attributes["Id"];
                if (idA != null && !mapLabels.ContainsKey(idA.Value))
                {
                    string text = getTextFromTextBlockNode(n);
                    if (text != null) mapLabels.Add(idA.Value, text);
                }
            }
        }

        public string getVersProg()
        {
            // Program name, a space, then the version.
            return engineLib.getProgName() + " " + engineLib.VerProg;
        }

        public virtual bool isHasDataToSave()
        {
            return true;
        }

        /// <summary>
        /// Registered as the "periodNum" macro in the constructor; returns null when the form has
        /// no period.
        /// </summary>
        private string getPeriodNum()
        {
            if (FormInfo.PeriodOnForm == null) return null;
            return FormInfo.PeriodOnForm.Period.Num.ToString();
        }

        /// <summary>
        /// Does nothing when no TextBox1 with that id is found.
        /// </summary>
        protected void setCustomIfAC(UIElement baseUI, string id, string val)
        {
            TextBox1 t = findTextBoxByIdFree(baseUI, id);
            if (t != null) t.setTextIfAC(val);
        }

        public System.Windows.Threading.Dispatcher Disp { get; set; }

        protected void setDatePickerFormatById(UIElement uiBase, string id, string format)
        {
            DatePicker1 dp1 = findFirstElementById<DatePicker1>(uiBase, id);
            dp1.formatDate = format;
        }

        /// <summary>
        /// Looks up the first element with the id across the whole form and adds an "обязательное
        /// поле" ErrorItem to list when its text is null or whitespace.
        /// </summary>
        protected void setRequiredById(List<ErrorItem> list, string id)
        {
            ITagableAttrib t = findFirstElementById<ITagableAttrib>(id);
            string text = t.getText();
            if (string.IsNullOrWhiteSpace(text))
            {
                ErrorItem ei = ErrorItem.create(t as UIElement, "обязательное поле");
                list.Add(ei);
            }
        }
        #endregion

        public virtual string getAlias()
        {
            return "";
        }

        public virtual string getSaxonFilename()
        {
            // Default name built from the runtime type name when a subclass does not override it.
            return "неизвестное_имя_для_" + GetType().Name;
        }

        public virtual string getFormFilename()
        {
            return GetType().Name;
        }

        public virtual string getPrim()
        {
            return "";
        }

        public override string ToString()
        {
            // Appends the runtime type name and the form id, or "NULL" when FormInfo is not set.
            return base.ToString() + " " + string.Format("{0}, IdForm: {1}", GetType().Name, FormInfo == null ? "NULL" : FormInfo.Id.ToString());
        }

        /// <summary>
        /// True only while xmlLoadFromDoc1 is applying a stored document, so other code in the
        /// class can tell loading apart from later edits.
        /// </summary>
        protected bool isLoadingDoc = false;

        /// <summary>
        /// Runs xmlLoadFromDoc and then xmlLoadFromDocAfter. Any exception is wrapped with a
        /// load-error message and passed to engineLib.runEx instead of propagating. The finally
        /// block clears isLoadingDoc even when loading fails.
        /// </summary>
        public void xmlLoadFromDoc1(XmlDocument s)
        {
            try
            {
                isLoadingDoc = true;
                xmlLoadFromDoc(s);
                xmlLoadFromDocAfter(s);
            }
            catch (Exception ex)
            {
                engineLib.runEx(new Exception("Ошибка загрузки документа из хранилища", ex));
            }
            finally
            {
                isLoadingDoc = false;
            }
        }

        protected virtual void xmlLoadFromDocAfter(XmlDocument s)
        {
        }

        protected virtual List<string> getListTagsToClearAC()
        {
            List<string> list1 = new List<string>();
            return list1;
        }

        /// <summary>
        /// Resets listTagsToClearAC and creates a new xmlListOfErrors. Overrides need to call this
        /// before using xmlLoadErrorsAdd, because that method adds to this list.
        /// </summary>
        public virtual void xmlLoadFromDoc(XmlDocument s)
        {
            listTagsToClearAC = getListTagsToClearAC();
            xmlListOfErrors = new List<ErrorItem>();
        }

        protected virtual LoaderXml getLoader()
        {
            return null;
        }

        private Dictionary<string, WpfFormsEditor.classes.StyleInfo> mapStyles = new Dictionary<string, WpfFormsEditor.classes.StyleInfo>();
        protected ShematronHelper shematronHelper = new ShematronHelper();
        public event Action OnTextChanging = null;

        /// <summary>
        /// Running tab-index counter shared by runTb, setTabOrder, setTabIndicesAll and
        /// resetTabIndices.
        /// </summary>
        private int cc = 0;
        public event Action<PanelMul> SelectOnePanel = null;
        private string currDir = AppDomain.CurrentDomain.BaseDirectory;

        private FormInfo fi;

        public bool isEncodingForXsd = false;

        /// <summary>
        /// Captured once at construction from engineLib.mapHints; init passes it to setHints.
        /// </summary>
        private Dictionary<string, string> mapHints = engineLib.mapHints;

        protected List<TextBox1> listAutoCalced = new List<TextBox1>();

        protected StringBuilder sbResLog = new StringBuilder();

        private string xmlLoadResult = "";

        public event Action<object> MakeTabChanging = null;

        private const string ANCESTOR = "ancestor";
        protected TabControl tab1;

        private List<ErrorItem> listCalcErrors = new List<ErrorItem>();

        public StringBuilder sbCalcLog = new StringBuilder();

        private WinProgress winProgr = null;

        private Encoding enc8 = Encoding.UTF8;

        public event Action<PanelMul> setClickHandler1 = null;

        public const string AC_EXCL = "_EXCL_";

        protected List<string> listPassedTags;
        protected List<string> listTagsToClearAC = new List<string>();

        protected Dictionary<string, string> mapExpla = new Dictionary<string, string>();

        private string condiReqLastLog = "";
        public Dictionary<string, string> mapJava = new Dictionary<string, string>();
        private Dictionary<string, string> mapRestricts = new Dictionary<string, string>();

        /// <summary>
        /// Macro name mapped to the function producing its value; the constructor fills it with
        /// "year" and "periodNum".
        /// </summary>
        private Dictionary<string, Func<string>> mapCastomMacros = new Dictionary<string, Func<string>>();
        private Dictionary<string, string> mapCastomMacrosRun = new Dictionary<string, string>();

        public const string CALC_PASS = "CALC_PASS";

        private const string TITUL_XPATH = "titul";

        public string procview;

        protected string importedFromWay = null;

        public string lastEditorXpath = "";

        /// <summary>
        /// Holds the Base64-decoded shematron data set by loadXsltData, or null when the
        /// description has none.
        /// </summary>
        private MemoryStream msXslt = null;

        protected IFormLoader loader = null;

        private Dictionary<string, string> map;

        /// <summary>
        /// getDirection is virtual and is called here, so an override runs before the body of a
        /// derived constructor.
        /// </summary>
        public FormProcGeneric()
        {
            map = new Dictionary<string, string>();
            dir = getDirection();
            mapCastomMacros.Add("year", getActualYear);
            mapCastomMacros.Add("periodNum", getPeriodNum);
        }

        protected XmlDocument doc1;

        public const string REF_KBK_REF_AUTO = "kbkrefauto";
        public const string REF_OKTMO_REF_AUTO = "oktmorefauto";

        protected const string REF_OKTMO_ABN = "ОКТМОabn";

        protected const string ID_REGIONS = "regionsrefauto";
        protected const string ID_VALUTA = "valuta";
        protected const string ID_OKSM = "oksmrefauto";
        protected const string ID_OKOPF = "ОКОПФ";
        protected const string ID_OKFS = "ОКФС";

        private const string CANT_DELETE_LAST = "Нельзя удалить последний множественный раздел!";
        public const string DIF_TYPES_BLOCK_MESSAGE = "Нельзя удалить блоки разных типов";

        protected Abonent abn;

        protected WpfFormsLib.classes.nabivalka.dirs.DirGeneric dir;

        protected const string EXTRA_TAG = "extra_node_rennefen_uchet";
        protected const string EXCLU_TABCONTROLS_INNER = "excludedTabsInner";
        public const string EXCLU = "excludedPages";

        protected FrameworkElement pageFirst;

        protected PanelNabivalka nabi;

        #region полезные функции для XML
        /// <summary>
        /// Returns null, meaning deletion is allowed, when the panel's id differs from id or when
        /// its parent panel holds more than one PanelMul with that id. Otherwise it returns the
        /// refusal message.
        /// </summary>
        protected string cantDeleteSinglePanel(string id, PanelMul pm)
        {
            if (pm.Id != id) return null;
            Panel p = pm.Parent as Panel;
            PanelMul[] pms = findPanelMulById(p, id);
            if (pms.Length > 1) return null;
            return "Нельзя удалить последнюю панель!";
        }

        /// <summary>
        /// Static, so it is shared by all instances. init points it at the newest tab1.Resources,
        /// so getStyleByName sees the styles of the form initialized last.
        /// </summary>
        public static ResourceDictionary resDic;

        /// <summary>
        /// These overloads default the base element to tab1 and the control id to the attribute
        /// name. For example, xmlSetVal(n, "INN") reads attribute "INN" of n into the element with
        /// id "INN" under tab1.
        /// </summary>
        protected void xmlSetVal(XmlNode n, string atrName, bool req = true)
        {
            xmlSetVal(tab1, n, atrName, req);
        }

        protected void xmlSetVal(UIElement uiBase, XmlNode n, string atrName, bool req = true)
        {
            xmlSetVal(uiBase, n, atrName, atrName, req);
        }

        protected void xmlSetVal(XmlNode n, string atrName, string id, bool req = true)
        {
            xmlSetVal(tab1, n, atrName, id, req);
        }

        private string filename;

        /// <summary>
        /// A null node is ignored. The AC flag is applied before the value check, so a node that
        /// carries only the flag still updates the control. A missing value attribute leaves the
        /// control's value unchanged.
        /// </summary>
        protected void xmlSetVal(UIElement uiBase, XmlNode n, string atrName, string id, bool req = true)
        {
            if (n == null)
            {
                return;
            }
            setAcIfNeeded(uiBase, id, atrName, n);
            XmlAttribute a = n.Attributes[atrName];
            if (a == null)
            {
                return;
            }
            string val = n.Attributes[atrName].Value;
            setCustomValuesToForm(uiBase, id, val);
        }

        /// <summary>
        /// Only the first element found with the id is used; when none is found the id is logged
        /// and nothing changes.
        /// </summary>
        protected void setAcIfNeeded(UIElement uiBase, string id, string aName, XmlNode n)
        {
            IElement[] list1 = findElementsById(uiBase, id);
            if (list1.Length == 0)
            {
                engineLib.log("не найдено по id для полученя атрибута значения AC: " + id);
                return;
            }
            FrameworkElement fe = list1[0] as FrameworkElement;
            setAcIfNeeded(fe, aName, n);
        }

        /// <summary>
        /// Supports two layouts. If n has a child element named atrOrNodeName, the flag is read
        /// from that child's "_AC_" attribute; otherwise it is read from n's attribute
        /// atrOrNodeName + "_AC_". For example, for "Sum" this is either &lt;Sum _AC_="true"/&gt;
        /// or Sum_AC_="true".
        /// </summary>
        protected void setAcIfNeeded(FrameworkElement fe, string atrOrNodeName, XmlNode n)
        {
            string atrPureName = atrOrNodeName + AC_1;
            XmlNode nInner = n.SelectSingleNode(atrOrNodeName);
            if (nInner != null)
            {
                //значит узел и это обычный узел. так делается в группах , когда указан атрибут другого узла.
                n = nInner;
                atrPureName = AC_1;
            }
            setACattrPure(fe, n, atrPureName);
        }

        protected void setACattrPureWithText(FrameworkElement fe, XmlNode nodeWith_AC_atr, string newAtrName, string txt)
        {
            setACattrPure(fe, nodeWith_AC_atr, newAtrName);
            if (fe is TextBox1) (fe as TextBox1).setText(txt);
        }

        /// <summary>
        /// bool.Parse accepts "true"/"false" in any letter case and throws FormatException for
        /// other text. An absent attribute leaves AC as it was. fe is cast to ICheckAttrib to set
        /// the flag.
        /// </summary>
        protected void setACattrPure(FrameworkElement fe, XmlNode nodeWith_AC_atr, string newAtrName)
        {
            XmlAttribute AC_atr = nodeWith_AC_atr.Attributes[newAtrName];
            if (AC_atr != null)
            {
                bool ac = bool.Parse(AC_atr.Value);
                (fe as ICheckAttrib).AC = ac;
            }
        }

        /// <summary>
        /// Skipped entirely while IsDatabaseSaveLoad is set. The message goes through
        /// String.Format, so any braces in s are read as placeholders for arr.
        /// </summary>
        protected void xmlLoadErrorsAdd(string s, params object[] arr)
        {
            if (IsDatabaseSaveLoad) return;
            string s1 = String.Format(s, arr);
            ErrorItem ei = ErrorItem.create(null, s1);
            xmlListOfErrors.Add(ei);
        }

        private List<ErrorItem> xmlListOfErrors;

        protected void xmlAddNotFoundAtrib(XmlNode n, string a)
        {
            xmlAddNotFoundAtribOrNode(n, a, "атрибут");
        }

        protected void xmlAddNotFoundNode(XmlNode n, string a)
        {
            xmlAddNotFoundAtribOrNode(n, a, "дочерний узел");
        }

        /// <summary>
        /// With a = "INN", node "Doc" and type "атрибут", the text becomes "Не найден атрибут INN
        /// узла Doc".
        /// </summary>
        private void xmlAddNotFoundAtribOrNode(XmlNode n, string a, string type)
        {
            xmlLoadErrorsAdd("Не найден " + type + " {0} узла {1}", a, n.Name);
        }

        #endregion

        #region работа с Xsl

        protected virtual string loadRefsLocal(XmlDocument doc)
        {
            return engineLib.loadRefsLocal(doc);
        }
        #endregion

        /// <summary>
        /// Returns "" when no TextBlock1 with that id exists under tab1; otherwise joins its inline
        /// texts with spaces.
        /// </summary>
        public string getElemTextByRef(string s)
        {
            try
            {
                TextBlock1 tb = findTextBlockByIdFree(tab1, s);
                if (tb == null) return "";
                return CommonHelper.getInlinesTextsOneString(tb, " ");
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// GetMethod finds the public xmlLoadFromDoc of the runtime type, that is the most-derived
        /// override. The method reads that override's IL bytes and returns true when there are more
        /// than 13.
        /// </summary>
        public bool isCanLoad()
        {
            MethodInfo mi = this.GetType().GetMethod("xmlLoadFromDoc");
            MethodBody mb = mi.GetMethodBody();
            byte[] bb = mb.GetILAsByteArray();
            return bb.Length > 13;
        }

        /// <summary>
        /// Builds a 15x15 icon for grid column 1 with a small left margin, visible only when pass
        /// is true. createTabHeaderPanel calls it with false; setActivityToTab passes its disact
        /// flag.
        /// </summary>
        public static FrameworkElement getElementForTab(bool pass)
        {
            Image im1 = PanelNabivalka.getImagePng("agt_action_fail");
            im1.Width = 15;
            im1.Height = 15;
            Grid.SetColumn(im1, 1);
            im1.Margin = new Thickness(3, 0, 0, 0);
            im1.Visibility = (pass) ? Visibility.Visible : Visibility.Collapsed;
            return im1;
        }

        public virtual UIElement getElementToAsk()
        {
            return null;
        }

        public virtual void setAnsweredElement(UIElement ui)
        {

        }

        public virtual string Knd
        {
            get { return null; }
        }

        public string getProcInfo()
        {
            return string.Format("{0}", GetType().Name);
        }

        public WpfFormsLib.classes.nabivalka.dirs.DirGeneric Dir
        {
            get
            {
                return dir;
            }
        }

        public virtual DirGeneric getDirection()
        {
            return new DirFns();
        }



        /// <summary>
        /// Walks every element under uiBase. For each Barcode1 it sets the bitmap returned by
        /// getBitmapSource for its TagName and sizes the control to that bitmap. Returns how many
        /// barcodes were filled.
        /// </summary>
        public int createBarcodes(UIElement uiBase)
        {
            int c = 0;
            processElements(uiBase, (ui) =>
            {
                if (ui is Barcode1)
                {

                    BitmapSource bs = getBitmapSource((ui as Barcode1).TagName);
                    Barcode1 b = ui as Barcode1;
                    b.Source = bs;
                    b.Width = bs.Width;
                    b.Height = bs.Height;
                    c++;
                }
            });
            return c;
        }

        /// <summary>
        /// mapStyles keeps only the first style of each name, but every style is added to
        /// tab1.Resources, so style names must be distinct for the Add calls to succeed. tab1 must
        /// exist before this runs, which init ensures.
        /// </summary>
        protected virtual void readStyles(XmlDocument doc)
        {
            List<StyleInfo> listStyles = StyleInfo.getListFromDoc(doc);
            mapStyles.Clear();
            foreach (StyleInfo si in listStyles)
            {
                if (!mapStyles.ContainsKey(si.getName())) mapStyles.Add(si.getName(), si);
                Style stl1 = si.getStyle();
                tab1.Resources.Add(si.getName(), stl1);
            }
        }

        public Dictionary<string, StyleInfo> getMapStyles()
        {
            return mapStyles;
        }

        public string FormTitle
        {
            get
            {
                return getFormTitle();
            }
        }

        public virtual string FormTitleExt
        {
            get
            {
                return FormTitle;
            }
        }

        /// <summary>
        /// Falls back to the runtime type name when the form has no ProcInfo.
        /// </summary>
        protected string getFormTitle()
        {
            if (FormInfo.ProcInfo == null)
            {
                return this.GetType().Name;
            }
            else
            {
                return FormInfo.ProcInfo.FormTitle;
            }
        }

        /// <summary>
        /// Returns null when resDic is unset, the key is missing, or the resource is not a Style.
        /// </summary>
        public static Style getStyleByName(string s)
        {
            if (resDic == null) return null;
            Style s1 = null;
            if (resDic.Contains(s))
            {
                Object o1 = resDic[s];
                if (o1 is Style) s1 = (Style)o1;
            }
            return s1;
        }

        public static void setStyleByName(ITagableAttrib atr)
        {
            if (atr.StyleName == null) return;
            Style s = getStyleByName(atr.StyleName);
            if (s != null)
            {
                (atr as FrameworkElement).Style = s;
            }
        }

        /// <summary>
        /// Expects a header built by createTabHeaderPanel, whose first child is the title
        /// TextBlock.
        /// </summary>
        public string getTextOfTab(int i)
        {
            TabItem ti = tab1.Items[i] as TabItem;
            Panel p = ti.Header as Panel;
            return (p.Children[0] as TextBlock).Text;
        }

        /// <summary>
        /// Rebuilds the header from the text kept in the tab's Tag, which brings back a hidden
        /// icon.
        /// </summary>
        protected void resetTabHeader(TabItem ti)
        {
            string tabText = ti.Tag as string;
            ti.Header = createTabHeaderPanel(tabText);
        }

        /// <summary>
        /// Two-column grid: the title in a star-sized column and the icon in an auto-sized column.
        /// </summary>
        public static Panel createTabHeaderPanel(string s)
        {
            Grid g = new Grid();
            g.ColumnDefinitions.Add(new ColumnDefinition());
            g.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            g.Children.Add(new TextBlock() { Text = s });
            FrameworkElement fe = getElementForTab(false);
            g.Children.Add(fe);
            return g;
        }

        public bool IsDatabaseSaveLoad { get; set; }


        public void init()
        {
            // Rebuilds the form from the file path and abonent remembered by the last init(string,
            // Abonent).
            init(filename, abn);
        }

        /// <summary>
        /// Loads the file, remembers its path and the abonent for init(), then builds the form from
        /// the document.
        /// </summary>
        public virtual void init(string s, Abonent abn1)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(s);
            filename = s;
            abn = abn1;
            init(doc);
        }

        /// <summary>
        /// Uses the "width" attribute when it parses as a double; otherwise the width is 800.
        /// </summary>
        protected virtual double getPageWidth(XmlNode n)
        {
            XmlAttribute wA = n.Attributes["width"];
            double w;
            if (wA != null && double.TryParse(wA.Value, out w)) return w;
            return 800;
        }

        /// <summary>
        /// The page title comes from the "text" attribute of the root's parent node. A close button
        /// is requested unless the root is a TabControlFake.
        /// </summary>
        protected TabItem getTabItemFromRootNode(XmlNode nGridRoot)
        {
            FrameworkElement fe = getElementFromNode(nGridRoot) as FrameworkElement;
            XmlNode nTabPage = nGridRoot.ParentNode;
            string text = nTabPage.Attributes["text"].Value;
            bool showClose = nGridRoot.Name != typeof(TabControlFake).Name;
            TabItem ti = addTabPure(text, fe, showClose);
            return ti;
        }

        private const string TEMPL_TABITEM = "1";
        protected const string ID_PANEL_DOC_ATRIBS = "атрибы дока";

        public virtual double getPageWidthFromTab(XmlNode nGrid, double pWidth)
        {
            return pWidth;
        }

        protected virtual bool isLoadPage(int i, XmlAttribute aId, XmlAttribute aTag)
        {
            return true;
        }

        /// <summary>
        /// msXslt is reset first, so a description without shematron data leaves it null. The
        /// "data" attribute is Base64-decoded into a memory stream.
        /// </summary>
        private void loadXsltData(XmlDocument doc)
        {
            msXslt = null;
            XmlNode nShema = doc.DocumentElement.SelectSingleNode("shematron");
            if (nShema != null)
            {
                XmlAttribute aData = nShema.Attributes["data"];
                if (aData != null)
                {
                    Byte[] bs = Convert.FromBase64String(aData.Value);
                    msXslt = new MemoryStream(bs);
                }
            }
        }

        /// <summary>
        /// tab1 is created before readStyles because the styles are added to its resources. resDic
        /// is assigned only after that, and the shematron helper reads the same document.
        /// </summary>
        public virtual void init(XmlDocument doc)
        {
            doc1 = doc;

            IsDatabaseSaveLoad = false;

            tab1 = new TabControl();
            // Outside dev mode the tab control gets its template from engineLib.
            if (!engineLib.IsDevMode) tab1.Template = engineLib.getControlTEmplate("tab1Key");
            readStyles(doc);
            FormProcGeneric.readKeyValues(doc, this.mapJava, "java");

            // Adds a NomCorr value taken from FormInfo.Corr only when the description's java
            // section lacks one.
            if (!mapJava.ContainsKey("NomCorr")) mapJava.Add("NomCorr", FormInfo.Corr.ToString());

            readRestricts(doc);
            FormProcGeneric.readKeyValues(doc, engineLib.mapHints, "hints");
            loadXsltData(doc);

            resDic = tab1.Resources;

            shematronHelper.load(doc);

            tab1.Items.Clear();

            WpfFormsLib.classes.fake.engineEdit.loadTypes(typeof(IFake));
            List<Type> listFakeTypes = WpfFormsLib.classes.fake.engineEdit.getIFakeTypes();

            listLog = new List<string>();
            DateTime dateXml = DateTime.Now;
            engineLib.tab_order_index = 0;
            // Each child of "tabs" is one page, and its first child is the page's root element.
            XmlNodeList nListTabs = doc.DocumentElement.SelectSingleNode("tabs").ChildNodes;
            for (int i = 0; i < nListTabs.Count; i++)
            {
                XmlNode n1 = nListTabs[i];
                listLogAdd("начали загружать страницу");
                XmlNode nGridRoot = n1.ChildNodes[0];
                // In the editor every page is loaded. Otherwise isLoadPage decides, given the
                // page's position and its root Id and TagName attributes, either of which may be
                // null.
                if (!IsEditor && !isLoadPage(i, nGridRoot.Attributes["Id"], nGridRoot.Attributes["TagName"])) continue;
                TabItem ti = getTabItemFromRootNode(nGridRoot);
                tab1.Items.Add(ti);
                listLogAdd("закончили загружать страницу");
            }

            DateTime dateXmlCount = DateTime.Now;
            listLogAdd("прошло: " + (dateXmlCount - dateXml).ToString());

            setHints(mapHints);

            loadListNameLocal();

            // Handlers are attached only after all pages exist. References and abonent data
            // follow, and tab indices are assigned last, once the content is complete.
            setHandlers(tab1);

            loadReferences();
            loadReferencesPure();
            setAbonentInfo();

            showExcludedPages();
            resetTabIndices();
            initialized = true;
        }


        /// <summary>
        /// Replaces engineLib.listNamesLocal with the trimmed names of all refs/ref entries in
        /// doc1.
        /// </summary>
        protected void loadListNameLocal()
        {
            engineLib.listNamesLocal.Clear();
            XmlNodeList lst = doc1.DocumentElement.SelectNodes("refs/ref/@name");
            foreach (XmlNode n in lst)
            {
                engineLib.listNamesLocal.Add(n.Value.Trim());
            }
        }

        /// <summary>
        /// A non-null result from loadRefsLocal is treated as an error message and thrown. After
        /// that, the region and OKSM references are added or updated, and then the abonent
        /// classifiers are reloaded.
        /// </summary>
        public virtual void loadReferencesPure()
        {
            string res = loadRefsLocal(doc1);
            if (res != null)
            {
                throw new Exception(res);
            }
            string strRegions = getRegionsRefContent();
            addRefToMapOrUpdate(ID_REGIONS, strRegions);

            string strOKSM = getOKSMRefContent();
            addRefToMapOrUpdate(ID_OKSM, strOKSM);

            reloadAbnClassifs();
        }

        /// <summary>
        /// Clears mapTemp, then adds every tag/item entry; for duplicate names the first entry
        /// wins. init uses it to fill mapJava from "java" and engineLib.mapHints from "hints".
        /// </summary>
        public static void readKeyValues(XmlDocument doc, Dictionary<string, string> mapTemp, string tag)
        {
            mapTemp.Clear();
            XmlNodeList list1 = doc.DocumentElement.SelectNodes(tag + "/item");
            if (list1.Count > 0)
            {
                foreach (XmlNode n in list1)
                {
                    JavaItem ji = new JavaItem(n);
                    if (!mapTemp.ContainsKey(ji.Name)) mapTemp.Add(ji.Name, ji.Text);
                }
            }
        }

        /// <summary>
        /// Same pattern as readKeyValues, filling mapRestricts from restricts/item.
        /// </summary>
        protected void readRestricts(XmlDocument doc)
        {
            Dictionary<string, string> mapRestricts1 = mapRestricts;
            mapRestricts1.Clear();
            XmlNodeList list1 = doc.DocumentElement.SelectNodes("restricts/item");
            if (list1.Count > 0)
            {
                foreach (XmlNode n in list1)
                {
                    JavaItem ji = new JavaItem(n);
                    if (!mapRestricts1.ContainsKey(ji.Name)) mapRestricts1.Add(ji.Name, ji.Text);
                }
            }
        }

        private void resetTabIndices()
        {
            this.cc = 0;
            setTabIndicesAll(tab1);
        }

        /// <summary>
        /// Gives the box the next index. Blocked or auto-calculated boxes still get a number but
        /// are left out of Tab navigation.
        /// </summary>
        private void runTb(TextBox1 tt)
        {
            tt.TabIndex = cc;
            cc++;
            tt.IsTabStop = !tt.Blocked && !tt.AC;
        }

        /// <summary>
        /// Visits row keys 0 to Count-1 in order and skips absent keys. A TextBox1 placed directly
        /// in a row is numbered at once. For a Border, its Panel's children are checked: text boxes
        /// are numbered, and grids found directly or inside a Border are walked recursively, so
        /// nested fields are numbered in place.
        /// </summary>
        protected void setTabIndicesToGrid(Grid g)
        {
            Dictionary<int, List<UIElement>> mapOfRows = CommonHelper.getMapOfRowsSorted(g);
            for (int i = 0; i < mapOfRows.Count; i++)
            {
                if (!mapOfRows.ContainsKey(i)) continue;
                List<UIElement> list2 = mapOfRows[i];
                for (int j = 0; j < list2.Count; j++)
                {
                    Border b = list2[j] as Border;
                    if (b == null)
                    {
                        if (list2[j] is TextBox1)
                        {
                            runTb(list2[j] as TextBox1);
                        }
                    }
                    else
                    {
                        Panel p = b.Child as Panel;
                        for (int h = 0; h < p.Children.Count; h++)
                        {
                            UIElement u = p.Children[h];
                            if (u is TextBox1)
                            {
                                TextBox1 tt = u as TextBox1;
                                runTb(tt);
                            }
                            else if (u is Border && (u as Border).Child is Grid)
                            {
                                setTabIndicesToGrid((u as Border).Child as Grid);
                            }
                            else if (u is Grid)
                            {
                                setTabIndicesToGrid(u as Grid);
                            }
                        }

                    }
                }
            }
        }

        protected TextBlock getTextBlockFromTabItemHeader(TabItem ti)
        {
            Panel p = ti.Header as Panel;
            Object o = p.Children[0];
            return o as TextBlock;
        }

        /// <summary>
        /// Does nothing when the element does not belong to any tab.
        /// </summary>
        private void setTabOrder(FrameworkElement fe)
        {
            TabItem ti = getTabItemByElement(fe);
            if (ti == null) return;
            setTabOrder(ti);
        }

        /// <summary>
        /// Restarts cc at 0, so each tab is numbered from zero. The tab's main element has to be a
        /// Border holding a Panel. A Grid is walked directly; for any other panel, each child
        /// Border that wraps a Grid is walked in order.
        /// </summary>
        public void setTabOrder(TabItem t)
        {
            this.cc = 0;
            Border b1 = getMainElementOfTabItem(t) as Border;
            if (b1 == null)
            {
                TabControl tcParent = t.Parent as TabControl;
                int i = tcParent.Items.IndexOf(t);
            }
            else
            {
                Panel p = b1.Child as Panel;
                if (p == null) return;
                if (p is Grid)
                {
                    setTabIndicesToGrid(p as Grid);
                }
                else
                {
                    foreach (FrameworkElement fe in p.Children)
                    {
                        if (fe is Border)
                        {
                            Border b = fe as Border;
                            Grid g1 = b.Child as Grid;
                            if (g1 != null)
                            {
                                setTabIndicesToGrid(g1);
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// For each section, a nested TabControl1 orders its own tabs; any other section goes
        /// through setTabOrder, which resets cc for each tab.
        /// </summary>
        private void setTabIndicesAll(DependencyObject obj)
        {
            this.cc = 0;
            processRazdelsAllWithTab((fe, t, i) =>
            {
                if (fe is TabControl1)
                {
                    (fe as TabControl1).setTabOrders();
                }
                else setTabOrder(t);
            });
        }



        private System.Collections.Generic.List<string> listLog;

        private void listLogAdd(string s)
        {
            // The "hh" format uses a 12-hour clock.
            listLog.Add(DateTime.Now.ToString("hh:mm:ss:fff") + " " + s);
        }

        /// <summary>
        /// Replaces the icon at index 1 of the header with a new one that is visible when disact is
        /// true, and grays the title. Expects a header built by createTabHeaderPanel.
        /// </summary>
        public static void setActivityToTab(TabItem ti, bool disact)
        {
            Panel p = ti.Header as Panel;
            p.Children.RemoveAt(1);
            TextBlock tb = p.Children[0] as TextBlock;
            tb.Foreground = (disact) ? Brushes.Gray : Brushes.Black;
            tb.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            FrameworkElement fe = getElementForTab(disact);
            p.Children.Add(fe);
        }

        /// <summary>
        /// Passes each tab and the second child of its main grid to act.
        /// </summary>
        private void processScrollsInTab(Action<TabItem, Object> act)
        {
            foreach (TabItem ti in tab1.Items)
            {
                Grid g = getMainGridOfTab(ti);
                Object o = g.Children[1];
                act(ti, o);
            }
        }

        /// <summary>
        /// After a restore the barcodes are generated again from the current data.
        /// </summary>
        public virtual void afterRestore()
        {
            createBarcodes(tab1);
        }
        #endregion
    }
}
