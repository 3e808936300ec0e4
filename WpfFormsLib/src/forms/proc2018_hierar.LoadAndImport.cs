/*
 * Loads a saved XML document into the form's panel hierarchy and builds the tree view items for
 * it. It also handles import checks, INN lookup, reference button events and field clearing for
 * this partial form class. XPath strings tie the parts together: hierarchy paths get the namespace
 * prefix from getPathWithPrefix when xmlns is set, matched XML nodes are keyed by indexed XPath,
 * and hard (visual) elements are mapped back to their light panels through parent chain strings.
 * readNamespacesData sets xmlns and the namespace list, so it must run before getNsm and
 * getPathWithPrefix are used for a template. Reference texts on text boxes and buttons carry small
 * command syntaxes (bracketed exclude events, invoke prefixes, field lists in parentheses, @
 * filters) that are parsed here by plain string splitting.
 */
namespace WpfFormsLib.forms {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Windows.Controls;
    using CommonLib;
    using System.Windows;
    using CommonWpfLib.utils;
    using WpfFormsLib.classes;
    using WpfFormsLib.classes.nabivalka;
    using WpfFormsLib.classes.nabivalka.panelext;
    using WpfFormsLib.classes.fake.boxes;
    using WpfFormsLib.classes.refplugins;
    using System.Reflection;

    public abstract partial class proc2018_hierar : FormProcGeneric, IProc2018 {

        /// <summary>
        /// Fills the hierarchy from nodeOfRazdel and returns the tree items created under
        /// parentNode1. Each hierarchy node with a non-blank TagName becomes a full path and is
        /// selected, with the prefix and namespace manager when present. Each hit is stored under
        /// its indexed XPath, so two hierarchy nodes that match the same XML element raise an
        /// exception instead of loading it twice.
        /// </summary>
        private List<TreeViewItem> xmlLoadFromDoc_HierarForTreeView(PanelHierar hierar1, XmlNode nodeOfRazdel, ItemsControl parentNode1, bool isClear, int indexInParent, bool ini) {
            List<PanelHierar> nodesInHierar = new List<PanelHierar>();
            getAllNodesInHierar(hierar1, nodesInHierar);
            List<string> list1 = new List<string>();
            foreach (var item in nodesInHierar) {
                // Nodes with a blank TagName have no XML element of their own; they are loaded
                // further down from their parent's node.
                if (string.IsNullOrWhiteSpace(item.TagName)) {
                    continue;
                }
                string fullPath = getFullPath(item);
                list1.Add(fullPath);

            }
            XmlNamespaceManager nsm = null;
            XmlDocument document;
            if (nodeOfRazdel is XmlDocument) {
                document = nodeOfRazdel as XmlDocument;
            } else {
                document = nodeOfRazdel.OwnerDocument;
            }
            // nsm may be null; the selection below then runs without a namespace manager.
            nsm = getNsm();
            Dictionary<string, XmlNode> dict = new Dictionary<string, XmlNode>();
            foreach (var noda in list1) {
                string pathWithPrefix = getPathWithPrefix(noda);
                XmlNodeList nodesUnderDocument;
                try {
                    if (nsm == null) nodesUnderDocument = nodeOfRazdel.SelectNodes(pathWithPrefix);
                    else nodesUnderDocument = nodeOfRazdel.SelectNodes(pathWithPrefix, nsm);
                } catch (Exception) {
                    throw;
                }
                for (int i = 0; i < nodesUnderDocument.Count; i++) {
                    try {
                        XmlNode xxx = nodesUnderDocument[i];
                        // The key must be unique across all selected paths; it is checked before
                        // Add so that the message can name the key and point to repeated section
                        // names.
                        string key = FindIndexedXPath(xxx);
                        key = key.Substring(1); //в этом нач-ом и /
                        if (dict.ContainsKey(key)) {
                            throw new Exception("такой ключ уже есть в словаре: " + key + ", ошибка скорее всего из-за повторяющихся имен разделов в иерархии формы (каждый раздел должен быть уникальным, иначе он просто множественный)");
                        }
                        dict.Add(key, xxx);
                    } catch (Exception) {
                        throw;
                    }

                }
            }

            // pre is MAD_PREFIX only when a target namespace is set, which matches the prefix that
            // getPathWithPrefix adds; otherwise it stays null.
            string pre = null;
            if (!string.IsNullOrWhiteSpace(this.xmlns))
                pre = MAD_PREFIX;

            foreach (var kvp in dict) {
                // Each matched element is resolved back to its panel through its indexed key and
                // loaded with the same namespace settings used to find it.
                PanelHierar panelHierar1 = getDeepHierarhByXpath(hierar1, kvp.Key);
                string xxx = kvp.Value.OuterXml;
                panelHierar1.Light.loadFromNode(kvp.Value, ini, nsm, pre);


                panelHierar1.listChildHierarhs.ForEach(child => {//загружаем шаблоны тех вкладок, которые входят в состав текущей в виде PanelHierar с пустым TagName, используются в корреции при собирании
                    if (string.IsNullOrWhiteSpace(child.TagName)) {
                        child.Light.loadFromNode(kvp.Value, ini, nsm, pre); 
                    }
                });

                string tag = panelHierar1.Light.TagName;
                int index = panelHierar1.Light.IndexOfVkladka;

                // Outside database load, a panel that received any text is un-excluded together
                // with every entry of its parent list, so a filled section and its ancestor chain
                // become included.
                if(!this.IsDatabaseSaveLoad) {
                    string text = panelHierar1.Light.getFullText();
                    if (!string.IsNullOrWhiteSpace(text)) {
                        panelHierar1.Light.Excluded = false;
                        List<PanelHierar> listParents = panelHierar1.getParents();
                        for (int i = 0; i < listParents.Count; i++) {
                            PanelHierar panelHierar = listParents[i];
                            panelHierar.Light.Excluded = false;
                        }
                    }
                }
            }

            // Indexed panels decide the tree shape: with none, the hierarchy root becomes a single
            // tree item at indexInParent; otherwise createTreeByIndexed builds the items and
            // receives isClear.
            List<PanelLight> indexedPanels = new List<PanelLight>();
            getIndexedPanelsFromHierar(hierar1, indexedPanels);
            List<TreeViewItem> treeMain = new List<TreeViewItem>();

            if (indexedPanels.Count == 0) {//корень дерева 
                TreeViewItem create1 = createAndAdd(hierar1.Light, parentNode1, indexInParent);
                treeMain.Add(create1);
            } else {
                List<TreeViewItem> list2 = createTreeByIndexed(indexedPanels, parentNode1, isClear, indexInParent);
                treeMain.AddRange(list2);
            }
            setAbonentInfo();
            return treeMain;
        }

