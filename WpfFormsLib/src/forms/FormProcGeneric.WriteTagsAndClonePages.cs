/*
 * Writes form panels out as XML, reads XML back into panels, and clones tab pages. Writing starts
 * at processTags, which walks the visual tree recursively. A tagable panel opens an element, and
 * its attributes and text come from writeTagableAttrib. Nested panels recurse through
 * processOneElem, and PanelMul panels reached through references are written after the ordinary
 * children. Loading runs through xmlLoadInnerTab and xmlLoadRootRazdels, which select XML nodes by
 * tag name, clone as many pages or inner tab controls as there are nodes, and fill each one with
 * setValuesToPanelWithStatesFull. Page cloning copies a panel's XAML, inserts a new TabItem right
 * after the source, gives the clone new NameRef guids, and renumbers z-indices and tab headers;
 * virtual hooks let subclasses change names, values and ordering.
 */
using CommonLib;
using CommonWpfLib.utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml;
using WpfFormsLib;
using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.forms;
using Label = System.Windows.Controls.Label;

namespace WpfFormsLib.forms
{
    public abstract partial class FormProcGeneric
    {
        /// <summary>
        /// Writes ui and everything below it to w in a fixed order: the start element, then
        /// attributes referenced into a PanelMul, then the children in list order, then referenced
        /// child panels, then the end element. XmlTextWriter accepts attributes only while a start
        /// tag is still open, so the referenced attributes must come before any child element. A
        /// null ui writes nothing.
        /// </summary>
        public virtual void processTags(System.Xml.XmlTextWriter w, System.Windows.UIElement ui)
        {
            bool isPassTx = true;
            if (ui == null) return;

            if (ui is PanelMul)
            {
                if ((ui as PanelMul).TagName == "СумНалПУ1")
                {
                }
            }
            // isTagable decides whether ui opens its own element; the result is reused when the
            // element is closed, which keeps start and end balanced.
            bool isRun = isTagable(ui, isPassTx);
            if (isRun)
            {
                ITagablePanel pan1 = ui as ITagablePanel;
                string tgName = (ui as ITagablePanel).TagName;
                if (tgName == "Документ")
                {
                }

                // A PassHalf panel opens no element, but its children are still walked, so their
                // attributes and elements land in the enclosing element. The same check guards the
                // end element.
                if (!pan1.PassHalf)
                {
                    string s = processTagNameOfNode(pan1);
                    beforeOpenTagWriting(w, pan1);
                    w.WriteStartElement(s);
                    // The raw TagName is recorded here, while the element itself is written under
                    // the name returned by processTagNameOfNode.
                    listPassedTags.Add(tgName);
                    afterOpenTagWriting(w, ui, tgName);
                }
            }
            // A tagable panel that isTagable rejects is skipped whole: no element, no children and
            // no referenced panels are written.
            bool isContainer = ui is ITagablePanel && !isRun;
            if (isContainer)
            {
            }
            else
            {
                if (ui is Grid)
                {
                }
                // getList supplies the child elements that are handed to processOneElem below.
                IList lst = getList(ui);
                if (ui is PanelMul)
                {
                    List<ITagableAttrib> lsttAtrs;
                    // Attributes returned by getChildRefAtribs are written into this PanelMul's
                    // element; they are still filtered by their Pass flag.
                    lsttAtrs = (ui as PanelMul).getChildRefAtribs();
                    if (lsttAtrs.Count > 0)
                    {
                        foreach (ITagableAttrib itax in lsttAtrs)
                        {
                            if (isRunAtrib(itax)) writeTagableAttrib(w, itax);
                        }
                    }
                }
                foreach (object o1 in lst)
                {
                    processOneElem(w, o1);
                }
            }
            if (!isContainer)
            {
                if (ui is PanelMul)
                {
                    PanelMul pm = ui as PanelMul;
                    if (pm.Id == "parentOktmoMul")
                    {
                    }

                    // With the default null comparer, the order is whatever getRefPanelsChild
                    // returns.
                    IComparer<PanelMul> comparer = getCustomComparer();
                    List<PanelMul> mlPanels;
                    mlPanels = pm.getRefPanelsChild(comparer);
                    if (mlPanels.Count > 0)
                    {
                        foreach (PanelMul pm2 in mlPanels)
                        {
                            if (pm2.Id == "F4INOST")
                            {
                            }

                            // Outside database save/load, a referenced panel is skipped when the
                            // root PanelMul found by getParentalRootPanelMul is Excluded. In
                            // database mode every referenced panel is written.
                            if (!IsDatabaseSaveLoad)
                            {
                                PanelMul par0 = getParentalRootPanelMul(pm2);
                                if (par0 != null)
                                {
                                    if (par0.Excluded) continue;
                                }
                            }
                            // Ref is cleared only for the nested call and restored right after it,
                            // so the referenced panel is written here with an empty Ref.
                            string rfOld = pm2.Ref;
                            pm2.Ref = null;
                            processTags(w, pm2);
                            pm2.Ref = rfOld;
                        }
                    }
                }
            }
            if (isRun)
            {
                if (!(ui as ITagablePanel).PassHalf)
                {
                    beforeElementEnding(w, ui as ITagablePanel);
                    w.WriteEndElement();
                    afterElementEnding(w, ui as ITagablePanel);
                }
            }
        }

        /// <summary>
        /// Calls made before listPassedTags exists are ignored.
        /// </summary>
        public void addPassedTagToList(string s)
        {
            if (listPassedTags != null) listPassedTags.Add(s);
        }

