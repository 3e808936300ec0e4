using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using WpfFormsLib.classes;
using System.IO;
using System.Xml;
using System.Windows;
using CommonLib.util;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka;

namespace WpfFormsLib.forms
{
    public abstract partial class FormProcGeneric
    {
        public virtual void createRes1(Stream targetStream, bool isPreview)
        {
            try
            {
                sbResLog.Clear();
                // This collects tags as they are written. On failure, the catch block lists them
                // so the error message shows how far the output got.
                listPassedTags = new List<string>();

                // These passes must run before the writer opens. They prepare panel state and
                // references that the write loop reads.
                runThruPanels();
                beforeUploadActions();
                reloadRefsOfPanels();

                using (XmlTextWriter w = new XmlTextWriter(targetStream, getEncoding()))
                {
                    w.Formatting = Formatting.Indented;
                    w.Indentation = 5;
                    w.IndentChar = ' ';
                    w.WriteStartDocument();

                    writeProcInstru(w);
                    string rootTag = getRootTagName();



                    w.WriteStartElement(rootTag);



                    writeRootAttribs(w);

                    
                    beginInfo(w);




                    List<TabItem> tabs = getTabItems();
                    for (int i = 0; i < tabs.Count; i++)
                    {
                        FrameworkElement fe = getMainElementOfTabItem(tabs[i]);


                        if (fe is TabControl1)
                        {
                            TabControl1 tabCont = fe as TabControl1;

                            if (IsInnerTabMustBePassed(tabCont)) continue;


                            // Excluded tabs are left out of the report itself, but kept when
                            // saving to the database so they can be loaded again.
                            if (tabCont.Excluded && !IsDatabaseSaveLoad) continue;

                            if (tabCont.IsHasUnion)
                            {
                                // Only the run of tabs directly after this one is gathered. The
                                // run stops at the first tab with another union, or at one whose
                                // main element is not a TabControl1.
                                List<TabControl1> listRs = getTabsWithSameUnion(i, tabs, tabCont.Union);
                                // The current tab goes first so the output keeps the tabs in
                                // on-screen order.
                                listRs.Insert(0, tabCont);
                                List<TabControl1> listTab2 = listRs.Where(z => z.IsGoodToWrite()).ToList();

                                // The wrapping union element is written when at least one tab of
                                // the run has content, or when the union is required. A required
                                // union with no writable tabs still comes out as an empty element.
                                if (listTab2.Count > 0 || tabCont.Required)
                                {
                                    w.WriteStartElement(tabCont.Union);
                                    writeAtribsOfUnion(tabCont, w);
                                }


                                foreach (TabControl1 t1 in listTab2)
                                {
                                    t1.write(w, this, sbResLog);
                                }

                                if (listTab2.Count > 0 || tabCont.Required) w.WriteEndElement();

                                // The whole run was handled above, so the outer loop skips the
                                // following tabs of that run, whether or not they were written.
                                i += listRs.Count - 1;
                            }
                            else
                                tabCont.write(w, this, sbResLog);
                        }
                        else if (fe is PanelMul)
                        {
                            PanelMul pan1 = fe as PanelMul;
                            if (pan1.Excluded && !IsDatabaseSaveLoad) continue;


                            beforePanelWriting(w, pan1, pan1.Id);
                            processTags(w, pan1);
                            afterPanelWriting(w, pan1);
                        }
                        else continue;

                    }

                    endInfo(w);


                    // Extra data goes inside the root element, after endInfo, and only when saving
                    // to the database.
                    if (IsDatabaseSaveLoad)
                    {
                        w.WriteStartElement(EXTRA_TAG);
                        writeExtraInfo(w);
                        w.WriteEndElement();
                    }


                    // This closes the root element opened above. The number of start and end calls
                    // must match, or the XML is not well-formed.
                    w.WriteEndElement();
                    w.WriteEndDocument();
                    w.Flush();
                    w.Close();
                }
            }
            catch (Exception ex)
            {
                // The original exception is kept as the inner exception. The message only adds the
                // trail of tags that were passed.
                string s = string.Join("\r\n", listPassedTags.ToArray());
                s = "пройденые теги: " + s;
                throw new Exception(s, ex);
            }
        }