        /// <summary>
        /// Appends [1] to every slash-separated step, so a/b becomes a[1]/b[1]; a leading slash
        /// yields an empty first step that becomes [1].
        /// </summary>
        private string getIndexedXpath(string s) {
            string[] sarr = s.Split(new char[] { '/' });
            for (int i = 0; i < sarr.Length; i++) {
                sarr[i] = sarr[i] + "[1]";
            }
            string res = string.Join("/", sarr);
            return res;
        }

        public string getPathWithPrefix(string s1) {
            if (string.IsNullOrWhiteSpace(this.xmlns)) return s1;
            string[] sarr;
            if (s1.Contains("\\")) {
                sarr = s1.Split(new char[] { '\\' });
            } else {
                sarr = s1.Split(new char[] { '/' });
            }
            for (int i = 0; i < sarr.Length; i++) {
                if (sarr[i].Trim().Contains(":")) { //для /fns:Файл/fns://СведНА, чтобы не добавлялся префикс в этом случае (для пфр-6)

                } else {
                    if (sarr[i].Trim().StartsWith("@")) continue;
                    if (sarr[i].Trim() == "..") continue;
                    sarr[i] = MAD_PREFIX + ":" + sarr[i].Trim();
                }

            }
            return string.Join("/", sarr);
        }

        /// <summary>
        /// Returns false for a blank condition and when there is no condiPassHelper; otherwise the
        /// helper decides.
        /// </summary>
        public override bool matchCondiPass(string con) {
            if (string.IsNullOrWhiteSpace(con)) return false;
            if (this.condiPassHelper == null) {
                return false; //старый метод, когда не найдется меддоп с CDATA
            } else {
                var res1 = condiPassHelper.isPass(con);
                return res1;
            }
        }