        /// <summary>
        /// The public methods whose names end in 1 only forward to the protected virtual hooks, so
        /// code outside the class hierarchy can call them.
        /// </summary>
        public void beforeOpenTagWriting1(XmlTextWriter w, ITagablePanel pan1)
        {
            beforeOpenTagWriting(w, pan1);
        }

        protected virtual void beforeOpenTagWriting(XmlTextWriter w, ITagablePanel pan1)
        {
        }

        /// <summary>
        /// Returning null leaves getRefPanelsChild to use its own order.
        /// </summary>
        protected virtual IComparer<PanelMul> getCustomComparer()
        {
            return null;
        }

        public void afterElementEnding1(System.Xml.XmlTextWriter w, ITagablePanel prnt)
        {
            afterElementEnding(w, prnt);
        }

        protected virtual void afterElementEnding(System.Xml.XmlTextWriter w, ITagablePanel tagablePanel)
        {
        }

        public string processTagNameOfNode1(ITagablePanel pan1)
        { return processTagNameOfNode(pan1); }

        /// <summary>
        /// Gives the element name for a panel; the default is TagName.
        /// </summary>
        protected virtual string processTagNameOfNode(ITagablePanel pan1)
        {
            return pan1.TagName;
        }
        /// <summary>
        /// Exposes the same dictionary that writeSerializedContent writes into the begin section of
        /// saveData.
        /// </summary>
        public Dictionary<string, string> Map { get { return map; } }


        /// <summary>
        /// Every item in list1 must be a Border, because the foreach casts each item and throws
        /// InvalidCastException otherwise. Each Border's Child is turned into a XAML string, in
        /// list order.
        /// </summary>
        private List<string> getXamls(IList list1)
        {
            var lstTab = new List<string>();
            foreach (Border br1 in list1)
            {
                FrameworkElement pnl1 = br1.Child as FrameworkElement;
                string s = CommonHelper.getXamlFromElement(pnl1);
                lstTab.Add(s);
            }
            return lstTab;
        }

        /// <summary>
        /// An attribute is written only when its Pass flag is false.
        /// </summary>
        private bool isRunAtrib(ITagableAttrib attr)
        {
            bool res = !attr.Pass;
            return res;
        }

        /// <summary>
        /// Panels and Borders are sent back into processTags. An attribute is written here only
        /// when its Ref is blank; attributes with a Ref are picked up through getChildRefAtribs of
        /// a PanelMul. An obj that is not a FrameworkElement becomes null and is ignored.
        /// </summary>
        protected void processOneElem(XmlTextWriter w, object obj)
        {
            FrameworkElement frm1 = obj as FrameworkElement;
            if (frm1 is Panel || frm1 is Border)
                processTags(w, frm1);
            if (frm1 is ITagableAttrib)
            {
                try
                {
                    ITagableAttrib attr1 = frm1 as ITagableAttrib;
                    string s1 = attr1.Ref;
                    if (string.IsNullOrWhiteSpace(attr1.Ref))
                    {
                        if (isRunAtrib(attr1)) writeTagableAttrib(w, attr1);
                    }
                }
                catch (Exception exc)
                {
                    // The exception is logged, then rethrown with throw; so that its original
                    // stack trace is kept.
                    log(exc.ToString(), true);
                    throw;
                }
            }

        }

        public void beforeElementEnding1(XmlTextWriter w, ITagablePanel pm)
        {
            beforeElementEnding(w, pm);
        }

        protected virtual void beforeElementEnding(System.Xml.XmlTextWriter w, ITagablePanel pm)
        {
        }

        /// <summary>
        /// The overloads default uiBase to tab1 and silent to false.
        /// </summary>
        protected void writeTagableAttribById(string id, XmlTextWriter w)
        {
            writeTagableAttribById(tab1, id, w);
        }

        protected void writeTagableAttribById(UIElement uiBase, string id, XmlTextWriter w)
        {
            writeTagableAttribById(uiBase, id, w, false);
        }

        /// <summary>
        /// Nothing is written when no attribute matches the id. Unlike processOneElem, this path
        /// does not check the attribute's Pass flag.
        /// </summary>
        protected void writeTagableAttribById(UIElement uiBase, string id, XmlTextWriter w, bool silent)
        {
            ITagableAttrib attr1 = findAtribById(uiBase, id, silent);
            if (attr1 == null) return;
            writeTagableAttrib(w, attr1);
        }

        /// <summary>
        /// act runs only when findAtribByIdFree finds an attribute.
        /// </summary>
        protected void processAtribByIdFree(System.Windows.UIElement uiBase, string id, Action<ITagableAttrib> act)
        {
            var attr1 = findAtribByIdFree(uiBase, id);
            if (attr1 != null) act(attr1);
        }

        /// <summary>
        /// The default is null; subclasses may return a format string.
        /// </summary>
        protected virtual string getDateFormat()
        {
            return null;
        }
        /// <summary>
        /// Gives the attribute or element name used for an ITagableAttrib; the default is TagName.
        /// </summary>
        protected virtual string processTagName(ITagableAttrib a)
        {
            return a.TagName;
        }


        /// <summary>
        /// Only the first PanelMul with tagName is filled. The short variant is used, so inner
        /// nodes are not restored.
        /// </summary>
        protected void setValuesToPanelWithStatesByTag(UIElement uiBase, string tagName, XmlNode n)
        {
            PanelMul pm1 = findFirstPanelMulByTagname(uiBase, tagName);
            if (pm1 != null)
            {
                setValuesToPanelWithStates(pm1, n);
            }
        }

