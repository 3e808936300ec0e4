/*
 * Part of the abstract form processor proc2018_hierar. It builds error panels tied to tree nodes
 * of the hierarchical view, names and copies attached application files around an upload, and
 * checks an XML document against rules written in XML. For files, processPureLightMain sets
 * FormattedFilnameWithExt on each PanelAtribFilename from the name template in its extra data, and
 * afterUpload then copies the source file under that name into the upload folder. For rules,
 * runOneRate selects nodes by the rule's position XPath, replaces {…} placeholders with values
 * read relative to each node, and runs condition and rule as JavaScript in Jint, adding an
 * ErrorInfo for each node where the rule is false. getRazdelFromXpath walks hierarMain by
 * slash-separated tag names to find a section panel.
 */
using CommonWpfLib.components;
using CommonWpfLib.utils;
using Jint;
using Microsoft.WindowsAPICodePack.Dialogs;
using WpfFormsLib.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.editor.help;
using WpfFormsLib.classes.nabivalka.panelext;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml;



namespace WpfFormsLib.forms {
    public abstract partial class proc2018_hierar : FormProcGeneric, IProc2018 {

        /// <summary>
        /// добавление панели ошибки на форму для иерархического представления
        /// </summary>
        /// <param name="res"></param>
        /// <param name="plRazdel"></param>
        /// <param name="objects"></param>
        protected PanelError addErrorHierarObjects(List<PanelError> res, PanelLight plRazdel, params object[] objects) {
            // warn is passed as false, so panels added through this overload are marked as errors,
            // not warnings.
            return addErrorHierarObjects(res, plRazdel, false, objects);
        }


        /// <summary>
        /// Takes the section's tree node from plRazdel.ParentHierar and uses its header text as the
        /// section name. The header must be a PanelTreeViewItem; otherwise the as-cast gives null
        /// and reading HeaderText throws.
        /// </summary>
        protected PanelError addErrorHierarObjects(List<PanelError> res, PanelLight plRazdel, bool warn, params object[] objects) {
            var tvi = plRazdel.ParentHierar.ParentTreeViewItem;
            var ptvi = tvi.Header as PanelTreeViewItem;
            var panelErr = addErrorHierarObjects(res, tvi, ptvi.HeaderText, objects);
            // Gets the inverse of warn: warn = true gives a warning panel, warn = false an error
            // panel.
            panelErr.setErrorTypeAsError(!warn);
            return panelErr;
        }

        /// <summary>
        /// добавление панели ошибки на форму для иерархического представления
        /// </summary>
        /// <param name="res"></param>
        /// <param name="tvi"></param>
        /// <param name="htr_text"></param>
        /// <param name="objects"></param>
        protected PanelError addErrorHierarObjects(List<PanelError> res, TreeViewItem tvi, string htr_text, params object[] objects) {

            // Sets the section name and tree node so the error can be traced back to its place in
            // the tree. The panel is appended to res and also returned, so the caller can still
            // adjust it.
            var panErr = new PanelError();

            panErr.addObjects(objects);

            panErr.RazdelName = htr_text;
            panErr.TreeViewItem = tvi;

            res.Add(panErr);

            return panErr;
        }

        /// <summary>
        /// Read from FormInfo.yearFromForm on every access; nothing is cached here.
        /// </summary>
        public string YearFromTitle {
            get {
                return FormInfo.yearFromForm;
            }
        }

        /// <summary>
        /// Base answer is false; subclasses override it to turn on custom macro processing.
        /// </summary>
        public virtual bool IsCustomMacrosProcessing {
            get {
                return false;
            }
        }

        /// <summary>
        /// Base answer is false; subclasses override it.
        /// </summary>
        public virtual bool IsTotalEmptyMembers {
            get {
                return false;
            }
        }


        /// <summary>
        /// эта штука предоставляется доп. возможность проверить какую-либо из панелей на отсутствие галки и
        /// не выдавать проверку, если с формы вызывается запрет
        /// </summary>
        /// <returns></returns>
        public virtual bool checkPanelAlter(PanelLight panelLight) {
            // Returning false exempts no panel. A subclass returns true for a panel whose check
            // the form wants to suppress.
            return false;
        }