        /// <summary>
        /// Selects and reveals the tree item for a slash-separated hierarchy path whose first step
        /// is the root tag. The item is un-excluded, selected and expanded, and every TreeViewItem
        /// ancestor is expanded as well. A one-step path resolves to hierarMain and nothing further
        /// happens. Any exception is reported to the user instead of being thrown.
        /// </summary>
        internal void findNode(string pathHierar) {
            try {
                string[] sarr = pathHierar.Split(new string[] { "/" }, StringSplitOptions.None);
                List<string> list = new List<string>(sarr);
                PanelHierar hhh;
                if (list.Count == 1) {//если только один элемент, то это корневой (на форме нет nabivalka.r1.r1)
                    hhh = hierarMain;
                } else {
                    // The first step names the root itself, so the walk starts among hierarMain's
                    // children.
                    list.RemoveAt(0);
                    hhh = findNode1(this.hierarMain, list);
                    if (hhh != null && hhh.ParentTreeViewItem != null) {

                        var h1 = (hhh.ParentTreeViewItem.Header as PanelTreeViewItem);
                        h1.setExclude(false);
                        hhh.ParentTreeViewItem.IsSelected = true;
                        hhh.ParentTreeViewItem.IsExpanded = true;
                        for (ItemsControl item = hhh.ParentTreeViewItem.Parent as ItemsControl; item != null && item is TreeViewItem; item = item.Parent as ItemsControl) {
                            (item as TreeViewItem).IsExpanded = true;
                        }

                    }
                }
            }
            catch (Exception e) {
                engineLib.tell(string.Format("Не удалось перейти к разделу {0}, ошибка: {1}", pathHierar, e.ToString()));
            }
        }

        /// <summary>
        /// Walks down one tag name per level and consumes the list as it goes, so the caller's list
        /// is empty afterwards; the list must hold at least one name. If a child is not found
        /// before the last name, the next level is called on null and throws, and findNode reports
        /// that.
        /// </summary>
        private PanelHierar findNode1(PanelHierar h, List<string> list) {
            PanelHierar h1 = h.getChildByTagName(list[0]);

            list.RemoveAt(0);
            if (list.Count == 0) return h1;
            else return findNode1(h1, list);
        }


        /// <summary>
        /// No format checks are made here: the result is always an empty list.
        /// </summary>
        public override List<ImportCheckItem> checkImportingFormat(XmlDocument doc) {
            List<ImportCheckItem> res = new List<ImportCheckItem>();
            return res;
        }

        /// <summary>
        /// Returns the template root's fileMask attribute as the file dialog filter, falling back
        /// to *.xml|*.xml when it is missing or blank.
        /// </summary>
        public virtual string getFilterForImportFile2018(Abonent abn1, System.Xml.XmlDocument doc) {
            XmlAttribute tt = doc.DocumentElement.Attributes["fileMask"];
            if (tt == null || string.IsNullOrWhiteSpace(tt.Value)) {
                return "*.xml|*.xml";
            }
            return tt.Value;
        }

        public override string getFilterForImportFile(Abonent abn1) {
            return base.getFilterForImportFile(abn1);
        }

        /// <summary>
        /// Sets listNamespaces, xmlns (from targetns) and doc1 from the template. getNsm and
        /// getPathWithPrefix depend on xmlns, so this must run before either is used for that
        /// template.
        /// </summary>
        private void readNamespacesData(System.Xml.XmlDocument docTempl) {
            this.listNamespaces = readNamespaces(docTempl);
            this.xmlns = XmlUtils.ReadAttr(docTempl.DocumentElement, "targetns", true);
            this.doc1 = docTempl;
        }

