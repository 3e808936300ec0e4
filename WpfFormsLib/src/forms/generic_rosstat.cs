using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;

using WpfFormsLib.uc;
using CommonWpfLib.utils;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.dirs;

using WpfFormsLib.classes.procInfos;
using CommonLib;

using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.editor;
using CommonLib.XSD;
using WpfFormsEditor.classes;
using WpfFormsLib.forms.rosstat2;

namespace WpfFormsLib.forms {
    /// <summary>
    /// Many overrides here run the base member first and then add form-specific steps on top of it.
    /// </summary>
    public class generic_rosstat : FormProcGeneric {
        public override DirGeneric getDirection() {
            return new DirRS();
        }

        /// <summary>
        /// act is assigned only here, so IsActive always reports true. The lambda parameter named
        /// act in processMainTables is a different variable.
        /// </summary>
        private bool act = true;
        /// <summary>
        /// Copied into IgnorePeriods of every rule helper that checkControls builds, so set it
        /// before calling check.
        /// </summary>
        public bool IgnorePer { get; set; }
        public override bool IsActive() {
            return act;
        }

        /// <summary>
        /// Relative to the document element. It is used on load, in getRazdelsFromFullDoc and so
        /// for previous-period data, so all three expect the sections under one sections element.
        /// </summary>
        const string XPATH_SECTIONS = "sections/section";
        /// <summary>
        /// Empty marker element that writeExtraInfo adds to every save. xmlLoadFromDoc uses its
        /// presence to decide how sections are keyed.
        /// </summary>
        const string NODE_VER2 = "rs_node_v2";

        /// <summary>
        /// Ids of control rules turned off from an error's link. They stay off for the lifetime of
        /// this form object and are tested before each rule is evaluated.
        /// </summary>
        private List<string> disControls = new List<string>();
        /// <summary>
        /// Cleared by the link that disables all rules; while it is false, checkControls returns at
        /// once.
        /// </summary>
        bool useControls = true;
        /// <summary>
        /// Filled by init from rshelper/controls/control. It stays null when the template has no
        /// rshelper element, and then no control rules run.
        /// </summary>
        XmlNodeList listControls;

        /// <summary>
        /// Value of Descr2 that lets a field keep leading zeros; see isLetLeaderZeroes.
        /// </summary>
        public const string RS_LEAD_ZERO = "RS_LEAD_ZERO";

        /// <summary>
        /// A RefText that starts with this prefix carries its own comma-separated list instead of
        /// naming a local reference. getRefLines expands it, checkReferences skips it, and
        /// IsDeclineRefText never declines it.
        /// </summary>
        public const string REF_RS_PREFIX = "rs:";

        const string TEXT_POWER = "TEXT_POWER";

        /// <summary>
        /// Maps a section code to that section's column codes joined with ';'. getRosstatRows
        /// overwrites the entry on every call, so each entry reflects the last time its section was
        /// read.
        /// </summary>
        Dictionary<string, string> mapColsNames = new Dictionary<string, string>();
        /// <summary>
        /// The refs element of the loaded template, kept by loadRefsLocal. runVld5 looks the picked
        /// reference up under it.
        /// </summary>
        XmlNode nodeRef = null;

        /// <summary>
        /// Windows-1251 encoding shared by printDoc and refact.
        /// </summary>
        Encoding enc1251 = Encoding.GetEncoding(1251);
        MyCom mc = new MyCom();
        List<string> specListRosstat = new List<string>() {
            "1602302_2_1", "0601009_1_1", "1601371_12_1", "0603015_1_4", "0609401_1_4", "0610012_2_4", "0610035_2_1", "1601377_3_1",
            "0610009_1_1", "0613035_4_4", "0608012_3_4", "0610066_2_4", "0611004_1_4", "0610016_2_4", "0606010_4_4", "0614009_2_4",
            "0617004_1_4", "0615143_2_4", "0615008_2_4", "0614046_2_4", "0614011_2_4", "0612009_7_1", "0614019_1_1", "0608007_2_4",
            "0616007_3_1", "1611307_1_1", "0606046_1_4", "0611026_37_1", "0606049_1_4", "0611014_1_1", "0606027_1_4", "0606028_1_4",
            "0606045_1_4", "0611012_2_12", "0610013_1_12", "0603011_2_4", "6110020_2_2", "0603012_3_4", "0616022_1_12", "0601013_2_4",
            "1611305_1_1", "0607038_2_12", "0611010_1_1", "0611002_2_1", "0611006_4_1", "0612008_1_12", "0612008_2_12", "0612008_3_1",
            "0612008_2_1", "0609704_2_1", "0611024_2_1", "0606047_1_4", "0606048_1_4", "0610010_1_12", "0609506_1_1", "1611308_1_1",
            "0607017_1_1", "0609400_1_1", "0611001_2_1", "6110021_2_1", "0610019_1_12", "0608026_1_1", "1611308_1_1", "0606009_2_12",
            "0609012_1_1"
        };

        public static bool isTest = false;

        /// <summary>
        /// Copies the form identifiers from the ProcInfoRosstat into the properties used for the
        /// file name, the window title and the checks. With no FormInfo it does nothing, and the
        /// properties keep their previous values.
        /// </summary>
        public void parseFile() {
            if (FormInfo == null) return;
            // Left-padded with zeros to seven characters, so an okud of 123 becomes 0000123.
            OKUD = pi.okud.PadLeft(7, '0');
            CODE = pi.code;
            IDP = pi.idp;
            IDF = pi.idf;
            title = pi.title;
            prikaz = pi.prikaz;
        }

        /// <summary>
        /// FormInfo.ProcInfo is read as ProcInfoRosstat each time this property is used; nothing is
        /// cached.
        /// </summary>
        private ProcInfoRosstat pi {
            get {
                return FormInfo.ProcInfo as ProcInfoRosstat;
            }
        }
        
        /// <summary>
        /// This one constant has three uses: the attribute that names a title item, the id of the
        /// organisation-name field, and the attribute that names a ref in loadLocalMaps.
        /// </summary>
        const string NAIM_PREDPR = "name";
        const string ID_PERIOD = "s_mes";
        const string ID_YEAR = "s_god";
        public const string TITLE_ID = "title_rs";
        public const string SECTION_ID = "section_rs";
        
        /// <summary>
        /// Joins a spec name and its value in getRefValue; drawOldWay splits on it again.
        /// </summary>
        public const string SPEC_DIV = "☺";
        /// <summary>
        /// Separates the three parts of a field's Descr. getRefValue takes part 0 as the spec name,
        /// and checkOneElem reads the type and range from parts 1 and 2.
        /// </summary>
        public const char DESC_DIVIDER = '♣';

        /// <summary>
        /// Index of the first data cell in a row; processSignCells starts from here.
        /// </summary>
        const int SIGNTIFICAL_COL = 3;

        public const string ID_PHONE = "phone";
        public const string ID_LEADER_FIO = "leader_fio";

        /// <summary>
        /// Maximum length given to the responsible person's name box in loadReferences.
        /// </summary>
        public const int MAX_FIO_ELEM = 60;
        /// <summary>
        /// Set by setTextBoxInit to the box with one particular Descr. When several boxes match,
        /// the last one initialised wins.
        /// </summary>
        TextBox1 ttt;




        /// <summary>
        /// Returns defVal when the attribute is absent. n itself must not be null.
        /// </summary>
        public static string getAtr(XmlNode n, string name, string defVal = "") {
            XmlAttribute a = n.Attributes[name];
            if (a == null) return defVal;
            return a.Value;
        }


        public override string getFormFilename() {
            string p = base.getFormFilename();
            return p;
        }

        /// <summary>
        /// Adds the phone field to the list of tags the base class clears, keeping the base
        /// entries.
        /// </summary>
        protected override List<string> getListTagsToClearAC() {
            List<string> res = base.getListTagsToClearAC();
            res.Add(ID_PHONE);
            return res;
        }

        public const string ID_OTV_FIO = "responsible_fio";
        public const string ID_OTV_DOLGNOST = "responsible_post";


        /// <summary>
        /// Loads one title item, identified by its name attribute, into the form, and returns its
        /// value attribute or an empty string. xmlLoadFromDoc calls it only with names taken from
        /// existing title items and ignores the result.
        /// </summary>
        private string loadFromTitle(XmlDocument doc, string s) {
            // The title element is taken for granted here; calls come only from the loop over
            // title/item, where it exists.
            XmlNode nn1 = doc.DocumentElement.SelectSingleNode("title");
            XmlNode nnn = nn1.SelectSingleNode(string.Format("item[@name='{0}']", s));
            xmlSetVal(nnn, "value", s, true);
            
            // Outside database loads, the matching first-page box has AC turned off after its
            // value is set.
            if (!IsDatabaseSaveLoad) {
                TextBox1 t = findTextBoxByIdFree(pageFirst, s);
                if (t != null) {
                    t.AC = false;
                }
            }


            // nnn is null when no item has this name, and the result is then the empty string.
            string val = "";
            if (nnn != null) {
                XmlAttribute a = nnn.Attributes["value"];
                if (a != null) val = a.Value;
            }
            return val;
        }

        /// <summary>
        /// Writes the rs_node_v2 marker after the base's extra information, so every file saved by
        /// this class is read back with sections keyed by code.
        /// </summary>
        protected override void writeExtraInfo(XmlTextWriter w) {
            base.writeExtraInfo(w);
            w.WriteStartElement(NODE_VER2);
            w.WriteEndElement();
        }
        /// <summary>
        /// Base loading runs first. Then the title, year and period go into the title page, and
        /// each section tab is filled from its section element, with rows cloned for repeated row
        /// codes. Tabs or sections that cannot be matched are logged and skipped, not treated as
        /// errors.
        /// </summary>
        public override void xmlLoadFromDoc(XmlDocument doc) {
            base.xmlLoadFromDoc(doc);
            log("ЗАГРУЖАЕМ ФОРМУ РОССТАТ");

            // The marker from writeExtraInfo is looked for under EXTRA_TAG; without that element
            // nodeVer2 stays null.
            XmlNode nodeExtra = doc.DocumentElement.SelectSingleNode(EXTRA_TAG);
            
            XmlNode nodeVer2 = null;
            if (nodeExtra != null) nodeVer2 = nodeExtra.SelectSingleNode(NODE_VER2);

            // Every section node goes through Matr.normOneDoc before any of its values is read.
            XmlNodeList xnl1 = doc.DocumentElement.SelectNodes(XPATH_SECTIONS);
            foreach (XmlNode nn in xnl1) {
                Matr.normOneDoc(nn);
            }


            // Year and period come from the root attributes that writeRootAttribs writes. When
            // they are absent, the fields are set to empty strings.
            string year = getAtr(doc.DocumentElement, "year");
            string period = getAtr(doc.DocumentElement, "period");
            setCustomValuesToForm(ID_YEAR, year);
            setCustomValuesToForm(ID_PERIOD, period);

            // Each title item is loaded by its own name, so items are matched by name, not by
            // position.
            XmlNodeList titles = doc.DocumentElement.SelectNodes("title/item");
            foreach (XmlNode nn in titles) {
                XmlAttribute a = nn.Attributes[NAIM_PREDPR];
                if (a != null) {
                    loadFromTitle(doc, a.Value);
                }
            }

            // начинаем цикл по вкладкам формы Росстат
            for (int tab = 1; tab < tab1.Items.Count; tab++) {
                // Tab 0 is the title page, so the section loop starts at 1. The main element of a
                // section tab is the PanelMul returned by getMainElementOfTabItem.
                FrameworkElement elem = getMainElementOfTabItem(tab1.Items[tab] as TabItem);
                PanelMul pm = elem as PanelMul;

                // The TagName of the main panel carries the section code.
                if (string.IsNullOrWhiteSpace(pm.TagName)) {
                    log("не найден TagName на главной панели вкладки " + tab + " (там должен был быть код секции)");
                    continue;
                }

                string sectionCode;
                // Data saved to the database before the rs_node_v2 marker existed keyed sections
                // by tab index, so that case looks sections up by tab number instead of the
                // panel's section code.
                if (nodeVer2 == null && IsDatabaseSaveLoad) sectionCode = tab.ToString();
                else sectionCode = pm.TagName;
                
                // For section code 3 the path is sections/section[@code='3'].
                string xpath = XPATH_SECTIONS + string.Format("[@code='{0}']", sectionCode);
                XmlNode nSection = doc.DocumentElement.SelectSingleNode(xpath);
                if (nSection == null) {
                    log("не найдена секция по пути " + xpath);
                    continue;
                }

                
                
                // map groups the grid's children by grid row index; index 1 is the column-code
                // row.
                Grid g = getMainPanelByTabItemIndex(tab).Child as Grid;
                Dictionary<int, List<UIElement>> map = getMapOfRows(g);
                // Grid row 1 holds the column headers; they give the column codes used to find
                // each cell's col element.
                List<UIElement> listControlledFirstRow = getCellsSorted(map[1]);
                // Column codes as strings, in cell order, used to build RowRosstat objects over
                // template and cloned rows.
                List<string> list1 = RowRosstat.getColsStringNames(listControlledFirstRow);


                // shift counts the rows cloned so far in this tab and is not reset between rows.
                int shift = 0;
                // Rows 0 and 1 are headers, so data rows start at 2. The loop bound is the row
                // count before any cloning, so cloned rows are never revisited.
                for (int ind = 2; ind < map.Count; ind++) {
                    // Cells of one template row, in the order getCellsSorted gives; index 2 holds
                    // the row code.
                    List<UIElement> listForAction = getCellsSorted(map[ind]);
                    // Row codes are stored without leading zeros, so a form code such as 010
                    // matches the XML code 10.
                    string rowCode = getRowCode(listForAction).TrimStart(new char[] { '0' });
                    // For form code 010 this gives row[@code='10'].
                    string xpath2 = string.Format("row[@code='{0}']", rowCode);

                    // Several row nodes with the same code mean a multiple row was saved with
                    // several entries.
                    XmlNodeList dataFromRowByCode = nSection.SelectNodes(xpath2);

                    // Rows with no saved node keep whatever the template put in them.
                    if (dataFromRowByCode.Count == 0) {
                        continue;
                    }
                    
                    // The first matching node always fills the template row itself.
                    writeValuesToCells(listForAction, listControlledFirstRow, dataFromRowByCode[0]);

                    /// множественные строки
                    if (dataFromRowByCode[0].Attributes.Count > 1) {
                        
                        // The test above counts the row node's attributes. The code alone is one,
                        // so any spec attribute such as s1 makes the row a multiple row, and its
                        // spec values are then written to the row's spec cells.
                        RowRosstat r = new RowRosstat(listForAction, list1);
                        writeSpecs2(dataFromRowByCode[0].Attributes, r);
                        log(string.Format("код ряда: {0}, клонируем на форме по числу узлов xml: {1} раз", rowCode, dataFromRowByCode.Count - 1));
                        AfterRefPressedDel aa = getAfterRefPressedDel();
                        // Runs Count - 1 times. With three row nodes, the template row holds node
                        // 0 and two clones hold nodes 1 and 2, in document order.
                        for (int i = 0; i < dataFromRowByCode.Count - 1; i++) {
                            // Clones go in after the last row inserted so far; shift counts the
                            // rows added and keeps later indices of the original rows correct.
                            var a = GridSplittered2.cloneRow(g, ind + shift, true, this);
                            // The RowRosstat is rebuilt over the clone's cells, so writeSpecs2
                            // writes into the new row and not the template.
                            r = new RowRosstat(a, list1);
                            writeValuesToCells(a, listControlledFirstRow, dataFromRowByCode[i + 1]);
                            writeSpecs2(dataFromRowByCode[i + 1].Attributes, r);
                            shift++;
                        }
                    }
                }
            }

             // Subscripts are rebuilt after loading because the reference values they show were
             // only just written into the cells.
             setSubscribes();
        }

        /// <summary>
        /// Writes spec attribute values into a row's spec cells. Only TextBox cells that have a
        /// spec take part, and a cell's Spec name is the attribute it reads, so a cell with spec s2
        /// takes the row's s2 value. A missing attribute leaves the cell's text as it was.
        /// </summary>
        private void writeSpecs2(XmlAttributeCollection Attributes, RowRosstat rr) {
            foreach (RSCell r in rr.ListCells) {
                if (r.HasSpec == false) continue;
                if (!(r.elem is TextBox)) continue;
                XmlAttribute a = Attributes[r.Spec];
                if (a != null) {
                    if (r.IsRef || r.HasSpec) {
                        // A spec field that is auto-filled and cannot be edited keeps its own
                        // value, and the saved value is not written over it.
                        if (r.HasSpec && !r.IsRef && (r.elem as TextBox1).AC && !((r.elem as TextBox1).CanAC)) {
                            continue;
                        }
                        (r.elem as TextBox).Text = a.Value;
                    }
                }
            }
        }
        /// <summary>
        /// Positional variant of writeSpecs2: the k-th cell whose panel holds a Grid reads
        /// attribute s + k, and the value goes into the TextBox1 that is that Grid's first child.
        /// </summary>
        private void writeSpecs(XmlAttributeCollection Attributes, List<UIElement> listCells) {
            int k = 1;
            foreach (UIElement u in listCells) {
                Border b = u as Border;
                Panel p = b.Child as Panel;
                if (p.Children.Count > 0) {
                    if (p.Children[0] is Grid) {
                        // k counts Grid cells, not attributes found, so the second such cell reads
                        // s2 even when s1 was missing.
                        string sStr = "s" + k;
                        XmlAttribute a = Attributes[sStr];
                        if (a != null) {
                            ((((p.Children[0] as Grid).Children[0]) as TextBox1)).Text = a.Value;
                        }
                        k++;
                    }
                }
            }
        }