        virtual protected bool IsInnerTabMustBePassed(TabControl1 t1)
        {
            return false;
        }

        protected virtual void writeAtribsOfUnion(TabControl1 t1, XmlTextWriter w)
        {

        }

        /// <summary>
        /// берет табы которые идут после указанного с таким же юнион
        /// </summary>
        /// <param name="iStart"></param>
        /// <param name="listTabs"></param>
        /// <param name="uni"></param>
        /// <returns></returns>
        List<TabControl1> getTabsWithSameUnion(int iStart, List<TabItem> listTabs, string uni)
        {
            List<TabControl1> res = new List<TabControl1>();

            // If the tab is the last one, no tabs follow it, so an empty list is returned.
            if (iStart == listTabs.Count - 1) return res;

           
            for (int i = iStart + 1; i < listTabs.Count; i++)
            {
                FrameworkElement fe = getMainElementOfTabItem(listTabs[i]);

                // Returning here and breaking below both end the run. Only tabs that sit next to
                // each other are grouped.
                if (!(fe is TabControl1))
                    return res;

                if ((fe as TabControl1).IsHasUnion && (fe as TabControl1).Union == uni)
                {
                    res.Add(fe as TabControl1);
                }
                else
                {
                    break;
                }
            }
    

            return res;
        }



        protected virtual void afterPanelWriting(XmlTextWriter w, PanelMul pan1)
        {
        }

        protected virtual void beforePanelWriting(XmlTextWriter w, PanelMul pan1, string pan_id)
        {
        }



        public System.Xml.XmlNode getACstates(System.Xml.XmlDocument doc)
        {
            System.Xml.XmlNode res = doc.CreateElement("states");

            processAll<ICheckAttrib>(c =>
            {
                if (c.CanAC)
                {
                    CommonLib.XmlUtils.AddElementWithAttributes(doc, res, "item", new string[] { "ac", c.AC.ToString(), "id", (c as IElement).Id });
                }
            });

            return res;
        }

        public virtual FrameworkElement getElementToPutInNabivalka()
        {
            return getTabControl();
        }
        public TabControl getTabControl()
        {
            return tab1;
        }

        protected virtual void preprocessTab()
        {

        }

        /// <summary>
        /// Поиск панелей по условию Func(PanelMul,bool)
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        protected PanelMul[] findPanel(Func<PanelMul, bool> func)
        {
            return findPanel(tab1, func);
        }

        protected PanelMul[] findPanel(UIElement uiBase, Func<PanelMul, bool> func)
        {
            List<PanelMul> res = new List<PanelMul>();
            processElements(uiBase, ui =>
            {
                if (ui is PanelMul)
                {
                    PanelMul pnl = ui as PanelMul;
                    if (func(pnl)) res.Add(pnl);
                }
            });

            return res.ToArray();

        }


        protected PanelMul findFirstPanelMulById(string id)
        {
            return findFirstPanelMulById(tab1, id);
        }

        protected PanelMul findFirstPanelMulByIdFree(UIElement uiBase, string id)
        {
            PanelMul[] ar = findPanelMulById(uiBase, id, false);

            if (ar == null||ar.Length==0) return null;
            return ar[0];
        }


        protected PanelMul findFirstPanelMulById(UIElement uiBase, string id)
        {
            PanelMul[] pnl1 = findPanelMulById(uiBase, id);
            
            // This cannot be null or empty here. The lookup throws when no panel has this id, so
            // index 0 always exists.
            return  pnl1[0];
        }

        public PanelMul[] findPanelMulById(string id)
        {
            return findPanelMulById(tab1, id);
        }

        protected PanelMul[] findPanelMulById(UIElement uiBase, string id)
        {
            return findPanelMulById(uiBase, id, true);
        }

