/*
 * Hosts a form procedure's tab control and panels inside a user control, and wires selection, tab
 * navigation commands, licence-gated buttons and toolbar pictures around it. The constructor
 * stores the read-only flag and editor test file, loads the developer schema map and attaches the
 * procedure and organisation. It then calls runFull, which first runs prev to build the XAML parts
 * and command bindings, then initialises the procedure from its ".cu" file and hooks a click
 * handler onto its panels. Panel clicks go through p_OnPanelClick into grid1_MouseDown1, which
 * keeps currPanList as the Ctrl-click multi-selection. Static setPic helpers replace a button's
 * text content with an image stacked over a label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography;
using System.Windows.Media;
using MelveLin.util;
using MelveLin;
using CommonWpfLib.forms;
using WpfFormsLib.classes;
using System.Threading;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.uc;
using CommonWpfLib.components;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using CommonWpfLib.utils;
using WpfFormsLib.classes.nabivalka.panelext;
using System.Windows.Documents;
using Jint;
using WpfFormsLib.classes.fake;
using System.Windows.Media.Effects;
using CommonWpfLib.components.highlight;
using CommonLib.SQL;
using System.Windows.Documents.Serialization;
using CommonLib;

namespace WpfFormsLib.forms {
    public partial class PanelNabivalka :UserControl,IPanelNabivalka 
    {
        #region fields and ---------------------- props
        public const string PIC_ERROR = "agt_stop.png";
        public const string PIC_WARN = "warn.png";

        FormProcGeneric pr;
        const string ROOT = "root_1";
        string title1;
        DinamicSQLGeneric sql;

        IElement elemHardForJs;

        const string CH_FORMULA = "формула";
        const string CH_CHECKER = "чекер";
        const string CH_CONDI = "конди";
        const string SCRIPT_SAVED = "Изменения текущего скрипта сохранены в шаблоне";

        private bool isStarting = true;
        int block_id;
        bool oldWay = false;

        bool isReadOnly;

        bool isWasAutoSelect = false;

        string fnSerial = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "classes.xml");


        FrameworkElement feToBring = null;

        public bool IsReadOnly {
           get { return isReadOnly; }
        }

        CheckerPoint checkPointer = null;

        public void setBlockRazdelName(string s) {
            tbRazdelBlockName.Text = s;
        }

        bool _isOnlyWarnings = false;

        int modCount = 0;

        /// <summary>
        /// Star weight that prev applies to colMain's width.
        /// </summary>
        double widthStarToLeftPanel = 1.95;

        public Action<PanelNabivalka, bool> OnCloseForm = null;

        string auto = null;

        public event Func<string, FormProcGeneric> getProcFunc = null;

        UIElement currClicked = null;

        /// <summary>
        /// Code page 1251 is used both to write the settings file in onCloseWindow and the schema
        /// map in saveMapXsd.
        /// </summary>
        Encoding enc1251 = Encoding.GetEncoding(1251);

        string test_xml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test.xml");

        /// <summary>
        /// Panels picked by Ctrl-click in grid1_MouseDown1; setCloneBtnsEnability enables the add
        /// and copy block buttons only when exactly one panel is in it.
        /// </summary>
        List<PanelMul> currPanList = new List<PanelMul>();

        public event Action<PanelNabivalka> OnTabLoad = null;

        System.Timers.Timer timerDB = null;

        string lastScript = "";
        string fullNewJs = "";
        string fullStandardJs = "";
        bool isEditorUnsaved = false;
        #endregion

        Abonent _abn;

        bool isMody = false;

        string fnLoaded;
        string editorTestFile = null;

        #region  ------------------------------- ctor ----------------------------------
        /// <summary>
        /// Delegates with no editor test file, not read-only and passPrevCorr false.
        /// </summary>
        public PanelNabivalka(FormProcGeneric proc2,
                              Abonent abn1) : this(proc2, abn1, null, false, false) { }

        string pathHierar = null;
        public PanelNabivalka(FormProcGeneric proc2,
                              Abonent abn1,
                             string editorTest,
                              bool isReadOnly1,
                              bool passPrevCorr) 
        {
            // The assignments before runFull matter: runFull reads _abn and passes it to the
            // procedure's init, so the organisation must be stored first.
            isReadOnly = isReadOnly1;
            editorTestFile = editorTest;
            loadMapXsd();
            setProc(proc2);
            this._abn = abn1;
          

            runFull(passPrevCorr);

            tbProcName.Text = proc2.GetType().Name;

            // Read-only mode hides both toolbars; hierarchical procedures additionally get their
            // own read-only mode.
            if (isReadOnly) {
                toolBarLeft.Visibility = Visibility.Hidden;
                toolBarRight.Visibility = Visibility.Hidden;
                if (proc2 is proc2018_hierar) {
                    (proc2 as proc2018_hierar).setReadOnlyMode();
                }
            }



            if (proc.FormInfo.ProcInfo != null) {
                // The licence is looked up for the organisation of this form (as the reference
                // plugins keep it when the organisation is edited from the form).
                engineLib.abnCurr = _abn;
                // The licence state is refreshed silently before the directory of the form is
                // checked, and the result enables or disables the upload and print buttons
                // together.
                Licenzer.updateSilent();
                bool hasLic = Licenzer.isHasLicenceForDir(proc.FormInfo.ProcInfo.Dir);
                setEnableToButtons(hasLic,
                    btnUpload,
                    btnPrint);
            }

            // The procview label is shown only when that value is non-blank; otherwise it takes no
            // layout space.
            if (!string.IsNullOrWhiteSpace(proc.procview)) {
                tbProcView.Text = "procview set for editor=" + proc.procview;
                tbProcView.Visibility = Visibility.Visible;
            } else {
                tbProcView.Visibility = Visibility.Collapsed;
            }
            // The macro marker starts collapsed and is shown only for a hierarchical procedure
            // with custom macro processing.
            tbHardcodedMacro.Visibility = Visibility.Collapsed;
            if (proc is proc2018_hierar && 
                (proc as proc2018_hierar).IsCustomMacrosProcessing)
                tbHardcodedMacro.Visibility = Visibility.Visible;
        }
        #endregion


        /// <summary>
        /// Persists the help grid's selected index and the last script as attributes of a "root"
        /// element, overwriting the settings file; loadNabiSett reads the same two attributes back.
        /// </summary>
        public void onCloseWindow() {
            string s1 = XmlUtils.procXml("root", w => {
                w.WriteAttributeString("gridHelpIndex", gridHelp.SelectedIndex.ToString());
                w.WriteAttributeString("lastScript", lastScript);

            });

            string fn1 = getSettingsFn();
            File.WriteAllText(fn1, s1, enc1251);

        }
        /// <summary>
        /// Any failure here, such as a missing file attribute, a non-integer index or malformed
        /// XML, is swallowed. Because the index is applied before lastScript is read, a file
        /// without lastScript still restores the grid index.
        /// </summary>
        void loadNabiSett() {
            try {
                string fn1 = getSettingsFn();
                if (File.Exists(fn1)) {
                    XmlDocument m_XmlDocument = new XmlDocument();
                    m_XmlDocument.Load(fn1);

                    gridHelp.SelectedIndex = int.Parse(m_XmlDocument.DocumentElement.Attributes["gridHelpIndex"].Value);
                    lastScript = m_XmlDocument.DocumentElement.Attributes["lastScript"].Value;

                }
            } catch (Exception ) {

            }


        }

        /// <summary>
        /// The settings file sits in the application base directory, not in a per-user folder.
        /// </summary>
        string getSettingsFn() {
            string dir1 = AppDomain.CurrentDomain.BaseDirectory;
            string fn1 = Path.Combine(dir1, "nabisett.xml");
            return fn1;
        }

        /// <summary>
        /// Default map from procedure type name to schema path. In dev mode, loadMapXsd replaces it
        /// entirely when the map file exists and loads.
        /// </summary>
        Dictionary<string, string> mapXsd = new Dictionary<string, string>{
            {"NoBuhotch506", @"d:\doc\ФНС\0710099_5.06\NO_BUHOTCH_1_105_00_05_06_01.xsd"},
            {"NoUsn505", @"d:\svn\TaxFormat\XSLDev\1152017_5.05\NO_USN_1_030_00_05_05_01.xsd"},
            {"NoImud503", @"d:\doc\ФНС\1152026_5.03 NO_IMUD\NO_IMUD_1_084_00_05_03_01.xsd"},
            {"NoEnvd506", @"d:\doc\ФНС\1152016_5.06 NO_ENVD\NO_ENVD_1_029_00_05_06_01.xsd"},
            {"NoPrib507", @"d:\doc\ФНС\1151006_5.07 NO_PRIB\NO_PRIB_1_002_00_05_07_04.xsd"},

        };

        string fnMapXsd = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mapxsd.xml");

        /// <summary>
        /// Transforms a fixed XML file with a fixed stylesheet. The extension picks the method: a
        /// name ending in ".xsl" (any case) uses transform, anything else uses transformCompiled.
        /// The result must parse as XML, otherwise runEx reports the exception. It is written to
        /// my_xsl_fo.xsl in the current directory, and its text is shown to the user.
        /// </summary>
        public static void convert_pfr_fo() {
            try {
                string fn1 = @"c:\Users\user1\Documents\ПФР_071_059_032897_АВП_ПУ_20180719_7A6952E3_507B_421A_81F1_4340A213C9C7.xml";
                string fn_xsl = @"c:\Users\user1\Documents\АВП-ПУ_2018-07-19init.xsl";
                byte[] b1 = File.ReadAllBytes(fn1);
                byte[] b2 = File.ReadAllBytes(fn_xsl);
                byte[] bb = null;
                if (fn_xsl.ToLower().EndsWith(".xsl")) {
                    bb = XsltUtils.transform(b1, b2);
                } else {
                    bb = XsltUtils.transformCompiled(b1, b2);
                }
                XmlDocument m_XmlDocument = new XmlDocument();
                m_XmlDocument.Load(new MemoryStream(bb));
                File.WriteAllBytes("my_xsl_fo.xsl", bb);
                engineLib.tell("адские байты сохранены " + m_XmlDocument.OuterXml);
                

            } catch (Exception ex) {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// Works only in dev mode and only when the map file exists. Clear runs after Load
        /// succeeds, so an unreadable file leaves the defaults intact. Items with a blank proc or
        /// path are skipped, and for duplicate proc names the later item wins: two items for
        /// "NoUsn505" keep the second path.
        /// </summary>
        void loadMapXsd() {
            if (!engineLib.IsDevMode) return;
            if (!File.Exists(fnMapXsd)) return;
            try {
                XmlDocument m_XmlDocument = new XmlDocument();
                m_XmlDocument.Load(fnMapXsd);
                mapXsd.Clear();
                foreach (XmlNode xmlNode in m_XmlDocument.DocumentElement.SelectNodes("item")) {
                    string procName = XmlUtil.getAttrValue(xmlNode, "proc");
                    string xsdPath = XmlUtil.getAttrValue(xmlNode, "path");
                    if (string.IsNullOrWhiteSpace(procName) || string.IsNullOrWhiteSpace(xsdPath)) continue;
                    if (mapXsd.ContainsKey(procName)) mapXsd[procName] = xsdPath;
                    else mapXsd.Add(procName, xsdPath);
                }


            } catch (Exception ex) {
                engineLib.log("Не удалось загрузить словарь схем: " + ex.ToString(),false);
            }
        }

        /// <summary>
        /// Writes one item element per map entry with the same proc and path attributes loadMapXsd
        /// reads, plus a date attribute on the root.
        /// </summary>
        void saveMapXsd() {
            if (!engineLib.IsDevMode) return;
            string s1 = XmlUtils.procXml("root", true, w => {
                w.WriteAttributeString("date", DateTime.Now.ToString());
                foreach (var item in mapXsd) {
                    w.WriteStartElement("item");
                    w.WriteAttributeString("proc", item.Key);
                    w.WriteAttributeString("path", item.Value);
                    w.WriteEndElement();
                }
            });

            File.WriteAllText(fnMapXsd, s1, enc1251);
        }

        #region run ----
        /// <summary>
        /// Order matters here: prev must run first because it calls InitializeComponent, which
        /// creates the named controls used below.
        /// </summary>
        public void runFull(bool pass_corr) {
            var p = pr;
            Abonent a1 = _abn;
            prev();
       
            listBoxErrors.Visibility = Visibility.Collapsed;
         
            settHelper = engineLib.settHelper;

            // The element file is the form path with ".cu" appended. A path like dir\abc becomes
            // dir\abc.cu, and because GetFileName keeps extensions, abc.xml becomes abc.xml.cu.
            string fn = p.FormInfo.FilePath;
            string dir1 = Path.GetDirectoryName(fn);
            string procName = Path.GetFileName(fn);
            fn = Path.Combine(dir1, procName + ".cu");
            DateTime start = DateTime.Now;
            engineLib.log("загружаем элементы " + p.GetType().Name, false);
            fnLoaded = fn;
            // The procedure is initialised only once, so a procedure that is already initialised
            // keeps its loaded elements and the file is not reread.
            if (!p.initialized) p.init(fn, a1);
            TabControl tabControl = p.getTabControl();
            engineLib.log("закончили загружать элементы " + (DateTime.Now - start).ToString(), false);
            int cnt = 0;
            // Existing panels get the click handler here; the subscription below makes the
            // procedure apply it to panels created later.
            p.processPanels(panel => {
                cnt++;
                setClickHandler(panel);
            });
            p.setClickHandler1 += setClickHandler;

            setOrganizeInfo();
         

            // The form's object to send is marked as the answered element only when it is a
            // UIElement; otherwise null is passed.
            proc.setAnsweredElement(proc.FormInfo.ObjectToSend as UIElement);
            

            run(pass_corr,proc.FormInfo.FilePath);
            tb1.TextWrapping = cbWrap.IsChecked==true?TextWrapping.Wrap:TextWrapping.NoWrap ;
          

        }

        /// <summary>
        /// Takes every Button inside the control out of the keyboard tab order so Tab moves between
        /// form fields.
        /// </summary>
        void clearTabStopsFromButtons() {
            CommonHelper.processChildren3(this, dep1 => {
                if (dep1 is Button) {
                    (dep1 as Button).IsTabStop = false;
                }
            });
        }

        /// <summary>
        /// Builds the visual tree and the initial visibility of panels and toolbars. The call to
        /// cbHelper_Click_1 with null arguments applies the helper state that was just set from dev
        /// mode.
        /// </summary>
        void prev() {
            InitializeComponent();
            if (engineLib.IsDevMode) tb1.init(StartMode.csharp);
            clearTabStopsFromButtons();

            cbPassPage.Visibility = Visibility.Collapsed;

            colMain.Width = new GridLength(widthStarToLeftPanel,GridUnitType.Star);
            if (engineLib.settHelper != null) tbCurrControlId.Text = engineLib.settHelper.lastRsCtrlId;
            SnapsToDevicePixels = true;
            engineLib.setVisToGroup(btnElems,
                panelButtsPreview,
                btnXsd, 
                btnXaml, 
                btnResave,cbHelper);

            engineLib.setVis(toolBarHidden);

            showNoErrorsPanel(false,"Ошибок нет");

            // Three command bindings: Req opens a dialog listing the tabs, ReqHome selects the
            // first tab and ReqEnd selects the last one.
            CommandBinding command1 = new CommandBinding(DataCommands1.Req);
            command1.Executed += new
              ExecutedRoutedEventHandler(cb_Executed);
            this.CommandBindings.Add(command1);

            command1 = new CommandBinding(DataCommands1.ReqHome);
            command1.Executed += new
              ExecutedRoutedEventHandler(cb_Executed_Home);
            this.CommandBindings.Add(command1);

            command1 = new CommandBinding(DataCommands1.ReqEnd);
            command1.Executed += new
              ExecutedRoutedEventHandler(cb_Executed_End);
            this.CommandBindings.Add(command1);

            toolBarUp.Visibility = Visibility.Collapsed;
            dockErrors.Visibility = Visibility.Collapsed;

            auto = @"c:\0\test.wpfforms";


            bool isdev1 = engineLib.IsDevMode;
            isdev1 = false;
            cbHelper.IsChecked = isdev1;
            Visibility vis1 = isdev1 ? Visibility.Visible : Visibility.Collapsed;
            gridLog.Visibility = btnXsd.Visibility = vis1;

           

            cbHelper.IsChecked = engineLib.IsDevMode;
            cbHelper_Click_1(null, null);

            // Runs last because setPics replaces the text content of buttons that earlier steps
            // may have set up.
            setPics();
        }

        /// <summary>
        /// pageToShowInner is -1 when no inner page of a nested tab control is requested.
        /// </summary>
        int pageToShow = 0;
        int pageToShowInner = -1;
        public int getPageToShow() {
            return pageToShow;
        }

        /// <summary>
        /// The inner index is stored even when x is out of range, but pageToShow changes only for a
        /// valid outer index. In editor mode the panel on that tab is un-excluded. If the tab holds
        /// a nested TabControl1 and y is not -1, the panel on inner tab y is un-excluded instead;
        /// for example, x=2 and y=0 un-excludes the panel on the first inner tab of the third tab.
        /// </summary>
        public void setPageToShow(int x,int y) {
            if (tab1 == null) return;
            pageToShowInner = y;
            if (x >= 0 && x < tab1.Items.Count) {
                pageToShow = x;

                FrameworkElement fe1 = proc.getMainElementOfTabItemByIndex(x);
                if (proc.IsEditor) {
                    if (fe1 is PanelMul) (fe1 as PanelMul).Excluded = false;
                    else if (fe1 is TabControl1 && y!=-1) {
                        FrameworkElement fe1a = proc.getMainElementOfTabItemByIndex(fe1 as TabControl1, y);
                        if (fe1a is PanelMul) { 
                            (fe1a as PanelMul).Excluded = false;
                        }
                    }

                }
            }
        }

        TextBox1 tbLastClicked=null;
        /// <summary>
        /// Selection is updated before the procedure handles the click. The calculate-selected
        /// button is enabled only when the last clicked text box has a formula.
        /// </summary>
        void p_OnPanelClick(PanelMul panel) {
            grid1_MouseDown1(panel,Keyboard.IsKeyDown(Key.LeftCtrl));
            proc.panelClick(panel,this);
            showPanelInfo(panel);
            btnCalcSelected.IsEnabled = panel.TextBoxLastClicked != null && panel.TextBoxLastClicked.IsHasFormula;
            tbLastClicked = panel.TextBoxLastClicked;
        }


        /// <summary>
        /// Non-selectable panels are ignored. When no TabControl encloses the panel, the nearest
        /// IContainer2018 ancestor supplies the main panel and is dereferenced directly, so the
        /// panel must lie inside one or the other. A click inside an excluded main panel is
        /// ignored.
        /// </summary>
        private void grid1_MouseDown1(PanelMul ppp,bool withControl) {
            PanelMul panel2 = ppp;
            if (!panel2.IsSelectable) return;
            System.Windows.FrameworkElement fe1;
            TabControl tab1 = CommonHelper.getAncestor(typeof(TabControl), ppp) as TabControl;
            IContainer2018 cont1 = null;
            if (tab1 == null) {
                DependencyObject ancestor = CommonHelper.getAncestorByInterface(typeof(IContainer2018), ppp);
                cont1 = ancestor as IContainer2018;
                fe1 = cont1.getPanelMul();
            } else {
                
                TabItem item2 = tab1.SelectedItem as TabItem;
                fe1 = proc.getMainElementOfTabItem(item2);
            }
            if (fe1 is PanelMul && (fe1 as PanelMul).Excluded) return;
            PanelMul pan1 = panel2;
            // A plain click selects this panel alone, scoped to the container or, under a
            // TabControl, to the field tab1 (the local tab1 shadows it). A Ctrl-click toggles the
            // panel's highlight and its membership in currPanList.
            if (!withControl) {
                UIElement el1 = cont1 as UIElement;
                bool al1 = cont1 is UIElement;
                UIElement fe11 = tab1==null? el1:this.tab1;
                selectOnePanel(pan1, fe11);
            } else {
                if (pan1.isSelected) {
                    pan1.highlight(false);
                    currPanList.Remove(pan1);
                } else {
                    pan1.highlight(true);
                    currPanList.Add(pan1);
                }
                setCloneBtnsEnability();
            }

        }

        /// <summary>
        /// Empties the selection list without removing any panel highlight.
        /// </summary>
        public void clearPanelList() {
            currPanList.Clear();
        }


        /// <summary>
        /// Highlights the panel and appends it; the clone buttons' enabled state is not
        /// recalculated here.
        /// </summary>
        public void AddPanelMulToSelectedList(PanelMul p) {
            p.highlight(true);
            currPanList.Add(p);
        }

        void setCloneBtnsEnability() {
          
            setEnableToButtons(currPanList.Count == 1,
                btnAddBlock,
                btnCopyBlock);
        }

      
        /// <summary>
        /// Each setPic call reads the button's current string content as its label. For that reason
        /// cbPass gets its text before its picture is set. Non-hierarchical procedures hide the
        /// page-exclude and sort buttons.
        /// </summary>
        void setPics() {
            Type t = GetType();
            setPic1(btnAddBlock, "edit_add1.png", t);
            setPic1(btnCopyBlock, "edit_add2.png", t);
            setPic1(btnDeleteBlock, "cancel.png", t);

      
            setPic1(btnClonePage, "edit_add3.png", t);
            setPic1(btnClonePageFull, "edit_add4.png", t);
            setPic1(btnDeleteTab, "cancel1.png", t);

       
            cbPass.Content = engineLib.getVklOtklButtonName();
            
            setPic1(cbPass, getPicToExclude(), t);

       
         
            setPic1(btnCalc, "business.png", t);
            setPic1(btnCheck, "spellcheck.png", t);
            setPic1(btnSerialize, "db.png", t);
            setPic1(btnUpload, "filesave.png", t);
            setPic1(btnPrint, "fileprint.png", t);
        

            cbPassPage.Content = engineLib.getVklOtklButtonName();
            setPic1(cbPassPage, getPicToExclude(), t);
            setPic2(cbPassPage1, getPicToExclude(), t);
            setPic2(btnSortSubRazdels, "sort_az.png", t);
            if (!(proc is proc2018_hierar)) {
                cbPassPage1.Visibility = Visibility.Collapsed;
                btnSortSubRazdels.Visibility = Visibility.Collapsed;

            }
        }
        /// <summary>
        /// Returns "GR6.png" when the command line has a dev1 argument, and "package_settings.png"
        /// otherwise.
        /// </summary>
        string getPicToExclude() {
            string res1 = "package_settings";
            if (engineLib.isComArgHasValue("dev1")) res1 = "GR6";
            return res1 + ".png";

        }


        /// <summary>
        /// Home and End do nothing when there are no tabs.
        /// </summary>
        void cb_Executed_Home(object sender, ExecutedRoutedEventArgs e) {
            TabControl tab1 = proc.getTabControl();
            if (tab1.Items.Count>0) {
                tab1.SelectedIndex = 0;
            }

        }

        void cb_Executed_End(object sender, ExecutedRoutedEventArgs e) {
            TabControl tab1 = proc.getTabControl();
            if (tab1.Items.Count > 0) {
                tab1.SelectedIndex = tab1.Items.Count-1;
            }
        }
        /// <summary>
        /// Each list item shows a tab's text and keeps its TabItem in Tag. A double-click confirms
        /// the dialog. On OK, the first selected item's tab becomes selected; closing with nothing
        /// selected changes nothing.
        /// </summary>
        void cb_Executed(object sender, ExecutedRoutedEventArgs e) {
            TabControl tab1=proc.getTabControl();
            ListBox d = new ListBox();
            for (int i = 0; i < tab1.Items.Count; i++) {
                ListBoxItem item = new ListBoxItem();
                item.Content = proc.getTextOfTab(i);
                item.Tag = tab1.Items[i];
                d.Items.Add(item);
            }
            WinCommonDialog w = new WinCommonDialog();
            w.MinHeight = w.Height;
            w.MinWidth = w.Width;
            w.Owner = CommonHelper.getParentalWindow(this);
            w.Title = "Список вкладок";
            engineLib.setIconAndBackground(w);
            d.MouseDoubleClick += (s, e1) => { w.pressOK(); };
            w.init(d);

            if (w.ShowDialog() == true) {
                if (d.SelectedItems.Count > 0) {
                    ListBoxItem item = d.SelectedItems[0] as ListBoxItem;
                    TabItem tab2 = item.Tag as TabItem;
                    tab1.SelectedItem = tab2;
                }
            }


        }
        #endregion ---run ----------

        
        #region picts
        /// <summary>
        /// Resource paths are relative, so "stop.png" becomes "img/stop.png".
        /// </summary>
        public static string getImgPath(string s) {
            return "img/" + s;
        }

        public WpfFormsLib.classes.SettHelper2 settHelper {
            get;set;
        }

        public ToolBar getToolbarLeft() {
            return toolBarLeft;
        }

      

        /// <summary>
        /// Appends ".png" unless the name already ends with it in any case, then loads the image
        /// from resources relative to FormProcGeneric's type; "stop" loads "img/stop.png".
        /// </summary>
        public static Image getImagePng(string s) {
            if (!s.ToLower().EndsWith(".png")) s += ".png";
            Image img1 = getImage2(s, typeof(FormProcGeneric));
            return img1;
        }

        public static Image getImage2(string s, Type t) {
            string s1 = getImgPath(s);
            Image img1 = CommonHelper.getImageFromRes(s1, t);
            return img1;
        }

        public static void setPicGrayed(ButtonBase butt1, string s, Type t) {


       
            
        }

        /// <summary>
        /// Buttons built by the setPic helpers hold a Panel whose first child is taken to be a
        /// GridGray, so its enabled look is toggled along with the button itself.
        /// </summary>
        public static void setButtEnab(ButtonBase btn1, bool enab) {
            
            Type t1 = btn1.Content.GetType();
            if (btn1.Content is System.Windows.Controls.Panel) {
                var gg1 = (btn1.Content as System.Windows.Controls.Panel).Children[0] as GridGray;
                gg1.IsEnable1 = enab;
            }
            btn1.IsEnabled = enab;
        }

        /// <summary>
        /// Builds a 24-pixel grayscale image over a plain label, with no width limit or wrapping,
        /// unlike setPic1.
        /// </summary>
        public static void setPic2(ButtonBase butt1, string s, Type t) {
            string s1 = getImgPath(s);
            BitmapImage bi = CommonHelper.getBitmapImage(s1, t);
            butt1.IsTabStop = false;
            string text1 = butt1.Content as string;
            ImageGrayScale gg1 = new ImageGrayScale();
            gg1.Width = 24;
            gg1.Height = 24;
            gg1.Source = bi;

            StackPanel stackPanel = new StackPanel();
            stackPanel.Children.Add(gg1);
            stackPanel.Children.Add(new TextBlock { Text = text1 });
            butt1.Content = stackPanel;
        }
        /// <summary>
        /// Default layout: wrapping label, 32-pixel icon and 80-pixel maximum width.
        /// </summary>
        public static GridGray setPic1(ButtonBase butt1, string s, Type t) {
            if (butt1 != null) butt1.IsTabStop = false;
            GridGray gg1 = setPic1(butt1,s, t, true, 32, 80);
            return gg1;
         
        }
        /// <summary>
        /// Without a type, the image is built by the GridGray constructor that takes only the name,
        /// without the "img/" prefix.
        /// </summary>
        public static GridGray setPic1(ButtonBase butt1, string s) {
            GridGray gg1 = setPic1(butt1, s, true, 32, 80);
            return gg1;

        }
        static GridGray setPic1(ButtonBase butt1, string s,bool wrap,double imgsize1,double maxW)
        {
            GridGray gg1 = new GridGray(s) {};
            return setPicFromGridGray(butt1, gg1, wrap, imgsize1, maxW);
        }

        /// <summary>
        /// A null button still yields a configured GridGray, so callers can use the image without
        /// attaching it.
        /// </summary>
        public static GridGray setPic1(ButtonBase butt1, string s, Type t,bool wrap,double imgsize1,double maxW) {
            string s1 = getImgPath(s);                                      
            GridGray gg1 = new GridGray(s1, t);
            if (butt1 == null) {
                return gg1;
            }
            return setPicFromGridGray(butt1, gg1, wrap, imgsize1, maxW);
            }

        /// <summary>
        /// The label text comes from the button's string content, so calling this twice on one
        /// button gives an empty label the second time. The icon is sized square, and the button is
        /// stretched horizontally to fill its slot.
        /// </summary>
        private static GridGray setPicFromGridGray(ButtonBase butt1, GridGray gg, bool wrap, double imgsize1, double maxW) {
            gg.Width = imgsize1;
            gg.Height = imgsize1;
            if (butt1 == null) {
                return gg;
            }
            StackPanel stackPanel = new StackPanel();
            stackPanel.MaxWidth = maxW;
            string text1 = butt1.Content as string;
            stackPanel.Children.Add(gg);
            TextBlock tb1 = new TextBlock { TextAlignment = TextAlignment.Center, Text = text1, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
            if (wrap) { 
                tb1.TextWrapping = TextWrapping.Wrap; 
                
            }
            stackPanel.Children.Add(tb1);

            butt1.Content = stackPanel;
            butt1.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            return gg ;
        }
        #endregion
    }
}
