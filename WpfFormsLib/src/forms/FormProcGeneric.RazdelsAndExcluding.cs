/*
 * Handles the top-level panels held in the form's tab items and the rules that exclude or include
 * panels relative to each other. Most lookups go through the iterators here: they walk a
 * TabControl's items (tab1 by default), take each item's main element and keep the PanelMul or
 * TabControl1 ones. Reference content is stored in mapRefsLocal, summarised into
 * engineLib.mapRefsCount, and attached to fields through RefText. Validation helpers append
 * ErrorItem entries to a list the caller owns. OnPanelExcluding passes an exclusion toggle to
 * group, alternate-tag or two-panel radio logic, and each of these flips Excluded on sibling
 * panels and activates the one left included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WpfFormsLib.classes;
using System.Windows;
using System.Windows.Controls;
using CommonWpfLib.utils;
using CommonLib.util;
using WpfFormsLib.classes.fake;
using WpfFormsLib.uc;
using WpfFormsEditor.classes;
using System.Xml;
using WpfFormsLib.classes.nabivalka;

namespace WpfFormsLib.forms {
    public abstract partial class FormProcGeneric {
        // загрузка признаков исключения панелей
        public void loadExclPages(System.Xml.XmlNode n, TabControl tab) {
            // The text is a comma-separated list of flags matched by position to the panels that
            // processPanelsMain visits. "0" includes a panel and any other text excludes it. For
            // example "0,1" includes the first panel and excludes the second. Panels past the end
            // of the list keep their current state, and extra flags are ignored.
            string excs = n.InnerText;
            string[] sarr = excs.Split(new char[] { ',' });
            int i = 0;
            // The lambda captures i and advances it for every visited panel, so the order the
            // flags were written in must match the order processPanelsMain visits panels.
            processPanelsMain(tab, p => {
                if (i < sarr.Length) {
                    if (sarr[i] == "0") p.Excluded = false;
                    else p.Excluded = true;
                }
                i++;
            } );
        }

        /// <summary>
        /// Keeps only the tab items of tab1 whose main element is a nested TabControl1, in item
        /// order.
        /// </summary>
        List<TabControl1> getTabControls1() {
            List<TabControl1> list = new List<TabControl1>();
            processRazdelsAll(f => {
                if (f is TabControl1) list.Add(f as TabControl1);
            } );
            return list;
        }
        #region дополнительный реквизит (влияет на проверку)
        /// <summary>
        /// Subclasses can override this id to point the extra document-name requisite at another
        /// attribute.
        /// </summary>
        protected virtual string ID_NAIM_DOC {
            get {
                return "НаимДок";
            }
        }
        #endregion
        /// <summary>
        /// The two markers are substring checks on Descr. REF_BUTT_DISABLE disables the button
        /// unconditionally, while REF_BUTT_UP_DISABLE disables it only when abn.isUP is set.
        /// Neither branch re-enables the button, so a button disabled elsewhere stays disabled.
        /// </summary>
        protected virtual void setRefButtEnability(TextBox1 tb1, Button b) {
            if (tb1.Descr != null && tb1.Descr.Contains("REF_BUTT_DISABLE")) {
                b.IsEnabled = false;
            }
            if (tb1.Descr != null && tb1.Descr.Contains("REF_BUTT_UP_DISABLE") && abn.isUP) {
                b.IsEnabled = false;
            }
        }
        public virtual void beforeAllInNabivalka() {
        }
        /// <summary>
        /// A null result means no extra handler is attached for the autocalculated field.
        /// </summary>
        protected virtual Action<TextBox1> getOnAutocalcChangeEvent(TextBox1 t) {
            return null;
        }
        protected virtual bool isPanelNeedsInitialContent(PanelMul p) {
            return false;
        }
        /// <summary>
        /// The attribute is looked up by id across the whole form through findAtribById, and its
        /// RefErrDescr text is replaced.
        /// </summary>
        protected void setRefErrDescr(System.Windows.UIElement uiBase, string id, string txt) {
            var a = findAtribById(id);
            a.RefErrDescr = txt;
        }
        #region панели в разделах
        /// <summary>
        /// Matches Id exactly and only among the main panels of tab1's items. Nested panels are not
        /// searched, and the result is empty when nothing matches.
        /// </summary>
        protected List<PanelMul> findPanelMulFromRazdels(string id) {
            List<PanelMul> list = new List<PanelMul>();
            processRazdels(p => {
                if (p.Id != null && p.Id == id) list.Add(p);
            } );
            return list;
        }
        protected PanelMul findRazdelByTagNameStart(string tagName) {
            return findRazdelByTagNameStart(tab1, tagName);
        }
        /// <summary>
        /// Returns the first panel in tab order whose TagName starts with tagName, or null when
        /// there is none.
        /// </summary>
        protected PanelMul findRazdelByTagNameStart(TabControl tabCurr, string tagName) {
            var list = findRazdelsByTagNameStart(tabCurr, tagName);
            if (list.Count == 0) return null;
            return list[0];
        }
        protected List<PanelMul> findRazdelsByTagNameStart(string tagName) {
            return findRazdelsByTagNameStart(tab1, tagName);
        }
        /// <summary>
        /// StartsWith is a prefix test, so tagName "abc" also matches a panel tagged "abcd". Panels
        /// with a null TagName are skipped.
        /// </summary>
        protected List<PanelMul> findRazdelsByTagNameStart(TabControl tabCurr, string tagName) {
            List<PanelMul> list = new List<PanelMul>();
            processRazdels(tabCurr, p => {
                if (p.TagName != null && p.TagName.StartsWith(tagName)) list.Add(p);
            } );
            return list;
        }
        /// <summary>
        /// Despite the singular name, this returns every main panel of tab1 whose Id starts with
        /// the given prefix. It gets panels through getMainPanelMulOfTabItem rather than
        /// processRazdels.
        /// </summary>
        protected List<PanelMul> findRazdelByIdStart(string id) {
            List<PanelMul> list = new List<PanelMul>();
            foreach (TabItem item in tab1.Items) {
                PanelMul p = getMainPanelMulOfTabItem(item);
                if (p != null && p.Id != null) {
                    if (p.Id.StartsWith(id)) list.Add(p);
                }
            }
            return list;
        }
        #endregion
        /// <summary>
        /// A null refContent returns early and leaves both maps untouched. Otherwise the content is
        /// inserted or overwritten under refName and then parsed into lines. If there is at least
        /// one line, engineLib.mapRefsCount gets a RefInfo holding the line count and whatever
        /// getFirstValue extracts from the first line; for example three lines give a count of 3.
        /// If there are no lines, the old count entry is removed, so the count map never describes
        /// stale content.
        /// </summary>
        public void addRefToMapOrUpdate(string refName, string refContent) {
            if (refContent == null) return;
            if (mapRefsLocal.ContainsKey(refName)) mapRefsLocal[refName] = refContent;
            else mapRefsLocal.Add(refName, refContent);
            var line = PanelReference.getLinesFromOneStringRef(refContent);
            if (line != null && line.Length > 0) {
                string head = PanelReference.getFirstValue(line[0]);
                var rci = new RefInfo(line.Length, head);
                if (engineLib.mapRefsCount.ContainsKey(refName)) engineLib.mapRefsCount[refName] = rci;
                else engineLib.mapRefsCount.Add(refName, rci);
            } else {
                if (engineLib.mapRefsCount.ContainsKey(refName)) engineLib.mapRefsCount.Remove(refName);
            }
        }
        protected void addRefToMapAndsetToElemById(string id, string refName, string refContent) {
            addRefToMapAndsetToElemById(tab1, id, refName, refContent);
        }
        /// <summary>
        /// The content is registered before RefText is set, so the name the field points at already
        /// resolves to the new content.
        /// </summary>
        protected void addRefToMapAndsetToElem(TextBox1 tb, string refName, string refContent) {
            addRefToMapOrUpdate(refName, refContent);
            tb.RefText = refName;
        }
        protected void addRefToMapAndsetToElemById(System.Windows.UIElement uiBase, string id, string refName, string refContent) {
            addRefToMapOrUpdate(refName, refContent);
            setRefToElemById1(uiBase, id, refName);
        }
        /// <summary>
        /// Only a TextBox1 is accepted here. If no text box has the id, nothing happens.
        /// </summary>
        protected void setRefToElemByIdFree(System.Windows.UIElement uiBase, string id, string refName) {
            TextBox1 tb1 = findTextBoxByIdFree(uiBase, id);
            if (tb1 != null) {
                tb1.RefText = refName;
            }
        }
        /// <summary>
        /// Unlike setRefToElemByIdFree, this accepts any ITagableAttrib, not just text boxes.
        /// </summary>
        protected void setRefToElemById1(System.Windows.UIElement uiBase, string id, string refName) {
            ITagableAttrib a = findAtribByIdFree(uiBase, id);
            if (a != null) a.RefText = refName;
        }
        /// <summary>
        /// Silently does nothing when no text box carries the id.
        /// </summary>
        protected void setMaxLenToAtrib(UIElement uiBAse, string id, int max) {
            var tb = findTextBoxByIdFree(uiBAse, id);
            if (tb != null) tb.MaxLength = max;
        }
        protected void setMaxLenToAtribFree(UIElement uiBAse, string id, int max) {
            var tb = findTextBoxByIdFree(uiBAse, id);
            if (tb != null) tb.MaxLength = max;
        }
        /// <summary>
        /// Finds the first element with the id, then climbs from it to the first ancestor of type
        /// Panel and returns that ancestor.
        /// </summary>
        protected System.Windows.Controls.Panel getNearestPanel(string id) {
            var at = findFirstElementById<ITagableAttrib>(id);
            var dob = at as DependencyObject;
            var fe = dob as FrameworkElement;
            var par = CommonHelper.getFirstParentByType(fe, typeof(Panel));
            var pan = par as Panel;
            return pan;
        }
        public virtual void afterRefSelected(string[] sarr, Button btn) {
        }
        /// <summary>
        /// An error is added only when both fields are filled; if either is empty the method
        /// returns quietly. The message parts mix text and the second field, and they go to
        /// ErrorItem.create in that order.
        /// </summary>
        protected void checkMustBeOnlyOne(List<ErrorItem> list, WpfFormsLib.PanelMul par, string id1, string id2) {
            TextBox1 t1 = par.findTextBoxById(id1);
            TextBox1 t2 = par.findTextBoxById(id2);
            if (t1.IsEmpty || t2.IsEmpty) return;
            addError(list, t1, "не должно быть заполнено при заполненном", t2, "и наоборот");
        }
        /// <summary>
        /// If either field cannot be found inside par, no check is made and no error is added.
        /// </summary>
        protected void addErrorOnlyOneOfTwoMustBe(List<ErrorItem> list, System.Windows.FrameworkElement par, string id1, string id2) {
            TextBox1 t1 = findTextBoxByIdFree(par, id1);
            TextBox1 t2 = findTextBoxByIdFree(par, id2);
            if (t1 != null && t2 != null) addErrorOnlyOneOfTwoMustBe(list, t1, t2);
        }
        /// <summary>
        /// Same lookup rule as above: a missing field means the check is skipped.
        /// </summary>
        protected void addErrorCannotBeBoth(List<ErrorItem> list, System.Windows.FrameworkElement par, string id1, string id2) {
            TextBox1 t1 = findTextBoxByIdFree(par, id1);
            TextBox1 t2 = findTextBoxByIdFree(par, id2);
            if (t1 != null && t2 != null) addErrorCannotBeBoth(list, t1, t2);
        }
        protected void addErrorCannotBeBoth(List<ErrorItem> list, TextBox1 t1, TextBox1 t2) {
            if (!t1.IsEmpty && !t2.IsEmpty) {
                addError(list, t1, "не должно быть заполнено при заполненном", t2, "и наоборот");
            }
        }
        /// <summary>
        /// Enforces exactly one of two. Both empty gives a "must be filled" error, both filled
        /// gives a "must not be filled" error, and exactly one filled passes. The error is always
        /// attached to t1.
        /// </summary>
        protected void addErrorOnlyOneOfTwoMustBe(List<ErrorItem> list, TextBox1 t1, TextBox1 t2) {
            if (t1.IsEmpty && t2.IsEmpty) {
                addError(list, t1, "должно быть заполнено при незаполненном", t2, "и наоборот");
            } else if (!t1.IsEmpty && !t2.IsEmpty) {
                addError(list, t1, "не должно быть заполнено при заполненном", t2, "и наоборот");
            }
        }
        /// <summary>
        /// Enforces both or neither. When exactly one is filled, the error goes on the empty field
        /// and names the filled one. For example, t1 empty and t2 filled puts the error on t1.
        /// </summary>
        protected void addErrorBothMustBe(List<ErrorItem> list, TextBox1 t1, TextBox1 t2) {
            if (t1.IsEmpty && t2.IsEmpty) return;
            if (!t1.IsEmpty && !t2.IsEmpty) return;
            if (t1.IsEmpty) {
                addError(list, t1, "должно быть заполнено, если заполнено", t2);
            } else
                addError(list, t2, "должно быть заполнено, если заполнено", t1);
        }
        /// <summary>
        /// Each element gets its own LVL_ERROR entry carrying the same message parts.
        /// </summary>
        protected void addErrors(List<ErrorItem> list, List<System.Windows.UIElement> uiList, params object[] arr) {
            foreach (var uiPaircc in uiList) addError(list, uiPaircc, ErrorItem.LVL_ERROR, arr);
        }

        protected void addError(List<ErrorItem> list, System.Windows.UIElement ui, params object[] arr) {
            addError(list, ui, ErrorItem.LVL_ERROR, arr);
        }

        protected void addErrorWarn(List<ErrorItem> list, System.Windows.UIElement ui, params object[] arr) {
            addError(list, ui, ErrorItem.LVL_WARN, arr);
        }

        /// <summary>
        /// The level is set after creation, and entries keep the order in which they were added.
        /// </summary>
        public void addError(List<ErrorItem> list, System.Windows.UIElement ui, int lvl, params object[] arr) {
            ErrorItem ei = ErrorItem.create(ui, arr);
            ei.setLevel(lvl);
            list.Add(ei);
        }
        public virtual object getHelpForTab(int i, TabItem ti) {
            return null;
        }
        public virtual void afterRefCancel(TextBox1 tbTarget) {
        }
        public virtual string beforeRefPressed(TextBox1 tbTarget) {
            return null;
        }

        /// <summary>
        /// The split is on the individual characters '\r' and '\n', with empty pieces dropped. This
        /// removes blank lines and normalises line endings. For example "a\n\nb\r" becomes
        /// ["a","b"] and is rejoined as "a\r\nb".
        /// </summary>
        protected string getRefStringFromFreeStrings(string s) {
            string[] arr = s.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string arrs = string.Join("\r\n", arr);
            return arrs;
        }

        protected void processRazdels(Action<PanelMul> act) {
            processRazdels(tab1, act);
        }
        /// <summary>
        /// Visits only the tab items of tab1 whose main element is a TabControl1.
        /// </summary>
        protected void processInnerTabControls(Action<TabControl1> act) {
            foreach (TabItem item in tab1.Items) {
                FrameworkElement fe = getMainElementOfTabItem(item);
                TabControl1 tc = fe as TabControl1;
                if (tc != null) {
                    act(tc);
                }
            }
        }
        /// <summary>
        /// Only main elements that are PanelMul reach act. Other kinds of main element are skipped
        /// silently.
        /// </summary>
        protected void processRazdels(TabControl tabCurr, Action<PanelMul> act) {
            foreach (TabItem item in tabCurr.Items) {
                FrameworkElement fe = getMainElementOfTabItem(item);
                PanelMul p = fe as PanelMul;
                if (p != null) {
                    act(p);
                }
            }
        }
        /// <summary>
        /// Adds whatever getMainElementOfTabItem returns for each item, with no type filtering, in
        /// tab order.
        /// </summary>
        protected List<FrameworkElement> getRazdelsAll(TabControl tabCurr) {
            List<FrameworkElement> list = new List<FrameworkElement>();
            foreach (TabItem item in tabCurr.Items) {
                FrameworkElement fe = getMainElementOfTabItem(item);
                list.Add(fe);
            }
            return list;
        }
        public void processRazdelsAll(Action<FrameworkElement> act) {
            processRazdelsAll(tab1, act);
        }
        /// <summary>
        /// The full list is built before act runs on any element.
        /// </summary>
        public void processRazdelsAll(TabControl tabCurr1, Action<FrameworkElement> act) {
            List<FrameworkElement> list = getRazdelsAll(tabCurr1);
            foreach (FrameworkElement fe in list) {
                act(fe);
            }
        }
        /// <summary>
        /// The index passed to act is the item's position in tab1, counting every item.
        /// </summary>
        public void processRazdelsAllWithTab(Action<FrameworkElement, TabItem, int> act) {
            int i = 0;
            foreach (TabItem item in tab1.Items) {
                FrameworkElement fe = getMainElementOfTabItem(item);
                act(fe, item, i);
                i++;
            }
        }
        /// <summary>
        /// A PanelMul matches on its own TagName, and a TabControl1 matches on the TagName of its
        /// PanelFirst. Both comparisons use exact equality.
        /// </summary>
        public List<FrameworkElement> getRazdeslByTagNameExt(string tag) {
            List<FrameworkElement> list = new List<FrameworkElement>();
            processRazdelsAll(f => {
                if (f is PanelMul && (f as PanelMul).TagName == tag) list.Add(f);
                if (f is TabControl1 && (f as TabControl1).PanelFirst.TagName == tag) list.Add(f);
            } );
            return list;
        }
        public PanelMul getRazdelByTagName(TabControl tabCurr, string tag) {
            PanelMul[] arr = getRazdelsByTagName(tabCurr, tag);
            if (arr.Length != 0) return arr[0];
            return null;
        }
        /// <summary>
        /// Applies a single id and value pair through IsHasGoodValues to the panels that match the
        /// tag exactly.
        /// </summary>
        protected PanelMul[] getRazdelsByTagNameFilteredId(TabControl tabCurr, string tag, string atrId, string atrVal) {
            PanelMul[] arr = getRazdelsByTagName(tabCurr, tag);
            FilterPair fp = new FilterPair() { Id = atrId, Val = atrVal };
            List<FilterPair> list = new List<FilterPair>();
            list.Add(fp);
            PanelMul[] res = arr.Where(p => p.IsHasGoodValues(list)).ToArray();
            return res;
        }
        /// <summary>
        /// Uses string == comparison, so a null tag matches panels whose TagName is null.
        /// </summary>
        public PanelMul[] getRazdelsByTagName(TabControl tabCurr, string tag) {
            List<PanelMul> list = new List<PanelMul>();
            processRazdels(tabCurr, p => {
                if (p.TagName == tag) {
                    list.Add(p);
                }
            } );
            return list.ToArray();
        }
        public PanelMul[] getRazdelsById(string id) {
            return getRazdelsById(tab1, id);
        }
        /// <summary>
        /// Matches Id exactly and skips panels whose Id is null.
        /// </summary>
        public PanelMul[] getRazdelsById(TabControl tabCurr, string id) {
            List<PanelMul> list = new List<PanelMul>();
            processRazdels(tabCurr, p => {
                if (p.Id != null && p.Id == id) {
                    list.Add(p);
                }
            } );
            return list.ToArray();
        }
        public virtual bool getValuesFromReference(string s0, out string s1, out string s2) {
            return PanelReference.getValuesOfOneRefString(s0, out s1, out s2);
        }
        /// <summary>
        /// By default a plain TextBox1 is created, whatever the fake attribute holds.
        /// </summary>
        public virtual FrameworkElement getTextBox(AttribFakeGeneric fake) {
            return new TextBox1();
        }
        public virtual void afterUpload(string full) {
        }
        public virtual void panelClick(PanelMul obj, PanelNabivalka pan) {
        }
        /// <summary>
        /// Gathers every PanelMul under the ancestor tagged tagParent that has a non-blank TagName
        /// and the same group. A clicked panel that has a subgroup is handed to excludeBySubgroup.
        /// Otherwise the panels are ordered by ZIndexInt so that "next" has a defined meaning.
        /// </summary>
        private void excludeAnotherAtSameParentGrouped(PanelMul pClicked, string tagOwn, string gr, string tagParent) {
            PanelMul parent = getParentalPanelMulByTagName(pClicked, tagParent);
            List<PanelMul> panels = new List<PanelMul>();
            processElements(parent, u => {
                if (u is PanelMul) {
                    PanelMul pm = u as PanelMul;
                    if (!string.IsNullOrWhiteSpace(pm.TagName) && pm.group == gr) {
                        panels.Add(pm);
                    }
                }
            } );
            if (!string.IsNullOrWhiteSpace(pClicked.subgroup)) {
                excludeBySubgroup(pClicked, panels);
            } else {
                panels.Sort((p1, p2) => p1.ZIndexInt.CompareTo(p2.ZIndexInt));
                int idx = -1;
                for (int i = 0; i < panels.Count; i++) {
                    // The casts to object force a reference comparison, so the clicked panel is
                    // found by identity.
                    if ((object)panels[i] == (object)pClicked) {
                        idx = i;
                        break;
                    }
                }
                // Excluding the clicked panel passes inclusion to the next panel, wrapping around
                // at the end. For example, with three panels and the clicked one at index 2, idx
                // becomes 3, which equals Count, so panel 0 is included and clicked and panels 1
                // and 2 are excluded.
                if (pClicked.Excluded) {
                    idx++;
                    if (idx == panels.Count) idx = 0;
                    for (int j = 0; j < panels.Count; j++) {
                        PanelMul pm = panels[j];
                        if (j == idx) {
                            pm.Excluded = false;
                            pm.ClickMe();
                        } else {
                            pm.Excluded = true;
                        }
                    }
                } else {
                    // The clicked panel stays included, every other panel in the group is
                    // excluded, and the clicked panel is then activated.
                    for (int j = 0; j < panels.Count; j++) {
                        PanelMul pm = panels[j];
                        if (j != idx) {
                            pm.Excluded = true;
                        }
                    }
                    panels[idx].ClickMe();
                }
            }
        }
        /// <summary>
        /// Groups panels by subgroup; panels with a blank subgroup are left untouched. Every panel
        /// in the clicked panel's subgroup takes the clicked panel's Excluded state.
        /// </summary>
        private void excludeBySubgroup(PanelMul pClicked, List<PanelMul> panels) {
            Dictionary<string, List<PanelMul>> map = new Dictionary<string, List<PanelMul>>();
            panels.ForEach(p => {
                if (!string.IsNullOrWhiteSpace(p.subgroup)) {
                    if (map.ContainsKey(p.subgroup)) {
                        map[p.subgroup].Add(p);
                    } else {
                        List<PanelMul> sub = new List<PanelMul>() { p };
                        map.Add(p.subgroup, sub);
                    }
                }
            } );
            bool ownExcl = !pClicked.Excluded;
            panels.ForEach(p => {
                if (!string.IsNullOrWhiteSpace(p.subgroup)) {
                    if (p.subgroup == pClicked.subgroup) {
                        p.Excluded = !ownExcl;
                    }
                }
            } );
            // When the clicked panel was excluded, all other subgroups are excluded and the
            // subgroup after the clicked one in key order is included, wrapping at the end. For
            // example, with keys A, B, C and the click in C, idx 2 equals Count-1, so A is
            // included.
            if (pClicked.Excluded) {
                List<string> keys = new List<string>();
                foreach (string key in map.Keys) {
                    keys.Add(key);
                    if (key != pClicked.subgroup) {
                        foreach (PanelMul pm in map[key]) {
                            pm.Excluded = true;
                        }
                    }
                }
                int idx = keys.IndexOf(pClicked.subgroup);
                string next;
                if (idx == map.Count - 1) {
                    next = keys[0];
                } else {
                    next = keys[idx + 1];
                }
                foreach (PanelMul pm in map[next]) pm.Excluded = false;
            } else {
                foreach (string key in map.Keys) {
                    if (key != pClicked.subgroup) {
                        foreach (PanelMul pm in map[key]) {
                            pm.Excluded = true;
                        }
                    }
                }
            }
            pClicked.ClickMe();
        }
        /// <summary>
        /// The checks are tried in priority order: group first, then PanelAlter, then IsRadio. Only
        /// the first one that applies runs.
        /// </summary>
        public virtual void OnPanelExcluding(PanelMul p) {
            if (!string.IsNullOrWhiteSpace(p.group)) {
                PanelMul parent = PanelMul.getFirstParentPanelMul(p);
                excludeAnotherAtSameParentGrouped(p, p.TagName, p.group, parent.TagName);
            } else if (!string.IsNullOrWhiteSpace(p.PanelAlter)) {
                PanelMul parent = PanelMul.getFirstParentPanelMul(p);
                excludeAnotherAtSameParent(p, p.TagName, p.PanelAlter, parent.TagName);
            } else if (p.IsRadio) {
                // Radio pairing works only when the parent Panel holds exactly two children and
                // both are PanelMul. The other panel takes the opposite state and is selected when
                // it becomes included. For example, excluding p includes and selects its sibling.
                Panel pan = p.Parent as Panel;
                if (pan != null && pan.Children.Count == 2 && pan.Children[0] is PanelMul && pan.Children[1] is PanelMul) {
                    int idx = pan.Children.IndexOf(p);
                    int other = idx != 0 ? 0 : 1;
                    PanelMul second = pan.Children[other] as PanelMul;
                    second.Excluded = !p.Excluded;
                    if (!second.Excluded) second.selectMe();
                }
            }
        }
        /// <summary>
        /// Uses the same pairing rule as the radio branch of OnPanelExcluding, and returns null
        /// when the parent is not such a two-panel Panel.
        /// </summary>
        protected PanelMul getSecondForRadio(PanelMul p) {
            Panel pan = p.Parent as Panel;
            if (pan != null && pan.Children.Count == 2 && pan.Children[0] is PanelMul && pan.Children[1] is PanelMul) {
                int idx = pan.Children.IndexOf(p);
                int other = idx != 0 ? 0 : 1;
                PanelMul second = pan.Children[other] as PanelMul;
                return second;
            }
            return null;
        }
        public virtual bool isButtonCanResetText(TextBox1 tbTarget) {
            return true;
        }
        /// <summary>
        /// Either argument being null makes this a no-op. Only direct element children of nBase are
        /// used, each matched to a sub-panel by its element name. Text nodes, comments and
        /// unmatched names are skipped.
        /// </summary>
        protected void xmlLoadPanelWithSubPanels(PanelMul panelBase, XmlNode nBase, Action<XmlNode, PanelMul> act) {
            if (nBase == null || panelBase == null) return;
            foreach (XmlNode n in nBase.ChildNodes) {
                if (n.NodeType == XmlNodeType.Element) {
                    PanelMul p = panelBase.findPanelByTagName(n.Name);
                    if (p != null) {
                        act(n, p);
                    }
                }
            }
        }
        protected string[] filterByRequisit(string[] sarr1, params string[] saaa) {
            return filterByRequisit1(sarr1, true, saaa);
        }
        /// <summary>
        /// With include set, only keys listed in saaa are kept; without it, only the keys not
        /// listed are kept. The output format is "key-value". For example, {A:1, B:2} with saaa
        /// ["A"] gives ["A-1"], or ["B-2"] when include is false.
        /// </summary>
        protected string[] filterByRequisit1(string[] sarr1, bool include, params string[] saaa) {
            Dictionary<string, string> mapRef = PanelReference.getMapFromRefArray(sarr1);
            List<string> ids = new List<string>(saaa);
            List<string> res = new List<string>();
            foreach (KeyValuePair<string, string> kv in mapRef) {
                bool contains = ids.Contains(kv.Key);
                if (contains && include) {
                    res.Add(kv.Key + "-" + kv.Value);
                } else if (!contains && !include) res.Add(kv.Key + "-" + kv.Value);
            }
            return res.ToArray();
        }
        public bool IsEditor {
            get;
            set;
        }
        public virtual string processValueAfterRef(TextBox1 tb, string fin) {
            return fin;
        }
        /// <summary>
        /// Zero, including negative zero, gives an empty string. NaN is not equal to zero, so it
        /// passes through to getStringFromDouble, which returns "".
        /// </summary>
        public string getStringFromDoubleIfNotZero(double d) {
            if (d == 0d) return "";
            return getStringFromDouble(d);
        }
        public string getStringFromDouble(double d) {
            return getStringFromDouble(d, "");
        }
        /// <summary>
        /// NaN returns defVal. Otherwise every comma in ToLongString's output becomes a dot, so the
        /// decimal separator is always a dot.
        /// </summary>
        public string getStringFromDouble(double d, string defVal) {
            if (double.IsNaN(d)) return defVal;
            string s = CommonUtils.ToLongString(d);
            s = s.Replace(",", ".");
            return s;
        }
        /// <summary>
        /// Each attribute's text goes through getDoubleOrZero before it is added. An empty list
        /// sums to 0.
        /// </summary>
        protected double getSum(List<ITagableAttrib> list) {
            double sum = 0d;
            foreach (ITagableAttrib a in list) {
                double d = getDoubleOrZero(a.getText());
                sum += d;
            }
            return sum;
        }
        public virtual bool isPanelCanBeClone(PanelMul p) {
            return p.IsClonable;
        }
        public virtual bool isPanelCanBeDeletedWhenSingle(PanelMul sel) {
            return true;
        }
        public virtual bool IsGoodAbonentType(Abonent a) {
            return true;
        }
        /// <summary>
        /// Returns null when no explanation is stored for refName.
        /// </summary>
        public string getExplanation(string refName) {
            if (mapExpla.ContainsKey(refName)) return mapExpla[refName];
            return null;
        }
        /// <summary>
        /// Returns the first PanelMul with a matching TagName, in the order
        /// CommonHelper.getAncestors lists ancestors, or null when none matches.
        /// </summary>
        protected PanelMul getParentalPanelMulByTagName(UIElement ui, string tagToFind) {
            List<DependencyObject> ancestors = CommonHelper.getAncestors(ui);
            for (int i = 0; i < ancestors.Count; i++) {
                if (ancestors[i] is PanelMul && (ancestors[i] as PanelMul).TagName == tagToFind) {
                    return ancestors[i] as PanelMul;
                }
            }
            return null;
        }
        /// <summary>
        /// A filled p1 wins: p1 is included and p2 excluded, even when p2 is also filled. If only
        /// p2 is filled, the roles reverse. If both are empty, neither panel changes.
        /// </summary>
        protected void excludeAnotherIfThisOneFilled(PanelMul panParent, string tag1, string tag2) {
            PanelMul p1 = panParent.findPanelByTagName(tag1);
            PanelMul p2 = panParent.findPanelByTagName(tag2);
            if (!p1.IsEmptyText) {
                p1.Excluded = false;
                p2.Excluded = true;
            } else if (!p2.IsEmptyText) {
                p2.Excluded = false;
                p1.Excluded = true;
            }
        }
        /// <summary>
        /// tagAlter is split on commas without trimming, so each entry must match a TagName
        /// exactly. Every matching panel under the parent takes the opposite of p's state, and each
        /// one that ends up included is clicked.
        /// </summary>
        protected virtual void excludeAnotherAtSameParent(PanelMul p, string tagOwn, string tagAlter, string tagParent) {
            PanelMul parent = getParentalPanelMulByTagName(p, tagParent);
            List<string> alters = new List<string>(tagAlter.Split(new char[] { ',' }));
            List<PanelMul> panels = new List<PanelMul>();
            processElements(parent, u => {
                if (u is PanelMul) {
                    PanelMul pm = u as PanelMul;
                    if (!string.IsNullOrWhiteSpace(pm.TagName) && alters.Contains(pm.TagName)) {
                        panels.Add(pm);
                    }
                }
            } );
            panels.ForEach(pBro => {
                pBro.Excluded = !p.Excluded;
                if (!pBro.Excluded) pBro.ClickMe();
            } );
        }
        public virtual bool isAllGoodBeforeImport(XmlDocument doc) {
            return true;
        }
        /// <summary>
        /// Walks upward from obj. At an IElement with a non-blank Ref that does not start with
        /// ANCESTOR, the walk moves to the plain parent when there is no map, or jumps to the
        /// mapped panel when the map has that Ref. If the map lacks the Ref, the walk stops and
        /// returns what it has collected so far.
        /// </summary>
        public List<PanelMul> getParentalsChain(Dictionary<string, PanelMul> mapParentals, DependencyObject obj, bool useHalfPass = true) {
            List<PanelMul> list = new List<PanelMul>();
            while (obj != null) {
                if (obj is IElement) {
                    string r = (obj as IElement).Ref;
                    if (!string.IsNullOrWhiteSpace(r) && !r.StartsWith(ANCESTOR)) {
                        if (mapParentals == null) {
                            obj = CommonHelper.GetParent(obj);
                        } else if (mapParentals.ContainsKey(r)) {
                            obj = mapParentals[r];
                        } else {
                            return list;
                        }
                    } else {
                        obj = CommonHelper.GetParent(obj);
                    }
                } else {
                    obj = CommonHelper.GetParent(obj);
                }
                if (obj == null) {
                    break;
                }
                // Panels are added only after a step, so the starting object is never in the
                // chain. Panels marked PassHalf are skipped when useHalfPass is set.
                if (obj is PanelMul) {
                    if (!useHalfPass || !(obj as PanelMul).PassHalf) list.Add(obj as PanelMul);
                }
            }
            return list;
        }
        /// <summary>
        /// An empty chain gives null. "a" in any letter case selects the nearest chain panel. A
        /// "..\" prefix is stripped and the rest is resolved from that panel, so "..\x" calls
        /// findChildPanelByXpath("x"). Any other path throws.
        /// </summary>
        private PanelMul findParentByRef(PanelMul child, string s, Dictionary<string, PanelMul> map) {
            s = s.Trim();
            List<PanelMul> chain = getParentalsChain(map, child, true);
            if (chain.Count == 0) return null;
            if (s.ToLower() == "a") {
                return chain[0];
            }
            if (s.StartsWith("..\\")) {
                PanelMul first = chain[0];
                int len = "..\\".Length;
                s = s.Remove(0, len);
                PanelMul found = first.findChildPanelByXpath(s);
                return found;
            }
            throw new Exception("неизвестный путь для поиска родительской панели в DependParent: " + s);
        }
        /// <summary>
        /// Dependents are cleared on all panels first, so repeated runs do not pile up duplicate
        /// links. Each ';'-separated reference that resolves registers p as a dependent of that
        /// parent, and unresolved references are ignored. An empty segment, such as one left by a
        /// trailing ';', throws unless the chain is empty. The returned list holds every panel that
        /// has a DependParent, whether or not any reference resolved.
        /// </summary>
        private List<PanelMul> runDependsParents(Dictionary<string, PanelMul> map) {
            List<PanelMul> list = new List<PanelMul>();
            processPanels(tab1, p => {
                p.clearDependChilds();
            } );
            processPanels(tab1, p => {
                if (!string.IsNullOrWhiteSpace(p.DependParent)) {
                    string[] refs = p.DependParent.Split(new char[] { ';' });
                    foreach (string r in refs) {
                        PanelMul parent = findParentByRef(p, r, map);
                        if (parent != null) parent.addDependChild(p);
                    }
                    list.Add(p);
                }
            } );
            return list;
        }
        protected virtual bool isNeedsRunThruPanels() {
            return true;
        }
    }
}