        protected PanelMul[] findPanelMulById(UIElement ui1, string id, bool cry)
        {
            // Ids are compared exactly, with ordinal equality. A panel with a null id matches only
            // when id is null.
            PanelMul[] pms = findPanel(ui1, (p) => p.Id==id);
            if (pms.Length == 0) 
            {
                if (cry)
                    throw new Exception("не найдено панелей по id: " + id);
                return null;
            }

            return pms;
        }

        protected PanelMul[] findPanelMulByIdStart(UIElement ui1, string id, bool cry)
        {
            // Panels with no id are skipped instead of throwing on StartsWith. An empty prefix
            // matches every panel that has an id.
            PanelMul[] pms = findPanel(ui1, (p) => p.Id==null?false : p.Id.StartsWith(id));
            if (pms.Length == 0)
            {
                if (cry)
                    throw new Exception("не найдено панелей по id: " + id);
                return null;
            }

            return pms;
        }


        protected PanelMul findOnePanelById(string id)
        {
            return findOnePanelById(tab1, id);
        }

        protected PanelMul findOnePanelById(UIElement ui1, string id)
        {
            PanelMul[] p_arr = findPanelMulById(ui1, id);
            if (p_arr.Length != 0)
                return p_arr[0];

            return null;
        }

        protected List<TabItem> getClonedTabs(FrameworkElement u, System.Xml.XmlNodeList listRazdel_2)
        { 
            TabItem ti2 = getTabItemByElement(u);

            PanelMul p_mul = u as PanelMul;
            // A panel that is not clonable always gets exactly one tab, no matter how many XML
            // nodes there are.
            if (p_mul!=null&&!p_mul.IsClonable)
            {
                var li = new List<TabItem>();
                li.Add(ti2);
                return li;
            }

            // A limit of 0 means no limit on the number of clones.
            return getClonedTabs(ti2, listRazdel_2, p_mul != null ? p_mul.MaxCount : 0);
            

            
        }

        protected List<TabItem> getClonedTabs(TabItem ti2, System.Xml.XmlNodeList listRazdel_2)
        {
            return getClonedTabs(ti2, listRazdel_2, 0);
        }

        protected List<TabItem> getClonedTabs(TabItem ti2, System.Xml.XmlNodeList listRazdel_2,int limit)
        {            

            List<TabItem> cloned_tabs = new List<TabItem>();
            cloned_tabs.Add(ti2);

            string nmf="";


            if (listRazdel_2.Count > 0)
                nmf = listRazdel_2[0].Name;

            string olf = "Узел {0} загружен в количестве {1} вместо {2}, из-за ограничения формата\r\n";
            // With a limit of 1, no clones are made. The load result records that 1 node was
            // loaded instead of the full count.
            if (limit == 1 && listRazdel_2.Count > 1)
            {
                xmlLoadResult += string.Format(olf, nmf, 1, listRazdel_2.Count);
                return cloned_tabs;
            }
            


            for (int i = 1; i < listRazdel_2.Count; i++)
            {
                TabItem ti3 = clonePageByTabItem(ti2, false, true);
                // Each clone is inserted at index 1, right after the original, so the original
                // stays first in the list.
                cloned_tabs.Insert(1, ti3);

                // The count includes the original. For example, with limit 3 and 5 nodes, two
                // clones are made, and the message reports 3 instead of 5.
                if (limit > 0 && cloned_tabs.Count == limit)
                {
                        xmlLoadResult +=
                            string.Format(olf, nmf, cloned_tabs.Count, listRazdel_2.Count);
                    break;
                }


            }
            return cloned_tabs;
        }

        public bool IsPanelTopLevel(PanelMul p)
        {
            // A panel counts as top-level only when its parent is a Grid that sits directly inside
            // a ScrollViewer.
            return p.Parent is Grid && (p.Parent as Grid).Parent is ScrollViewer;
        }


        public PanelMul[] findPanelMulByTagname1(UIElement uiBAse, string tagName)
        {
            return findPanelMulByTagname(uiBAse, tagName);
        }