        /// <summary>
        /// Three cases. If the tab control has a union whose node exists and it is clonable, each
        /// child node named after PanelFirst.TagName gets its own inner tab control. If it has a
        /// union but is not clonable, the union node is loaded section by section. If it has no
        /// union, nodes are selected straight from nMain. When the union node is missing, nothing
        /// is loaded, but afterXmlLoad still runs.
        /// </summary>
        public void xmlLoadInnerTab(TabControl1 t, System.Xml.XmlNode nMain)
        {
            if (t.IsHasUnion)
            {
                XmlNode nPar1 = nMain.SelectSingleNode(t.Union);
                if (nPar1 != null)
                {
                    if (t.IsClonable)
                    {
                        XmlNodeList xnls = nPar1.SelectNodes(t.PanelFirst.TagName);
                        loadInnerFromList(xnls);
                    }
                    else
                    {
                        xmlLoadRootRazdels(t, nPar1);
                    }
               }
            }
            else
            {
                var xnls = nMain.SelectNodes(t.PanelFirst.TagName);
                loadInnerFromList(xnls);
            }
            t.afterXmlLoad(nMain, this);

        }

        /// <summary>
        /// An inner tab control is made active when at least one of its panels is not Excluded. A
        /// control whose panels are all excluded keeps its current Excluded value, because this
        /// method never sets the flag to true.
        /// </summary>
        public void setExcludingOfInnerTabs()
        {
            var lstTC = getInnerTabControls(null);
            foreach (TabControl1 t in lstTC)
            {
                if (t.PanelFirst.TagName == "НалДохДив")
                {
                }
                var lstP = t.getPanels();
                var lstP2 = lstP.Where(a => !a.Excluded).ToList();
                if (lstP2.Count > 0)
                {
                    t.Excluded = false;
                }
            }
        }

        /// <summary>
        /// Loads every section of tabCurr from nMain in section order and reports progress from 1
        /// to the section count. A tab control marked IsPassAutoXmlLoad is skipped.
        /// </summary>
        public void xmlLoadRootRazdels(TabControl tabCurr, System.Xml.XmlNode nMain)
        {
            var lstRazdels = getRazdelsAll(tabCurr);
            for (int i = 0; i < lstRazdels.Count; i++)
            {
                if (winProgr != null)
                {
                    winProgr.setProgr(i + 1, lstRazdels.Count);
                }
                FrameworkElement fe = lstRazdels[i];
                if (fe is PanelMul)
                {
                    PanelMul pm = fe as PanelMul;
                    // A PassHalf panel writes no element of its own, so its values sit directly on
                    // nMain and are read from there without cloning.
                    if (pm.PassHalf)
                    {
                        setValuesToPanelWithStatesFull(pm, nMain);
                        continue;
                    }
                    // Other sections read the child nodes named after their TagName, and one page
                    // is cloned per node.
                    xmlLoadRazdel(tabCurr, nMain, pm.TagName);
                }
                else if (fe is TabControl1)
                {
                    TabControl1 tc1 = fe as TabControl1;
                    // A tab control marked IsPassAutoXmlLoad is skipped; the sections after it
                    // are still loaded.
                    if (tc1.IsPassAutoXmlLoad) continue;

                    if (tc1.IsHasUnion && tc1.Union == "НалУдНА")
                    {
                    }
                    xmlLoadInnerTab(tc1, nMain);
                }
            }


        }


        /// <summary>
        /// getClonedTabControls returns one tab control per node, with the existing control first,
        /// so node i fills control i. Every loaded control is made active, and resetExclude runs
        /// only outside database save/load.
        /// </summary>
        private void loadInnerFromList(XmlNodeList lst)
        {
            if (lst != null && lst.Count > 0)
            {
                var lstTC = getClonedTabControls(lst);
                for (int i = 0; i < lstTC.Count; i++)
                {
                    TabControl1 tc1 = lstTC[i];
                    setValuesToPanelWithStatesFull(tc1.PanelFirst, lst[i]);
                    xmlLoadRootRazdels(tc1, lst[i]);
                    tc1.Excluded = false;
                    if (!IsDatabaseSaveLoad)
                    {
                        tc1.resetExclude();
                    }
                }
            }
        }

        protected void xmlLoadRazdel(XmlNode nPar, string razdTagName)
        {
            xmlLoadRazdel(tab1, nPar, razdTagName);
        }

        protected List<TabItem> xmlLoadRazdel(System.Windows.Controls.TabControl tabCurr, XmlNode nPar, string razdTagName)
        {
            // A null parent node gives a null result with nothing loaded.
            if (nPar == null) return null;
            XmlNodeList xnl1 = nPar.SelectNodes(razdTagName);
            var res = xmlLoadRazdel(tabCurr, xnl1, razdTagName);
            return res;
        }