        /// <summary>
        /// Light copy of a PanelLight. The constructor copies only TagName and Excluded, so Hidden,
        /// Invisible, Transparent and IsRazdel start false, and both child lists start empty until
        /// the caller fills them.
        /// </summary>
        class PanelLight1 {

            public bool Hidden;
            public bool Invisible;
            public bool Transparent;
            public bool IsRazdel;
            public string TagName;
            public bool Excluded;

            public List<PanelAtrib1> listAtribs = new List<PanelAtrib1>();
            public List<PanelLight1> listPanels = new List<PanelLight1>();

            public PanelLight1(PanelLight lt) {
                TagName = lt.TagName;
                Excluded = lt.Excluded;
            }

        }

        /// <summary>
        /// Tag name and value pair, the attribute counterpart of PanelLight1.
        /// </summary>
        class PanelAtrib1 {
            public string TagName;
            public string Value;
            public PanelAtrib1(string t, string v) {
                TagName = t;
                Value = v;
            }
        }

        /// <summary>
        /// Builds a button whose content is a StackPanel, vertical by default in WPF. It holds a
        /// 32×32 grayscale image loaded from "img\\" + pic through CommonHelper.getBitmapImage,
        /// with FormProcGeneric as the type argument, and below it the caption, wrapped and
        /// centred.
        /// </summary>
        protected Button getButtonForNabivalka(string pic, string text) {
            var sp = new StackPanel();
            var img = new ImageGrayScale { Width = 32, Height = 32, Source = CommonHelper.getBitmapImage("img\\" + pic, typeof(FormProcGeneric)) };
            sp.Children.Add(img);
            sp.Children.Add(new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center });

            var butContinue = new Button { Content = sp };
            return butContinue;
        }


        /// <summary>
        /// Ties an attribute to the section panel it belongs to. ToString shows the type, tag and
        /// formula, so Atrib must be set before it is called.
        /// </summary>
        class PairAtrib {

            public PanelAtrib Atrib { get; set; }
            public PanelLight Razdel { get; set; }

            public override string ToString() {
                return GetType().Name + ", tag: " + Atrib.TagName + " Formula: " + Atrib.Formula;
            }
        }

        /// <summary>
        /// An XML node paired with a path string.
        /// </summary>
        class NodeInfo {
            public string path;
            public XmlNode node;
        }

        /// <summary>
        /// Describes a helper JavaScript function by its name, the expression it returns and a
        /// description.
        /// </summary>
        public class FunJavaInfo {

            public string Descr {
                get;
                set;
            }

            public string ForReturn {
                get;
                set;
            }

            public string FuncName {
                get;
                set;
            }

            public FunJavaInfo(string fn, string ret, string de) {
                ForReturn = ret;
                Descr = de;
                FuncName = fn;
            }

            /// <summary>
            /// Builds the JavaScript source of a parameterless function that returns ForReturn,
            /// with CRLF before and after it. Example: FuncName "f" and ForReturn "42" give "\r\n
            /// function f() { return 42; }\r\n".
            /// </summary>
            public string FullFunc {
                get {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("\r\n function ");
                    sb.Append(FuncName);
                    sb.Append("() { return ");
                    sb.Append(ForReturn);
                    sb.Append("; }\r\n");
                    return sb.ToString();
                }
            }
        }

