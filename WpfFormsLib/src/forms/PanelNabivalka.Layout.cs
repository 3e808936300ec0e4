/*
 * Builds the panel's whole visual tree in code: a DockPanel set as Content stacks, from the top, a
 * title grid, a block and page toolbar, a tray holding the action toolbar and a collapsed service
 * toolbar, and a save and exit toolbar, and then a three-column grid fills what is left. Every
 * button comes from newButton, which attaches its Click handler at creation, so each handler named
 * in InitializeComponent has to exist in another part of this partial class. The fields below are
 * assigned by InitializeComponent, so code reading them has to run after it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using CommonWpfLib.components;
using WpfFormsLib.uc;
using WpfFormsLib.classes;
using System.Xml.Serialization;
using System.Xml.Schema;
using Microsoft.Win32;
using System.Web;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using System.Xml.Xsl;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.shematron;
using WpfFormsLib.classes.nabivalka.panelext;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Windows.Forms;
using CommonLib;
using CommonWpfLib;
using System.Windows.Automation;
using Newtonsoft.Json.Linq;

using System.Windows.Automation.Peers;
using Jint;

using Newtonsoft.Json;
using System.Windows.Markup;

namespace WpfFormsLib.forms
{
    public partial class PanelNabivalka : System.Windows.Controls.UserControl , IPanelNabivalka
    {

        /// <summary>
        /// Bundles a calculation type, a framework element and three strings as public fields, with
        /// no behaviour of its own.
        /// </summary>
        public class CheckerPoint
        {
            public CalcType ct;
            public FrameworkElement u;
            public string _Check;
            public string _Formula;
            public string _CondiReq;
        }

        /// <summary>
        /// Root of the tree and the panel's Content; the title, the toolbars and toolBarUp are
        /// docked to the top in the order they are added, and gridBig, added last with no Dock set,
        /// takes the remaining space.
        /// </summary>
        internal DockPanel docPanel1;
        internal Grid gridTitle;
        internal PanelTextHeader panelTitle;
        internal System.Windows.Controls.MenuItem menuLoad;
        internal System.Windows.Controls.ToolBar toolBarLeft;
        internal System.Windows.Controls.Button btnAddBlock;
        internal System.Windows.Controls.Button btnCopyBlock;
        internal System.Windows.Controls.Button btnDeleteBlock;
        internal System.Windows.Controls.CheckBox cbPass;
        internal System.Windows.Controls.Border brdRazdels;
        internal TextBlock tbRazdelBlockName;
        internal System.Windows.Controls.Button btnClonePage;
        internal System.Windows.Controls.Button btnClonePageFull;
        internal System.Windows.Controls.Button btnDeleteTab;
        /// <summary>
        /// cbPassPage and cbPassPage1 both route to cbPassPage_Click, so that handler gets clicks
        /// from both and only the sender tells them apart.
        /// </summary>
        internal System.Windows.Controls.CheckBox cbPassPage;
        internal System.Windows.Controls.CheckBox cbPassPage1;
        internal System.Windows.Controls.Button btnSortSubRazdels;
        /// <summary>
        /// Holds toolBarRight and also toolBarHidden, which starts collapsed, so its service
        /// buttons and text boxes take no space until its Visibility is changed.
        /// </summary>
        internal ToolBarTray toolbarTrayRight;
        internal System.Windows.Controls.ToolBar toolBarRight;
        internal System.Windows.Controls.Button btnCalc;
        internal System.Windows.Controls.Button btnCheck;
        internal System.Windows.Controls.Button btnSerialize;
        internal System.Windows.Controls.Button btnUpload;
        internal WrapPanel panelButtsPreview;
        internal System.Windows.Controls.Button btnPreview;
        internal System.Windows.Controls.Button btnPreviewExt;
        internal System.Windows.Controls.Button btnPrint;
        internal System.Windows.Controls.Button btnPrint2;
        internal System.Windows.Controls.Button btnXsd;
        internal System.Windows.Controls.CheckBox cbHelper;
        internal System.Windows.Controls.Button btnXaml;
        internal System.Windows.Controls.Button ser2;
        internal System.Windows.Controls.Button deser2;
        internal System.Windows.Controls.ToolBar toolBarHidden;
        internal System.Windows.Controls.Button snilsTestCopy;
        internal System.Windows.Controls.TextBox tbTestSnils;
        internal System.Windows.Controls.Button btnCalcSelected;
        internal System.Windows.Controls.Button btnXamlCurrTab;
        /// <summary>
        /// newCheckBox receives null for cbAsToBase and cbAsPrint, so no Click handler is attached
        /// to them at creation.
        /// </summary>
        internal System.Windows.Controls.CheckBox cbAsToBase;
        internal System.Windows.Controls.CheckBox cbAsPrint;
        internal System.Windows.Controls.TextBox tbCurrControlId;
        internal System.Windows.Controls.TextBox tbResControl;
        internal System.Windows.Controls.TextBox tbPanelInfo;
        internal System.Windows.Controls.Button btnResave;
        internal System.Windows.Controls.Button test;
        internal System.Windows.Controls.Button getFilename;
        internal System.Windows.Controls.ToolBar toolBarUp;
        internal System.Windows.Controls.Button btnSavePages;
        internal System.Windows.Controls.Button btnLoadPages;
        internal System.Windows.Controls.Button btnExit;
        /// <summary>
        /// Laid out as three columns (colMain, an Auto column for the splitter, a star column for
        /// the help pane) and two rows (a star row and an Auto bottom row).
        /// </summary>
        internal Grid gridBig;
        internal ColumnDefinition colMain;
        internal Grid gridMain;
        /// <summary>
        /// gridLog, dockErrors and gridNoErrors are all put in row 1, column 0, so they share one
        /// cell and overlap; the Auto bottom row sizes itself to them.
        /// </summary>
        internal Grid gridLog;
        internal System.Windows.Controls.ListBox listBoxLog;
        internal DockPanel dockErrors;
        internal TextBlock tbErrTitle;
        internal TextBlock tbErrorsInfo;
        internal System.Windows.Controls.Button btnCopySelectedError;
        internal System.Windows.Controls.Button btnElems;
        internal ScrollViewer scrollErrors;
        internal System.Windows.Controls.ListBox listBoxErrors;
        internal Grid gridNoErrors;
        internal TextBlock tbNoErrors;
        /// <summary>
        /// A TabControl in column 2 that spans both rows, holding three tabs built in
        /// InitializeComponent.
        /// </summary>
        internal System.Windows.Controls.TabControl gridHelp;
        internal System.Windows.Controls.CheckBox cbWrap;
        internal System.Windows.Controls.TextBox tbProcName;
        internal TextBlock tbHardcodedMacro;
        internal TextBlock tbProcView;
        internal CommonWpfLib.components.highlight.SyntaxHighlightBox tb1;
        internal System.Windows.Controls.ListBox listClicked;
        internal System.Windows.Controls.TextBox tbControlErr;
        internal System.Windows.Controls.TextBox tb2;
        internal WrapPanel panelAncestors;
        internal TextBlock tbJsAtribType;
        internal TextBlock tbJsCheckersCount;
        internal System.Windows.Controls.CheckBox cbBlockJSCheckers;
        internal System.Windows.Controls.ListBox listBoxJsCheckers;
        internal TextBlock tbJsMakro;
        internal TextBlock tbJsInnerMakros;
        internal System.Windows.Controls.TextBox tbJSDetail;
        internal TextBlock tbJsWarnOfMody;
        internal System.Windows.Controls.Button btnSaveScriptToTemplate;
        internal System.Windows.Controls.Button btnRunScript;
        internal System.Windows.Controls.TextBox tbJSResolved;
        internal System.Windows.Controls.Button btnShowNewjsScript;
        internal System.Windows.Controls.TextBox tbJSFinalRes;
        internal System.Windows.Controls.Button btnCopyStandardCode;
        /// <summary>
        /// Sits in the Auto column 1 with a fixed width of 5 and spans both rows, so dragging it
        /// moves the boundary between gridMain's column and the help pane.
        /// </summary>
        internal GridSplitter splitter1;

        /// <summary>
        /// Creates a button and subscribes click to its Click event once; the button comes back
        /// with no content or other properties set.
        /// </summary>
        private static System.Windows.Controls.Button newButton(RoutedEventHandler click)
        {
            var b = new System.Windows.Controls.Button();
            b.Click += click;
            return b;
        }

        /// <summary>
        /// Unlike newButton, a null handler is allowed here: the check box is then returned with no
        /// Click subscription.
        /// </summary>
        private static System.Windows.Controls.CheckBox newCheckBox(RoutedEventHandler click)
        {
            var c = new System.Windows.Controls.CheckBox();
            if (click != null) c.Click += click;
            return c;
        }

        /// <summary>
        /// The order of the Add calls on docPanel1 matters, because DockPanel lays out docked
        /// children in insertion order and gives the leftover space to the last child.
        /// btnCreateXML_Click is wired to both btnPreview and an unnamed button in toolBarUp, so
        /// both buttons run the same handler.
        /// </summary>
        private void InitializeComponent()
        {
            docPanel1 = new DockPanel();
            this.Content = docPanel1;

            // title
            gridTitle = new Grid();
            DockPanel.SetDock(gridTitle, Dock.Top);
            docPanel1.Children.Add(gridTitle);
            panelTitle = new PanelTextHeader();
            gridTitle.Children.Add(panelTitle);
            var titlePanel = new StackPanel();
            titlePanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            titlePanel.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            gridTitle.Children.Add(titlePanel);
            titlePanel.Children.Add(newButton(Button_Click_10));
            var menu = new System.Windows.Controls.Menu();
            menuLoad = new System.Windows.Controls.MenuItem();
            menu.Items.Add(menuLoad);
            titlePanel.Children.Add(menu);

            // blocks and pages
            toolBarLeft = new System.Windows.Controls.ToolBar();
            DockPanel.SetDock(toolBarLeft, Dock.Top);
            docPanel1.Children.Add(toolBarLeft);
            btnAddBlock = newButton(clonePanel_Click);
            toolBarLeft.Items.Add(btnAddBlock);
            btnCopyBlock = newButton(btnCloneFull_Click);
            toolBarLeft.Items.Add(btnCopyBlock);
            btnDeleteBlock = newButton(btnDeletePanels_Click);
            toolBarLeft.Items.Add(btnDeleteBlock);
            cbPass = newCheckBox(cbPass_Click);
            toolBarLeft.Items.Add(cbPass);
            brdRazdels = new System.Windows.Controls.Border();
            toolBarLeft.Items.Add(brdRazdels);
            var razdelsPanel = new StackPanel();
            razdelsPanel.Orientation = System.Windows.Controls.Orientation.Horizontal;
            brdRazdels.Child = razdelsPanel;
            tbRazdelBlockName = new TextBlock();
            razdelsPanel.Children.Add(tbRazdelBlockName);
            btnClonePage = newButton(ClonePage_Click);
            razdelsPanel.Children.Add(btnClonePage);
            btnClonePageFull = newButton(ClonePageFull_Click);
            razdelsPanel.Children.Add(btnClonePageFull);
            btnDeleteTab = newButton(DeleteTab_Click);
            razdelsPanel.Children.Add(btnDeleteTab);
            cbPassPage = newCheckBox(cbPassPage_Click);
            razdelsPanel.Children.Add(cbPassPage);
            cbPassPage1 = newCheckBox(cbPassPage_Click);
            razdelsPanel.Children.Add(cbPassPage1);
            btnSortSubRazdels = newButton(btnSortSubRazdels_Click);
            razdelsPanel.Children.Add(btnSortSubRazdels);

            // actions
            toolbarTrayRight = new ToolBarTray();
            DockPanel.SetDock(toolbarTrayRight, Dock.Top);
            docPanel1.Children.Add(toolbarTrayRight);
            toolBarRight = new System.Windows.Controls.ToolBar();
            toolbarTrayRight.ToolBars.Add(toolBarRight);
            btnCalc = newButton(calc_Click);
            toolBarRight.Items.Add(btnCalc);
            btnCheck = newButton(btnCheck_Click);
            toolBarRight.Items.Add(btnCheck);
            btnSerialize = newButton(serialize1_click);
            toolBarRight.Items.Add(btnSerialize);
            btnUpload = newButton(btnUpload_Click);
            toolBarRight.Items.Add(btnUpload);
            panelButtsPreview = new WrapPanel();
            toolBarRight.Items.Add(panelButtsPreview);
            btnPreview = newButton(btnCreateXML_Click);
            panelButtsPreview.Children.Add(btnPreview);
            btnPreviewExt = newButton(btnViewAndDigits_click);
            panelButtsPreview.Children.Add(btnPreviewExt);
            btnPrint = newButton(print_Click);
            panelButtsPreview.Children.Add(btnPrint);
            btnPrint2 = newButton(print2_Click);
            panelButtsPreview.Children.Add(btnPrint2);
            btnXsd = newButton(btnXsd_Click);
            toolBarRight.Items.Add(btnXsd);
            cbHelper = newCheckBox(cbHelper_Click_1);
            toolBarRight.Items.Add(cbHelper);
            btnXaml = newButton(btnShowXAML_Click);
            toolBarRight.Items.Add(btnXaml);
            ser2 = newButton(ser2_Click);
            toolBarRight.Items.Add(ser2);
            deser2 = newButton(deser2_Click);
            toolBarRight.Items.Add(deser2);
            toolBarRight.Items.Add(newButton(Button_Click_9));

            // service tools
            toolBarHidden = new System.Windows.Controls.ToolBar();
            toolBarHidden.Visibility = Visibility.Collapsed;
            toolbarTrayRight.ToolBars.Add(toolBarHidden);
            toolBarHidden.Items.Add(newButton(runShematronFromNabivalka_Click));
            toolBarHidden.Items.Add(newButton(printRosstatNewWay_Click));
            toolBarHidden.Items.Add(newButton(viewWithDigits_Click));
            toolBarHidden.Items.Add(newButton(viewWithDigitsAsBase_Click));
            snilsTestCopy = newButton(snilsTestCopy_Click);
            toolBarHidden.Items.Add(snilsTestCopy);
            tbTestSnils = new System.Windows.Controls.TextBox();
            toolBarHidden.Items.Add(tbTestSnils);
            toolBarHidden.Items.Add(newButton(Button_Click_23));
            toolBarHidden.Items.Add(newButton(Button_Click_27));
            toolBarHidden.Items.Add(newButton(Button_Click_13));
            toolBarHidden.Items.Add(newButton(showAllErrors_Click));
            toolBarHidden.Items.Add(newButton(Button_Click_21));
            toolBarHidden.Items.Add(newButton(Button_Click_25));
            toolBarHidden.Items.Add(newButton(Button_Click_20));
            toolBarHidden.Items.Add(newButton(openFileStoreFolder_Click));
            toolBarHidden.Items.Add(newButton(Button_Click_25_condi));
            toolBarHidden.Items.Add(newButton(calcRes_Click));
            toolBarHidden.Items.Add(newButton(openInEditor_Click));
            toolBarHidden.Items.Add(newButton(Button_Click_18));
            toolBarHidden.Items.Add(newButton(Button_Click_26));
            toolBarHidden.Items.Add(newButton(showTextBoxesInfo_Click));
            btnCalcSelected = newButton(btnCalcSelected_Click);
            toolBarHidden.Items.Add(btnCalcSelected);
            toolBarHidden.Items.Add(newButton(Button_Click_29));
            toolBarHidden.Items.Add(newButton(xsd_Click));
            toolBarHidden.Items.Add(newButton(selectShema_click));
            toolBarHidden.Items.Add(newButton(xsdFromFile_click));
            toolBarHidden.Items.Add(newButton(showModel_Click));
            toolBarHidden.Items.Add(newButton(Button_Click_17));
            toolBarHidden.Items.Add(newButton(showLastScript_Click));
            toolBarHidden.Items.Add(newButton(showLastScript_Click));
            toolBarHidden.Items.Add(newButton(Button_Click_14));
            btnXamlCurrTab = newButton(btnXamlCurrTab_Click);
            toolBarHidden.Items.Add(btnXamlCurrTab);
            toolBarHidden.Items.Add(newButton(test_Click1));
            cbAsToBase = newCheckBox(null);
            toolBarHidden.Items.Add(cbAsToBase);
            cbAsPrint = newCheckBox(null);
            toolBarHidden.Items.Add(cbAsPrint);
            toolBarHidden.Items.Add(newButton(allControls_Click));
            tbCurrControlId = new System.Windows.Controls.TextBox();
            tbCurrControlId.TextChanged += tbCurrControlId_TextChanged;
            toolBarHidden.Items.Add(tbCurrControlId);
            toolBarHidden.Items.Add(newButton(runCurrentControl_Click));
            toolBarHidden.Items.Add(newButton(showCurrControl_Click));
            toolBarHidden.Items.Add(newButton(Button_Click_31));
            toolBarHidden.Items.Add(newButton(Button_Click_15));
            tbResControl = new System.Windows.Controls.TextBox();
            toolBarHidden.Items.Add(tbResControl);
            toolBarHidden.Items.Add(newButton(Button_Click_24));
            tbPanelInfo = new System.Windows.Controls.TextBox();
            toolBarHidden.Items.Add(tbPanelInfo);
            toolBarHidden.Items.Add(newButton(controlsWithoutPer_Click));
            toolBarHidden.Items.Add(newButton(subscribes_Click));
            btnResave = newButton(ser3_Click);
            toolBarHidden.Items.Add(btnResave);
            toolBarHidden.Items.Add(newButton(setDigits_Click));
            toolBarHidden.Items.Add(newButton(Button_Click_19));
            toolBarHidden.Items.Add(newButton(setDigitsCurr_Click1));
            test = newButton(test_Click);
            toolBarHidden.Items.Add(test);
            getFilename = newButton(getFilename_Click);
            toolBarHidden.Items.Add(getFilename);
            toolBarHidden.Items.Add(newButton(Button_Click_16));

            // save and exit
            toolBarUp = new System.Windows.Controls.ToolBar();
            DockPanel.SetDock(toolBarUp, Dock.Top);
            docPanel1.Children.Add(toolBarUp);
            toolBarUp.Items.Add(newButton(btnCreateXML_Click));
            btnSavePages = newButton(btnSavePages_Click);
            toolBarUp.Items.Add(btnSavePages);
            btnLoadPages = newButton(btnLoadPages_Click);
            toolBarUp.Items.Add(btnLoadPages);
            toolBarUp.Items.Add(newButton(Button_Click_3));
            btnExit = newButton(Button_Click);
            toolBarUp.Items.Add(btnExit);
            toolBarUp.Items.Add(newButton(Button_Click_1));

            // main area
            gridBig = new Grid();
            colMain = new ColumnDefinition();
            gridBig.ColumnDefinitions.Add(colMain);
            var colSplitter = new ColumnDefinition();
            colSplitter.Width = GridLength.Auto;
            gridBig.ColumnDefinitions.Add(colSplitter);
            gridBig.ColumnDefinitions.Add(new ColumnDefinition());
            gridBig.RowDefinitions.Add(new RowDefinition());
            var rowBottom = new RowDefinition();
            rowBottom.Height = GridLength.Auto;
            gridBig.RowDefinitions.Add(rowBottom);
            docPanel1.Children.Add(gridBig);

            gridMain = new Grid();
            gridBig.Children.Add(gridMain);

            gridLog = new Grid();
            Grid.SetRow(gridLog, 1);
            gridBig.Children.Add(gridLog);
            listBoxLog = new System.Windows.Controls.ListBox();
            gridLog.Children.Add(listBoxLog);

            dockErrors = new DockPanel();
            Grid.SetRow(dockErrors, 1);
            gridBig.Children.Add(dockErrors);
            var errorsHeader = new WrapPanel();
            DockPanel.SetDock(errorsHeader, Dock.Top);
            dockErrors.Children.Add(errorsHeader);
            tbErrTitle = new TextBlock();
            errorsHeader.Children.Add(tbErrTitle);
            tbErrorsInfo = new TextBlock();
            errorsHeader.Children.Add(tbErrorsInfo);
            btnCopySelectedError = newButton(btnCopySelectedError_Click);
            errorsHeader.Children.Add(btnCopySelectedError);
            btnElems = newButton(btnElems_Click);
            errorsHeader.Children.Add(btnElems);
            errorsHeader.Children.Add(newButton(btnCopySelectedError_Click1));
            errorsHeader.Children.Add(newButton(Button_Click_4));
            scrollErrors = new ScrollViewer();
            dockErrors.Children.Add(scrollErrors);
            listBoxErrors = new System.Windows.Controls.ListBox();
            listBoxErrors.MouseDoubleClick += listViewErrors_MouseDoubleClick;
            listBoxErrors.SelectionChanged += listBoxErrors_SelectionChanged_1;
            scrollErrors.Content = listBoxErrors;

            gridNoErrors = new Grid();
            Grid.SetRow(gridNoErrors, 1);
            gridBig.Children.Add(gridNoErrors);
            tbNoErrors = new TextBlock();
            gridNoErrors.Children.Add(tbNoErrors);

            // help
            gridHelp = new System.Windows.Controls.TabControl();
            Grid.SetColumn(gridHelp, 2);
            Grid.SetRowSpan(gridHelp, 2);
            gridBig.Children.Add(gridHelp);

            var tabProc = new TabItem();
            gridHelp.Items.Add(tabProc);
            var dockProc = new DockPanel();
            tabProc.Content = dockProc;
            var procButtons = new WrapPanel();
            DockPanel.SetDock(procButtons, Dock.Top);
            dockProc.Children.Add(procButtons);
            procButtons.Children.Add(newButton(Button_Click_5));
            procButtons.Children.Add(newButton(Button_Click_6));
            procButtons.Children.Add(newButton(btnLoad_Click));
            cbWrap = newCheckBox(CheckBox_Click);
            procButtons.Children.Add(cbWrap);
            procButtons.Children.Add(newButton(Button_Click_22));
            procButtons.Children.Add(newButton(checkAgain_Click));
            procButtons.Children.Add(newButton(Button_Click_8));
            procButtons.Children.Add(newButton(Button_Click_28));
            procButtons.Children.Add(newButton(savePreview_Click));
            tbProcName = new System.Windows.Controls.TextBox();
            procButtons.Children.Add(tbProcName);
            procButtons.Children.Add(newButton(runRates_Click));
            procButtons.Children.Add(newButton(showLastFilenameLog_Click));
            tbHardcodedMacro = new TextBlock();
            procButtons.Children.Add(tbHardcodedMacro);
            procButtons.Children.Add(newButton(include_razdels_Click));
            procButtons.Children.Add(newButton(show_log_Click));
            procButtons.Children.Add(newCheckBox(CheckBox_Click_1));
            tbProcView = new TextBlock();
            procButtons.Children.Add(tbProcView);
            tb1 = new CommonWpfLib.components.highlight.SyntaxHighlightBox();
            dockProc.Children.Add(tb1);

            var tabClicked = new TabItem();
            gridHelp.Items.Add(tabClicked);
            var clickedPanel = new StackPanel();
            tabClicked.Content = clickedPanel;
            listClicked = new System.Windows.Controls.ListBox();
            clickedPanel.Children.Add(listClicked);
            clickedPanel.Children.Add(newButton(Button_Click_11));
            clickedPanel.Children.Add(newButton(Button_Click_12));
            tbControlErr = new System.Windows.Controls.TextBox();
            clickedPanel.Children.Add(tbControlErr);
            tb2 = new System.Windows.Controls.TextBox();
            clickedPanel.Children.Add(tb2);
            panelAncestors = new WrapPanel();
            clickedPanel.Children.Add(panelAncestors);

            var tabJs = new TabItem();
            gridHelp.Items.Add(tabJs);
            var jsScroll = new ScrollViewer();
            tabJs.Content = jsScroll;
            var jsPanel = new StackPanel();
            jsScroll.Content = jsPanel;
            tbJsAtribType = new TextBlock();
            jsPanel.Children.Add(tbJsAtribType);
            tbJsCheckersCount = new TextBlock();
            jsPanel.Children.Add(tbJsCheckersCount);
            var link = new Hyperlink();
            link.Click += Hyperlink_Click;
            jsPanel.Children.Add(new TextBlock(link));
            cbBlockJSCheckers = newCheckBox(blockJSCheckers_Click);
            jsPanel.Children.Add(cbBlockJSCheckers);
            listBoxJsCheckers = new System.Windows.Controls.ListBox();
            listBoxJsCheckers.SelectionChanged += tbJsCheckers_SelectionChanged;
            jsPanel.Children.Add(listBoxJsCheckers);
            tbJsMakro = new TextBlock();
            jsPanel.Children.Add(tbJsMakro);
            tbJsInnerMakros = new TextBlock();
            jsPanel.Children.Add(tbJsInnerMakros);
            tbJSDetail = new System.Windows.Controls.TextBox();
            jsPanel.Children.Add(tbJSDetail);
            tbJsWarnOfMody = new TextBlock();
            jsPanel.Children.Add(tbJsWarnOfMody);
            jsPanel.Children.Add(newButton(Button_Click_30));
            btnSaveScriptToTemplate = newButton(saveScriptToTemplate_Click);
            jsPanel.Children.Add(btnSaveScriptToTemplate);
            jsPanel.Children.Add(newButton(Button_Click_32));
            btnRunScript = newButton(startScript_Click);
            jsPanel.Children.Add(btnRunScript);
            tbJSResolved = new System.Windows.Controls.TextBox();
            jsPanel.Children.Add(tbJSResolved);
            btnShowNewjsScript = newButton(btnShowNewjsScript_Click);
            jsPanel.Children.Add(btnShowNewjsScript);
            tbJSFinalRes = new System.Windows.Controls.TextBox();
            jsPanel.Children.Add(tbJSFinalRes);
            btnCopyStandardCode = newButton(btnCopyStandardCode_Click);
            jsPanel.Children.Add(btnCopyStandardCode);

            splitter1 = new GridSplitter();
            splitter1.Width = 5;
            splitter1.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            Grid.SetColumn(splitter1, 1);
            Grid.SetRowSpan(splitter1, 2);
            gridBig.Children.Add(splitter1);
        }
    }

}