        /// <summary>
        /// list must not be null, since its Count is read first. The result is null when there are
        /// no nodes or no section starts with razdTagName. Otherwise it holds the page tabs from
        /// getClonedTabs, and page i is filled from node i. If there are more tabs than nodes,
        /// list[i] is null for the extra tabs and the fill returns early.
        /// </summary>
        protected List<TabItem> xmlLoadRazdel(System.Windows.Controls.TabControl tabCurr, XmlNodeList list, string razdTagName)
        {
            if (list.Count > 0)
            {
                PanelMul razd1 = findRazdelByTagNameStart(tabCurr, razdTagName);
                if (razd1 != null)
                {
                    List<TabItem> lst1 = getClonedTabs(razd1, list);
                    for (int i = 0; i < lst1.Count; i++)
                    {
                        PanelMul p = getMainElementOfTabItemAsPanel(lst1[i]);
                        if(p.TagName=="РасчСВ_ДСО")
                        {
                        }

                        setValuesToPanelWithStatesFull(p, list[i]);
                        
                    }
                    return lst1;
                }
            }
            return null;
        }


        /// <summary>
        /// Values and states are set first; then inner nodes are restored, with clonePanelPure
        /// passed as the callback used to create panels for repeated nodes. Either argument being
        /// null makes this a no-op.
        /// </summary>
        public void setValuesToPanelWithStatesFull(PanelMul pm, XmlNode n)
        {
            if (pm == null) return;
            if (n == null) return;
            pm.setValsWithStates(n, this, setValueAndStateToAtrib);
            pm.restoreInnerNodes(n,clonePanelPure , setValueAndStateToAtrib, this);

        }

        /// <summary>
        /// Sets values and states only, without the form reference and without restoring inner
        /// nodes.
        /// </summary>
        protected void setValuesToPanelWithStates(PanelMul pm, XmlNode n)
        {
            if (pm == null) return;
            pm.setValsWithStates(n, setValueAndStateToAtrib);
        }

        /// <summary>
        /// The default writes a plain attribute; overrides can change how or whether the pair is
        /// written.
        /// </summary>
        protected virtual void writeTagableAttribImmediate(XmlTextWriter w, string tagName,string txt)
        {
            w.WriteAttributeString(tagName, txt);
        }

        
        /// <summary>
        /// Produces the attribute's text and writes it either as an attribute or as element text.
        /// tgName starts as a placeholder so that an error raised before the name is resolved still
        /// reports something.
        /// </summary>
        public void writeTagableAttrib(XmlTextWriter w, ITagableAttrib attr1)
        {
            string tgName="[none]";
            try

            {
                string txt = attr1.getText();
                bool isRaw = false;
                if (attr1 is TextBox1)
                {
                    // For a TextBox1, the value from getText is discarded and processAtrValue
                    // supplies the text. For a decimal field a comma becomes a dot, so "12,5" is
                    // written as "12.5".
                    TextBox1 tb = attr1 as TextBox1;
                    // The text comes from processAtrValue; for a decimal field the comma is then
                    // swapped for a dot.
                    txt = processAtrValue(tb);

                    if (tb.IsNonEmptyDEcimalBase)
                    {
                        txt = txt.Replace(",", ".");
                    }
                }
                else if (attr1 is DatePicker1)
                {
                    // The date hook may set isRaw, and then the text is written unescaped with
                    // WriteRaw.
                    txt = processAtrValueDatePicker(attr1 as DatePicker1, txt, ref isRaw);
                }
                tgName = processTagName(attr1);
                if (attr1.IsInnerText)
                {
                    // In database mode the extra attribute is written before the text, because
                    // once text is written the start tag is closed and no more attributes can be
                    // added. With an empty name, the attribute name is AC_1 alone.
                    if (IsDatabaseSaveLoad) writeExtraAtrib(w, "", attr1);
                    if (isRaw)
                    {
                        w.WriteRaw(txt);
                    }
                    else w.WriteString(txt);
                }
                else
                {
                    // An optional attribute with blank text is left out, so " " writes nothing. A
                    // required one is always written, even with "".
                    if (!attr1.Required && string.IsNullOrWhiteSpace(txt))
                    {
                    }
                    else
                    {
                        writeTagableAttribImmediate(w, tgName, txt);
                    }
                    if (IsDatabaseSaveLoad)
                    {
                        if (tgName.Equals("КодНалЛьгот"))
                        {
                        }
                        writeExtraAtrib(w, tgName, attr1);
                    }
                }
            }
            catch (Exception exc1)
            {
                // The failure is rethrown with the tag name, Id, TagName and current text, and the
                // original exception is kept as the inner exception.
                string idAndTg = string.Format(", Id={0}, TagName={1}, Val={2}", attr1.Id, attr1.TagName, attr1.getText());
                throw new System.Exception("сбойный атрибут: " + tgName + idAndTg, exc1);
            }
        }

        protected virtual string processAtrValueDatePicker(DatePicker1 attr1, string txt,ref bool isRaw)
        {
            return txt;
        }

        /// <summary>
        /// When printing, an empty required decimal or integer field gives "0" instead of its empty
        /// text; every other case returns getText.
        /// </summary>
        private string runEmpty(TextBox1 tb)
        {
            if (tb.IsEmpty && IsPrint && tb.Required && tb.IsNonEmptyDecimalOrIntegerBase)
            {
                return "0";
            }
            else return tb.getText();
        }

        public string processAtrValuePublic(TextBox1 tb)
        { return processAtrValue(tb); }
        protected virtual string processAtrValue(TextBox1 tb)
        {
            return runEmpty(tb);
        }

        /// <summary>
        /// Uses the attribute's own TagName as the prefix of the extra attribute's name.
        /// </summary>
        protected static void writeExtraAtrib(System.Xml.XmlTextWriter w, ITagableAttrib attr1)
        {
            writeExtraAtrib(w, attr1.TagName, attr1);
        }