        /// <summary>
        /// Finds the INN in an imported document through the template's pathinn attribute, which
        /// lists candidate paths separated by semicolons and tried in order. The first path that
        /// finds a node wins, and its text (element) or value (attribute) becomes the Inn of a new
        /// Abonent. A pathinn of - turns the check off and returns null, as does a miss on every
        /// path. A missing pathinn throws.
        /// </summary>
        public virtual Abonent readAbonentDataFromXml2018(System.Xml.XmlDocument doc, System.Xml.XmlDocument docTempl) {
            XmlAttribute pre = docTempl.DocumentElement.Attributes["prefix"];

            XmlAttribute innpath = docTempl.DocumentElement.Attributes["pathinn"];
            if (innpath == null || string.IsNullOrWhiteSpace(innpath.Value)) throw new Exception("в настройках документа не задан путь к ИНН (pathinn)");
            if (innpath.Value == "-") {//отключение проверки ИНН при загрузке xml
                return null;
            }
            string[] darr = innpath.Value.Split(new char[] { ';' });
            
            // Namespaces are read before getNsm, so the template's targetns decides whether paths
            // get the prefix.
            this.readNamespacesData(docTempl);
            XmlNamespaceManager nsm = this.getNsm();
            foreach (string item in darr) {
                string s23 = item.Trim();
                XmlNode xxx;
                if (nsm == null) {
                    xxx = doc.DocumentElement.SelectSingleNode(item);
                } else {
                    string s22 = getPathWithPrefix(s23);
                    xxx = doc.DocumentElement.SelectSingleNode(s22, nsm);
                }
                // Second try: the same path with the template's own prefix stripped from its
                // steps, see convertInnPath.
                if(xxx == null) {
                    string s44 = convertInnPath(s23, pre);
                    xxx = doc.DocumentElement.SelectSingleNode(s44, nsm);
                }
         
                if (xxx != null) {//если найден по данному пути
                    string s4433 = "";
                    if (xxx is XmlElement) s4433 = (xxx as XmlElement).InnerText;
                    else if (xxx is XmlAttribute) s4433 = (xxx as XmlAttribute).Value;
                    else throw new NotImplementedException("неизвестный узел, в котором должен был быть ИНН: " + xxx.NodeType.ToString());
                    Abonent a = new Abonent();
                    a.Inn = s4433;
                    return a;
                }

            }
            return null;
        }

        private string convertInnPath(string s, XmlAttribute pre) {
            if (pre == null || string.IsNullOrWhiteSpace(pre.Value)) {
                return s;
            }
            string[] arr1 = s.Split(new char[] { '/' });
            for (int i = 0; i < arr1.Length; i++) {
                if (arr1[i].Trim().StartsWith(pre.Value+":")) {
                    arr1[i] = arr1[i].Trim().Substring(pre.Value.Length + 1);
                }
            }
            string res = string.Join("/", arr1);
            return res;
        }

        /// <summary>
        /// Uses the form's own saxonfilename when it is set, otherwise the base class choice.
        /// </summary>
        public override string getSaxonFilename() {
            
            if (string.IsNullOrWhiteSpace(this.saxonfilename)) return base.getSaxonFilename();
            return this.saxonfilename;
        }

        /// <summary>
        /// Runs the command found between square brackets in the attribute's RefText, passing the
        /// text chosen in the box.
        /// </summary>
        private void runEventy(PanelAtrib a1, string txt) {
            string sq = getSquareInner(a1.RefText);

            runReferenceEvent(sq, txt);
        }

        /// <summary>
        /// Maps a hard panel to its light counterpart by turning its parent chain into a path and
        /// looking that up in the current tab light; lt receives that tab light.
        /// </summary>
        public PanelLight getAtribLightFromAtribHard1(PanelMul t, out PanelLight lt) {
            string s1;
            List<PanelMul> list;
            s1 = PanelMul.getParentsChainString2018Style(t, out list);

            PanelLight vk = this.getCurPanelLight();
            lt = vk;
            PanelLight atr = vk.getPanelByXpath(s1, false);
            return atr;
        }

        /// <summary>
        /// Both wrappers cast with as, so asking for the wrong kind of element returns null instead
        /// of throwing.
        /// </summary>
        public PanelLight getPanelLightFromPanelHard(PanelMul t, out PanelLight lt) {
            ICondiReq atr = getAtribOrPanelLightFromHard(t, out lt);
            return atr as PanelLight;
        }

        public PanelAtrib getAtribLightFromAtribHard(ITagableAttrib t, out PanelLight lt) {
            ICondiReq atr = getAtribOrPanelLightFromHard(t, out lt);
            return atr as PanelAtrib;
        }

        /// <summary>
        /// Resolves a hard element to its light model. The parent chain path is looked up only when
        /// the chain is non-empty, and a failed or skipped lookup falls back to the current tab
        /// light itself. A panel (for example a table) returns that light; any other element
        /// returns the attribute with its tag name there.
        /// </summary>
        public ICondiReq getAtribOrPanelLightFromHard(IElement t, out PanelLight vkladka1) {
            string s1;
            List<PanelMul> list;
            s1 = PanelMul.getParentsChainString2018Style(t, out list);

            PanelLight vk = this.getCurPanelLight();
            vkladka1 = vk;
            PanelLight atr = null;
            if (list.Count > 0) atr = vk.getPanelByXpath(s1, false);
            if (atr == null) atr = vk;
            if (t is PanelMul) {//это к примеру таблица или итог в таблице
                return atr;
            } else {
                PanelAtrib atr2 = atr.getAtribByTagname(t.TagName);
                return atr2;
            }
        }

