/*
 * Builds the editor's whole window in code, with no XAML. Menus and a toolbar are docked at the
 * top and a status bar at the bottom, and a four-column grid fills the rest. The small helpers
 * create each control, attach a handler when one is given, add it to its parent and return it for
 * storing in a field.
 */
using CommonWpfLib.xsl;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using WpfFormsLib.uc;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel : UserControl, IEditorPanel
    {
        /// <summary>
        /// gridMain must stay the last child of root, because a DockPanel stretches its last child
        /// over the space left by the docked bars.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new DockPanel();

            pop1 = new Popup();
            root.Children.Add(pop1);

            var menu = new Menu();
            DockPanel.SetDock(menu, Dock.Top);
            root.Children.Add(menu);

            mnuFile = AddMenuItem(menu, null);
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
            AddMenuItem(mnuFile, MenuItem_Click);

            var mnuTools = AddMenuItem(menu, null);
            btnSchema = AddMenuItem(mnuTools, btnSchema_Click);
            AddMenuItem(mnuTools, tabAdd_Click);
            AddMenuItem(mnuTools, tabAdd_Click1);
            AddMenuItem(mnuTools, addNewPageWithFakeTab_Click);
            AddMenuItem(mnuTools, tabInsert_Click);
            AddMenuItem(mnuTools, addNewPageWithFakeTab_Click1);
            btnDeleteTabMain = AddMenuItem(mnuTools, btnDeleteTabMain_Click);
            btnDeleteTab = AddMenuItem(mnuTools, btnDeleteTab_Click);
            AddMenuItem(mnuTools, mnuTabsControl_Click);
            btnImportTitul = AddMenuItem(mnuTools, btnImportTitul_Click);
            AddMenuItem(mnuTools, replacePageFromClipboard_Click);
            AddMenuItem(mnuTools, MenuItem_Click_7);
            btnCreateRestrict = AddMenuItem(mnuTools, btnCreateRestrict_Click);
            btnShowAllFakes = AddMenuItem(mnuTools, btnShowAllFakes_Click);
            btnFindElemById = AddMenuItem(mnuTools, btnFindElemById_Click);
            btnShowRefPlugins = AddMenuItem(mnuTools, btnShowRefPlugins_Click);
            btnSelectSameTagName = AddMenuItem(mnuTools, btnSelectSameTagName_Click);
            btnSetSelectabling = AddMenuItem(mnuTools, btnSetSelectabling_Click);
            AddMenuItem(mnuTools, MenuItem_Click_2);
            AddMenuItem(mnuTools, makeTabAsBlock_Click);
            AddMenuItem(mnuTools, makeTabAsRoot_Click);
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
            AddMenuItem(mnuTools, cellShowFakes_Click);
            AddMenuItem(mnuTools, autoAtribs_Click);
            AddMenuItem(mnuTools, MenuItem_Click_8);
            AddMenuItem(mnuTools, insertTooltip_Click);
            AddMenuItem(mnuTools, getAllControls_Click);
            AddMenuItem(mnuTools, MenuItem_Click_5);
            mnuSplitTif = AddMenuItem(mnuTools, mnuSplitTif_Click);
            AddMenuItem(mnuTools, selectShemaAndStartShematronDialog_Click);
            AddMenuItem(mnuTools, runShematronEditor_Click);
            AddMenuItem(mnuTools, composeActiveShematrons_Click);

            mnuHelp = AddMenuItem(menu, mnuHelp_Click);

            var toolBar = new WrapPanel();
            DockPanel.SetDock(toolBar, Dock.Top);
            root.Children.Add(toolBar);

            btnOpen = AddButton(toolBar, btnOpen_Click);
            btnSave = AddButton(toolBar, btnSave_Click);
            AddButton(toolBar, view_Click);
            AddButton(toolBar, previewTempl_Click);
            cbAbonents = AddElement(toolBar, new ComboBox());
            rbPhisics = AddElement(toolBar, new RadioButton());
            AddButton(toolBar, xaml_Click_10);
            AddButton(toolBar, rosstatImports_Click);
            AddButton(toolBar, rosstatFirstForms_Click);
            AddButton(toolBar, btnShowAllFakes_Click);
            AddButton(toolBar, Button_Click_17);
            cbRapidText = AddCheckBox(toolBar, null);
            cbRapidEdit = AddCheckBox(toolBar, null);
            addFromBuffer = AddButton(toolBar, addFromBuffer_Click);
            btnAddTable = AddButton(toolBar, btnAddTable_Click);
            btnWrap = AddButton(toolBar, btnWrap_Click);
            btnDelTable = AddButton(toolBar, btnDelTable_Click);
            btnTableCopy = AddButton(toolBar, btnTableCopy_Click);
            btnTablePaste = AddButton(toolBar, paste_Click);
            btnMoveUpTable = AddButton(toolBar, btnMoveUpTable_Click);
            btnMoveDownTable = AddButton(toolBar, btnMoveUpTable_Click);
            AddButton(toolBar, releaseRow_Click);
            AddButton(toolBar, releaseAllRows_Click);
            AddButton(toolBar, btnImportTitul_Click);
            AddButton(toolBar, Button_Click_22);
            cbPanelXslt = AddCheckBox(toolBar, CheckBox_Click_1);
            AddButton(toolBar, test_Click);
            AddButton(toolBar, btnInsertTextBlock_Click);
            AddButton(toolBar, insertTextBox_Click);
            btnInsertDate = AddButton(toolBar, btnInsertDate_Click);
            btnInsertRefBox = AddButton(toolBar, btnInsertRefBox_Click);
            btnAddGrid = AddButton(toolBar, btnAddGrid_Click);
            btnGridPfr = AddButton(toolBar, btnGridPfr_Click);
            btnGridBuhOthch = AddButton(toolBar, btnGridBuhOtch_Click);
            AddButton(toolBar, insertTab_Click);
            AddButton(toolBar, addTableFromXslt_Click);
            AddButton(toolBar, newFromXslt_click);
            AddButton(toolBar, Button_Click_25);
            btnExchPanel = AddButton(toolBar, btnExchPanel_Click);
            AddButton(toolBar, Button_Click_7);
            btnDelFake = AddButton(toolBar, delFake_Click);
            btnFakeCut = AddButton(toolBar, cutFake_Click);
            btnCopyFakes = AddButton(toolBar, сopyFakes_Click);
            btnFakePaste = AddButton(toolBar, paste_Click);
            btnMoveUp = AddButton(toolBar, btnMoveUp_Click);
            btnMoveDown = AddButton(toolBar, btnMoveDown_Click);
            AddButton(toolBar, wrapInnerText_Click);
            btnWide = AddButton(toolBar, setWide_Click);
            btnWideFull = AddButton(toolBar, btnWideFull_Click);
            cbTemplates = AddElement(toolBar, new ComboBox());
            AddButton(toolBar, Button_Click_11);
            AddButton(toolBar, setRefToKodStroki_Click);
            AddButton(toolBar, autoId_Click);
            AddButton(toolBar, setIdFromCodeString_Click);
            AddButton(toolBar, Button_Click_27);
            btnColLeft = AddButton(toolBar, btnColLeft_Click);
            btnColRight = AddButton(toolBar, btnColRight_Click);
            btnRowUp = AddButton(toolBar, btnRowUp_Click);
            btnRowDown = AddButton(toolBar, btnRowDown_Click);
            btnKillRow = AddButton(toolBar, btnKillRow_Click);
            btnKillCol = AddButton(toolBar, btnKillCol_Click);
            btnSpanRight = AddButton(toolBar, btnSpanRight_Click);
            btnSpanDown = AddButton(toolBar, btnSpanDown_Click);
            btnSpanReset = AddButton(toolBar, btnSpanReset_Click);
            btnSpanResetTable = AddButton(toolBar, replaceInTabFake_Click);
            AddButton(toolBar, Button_Click_34);
            AddButton(toolBar, setAllPanelsProps_Click);
            AddButton(toolBar, setPanelPropsFromXsd_Click);
            AddButton(toolBar, Button_Click_37);
            AddButton(toolBar, Button_Click_26);
            btnMamas = AddButton(toolBar, null);
            tbVer1 = AddElement(toolBar, new TextBlock());
            btnVerBorderAlign = AddButton(toolBar, btnVerBorderAlign_Click);
            btnVA_middle = AddButton(toolBar, btnVerBorderAlign_Click);
            AddButton(toolBar, btnVerBorderAlign_Click);
            tbMargins = AddTextBox(toolBar, null);
            btnSetMargins = AddButton(toolBar, btnSetMargins_Click);
            tbPadding = AddTextBox(toolBar, tbPadding_KeyDown);
            btnSelectKodStroky = AddButton(toolBar, Button_Click_15);
            btnSelectOpisanie = AddButton(toolBar, Button_Click_16);
            AddButton(toolBar, centerFake_Click);
            AddButton(toolBar, centerFake_Click);
            AddButton(toolBar, centerFake_Click);
            AddButton(toolBar, Button_Click_29);
            tbFind = AddTextBox(toolBar, tbFind_KeyDown);
            tbFind.TextChanged += tbFind_TextChanged;
            AddButton(toolBar, btnFindPast_Click);
            AddButton(toolBar, btnFind_Click);
            AddButton(toolBar, scrollToYellow_Click);
            tbFindRes = AddElement(toolBar, new TextBlock());
            panelClickInfo = AddElement(toolBar, new StackPanel());
            tbClickMain = AddElement(panelClickInfo, new TextBlock());
            tbClickError = AddElement(panelClickInfo, new TextBlock());
            AddButton(toolBar, Button_Click_5);
            cbRunAtStart = AddCheckBox(toolBar, cbRunAtStart_Click);
            cbCalcAtStart = AddCheckBox(toolBar, cbRunAtStart_Click);
            cbNboView = AddCheckBox(toolBar, null);
            cbPeriodCat = AddElement(toolBar, new ComboBox());
            tbPeriodNum = AddTextBox(toolBar, null);
            AddButton(toolBar, testButton_Click);
            AddButton(toolBar, vld4_dialog_Click);

            var statusBar = new WrapPanel();
            DockPanel.SetDock(statusBar, Dock.Bottom);
            root.Children.Add(statusBar);

            tbStatus = AddElement(statusBar, new TextBlock());
            tbStatusGrid = AddElement(statusBar, new TextBlock());
            tbStatusBorders = AddElement(statusBar, new TextBlock());
            tbStatusFakes = AddElement(statusBar, new TextBlock());
            tbRosstatLoaded = AddElement(statusBar, new TextBlock());
            tbCurrentRS = AddElement(statusBar, new TextBlock());
            tbViewSize = AddElement(statusBar, new TextBlock());
            AddButton(statusBar, zoomNormal_Click);
            AddButton(statusBar, zoomIn_Click);
            tbCurrSelected = AddElement(statusBar, new TextBlock());
            tbCurrAtribSelected = AddElement(statusBar, new TextBlock());
            tbCurrTagName = AddTextBox(statusBar, null);
            AddButton(statusBar, Button_Click_31);
            AddButton(statusBar, Button_Click_1);
            AddButton(statusBar, editFormula_Click);
            tbFormula = AddElement(statusBar, new TextBlock());
            AddButton(statusBar, copyXpath_Click);
            tbGridXPath = AddElement(statusBar, new TextBlock());
            tbGridXPath1 = AddElement(statusBar, new TextBlock());
            tbLog = AddTextBox(statusBar, null);
            AddButton(statusBar, Button_Click_9);
            pb1 = AddElement(statusBar, new ProgressBar());

            gridMain = new Grid();
            gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridMain.ColumnDefinitions.Add(new ColumnDefinition());
            gridMain.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridMain.ColumnDefinitions.Add(new ColumnDefinition());
            root.Children.Add(gridMain);

            panelXslt = AddElement(gridMain, new DockPanel());
            var xsltButtons = new WrapPanel();
            DockPanel.SetDock(xsltButtons, Dock.Top);
            panelXslt.Children.Add(xsltButtons);
            AddButton(xsltButtons, loadXslt_Click);
            AddButton(xsltButtons, loadXsltWithAsk_Click);
            AddButton(xsltButtons, addTableFromXslt);
            AddButton(xsltButtons, tabAdd_Click);
            xslLoader1 = AddElement(panelXslt, new XslLoader());

            tab1 = new TabControl();
            tab1.SelectionChanged += tab1_SelectionChanged;
            tab1.MouseDoubleClick += tab1_MouseDoubleClick;
            tab1.PreviewKeyDown += tab1_PreviewKeyDown;
            tab1.KeyDown += tab1_KeyDown;
            tab1Scale = new ScaleTransform();
            tab1.LayoutTransform = tab1Scale;
            Grid.SetColumn(tab1, 1);
            gridMain.Children.Add(tab1);

            var splitter = new GridSplitter { Width = 5, HorizontalAlignment = HorizontalAlignment.Stretch };
            splitter.DragCompleted += GridSplitter_DragCompleted;
            Grid.SetColumn(splitter, 2);
            gridMain.Children.Add(splitter);

            tab2 = new TabControl();
            Grid.SetColumn(tab2, 3);
            gridMain.Children.Add(tab2);

            var stackNodeTab = new StackPanel();
            tab2.Items.Add(new TabItem { Content = stackNodeTab });
            btnSelectParent = AddButton(stackNodeTab, btnSelectParent_Click);
            AddButton(stackNodeTab, Button_Click);
            AddButton(stackNodeTab, lightReqTables_Click);
            tbPanelType = AddElement(stackNodeTab, new TextBlock());
            tbGridType = AddElement(stackNodeTab, new TextBlock());

            panelNode = AddElement(stackNodeTab, new GroupBox());
            var stackNode = new StackPanel();
            panelNode.Content = stackNode;
            btnSetGridProps = AddButton(stackNode, setGridProps_Click);
            cbRunForAllTables = AddCheckBox(stackNode, null);
            stackGridProps = AddElement(stackNode, new StackPanel());
            btnSelectXsdNode = AddButton(stackNode, btnSelectXsdNode_Click);
            btnCopyXsdToTagname = AddButton(stackNode, btnCopyXsdToTagname_Click);
            tbXsdPath = AddTextBox(stackNode, tbNodeName_KeyDown);
            btnSetNodeName = AddButton(stackNode, btnSetNodeName_Click);
            btnClearTagName = AddButton(stackNode, btnClearTagName_Click);
            AddButton(stackNode, pasteToTagname_Click);
            tbNodeName = AddTextBox(stackNode, tbNodeName_KeyDown);
            AddButton(stackNode, Button_Click_24);
            btnSelectNameRefs = AddButton(stackNode, btnSelectNameRefs_Click);
            tbRef = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbNameRef = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbNumLblName = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbNumPrefix = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbId = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbId1 = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbAutoCloneId = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbPartName = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbMargin1 = AddElement(stackNode, new TextBox());
            tbMargin1.TextChanged += tbMargin1_TextChanged;
            tbMargin1.KeyDown += tbNodeName_KeyDown;
            tbMargin2 = AddElement(stackNode, new TextBox());
            tbMargin2.TextChanged += tbMargin1_TextChanged;
            tbMargin2.KeyDown += tbNodeName_KeyDown;
            tbZIndex1 = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbDependParent = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbStyleName = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbPanelAlter = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbPanelClass = AddTextBox(stackNode, tbNodeName_KeyDown);
            tbMaxCount = AddTextBox(stackNode, tbNodeName_KeyDown);
            AddButton(stackNode, condiReqEditPanel_Click);
            tbCondiReq = AddTextBox(stackNode, tbNodeName_KeyDown);
            AddButton(stackNode, checkEditPanel_Click);
            tbCheckFormula = AddTextBox(stackNode, tbNodeName_KeyDown);
            AddButton(stackNode, TestProperty_Click);
            tbTest = AddTextBox(stackNode, tbNodeName_KeyDown);
            cbIsClonable = AddCheckBox(stackNode, cbIsClonable_Click);
            cbIsSelectable = AddCheckBox(stackNode, cbIsClonable_Click);
            cbIsRadio = AddCheckBox(stackNode, cbIsClonable_Click);
            cbPass = AddCheckBox(stackNode, cbIsClonable_Click);
            cbPassHalf = AddCheckBox(stackNode, cbIsClonable_Click);
            cbRequired = AddCheckBox(stackNode, cbIsClonable_Click);
            cbIsWhiteAlways = AddCheckBox(stackNode, cbIsClonable_Click);
            cbIsMainPanel = AddCheckBox(stackNode, cbIsClonable_Click);
            cbIsDeletable = AddCheckBox(stackNode, cbIsClonable_Click);
            cbBordered = AddCheckBox(stackNode, cbIsClonable_Click);
            cbExcluded = AddCheckBox(stackNode, cbIsClonable_Click);
            cbIsExcluded = AddCheckBox(stackNode, cbIsClonable_Click);

            panelCell = new GroupBox();
            tab2.Items.Add(new TabItem { Content = panelCell });
            var stackCell = new StackPanel();
            panelCell.Content = stackCell;
            tbZIndex = AddElement(stackCell, new TextBox());
            tbZIndex.TextChanged += tbZIndex_TextChanged;
            tbZIndex.KeyDown += tbZIndex_KeyDown;
            AddButton(stackCell, setZIndex_Click);
            stackForText = AddElement(stackCell, new StackPanel());
            stackFont = AddElement(stackForText, new StackPanel());
            btnSetFont = AddButton(stackFont, btnSetFont_Click);
            tbFontSize = AddTextBox(stackFont, null);
            listBoxInlines = AddElement(stackForText, new ListBox());
            listBoxInlines.SelectionChanged += listBoxInlines_SelectionChanged;
            tbInlineNew = AddTextBox(stackForText, null);
            btnAddInlineRun = AddButton(stackForText, btnAddInlineRun_Click);
            btnEditInline = AddButton(stackForText, btnEditInline_Click);
            btnDeleteInline = AddButton(stackForText, btnDeleteInline_Click);
            btnAddInlineBreak = AddButton(stackForText, btnAddInlineRun_Click);
            tbTabName = AddTextBox(stackCell, tbTabName_KeyDown);
            btnSetTabTitle = AddButton(stackCell, btnSetTabTitle_Click);
            tbTabNameFake = AddTextBox(stackCell, tbTabName_KeyDown1);
            btnSetTabFakeTitle = AddButton(stackCell, btnSetTabTitle_Click1);

            panelAtrib = new GroupBox();
            tab2.Items.Add(new TabItem { Content = panelAtrib });
            var stackAtrib = new StackPanel();
            panelAtrib.Content = stackAtrib;
            btnSelectXsdAtrib = AddButton(stackAtrib, btnSelectXsdAtrib_Click);
            btnSetAtrib = AddButton(stackAtrib, btnSetAtrib_Click);
            AddButton(stackAtrib, Button_Click_6);
            AddButton(stackAtrib, Button_Click_12);
            AddButton(stackAtrib, btnCreateRestrict_Click);
            btnCopyAsFormula = AddButton(stackAtrib, btnCopyAsFormula_Click);
            tbCurrIFake = AddElement(stackAtrib, new TextBlock());
            panelIFakesToChange = AddElement(stackAtrib, new WrapPanel());
            stackAutoProps = AddElement(stackAtrib, new StackPanel());
            tbAtrTag2 = AddTextBox(stackAutoProps, null);
            AddButton(stackAutoProps, pasteQuickAtrib_Click);
            AddButton(stackAutoProps, setAtribFastMap);
            tbAtrFounded = AddTextBox(stackAutoProps, null);
            cbAtribs = AddElement(stackAtrib, new ComboBox());
            panelAtrButtons = AddElement(stackAtrib, new WrapPanel());
            btnPastAndSet = AddButton(stackAtrib, btnPastAndSet_Click);
            tbAtrName = AddTextBox(stackAtrib, tbAtrName_KeyDown);
            cbAttRequired = AddCheckBox(stackAtrib, cbAttRequired_Click);
            cbAttPass = AddCheckBox(stackAtrib, cbAttPass_Click);
            tbAtrId = AddTextBox(stackAtrib, tbAtrName_KeyDown);
            tbReferenceCombo = AddTextBox(stackAtrib, null);
            stackPropsExtra = AddElement(stackAtrib, new StackPanel());
            tbPropsExtra = AddElement(stackPropsExtra, new TextBlock());
            panelRefs1 = AddElement(stackAtrib, new PanelRefView());
            AddButton(stackAtrib, setRefToCurrentFake_Click);
            AddButton(stackAtrib, findElemByRefName_Click);
            tbFindByRefName = AddElement(stackAtrib, new TextBlock());
            tbCurrentAtribRefText = AddElement(stackAtrib, new TextBlock());
            btnCreateEmptyRefFromSelected = AddButton(stackAtrib, btnCreateEmptyRefFromSelected_Click);
            AddButton(stackAtrib, Button_Click_32);
            AddButton(stackAtrib, Button_Click_28);
            tbSourceRef = AddTextBox(stackAtrib, null);
            tbTargetRef = AddTextBox(stackAtrib, null);
            AddButton(stackAtrib, copyResRefToBuffer_Click);

            var stackStyles = new StackPanel();
            tab2.Items.Add(new TabItem { Content = stackStyles });
            tbStyle = AddTextBox(stackStyles, null);
            listBoxStyles = AddElement(stackStyles, new ListBox());
            listBoxStyles.SelectionChanged += listBoxStyles_SelectionChanged;
            btnStyle = AddButton(stackStyles, btnSetSelectedStyle_Click);
            btnCreateStyle = AddButton(stackStyles, btnCreateStyle_Click);
            btnCreateStyleFrom = AddButton(stackStyles, btnCreateStyleFrom_Click);
            btnChangeStyle = AddButton(stackStyles, btnChangeStyle_Click);
            AddButton(stackStyles, deleteStyle_Click);
            AddButton(stackStyles, Button_Click_14);
            AddButton(stackStyles, Button_Click_23);
            AddButton(stackStyles, addStyleToAddrButton_Click);
            AddButton(stackStyles, copyStyle_Click);
            AddButton(stackStyles, copyAllStylesToBuffer_Click);
            AddButton(stackStyles, pasteStyle_Click);
            AddButton(stackStyles, Button_Click_36);
            AddButton(stackStyles, createStyleForCell_Click);
            tbSampleStyle = AddElement(stackStyles, new TextBlock());

            panelFile = new GroupBox();
            tab2.Items.Add(new TabItem { Content = panelFile });
            var stackFile = new StackPanel();
            panelFile.Content = stackFile;
            tbClass = AddElement(stackFile, new TextBox());
            tbClass.TextChanged += tbClass_TextChanged;
            AddButton(stackFile, Button_Click_13);
            tbOneColumn = AddTextBox(stackFile, tbOneColumn_KeyDown);
            AddButton(stackFile, Button_Click_18);
            AddButton(stackFile, oneColumnWidth_Click);
            tbRealWidth = AddElement(stackFile, new TextBlock());
            AddButton(stackFile, setColumns_Click);
            btnColsCopy = AddButton(stackFile, btnColsCopy_Click);
            btnColsPaste = AddButton(stackFile, btnColsPaste_Click);
            AddButton(stackFile, starsToAllColumns_Click);
            tbColsCount = AddElement(stackFile, new TextBlock());
            tbColumns = AddTextBox(stackFile, tbColumns_KeyDown);
            tbChildsCount = AddElement(stackFile, new TextBlock());
            listBoxChildren = AddElement(stackFile, new ListBox());
            tbRowsCount = AddElement(stackFile, new TextBlock());
            listBoxRows = AddElement(stackFile, new ListBox());
            listBoxRows.SelectionChanged += listBoxRows_SelectionChanged;
            AddButton(stackFile, Button_Click_30);
            AddButton(stackFile, addNewTableStyle_Click);
            AddButton(stackFile, updateTablesStyles_click);
            AddButton(stackFile, createStyleFromCurrTable_Click);
            btnCopyStyle = AddButton(stackFile, btnCopyStyle_Click);
            AddButton(stackFile, cloneTableStyle_click);
            AddButton(stackFile, Button_Click_35);
            listBoxTableStyle = AddElement(stackFile, new ListBox());
            listBoxTableStyle.SelectionChanged += listBoxTableStyle_SelectionChanged;
            AddButton(stackFile, saveTableStyle_Click);
            AddButton(stackFile, saveAsTableStyle);
            pTabStyle1 = AddElement(stackFile, new TableStylePanel());

            var stackIds = new StackPanel();
            tab2.Items.Add(new TabItem { Content = stackIds });
            AddButton(stackIds, findNonEqual_Click);
            AddButton(stackIds, Button_Click_20);
            tbIdSearch = AddElement(stackIds, new TextBox());
            tbIdSearch.TextChanged += tbIdSearch_TextChanged;
            AddButton(stackIds, Button_Click_19);
            tbSrcInfo = AddElement(stackIds, new TextBlock());
            AddButton(stackIds, searchById_Click);
            AddButton(stackIds, Button_Click_21);
            tbFoundedByCond = AddElement(stackIds, new TextBlock());
            listBoxDifId = AddElement(stackIds, new ListBox());
            listBoxDifId.SelectionChanged += listBoxDifId_SelectionChanged;

            var stackJava = new StackPanel();
            tab2.Items.Add(new TabItem { Content = stackJava });
            AddButton(stackJava, javaAdd_Click);
            AddButton(stackJava, javaEdit_Click);
            AddButton(stackJava, javaDelete_Click);
            AddButton(stackJava, javaCopyWithSharp_Click);
            tbJavaCount = AddElement(stackJava, new TextBlock());
            listBoxJava = AddElement(stackJava, new ListBox());
            listBoxJava.SelectionChanged += listBoxJava_SelectionChanged;
            tbJava = AddTextBox(stackJava, null);

            var stackRestricts = new StackPanel();
            tab2.Items.Add(new TabItem { Content = stackRestricts });
            AddButton(stackRestricts, restrAdd_Click);
            AddButton(stackRestricts, restrEdit_Click);
            AddButton(stackRestricts, restrDelete_Click);
            AddButton(stackRestricts, restrCopyWithSharp_Click);
            AddButton(stackRestricts, Button_Click_33);
            tbRestrictsCount = AddElement(stackRestricts, new TextBlock());
            listBoxRestricts = AddElement(stackRestricts, new ListBox());
            listBoxRestricts.SelectionChanged += listBoxRestricts_SelectionChanged;
            tbRestricts = AddTextBox(stackRestricts, null);
            tbRestrictsDecoded = AddTextBox(stackRestricts, null);
            AddButton(stackRestricts, schematronRefresh_Click);

            tabItemPreviewTempl = new TabItem();
            tab2.Items.Add(tabItemPreviewTempl);
            tbPreviewTempl = new TextBox();
            tabItemPreviewTempl.Content = tbPreviewTempl;

            Content = root;
        }

        /// <summary>
        /// Keeps the element's own type, so callers can assign it to a typed field in one line.
        /// </summary>
        private static T AddElement<T>(Panel parent, T element) where T : UIElement
        {
            parent.Children.Add(element);
            return element;
        }

        private static MenuItem AddMenuItem(ItemsControl parent, RoutedEventHandler click)
        {
            var item = new MenuItem();
            // A null handler leaves the item inert but still adds it.
            if (click != null)
                item.Click += click;
            parent.Items.Add(item);
            return item;
        }

        private static Button AddButton(Panel parent, RoutedEventHandler click)
        {
            var button = new Button();
            if (click != null)
                button.Click += click;
            parent.Children.Add(button);
            return button;
        }

        private static CheckBox AddCheckBox(Panel parent, RoutedEventHandler click)
        {
            var checkBox = new CheckBox();
            if (click != null)
                checkBox.Click += click;
            parent.Children.Add(checkBox);
            return checkBox;
        }

        private static TextBox AddTextBox(Panel parent, KeyEventHandler keyDown)
        {
            var textBox = new TextBox();
            if (keyDown != null)
                textBox.KeyDown += keyDown;
            parent.Children.Add(textBox);
            return textBox;
        }
    }
}
