/*
 * Validates a hierarchical form and, when onlyCalc is set, recalculates its computed fields
 * instead. control() checks the organisation's required codes first. It then builds a JavaScript
 * prelude (createPrev) of functions that return organisation, signer, period and date values. Next
 * it walks the tabs through procVkladkas and checkOneVkladka, which add panel errors and queue
 * pending checks as CheckInfo items. Queued checks run by code type: normal ones through
 * Evaluator2018, inner ones by reflection on this form, and js ones on one shared Jint engine,
 * either singly or batched into one script that also carries a JSON copy of the panel tree. Manual
 * checks and methods of a compiled checker object follow, and every problem lands in one
 * PanelError list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using CommonLib;
using Jint;
using Jint.Native;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WpfFormsLib.classes;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.classes.nabivalka.panelext;

namespace WpfFormsLib.forms
{
    public abstract partial class proc2018_hierar : FormProcGeneric, IProc2018
    {
        /// <summary>
        /// Runs the evaluator only when it holds at least one expression. Each item returned by
        /// run() is treated as a compile error and becomes its own PanelError, and descr names the
        /// calling step in the message text.
        /// </summary>
        void eval(Evaluator2018 ev, List<PanelError> res, string descr)
        {
            if (ev.CountOfExpressions > 0)
            {
                var res2 = ev.run();
                string code = ev.CodeOfProgram;
                // In dev mode the whole generated program is logged before any errors, so a
                // failing expression can be matched to its code.
                if (engineLib.isDevModeLikeKO)
                {
                    engineLib.log("EVAL " + descr);
                    engineLib.log(code);
                }
                if (res2 != null && res2.Count > 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (var item in res2)
                    {
                        PanelError pe = new PanelError();
                        pe.Text = string.Format("Ошибка компиляции({0}): ",descr) + item;
                        sb.AppendLine(pe.Text);
                        // The full generated program is attached to every error as its log, not
                        // just the failing expression.
                        pe.setLog(ev.CodeOfProgram);
                        res.Add(pe);
                    }

                    // All error texts from this run are also logged together, one per line, from
                    // the StringBuilder filled above.
                    engineLib.log("compile errors:");
                    engineLib.log(sb.ToString());
                }
            }
        }

        /// <summary>
        /// Gathers the organisation codes this form needs and reports a single error listing every
        /// one that is blank or whitespace; nothing is added when all are filled.
        /// </summary>
        void checkFilename(List<PanelError> res)
        {
            //КодНО, КодУчетаПФР
            List<LinkSetting> arr = new List<LinkSetting>();
            // On tax-office forms the first tax office code is always required. The second is
            // required when no КодНО attribute is found, when it has AC set without CanAC, or when
            // it is invisible.
            if (isNbo)
            {
                arr.Add(new LinkSetting { name = "Код НО1", value = abn.Taxcode1, subindex = 0});
                PanelAtrib p = null;
                // NoEdupr402h finds КодНО by an XPath from the main hierarchy; every other form
                // reads it by tag name from the Документ section.
                if (GetType().Name == "NoEdupr402h")
                {
                    p = hierarMain.Light.findAtribByXpath("Документ/ОписПерСвед/@КодНО");
                }
                else
                {
                    PanelLight doc = this.getRazdelByAbsoluteTag("Документ");
                    p = doc.getAtribByTagname("КодНО");
                }
                
                // When p is null the left operand is already true, so p.Invisible is never read
                // for a null p.
                if (!(p != null && (!p.AC || p.CanAC)) || p.Invisible)
                    arr.Add(new LinkSetting { name = "Код НО2", value = abn.Taxcode2Anyway, subindex = 0 });
            }
            
            if (dir is DirPfr)
            {
                arr.Add(new LinkSetting { name = "Код участка ПФР", value = abn.PfrCodeTO, subindex = 1 });
            }
            // Only blank entries are kept. For example, on a PFR form with Taxcode1 filled and
            // PfrCodeTO empty, arr2 holds just the Код участка ПФР entry.
            LinkSetting[] arr2 = arr.Where(z => string.IsNullOrWhiteSpace(z.value)).ToArray();
            const string msg = "Часть обязательных реквизитов организации не заполнены:";
            if (arr2.Length > 0)
            {
                addErrorHierarObjects(res, getFirstPanel(), msg, arr2);
            }
        }
        /// <summary>
        /// Checks one tab. It returns early when the tab's pass condition holds or a subclass asks
        /// to skip it. Excluded tabs can only produce a "section is required" error. Included tabs
        /// are checked, tested for emptiness, and have their open checks queued into listCheckTotal
        /// for control() to run later.
        /// </summary>
        protected void checkOneVkladka(PanelLight panelLight,bool onlyCalc, List<PanelError> res, List<CheckInfo> listCheckTotal, Engine engine, string prev)
        {
            if (panelLight.isPassByCondition()) return;
            var b = isNeedPassRazdel(panelLight);
            if (b) return;
            // The tree item's header, cast to PanelTreeViewItem, supplies the RazdelName put on
            // every error from this tab.
            TreeViewItem tw = panelLight.ParentHierar.ParentTreeViewItem;
            PanelTreeViewItem pt = tw.Header as PanelTreeViewItem;
            var listError = new List<PanelError>();
            if (panelLight.Excluded)
            {
                // An excluded tab with no conditional requirement needs nothing.
                if (!panelLight.CondiReqNeed)
                {
                    return;
                }
                // With onlyCalc an excluded tab stays silent; the requirement error is produced
                // only during a full control.
                if (!onlyCalc)
                {
                    // Under an at-least-one-sibling rule, one included sibling with the same tag
                    // satisfies the requirement for all excluded ones.
                    bool bs = isSiblingInCondiReq(panelLight);
                    if (bs)
                    {
                        bool bas = isAtLeastSiblingIncluded(panelLight);
                        if (bas) return;
                    }

                    bool old;
                    string condiReq = PanelLight.getCondiReq(panelLight, out old);
                    bool wasWarn;
                    // The condition is turned into a readable description. It is dropped when
                    // blank or when the condition contains NOT_SHOW_CONDITION; otherwise it is
                    // appended in parentheses, so a description X yields "Раздел обязателен к
                    // заполнению (X)".
                    string cons = CalcedItem2.getCheckDescr1(condiReq, out wasWarn, "по условию");
                    if (string.IsNullOrWhiteSpace(cons))
                    {
                        cons = "";
                    }
                    else
                    {
                        if (condiReq != null && condiReq.Contains("NOT_SHOW_CONDITION"))
                        {
                            cons = "";
                        }
                        else
                            cons = " (" + cons + ")";
                    }
                    res.Add(new PanelError { Text = "Раздел обязателен к заполнению" + cons, RazdelName = pt.HeaderText, TreeViewItem = tw });
                }
                
            }
            else
            {
                // makeDepends runs before check. With onlyCalc the calculated fields are cleared
                // first, and check(onlyCalc) then returns this tab's errors.
                makeDepends(panelLight);
                if (onlyCalc)
                {
                    panelLight.clearCalcedFields();
                }
                listError = panelLight.check(onlyCalc);
                // Each error gets the tab's tree item and header so the user can navigate from the
                // error to the section.
                for (int i = 0; i < listError.Count; i++)
                {
                    listError[i].TreeViewItem = panelLight.ParentHierar.ParentTreeViewItem;
                    listError[i].RazdelName = pt.HeaderText;
                }
                res.AddRange(listError);
                if (!onlyCalc)
                {
                    bool ai = isIgnoreUneditableAtribs(panelLight);
                    // An empty full text means nothing in the tab is filled; ai decides whether
                    // uneditable attributes count toward that text, and by default they are
                    // ignored.
                    string ffff = panelLight.getFullText(ai);
                    if (string.IsNullOrEmpty(ffff) && !panelLight.Excluded)
                    {
                        bool bl = isPassRazdelCheckOfEmpty(panelLight);
                        if (!bl)
                        {
                            PanelError pa = new PanelError { Text = "Если раздел включен - он должен быть заполнен", RazdelName = pt.HeaderText, TreeViewItem = tw };
                            
                            res.Add(pa);
                            // The error already added to res is changed in place into a warning
                            // only when the tab allows empty upload and isUploadEmptyAlways
                            // agrees, which it does by default.
                            bool bu = isUploadEmptyAlways(panelLight);
                            if (panelLight.IsUploadEmpty && bu)
                            {
                                pa.ErrType = ErrorType.warn;
                                pa.Text = "Раздел не заполнен, но заполнение его необязательно";
                            }
                        }
                        
                    }
                    List<PanelError> errsNewCheck = new List<PanelError>();
                    // getOpenCheck returns the tab's pending checks and reports its own errors
                    // through errsNewCheck. If any such errors exist, none of this tab's checks
                    // are queued.
                    var list = panelLight.getOpenCheck(engine, prev, out errsNewCheck);
                    if (errsNewCheck != null && errsNewCheck.Count > 0)
                    {
                        res.AddRange(errsNewCheck);
                    }
                    else
                    {
                        foreach (var pa in list)
                        {
                            // Each queued check keeps its code type, attribute, formula and owning
                            // tab, so control() can run it and place its error later.
                            CheckInfo ch= new CheckInfo();
                            ch.codeType = pa.codeType;
                            ch.atrib = pa.CondiReq;
                            ch.formula = pa.formula;
                            ch.TreeViewItem = panelLight.ParentHierar.ParentTreeViewItem;
                            ch.RazdelName = pt.HeaderText;
                            ch.pl = panelLight;
                            listCheckTotal.Add(ch);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the marker AT_LEAST_ONE_SIBL appears in the first JS condition formula
        /// or in the CondiReq text; only the first listCondiJS entry is examined.
        /// </summary>
        bool isSiblingInCondiReq(PanelLight pl)
        {
            if (pl.listCondiJS!=null && pl.listCondiJS.Count>0 && pl.listCondiJS[0].formula.Contains(proc2018_hierar.AT_LEAST_ONE_SIBL))
            {
                return true;
            }
            if (pl.CondiReq != null)
            {
                if (pl.CondiReq.Contains(proc2018_hierar.AT_LEAST_ONE_SIBL)) return true;
            }
            return false;
        }
        //simple
        private PanelLight1 getSimpleModelLightOnly(PanelLight Light)
        {
            // Recursively copies a panel into a plain PanelLight1 tree holding tag/value pairs and
            // nested panels, a structure that Json.NET can serialise.
            PanelLight1 lt = new PanelLight1(Light);
            //лист свойств (название свойствва и значение - это для запихивания в форму)
            Light.listAtribs.ForEach(a =>
            {
                PanelAtrib1 a1 = new PanelAtrib1(a.TagName,a.Value);
                lt.listAtribs.Add(a1);
            });
            Light.listPanels.ForEach(p =>
            {
                var l1 = getSimpleModelLightOnly(p);
                lt.listPanels.Add(l1);
            });
            return lt;
        }
        /// <summary>
        /// Serialises the whole hierarchy from hierarMain as indented JSON; getLastFull embeds this
        /// text as the script variable hierarMain.
        /// </summary>
        public string getSimpleModelAsFormattedString()
        {
            var a = getSimpleModel(hierarMain);
            var f = JsonConvert.SerializeObject(a, Newtonsoft.Json.Formatting.Indented);
            return f;
        }

        private PanelLight1 getSimpleModel(PanelHierar h)
        {
            // Child hierarchies are appended after the panels copied from the section's own Light,
            // so one listPanels mixes both kinds, with IsRazdel marking sections.
            PanelLight1 lt = getSimpleModelLightOnly(h.Light);
            XmlNode nodeElem = h.getNodeElem();
            lt.IsRazdel = true;
            lt.Transparent = h.Transparent;
            lt.Hidden = h.Hidden;
            // && binds tighter than ||, so bb means index -1 and either hidden or parentless. bb2
            // covers an unindexed visible section whose unindexed parent is hidden and not
            // transparent. For example, a root with index -1 and no Parent is always Invisible.
            bool bb = h.index == -1 && h.Hidden || h.index == -1 && h.Parent==null;
            bool bb2 = h.index==-1 && !h.Hidden && h.Parent!=null && h.Parent.index==-1 && h.Parent.Hidden && !h.Parent.Transparent;
            lt.Invisible = bb | bb2;
            h.listChildHierarhs.ForEach(h1 =>
            {
                var l1 = getSimpleModel(h1);
                lt.listPanels.Add(l1);
            });
            return lt;
        }

        

        /// <summary>
        /// The single entry point for checking (onlyCalc false) and recalculation (onlyCalc true).
        /// Current reference data is saved before anything else. In onlyCalc mode only the tab walk
        /// runs, with no error-producing extra checks unless dev mode enables the condition setup.
        /// </summary>
        protected List<PanelError> control(bool onlyCalc)
        {
            saveCurrentSpravka();

            List<PanelError> res = new List<PanelError>();
            if (!onlyCalc)
            {
                checkFilename(res);
                // Missing organisation codes stop control before any tab is looked at.
                if (res.Count>0) return res;
            }
            //generate prev
            string prev = createPrev();
            if (!onlyCalc || engineLib.IsDevMode)
            {
                setCondiReqPanelsAndAtribs(res, prev);
            }
            
            List<CheckInfo> listCheckTotal = new List<CheckInfo>();
            // One Jint engine serves every check, so global definitions made by earlier executions
            // remain visible to later ones.
            var engine = new Engine();
            procVkladkas((pl) =>
            {
                checkOneVkladka(pl,onlyCalc, res, listCheckTotal, engine,prev);
            }
            );
            if (!onlyCalc)
            {
                var ev = new Evaluator2018(res, this);
                StringBuilder sb11 = new StringBuilder();
                sb11.AppendLine("let funks={");
                Dictionary<string, CheckInfo> mapFuncs = new Dictionary<string, CheckInfo>();
                for (int i = 0; i < listCheckTotal.Count; i++)
                {
                    CheckInfo pa = listCheckTotal[i];
                    // Checks run in queue order by code type. Normal ones are only collected here
                    // and compiled together by eval after the loop.
                    if (pa.codeType == CodeType.normal)
                    {
                        ev.addExpression2018Check(pa);
                    }
                    else if (pa.codeType == CodeType.inner)
                    {
                        invokeInnerCode(pa, res);
                    }
                    else if (pa.codeType == CodeType.js)
                    {
                        if (pa.formula.Contains("/*newjs*/"))
                        {
                            string guid = Guid.NewGuid().ToString("N");
                            sb11.AppendLine("\"" + guid + "\": function f" + guid + "(){ /*vkl=" + pa.pl.TagName + ", elem=" + pa.atrib.TagName +  "*/ " + pa.formula + "; },\r\n");
                            mapFuncs.Add(guid, pa);
                        }
                        else
                        {
                            // Other js formulas run one by one with the full prelude prepended. A
                            // false completion value yields an error, which becomes a warning when
                            // the description reports wasWarn.
                            string full11 = prev + pa.formula;
                            var b1 = getJintBool(engine, full11);

                            if (!b1)
                            {
                                PanelError pe = new PanelError(pa);
                                var formula1 = CalcedItem2.getCheckDescr1(pa.formula, out bool wasWarn); 
                                pe.addObjects(pa.atrib, formula1);
                                if (wasWarn) pe.ErrType = ErrorType.warn;
                                res.Add(pe);
                            }
                        }
                    }
                    else throw new NotImplementedException();

                }
                // All normal expressions are compiled and run at once here; compile errors are
                // labelled "control".
                eval(ev, res,"control");

                if (mapFuncs.Count > 0)
                {
                    // The generated loop calls each function. A function may return a boolean, or
                    // an object with res and path. Each result is stringified together with its
                    // guid, so the array of JSON strings is the script's completion value.
                    sb11.AppendLine("};\r\nlet arr=new Array();\r\nfor (let k in funks)\r\n{\r\n    let s = funks[k]();//получим тру или фальсе\r\n    let ooo = {};\r\n    if (typeof(s)=='object')\r\n    {\r\n        ooo.res = s.res;\r\n        ooo.path = s.path;\r\n    }\r\n    else\r\n    {\r\n        ooo.res=s;\r\n    }\r\n    ooo.guid=k;\r\n    //arr.push(k + '_' + s);\r\n    arr.push(JSON.stringify(ooo));\r\n}\r\n\r\narr;\r\n");
                    // The batched script runs after the prelude, prev2.js and the hierarMain JSON,
                    // so batched functions can read the panel tree.
                    lastFull = getLastFull(prev);
                    lastFull += sb11.ToString();
                    string evalResult = "";
                    try
                    {
                        var p1 = engine.Execute(lastFull);
                        JsValue v1 = p1.GetCompletionValue();
                        // Converting the array to a string joins its elements with commas;
                        // wrapping that in brackets below gives a JSON array of result objects.
                        evalResult = v1.ToString();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    
                    JArray jar = JArray.Parse("[" + evalResult + "]");
                    foreach (var i1 in jar)
                    {
                        JObject j1 = (JObject)i1;
                        // res must be a boolean in each result object, and path is not read here.
                        // A false res looks up the check by guid and adds its error.
                        bool b = (bool)j1["res"];
                        if (!b)
                        {
                            string guid = j1["guid"].ToString();
                            CheckInfo pa = mapFuncs[guid];
                            PanelError pe = new PanelError(pa);
                            var formula1 = CalcedItem2.getCheckDescr1(pa.formula, out bool wasWarn);
                            pe.addObjects(pa.atrib, formula1);
                            if (wasWarn) pe.ErrType = ErrorType.warn;
                            res.Add(pe);
                        }
                    }
                }
            }
            if (!onlyCalc)
            {
                // controlManual is a subclass hook and does nothing by default.
                controlManual(res);
                // When compilation succeeded, each mapSharp key names a method on the compiled
                // object that is invoked with this form and the error list. When it failed, each
                // compile error is reported under "Внутренний код" instead.
                if (compileCheckerInfo.hasCode)
                {
                    if (compileCheckerInfo.errors == null)
                    {
                        var typ = compileCheckerInfo.obj.GetType();
                        foreach (var item in mapSharp)
                        {
                            typ.InvokeMember(item.Key, System.Reflection.BindingFlags.InvokeMethod, null, compileCheckerInfo.obj, new object[] { this, res });
                        }
                    }
                    else
                    {
                        foreach (var item in compileCheckerInfo.errors)
                        {
                            PanelError pe = new PanelError();
                            pe.Text = item;
                            pe.RazdelName = "Внутренний код";
                            res.Add(pe);
                        }
                    }
                }
            }
            // runShematron is reached only on a full control that has found no errors so far.
            if (res.Count == 0 && !onlyCalc)
            {
                runShematron(res, false);
            }
            return res;
        }

        /// <summary>
        /// Assembles the batch script by inserting at position 0, so the final order is prev, then
        /// prev2.js, then the hierarMain JSON declaration.
        /// </summary>
        public string getLastFull(string prev)
        {
            StringBuilder fullJS = new StringBuilder();
            string js2 = getSimpleModelAsFormattedString();
            js2 = "let hierarMain=" + js2 + ";\r\n";
            fullJS.Insert(0, js2);
            fullJS.Insert(0, createPrev2());
            fullJS.Insert(0, prev);
            string full11 = fullJS.ToString();
            return full11;
        }
        /// <summary>
        /// Executes the script on the shared engine and reads its completion value, the last
        /// evaluated expression, as a boolean; the formula's final expression decides the result.
        /// </summary>
        public static bool getJintBool(Engine engine, string full)
        {
            var p = engine.Execute(full);
            bool b = p.GetCompletionValue().AsBoolean();
            return b;
        }

        /// <summary>
        /// ищем атрибут в массиве допустимых значений
        /// </summary>
        /// <param name="osn"></param>
        /// <param name="arr"></param>
        /// <returns></returns>
        protected bool isAtribWithin(PanelAtrib osn, params string[] arr)
        {
            // An empty attribute never matches, even when arr contains an empty string.
            if (osn.IsEmpty) return false;
            return isValueWithinArray(osn.Value, arr);
        }

        /// <summary>
        /// ищем атрибут в строке с запятыми вместо массива
        /// </summary>
        /// <param name="osn"></param>
        /// <param name="arr"></param>
        /// <returns></returns>
        protected bool isAtribWithin2(PanelAtrib osn, string s)
        {
            if (osn.IsEmpty) return false;
            // The split does no trimming, so for s = "a, b" the item is " b" and a value "b" does
            // not match.
            string[] arr = s.Split(',');
            return isValueWithinArray(osn.Value, arr);
        }

        /// <summary>
        /// Uses exact, case-sensitive string equality; an empty arr always gives false.
        /// </summary>
        protected bool isValueWithinArray(string val, string[] arr)
        {
            foreach (var item in arr)
            {
                if (val == item) return true;
            }
            return false;
        }



        private void invokeInnerCode(CheckInfo pa, List<PanelError> res)
        {
            string s1 = pa.formula.Substring(CODE_INNER_PREF.Length).Trim();
            if (s1.Contains("/*=="))
            {
                s1 = cutComment(s1);
            }
            MethodInfo mi = null;
            // "@name" is looked up in mapAtribedMethods; an unknown name adds an error and
            // returns. Otherwise the name is resolved with GetMethod, which finds only public
            // methods of the runtime type.
            if (s1.StartsWith("@"))
            {
                string nameMethod = s1.Substring(1);
                if (mapAtribedMethods.ContainsKey(nameMethod))
                    mi = mapAtribedMethods[nameMethod];
                else
                {
                    res.Add(new PanelError { Text = "метод не найден по значению атрибута [" + nameMethod + "]во внутреннем коде (раздел: " + pa.RazdelName + ", атриб: " + pa.atrib.TagName + ")" });
                    return;
                }
            }
            else
            {
                mi = GetType().GetMethod(s1);
            }

            if (mi == null)
            {
                res.Add(new PanelError { Text = "метод [" + s1 + "] не найден во внутреннем коде (раздел: " + pa.RazdelName + ", атриб: " + pa.atrib.TagName + ")" });
            }
            else
            {
                // The resolved method is invoked on this form with the check and the error list as
                // its two arguments.
                mi.Invoke(this, new object[] { pa, res });
            }

        }
        private string cutComment(string name)
        {
            int i1 = name.IndexOf("/*==");
            name = name.Substring(0, i1);
            return name.Trim();
        }

        /// <summary>
        /// By default an empty tab that allows empty upload is reported as a warning, not an error.
        /// </summary>
        protected virtual bool isUploadEmptyAlways(PanelLight panelLight)
        {
            return true;
        }

        /// <summary>
        /// By default uneditable attributes are ignored when testing whether a tab is empty.
        /// </summary>
        protected virtual bool isIgnoreUneditableAtribs(PanelLight panelLight)
        {
            return true;
        }
        private bool isAtLeastSiblingIncluded(PanelLight p)
        {
            // Scans the siblings under the parent hierarchy for the same tag that is not excluded.
            // The tab itself is in that list, but the caller only asks about excluded tabs, so it
            // cannot match itself.
            PanelHierar ph = p.ParentHierar.Parent;
            foreach (var item in ph.listChildHierarhs)
            {
                if (item.Light.TagName == p.TagName && !item.Light.Excluded)
                {
                    return true;
                }
            }
            return false;

        }
        /// <summary>
        /// Returning true lets a subclass skip the "included but empty" error for a tab.
        /// </summary>
        protected virtual bool isPassRazdelCheckOfEmpty(PanelLight panelLight)
        {
            return false;
        }


        /// <summary>
        /// для регистра разделов может удалять разделы, которые не нужны
        /// </summary>
        /// <param name="panelLight"></param>
        /// <returns></returns>
        protected virtual bool isNeedPassRazdel(PanelLight panelLight)
        {
            return false;
        }
        protected virtual void controlManual(List<PanelError> res)
        {
        }
        public void runShematron(List<PanelError> res, bool test)
        {
        }



        protected virtual void calcBefore()
        {
        }
        public string q(string s)
        {
            // Quotes, backslashes, apostrophes and square brackets are replaced with entity-like
            // tokens so a value cannot end the single-quoted literal it is placed in; for example
            // O'Neil becomes O&apos;Neil.
            if (s == null) return "";
            if (s.Contains("\"")) s = s.Replace("\"", "&quot;");
            if (s.Contains("\\")) s = s.Replace("\\", "&slash;");
            if (s.Contains("'")) s = s.Replace("'", "&apos;");
            if (s.Contains("[")) s = s.Replace("[", "&bracet1;");
            if (s.Contains("]")) s = s.Replace("]", "&bracet2;");
            return s;
        }
        /// <summary>
        /// Each entry yields a zero-argument JS function returning its value as a single-quoted
        /// literal passed through q; createPrev emits these entries first.
        /// </summary>
        public List<FunJavaInfo> createFunJavaList()
        {
            var pdst = getPodpisantInfoPublic();
            List<FunJavaInfo> arr = new List<FunJavaInfo>();
            arr.Add(new FunJavaInfo("PredstFamUL", string.Format("'{0}'", q(abn.PredstFamUL)), "фамилия представителя если он юрик"));
            arr.Add(new FunJavaInfo("RukoDolgn", string.Format("'{0}'", q(abn.RukoDolgn)), "должность руководителя чисто из сотрудников"));
            arr.Add(new FunJavaInfo("RukoFio", string.Format("'{0}'", q(abn.RukoFio)), "фио руководителя из сотрудников"));
            return arr;
        }

        public string createPrev2()
        {
            // The script is read as UTF-8 from the CU folder; when the base directory contains
            // EditorFix, a fixed file location is used instead.
            string path = engineLib.getFull_CU_path("prev2.js");
            if (AppDomain.CurrentDomain.BaseDirectory.Contains("EditorFix"))
            {
                path = @"d:\git\comitauchet\ValmeVex\bin\Debug\CU\prev2.js";
            }
            string res = File.ReadAllText(path, Encoding.UTF8);
            return res;
        }
        /// <summary>
        /// Builds the JS prelude: the createFunJavaList functions, then one zero-argument function
        /// per organisation, representative, signer, period and date value, helper functions, and
        /// finally formulasHelper's functions. Values are fixed when the prelude is built and are
        /// not read live.
        /// </summary>
        public string createPrev()
        {
            StringBuilder sb = new StringBuilder();
            
            List<FunJavaInfo> arr = createFunJavaList();
            arr.ForEach(f =>
            {
                sb.AppendLine(f.FullFunc);
            });

            string s = "";
            var pdst = getPodpisantInfoPublic();
            s += string.Format(@"
 function PredstImaUL(){{ return '{0}'; }} 
", q(abn.PredstImaUL));
            s += string.Format(@"
 function PredstOtchUL(){{ return '{0}'; }} 
", q(abn.PredstOtchUL));

            s += string.Format(@"
 function PredstFam(){{ return '{0}'; }} 
", q(abn.PredstFam));
            
            s += string.Format(@"
 function PredstIma(){{ return '{0}'; }} 
", q(abn.PredstIma));


            s += string.Format(@"
 function PredstOtch(){{ return '{0}'; }} 
", q(abn.PredstOtch));
            
            s += string.Format(@"
 function PredstInn(){{ return '{0}'; }} 
", q(abn.PredstInn));
            s += string.Format(@"
 function PredstKpp(){{ return '{0}'; }} 
", q(abn.PredstKpp));
            
            s += string.Format(@"
 function PredstNaimOrg(){{ return '{0}'; }} 
", q(abn.PredstNaimOrg));
            s += string.Format(@"
 function getPodpisantDolgn(){{ return '{0}'; }} 
", q(pdst.dolgnost));

            s += string.Format(@"
 function getPodpisantFam(){{ return '{0}'; }} 
", q(pdst.f));
            s += string.Format(@"
 function getPodpisantName(){{ return '{0}'; }} 
", q(pdst.i));
            s += string.Format(@"
 function getPodpisantOtch(){{ return '{0}'; }} 
", q(pdst.o));


            s += string.Format(@"
 function RukoFam(){{ return '{0}'; }} 
", q(abn.RukoFam));
            s += string.Format(@"
 function RukoIma(){{ return '{0}'; }} 
", q(abn.RukoIma));
            s += string.Format(@"
 function RukoOtch(){{ return '{0}'; }} 
", q(abn.RukoOtch));

            s += string.Format(@"
 function getPodpisantNaimOrg(){{ return '{0}'; }} 
", q(pdst.org));
            s += string.Format(@"
 function getPodpisantNaimDoc(){{ return '{0}'; }} 
", q(pdst.doc));
            
            s += string.Format(@"
 function getOkpo(){{ return '{0}'; }} 
", q(abn.Okpo));

            s += string.Format(@"
 function getNaimOrg(){{ return '{0}'; }} 
", q(abn.NaimOrg));
            // Legal entities return the organisation name; otherwise the full personal name is
            // returned.
            s += string.Format(@"
 function getNaimOrgOrFio(){{ return '{0}'; }} 
", q(abn.isUl() ? abn.NaimOrg : abn.getFioFull()));


            s += string.Format(@"
 function getNaimOrgShort(){{ return '{0}'; }} 
", q(abn.NaimOrgShort));
            s += string.Format(@"
 function getTaxcode1(){{ return '{0}'; }} 
", q(abn.Taxcode1));
            s += string.Format(@"
 function getTaxcode2(){{ return '{0}'; }} 
", q(abn.Taxcode2));
                        
            s += string.Format(@"
 function getTaxcodeAnyway(){{ return '{0}'; }} 
", abn.IsSameTaxcode ? abn.Taxcode1 : abn.Taxcode2);

            // When isUP is set, the representative's INN and KPP replace the organisation's own.
            s += string.Format(@"
 function getInnExt(){{ return '{0}'; }} 
", abn.isUP ? abn.PredstInn : abn.Inn);
            s += string.Format(@"
 function getKppExt(){{ return '{0}'; }} 
", abn.isUP ? abn.PredstKpp : abn.Kpp);




            // Dates come from DateTime.Now at build time, so every check in one control run sees
            // the same values; for example, getDateShort uses yyyyMMdd.
            s+= string.Format(@"
 function getDateShort(){{ return '{0}'; }} 
", DateTime.Now.ToString("yyyyMMdd"));
            s += string.Format(@"
 function getTitleYear(){{ return '{0}'; }} 
", FormInfo.PeriodOnForm.Year);
            // Each s4 gives 4 hex digits: (1 + random) * 0x10000 lies in [0x10000, 0x20000), so
            // its hex text has five digits starting with 1, and substring(1) drops that leading 1.
            s+= @"
function guid()
{ 
    function s4() { return Math.floor((1 + Math.random()) * 0x10000).toString(16).substring(1);  }

    return s4() + s4() + '-' + s4() + '-' + s4() + '-' + s4() + '-' + s4() + s4() + s4(); 
}
";
            s += string.Format(@"
 function getDatePfr1(){{ return '{0}'; }} 
", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.0Z"));
            s += string.Format(@"
 function getDatePfr2(){{ return '{0}'; }} 
", DateTime.Now.ToString("yyyy-MM-dd"));
            s += string.Format(@"
 function getDate(){{ return '{0}'; }} 
", DateTime.Now.ToString("dd.MM.yyyy"));
            s += string.Format(@"
 function progName(){{ return '{0}'; }} 
", "Priraren Учет");
            s += string.Format(@"
 function progNameAndVer(){{ return '{0}'; }} 
", "Priraren Учет " + engineLib.VerProg);
            

            s += string.Format(@"
 function progVer(){{ return '{0}'; }} 
", engineLib.VerProg);
            s += string.Format(@"
 function getPfrRegNom(){{ return '{0}'; }} 
", q(abn.PfrRegNom));
            s += string.Format(@"
 function getPfrKodUch(){{ return '{0}'; }} 
", q(abn.PfrCodeTO));
            // Dashes are removed from the PFR territorial code, so "087-001" becomes "087001".
            s += string.Format(@"
 function getPfrKodUch1(){{ return '{0}'; }} 
", q(abn.PfrCodeTO.Replace("-", "")));
            // Booleans are emitted unquoted as lowercase true or false so that JS reads them as
            // booleans.
            s += string.Format(@"
 function isAbnUl(){{ return {0}; }} 
", abn.isUl().ToString().ToLower());
            s += string.Format(@"
 function getFLFam(){{ return '{0}'; }} 
", q(abn.Fam));
            s += string.Format(@"
 function getFLIma(){{ return '{0}'; }} 
", q(abn.Ima));
            s += string.Format(@"
 function getFLIma1(){{ return '{0}'; }} 
", q(abn.Ima));
            
            s += string.Format(@"
 function getFLOtch(){{ return '{0}'; }} 
", q(abn.Otch));
            s += string.Format(@"
 function getFL_FIO_NoSpaces(){{ return '{0}'; }} 
", q(abn.getFioFull()));
            s += string.Format(@"
 function getPhone(){{ return '{0}'; }} 
", q(abn.Phone));
            
            s += string.Format(@"
 function isAbnUp(){{ return {0}; }} 
", abn.isUP.ToString().ToLower());

            s += string.Format(@"
 function getAdrJuriqIfSingle(){{ return '{0}'; }} 
", q(abn.getAdrJuriqIfSingle()));

            // padLeft('0', 7, 3) returns "007". getParsedDate accepts dd.MM.yyyy or yyyy-MM-dd.
            // dateRange returns true for an empty value and otherwise tests inclusive bounds.
            s += @"
function padLeft(ch,s,cnt)
{
var s1 = ''+s;
var c = cnt-s1.length;//столько добавляем символов
for (var i = 0; i < c;i++)
{
    s1 = (''+ch) + s1;
}
return s1;
}




function getParsedDate(s) {
      let arr;
      let d;
      if (s.indexOf('.')>=0) {
        arr = s.split('.');
        d = new Date(+arr[2], (+arr[1]) - 1, arr[0]);
      }
      else {
        arr = s.split('-');
        d = new Date(+arr[0], (+arr[1]) - 1, arr[2]);
      }

      return d;
    }
    function dateRange(sd1, sd2, s) {
      //10.04.1983

      if (!s)
        return true;
      let d1 = getParsedDate(sd1);
      let d2 = getParsedDate(sd2);
      let d3 = getParsedDate(s);
      return d3>=d1 && d3<=d2;
      
    }




";

            // The period number is emitted unquoted, so getPeriodNum returns a JS number.
            s += string.Format(@"
 function getPeriodNum(){{ return {0}; }} 
", FormInfo.PeriodOnForm.Period.Num);

            sb.AppendLine(s);

            // formulasHelper's functions are appended last, after all value functions.
            string js1 = formulasHelper.getFunctions();
            sb.AppendLine(js1);

            return sb.ToString();
        }

        public virtual List<PanelError> calc()
        {
            // Plain calc passes false to calc1.
            return calc1(false);
        }
        public XmlDocument DocPrev { get; set; }
    }

    
}