        /// <summary>
        /// Static catalogue shared by all instances. Each entry pairs a call text, such as
        /// "getInn()", with a short description of what it returns.
        /// </summary>
        public static List<FunctionInformer> funcsJS_List = new List<FunctionInformer>() {
            new FunctionInformer { funcName = "getPfrKodUch()" , descr = "код участка ПФР" },
            new FunctionInformer { funcName = "getAdrJuriqIfSingle()" , descr = "если только один адрес юридический есть то возвращаем адрес как одну строку" },
            new FunctionInformer { funcName = "getAdrFacticalIfSingle()" , descr = "если только один адрес фактический есть то возвращаем адрес как одну строку" },
            new FunctionInformer { funcName = "getNaimOrgOrFio()" , descr = "для юриков выводит название, для физиков - фио" },
            new FunctionInformer { funcName = "getOkpo()" , descr = "ОКПО" },
            new FunctionInformer { funcName = "getPodpisantDolgn()" , descr = "должность подписанта" },
            new FunctionInformer { funcName = "getTaxcodeAnyway()" , descr = "Первый код НО если стоит галочка 'совпадают', или второй" },
            new FunctionInformer { funcName = "getFilteredPeriodCode()" , descr = "Если у itema в ref.xml есть периоды-фильтры (которые только и отражаются при выборе в главной форме), то метод вернет код текущего периода" },
            new FunctionInformer { funcName = "getDate()" , descr = "дата в формате дд.мм.гггг" },
            new FunctionInformer { funcName = "getFirstRef()" , descr = "отобразит первый элемент связанного справочника, только если поле пустое (т.е. только при первичном запуске. Если выбрать другое и сохранить - загрузится сохраненное)" },
            new FunctionInformer { funcName = "getNomCorr()" , descr = "текущая корректировка" },
            new FunctionInformer { funcName = "getFL_FIO_NoSpaces()" , descr = "фио с пробелами но без лишних пробелов если отсутствуют какие-то компоненты" },
            new FunctionInformer { funcName = "isAbnUp()" , descr = "isAbnUp" },
            new FunctionInformer { funcName = "getPhone()" , descr = "телефон" },
            new FunctionInformer { funcName = "getPfrKodUch1()" , descr = "код участка ПФР без дефиса" },
            new FunctionInformer { funcName = "isAbnUl()" , descr = "ЮЛ ли абонент" },
            new FunctionInformer { funcName = "getFLFam()" , descr = "Фамилия ФЛ" },
            new FunctionInformer { funcName = "getFLIma()" , descr = "Имя ФЛ" },
            new FunctionInformer { funcName = "getFLOtch()" , descr = "Отчество ФЛ" },
            new FunctionInformer { funcName = "getPfrRegNom()" , descr = "регномер ПФР" },
            new FunctionInformer { funcName = "progName()" , descr = "название программы" },
            new FunctionInformer { funcName = "progNameAndVer()" , descr = "название программы" },
            new FunctionInformer { funcName = "getDatePfr2()" , descr = "текущая дата в формате yyyy-MM-dd" },
            new FunctionInformer { funcName = "getDatePfr1()" , descr = "текущая дата в формате yyyy-MM-ddTHH:mm:ss.0Z" },
            new FunctionInformer { funcName = "guid()" , descr = "стандартный гуид" },
            new FunctionInformer { funcName = "getTitleYear()" , descr = "год с главного окна программы" },
            new FunctionInformer { funcName = "getDateShort()" , descr = "текущая дала в виде yyyyMMdd" },
            new FunctionInformer { funcName = "getInn()" , descr = "ИНН абонента" },
            new FunctionInformer { funcName = "getKpp()" , descr = "КПП абонента" },
            new FunctionInformer { funcName = "getInnExt()" , descr = "ИНН абонента или представителя (если режим УП)" },
            new FunctionInformer { funcName = "getKppExt()" , descr = "КПП абонента или представителя (если режим УП)" },
            new FunctionInformer { funcName = "getTaxcode1()" , descr = "первый код из настроек абонента" },
            new FunctionInformer { funcName = "getTaxcode2()" , descr = "второй код из настроек абонента" },
            new FunctionInformer { funcName = "getNaimOrgShort()" , descr = "короткое название организации" },
            new FunctionInformer { funcName = "getNaimOrg()" , descr = "название организации" },
            new FunctionInformer { funcName = "getPodpisantNaimDoc()" , descr = "наименование документа, подтверждающего полномочия представителя" },
            new FunctionInformer { funcName = "getPodpisantNaimOrg()" , descr = "наименование организации - представителя налогоплательщика" },
            new FunctionInformer { funcName = "getPodpisantFam()" , descr = "фамилия подписанта" },
            new FunctionInformer { funcName = "getPodpisantName()" , descr = "имя подписанта" },
            new FunctionInformer { funcName = "getPodpisantOtch()" , descr = "отчество подписанта" },
        };



        /// <summary>
        /// Holds code to compile and the outcome: whether there is code, the produced object, and
        /// an error list that stays null until assigned.
        /// </summary>
        class CompileCheckerInfo {
            public string code;
            public bool hasCode = false;
            public object obj = null;
            public List<string> errors = null;
        }


        /// <summary>
        /// Treats two attributes as equal when their TagName strings match exactly, with case
        /// sensitivity; x.TagName must not be null.
        /// </summary>
        class AtribComparer : IEqualityComparer<PanelAtrib> {