        /// <summary>
        /// The default reports the attribute's AC flag.
        /// </summary>
        protected virtual bool isWriteAcAtrib(ITagableAttrib attr1)
        {
            return attr1.AC;
        }


        /// <summary>
        /// Writes an attribute named nm plus AC_1 whose value is the AC flag as "True" or "False".
        /// It is written when AC or CanAC is set, and always for the КодНО attribute whose first
        /// parent PanelMul has Id ID_PANEL_DOC_ATRIBS. For example, with nm "X" and AC false but
        /// CanAC true, the attribute X plus AC_1 is written with "False".
        /// </summary>
        protected static void writeExtraAtrib(System.Xml.XmlTextWriter w, string nm, ITagableAttrib attr1)
        {
            bool isAc = attr1.AC || attr1.CanAC;
            if (attr1.TagName == "КодНО")
            {
                PanelMul pmr = PanelMul.getFirstParentPanelMul(attr1 as UIElement);
                if (pmr.Id == ID_PANEL_DOC_ATRIBS)
                {
                    isAc = true;
                }
            }

            if (isAc)
            {
                string atrName = nm + FormProcGeneric.AC_1;
                w.WriteAttributeString(atrName, attr1.AC.ToString());
            }
        }

        protected void writeAttrFoundedById(XmlTextWriter w, string id)
        {
            writeAttrFoundedById(tab1, w, id);
        }

        /// <summary>
        /// Only the first element found by id is written, and its Pass flag is not checked.
        /// </summary>
        protected void writeAttrFoundedById(UIElement uiBase, XmlTextWriter w, string id)
        {
            IElement[] ar = findElementsById(id);
            if (ar.Length == 0) return;
            ITagableAttrib attr1 = ar[0] as ITagableAttrib;
            writeTagableAttrib(w, attr1);
        }



        /// <summary>
        /// бывают панели, которые нужны только для подсчетов (не для печати)
        /// например, в 1 странице "О плательщике"
        /// </summary>
        protected void processAtribsOnlyFirstPanelById(string id, XmlTextWriter w)
        {
            // Only the PanelMul's Child is processed, so the panel itself opens no element and its
            // content goes into the current element. An id that does not resolve to a PanelMul
            // writes nothing.
            IElement ie1 = findFirstElementById(id);
            if (ie1 is PanelMul)
            {
                UIElement ui = (ie1 as PanelMul).Child;
                processTags(w, ui);
            }
        }

        /// <summary>
        /// Only the first PanelMul with the id is written, including its own element if it is
        /// tagable.
        /// </summary>
        protected void processFirstPanelById(string id,XmlTextWriter w)
        {
            PanelMul[] ar = findPanelMulById(id);
            if (ar.Length == 0) return;
            processTags(w, ar[0]);
        }


        #region  разделы с таблицами и табуляцией. Автоклонирование листов и переход на него

        /// <summary>
        /// Keys and values go into the attribute text through string.Format without XML escaping.
        /// For the XmlDocument.Load in saveData to succeed, they must not contain quotes, '&lt;' or
        /// '&amp;'.
        /// </summary>
        private void writeSerializedContent(StreamWriter sw)
        {
            sw.WriteLine("<content>");
            foreach (var kv in map) sw.WriteLine(string.Format("<item guid=\"{0}\" content=\"{1}\" />", kv.Key, kv.Value));
            sw.WriteLine("</content>");
        }

        /// <summary>
        /// Writes a file named by getTestFilename: a UTF-8 declaration, a begin section with the
        /// map entries, and a pages section with each tab item of tab1 saved as XAML and decoded
        /// with enc8. The file name is returned.
        /// </summary>
        public string saveData()
        {
            var tabCurr = tab1;
            string nm = getTestFilename();
            var sw1 = new StreamWriter(nm, false, enc8);
            sw1.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            sw1.WriteLine("<root1>");

            sw1.WriteLine("<begin>");
            writeSerializedContent(sw1);
            sw1.WriteLine("</begin>");

            sw1.WriteLine("<pages>");
            for (int i = 0; i < tabCurr.Items.Count; i++)
            {
                TabItem ti = tabCurr.Items[i] as TabItem;
                var stream1 = new MemoryStream();
                XamlWriter.Save(ti, stream1);
                byte[] b1 = stream1.ToArray();
                string xaml1 = enc8.GetString(b1);
                sw1.WriteLine(xaml1);
            }
            sw1.WriteLine("</pages>");



            sw1.WriteLine("</root1>");
            sw1.Flush();
            sw1.Close();

            // Reloading and saving the file rewrites it through XmlDocument. If the written text
            // is not well-formed, Load throws after the file has already been written.
            var doctmp = new XmlDocument();
            doctmp.Load(nm);
            doctmp.Save(nm);

            return nm;


        }

