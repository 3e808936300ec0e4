/*
 * Builds a tabbed form editor from an XML template and turns it into a Файл/Документ XML file.
 * Each "tabs/tab" node becomes a radio button in a horizontal strip. The button's Tag holds a
 * PanelLight with that section's data, and the right-hand grid shows one section at a time as an
 * editable PanelMul. Before any switch, check or write, saveCurrentSpravka copies the shown
 * PanelMul back into the current radio's Tag. curRazdelIndex and the strip order are shared state
 * for navigation, error indices and import. init must run before setNabivalka, because
 * setNabivalka shows the first section. control and calc run dependencies, checks, schematron
 * rules and formula evaluation, and return PanelError lists.
 */
using CommonLib;
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor.shematron;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.nabivalka.shematron;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;
using Thickness = System.Windows.Thickness;
using Path = System.Windows.Shapes.Path;

namespace WpfFormsLib.forms {
    /// <summary>
    /// Abstract base for the form. Subclasses supply getFilePrefix and may override the virtual
    /// hooks. Those hooks run before writing, for each section before it is written, after adding a
    /// section, and during dependency and manual checks.
    /// </summary>
    public abstract class proc2018_generic : FormProcGeneric, IProc2018 {

        /// <summary>
        /// Generated once in the constructor. Every file id built by this instance ends with the
        /// same GUID, while a new instance gets a different one.
        /// </summary>
        string guid;
        protected XmlNodeList tabsOfCu;
        /// <summary>
        /// The position of a radio in this strip is the section index. curRazdelIndex,
        /// procVkladkas, PanelError.Index and navigateToError all use it.
        /// </summary>
        StackPanel stackRazdels;
        protected const string TAG_NPUL = "НПЮЛ";        
        /// <summary>
        /// After addClearSpravka, the shown PanelMul is at Children[0]. saveCurrentSpravka and
        /// navigateToError read it from there.
        /// </summary>
        Grid gridRight;
        DockPanel2018 dock;

        protected abstract string getFilePrefix();