        protected PanelMul[] findPanelMulByTagname(string tagName)
        {
            return findPanelMulByTagname(tab1, tagName);
        }

        protected void writeEachPassedPanel(PanelMul[]parr,System.Xml.XmlTextWriter w)
        {
            foreach (PanelMul p1 in parr)
            {
                writeOnePassedPanel(p1, w);
            }
        }


        protected virtual void writeOnePassedPanel(PanelMul pm1,System.Xml.XmlTextWriter w)
        {
            // Pass is cleared for the duration of processTags and then set to true. Afterwards the
            // panel is marked as passed, even if it was not passed before.
            pm1.Pass = false;
            processTags(w, pm1);
            pm1.Pass = true;
        }


        protected void writeEachPassedPanelById(string id, System.Xml.XmlTextWriter w)
        {
            PanelMul[] parr = findPanelMulById(id);
            writeEachPassedPanel(parr, w);
        }




        public PanelMul findFirstPanelMulByTagname1(UIElement uiBase, string tagName)
        {
            return findFirstPanelMulByTagname(uiBase, tagName);
        }

        protected PanelMul findFirstPanelMulByTagname(UIElement uiBase, string tagName)
        {
            PanelMul[] pm1 = findPanelMulByTagname(uiBase, tagName);
            if (pm1.Length != 0)
                return pm1[0];
            return null;
        }

        protected PanelMul[] findPanelMulByTagname(UIElement uiBase, string tagName)
        {
            PanelMul[] pms = findPanel(uiBase, p => p.TagName == tagName);

            return pms;
        }

        protected PanelMul[] findPanelMulByName(string name)
        {
            PanelMul[] pms = findPanel(p => p.Name == name);

            return pms;
        }


        /// <summary>
        /// Задание поля в форму, независимо от статуса АС.
        /// </summary>
        /// <param name="elemId"></param>
        /// <param name="val"></param>
        protected void setCustomValuesToFormAnyWay(string elemId,object val)
        {
            setCustomValuesToForm(tab1, elemId, val, true);
        }

        protected void setCustomValueFree(UIElement uiBase, string id, object val)
        {
            ITagableAttrib at = findAtribByIdFree(uiBase, id);
            if (at == null)
                return;

            if (at is TextBox1)
            {
                TextBox1 txt = at as TextBox1;
                // The text is set only while the box is auto-calculated. Ids that are not found
                // are ignored, and any element type other than TextBox1 throws.
                if (txt.AC)
                    txt.setText((string)val);
            }
                
            

            else throw new NotSupportedException();
        }

        protected void setCustomValuesToForm(string elemId, object val)
        {
            setCustomValuesToForm(tab1, elemId, val);
        }

        protected  void setCustomValuesToForm(UIElement ui, string elemId, object val)
        {

            setCustomValuesToForm(ui, elemId, val, true);
            
        }

        protected virtual void setFioPodpisanta()
        {
             

        }
        protected virtual string getPriznPodpFromForm()
        {
            FrameworkElement fe = getMainElementOfTabItemByIndex(0);
            string priznPodp = findAtribValueById(fe, ID_PR_PODP);
            return priznPodp;
        }

        protected virtual PODPISANT getPodpisantData()
        {
            string prPopd1 = getPriznPodpFromForm();
            // When no signer flag is set on the form, the value "1" is used, so the signer details
            // come from the filer's data.
            if (string.IsNullOrWhiteSpace(prPopd1)) prPopd1 = "1";



            PODPISANT pp2 = getPodpisantInfo(prPopd1);
            return pp2;
        }

