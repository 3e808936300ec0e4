/*
 * Builds a hierarchical form editor from an XML description: a tree of sections on the left and an
 * editing panel in the centre, hosted in one dock. `init` maps methods marked with
 * `CodeInnerAttribute`, reads settings from the root element and calls `initLegacy`, which builds
 * the UI, compiles any C# snippets and creates the section hierarchy from the first `editor2/elem`
 * node. Selecting a tree item saves the current section and then visualizes the new one. Sections
 * can be cloned next to the current one or excluded, and exclusion can cascade to child sections.
 * The output file name comes from the `fileName` formula, which is evaluated as script with the
 * form's KPP inlined.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfFormsLib.classes.nabivalka.panelext;
using System.Xml;
using CommonLib;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.editor.html;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.classes.evaluator;
using System.Reflection;

namespace WpfFormsLib.forms
{
    public abstract partial class proc2018_hierar : FormProcGeneric, IProc2018
    {
      
        
        /// <summary>
        /// Built in `init` with this form; `init` creates it before `readRestricts` runs.
        /// </summary>
        private CondiPassHelper condiPassHelper;
        protected FormulasHelper formulasHelper;
        protected bool isNbo;
        private string saxonfilename;
        private string editorVer;
        private string encoding;
        private string fileMask;
        private string fileName;
        private FrameworkElement scroll1;
        /// <summary>
        /// Custom tree width from the `treeWidth` attribute; -1 means none was read. It only takes
        /// effect when it is above 220, the default width.
        /// </summary>
        private int treeWidthCustom =-1;
        protected string xmlns;
        protected TreeViewItem lastItem;
        /// <summary>
        /// Methods carrying a `CodeInnerAttribute`, keyed by the attribute's `name`; `init` fills
        /// it and throws on a repeated name.
        /// </summary>
        protected Dictionary<string, MethodInfo> mapAtribedMethods = new Dictionary<string, MethodInfo>();
        /// <summary>
        /// Named values for formulas; `readConstants` adds each constant under its prefix, and the
        /// first one read for a prefix wins.
        /// </summary>
        public Dictionary<string, string> mapCalced = new Dictionary<string, string>();
        /// <summary>
        /// Trace of the last `getFilename` run; it is cleared at the start of each call.
        /// </summary>
        public StringBuilder sbFilename = new StringBuilder();
        protected TreeView tree1;
        protected PanelHierar hierarMain;
        protected Grid gridRight;
        protected bool isHeadInsteadObosobka = false;

        private StackPanel stackRazdels;
        private DockPanel2018 dock;
        protected TreeViewItem curTreeViewItem = null;
     
        const string AT_LEAST_ONE_SIBL = "AT_LEAST_ONE_SIBLING";
        public Dictionary<string, string> mapSharp = new Dictionary<string, string>();
        private CompileCheckerInfo compileCheckerInfo = new CompileCheckerInfo();
        public string lastFull;
        public const string CODE_INNER_PREF = "!CODE_INNER";
        protected List<NamespaceInfo> listNamespaces = new List<NamespaceInfo>();

        private int curRazdelIndex = -1;
        private ModePanels mode = ModePanels.treeview;
        public bool IsVisualize2021 = false;
        /// <summary>
        /// Canvas drawer for the hierarchy; created with the form.
        /// </summary>
        DrawingCanvas2018hierar canvas = new DrawingCanvas2018hierar();
        /// <summary>
        /// Script source with two helpers: `test` wraps its argument in dashes, and `nomore`
        /// returns the smaller of its two arguments, e.g. `nomore(5,3)` gives 3.
        /// </summary>
        string prev1 = @"
function test(s)
{
return '-' + s+'-';
 
}

function nomore(p1,p2)
{
    if (p1>p2)
    {
        return p2;
    }
    else
    {
        return p1;
    }
}


";
        const string FORMULA_DIVIDER = "/*-OR-*/";
        private PanelError peLate = null;
        private string pathExtLate = null;
        protected PanelLight lightMain = null;
        public const string PFR_VIS_ANCHOR = "pfredo";
        public const string MAD_PREFIX = "MADPREFIX";
        private AtribComparer atribComparer = new AtribComparer();
        private bool isReadOnly = false;

        /// <summary>
        /// Runs the script in the given Jint engine and turns its completion value into a CLR
        /// object.
        /// </summary>
        private object getCalcedViaJint(Jint.Engine engine, string full)
        {
            object res = engine.Execute(full).GetCompletionValue().ToObject();
            return res;
        }

        /// <summary>
        /// Collects attributed methods, reads settings and builds the UI. The order matters:
        /// `treeWidthCustom` is read before `initLegacy` so the tree gets the width, and `xmlns` is
        /// read from `doc1`, which `initLegacy` assigns.
        /// </summary>
        public override void init(XmlDocument doc)
        {
            // Only public methods are returned by `GetMethods()` without binding flags, so only
            // those can be registered here.
            MethodInfo[] methods = GetType().GetMethods();
            foreach (var mi in methods)
            {
                var attrs = System.Attribute.GetCustomAttributes(mi);
                if (attrs.Length > 0)
                {
                    // Methods with attributes but no `CodeInnerAttribute` are skipped.
                    var x=    getCodeInnerAtrib(attrs);
                    if (x == null) continue;
                    else if (mapAtribedMethods.ContainsKey(x.name))
                    {
                        // Two methods with the same attribute name would make lookup ambiguous, so
                        // the form refuses to load.
                        throw new Exception("повторяющееся значение атрибута [" + x.name + "] в методе [" + mi.Name + "]");
                    }
                    else
                    {
                        mapAtribedMethods.Add(x.name, mi);
                    }
                }
            }
            XmlTemplater.substituteTemplatesIfNeeded(doc);
            condiPassHelper = new CondiPassHelper(this);
                   readRestricts(doc);
                    formulasHelper = new FormulasHelper(this, abn);
                    // A value that fails to parse sets `treeWidthCustom` to 0, which leaves the
                    // tree at 220; for example, "300" gives 300, "150" gives 220, and "abc" gives
                    // 220.
                    string twidth = XmlUtils.ReadAttr(doc.DocumentElement, "treeWidth", true);
                    if (!string.IsNullOrWhiteSpace(twidth))
                    {
                        int.TryParse(twidth, out treeWidthCustom);
                    }


                // Creates the tab control, dock, tree and section hierarchy, and stores `doc` in
                // `doc1`.
                initLegacy(doc);
              

                loadListNameLocal();
                loadReferencesPure();
                readKeyValues(doc, engineLib.mapHints, "hints");

                shematronHelper.load(doc);
                readConstants(doc);
          
                {
                    var map1 = mapCalced;
                    var map2 = mapJava;

                 
                    // Formula for the output file name; `getFilename` evaluates it.
                    fileMask = XmlUtils.ReadAttr(doc.DocumentElement, "fileMask", true);
                    fileName = XmlUtils.ReadAttr(doc.DocumentElement, "fileName", true);
                    xmlns = XmlUtils.ReadAttr(doc1.DocumentElement, "targetns", true);
                    encoding = XmlUtils.ReadAttr(doc.DocumentElement, "encoding", true);
                    saxonfilename = XmlUtils.ReadAttr(doc.DocumentElement, "saxonfilename", true);
                    editorVer = XmlUtils.ReadAttr(doc.DocumentElement, "editorVer", true);


                    {
                        // A missing or unparsable `dirNumber` leaves `dirInd` at 0, so
                        // `getDirection1` picks `DirFns`.
                        string tmp = XmlUtils.ReadAttr(doc.DocumentElement, "dirNumber", true);
                        int dirInd;
                        int.TryParse(tmp, out dirInd);
                        dir = getDirection1(dirInd);
                    }

               
                    {
                        // A missing or invalid `nbo` value leaves `isNbo` false, which turns off
                        // the KPP question in `beforeAllInNabivalka`.
                        string tmp = XmlUtils.ReadAttr(doc.DocumentElement, "nbo", true);
                        bool.TryParse(tmp, out isNbo);
                    }
                }

        }
        /// <summary>
        /// Builds the visual layout: a gray dock with a left panel (top wrap panel plus tree) and a
        /// centre panel holding the scroll with the central panel. It then builds the sections and
        /// reads the namespaces. Subclasses may override it.
        /// </summary>
        protected virtual void initLegacy(XmlDocument doc)
        {
            tab1 = new TabControl();


             // The `java` and `sharp` key/value sections go into `mapJava` and `mapSharp`; the C#
             // entries are compiled right away.
             readKeyValues(doc, mapJava, "java");
            readKeyValues(doc,mapSharp, "sharp");
            if (mapSharp.Count>0)
            {
                // Compilation is skipped when the only C# entry is `aa2` and its text contains
                // `mamas()`.
                if (mapSharp.Count == 1 && mapSharp.ContainsKey("aa2") && mapSharp["aa2"].Contains("mamas()"))
                {

                }
                else
                {
                       compileCsharp();
                }
             
            }
            readStyles(doc);
            // Styles read by `readStyles` are in the tab control's resources, which are shared as
            // `resDic`.
            resDic = tab1.Resources;
            doc1 = doc;
            IsDatabaseSaveLoad = false;




            dock = new DockPanel2018();
            dock.Background = Brushes.LightGray;
        
            DockPanel dleft = new DockPanel();




           WrapPanel wpTop = new WrapPanel();
            dleft.Children.Add(wpTop);
            DockPanel.SetDock(wpTop, Dock.Top);


            {
        // `tree1` is created here, before `addVkladkas` fills it; its selection change drives
        // section switching.
        tree1 = new TreeView();
        tree1.BorderThickness = new Thickness(0);
                tree1.SelectedItemChanged += tree1_selectedItemChanged;
                if (treeWidthCustom > 220) tree1.Width = treeWidthCustom;
            else
            tree1.Width = 220;
        dleft.Children.Add(tree1);
                DockPanel.SetDock(dleft, Dock.Left);
            }


            dock.Children.Add(dleft);

            // The central scroll panel is kept in `scroll1` so that `afterVisualize` can bring an
            // element into view inside it.
            scroll1 = getScrollWithCentralPanel();


            {
                DockPanel dc = new DockPanel();
                // Hook for subclasses to add their own elements to the centre dock before the
                // scroll panel is added.
                addToCenterDock(dc);
                dc.Children.Add(scroll1);
                dock.Children.Add(dc);
                    }


            // Builds the section hierarchy and tree; it relies on `doc1` and `tree1` set above.
            addVkladkas();
            setAbonentInfo();

            listNamespaces = readNamespaces(doc);
            var d = this.listNamespaces;
        }

        



        /// <summary>
        /// Returns the first `CodeInnerAttribute` among the attributes, or null when there is none;
        /// the single-attribute case is checked without LINQ.
        /// </summary>
        private CodeInnerAttribute getCodeInnerAtrib(Attribute[] attrs)
        {
            if (attrs.Length == 0) return null;
            else if (attrs.Length == 1 && attrs[0] is CodeInnerAttribute)
                return (CodeInnerAttribute)attrs[0];
            else
            {
                var res = attrs.Where(a => a is CodeInnerAttribute).ToList();
                if (res.Count > 0) return (CodeInnerAttribute)res[0];
                return null;

            }
        }

        /// <summary>
        /// Finds the first section with the given tag, then searches it deeply for the attribute
        /// with the given id.
        /// </summary>
        protected PanelAtrib getAtribFromAbsoluteRazdelAndId(string RazdelAbsTag, string atrId)
        {

            PanelLight pl = getRazdelByAbsoluteTag(RazdelAbsTag);
            var x = pl.getAtribByIdFromDeep(atrId);
            return x;
        }

        /// <summary>
        /// Walks all sections via `procVkladkas` and keeps those whose tag matches exactly,
        /// excluded ones included.
        /// </summary>
        protected List<PanelLight> getRazdelsByAbsoluteTag(string tag)
        {
            List<PanelLight> res = new List<PanelLight>();
            procVkladkas((p) =>
            {
                if (p.TagName == tag)
                {
                    res.Add(p);
                }
            });
            return res;
        }

        /// <summary>
        /// Same as `getRazdelsByAbsoluteTag`, but skips sections marked `Excluded`.
        /// </summary>
        protected List<PanelLight> getRazdelsByAbsoluteTagIncluded(string tag)
        {
            List<PanelLight> res = new List<PanelLight>();
            procVkladkas((p) =>
            {
                if (p.TagName == tag && !p.Excluded)
                {
                    res.Add(p);
                }
            });
            return res;
        }

        /// <summary>
        /// First matching section in `procVkladkas` order, or null when no section has the tag.
        /// </summary>
        protected PanelLight getRazdelByAbsoluteTag(string tag)
        {
            var x = getRazdelsByAbsoluteTag(tag);
            if (x.Count == 0) return null;
            return x[0];
        }
        /// <summary>
        /// After loading the base references, appends the extra KBK lines from `generic_nbo` to
        /// every local reference list whose name is a KBK reference.
        /// </summary>
        public override void loadReferencesPure()
        {
            base.loadReferencesPure();
            List<System.Xml.XmlNode> l = generic_nbo.getExtraKbkNodes(this);
            if (l != null && l.Count > 0)
            {
                List<string> subs = new List<string>();
                foreach (var n in l)
                {
                     // Each extra node gives one line "id-code", e.g. `b="1"` with text "X" gives
                     // "1-X"; lines are joined with CRLF.
                     string kbkId = n.Attributes["b"].Value;
                    string kbkCode = n.InnerText;
                    subs.Add(kbkId + "-" + kbkCode);
                }
                string subsItem = string.Join("\r\n", subs);
                // Matching keys are gathered first so the dictionary is not changed while it is
                // being enumerated.
                List<string> listKeys = new List<string>();
                foreach (var pair in engineLib.mapRefsLocal)
                {
                    if (WpfFormsLib.classes.refplugins.RefPluginStandardKbk.isRefNameStartsWithKbk(pair.Key))
                    {
                        listKeys.Add(pair.Key);
                    }
                }
                foreach (var key in listKeys)
                {
                    string local = mapRefsLocal[key];
                                    local = local + "\r\n" + subsItem;
                    mapRefsLocal[key] = local;
                }
            }
        }

      
        /// <summary>
        /// Maps the direction index: 0 to `DirFns`, 1 to `DirPfr`, 2 to `DirRS`, and any other
        /// value to `DirFss`.
        /// </summary>
        private WpfFormsLib.classes.nabivalka.dirs.DirGeneric getDirection1(int dirInd)
        {
            if (dirInd == 0) return new DirFns();
            if (dirInd == 1) return new DirPfr();
            if (dirInd == 2) return new DirRS();
            return new DirFss();
        }

        public string Xmlns
        {
            get
            {
                return xmlns;
            }
        }

        /// <summary>
        /// Replaces each literal `getKppProc()` in the formula text with the KPP chosen by
        /// `getKppProc`, so the script engine receives the value itself.
        /// </summary>
        private string getProcReplaces(string s)
        {
            if (s.Contains("getKppProc()"))
            {
                string kppProc = getKppProc();
                s = s.Replace("getKppProc()", kppProc);
            }
            return s;
        }

        /// <summary>
        /// Computes the file name from the `fileName` formula. A temporary text attribute under the
        /// first panel lets `CalcedUni` open the formula against the form's data. The helper script
        /// from `createPrev` is prepended before evaluation. A null result falls back to the base
        /// implementation.
        /// </summary>
        public override string getFilename()
        {
            sbFilename.Clear();

            CalcedUni calced = new CalcedUni(getAbn());
           
            PanelAtribText patern = new PanelAtribText(this);
            PanelLight fp = getFirstPanel();
            patern.Parent = fp;
            sbFilename.AppendLine("first panel: " + fp.TagName);
            patern.Formula = fileName;
            // The open formula is read afterwards from `calced.OpenFormula`, not from the returned
            // value.
            PanelError er = calced.getOpenFormula(this, patern, patern.Formula, fp, CalcType2018.calc);

            string s = createPrev();
            string x = getProcReplaces(calced.OpenFormula);
            object os = engineLib.calcObject(s+x);

            if (os == null) return base.getFilename();
            string fi = os.ToString();


            return fi;
        }

        /// <summary>
        /// Returns the form's KPP, unless the user chose the head organization in
        /// `beforeAllInNabivalka`. In that case a legal entity uses its own `Kpp` and anyone else
        /// gets an empty string.
        /// </summary>
        private string getKppProc()
        {
            string kpp = getKppFromForm();
            if (isHeadInsteadObosobka) {
                if (abn.isUl()) kpp = abn.Kpp;
                else kpp = "";
            }

            return kpp;
        }

        /// <summary>
        /// Before filling, asks which KPP to use. This happens only for `nbo` forms whose KPP
        /// differs from the subscriber's, and the dialog's answer sets `isHeadInsteadObosobka`.
        /// </summary>
        public override void beforeAllInNabivalka()
        {
            base.beforeAllInNabivalka();
            {
                
                   if (isNbo)
                {
                    string kpp2;
                    bool isObos = isObosobka(out kpp2);
                    if (isObos)
                    {
                        // The modal dialog is shown with the subscriber's KPP and the form's KPP.
                        WinAskKpp w = new WinAskKpp();
                        w.setText(abn.Kpp, kpp2);

                        w.ShowDialog();
                        isHeadInsteadObosobka = w.IsHead();
                    }
                }
            }

            
        }

        /// <summary>
        /// True only for a legal entity that is not `isUP` whose form KPP is non-null and differs
        /// from its own `Kpp`. `kpp` returns the form's KPP, or "" when the check stops early.
        /// </summary>
        private bool isObosobka(out string kpp)
        {
            kpp = "";
            if (!abn.isUl()) return false;
            if (!abn.isUP)
            {
                kpp = getKppFromForm();
                if (kpp != null)
                {
                    if (abn.Kpp != kpp)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// True when the form's proc info is FNS with exactly this KND and version; otherwise
        /// false.
        /// </summary>
        private bool isFnsKndAndVersion(string knd, string ver)
        {



            if (FormInfo.ProcInfo is WpfFormsLib.classes.procInfos.ProcInfoFns)
            {
                WpfFormsLib.classes.procInfos.ProcInfoFns procInfoFns = FormInfo.ProcInfo as WpfFormsLib.classes.procInfos.ProcInfoFns;
                return procInfoFns.Knd == knd && procInfoFns.Version == ver;
            }
            return false;
        }

        /// <summary>
        /// Reads the KPP from the form data. Its result is null when no `Документ` section exists.
        /// Subclasses may override it.
        /// </summary>
        protected virtual string getKppFromForm()
        {
            // For KND 1184002 version 5.01 the KPP attribute is found by deep xpath, and "" is
            // returned when it is absent.
            if (isFnsKndAndVersion("1184002", "5.01")){
                var kppPanel = hierarMain.Light.findObjectByXpathDeep("Документ/СвНП/НПЮЛ/@КПП");
                string kpp = "";
                if (kppPanel != null) {
                    kpp = (kppPanel as PanelAtrib).Value;
                }
                return kpp;
            }
            PanelHierar h = hierarMain.getChildRazdelByXpath("Документ");
            if (h == null) return null;
            string kpp2 = h.Light.getAtribValueByTagname("КПП");
            return kpp2;
        }

        /// <summary>
        /// Saves the section being left before switching `curTreeViewItem` and redrawing; in the
        /// other order the edits would be stored against the newly selected section.
        /// </summary>
        private void tree1_selectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                saveCurrentSpravka();
                TreeViewItem t1 = e.NewValue as TreeViewItem;
                curTreeViewItem = t1;
                visualize();
            }
        }

        /// <summary>
        /// After drawing, scrolls to the element at `lastEditorXpath` if there is one; when the
        /// xpath yields a list of panels, the first is used.
        /// </summary>
        protected virtual void afterVisualize(PanelLight current)
        {
            if (!String.IsNullOrWhiteSpace(lastEditorXpath))
            {
                PanelMul pm = getCurrentPanelMul();
                object os = pm.getElementByXpath(lastEditorXpath, this);
                if (os != null)
                {
                    FrameworkElement fe;
                    if (os is List<PanelMul>) fe = (os as List<PanelMul>)[0];
                    else fe = (FrameworkElement)os;
                    if (fe != null)
                    {
                        WpfFormsLib.classes.editor.EditorPanel2018.bringElementDelayed(fe, this.scroll1);
                    }
                
                }
            }
        }       

       
        /// <summary>
        /// Compiles all `mapSharp` entries with `Evaluator2022`, keeping the errors, object and
        /// code in `compileCheckerInfo`. Exceptions go to `engineLib.runEx` instead of stopping the
        /// form load.
        /// </summary>
        private void compileCsharp()
        {
            {
                try
                {
                    compileCheckerInfo.hasCode = true;
                    Evaluator2022 e3 = new Evaluator2022();


                    compileCheckerInfo.errors = e3.getCompiledObject(mapSharp, out compileCheckerInfo.obj, out compileCheckerInfo.code);
                   
                }
                catch (Exception ex)
                {
                    engineLib.runEx(ex);
                }
            }
        }

        /// <summary>
        /// Empty hook; subclasses may add controls to the centre dock.
        /// </summary>
        protected virtual void addToCenterDock(DockPanel docCenter)
        {

        }

       

        /// <summary>
        /// Reads each `namespaces/item` into a prefix/value pair.
        /// </summary>
        public List<NamespaceInfo> readNamespaces(XmlDocument doc)
        {
            XmlNodeList l = doc.DocumentElement.SelectNodes("namespaces/item");
            List<NamespaceInfo> res = new List<NamespaceInfo>();
            res.Clear();
            foreach (XmlNode node in l)
            {
                NamespaceInfo ni = new NamespaceInfo();
                ni.prefix= node.Attributes["prefix"].Value;
                ni.value = node.Attributes["value"].Value;
                res.Add(ni);
            }
            return res;
        }


        /// <summary>
        /// Adds each `constants/item` to `mapCalced` under its prefix, after replacing `GetGuid()`
        /// in the value with a GUID string.
        /// </summary>
        private void readConstants(XmlDocument doc)
        {
            XmlNodeList l = doc.DocumentElement.SelectNodes("constants/item");
            foreach (XmlNode node in l)
            {
                WpfFormsLib.classes.editor.win.ConstantsInfo ni = new WpfFormsLib.classes.editor.win.ConstantsInfo();
                ni.prefix = node.Attributes["prefix"].Value;
                ni.value = node.Attributes["value"].Value;
                // Dev mode uses one fixed GUID string; otherwise each constant gets a fresh GUID.
                string guid = engineLib.IsDevMode ? "77788899-9ec0-4a25-a1de-b2f1b4f48942" :   Guid.NewGuid().ToString();
                ni.value = ni.value.Replace("GetGuid()", guid);
                // When a prefix repeats, the first value stays in `mapCalced`.
                if(!mapCalced.ContainsKey(node.Attributes["prefix"].Value))  mapCalced.Add(node.Attributes["prefix"].Value,ni.value);
            }
        }

        



        private void addRazdelViaNode_Click(object sender, RoutedEventArgs e)
        {
            razdelAddViaNode();
        }

        /// <summary>
        /// Clones the current section from its XML element and inserts the clone right after it,
        /// both in the hierarchy and in the tree, then selects it.
        /// </summary>
        private void razdelAddViaNode()
        {
            PanelHierar h1 = (curTreeViewItem.Header as PanelTreeViewItem).Hierar;
            bool hasParent = false;
            // When `LINK_OPS_TO_PARENT` is set, the clone is made of the parent, and the new tree
            // item is built for the clone's first child.
            if (h1.razdelExtraData.Contains("LINK_OPS_TO_PARENT"))
            {
                hasParent = true;
                h1 = h1.Parent;
            }
            XmlNode n = h1.getNodeElem();
            // The null lists mean the new hierarchy is not added to the section lists built in
            // `addVkladkas`.
            PanelHierar h2 = createHierarhFromElemNode(n, null, null);

            // Position `di + 1` places the clone directly after the source among its siblings.
            int di = h1.Parent.listChildHierarhs.IndexOf(h1);
            h1.Parent.insertChild(di + 1, h2);

            if (hasParent) h2 = h2.listChildHierarhs[0];


            List<TreeViewItem> tvis = new List<TreeViewItem>();
            createDeepTreeViewNodes(h2, tvis);
            TreeViewItem tvNew = getTreeViewItemFromHierar(h2);
            (tvNew.Header as PanelTreeViewItem).setExclude(false);
            if (tvis != null && tvis.Count > 0)
            {
                for (int i = 0; i < tvis.Count; i++)
                {
                    tvNew.Items.Add(tvis[i]);
                }
            }
            // The new tree item is inserted after the current one in the same parent control, so
            // the tree order matches the hierarchy order.
            ItemsControl ic = curTreeViewItem.Parent as ItemsControl;
            int index = ic.Items.IndexOf(curTreeViewItem);
            ic.Items.Insert(index + 1, tvNew);
            // If the clone or its parent cascades exclusion, its child items are set to included.
            if (h2.IsChildExclude || isParentHasChildExcludeFlag(h2))
            {
                PanelLight pl = getCurPanelLight();
                excludeChilds(tvNew, false, pl);
            }
            saveCurrentSpravka();
            // The current item is cleared after saving so that selecting `tvNew` switches to it
            // from no current section.
            curTreeViewItem = null;
            tvNew.IsSelected = true;
            lastItem = tvNew;
        }

        private bool isParentHasChildExcludeFlag(PanelHierar h2)
        {
            if (h2.Parent == null) return false;
            return h2.Parent.IsChildExclude;
        }

        public override FrameworkElement getElementToPutInNabivalka()
        {
            return dock;
        }

        /// <summary>
        /// Builds the root hierarchy from the first `editor2/elem` node and fills the tree with the
        /// sections from `listWithoutIndex`, ordered by ascending `IndexOfVkladka`.
        /// </summary>
        private void addVkladkas()
        {
           createMapWithTextBlockLabels();

            XmlNodeList l = this.doc1.DocumentElement.SelectNodes("editor2/elem");
            XmlNode n = l[0];
            List<PanelLight> listWithIndex = new List<PanelLight>();
            List<PanelLight> listWithoutIndex = new List<PanelLight>();
            this.hierarMain = createHierarhFromElemNode(n, listWithIndex, listWithoutIndex);
            afterCreateHierar();
            // Sorting ascending means a section with a lower `IndexOfVkladka` appears higher in
            // the tree.
            listWithoutIndex.Sort((p1, p2)=>
            {
                return p1.IndexOfVkladka.CompareTo(p2.IndexOfVkladka);
            });

            createTreeByIndexed(listWithoutIndex, this.tree1, true, -1);
        }

        protected virtual void afterCreateHierar()
        {
        }


        /// <summary>
        /// Adds one tree item per section to the parent control, clearing it first when `isClear`
        /// is set, and returns the items in the same order.
        /// </summary>
        private List<TreeViewItem> createTreeByIndexed(List<PanelLight> listIndexed, ItemsControl parentNode1, bool isClear, int indInParent)
        {
            if (isClear) parentNode1.Items.Clear();
            List<TreeViewItem> res = new List<TreeViewItem>();
            foreach (PanelLight pl in listIndexed)
            {
                var vi = createAndAdd(pl, parentNode1, indInParent);
                res.Add(vi);
            }
            return res;
        }



        /// <summary>
        /// Builds the tree item for a section's hierarchy with all nested items. An `indInParent`
        /// of -1 appends it; any other value inserts it at `indInParent + 1`.
        /// </summary>
        private TreeViewItem createAndAdd(PanelLight pl, ItemsControl parentNode1, int indInParent)
        {
            TreeViewItem vi = getTreeViewItemFromHierar(pl.ParentHierar);
            List<TreeViewItem> viChilds = new List<TreeViewItem>();
            createDeepTreeViewNodes(pl.ParentHierar, viChilds);
            if (viChilds != null && viChilds.Count > 0)
            {
                for (int i = 0; i < viChilds.Count; i++) vi.Items.Add(viChilds[i]);

            }
            if (indInParent == -1)
            {
                parentNode1.Items.Add(vi);
            }
            else
            {
                parentNode1.Items.Insert(indInParent + 1, vi);
            }
            return vi;
        }

        /// <summary>
        /// Creates a tree item whose header is a `PanelTreeViewItem` for the hierarchy and links
        /// the hierarchy back to the item. The item's expanded state is taken from the hierarchy.
        /// </summary>
        protected TreeViewItem getTreeViewItemFromHierar(PanelHierar h2)
        {
            TreeViewItem tvi = new TreeViewItem();
            // Marking `RequestBringIntoView` handled stops the tree from scrolling on its own when
            // an item is focused or selected.
            tvi.RequestBringIntoView += ((se, ee) => { ee.Handled = true; });
            PanelTreeViewItem p = new PanelTreeViewItem(h2, tvi, this);
            p.OnExclude = OnExcludeRazdel;
            tvi.Header = p;
            h2.ParentTreeViewItem = tvi;
            tvi.IsExpanded = h2.IsExpanded;
            return tvi;
        }

        /// <summary>
        /// Called when a section's exclusion is toggled. When the toggled section is the one on
        /// screen, the panel's `Excluded` flag is synced and the subclass hook runs. When the
        /// section cascades exclusion, its children follow.
        /// </summary>
        private void OnExcludeRazdel(PanelHierar hierar, PanelTreeViewItem panel)
        {

            PanelLight pl = (curTreeViewItem.Header as PanelTreeViewItem).Hierar.Light;



            bool isSame = pl == hierar.Light;
           
            if (isSame)
            {
                PanelMul h1 = getCurrentPanelMul();
                h1.Excluded = hierar.Light.Excluded;
                razdelExcludeChange(hierar.Light, h1);
                nabi.setMody(true);
            }
            if (hierar.IsChildExclude)
            {
                excludeChilds(panel.treeViewItem, hierar.Light.Excluded, pl);
                nabi.setMody(true);
            }
        }

        /// <summary>
        /// Sets every section's tree item to included.
        /// </summary>
        public void include_all()
        {
            procVkladkas((p) =>
            {
                PanelTreeViewItem ppp = p.ParentHierar.ParentTreeViewItem.Header as PanelTreeViewItem;

                ppp.setExclude(false);
            });
        }

        /// <summary>
        /// Empty hook for subclasses.
        /// </summary>
        protected virtual void razdelExcludeChange1(PanelLight panelLight, PanelMul p)
        {

        }

        /// <summary>
        /// Empty hook called by `OnExcludeRazdel` when the displayed section's exclusion changes.
        /// </summary>
        protected virtual void razdelExcludeChange(PanelLight panelLight, PanelMul p)
        {
         
        }

        /// <summary>
        /// Depth-first over all nested items. Exclusion applies to every child. Inclusion is
        /// applied only to children that are not `IsExcludable`, so excludable ones keep their own
        /// state.
        /// </summary>
        private void excludeChilds(TreeViewItem tvi, bool exc, PanelLight lightCurr)
        {
            for (int i = 0; i < tvi.Items.Count; i++)
            {
                TreeViewItem tvi2 = tvi.Items[i] as TreeViewItem;
                excludeChilds(tvi2, exc, lightCurr);
                PanelTreeViewItem pi = tvi2.Header as PanelTreeViewItem;
                if (exc) pi.setExclude(exc);
                else
                {
                    if (!pi.Hierar.Light.IsExcludable)
                    {
                        pi.setExclude(exc);
                    }
                }
              
                // If the changed child is the displayed section, its panel's `Excluded` flag is
                // updated too.
                if (lightCurr==pi.Hierar.Light)
                {
                    PanelMul h1 = getCurrentPanelMul();
                    h1.Excluded = exc;
                }
            }
        }

        /// <summary>
        /// Appends tree items for child hierarchies with `IndexOfVkladka` of -1, recursing into
        /// visible ones.
        /// </summary>
        private void createDeepTreeViewNodes(PanelHierar h, List<TreeViewItem> res)
        {
            List<PanelHierar> l1 = h.listChildHierarhs.Where(a => a.Light.IndexOfVkladka == -1).ToList();
            if (l1.Count > 0)
            {
                foreach (PanelHierar pp in l1)
                {
                    // A hidden child gets no item of its own; if it is also transparent, its
                    // direct children get items but their own children are not added.
                    if (pp.Hidden)
                    {
                        if (pp.Transparent)
                        {
                            for (int i = 0; i < pp.listChildHierarhs.Count; i++)
                            {
                                TreeViewItem tvi1 = getTreeViewItemFromHierar(pp.listChildHierarhs[i]);
                                res.Add(tvi1);
                            }
                        }
                    }
                    else
                    {
                        TreeViewItem tvi = getTreeViewItemFromHierar(pp);
                        res.Add(tvi);
                        List<TreeViewItem> lc = new List<TreeViewItem>();
                        createDeepTreeViewNodes(pp, lc);
                        if (lc != null && lc.Count > 0)
                        {
                            for (int i = 0; i < lc.Count; i++)
                            {
                                tvi.Items.Add(lc[i]);
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// After the base setup, selects the first section (radio button in stack mode, tree item
        /// otherwise) and recalculates. The form is marked modified only when it was loaded
        /// externally or is a new correction.
        /// </summary>
        public override void setNabivalka(PanelNabivalka n)
        {
            base.setNabivalka(n);

            if (mode == ModePanels.stack)
            {
                if (stackRazdels.Children.Count > 0) person_Click(stackRazdels.Children[0] as RadioButton, null);
            }
            else
            {
                if (tree1.Items.Count > 0) (tree1.Items[0] as TreeViewItem).IsSelected = true;
            }

            this.calc();

            int cor = this.FormInfo.Corr;

            nabi.setMody(this.IsLoadingExternal || this.IsNewCorr ) ;
     
            
        }





        /// <summary>
        /// Saves the current section, shows the person for the clicked radio button and clears the
        /// modified flag.
        /// </summary>
        private void person_Click(object sender, RoutedEventArgs e)
        {
            saveCurrentSpravka();
            RadioButton rb = sender as RadioButton;
            activatePersonByRadio(rb);
            nabi.setMody(false);
        }
        /// <summary>
        /// Saves the displayed section's data in the way that fits the panel mode: stack or tree
        /// view.
        /// </summary>
        protected virtual void saveCurrentSpravka()
        {
            if (mode == ModePanels.stack) saveCurrentSpravkaStack();
            else
            {
                saveCurrentSpravkaTreeView();
            }
        }
    }
}
