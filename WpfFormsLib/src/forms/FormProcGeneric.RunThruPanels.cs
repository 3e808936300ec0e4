/*
 * Drives the conditional-requirement and auto-activation passes over the form's sections, and also
 * supplies lookups, reference setup, macro substitution and custom formula helpers. runThruPanels
 * is the entry point. It first runs runThruCondiReq, which marks each panel or attribute that has
 * a CondiReq as required and evaluates all of them together through getCalcResult; if any item
 * fails to initialise, those errors are returned and the run stops. It then builds the NameRef
 * map, which also resets AutoActive on the panels under tab1, and resolves dependent parents.
 * Finally, for each non-excluded section, it walks every attribute's parent chain and sets
 * AutoActive on panels up to the first passed or excluded one. Subclasses hook in through
 * manualCondiReq, getIsPassAtrib and afterThruPanels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using WpfFormsLib.classes;
using WpfFormsLib.classes.refplugins;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.classes.fake;
using System.Reflection;
using System.Linq;
using WpfFormsLib.classes.nabivalka.abn;
using WpfFormsLib.classes.nabivalka;
using CommonWpfLib.utils;
using WpfFormsLib.forms.calc;

namespace WpfFormsLib.forms
{
    public abstract partial class FormProcGeneric
    {
        /// <summary>
        /// Returns a new list of the five built-in reference ids in a fixed order; each call builds
        /// its own list, so adding to it does not affect later calls.
        /// </summary>
        public static List<string> getStandardRefsList()
        {
            List<string> ret = new List<string>();
            ret.Add(ID_REGIONS);
            ret.Add(ID_OKSM);
            ret.Add(ID_VALUTA);
            ret.Add(REF_KBK_REF_AUTO);
            ret.Add(REF_OKTMO_REF_AUTO);
            return ret;
        }

        /// <summary>
        /// Visits every panel under tab1 and resets AutoActive to false on each one, so the
        /// activation pass in runThruPanels starts from a clean state. The reset happens before the
        /// NameRef checks, so skipped panels are reset too. A panel with a non-blank NameRef is
        /// indexed by it unless the panel is Pass or Excluded, or any PanelMul ancestor is
        /// Excluded. A second included panel with the same NameRef throws, reporting its tab index
        /// and Id.
        /// </summary>
        private Dictionary<string, PanelMul> getNamePefedPanels()
        {
            Dictionary<string, PanelMul> map = new Dictionary<string, PanelMul>();
            processPanels(tab1, (p) => //process panels which have NameRef
            {
                p.AutoActive = false;
                if (!string.IsNullOrWhiteSpace(p.NameRef))
                {
                    if (p.Pass) return;
                    if (p.Excluded) return;
                    var ancs = CommonHelper.getAncestors(p);
                    foreach (var anc in ancs)
                    {
                        // One excluded ancestor anywhere up the tree is enough to keep the panel
                        // out of the map.
                        if (anc is PanelMul && (anc as PanelMul).Excluded) return;
                    }
                    if (map.ContainsKey(p.NameRef))
                    {
                        var tabInd = getTabitemIndexByPanel(p);
                        throw new Exception(string.Format("NameRef встретился второй раз: {0}, tabIndex:{1}, Id:{2}", p.NameRef, tabInd, p.Id));
                    }
                    else
                    {
                        map.Add(p.NameRef, p);
                    }
                }
            });
            return map;
        }

        /// <summary>
        /// Forces each candidate with a CondiReq to Required and registers it as a calc item. Once
        /// every included section has been scanned, it either returns the collected init errors or
        /// evaluates all items at once and returns null. Null is what runThruPanels treats as
        /// success.
        /// </summary>
        private List<ErrorItem> runThruCondiReq()
        {
            // The subclass hook runs before the scan, so it can change panels or attributes before
            // their CondiReq is read.
            manualCondiReq();
            List<CalcedItemGeneric> listCondi = new List<CalcedItemGeneric>();
            List<ErrorItem> listCondiErrors = new List<ErrorItem>();

            processRazdelsAll((fe) => {
                if (fe is PanelMul && (fe as PanelMul).Excluded) return;
                if (fe is TabControl1 && (fe as TabControl1).Excluded) return;
                // A TabControl1 section holds several panels; each non-excluded panel is scanned
                // on its own, and an excluded panel is skipped together with its contents.
                if (fe is TabControl1) {
                    var tb1 = (fe as TabControl1);
                    var list1 = tb1.getPanels();
                    foreach (var item in list1)
                    {
                        if (item.Excluded) continue;
                        procPanelOrAtribCondiReq(item, listCondi, listCondiErrors);
                    }
                }
                else procPanelOrAtribCondiReq(fe, listCondi, listCondiErrors);

            });

            // Any init error stops the run before evaluation, so Required stays true on every item
            // marked during the scan.
            if (listCondiErrors.Count > 0) return listCondiErrors;
            else
            {
                // The log is cleared before evaluation, so it never keeps text from an earlier
                // run.
                condiReqLastLog = "";
                
                var aa = getCalcResult(listCondi,CalcType.CONDIREQ);
                StringBuilder sb = new StringBuilder();

                // Each item returned by getCalcResult has its requirement lifted. A panel loses
                // Required, and its own dependents lose the auto-active flag set during the scan;
                // an attribute only loses Required. Items whose UI is null or is neither kind are
                // skipped.
                for (int i = 0; i < aa.Count; i++)
                {
                   
                    var o = aa[i].getUI();
                    if (o == null) continue;
                    if (o is PanelMul)
                    {
                        var p = o as PanelMul;
                        p.Required = false;
                        p.setAutoActiveToOwnDepended(false, this);
                    }
                    else
                    {
                        var a1 = o as IEditableAtrib;
                        if (a1 == null) continue;
                        a1.Required = false;
                    }
                    
                }

                // The log joins the LastLog of every collected item, one per line in scan order,
                // not only the LastLog of the items returned.
                foreach (var item in listCondi)
                {
                    sb.AppendLine(item.LastLog);
                }
                condiReqLastLog = sb.ToString();

                return null;
            }
        }

        /// <summary>
        /// Scans one section for panels and attributes that have a CondiReq. Both kinds are marked
        /// required before evaluation, so a condition that is not lifted later leaves them
        /// required. An item whose init returns null is queued for evaluation; a non-null ErrorItem
        /// goes to the error list instead and the item is not queued.
        /// </summary>
        private void procPanelOrAtribCondiReq(FrameworkElement fe, List<CalcedItemGeneric> listCondi, List<ErrorItem> listCondiErrors)
        {
            this.processAll<PanelMul>(fe, (pm) => {
                if (!string.IsNullOrWhiteSpace(pm.CondiReq))
                {
                    pm.Required = true;
                    // A panel calc item and an attribute calc item are both initialised with
                    // CalcType.CONDIREQ, so getCalcResult can handle them as one list.
                    pm.setAutoActiveToOwnDepended(true, this); //если активен этот раздел - надо сделль всё подчиненное АктивНаПоказ
                    var cp = new CalcedItemPanel(pm, fe, this, tab1);
                    var ce = cp.init(CalcType.CONDIREQ);
                    if (ce == null) listCondi.Add(cp);
                    else
                    {
                        listCondiErrors.Add(ce);
                    }
                }
            });
            this.processAll<IEditableAtrib>(fe, (atrEdit) => {
                if (!string.IsNullOrWhiteSpace(atrEdit.CondiReq))
                {
                    atrEdit.Required = true;
                    var ci = getCalcItem(atrEdit, fe, this);
                    ErrorItem e = (ci as CalcedItem2).init(CalcType.CONDIREQ);
                    if (e == null) listCondi.Add(ci);
                    else
                    {
                        listCondiErrors.Add(e);
                    }
                }
            });
        }

        /// <summary>
        /// Empty by default; override it to apply requirement rules in code before the CondiReq
        /// scan.
        /// </summary>
        protected virtual void manualCondiReq()
        {
            
        }

        public string CondiReqLastLog { get { return condiReqLastLog; } }

        /// <summary>
        /// Runs the activation pass for a single element. Parent chains are built with null in
        /// place of the NameRef map; otherwise it matches the per-section body of runThruPanels.
        /// AutoActive is not reset first, so flags that are already set stay set.
        /// </summary>
        public void runThruPanelsLocal(FrameworkElement fe1)
        {
            // An excluded panel or tab control is skipped whole, so nothing under it is activated.
            if (fe1 is PanelMul && (fe1 as PanelMul).Excluded) return;
            if (fe1 is TabControl1 && (fe1 as TabControl1).Excluded) return;

            var fe = fe1;
            List<IEditableAtrib> atrList = new List<IEditableAtrib>();
            this.processAll<IEditableAtrib>(fe, (atrEdit) =>
            {
                // The chain is stored on the attribute before the pass check, so an attribute that
                // is passed still gets its parents list.
                List<PanelMul> bar = getParentalsChain(null, atrEdit as FrameworkElement, true);
                atrEdit.setParentsList(bar);
                var pp = getIsPassAtrib(atrEdit);
                if (pp) return;
                atrList.Add(atrEdit);
            });

            // Each kept attribute's chain is walked in order. Null entries are skipped, and the
            // first Pass or Excluded panel stops the walk, so that panel and all after it stay
            // untouched. For example, with a chain [A, null, B(Pass), C], A is activated and B and
            // C are not.
            for (int o = 0; o < atrList.Count; o++)
            {
                var itemNN = atrList[o];
                List<PanelMul> rootChain = itemNN.getParentsList();
                for (int i = 0; i < rootChain.Count; i++)
                {
                    var panchikm = rootChain[i];
                    if (panchikm == null) continue;
                    if (panchikm.Pass == true) break;
                    if (panchikm.Excluded == true) break;
                    panchikm.AutoActive = true;
                    // setDependAutos is called after each activation, so a panel reached from
                    // several attributes runs it once per attribute.
                    panchikm.setDependAutos();
                }
            }
        }

        /// <summary>
        /// Returns null on success, or when isNeedsRunThruPanels reports no run is needed. If
        /// CondiReq init fails, it returns those errors before any activation. The order matters:
        /// the CondiReq pass must finish before the NameRef map is built, and getNamePefedPanels
        /// resets AutoActive before the per-section pass sets it again.
        /// </summary>
        public virtual List<ErrorItem> runThruPanels()
        {
            if (!isNeedsRunThruPanels()) return null;

            var listErrorsCondi = runThruCondiReq(); //вначале инит и взвод Требуется 
            if (listErrorsCondi != null && listErrorsCondi.Count > 0) return listErrorsCondi;

            // Building the map sets AutoActive to false on each panel visited under tab1, which
            // includes any flags set on those panels during the CondiReq scan.
            Dictionary<string, PanelMul> map = getNamePefedPanels();
            List<PanelMul> mul = runDependsParents(map);

            processRazdelsAll((fe1) => {
                if (fe1 is PanelMul && (fe1 as PanelMul).Excluded) return;
                if (fe1 is TabControl1 && (fe1 as TabControl1).Excluded) return;
                var fe = fe1;
                List<IEditableAtrib> atrList = new List<IEditableAtrib>();
                this.processAll<IEditableAtrib>(fe, (atrEdit) => {
                    // Unlike runThruPanelsLocal, this passes the NameRef map to getParentalsChain.
                    List<PanelMul> bar = getParentalsChain(map, atrEdit as FrameworkElement, true);
                    atrEdit.setParentsList(bar);
                    var pp = getIsPassAtrib(atrEdit);
                    if (pp) return;
                    atrList.Add(atrEdit);
                });

                for (int o = 0; o < atrList.Count; o++)
                {
                    var itemNN = atrList[o];
                    List<PanelMul> rootChain = itemNN.getParentsList();
                    for (int i = 0; i < rootChain.Count; i++)
                    {
                        var panchikm = rootChain[i];
                        if (panchikm == null) continue;
                        if (panchikm.Pass == true) break;
                        if (panchikm.Excluded == true) break;
                        panchikm.AutoActive = true;
                        panchikm.setDependAutos();
                    }
                }
            });

            // Runs once, after every section has been processed, and only when the CondiReq step
            // reported no errors.
            afterThruPanels();

            return null;
        }

        /// <summary>
        /// The default pass rule delegates to PanelMul.passThisAtrib. A true result keeps the
        /// attribute out of activation, so none of its parents are activated through it.
        /// </summary>
        protected virtual bool getIsPassAtrib(IEditableAtrib atrEdit)
        {
            return PanelMul.passThisAtrib(atrEdit); //по умолч значения
        }

        /// <summary>
        /// после просмотра панелей. может особая обработка каких-то панелей нужна в программе
        /// </summary>
        protected virtual void afterThruPanels()
        {

        }

        /// <summary>
        /// Parses the text after the first '@' as '&amp;'-separated id=value pairs; for example
        /// 'Sect@Kind=1&amp;Code=A' gives (Kind,1) and (Code,A). A segment without exactly one '='
        /// throws, and so does an empty segment such as one left by a trailing '&amp;'.
        /// </summary>
        private List<FilterPair> getFilterPairs(string id)
        {
            List<FilterPair> list1 = new List<FilterPair>();
            id = id.Substring(id.IndexOf("@") + 1);
            string[] ids = id.Split('&');
            foreach (var item in ids)
            {
                var items1 = item.Split('=');
                if (items1.Length != 2) throw new Exception("каждый элемент фильтра должен иметь вид ид=значение");
                FilterPair fp = new FilterPair { Id = items1[0], Val = items1[1] };
                list1.Add(fp);
            }
            return list1;
        }

        /// <summary>
        /// A null filter means no filtering, so the panel is always added; otherwise it is added
        /// only when IsHasGoodValues accepts the filter.
        /// </summary>
        private void addPanelIfMatch(List<FilterPair> listFilter,List<PanelMul> res, PanelMul p)
        {
            if (listFilter == null)
            {
                res.Add(p);
                return;
            }
            else
            {
                if (p.IsHasGoodValues(listFilter))
                {
                    res.Add(p);
                }
            }
        }

        /// <summary>
        /// Finds panels for the first element of sarr, which may carry a filter after '@'. A walk
        /// of the sections matching Id or TagName comes first. Only if that finds nothing does it
        /// try findPanelMulById, then findPanelMulByTagname, and the filter applies at every stage.
        /// It returns null only when the tag-name lookup finds nothing. A non-empty id lookup whose
        /// panels are all filtered out returns an empty list rather than falling through.
        /// </summary>
        public List<PanelMul> getRazdelOrPanelById(TabControl tabCurr, string[] sarr)
        {
            var id = sarr[0];
            var res = new List<PanelMul>();
            List<FilterPair> listFilter = null;
            if (id.Contains("@"))
            {
                listFilter = getFilterPairs(id);
                // Removes the filter, so 'Sect@Kind=1' is searched as 'Sect'.
                id = id.Substring(0,id.IndexOf("@"));
            }
            processRazdelsAll(tabCurr,(fe) =>
            {
                if (fe is PanelMul)
                {
                    var pp = fe as PanelMul;
                    // Id is checked before TagName, and because of the else, each panel is added
                    // at most once.
                    if (pp.Id == id)
                        addPanelIfMatch(listFilter,res,pp);
                    else if (pp.TagName == id)
                        addPanelIfMatch(listFilter, res, pp);
                }
            });
            if (res.Count > 0) return res;
       

            //как НАЙТИ нужную атрибуту панель?
            var a1 = findPanelMulById(tabCurr, id, false);
            if (a1 != null && a1.Length>0)
            {
                if (listFilter == null) return new List<PanelMul>(a1);
                else
                {
                    var aa=a1.Where((pp) => pp.IsHasGoodValues(listFilter)).ToList();
                    return aa;
                }
            }
            var a2 = findPanelMulByTagname(tabCurr, id);
            if (a2 == null || a2.Length == 0) return null;
            if (listFilter == null) return new List<PanelMul>(a2);
            else
            {
                var aa = a2.Where((pp) => pp.IsHasGoodValues(listFilter)).ToList();
                return aa;
            }
        }


        /// <summary>
        /// если есть справочник внутренний КНД - добавить. здесь либо добавить доб ссылку на справочник nsi вместо обычной
        /// </summary>
        /// <param name="uiBase">туда ищем атрибуту</param>
        /// <param name="id">ид атрибуты</param>
        /// <param name="content">содержимое справочника</param>
        /// <param name="refName">имя справочника</param>
        /// <param name="classifName">имя классификатора</param>
        protected void addRefFromClassifById(UIElement uiBase, string id,  string content, string refName, string classifName)
        {
            var tb = findTextBoxByIdFree(uiBase,id);
            // When no text box has that id, nothing changes.
            if (tb == null) return; 

            addRefFromClassif(tb, content, refName,classifName);
        }

        protected void addRefFromClassif(TextBox1 t, string content, string refName, string classifName)
        {
            // Makes the reference name end with 'abn': 'x' becomes 'xabn', while 'xabn' is left as
            // is. It then points the text box at that name and registers its explanation.
            if (!refName.EndsWith("abn")) refName += "abn";
            t.RefText = refName;
            addRefToMapOrUpdateWithExplo(refName, content, classifName);
        }

        protected void addRefToMapOrUpdateWithExplo(string refName, string content,string clName)
        {
            addExplaIfNeeded(refName,clName);
        }

        private void addExplaIfNeeded(string refName,string clName)
        {
            // The first explanation for a reference name wins; later calls with another classifier
            // name leave it unchanged.
            if (!mapExpla.ContainsKey(refName)) //нет - надо добавить его объяснялку
            {
                mapExpla.Add(refName, "Заполните таблицу " + clName + " на вкладке Классификаторы настроек организации");
            }
        }
        public bool IsCalcAtStart { get; set; }
        
        public bool isThereSuchCorrInBase()
        {
            // Checks the form's own Corr value through FormInfo.IsHasCorrNumber.
            var res=FormInfo.IsHasCorrNumber(FormInfo.Corr);
            return res;
        }

        protected string getOKSMRefContent()
        {
            // Uses the 'oksm' entry from engineLib.mapRefs when present. When the map is null or
            // lacks the key, a fixed two-line list is formatted through
            // getRefStringFromFreeStrings instead.
            if (engineLib.mapRefs != null && engineLib.mapRefs.ContainsKey("oksm")) return engineLib.mapRefs["oksm"];
            else
            {
                string st = "001-страна 1\r\n002-страна2";
                return getRefStringFromFreeStrings(st);
            }
        }

        protected string getRegionsRefContent()
        {

            // The list is fixed in code, one code-name line per CRLF-separated entry. It goes
            // through the same getRefStringFromFreeStrings formatting as the fallback list in
            // getOKSMRefContent.
            string st = "01-Республика Адыгея (Адыгея)\r\n02-Республика Башкортостан\r\n03-Республика Бурятия\r\n04-Республика Алтай\r\n05-Республика Дагестан\r\n06-Республика Ингушетия\r\n07-Кабардино-Балкарская Республика\r\n08-Республика Калмыкия\r\n09-Карачаево-Черкесская Республика\r\n10-Республика Карелия\r\n11-Республика Коми\r\n12-Республика Марий Эл\r\n13-Республика Мордовия\r\n14-Республика Саха (Якутия)\r\n15-Республика Северная Осетия - Алания\r\n16-Республика Татарстан (Татарстан)\r\n17-Республика Тыва\r\n18-Удмуртская Республика\r\n19-Республика Хакасия\r\n20-Чеченская Республика\r\n21-Чувашская Республика - Чувашия\r\n22-Алтайский край\r\n23-Краснодарский край\r\n24-Красноярский край\r\n25-Приморский край\r\n26-Ставропольский край\r\n27-Хабаровский край\r\n28-Амурская область\r\n29-Архангельская область\r\n30-Астраханская область\r\n31-Белгородская область\r\n32-Брянская область\r\n33-Владимирская область\r\n34-Волгоградская область\r\n35-Вологодская область\r\n36-Воронежская область\r\n37-Ивановская область\r\n38-Иркутская область\r\n39-Калининградская область\r\n40-Калужская область\r\n41-Камчатский край\r\n42-Кемеровская область\r\n43-Кировская область\r\n44-Костромская область\r\n45-Курганская область\r\n46-Курская область\r\n47-Ленинградская область\r\n48-Липецкая область\r\n49-Магаданская область\r\n50-Московская область\r\n51-Мурманская область\r\n52-Нижегородская область\r\n53-Новгородская область\r\n54-Новосибирская область\r\n55-Омская область\r\n56-Оренбургская область\r\n57-Орловская область\r\n58-Пензенская область\r\n59-Пермский край\r\n60-Псковская область\r\n61-Ростовская область\r\n62-Рязанская область\r\n63-Самарская область\r\n64-Саратовская область\r\n65-Сахалинская область\r\n66-Свердловская область\r\n67-Смоленская область\r\n68-Тамбовская область\r\n69-Тверская область\r\n70-Томская область\r\n71-Тульская область\r\n72-Тюменская область\r\n73-Ульяновская область\r\n74-Челябинская область\r\n75-Забайкальский край\r\n76-Ярославская область\r\n77-г. Москва\r\n78-Санкт-Петербург\r\n79-Еврейская автономная область\r\n83-Ненецкий автономный округ\r\n86-Ханты-Мансийский автономный округ - Югра\r\n87-Чукотский автономный округ\r\n89-Ямало-Ненецкий автономный округ\r\n91-Республика Крым\r\n92-г. Севастополь\r\n99-Иные территории, включая город и космодром Байконур";
            return getRefStringFromFreeStrings(st);
        }

        public FrameworkElement PageFirst { get { return pageFirst; } }

        private string getHintTextById(HelperFake1 hf)
        {
            string id=hf.Id;
            // A null id, or an id with no entry in mapHints, gets the fixed default hint text.
            if (id!=null && mapHints.ContainsKey(id)) return mapHints[id];
            return "Текст подсказки по умолчанию";
        }

        protected void checkEmptyRazdels(List<ErrorItem> a)
        {
            checkEmptyRazdels(a, null);
        }
        /// <summary>
        /// Adds an error for each included, non-auto-active panel whose text is blank, skipping
        /// panels whose TagName is in tagsToPass. Only callbacks with an index above zero are
        /// checked. For a TabControl1 element, each of its panels is checked unless the tab control
        /// itself is excluded.
        /// </summary>
        protected void checkEmptyRazdels(List<ErrorItem> a, List<string> tagsToPass)
        {
            processRazdelsAllWithTab((f, c, i) =>
            {
                if (i > 0)
                {
                    var tt = f as PanelMul;
                    if (tt!=null) checkEmptyOnePanel(a, tagsToPass, tt);
                    if (f is TabControl1 && !((f as TabControl1).Excluded))
                    {
                        var list1 = (f as TabControl1).getPanels();
                        for (int j = 0; j < list1.Count; j++) checkEmptyOnePanel(a, tagsToPass, list1[j]);
                    }
                }
            });
                
        }

        private void checkEmptyOnePanel(List<ErrorItem> a, List<string> tagsToPass,PanelMul p)
        {
            if (p == null || p.Excluded) return;
            if (tagsToPass != null)
            {
                if (tagsToPass.Contains(p.TagName)) { return; }
            }
            if (p.AutoActive) 
                return; //либо посчитывается формулами либо специально таким сделана - дата

            // Empty here means getAllText is blank or whitespace; one non-blank character anywhere
            // in the panel avoids the error.
            string st = p.getAllText();
            if (string.IsNullOrWhiteSpace(st))
            {
                addError(a, p, "Если раздел включен, он должен быть заполнен");
                return;
            }
        }

        /// <summary>
        /// Excluding sets Excluded on every listed panel. Including calls restoreExclState instead
        /// of setting false, so each panel goes back to its own stored state.
        /// </summary>
        protected void setExcludingToList(bool exclude, List<PanelMul> list1)
        {
            foreach (var item in list1)
            {
                if (exclude)
                    item.Excluded = true;
                else
                {
                    item.restoreExclState();
                }
            }
        }

        public virtual bool isRazdelCanBeCopyWhileAdded(PanelMul pMul)
        {
            return pMul.IsClonable; //NOTE virtual для дерева решений
        }

        internal TextBox1 getTextBoxFromTitle(string id)
        {
            // Searches only pageFirst, not the other sections.
            var ret= findTextBoxById(pageFirst, id);
            return ret;
        }

        public PanelNabivalka Nabivalka { get { return nabi; } }

        public virtual void setNabivalka(PanelNabivalka n)
        {
            nabi = n;
        }

        protected void setIfExist(Dictionary<string, IEditableAtrib> map, string s,string s1)
        {
            // Writes s1 into the attribute keyed s only when that key exists; a missing field is
            // skipped without error.
            if (map.ContainsKey(s))
                map[s].setText(s1);
        }

        public virtual void setAddressToFields(AddrItem a, PanelMul panPar)
        {
            // The address parts are matched to the panel's inner attributes by fixed keys; a part
            // whose key is missing from the panel is left unused.
            var xx = panPar.getAllInnerAtribsAsMap();
            setIfExist(xx, "Город", a.City);
            setIfExist(xx, "Район", a.District);
            setIfExist(xx, "Индекс", a.Index);
            setIfExist(xx, "НаселПункт", a.NaselPunkt);
            setIfExist(xx, "Улица", a.Street);
            setIfExist(xx, "Дом", a.Home);
            setIfExist(xx, "Корпус", a.Korpus);
            setIfExist(xx, "Кварт", a.Flat);
            setIfExist(xx, "КодРегион", a.KodReg);
        }

        public virtual void clearMultyFields(Button b, PanelNabivalka nabi, TextBox1 t)
        {
            // Only a RefButton clears fields; any other button does nothing.
            if (b is RefButton)
            {
                ((RefButton)b).clearMultyFields(nabi, t);
            }
        }

        public List<TabControl1> getInnerTabControls(string tag)
        {
            List<TabControl1> tt1 = new List<TabControl1>();
            processRazdelsAll((f)=> {
                // Collects every TabControl1 section, or only those whose first panel's TagName
                // equals tag; a null tag returns all of them.
                if (f is TabControl1 && (tag == null || (f as TabControl1).PanelFirst.TagName == tag))
                    tt1.Add(f as TabControl1);
            });
            return tt1;
        }

        public virtual string getActualYear()
        {
            return "YEAR"; //нужен пасхальный макрос, если задан. и он заменится в экселе, html выводе и тд
        }

        public void refreshCustomMacros()
        {
            // Rebuilds mapCastomMacrosRun from scratch by calling each registered value function
            // now, so the stored values are a snapshot. Each key is wrapped as '#custom:key#', so
            // 'k' becomes '#custom:k#'. Null or blank results become empty strings. getCustomJava
            // uses whichever snapshot was last built.
            mapCastomMacrosRun.Clear();
            foreach (var item in mapCastomMacros)
            {
                string str = item.Value();
                if (string.IsNullOrWhiteSpace(str)) str = "";
                mapCastomMacrosRun.Add("#custom:" + item.Key + "#", str);
            }
        }

        public void getCustomJava(StringBuilder sb)
        {
            int ii = 0;
            // Replaces macros in sb in place. Each pass substitutes every mapJava key written as
            // '#key#' and every custom macro, and repeats while any '#' remains, so a value that
            // itself contains macros is expanded on a later pass. If '#' is still present after
            // 100 passes, it throws with the current text.
            while (sb.ToString().Contains("#"))
            {
                foreach (var item1 in mapJava)
                {
                    var k = "#" + item1.Key + "#";
                    sb.Replace(k, item1.Value);
                }

                foreach (var item1 in mapCastomMacrosRun)
                {
                    sb.Replace(item1.Key, item1.Value);
                }
                ii++;
                if (ii==100)
                {
                    throw new Exception("Ошибка в формуле: один из макросов отсутствует и в джавовских макросах и в кастомных:\r\n" + sb.ToString());
                }
            }
        }

        public virtual FrameworkElement getElementFromIFake(IFake iFake)
        {
            // Returns null by default; a subclass overrides it to map the fake item to an element.
            return null; //Overriden
        }

        public StringBuilder getStringBuilder()
        {
            // Returns the form's own log builder rather than a copy, so whatever a caller appends
            // becomes part of the form's log.
            return sbResLog;
        }

        /// <summary>
        /// находим в этой сборке класс панели с заданным именем
        /// </summary>
        public PanelMul getCustomPanelMul(string PanelClass)
        {
            var assem=Assembly.GetAssembly(this.GetType());
            var typs = assem.GetTypes();
            // Matches by simple Name among the PanelMul subclasses in the assembly of this form's
            // runtime type. No match, or more than one, throws. The single match is created
            // through its public parameterless constructor.
            var list1 = typs.Where((a) => a.IsSubclassOf(typeof(PanelMul)) && a.Name == PanelClass).ToList();
            if (list1.Count == 0) throw new Exception(string.Format("В сборке {0} не найден класс {1}",assem.GetName().Name,PanelClass));
            if (list1.Count > 1) throw new Exception(string.Format("В сборке {0} найдено более одного класса {1} ({2})", assem.GetName().Name, PanelClass,list1.Count));
            PanelMul panres = (PanelMul) Activator.CreateInstance(list1[0]);

            return panres;
        } 

        public void setWayWhereImportedFrom(string way)
        {
            importedFromWay = way;
        }

        internal void setWinProgr(WinProgress w)
        {
            winProgr = w;
        }

        public string calcCustomFormula(IEditableAtrib tb, out ErrorItem err)
        {
            err = null;
            try
            {
                // The Formula text after 'custom:' names a public method on this form's runtime
                // type, which is called with the attribute as its only argument; 'custom:m' calls
                // m(tb). A missing method, or any exception (including a non-string result), sets
                // err and returns null instead of throwing.
                string meth = tb.Formula.Substring("custom:".Length);
                Type type1 = this.GetType();
                var meth1 = type1.GetMethod(meth);

                if (meth1 == null)
                {
                    err = ErrorItem.create(tb as UIElement, string.Format("Ошибка кастомной формулы. Не найден метод [{0}] в классе [{1}]", meth, this.GetType().Name));
                    return null;
                }

                Object res1 = meth1.Invoke(this, new object[] { tb });
                return (string)res1;
            }
            catch (Exception e)
            {
                err = ErrorItem.create(tb as UIElement, "Ошибка кастомной формулы: "+e.Message);
                return null;
            }
        }

        public void setAbonent(WpfFormsLib.classes.Abonent a2)
        {
            abn = a2;
        }

        public string getKbkExtraFileName()
        {
            string s1 = Path.GetFileName(FormInfo.FilePath);
            string s = engineLib.getFull_CU_pathOnly() + "\\refsExtra\\kbk_" + s1 + ".xml";
            return s;
        }

        public virtual bool isCanEditKbk()
        {
            return true;
        }

        public XmlDocument getDoc()
        {
            return doc1;
        }

        public bool initialized { get; set; }

        public string processAtrValueBeforeSetPublic(IEditableAtrib a, string s)
        {
            // Public wrapper that passes null as the third argument of processAtrValueBeforeSet.
            return processAtrValueBeforeSet(a, s, null);
        }

        public virtual string getStringNeZadanSpravochnik(TextBox1 tb)
        {
            return "Не задан справочник!";
        }

        public virtual void xmlLoadSpecialPfrTag(PanelMul pan, XmlNode n, string tag,XmlNamespaceManager nsm1)
        {
            return;//Overriden
        }

        public virtual bool isUseModernCloning()
        {
            return false;
        }

        public virtual RefPluginStandard getStandardPlugin(string[] sarr1, TextBox1 tbTarget)
        {
            return new RefPluginStandard(sarr1, tbTarget);
        }

        public virtual void afterLoadPfrNode(PanelMul panelMul)
        {
            //to overriden
        }

        public ErrorItem checkCustomFormula(IEditableAtrib tb, string formula, Dictionary<string, List<TextBox1>> mapSums,Dictionary<string, IEditableAtrib> mapTextBoxes)
		{
			// Only a formula starting with 'custom:checkInn(' is checked, and the rest of its text
			// is not read; any other formula returns null. The first entry of mapTextBoxes
			// supplies the value to test, so an empty map makes First throw.
			formula = formula.Substring("custom:".Length);
			if (formula.StartsWith("checkInn("))
			{
				var s1 = mapTextBoxes.First().Value;
				var s2 = s1.getText();
				// For example, a 12-character value in that first entry together with any text in
				// tb gives the error; an 11-character value gives none.
				if (!string.IsNullOrWhiteSpace(s2) && s2.Length == 12 && tb.getText().Length > 0)
				{
					return ErrorItem.create(tb as UIElement, "должно быть пустым, если ИНН 12 знаков");
				} else return null;
			} else return null;
		}

        public MemoryStream getShematronStream()
        {
            return msXslt;
        }

        public object findElementByXpath(string sub)
        {
            // Resolves a path of the form TITUL/.../@attr against the title page only. A leading
            // '[' marks a bracketed form, whose outer characters are cut off before splitting.
            // Segments split on '\' when one is present, otherwise on '/'. The first segment must
            // equal TITUL_XPATH and the last must start with '@'; otherwise it throws
            // NotImplementedException.
            if (sub.Trim().StartsWith("[")) sub = sub.Trim().Substring(2, sub.Length - 3);
            string[] sarr;
            if (sub.Contains("\\")) sarr = sub.Split('\\');
            else sarr = sub.Split('/');
            if (sarr[0].Trim().Equals(TITUL_XPATH))
            {
                List<string> sartit = new List<string>(sarr);
                sartit.RemoveAt(0);
                if (sartit.Last().Trim().StartsWith("@")) //ищем ативуту а не панель
                {
                    // With more than one remaining segment, the first names a panel by tag. Only
                    // its first match is used, and null is returned when none matches or it is
                    // excluded or hidden; with a single segment, the attribute is looked up
                    // directly on pageFirst.
                    if (sartit.Count > 1)
                    {
                        var pans = findPanelMulByTagname(pageFirst, sartit[0]);
                        if (pans.Length == 0) return null;
                        
                        var panchik = pans[0];
                        if (PanelMul.IsPanelExcludedOrHidden(panchik)) return null;
                        sartit.RemoveAt(0);
                        
                        var o = panchik.findElementByLink(sartit.ToArray(), this);
                        return o;
                    }
                    else
                    {
                        //в блоке титульника ищем атрибуту
                        string s1 = sartit[0].Substring(1);
                        IEditableAtrib pp= findAtribByTagname(pageFirst, s1);
                        return pp;
                    }
                } else throw new NotImplementedException("ищем на титульнике блок а не атрибут");
            } else throw new NotImplementedException("поиск множественных разделов/блоков");
        }
    }

}