            public bool Equals(PanelAtrib x, PanelAtrib y) {
                return x.TagName.Equals(y.TagName);
            }

            public int GetHashCode(PanelAtrib obj) {
                return obj.GetHashCode();
            }
        }

        /// <summary>
        /// Result of a manual calculation: a flag for whether everything was calculated, an error
        /// message (null if none) and the names left uncalculated.
        /// </summary>
        public class ManualCalcInfo {
            public bool isAllCalced = false;
            public string err = null;
            public List<string> lstUncalced = new List<string>();
        }

        /// <summary>
        /// The two panel layouts: a plain stack or a tree view.
        /// </summary>
        private enum ModePanels {
            stack,
            treeview
        }

        /// <summary>
        /// Its three fields match the values substituted into file names in processPureLightMain:
        /// the guid constant, INN+KPP and the second tax code.
        /// </summary>
        struct FnParser {
            public string guid;
            public string innkpp;
            public string taxcode2;
        }

        protected string getDescr(string formula, out bool warn) {

            // Delegates to CalcedItem2.getCheckDescr1, which also sets warn.
            return CalcedItem2.getCheckDescr1(formula, out warn);

        }

        /// <summary>
        /// Both upload hooks only forward to the base implementation.
        /// </summary>
        public override void beforeUpload() {
            base.beforeUpload();
        }

        public override void beforeUploadExt(string full) {
            base.beforeUploadExt(full);
        }

        /// <summary>
        /// формирует имена файлов для атрибутов-файлов по шаблону из их extra data
        /// (ИНН+КПП, код НО, гуид из констант, дата, новый гуид) и записывает их в FormattedFilnameWithExt
        /// </summary>
        protected virtual void processPureLightMain(PanelLight lightMain1) {

            // Only PanelAtribFilename attributes are collected; if there are none the method does
            // nothing.
            List<PanelAtrib> listFnTemplates = lightMain1.getAtribsByType(typeof(PanelAtribFilename));

            if (listFnTemplates.Count > 0) {
                // The guid constant feeds the N1 token. Without it the user is told, and no name
                // is formatted for any attribute, so FormattedFilnameWithExt keeps its previous
                // value.
                if (!mapCalced.ContainsKey("guid")) {
                    engineLib.tell("Если на форме используется FileNameFake то надо чтобы был задан #guid# в константах");
                    return;
                }

                string guid = mapCalced["guid"];

                
                foreach (PanelAtribFilename patrib in listFnTemplates) {

                    // Empty attributes get no formatted name.
                    if (patrib.IsEmpty) {
                        continue;
                    }



                    // A null extra means the filename constant has no tokens, so the attribute is
                    // skipped.
                    string extra = patrib.getExtraData() as string;

                    if (extra == null) {
                        //в константе имени файла нет токенов
                        continue;
                    }

                    // Extra data has the form "source|template": index 0 is the original file
                    // path, read later in afterUpload, and index 1 is the name template. It must
                    // contain a '|', or arr[1] throws IndexOutOfRangeException.
                    string[] arr = extra.Split('|');

                    string path = arr[1];
                    // In UP mode the representative's INN and KPP are joined; otherwise the
                    // subscriber's own.
                    string innkpp = abn.isUP ? abn.PredstInn + abn.PredstKpp : abn.Inn + abn.Kpp;
                    string taxCode2 = abn.Taxcode2Anyway;
                    // The extension is taken from the current value, so it is kept even when the
                    // name is rebuilt from the template.
                    string ext = Path.GetExtension(patrib.Value);
                    string filename;

                    // A blank template keeps the chosen file's own name (patrib.Value, extension
                    // included).
                    if (string.IsNullOrWhiteSpace(path)) {
                        //имя файла оставляем как есть
                        filename = patrib.Value;
                    } else {

                        //path не пустое, имя файла надо сформировать
                        filename = path;
                        // Each token is plain text replaced at every occurrence, in this order.
                        // Example: template "O_P_N1", innkpp "1234", taxCode2 "56", guid "g" and a
                        // value "scan.pdf" give "1234_56_g.pdf". Because O is replaced first,
                        // every capital O in the template is replaced, not only a standalone
                        // token.
                        filename = filename.Replace("O", innkpp);
                        filename = filename.Replace("P", taxCode2);
                        filename = filename.Replace("N1", guid);
                        // GGGGMMDD becomes the current date as yyyyMMdd. N2 gets a fresh Guid on
                        // each call, so the name differs every time the method runs.
                        filename = filename.Replace("GGGGMMDD", DateTime.Now.ToString("yyyyMMdd"));
                        filename = filename.Replace("N2", Guid.NewGuid().ToString());
                        //добавляем расширение
                        filename += ext;


                    }

                    // Stored here for afterUpload, which copies the source file under this name.
                    patrib.FormattedFilnameWithExt = filename;

                }
            }
        }