        /// <summary>
        /// Every panel inside the clone that has a NameRef gets a fresh guid. Panels and attributes
        /// inside the clone whose Ref held the old name are pointed at the new one, so the clone's
        /// references stay inside the clone. For example, NameRef "A" and a child attribute with
        /// Ref "A" both become the same new guid. References from outside panNew keep the old name.
        /// processAutoClone1 runs afterwards only when AutoCloneId is set.
        /// </summary>
        public virtual void processAutoClone(PanelMul panNew)
        {
            processPanels(panNew, p =>
            {
                if (p.NameRefExists)
                {
                    string old = p.NameRef;
                    p.NameRef = getGuid();
                    processPanels(panNew, p1 => 
                    {
                        if (p1.RefExists && p1.Ref == old)
                        {
                            p1.Ref = p.NameRef;
                        }
                    });
                    //не только панели
                    panNew.processAllAtribs(
                        a =>
                        {
                            if (!string.IsNullOrWhiteSpace(a.Ref) && a.Ref == old)
                            {
                                a.Ref = p.NameRef;
                            }
                        });
                }
            }
            );
            if(!string.IsNullOrWhiteSpace(panNew.AutoCloneId))
            {
                processAutoClone1(panNew);
            }
        }

        ///<summary>
        /// (отладка) чтобы не заполнять руками создаваемые декларации, сохранится автоматически
        /// можно сразу при открытии заполнить поля из Xml
        /// </summary>
        /// <param name="s">полный путь и имя файла Xml</param>
        protected void loadFakeXmlToTest(string s)
        {
            // Runs only in dev mode and never in the editor. A missing file is ignored; otherwise
            // the parsed document is stored in FormInfo.DocXml.
            if (IsEditor) return;
            if (engineLib.IsDevMode == false) return;

            if (File.Exists(s))
            {
                var doc1 = new XmlDocument();
                doc1.Load(s);
                FormInfo.DocXml = doc1;
            }
        }


        /// <summary>
        /// p must lie inside a TabItem; otherwise getTabItemByElement gives null and reading its
        /// Parent throws.
        /// </summary>
        public static System.Windows.Controls.TabControl getTabControlByElement(System.Windows.FrameworkElement p)
        {
            var ti = getTabItemByElement(p);
            return ti.Parent as System.Windows.Controls.TabControl;
        }

        public static System.Windows.Controls.TabItem getTabItemByElement(System.Windows.FrameworkElement p)
        {
            var frm = CommonHelper.getFirstParentByType(p, typeof(System.Windows.Controls.TabItem));
            return frm as System.Windows.Controls.TabItem;
        }

        /// <summary>
        /// The index is taken in tab1 only, so it is -1 for a tab item that belongs to another tab
        /// control.
        /// </summary>
        protected int getTabitemIndexByPanel(PanelMul p)
        {
            var ti = getTabItemByElement(p);
            int ix = tab1.Items.IndexOf(ti);
            return ix;
        }

        /// <summary>
        /// Null means the panel may be cloned, and any other value is the message shown to the
        /// user. Sections and panels with MaxCount 0 are always allowed. With MaxCount 3 and three
        /// children already in the parent panel, the message is returned.
        /// </summary>
        protected virtual string isPanelCanBeCloned(PanelMul p)
        {
            if (p.IsRazdel) return null;
            if (p.MaxCount == 0) return null;
            if ((p.Parent as Panel).Children.Count >= p.MaxCount)
                return "Максимальное количество этих блоков не может быть больше " + p.MaxCount;
            return null;
        }

        /// <summary>
        /// The message names a section or a block, depending on isRAzdel.
        /// </summary>
        private void ExplainNoClone(bool isRAzdel, string s)
        {
            string t = "Блок";
            if (isRAzdel) t = "Раздел";
            engineLib.tell(t + " не может быть добавлен (скопирован):\r\n" + s);
        }

        /// <summary>
        /// The counter is the number of sections with the panel's Id that exist in tab1 before the
        /// new page is inserted. With two such pages it gives "(2)". A panel without an Id throws.
        /// </summary>
        protected string getCountered(PanelMul panNew)
        {
            if (panNew.Id == null)
            {
                throw new Exception("У панели верхнего уровня отсутствует Id (обязательно для множественных разделов. Обратитесь к разработчику!");
            }
            int ix = 0;
            //на n-й странице n==количество уже имеющихся страниц, поэтому просто n
            var arRazds = getRazdelsById(tab1, panNew.Id);
            ix = arRazds.Length;
            string s = getCounteredInBrackets(ix);
            return s;
        }

        public string getCounteredInBrackets1(int x)
        {
            return getCounteredInBrackets(x);
        }
        /// <summary>
        /// The default wraps the number in brackets, so 3 gives "(3)".
        /// </summary>
        protected virtual string getCounteredInBrackets(int x)
        {
            string s = string.Format("({0})", x);
            return s;
        }