        public proc2018_generic() {
            guid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// -1 means no section has been shown yet. saveCurrentSpravka, getCurPanelLight and
        /// visualize then do nothing.
        /// </summary>
        int curRazdelIndex = -1;
        string taxCodeSecond = "";
        /// <summary>
        /// Set by xmlLoadFromDoc and applied once by setNabivalka, which then clears it.
        /// </summary>
        bool needModyAfterLoad = false;

        /// <summary>
        /// Marks the attribute as required exactly when the other attribute's value equals v1.
        /// </summary>
        protected void setReqToAtribManual(PanelLight p, string atrName, string valFromAtr, string v1) {
            setReqToAtribManual(p, atrName, valFromAtr, v1, false);
        }

        /// <summary>
        /// With isNot, the attribute is required when the checked value is non-blank and differs
        /// from v1. With v1 = "1": the value "2" makes it required, while "" or "1" does not.
        /// Without isNot, only the value "1" does. The attribute named atrName must exist in the
        /// panel.
        /// </summary>
        protected void setReqToAtribManual(PanelLight p, string atrName, string atrNameToCheck, string v1, bool isNot) {
            var a = p.getAtribByTagname(atrName);
            var s = p.getAtribValueByTagname(atrNameToCheck);
            if (isNot) {
                a.Required = !string.IsNullOrWhiteSpace(s) && s != v1;
            }
            else
                a.Required = s == v1;
        }

        /// <summary>
        /// initLegacy builds the layout and all sections first. List names, references and
        /// schematron rules are then loaded from the same template document.
        /// </summary>
        public override void init(XmlDocument doc) {
            initLegacy(doc);

            this.loadListNameLocal();
            this.loadReferencesPure();
            shematronHelper.load(doc);
        }

        /// <summary>
        /// readStyles fills tab1's resources before they are published as the shared resDic.
        /// Sections are added before setAbonentInfo, because setAbonentInfo writes into the first
        /// section.
        /// </summary>
        void initLegacy(XmlDocument doc) {
            tab1 = new TabControl();
            readStyles(doc);
            FormProcGeneric.resDic = tab1.Resources;
            doc1 = doc;
            IsDatabaseSaveLoad = false;

            dock = new DockPanel2018();
            var r = getUpperContentPanel();
            dock.Children.Add(r);
            DockPanel.SetDock(r, Dock.Top);

            var rTwo = getTwoSidedPanel();
            dock.Children.Add(rTwo);

            addVkladkas();
            setAbonentInfo();
        }

        /// <summary>
        /// Puts every section's PanelLight, in strip order, under a "Дакумент" panel inside a root
        /// "Фойл" panel.
        /// </summary>
        PanelLight createFullDocumentStructure() {
            var pl = new PanelLight(this) { TagName = "Фойл" };
            var document = new PanelLight(this) { TagName = "Дакумент" };

            procVkladkas((p, rb, i) => {
                document.addPanel(p);
            });

            pl.addPanel(document);
            return pl;
        }

        /// <summary>
        /// Adds one radio per template tab, in document order, so section indices follow the
        /// template order.
        /// </summary>
        void addVkladkas() {
            createMapWithTextBlockLabels();
            tabsOfCu = doc1.DocumentElement.SelectNodes("tabs/tab");
            foreach (XmlNode tab in tabsOfCu) {
                var rb = getNewRadio(tab);
                stackRazdels.Children.Add(rb);
            }
        }

        RadioButton getNewRadio(XmlNode tab) {
            return getNewRadio(tab, null);
        }

        /// <summary>
        /// The radio content is a WrapPanel with the label TextBlock first and the excluded icon
        /// second. getTitleOfRadio and getImageFromRadio depend on that order. text1, when given,
        /// replaces the tab's "text" attribute. The Tag gets a fresh PanelLight loaded from the
        /// tab's GridSplittered2 node, and that node is kept so that razdelAddInner can later build
        /// new sections from its parent tab.
        /// </summary>
        RadioButton getNewRadio(XmlNode tab,
            string text1
        ) {
            // The tab node must carry a "text" attribute; without it this line throws.
            var text = tab.Attributes["text"].Value;
            if (text1 != null)
                text = text1;
            var rb = new RadioButton();

            var icon = PanelNabivalka.getImagePng("agt_action_fail");
            icon.Width = 15;
            icon.Height = 15;
            icon.Visibility = Visibility.Collapsed;
            icon.Margin = new Thickness(3, 0, 0, 0);

            var w = new WrapPanel();
            w.Children.Add(new TextBlock { Text = text });
            w.Children.Add(icon);
            rb.Content = w;
            var template2 = engineLib.getResource("radio_tab");
            rb.Template = template2 as ControlTemplate;
            rb.Click += person_Click;
            var pl = new PanelLight(this);

            var node = tab.SelectSingleNode("GridSplittered2");
            pl.loadStructureCuTemplate(node);
            // The icon starts visible only when the template marks the section as excluded.
            if (pl.Excluded) icon.Visibility = Visibility.Visible;
            rb.Tag = pl;
            pl.setCUnode(node);

            return rb;
        }

        /// <summary>
        /// The strip must hold at least one section here. person_Click restores the modification
        /// state from before the switch. After that, the flag left by xmlLoadFromDoc is applied, so
        /// an import from a file shows as modified.
        /// </summary>
        public override void setNabivalka(PanelNabivalka n) {
            base.setNabivalka(n);
            person_Click(stackRazdels.Children[0] as RadioButton, null);
            nabi.setMody(this.needModyAfterLoad);
            this.needModyAfterLoad = false;
        }

        /// <summary>
        /// Column 0 (star width) holds the scrollable strip under a bottom border line. Column 1
        /// (auto width) holds the navigation buttons.
        /// </summary>
        FrameworkElement getUpperContentPanel() {
            var sc = new ScrollViewer();
            // No scroll bars are shown. The strip scrolls only through BringIntoView when a
            // section is activated.
            sc.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            sc.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;

            stackRazdels = new StackPanel();
            stackRazdels.Orientation = Orientation.Horizontal;
            sc.Content = stackRazdels;

            var gr = new Grid();
            gr.ColumnDefinitions.Add(new ColumnDefinition());
            gr.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

            gr.RowDefinitions.Add(new RowDefinition());
            gr.RowDefinitions.Add(new RowDefinition());


            var bd = new Border();
            bd.BorderBrush = Brushes.Black;
            bd.BorderThickness = new Thickness(0, 0, 0, 1);
            gr.Children.Add(bd);


            gr.Children.Add(sc);

            WrapPanel w = new WrapPanel();
            Grid.SetColumn(w, 1);

            addNavigationButtons(w);
            gr.Children.Add(w);

            return gr;
        }

        /// <summary>
        /// Each handler first saves the shown section into its radio, then unchecks the old radio,
        /// moves curRazdelIndex and activates the new one. Back and forward stop at the ends
        /// instead of wrapping. Start and end jump straight to index 0 or Count - 1.
        /// </summary>
        void addNavigationButtons(Panel w) {
            Button btnStart = new Button { Content = getPathForNavigateButton("ArrowHomePath", wide: true), ToolTip = "В начало" };
            btnStart.Click += (s, e) => {
                if (stackRazdels.Children.Count == 0) return;

                // Saving must come before the index changes, otherwise the edits would be stored
                // in the wrong radio's Tag.
                saveCurrentSpravka();
                (stackRazdels.Children[curRazdelIndex] as RadioButton).IsChecked = false;
                curRazdelIndex = 0;
                var rb1 = stackRazdels.Children[curRazdelIndex] as RadioButton;
                activatePersonByRadio(rb1);
            };
            w.Children.Add(btnStart);

            Button btnLeft = new Button { Content = getPathForNavigateButton("ArrowLeftPath"), ToolTip = "Назад" };
            btnLeft.Click += (s, e) => {
                if (stackRazdels.Children.Count == 0) return;

                if (curRazdelIndex == 0) return;

                saveCurrentSpravka();
                (stackRazdels.Children[curRazdelIndex] as RadioButton).IsChecked = false;
                curRazdelIndex--;
                var rb1 = stackRazdels.Children[curRazdelIndex] as RadioButton;
                activatePersonByRadio(rb1);
            };
            w.Children.Add(btnLeft);

            Button btnRight = new Button { Content = getPathForNavigateButton("ArrowRightPath"), ToolTip = "Вперед" };
            btnRight.Click += (s, e) => {
                if (stackRazdels.Children.Count == 0) return;

                if (curRazdelIndex == stackRazdels.Children.Count - 1) return;

                saveCurrentSpravka();
                (stackRazdels.Children[curRazdelIndex] as RadioButton).IsChecked = false;
                curRazdelIndex++;
                var rb1 = stackRazdels.Children[curRazdelIndex] as RadioButton;
                activatePersonByRadio(rb1);
            };
            w.Children.Add(btnRight);

            Button btnEnd = new Button { Content = getPathForNavigateButton("ArrowEndPath", wide: true), ToolTip = "В конец" };
            btnEnd.Click += (s, e) => {
                if (stackRazdels.Children.Count == 0) return;

                saveCurrentSpravka();
                (stackRazdels.Children[curRazdelIndex] as RadioButton).IsChecked = false;
                curRazdelIndex = stackRazdels.Children.Count - 1;
                var rb1 = stackRazdels.Children[curRazdelIndex] as RadioButton;
                activatePersonByRadio(rb1);
            };
            w.Children.Add(btnEnd);

            Button btnNavigate = new Button { Content = getPathForNavigateButton("menuLines") };
            btnNavigate.Click += navigateMenu_Click;
            w.Children.Add(btnNavigate);
        }

        /// <summary>
        /// Rebuilds a PanelLight from the shown PanelMul and replaces the radio's Tag with it.
        /// After every save the Tag is a new object, so a PanelLight reference held from earlier no
        /// longer reflects the form.
        /// </summary>
        void saveCurrentSpravka() {
            if (curRazdelIndex == -1) return; //приходится вызывать при загрузке, а там пока нет разделов

            var pm = gridRight.Children[0] as PanelMul;
            reloadRefsOfPanels(pm);
            var pl = pm.getPanelLight(this);
            (stackRazdels.Children[curRazdelIndex] as RadioButton).Tag = pl;
        }

        /// <summary>
        /// If the form was unmodified before the click, it is reset to unmodified afterwards, so
        /// merely switching sections never marks the form as changed.
        /// </summary>
        void person_Click(object sender, RoutedEventArgs e) {
            var nm = nabi.IsMody;
            saveCurrentSpravka();
            RadioButton rb = sender as RadioButton;
            activatePersonByRadio(rb);
            if (!nm) nabi.setMody(false);
        }

        /// <summary>
        /// The index is looked up from the radio's position, so it stays correct after sections are
        /// inserted or removed.
        /// </summary>
        void activatePersonByRadio(RadioButton rb) {
            rb.BringIntoView();
            rb.IsChecked = true;
            curRazdelIndex = stackRazdels.Children.IndexOf(rb);
            visualize();
        }

        PanelLight getCurPanelLight() {
            if (curRazdelIndex == -1) return null;
            return (stackRazdels.Children[curRazdelIndex] as RadioButton).Tag as PanelLight;
        }

        /// <summary>
        /// Builds the shown panel fresh from the current section's template node. A template with a
        /// blank tag is given "1" while it builds, and the resulting PanelMul's tag is then set
        /// back to null, so an untagged section stays untagged. The right grid is cleared first, so
        /// it never holds more than this one panel.
        /// </summary>
        PanelMul addClearSpravka() {
            GridSplittered2 pl = new GridSplittered2();

            PanelLight activePL = getCurPanelLight();
            pl.initFromXml(activePL.getCUnode());
            bool pnc = false;
            if (string.IsNullOrWhiteSpace(pl.TagName)) {
                pnc = true;
                pl.TagName = "1";
            }

            var m = pl.getElement(this);
            var pm = m as PanelMul;

            if (pnc) {
                pm.TagName = null;
            }

            gridRight.Children.Clear();
            gridRight.Children.Add(pm);
            return pm;
        }

        List<PanelLight> getAllPanelsLight() {
            var l = new List<PanelLight>();

            procVkladkas((p, r, i) => {
                l.Add(p);
            });

            return l;
        }


        /// <summary>
        /// Recomputes dependencies for every section, excluded ones included. The returned list is
        /// always empty.
        /// </summary>
        public override List<ErrorItem> runThruPanels() {

            procVkladkas((p, rb, i) => {
                makeDepends(p, i);
            });

            return new List<ErrorItem>();
        }



        protected void addError2018(List<PanelError> res, int index, string txt) {
            addError2018(res, index, txt, null);
        }

        /// <summary>
        /// Returns the first PanelAtrib in the array, or null when there is none.
        /// </summary>
        PanelAtrib findAtribInArray(object[] arr) {
            for (int i = 0; i < arr.Length; i++) {
                if (arr[i] is PanelAtrib) return arr[i] as PanelAtrib;
            }
            return null;
        }

        /// <summary>
        /// The first PanelAtrib among the objects gives the error its Path, which navigateToError
        /// uses to focus the field. index must be a valid strip position, because the section title
        /// is read from that radio.
        /// </summary>
        protected void addError2018(List<PanelError> res, int index, string txt, params object[] oarr) {
            var pe = new PanelError();
            pe.Text = txt;
            pe.Index = index;
            if (oarr != null) {
                var pa = findAtribInArray(oarr);
                if (pa != null) pe.Path = pa.getPath();
                pe.addObjects(oarr);
            }
            var rb = stackRazdels.Children[index] as RadioButton;
            pe.RazdelName = getTitleOfRadio(rb);
            res.Add(pe);
        }

        public override List<ImportCheckItem> checkImportingFormat(XmlDocument doc) {
            var lst = new List<ImportCheckItem>();
            return lst;
        }

        /// <summary>
        /// Looks under Документ/СвНП and prefers the TAG_NPUL child, falling back to TAG_NPFL. It
        /// returns null when neither exists. If Документ or СвНП is missing, SelectSingleNode
        /// yields null and the next call throws.
        /// </summary>
        XmlNode getNodeNpUl(XmlDocument doc) {
            var root = doc.DocumentElement.SelectSingleNode("Документ");
            var node = root.SelectSingleNode("СвНП");

            var n2 = node.SelectSingleNode(TAG_NPUL);
            if (n2 != null) {
                return n2;
            }
            else {
                n2 = node.SelectSingleNode(TAG_NPFL);
                return n2;
            }
        }

        protected virtual string getInnFlAtribName() {
            return "ИННФЛ";
        }

        protected virtual string readInnFlFromNPFLnode(XmlNode nodeNP) {
            var s = getInnFlAtribName();
            var b = XmlUtils.ReadAttr(nodeNP, s);
            return b;
        }

        protected virtual string TAG_NPFL {
            get { return "НПФЛ"; }
        }

        /// <summary>
        /// For a legal entity it reads ИННЮЛ, КПП and НаимОрг. For an individual it reads the INN
        /// through the overridable attribute name, and the ФИО parts only when an ФИО node exists.
        /// A file with neither node raises an exception with a message.
        /// </summary>
        protected Abonent getAbonent(XmlDocument doc) {
            var a = new Abonent();
            var node = getNodeNpUl(doc);
            if (node == null) throw new Exception("Не найден подходящий узел для загрузки данных абонента");
            if (node.Name == TAG_NPUL) {
                a.Inn = XmlUtils.ReadAttr(node, "ИННЮЛ");
                a.Kpp = XmlUtils.ReadAttr(node, "КПП");
                a.NaimOrg = XmlUtils.ReadAttr(node, "НаимОрг");
            }
            else if (node.Name == TAG_NPFL) {
                a.Inn = readInnFlFromNPFLnode(node);
                var fioNode = node.SelectSingleNode("ФИО");
                if (fioNode != null) {
                    var fam = XmlUtils.ReadAttr(fioNode, "Фамилия", false);
                    var im = XmlUtils.ReadAttr(fioNode, "Имя", false);
                    var otch = XmlUtils.ReadAttr(fioNode, "Отчество", false);
                    a.setFio(fam, im, otch);
                }
            }
            else throw new Exception("Неизвестный тег: " + node.Name);
            return a;
        }

        public override Abonent readAbonentDataFromXml(XmlDocument doc) {
            Abonent a = getAbonent(doc);
            return a;
        }

        /// <summary>
        /// Passes each section's PanelLight, its radio and its index in strip order. Count is
        /// re-read on each pass.
        /// </summary>
        protected void procVkladkas(Action<PanelLight, RadioButton, int> act) {
            for (int i = 0; i < stackRazdels.Children.Count; i++) {

                var rb = stackRazdels.Children[i] as RadioButton;
                var s = rb.Tag as PanelLight;
                act(s, rb, i);
            }
        }

        /// <summary>
        /// With a prefix of "ABC", this gives "ABC*.xml|ABC*.xml", where the same pattern serves as
        /// both label and filter.
        /// </summary>
        public override string getFilterForImportFile(Abonent abn1) {
            var s1 = getFilePrefix() + "*.xml";
            return s1 + "|" + s1;
        }

        protected virtual void createResBefore() {

        }

        /// <summary>
        /// Falls back to "X.XX" when the form version is blank.
        /// </summary>
        string getVersForm2018() {
            var versForm = FormInfo.ProcInfo.Version;
            if (string.IsNullOrWhiteSpace(versForm)) return "X.XX";
            else return versForm;
        }

        string getInnFromTitle() {
            var docTitle = getFirstPanel().getPanelOwnByTagName("СвНП");
            var npUl = docTitle.getPanelOwnByTagName(TAG_NPUL);
            var innUl = npUl.getAtribValueByTagname("ИННЮЛ");
            return innUl;
        }

        public string getInn() {
            var innUl = getInnFromTitle();
            // When abn.isUP is set, the representative's INN replaces the one on the title
            // section.
            if (abn.isUP) {
                innUl = abn.PredstInn;
            }
            return innUl;
        }

        string getKppFromForm() {
            var docTitle = getFirstPanel().getPanelOwnByTagName("СвНП");
            var npUl = docTitle.getPanelOwnByTagName(TAG_NPUL);
            var kppUl = npUl.getAtribValueByTagname("КПП");
            return kppUl;
        }

        public string getKpp() {
            var kppUl = getKppFromForm();
            // For a representative, PredstKpp is used, and it is blanked when the representative
            // is not a legal entity.
            if (abn.isUP) {
                kppUl = abn.PredstKpp;
                if (!abn.isPredstUL) kppUl = "";
            }
            return kppUl;
        }

        string getTaxcodeFromTitul() {
            var kod = getFirstPanel().getAtribValueByTagname("КодНО");
            return kod;
        }

        /// <summary>
        /// taxcode1 is the title's КодНО when the abonent uses the same code for both, otherwise
        /// abn.Taxcode1. INN and KPP are joined without a separator. With prefix "P", codes "11"
        /// and "22", INN "123" and KPP "456", the result is
        /// "P_11_22_123456_&lt;yyyyMMdd&gt;_&lt;guid&gt;".
        /// </summary>
        string getIdFile2018() {
            string innUl = getInn();
            string kppUl = getKpp();

            string taxcode1;
            string taxcode2 = getTaxcodeFromTitul();
            if (abn.IsSameTaxcode) {
                taxcode1 = taxcode2;
            }
            else taxcode1 = abn.Taxcode1;

            var idFile = string.Format("{0}_{1}_{2}_{3}{4}_{5}_{6}",
                getFilePrefix(),
                taxcode1,
                taxcode2,
                innUl,
                kppUl,
                DateTime.Now.ToString("yyyyMMdd"),
                guid);
            return idFile;
        }

        public override string getFilename() {
            return getIdFile2018() + ".xml";
        }

        /// <summary>
        /// getIdFile2018 is evaluated again here. ИдФайл and getFilename agree only while the date
        /// part stays the same.
        /// </summary>
        protected virtual void writeFileAtribs2018(XmlTextWriter w) {
            w.WriteAttributeString("ВерсФорм", getVersForm2018());
            w.WriteAttributeString("ВерсПрог", getVersProg());
            w.WriteAttributeString("ИдФайл",  getIdFile2018());
        }

        protected virtual void writeDocAtribs2018(XmlTextWriter w) {

        }

        /// <summary>
        /// The shown section is saved first, then the subclass hook runs, then dependencies are
        /// recomputed, and only then is XML written. Excluded sections are left out. The nesting is
        /// Файл, then Документ, then the optional main tag, then each section.
        /// </summary>
        public override void createRes1(Stream targetStream, bool needReturnToCB) {
            saveCurrentSpravka();
            createResBefore();
            runThruPanels();

            using (XmlTextWriter w = new XmlTextWriter(targetStream, getEncoding())) {
                w.Formatting = Formatting.Indented;
                w.Indentation = 5;
                w.IndentChar = ' ';
                w.WriteStartDocument();

                // Пишем корневой элемент Файл
                w.WriteStartElement("Файл");
                
                writeFileAtribs2018(w);

                w.WriteStartElement("Документ");
                writeDocAtribs2018(w);



                // isNeedMainTag is asked twice, and both answers must match, or the opening and
                // closing elements will not pair up.
                if (isNeedMainTag()) {
                    var mainTag = getMainTagName2018();
                    w.WriteStartElement(mainTag);
                }

                procVkladkas((p, r, i) => {
                    if (p.Excluded)
                        return;
                    processVkladkaBeforeWrite(p);
                    p.writeToStream(w, IsDatabaseSaveLoad);
                });

                if (isNeedMainTag()) {
                    w.WriteEndElement(); //закрываем основной элемент
                }

                // These close Документ and then Файл.
                w.WriteEndElement(); //1
                w.WriteEndElement(); //2

                w.WriteEndDocument();
                w.Flush();
                w.Close();
            }
        }

        protected virtual void processVkladkaBeforeWrite(PanelLight p) {

        }

        /// <summary>
        /// Rebuilds the right panel from the current section and sets the section buttons from its
        /// flags. Handlers are attached, the panel's values are loaded, inner elements are set up,
        /// and barcodes and tab order are added. Any exception is shown to the user and null is
        /// returned.
        /// </summary>
        PanelMul visualize() {
            try {
                if (curRazdelIndex == -1) return null;

                var pm = addClearSpravka();
                dock.setPanelMul(pm);

                var pl = getCurPanelLight();
                nabi.setEnableRazdelCopy(pl.IsClonable);
                nabi.setEnableRazdelAdd(pl.IsClonable);
                nabi.setEnableRazdelDelete(pl.IsClonable && this.isPanelNotLast(pl));
                nabi.setRazdelExcludeButtPressed(pl.Excluded);
                nabi.setRazdelExcludeButtVisible(pl.IsExcludable);

                // Block-level buttons are disabled whenever a whole section is shown.
                nabi.setEnableBlockAdd(false);
                nabi.setEnableBlockCopy(false);
                nabi.setEnableBlockDelete(false);
                nabi.setEnableBlockDisable(false);

                setHandlers(pm);

                pm.initFromPanelLight(pl, this);

                // Text boxes get their handlers and lose any red error mark. Nested PanelMuls are
                // unhighlighted and get the header click handler.
                processElements(pm, (u) => {
                    if (u is TextBox1) {
                        setHandlersTextBox(u as TextBox1);

                        var te = u as TextBox1;
                        te.clearRed();
                    }
                    if (u is PanelMul) {
                        (u as PanelMul).highlight(false);
                        nabi.setClickHandler(u as PanelMul); //заголовок раздела - только левый клик
                    }
                });

                createBarcodes(pm);

                nabi.setClickHandler(pm);
                setTabIndicesToGrid(pm.Child as Grid);
                return pm;
            }
            catch (Exception ex) {
                engineLib.tell(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns true for every panel, so the delete button follows IsClonable alone.
        /// razdelDelete separately refuses to remove the last section with a given tag.
        /// </summary>
        bool isPanelNotLast(PanelLight current) {
            return true;
        }

        Path getPathForNavigateButton(string s) {
            return getPathForNavigateButton(s: s, wide: false);
        }

        /// <summary>
        /// The resource must be a Path. Wide icons are 15 units across and the others 10, all 10
        /// high.
        /// </summary>
        Path getPathForNavigateButton(string s, bool wide) {
            var path = engineLib.getResource(s) as Path;
            path.Width = wide ? 15 : 10;
            path.Height = 10;
            return path;
        }

        /// <summary>
        /// The right area is a fixed 700-unit white grid inside a horizontally scrolling viewer.
        /// </summary>
        FrameworkElement getTwoSidedPanel() {
            gridRight = new Grid();
            gridRight.Width = 700;
            gridRight.Background = Brushes.White;
            var sc1 = new ScrollViewer();

            sc1.Content = gridRight;
            sc1.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;

            return sc1;
        }

        public override FrameworkElement getElementToPutInNabivalka() {
            return dock;
        }

        /// <summary>
        /// calc runs first. Any errors it returns, for example failing formulas, are returned as
        /// they are, and the full check runs only when calc returns null.
        /// </summary>
        public List<PanelError> control() {
            var res = calc();
            if (res != null) return res;
            return control(false);
        }

        /// <summary>
        /// The default makes СвПред active only when ПрПодп is "2", which is the value
        /// setAbonentInfo writes for a representative. It always looks at the first section,
        /// whichever section is passed in.
        /// </summary>
        protected virtual void runThruPanelsManual(PanelLight spravka, int vkladkaIndex) {
            var p = getFirstPanel().getPanelOwnByTagName("Подписант");
            if (p != null) {
                var up = p.getPanelOwnByTagName("СвПред");
                var priznact = p.getAtribValueByTagname("ПрПодп");
                up.AutoActive = priznact == "2";
            }
        }

        /// <summary>
        /// Depends on the WrapPanel layout built in getNewRadio.
        /// </summary>
        public static string getTitleOfRadio(RadioButton rb) {
            var wp = rb.Content as WrapPanel;
            var tb = wp.Children[0] as TextBlock;
            return tb.Text;
        }

        protected virtual void setDependParentManual(PanelLight pl, int i) {
        }

        /// <summary>
        /// The order is: the parent hook, then the panel's own dependency pass, then the manual
        /// hook, which can override what the pass set.
        /// </summary>
        void makeDepends(PanelLight panelLight, int si) {
            setDependParentManual(panelLight, si);
            panelLight.runThruPanels();
            runThruPanelsManual(panelLight, si);
        }

        /// <summary>
        /// Код НО1 is always checked. Код НО2 is checked only when the title has no КодНО field, or
        /// the field is hidden, or it is auto-calculated without CanAC. For example, AC = true with
        /// CanAC = false adds it. All blank codes are gathered into one error on section 0.
        /// </summary>
        void checkFilename(List<PanelError> res) {
            var lstReqs = new List<LinkSetting>();

            string tc1 = abn.Taxcode1;
            string tc2 = abn.Taxcode2Anyway;
            lstReqs.Add(new LinkSetting() { name = "Код НО1", value = tc1, subindex = 0 });

            var rb = stackRazdels.Children[0] as RadioButton;
            var pl = rb.Tag as PanelLight;
            //чтобы скрытые поля не мешались. АС - не заполняет, canAC - заполняет, но не шлет
            var atr = pl.getAtribByTagname("КодНО");
            if (atr == null || atr.AC && !atr.CanAC || atr.Invisible)
                lstReqs.Add(new LinkSetting() { name = "Код НО2", value = tc2, subindex = 0 });

            var erro = lstReqs
                .Where(z => string.IsNullOrWhiteSpace(z.value))
                .ToArray();
            if (erro.Length > 0) {
                var pe = new PanelError();
                
                var errorMsg = new object[] { "Часть обязательных реквизитов организации не заполнены: ",erro };
                pe.addObjects(errorMsg);
                pe.RazdelName = getTitleOfRadio(rb);
                pe.Index = 0;
                pe.Tag1 = 0;
                res.Add(pe);
            }
        }

        /// <summary>
        /// Saves the shown section, then checks each non-excluded section: dependencies, optional
        /// clearing of calculated fields, field checks, and a non-empty test. Each error is tagged
        /// with its section index and title. Manual checks and the schematron run only in a full
        /// check, and the schematron only when nothing else failed.
        /// </summary>
        List<PanelError> control(bool onlyCalc) {
            saveCurrentSpravka();
            List<PanelError> res = new List<PanelError>();

            // GetType().Name is the concrete subclass name, so this branch applies only to that
            // subclass.
            string typeof1 = GetType().Name;
            if (typeof1 == "OnStranotch501" && !onlyCalc) {
                checkFilename(res);
                if (res.Count > 0) return res; //выходим сразу, т.к. пока ошибки по типовой, ошибки по схематрону ложные
            }

            procVkladkas((panelLight, rb, si) => {
                if (panelLight.Excluded)
                    return;

                makeDepends(panelLight, si);

                if (onlyCalc) {
                    panelLight.clearCalcedFields();
                }

                var te = panelLight.check(onlyCalc);
                for (int i = 0; i < te.Count; i++) {
                    te[i].Index = si;
                    te[i].Tag1 = si;
                    te[i].RazdelName = getTitleOfRadio(rb);
                }
                res.AddRange(te);

                if (!onlyCalc) {
                    var txt = panelLight.getFullText();
                    if (string.IsNullOrWhiteSpace(txt)) {
                        res.Add(new PanelError() { Text = "Если раздел включен - он должен быть заполнен", RazdelName = getTitleOfRadio(rb), Index = si });
                    }
                }
            });

            if (!onlyCalc) controlManual(res);

            if (res.Count == 0 && !onlyCalc) {
                runShematron(res, false);
            }

        
            return res;
        }

        /// <summary>
        /// Checks each section and every panel nested in it, with the section itself first. test is
        /// passed on to checkWithShematron.
        /// </summary>
        public void runShematron(List<PanelError> res, bool test) {
            procVkladkas((panelLight, rb, si) => {
                var title = getTitleOfRadio(rb);

                var lst1 = panelLight.getAllPanelsDeep();
                lst1.Insert(0, panelLight);
                foreach (PanelLight pl in lst1) {
                    checkWithShematron(pl, res, si, title, test);
                }
            });
        }

        protected virtual void controlManual(List<PanelError> res) {
        }

        /// <summary>
        /// pl.Test lists rule numbers separated by commas. A panel is skipped when the list is
        /// blank, when the panel is excluded, or, outside test mode, when it is not AutoActive.
        /// Unknown rule numbers are skipped. Any exception inside a rule becomes an error that
        /// carries the full exception text, so one failing rule does not stop the others.
        /// </summary>
        void checkWithShematron(PanelLight pl, List<PanelError> res, int si, string title, bool test) {
            if (string.IsNullOrWhiteSpace(pl.Test)) return;

            if (pl.Excluded) return;

            if (!pl.AutoActive && !test) {
                return;
            }

            // "12,15" gives the rules "12" and "15". Pieces are not trimmed, so "12, 15" gives "
            // 15".
            var arrNums = pl.Test.Split(new[] { ',' });
            foreach (string s in arrNums) {
                var se = getShematronRuleByNumber(s);
                if (se == null) {
                    continue;
                }
                try {
                    var tester = new TesterLight();
                    if (test) tester.setBadAnyway();

                    // When shematronHelper has its own error elements for the rule, they replace
                    // the rule's list.
                    List<object> sss = shematronHelper.getSome(s);
                    if (sss != null)
                        se.listErrors = sss;

                    for (int i1 = 0; i1 < se.listErrors.Count; i1++) {
                        var o = se.listErrors[i1];
                        if (o is ElementValue) {
                            var e1 = o as ElementValue;

                            object s1;
                            // A value text containing ")" is evaluated as an expression from the
                            // position of its first ")". Other texts are looked up as links.
                            int ppos = e1.Text.IndexOf(")");
                            if (ppos >= 0) {
                                s1 = tester.calc(e1.Text, ppos, pl, this);
                            }
                            else {
                                s1 = tester.getValueByLink(e1.Text, this, pl);
                            }

                            if (s1 == null) {
                                s1 = "<не найдено: " + e1.Text + " >";
                            }
                            // A result that is not a string makes this cast throw, and the catch
                            // below reports that as a rule error.
                            e1.CalcedValue = (string)s1;
                        }
                        if (o is ElementLink) {
                            var e1 = o as ElementLink;

                            object s1 = tester.getElementByLink(e1.Link, this, pl);
                            e1.LinkFounded = s1;
                        }
                    }

                    se.calcFullDescr();

                    tester.addLog("схематрон номер " + s + ", выражение: " + se.Converted.Trim());

                    var pe = tester.run(s, se.Converted, se.DescrExt, pl, this);

                    tester.addLog("схематрон номер завершен " + s);
                    engineLib.log(tester.getLog(), false);
                    if (pe != null) {
                        pe.Index = si;
                        pe.RazdelName = title;
                        res.Add(pe);
                    }
                }
                catch (Exception ex) {
                    PanelError pe = new PanelError();
                    pe.Index = si;
                    pe.RazdelName = title;
                    pe.Text = "ошибка проверки по схематрону " + s + ": " + ex.ToString();
                    res.Add(pe);
                }
            }
        }

        /// <summary>
        /// First runs a calculation-only check, and any errors from it are returned. Otherwise it
        /// saves the section again, refreshes the abonent fields and collects open formulas from
        /// every section. A section whose formulas report errors adds those errors instead of its
        /// formulas. Only auto-calculated attributes are evaluated. The display is refreshed only
        /// when there are no errors. Returns null on success, which is what control() expects.
        /// </summary>
        public List<PanelError> calc() {
            saveCurrentSpravka();
            var a = control(true);
            if (a != null && a.Count > 0) return a;

            saveCurrentSpravka();
            setAbonentInfo();

            List<PanelError> res = new List<PanelError>();
            var lstTotal = new List<PanelAtrib>();
            procVkladkas((spravka, rb, si) => {
                List<PanelError> res1;
                var t = spravka.getOpenFormulas(out res1);
                if (res1 != null && res1.Count > 0) {
                    res.AddRange(res1);
                }
                else
                    lstTotal.AddRange(t);
            });

            var mody = nabi.IsMody;
            var e = new Evaluator2018(this);
            foreach (PanelAtrib pa in lstTotal) {
                if (pa.AC) e.addExpression2018forCalc(pa, pa.FormulaOpen);
            }
            if (e.CountOfExpressions > 0) {
                e.run();
            }

            if (res.Count == 0) visualize();

            // A form that was unmodified becomes modified only if the evaluation changed some
            // value.
            if (!mody) nabi.setMody(e.WasChange);

            return res.Count == 0 ? null : res;
        }

        /// <summary>
        /// i overrides pe.Index unless it is -1. The section is switched only when it differs, and
        /// old highlights are cleared. pathExt, when not blank, takes priority over the error's own
        /// Path.
        /// </summary>
        public void navigateToError(PanelError pe, string pathExt, int i) {
            var index = pe.Index;
            if (i != -1) index = i;
            //на вкладку
            if (this.curRazdelIndex != index) {
                var rb1 = stackRazdels.Children[index] as RadioButton;
                saveCurrentSpravka();
                activatePersonByRadio(rb1);
            }
            var pm = gridRight.Children[0] as PanelMul;

            clearRedTextBoxes(pm);
            //на текстовое поле внутри вкладки
            if (!string.IsNullOrWhiteSpace(pathExt)) {
                gotoPath(pm, pathExt);
            }
            else
            if (!string.IsNullOrWhiteSpace(pe.Path)) {
                gotoPath(pm, pe.Path);
            }
        }

        /// <summary>
        /// The path is wrapped in brackets before lookup, so "abc" becomes "[abc]". Only editable
        /// attributes are scrolled into view, and only controls are tinted and focused.
        /// </summary>
        void gotoPath(PanelMul p, string s) {
            string t = "[" + s + "]";

            var ret = p.findElementByLink(t, this);
            if (ret is IEditableAtrib) {
                (ret as FrameworkElement).BringIntoView();
                if (ret is Control) {
                    (ret as Control).Background = engineLib.brushPink;
                    (ret as Control).Focus();
                }
            }
        }

        void clearRedTextBoxes(PanelMul panelMul) {
            processElements(panelMul, (u) => {
                if (u is TextBox1) {
                    (u as TextBox1).clearRedWithBackground();
                }
                if (u is DatePicker1) {
                    (u as DatePicker1).Background = Brushes.Transparent;
                }
            });
        }

        public string getFullInfo() {
            return "нет инфы пока";
        }


        public void loadExcludedPagesInfo2018(XmlDocument doc) {
        }

        public void setFirstTextBoxesRefs2018() {
        }

        /// <summary>
        /// Fills every non-read-only attribute of every section with a running number. The counter
        /// continues across sections: with 3 and 2 editable fields you get 1 to 3, then 4 to 5.
        /// With letters set, the values become "a1", "a2" and so on.
        /// </summary>
        public void setDigits(bool letters) {
            saveCurrentSpravka();
            int i = 1;
            procVkladkas((p, rb, x) => {
                var atrs = p.getAllAtribsDeep();
                for (int j = 0; j < atrs.Count; j++) {
                    if (PanelLight.isAtribReadOnly(atrs[j])) continue;

                    string s = "";
                    if (letters) s = "a";
                    atrs[j].Value = s + i.ToString();
                    i++;
                }
            });
            visualize();
        }

        protected string getMainTagName2018() {
            return "MAIN_2018";
        }

        protected virtual bool isNeedMainTag() {
            return true;
        }

        /// <summary>
        /// The first section loads from Документ itself. The other sections load from the main tag
        /// when one is used. Distinct section tags are taken in strip order, and for each tag every
        /// matching node gets its own section. A tag with no nodes in the file keeps its current
        /// sections unchanged. Outside database loading, loaded sections are un-excluded and the
        /// form is marked modified once setNabivalka runs.
        /// </summary>
        public override void xmlLoadFromDoc(XmlDocument doc) {

            base.xmlLoadFromDoc(doc);

            XmlNode node = doc.SelectSingleNode("Файл/Документ");

            var p = getPanelLightByIndex(0);

            p.loadFromNode(node, false);
            if (isNeedMainTag())
                node = node.SelectSingleNode(getMainTagName2018());

            List<string> lstTags = new List<string>();
            procVkladkas((p1, rb, i) => {
                if (i == 0) return; //--титульный лист
                if (p1.TagName == null) return;
                if (!lstTags.Contains(p1.TagName))
                    lstTags.Add(p1.TagName);
            });
            foreach (string s in lstTags) {
                var coll = node.SelectNodes(s);
                if (coll.Count == 0) continue;
                List<PanelLight> l = createTabsFromXmlNodes(coll);

                for (int i = 0; i < l.Count; i++) {
                    l[i].loadFromNode(coll[i], false);
                    if (!IsDatabaseSaveLoad) {
                        l[i].Excluded = false; //грузим без разделов - них нет при импорте из декларанта
                    }
                }
            }
            refreshEnability();
            setAbonentInfo();
            this.needModyAfterLoad = !IsDatabaseSaveLoad;
        }

        /// <summary>
        /// Shows the excluded icon exactly for sections marked Excluded.
        /// </summary>
        void refreshEnability() {
            var lst = new List<PanelLight>();
            procVkladkas((p, r, i) => {
                lst.Add(p);
                var image = getImageFromRadio(r);
                if (p.Excluded) image.Visibility = Visibility.Visible;
                else     image.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// The first radio with the node's tag takes the first node, and nodes.Count - 1 new radios
        /// are inserted right after it. For 3 nodes and a model at index 4, new radios go to 5 and
        /// 6, and the list matches the node order. nodes must be non-empty and a section with that
        /// tag must exist.
        /// </summary>
        List<PanelLight> createTabsFromXmlNodes(XmlNodeList nodes) {
            RadioButton rb1;
            var rbModel = getPanelLightByTagname(nodes[0].Name, out rb1);
            var index = stackRazdels.Children.IndexOf(rb1);

            List<PanelLight> lst = new List<PanelLight>();
            lst.Add(rbModel); //первый узел соединен с уже имеющимся
            for (int i = 0; i < nodes.Count - 1; i++) {
                var rb = getNewRadio(rbModel.getCUnode().ParentNode);
                stackRazdels.Children.Insert(index+ 1 + i, rb);
                var panel = rb.Tag as PanelLight;
                lst.Add(panel);
            }
            return lst;
        }


        /// <summary>
        /// Returns the first section whose tag matches, or null with rb1 left null.
        /// </summary>
        protected PanelLight getPanelLightByTagname(string tag, out RadioButton rb1) {
            rb1 = null;
            for (int i = 0; i < stackRazdels.Children.Count; i++) {
                var rb = stackRazdels.Children[i] as RadioButton;
                var pl = rb.Tag as PanelLight;
                if (pl.TagName != null && pl.TagName == tag) {
                    rb1 = rb;
                    return pl;
                }
            }
            return null;
        }

        protected PanelLight getPanelLightByIndex(int x) {
            return (stackRazdels.Children[x] as RadioButton).Tag as PanelLight;
        }

        /// <summary>
        /// Asks the user, inserts a blank section after the current one, calls the subclass hook,
        /// shows the new section and marks the form modified.
        /// </summary>
        public virtual void razdelAdd() {
            if (!engineLib.ask("Добавить раздел?"))
                return;
            var rb1 = this.razdelAddInner();
            var p2 = rb1.Tag as PanelLight;
            this.razdelAddAfter(p2);
            activatePersonByRadio(rb1);
            nabi.setMody(true);
        }

        protected virtual void razdelAddAfter(PanelLight pNew) {
        }



        /// <summary>
        /// The new section is built from the current section's template tab, which is the parent of
        /// its GridSplittered2 node, and placed right after it. The save that follows still targets
        /// the old index, so the shown edits stay with the old section.
        /// </summary>
        RadioButton razdelAddInner() {
            PanelLight cur = getCurPanelLight();
            var node = cur.getCUnode();
            RadioButton rb = getNewRadio(node.ParentNode);
            RadioButton rbOld = stackRazdels.Children[curRazdelIndex] as RadioButton;
            var index = stackRazdels.Children.IndexOf(rbOld);
            stackRazdels.Children.Insert(index + 1, rb);
            saveCurrentSpravka();
            rbOld.IsChecked = false;
            return rb;
        }

        /// <summary>
        /// After the insert, the index is moved onto the new radio while the old section is still
        /// on screen. The second save therefore stores a copy of the shown data in the new radio,
        /// and that is what makes this a copy rather than a blank add.
        /// </summary>
        public void razdelCopy() {
            if (!engineLib.ask("Копировать раздел?"))
                return;
            RadioButton rb = razdelAddInner();
            curRazdelIndex++;
            saveCurrentSpravka();
            activatePersonByRadio(rb);
            this.setIcon();
            nabi.setMody(true);
        }

        /// <summary>
        /// Counts sections whose non-null tag equals this panel's tag.
        /// </summary>
        int getCountOfRazdelsSameTag(PanelLight pl) {
            int x = 0;
            procVkladkas((p, r, i) => {
                if (p.TagName != null
                    && p.TagName == pl.TagName) {
                    x++;
                }
            });
            return x;
        }

        /// <summary>
        /// Refuses to delete when only one section carries this tag. The index is kept, so the next
        /// section is shown. When the last one is removed it steps back: deleting index 4 of 5
        /// leaves 4 sections and moves the index to 3.
        /// </summary>
        public void razdelDelete() {
            RadioButton rb = stackRazdels.Children[curRazdelIndex] as RadioButton;
            var cnt = this.getCountOfRazdelsSameTag(rb.Tag as PanelLight);
            if (cnt == 1) {
                engineLib.tell("Нельзя удалить последний множественный раздел");
                return;
            }
            if (!engineLib.ask("Удалить раздел?"))
                return;
            stackRazdels.Children.Remove(rb);
            if (curRazdelIndex == stackRazdels.Children.Count) {
                curRazdelIndex = stackRazdels.Children.Count - 1;//двигаемся назад
            }
            RadioButton rbNew = stackRazdels.Children[curRazdelIndex] as RadioButton;
            activatePersonByRadio(rbNew);
            nabi.setMody(true);
        }

        public PanelLight getFirstPanel() {
            return getPanelLightByIndex(0);
        }

        /// <summary>
        /// Child 1 of the radio content is the excluded icon added in getNewRadio.
        /// </summary>
        FrameworkElement getImageFromRadio(RadioButton rb) {
            var wp = rb.Content as WrapPanel;
            var img = wp.Children[1] as Image;
            return img;
        }

        /// <summary>
        /// Saving first matters because saving replaces the Tag. The Excluded flag is then set on
        /// the PanelLight that stays stored.
        /// </summary>
        public void razdelExclude(bool pressed) {
            saveCurrentSpravka();
            var p = getCurPanelLight();
            p.Excluded = pressed;
            setIcon();
            visualize();
            nabi.setMody(true);
        }

        void setIcon() {
            var rb = stackRazdels.Children[curRazdelIndex] as RadioButton;
            var p = rb.Tag as PanelLight;
            var img = getImageFromRadio(rb);
            if (p.Excluded) img.Visibility = Visibility.Visible;
            else img.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fills the title section from the abonent and form info: report year, КодНО, today's date
        /// and correction number. It sets ПрПодп to "2" for a representative and "1" otherwise,
        /// along with the signer data. The taxpayer block is filled under TAG_NPUL for a legal
        /// entity, or under "СвНАФЛ" for an individual. The Подписант, ФИО, СвПред and СвНП panels
        /// must exist.
        /// </summary>
        protected override void setAbonentInfo() {
            var podpisant = abn.isUP ? "2" : "1";
            var podpInfo = getPodpisantInfo(podpisant);

            var docTitle = getFirstPanel();
            docTitle.setAtrValueByTag("ОтчетГод", FormInfo.PeriodOnForm.Year.ToString());
            docTitle.setAtrValueByTag("КодНО", abn.Taxcode2Anyway);
            docTitle.setAtrValueByTag("ДатаДок", DateTime.Now.ToShortDateString());

            var podp = docTitle.getPanelOwnByTagName("Подписант");

            podp.setAtrValueByTagIfAC("ПрПодп", podpisant);

            var fio = podp.getPanelOwnByTagName("ФИО");
            var predst = podp.getPanelOwnByTagName("СвПред");
            fio.setAtrValueByTagIfAC("Фамилия", podpInfo.f);
            fio.setAtrValueByTagIfAC("Имя", podpInfo.i);
            fio.setAtrValueByTagIfAC("Отчество", podpInfo.o);
            predst.setAtrValueByTagIfAC("НаимДок", podpInfo.doc);
            predst.setAtrValueByTagIfAC("НаимОрг", podpInfo.org);

            var npUl = docTitle.getPanelOwnByTagName("СвНП");
            npUl.setAtrValueByTagIfAC("Тлф", abn.Phone);
            if (abn.isUl()) {
                var vUl = npUl.getPanelOwnByTagName(TAG_NPUL);
                if (vUl != null) {
                    vUl.setAtrValueByTagIfAC("ИННЮЛ", abn.Inn);
                    vUl.setAtrValueByTagIfAC("КПП", abn.Kpp);
                    vUl.setAtrValueByTagIfAC("НаимОрг", abn.NaimOrg);
                }
            }
            else { //физик
                var fl = npUl.getPanelOwnByTagName("СвНАФЛ");
                if (fl != null) {
                    fl.setAtrValueByTagIfAC("ИННФЛ", abn.Inn);
                    var fio1 = fl.getPanelOwnByTagName("ФИО");
                    fio1.setAtrValueByTagIfAC("Фамилия", abn.Fam);
                    fio1.setAtrValueByTagIfAC("Имя", abn.Ima);
                    fio1.setAtrValueByTagIfAC("Отчество", abn.Otch);
                }
            }

            {
                var fl = getFirstPanel();
                string s = FormInfo.Corr.ToString();
                fl.setAtrValueByTagIfAC("НомКор", s);
            }
        }

        /// <summary>
        /// Opens a dialog that lists the strip's sections. On OK, the chosen object is switched to
        /// through person_Click, so the shown section is saved and the modification state is
        /// preserved.
        /// </summary>
        void navigateMenu_Click(object sender, RoutedEventArgs e) {
            var pl = new PluginTabNavigate2018(this.stackRazdels);
            var win = new WinRefSelectExt(pl, this, null);
            win.Title = "Навигация по вкладкам";
            win.hideButtonEditElement();

            win.Owner = Application.Current.MainWindow;
            var showDialog = win.ShowDialog();
            if (showDialog == true) {
                var selectControl = win.getCurObject();
                var rb = selectControl as RadioButton;
                person_Click(rb, null);
                rb.BringIntoView();
            }
        }
    }
}