        protected override void TextBoxChange(TextBox1 t, TextChangedEventArgs e) {
            base.TextBoxChange(t, e);
        }

        /// <summary>
        /// After the base handling, a RefText containing [ holds an event command. The matching
        /// light attribute is located, the current page is saved, and the bracketed command runs
        /// with the text box's value. The [ check also guarantees that getSquareInner finds a
        /// bracket.
        /// </summary>
        protected override void afterRefPressed(TextBox1 t, Button btn, string valNew, string valOld, string[] sarr) {
            base.afterRefPressed(t, btn, valNew, valOld, sarr);
            if(!string.IsNullOrWhiteSpace(t.RefText) && t.RefText.Contains("[")) {
                string s1;
                List<PanelMul> list;
                s1 = PanelMul.getParentsChainString2018Style(t, out list);


                PanelLight vk = this.getCurPanelLight();
                PanelLight atr = vk.getPanelByXpath(s1, false);
                PanelAtrib a1 = atr.getAtribByTagname(t.TagName);
                this.saveCurrentSpravka();
                this.runEventy(a1, t.Text);
                
            }
        }

        /// <summary>
        /// Only commands starting with exclude are known; anything else is reported to the user.
        /// </summary>
        private void runReferenceEvent(string s, string valNew) {
            if (s.StartsWith("exclude")) {
                this.runEventExclude(s, valNew);
            } else {
                engineLib.tell("Неизвестный обработчик нажатия справочника: " + s);
            }

        }

        /// <summary>
        /// Parses exclude(*\path,v1;v2), where the first argument is a path below the root marked
        /// by a leading * and the second is a semicolon list of values. Every panel at that path is
        /// excluded when valNew is one of the values and included otherwise. Example:
        /// exclude(*\A\B, 1;2) with valNew 2 excludes the panels at A\B, and with 3 includes them.
        /// A path without * throws NotImplementedException.
        /// </summary>
        private void runEventExclude(string s, string valNew) {
            int index = s.IndexOf("(");
            s = s.Substring(index);
            s = s.Trim(" )(".ToCharArray());
            string[] sarr = s.Split(new char[] { ',' });
            List<PanelLight> plArr;
            if (sarr[0].Trim().StartsWith("*")) {//родитель указан относительный*\path*\
                string[] sarr2 = sarr[0].Trim().Split(new char[] { '\\' });
                List<string> sarr3 = new List<string>(sarr2);
                sarr3.RemoveAt(0);
                string res1 = string.Join("\\", sarr3);
                plArr = hierarMain.Light.getPanelsByXPathFull(res1);
                 
            } else {
                throw new NotImplementedException();
            }
            
            string ss2 = sarr[1];
            string[] sarr2A = ss2.Split(new char[] { ';' });
            List<string> list0 = sarr2A.Select(a => a.Trim()).ToList();
            bool b1 = list0.Contains(valNew);

            for (int i=0; i<plArr.Count; i++) {
                plArr[i].Excluded = b1;
            }
        }

        /// <summary>
        /// Returns the text from the first [ with spaces and square brackets trimmed from both
        /// ends, so ref[exclude(...)] gives exclude(...). The input must contain [, since IndexOf
        /// returning -1 would make Substring throw.
        /// </summary>
        private string getSquareInner(string s) {
            int index = s.IndexOf("[");
            s = s.Substring(index);
            s = s.Trim(" []".ToCharArray());
            return s;
        }

        public bool IsNewCorr {
            get;
            set;
        }
        public bool isCloning { get; set; }


