/*
 * Holds the fields of the 2018 form designer, with no logic of its own. The other parts of the
 * partial class and the helper windows share these fields. The internal settings fields are what
 * WinSettingsEditor fills its text boxes from. The dictionaries for the schema and the Schematron
 * start null, and the collections shown in lists start empty. The per-installation file paths are
 * built from the application base directory.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Schema;
using CommonLib.XSD;
using CommonLib.XSD.forms;
using CommonLib.util.undo;
using CommonWpfLib.utils.recent;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.editor.shema;
using WpfFormsLib.classes.editor.shematron;
using WpfFormsLib.classes.editor.win;
using WpfFormsLib.classes.fake;
using WpfFormsLib.forms;
using WpfFormsLib.uc;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// The state of the 2018 form designer: what is selected, the document being edited (its
    /// settings, scripts, styles, references, schema and Schematron data), the editor's own files
    /// and the names the saved form uses.
    /// </summary>
    public partial class EditorPanel2018 : System.Windows.Controls.UserControl, IEditorPanel
    {
        // names in the saved form
        const string ROOT = "razdel";
        const string BLOCK = "block";
        const string ROOT_TAG = "form2018";
        const string LAST_PAGE = "lastPage";
        const string XSLT_WAY_ATR = "xsltWay";
        const string RESULT_FULLCLASS_TAG = "resultFullClass";
        const string TAG_TABLE_STYLE = "tableStyle";
        const string A_COL_TYPE = "type";
        const string PANEL_NAME_DIV = "#PANEL#";
        const string AUTO_DESCR_BEGIN = "auto:";
        const string NO_NAME = "Без имени";
        const string ENC_WIN1251 = "windows-1251";
        /// <summary>
        /// This is a const copied from another const, so the value is fixed into this assembly when
        /// it is compiled; if engineLib changes, this assembly must be rebuilt to follow.
        /// </summary>
        const string CU_FOLDER = engineLib.CU_FOLDER;
        const string JS_CHECKERS_TAB_TITLE = "JS-проверки";
        const string JS_CONDI_TAB_TITLE = "JS-условия";

        // property names of the fields that the formula editor edits
        const string PROP_FORMULA = "Formula";
        /// <summary>
        /// If one of these names is given to PropHelperWpf.getPropPanel, it is looked up with
        /// GetProperty, so it must match the property name exactly; a name that no longer matches
        /// gives a null property.
        /// </summary>
        const string PROP_CHECK = "Check";
        const string PROP_CHECK_MUL = "CheckMul";
        const string PROP_CONDIREQ = "CondiReq";

        // the styles every new form gets
        const string STYLE_TEXTBOX_DEFAULT = "TextBoxDefault";
        const string STYLE_TEXT_BLOCK_DEFAULT = "TextBlockDefault";
        const string STYLE_TEXT_BLOCK_LEFT_5 = "TextBlockLeft5";
        const string STYLE_COMBO_DEFAULT = "ComboDefault";
        const string STYLE_DATETIME_DEFAULT = "DateTimeDefault";
        const string STYLE_OKVED = "Okved";
        const string STYLE_BOLD1 = "Bold1";
        const string STYLE_BOLD2 = "Bold2";
        const string STYLE_BOLD_14 = "Bold14";
        const string STYLE_CENTER = "Center";
        const string STYLE_CENTER_BOLD = "CenterBold";
        const string STYLE_ITALIC_CENTER = "ItalicCenter";
        const string STYLE_WIDE_FULL = "WideFull";
        const string STYLE_WIDE_FULL_TIP = "WideFullTip";
        const string STYLE_TIP = "Tip";
        const string STYLE_BTN_ADDR = "BtnAddr";

        /// <summary>
        /// This is computed once, when the type is initialized. The trailing slash lets a file name
        /// be appended by plain concatenation.
        /// </summary>
        static readonly string DIR_ONLINE_FORMS = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "online") + "/";

        // what is selected
        public List<IFake> listSelectedFakes = new List<IFake>();
        /// <summary>
        /// This is the same table type that GridWrapper frames and passes to its selection handler.
        /// </summary>
        public GridSplittered2 currGrid;
        public ItemsControl currentItemsControl;
        List<System.Windows.Controls.Border> listSelectedBorders = new List<System.Windows.Controls.Border>();
        BorderSplit curBorderSplit;
        StackPanel currStack;
        List<IFake> currentFakesInBuffer;
        public List<HierarHelper> listPathToSelectedElement = new List<HierarHelper>();
        public string lastXpath;
        string holdedPath;
        bool isHyperSelect;
        bool isChangingAtrValueByProgramm;
        bool isModeTextClick, isModeKodClick, isModeTakeOpisanieText;
        List<FindHelper> findList = new List<FindHelper>();
        int fi;
        int currSearchIndex;
        /// <summary>
        /// Being a stack, the last entry pushed is the first one taken back.
        /// </summary>
        Stack<TemplateBackHelper> stackTemplateBack = new Stack<TemplateBackHelper>();
        public CommandHistory hist = new CommandHistory();
        bool mody;

        // the editor itself
        Window wParent;
        SetterEditor settEdit;
        string settEditPath;
        RecentWpf recent = new RecentWpf();
        string absCuPath, infoPath;
        /// <summary>
        /// These four paths point into the installation folder, not the form's folder. So one set
        /// of files serves every form edited from this installation, and writing them needs write
        /// access there.
        /// </summary>
        string posName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "editpos.txt");
        string fnIndices = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "editindices.txt");
        string lastFilesPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "editlast.txt");
        string shemas_store_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shemas.xml");
        List<string> lastFiles = new List<string>();
        string ndpiProj, lastTemplate, lastLoaded, lastBarkode, lastGridTbName;
        int lastXsltIndex;
        double offsetCustom;
        public string filter;
        WinEditFormula2018 winFormula;
        List<FormProcGeneric> listProcessors;
        int defR = 3, defC = 3;
        string abn2;
        public List<string> tipsEditFormula = new List<string>();

        // the document
        public ExtraProcessor extraProc = new ExtraProcessor();
        string xsltWay;
        /// <summary>
        /// ObservableCollection raises change notifications, so WPF lists bound to these four
        /// collections refresh when items are added or removed.
        /// </summary>
        public ObservableCollection<JavaItem> listJava = new ObservableCollection<JavaItem>();
        public ObservableCollection<JavaItem> listSharp = new ObservableCollection<JavaItem>();
        public ObservableCollection<JavaItem> listRestricts = new ObservableCollection<JavaItem>();
        public ObservableCollection<JavaItem> listHints = new ObservableCollection<JavaItem>();
        public List<TableStyle> listTableStyles = new List<TableStyle>();
        public List<NamespaceInfo> listNamespaces = new List<NamespaceInfo>();
        public List<ConstantsInfo> listConstants = new List<ConstantsInfo>();
        XmlDocument docRefs;
        Dictionary<string, List<string>> mapRefs = new Dictionary<string, List<string>>();
        ObservableCollection<string> listRefNames = new ObservableCollection<string>();
        List<string> listAllIds = new List<string>();
        /// <summary>
        /// Unlike the lists around it, this one starts null and must be assigned before it is used.
        /// </summary>
        public List<TabHolder> listTabHolders;
        List<AnguTableInfo> listAng = new List<AnguTableInfo>();
        RsHelper rsHelper;
        public string titleForOnline;
        string resultFullClass, resultClassName;

        // the document settings (WinSettingsEditor)
        internal string treeWidth, procview, saxonfilename, xmlns, xmlns2, encoding, fileMask, fileName, pathinn, prefix, editorVer;
        /// <summary>
        /// The settings dialog hands this back as raw text, with no check that it is a number.
        /// </summary>
        public string dirNumber;
        internal bool nbo;

        // the schema and the Schematron
        Dictionary<string, WpfFormsLib.classes.editor.NodeInfo> mapNodes;
        Dictionary<string, XmlSchemaAttribute> mapAtribs;
        CommonLib.XSD.Parser parser1;
        XsdTreeForm f;
        public ShemaManager shemaManager;
        /// <summary>
        /// Each value is a list of rules; ShematronItemEdit.writeToXml writes each rule as an item
        /// element.
        /// </summary>
        public Dictionary<string, List<ShematronItemEdit>> mapShema;
        XmlNode nodeShematronTagsExt;
        /// <summary>
        /// This matches the rootPref parameter of ShematronItemEdit.writeToXml.
        /// </summary>
        public string shematronRootPref;
        string shematronLastXsd;
    }
}
