/*
 * Links parent blocks (Id "parentOktmoMul"), each with an OKTMO text box, to child section tabs
 * (Id prefix "oktmoChild"), each with an OKTMO label holding a copy of a parent's value; the link
 * is plain text equality between the two. When a value is chosen in a parent box, afterRefPressed
 * either enables or clones a child tab for it, or renames the matching labels. Deleting or
 * clearing a parent removes the child tabs that carry its value. Deleting a child tab can clear or
 * delete the parent that no longer has a child. loadReferences checks that the required elements
 * exist and starts every child as excluded and blank.
 */
using CommonLib;
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WpfFormsLib.classes;
using WpfFormsLib.forms;

#pragma warning disable

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Модификация формы обязательно, чтобы в Doc3 присутствовали разделы:
    /// - один раздел с Id = "parentOktmoMul" это корневой раздел внутри которого будут клонироваться панели с id="oktmoChild"
    /// - упомянутые панели с Id="oktmoChild"
    /// В парных разделах должен присутствовать таконй элемент:
    /// - text-атрибут ОКТМО с Id="tbOktmo1"
    /// 
    /// В панелях с Id="parentOktmoMul" все клонированные дочерние панели должны соответствовать поиску остальных элементов по номеру строки
    /// 
    /// Также главная форма этого типа должна вызывать метод создания дочерних
    /// </summary>
    public abstract class generic_nbo_oktmo : generic_nbo_reorg
    {
        /// <summary>
        /// Text box inside each parent block; its text is compared by exact equality with child
        /// labels.
        /// </summary>
        protected const string ID_TB_OKTMO = "tbOktmo1";

        /// <summary>
        /// Label inside each child section; it holds the parent OKTMO the section belongs to.
        /// </summary>
        protected const string ID_LBL_OKTMO = "lblOktmo";
        protected const string ID_CHILD_OKTMO_PAGE = "oktmoChild";
        protected const string ID_PARENT_OKTMO_MUL = "parentOktmoMul";
        /// <summary>
        /// Tag passed to logTaged by logClone.
        /// </summary>
        private const string TAG = "CLONE";
        /// <summary>
        /// Runtime type of the concrete form, set in the constructor; used so error messages in
        /// loadReferences and req name the actual form class.
        /// </summary>
        protected Type typeMy = null;

        public generic_nbo_oktmo()
            : base()
        {
            typeMy = this.GetType();

        }


        /// <summary>
        /// Overridden to return an empty string for every x.
        /// </summary>
        protected override string getCounteredInBrackets(int x)
        {
            return "";
        }

        protected override void xmlLoadFromDocAfter(System.Xml.XmlDocument s)
        {
            base.xmlLoadFromDocAfter(s);
            // Renumbering runs after the base load has finished, so the numbers reflect the tabs
            // as loaded.
            updateTabsNumbers();

        }


        protected virtual string getWaringOfChildRazdels()
        {
            return "Внимание! Удаление блока приведет к удалению всех дочерних связанных разделов. Продолжить?";
        }

        /// <summary>
        /// Only the first panel of the list is checked; if it is a parent block, the stronger
        /// warning is returned, because afterDeletePanel then removes the child tabs with the same
        /// OKTMO.
        /// </summary>
        public override string askBeforeDelPanel(List<PanelMul> list)
        {

            if (list.Count > 0 && list[0].Id == ID_PARENT_OKTMO_MUL)
            {
                return getWaringOfChildRazdels();
            }
            return base.askBeforeDelPanel(list);
        }

        /// <summary>
        /// A tab with a child section is removed only while tab1 holds more than one child section
        /// (prefix match). For the last one, reset1 disables it in place and the user is told.
        /// Example: if tab1 contains exactly one "oktmoChild..." element, es1.Length is 1 and the
        /// tab stays. Tabs without a child section go straight to the base removal.
        /// </summary>
        protected override void deleteTabPure(TabItem ti)
        {
            log("удаляем вкладку");
            IElement[] ies = findElementsByIdStart(ti, ID_CHILD_OKTMO_PAGE);
            log("нашли на вкладке разделов2: " + ies.Length);
            if (ies.Length != 0)
            {
                var es1 = findElementsByIdStart(tab1, ID_CHILD_OKTMO_PAGE);
                log("нашли всего разделов2: " + es1.Length);
                if (es1.Length > 1)
                {
                    base.deleteTabPure(ti);
                }
                else
                {
                    reset1(ti);
                    engineLib.tell("Нельзя удалить последнюю вкладку с Разделом 2. Она приведена в исходное отключенное состояние");
                }
            }
            else
            {
                base.deleteTabPure(ti);
            }

        }

        /// <summary>
        /// Resets a child tab instead of removing it: the header is reset and the panel is excluded
        /// and made non-clonable. After the hook runs, afterDeleteTab processes the parent links
        /// while the tab is still attached. Finally every child section on the form is cleared, not
        /// only this one.
        /// </summary>
        protected void reset1(TabItem ti)
        {
            resetTabHeader(ti);
            var pm = getMainElementOfTabItemAsPanel(ti);
            pm.Excluded=true;
            pm.IsClonable=false;
            beforeSetInitial(pm);
            runTabChange(ti);
            afterDeleteTab(ti);
            setInitialValuesToChildRazdel();
        }

        protected virtual void beforeSetInitial(PanelMul pm)
        {

        }
         


        /// <summary>
        /// Runs for child sections only. Reads the removed section's OKTMO, counts the children
        /// that still carry it, and finds the parent boxes with that value. If no child keeps the
        /// value, or all child labels are blank, the parent side is cleared or deleted.
        /// </summary>
        protected override void afterDeleteTab(TabItem ti)
        {
            PanelMul pmDel = getPanelByTabitem(ti);
            if (pmDel.Id.StartsWith(ID_CHILD_OKTMO_PAGE))
            {
                // Taken before anything is cleared, so later lookups still use the value the
                // deleted section carried.
                string oktmoValueOld = getValuesToSearchSame(pmDel);



                DependencyObject tiParent = ti.Parent;

                // The count is exact-text and covers all child sections that are still found on
                // the form.
                int sameOKTMOcount = getSameOktmoCount(oktmoValueOld);


                // When the tab is still attached, as on the reset1 path, a count of 1 is the tab
                // itself. Example: only this tab has "45" gives a count of 1, which becomes 0, so
                // the parent is treated as orphaned.
                if (ti.Parent != null && sameOKTMOcount == 1) sameOKTMOcount = 0;

                TextBox1 tbOktmo = findTextBoxById(ID_TB_OKTMO);
                // Collects the text of every OKTMO box under the root panel of the first OKTMO
                // box, which in effect counts the parent blocks.
                List<String> oktmoList = getAllOktmoOnPage(tbOktmo);


                List<ITagableAttrib> couples = getCouplesOfValuesInParent(oktmoValueOld);
                // Precondition: each child's value must exist in at least one parent box;
                // otherwise the operation stops with an exception.
                if (couples.Count == 0) throw new Exception("Не найдено родительских панелей со значениями из удаленного раздела!");

                string oktmo_all = "";
                // Concatenates the trimmed labels of all child sections; an empty result means no
                // child carries any OKTMO.
                var i = runChildRazdels(new Action<PanelMul>(p =>
                {
                    string val = getOktmoLabelValue(p);
                    oktmo_all += val.Trim();
                }));
                bool isEmptyOktmoOnChilds = oktmo_all == "";
                // Non-short-circuit "|": both flags are evaluated; either one is enough to detach
                // the parent.
                if (sameOKTMOcount == 0 | isEmptyOktmoOnChilds)
                {
                    // With a single parent block, its matching boxes are only cleared, so the
                    // block itself is never deleted.
                    if (oktmoList.Count == 1)
                    {
                        for (int t = 0; t < couples.Count; t++)
                        {
                            (couples[t] as TextBox1).setText("");
                        }
                    }
                    else
                    {
                        // With several blocks, the block containing the first matching box is
                        // deleted as a whole.
                        PanelMul mypm = getParentWithId(couples[0] as UIElement, ID_PARENT_OKTMO_MUL);
                        var pms = new List<PanelMul> { mypm };
                        this.deletePanels(pms, false);
                    }
                }
            }
        }

        /// <summary>
        /// Значения, котоаря нужно искать, чтобы посчитать дубликаты и убрать лишнюю панель
        /// </summary>
        /// <param name="pm"></param>
        /// <returns></returns>
        protected virtual string getValuesToSearchSame(PanelMul pm)
        {
            string res = getOktmoLabelValue(pm);
            return res;
        }

        /// <summary>
        /// Counts the child sections whose label equals the value exactly, without trimming; the
        /// total count returned by runChildRazdels is not used here.
        /// </summary>
        protected virtual int getSameOktmoCount(string oktmoValueOld)
        {
            int sameOKTMOcount = 0;
            int count = runChildRazdels(new Action<PanelMul>(p =>
            {
                string val = getOktmoLabelValue(p);
                if (val == oktmoValueOld)
                {
                    sameOKTMOcount++;
                }
            }));
            return sameOKTMOcount;
        }


        /// <summary>
        /// найти для всех раздлов 2 значение ОКТМО в разделах 1
        /// </summary>
        /// <param name="oktmoValueOld"></param>
        /// <returns></returns>
        protected virtual List<ITagableAttrib> getCouplesOfValuesInParent(string oktmoValueOld)
        {
            List<ITagableAttrib> res = new List<ITagableAttrib>();

            this.runParentPanels(new Action<PanelMul>(p =>
            {

                TextBox1 tb = findTextBoxById(p, ID_TB_OKTMO);
                if (tb.Text == oktmoValueOld) res.Add(tb as ITagableAttrib);

            }));
            return res;
        }

        /// <summary>
        /// Applies the action to each parent block found by exact Id, in the order findPanelMulById
        /// returns them.
        /// </summary>
        protected void runParentPanels(Action<PanelMul> act)
        {
            var arr = findPanelMulById(ID_PARENT_OKTMO_MUL);
            foreach (var p in arr)
            {
                act.Invoke(p);
            }
        }

        /// <summary>
        /// Overridable; returns the OKTMO box value of a parent block, used by afterDeletePanel.
        /// </summary>
        protected virtual string getValuesInParent(PanelMul p)
        {
            string id = ID_TB_OKTMO;
            var s1 = findAtribValueById(p, id);
            return s1;
        }


        /// <summary>
        /// A child tab is selected for removal when its label equals the parent value exactly.
        /// </summary>
        protected virtual bool isGoodPanelToDelete(PanelMul p, string oktmoVal)
        {

            string val = getOktmoLabelValue(p);
            return oktmoVal == val;
        }

        /// <summary>
        /// Blank or whitespace-only counts as "no OKTMO".
        /// </summary>
        protected virtual bool isEmptyOktmoVal(string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        /// <summary>
        /// After a parent block is deleted, every child tab whose label equals the block's OKTMO is
        /// removed from tab1. A blank value returns early, so the blank child tabs are kept.
        /// </summary>
        protected override void afterDeletePanel(Panel par, PanelMul pm)
        {

            if (pm.Id == ID_PARENT_OKTMO_MUL)
            {
                log("удаляем панель с Id=" + pm.Id);
                string oktmoRemoveVal = getValuesInParent(pm);
                log("нашли октмо в блоке: " + oktmoRemoveVal);

                if (isEmptyOktmoVal(oktmoRemoveVal))
                {
                    log("выходим, раз октмо пустой");
                    return;
                }

                // The tabs are gathered first and removed afterwards, so the removal does not
                // happen inside the child scan.
                var tis = getTabsWithOktmoValue(oktmoRemoveVal);
                log("нашли табов с таким октмо: " + tis.Count);
                foreach (var ti in tis)
                {
                    this.tab1.Items.Remove(ti);
                }
                log("удалено");
            }
        }

        /// <summary>
        /// Maps each matching child section to its enclosing tab; if a tab held two matching
        /// sections it would appear twice.
        /// </summary>
        private List<TabItem> getTabsWithOktmoValue(string oktmoVal)
        {
            List<TabItem> res = new List<TabItem>();
            runChildRazdels(new Action<PanelMul>(p =>
            {
                bool good = isGoodPanelToDelete(p, oktmoVal);
                if (good)
                {
                    TabItem ti = getParentalTabItem(p);
                    res.Add(ti);
                }
            }));
            return res;
        }

        /// <summary>
        /// Clears the header addition and every TextBox1 in every child section, then calls
        /// setInitialExtra for each section.
        /// </summary>
        private void setInitialValuesToChildRazdel()
        {
            var ppm = this.findRazdelByIdStart(ID_CHILD_OKTMO_PAGE);
            foreach (var pm in ppm)
            {
                pm.setHeaderAdd("");
                this.processElements(pm, ui =>
                {
                    if (ui is TextBox1)
                    {
                        (ui as TextBox1).setText("");
                    }
                });
                setInitialExtra(pm);
            }
        }

        protected virtual void setInitialExtra(PanelMul pm)
        {
         
        }

        /// <summary>
        /// OKTMO values of all parent boxes under the same root panel as fe.
        /// </summary>
        private List<string> getAllOktmoOnPage(FrameworkElement fe)
        {
            return getAllAnyElemOnPage(fe, ID_TB_OKTMO);
        }

        /// <summary>
        /// Walks up from fe to its root PanelMul, then reads the text of every element with the
        /// given Id under it.
        /// </summary>
        protected List<string> getAllAnyElemOnPage(FrameworkElement fe, string id)
        {
            PanelMul pmParent = getParentalRootPanelMul(fe);
            var arr = findElementsById(pmParent, new string[] { id });

            List<string> l = (from a in arr select (a as ITagableAttrib).getText()).ToList();
            return l;
        }

        /// <summary>
        /// Detects a repeat by comparing the count of the list with the count of its distinct
        /// values. Example: ["45","46","45"] gives 3 against 2, so true. Blanks count too:
        /// ["","","45"] also gives true. The box being edited already holds the new value when this
        /// runs.
        /// </summary>
        protected virtual bool isOktmoExists(FrameworkElement fe)
        {
            var l = getAllOktmoOnPage(fe);
            List<string> l1 = (from a in l select  a).Distinct().ToList();

            if (l.Count != l1.Count)
            {
                return true;
            }

            return false;

        }

        protected virtual void afterChildClone(PanelMul p)
        {
        }

        /// <summary>
        /// Reads the child's label through findAtribValueById.
        /// </summary>
        protected string getOktmoLabelValue(PanelMul p)
        {
            string res = findAtribValueById(p, ID_LBL_OKTMO);
            return res;
        }

        private void logClone(string s)
        {
            logTaged(TAG, s);
        }

        /// <summary>
        /// Groups the child sections by exact Id and picks one template per Id. With several
        /// sections, the first one with a non-blank label is picked; if all are blank, that Id gets
        /// no template. With one section, that section is used. A template that is excluded and
        /// blank is enabled in place. Any other template has its tab cloned, and the clone gets the
        /// label, the parent's NameRef as Ref, and is enabled.
        /// </summary>
        protected virtual void cloneChildPageWithOktmo(PanelMul panelParentOktmo, string val_oktmo)
        {
            logClone("клонируем дочернюю панель");

            var lMy = findRazdelByIdStart(ID_CHILD_OKTMO_PAGE);

            Dictionary<string, List<PanelMul>> map1 = new Dictionary<string, List<PanelMul>>();
            foreach (var pm in lMy)
            {
                if (map1.ContainsKey(pm.Id))
                {
                    map1[pm.Id].Add(pm);
                }
                else
                {
                    List<PanelMul> l = new List<PanelMul>();
                    l.Add(pm);
                    map1.Add(pm.Id, l);
                }
            }

            List<PanelMul> oneFromEach = new List<PanelMul>();
            foreach (var pair in map1)
            {
                if (pair.Value.Count > 1)
                {
                    //если стало больше одного, то у какого-то октмо уже ноль
                    foreach (var p in pair.Value)
                    {
                        string tb1 = getOktmoLabelValue(p);
                        if (!string.IsNullOrWhiteSpace(tb1))
                        {
                            oneFromEach.Add(p);
                            break;
                        }
                    }
                }
                else
                {
                    PanelMul p = pair.Value[0];
                    oneFromEach.Add(p);
                }
            }



            foreach (var pmOne in oneFromEach)
            {
                string tb1 = getOktmoLabelValue(pmOne);
                // Reuse path: the initial disabled, blank section is taken over, so no extra tab
                // appears for the first OKTMO.
                if (pmOne.Excluded && string.IsNullOrWhiteSpace(tb1))
                {

                    pmOne.Excluded = false;
                    pmOne.IsClonable = true;
                    this.setOktmoLabel(pmOne, val_oktmo);
                    updateHeaderWithOktmo(pmOne, val_oktmo);
                    afterChildClone(pmOne);
                    continue;
                }
                else if (pmOne != null)
                {
                    // The template's tab is located by index in tab1 and cloned with header and
                    // numbering flags.
                    int ind = getTabitemIndexByPanel(pmOne);
                    TabItem ti = this.tab1.Items[ind] as TabItem;
                    TabItem ti1 = this.clonePageByTabItem(ti,
                        false,
                        // doSetHeader:
                        true //doSetNumeration:
                        );
                    setOktmoLabel(ti1, val_oktmo);
                    // The first child section found inside the new tab receives the link to the
                    // parent and the header.
                    PanelMul[] list = findPanelMulByIdStart(ti1, ID_CHILD_OKTMO_PAGE, true);
                    PanelMul pm1 = list[0];
                    pm1.Ref = panelParentOktmo.NameRef;
                    afterChildClone(pm1);
                    pm1.Excluded = false;
                    updateHeaderWithOktmo(pm1, val_oktmo);
                }


            }
        }

        /// <summary>
        /// Writes the value into every label element under ui1 through setCustomValuesToForm.
        /// </summary>
        protected virtual void setOktmoLabel(UIElement ui1, string val)
        {
            setCustomValuesToForm(ui1, ID_LBL_OKTMO, val);
        }

        /// <summary>
        /// Child sections always need initial content; a null Id never does. Other panels defer to
        /// the base.
        /// </summary>
        protected override bool isPanelNeedsInitialContent(PanelMul p)
        {
            if (p.Id == null) return false;

            try
            {
                if (p.Id.StartsWith(ID_CHILD_OKTMO_PAGE)) return true;
                return base.isPanelNeedsInitialContent(p);
            }
            catch (Exception exxx)
            {
                var xaml = CommonWpfLib.utils.CommonHelper.getXamlFromElement(p);
                // A bare throw rethrows the original exception and keeps its stack trace.
                throw;
            }
        }

        protected virtual string getDenyReaseonText()
        {
            return "Нельзя добавить(копировать), если есть не выбранные ОКТМО";
        }

        /// <summary>
        /// Returns a refusal text or null. A parent block is refused while any OKTMO box on its
        /// page is blank. Example: ["45",""] gives the refusal text.
        /// </summary>
        protected override string isPanelCanBeCloned(PanelMul p)
        {
            if (p.Id == ID_PARENT_OKTMO_MUL)
            {
                var l = getAllOktmoOnPage(p);
                bool empty = false;
                l.ForEach(s1 =>
                {
                    if (string.IsNullOrWhiteSpace(s1)) empty = true;
                });
                if (empty) return getDenyReaseonText();
                else return null;
            }
            return base.isPanelCanBeCloned(p);
        }

        /// <summary>
        /// Note the leading space, which separates the text from the counter it is appended to.
        /// </summary>
        protected virtual string getFormattedOktmo(string s)
        {
            string tw = string.Format(" октмо:{0}", s);
            return tw;
        }

        /// <summary>
        /// Keeps the section's current counter text and appends the OKTMO to it.
        /// </summary>
        protected virtual void updateHeaderWithOktmo(PanelMul panelNew, string s)
        {

            string existing = getCountered(panelNew);

            
            updateHeaderWithOktmo(panelNew, s, existing);

        }

        /// <summary>
        /// The header becomes tab Tag + counter + formatted OKTMO. Example: OKTMO "45" gives Tag +
        /// counter + " октмо:45". With a blank OKTMO, res stays empty, so the counter is dropped
        /// too and the panel's header addition is left unchanged. The tab's active state then
        /// follows panelNew.Excluded.
        /// </summary>
        protected void updateHeaderWithOktmo(PanelMul panelNew, string oktmo, string cou)
        {
            string res = "";

            if (!string.IsNullOrWhiteSpace(oktmo))
            {
                string tw = getFormattedOktmo(oktmo);
                res = cou + tw;
                panelNew.setHeaderAdd(tw);
            }

            TabItem ti = getParentalTabItem(panelNew);
            string tag = ti.Tag as string;


            ti.Header = FormProcGeneric.createTabHeaderPanel( tag+ res );
            FormProcGeneric.setActivityToTab(ti, panelNew.Excluded);
        }

        /// <summary>
        /// For cloned child sections, copies the OKTMO label from the original and refreshes the
        /// new tab header.
        /// </summary>
        protected override void afterPanelClone(PanelMul panelOld, PanelMul panelNew)
        {
            base.afterPanelClone(panelOld, panelNew);
            if (panelOld.Id != null && panelOld.Id.StartsWith(ID_CHILD_OKTMO_PAGE))
            {
                string s1 = setOktmoToClonedPanel(panelOld, panelNew);
                updateHeaderWithOktmo(panelNew, s1);
            }
        }

        /// <summary>
        /// вернуть октмо
        /// </summary>
        /// <param name="panelOld"></param>
        /// <param name="panelNew"></param>
        /// <returns></returns>
        protected virtual string setOktmoToClonedPanel(PanelMul panelOld, PanelMul panelNew)
        {
            return setOkById(panelOld, panelNew, ID_LBL_OKTMO);
        }

        /// <summary>
        /// Copies the Text of the element with the given Id from the old panel to the new one, and
        /// returns the text now in the new box.
        /// </summary>
        protected string setOkById(PanelMul panelOld, PanelMul panelNew, string id)
        {
            TextBox1 oldOk = findTextBoxById(panelOld, id);
            string s = oldOk.getText();

            TextBox1 tbNew = findTextBoxById(panelNew, id);
            tbNew.Text = oldOk.Text;

            return tbNew.Text;
        }

        protected virtual bool isGoodIdForOktmo(TextBox1 cbr)
        {
            return cbr.Id == ID_TB_OKTMO;
        }

        protected virtual string getTextToSetOktmo(TextBox1 cbr)
        {
            return cbr.getText();
        }

        /// <summary>
        /// Handles only the OKTMO box; any other box goes to the base. A duplicate value is
        /// reverted to valOld and reported. When the box was blank before, the first selection
        /// creates or enables a child tab and renumbers its tab control. Otherwise it is a change
        /// of value, and every label holding the old value is renamed.
        /// </summary>
        protected override void afterRefPressed(TextBox1 cbr, Button btn, string val, string valOld, string[] sarr)
        {

            bool good = isGoodIdForOktmo(cbr);
            if (good)
            {
                bool oktmoExists = isOktmoExists(cbr);
                if (oktmoExists)
                {
                    cbr.Text = valOld;
                    string msg = getAlreadyOktmoErrText(val);
                    engineLib.tell(msg);
                }
                else
                {
                    string textComplex = getTextToSetOktmo(cbr);
                    if (string.IsNullOrWhiteSpace(valOld))
                    {
                        PanelMul pm = getParentWithId(cbr, ID_PARENT_OKTMO_MUL);
                        cloneChildPageWithOktmo(pm, textComplex);

                        var tc = FormProcGeneric.getTabControlByElement(cbr);
                        updateTabsNumbers(tc);
                        return;
                    }

                    string oldVal = valOld;
                    string newVal = val;
                    updateValuesById(oldVal, newVal, cbr, textComplex);

                }
                return;
            }

            base.afterRefPressed(cbr, btn, val, valOld, sarr);

        }

        protected virtual string getAlreadyOktmoErrText(string val)
        {
            return string.Format("Такой ОКТМО уже выбран ({0})!", val);
        }

        /// <summary>
        /// Scans all elements of the form; every label whose text equals old exactly gets new1, and
        /// its tab header is rebuilt. The textComplex argument plays no part in this default
        /// version.
        /// </summary>
        protected virtual void updateValuesById(string old, string new1, TextBox1 cbr, string textComplex)
        {

            string id = ID_LBL_OKTMO;

            this.processElements(ui =>
            {
                if (ui is TextBox1)
                {
                    TextBox1 tb = ui as TextBox1;
                    if (tb.Id == id)
                    {
                        if (tb.getText() == old)
                        {
                            tb.Text = new1;

                            TabItem ti = getParentalTabItem(tb);
                            PanelMul pm = getPanelByTabitem(ti);
                            updateHeaderWithOktmo(pm, new1);
                        }

                    }
                }
            });


        }

        /// <summary>
        /// Order matters. Required attributes and the parent panel are checked first, then the
        /// children. At least one child section is needed unless isCryWhenChildNotFound returns
        /// false. The first parent's NameRef, which falls back to its Id, becomes Ref of every
        /// child. Then the reference list is attached to the OKTMO box and all children are
        /// cleared.
        /// </summary>
        protected override void loadReferences()
        {
            base.loadReferences();
            req(ID_TB_OKTMO);
            req(ID_LBL_OKTMO);

            var panMuls = reqPanel(ID_PARENT_OKTMO_MUL);

            var chPanMuls = this.findRazdelByIdStart(ID_CHILD_OKTMO_PAGE);
            bool cry = isCryWhenChildNotFound();
            if (chPanMuls.Count == 0 & cry)
            {


                throw new Exception(
                 string.Format("На форме этого типа ({0}) должен присутствовать раздел с Id={1}",
                     typeMy.Name,
                     ID_CHILD_OKTMO_PAGE));
            }
            if (string.IsNullOrWhiteSpace(panMuls[0].NameRef)) panMuls[0].NameRef = panMuls[0].Id;
            foreach (var p in chPanMuls)
            {
                setInitialDataToChild(p, panMuls[0].NameRef);
            }

            setRefToElemById1(tab1, ID_TB_OKTMO, REF_OKTMO_ABN);
            ITagableAttrib o = findAtribByIdFree(tab1, ID_TB_OKTMO);
            if (o != null)
            {
                TextBox1 tbox = o as TextBox1;
                tbox.CanACandCreateContext(false);
            }
            setInitialValuesToChildRazdel();


        }

        /// <summary>
        /// Each time handlers are set on a parent block, such as a newly added one, its OKTMO box
        /// gets the same reference as in loadReferences.
        /// </summary>
        public override void setHandlers(UIElement uiTarget)
        {
            base.setHandlers(uiTarget);
            if (uiTarget is PanelMul && (uiTarget as PanelMul).Id == ID_PARENT_OKTMO_MUL)
            {
                setRefToElemById1(uiTarget, ID_TB_OKTMO, REF_OKTMO_ABN);
            }
        }

        /// <summary>
        /// Overridable; returning false lets a form load with no child section.
        /// </summary>
        protected virtual bool isCryWhenChildNotFound()
        {
            return true;
        }

        /// <summary>
        /// Starting state of each child: linked to nameRef, with Pass false, Excluded true,
        /// IsExcludable false and IsDeletable true.
        /// </summary>
        protected virtual void setInitialDataToChild(PanelMul c, string nameRef)
        {
            c.Ref = nameRef;
            c.Pass = false;
            c.Excluded = true;
            c.IsExcludable = false;
            c.IsDeletable = true;
        }

        /// <summary>
        /// Throws only when the lookup returns null; the message names generic_nbo_oktmo rather
        /// than typeMy.
        /// </summary>
        private PanelMul[] reqPanel(string id)
        {
            PanelMul[] a = findPanelMulById(tab1, id, false);
            if (a == null)
            {
                throw new Exception(
                    string.Format("На форме этого типа ({0}) должен присутствовать раздел с Id={1}", 
                        typeof(generic_nbo_oktmo).Name,
                        id));
            }
            return a;
        }

        /// <summary>
        /// Throws when no attribute with the Id exists anywhere on the form.
        /// </summary>
        protected virtual void req(string id)
        {
            var ar = findAtribsById(id);
            if (ar.Length == 0)
            {
                throw new Exception(
                    string.Format("На форме этого типа ({0}) должен присутствовать атрибут с Id={1}", 
                        typeMy.Name,
                        id));
            }
        }
        /// <summary>
        /// выполнить операцию для панелей дочерних разделов
        /// </summary>
        /// <param name="act"></param>
        protected int runChildRazdels(Action<PanelMul> act)
        {
            var ppm = this.findRazdelByIdStart(ID_CHILD_OKTMO_PAGE);

            foreach (var pm in ppm)
            {
                act.Invoke(pm);
            }
            return ppm.Count;
        }

        /// <summary>
        /// The OKTMO box is set only through the reference list, so its reset button is refused.
        /// </summary>
        public override bool isButtonCanResetText(TextBox1 tbTarget)
        {
            if (tbTarget.Id == ID_TB_OKTMO) return false;
            return base.isButtonCanResetText(tbTarget);
        }

        /// <summary>
        /// Boolean counterpart of isPanelCanBeCloned: parent blocks are always refused here.
        /// </summary>
        public override bool isPanelCanBeClone(PanelMul p)
        {
            if (p.Id != null && p.Id == ID_PARENT_OKTMO_MUL)
            {
                return false;
            }
            return base.isPanelCanBeClone(p);
        }
        /// <summary>
        /// Clearing a parent block keeps only the first child tab and resets it. Example: three
        /// child tabs means list[1] and list[2] are removed, then reset1(list[0]) runs. With no
        /// child tabs nothing happens.
        /// </summary>
        protected override void beforeClearPanelSingle(PanelMul panelMul)
        {
            base.beforeClearPanelSingle(panelMul);
            if (panelMul.Id == ID_PARENT_OKTMO_MUL)
            {
                List<TabItem> list = new List<TabItem>();
                runChildRazdels(new Action<PanelMul>(p =>
                {
                    TabItem ti = getParentalTabItem(p);
                    list.Add(ti);
                }));
                if (list.Count == 0) return;
                if (list.Count == 1)
                {
                    reset1(list[0]);
                    return;
                }
                else
                {
                    for (int i = 1; i < list.Count; i++)
                    {
                        this.tab1.Items.Remove(list[i]);
                    }
                    reset1(list[0]);
                    return;
                }



            }
        }

        /// <summary>
        /// Uses exact Id equality, not the prefix match used elsewhere; returns "ОКТМО:" plus the
        /// trimmed label.
        /// </summary>
        protected override string getExtraInfoForHeader(PanelMul p)
        {
            if (p.Id == ID_CHILD_OKTMO_PAGE)
            {
                string s = p.findTextBoxValueTrimmed(ID_LBL_OKTMO);
                return "ОКТМО:" + s;
            }
            return base.getExtraInfoForHeader(p);
        }


    }
}