        /// <summary>
        /// Clears the fields that a reference button fills. For a RefButton, a Descr starting with
        /// invoke: or invoke2: calls a method of this form, named after the same prefix in RefText,
        /// through reflection, either with no arguments or with the button. A missing RefText or
        /// method is reported, and nothing else happens. Otherwise, a RefText with parentheses
        /// lists the fields to clear. For other buttons, the text box RefText is used. Custom
        /// plugin clearing runs last when the reference text contains custom:.
        /// </summary>
        public override void clearMultyFields(Button butt, PanelNabivalka nabi, TextBox1 t)       {
            string qt = null;
            if (butt is RefButton) {
                RefButton rb = butt as RefButton;

                if (!(rb.Descr == null) && rb.Descr.Trim().StartsWith("invoke:")) {
                    if (!(rb.RefText != null && rb.RefText.Trim().Length != 0) || !rb.RefText.StartsWith("invoke:")) {
                        engineLib.tell("Для кнопки задан метод invoke в Descr, но не задан в RefText для очистки полей");
                        return;
                    }
                    string methodName2 = rb.RefText.Substring("invoke:".Length);
                    // GetMethod with only a name finds public methods; a name shared by several
                    // overloads makes it throw AmbiguousMatchException.
                    MethodInfo method = GetType().GetMethod(methodName2);
                    if (method != null) {
                        method.Invoke(this, null);
                    } else {
                        engineLib.tell("Не найден метод " + methodName2);
                    }
                    return;

                }
                if (!(rb.Descr == null) && rb.Descr.Trim().StartsWith("invoke2:")) {
                    if (!(rb.RefText != null && rb.RefText.Trim().Length != 0) || !rb.RefText.StartsWith("invoke2:")) {
                        engineLib.tell("Для кнопки задан метод invoke2 в Descr, но не задан в RefText для очистки полей");
                        return;
                    }
                    string methodName2 = rb.RefText.Substring("invoke2:".Length);
                    MethodInfo method = GetType().GetMethod(methodName2);
                    if (method != null) {
                        method.Invoke(this, new object[] { rb });
                    } else {
                        engineLib.tell("Не найден метод " + methodName2);
                    }
                    return;
                }
                string s11 = rb.RefText.Trim();
                qt = s11;
                // Reference texts without "(" have no field list and go to
                // base.clearMultyFields.
                if (s11.Contains("(")) {
                    // The list is the text between the first ( and the final character, which is
                    // dropped as the closing ). Optional OBJECT_MODE and ? markers at its start
                    // are removed; commas separate entries and | separates alternatives within one
                    // entry. Example: ref(OBJECT_MODE?a=1,b|c) yields the paths a, b and c.
                    string s314 = s11.Substring(s11.IndexOf("("));
                    s314 = s314.Substring(1, s314.Length - 2).Trim();
                    if (s314.StartsWith("OBJECT_MODE")) {
                        s314 = s314.Substring("OBJECT_MODE".Length);
                    }
                    if (s314.StartsWith("?")) {
                        s314 = s314.Substring(1);
                    }
                    string[] sarr2 = s314.Split(new char[] { ',' });
                    var parents = CommonHelper.getAncestors(butt as DependencyObject);
                    foreach (var item in sarr2) {
                        string ze = item.Trim();
                        string[] boo;
                        if (ze.Contains("|")) {
                            boo = ze.Split(new char[] { '|' });
                        }
                        else {
                            boo = new string[] { ze };
                        }
                        foreach (string ze22 in boo) {

                            // Only the part before = is used: it is a path resolved relative to
                            // the button's ancestors. An editable element found there gets empty
                            // text, and other elements are left alone.
                            string[] item2 = ze22.Split(new char[] { '=' });
                            string xpath; 
                            PanelMul parent = PanelMul.getParentByPoints(butt, parents, item2[0], out xpath);
                            var obj = parent.getElementByXpath(xpath, this);

                            if (obj is IEditableAtrib) {
                                (obj as IEditableAtrib).setText("");

                            }
                        }
                    }

                } else
                    base.clearMultyFields(rb, nabi, t);
            } else if(butt != null) {
                // For a plain button, only the text box's reference text is taken, for the custom
                // plugin check below.
                qt = t.RefText;
                if (qt != null) qt = qt.Trim();
            }
            // The invoke branches have already returned, so custom plugins are reached only from
            // the field list, base and plain button paths.
            if(qt != null && qt.Contains("custom:")) {
                RefPluginGeneric pl1 = engineLib.getCustomRefPlugin(qt, this);
                if(pl1 != null) pl1.clearMultiFields(this, butt);
            }
        }

        public virtual void saveCurrentPage1() {
            this.saveCurrentSpravka();
        }