        /// <summary>
        /// копируем прикрепленные файлы приложения в папку выгрузки под сформированным именем
        /// </summary>
        /// <param name="full"></param>
        public override void afterUpload(string full) {
            // The base upload runs first; afterwards the attached files are copied into the folder
            // that holds full.
            base.afterUpload(full);

            List<PanelAtrib> listFnTemplates = lightMain.getAtribsByType(typeof(PanelAtribFilename));

            if (listFnTemplates.Count > 0) {
                //копируем сюда, по полному пути
                string appDirectory = Path.GetDirectoryName(full);
                // Collects source paths that could not be found, so they are reported once after
                // the loop.
                List<string> incorrectAtribs = new List<string>();

                foreach (PanelAtribFilename patrib in listFnTemplates) {

                    if (patrib.IsEmpty) {
                        continue;
                    }

                    string extra = patrib.getExtraData() as string;
                    if (extra == null) {
                        continue;
                    }

                    var ar = extra.Split('|');
                    // The original path recorded when the file was chosen.
                    string source = ar[0]; //оригинал выбранного файла

                    //если исходный путь не задан, ищем файл рядом с загруженной формой
                    if (string.IsNullOrWhiteSpace(source) && !string.IsNullOrWhiteSpace(importedFromWay)) {
                        // Reached only when no source was recorded and the form was imported: the
                        // file is looked for by its stored name beside the imported file. If
                        // neither path exists, source stays blank and is reported as missing.
                        string importedDirectory = Path.GetDirectoryName(importedFromWay);
                        source = Path.Combine(importedDirectory, patrib.Value);
                    }

                    // The target name comes from FormattedFilnameWithExt, set earlier by
                    // processPureLightMain.
                    string destination = Path.Combine(appDirectory, patrib.FormattedFilnameWithExt);

                    //не выполнять копию, если абсолютно совпадают имена
                    if (source.ToLower() == destination.ToLower()) {
                        // Source and destination are the same path apart from letter case, so
                        // nothing is copied; the file is only checked for existence and reported
                        // if absent.
                        if (!File.Exists(source)) {
                            incorrectAtribs.Add(source);
                        }
                        continue;
                    }

                    //если файла на диске нет, то выводим ошибку
                    if (File.Exists(source)) {
                        // Overwrite is on, so a file of the same name already in the upload folder
                        // is replaced.
                        File.Copy(source, destination, true);
                    } else {
                        incorrectAtribs.Add(source);
                    }
                }

                if (incorrectAtribs.Count > 0) {
                    // One missing file gets a singular message; several are listed one per line in
                    // a single plural message.
                    if (incorrectAtribs.Count == 1) {
                        var m = "Прикрепленный файл приложения не был выгружен (не найден на диске):\r\n" + incorrectAtribs[0];
                        engineLib.tell(m);
                    } else {
                        var m = "Следующие прикрепленные файлы приложения не были выгружены (не найдены на диске):\r\n" +
                           string.Join("\r\n", incorrectAtribs);
                        engineLib.tell(m);
                    }
                }
            }
        }

        /// <summary>
        /// Same layout as getButtonForNabivalka: a 32×32 grayscale image above a wrapped, centred
        /// caption.
        /// </summary>
        protected Button getButton(string pic, string text) {
            var sp = new System.Windows.Controls.StackPanel();
            var img = new ImageGrayScale {
                Width = 32, Height = 32,
                Source = CommonHelper.getBitmapImage("img\\" + pic, typeof(FormProcGeneric))
            };
            sp.Children.Add(img);
            sp.Children.Add(new TextBlock {
                Text = text,
                TextWrapping = System.Windows.TextWrapping.Wrap,
                TextAlignment = System.Windows.TextAlignment.Center
            });

            var butContinue = new Button {
                Content = sp
            };
            return butContinue;
        }


