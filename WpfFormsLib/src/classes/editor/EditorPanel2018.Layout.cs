/*
 * Builds this editor control's whole visual tree in code rather than markup, and stores the
 * controls the rest of the class works with in the internal fields declared below.
 * InitializeComponent nests a root Grid, a popup and a DockPanel. The DockPanel holds a menu bar,
 * a wrapping toolbar, a bottom status strip and a three-column work area: hierarchy and XSLT tools
 * on the left, page tabs in the centre and property tabs on the right. Each element is made by a
 * small helper that creates it, hooks up an optional Click handler, appends it to its parent and
 * returns it. That lets one statement both place a control and keep a typed reference to it. The
 * handlers are methods of this class, so the fields stay null until InitializeComponent has run.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Xml.Schema;
using System.Xml.Serialization;


using Path = System.IO.Path;
using System.Xml.Xsl;
using Microsoft.WindowsAPICodePack.Dialogs;
using CommonLib;
using System.Windows.Threading;
using CommonWpfLib;
using Jint;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WpfFormsLib;
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.uc;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {
        /// <summary>
        /// Set as the control's Content, so it replaces anything the UserControl held before; it
        /// holds pop1 and the root DockPanel in its single cell.
        /// </summary>
        internal Grid gridRoot;
        internal System.Windows.Controls.Primitives.Popup pop1;
        /// <summary>
        /// Menu bar docked first at the top of the root DockPanel; menu items created with a null
        /// handler act only as submenu headers here.
        /// </summary>
        internal Menu menuMain;
        internal MenuItem mnuFile;
        internal MenuItem mnuBackup;
        internal MenuItem mnuNew;
        internal MenuItem mnuOpen;
        internal MenuItem mnuSave;
        internal MenuItem mnuSaveAs;
        internal MenuItem mnuSaveCopyAs;
        internal MenuItem btnDocumentSettings;
        internal MenuItem btnConstantsEditor;
        internal MenuItem btnNamespacesEditor;
        internal MenuItem btnSchema;
        internal MenuItem btnDeleteTabMain;
        internal MenuItem btnDeleteTab;
        internal MenuItem btnImportTitul;
        internal MenuItem btnCreateRestrict;
        internal MenuItem btnShowAllGrids;
        internal MenuItem btnShowAllFakes;
        internal MenuItem btnShowAllFakesOnePage;
        internal MenuItem btnFindElemById;
        internal MenuItem btnShowRefPlugins;
        internal MenuItem btnSelectSameTagName;
        internal MenuItem btnSetSelectabling;
        internal MenuItem mnuKillAllTags;
        internal MenuItem menuRosstat;
        internal MenuItem mnuSplitTif;
        internal MenuItem mnuHelp;

        /// <summary>
        /// Toolbar controls, all placed in one WrapPanel in creation order, so they flow onto extra
        /// rows when the window narrows.
        /// </summary>
        internal Button btnOpen;
        internal Button btnSave;
        internal Button btnUndo;
        internal Button btnConvertRosstatOnline;
        internal ComboBox cbAbonents;
        internal RadioButton rbPhisics;
        internal CheckBox cbRapidText;
        internal CheckBox cbRapidEdit;
        internal Button addFromBuffer;
        internal Button btnAddTable;
        internal Button btnWrap;
        internal Button btnDelTable;
        internal Button btnMoveUpTable;
        internal Button btnMoveDownTable;
        internal CheckBox cbPanelXslt;
        internal Button btnHtmlTarget;
        internal Button anguPlus;
        internal Button btnAddGrid;
        internal Button btnGridPfr;
        internal Button btnGridBuhOthch;
        internal Button btnExchPanel;
        internal Button btnDelFake;
        internal Button btnFakeCut;
        internal Button btnCopyFakes;
        internal Button btnFakePaste;
        internal Button btnMoveUp;
        internal Button btnMoveDown;
        internal Button btnWide;
        internal Button btnWideFull;
        internal ComboBox cbTemplates;
        internal Button btnColLeft;
        internal Button btnColRight;
        internal Button btnRowUp;
        internal Button btnRowDown;
        internal Button btnKillRow;
        internal Button btnKillCol;
        internal Button btnSpanRight;
        internal Button btnSpanDown;
        internal Button btnSpanReset;
        internal Button btnSpanResetTable;
        internal Button btnMamas;
        internal TextBlock tbMarkersInfo;
        /// <summary>
        /// Besides its Click-free creation this box gets TextChanged, KeyDown, MouseDown and
        /// MouseUp handlers, so barcode input is reacted to both while typing and on mouse use.
        /// </summary>
        internal TextBox tbBarcodeCurrent;
        internal TextBlock tbVer1;
        internal Button btnVerBorderAlign;
        internal Button btnVA_middle;
        internal TextBox tbMargins;
        internal Button btnSetMargins;
        internal TextBox tbPadding;
        internal Button btnTakeOpisanieText;
        internal Button btnSelectKodStroky;
        internal Button btnSelectOpisanie;
        internal Button btnClickKodStrokyCancel;
        internal TextBox tbFind;
        internal TextBlock tbFindRes;
        internal StackPanel panelClickInfo;
        internal TextBlock tbClickMain;
        internal TextBlock tbClickError;
        internal CheckBox tbHierarDefAnyway;
        internal CheckBox cbRunAtStart;
        internal CheckBox cbCalcAtStart;
        internal CheckBox cbNboView;
        internal ComboBox cbPeriodCat;
        internal TextBox tbPeriodNum;
        internal TextBox tbTimerPeriod;
        internal CheckBox cbUploadAllHtml;
        internal Hyperlink linkHtmlAll;
        internal CheckBox cbAtOnce;
        internal ProgressBar pbRosstatOnlineForms;
        internal System.Windows.Shapes.Ellipse bsEllipse;
        internal TextBox bsHtmlData;
        internal CheckBox cbLoadOnView;
        internal TextBox tbLoadOnView;
        /// <summary>
        /// Bottom strip controls, placed in a WrapPanel docked to the bottom before the work area
        /// is added.
        /// </summary>
        internal TextBlock tbArgs;
        internal TextBlock tbInfoBottom;
        internal CheckBox cbHoldElement;
        internal CheckBox cbTakeId;
        internal TextBox tbHoldedElem;
        internal Button btnFindHolded;
        internal CheckBox cbAddRelativePaths;
        internal TextBox tbRelativePath;
        /// <summary>
        /// Grid wrapping one horizontal StackPanel, so the tag-name box, progress bar and buttons
        /// below it stay on a single line inside the wrapping bottom panel.
        /// </summary>
        internal Grid stackBottom1;
        internal TextBlock tbAppPath;
        internal TextBox tbTagName;
        internal ProgressBar pb1;
        internal Button btnShemaForAtrib;
        internal TextBlock tbSobaka;
        internal TextBox tbXpath;

        /// <summary>
        /// Work area with three columns: auto, star and auto, so the centre page tabs take whatever
        /// width the two side panels leave.
        /// </summary>
        internal Grid gridMain;
        /// <summary>
        /// Column 0 of gridMain, split into an auto-height row for the XSLT panel and a star row
        /// for the hierarchy grid.
        /// </summary>
        internal Grid gridInner;
        internal DockPanel panelXslt;
        internal CommonWpfLib.xsl.XslLoader xslLoader1;
        /// <summary>
        /// Three equal star rows holding, from top to bottom: the section tree with its property
        /// editors, the table hierarchy, and the XSD tab.
        /// </summary>
        internal Grid gridHierarhy;
        internal DockPanel dockPanelRazdels;
        internal Button addSibling;
        internal Button addChild;
        internal CheckBox cbEditor2;
        internal TextBox tbVkladkaIndex;
        internal CheckBox cbHidden;
        internal CheckBox cbExpanded;
        internal TextBox tbDisplayName;
        internal CheckBox cbExcludeWithChilds;
        internal CheckBox cbTransparent;
        internal TextBox tbKnd;
        internal TextBox tbRazdelFilename;
        internal TextBox tbRazdelRoot;
        internal TextBox tbPrefixExtraLoad;
        internal TextBox tbSaxonRazdel;
        internal TextBox tbRefToMarkup;
        internal TextBox tbPageWidth;
        internal TextBox tbRazdelExtraData;
        internal TextBox tbRazdelGuid;
        internal TreeView tree1;
        internal DockPanel dockPanelTables;
        /// <summary>
        /// Docked at the top of dockPanelTables, so treeHierar, added after it, fills the rest of
        /// that panel.
        /// </summary>
        internal ListBox listBoxHierar;
        internal TreeView treeHierar;
        internal TabItem xsdTreeItem;
        internal CUFormGeneratorUtil.XsdParser xsdParserControl;
        /// <summary>
        /// Column 1 of gridMain; its single tab hosts tab1, where the pages are shown.
        /// </summary>
        internal TabControl tabDouble;
        internal TabControl tab1;
        /// <summary>
        /// Applied as tab1's LayoutTransform rather than a render transform, so the layout pass
        /// sees the scaled size: a ScaleX of 0.5 makes the page area claim half its natural width.
        /// </summary>
        internal ScaleTransform tab1Scale;
        internal Grid gridRightProps;
        internal TextBlock tbUpperAtribStyleInformer;
        internal Button btnBAckFromTemplate;
        /// <summary>
        /// Property tabs, in this order: element, attribute, styles, table, search, scripts,
        /// restrictions, template preview, C# formulas; only the element, attribute and preview
        /// TabItems are kept in fields, the rest are reachable only through tab2.Items.
        /// </summary>
        internal TabControl tab2;
        internal TabItem tabItemMain;
        internal Button btnSelectParent;
        internal TextBlock tbPanelHasJScheckers;
        internal TextBlock tbPanelType;
        internal TextBlock tbGridType;
        /// <summary>
        /// GroupBox whose content is a StackPanel built by AddGroup, so its children are added to
        /// that stack and not to the group itself.
        /// </summary>
        internal GroupBox panelNode;
        internal Button btnSetGridProps;
        internal CheckBox cbRunForAllTables;
        /// <summary>
        /// Most text boxes in this stack share tbNodeName_KeyDown, so a key press in any of them
        /// goes through one handler; tbPanelGroup instead uses tbRagioGroup_KeyDown, and tbMargin1
        /// and tbMargin2 also share tbMargin1_TextChanged.
        /// </summary>
        internal StackPanel stackGridProps;
        internal Button btnSelectXsdNode;
        internal Button btnCopyXsdToTagname;
        internal TextBox tbXsdPath;
        internal Button btnSetNodeName;
        internal Button btnClearTagName;
        internal TextBox tbNodeName;
        internal Button btnSelectNameRefs;
        internal TextBox tbRef;
        internal TextBox tbNameRef;
        internal TextBox tbNumLblName;
        internal TextBox tbNumPrefix;
        internal TextBox tbId;
        internal TextBox tbId1;
        internal TextBox tbPartName;
        internal TextBox tbStyleName;
        internal TextBox tbAutoCloneId;
        internal TextBox tbMargin1;
        internal TextBox tbMargin2;
        internal TextBox tbZIndex1;
        internal TextBox tbDependParent;
        internal TextBox tbPanelAlter;
        internal TextBox tbPanelGroup;
        internal TextBox tbPanelSubGroup;
        internal TextBox tbPanelClass;
        internal TextBox tbMaxCount;
        internal TextBox tbCondiReq;
        internal TextBox tbCondiPass;
        internal TextBox tbCheckFormula;
        internal TextBox tbTest;
        internal TextBox tbParams;
        internal TextBox tbTagNameAtribCondi;
        /// <summary>
        /// Every check box in stackGridProps is wired to the same setGridCheckBox_Click, so that
        /// handler receives the clicked box as its sender.
        /// </summary>
        internal CheckBox cbIsClonable;
        internal CheckBox cbIsSelectable;
        internal CheckBox cbDisableForCopy;
        internal CheckBox cbIsRadio;
        internal CheckBox cbPass;
        internal CheckBox cbPassHalf;
        internal CheckBox cbRequired;
        internal CheckBox cbIsWhiteAlways;
        internal CheckBox cbIsMainPanel;
        internal CheckBox cbIsDeletable;
        internal CheckBox cbBordered;
        internal CheckBox cbExcluded;
        internal CheckBox cbIsExcluded;
        /// <summary>
        /// Second group on the element tab, placed below panelNode inside the same stack.
        /// </summary>
        internal GroupBox panelCell;
        internal TextBox tbZIndex;
        internal Button buttDeleteGridChecker;
        internal StackPanel stackGridCheckers;
        internal TextBlock tbJsCheckersPanel;
        internal StackPanel stackCheckersJSpanel;
        internal TextBlock tbJsCondiPanel;
        internal StackPanel stackJSCondiPanel;
        internal TabItem tabItemAtrib;
        internal GroupBox panelAtrib;
        internal Button btnSelectXsdAtrib;
        internal Button btnSetAtrib;
        internal Button btnCopyAsFormula;
        internal TextBox tbCurrIFake;
        internal WrapPanel panelIFakesToChange;
        internal StackPanel stackAutoProps;
        internal TextBox tbAtrTag2;
        internal TextBox tbAtrFounded;
        internal ComboBox cbAtribs;
        internal TextBlock tbJsCheckersAtrib;
        internal StackPanel stackJSCheckersAtrib;
        internal StackPanel stackPropsExtra;
        internal TextBlock tbPropsExtra;
        internal StackPanel stackDateFormats;
        internal StackPanel stackCheckers;
        internal TextBlock tbJsCondiAtrib;
        internal StackPanel stackJSCondiAtrib;
        internal WpfFormsLib.uc.PanelRefView panelRefs1;
        internal TextBlock tbFindByRefName;
        internal TextBlock tbCurrentAtribRefText;
        internal Button btnCreateEmptyRefFromSelected;
        internal TextBox tbSourceRef;
        internal TextBox tbTargetRef;
        internal TextBox tbStyle;
        internal TextBox tbStyleSel;
        internal ListBox listBoxStyles;
        internal Button btnStyle;
        internal Button btnCreateStyle;
        internal Button btnCreateStyleFrom;
        internal Button btnChangeStyle;
        internal TextBlock tbSampleStyle;
        internal TextBlock tbColSpanInfo;
        internal GroupBox panelFile;
        internal TextBox tbClass;
        internal TextBox tbOneColumn;
        internal TextBlock tbRealWidth;
        internal TextBlock tbSpans;
        internal Button btnColsCopy;
        internal Button btnColsPaste;
        internal TextBlock tbColsCount;
        internal TextBlock tbRowsCount1;
        internal TextBox tbColumns;
        internal TextBlock tbChildsCount;
        internal ListBox listBoxChildren;
        internal CheckBox cbCalcColumnSizes;
        internal TextBlock tbActualSizesCount;
        internal ListBox listBoxColumnActualSizes;
        internal TextBlock tbRowsCount;
        internal ListBox listBoxRows;
        internal Button btnCopyStyle;
        internal ListBox listBoxTableStyle;
        internal TableStylePanel pTabStyle1;
        internal TextBox tbIdSearch;
        internal TextBlock tbSrcInfo;
        internal TextBlock tbFoundedByCond;
        internal ListBox listBoxDifId;
        internal TextBlock tbJavaCount;
        internal ListBox listBoxJava;
        internal TextBox tbJava;
        internal TextBlock tbRestrictsCount;
        internal ListBox listBoxRestricts;
        internal TextBox tbRestricts;
        internal TextBox tbRestrictsDecoded;
        internal TabItem tabItemPreviewTempl;
        internal TextBox tbPreviewTempl;
        internal Button addCSharpFormula;
        internal ListBox listBoxCSharpFormulas;
        internal TextBox tbCSharpFormulas;

        /// <summary>
        /// Steps run top-down. The popup and root DockPanel go into gridRoot. Then menuMain, the
        /// toolbar and the bottom panel are docked before gridMain is added. Because a DockPanel
        /// fills the remaining space with its last child by default, gridMain must stay the last
        /// child of rootDock, or the work area would not stretch. Inside gridMain each panel gets
        /// its column or row through Grid.SetColumn or Grid.SetRow. Handlers other than Click, such
        /// as TextChanged, KeyDown and SelectionChanged, are attached right after the element is
        /// created.
        /// </summary>
        public void InitializeComponent()
        {
            gridRoot = new Grid();
            Content = gridRoot;

            pop1 = new System.Windows.Controls.Primitives.Popup();
            gridRoot.Children.Add(pop1);

            DockPanel rootDock = Add(gridRoot, new DockPanel());

            // main menu
            menuMain = new Menu();
            DockPanel.SetDock(menuMain, Dock.Top);
            rootDock.Children.Add(menuMain);

            mnuFile = AddMenuItem(menuMain, null);
            AddMenuItem(mnuFile, MenuItem_Click_14);
            mnuBackup = AddMenuItem(mnuFile, mnuBackup_Click);
            mnuNew = AddMenuItem(mnuFile, mnuNew_Click);
            mnuOpen = AddMenuItem(mnuFile, btnOpen_Click);
            mnuSave = AddMenuItem(mnuFile, null);
            mnuSaveAs = AddMenuItem(mnuFile, btnSaveAs_Click);
            mnuSaveCopyAs = AddMenuItem(mnuFile, mnuSaveCopyAs_Click);
            AddMenuItem(mnuFile, setIdentifiers_Click);
            AddMenuItem(mnuFile, MenuItem_Click_1);
            AddMenuItem(mnuFile, mnuSavePos_Click);
            AddMenuItem(mnuFile, restorePos_Click);
            AddMenuItem(mnuFile, opencode_Click);
            AddMenuItem(mnuFile, click_extra);
            AddMenuItem(mnuFile, click_extra);
            AddMenuItem(mnuFile, copyFilenameToBuffer_Click);
            AddMenuItem(mnuFile, click_extra);
            AddMenuItem(mnuFile, MenuItem_Click);

            MenuItem mnuDocument = AddMenuItem(menuMain, null);
            btnDocumentSettings = AddMenuItem(mnuDocument, btnDocumentSettings_Click);
            btnConstantsEditor = AddMenuItem(mnuDocument, btnConstantsEditor_Click);
            btnNamespacesEditor = AddMenuItem(mnuDocument, nameSpaceEditor_Click);
            btnSchema = AddMenuItem(mnuDocument, btnSchema_Click);

            MenuItem mnuPages = AddMenuItem(menuMain, null);
            AddMenuItem(mnuPages, tabAdd_Click);
            AddMenuItem(mnuPages, tabAdd_Click1);
            AddMenuItem(mnuPages, addNewPageWithFakeTab_Click);
            AddMenuItem(mnuPages, tabInsert_Click);
            AddMenuItem(mnuPages, addNewPageWithFakeTab_Click1);
            btnDeleteTabMain = AddMenuItem(mnuPages, btnDeleteTabMain_Click);
            btnDeleteTab = AddMenuItem(mnuPages, btnDeleteTab_Click);
            AddMenuItem(mnuPages, mnuTabsControl_Click);
            btnImportTitul = AddMenuItem(mnuPages, btnImportTitul_Click);
            AddMenuItem(mnuPages, replacePageFromClipboard_Click);
            AddMenuItem(mnuPages, MenuItem_Click_7);

            MenuItem mnuTools = AddMenuItem(menuMain, null);
            btnCreateRestrict = AddMenuItem(mnuTools, btnCreateRestrict_Click);
            btnShowAllGrids = AddMenuItem(mnuTools, btnShowAllGrids_Click);
            btnShowAllFakes = AddMenuItem(mnuTools, showAllFakes_Click);
            btnShowAllFakesOnePage = AddMenuItem(mnuTools, showAllFakesOfCurrentPage_Click);
            btnFindElemById = AddMenuItem(mnuTools, btnFindElemById_Click);
            btnShowRefPlugins = AddMenuItem(mnuTools, btnShowRefPlugins_Click);
            btnSelectSameTagName = AddMenuItem(mnuTools, btnSelectSameTagName_Click);
            btnSetSelectabling = AddMenuItem(mnuTools, btnSetSelectabling_Click);
            AddMenuItem(mnuTools, MenuItem_selectAllAtribsOnPage_Click);
            AddMenuItem(mnuTools, makeTabAsBlock_Click);
            AddMenuItem(mnuTools, makeTabAsRoot_Click);
            AddMenuItem(mnuTools, barcodes_Click);
            AddMenuItem(mnuTools, setDefaultStyleToLabels_Click);
            AddMenuItem(mnuTools, setDateAsPfr_Click);
            AddMenuItem(mnuTools, MenuItem_Click_11);
            AddMenuItem(mnuTools, MenuItem_Click_12);
            AddMenuItem(mnuTools, setPrefixesToElementsAndAtribs_Click);
            AddMenuItem(mnuTools, MenuItem_Click_16);
            AddMenuItem(mnuTools, MenuItem_Click_2);
            mnuKillAllTags = AddMenuItem(mnuTools, mnuKillAllTags_Click);
            AddMenuItem(mnuTools, MenuItem_Click_3);
            AddMenuItem(mnuTools, releaseRow_Click);
            AddMenuItem(mnuTools, releaseAllRows_Click);
            AddMenuItem(mnuTools, Button_Click_37);
            AddMenuItem(mnuTools, addTableFromXslt_Click);
            AddMenuItem(mnuTools, MenuItem_Click_4);
            AddMenuItem(mnuTools, setRestrictsToAllTAbleChilds_Click);
            AddMenuItem(mnuTools, sinchronizeId_TagName);
            AddMenuItem(mnuTools, MenuItem_Click_6);
            AddMenuItem(mnuTools, selectTextBlocksInTable_Click);
            AddMenuItem(mnuTools, selectTextBlocksInColumn_Click);
            AddMenuItem(mnuTools, MenuPasteTableAtTop_click);
            AddMenuItem(mnuTools, MenuTableSerialize_Click);
            AddMenuItem(mnuTools, MenuItem_Click_18);
            AddMenuItem(mnuTools, click_extra);
            AddMenuItem(mnuTools, cellShowFakes_Click);
            AddMenuItem(mnuTools, autoAtribs_Click);
            AddMenuItem(mnuTools, MenuItem_Click_8);
            AddMenuItem(mnuTools, insertTooltip_Click);
            AddMenuItem(mnuTools, MenuItem_Click_9);
            AddMenuItem(mnuTools, MenuItem_Click_10);
            AddMenuItem(mnuTools, insertLineCodeToDescr_Click);

            menuRosstat = AddMenuItem(menuMain, null);
            AddMenuItem(menuRosstat, getAllControls_Click);
            AddMenuItem(menuRosstat, MenuItem_Click_5);
            AddMenuItem(menuRosstat, MenuItem_Click_13);
            AddMenuItem(menuRosstat, createAllRosstatForms_Click);
            AddMenuItem(menuRosstat, showRosstatForms_Click);
            AddMenuItem(menuRosstat, generateNboByList_Click);
            AddMenuItem(menuRosstat, nboCommonScript_Click);
            AddMenuItem(menuRosstat, generateRosstatByListPreview_Click);
            AddMenuItem(menuRosstat, generateRosstatByList_Click);
            AddMenuItem(menuRosstat, rosstatOpenRef_Click);
            AddMenuItem(menuRosstat, MenuItem_Click_17);
            AddMenuItem(menuRosstat, runRosstatByName_Click);

            MenuItem mnuExtra = AddMenuItem(menuMain, null);
            mnuSplitTif = AddMenuItem(mnuExtra, mnuSplitTif_Click);
            AddMenuItem(mnuExtra, getChecksFromPOPD_Click);
            AddMenuItem(mnuExtra, MenuItem_Click_15);
            AddMenuItem(mnuExtra, changeNamespaces_Click);
            AddMenuItem(mnuExtra, selectShemaAndStartShematronDialog_Click);
            AddMenuItem(mnuExtra, runShematronEditor_Click);
            AddMenuItem(mnuExtra, composeActiveShematrons_Click);

            mnuHelp = AddMenuItem(menuMain, mnuHelp_Click);

            // toolbar
            WrapPanel toolbar = new WrapPanel();
            DockPanel.SetDock(toolbar, Dock.Top);
            rootDock.Children.Add(toolbar);

            btnOpen = AddButton(toolbar, btnOpen_Click);
            btnSave = AddButton(toolbar, btnSave_Click);
            btnUndo = AddButton(toolbar, undo_Click);
            AddButton(toolbar, view_Click);
            btnConvertRosstatOnline = AddButton(toolbar, Button_Click_39);
            cbAbonents = Add(toolbar, new ComboBox());
            rbPhisics = AddRadioButton(toolbar, null);
            AddButton(toolbar, xaml_Click_10);
            AddButton(toolbar, showAllFakes_Click);
            AddButton(toolbar, Button_Click_17);
            cbRapidText = AddCheckBox(toolbar, null);
            cbRapidEdit = AddCheckBox(toolbar, null);
            addFromBuffer = AddButton(toolbar, addFromBuffer_Click);
            btnAddTable = AddButton(toolbar, btnAddTable_Click);
            btnWrap = AddButton(toolbar, btnWrap_Click);
            btnDelTable = AddButton(toolbar, btnDelTable_Click);
            btnMoveUpTable = AddButton(toolbar, btnMoveUpTable_Click);
            btnMoveDownTable = AddButton(toolbar, btnMoveUpTable_Click);
            AddButton(toolbar, releaseRow_Click);
            AddButton(toolbar, releaseAllRows_Click);
            AddButton(toolbar, btnImportTitul_Click);
            AddButton(toolbar, Button_Click_22);
            cbPanelXslt = AddCheckBox(toolbar, CheckBox_Click_1);
            AddButton(toolbar, createHtml_Click);
            btnHtmlTarget = AddButton(toolbar, setTargetHtml_Click);
            anguPlus = AddButton(toolbar, anguPlus_Click);
            AddButton(toolbar, angular_Click);
            AddButton(toolbar, timer_Click);
            AddButton(toolbar, Button_Click_40);
            AddButton(toolbar, Button_Click_10);
            AddButton(toolbar, insertTextBox_Click);
            AddButton(toolbar, Button_Click_42);
            btnAddGrid = AddButton(toolbar, btnAddGrid_Click);
            btnGridPfr = AddButton(toolbar, btnGridPfr_Click);
            btnGridBuhOthch = AddButton(toolbar, btnGridBuhOtch_Click);
            AddButton(toolbar, insertTab_Click);
            AddButton(toolbar, addTableFromXslt_Click);
            AddButton(toolbar, newFromXslt_click);
            AddButton(toolbar, Button_Click_25);
            btnExchPanel = AddButton(toolbar, btnExchPanel_Click);
            AddButton(toolbar, Button_Click_7);
            btnDelFake = AddButton(toolbar, delFake_Click);
            btnFakeCut = AddButton(toolbar, cutFake_Click);
            btnCopyFakes = AddButton(toolbar, сopyFakes_Click);
            btnFakePaste = AddButton(toolbar, paste_Click);
            btnMoveUp = AddButton(toolbar, btnMoveUp_Click);
            btnMoveDown = AddButton(toolbar, btnMoveDown_Click);
            AddButton(toolbar, wrapInnerText_Click);
            btnWide = AddButton(toolbar, setWide_Click);
            btnWideFull = AddButton(toolbar, btnWideFull_Click);
            cbTemplates = Add(toolbar, new ComboBox());
            AddButton(toolbar, Button_Click_11);
            AddButton(toolbar, setRefToKodStroki_Click);
            AddButton(toolbar, autoId_Click);
            AddButton(toolbar, setIdFromCodeString_Click);
            AddButton(toolbar, Button_Click_27);
            btnColLeft = AddButton(toolbar, btnColLeft_Click);
            btnColRight = AddButton(toolbar, btnColRight_Click);
            btnRowUp = AddButton(toolbar, btnRowUp_Click);
            btnRowDown = AddButton(toolbar, btnRowDown_Click);
            btnKillRow = AddButton(toolbar, btnKillRow_Click);
            btnKillCol = AddButton(toolbar, btnKillCol_Click);
            btnSpanRight = AddButton(toolbar, btnSpanRight_Click);
            btnSpanDown = AddButton(toolbar, btnSpanDown_Click);
            btnSpanReset = AddButton(toolbar, btnSpanReset_Click);
            btnSpanResetTable = AddButton(toolbar, replaceInTabFake_Click);
            AddButton(toolbar, Button_Click_34);
            AddButton(toolbar, setAllPanelsProps_Click);
            AddButton(toolbar, setPanelPropsFromXsd_Click);
            AddButton(toolbar, Button_Click_37);
            AddButton(toolbar, Button_Click_26);
            btnMamas = AddButton(toolbar, btnShtrihkod_Click);
            AddButton(toolbar, click_extra);
            AddButton(toolbar, click_extra);
            AddButton(toolbar, click_extra);
            tbMarkersInfo = AddTextBlock(toolbar);
            tbBarcodeCurrent = AddTextBox(toolbar);
            tbBarcodeCurrent.TextChanged += tbBarcodeCurrent_TextChanged;
            tbBarcodeCurrent.KeyDown += tbBarcodeCurrent_KeyDown;
            tbBarcodeCurrent.MouseDown += tbBarcodeCurrent_MouseDown;
            tbBarcodeCurrent.MouseUp += tbBarcodeCurrent_MouseUp;
            tbVer1 = AddTextBlock(toolbar);
            btnVerBorderAlign = AddButton(toolbar, btnVerBorderAlign_Click);
            btnVA_middle = AddButton(toolbar, btnVerBorderAlign_Click);
            AddButton(toolbar, btnVerBorderAlign_Click);
            tbMargins = AddTextBox(toolbar);
            btnSetMargins = AddButton(toolbar, btnSetMargins_Click);
            tbPadding = AddTextBox(toolbar);
            tbPadding.KeyDown += tbPadding_KeyDown;
            btnTakeOpisanieText = AddButton(toolbar, takeOpisanieText_Click);
            btnSelectKodStroky = AddButton(toolbar, click_KodStroky_Click);
            btnSelectOpisanie = AddButton(toolbar, click_Opisanie_Click);
            btnClickKodStrokyCancel = AddButton(toolbar, btnClickKodStrokyCancel_Click);
            AddButton(toolbar, centerFake_Click);
            AddButton(toolbar, centerFake_Click);
            AddButton(toolbar, centerFake_Click);
            AddButton(toolbar, Button_Click_29);
            tbFind = AddTextBox(toolbar);
            tbFind.KeyDown += tbFind_KeyDown;
            tbFind.TextChanged += tbFind_TextChanged;
            AddButton(toolbar, btnFindPast_Click);
            AddButton(toolbar, btnFind_Click);
            AddButton(toolbar, scrollToYellow_Click);
            tbFindRes = AddTextBlock(toolbar);
            panelClickInfo = Add(toolbar, new StackPanel());
            tbClickMain = AddTextBlock(panelClickInfo);
            tbClickError = AddTextBlock(panelClickInfo);
            AddButton(toolbar, Button_Click_5);
            tbHierarDefAnyway = AddCheckBox(toolbar, null);
            cbRunAtStart = AddCheckBox(toolbar, cbRunAtStart_Click);
            cbCalcAtStart = AddCheckBox(toolbar, cbRunAtStart_Click);
            cbNboView = AddCheckBox(toolbar, null);
            cbPeriodCat = Add(toolbar, new ComboBox());
            tbPeriodNum = AddTextBox(toolbar);
            AddButton(toolbar, testButton_Click);
            tbTimerPeriod = AddTextBox(toolbar);
            cbUploadAllHtml = AddCheckBox(toolbar, null);
            AddHyperlink(toolbar, htmlOne_Click);
            AddHyperlink(toolbar, html_all_Click);
            linkHtmlAll = AddHyperlink(toolbar, html_all_Click);
            cbAtOnce = AddCheckBox(toolbar, null);
            pbRosstatOnlineForms = Add(toolbar, new ProgressBar());
            AddButton(toolbar, MenuItem_Click_13);
            bsEllipse = Add(toolbar, new System.Windows.Shapes.Ellipse());
            bsHtmlData = AddTextBox(toolbar);
            bsHtmlData.KeyDown += bsHtmlData_KeyDown;
            cbLoadOnView = AddCheckBox(toolbar, null);
            AddButton(toolbar, editViewLoadFileViaNotepad_Click);
            AddButton(toolbar, selectFileForPreviewLoad_Click);
            tbLoadOnView = AddTextBox(toolbar);
            AddRadioButton(toolbar, click_extra);
            AddRadioButton(toolbar, click_extra);
            AddRadioButton(toolbar, click_extra);

            // bottom panel
            WrapPanel bottomPanel = new WrapPanel();
            DockPanel.SetDock(bottomPanel, Dock.Bottom);
            rootDock.Children.Add(bottomPanel);

            tbArgs = AddTextBlock(bottomPanel);
            AddButton(bottomPanel, click_extra);
            AddButton(bottomPanel, click_extra);
            tbInfoBottom = AddTextBlock(bottomPanel);
            cbHoldElement = AddCheckBox(bottomPanel, cbHoldElement_Click);
            cbTakeId = AddCheckBox(bottomPanel, null);
            tbHoldedElem = AddTextBox(bottomPanel);
            btnFindHolded = AddButton(bottomPanel, btnFindHolded_Click);
            AddButton(bottomPanel, Button_Click_38);
            cbAddRelativePaths = AddCheckBox(bottomPanel, null);
            tbRelativePath = AddTextBox(bottomPanel);

            stackBottom1 = Add(bottomPanel, new Grid());
            StackPanel bottomRow = Add(stackBottom1, new StackPanel { Orientation = Orientation.Horizontal });
            AddButton(bottomRow, copyLocalTagname_Click);
            AddButton(bottomRow, pasteLocalTagName_Click);
            tbAppPath = AddTextBlock(bottomRow);
            tbTagName = AddTextBox(bottomRow);
            tbTagName.TextChanged += tbTagName_TextChanged;
            pb1 = Add(bottomRow, new ProgressBar());
            AddButton(bottomRow, nextOrPrevRazdel_Click);
            AddButton(bottomRow, nextOrPrevRazdel_Click);
            AddButton(bottomRow, startShemaForSelectedAtrib_Click1);
            btnShemaForAtrib = AddButton(bottomRow, startShemaForSelectedAtrib_Click);
            AddButton(bottomRow, setAllRestricts_Click);
            AddButton(bottomRow, setOwnRestrictTextForFake_Click);
            AddButton(bottomRow, addTrailRestrict_Click);
            AddButton(bottomRow, setFieldDescriptions_Click);
            AddButton(bottomRow, clearAutoDescriptions_Click);
            AddButton(bottomRow, edit_auto_descriptions_Click);
            AddButton(bottomRow, Button_Click_1);
            AddButton(bottomRow, Button_Click_18);
            tbSobaka = AddTextBlock(bottomRow);
            tbXpath = AddTextBox(bottomRow);

            // main area
            gridMain = Add(rootDock, new Grid());
            gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridMain.ColumnDefinitions.Add(new ColumnDefinition());
            gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            gridInner = Add(gridMain, new Grid());
            Grid.SetColumn(gridInner, 0);
            gridInner.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridInner.RowDefinitions.Add(new RowDefinition());

            panelXslt = Add(gridInner, new DockPanel());
            Grid.SetRow(panelXslt, 0);
            StackPanel xsltButtons = new StackPanel();
            DockPanel.SetDock(xsltButtons, Dock.Top);
            panelXslt.Children.Add(xsltButtons);
            AddButton(xsltButtons, loadXslt_Click);
            AddButton(xsltButtons, loadXsltWithAsk_Click);
            AddButton(xsltButtons, addTableFromXslt);
            AddButton(xsltButtons, tabAdd_Click);
            xslLoader1 = Add(panelXslt, new CommonWpfLib.xsl.XslLoader());

            gridHierarhy = Add(gridInner, new Grid());
            Grid.SetRow(gridHierarhy, 1);
            gridHierarhy.RowDefinitions.Add(new RowDefinition());
            gridHierarhy.RowDefinitions.Add(new RowDefinition());
            gridHierarhy.RowDefinitions.Add(new RowDefinition());

            dockPanelRazdels = Add(gridHierarhy, new DockPanel());
            Grid.SetRow(dockPanelRazdels, 0);
            StackPanel razdelProps = new StackPanel();
            DockPanel.SetDock(razdelProps, Dock.Top);
            dockPanelRazdels.Children.Add(razdelProps);
            addSibling = AddButton(razdelProps, addSibling_Click);
            AddButton(razdelProps, insert_sibling_Click);
            addChild = AddButton(razdelProps, addChild_Click);
            AddButton(razdelProps, addTemplate_Click);
            cbEditor2 = AddCheckBox(razdelProps, cbEditor2_Click);
            System.Windows.Controls.Primitives.RepeatButton repeatUp = Add(razdelProps, new System.Windows.Controls.Primitives.RepeatButton());
            repeatUp.Click += RepeatButtonUp_Click;
            System.Windows.Controls.Primitives.RepeatButton repeatDown = Add(razdelProps, new System.Windows.Controls.Primitives.RepeatButton());
            repeatDown.Click += RepeatButtonDown_Click;
            tbVkladkaIndex = AddTextBox(razdelProps);
            tbVkladkaIndex.TextChanged += tbVkladkaIndex_TextChanged;
            AddButton(razdelProps, Button_Click_16);
            cbHidden = AddCheckBox(razdelProps, cbHidden_Click);
            cbExpanded = AddCheckBox(razdelProps, cbExpanded_Click);
            tbDisplayName = AddTextBox(razdelProps);
            tbDisplayName.TextChanged += tbDisplayName_TextChanged;
            tbDisplayName.GotFocus += tbDisplayName_GotFocus;
            tbDisplayName.MouseDown += tbDisplayName_GotFocus;
            cbExcludeWithChilds = AddCheckBox(razdelProps, cbExcludeWithChilds_Click);
            cbTransparent = AddCheckBox(razdelProps, cbTransparent_Click);
            tbKnd = AddTextBox(razdelProps);
            tbRazdelFilename = AddTextBox(razdelProps);
            tbRazdelFilename.TextChanged += tbRazdelFile_TextChanged;
            tbRazdelRoot = AddTextBox(razdelProps);
            tbRazdelRoot.TextChanged += tbRootName_TextChanged;
            tbPrefixExtraLoad = AddTextBox(razdelProps);
            tbPrefixExtraLoad.TextChanged += tbPrefixExtraLoad_TextChanged;
            tbSaxonRazdel = AddTextBox(razdelProps);
            tbSaxonRazdel.TextChanged += tbSaxonRazdel_TextChanged;
            tbRefToMarkup = AddTextBox(razdelProps);
            tbRefToMarkup.TextChanged += tbRefOnMarkup_TextChanged;
            tbPageWidth = AddTextBox(razdelProps);
            tbPageWidth.TextChanged += tbPageWidth_TextChanged;
            tbRazdelExtraData = AddTextBox(razdelProps);
            tbRazdelExtraData.TextChanged += tbRazdelExtraData_TextChanged;
            AddHyperlink(razdelProps, Hyperlink_guid_copy_Click);
            AddButton(razdelProps, Button_Click_41);
            tbRazdelGuid = AddTextBox(razdelProps);
            tree1 = Add(dockPanelRazdels, new TreeView());
            tree1.SelectedItemChanged += tree1_SelectedItemChanged;

            dockPanelTables = Add(gridHierarhy, new DockPanel());
            Grid.SetRow(dockPanelTables, 1);
            listBoxHierar = new ListBox();
            DockPanel.SetDock(listBoxHierar, Dock.Top);
            dockPanelTables.Children.Add(listBoxHierar);
            listBoxHierar.SelectionChanged += listBoxHierar_SelectionChanged;
            treeHierar = Add(dockPanelTables, new TreeView());
            treeHierar.SelectedItemChanged += treeHierar_SelectedItemChanged;

            TabControl xsdTabs = Add(gridHierarhy, new TabControl());
            Grid.SetRow(xsdTabs, 2);
            xsdTreeItem = new TabItem();
            xsdTabs.Items.Add(xsdTreeItem);
            xsdParserControl = new CUFormGeneratorUtil.XsdParser();
            xsdTreeItem.Content = xsdParserControl;

            tabDouble = Add(gridMain, new TabControl());
            Grid.SetColumn(tabDouble, 1);
            TabItem pagesItem = new TabItem();
            tabDouble.Items.Add(pagesItem);
            tab1 = new TabControl();
            pagesItem.Content = tab1;
            tab1.SelectionChanged += tab1_SelectionChanged;
            tab1.MouseDoubleClick += tab1_MouseDoubleClick;
            tab1.PreviewKeyDown += tab1_PreviewKeyDown;
            tab1Scale = new ScaleTransform();
            tab1.LayoutTransform = tab1Scale;

            // properties
            gridRightProps = Add(gridMain, new Grid());
            Grid.SetColumn(gridRightProps, 2);
            gridRightProps.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridRightProps.RowDefinitions.Add(new RowDefinition());

            StackPanel rightHeader = Add(gridRightProps, new StackPanel());
            Grid.SetRow(rightHeader, 0);
            tbUpperAtribStyleInformer = AddTextBlock(rightHeader);
            AddHyperlink(rightHeader, Hyperlink_Click_1);
            AddHyperlink(rightHeader, Hyperlink_Click_2);
            AddHyperlink(rightHeader, Hyperlink_Click_styleedit);
            btnBAckFromTemplate = AddButton(rightHeader, backFromTemplate_Click);
            AddButton(rightHeader, setColumnAuto_Click);
            AddTextBox(rightHeader).KeyDown += TextBox_KeyDown;

            tab2 = Add(gridRightProps, new TabControl());
            Grid.SetRow(tab2, 1);

            // element tab
            tabItemMain = new TabItem();
            StackPanel mainStack = AddTab(tab2, tabItemMain);
            btnSelectParent = AddButton(mainStack, btnSelectParent_Click);
            AddButton(mainStack, Button_Click);
            AddButton(mainStack, lightReqTables_Click);
            tbPanelHasJScheckers = AddTextBlock(mainStack);
            tbPanelType = AddTextBlock(mainStack);
            tbGridType = AddTextBlock(mainStack);

            panelNode = new GroupBox();
            StackPanel nodeStack = AddGroup(mainStack, panelNode);
            btnSetGridProps = AddButton(nodeStack, setGridProps_Click);
            cbRunForAllTables = AddCheckBox(nodeStack, null);
            stackGridProps = Add(nodeStack, new StackPanel());
            btnSelectXsdNode = AddButton(stackGridProps, btnSelectXsdNode_Click);
            btnCopyXsdToTagname = AddButton(stackGridProps, btnCopyXsdToTagname_Click);
            tbXsdPath = AddTextBox(stackGridProps);
            tbXsdPath.KeyDown += tbNodeName_KeyDown;
            btnSetNodeName = AddButton(stackGridProps, btnSetNodeName_Click);
            btnClearTagName = AddButton(stackGridProps, btnClearTagName_Click);
            AddButton(stackGridProps, pasteToTagname_Click);
            tbNodeName = AddTextBox(stackGridProps);
            tbNodeName.KeyDown += tbNodeName_KeyDown;
            AddButton(stackGridProps, Button_Click_24);
            btnSelectNameRefs = AddButton(stackGridProps, btnSelectNameRefs_Click);
            tbRef = AddTextBox(stackGridProps);
            tbRef.KeyDown += tbNodeName_KeyDown;
            tbNameRef = AddTextBox(stackGridProps);
            tbNameRef.KeyDown += tbNodeName_KeyDown;
            tbNumLblName = AddTextBox(stackGridProps);
            tbNumLblName.KeyDown += tbNodeName_KeyDown;
            tbNumPrefix = AddTextBox(stackGridProps);
            tbNumPrefix.KeyDown += tbNodeName_KeyDown;
            tbId = AddTextBox(stackGridProps);
            tbId.KeyDown += tbNodeName_KeyDown;
            tbId1 = AddTextBox(stackGridProps);
            tbId1.KeyDown += tbNodeName_KeyDown;
            AddHyperlink(stackGridProps, Hyperlink_Click_3);
            tbPartName = AddTextBox(stackGridProps);
            tbPartName.KeyDown += tbNodeName_KeyDown;
            tbStyleName = AddTextBox(stackGridProps);
            tbStyleName.KeyDown += tbNodeName_KeyDown;
            tbAutoCloneId = AddTextBox(stackGridProps);
            tbAutoCloneId.KeyDown += tbNodeName_KeyDown;
            tbMargin1 = AddTextBox(stackGridProps);
            tbMargin1.TextChanged += tbMargin1_TextChanged;
            tbMargin1.KeyDown += tbNodeName_KeyDown;
            tbMargin2 = AddTextBox(stackGridProps);
            tbMargin2.TextChanged += tbMargin1_TextChanged;
            tbMargin2.KeyDown += tbNodeName_KeyDown;
            tbZIndex1 = AddTextBox(stackGridProps);
            tbZIndex1.KeyDown += tbNodeName_KeyDown;
            AddTextBox(stackGridProps).KeyDown += tbNodeName_KeyDown;
            AddButton(stackGridProps, click_extra);
            tbDependParent = AddTextBox(stackGridProps);
            tbDependParent.KeyDown += tbNodeName_KeyDown;
            tbPanelAlter = AddTextBox(stackGridProps);
            tbPanelAlter.KeyDown += tbNodeName_KeyDown;
            tbPanelGroup = AddTextBox(stackGridProps);
            tbPanelGroup.KeyDown += tbRagioGroup_KeyDown;
            tbPanelSubGroup = AddTextBox(stackGridProps);
            tbPanelSubGroup.KeyDown += tbNodeName_KeyDown;
            tbPanelClass = AddTextBox(stackGridProps);
            tbPanelClass.KeyDown += tbNodeName_KeyDown;
            tbMaxCount = AddTextBox(stackGridProps);
            tbMaxCount.KeyDown += tbNodeName_KeyDown;
            AddButton(stackGridProps, condiReqEditPanel_Click);
            tbCondiReq = AddTextBox(stackGridProps);
            tbCondiReq.KeyDown += tbNodeName_KeyDown;
            AddHyperlink(stackGridProps, Hyperlink_Click);
            AddButton(stackGridProps, condiPassEditPanel_Click);
            AddButton(stackGridProps, condiPass_FL_Click);
            AddButton(stackGridProps, condiPass_UL_Click);
            tbCondiPass = AddTextBox(stackGridProps);
            tbCondiPass.KeyDown += tbNodeName_KeyDown;
            AddButton(stackGridProps, checkEditPanel_Click);
            tbCheckFormula = AddTextBox(stackGridProps);
            tbCheckFormula.KeyDown += tbNodeName_KeyDown;
            AddButton(stackGridProps, TestProperty_Click);
            tbTest = AddTextBox(stackGridProps);
            tbTest.KeyDown += tbNodeName_KeyDown;
            tbParams = AddTextBox(stackGridProps);
            tbParams.KeyDown += tbNodeName_KeyDown;
            tbTagNameAtribCondi = AddTextBox(stackGridProps);
            tbTagNameAtribCondi.KeyDown += tbNodeName_KeyDown;
            cbIsClonable = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            AddCheckBox(stackGridProps, setGridCheckBox_Click);
            AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbIsSelectable = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbDisableForCopy = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            AddHyperlink(stackGridProps, Hyperlink_Click_4);
            cbIsRadio = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbPass = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbPassHalf = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbRequired = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbIsWhiteAlways = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbIsMainPanel = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbIsDeletable = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbBordered = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbExcluded = AddCheckBox(stackGridProps, setGridCheckBox_Click);
            cbIsExcluded = AddCheckBox(stackGridProps, setGridCheckBox_Click);

            panelCell = new GroupBox();
            StackPanel cellStack = AddGroup(mainStack, panelCell);
            tbZIndex = AddTextBox(cellStack);
            tbZIndex.TextChanged += tbZIndex_TextChanged;
            tbZIndex.KeyDown += tbZIndex_KeyDown;
            AddButton(cellStack, setZIndex_Click);
            AddButton(cellStack, addGridCheckerSharp_Click);
            buttDeleteGridChecker = AddButton(cellStack, deleteGridChecker_Click);
            stackGridCheckers = Add(cellStack, new StackPanel());
            tbJsCheckersPanel = AddTextBlock(cellStack);
            AddButton(cellStack, addOrDelJsToPanel_Click);
            stackCheckersJSpanel = Add(cellStack, new StackPanel());
            tbJsCondiPanel = AddTextBlock(cellStack);
            AddButton(cellStack, addJsCondiToPanel_Click);
            stackJSCondiPanel = Add(cellStack, new StackPanel());

            // attribute tab
            tabItemAtrib = new TabItem();
            StackPanel atribTabStack = AddTab(tab2, tabItemAtrib);
            panelAtrib = new GroupBox();
            StackPanel atribStack = AddGroup(atribTabStack, panelAtrib);
            btnSelectXsdAtrib = AddButton(atribStack, btnSelectXsdAtrib_Click);
            btnSetAtrib = AddButton(atribStack, btnSetAtrib_Click);
            AddButton(atribStack, Button_Click_6);
            AddButton(atribStack, Button_Click_12);
            btnCopyAsFormula = AddButton(atribStack, btnCopyAsFormula_Click);
            tbCurrIFake = AddTextBox(atribStack);
            panelIFakesToChange = Add(atribStack, new WrapPanel());
            stackAutoProps = Add(atribStack, new StackPanel());
            tbAtrTag2 = AddTextBox(stackAutoProps);
            AddButton(stackAutoProps, pasteQuickAtrib_Click);
            AddButton(stackAutoProps, setAtribFastMap);
            tbAtrFounded = AddTextBox(stackAutoProps);
            cbAtribs = Add(stackAutoProps, new ComboBox());
            tbJsCheckersAtrib = AddTextBlock(atribStack);
            AddButton(atribStack, addCheckerJS_Click);
            AddButton(atribStack, pasteCheckerJS_Click);
            stackJSCheckersAtrib = Add(atribStack, new StackPanel());
            stackPropsExtra = Add(atribStack, new StackPanel());
            tbPropsExtra = AddTextBlock(stackPropsExtra);
            stackDateFormats = Add(stackPropsExtra, new StackPanel());
            AddButton(atribStack, addExtraChecker_Click);
            stackCheckers = Add(atribStack, new StackPanel());
            tbJsCondiAtrib = AddTextBlock(atribStack);
            AddButton(atribStack, addCondiJSAtrib_Click);
            stackJSCondiAtrib = Add(atribStack, new StackPanel());

            panelRefs1 = Add(atribTabStack, new WpfFormsLib.uc.PanelRefView());
            AddButton(atribTabStack, setRefToCurrentFake_Click);
            AddButton(atribTabStack, findElemByRefName_Click);
            tbFindByRefName = AddTextBlock(atribTabStack);
            tbCurrentAtribRefText = AddTextBlock(atribTabStack);
            btnCreateEmptyRefFromSelected = AddButton(atribTabStack, btnCreateEmptyRefFromSelected_Click);
            AddButton(atribTabStack, Button_Click_32);
            AddButton(atribTabStack, Button_Click_28);
            tbSourceRef = AddTextBox(atribTabStack);
            tbTargetRef = AddTextBox(atribTabStack);
            AddButton(atribTabStack, copyResRefToBuffer_Click);

            // styles tab
            StackPanel styleStack = AddTab(tab2, new TabItem());
            tbStyle = AddTextBox(styleStack);
            tbStyleSel = AddTextBox(styleStack);
            listBoxStyles = Add(styleStack, new ListBox());
            listBoxStyles.SelectionChanged += listBoxStyles_SelectionChanged;
            btnStyle = AddButton(styleStack, btnSetSelectedStyle_Click);
            btnCreateStyle = AddButton(styleStack, btnCreateStyle_Click);
            btnCreateStyleFrom = AddButton(styleStack, btnCreateStyleFrom_Click);
            btnChangeStyle = AddButton(styleStack, btnChangeStyle_Click);
            AddButton(styleStack, deleteStyle_Click);
            AddButton(styleStack, Button_Click_14);
            AddButton(styleStack, Button_Click_23);
            AddButton(styleStack, addStyleToAddrButton_Click);
            AddButton(styleStack, copyStyle_Click);
            AddButton(styleStack, pasteStyle_Click);
            AddButton(styleStack, pasteSerializedStyle_Click);
            AddButton(styleStack, pasetAllStylesFromBuffer_Click);
            AddButton(styleStack, Button_Click_36);
            AddButton(styleStack, createStyleForCell_Click);
            tbSampleStyle = AddTextBlock(styleStack);

            // table tab
            StackPanel tableStack = AddTab(tab2, new TabItem());
            AddButton(tableStack, setColumnAuto_Click);
            tbColSpanInfo = AddTextBlock(tableStack);
            AddButton(tableStack, btnSpanReset_Click);
            panelFile = new GroupBox();
            StackPanel fileStack = AddGroup(tableStack, panelFile);
            tbClass = AddTextBox(fileStack);
            tbClass.TextChanged += tbClass_TextChanged;
            AddButton(fileStack, Button_Click_13);
            tbOneColumn = AddTextBox(fileStack);
            tbOneColumn.KeyDown += tbOneColumn_KeyDown;
            AddButton(fileStack, setColumnAuto_Click);
            AddButton(fileStack, oneColumnWidth_Click);
            tbRealWidth = AddTextBlock(fileStack);
            tbSpans = AddTextBlock(fileStack);
            AddButton(fileStack, setColumns_Click);
            btnColsCopy = AddButton(fileStack, btnColsCopy_Click);
            btnColsPaste = AddButton(fileStack, btnColsPaste_Click);
            AddButton(fileStack, starsToAllColumns_Click);
            tbColsCount = AddTextBlock(fileStack);
            tbRowsCount1 = AddTextBlock(fileStack);
            tbColumns = AddTextBox(fileStack);
            tbColumns.KeyDown += tbColumns_KeyDown;
            tbChildsCount = AddTextBlock(fileStack);
            listBoxChildren = Add(fileStack, new ListBox());
            cbCalcColumnSizes = AddCheckBox(fileStack, null);
            tbActualSizesCount = AddTextBlock(fileStack);
            AddButton(fileStack, Button_Click_9);
            listBoxColumnActualSizes = Add(fileStack, new ListBox());
            tbRowsCount = AddTextBlock(fileStack);
            listBoxRows = Add(fileStack, new ListBox());
            listBoxRows.SelectionChanged += listBoxRows_SelectionChanged;
            AddButton(fileStack, Button_Click_30);
            AddButton(fileStack, addNewTableStyle_Click);
            AddButton(fileStack, updateTablesStyles_click);
            AddButton(fileStack, createStyleFromCurrTable_Click);
            btnCopyStyle = AddButton(fileStack, btnCopyStyle_Click);
            AddButton(fileStack, cloneTableStyle_click);
            AddButton(fileStack, Button_Click_35);
            listBoxTableStyle = Add(fileStack, new ListBox());
            listBoxTableStyle.SelectionChanged += listBoxTableStyle_SelectionChanged;
            AddButton(fileStack, saveTableStyle_Click);
            AddButton(fileStack, saveAsTableStyle);
            pTabStyle1 = Add(fileStack, new TableStylePanel());

            // search tab
            StackPanel searchStack = AddTab(tab2, new TabItem());
            AddButton(searchStack, findNonEqual_Click);
            AddButton(searchStack, Button_Click_20);
            tbIdSearch = AddTextBox(searchStack);
            tbIdSearch.TextChanged += tbIdSearch_TextChanged;
            AddButton(searchStack, Button_Click_19);
            tbSrcInfo = AddTextBlock(searchStack);
            AddButton(searchStack, searchById_Click);
            AddButton(searchStack, Button_Click_21);
            tbFoundedByCond = AddTextBlock(searchStack);
            listBoxDifId = Add(searchStack, new ListBox());
            listBoxDifId.SelectionChanged += listBoxDifId_SelectionChanged;

            // scripts tab
            StackPanel javaStack = AddTab(tab2, new TabItem());
            AddButton(javaStack, javaAdd_Click);
            AddButton(javaStack, javaEdit_Click);
            AddButton(javaStack, javaDelete_Click);
            AddButton(javaStack, deleteAllJavas_Click);
            AddButton(javaStack, javaCopyWithSharp_Click);
            AddButton(javaStack, addRangeMacro_Click);
            tbJavaCount = AddTextBlock(javaStack);
            listBoxJava = Add(javaStack, new ListBox());
            listBoxJava.SelectionChanged += listBoxJava_SelectionChanged;
            AddButton(javaStack, checkSharpForJava_click);
            tbJava = AddTextBox(javaStack);

            // restrictions tab
            StackPanel restrictStack = AddTab(tab2, new TabItem());
            AddButton(restrictStack, restrAdd_Click);
            AddButton(restrictStack, restrEdit_Click);
            AddButton(restrictStack, restrDelete_Click);
            AddButton(restrictStack, restrCopyWithSharp_Click);
            AddButton(restrictStack, Button_Click_33);
            tbRestrictsCount = AddTextBlock(restrictStack);
            listBoxRestricts = Add(restrictStack, new ListBox());
            listBoxRestricts.SelectionChanged += listBoxRestricts_SelectionChanged;
            tbRestricts = AddTextBox(restrictStack);
            tbRestrictsDecoded = AddTextBox(restrictStack);
            AddButton(restrictStack, schematronRefresh_Click);

            // template preview tab
            tabItemPreviewTempl = new TabItem();
            StackPanel previewStack = AddTab(tab2, tabItemPreviewTempl);
            tbPreviewTempl = AddTextBox(previewStack);

            // C# formulas tab
            StackPanel sharpStack = AddTab(tab2, new TabItem());
            addCSharpFormula = AddButton(sharpStack, addCSharpFormula_Click);
            AddButton(sharpStack, Button_Click_31);
            AddButton(sharpStack, sharpDelete_Click);
            AddButton(sharpStack, cSharp_checkAll_Click);
            listBoxCSharpFormulas = Add(sharpStack, new ListBox());
            listBoxCSharpFormulas.SelectionChanged += tbCSharpFormulas_SelectionChanged;
            tbCSharpFormulas = AddTextBox(sharpStack);
        }

        /// <summary>
        /// Generic so the caller gets back the same typed instance it passed in, for example a
        /// ComboBox or a ProgressBar, and can store it in a field in one expression. The UIElement
        /// constraint matches what Panel.Children accepts.
        /// </summary>
        private static T Add<T>(Panel parent, T element) where T : UIElement
        {
            // The element must not already have a parent panel, or WPF throws here.
            parent.Children.Add(element);
            return element;
        }

        /// <summary>
        /// Takes an ItemsControl so the same helper adds top-level entries to the Menu and nested
        /// entries to a MenuItem.
        /// </summary>
        private static MenuItem AddMenuItem(ItemsControl parent, RoutedEventHandler click)
        {
            var item = new MenuItem();
            // A null handler is skipped because adding a null routed-event handler throws; null is
            // how callers create plain submenu headers.
            if (click != null)
                item.Click += click;
            parent.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Creates a Button, attaches the optional Click handler, appends it to the panel and
        /// returns it; a null handler is skipped for the same reason as in AddMenuItem.
        /// </summary>
        private static Button AddButton(Panel parent, RoutedEventHandler click)
        {
            var button = new Button();
            if (click != null)
                button.Click += click;
            parent.Children.Add(button);
            return button;
        }

        /// <summary>
        /// Same pattern as AddButton for check boxes; some toolbar check boxes are passed null and
        /// are only read by other code, not reacted to on click.
        /// </summary>
        private static CheckBox AddCheckBox(Panel parent, RoutedEventHandler click)
        {
            var checkBox = new CheckBox();
            if (click != null)
                checkBox.Click += click;
            parent.Children.Add(checkBox);
            return checkBox;
        }

        private static RadioButton AddRadioButton(Panel parent, RoutedEventHandler click)
        {
            var radioButton = new RadioButton();
            if (click != null)
                radioButton.Click += click;
            parent.Children.Add(radioButton);
            return radioButton;
        }

        /// <summary>
        /// Creates a bare TextBox with no handlers; callers subscribe TextChanged or KeyDown
        /// themselves on the returned box.
        /// </summary>
        private static TextBox AddTextBox(Panel parent)
        {
            var textBox = new TextBox();
            parent.Children.Add(textBox);
            return textBox;
        }

        private static TextBlock AddTextBlock(Panel parent)
        {
            var textBlock = new TextBlock();
            parent.Children.Add(textBlock);
            return textBlock;
        }

        /// <summary>
        /// No null check here, so the click handler must not be null; every call in this file
        /// passes one.
        /// </summary>
        private static Hyperlink AddHyperlink(Panel parent, RoutedEventHandler click)
        {
            var link = new Hyperlink();
            link.Click += click;
            // A Hyperlink is a text inline and not a UIElement, so it is wrapped in a new
            // TextBlock to become a panel child; the link is returned, not the wrapper.
            parent.Children.Add(new TextBlock(link));
            return link;
        }

        /// <summary>
        /// Sets a fresh StackPanel as the group's content and returns that stack, so later helpers
        /// fill the inside of the GroupBox.
        /// </summary>
        private static StackPanel AddGroup(Panel parent, GroupBox group)
        {
            var stack = new StackPanel();
            group.Content = stack;
            parent.Children.Add(group);
            return stack;
        }

        /// <summary>
        /// Like AddGroup but for tab pages: the TabItem gets a fresh StackPanel as content and is
        /// appended to the TabControl, and the stack is returned for filling.
        /// </summary>
        private static StackPanel AddTab(TabControl tabs, TabItem item)
        {
            var stack = new StackPanel();
            item.Content = stack;
            tabs.Items.Add(item);
            return stack;
        }
    }
}