        /// <summary>
        /// scroll1 must sit directly in a TabItem whose main element is a PanelMul, or an exception
        /// is thrown. Returns null after telling the user when isPanelCanBeCloned refuses. full
        /// selects the panel's full XAML instead of its initial XAML. The new tab goes right after
        /// the source, then z-indices are renumbered, references are regenerated, handlers and
        /// barcodes are set up, headers are recounted, and the template and tab order are applied.
        /// </summary>
        public TabItem clonePageByScroll(FrameworkElement scroll1, bool full,Func<PanelMul,string> getCountered1,bool gotoNew = true)
        {
            TabItem tabItem1;
            tabItem1 = scroll1.Parent as TabItem;
            var el = getMainElementOfTabItem(tabItem1);
            if (el == null || !(el is PanelMul))
            {
                throw new Exception("Чтобы добавить(копировать) страницу, элементом верхнего уровня должен быть " + typeof(PanelMul).Name);
            }
            PanelMul pan1 = (PanelMul)el;

            string s = isPanelCanBeCloned(pan1);
            if (s != null)
            {
                ExplainNoClone(true, s);
                return null;
            }


            byte[] bufXaml;
            if (full) bufXaml = pan1.getXamlFull();
            else bufXaml = pan1.getXamlInitial(this);


            var pnlNew = clonePure(bufXaml, pan1, full);
            if(engineLib.IsDevMode)
            {
            }


            var tabCurr = tabItem1.Parent as TabControl;

            // The counter is computed before the new tab is inserted; with only the source page
            // present, getCountered gives "(1)". updateTabsNumbers recomputes every header further
            // down.
            string cnt = getCountered1(pnlNew);
            var newti = getTabItemNewFully(tabItem1, cnt);
            var scroll2 = getScrollForNewTab();
            var grid1 = WpfFormsLib.classes.fake.TabControlFake.getGridForPage(pnlNew, this);

            scroll2.Content = grid1;
            newti.Content = scroll2;

            tabCurr.Items.Insert(tabCurr.Items.IndexOf(tabItem1) + 1, newti);
            newti.IsSelected = gotoNew;

            redrawNumbersForPages(tabCurr, newti);
            //!!!внутренняя филигрань с названиями табов закончена - теперь к новорожденному - содержимое с необходимыми клонированиями
            processAutoClone(pnlNew);

            setHandlers(pnlNew);
            afterPanelClone(pan1,pnlNew);

            updateTabsNumbers(tabCurr);
            if (tabCurr is TabControl1) WpfFormsLib.classes.fake.TabControl1.setCustomTemplate(newti);
            setTabOrder(newti);


            return newti;
        }

        /// <summary>
        /// Pages of tabCurr whose main PanelMul shares the TagName of tabItem1's panel get
        /// consecutive ZIndex values in tab order, starting from that panel's initial z-index. With
        /// a start of 10 and three such pages, they get "10", "11" and "12". The main element of
        /// tabItem1 must be a PanelMul.
        /// </summary>
        private void redrawNumbersForPages(TabControl tabCurr, TabItem tabItem1)
        {
            var pm1 = getMainElementOfTabItem(tabItem1) as PanelMul;

            //перенумеруем zindex
            int ziStart = pm1.getInitialZindex();
            int c = 0;
            foreach (TabItem ti in tabCurr.Items)
            {
                var el = getMainElementOfTabItem(ti);
                if(!(el is PanelMul))
                {
                    continue;
                }
                var pm2 = el as PanelMul;
                if (pm2.TagName == pm1.TagName)
                {
                    pm2.ZIndex = (ziStart + c).ToString();
                    c++;
                }
            }
        }
        /// <summary>
        /// The header is the source tab's Tag, or "стр " when it has none, followed by the counter.
        /// Tag is copied to the new tab only when the source has one.
        /// </summary>
        private TabItem getTabItemNewFully(TabItem tabItem1,string countered)
        {
            int ixHeader = tab1.Items.IndexOf(tabItem1);
            var newti = createTabItemWithTemplate();

            string txtTag = "стр ";
            if (tabItem1.Tag != null) 
            {
                txtTag = tabItem1.Tag as string;
                newti.Tag = txtTag;
            }
            newti.Header = createTabHeaderPanel(txtTag + countered);

            
            
            return newti;
        }

        /// <summary>
        /// Recounts headers in tab1 and in every inner tab control.
        /// </summary>
        protected void updateTabsNumbers()
        {
            updateTabsNumbers(tab1);
            processInnerTabControls(t =>
            {
                updateTabsNumbers(t);
            });
        }
            private bool isTabControl1(TabItem ti)
        {
            var el = getMainElementOfTabItem(ti);
            return el is TabControl1;
        }

        /// <summary>
        /// For tab1 items that host a TabControl1, occurrences are counted per Tag. The first keeps
        /// the bare Tag and later ones get "(1)", "(2)" and so on. Each tab is then shown as active
        /// or inactive from its control's Excluded flag. Tag must be a non-null string, because it
        /// is used as a dictionary key.
        /// </summary>
        private void updateTabsInnerNumbers()
        {
            Dictionary<string, int> dict = new Dictionary<string, int>();
            foreach (TabItem ti in tab1.Items)
            {
                if(!isTabControl1(ti)) 
                {
                    continue;
                }
                
                string s= ti.Tag as string;
                if (dict.ContainsKey(s)) dict[s]++;
                else 
                {
                    dict.Add(s, 0);
                }
                string strHeader;
                if (dict[s] == 0) strHeader = "";
                else strHeader = getCounteredInBrackets(dict[s]);
                ti.Header =createTabHeaderPanel(( ti.Tag as string) + strHeader);
                var t1 = getMainElementOfTabItemAsTabControl1(ti);
                setActivityToTab(ti, t1.Excluded);
                
            }
        }