        private string resolveExpr(string cond, List<string> linksCond, XmlNode nBase) {

            foreach (var link in linksCond) {
                var l = link;
                var stripl = link.Trim("{}".ToCharArray());
                //выбираем относительно намеченной ноды
                var n = nBase.SelectSingleNode(stripl);

                if ((n == null) || (n.Value == null) || (n.Value.Trim() == "")) {
                    //вариант невыполнения условия
                    return null;
                }

                //прямо тут и переделываем условие
                cond = cond.Replace(l, n.Value);
            }

            return cond;

        }

        /// <summary>
        /// Splits off an optional trailing index after trimming whitespace: for "ДохВычИНО[2]" the
        /// name "ДохВычИНО" is returned and ind is what getInd gives for the segment; without a
        /// closing bracket ind is 0.
        /// </summary>
        private string getRazdelWithIndex(string razd, out int ind) {
            //если явным образом указывается тэг [2] - то надо вторую ноду выбирать
            razd = razd.Trim();
            if (razd.EndsWith("]")) {
                //наличие номера
                ind = getInd(razd);
                //откусываем эту часть
                var ibrack = razd.IndexOf("[");
                // Everything from the first '[' onward is dropped.
                razd = razd.Substring(0, ibrack);
                return razd;
            } else {
                ind = 0;
                return razd;
            }

        }

        /// <summary>
        /// найти раздел по xpath
        /// пример: а так тоже можно - без первого слеша
        /// Файл/Документ/ИФХЗ/ДохВычИНО[2]/СтраницаОКВЭД/rowNum
        /// </summary>
        /// <param name="xp"></param>
        /// <returns></returns>
        private PanelHierar getRazdelFromXpath(string xp) {
            // The first segment, the root name such as "Файл", is removed, and the walk starts
            // from hierarMain with the second segment.
            var ar = new List<string>(xp.Split('/'));

            //первый сегмент пропускаем
            ar.RemoveAt(0);

            PanelHierar curNode = hierarMain;
            while (ar.Count > 0) {

                string currSegment = ar[0];
                int ind;
                string expr = getRazdelWithIndex(currSegment, out ind);

                // Among the children with this tag, ind picks one; an ind past the end of the list
                // throws ArgumentOutOfRangeException.
                var ml = curNode.getChildsByTagName(expr);
                if (ml.Count > 0) {
                    // A segment with no matching child stops the walk and returns the deepest node
                    // found, so an unknown tail yields a partial match, not an error. Example: for
                    // "Файл/Документ/Нет", where Документ exists but Нет does not, the Документ
                    // panel is returned.
                    curNode = ml[ind];
                    ar.RemoveAt(0);
                } else {
                    return curNode;
                }
            }

            return curNode;

        }



        /// <summary>
        /// получаем панельку адреса раздела. Правило - 1 панелька на раздел, или панельки на каждую корректировку,
        /// или будут проблемы
        /// проверять раздел
        /// </summary>
        /// <returns></returns>
        public List<PanelError> getErrorsByPath() {

            //пример неверного адреса
            string path = "Файл/Документ/ДохИнОрг/СумНалПУ/СумНалПУКод";
            //верный адрес
            path = "Файл/Документ/ДохИнОрг/РасчВыплДох[1]/ДохРасчНал[2]/СвРосОргЭЦБ";
            //заводим паннельку
            var plRazdel = getRazdelFromXpath(path);

            // Builds one panel for the section found from the fixed path, with its display name
            // and tree node; the result is a one-element list.
            var panErr = new PanelError();
            panErr.RazdelName = plRazdel.DisplayName;
            panErr.TreeViewItem = plRazdel.ParentTreeViewItem;
            panErr.Text = "тест поиска раздела по пути!!!!!!!!!!!";

            var all = new List<PanelError>();
            all.Add(panErr);
            return all;
        }