        /// <summary>
        /// Maps the formula's attributes for atr, using the last entry of its parent list as the
        /// tab, and returns the first mapped attribute, or null when the map is empty.
        /// </summary>
        public PanelAtrib getAtribFromFormula(string form, PanelAtrib atr) {
            CalcedUni r = new CalcedUni(this.getAbn());
            List<PanelLight> list = atr.getAllParents();//не совсем понятно почему нужно передавать vkl
            PanelLight vkl = list.Last();
            PanelError error;
            var dict1 = r.getMapAtribsExt(form, atr, vkl, this, out error);
            if (dict1.Count > 0) return dict1.First().Value;
            return null;
        }

        /// <summary>
        /// Opens the formula in calc mode with minus wrapping turned off and returns the resulting
        /// text.
        /// </summary>
        internal string getValueFromFormula(string form, PanelAtrib atr) {
            CalcedUni r = new CalcedUni(this.getAbn());
            r.WrapMinus = false;
            List<PanelLight> list = atr.getAllParents();//не совсем понятно почему нужно передавать vkl
            PanelLight vkl = list.Last();
            PanelError error = r.getOpenFormula(this, atr, form, vkl, CalcType2018.calc);
            return r.OpenFormula;
        }

        /// <summary>
        /// Collects the tab lights whose hierarchy node names an ExtraFile.
        /// </summary>
        public List<PanelLight> getPrintCandidates() {

            List<PanelLight> list = new List<PanelLight>();
            this.procVkladkas(false, p => {
                if (!string.IsNullOrWhiteSpace(p.ParentHierar.ExtraFile)) list.Add(p);
            });
            return list;
        }

        public override string[] filterRef(string[] sarr1, TextBox1 cbr) {
            if (string.IsNullOrWhiteSpace(cbr.RefText)) return base.filterRef(sarr1, cbr);
            if(!cbr.RefText.Contains("@")) return base.filterRef(sarr1, cbr);
            string s1 = (cbr.RefText.Split(new char[] { '@' })).Last();
            if(s1 == "period") {
                string tos = this.FormInfo.PeriodOnForm.Period.Name;
                string[] sarr2 = sarr1.Where(a => a.EndsWith("@" + tos) || a.EndsWith("@any")).Select(a => a.Substring(0, a.LastIndexOf("@"))).ToArray();
                return sarr2;
            } else {
                throw new NotImplementedException("для фильтра " + s1);
            }
        }

        /// <summary>
        /// AbonentOnly ul accepts only abonents for which isUl is true, and fl only those for which
        /// it is false; null or any other value defers to the base check.
        /// </summary>
        public override bool IsGoodAbonentType(Abonent a) {
            if (this.FormInfo.ProcInfo.AbonentOnly != null) {
                bool isu = this.FormInfo.ProcInfo.AbonentOnly == "ul" || this.FormInfo.ProcInfo.AbonentOnly == "fl" ;
                if(!isu) return base.IsGoodAbonentType(a);
                bool b2 = this.FormInfo.ProcInfo.AbonentOnly == "ul" && a.isUl() || this.FormInfo.ProcInfo.AbonentOnly == "fl" && !a.isUl();
                
                return b2;
            }
            return base.IsGoodAbonentType(a);
        }

        public override bool isPanelCanBeClone(PanelMul p) {
            return !p.IsCopyDisable;
        }
        public virtual void sortSubRazdels() { }

