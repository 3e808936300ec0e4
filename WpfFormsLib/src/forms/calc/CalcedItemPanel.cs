/*
 * Binds a conditional-requirement formula to a PanelMul panel for evaluation by the shared
 * calculation base. The formula text comes from getFormulaText, which subclasses can override.
 * init parses that text into text-box and sum references. The overrides that return pm hand the
 * panel to the base as the element it works with.
 */
using CommonWpfLib.utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.fake;
using WpfFormsLib.forms.rosstat2;

namespace WpfFormsLib.forms.calc
{
    public class CalcedItemPanel : CalcedItem2
    {
        /// <summary>
        /// Set only by the PanelMul constructor. After the IEditableAtrib constructor it stays
        /// null, so the overrides below return null.
        /// </summary>
        protected PanelMul pm;

        public CalcedItemPanel(IEditableAtrib t1, FrameworkElement feRoot1, FormProcGeneric proc1, TabControl tabMain1)
            : base((IEditableAtrib)t1, feRoot1, proc1, tabMain1)
        {
        }

        /// <summary>
        /// Assigns the inherited fields itself instead of passing them to a base constructor.
        /// tabCurr is the tab nearest to the panel, found through TabControl1.getNearestTab.
        /// </summary>
        public CalcedItemPanel(PanelMul t1, FrameworkElement feRoot1, FormProcGeneric proc1, TabControl tabMain1)
        {
            tabMain = tabMain1;
            pm = t1;
            panel = pm;
            feRoot = feRoot1;
            proc = proc1;
            tabCurr = TabControl1.getNearestTab(pm);
        }

        protected virtual string getFormulaText()
        {
            return pm.CondiReq;
        }

        /// <summary>
        /// Reads the formula and runs javaReplace on it. It then builds the text-box map from the
        /// references found in the formula, and the sum maps from the sum references; each step
        /// feeds the next, so the order must stay. Returns null on success, and any exception
        /// becomes an ErrorItem carrying the formula and ct.
        /// </summary>
        public override ErrorItem init(CalcType ct)
        {
            try
            {
                canCalcEmpty = true;
                formula = getFormulaText();
                javaReplace();

                List<string> list = getTextBoxesStrings(formula);
                mapTextBoxes = getMapTextBoxes(list);
                listRefsOfSums = getRefsOfSums();
                mapSums = getListOfListSums(listRefsOfSums);
                return null;
            }
            catch (Exception e)
            {
                ErrorItem ei = getErrorItem(e, formula, ct);
                return ei;
            }
        }

        protected override PanelMul getPanelAsThisElement()
        {
            return pm;
        }

        public PanelMul getPanelAsThisElementPublic()
        {
            return pm;
        }

        protected override UIElement getUiElementToLink()
        {
            return pm;
        }

        protected override void prepareFormulaToCheck()
        {
            return;
        }

        public override ErrorItem condiReqRes()
        {
            return base.condiReqRes();
        }

        /// <summary>
        /// Only marks the item as calculated; nothing else runs here.
        /// </summary>
        protected override void finishCalced()
        {
            calced = true;
        }

    }
}