        public PODPISANT getPodpisantInfoPublic()
        {
            PODPISANT pp2 = new PODPISANT();
            pp2.setFio("", "", "");

                if (!abn.isUP)
                {
                    pp2.dolgnost = abn.getDolgGendir();


                    string[] fios;
                    if (abn.isUl())
                    {
                        fios = abn.getFioGendir();
                    }
                    else
                    {
                        fios = new string[] { abn.Fam, abn.Ima, abn.Otch };
                    }

                    if (fios != null)
                    {
                        // getFioGendir must return at least three items: surname, given name and
                        // patronymic, in that order.
                        pp2.setFio(fios[0], fios[1], fios[2]);
                    }
                    pp2.doc = "";
                    pp2.org = "";

                }
                else
                {
                    if (abn.PredstIsUl)
                    {

                        pp2.setFio(abn.PredstFamUL, abn.PredstImaUL, abn.PredstOtchUL);
                        pp2.org = abn.PredstNaimOrg;
                    }
                    else
                    {
                        pp2.setFio(abn.PredstFam, abn.PredstIma, abn.PredstOtch);
                        pp2.org = "";
                    }

                    pp2.doc = abn.PredstNaimDoc;

                }

            return pp2;

        }

        protected PODPISANT getPodpisantInfo(string prPopd1)
        {
            PODPISANT pp2 = new PODPISANT();
            pp2.setFio("","","");

            // Any value other than "1", including unexpected ones, falls back to the
            // representative's details.
            if (prPopd1 == "1")
            {
                    string[] fios;
                    if (abn.isUl())
                    {
                        fios = abn.getFioGendir();

                        string dolg = abn.getDolgGendir();
                        pp2.dolgnost = dolg;
                    }
                    else
                    {
                        fios = new string[] { abn.Fam, abn.Ima, abn.Otch };
                    }
                    if (fios != null)
                    {
                        pp2.setFio(fios[0], fios[1], fios[2]);
                    }

                    pp2.doc = "";
                    pp2.org = "";

            }
            else
            {
                    if (abn.PredstIsUl)
                    {

                        pp2.setFio(abn.PredstFamUL, abn.PredstImaUL, abn.PredstOtchUL);
                        pp2.org = abn.PredstNaimOrg;
                    }
                    else
                    {
                        pp2.setFio(abn.PredstFam, abn.PredstIma, abn.PredstOtch);
                        pp2.org = "";
                    }

                    pp2.doc = abn.PredstNaimDoc;

            }
            


            


            return pp2;
        }


        /// <summary>
        /// Задает значение элементам с указанным id, с учетом их свойства AC
        /// </summary>
        protected void setCustomValuesToForm(string elemId, object val,bool writeIfNotAc)
        {
            setCustomValuesToForm(tab1, elemId, val, writeIfNotAc);
        }
        protected void setCustomValuesToForm(UIElement ui, string elemId, object val, bool writeIfNotAc)
        {
            IElement[] elms = findElementsById(ui, new string[] { elemId });
            for (int i = 0; i < elms.Length; i++)
            {
                setCustomToConcrete(elms[i] as FrameworkElement, val, writeIfNotAc);
            }
        }

        protected virtual string getValToSetCustom(object o)
        {
            if(o is double)
                return getStringFromDouble((double)o);

            // A null value throws here. Doubles go through getStringFromDouble so they use the
            // form's number format.
            return o.ToString();
        }

        protected virtual string processAtrValueBeforeSet(ITagableAttrib a,string s,object o)
        {
            return s;
        }

        public bool IsCalcing
        {
            get;
            set;
        }

        protected void setCustomToConcrete(FrameworkElement fe, object valo)
        {

            setCustomToConcrete(fe, valo, true);
            
        }

        