        /// <summary>
        /// The col lookup trims leading zeros from the header text in the same way as row codes, so
        /// 01 matches col code 1.
        /// </summary>
        private void writeValuesToCells(List<UIElement> listCells, List<UIElement> listSecondRow, XmlNode nn) {
            // Walks the data cells from index 3, finds the column code in the header row at the
            // same index, and copies the matching col element's inner text into the cell's
            // TextBox1. Cells that are not TextBox1, and columns with no col element, are left
            // unchanged.
            processSignCells(listCells, (u, j) => {
                // Header 01 becomes 1, so col[@code='1'] is searched.
                string colName = getColName(listSecondRow, j).TrimStart(new char[] { '0' });
                XmlNode ncol = nn.SelectSingleNode(string.Format("col[@code='{0}']", colName));
                if (ncol != null) {
                    TextBox1 t = u as TextBox1;
                    if (t != null) {
                        t.Text = ncol.InnerText;
                    }
                }

            });
        }

        /// <summary>
        /// Calls act with each section tab's grid and its row map, in tab order.
        /// </summary>
        void processMainTables(Action<Grid, Dictionary<int, List<UIElement>>> act) {
            for (int tab = 1; tab < tab1.Items.Count; tab++) {
                PanelMul pm = getMainPanelByTabItemIndex(tab);
                Grid g = pm.Child as Grid;
                Dictionary<int, List<UIElement>> map = getMapOfRows(g);
                act(g, map);
            }
        }

        /// <summary>
        /// Builds a fresh list of the four particular control handlers. checkControls builds it
        /// once per run and hands the same list to every rule helper.
        /// </summary>
        public static List<IParticularControl> getParticularControls() {
            List<IParticularControl> res;
            res = new List<IParticularControl>();
            res.Add(new rosstat2.PartWithOrAndAnd());
            res.Add(new rosstat2.PartEqualLinesAndSums());
            res.Add(new rosstat2.PartSumMinus());
            res.Add(new rosstat2.PartOrAtRightSide());
            return res;
        }
        /// <summary>
        /// Creates the helper for one control element. The column map from getRazdels1 is set
        /// afterwards through setColsNames2, not through the constructor.
        /// </summary>
        public RsControlHelper3 getController(List<IParticularControl> listPart, XmlNode nodeControl, List<XmlDocument> matrix, List<XmlDocument> matrixOld, string pe, Dictionary<string, Dictionary<string, List<ColAndRowCode>>> mapColsNAmes1) {
            RsControlHelper3 res;
            res = new RsControlHelper3(listPart, nodeControl, matrix, matrixOld, pe, null);
            res.setColsNames2(mapColsNAmes1);
            return res;
        }

        /// <summary>
        /// Splits "left |op| right" on its first two pipe characters. For "a |&gt;=| b" this gives
        /// ["a", "b"] and sgn "&gt;=". Input with fewer than two pipes throws from Substring.
        /// </summary>
        public static string[] getBreakedExpr(string s, out string sgn) {
            // Only the first two pipes matter; everything after the second pipe, including any
            // further pipes, goes into the right side.
            string[] res = new string[2];
            int ind1 = s.IndexOf(@"|");
            int ind2 = s.IndexOf(@"|", ind1 + 1);

            res[0] = s.Substring(0, ind1).Trim();
            res[1] = s.Substring(ind2 + 1).Trim();
            // The operator is not trimmed, so 'a | > | b' gives ' > ' with its spaces.
            sgn = s.Substring(ind1 + 1, ind2 - ind1 - 1);

            return res;
        }