        public bool isAllGoodBeforeImport2018(XmlDocument doc, XmlDocument docTemplate) {
            XmlAttribute nbo = docTemplate.DocumentElement.Attributes["nbo"];
            bool b2 = nbo != null && nbo.Value.ToLower() == "true";
            if (b2) {
                XmlNode un = doc.DocumentElement.SelectSingleNode("Документ");
                if (un != null && un.Attributes["Период"] != null) {
                    XmlNode pathToStruct = docTemplate.DocumentElement.SelectSingleNode("editor2/elem[@tag='Файл']/elem[@tag='Документ']");
                    string guid0 = pathToStruct.Attributes["guid"].Value;
                    XmlNode fake = docTemplate.DocumentElement.SelectSingleNode(string.Format("tabs/tab[@guid='{0}']/GridSplittered2", guid0));
                    // The Документ tab layout, found by the guid of its structure element, is
                    // loaded into a PanelLight of its own only to read the Период attribute's
                    // RefText.
                    PanelLight r = new PanelLight(this);
                    r.loadStructureCuTemplate(fake);
                    PanelAtrib attr = r.getAtribByTagname("Период");
                    if (attr != null) {
                        string refText = attr.RefText;
                        string refName = refText;
                        // The reference list name is the part before @, while the full text with
                        // its filter stays on the fake text box.
                        if (refText.Contains("@")) refName = refText.Split(new char[] { '@' }).First();
                        
                        XmlNodeList nodes1 = docTemplate.DocumentElement.SelectNodes("refs/ref[@name='" + refName + "']/item");
                        List<string> lstOfNodes = new List<string>();
                        foreach (XmlNode item in nodes1) {
                            lstOfNodes.Add(item.InnerText);
                        }
                        string[] sarr = lstOfNodes.ToArray();
                        TextBox1 fakeTextBox = new TextBox1();
                        fakeTextBox.RefText = refText;
                        var sarr1 = this.filterRef(sarr, fakeTextBox);

                        if (sarr1.Length > 0) {//если например периоды по ссылке не собрались, как для самсии, где периоды внешней подписью
                            // Codes are the text before the first -, so an item 21 - first quarter
                            // gives code 21.
                            var listCodes = sarr1.Select(a => a.Split(new char[] { '-' }).First().Trim()).ToList();
                            string val = un.Attributes["Период"].Value;
                            string year = XmlUtils.ReadAttr(un, "ОтчетГод").Trim();
                            string yearREal = this.FormInfo.PeriodOnForm.Year.ToString();

                            if (!listCodes.Contains(val) || yearREal != year) { //если нет такого периода в списке, предлагаемом на форме 
                                // A four-character year gets the г. suffix for the message only.
                                if (year != null && year.Length == 4) year = year + "г.";
                                var name1 = engineLib.getReadableXmlPer(val);
                                string nameReal = "неизвестный: код " + val;
                                if (name1 != null) nameReal = name1;
                                nameReal += " " + year;//используем текстовое представление периода из дерагдиктора
                                bool isAsk = engineLib.ask($"В импортируемом документе период ({nameReal}) не совпадает с текущим. Загрузить документ с автоматической корректировкой периода?");
                                if (isAsk) {
                                    un.Attributes["Период"].Value = listCodes.First();
                                } else {
                                    return false;
                                }
                            }

                        }
                        

                    }
                }
            }
            return true;
        }

        protected override void setRefButtEnability(TextBox1 tb1, Button b) {
            base.setRefButtEnability(tb1, b);
        }

        public virtual void beforeLightSubPanelsWrite(PanelLight panelLight, System.Xml.XmlTextWriter w, bool isdb) { }

        /// <summary>
        /// Applies tab indices to the current PanelMul's content, cast to Grid; a child that is not
        /// a Grid is passed on as null.
        /// </summary>
        internal void setTabIndicesHierar() {
            PanelMul mul = this.getCurrentPanelMul();
            Grid grid = mul.Child as Grid;
            this.setTabIndicesToGrid(grid);
        }

        public bool IsReadOnly {
            get  {
                return isReadOnly;
            }
        }

        /// <summary>
        /// Only sets isReadOnly; nothing here clears it again.
        /// </summary>
        public void setReadOnlyMode() {
            this.isReadOnly = true;
        }

        /// <summary>
        /// Records an error of type error for the panel.
        /// </summary>
        protected void addErrorHierar(List<PanelError> res, string textOfError, PanelLight pl) {
            this.addErrorHierar(res, textOfError, pl, ErrorType.error);

        }

        protected void addErrorHierar(List<PanelError> res, string textOfError, PanelLight pl, ErrorType ee) {
            PanelError pe = new PanelError(textOfError, pl, ee);
            res.Add(pe);
        }

        /// <summary>
        /// Adds an error whose text is the description taken from the check's formula. A true
        /// typeError flag from getCheckDescr1 marks the entry as not an error.
        /// </summary>
        protected PanelError addErrorHierarObjectsWithInnerDescr(List<PanelError> res, CheckInfo pa1) {
            bool typeError;
            var descr = CalcedItem2.getCheckDescr1(pa1.formula, out typeError);
            var p2 = this.addErrorHierarObjects(res, pa1.pl, pa1.atrib, descr);
            p2.setErrorTypeAsError(!typeError);
            return p2;
        }
    }
}