        protected void setCustomToConcrete(FrameworkElement fe, object valo,bool writeIfNotAc)
        {
            if (!(fe is ITagableAttrib)) return;
            string val = getValToSetCustom(valo);

            val = processAtrValueBeforeSet(fe as ITagableAttrib, val, valo);

            if (fe is TextBox1)
            {
                bool doWrite = true;
                TextBox1 tb1 = fe as TextBox1;
                // For boxes that support auto-calculation: during calculation, a box with
                // auto-calc turned off keeps the user's value. Outside calculation, it is always
                // written. writeIfNotAc applies only to boxes that cannot auto-calculate.
                if (tb1.CanAC)
                {

                    if (!IsCalcing)
                    {
                        if(!tb1.AC)
                        doWrite = true;
                    }
                    else
                    {
                        if (!tb1.AC)
                        doWrite = false;
                    }
                }
                else
                {
                    doWrite = writeIfNotAc;
                }

                if (doWrite) tb1.Text = val;
            }
            else if (fe is TextBlock)
            {
                (fe as TextBlock).Text = val;
            }
            else if (fe is DatePicker1)
            {
                (fe as DatePicker1).setCustomValue(val);
            }
            else throw new Exception(string.Format("Неизвестный тип [{0}] для задания значения [{1}]",
                fe.GetType().Name,
                val));


            // This runs after the value is set. A matching tag loses its auto-calc flag so later
            // calculations do not overwrite it. It is skipped while loading from the database.
            if (!IsDatabaseSaveLoad && fe is ICheckAttrib && (fe as ICheckAttrib).AC)
            {
                if (listTagsToClearAC.Contains((fe as ITagableAttrib).TagName))
                {
                    (fe as ICheckAttrib).AC = false;
                }
            }

        }

        protected DatePicker1 findDatePickerById(string id)
        {
            return findDatePickerById(tab1, id);
        }

        protected DatePicker1 findDatePickerById(UIElement uiBAse, string id)
        {
            DatePicker1 ac = findFirstElementById<DatePicker1>(uiBAse, id);
            return ac;
        }



        public IEditableAtrib findAtribByIdFreeExt(UIElement uiBAse, string id)
        {
            var it1 = findElementsById<IEditableAtrib>(uiBAse, id);
            if (it1.Count == 0) return null;
            return it1[0];
        }

        public List<TextBox1> findTextBoxesByTagname(UIElement uiBAse, string tag1)
        {
            List<TextBox1> tl = new List<TextBox1>();

            processElements(uiBAse, u =>
            {
                if (u is TextBox1 && (u as TextBox1).TagName == tag1)
                {
                    tl.Add(u as TextBox1);
                }
            });

            return tl;
        }

        public TextBox1 findTextBoxByIdFree(UIElement uiBAse, string id)
        {
            var np1 = findElementsById<TextBox1>(uiBAse, id);
            if (np1.Count == 0) return null;
            return np1[0];
        }



        protected TextBox1 findTextBoxById(UIElement uiBAse, string id)
        {
            TextBox1 tb = findFirstElementById<TextBox1>(uiBAse, id);
            return tb;
        }

        protected TextBlock1 findTextBlockById(string id)
        {
            return findTextBlockById(tab1, id);
        }

        protected TextBlock1 findTextBlockByIdFree(UIElement uiBAse, string id)
        {
            IElement[] ie = findElementsById(uiBAse, new string[] { id });
            if (ie.Length == 0) return null;

            IElement[] ar2 = ie.Where(a => a is TextBlock1).ToArray();
            if (ar2.Length == 0) return null;


            return ar2[0] as TextBlock1;
        }

        protected TextBlock1 findTextBlockById(UIElement uiBAse, string id)
        {
            TextBlock1 tb = findFirstElementById<TextBlock1>(uiBAse, id);
            return tb;
        }

        protected TextBox1 findTextBoxById(string id)
        {
            return findTextBoxById(tab1, id);
        }

        protected void setTextTo()
        {
        }


        protected void processAllElemsWithId<T>(UIElement uiBase,string id,Action<T> act)
        {
            IElement[] ielems = findElementsById(uiBase, new string[] { id });
            foreach (IElement e in ielems)
            {
                act((T)(object)e);
            }
        }
        protected PanelMul getPanelByTabitem(TabItem ti)
        {
            FrameworkElement fe=getMainElementOfTabItem(ti);
            if (fe is PanelMul)
                return fe as PanelMul;
            else throw new Exception(string.Format("Контентом {0} должен быть {1}, а не {2}!",
                typeof(ScrollViewer).Name,
                typeof(PanelMul).Name,
                fe.GetType().Name));
        }

        protected string findValueById(string id)
        {
            return findValueById(tab1, id);
        }

