/*
 * Wires up and maintains the reference-related behaviour of the generic form. It walks the visual
 * tree with processElements, processPanels or processRazdelsAll to attach handlers, templates and
 * restriction rules to text boxes and date pickers, and fills required reference fields with their
 * first value. It also reloads abonent classifiers and links attributes and panels to each other
 * through their Ref and NameRef values. Panels are numbered through Guid1, and their initial XAML
 * is saved to and restored from the shared map under those numbers. Nearly every method relies on
 * tab1 already holding the loaded pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using CommonWpfLib.utils;
using System.Xml;
using System.Windows.Input;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.IO;
using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;
using System.Windows.Media;
using WpfFormsLib.classes.fake.boxes;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.nabivalka.dirs;
using WpfFormsLib.classes.nabivalka.abn;
using WpfFormsEditor.classes;
using WpfFormsLib.uc;
namespace WpfFormsLib.forms
{
    public abstract partial class FormProcGeneric
    {
        #region REFERENCES
        #region calc fio
        /// <summary>
        /// Walks every element under tab1 and empties each TextBox1 whose isNeedToBeClearAtCalc
        /// returns true; all other elements and text boxes are left untouched.
        /// </summary>
        public void clearCalcedFields()
        {
            
            processElements(tab1,(u) =>
            {
                if (u is TextBox1)
                {
                    TextBox1 tb1 = u as TextBox1;
                    bool cmp = tb1.isNeedToBeClearAtCalc();
                    // The return only leaves the lambda, so processing moves on to the next
                    // element.
                    if (!cmp) return;
                    tb1.setText("");
                    
                }
            });

            

        }
        #endregion

        #region classif
        public void setAbonentInfoOnForm()
        {
           
            // Public entry point that defers to the virtual setAbonentInfo, so derived forms can
            // extend what is written without changing callers.
            setAbonentInfo();
            
        }

        /// <summary>
        /// The base behaviour only sets the signer field; overrides that add more should still call
        /// this or set that field themselves.
        /// </summary>
        protected virtual void setAbonentInfo()
        {
            
            setPriznPodpAuto();
        }

        
        /// <summary>
        /// Writes "2" into the field named by ID_PR_PODP when abn.isUP is true and "1" otherwise,
        /// so abn must already be loaded when this runs.
        /// </summary>
        protected virtual void setPriznPodpAuto()
        {

            string v = abn.isUP ? "2" : "1";
            setCustomValuesToForm(ID_PR_PODP, v);
        }

        /// <summary>
        /// Field id shared by setPriznPodpAuto and afterRefPressed; overriding it moves both the
        /// automatic value and the setFioPodpisanta trigger to another field.
        /// </summary>
        protected virtual string ID_PR_PODP
        {
            get { return "ПрПодп"; }
        }
        #endregion

        #region tree
        
        /// <summary>
        /// Runs act only on panels whose IsClonable is true and skips the rest.
        /// </summary>
        private void processPanelsClonable(Action<PanelMul> act)
        { 
        
            processPanels((p) =>
                {
                    if (p.IsClonable)
                    {
                        act(p);
                    }
                }
            );
        
        }
        /// <summary>
        /// Builds an XML tree of clonable panels and passes its text to engineLib.tell. Any
        /// exception is handed to engineLib.runEx and not rethrown.
        /// </summary>
        public void runCreateTree()
        { 
            try
            {

                List<List<PanelMul>> listFullPaths = new List<List<PanelMul>>();
                // IndexInParent is assigned for every clonable panel in a separate pass, before
                // any path is built, so that all panels on a path are numbered when IndexFull is
                // read below.
                processPanelsClonable((p) =>{
                    p.IndexInParent = engineLib.getIndexInParentPanel(p);
                });

                // Each path holds the panel itself plus only those ancestors that are clonable
                // PanelMul instances. Non-clonable ancestors are dropped from the path.
                processPanelsClonable((p) =>
                {
                    List<object> os = CommonHelper.getParentalsChain(p, false);
                    List<PanelMul> lp = new List<PanelMul>();
                    lp.Add(p);
                    
                    for (int i = 0; i < os.Count; i++)
                    {
                        if (os[i] is PanelMul && (os[i] as PanelMul).IsClonable)
                        {
                            lp.Add(os[i] as PanelMul);
                        }
                    }
                    // Reversing the chain puts the outermost clonable panel first, so the XML
                    // below nests from the root toward the panel.
                    lp.Reverse();
                    listFullPaths.Add(lp);
                });

                List<string> listPaths = new List<string>();
                foreach (List<PanelMul> lp0 in listFullPaths)
                {
                    string[] s1 = lp0.Select(a => a.IndexFull).ToArray();
                    string s2 = string.Join("/", s1);
                    listPaths.Add(s2);
                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<page></page>");
                XmlNode currNode = doc.DocumentElement;
                // Each path is merged into the document from the page root. An existing panel
                // child with the same name is reused and a missing one is created. For example,
                // the paths [1] and [1, 1_2] give one panel named 1 with a single child named 1_2,
                // not two top-level panels.
                for (int i = 0; i < listFullPaths.Count; i++)
                {
                    List<PanelMul> lp = listFullPaths[i];
                    for (int j = 0; j < lp.Count; j++)
                    {
                        string s1 = string.Format("panel[@name='{0}']", lp[j].IndexFull);
                        XmlNode query = currNode.SelectSingleNode(s1);
                        if (query == null)
                        {
                            query = getElemWithName(doc, lp[j].IndexFull);
                            currNode.AppendChild(query);
                        }
                        
                        currNode = query;
                    }
                    // Resets to the root so the next path starts again from the page element.
                    currNode = doc.DocumentElement;
                }
                
                
                MemoryStream strm = new MemoryStream();
                doc.Save(strm);
                byte[] buff = strm.ToArray();
                // The saved bytes are turned back into text with code page 1251 before being
                // shown.
                string s = Encoding.GetEncoding(1251).GetString(buff);
                engineLib.tell(s);
            }
            catch (Exception exc)
            {
                engineLib.runEx(exc);
            }


            
        }

        /// <summary>
        /// Creates an unattached panel element whose name attribute is s; the caller is responsible
        /// for appending it.
        /// </summary>
        private XmlElement getElemWithName(XmlDocument doc, string s)
        {
            XmlElement e = doc.CreateElement("panel");
            XmlAttribute a = doc.CreateAttribute("name");


            a.Value = s;
            e.Attributes.Append(a);
            return e;
        }
        #endregion


        /// <summary>
        /// Only records the main element of the first tab as pageFirst.
        /// setFirstTextBoxesRefsToOneRazdel uses that value to decide which required fields are
        /// always filled.
        /// </summary>
        protected virtual void loadReferences()
        { 
            pageFirst = getMainElementOfTabItemByIndex(0);

        }

        /// <summary>
        /// For each classifier name read from the tabs, stores abn's list under the name with "abn"
        /// appended (for example "X" becomes "Xabn"), adding or replacing the map entry, then calls
        /// addExplaIfNeeded for the same key.
        /// </summary>
        public void reloadAbnClassifs()
        {
            List<string> lsCl = getClassifsFromTabs();
            foreach (string s in lsCl)
            {
                string s1 = abn.getClassifList(s);
                string key = s + "abn";
                addRefToMapOrUpdate(key, s1);
                addExplaIfNeeded(key, s);
            }
        }

        /// <summary>
        /// Opens a WinOrganiz only to read the classifier names. The finally block closes it on
        /// success and on failure. Any error is rethrown as a new Exception whose message carries
        /// the full text of the original.
        /// </summary>
        public List<string> getClassifsFromTabs()
        {
            WinOrganiz wo = null;
            try
            {
                wo = new WinOrganiz();
                List<string> lsCl = wo.getClassifsFromTabs();
                return lsCl;
            }
            catch (Exception exc)
            {
                throw new Exception("Не удалось прочитать классификаторы с вкладок: "+ exc.ToString() );
            }
            finally
            {
                if (wo != null) wo.Close();


            }
        
        
        }
        protected virtual void setHints(Dictionary<string, string> map)
        {

        }



        #endregion
        #region init reference on form
        /// <summary>
        /// Fills a TextBox1 with its first reference value only if it has a RefText and is
        /// Required. It must also sit either on the first page or in a section accepted by
        /// isTextBoxOnRequireRazdel.
        /// </summary>
        private void setFirstTextBoxesRefsToOneRazdel(FrameworkElement f)
        {
            processElements(f, (u) =>
            {
                if (u is TextBox1)
                {
                    TextBox1 tb1 = u as TextBox1;
                    if (!string.IsNullOrWhiteSpace(tb1.RefText))
                    {
                        if (tb1.Required)
                        {
                            if (f == pageFirst || isTextBoxOnRequireRazdel(tb1))
                            {
                                bool b1 = tb1.setFirstRefValue(true);
                                // afterRefPressed runs only when setFirstRefValue reports success,
                                // the box is not empty afterwards, and the reference has at least
                                // one line. The old value passed is "", so any non-empty text
                                // counts as a change and raises OnTextChanging.
                                if (b1 && !tb1.IsEmpty)
                                {
                                    string[] lines = PanelReference.getLinesByRefName(tb1.RefText);
                                    if (lines != null &&  lines.Length > 0)
                                    {
                                        Button btn = tb1.getRefButt();
                                        afterRefPressed(tb1, btn, tb1.Text, "", lines);

                                        
                                    }
                                    

                                }
                            }
                            
                        }
                    }
                }
            });
            
        }


        /// <summary>
        /// Collects PanelMul ancestors in the order getAncestors returns them and stops at the
        /// first TabItem. With no panel the box counts as required. With exactly one panel it
        /// counts only if that panel is not IsInitiallyExcluded. With two or more panels it never
        /// counts.
        /// </summary>
        private bool isTextBoxOnRequireRazdel(TextBox1 t)
        {
            List<System.Windows.DependencyObject> nest = CommonHelper.getAncestors(t);
            List<FrameworkElement> list1 = new List<FrameworkElement>();
            foreach (System.Windows.DependencyObject o in nest)
            {
                if (o is PanelMul) list1.Add(o as FrameworkElement);
                if (o is TabItem)
                {
                    break;
                }
            
            
            }
            if (list1.Count == 0) return true;
            else if (list1.Count == 1)
            {
                PanelMul p = list1[0] as PanelMul;
                return !p.IsInitiallyExcluded;
            }
            return false;
            
        }



        /// <summary>
        /// Fills first reference values across all sections. Excluded PanelMul and TabControl1
        /// sections are skipped entirely. A TabControl1 is handled panel by panel through
        /// getPanels(true), and any other section is handled as a whole.
        /// </summary>
        public virtual void setFirstTextBoxesRefs()
        {
            log("ставим текстбоксам автоматически первое значение из рефов...");
            processRazdelsAll((f) =>
            {
                if (f is PanelMul && (f as PanelMul).Excluded || f is TabControl1 && (f as TabControl1).Excluded)
                {

                }
                else if (f is TabControl1)
                {
                    List<PanelMul> lp = (f as TabControl1).getPanels(true);
                    for (int i = 0; i < lp.Count; i++)
                    {
                        setFirstTextBoxesRefsToOneRazdel(lp[i]);
                    
                    }
                }
                else setFirstTextBoxesRefsToOneRazdel(f);
            });
            log("закончили автоматически ставить из рефов.");

        }
        #endregion
        /// <summary>
        /// Exposes the form's stored fi object without copying it.
        /// </summary>
        public WpfFormsLib.classes.FormInfo FormInfo
        {
            get { return fi; }
        }



        

        protected virtual void setBorderSpecialProps(Border b, string tag)
        { 
        
        }

        /// <summary>
        /// Encodes code as an EAN-8 barcode bitmap and converts it into a WPF BitmapSource.
        /// </summary>
        BitmapSource getBitmapSource(string code)
        {

            BarcodeEAN8 be = new BarcodeEAN8();
            System.Drawing.Bitmap img = be.Encode(code);

            BitmapSource bs = CommonHelper.CreateBitmapSourceFromBitmap(img);

            return bs;
        }


        /// <summary>
        /// Returns false only when refText starts with "custom:". Null, blank and every other text
        /// return true; for example "custom:abc" gives false and "abc" gives true.
        /// </summary>
        public virtual bool IsDeclineRefText(string refText)
        {
            if (string.IsNullOrWhiteSpace(refText)) return true;
            else
            {
                if (refText.StartsWith("custom:")) return false;
            }
            return true;
        }
        /// <summary>
        /// Base version reads lines straight from PanelReference by name; derived forms may
        /// override it to supply lines some other way.
        /// </summary>
        public virtual string[] getRefLines(string refText)
        {
            string[] ls = PanelReference.getLinesByRefName(refText);
            return ls;
        }


        /// <summary>
        /// Builds a scrollable flow document from marked-up text by wrapping it in a XAML Paragraph
        /// and parsing it with XamlReader. For example "a[b]b[/b]\r\nc" becomes
        /// "a&lt;Bold&gt;b&lt;/Bold&gt;&lt;LineBreak /&gt;c". The text is inserted into the XAML
        /// unescaped, so it must already be valid XAML content.
        /// </summary>
        private UIElement getFlowDoc(string s1)
        {
            FlowDocument fd1 = new FlowDocument();

            StringBuilder sb = new StringBuilder();
            // xml:space preserve keeps runs of spaces in the text instead of collapsing them when
            // the XAML is parsed.
            sb.Append(" <Paragraph FontSize='12' FontFamily='Arial' xml:space=\"preserve\" \r\n" +
            "            xmlns = \"http://schemas.microsoft.com/winfx/2006/xaml/presentation\" ><Span>");
            s1 = s1.Replace("[b]", "<Bold>");
            s1 = s1.Replace("[/b]", "</Bold>");
            s1 = s1.Replace("\r\n", "<LineBreak />");
            sb.Append(s1);
            sb.Append("</Span></Paragraph>");
            byte[] contentAsBytes1 = Encoding.UTF8.GetBytes(sb.ToString());
            MemoryStream ms1 = new MemoryStream(contentAsBytes1);
            Paragraph p1 = XamlReader.Load(ms1) as Paragraph;
            fd1.Blocks.Add(p1);
            FlowDocumentScrollViewer fsv = new FlowDocumentScrollViewer();
            fsv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            fsv.Document = fd1;
            return fsv;



        }



        /// <summary>
        /// Visits every element under uiTarget and applies each matching setup. The checks are
        /// separate ifs, so an element of several matching types receives all of them.
        /// setReferenceButton is called for every element, matching or not.
        /// </summary>
        public virtual void setHandlers(UIElement uiTarget)
        {


            processElements(uiTarget, (ui) =>
            {

                if (ui is TabControl1)
                {
                    TabControl1 t1 = ui as TabControl1;
                    t1.setProc(this);
                }
                if (ui is PanelMul)
                {
                    PanelMul p = ui as PanelMul;
                    p.afterSetChild();
                    p.verboseIfNeeded(); 
                }
                if (ui is HelperFake1)
                {
                    HelperFake1 h1 = ui as HelperFake1;
                    string s2 = getHintTextById(h1);

                    h1.setPopup(s2);
                }
                
                // Only a Border with a string Tag is passed on; a null Tag or a Tag of any other
                // type skips the hook.
                if (ui is Border && (ui as Border).Tag != null && (ui as Border).Tag is string)
                {
                    setBorderSpecialProps(ui as Border, (ui as Border).Tag as string);
                }
                if (ui is TextBox1)
                {
                    setHandlersTextBox(ui as TextBox1);
                }
                if (ui is DatePicker1)
                {
                    DatePicker1 dp = ui as DatePicker1;
                    setHandlerDatePicker(dp);
                }

                engineLib.setReferenceButton(ui, afterRefPressed);
            });


        }

        /// <summary>
        /// Prepares one TextBox1: template, restrictions and events, then its autocomplete
        /// settings. FileName1 boxes get the RefTempl11 template and others get TextBoxTemplateExt,
        /// but a template is assigned only when Ht is null.
        /// </summary>
        protected void setHandlersTextBox(TextBox1 t)
        {
            ControlTemplate ctUsual;
            
            if (t is FileName1)
            {
                ctUsual = engineLib.getResource("RefTempl11") as ControlTemplate;
            }
            else ctUsual = engineLib.dicCommon["TextBoxTemplateExt"] as ControlTemplate;
            
            if (t.Ht == null) t.Template = ctUsual;

            setTextBoxInit(t);
            // A box that is not AC but has a non-empty decimal or integer base gets CalcMember
            // "1".
            if (!t.AC)
            {
                if (t.IsNonEmptyDecimalOrIntegerBase)
                {
                    t.CalcMember = "1";
                }
            }

            // The automatic OKTMO reference is redirected to the abonent OKTMO reference with
            // autocomplete turned off. The context menu is rebuilt after CanAC changes.
            if (t.RefText == REF_OKTMO_REF_AUTO)
            {
                t.RefText = REF_OKTMO_ABN;
                t.CanAC = false;
                t.createContextMenu();
            }


           
           // Autocomplete settings below are skipped completely for generic_rosstat forms.
           if (!(this is  generic_rosstat))
            {
                if (!string.IsNullOrWhiteSpace(t.RefText))
                {
                    Button rbtn = t.getRefButt();

                    
                        bool isUsual = isUsualAcBehavior(t);
                        // IsAlwaysAC forces CanAC off and marks the box as unusual, which also
                        // skips the reference-button rules below.
                        if (t.IsAlwaysAC)
                        {
                            t.CanAC = false;
                            t.createContextMenu();
                            isUsual = false;

                        }
                        // The local-list rule and the KBK rule run in that order, so a box whose
                        // RefText is the automatic KBK reference ends with CanAC false even if
                        // that name is also in listNamesLocal.
                        if (rbtn != null && isUsual)
                        {
                            if (engineLib.listNamesLocal.Contains(t.RefText))
                            {
                                t.CanAC = true;
                                t.createContextMenu();
                            }
                            if (t.RefText == REF_KBK_REF_AUTO)
                            {
                                t.CanAC = false;
                                t.createContextMenu();
                            }
                           
                            
                        }
                     
      
                }
     
            }

        }

        /// <summary>
        /// Hook for derived forms to take a box out of the standard autocomplete rules in
        /// setHandlersTextBox; the base version keeps all boxes in.
        /// </summary>
        protected virtual bool isUsualAcBehavior(TextBox1 t)
        {
            return true;
        }

        /// <summary>
        /// Removes the picker from inner Tab navigation, routes date changes to cb_SelectionChanged
        /// and applies the form's date format. Each call adds another handler, so calling it twice
        /// for one picker raises the change twice.
        /// </summary>
        protected virtual void setHandlerDatePicker(DatePicker1 datePicker1)
        {
            KeyboardNavigation.SetTabNavigation(datePicker1, KeyboardNavigationMode.None);
            datePicker1.SelectedDateChanged += new EventHandler<SelectionChangedEventArgs>(cb_SelectionChanged);
            datePicker1.formatDate = getDateFormat();
            
        }

		protected virtual void correctRestrIfNeeded(TextBox1 tb1)
		{
		}
		/// <summary>
		/// Treats restr as "#" plus a key into mapRestricts, so restr must not be null or empty.
		/// Returns false when the key is missing and leaves restr unchanged. Otherwise restr is
		/// replaced by the mapped rule. Any text after REG_EXP_DESCRIPTION is trimmed into
		/// regExpInfo and cut from restr; for example "^\d+$REG_EXP_DESCRIPTION digits" gives restr
		/// "^\d+$" and regExpInfo "digits".
		/// </summary>
		public bool restrDecoded(IEditableAtrib tb1)
        {
            
            string s = tb1.restr.Substring(1);
            if (!mapRestricts.ContainsKey(s)) return false;
            string s2 = mapRestricts[s];
            tb1.restr = s2;
            if (s2.Contains("REG_EXP_DESCRIPTION"))
            {
                int i1 = s2.IndexOf("REG_EXP_DESCRIPTION");
                string s3 = s2.Substring(i1 + "REG_EXP_DESCRIPTION".Length);
                tb1.regExpInfo = s3.Trim();
                s2 = s2.Substring(0, i1);
                tb1.restr = s2;
            }
            return true;
            
        }
        /// <summary>
        /// Same lookup as restrDecoded for a PanelAtrib, except that the text after
        /// REG_EXP_DESCRIPTION is discarded rather than kept.
        /// </summary>
        public bool restrDecodedAtrib(PanelAtrib tb1)
        {

            string s = tb1.restr.Substring(1);
            if (!mapRestricts.ContainsKey(s)) return false;
            string s2 = mapRestricts[s];
            tb1.restr = s2;
            if (s2.Contains("REG_EXP_DESCRIPTION"))
            {
                int i1 = s2.IndexOf("REG_EXP_DESCRIPTION");
                s2 = s2.Substring(0, i1);
                tb1.restr = s2;
                
            }
            return true;
        }



        /// <summary>
        /// Runs the correction hook first, then decodes. A restr starting with "#" whose key is not
        /// in mapRestricts skips decodeRestrictions. Any other restr, including an empty one, is
        /// decoded as it stands.
        /// </summary>
        protected void set_restr(TextBox1 tb1)
        {
            correctRestrIfNeeded(tb1);
            bool needDecode = true;
            if (!string.IsNullOrWhiteSpace(tb1.restr) && tb1.restr.StartsWith("#"))
            {
                if (!restrDecoded(tb1))
                {
                    needDecode = false;
                }

            }
            if (needDecode) tb1.decodeRestrictions();
        }
       
        /// <summary>
        /// Order matters here: restrictions are settled before key and text handlers are attached.
        /// Descr containing FE_COLLAPSED hides the box while leaving it in the tree.
        /// </summary>
        protected virtual void setTextBoxInit(TextBox1 tb1)
        {
            

            

            set_restr(tb1);

            
            tb1.setKeyUp();
            tb1.createContextMenu();
            setTextChanged(tb1);
            Button refBtn1 = tb1.getRefButt();
            if (refBtn1 != null) setRefButtEnability(tb1, refBtn1);
            Action<TextBox1> act = getOnAutocalcChangeEvent(tb1);
            tb1.setOnAutocalcChangeEvent(act);
            //Дополнительные параметры
            if (!string.IsNullOrWhiteSpace(tb1.Descr))
            {
                if (tb1.Descr.Contains("FE_COLLAPSED"))
                {
                    tb1.Visibility = Visibility.Collapsed;
                }

            }

        }


        /// <summary>
        /// Adds one more TextChanged subscription on every call, so repeated calls make
        /// tb1_TextChanged run several times per edit.
        /// </summary>
        public void setTextChanged(TextBox1 tb1)
        {


            tb1.TextChanged += new TextChangedEventHandler(tb1_TextChanged);
        }
        /// <summary>
        /// Returns the engine's dictionary itself, so changes through this property are seen by the
        /// engine.
        /// </summary>
        protected Dictionary<string, string> mapRefsLocal
        {
            get
            {
                return engineLib.mapRefsLocal;
            }
        }

        






        #region reference action
        /// <summary>
        /// Raises OnTextChanging only when the value actually changed, and refreshes the signer
        /// name when the pressed box is the ID_PR_PODP field. Overrides should call this base to
        /// keep both effects.
        /// </summary>
        protected virtual void afterRefPressed(TextBox1 textBox1, Button btn, string valNew, string valOld, string[] sarr)
        {
            if (valNew != valOld && OnTextChanging != null)
            {
                OnTextChanging();
            }
            if (textBox1.Id == ID_PR_PODP)
            {
                setFioPodpisanta();
            }
        }
        
        #endregion
        #region changes
        /// <summary>
        /// Date changes made while IsCalcing is true do not raise OnTextChanging.
        /// </summary>
        void cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsCalcing) return;
            if (OnTextChanging != null) OnTextChanging();

        }

        protected virtual void TextBoxChange(TextBox1 t, TextChangedEventArgs e)
        { 
        }
        /// <summary>
        /// The TextBoxChange hook runs for every edit, but OnTextChanging is raised only for boxes
        /// that are not AC. Unlike the date handler, this does not check IsCalcing.
        /// </summary>
        protected void tb1_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox1 t = sender as TextBox1;
            TextBoxChange(t,e);
            if (t.AC) return;
            if (OnTextChanging != null) OnTextChanging();
        }
        #endregion
        #region helping functions
        /// <summary>
        /// processParents visits every ancestor and each TabItem overwrites ti, so the result is
        /// the last TabItem visited, or null if there is none.
        /// </summary>
        protected TabItem getParentalTabItem(UIElement ui)
        {
            TabItem ti = null;
            CommonHelper.processParents(ui, (o) =>
            {
                if (o is TabItem) ti = o as TabItem;
            });
            return ti;
        }
        /// <summary>
        /// Matches the exact type or any subclass of t. As with getParentalTabItem, the last match
        /// visited wins and null means none was found.
        /// </summary>
        protected FrameworkElement getParentByType(UIElement ui, Type t)
        {
            FrameworkElement fe = null;
            CommonHelper.processParents(ui, (o) =>
            {
                if (o.GetType() == t || o.GetType().IsSubclassOf(t))
                {
                    fe = o as FrameworkElement;
                }
            });
            return fe;
        }
        /// <summary>
        /// Unlike the other lookups, this throws when no PanelMul ancestor has the given Id; the
        /// last matching one visited is returned.
        /// </summary>
        protected PanelMul getParentWithId(UIElement ui, string id)
        {
            PanelMul res = null;
            CommonHelper.processParents(ui, (o) =>
            {
                PanelMul p = o as PanelMul;
                if (p != null && p.Id == id)
                {
                    res = p;
                }
            });
            if (res == null) throw new Exception("Не найдена родительская панель с ид=" + id);
            return res;
        }

        /// <summary>
        /// Creates the fake element named by the XML node. TabControlFake receives the styles
        /// before initFromXml, and GridSplittered2 receives its paddings after it. The built
        /// element is returned wrapped in a page grid, not on its own.
        /// </summary>
        private FrameworkElement getElementFromNode(XmlNode sub1)
        {
            string s = sub1.Name;
            IFake f = engineEdit.getIFake(s);
            if (f is TabControlFake)
            {
                (f as TabControlFake).setMapStyles(mapStyles);
            }
            f.initFromXml(sub1);
            if (f is GridSplittered2) (f as GridSplittered2).setPaddingsFromStyles(mapStyles);
            FrameworkElement fe1 = f.getElement(this);
            Grid grPage = TabControlFake.getGridForPage(fe1, this);

            return grPage;
        }
        
        private ScrollViewer getStackFromTabItem(TabItem ti)
        {
            return ti.Content as ScrollViewer;
        }
        /// <summary>
        /// Vertical scrolling is always automatic. Horizontal scrolling is automatic only for
        /// DirFns and DirPfr and disabled otherwise.
        /// </summary>
        private ScrollViewer getScrollForNewTab()
        {
            ScrollViewer scr = new ScrollViewer();
            
            scr.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            if (Dir is DirFns || Dir is DirPfr)
            {
                scr.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            else
            {
                scr.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }
            
            return scr;


        }
        /// <summary>
        /// The tabItemKey template is applied only outside dev mode; in dev mode the default
        /// TabItem look remains.
        /// </summary>
        private TabItem createTabItemWithTemplate()
        {
           TabItem ti = new TabItem();
           if (!engineLib.IsDevMode) ti.Template = engineLib.getControlTEmplate("tabItemKey"); 
           return ti;
        }
        protected TabItem addTabPure(string tabText, FrameworkElement feMain)
        {
            return addTabPure(tabText, feMain, true);
        }
        /// <summary>
        /// Tag keeps the plain tab text next to the header panel. When simple is true the content
        /// is placed inside a new ScrollViewer; otherwise it becomes the tab content directly.
        /// </summary>
        private TabItem addTabPure(string tabText, FrameworkElement grid2Row, bool simple)
        {
            TabItem ti = createTabItemWithTemplate();

            ti.Header = createTabHeaderPanel(tabText);
            ti.Tag = tabText;
            FrameworkElement fe;

            
            
            if (simple)
            {
                fe = getScrollForNewTab();
                (fe as ScrollViewer).Content = grid2Row;
                
            }
            else
            {
                fe = grid2Row;
            }
            ti.Content = fe;

            return ti;
        }
        /// <summary>
        /// Numbers panels under ui from x0 by setting Guid1, then stores each panel's base64
        /// initial XAML in map under that number, keeping the first entry for a Guid1. For example,
        /// x0 = 0 with three qualifying panels gives "0", "1", "2" and returns 3 before any
        /// recursion. The return value is the next free number.
        /// </summary>
        public int createInitialContent(UIElement ui, int x0, bool clonableOnly)
        {
            List<UIElement> list = new List<UIElement>();
            int x = x0;
            processPanels(ui, (p) =>
            {
                if (clonableOnly && !p.IsClonable
                    && !isPanelNeedsInitialContent(p)
                    ) return;

                p.Guid1 = x.ToString();
                x++;
            });


            
            // Only the top-level clonable pass clears map; the recursive calls below add to it.
            if (clonableOnly) map.Clear();
            processPanels(ui, (p) =>
            {
                if (clonableOnly && !p.IsClonable
                    && !isPanelNeedsInitialContent(p)
                    ) return;


                


                list.Add(p);
                p.createXamlInitial();
                byte[] b = p.getXamlInitial(this);
                string s = p.getXamlBase64();
                if (s != null)
                {
                    if (!map.ContainsKey(p.Guid1)) map.Add(p.Guid1, s);
                }
            });

            // Each panel handled in the clonable pass is then processed again with every panel
            // under it. Numbering continues from x, so the nested panels get numbers after all
            // numbers already used.
            if (clonableOnly)
            {


                for (int i = 0; i < list.Count;i++ )
                {
                    x = createInitialContent(list[i], x, false);
                }
            }
            return x;
        }
        string getTestFilename()
        {
            return Path.Combine(currDir, "mydoc.xml");
        }
        /// <summary>
        /// Replaces map with the guid and content pairs under begin/content/item; a guid that
        /// appears twice makes Dictionary.Add throw.
        /// </summary>
        private void readMap(XmlDocument doc)
        {
            XmlNodeList xnl = doc.DocumentElement.SelectNodes("begin/content/item");
            map = new Dictionary<string, string>();
            foreach (XmlNode x in xnl)
            {
                map.Add(x.Attributes["guid"].Value, x.Attributes["content"].Value);
            }
        }
        /// <summary>
        /// Rebuilds the tabs from mydoc.xml in currDir. Existing tabs are cleared, the map is read,
        /// and each child of pages is parsed as a XAML TabItem. Panel content is loaded last,
        /// because the panels must exist in tab1 before they can be looked up.
        /// </summary>
        public void restoreData()
        { 
            TabControl tc = tab1;
            tc.Items.Clear();


            string s = getTestFilename();

            XmlDocument doc = new XmlDocument();
            doc.Load(s);
            readMap(doc);


            XmlNode p1 = doc.DocumentElement.SelectSingleNode("pages");
            foreach (XmlNode n in p1.ChildNodes)
            {
                using (Stream stm = engineLib.GenerateStreamFromString(n.OuterXml))
                {
                    TabItem ti = (TabItem)XamlReader.Load(stm);
                    tc.Items.Add(ti);
                }
            }
            loadContentFromMap();



            

        }
        /// <summary>
        /// Every panel found must have its Guid1 in map, otherwise the indexer throws
        /// KeyNotFoundException; the stored base64 text is decoded back to bytes before
        /// setXamlInitial.
        /// </summary>
        public void loadContentFromMap()
        {
            processPanels(new Action<PanelMul>((p) =>
            {
                string xsl = map[p.Guid1];
                byte[] barr = Convert.FromBase64String(xsl);
                p.setXamlInitial(barr);
            }));
        }
        /// <summary>
        /// Removing and re-adding moves the tab to the last position in tab1.
        /// </summary>
        protected void sendTabItemToEnd(TabItem tabItem)
        {
            tab1.Items.Remove(tabItem);
            tab1.Items.Add(tabItem);
        }
        /// <summary>
        /// Clones the page from the tab's content, passing getCountered to the clone routine;
        /// gotoNew is passed through unchanged.
        /// </summary>
        protected TabItem clonePageByTabItem(TabItem tabItem, bool isFull, bool gotoNew = true)
        {
            
            TabItem tiTimewithNewPanel = clonePageByScroll(tabItem.Content as FrameworkElement, isFull, getCountered, gotoNew);

            


            


     
            return tiTimewithNewPanel;
        }
        protected TabItem clonePageByElement(FrameworkElement fe)
        {
            return clonePageByElement(fe, false);
        }
        /// <summary>
        /// Finds the TabItem that contains fe and clones that whole tab; the one-argument overload
        /// clones with isFull false.
        /// </summary>
        protected TabItem clonePageByElement(FrameworkElement fe, bool isFull)
        {
            TabItem ti = getParentalTabItem(fe);
            TabItem ti1 = clonePageByTabItem(ti, isFull);
            return ti1;
        }
        /// <summary>
        /// Loads a ResourceDictionary from the URI given by getResName and returns its tabResource
        /// entry as a TabControl.
        /// </summary>
        protected virtual TabControl getTab()
        {
            ResourceDictionary rd = new ResourceDictionary();
            string s = getResName();

            rd.Source = new Uri(s, UriKind.RelativeOrAbsolute);

            TabControl tab2 = (TabControl)rd["tabResource"];
            return tab2;

        }
        #endregion





        public System.Text.Encoding getEnc1251()
        {
            return Encoding.GetEncoding(1251);
        }
        /// <summary>
        /// Defaults to code page 1251; derived forms override this to write with another encoding.
        /// </summary>
        public virtual Encoding getEncoding()
        {
            return getEnc1251();
        }
       
        /// <summary>
        /// Collects every ITagableAttrib under uiBase whose Ref is not blank.
        /// </summary>
        List<ITagableAttrib> getAtribsWithRefs(UIElement uiBase)
        {
            List<ITagableAttrib> atribs1 = new List<ITagableAttrib>();
            processElements(uiBase, (u) =>
            {
                if (u is ITagableAttrib && !string.IsNullOrWhiteSpace((u as ITagableAttrib).Ref))
                {
                    atribs1.Add(u as ITagableAttrib);

                }

            });
            return atribs1;
        }

        protected virtual void beforeUploadActions()
        { }
        protected virtual void writeProcInstru(XmlTextWriter w)
        { 
        
        }
        /// <summary>
        /// Returns true only when ref1 starts with ANCESTOR and pBig is the first PanelMul above
        /// pSmall. Such a ref throws when pSmall has no PanelMul parent. Any other ref returns
        /// false.
        /// </summary>
        private bool findParentalPanelForRef(PanelMul pBig, string ref1, UIElement pSmall)
        {
            PanelMul plocal = null;
            if (ref1.StartsWith(ANCESTOR))
            {
                FrameworkElement fp = null;
                fp = PanelMul.getFirstParentPanelMul(pSmall);
                if (fp == null) throw new Exception("Для панели с Ref=ancestor не найдено родительской панели " + typeof(PanelMul).Name);
                plocal = fp as PanelMul;

            }
            return plocal != null && pBig == plocal;
        }
        public string getLogRes()
        { return sbResLog.ToString(); }
        protected virtual List<TabItem> getTabItems()
        {
            List<TabItem> lsRes = new List<TabItem>();
            foreach (TabItem ti in tab1.Items) lsRes.Add(ti);
            return lsRes;
        }
        public void reloadRefsOfPanels()
        {
            reloadRefsOfPanels(tab1);
        }
        
        /// <summary>
        /// Rebuilds the links between panels and referring elements. Every panel's existing ref
        /// children are cleared first. Each attribute or panel with a Ref is then attached to every
        /// panel whose NameRef equals that Ref, or to its own first parent panel when the Ref
        /// starts with ANCESTOR.
        /// </summary>
        public void reloadRefsOfPanels(UIElement uiBase)
        {
            List<PanelMul> listRef1 = new List<PanelMul>();
            List<PanelMul> listNameRef = new List<PanelMul>();
            processPanels(uiBase, (p) =>
            {
                if (!string.IsNullOrWhiteSpace(p.Ref))
                {
                    listRef1.Add(p);
                }

                listNameRef.Add(p);
                p.clearAllRefChilds();

            });

            List<ITagableAttrib> atribs1 = getAtribsWithRefs(uiBase);
            

            foreach (ITagableAttrib a in atribs1)
            {
                foreach (PanelMul p in listNameRef)
                {
                    bool pres = findParentalPanelForRef(p, a.Ref, a as UIElement);

                    // The single bar is a non-short-circuit or; both sides are already computed
                    // plain values, so the result is the same as with a double bar.
                    if ((!string.IsNullOrWhiteSpace(p.NameRef) && p.NameRef == a.Ref) 
                        | pres
                        )
                    {
                        p.addChildAttrib(a);
                    }
                }
            }


            

            // Panels are linked after attributes, using the same match rules, so a panel with a
            // Ref can become a child of another panel.
            foreach (PanelMul b in listRef1)
            {
                foreach (PanelMul p in listNameRef)
                {
                    bool pres = findParentalPanelForRef(p, b.Ref, b);

                    if ((!string.IsNullOrWhiteSpace(p.NameRef) && p.NameRef == b.Ref) 
                        | pres
                        )
                    {
                        p.addChildRefPanel(b);
                    }
                }
            }
        }

       

       

    }
}