        /// <summary>
        /// Rows that share a code and the same s1..s3 spec values in one section are reported once
        /// per section, and the section's scan stops there. The key keeps only the spec attributes
        /// that are present, so rows differ only when their values differ.
        /// </summary>
        private void checkUnique(List<ErrorItem> listErrors) {
            // The section documents are rebuilt from the grid on each call, in tab order.
            List<XmlDocument> matrix = getRazdels();
            for (int r = 0; r < matrix.Count; r++) {
                XmlDocument doc = matrix[r];
                // Only rows that carry a spec attribute, one whose name starts with 's', take part
                // in the uniqueness check.
                var lst = doc.DocumentElement.SelectNodes("row[@*[starts-with(name(), 's')]]");

                List<string> listCodes = new List<string>();
                foreach (XmlNode nn in lst) {
                    // For row code 10 with s1 = 45 and no s2 or s3, the key is '10 45 '. Only s1
                    // to s3 are used, so rows that differ only in a later spec attribute count as
                    // duplicates.
                    string s = nn.Attributes["code"].Value + " ";
                    for (int i = 1; i < 4; i++) {
                        string sStr = "s" + i;
                        XmlAttribute a = nn.Attributes[sStr];
                        if (a != null) {
                            s = s + (a.Value) + " ";
                        }
                    }
                    // The first repeat of a key in a section adds one error, pointing at that
                    // section's tab.
                    if (listCodes.Contains(s)) {
                        // Section index r matches tab r + 1, because tab 0 is the title page.
                        FrameworkElement e = getMainElementOfTabItem(tab1.Items[r + 1] as TabItem);
                        ErrorItem er = new ErrorItem(e, 0);
                        er.addChain(e, string.Format("Множественные строки раздела имеют неуникальные значения!"));
                        listErrors.Add(er);
                        break;
                    } else {
                        if (!string.IsNullOrWhiteSpace(s)) listCodes.Add(s);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the control elements found by init; it is null before init or when the template
        /// has none.
        /// </summary>
        public XmlNodeList getControls() {
            return listControls;
        }

        /// <summary>
        /// Title-page fields get the same per-field checks as section cells, including the range
        /// check, with p passed as null.
        /// </summary>
        private void checkTitlePage(List<ErrorItem> listErrors) {
            ///ТИТУЛЬНЫЙ
            FrameworkElement f = getMainElementOfTabItem(tab1.Items[0] as TabItem);
            // Only TextBox1 elements are checked; labels and other controls are passed over.
            processElements(f, (u) => {
                if (u is TextBox1) {
                    checkOneElem(u, listErrors, null);
                }
            });
        }

        /// <summary>
        /// Descr has the form part0♣type♣range. Type "2" means the value must fall inside range,
        /// for example "1-5,7". A range that cannot be parsed is reported as its own error and does
        /// not also count as out of range.
        /// </summary>
        protected override void checkOneElem(UIElement ui, List<ErrorItem> res, PanelMul p) {
            // Base checks run first, and range errors are added to the same list after them.
            base.checkOneElem(ui, res, p);
            ///// проверка по диапазонам
            if (ui is ITagableAttrib) {
                ITagableAttrib i = ui as ITagableAttrib;
                if (!string.IsNullOrWhiteSpace(i.Descr)) {
                    // A Descr that splits into more or fewer than three parts skips the range
                    // check.
                    string[] arr = i.Descr.Split(new char[] { DESC_DIVIDER });
                    if (arr.Length == 3 && arr[1] == "2") {
                        string range = arr[2];
                        // getText gives the value tested, so an empty field always passes
                        // checkRange.
                        string va = i.getText();
                        bool toCh = true;
                        try {
                            toCh = checkRange(range, va);
                        } catch (Exception) {
                            res.Add(ErrorItem.create(ui, "Ошибка разбора диапазона"));
                        }
                        if (!toCh) {
                            res.Add(ErrorItem.create(ui, "Значение должно быть в диапазоне " + range));
                        }
                    }
                }
            }
        }

        

        /// <summary>
        /// An empty value always passes. Entries are split on commas. An entry with a dash is an
        /// inclusive interval; otherwise the value must equal the entry exactly. For "1-5,7": 3
        /// passes, 7 passes, 6 fails. Any parse failure is rethrown with the range text included.
        /// </summary>
        public static bool checkRange(string range, string va) {
            try {
                if (string.IsNullOrWhiteSpace(va)) return true;
                double val = FormProcGeneric.getDouble(va, false);
                // RemoveEmptyEntries means '1-5,,7' is read as two entries.
                string[] arrRange = range.Split(",".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
                bool toCh = false;
                foreach (string rr in arrRange) {
                    string aa = rr.Trim();
                    // Any entry that contains a dash is read as low-high, using only the first two
                    // parts of the split.
                    if (aa.Contains("-")) {
                        string[] ss = aa.Split(new char[] { '-' });
                        double d1 = FormProcGeneric.getDouble(ss[0].Trim(), false);
                        double d2 = FormProcGeneric.getDouble(ss[1].Trim(), false);
                        if (val >= d1 && val <= d2) return true;
                    } else {
                        double dd = FormProcGeneric.getDouble(aa, false);
                        if (val == dd) return true;
                    }
                }
                return toCh;
            } catch (Exception ex) {
                throw new Exception(string.Format("Ошибка разбора диапазона: [{0}]", range), ex);
            }
        }
        /// <summary>
        /// Runs only the control rules into a fresh list, without the structural checks or the
        /// emptiness gate of check. listControls must already have been set by init.
        /// </summary>
        public List<ErrorItem> checkOnlyControlsTest() {
            List<ErrorItem> listErr = new List<ErrorItem>();
            checkControls(listErr);
            return listErr;
        }
        protected override bool isNeedsRunThruPanels() {
            return false;
        }

        /// <summary>
        /// Builds a map from reference name to its list of codes, the key part of each line.
        /// checkReferences tests entered text against these lists.
        /// </summary>
        private Dictionary<string, List<string>> getMapFromReferences() {
            // Keyed by reference name. Each list holds the codes in reference order, as
            // getValuesOfOneRefString splits them.
            Dictionary<string, List<string>> map12 = new Dictionary<string, List<string>>();
            foreach (var pair in engineLib.mapRefsLocal) {
                string[] arrLines = PanelReference.getLinesFromOneStringRef(pair.Value);
                // References that yield no lines get no entry, so checkReferences passes their
                // fields.
                if (arrLines == null) continue;
                List<string> l = new List<string>();
                foreach (var refLine in arrLines) {
                    string k, v;
                    PanelReference.getValuesOfOneRefString(refLine, out k, out v);
                    l.Add(k);
                }
                map12.Add(pair.Key, l);
            }
            return map12;
        }

        /// <summary>
        /// Compares each reference field's text with the codes of its local reference and adds an
        /// error for a code that is not listed. Nothing is checked when there are no local
        /// references at all.
        /// </summary>
        private void checkReferences(List<ErrorItem> a) {
            if (engineLib.mapRefsLocal == null || engineLib.mapRefsLocal.Count == 0) {
                return;
            }

            Dictionary<string, List<string>> map = getMapFromReferences();

            // Visits every element of the form, title page included.
            processElements(u => {
                if (u is TextBox1) {
                    if (!string.IsNullOrWhiteSpace((u as TextBox1).RefText)) {
                        TextBox1 t = u as TextBox1;
                        // Empty fields pass this check.
                        if (t.IsEmpty) return;
                        // Inline rs: lists and custom plugin references have no local code list,
                        // so they are not checked here.
                        if (t.RefText.StartsWith(REF_RS_PREFIX) || t.RefText.StartsWith("custom:")) {
                            return;
                        }
                        // A RefText with no entry in the map, because the reference is unknown or
                        // has no lines, is not checked.
                        if (!map.ContainsKey(t.RefText)) {
                            return;
                        }
                        List<string> r = map[t.RefText];
                        // The entered text is trimmed and compared exactly, so '45 ' matches code
                        // 45 but '045' does not.
                        if (!r.Contains(t.Text.Trim())) ErrorItem.addError(a, t, string.Format("значения [{0}] нет в справочнике [{1}]", t.Text, t.RefText));
                    }
                }
            });
        }

        /// <summary>
        /// Leading zeros are allowed for auto-filled fields that cannot be edited and for fields
        /// whose Descr2 is RS_LEAD_ZERO. Every other field returns false without asking the base.
        /// </summary>
        protected override bool isLetLeaderZeroes(TextBox1 t) {
            if (t.AC && !(t.CanAC)) return true;
            else if (t.Descr2 == RS_LEAD_ZERO) return true;
            else return false;
        }
        /// <summary>
        /// Returns true to let an auto-filled, read-only field through the numeric check; all other
        /// fields get the base answer.
        /// </summary>
        protected override bool isMustPassNumericField(TextBox1 t) {
            // Auto-filled, read-only fields with no descriptor, or whose descriptor has an empty
            // middle part (♣♣), skip the numeric-format check.
            if (t.AC && !(t.CanAC) && (!t.DescrExists || (t.Descr != null && t.Descr.Contains("♣♣")))) {
                return true;
            }
            return base.isMustPassNumericField(t);
        }

        /// <summary>
        /// Reports required TextBox1 cells that are empty and not auto-filled.
        /// </summary>
        void checkRequireInEmptyRow(List<RSCell> ss, List<ErrorItem> listErrors) {
            foreach (RSCell r in ss) {
                bool b = r.elem is TextBox1;
                if (!b) {
                    continue;
                }
                TextBox1 t = r.elem as TextBox1;
                // Text is tested with IsNullOrEmpty, so a cell that holds only spaces counts as
                // filled here.
                if (t.Required && string.IsNullOrEmpty(t.Text) && !(t.AC)) {
                    addError(listErrors, t, "обязательно к заполнению");
                }
            }
        }

        /// <summary>
        /// A section counts as filled when any of its rows is non-empty by isEmpty2. Required
        /// fields in empty rows are reported only then, so an untouched section gives no errors.
        /// </summary>
        private bool isRazdelFilled(List<RowRosstat> rows, int tab) {
            // Stops at the first non-empty row; an empty list gives false.
            foreach (RowRosstat r in rows) {
                bool a = r.isEmpty2();
                if (!a) return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the checks into one list in a fixed order: file name, title page, each section's
        /// rows, references, the empty-report rule, uniqueness, and last the control rules. An
        /// empty report that is not exempt returns at once with that single error.
        /// </summary>
        public override List<ErrorItem> check() {
            List<ErrorItem> listErrors = new List<ErrorItem>();
            // File-name check from the base class.
            checkFilename(listErrors);
            checkTitlePage(listErrors);
            bool hasSomething = false;


            // false leaves out the two header rows, so the rows here are data rows only.
            processTables(false, (p, rows, indTab) => {

                // Computed once per section, before its rows are checked.
                bool isFilled = isRazdelFilled(rows, indTab);
                foreach (RowRosstat r in rows) {
                    if (r.isEmpty()) {
                        // в пустой строке обязательные к заполнению не будут заполнены.
                        if (isFilled && !r.HasButtons) {
                            // Empty multiple-row templates are left out, so an unused multiple row
                            // does not demand its required cells.
                            checkRequireInEmptyRow(r.ListCells, listErrors);
                        }
                    } else {
                        // Any non-empty data row in any section marks the report as having
                        // content.
                        hasSomething = true;
                        foreach (RSCell rr in r.ListCells) {
                            // Read-only cells get no check at all, not even the format check.
                            if (rr.ReadOnly) continue;
                            if (!(rr.elem is TextBox1)) continue;
                            
                            // req is true only for reference cells marked Required; every other
                            // cell leaves it false.
                            bool req = false;
                            if (rr.IsRef) {
                                TextBox1 t = rr.elem as TextBox1;
                                req = t.Required;
                            }

                            // No panel is passed, the same as for the title page.
                            checkOneElem(rr.elem, listErrors, null);

                            // A spec reference cell in a filled row is required even when it is
                            // not marked required, as long as its section has data.
                            if (rr.IsRef && rr.HasSpec && !req && isFilled) {
                                TextBox1 t = rr.elem as TextBox1;
                                if (t.IsEmpty) {
                                    addError(listErrors, t, "обязательно к заполнению");
                                }
                            }
                        }
                    }
                }
            });

            // Runs over every reference field of the form, title page included.
            checkReferences(listErrors);

            ProcInfoRosstat pir = FormInfo.ProcInfo as ProcInfoRosstat;
            // The form identifier, tested below against fixed prefixes.
            string nameFileInit = pir.getIdentifier();
            bool tocheckEmpty = true;
            // An entirely empty report is rejected unless its identifier prefix or the CanBeEmpty
            // flag allows it. For such forms the control rules are skipped as well, since empty
            // data would fail them.
            if (!hasSomething) {
                bool isSpec = nameFileInit.StartsWith("0_3_4_")
                || nameFileInit.StartsWith("0613034_2_1__25-12-2017")
                || nameFileInit.StartsWith("0610036") || nameFileInit.StartsWith("0604016")
                || nameFileInit.StartsWith("0610035") || nameFileInit.StartsWith("0610068");
                // CanBeEmpty on the form's info exempts the report in the same way as a listed
                // prefix.
                bool isSpec0 = (FormInfo.ProcInfo as ProcInfoRosstat).CanBeEmpty;
                if (isSpec || isSpec0) {
                    log("Пропускаем проверку на пустоту для особой формы с идентификатором " + nameFileInit);
                    tocheckEmpty = false;
                } else {
                    ErrorItem er = ErrorItem.create(null, "Отчет не может быть пустым!");
                    listErrors.Add(er);
                    // Returns before the uniqueness check and the control rules run.
                    return listErrors;
                }
            }

            // Uniqueness of multiple rows is still checked for an exempt empty report.
            checkUnique(listErrors);
            // Control rules run only once the structural errors are clear, because they read the
            // same section matrices.
            if (listErrors.Count != 0) return listErrors;
            // Refreshes OKUD, CODE, IDP and the other identifiers; getRsStyledPeriodFromRef reads
            // IDP during the control run.
            parseIfNeeded();
            // tocheckEmpty is false only for an empty report that was exempted above.
            if (tocheckEmpty) checkControls(listErrors);

            return listErrors;
        }

        /// <summary>
        /// Narrows the reference lines offered in a picker by the box's validator. With no
        /// validator, or type 4 without a vld reference name, the base filter is used. Types 4 and
        /// 5 build their own list, and any other type gives an empty list.
        /// </summary>
        public override string[] filterRef(string[] sarr1, TextBox1 cbr) {
            VldInfo vi = VldInfo.create(cbr);
            if (vi == null) return base.filterRef(sarr1, cbr);

            List<string> res = new List<string>();
            
            if (vi.vldType == "4") {
                if (string.IsNullOrWhiteSpace(vi.vld)) {
                    return base.filterRef(sarr1, cbr);
                }
                runVld4(res, vi.vld, sarr1, cbr);
                // VldInfo on the box records which filter was applied, for display.
                cbr.VldInfo = string.Format("dic: {0}, vldType: {1}, vld: {2}", cbr.RefText, vi.vldType, vi.vld);
            }
            // Type 5 does not look at sarr1; its list comes from the refs element instead.
            if (vi.vldType == "5") {
                runVld5(res, vi, cbr);
                cbr.VldInfo = string.Format("dic: {0}, vldType: {1}, vld: {2}", cbr.RefText, vi.vldType, vi.vld);
            }
            return res.ToArray();
        }

        /// <summary>
        /// The box's MaxLength is passed as the code length limit, so a box with MaxLength 2 never
        /// offers a three-character code.
        /// </summary>
        private void runVld4(List<string> res, string vld, string[] sarr1, TextBox1 cbr) {
            runVld4_st(res, vld, sarr1, cbr.MaxLength);
        }
        /// <summary>
        /// Keeps only the codes of sarr1 that also appear in the vld reference, in the vld
        /// reference's order, formatted as "code-name". En dashes are turned into hyphens first so
        /// the split works. Codes longer than max, when max &gt; 0, are left out; for a duplicate
        /// code the first name wins.
        /// </summary>
        public static void runVld4_st(List<string> res, string vld, string[] sarr1, int max) {
            // Maps code to name from the offered lines; the first name seen for a code is the one
            // kept.
            Dictionary<string, string> map2 = new Dictionary<string, string>();

            foreach (string s in sarr1) {
                string s1, s2;
                string ss = s.Replace("–", "-");
                // En dashes are already replaced, so a line written with either kind of dash
                // splits the same way.
                bool b = getValuesFromReference1(ss, out s1, out s2);
                if (b) {
                    // Applies only when max is positive; zero or less means no length limit.
                    if (max > 0 && s1.Length > max) {
                        continue;
                    }
                    if (!map2.ContainsKey(s1)) map2.Add(s1, s2);
                }
            }

            // The lines of the vld reference decide both which codes survive and their order.
            string[] arr7 = PanelReference.getLinesByRefName(vld);
            // #MINUS# stands for a literal dash inside a code, so a code's dash is not taken as
            // the code/name separator.
            List<string> l8 = arr7.Select(o => o.Split(new char[] { '-' }).First().Replace("#MINUS#", "-")).ToList();
            for (int i = 0; i < l8.Count; i++) {
                string l2 = l8[i];
                // Codes present in sarr1 but not in the vld reference are dropped, and codes found
                // only in the vld reference are not added.
                if (map2.ContainsKey(l2)) res.Add(l2 + "-" + map2[l2]);
            }
        }





        /// <summary>
        /// The list is filtered by the value of another cell, given by section, row and column in
        /// v. Only reference items whose attribute v.Atr equals that cell value are kept.
        /// </summary>
        private void runVld5(List<string> res, VldInfo v, TextBox1 tbTarget) {
            // The reference element named by the target box's RefText. nodeRef must have been set
            // by loadRefsLocal before this runs.
            XmlNode nn = nodeRef.SelectSingleNode(string.Format("ref[@name='{0}']", tbTarget.RefText));
            // Sections are found by their code, so v.RazdInt is a section code, not a tab
            // position.
            PanelMul razd = getMainPanelBySectionNumber(v.RazdInt);
            string rowCode = null;

            // Header rows are left out, so listR[0] is grid row 2.
            List<RowRosstat> listR = getRosstatRows(razd, false);
            foreach (RowRosstat r in listR) {
                var rr = r;
                string rowCode2 = rr.getRowCode();
                // getRowCode's text is compared as it stands, without trimming zeros, so v.RowName
                // must match the form's row code exactly.
                if (rowCode2 == v.RowName) {
                    if (rr.HasButtons) {
                        // On a multiple-row template, the values sit in the row at RowInit; the -2
                        // allows for the two header rows that getRosstatRows leaves out.
                        rr = listR[v.RowInit - 2];
                    }

                    RSCell? c = rr.getCellByColName(v.ColName);

                    if (c != null) {
                        // Despite its name, rowCode holds the value of the referenced cell, which
                        // is then matched against the item attributes.
                        rowCode = c.Value.Value;
                        break;
                    } else {
                        // A row that matches but has no such column throws, with the vld text in
                        // the message.
                        throw new Exception("Не найдена ячейка для фильтрации с координатой " + v.vld);
                    }
                }
            }
            // An empty or unmatched source cell leaves res empty, so the picker offers nothing.
            if (!string.IsNullOrWhiteSpace(rowCode)) {
                XmlNodeList xnl1 = nn.SelectNodes("item");
                foreach (XmlNode n in xnl1) {
                    XmlAttribute a = n.Attributes[v.Atr];
                    if (a != null && a.Value == rowCode) {
                        // The item's whole text is added, not just its code.
                        res.Add(n.InnerText);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the index of the cell whose header text equals s, searching from index 1, or -1
        /// when none matches. Header text is compared as it stands, without trimming zeros.
        /// </summary>
        int getColIndexByColName(string s, List<UIElement> cells) {
            for (int i = 1; i < cells.Count; i++) {
                Border b = cells[i] as Border;
                string sCol = getColName(b);
                if (sCol == s) {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Keeps the refs element before the base loads the references; nodeRef becomes null when
        /// the document has none.
        /// </summary>
        protected override string loadRefsLocal(XmlDocument doc) {
            nodeRef = doc.DocumentElement.SelectSingleNode("refs");
            return base.loadRefsLocal(doc);
        }


        /// <summary>
        /// Evaluates every enabled control rule against the current section matrices and adds one
        /// error for each rule that fails or cannot be evaluated. A failed rule's error carries
        /// links to view its text, to switch it off, and to switch all rules off.
        /// </summary>
        private void checkControls(List<ErrorItem> listErrors) {

            // useControls becomes false only through the link that disables all rules.
            if (!useControls) return;

            XmlNodeList listNotNullControls = listControls;
            ///// если контролей нет - не проверяем
            if (listNotNullControls != null) {

                engineLib.log("======== начинаем проверять контроли ==========");

                Dictionary<string, Dictionary<string, List<ColAndRowCode>>> mapColsNAmes1;
                List<XmlDocument> matrix;
                Dictionary<string, List<RowRosstat>> mapRows1;
                // The matrix is built with column maps and row lists so that rules can address
                // cells by column name and multiple-row checks can be done.
                matrix = getRazdels1(true, out mapColsNAmes1, out mapRows1);
                // Stays null when no rule needs the previous period, or when that data could not
                // be loaded.
                List<XmlDocument> matrixOld = null;
                // The previous period's data is loaded only when some rule refers to it.
                // isControlsHasPrevious detects this by double braces.
                if (isControlsHasPrevious(listNotNullControls)) {
                    matrixOld = getRazdelsPrev();
                }

                // Period code taken from the period reference, passed to every helper.
                string period = getRsStyledPeriodFromRef();

                // Ids of the rules actually evaluated in this run.
                List<string> listControls1 = new List<string>();
                // Built once and shared by every helper in this run.
                List<IParticularControl> listPart = getParticularControls();

                foreach (XmlNode nn in listNotNullControls) {
                    RsControlHelper3 c = null;
                    try {

                        // Built inside the try, so a rule whose text cannot be parsed is reported
                        // below, with its id and name read from the element.
                        c = getController(listPart, nn, matrix, matrixOld, period, mapColsNAmes1);

                        // Rules that need the previous period are skipped when that data could not
                        // be loaded, instead of failing.
                        if (c.HasPrevPeriods && matrixOld == null) {
                            continue;
                        }
                        c.IgnorePeriods = IgnorePer;
                        
                        // Rules whose Req is false are not evaluated at all.
                        if (!c.Req) {
                            continue;
                        }

                        // Rules switched off from an earlier error link are skipped.
                        if (disControls.Contains(c.Id)) {
                            continue;
                        }




                        listControls1.Add(c.Id);

                        // true means the rule holds.
                        bool isOk = c.getResult();
                        
                        
                        // A failing rule over a single multiple-row reference [*] is not reported
                        // when a matching row of that code is empty. This covers the blank
                        // template row.
                        if (!isOk) {
                            string[] a1 = getOnlyOneMultipleLine(c);
                            if (a1 != null) {
                                if (mapRows1.ContainsKey(a1[0])) {
                                    var mlist = mapRows1[a1[0]];
                                    // For a result of ['2', '010'], this keeps the rows of section
                                    // 2 whose code is 10 and which are empty by isEmpty2.
                                    var mlist1 = mlist.Where(a => a.getRowCode() == a1[1].TrimStart(new char[] { '0' }) && a.isEmpty2()).ToList();
                                    if (mlist1.Count > 0) {
                                        engineLib.log("контроль " + c.Id + " не отработал, но поскольку он обрабатывает пустую множестенную стрку, то не выводим его, чтобы было как в ПО росстата");
                                        continue;
                                    }
                                }
                            }

                            isTest = true;
                            isTest = false;
                            // The error text is the rule id in brackets followed by its name, for
                            // example '[15], name'.
                            string aa = string.Format("[{0}], {1}", c.Id, c.NameRule);

                            // The first section the rule touches decides which panel the error
                            // points at; with none, p stays null and the error has no target.
                            List<int> lret = c.getIndicesOfRazdels();
                            PanelMul p = null;
                            if (lret.Count > 0) {
                                int i1 = lret[0];
                                p = getMainPanelBySectionNumber(i1);
                            }
                            
                            // Shows the rule's id, name, rule, condition and period clause in a
                            // message box.
                            Hyperlink hl = new Hyperlink();
                            hl.Inlines.Add(new Run("посмотреть контроль"));
                            hl.Click += (s, e) => {
                                List<string> aar = new List<string>();
                                aar.Add("id: " + c.Id);
                                aar.Add("описание: " + c.NameRule);
                                aar.Add("правило: " + c.Rule);
                                aar.Add("условие: " + c.Condition);
                                aar.Add("период: " + c.PeriodClause);
                                string ss = string.Join("\r\n", aar.ToArray());
                                CommonWpfLib.forms.MessageBox1.Show(ss, 1.5);
                            };
                            // The per-rule and all-rules switch-off links are placed after the
                            // view link.
                            Hyperlink dis_hl = getHyperToDisclose(c);
                            Hyperlink hl2 = getHyperDontUse();
                            ErrorItem er = ErrorItem.create(p, aa, hl, " ", dis_hl, " ", hl2);
                            if (!c.Req) er.setLevel(1);
                            
                            listErrors.Add(er);
                        }
                    } catch (Exception ex) {
                        // ExceptionNotEnough means there is not enough data to evaluate the rule;
                        // it is skipped silently. Other errors are shown in red with links to turn
                        // the rule, or all rules, off.
                        if (ex is ExceptionNotEnough) {
                            continue;
                        }
                        string ss;
                        if (engineLib.IsDevMode) ss = ex.Message; else ss = ex.Message;
                        // When the helper itself could not be built, c is null, and the id and
                        // name come from the control element's attributes.
                        string se = string.Format("Ошибка обработки контроля [{0}] ({1}): {2}. " +
                            "Рекомендуется отключить контроль", c != null ? c.Id : getAtr(nn, "id"), c != null ? c.NameRule : getAtr(nn, "name"), ss);
                        Hyperlink hl1 = c != null ? getHyperToDisclose(c) : null;
                        Hyperlink hl2 = getHyperDontUse();
                        
                        // Without a helper there is no per-rule link, only the all-rules one.
                        ErrorItem er = c != null ? ErrorItem.create(null, se, hl1, " ", hl2) : ErrorItem.create(null, se, hl2);
                        er.Foreground = Brushes.Red;

                        listErrors.Add(er);
                    }
                }
            }
        }

        /// <summary>
        /// Returns [section, row] when the rule has no condition and exactly one braced reference
        /// that contains [*]. Otherwise it returns null.
        /// </summary>
        string[] getOnlyOneMultipleLine(RsControlHelper3 c1) {

            if (!string.IsNullOrWhiteSpace(c1.Condition)) return null;
            string s = c1.Rule1;
            List<string> ls =  getAllBraces(s);
            if (ls.Count != 1) return null;
            if (!ls[0].Contains("[*]")) return null;
            // For a reference written as {[2][010][*]}, splitting on ']' gives '{[2', '[010', '[*'
            // and '}'. Trimming brackets and braces from the first two parts yields 2 and 010.
            string[] arr1 = ls[0].Split(new char[] { ']' });
            if (arr1.Length < 2) return null;
            string s1 = arr1[0].Trim("[]{".ToCharArray()), s2 = arr1[1].Trim("[]{".ToCharArray());
            string[] arr = new string[] { s1, s2 };
            return arr;
        }



        /// <summary>
        /// Collects each "{...}" substring, from an opening brace up to the next closing brace. An
        /// unclosed brace ends the scan.
        /// </summary>
        List<string> getAllBraces(string s) {
            List<string> res = new List<string>();
            int i = 0;
            int ind = s.IndexOf("{");
            while (ind >= 0) {
                // The closing brace is searched from i, the position after the previous closing
                // brace.
                int ind1 = s.IndexOf("}", i);
                if (ind1 < 0) return res;
                string ss = s.Substring(ind, ind1 + 1 - ind);
                res.Add(ss);
                // The next search starts after this closing brace, so '{a}{b}' gives '{a}' and
                // '{b}', while '{{a}}' gives only '{{a}'.
                i = ind1 + 1;
                ind = s.IndexOf("{", i);
            }
            return res;
        }

        /// <summary>
        /// A link that, once the user confirms, turns all control rules off for this form object.
        /// Later checks still run all the other checks.
        /// </summary>
        private Hyperlink getHyperDontUse() {
            Hyperlink hl2 = new Hyperlink(new Run("отключить все контроли"));
            hl2.Click += (s, e) => {
                if (!engineLib.ask("Отключить все контроли (только для этого сеанса)?")) return;
                // This lasts only for the session; useControls is not saved.
                useControls = false;
                engineLib.tell("Отключены специфические контроли росстата, нажмите кнопку Контроль, чтобы выполнить стандартные форматно-логические проверки");
            };
            return hl2;
        }

        /// <summary>
        /// A link that, once the user confirms, adds the rule id to disControls once and greys the
        /// nearest Border above the link, marking the error row. The rule is skipped from the next
        /// check on.
        /// </summary>
        private Hyperlink getHyperToDisclose(RsControlHelper c1) {
            Hyperlink dis_hl = new Hyperlink(new Run("отключить контроль"));
            dis_hl.Click += (s, e) => {
                if (engineLib.ask("Отключить контроль " + c1.Id + " ?")) {
                    if (!disControls.Contains(c1.Id)) {
                        disControls.Add(c1.Id);
                        
                        // Walks up from the link; only the first Border found is coloured.
                        List<object> objs = dis_hl.getParentalsChain(true);
                        foreach (object o in objs) {
                            if (o is Border) {
                                (o as Border).Background = Brushes.LightGray;
                                break;
                            }
                        }                  
                    }
                }
            };
            return dis_hl;
        }

        /// <summary>
        /// A doubled opening brace, possibly with one or two spaces inside, marks a reference to
        /// the previous period.
        /// </summary>
        private bool isControlsHasPrevious(XmlNodeList listControls) {
            foreach (XmlNode n in listControls) {
                // The whole element's XML is searched, so a doubled brace in any attribute counts.
                if (n.OuterXml.Contains("{{") || n.OuterXml.Contains("{ {") || n.OuterXml.Contains("{  {") ) {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Tab 0 gives null; any other tab gives the first PanelMul with the section id inside the
        /// tab's main grid.
        /// </summary>
        private PanelMul getMainPanelByTabItemIndex(int xx) {
            if (xx == 0) return null;
            TabItem ti = tab1.Items[xx] as TabItem;
            Grid g = getMainGridOfTab(ti);
            // Found by id, so a tab whose panel lacks SECTION_ID gives null.
            PanelMul p = findFirstPanelMulById(g, SECTION_ID);
            return p;
        }

        /// <summary>
        /// Looks a section up by its TagName code, which need not match its tab position. It
        /// returns null for 0 or when nothing matches.
        /// </summary>
        private PanelMul getMainPanelBySectionNumber(int xx) {
            if (xx == 0) return null;
            for (int i = 1; i < tab1.Items.Count; i++) {
                TabItem ti = tab1.Items[i] as TabItem;
                Grid g = getMainGridOfTab(ti);
                PanelMul p = findFirstPanelMulById(g, SECTION_ID);
                // TagName is compared with the number's decimal text, so a TagName of 03 does not
                // match section 3.
                if (p.TagName == xx.ToString()) return p;
            }
            return null;
        }

        /// <summary>
        /// Writes every section document from getRazdels under one root element into file fn.
        /// </summary>
        public void writeRazdels(string fn) {
            var res = getRazdels();
            StringBuilder sb = new StringBuilder("<root>");
            foreach (XmlDocument doc in res) {
                sb.AppendLine(doc.DocumentElement.OuterXml);
            }
            sb.AppendLine("</root>");
            XmlDocument doc1 = new XmlDocument();
            doc1.LoadXml(sb.ToString());

            doc1.Save(fn);
        }

        /// <summary>
        /// Runs act for every section tab, starting at 1, with its panel, its rows and the tab
        /// index. includeHeader decides whether the two header rows are in the list.
        /// </summary>
        void processTables(bool includeHeader, Action<PanelMul, List<RowRosstat>, int> act) {
            

            for (int tab = 1; tab < tab1.Items.Count; tab++) {
                try {
                    PanelMul pm = getMainPanelByTabItemIndex(tab);

                    List<RowRosstat> rows = getRosstatRows(pm, includeHeader);
                    act(pm, rows, tab);
                } catch (System.Exception ex) {
                    // The failing tab number is added to the message, and the original exception
                    // is kept as the inner exception.
                    throw new Exception("ряд " + tab, ex);
                }
            }
        }

        /// <summary>
        /// Reads the rows of a section panel and, as a side effect, records the panel's column
        /// codes in mapColsNames.
        /// </summary>
        List<RowRosstat> getRosstatRows(PanelMul pm, bool includeHeader) {
            string sectionCode = pm.TagName;
            Grid g = pm.Child as Grid;
            string colsNames1;
            List<RowRosstat> res = getRosstatRows1(g, out colsNames1, includeHeader);
            // An existing entry for the same section code is replaced.
            if (mapColsNames.ContainsKey(sectionCode)) mapColsNames[sectionCode] = colsNames1;
            else mapColsNames.Add(sectionCode, colsNames1);
            return res;
        }

        /// <summary>
        /// Rows 0 and 1 of the grid are the header and the column-code rows. Data rows start at 2
        /// unless includeHeader is set. colsNames comes back as the column codes joined with ';'.
        /// </summary>
        public static List<RowRosstat> getRosstatRows1(Grid g,out string colsNames, bool includeHeader = false) {
            Dictionary<int, List<UIElement>> map = getMapOfRows(g);

            List<UIElement> rowReal = getCellsSorted(map[0]);
            List<UIElement> rowCols = getCellsSorted(map[1]);

            // The grid's parent is expected to be the section PanelMul.
            PanelMul pm = g.Parent as PanelMul;
            string sectionCode = pm.TagName;

            List<string> listColsNames = RowRosstat.getColsStringNames(rowCols);
            colsNames = string.Join(";", listColsNames.ToArray());

            // The header texts of row 0, lowercased, are handed to each row as its column names,
            // next to the codes from row 1.
            List<string> realColsNames = RowRosstat.getColsStringNames(rowReal);
            for (int i = 0; i < realColsNames.Count; i++) {
                realColsNames[i] = realColsNames[i].ToLower();
            }
            List<RowRosstat> res = new List<RowRosstat>();
            // With includeHeader the two header rows come first in the result, so data rows start
            // at index 2 there.
            int j = 2;
            if (includeHeader) j = 0;
            
            for (int i = j; i < map.Count; i++) {
                List<UIElement> l1 = getCellsSorted(map[i]);
                // Every row gets the same two name lists, so cells line up by index across rows.
                RowRosstat r = new RowRosstat(l1, listColsNames, realColsNames);
                res.Add(r);
            }

            return res;
        }



        

        /// <summary>
        /// Steps back one period in the same category. Period 1 wraps to the last number of the
        /// previous year; for months, period 1 of 2020 becomes 12 of 2019. It returns null when the
        /// category has no list of numbers.
        /// </summary>
        PeriodInfo getPrevPeriod(PeriodInfo p) {
            log("получаем предыдущий период относительно " + p.ToString());
            List<int> a = PeriodItem.getPeriodNubers(p.Period.Cat);
            if (a == null) return null;
            log(string.Format("получено возможных номеров периодов: {0}", a.Count));
            // The year changes only when wrapping back from period 1.
            int newPer, newYear = p.Year;
            if (p.Period.Num == 1) {
                newPer = a[a.Count - 1];
                newYear--;
            } else newPer = p.Period.Num - 1;
            log(string.Format("новый номер периода: {0}", newPer));

            PeriodItem pr = PeriodItem.getPeriodItem(p.Period.Cat, newPer, false);
            if (pr == null) return null;
            log(string.Format("пытаемся собрать: {0}, {1}", pr, newYear));
            PeriodInfo res = new PeriodInfo(pr, newYear);
            log(string.Format("успешно: {0}", res));
            return res;
        }

        /// <summary>
        /// Finds the previous period's saved form in the form history and splits it into section
        /// documents. It returns null when there is no such entry or on any error, which is logged;
        /// checkControls then skips the rules that need the previous period.
        /// </summary>
        public List<XmlDocument> getRazdelsPrev() {
            try {
                engineLib.log("загружаем из хранилища данные формы предыдущего периода...");

                // pi here is a local period that hides the pi property within this method.
                PeriodInfo pi = getPrevPeriod(FormInfo.PeriodOnForm);
                FormHistoryInfo data = FormInfo.getHistoryByPeriod(pi);
                if (data == null) {
                    engineLib.log("не найдено в хистори формы с таким периодом");
                    return null;
                }
                var stream = FormInfo.readFormByFilestoreCode(data.FormCode);
                XmlDocument d = new XmlDocument();
                d.Load(stream);
                List<XmlDocument> list = getRazdelsFromFullDoc(d);
                engineLib.log("загружены данные из хранилища по коду " + data.FormCode);



                return list;
            } catch (Exception ex) {
                // The full exception goes to the log; the caller only sees null.
                engineLib.log(ex.ToString(), true);
                return null;
            }
        }



        /// <summary>
        /// Returns the live dictionary, not a copy; its contents change whenever getRosstatRows
        /// runs.
        /// </summary>
        public Dictionary<string, string> getMapColNames() {
            return mapColsNames;
        }
        void aaa(PanelNabivalka pnb) {
        }
        /// <summary>
        /// Section documents without column maps or row lists; both out values are discarded.
        /// </summary>
        public List<XmlDocument> getRazdels() {
            Dictionary<string, Dictionary<string, List<ColAndRowCode>>> mapColsNamesDummy;
            Dictionary<string, List<RowRosstat>> mapRows1;
            return getRazdels1(false, out mapColsNamesDummy, out mapRows1);
        }

        /// <summary>
        /// Builds one XML document per section tab, in tab order, by writing the panel through
        /// drawPanelAsGrid and parsing the result. With useColsNames it also fills map0 with
        /// per-column values and mapRows1 with each section's rows, both keyed by section code;
        /// otherwise both stay null.
        /// </summary>
        public List<XmlDocument> getRazdels1(bool useColsNames, out Dictionary<string, Dictionary<string, List<ColAndRowCode>>> map0, out Dictionary<string, List<RowRosstat>> mapRows1) {
            engineLib.log("создаем основную матрицу росстата...");
            map0 = null;

            mapRows1 = null;
            if (useColsNames) {
                map0 = new Dictionary<string, Dictionary<string, List<ColAndRowCode>>>();
                mapRows1 = new Dictionary<string, List<RowRosstat>>();
            }

            
            List<XmlDocument> res = new List<XmlDocument>();

            for (int i = 1; i < tab1.Items.Count; i++) {
                engineLib.log("создаем матрицу вкладки " + i );
                PanelMul pm = getMainPanelByTabItemIndex(i);
                UIElement p = pm.Child;

                
                if (useColsNames) {

                    // Header rows are included, so rr[1] is the column-code row that supplies the
                    // column names.
                    List<RowRosstat> rr = getRosstatRows(pm, true);
                    // Section codes must be distinct across tabs, since Add throws on a repeated
                    // key.
                    mapRows1.Add(pm.TagName, rr);



                    // Only sections with at least one data column past the two label columns get a
                    // column map, keyed by column name. Each column lists a value and row code for
                    // every data row; j starts at 2 to skip the headers.
                    if (rr.Count > 1 && rr[1].ListCells.Count > 2) {
                        Dictionary<string, List<ColAndRowCode>> map1 = new Dictionary<string, List<ColAndRowCode>>();
                        for (int h = 2; h < rr[1].ListCells.Count; h++) {
                            List<ColAndRowCode> l1 = new List<ColAndRowCode>();
                            map1.Add(rr[1].ListCells[h].ColName, l1);
                            for (int j = 2; j < rr.Count; j++) {
                                // Row index j and cell index h give one value. A value of 5 in the
                                // row with code 10 becomes cell_data 5 and row_code 10.
                                string val = rr[j].ListCells[h].Value;
                                string rowCode = rr[j].getRowCode();
                                l1.Add(new ColAndRowCode() { cell_data = val, row_code = rowCode });
                            }
                        }
                        // Sections too small for a column map still get a row list above, but no
                        // entry here.
                        map0.Add(pm.TagName, map1);

                    }
                }

                Encoding enc1251 = getEnc1251();

                MemoryStream ms = new MemoryStream();
                // Each section is written through a windows-1251 writer and decoded with the same
                // encoding, so the text matches what LoadXml reads back.
                XmlTextWriter xtw = new XmlTextWriter(ms, enc1251);
                CommonLib.XmlUtils.setStandardIndents(xtw);
                // passEmpty false keeps empty rows and cells, so every coded row appears in the
                // matrix even when it is blank.
                drawPanelAsGrid(xtw, pm,false);

                xtw.Flush();
                xtw.Close();
                // Decoded with the same encoding the writer used.
                string ss = enc1251.GetString(ms.ToArray());

                // Parsed into an XmlDocument1, the type stored in the returned list.
                XmlDocument1 doc = new XmlDocument1();
                doc.LoadXml(ss);
                res.Add(doc);
            }
            engineLib.log("закончили создавать");

            return res;
        }

        /// <summary>
        /// Joins the returned name parts with spaces, or gives an empty string when there are none.
        /// </summary>
        private string getFioRuk() {
            var a = abn.getFioGendir();
            if (a == null) return "";
            return string.Join(" ", a); 
        }

        protected override double getPageWidth(XmlNode n) {
            return double.NaN;
        }

        /// <summary>
        /// Sets the responsible person's post on the title page.
        /// </summary>
        public void setDolgnost(string s) {
            setCustomValuesToForm(ID_OTV_DOLGNOST, s);
        }

        private string getNaimPredpr() {
            return abn.getNaimOrgOrFio();
        }





        /// <summary>
        /// Passes val to setTextIfAC of the first-page box with this id; nothing happens when the
        /// box is missing.
        /// </summary>
        private void setToFirstPageWhenNotAC(string id, string val) {
            TextBox1 t = findTextBoxByIdFree(pageFirst, id);
            if (t != null) t.setTextIfAC(val);
        }

        /// <summary>
        /// After the base, fills the title page from the current subscriber data: name, leader,
        /// phone, year, the identifier field named by pi.obj, and the period code.
        /// </summary>
        protected override void setAbonentInfo() {
            base.setAbonentInfo();

            // Refreshes the pi-based identifiers before pi.obj is used below.
            parseIfNeeded();
            setCustomIfAC(pageFirst, NAIM_PREDPR, getNaimPredpr());
            setCustomIfAC(pageFirst, ID_LEADER_FIO, getFioRuk());
            // The phone is left alone when none is known.
            if (abn.Phone != null) setToFirstPageWhenNotAC(ID_PHONE, abn.Phone);
            setCustomValuesToForm(ID_YEAR, getYearToTitle());
            
            // pi.obj names the title field that receives the Okpo value.
            setCustomIfAC(pageFirst, pi.obj, abn.Okpo);

            // A period code such as 0403 for the third quarter, built by getPeriodExtended1.
            string per = getPeriodExtended();
            setCustomValuesToForm(ID_PERIOD, per);
        }

        private string getYearToTitle() {
            return FormInfo.PeriodOnForm.Year.ToString();
        }

        /// <summary>
        /// Picks the code of the current period from the period reference, trying s_mes first and
        /// s_time second. It returns per_not_found when neither reference exists or no line can be
        /// chosen.
        /// </summary>
        public string getRsStyledPeriodFromRef() {
            string defval = "per_not_found";
            string refersFor = ID_PERIOD;

            string per = null;
            // ID_PERIOD is s_mes, so its reference takes precedence.
            if (engineLib.mapRefsLocal.ContainsKey(ID_PERIOD)) {
                per = engineLib.mapRefsLocal[ID_PERIOD];
            } else if (engineLib.mapRefsLocal.ContainsKey("s_time")) {
                per = engineLib.mapRefsLocal["s_time"];
            }

            if (per != null) {
                string[] periodsAll = PanelReference.getLinesFromOneStringRef(per);
                // The period name is split on underscores, and its second part serves as the
                // period number, for example 3 for a name of the form x_3.
                string perOne = FormInfo.PeriodOnForm.Period.Name;
                string[] arrOne = perOne.Split(new char[] { '_' });
                // Monthly forms whose period reference has fewer than 12 lines use the raw period
                // number from the name. Otherwise the number, counted from 1, picks a line of the
                // reference. If the reference has one line and the period is 4, that single line
                // is used.
                if (IDP == "12" && periodsAll.Length < 12) {
                    defval = arrOne[1];
                } else {
                    // Without a digit at the start of that part, the default is kept.
                    if (arrOne.Length > 1 && Char.IsDigit(arrOne[1], 0)) {
                        int iPer = int.Parse(arrOne[1]) - 1;
                        // Quarter 3 with a four-line reference gives index 2, the third line; an
                        // index past the end keeps the default.
                        if (periodsAll.Length == 1 && iPer == 3) iPer = 0;
                        if (iPer <= periodsAll.Length - 1) {
                            string perSelected = periodsAll[iPer];
                            string s0, s1;
                            bool b = getValuesFromReference(perSelected, out s0, out s1);
                            if (b) {
                                defval = s0;
                            }
                        }
                    }
                }
            }
            return defval;
        }

        /// <summary>
        /// Every reference split in this form goes through the en-dash setting of
        /// getValuesFromReference1.
        /// </summary>
        public override bool getValuesFromReference(string s0, out string s1, out string s2) {
            return getValuesFromReference1(s0, out s1, out s2);
        }

        /// <summary>
        /// getValuesOfOneRefString is called with an en dash as the trim character, and the
        /// previous static setting is restored afterwards. This is not safe across threads.
        /// </summary>
        private static bool getValuesFromReference1(string s0, out string s1, out string s2) {
            string l1 = PanelReference.toTrim;
            PanelReference.toTrim = "–";
            bool res = PanelReference.getValuesOfOneRefString(s0, out s1, out s2);
            PanelReference.toTrim = l1;
            return res;
        }

        public string title {
            get; set;
        }
        public string prikaz {
            get; set;
        }
        public string OKUD {
            get; set;
        }
        public string IDP {
            get; set;
        }
        public string IDF {
            get; set;
        }
        public string CODE {
            get; set;
        }

        /// <summary>
        /// Root element of saved reports; checkImportingFormat demands the same name.
        /// </summary>
        public override string getRootTagName() {
            return "report";
        }
        /// <summary>
        /// Saved reports are written as UTF-8.
        /// </summary>
        public override Encoding getEncoding() {
            return Encoding.UTF8;
        }

        /// <summary>
        /// The year as shown in the year field of the form, not the year of the form's period.
        /// </summary>
        private string getYearFromForm() {
            string s = findAtribValueById(ID_YEAR);
            return s;
        }
        /// <summary>
        /// Value of the title field named by pi.obj, used in the file name.
        /// </summary>
        private string getOkpoFromForm() {
            string perToAtrib = pi.obj;
            string s = findAtribValueById(perToAtrib);
            return s;
        }
        private string getPeriodExtended() {
            string fromRef = getRsStyledPeriodFromRef();
            string s = getPeriodExtended1(FormInfo.PeriodOnForm, fromRef);
            return s;
        }

        /// <summary>
        /// Maps a period category to the code used in the period attribute; getVerbosedPeriod reads
        /// the same codes back.
        /// </summary>
        private string getPeriodCategoryNumber(PerCat cat) {
            switch (cat) {
                case PerCat.year:
                    return "1";
                case PerCat.yearHalf:
                    return "2";
                case PerCat.kvartal:
                    return "4";
                case PerCat.month:
                    return "12";
                case PerCat.decade:
                    return "36";
                case PerCat.week:
                    return "56";
                // Any other category gives -1, which is not changed by padding, so its period 1
                // would give -101.
                default:
                    return "-1";
            }
        }
        /// <summary>
        /// The code is the category number and the period number, each padded to two digits. The
        /// third quarter gives "04"+"03" = "0403"; month 11 gives "1211". The defau argument is not
        /// used.
        /// </summary>
        private string getPeriodExtended1(PeriodInfo pi, string defau) {
            string x = getPeriodCategoryNumber(pi.Period.Cat);

            // The category code padded to two characters, so 4 becomes 04.
            string ny = x.PadLeft(2, '0');

            string ss = pi.Period.Num.ToString().PadLeft(2, '0');

            string ss1 = ny + ss;
            return ss1;

        }

        /// <summary>
        /// Writes the root attributes that identify the report: code, period code, year, shifr,
        /// form and version. visualize later finds the template by code and version, and
        /// checkImportingFormat compares code, shifr and form.
        /// </summary>
        public override void writeRootAttribs(XmlTextWriter w) {
            base.writeRootAttribs(w);
            parseIfNeeded();
            // The identifiers are refreshed just above, so they match the current FormInfo.
            attr(w, "code", pi.code);
            attr(w, "period", getPeriodExtended());
            attr(w, "year", getYearFromForm());
            attr(w, "shifr", pi.shifr);
            attr(w, "form", pi.idf);
            attr(w, "version", pi.date);
        }

        

        /// <summary>
        /// For a legal entity with separate units, the title field named by rshelper/obj is swapped
        /// for a required plugin reference box. The new box keeps the field's Id and RefErrDescr.
        /// </summary>
        private void substituteOktmoTextBox(XmlDocument doc) {
            // Both conditions must hold; otherwise the template is not changed.
            bool toCu = abn.isUl() && abn.IsHasObosobkas();
            if (!toCu) return;
            XmlNode nn = doc.DocumentElement.SelectSingleNode("rshelper");
            // getAtr is called on the rshelper node directly, so a template without that node
            // throws here, and the catch in init absorbs it.
            string obj = getAtr(nn, "obj", "");
            if (string.IsNullOrWhiteSpace(obj)) return;
            XmlNodeList tabs = doc.DocumentElement.SelectNodes("tabs/tab") ;
            // The path is the second GridSplittered2 of the title tab, the block that holds its
            // fields.
            string xpath = string.Format("GridSplittered2/elems/Border/StackPanel/GridSplittered2[2]/elems/Border/Grid/TextBoxFake[@Id='{0}']", obj);
            // tabs[0] is the title tab.
            XmlNode pointer = tabs[0].SelectSingleNode(xpath);
            if (pointer == null) return;
            // Created in the template document so that it can be inserted there.
            XmlNode nn1 = doc.CreateElement("RefBoxFake");


            addAtr(nn1, "StyleName", "def_combo");
            addAtr(nn1, "FullCell", "True");
            addAtr(nn1, "TagName", "attr1");
            addAtr(nn1, "Required", "True");

            addAtr(nn1, "RefText", "custom:RefPluginObosobRS");
            addAtr(nn1, "AC", "True");

            string val = getAtr(pointer, "Id", "");
            string val2 = getAtr(pointer, "RefErrDescr", "");
            if (!string.IsNullOrWhiteSpace(val)) addAtr(nn1, "Id",  val);
            if (!string.IsNullOrWhiteSpace(val2)) addAtr(nn1, "RefErrDescr", val2);
            // The replacement is appended as the last child of the old box's parent, not put at
            // its old position.
            XmlNode parent = pointer.ParentNode;
            parent.RemoveChild(pointer);
            parent.AppendChild(nn1);
        }

        /// <summary>
        /// Swaps the org_adress text field for a required plugin address reference box whenever the
        /// field exists. Unlike the OKTMO swap, there is no condition on the subscriber.
        /// </summary>
        private void substituteAddresTextBoxWithRef(XmlDocument doc) {
            XmlNodeList tabs = doc.DocumentElement.SelectNodes("tabs/tab");
            string xpath = "GridSplittered2/elems/Border/StackPanel/GridSplittered2[2]/elems/Border/Grid/TextBoxFake[@Id='org_adress']";
            XmlNode pointer = tabs[0].SelectSingleNode(xpath);
            if (pointer == null) return;
            XmlNode nn1 = doc.CreateElement("RefBoxFake");


            addAtr(nn1, "StyleName", "def_combo");
            addAtr(nn1, "FullCell", "True");
            addAtr(nn1, "TagName", "attr1");
            addAtr(nn1, "Required", "True");
            addAtr(nn1, "RefText", "custom:RefPluginAddressRS");
            addAtr(nn1, "AC", "True");
            // CanAC is set here, so unlike the OKTMO box the address box stays editable after
            // auto-fill.
            addAtr(nn1, "CanAC", "True");
            
            
            string val = getAtr(pointer, "Id", "");
            string val2 = getAtr(pointer, "RefErrDescr", "");
            if (!string.IsNullOrWhiteSpace(val)) addAtr(nn1, "Id", val);
            if (!string.IsNullOrWhiteSpace(val2)) addAtr(nn1, "RefErrDescr", val2);



            XmlNode parent = pointer.ParentNode;
            parent.RemoveChild(pointer);
            parent.AppendChild(nn1);



        }

        void addAtr(XmlNode n, string name, string val) {
            XmlAttribute a = n.OwnerDocument.CreateAttribute(name);
            a.Value = val;
            n.Attributes.Append(a);
        }

        /// <summary>
        /// Edits the template document, builds the form through the base, then reads the control
        /// rules and adjusts the section panels and OKPO columns. The swaps happen before
        /// base.init, so the built form already has the reference boxes.
        /// </summary>
        public override void init(XmlDocument doc) {





            // Substitution problems are ignored so the form still loads with the plain text
            // fields.
            try {
                substituteOktmoTextBox(doc);
                substituteAddresTextBoxWithRef(doc);
            } catch {
                
            }
            
            // Controls are built from the template as edited above.
            base.init(doc);
            XmlNode nn = doc.DocumentElement.SelectSingleNode("rshelper");
            // Without rshelper, listControls keeps its earlier value, null on a fresh form, and
            // the panel and OKPO adjustments below are skipped as well.
            if (nn == null) return;
            listControls = nn.SelectNodes("controls/control");
            


            // Section panels lose their Ref value, and panels tagged sections get PassHalf set.
            processPanels(p => {
                if (p.Id != null && p.Id == SECTION_ID) {
                    p.Ref = "";
                }
                if (p.TagName == "sections") {
                    p.PassHalf = true;
                }
            });
            // Header rows are included here: row 0 holds the column captions tested for ОКПО, and
            // data rows start at index 2.
            for (int tab = 1; tab < tab1.Items.Count; tab++) {
                PanelMul pm = getMainPanelByTabItemIndex(tab);
                List<RowRosstat> listRosstatRows = getRosstatRows(pm, true);
                // Columns from index 2 on whose header row mentions ОКПО get their editable,
                // non-reference data cells switched from integer to string restrictions, so
                // leading zeros are kept.
                for (int colInd = 2; colInd < listRosstatRows[0].ListCells.Count; colInd++) {
                    // Reset for each column, and set when that column's caption in row 0 contains
                    // ОКПО, in any letter case.
                    bool okpoRow = false;
                    for (int rinwInd = 0; rinwInd < listRosstatRows.Count; rinwInd++) {
                        RSCell r = listRosstatRows[rinwInd].ListCells[colInd];

                        if (r.type == typeof(TextBlock1) && rinwInd  == 0 && r.Value != null && r.Value.ToLower().Contains("окпо")) {
                            okpoRow = true;
                        } else if (okpoRow && rinwInd > 1 && r.type == typeof(TextBox1) && !r.ReadOnly && !r.IsRef) {
                            TextBox1 tbbbb = r.elem as TextBox1;
                            // Fields that are already string-typed are left alone.
                            if (tbbbb.RestrBaseType != "string") {
                                // This assumes the restriction starts with "-1☻integer". The rest
                                // of it, such as lengths and facets, is kept after the new type.
                                string ssss = tbbbb.restr.Substring("-1☻integer".Length);
                                ssss = "-1☻string" + ssss;

                                

                                tbbbb.restr = ssss;
                            }
                        }
                    }


                    
                }
            }
        }

        /// <summary>
        /// For section tabs, returns the section PanelMul, the second child of the tab's main stack
        /// panel, and clears its Ref on each call. Tab 0 gets the base result.
        /// </summary>
        public override System.Windows.FrameworkElement getMainElementOfTabItem(TabItem ti) {
            TabControl tc_tmp = ti.Parent as TabControl;
            int index = tc_tmp.Items.IndexOf(ti);

            if (index >= 1) {
                FrameworkElement f = base.getMainElementOfTabItem(ti);
                Border b = f as Border;
                Panel p = getMainStackPanelOfTabItem(b);
                // Index 1 of the stack panel. Index 0 is a Border whose Grid printRazdelHeader and
                // loadReferences read as the section header.
                PanelMul pm = p.Children[1] as PanelMul;
                pm.Ref = "";
                return pm;
            }

            return base.getMainElementOfTabItem(ti);
        }
        public override void processTags(XmlTextWriter w, UIElement ui) {
            if (ui is PanelMul && (ui as PanelMul).Id == SECTION_ID) {
                // Sections written for file export leave out empty rows and cells; database saves
                // keep them so the layout can be restored.
                drawPanelAsGrid(w, ui as PanelMul, !IsDatabaseSaveLoad);
                
            } else
                base.processTags(w, ui);
        }
        /// <summary>
        /// After the base, writes the title element with one item per title field, then opens the
        /// sections element that endInfo closes.
        /// </summary>
        public override void beginInfo(XmlTextWriter w) {
            base.beginInfo(w);
            start(w, "title");
            runTitle(w);
            end(w); // title
            // The sections element is closed in endInfo after the section panels are written, so
            // beginInfo and endInfo must stay paired.
            start(w, "sections");
        }
        /// <summary>
        /// The base end steps run first, then the sections element opened in beginInfo is closed.
        /// </summary>
        public override void endInfo(XmlTextWriter w) {
            base.endInfo(w);
            end(w);
        }

        /// <summary>
        /// Writes one title item whose name is the field's Id and whose value is its text. For
        /// database saves, the extra attributes from writeExtraAtrib follow.
        /// </summary>
        private void runOneTitleTag(XmlTextWriter w, TextBox1 t) {
            string s = t.Id;
            // A field with no Id stops the whole save with an exception.
            if (string.IsNullOrWhiteSpace(s)) {
                throw new Exception("Не задан Id для одного или нескольких полей блока title!");
            }
            start(w, "item");
            attr(w, NAIM_PREDPR, s);
            attr(w, "value", t.Text);

            if (IsDatabaseSaveLoad) {
                // Setting CanAC on okpo before writeExtraAtrib makes the saved AC data allow
                // editing when the form is loaded again.
                if (t.Id == "okpo") {
                    t.CanAC = true;
                }
                // Written after value, inside the same item element.
                writeExtraAtrib(w, "value", t);
            }

            end(w); // item
        }

        /// <summary>
        /// Re-reads the identifiers on every call; nothing is cached.
        /// </summary>
        private void parseIfNeeded() {
            parseFile();
        }

        /// <summary>
        /// For IDF 2 and IDP 4 the name holds 002 and 004. OKPO and year come from the title
        /// fields, and the period code comes from getPeriodExtended.
        /// </summary>
        public override string getFilename() {
            parseIfNeeded();
            string per = getPeriodExtended();
            string year = getYearFromForm();
            string okpo = getOkpoFromForm();

            // Pattern: OKUD_IDF_IDP_OKPO_year_period__timestamp_guid.xml, with IDF and IDP padded
            // to three digits. The GUID keeps repeated exports in the same minute from clashing.
            string fn = string.Format("{0}_{1}_{2}_{3}_{4}_{5}__{6}_{7}.xml", OKUD, IDF.PadLeft(3, '0'), IDP.PadLeft(3, '0'), okpo, year, per, DateTime.Now.ToString("yyyyMMddHHmm"), Guid.NewGuid().ToString("N"));
            return fn;
        }

        /// <summary>
        /// Static wrappers, so that getRosstatRows1 can use the row helpers without an instance.
        /// </summary>
        public static Dictionary<int, List<UIElement>> getMapOfRows(Grid g) {
            Dictionary<int, List<UIElement>> res = CommonHelper.getMapOfRows(g);
            return res;
        }

        public static List<UIElement> getCellsSorted(List<UIElement> listOfCellsInRow) {
            return CommonHelper.getCellsSorted(listOfCellsInRow);
        }

        /// <summary>
        /// Wraps one panel's rows in a section element whose code is the panel's TagName.
        /// </summary>
        protected void drawPanelAsGrid(XmlTextWriter w, PanelMul p, bool passEmpty) {
            start(w, "section", "code", p.TagName);
            drawNewWay(w, p, passEmpty);
            end(w);
        }

        /// <summary>
        /// Writes one row element for each row with a code. Spec values go out as attributes and
        /// cells as children, starting from index 2 past the label columns. Spec cells are left
        /// out. Read-only cells are written only when they are empty, skipping is on, and the row
        /// is not a button row with a default value.
        /// </summary>
        private void drawNewWay(XmlTextWriter w, PanelMul p, bool passEmpty) {
            // isSkeep is the opposite of passEmpty and affects only read-only cells below.
            bool isSkeep = !passEmpty;
            List<RowRosstat> l = getRosstatRows(p, false);
            foreach (RowRosstat r in l) {
                string code = r.getRowCode();

                bool isEmpty = r.isEmpty();
                // Empty rows are dropped only for file export.
                if (isEmpty && passEmpty) continue;
                
                // Rows without a code, such as spacer rows, are never written.
                if (code != "") {
                    start(w, "row", "code", code);
                    if (r.listSpecColumns.Count > 0) {
                        // Spec values become attributes of the row element, ahead of any cell
                        // child.
                        r.writeSpecifics(w, passEmpty);
                    }
                    for (int i = 2; i < r.ListCells.Count; i++) {
                        RSCell rr = r.ListCells[i];
                        // Blank cells are dropped only for file export.
                        if (string.IsNullOrWhiteSpace(rr.Value) && passEmpty) continue;
                        if (rr.HasSpec) continue;
                        // For a file export every read-only cell is left out. For a database save,
                        // a read-only cell that holds 5 is left out while an empty one is written.
                        if (rr.ReadOnly) {
                            bool isreaOnlyAndEmpty = isSkeep && (rr.elem is TextBox1 && (rr.elem as TextBox1).IsEmpty);
                            bool strangeButton = false;
                            if (r.HasButtons && rr.elem is TextBox1 && (rr.elem as TextBox1).IsEmpty && !string.IsNullOrWhiteSpace((rr.elem as TextBox1).ValueDefault)) strangeButton = true;
                            if (!isreaOnlyAndEmpty || strangeButton) {
                                continue;
                            }
                        }
                        rr.writeTag(w);
                    }
                    end(w);
                }
            }
        }

        /// <summary>
        /// An alternative way of writing a section: rows from grid row 2, spec values as attributes
        /// taken from each cell's Descr, and each written cell as a col element named by the header
        /// at the same index.
        /// </summary>
        private void drawOldWay(XmlTextWriter w, PanelMul p, bool passEmpty) {
            Grid g = p.Child as Grid;
            List<UIElement> listCells = new List<UIElement>();
            Dictionary<int, List<UIElement>> map = getMapOfRows(g);
            List<UIElement> listRow2 = getCellsSorted(map[1]);
            for (int i = 0; i < g.RowDefinitions.Count; i++) {
                // Rows 0 and 1 are headers.
                if (i == 0 || i == 1) continue;

                List<UIElement> list = getCellsSorted(map[i]);

                List<int> listReal = new List<int>();
                // Collects the indices of the cells processCells would write, only to tell whether
                // the row has content.
                processCells(list, passEmpty, (t, j) => listReal.Add(j)
                );

                List<string> specs = findSpecifics(list);

                List<string> tot = new List<string>();
                // Keeps the specs whose value part after SPEC_DIV is not empty.
                specs.ForEach((sp) => { string[] a = sp.Split(SPEC_DIV.ToCharArray()); if (a[1].Length > 0) tot.Add(sp); });
                if (listReal.Count == 0 && tot.Count == 0 && passEmpty) continue; // проверяем, не пустая ли строка
                string rowCode = getRowCode(list);
                if (string.IsNullOrWhiteSpace(rowCode)) continue;
                start(w, "row", "code", rowCode);

                if (specs.Count > 0) {
                    for (int j = 0; j < specs.Count; j++) {
                        string[] arr = specs[j].Split(SPEC_DIV.ToCharArray());
                        // The spec name from Descr becomes the attribute name, and the text
                        // becomes its value.
                        w.WriteAttributeString(arr[0], arr[1]);
                    }
                }
                processCells(list, passEmpty, (ttt, j) => {
                    // The column code is the header text at the same index, not trimmed of zeros.
                    string colName = getColName(listRow2, j);
                    start(w, "col", "code", colName);
                    writeTagableAttrib(w, ttt);
                    end(w);
                });


                end(w);
                
            }
        }

        /// <summary>
        /// One name-value string for each cell that has a spec, in cell order.
        /// </summary>
        List<string> findSpecifics(List<UIElement> listCells) {
            List<string> res = new List<string>();
            for (int i = 0; i < listCells.Count; i++) {
                string s = getRefValue(listCells[i]);
                if (s != null) res.Add(s);
            }
            return res;
        }

        /// <summary>
        /// Returns the spec name, SPEC_DIV and the box text for a cell whose panel holds a Grid
        /// with a TextBox1 first. It returns null when the box has no Descr or an empty first Descr
        /// part. Descr s1♣… with text 45 gives s1, SPEC_DIV, 45.
        /// </summary>
        private string getRefValue(UIElement u) {
            Border b = u as Border;

            Panel p = b.Child as Panel;
            if (p.Children.Count == 0) return null;
            if (p.Children[0] is Grid) {
                Grid g = p.Children[0] as Grid;
                TextBox1 t = g.Children[0] as TextBox1;
                if (string.IsNullOrWhiteSpace(t.Descr)) return null;
                string[] ss = t.Descr.Split(new char[] { DESC_DIVIDER });
                if (string.IsNullOrWhiteSpace(ss[0])) return null;

                return ss[0] + SPEC_DIV + t.Text;
            } else return null;
        }

        private string getColName(List<UIElement> listCellsOfSecondRow, int i) {
            Border b = listCellsOfSecondRow[i] as Border;
            string s = getColName(b);
            return s;
        }

        /// <summary>
        /// Header text is all the inlines of the panel's first TextBlock, joined with no separator.
        /// </summary>
        private string getColName(Border b) {
            Panel p = b.Child as Panel;

            UIElement ui = p.Children[0];
            TextBlock tb = ui as TextBlock;
            string s = CommonHelper.getInlinesTextsOneString(tb, "");
            return s;
        }


        /// <summary>
        /// The row code sits in the third cell, index 2. A cell that is empty or not a TextBlock1
        /// gives "", and callers skip such rows.
        /// </summary>
        private string getRowCode(List<UIElement> list) {
            UIElement ui = list[2];
            Border b = ui as Border;
            Panel p = b.Child as Panel;
            if (p.Children.Count == 0) return "";
            if (p.Children[0] is TextBlock1) {
                // Inlines are joined with spaces here, unlike the column headers.
                string res = CommonHelper.getInlinesTextsOneString(p.Children[0] as TextBlock1, " ");

                return res;
            }
            return "";
        }

        private List<string> getAllXamls(List<UIElement> list) {
            List<string> res = new List<string>();
            foreach (UIElement u in list) {
                string s = CommonHelper.getXamlFromElement(u);
                res.Add(s);
            }
            return res;
        }

        /// <summary>
        /// Unwraps a cell to its control: a Border inside gives its TextBox1 child, a Grid gives
        /// its first child as TextBox1, and anything else is returned as it is. The first two give
        /// null when that child is not a TextBox1.
        /// </summary>
        private UIElement getMainElementInCell(UIElement ui ) {
            UIElement res = null;
            int j = Grid.GetColumn(ui);
            Panel p = (ui as Border).Child as Panel;

            UIElement u = p.Children[0];
            if (u is Border) {
                res = (u as Border).Child as TextBox1;
            } else if (u is Grid) {
                res = (u as Grid).Children[0] as TextBox1;
            } else {
                res = u;
            }
            return res;
        }

        /// <summary>
        /// The first SIGNTIFICAL_COL cells are labels and the row code; data cells start at 3.
        /// </summary>
        private void processSignCells(List<UIElement> listOfCells, Action<UIElement, int> act) {
            for (int i = SIGNTIFICAL_COL; i < listOfCells.Count; i++) {
                UIElement u = (getMainElementInCell(listOfCells[i]));
                act(u, i);
            }
        }

        /// <summary>
        /// Calls act for data cells whose control is a TextBox1 without a Descr, so not a spec
        /// cell, and which is either not auto-filled or is a reference field. With passEmpty, blank
        /// cells are skipped.
        /// </summary>
        private void processCells(List<UIElement> list, bool passEmpty, Action<TextBox1, int> act) {
            processSignCells(list, (u, j) => {
                TextBox1 t = u as TextBox1;

                if (t != null && string.IsNullOrWhiteSpace(t.Descr) && (!(t.AC) || !string.IsNullOrWhiteSpace(t.RefText))) {
                    if (!passEmpty || t.Text.Trim().Length > 0) {
                        act(t, j);
                    }
                }
            });
        }



        /// <summary>
        /// Compares the imported document's root name and its code, shifr and form attributes with
        /// this form's values. Each mismatch adds an item holding the expected value, and an empty
        /// list means everything matches.
        /// </summary>
        public override List<ImportCheckItem> checkImportingFormat(XmlDocument doc) {
            List<ImportCheckItem> li = new List<ImportCheckItem>();
            parseIfNeeded();

            XmlNode n = doc.DocumentElement;
            string rn = "report";
            if (n.Name != rn) {
                li.Add(new ImportCheckItem("Корневой элемент", rn));
            }

            // Missing attributes read as empty strings, so they count as mismatches unless the
            // expected value is also empty.
            string cod1 = getAtr(n, "code", "");
            if (cod1 != pi.code) addWrongAtr(li, "code", pi.code);
            string shif = getAtr(n, "shifr", "");
            if (shif != pi.shifr) addWrongAtr(li, "shifr", pi.shifr);

            string ff = getAtr(n, "form", "");
            if (ff != pi.idf) addWrongAtr(li, "form", pi.idf);
            
            return li;
        }

        public override bool NeedAbnInfoInXml {
            get {
                return false;
            }
        }
        private void addWrongAtr(List<ImportCheckItem> a, string s, string v) {
            a.Add(new ImportCheckItem("Неверное значение атрибута " + s, v));
        }

        /// <summary>
        /// Builds the text of one control element for display: the form file name and identifier
        /// first, then each attribute. A tip of 1 is shown as да, and anything else as нет.
        /// </summary>
        internal string showControlAsString(XmlNode n2) {

            string id = getAtr(n2, "id", "");
            string rule = getAtr(n2, "rule", "");
            string cond = getAtr(n2, "condition", "");
            string naim = getAtr(n2, "name", "");
            string per = getAtr(n2, "periodClause", "");
            string fault = getAtr(n2, "fault", "");
            string tip = getAtr(n2, "tip", "");

            List<string> ls = new List<string>() { "id:" + id, "rule:" + rule, "cond:" + cond, "name:" + naim, "peri:" + per, "fault: " + fault, "обяза(tip): " + (tip == "1" ? "да" : "нет") };
            ls.Insert(0, FormInfo.ProcInfo.getFormFilename() + ", " + FormInfo.ProcInfo.getIdentifier());
            
            string all = string.Join("\r\n", ls.ToArray());
            return all;
        }

        public override string[] getRefLines(string refText) {

            if (refText.StartsWith(REF_RS_PREFIX)) {
                refText = refText.Substring(REF_RS_PREFIX.Length);
                // "rs:a, b" becomes the lines "a-a" and "b-b", so inline lists use the same
                // code-name format.
                string[] arr = refText.Split(',');
                string[] arr1 = arr.Select(a => a.Trim() + "-" + a.Trim()).ToArray();
                return arr1;
            } else return base.getRefLines(refText);
        }

        /// <summary>
        /// Declines only when the base declines and the text is not an rs: list.
        /// </summary>
        public override bool IsDeclineRefText(string refText) {
            bool toDec = base.IsDeclineRefText(refText);
            if (!toDec) return toDec;
            bool toDec1 = !refText.StartsWith(REF_RS_PREFIX);
            return toDec1;
        }

        /// <summary>
        /// Removes the subscripts of multiple rows, either in every section or only in the selected
        /// tab. With the title tab selected, the panel is null and nothing is cleared.
        /// </summary>
        public void clearSubscribes(bool isAll = true) {
            if (isAll) {
                processTables(false, (p, list, indTab) => {
                    foreach (RowRosstat r in list) {
                        if (!r.HasButtons) continue;
                        r.clearSubscr();
                    }
                });
            } else {
                PanelMul pm = getMainPanelByTabItemIndex(tab1.SelectedIndex);
                if (pm != null) {
                    List<RowRosstat> rr = getRosstatRows(pm, false);
                    foreach (RowRosstat r in rr) {
                        if (!r.HasButtons) continue;
                        r.clearSubscr();
                    }
                }
            }
        }

        /// <summary>
        /// For each multiple row, the names of the filled spec reference codes are joined with
        /// commas. They are shown as a subscript under the row's label.
        /// </summary>
        private void setSubscribesOneTable(List<RowRosstat> list, int indTab) {
            log("вкладка " + indTab);
            foreach (RowRosstat r in list) {
                if (!r.HasButtons) continue;
                // Names for one row, in cell order.
                List<string> sub = new List<string>();
                
                for (int i = 0; i < r.ListCells.Count; i++) {
                    RSCell r1 = r.ListCells[i];
                    if (!r1.HasSpec) continue;
                    
                    // A spec cell of type Grid is a reference box, and its elem is the TextBox1.
                    if (r1.type == typeof(Grid)) {
                        TextBox1 e = r1.elem as TextBox1;
                        if (string.IsNullOrWhiteSpace(e.Text)) continue;
                        //ВНИМАНИЕ, здесь работает только для НЕ справочников FIASA, поскольку иначе нет привязки к локальному справочнику, как для ОКАТО/ОКТМО
                        if (engineLib.mapRefsLocal.ContainsKey(e.RefText)) {
                            string[] arr = PanelReference.getLinesByRefName(e.RefText);
                            if (arr == null) continue;
                            if (arr.Length == 0) continue;
                            string tt = e.Text;
                            // Dashes inside a code are stored as #MINUS# in reference lines; the
                            // entered code is encoded the same way before the prefix match.
                            if (tt.Contains("-")) tt = tt.Replace("-", "#MINUS#");
                            // Code 12-3 is looked up as the prefix 12#MINUS#3-.
                            string start = tt + "-";
                            string[] arrSel = arr.Where(a => a.StartsWith(start)).ToArray();
                            if (arrSel.Length > 0) {
                                // The part after the code and its dash is the name shown.
                                string sres = arrSel[0].Substring(start.Length);
                                if (sres.Length > 0) {
                                    sub.Add(sres);
                                }
                            }
                        }
                    }
                }
                // A row with no names found keeps whatever subscript it already had.
                if (sub.Count > 0) {
                    string fin = string.Join(",", sub.ToArray());
                    setDescr(r, fin);
                }
            }
        }

        /// <summary>
        /// Rebuilds the subscripts in every section or only in the selected tab; tab 0 gives no
        /// panel, and then nothing happens.
        /// </summary>
        public void setSubscribes(bool isAll = true) {
            log("начали установку сабскрайбов");
            if (isAll) {
                processTables(false, (p, list, indTab) => {
                    setSubscribesOneTable(list, indTab);
                });
            } else {
                PanelMul pm = getMainPanelByTabItemIndex(tab1.SelectedIndex);
                if (pm != null) {
                    List<RowRosstat> rr = getRosstatRows(pm, false);
                    setSubscribesOneTable(rr, tab1.SelectedIndex);
                }
            }
            log("закончили установку сабскрайбов");
        }

        




        /// <summary>
        /// After a reference pick, only the current tab's subscripts are rebuilt.
        /// </summary>
        protected override void afterRefPressed(TextBox1 textBox1, Button btn,string valNew, string valOld, string[] sarr) {
            base.afterRefPressed(textBox1, btn, valNew, valOld, sarr);

            setSubscribes(false);
        }

        /// <summary>
        /// The subscript is kept as the last Run of the label. It goes in parentheses on a new line
        /// when the label already has text; otherwise it is the bare text. Later calls overwrite
        /// that Run instead of adding a new one.
        /// </summary>
        private void setDescr(RowRosstat r, string fin) {
            TextBlock t = r.ListCells[0].elem as TextBlock;
            bool isNewLine = true;
            // An empty label takes the bare text, without a line break or parentheses.
            if (t.Inlines.Count == 0) isNewLine = false;

            if (t.Inlines.Count == 0 || RSCell.isBadRun(t.Inlines.LastInline)) {
                if (isNewLine) {
                    t.Inlines.Add(new LineBreak());
                }
                Run rrr = new Run();
                // The Tag marks this Run as the description.
                rrr.Tag = "run_descr";
                t.Inlines.Add(rrr);
            }

            Run r1 = t.Inlines.LastInline as Run;
            if (r1 != null) {
                string otkr1 = "";
                string otkr2 = "";
                if (isNewLine) {
                    otkr1 = "(";
                    otkr2 = ")";
                }
                // For fin 'A,B' on a label that already has text, the last Run becomes (A,B).
                r1.Text = otkr1 + fin + otkr2;
            }
        }

        /// <summary>
        /// On a cloned row the copied subscript Run, and the line break before it, are taken out of
        /// the label cell, so the clone starts without the source row's description.
        /// </summary>
        public override void processCellAfterTableClone(FrameworkElement fe, int i) {
            base.processCellAfterTableClone(fe, i);

            // Only the cell at index 1 of the cloned row is cleaned.
            if (fe is Border && i == 1) {
                string ss = fe.getXamlFromElement();
                Border b = fe as Border;
                if (b.Child != null && b.Child is Panel) {
                    Panel p = b.Child as Panel;
                    if (p.Children.Count > 0 && p.Children[0] is TextBlock) {
                        TextBlock t = p.Children[0] as TextBlock;
                        if (t.Inlines.Count > 0 && !RSCell.isBadRun(t.Inlines.LastInline)) {
                            t.Inlines.Remove(t.Inlines.LastInline);
                            
                            // The line break that setDescr added before the Run is removed too.
                            if (t.Inlines.Count > 0 && t.Inlines.LastInline is LineBreak) t.Inlines.Remove(t.Inlines.LastInline);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Writes the section's heading as an h-3 span. The heading is the first TextBlock in the
        /// first cell of the header grid beside the panel.
        /// </summary>
        private void printRazdelHeader(StreamWriter w, PanelMul p) {
            Panel p1 = p.Parent as Panel;
            int i1 = p1.Children.Count;
            Border b0 = p1.Children[0] as Border;
            Grid g0 = b0.Child as Grid;
            Border b1 = g0.Children[0] as Border;
            Panel p2 = b1.Child as Panel;
            TextBlock tb = p2.Children[0] as TextBlock;
            printSpan(w, "h-3", tb.Text);
        }

        /// <summary>
        /// FileMode.Create replaces any file already at that path.
        /// </summary>
        private Stream getStreamToPrint(string s) {
            Stream output = new FileStream(s, System.IO.FileMode.Create);

            return output;
        }

        private void printSpan(StreamWriter w, string s, string text) {
            w.WriteLine(string.Format("<span class='{0}' >", s) + text + "</span>");
        }

        /// <summary>
        /// Writes the title page as one paragraph with a page break after it: the fixed header, the
        /// form title from the first title panel, a period, year and name table, and then a two-row
        /// table of the second title panel's captions and values.
        /// </summary>
        private void printTitlePage(StreamWriter w) {
            pritntParStart(w, true);
            printSuperHeader(w);

            // At least two title panels are expected; arr[0] holds the title cell and arr[1] the
            // captions.
            PanelMul[] arr = findPanelMulById(TITLE_ID);
            Grid g5 = arr[0].Child as Grid;
            UIElement e = findElemFromGrid(g5, 0, 0);
            TextBlock1 t = getMainElementInCell(e) as TextBlock1;
            printSpan(w, "h-2", t.Text);
            printTableStart(w);
            printTableRow(w, 0, false, "Отчетный период", FormInfo.PeriodOnForm.Period.Verbosed);
            printTableRow(w, 1, false, "Год", getYearToTitle());
            string name = findAtribValueById(NAIM_PREDPR);
            printTableRow(w, 2, false, "Наименование предприятия", name);
            printTableEnd(w);

            Grid g1 = arr[1].Child as Grid;
            List<string> list3 = new List<string>();
            List<string> list4 = new List<string>();
            for (int i = 0; i < g1.ColumnDefinitions.Count; i++) {
                UIElement e11 = findElemFromGrid(g1, 0, i);
                UIElement e12 = findElemFromGrid(g1, 1, i);
                TextBlock tt = getMainElementInCell(e11) as TextBlock;
                UIElement ui = getMainElementInCell(e12);
                list3.Add(tt.Text);
                // Values come from TextBlock or TextBox text; any other control prints as -.
                if (ui is TextBlock) list4.Add((ui as TextBlock).Text);
                else if (ui is TextBox) list4.Add((ui as TextBox).Text);
                else list4.Add("-");
            }

            printTableStart(w);
            printTableRow(w, 0, false, list3.ToArray());
            printTableRow(w, 1, false, list4.ToArray());
            printTableEnd(w);

            w.WriteLine("</p>");
        }

        /// <summary>
        /// Returns the first child placed at row r and column c, or null.
        /// </summary>
        private UIElement findElemFromGrid(Grid g, int r, int c) {
            foreach (UIElement u in g.Children) {
                if (Grid.GetRow(u) == r && Grid.GetColumn(u) == c) {
                    return u;
                }
            }
            return null;
        }
        /// <summary>
        /// Commas become dots, so 33,33 prints as 33.33.
        /// </summary>
        static string dbl2Str(double d) {
            string s = d.ToString().Replace(",", ".");
            return s;
        }
        /// <summary>
        /// Cells share 100% equally, rounded to two decimals. In main rows the first cell is twice
        /// as wide and the second half as wide: with 4 cells, 50%, 12.5%, 25%, 25%. Commas are
        /// replaced so the CSS decimal stays valid under any culture.
        /// </summary>
        static void printTableRow(StreamWriter w, int r, bool main, params string[] sarr) {
            double width = 100.0 / sarr.Length;
            width = Math.Round(width, 2);
            string s1 = dbl2Str(width);
            w.WriteLine("<tr>");
            int i = 0;
            foreach (string s in sarr) {
                string a = "";
                if (i == 0) {
                    // The first cell of row 0 gets a full border, the first cell of every other
                    // row gets a left border, and every cell of row 0 gets a top border.
                    if (r == 0) a = " corner ";
                    else a = " sided ";
                }
                if (r == 0) a += " upper ";

                string stStyle = "width: " + s1 + "%";
                if (main) {
                    if (i == 0) stStyle = "width: " + dbl2Str(width*2) + "%";
                    if (i == 1) stStyle = "width: " + dbl2Str(width * 0.5) + "%";
                }
                w.Write(string.Format("<td class='{0}' style='{1}' >", a, stStyle));
                w.Write(s);
                w.Write("</td>");
                i++;
            }
            w.WriteLine("</tr>");
        }

        private static void printTableStart(StreamWriter w, string styleForTable = "") {
            w.WriteLine("<table " + styleForTable + " >");
        }

        private static void printTableEnd(StreamWriter w) {
            w.WriteLine("</table>");
        }

        /// <summary>
        /// isBreak adds a page break after the paragraph.
        /// </summary>
        private void pritntParStart(StreamWriter w, bool isBreak) {
            string s;
            if (isBreak) s = "style='page-break-after:always;'"; else s = "";
            w.WriteLine("<p " + s + " >");
        }
        /// <summary>
        /// Writes a title item for every TextBox1 under the title panels' cells, unless its Pass
        /// flag is set.
        /// </summary>
        private void runTitle(XmlTextWriter w) {
            PanelMul[] titles = findPanelMulById(TITLE_ID);
            foreach (PanelMul p in titles) {
                List<UIElement> list1 = new List<UIElement>();
                Grid g4 = p.Child as Grid;
                foreach (UIElement u in g4.Children) {
                    Border b = u as Border;
                    Panel pp = b.Child as Panel;
                    if (pp.Children.Count > 0) {
                        UIElement ui = (getMainElementInCell(u));
                        // Only cells whose control unwraps to a TextBox1 are kept.
                        if (ui is TextBox1) list1.Add(u);
                    }
                }
                foreach (UIElement u in list1) {
                    // processAll visits the TextBox1 controls inside each kept cell.
                    processAll<TextBox1>(u, t => {
                        if (!t.Pass) runOneTitleTag(w, t);
                    });
                }
            }
        }

        /// <summary>
        /// Reads file s as windows-1251, puts a windows-1251 XML declaration in front, parses it
        /// and saves it over the same file, so the saved file declares that encoding.
        /// </summary>
        private void refact(string s) {
            string rrr1 = System.IO.File.ReadAllText(s, enc1251);
            rrr1 = @"<?xml version=""1.0"" encoding=""windows-1251""?>" + rrr1;
            XmlDocument doc1 = new XmlDocument();
            doc1.LoadXml(rrr1);

            doc1.Save(s);
        }

        /// <summary>
        /// Three centred one-cell tables of fixed text. The method is static so that getSuperHeader
        /// can reuse it.
        /// </summary>
        private static void printSuperHeader(StreamWriter w) {
            printTableStart(w, "style='width:100%; text-align:center;  font-size:150%; font-weight: bold; '");
            printTableRow(w, 0, false, "ФЕДЕРАЛЬНОЕ СТАТИСТИЧЕСКОЕ НАБЛЮДЕНИЕ");
            printTableEnd(w);

            printTableStart(w, "style='width:100%; text-align:center; font-size:120%; '");
            printTableRow(w, 0, false, "КОНФИДЕНЦИАЛЬНОСТЬ ГАРАНТИРУЕТСЯ ПОЛУЧАТЕЛЕМ ИНФОРМАЦИИ");
            printTableEnd(w);

            printTableStart(w, "style='width:100%; text-align:center; '");
            printTableRow(w, 0, false, "" +
                "Нарушение порядка представления статистической информации, а равно представление недостоверной статистической информации влечет ответственность, установленную статьей 13.19 Кодекса Российской Федерации об административных правонарушениях от 30.12.2001 № 195-ФЗ, а также статьей 3 Закона Российской Федерации от 13.05.92 № 2761-1 'Об ответственности за нарушение порядка представления государственной статистической отчетности'");
            printTableEnd(w);
        }
        /// <summary>
        /// CSS for printDoc: h-2 and h-3 headings; corner, sided and upper cell borders; and c1 to
        /// c4 and csub for the signature block.
        /// </summary>
        private void printStyles(StreamWriter w) {
            w.WriteLine("<style>");
            w.WriteLine(@"
.tbl_bottom td
{
    border:1px sold green;
}
.h-2
{
/*color:red;*/
font-size:150%;
font-weight: bold;
}

.h-3
{
/*color:blue;*/
font-size:125%;
font-weight: bold;
}

body
{
width: 640px;
font-size:8pt;
}
p
{
/*width: 640px;
background-color:red;*/
}

table 
{
margin: 10px 0px;
border-collapse: collapse;

}

td
{
border-right: 1px solid black; 
border-bottom: 1px solid black; 
}

.sided
{
border-left: 1px solid black; 
}

.upper
{
border-top: 1px solid black; 
}

.corner
{
border: 1px solid black;
}

.c1{
		
border:none;
		}

		.c2,.c3,.c4{
		width:17%;
		
border:none;
		}

.c1,.c2,.c3,.c4{
		text-align:center;
		
		}
.csub
{
border-bottom: 1px solid black;
}

");
            w.WriteLine("</style>");
        }

        /// <summary>
        /// Fills the signature block: #dolg, #fio and #phone get the given texts, and the date is
        /// left blank.
        /// </summary>
        private static string printBottomTablesWithSigns(string dol, string fi, string pho) {
            string s = @"
<p><table style='width:100%; 
border-collapse: separate; border-spacing: 17px 0px; 
border-left:none;
border-top:none;
' >
	
	<tr>
        <td style='padding:0px 10px;' class='c1' rowspan='4'>
Должностное лицо, ответственное за предоставление
статистической информации (лицо, уполномоченное
предоставлять статистическую информацию от
имени юридического лица или от имени гражданина,
осуществляющего предпринимательскую 
деятельность без образования юридического лица
</td>
		<td class='c2 csub'>#dolg</td>
		<td class='c3 csub' >#fio</td>
		<td class='c4 csub' >&nbsp;</td>
	</tr>
	<tr>

		<td class='c2'>(должность)</td>
		<td class='c3' >(ФИО)</td>
		<td class='c4' >(подпись)</td>
	</tr>
	<tr>

		<td class='c2 csub'>#phone</td>
		<td class='c3 csub' >#date</td>
		<td class='c4' ></td>
	</tr>
	<tr>

		<td class='c2'>(телефон)</td>
		<td class='c3' >(дата)</td>
		<td class='c4' ></td>
	</tr>
</table>
</p>
";
            // Values are inserted as they are, so they may carry HTML such as &nbsp;.
            s = s.Replace("#date", "&nbsp;");
            s = s.Replace("#dolg", dol);
            s = s.Replace("#fio", fi);
            s = s.Replace("#phone", pho);
            StringBuilder sb = new StringBuilder();
            sb.Append("<div>");
            sb.Append(s);
            sb.Append("</div>");
            return sb.ToString();
        }



        /// <summary>
        /// Text of a title-page field, or &amp;nbsp; when the field is missing or blank, so the
        /// HTML cell is never empty.
        /// </summary>
        private string getFieldFromFirstPage(string id) {
            string def = "&nbsp;";
            TextBox1 f = findTextBoxByIdFree(pageFirst, id);
            if (f == null) return def;
            string s2 = f.getText();
            if (string.IsNullOrWhiteSpace(s2)) s2 = def;
            return s2;
        }

        /// <summary>
        /// Writes the open form as an HTML file named rosstat_temp.html in the temp folder and
        /// returns its path. Errors go to engineLib.runEx, and the method then returns null.
        /// </summary>
        public string printDoc() {
            string output;
            Stream o;
            try {
                // The same name is used on every call, so each print overwrites the previous file.
                output = engineLib.getFileInTemp(@"rosstat_temp.html");
                o = getStreamToPrint(output);
                StreamWriter w1 = new StreamWriter(o, enc1251);
                w1.WriteLine(@"<!DOCTYPE HTML PUBLIC ""-//W3C//DTD HTML 4.01 Transitional//EN"" ""http://www.w3.org/TR/html4/loose.dtd"">");
                
                w1.WriteLine("<html>");
                w1.WriteLine("<head>");
                printStyles(w1);
                w1.WriteLine("</head>");

                string dolgnost = getFieldFromFirstPage(ID_OTV_DOLGNOST);
                string fio = getFieldFromFirstPage(ID_OTV_FIO);
                string phone = getFieldFromFirstPage(ID_PHONE);

                string bottom = printBottomTablesWithSigns(dolgnost, fio, phone);

                w1.WriteLine("<body>");
                
                printTitlePage(w1);

                // true includes the two header rows in each section's list.
                processTables(true, (p, list,indTab) => {
                    List<RowRosstat> l = list;
                    pritntParStart(w1, true);
                    printRazdelHeader(w1, p);
                    printTableStart(w1, "style='width: 100%;' ");
                    int i = 0;
                    foreach (RowRosstat rr in l) {
                        string[] arr = rr.ListCells.Select(c => {
                            RSCell rz = c;
                            return c.Value;
                        }).ToArray();
                        // The row counter restarts at 0 for each section, so only the first header
                        // row of each table gets the top-border classes.
                        printTableRow(w1, i, true, arr);
                        i++;
                    }
                    printTableEnd(w1);
                    w1.WriteLine("</p>");
                });
                w1.WriteLine(bottom);


                w1.WriteLine("</body>");
                w1.WriteLine("</html>");


                w1.Flush();
                w1.Close();
            } catch (Exception ex) {
                engineLib.runEx(ex);
                return null;
            }

            
            return output;
            
        }

        

        /// <summary>
        /// Clears the subscripts on the current tab, lets each field that has a Descr reset itself
        /// when its coordinate matches coor, and then rebuilds the subscripts.
        /// </summary>
        public void resetAllTextByCoords(string coor) {
            clearSubscribes(false);

            processElements(u => {
                if (u is TextBox1) {
                    if (!string.IsNullOrWhiteSpace((u as TextBox1).Descr)) {
                        TextBox1 t = u as TextBox1;
                        
                        resetOneTextBoxIfNeeded(t, coor);
                    }
                }
            });

            setSubscribes(false);
        }

        /// <summary>
        /// Delegates to VldInfo.resetTextIfCoordinateMatch, passing this form.
        /// </summary>
        public void resetOneTextBoxIfNeeded(TextBox1 t, string coor) {
            bool b = VldInfo.resetTextIfCoordinateMatch(t, this, coor);
        }

        /// <summary>
        /// OKUD, then the form's initial file name in brackets, then the base title.
        /// </summary>
        public override string FormTitleExt {
            get {
                ProcInfoRosstat p = FormInfo.ProcInfo as ProcInfoRosstat;
                return OKUD +" [" + p.FileNameInit + "] " + base.FormTitleExt;
            }
        }

        /// <summary>
        /// After the base loads references, sets length limits and code restrictions on title
        /// fields, lets section header rows grow, and clears spacer rows.
        /// </summary>
        protected override void loadReferences() {
            base.loadReferences();

            FrameworkElement fe = getMainElementOfTabItem(tab1.Items[0] as TabItem);
            // Length limits: phone 30, leader name 182, post 255.
            setMaxLenToAtribFree(fe , ID_PHONE, 30);
            setMaxLenToAtribFree(fe , ID_LEADER_FIO, 182);
            setMaxLenToAtribFree(fe , ID_OTV_DOLGNOST, 255);

            // The responsible person's name box is auto-filled yet editable, and limited to
            // MAX_FIO_ELEM characters.
            TextBox1 f = findTextBoxByIdFree(fe , ID_OTV_FIO);
            if (f != null) {
                f.CanAC = true;
                f.AC = true;
                f.MaxLength = MAX_FIO_ELEM;
            }

            // okved, okfs, okato and okpo are looked up in tab 0's main element, and oktmo in
            // pageFirst.
            TextBox1 r = findTextBoxByIdFree(fe , "okved");
            if (r != null) {
                TextBox1.setSimpleRestrOkved(r);
            }
            r = findTextBoxByIdFree(fe , "okfs");
            if (r != null)  TextBox1.setSimpleRestrOKFS(r);
            r = findTextBoxByIdFree(fe , "okato");
            if (r != null)  TextBox1.setSimpleRestrOKATO(r);
            r = findTextBoxByIdFree(pageFirst , "oktmo");
            if (r != null) {
                TextBox1.setSimpleRestrOKTMO(r);
            }
            r = findTextBoxByIdFree(fe , "okpo");
            if (r != null)  TextBox1.setSimpleRestrOKPO(r);

            for (int tab = 1; tab < tab1.Items.Count; tab++) {
                FrameworkElement elem = getMainElementOfTabItem(tab1.Items[tab] as TabItem);

                Panel p0 = (elem.Parent as Panel);
                Border b0 = p0.Children[0] as Border;
                Grid g11 = b0.Child as Grid;
                // The section header row is set to Auto height, so long section titles are not cut
                // off.
                g11.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Auto);
            }
            clearEmptyRows();
        }

        /// <summary>
        /// Rows without a code are spacer rows. Their reference cells are cleared and the picker
        /// button is hidden so they cannot be filled.
        /// </summary>
        void clearEmptyRows() {
            // Data rows only, without the header rows.
            processTables(false, (p, list, i) => {
                foreach (RowRosstat r in list) {
                    string rowCode = r.getRowCode();
                    if (!string.IsNullOrWhiteSpace(rowCode)) continue;

                    r.processCells(c => {
                        if (c.IsRef) {
                            TextBox1 t = c.elem as TextBox1;
                            if (t != null) {
                                t.Text = "";
                                var parent = t.Parent as Grid;
                                if (parent != null) {
                                    // The picker button is the second child of the box's Grid.
                                    var button = parent.Children[1] as Button;
                                    button.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// Auto-filled boxes that cannot be edited get only a context menu and skip the base
        /// initialisation; all other boxes go through the base.
        /// </summary>
        protected override void setTextBoxInit(TextBox1 tb1) {
            if (tb1.Descr == "♣4♣pril_okved_06") {
                ttt = tb1;
            }
            
            if (tb1.AC && !(tb1.CanAC)) {
                tb1.createContextMenu();
            } else
                base.setTextBoxInit(tb1);
        }

        /// <summary>
        /// Takes the second part after splitting on ☻, so 10☻3 gives 3.
        /// </summary>
        string getNegr(string s) {
            string[] arr = s.Split(new char[] { '☻' });
            return arr[1];
        }
        /// <summary>
        /// A decimal restriction with facets 10 and 11 is rewritten as one
        /// XmlSchemaFacetRosstatDecimal entry whose value is fin10.fin11. The index comes from
        /// engineLib.listRestr.
        /// </summary>
        protected override void correctRestrIfNeeded(TextBox1 tb1) {
            base.correctRestrIfNeeded(tb1);

            if (string.IsNullOrWhiteSpace(tb1.restr)) return;

            if (!tb1.restr.StartsWith("-1☻decimal☺")) return;
            if (!(tb1.restr.Contains("☺10☻") && tb1.restr.Contains("☺11☻"))) return;

            string zz = typeof(XmlSchemaFacetRosstatDecimal).Name;
            // Index of this facet type in engineLib.listRestr, or -1 when it is not listed.
            int ind = engineLib.listRestr.IndexOf(zz);
            string[] arr = TextBox1.getBreakedEncodedRestricts(tb1.restr);
            List<string> al = new List<string>(arr);
            string fin10 = "", fin11 = "";
            foreach (string s in al) {
                if (s.StartsWith("10☻")) fin10 = getNegr(s);
                if (s.StartsWith("11☻")) fin11 = getNegr(s);
            }

            // With facet 10 value 15 and facet 11 value 2, the new restriction is -1☻decimal☺,
            // then the index, then ☻ and 15.2. Every other facet is dropped.
            string a1 = "-1☻decimal☺" + ind + "☻" + fin10 + "." + fin11;
            tb1.restr = a1;
        }

        protected override IComparer<PanelMul> getCustomComparer() {
            return null;
        }
        /// <summary>
        /// Orders panels by their TagName read as an integer; when either TagName is not a number,
        /// the pair compares as equal.
        /// </summary>
        class MyCom : IComparer<PanelMul> {
            public int Compare(PanelMul x, PanelMul y) {
                string t1 = x.TagName, t2 = y.TagName;
                int i1, i2;
                if (int.TryParse(t1, out i1) && int.TryParse(t2, out i2)) {
                    return i1.CompareTo(i2);
                } else return 0;
            }
        }

        /// <summary>
        /// Each section element becomes its own document, in the same order as the source.
        /// </summary>
        public static List<XmlDocument> getRazdelsFromFullDoc(XmlDocument doc) {
            ///все формы одинаковы с точки зрения того, куда секции кладутся
            XmlNodeList n23 = doc.DocumentElement.SelectNodes(XPATH_SECTIONS);
            List<XmlDocument> matrix = new List<XmlDocument>();
            foreach (XmlNode n in n23) {
                XmlDocument doc1 = new XmlDocument();
                doc1.LoadXml(n.OuterXml);
                matrix.Add(doc1);
            }
            return matrix;
        }

        /// <summary>
        /// Same as visualize(p, sgn) with no text placed above the header.
        /// </summary>
        public static void visualize(string p) {
            visualize(p, null);
        }

        /// <summary>
        /// Renders a saved report file as HTML using the form template found by the report's code
        /// and version attributes. Header and section counts must match or it throws.
        /// </summary>
        public static void visualize(string p, string sgn) {
            
            // The report file is loaded first, and its code and version choose the template.
            XmlDocument doc1 = new XmlDocument();
            doc1.Load(p);
            XmlAttribute a = doc1.DocumentElement.Attributes["code"];
            if (a == null) throw new Exception("в отчете не найден атрибут code");
            XmlAttribute v = doc1.DocumentElement.Attributes["version"];
            if (v == null) throw new Exception("в отчете не найден атрибут version");

            string s = getTemplate(a.Value, v.Value);
            XmlDocument docCU = new XmlDocument();
            docCU.Load(s);
            // Each tab's second GridSplittered2 is a table, and the text of the first
            // TextBlockFake in its first GridSplittered2 is that table's heading. The two lists
            // pair up by position.
            XmlNodeList nlist = docCU.DocumentElement.SelectNodes("tabs/tab/GridSplittered2/elems/Border/StackPanel/GridSplittered2[2]");
            XmlNodeList nlist1 = docCU.DocumentElement.SelectNodes("tabs/tab/GridSplittered2/elems/Border/StackPanel/GridSplittered2[1]/elems/Border[1]/WrapPanel/TextBlockFake/@text");
            if (nlist.Count != nlist1.Count) {
                throw new Exception("Не совпадает количество заголовков разделов и самих разделов"); 
            }
            List<GridSplittered2> lgs = new List<GridSplittered2>();
            int ind = 0;
            foreach (XmlNode nn in nlist) {
                GridSplittered2 gs = new GridSplittered2();
                gs.initFromXml(nn); 
                // Rows are sorted by the common helper, and writeTable walks them by index.
                Dictionary<int, List<UIElement>> map = CommonWpfLib.utils.CommonHelper.getMapOfRowsSorted(gs);
                gs.Map = map;
                gs.titleForHtml = ((nlist1[ind] as XmlAttribute).Value);
                ind++;
                lgs.Add(gs);
            }

            // Reference code-to-name maps from the template, used to show names for codes.
            Dictionary<string, Dictionary<string, string>> map1 = loadLocalMaps(docCU);

            // Written to aaa.html in the temp folder, overwriting any earlier output.
            string s1 = System.IO.Path.Combine(engineLib.getTmpDir(), "aaa.html");
            StringBuilder sb = new StringBuilder("<html>");
            createStyle(sb);
            sb.AppendLine("<body>");
            // sgn goes into the body as raw markup, ahead of the header.
            if (!string.IsNullOrWhiteSpace(sgn)) {
                sb.Append(sgn);
            }
            string sup = getSuperHeader();
            sb.AppendLine(sup);




            string tit = lgs[0].titleForHtml; // по идее всегда одна таблица основная
            sb.AppendLine("<p class='p1' >");
            sb.AppendFormat("<span style='font-weight:bold; font-size:200%;' >{0}</span>", tit);
            sb.AppendLine("<table style=' margin:5px; width:50%;' >");
            /// начало title
            
            string per = getAtr(a.OwnerDocument.DocumentElement, "period", "&nbsp;");
            string year = getAtr(a.OwnerDocument.DocumentElement, "year");
            // The year must parse as an integer here. The period code falls back to &nbsp;, which
            // getVerbosedPeriod returns as it is.
            string perVerb = getVerbosedPeriod(per, int.Parse(year));

            sb.AppendFormat("<tr><td>Отчетный период:</td><td>{0}</td></tr>", perVerb);
            sb.AppendFormat("<tr><td>Год:</td><td>{0}</td></tr>", getAtr(a.OwnerDocument.DocumentElement, "year", "&nbsp;"));
            sb.AppendFormat("<tr><td>Наименование предприятия:</td><td>{0}</td></tr>", getItemFromTitleNode(a.OwnerDocument.DocumentElement, NAIM_PREDPR));


            sb.AppendLine("</table>");
            string objFieldName = getObjName(docCU.DocumentElement);
            // The title table's fields get the report's title values as defaults, and the returned
            // map supplies the signature-block texts.
            var mapTitle = setValuesToTitleTextBoxes(lgs[0], a.OwnerDocument.DocumentElement, objFieldName);

            string dolgnost = getFieldValueFromMap(mapTitle, ID_OTV_DOLGNOST);
            string fio = getFieldValueFromMap(mapTitle, ID_OTV_FIO);
            string phone = getFieldValueFromMap(mapTitle, ID_PHONE);

            string bottom = printBottomTablesWithSigns(dolgnost, fio, phone);


            /// конец title



            

            writeTable(lgs[0], sb, doc1, map1,false);


            sb.AppendLine("</p>");
            // Later tables start at index 1; writeTable skips sections that have no data in the
            // report.
            for (int i = 1; i < lgs.Count; i++) {

                // The last table uses p2, which has no page break, and is followed by the
                // signature block. With only one table, no signature block is written.
                if (i == lgs.Count - 1) {
                    sb.AppendLine("<p class='p2' >");
                } else 
                    sb.AppendLine("<p class='p1' >");

                writeTable(lgs[i], sb, doc1, map1,true);

                if (i == lgs.Count - 1) {
                    sb.AppendLine(bottom);
                }

                sb.AppendLine("</p>");
            }
            



            sb.AppendLine("</body>");
            sb.AppendLine("</html>");


            File.WriteAllText(s1, sb.ToString(), Encoding.GetEncoding(1251));

            // The window caption is cut to 70 characters plus an ellipsis.
            if (tit.Length > 70) tit = tit.Substring(0, 70) + "...";
            CommonLib.forms.FormShowHtml.showHtml(s1, tit);

            return;
        }

        /// <summary>
        /// The first two digits are the category and the next two are the number: "0403" gives "3
        /// квартал", and "1201" gives the month name. Weeks recompute their dates for year y. Bad
        /// input returns the raw string.
        /// </summary>
        private static string getVerbosedPeriod(string otPer, int y) {
            try {
                // Needs at least four characters; a shorter code throws, and the catch returns it
                // as it is.
                string s0 = otPer[0].ToString() + otPer[1].ToString();
                s0 = s0.TrimStart(new char[] { '0' });
                string s1 = otPer[2].ToString() + otPer[3].ToString();
                s1 = s1.TrimStart(new char[] { '0' });

                // A year code returns just the word, without a number.
                if (s0 == "1") return "год";
                if (s0 == "2") s0 = "полугодие";
                else if (s0 == "4") s0 = "квартал";
                else if (s0 == "12") s0 = "месяц";
                else if (s0 == "36") s0 = "декада";
                else if (s0 == "56") s0 = "неделя";
                else return "(" + otPer + ")";

                // Week and month codes pick a period item by its number, counted from 1.
                if (s0 == "неделя") {
                    List<PeriodItem> lsdsdf = PeriodItem.Map[PerCat.week];
                    PeriodItem ppp = lsdsdf[int.Parse(s1) -1];
                    PeriodItem.recalcWeeks(y);
                    string se = ppp.ToString();
                    return se;
                }
                if (s0 == "месяц") {
                   
                    List<PeriodItem> lsdsdf = PeriodItem.Map[PerCat.month];
                    PeriodItem ppp = lsdsdf[int.Parse(s1) - 1];
                    string se = ppp.ToString();
                    return se;
                }
                
                


                // For example, 0202 gives '2 полугодие'.
                string ss = s1 + " " + s0;
                return ss;
            } catch (Exception) {
                return otPer;
            }
        }

        /// <summary>
        /// &amp;nbsp; when the field has no title value.
        /// </summary>
        private static string getFieldValueFromMap(Dictionary<string, string> mapTitle, string p) {
            if (mapTitle.ContainsKey(p)) return mapTitle[p];
            return "&nbsp;";
        }

        /// <summary>
        /// Renders printSuperHeader into memory as windows-1251 and decodes it back to a string.
        /// </summary>
        private static string getSuperHeader() {
            Encoding enc =  Encoding.GetEncoding(1251);
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, enc);
            printSuperHeader(sw);
            sw.Flush();
            byte[] ba = ms.ToArray();
            sw.Close();
            string b = enc.GetString(ba);
            return b;
        }

        private static string getObjName(XmlNode n) {
            string def = "okpo";
            XmlNode nn = n.SelectSingleNode("rshelper");
            if (nn == null) return def;
            XmlAttribute a = nn.Attributes["obj"];
            if (a == null) return def;
            return a.Value;
        }

        /// <summary>
        /// Visits the template's fake fields, sets each one's default to the report's title value
        /// for its Id, and returns Id-to-value pairs; the first value for each Id is kept.
        /// </summary>
        private static Dictionary<string, string> setValuesToTitleTextBoxes(GridSplittered2 g, XmlNode nn, string obj) {
            Dictionary<string, string> map = new Dictionary<string, string>();
            CommonWpfLib.utils.CommonHelper.processChildren3(g, (d) => {
                if (d is AttribFakeGeneric) {
                    AttribFakeGeneric a = d as AttribFakeGeneric;
                    if (!string.IsNullOrWhiteSpace(a.Id)) {
                        string idOne = a.Id;
                        // The okpo field reads the title item named by obj instead.
                        if (a.Id == "okpo") {
                            idOne = obj;
                        }
                        string val = getItemFromTitleNode(nn, idOne);
                        if (!map.ContainsKey(idOne)) map.Add(idOne, val);
                        a.ValueDefault = val;
                    }
                }
            });
            return map;
        }

        private static string getItemFromTitleNode(XmlNode n, string p) {
            string xpath = string.Format("title/item[@name='{0}']", p);
            XmlNode nn = n.SelectSingleNode(xpath);
            string def = "&nbsp;";
            if (nn == null) return def;
            XmlAttribute aa = nn.Attributes["value"];
            if (aa == null) return def;
            return aa.Value;
        }

        /// <summary>
        /// Maps each reference name to code→name pairs, split on the first dash. Duplicate
        /// references and codes keep the first entry.
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> loadLocalMaps(XmlDocument docCU) {
            Dictionary<string, Dictionary<string, string>> map1 = new Dictionary<string, Dictionary<string, string>>();
            XmlNodeList nn1 = docCU.DocumentElement.SelectNodes("refs/ref");
            foreach (XmlNode nn in nn1) {
                XmlAttribute aa = nn.Attributes[NAIM_PREDPR];
                if (aa == null || map1.ContainsKey(aa.Value)) continue;
                Dictionary<string, string> map2 = new Dictionary<string, string>();
                XmlNodeList nn2 = nn.SelectNodes("item");
                foreach (XmlNode nn3 in nn2) {
                    // Split on every dash and rejoined after the first, so item 7-a-b maps code 7
                    // to a-b.
                    string[] arr = nn3.InnerText.Split(new char[] { '-' });
                    if (map2.ContainsKey(arr[0])) continue;
                    List<string> lasd = new List<string>(arr);
                    lasd.RemoveAt(0);
                    map2.Add(arr[0], string.Join("-", lasd));
                }
                map1.Add(aa.Value, map2);
            }
            return map1;
        }

        /// <summary>
        /// Table and cell borders, p1 with a page break after it and p2 without, plus the
        /// signature-block classes.
        /// </summary>
        private static void createStyle(StringBuilder sb) {
            sb.AppendLine("<head><style>");
            sb.AppendLine("td { border-right:1px solid black; border-bottom:1px solid black; }");
            sb.AppendLine("table { border-left:1px solid black; border-top:1px solid black; width:100%; border-collapse: collapse;  }");
            sb.AppendLine(".p1 { margin-bottom:10px;  page-break-after:always;  }");
            sb.AppendLine(".p2 { margin-bottom:10px;    }");
            string s = @"
.c1
{
border:none;
}

.c2,.c3,.c4
{
width:17%;
border:none;
}

.c1,.c2,.c3,.c4
{
text-align:center;
}

.csub
{
border-bottom: 1px solid black;
}

";
            sb.AppendLine(s);
            sb.AppendLine("</style></head>");
        }

        /// <summary>
        /// Strips leading zeros from each node's code in place, so 010 becomes 10 and 000 becomes
        /// empty.
        /// </summary>
        private static void trimZeroes(XmlNodeList lst) {
            for (int i = 0; i < lst.Count; i++) {
                XmlAttribute a = lst[i].Attributes["code"];
                if (a != null) a.Value = a.Value.TrimStart(new char[] { '0' });
            }
        }
        

        

        /// <summary>
        /// Rows that have no saved data are written blank. A row code that matches several saved
        /// rows, a multiple row, writes one HTML row per match. Sections without data are skipped,
        /// except for the first table.
        /// </summary>
        private static void writeTable(GridSplittered2 g, StringBuilder sb, XmlDocument docReport, Dictionary<string, Dictionary<string, string>> map1,  bool useTitle) {
            // The section is chosen by the template grid's TagName.
            string xpath = string.Format("sections/section[@code='{0}']", g.TagName);
            XmlNode n222 = docReport.DocumentElement.SelectSingleNode(xpath);
            List<string> listColNames = null;
            // Row codes in the report are trimmed so that they match the trimmed template codes
            // below.
            if (n222 != null) {
                XmlNodeList nl4 = n222.SelectNodes("row");
                trimZeroes(nl4);
            } else if (useTitle) {
                return;
            }


            if (useTitle) sb.AppendFormat("<span style='font-weight:bold;' >{0}</span>",g.titleForHtml);
            sb.AppendLine("<table  >");

            

            for (int i = 0; i < g.Map.Count; i++) {
                List<UIElement> listOneRow = g.Map[i];
                rosstatHtml.Row1 cur = rosstatHtml.Row1.getRow1(listOneRow);

                // Row 1's trimmed texts are the column codes used by fillData.
                if (i == 1) {
                    listColNames = new List<string>(cur.getList());
                    listColNames = listColNames.Select(a => a.Trim()).ToList();
                }

                // The two header rows are written as header rows.
                if (i < 2) {

                    cur.writeRowHtml(sb, true);

                } else {
                    string rowCode = cur.getRowCode().TrimStart(new char[] { '0' });
                    string xpath1 = string.Format("row[@code='{0}']", rowCode);
                    XmlNodeList nlist = n222.SelectNodes(xpath1);
                    if (nlist.Count == 0) {
                        cur.writeRowHtml(sb, false);
                        continue;
                    }
                    foreach (XmlNode nn in nlist) {
                        // The same template row object is refilled for each matching node and
                        // written out each time.
                        cur.fillData(listColNames, nn, map1);
                        cur.writeRowHtml(sb, false);
                    }
                }
            }

            sb.AppendLine("</table>");
        }

        /// <summary>
        /// Finds the form whose code and date match the report's code and version among the forms
        /// of this direction, and returns the path of its template file. The first match is used,
        /// and having none throws.
        /// </summary>
        private static string getTemplate(string code, string ver) {
            string s = engineLib.getRef();
            RefHelper rh = new RefHelper(s, false);
            List<ProcInfo> ls = rh.getProcInfoListByDir(new DirRS());
            List<ProcInfoRosstat> d = ls.Where(a => (a as ProcInfoRosstat).code == code && (a as ProcInfoRosstat).date == ver).Select(a => (a as ProcInfoRosstat)).ToList();
            if (d.Count == 0) throw new Exception(string.Format("Не найдено формы с кодом {0} и версией {1}", code, ver));
            ProcInfoRosstat p = d[0];
            DirRS dr = new DirRS();
            string king = p.getFormFilename();
            // The path is built from the CU folder, doc, the direction's forms subfolder, and the
            // form file name with .cu.
            string fileCu = engineLib.getFull_CU_pathOnly() + "\\doc\\" + dr.getSubFolderOfForms() + "\\" + king + ".cu";
            return fileCu;
        }

        /// <summary>
        /// After the base, every reference field has its restrictions cleared, and a field whose
        /// local reference exists but is empty becomes free manual input.
        /// </summary>
        public override void loadReferencesPure() {
            base.loadReferencesPure();
            
            processElements(u => {

                

                if (u is TextBox1) {
                    if (!string.IsNullOrWhiteSpace((u as TextBox1).RefText)) {
                        ((u as TextBox1)).clearRestrictions();
                        string s = ((u as TextBox1)).RefText;
                        // A RefText that is not in the local references keeps its normal picker.
                        if (engineLib.mapRefsLocal.ContainsKey(s)) {
                            string s1 = engineLib.mapRefsLocal[s];
                            // A reference that is present but empty turns the field into free
                            // manual input with a warning icon, since it has no list to pick from.
                            if (string.IsNullOrWhiteSpace(s1)) {
                                TextBox1 t = u as TextBox1;
                                // tb1_TextChanged is attached only to these manual-input fields.
                                t.TextChanged += tb1_TextChanged;
                                t.IsManuallyAllowRosstat = true;
                                t.CanAC = false;
                                t.AC = false;
                                Button b = t.getRefButt();
                                Geometry icon = CommonWpfLib.utils.CommonHelper.getGeom("geomWarning");
                                System.Windows.Shapes.Path fingerPrint = new System.Windows.Shapes.Path();
                                fingerPrint.Fill = Brushes.Orange;
                                fingerPrint.Stroke = Brushes.Black;
                                fingerPrint.Data = icon;
                                fingerPrint.Stretch = Stretch.Fill;
                                Border b22 = new Border();
                                b22.Child = fingerPrint;
                                b22.Width = 12;
                                b22.Height = 12;
                                
                                
                                // The picker button shows a 12 by 12 orange warning icon instead
                                // of its usual content.
                                b.Content = b22;
                                t.clearRestrictions();
                                b.ToolTip = "Справочник не найден, введите нужное значение вручную";
                            }
                            
                        }
                    }
                }
            });
        }
    }
}