        protected string findValueById(UIElement uiBase, string id)
        {
            IElement ie = findFirstElementById(uiBase, id);
            // A missing element gives an empty string here, instead of the exception that
            // findFirstElementById would throw.
            if (ie == null) return "";
            ITagableAttrib ta = ie as ITagableAttrib;
            return ta.getText();
        }
        protected T findFirstElementById<T>(string id)
        {
            IElement ie = findFirstElementById(tab1, id);
            return (T)(object)ie;
        }
        protected T findFirstElementById<T>(UIElement uiBase, string id)
        {
            IElement ie= findFirstElementById(uiBase,id);
            return (T)(object) ie;
        }
        protected IElement findFirstElementById(string id)
        {
            return findFirstElementById(tab1, id);
        }
        protected IElement findFirstElementById(UIElement ui_base, string id)
        {


            IElement[] ie = findElementsById(ui_base, new string[] { id });
            if (ie.Length == 0)
            {
                throw new Exception("не найден на форме элемент по id [" + id + "]");
            }

            return ie[0];

        }

        protected double? getDoubleOrNullById(UIElement uiBase, string id)
        {
            string s = findValueById(uiBase, id);
            return CommonUtils.getDoubleOrNull(s);
        }

        protected double getDoubleById(string id, bool zeroInsteadException = false)
        {
            return getDoubleById(id, tab1, zeroInsteadException);
        }
        protected double getDoubleById(string id, UIElement uiBase, bool zeroInsteadException = false)
        {
            string s = findValueById(uiBase, id);

            double res = getDouble(s, zeroInsteadException);

            return res;
        }

        public static double getDoubleOrZero(string s)
        {
            return getDouble(s, true);
        }

        protected static double getDouble(string s, bool zeroInsteadException = false)
        {
            return CommonLib.util.CommonUtils.getDouble(s, zeroInsteadException);
        }


        protected double findAtribValueById_dbl(UIElement ui, string id)
        {
            string val = findAtribValueById(ui, id);
            // An empty field counts as 0, but text that is not empty and not a number still
            // throws.
            if (string.IsNullOrWhiteSpace(val)) val = "0";
            double qw = getDouble(val,false);
            return qw;
        }

        protected string findAtribValueById(string id)
        {
            return findAtribValueById(tab1, id);
        }

        protected string findAtribValueById(UIElement ui,string id)
        {
            ITagableAttrib tag = findAtribById(ui, id);

            return tag.getText();
        }


        protected ITagableAttrib findAtribById(string id)
        {
            return findAtribById(tab1, id);
        }
        protected ITagableAttrib findAtribById(UIElement uiBase, string id)
        {
            return findAtribById(uiBase, id,false);
        }

        protected ITagableAttrib findAtribByIdFree(UIElement uiBase, string id)
        {
            return  findAtribById(uiBase, id,true);
        }


        protected ITagableAttrib findAtribById(UIElement uiBase, string id, bool silent)
        {
            IElement[] ar = findElementsById(uiBase, new string[] { id });
            if (ar.Length != 0)
            {
                ITagableAttrib ta = ar[0] as ITagableAttrib;
                return ta;
            }

            if (silent) return null;
            else throw new Exception("Не найден на форме атрибут по id=" + id);
        }


        protected double sumElemsInArrayFree(UIElement uiBase, string[] id_arr)
        {
            List<IElement> tel = new List<IElement>();
            foreach (string s in id_arr)
            {
                TextBox1 tb1 = findTextBoxByIdFree(uiBase, s);
                if (tb1 != null) tel.Add(tb1);
            }
            var arr = tel.ToArray();
            return sumElemsInArray(arr);
        }





        protected double sumElemsInArray(UIElement uiBase, string[] id_arr)
        {
            List<IElement> tel = new List<IElement>();
            foreach (string s in id_arr)
            {
                IElement t1 =  findFirstElementById(uiBase, s);
                tel.Add(t1);
            }
            
            return sumElemsInArray(tel.ToArray());
        }