        /// <summary>
        /// Sections are counted per Id in order. Three sections with Id "P" and Tag "T" get the
        /// headers "T", "T(1)" and "T(2)", each followed by a space and HeaderAdd when that is set.
        /// Sections with a blank Id keep their header. Inner tab headers are also refreshed when
        /// tabCurr is not a TabControl1.
        /// </summary>
        protected void updateTabsNumbers(TabControl tabCurr)
        {
            if(!(tabCurr is WpfFormsLib.classes.fake.TabControl1)) updateTabsInnerNumbers();
            var dict = new Dictionary<string, int>();
            processRazdels(tabCurr, p =>
            {
                if (string.IsNullOrWhiteSpace(p.Id)) return;
                if (dict.ContainsKey(p.Id)) dict[p.Id]+=1;
                else dict.Add(p.Id, 0);
                var tabItem1 = getTabItemByElement(p);
                string txtTag = "стр ";
                if (tabItem1.Tag != null) 
                {
                    txtTag = tabItem1.Tag as string;
                }
                int x = dict[p.Id];
                string countered2 = "";
                if (x > 0)
                {
                    int x2 = dict[p.Id];
                    countered2 = getCounteredInBrackets(x2);
                }
                string s2 = p.HeaderAdd;
                if (!string.IsNullOrWhiteSpace(s2)) s2 = " " + s2;
                string finalTabHeader = txtTag + countered2 + s2;
                tabItem1.Header = createTabHeaderPanel(finalTabHeader);
                
                setActivityToTab(tabItem1, p.Excluded);
            });
        }

        /// <summary>
        /// The default adds nothing to the header.
        /// </summary>
        protected virtual string getExtraInfoForHeader(PanelMul p)
        { return ""; }

        /// <summary>
        /// Inserts an already built panNew as a new tab right after tabItem1, with its header
        /// counter taken before insertion. Unlike clonePageByScroll, this does not renumber
        /// z-indices, recount headers, apply the template or set tab order.
        /// </summary>
        protected TabItem getTabWithClonedPage(TabItem tabItem1, PanelMul panNew, PanelMul panelSource,bool gotoNew)
        {
            var tabCurr = tabItem1.Parent as TabControl;

            int ixHeader = tabCurr.Items.IndexOf(tabItem1);

            var newti = createTabItemWithTemplate();

            string txtTag = "стр ";
            if (tabItem1.Tag != null) 
            {
                txtTag = tabItem1.Tag as string;
                newti.Tag = txtTag;
            }
            string s = getCountered(panNew);
            newti.Header = createTabHeaderPanel(txtTag + s);

            var scroll2 = getScrollForNewTab();
            var grid1 = WpfFormsLib.classes.fake.TabControlFake.getGridForPage(panNew, this);
            scroll2.Content = grid1;
            newti.Content = scroll2;

            tabCurr.Items.Insert(ixHeader + 1, newti);
            newti.IsSelected = gotoNew;

            //!!!внутренняя филигрань с названиями табов закончена - теперь к новорожденному - содержимое с необходимыми клонированиями
            processAutoClone(panNew);

            setHandlers(panNew);
            afterPanelClone(panelSource, panNew);
            return newti;

        }

        /// <summary>
        /// Creates barcodes on both the source and the new panel; the returned counts are not used
        /// here.
        /// </summary>
        protected virtual void afterPanelClone(PanelMul panelOld,PanelMul panelNew)
        {
            int qBarOld = createBarcodes(panelOld);
            int qBarNew = createBarcodes(panelNew);
        }
        /// <summary>
        /// When the selected content is a ScrollViewer, the page is cloned in full and the method
        /// returns. Otherwise the selected tab item is taken to host a TabControl1, and that
        /// control is cloned.
        /// </summary>
        public void clonePage(TabControl tabCurr, bool full)
        {
            int ix = tabCurr.SelectedIndex;
            var cont1 = tabCurr.SelectedContent as ScrollViewer;
            if (cont1 != null)
            {
                clonePageByScroll(cont1, full, this.getCountered, true);
                return;
            }
            //in grid
            var grid1 = tabCurr.SelectedContent as Grid;

            if (engineLib.IsDevMode)
            {
            }
            //in tabcontrol1
            var ti = tabCurr.SelectedItem as TabItem;
            var tabNew = cloneTabControl1(ti, true);

            //при клонирование убедимся, что в InnerGrid не осталось excluded - то, что forExcluded
            tabNew.Excluded = true;
            tabNew.Excluded = false;


        }
        #endregion разделы с таблицами и табуляцией. Автоклонирование листов и переход на него

        /// <summary>
        /// Returns one tab control per node: the existing inner control whose first panel's tag
        /// matches the first node's name, followed by a clone of it for each further node. For
        /// example, three nodes give the original and two clones, and an empty list gives an empty
        /// result.
        /// </summary>
        protected List<TabControl1> getClonedTabControls(XmlNodeList listPril1)
        {
            List<TabControl1> res = new List<TabControl1>();

            if (listPril1.Count == 0) return res;


            TabControl1 tabFirst = getFirstInnerTabControlByTagName(listPril1[0].Name);
            res.Add(tabFirst);
            for (int i = 1; i < listPril1.Count; i++)
            {
                TabControl1 tabCnt = cloneTabControl1(tabFirst);
                res.Add(tabCnt);
           }

            return res;
        }

        /// <summary>
        /// The res == null check keeps the first match even if later inner tab controls share the
        /// tag; null is returned when none match.
        /// </summary>
        protected TabControl1 getFirstInnerTabControlByTagName(string tagName)
        {
            TabControl1 res = null;
            processInnerTabControls(t =>
            {
                if (res == null && t.PanelFirst.TagName == tagName)
                {
                    res = t;
                    
                }
            }
            );
            return res;
        }

        /// <summary>
        /// Clones the tab item holding tabOrig with full set to false, whereas clonePage passes
        /// true.
        /// </summary>
        protected TabControl1 cloneTabControl1(TabControl1 tabOrig)
        {
            var tabItem1 = getTabItemByElement(tabOrig);
            return cloneTabControl1(tabItem1, false);
        }
    }
}