        /// <summary>
        /// проверка документа по одному правилу, заданному xml-строкой
        /// </summary>
        public List<ErrorInfo> runOneRate(string ss, XmlDocument doc) {
            // XmlResolver is null, so external resources referenced by the rule text are not
            // loaded; LoadXml throws XmlException if the text is not well-formed XML.
            var xdRate = new XmlDocument { XmlResolver = null };
            xdRate.LoadXml(ss);
            return runOneRate(xdRate.DocumentElement, doc);
        }

        /// <summary>
        /// проверка документа по одному правилу: для каждой ноды по position
        /// при выполнении condition проверяется rule
        /// </summary>
        public List<ErrorInfo> runOneRate(XmlNode nRate, XmlDocument doc) {
            var errors = new List<ErrorInfo>();

            // The position, id, name and rule attributes must exist; otherwise the indexer returns
            // null and .Value throws. condition is optional.
            string position = nRate.Attributes["position"].Value;
            string id = nRate.Attributes["id"].Value;
            string name = nRate.Attributes["name"].Value;
            XmlAttribute condition = nRate.Attributes["condition"];
            string rule = nRate.Attributes["rule"].Value;

            // Placeholders are extracted once per rule and reused for every selected node.
            List<string> linksCond = null;
            if (condition != null) linksCond = getTextBoxesStrings(condition.Value);
            List<string> linksRule = getTextBoxesStrings(rule);

            // One Jint engine serves all nodes of this rule, so globals defined by one evaluation
            // are still visible in the next.
            var engine = new Engine();
            XmlNodeList nodes = doc.SelectNodes(position);

            // For each node a condition, if present, decides whether the rule runs. A false
            // condition, or a condition placeholder that cannot be resolved, skips the node with
            // no error.
            for (int n = 0; n < nodes.Count; n++) {
                XmlNode nBase = nodes[n];
                ErrorInfo err = null;

                if (linksCond != null) {
                    string cond = resolveExpr(condition.Value, linksCond, nBase);
                    if (cond == null) {
                        //условие не выполнено
                        continue;
                    }
                    var condValue = engine.Execute(cond).GetCompletionValue();
                    if (condValue.AsBoolean()) {
                        err = runRule(engine, rule, nBase, linksRule, errors);
                    }
                } else {
                    err = runRule(engine, rule, nBase, linksRule, errors);
                }

                // runRule returns an empty ErrorInfo when the rule fails; its id, its rule name as
                // text, and its location are filled here.
                if (err != null) {
                    err.id = id;
                    err.text = name;
                    // Nodes are numbered from 1, as in XPath: the third node for position "//Стр"
                    // gives "//Стр[3]/" followed by the rule text.
                    err.path = position + "[" + (n + 1).ToString() + "]/" + rule;
                    errors.Add(err);
                }
            }

            return errors;
        }

        /// <summary>
        /// Returns null when the rule holds, or when a rule placeholder cannot be resolved;
        /// otherwise returns an empty ErrorInfo for the caller to complete.
        /// </summary>
        private ErrorInfo runRule(Engine engine, string rule, XmlNode nBase, List<string> linksRule, List<ErrorInfo> errors) {
            string expr = resolveExpr(rule, linksRule, nBase);
            if (expr == null) {
                return null;
            }

            // A lone "=" becomes "=="; "!=", ">=", "<=" and "==" stay as written.
            expr = Regex.Replace(expr, "(?<![=!<>])=(?!=)", "==");
            // Example: rule "{@A}={@B}" with A="7" and B="7" becomes "7=7", then "7==7", which
            // evaluates true, so no error is returned.
            var ruleValue = engine.Execute(expr).GetCompletionValue();
            if (ruleValue.AsBoolean()) {
                return null;
            }

            return new ErrorInfo();
        }

        /// <summary>
        /// выбирает из строки все фрагменты в фигурных скобках (вместе со скобками)
        /// </summary>
        public static List<string> getTextBoxesStrings(string s) {
            // Scans the characters once. From a '{' every character is buffered up to the next
            // '}', braces included, and each closed fragment is added in order. Example:
            // "{@A}+{@B}>0" gives "{@A}" and "{@B}"; a '{' left unclosed at the end adds nothing.
            var res = new List<string>();
            bool inside = false;
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                if (s[i] == '{') inside = true;
                if (inside) sb.Append(s[i]);
                if (s[i] == '}') {
                    inside = false;
                    res.Add(sb.ToString());
                    sb.Clear();
                }
            }
            return res;
        }

    }




}