        /// <summary>
        /// Разделяет слово по спец. символам на слова, суммирует их, вставляет в указанный id, можно без пробельный симовлов, можно и с ними
        /// </summary>
        /// <param name="id"></param>
        /// <param name="s"></param>
        protected void sumElemsAndAddToIdOneString(string id, string s)
        {
            sumElemsAndAddToIdOneString(tab1, id, s);
        }

        protected virtual void sumElemsAndAddToIdOneString(UIElement uiBase, string id, string s)
        {
            id = id.Trim ();
            // Both commas and spaces separate ids. Empty pieces from repeated separators are
            // dropped.
            string[] ar = s.Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] ar2 = ar.
                Select(ss => ss.Trim()).ToArray();

            sumElemsAndAddToId(uiBase, id, ar2);
        }

        protected void sumElemsAndAddToId(string id, params string[] arr)
        {
            sumElemsAndAddToId(tab1, id, arr);
             
        }
        protected void sumElemsAndAddToId(UIElement uiBase, string id, params string[] arr)
        {
            double res = sumElemsWithId(uiBase, arr);
            // NaN means no element had a numeric value. In that case the target keeps its current
            // text instead of being set to 0.
            if (double.IsNaN(res))
                return;

            // The string already passes through getStringFromDouble once. getValToSetCustom then
            // returns it as it is, since it is not a double.
            setCustomValuesToForm(uiBase, id, getStringFromDouble(res));
            
        }

        protected double sumElemsWithId(params string[] arr)
        {
            return sumElemsWithId(tab1, arr);
        }

        protected double sumElemsWithId(UIElement uiBase, params string[] arr)
        {
            IElement[] elems = findElementsById(uiBase, arr);
            
            return sumElemsInArray(elems);

        }

        protected double[] getArrDouble(IElement[] elems)
        {
            List<double> ls = new List<double>();
            // Every element must implement ITagableAttrib, or the cast in this foreach throws.
            // Blank and unparsable values are skipped.
            foreach (ITagableAttrib it1 in elems)
            {
                string val = it1.getText();
                if (string.IsNullOrWhiteSpace(val))
                {
                    continue;
                }

                double val_d;
                double? val_dn = CommonUtils.getDoubleOrNull(val);
                if (val_dn!=null)
                {
                    val_d=(double)val_dn;
                    ls.Add(val_d);
                }
            }

            return ls.ToArray();
        }

        

        protected double sumElemsInArray(IElement[] elems)
        {
            // The sum starts as NaN so that "no values" can be told apart from a real total of 0.
            // It becomes 0 only when the first value arrives.
            double val = double.NaN;
            double[] arr = getArrDouble(elems);

            foreach (double val_d in arr)
            {

                if (double.IsNaN(val)) val = 0;
                val += val_d;
            }
            return val;
        }




        protected IElement[] findElementsByIdOneString(string s)
        {
            // There is no RemoveEmptyEntries here, so ", " produces an empty id between the two
            // separators.
            string[] ar = s.Split(" ,".ToCharArray());
            return findElementsById(ar);
        }

        protected IElement[] findElementsById(params string[] id)
        {
            return findElementsById(tab1, id);
        }



        protected List<T> getListOfType<T>(Func<T, bool> fun)
        {
            List<T> aa = new List<T>();

            processAll<T>(u =>
            {
                if (fun(u))
                {
                    aa.Add(u);
                }
            });

            return aa;
        }


        protected void processAll<T>(Action<T> fun)
        {
            processAll<T>(tab1, fun);
        }

        /// <summary>
        ///  Выполняет для всех эл-ов из всего дерева контролов, приводимым к Т. базируясь из указанного базового
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fun"></param>
        protected void processAll<T>(UIElement uiBase ,Action<T> fun)
        {

            
            processElements(uiBase, u =>
            {

                if (u is T)
                {
                    // The cast through object lets T be an interface that is not tied to
                    // UIElement. It is safe because of the type check above.
                    fun((T)(object)u);
                }
            });
        }

    }
}
