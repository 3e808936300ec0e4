/*
 * Part of the editor panel that previews the edited form in a modal window, binds XSD schema nodes
 * and attributes to grids and attribute panels, and manages styles, element identifiers, tabs and
 * table row heights. The preview path resolves a file name, saves a temporary copy when there are
 * unsaved changes, chooses a form processor, builds FormInfo and an Abonent, and hosts a
 * PanelNabivalka in an owned window. Shared state ties the handlers together: currFilename and
 * mody drive saving and schema lookup, listProcessors must be filled by loadPocessors before
 * getProc1 or the preview's name override can match anything, and the XsdTreeForm f is created
 * once and reused. mapAtribs and parser1 are filled lazily by reloadMapAtribsIfNeeded, which must
 * succeed before setRestrictsToAtrib reads them.
 */
#pragma warning disable 1591

namespace WpfFormsLib.classes.editor
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Shapes;
    using System.Windows.Xps;
    using System.Windows.Xps.Packaging;
    using System.Windows.Xps.Serialization;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using CommonLib.util;
    using CommonLib.XSD;
    using CommonLib.XSD.forms;
    using Microsoft.Win32;
    using CommonWpfLib;
    using System.Linq;
    using WpfFormsLib.forms;
    using WpfFormsEditor.form;
    using Path = System.IO.Path;

    public partial class EditorPanel2018 : System.Windows.Controls.UserControl, IEditorPanel
    {
        
        /// <summary>
        /// Copies the current TagName value into the Id panel, then applies all attribute panels
        /// the same way the set-attributes button does.
        /// </summary>
        private void Button_Click_6(object sender, RoutedEventArgs e)
        {
            var a1 = getPanelByPropName("TagName");
            var a2 = getPanelByPropName("Id");
            a2.settext(a1.getValue1().ToString());

            btnSetAtrib_Click(null, null);
        }

        private void Button_Click_7(object sender, RoutedEventArgs e)
        {
            substituteMeForHim(new Grid());
        }
        /// <summary>
        /// отпускаем высоту строки
        /// </summary>
        private void releaseRow_Click(object sender, RoutedEventArgs e)
        {
            // resetRowHeight reports a problem by returning a message; null means the row height
            // was released, so only then is the document marked modified.
            processCurrTable((t) =>
            {
                int currRow = t.getCurrRow();
                
                string s = t.resetRowHeight(currRow);

                if(s != null)
                {
                    tell(s);
                }
                else
                    setMody(true);
            });
        }
        private void releaseAllRows_Click(object sender, RoutedEventArgs e)
        {
            processCurrTable((t) =>
            {
                t.resetAllRowsHeigh();
            });
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            processCurrTable((t) =>
            {
                // Shows the table's row heights as one text message.
                string s = t.getRowsHeightAsString();
                tell(s);
              
            });
        }
        /// <summary>
        /// фейковый абонент для тестирования
        /// </summary>
        /// <returns></returns>
        private Abonent getTestAbn()
        {
            // Builds a test subscriber when none is chosen in the combo box; one of two fixed Inn
            // values is picked by the rbPhisics radio button, and the XML body comes from the abn2
            // field.
            Abonent a = new Abonent();
            a.Inn = "7725000888";
            bool? isph = rbPhisics.IsChecked;
            if (isph == true)
            {
                a.Inn = "784500002010";
            }
            a.Name = "тестовый";
            a.xml = abn2;
            return a;
        }

        private bool isRSfile(string filename1)
        {
            // GetDirectoryName yields the containing folder and GetFileNameWithoutExtension then
            // takes its last segment, so "C:\x\rs\form.xml" gives "rs"; a folder name containing a
            // dot loses the part after it.
            string fn = Path.GetFileNameWithoutExtension(Path.GetDirectoryName(filename1));

            var dr = new WpfFormsLib.classes.nabivalka.dirs.DirRS();
            return fn == dr.getSubFolderOfForms();
        }

        private FormProcGeneric getProc1(string filename1)
        {

            // Lookup is case-insensitive on the name without extension, so getFormFilename must
            // return a bare name for a match.
            string nameOfform = Path.GetFileNameWithoutExtension(filename1).ToLower();
            bool isrs = isRSfile(filename1);

            // Files in the DirRS forms subfolder always get the generic_rosstat processor,
            // whatever the registered list holds.
            if (isrs) return new WpfFormsLib.forms.generic_rosstat();


            FormProcGeneric res = null;
            // The first processor whose form name matches wins, so list order (built-in types
            // before extra libraries) decides ties; null is returned when nothing matches.
            foreach (var ffg in listProcessors)
            {
                string s = ffg.getFormFilename().ToLower();
                if (s == nameOfform)
                {
                    res = ffg;
                    break;
                }
            }
            return res;
        }

        //methods-------------------------------

        private void loadPocessors()
        {
            // Rebuilds the list from scratch, so repeated calls do not duplicate processors.
            listProcessors = new List<FormProcGeneric>();
            var types = AssemblyHelper.loadSomeTypes(typeof(FormProcGeneric), typeof(FormProcGeneric), false);
            loadProcs1(types);

            //extra libs------------------------
            var files = engineLib.getExtraResLibs();
            foreach (var item in files)
            {
                // Each extra library is loaded from its path and scanned for FormProcGeneric types
                // the same way as the built-in set; its processors are appended after the built-in
                // ones.
                Assembly ass1 = Assembly.LoadFrom(item);
                types = AssemblyHelper.loadSomeTypes(ass1, typeof(FormProcGeneric), false);
                loadProcs1(types);
            }
        }

        private void loadProcs1(List<Type> types1)
        {
            foreach (var type in types1)
            {
                // Needs a public parameterless constructor; a type without one makes
                // CreateInstance throw and stops loading the remaining types.
                FormProcGeneric fpg1 = (FormProcGeneric)Activator.CreateInstance(type);
                listProcessors.Add(fpg1);
            }
        }

        private string DirWithFormsFullPath
        {
            get
            {
                // Resolves a doc folder three levels above the application base directory;
                // GetFullPath collapses the ".." segments into an absolute path.
                string sss = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..\\..\\..\\ValmeVex\\bin\\Debug\\doc");
                sss = System.IO.Path.GetFullPath(sss);
                return sss;
            }
        }

        private string getFullFilename(string way1)
        {
            string way2 = "";

            // Result keeps the directory and drops only the extension, so "C:\forms\f1.xml"
            // becomes "C:\forms\f1".
            string nm1 = Path.GetFileNameWithoutExtension(way1);
            string dir1 = Path.GetDirectoryName(way1);
            string f1 = Path.Combine(dir1, way2, nm1);
            return f1;
        }

        private Action<XmlTextWriter> getRefWriter(string s)
        {
            // RS-folder files are saved with the rosstat reference writer and all others with the
            // regular one; view_Click passes the result to savePure.
            bool b = isRSfile(s);
            if (b)
            {
                return writeRefsRosstat;
            }
            return writeRefs;
        }


        public WpfFormsLib.classes.procInfos.RefHelper getRefHelper()
        {
            // The helper reads ref.xml from the folder returned by getAbsoluteCuPath; view_Click
            // uses it to look up a processor by form name.
            string path1 = getAbsoluteCuPath();
            path1 = Path.Combine(path1, "ref.xml");
            string ss1 = path1;

            var r1 = new WpfFormsLib.classes.procInfos.RefHelper(ss1, false);
            return r1;
        }

        




        private void view_Click(object sender, RoutedEventArgs e)
        {
            try
            {
            int ccc = 0;
            processElements((u) =>
            {
                if(u is WpfFormsLib.classes.fake.GridSplittered2)
                {
                    var ch = (u as WpfFormsLib.classes.fake.GridSplittered2).Children;
                    ccc++;
                }
            });
            
            // Without a file name there is nothing to preview, so the save handler is run first to
            // obtain one; if currFilename is still null afterwards, the preview is abandoned.
            if (currFilename == null)
            {
                btnSave_Click(null, null); //чтоб было имя файла
            }

            
            if (currFilename == null) return;

            string path = currFilename;
            
            //генерируем временный файл, если есть модификация----------------------
            if (mody)
            {
                // Unsaved changes are written to a copy with the same file name in the temp
                // folder, so the preview sees the edits while the file on disk stays as it was.
                string dir1 = Path.GetTempPath();
                string fn = Path.GetFileName(currFilename);
                path = Path.Combine(dir1, fn);

                var r1 = getRefWriter(currFilename);

                savePure(path, r1);
            }



            //поищем процессор------------------------
            var rh = getRefHelper();

            // Processor lookup in ref.xml uses the lower-case name without extension; the temp
            // copy keeps the original name, so both paths give the same key.
            string nm = Path.GetFileNameWithoutExtension(path).ToLower();
            var ii = rh.getProcByFilename(nm);

            

            Abonent abn = null;
            // With no subscriber selected, a test subscriber is built and initialised from its
            // XML.
            if (cbAbonents.SelectedItem == null)
            {
                abn = getTestAbn();
                abn.initViaXml();
            }
            else
                abn = cbAbonents.SelectedItem as Abonent;

            engineLib.loadRefsFromDb(CU_FOLDER);
           
            //формируем файл данных---------------------
            FormInfo fii1 = new FormInfo();
            fii1.FilePath = getFullFilename(path);
            fii1.Corr = 0;

            // The period string joins the selected category and the period number with an
            // underscore, e.g. category "m" and number "3" give "m_3"; a non-ComboBoxItem
            // selection throws and lands in runEx.
            var cbitem1 = (cbPeriodCat.SelectedItem as ComboBoxItem).Content as string;
            PeriodItem gdf1 = PeriodItem.parse(cbitem1 + "_" + tbPeriodNum.Text);

            fii1.PeriodOnForm = new PeriodInfo(gdf1, 2010);

            fii1.ProcInfo = ii;
            FormProcGeneric ffg;
            
            
            // Processor priority: an entry from ref.xml, else a match by file name via getProc1,
            // else the procview class-name override below, else a default chosen by cbNboView;
            // tbHierarDefAnyway overrides all of these.
            if (fii1.ProcInfo == null)
            {
                ffg = getProc1(currFilename);
            }
            else
                ffg = fii1.createProcessor();

            //заменяем, если дано имя-------------
            if(!string.IsNullOrWhiteSpace(procview))
            {
                var a = listProcessors[0];
                var fn = a.GetType().Name;

                // Matches by exact class name and takes the first match in listProcessors order;
                // no match keeps the processor chosen above.
                var rrr = listProcessors.Where(pr => pr.GetType().Name == procview).ToList();
                if(rrr.Count > 0) ffg = rrr[0];
            }

            if (ffg == null)
            {
                if (cbNboView.IsChecked == true)
                {
                    ffg = new WpfFormsLib.forms.generic_nbo_default();
                }
                else
                {
                    ffg = new WpfFormsLib.forms.proc2018_hierar_def();
                }
            }
            if (tbHierarDefAnyway.IsChecked == true)
            {
                ffg = new WpfFormsLib.forms.proc2018_hierar_def();
            }
            
            
            ffg.IsEditor = true;
            ffg.setProcView(procview);

            ffg.setFormInfo(fii1);

            ffg.IsCalcAtStart = cbCalcAtStart.IsChecked == true;

            ffg.initialized = false;

            ffg.lastEditorXpath = lastXpath;


            string abbb = null;
            // A data file is passed to the panel only when the checkbox is set and the path in the
            // text box exists; otherwise null is passed.
            if (cbLoadOnView.IsChecked == true && File.Exists(tbLoadOnView.Text))
            {
                abbb = tbLoadOnView.Text;
            }

            var pan = new WpfFormsLib.forms.PanelNabivalka(ffg, abn, abbb ,false, false);
            string strHierar = null;
            // The preview opens on the page matching the editor's current tree selection, given as
            // a tag path from getHierarPath.
            if (currentItemsControl != null)
            {
                strHierar = getHierarPath();
            }

            var element1 = getCurrentTabItemContent();
            // -1 means the current tab has no inner tab control; otherwise the selected inner tab
            // index is passed along with the outer one.
            int subNum = -1;
            if (element1 is WpfFormsLib.classes.fake.TabControlFake)
                subNum = (element1 as WpfFormsLib.classes.fake.TabControlFake).SelectedIndex;

            pan.setPageToShow(tab1.SelectedIndex, subNum);

            if (strHierar != null) pan.setPathHierar(strHierar);


            Window w1 = new Window();//добавим окно
            w1.ShowInTaskbar = false;
            w1.Owner = wParent;

            //чтоб при закрытии окна завершились все потоки
            w1.Closing += new System.ComponentModel.CancelEventHandler((object se, System.ComponentModel.CancelEventArgs ee) =>
            {
                pan.onCloseWindow();
            });
            
            // When the preview runs on the temporary copy, the panel's save script is disabled.
            if(mody)
            {
                pan.disableSaveScript();
            }

            CommonWpfLib.utils.CommonHelper.SetAlmostFullscreenWindowSize(w1, 0.95f);

            w1.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var g1 = new Grid();
            
            var girdLayout = new Grid();
            girdLayout.Children.Add(pan);

            g1.Children.Add(girdLayout);


            w1.Content = g1;

            // ShowDialog blocks until the preview closes; any exception in the whole sequence is
            // routed to runEx.
            w1.ShowDialog();
            }catch(Exception e2) {
                runEx(e2);
            }
        }

        /// <summary>
        /// получить идентификатор TreeViewItem в формате "[1]"
        /// </summary>
        /// <returns></returns>
        private string getIndexOfTreeViewItem(ItemsControl item)
        {

            // An item without a parent is treated as the first of its kind.
            if (item.Parent == null) return "[1]";

            TabHolder th = item.Tag as TabHolder;
            if (th == null) return null;

            string tag = th.tag;
            int strInner = 1;
            // The index is 1-based and counts only earlier siblings with the same TabHolder tag;
            // siblings tagged A, B, A with the item third give "[2]". Falls back to "[1]" when the
            // item is not among its parent's items.
            for (int i = 0; i < (item.Parent as ItemsControl).Items.Count; i++)
            {
                var cur = (item.Parent as ItemsControl).Items[i] as ItemsControl;
                if (item == cur)
                    return "[" + strInner.ToString() + "]";
                else
                {
                    var tah2 = cur.Tag as TabHolder;
                    if (tah2.tag == tag)
                    {
                        strInner++;
                    }
                }
            }
            return "[1]";
        }

        /// <summary>
        /// это должен быть ItemsControl
        /// </summary>
        /// <returns></returns>
        private string getHierarPath()
        {
            if (currentItemsControl == null) return null; //это первая страница

            ItemsControl icc1 = currentItemsControl;
            TreeViewItem tvi1 = icc1 as TreeViewItem;

            // Top-level tree items after the first are template sections; for those, the path is
            // built from the first page holding a template whose TagName equals the section's
            // guid.
            bool isTempled = isTempledRazdel(tvi1);
            if (isTempled)
            {//выбрали раздел с шаблонами
                string str1 = (tvi1.Tag as TabHolder).guid;

                icc1 = getFirstPageWithTemplate(str1);
                if (icc1 == null) return null;
            }


            var d1 = tvi1.Parent;

            List<string> allNames1 = new List<string>();

            

            string inner = getIndexOfTreeViewItem(icc1);//порядковый номер item
            if (inner == null) return null;

            var th1 = icc1.Tag as TabHolder;
            // Items without a TabHolder, and template holders, give no path.
            if (th1 == null||th1.isTemplate) return null; //кликнут раздел шаблонов!
            allNames1.Add(th1.tag + inner);

            var p1 = icc1.Parent;
            // Walks up while parents are ItemsControls, adding "tag[index]" for each level that
            // carries a TabHolder and skipping others; after reversal the root comes first, e.g.
            // "r[1]/s[2]".
            while (p1 != null && p1 is ItemsControl)
            {
                icc1 = p1 as ItemsControl;
                th1 = icc1.Tag as TabHolder;
                if (th1 != null)
                {
                    //add razdel--------------------
                    inner = getIndexOfTreeViewItem(icc1);
                    allNames1.Add(th1.tag + inner);
                }

                p1 = icc1.Parent;
            }
            allNames1.Reverse();
            string s1 = string.Join("/", allNames1);
            return s1;
        }


        /// <summary>
        /// проверить что выбранный раздел относится к разделу шаблонов
        /// </summary>
        private bool isTempledRazdel(TreeViewItem tvi2)
        {
            // Only direct children of the TreeView can be template sections; index 0 is the main
            // section, so only later indexes return true.
            if (tvi2.Parent is TreeView)
            {
                int index = (tvi2.Parent as TreeView).Items.IndexOf(tvi2);
                return index > 0;
            }
            else return false;
        }

        /// <summary>
        /// получить первую страницу соответствующую шаблону
        /// </summary>
        private ItemsControl getFirstPageWithTemplate(string gu)
        {
            ItemsControl res = null;

            // Once a match is found, later nodes return immediately; the first tree item whose tab
            // contains a TemplateFake with the given TagName is kept, or null when none does.
            processNodes((ho, tvi) =>
            {
                if (res != null) return;

                processElements(ho.tabitem, (u) =>
                {
                    if (u is WpfFormsLib.classes.fake.boxes.TemplateFake && (u as WpfFormsLib.classes.fake.boxes.TemplateFake).TagName == gu)
                    {
                        res = tvi;
                    }
                });
            });

            return res;
        }

        private FrameworkElement getCurrentTabItemContent()
        {
            // Returns the content of the selected top-level tab; the caller checks whether it is
            // an inner tab control.
            TabItem t1 = tab1.SelectedItem as TabItem;
            return t1.Content as FrameworkElement;
        }

        private void tbClass_TextChanged(object sender, TextChangedEventArgs e)
        {
            setMody(true);
        }

        private void btnDeleteTab_Click(object sender, RoutedEventArgs e)
        {
            if (!ask("Удалить вкладку?")) return;

            // If the tab's main element is an inner tab control, only its selected sub-tab is
            // removed; otherwise the whole top-level tab goes.
            var item = getMainElementOfTab(tab1.SelectedItem as TabItem);
            if (item is WpfFormsLib.classes.fake.TabControlFake)
            {
                WpfFormsLib.classes.fake.TabControlFake ca1 = item as WpfFormsLib.classes.fake.TabControlFake;
                ca1.Items.Remove(ca1.SelectedItem);
            }
            else
            {
                tab1.Items.Remove(tab1.SelectedItem);
            }
            setMody(true);
        }

        private void btnDeleteTabMain_Click(object sender, RoutedEventArgs e)
        {
            if (!ask("Удалить вкладку?")) return;
            // Unlike btnDeleteTab_Click, this always removes the selected top-level tab.
            tab1.Items.Remove(tab1.SelectedItem);
            setMody(true);
        }



        private void log2Screen(string s)
        {
            log2Screen(s, ErrorLevel.normal);
        }

        private void log2Screen(string s, ErrorLevel lvl)
        {
            string s2 = "";
            if (lvl == ErrorLevel.warn) s2 = "!!";
            else if (lvl == ErrorLevel.error) s2 = "!!!!!!!";
        }

        //добавить xsd-схему
        private void btnSchema_Click(object sender, RoutedEventArgs e)
        {
            // The schema is stored next to the form file, so the form must already have a name.
            if(string.IsNullOrWhiteSpace(currFilename))
            {
                tell("Сначала сохраните файл или откройте новый!");
                return;
            }

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XSD-схема|*.xsd";

            if (dlg.ShowDialog() == true)
            {
                // The copy's name is the full form file name plus ".xsd", so "f.xml" gets
                // "f.xml.xsd", which getXsdFullName looks for first.
                string s = currFilename + ".xsd";
                if (File.Exists(s))
                {
                    if(!engineLib.ask("Файл уже существует. Перезаписать?"))
                        return;
                }

                // Overwrite is allowed here because the user has already confirmed replacing an
                // existing file.
                File.Copy(dlg.FileName, s,true);
                log2Screen("файл скопирован: " + s);
                setMody(true);
            }
        }

        private string getCurrWorkDir()
        {
            // Null when the form has not been saved yet.
            if (string.IsNullOrWhiteSpace(currFilename)) return null;
            return Path.GetDirectoryName(currFilename);
        }

        
        private string findXsd(FrameworkElement fe)
        {
            // Returns the XsdPath of the first GridSplittered2 in the chain with a non-blank path,
            // or null when none has one.
            var listParents = CommonWpfLib.utils.CommonHelper.getParentalsChain(fe,true);
            foreach (var p in listParents)
                if(p is WpfFormsLib.classes.fake.GridSplittered2 && !string.IsNullOrWhiteSpace((p as WpfFormsLib.classes.fake.GridSplittered2).XsdPath))
                {
                    return (p as WpfFormsLib.classes.fake.GridSplittered2).XsdPath;
                }
            return null;
        }

        /// <summary>
        /// найти xsd-путь у самого близкого родителя
        /// </summary>
        private string findXsdFromParents()
        {
            // The attribute panel's enabled state chooses the mode: disabled means a grid is being
            // edited and its own XsdPath is tried before its parents'; enabled means one selected
            // attribute element is the starting point.
            if (!panelAtrib.IsEnabled)
            {
                if (currGrid == null) return null;
                if (!string.IsNullOrWhiteSpace(currGrid.XsdPath)) return currGrid.XsdPath;
                return findXsd(currGrid);
            }
            else
            {//выбрали атрибут
                FrameworkElement fe = null;
                processOnlyOneSelectedFake((f) =>
                {
                    fe = f;
                });
                var s1 = findXsd(fe);
                return s1;
            }
        }



        private string getXsdFullName()
        {
            return getXsdFullName(false);
        }

        /// <summary>
        /// получить имя текущего XSD-файла
        /// </summary>
        private string getXsdFullName(bool silent)
        {
            // A schema named after the form file takes precedence; otherwise the path comes from
            // getShemaPath.
            string file1 = currFilename + ".xsd";

            if(!File.Exists(file1))
            {
                return getShemaPath();
            }
            return file1;
        }

        /// <summary>
        /// проинициализировать
        /// </summary>
        private bool initXsdForm()
        {
            try
            {

                string file1 = getXsdFullName();
                if (file1 == null) return false;

                // The tree form is built from the schema path only on first use; later calls reuse
                // it and just reset its expansion.
                if (f == null)
                    f = new XsdTreeForm(file1);
                f.resetExpand(); //заного загрузились

                // Stays collapsed unless a schema path is found on the selection or its parents,
                // in which case the tree opens at that node.
                f.IsCollapse = true;

                string fullPath1 = findXsdFromParents();
                if(!string.IsNullOrWhiteSpace(fullPath1))
                {
                    f.openToNode(fullPath1);
                    f.IsCollapse = false;
                }

                return true;
            }
            catch(Exception e)
            {
                runEx(e);
                return false;
            }

        }

        private void btnSelectXsdNode_Click(object sender, RoutedEventArgs e)
        {
            if (!initXsdForm()) return;

            var dlg = f.ShowDialog();
            if (dlg == System.Windows.Forms.DialogResult.OK)
            {
                var node1 = getXsdNodeInfo(f);
                // The required flag is copied only for element nodes.
                if(node1.IsElement)
                {
                    cbRequired.IsChecked = node1.ReqElement;
                }

                currGrid.XsdPath = f.FullPath;
                tbNodeName.Text = f.SelectedNode.Text;
                tbXsdPath.Text = f.FullPath;
                
                btnSetNodeName_Click(null, null); //командой выше не сработал тригер
            }
        }

        /// <summary>
        /// The callback returns false to stop the scan at the first panel whose Name1 matches; null
        /// is returned when none matches.
        /// </summary>
        private WpfFormsEditor.compo.PanelOneProp getPanelByPropName(string s)
        {
            WpfFormsEditor.compo.PanelOneProp res = null;
            procAtribPanelsWithBreak((p) =>
            {
                if (p.Name1 == s)
                {
                    res = p;
                    return false;
                }
                else return true;
            });
            return res;
        }

        private void setTextToPAnelByName(string s, string s2)
        {
            // The named panel must exist, because its setter is called without a null check.
            var p00 = getPanelByPropName(s);
            p00.settext(s2);
            createToolTipIfNeeded(p00);
        }

        private CommonLib.XSD.XsdNodeInfo getXsdNodeInfo(XsdTreeForm f1)
        {
            XsdNodeInfo res = new XsdNodeInfo(f1);
            return res;
        }

        private void btnSelectXsdAtrib_Click(object sender, RoutedEventArgs e)
        {
            if (!initXsdForm()) return;

            var dlg = f.ShowDialog();
            if (dlg == System.Windows.Forms.DialogResult.OK)
            {
                // Order matters: TagName is set first, then restriction and required values, and
                // only then are all panels applied to the selected element.
                setTextToPAnelByName("TagName", f.SelectedNode.Text);

                var node1 = getXsdNodeInfo(f);
                setRestrictsIfNeeded(node1);

                btnSetAtrib_Click(null, null); //командой выше не сработал тригер
            }
        }

        private void setRestrictsIfNeeded(XsdNodeInfo n)
        {
            // The restr panel is written only when the node has facets, so a node without facets
            // leaves the previous text in place; Required is always overwritten.
            if (n.IsHasFacets) {
                string s = getOneLongFacet(n);
                setTextToPAnelByName("restr", s);
                
            }
            var p0 = getPanelByPropName("Required");
            p0.setBool(n.IsRequired);
        }

        private string getOneLongFacet(XsdNodeInfo node1)
        {
            string s = CommonWpfLib.XSD.PanelCreateRestrict.getWhole(node1);
            return s;
        }

        private void btnCopyXsdToTagname_Click(object sender, RoutedEventArgs e)
        {
            
            // The last backslash-separated segment becomes the node name, e.g. "root\sec\field"
            // gives "field", and the grid properties are then reapplied.
            var a1 = tbXsdPath.Text.Split('\\');
            if (a1.Length == 0) return;

            tbNodeName.Text = a1[a1.Length - 1];

            setGridProps_Click(null, null); //командой выше не сработал тригер
        }

        /// <summary>
        /// выполняется при выборе пункта из списка
        /// </summary>
        private void listBoxStyles_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (listBoxStyles.SelectedItems.Count == 0) return;

            // Applies the chosen style to the sample text block as a preview only.
            var si = listBoxStyles.SelectedItems[0] as WpfFormsEditor.classes.StyleInfo;
            si.setStyleToElement(tbSampleStyle);
        }

        /// <summary>
        /// cтили-----
        /// </summary>
        private void btnCreateStyle_Click(object sender, RoutedEventArgs e)
        {
            WinCreateStyle ws1 = new WpfFormsEditor.form.WinCreateStyle(listBoxStyles);
            if (ws1.ShowDialog() == true)
            {
                addStyleToList(ws1);
            }
        }

        private void btnCreateStyleFrom_Click(object sender, RoutedEventArgs e)
        {
            addOrChangeStyle(false);


        }

        private void btnChangeStyle_Click(object sender, RoutedEventArgs e)
        {
            addOrChangeStyle(true);
        }

        private WpfFormsEditor.classes.StyleInfo getSelectedStyle()
        {
            if (listBoxStyles.SelectedItem == null) return null;
            WpfFormsEditor.classes.StyleInfo si1 = listBoxStyles.SelectedItem as WpfFormsEditor.classes.StyleInfo;
            return si1;
        }

        private void addOrChangeStyle(bool change)
        {
            // Both creating from an existing style and changing it need a selected style as the
            // starting point.
            if (listBoxStyles.SelectedItems.Count == 0)
            {
                engineLib.tell("Не выбран стиль");
                return;
            }

            var si1 = listBoxStyles.SelectedItems[0] as WpfFormsEditor.classes.StyleInfo;

            WinCreateStyle ws1 = new WpfFormsEditor.form.WinCreateStyle(listBoxStyles, si1, change);
            if (ws1.ShowDialog() == true)
            {
                if (change)
                {
                    var nw = ws1.getStyleInfo();
                    var c1 = listBoxStyles.SelectedIndex;
                    // Remove then insert at the same index keeps the edited style in its place in
                    // the list; every element is then restyled so they pick up the change.
                    listBoxStyles.Items.RemoveAt(c1);
                    listBoxStyles.Items.Insert(c1, nw);

                    listBoxStyles.SelectedIndex = c1;

                    setStylesToAllElements();
                    setMody(true);
                }
                else
                {
                    // A style derived from the selected one is appended and then applied to the
                    // current selection.
                    addStyleToList(ws1);
                    btnSetSelectedStyle_Click(null, null);
                }

            }
        }

        private void addStyleToList(WpfFormsEditor.form.WinCreateStyle w)
        {
            var si = w.getStyleInfo();
            addStyleToList(si);
        }

        private void addStyleToList(WpfFormsEditor.classes.StyleInfo si1)
        {
            listBoxStyles.Items.Add(si1);
            // The new style becomes the selected, visible item, and the document is marked
            // modified.
            listBoxStyles.SelectedIndex = listBoxStyles.Items.Count - 1;
            listBoxStyles.ScrollIntoView(si1);

            setMody(true);
        }

        private void Button_Click_8(object sender, RoutedEventArgs e)
        {
            // Fills the reference document and map with fixed sample data; the map's Add is called
            // with the same keys on each click.
            string s = @"<refs>
<ref name='ref1' >
    <item>1-a</item>
    <item>2-aa</item>
</ref>
<ref name='ref2' >
    <item>21-b</item>
    <item>22-bb</item>
</ref>
</refs>";
            docRefs.LoadXml(s);

            List<string> ls = new List<string>
            {
                "1-началка", "2-вторушка"
            };
            mapRefs.Add("ref_1", ls);

            ls = new List<string>
            {
                "21-квар один","22-квар два"
            };
            mapRefs.Add("ref_2", ls);

            setMody(true);
        }


        private void procRefs(Action<XmlNode, string> act)
        {
            // Calls the action for each ref child of the root element with its name; a ref without
            // a name attribute makes the Value access throw.
            foreach (XmlNode n1 in docRefs.DocumentElement.SelectNodes("ref"))
            {
                string s = n1.Attributes["name"].Value;

                act(n1, s);

            }
        }
        /// <summary>
        ///jрасставить идентификаторы
        /// </summary>
        private void setIdentifiers_Click(object sender, RoutedEventArgs e)
        {
            
            try
            {
            List<string> listIdent = new List<string>();
            // listIdent is empty here, so numbering starts at 1.
            int i = listIdent.Count + 1;
            int added = 0;
            // First pass collects all existing Ids so that generated ones can avoid them.
            processElements((UIElement u0) =>
            {
                var e0 = u0 as IElement;
                if (e0 != null && !string.IsNullOrWhiteSpace(e0.Id)) listIdent.Add(e0.Id);
            });
            processElements((UIElement ui) =>
            {
                if (ui is IElement)
                {
                    var n1 = ui as IElement;
                    if (string.IsNullOrWhiteSpace(n1.Id))
                    {
                        // Panels get a "p" prefix and other elements "a"; the number is the
                        // element's position among all IElements, counting those that already have
                        // an Id, so the third element, if unnamed and not a panel, becomes "a3".
                        string ss = (ui is ITagablePanel) ? "p" : "a";
                        ss += i.ToString();

                        // When the generated name is taken, "1" is appended until it is free, e.g.
                        // "a3" becomes "a31" and then "a311".
                        if (listIdent.Contains(ss)) //аварийная ситуация
                        {
                            ss = getNewName(ss, listIdent);
                        }

                        // Each new Id is recorded at once so that later elements in the same pass
                        // cannot receive it.
                        n1.Id = ss;
                        added++;

                        listIdent.Add(ss);
                    }
                    i++;
                }
            });
            }catch(Exception e2)
            {
                runEx(e2);
            }
        }

        private string getNewName(string old, List<string> list)
        {
            while (list.Contains(old))
            {
                old += "1";
            }
            return old;
        }



        private void xaml_Click_10(object sender, RoutedEventArgs e)
        {
            // Expects the selected tab's content to be a ScrollViewer and shows the XAML of what
            // it holds.
            ScrollViewer sv1 = tab1.SelectedContent as ScrollViewer;
            CommonWpfLib.utils.CommonHelper.showXaml(sv1.Content as FrameworkElement);
        }

        private void Button_Click_11(object sender, RoutedEventArgs e)
        {
            if(cbTemplates.SelectedItem == null)
            {
                engineLib.tell("не выбран шаблон");
            }
            else
            {
                var cbi1 = cbTemplates.SelectedItem as ComboBoxItem;

                // The combo item's Tag holds the template type; an instance is created through its
                // parameterless constructor and inserted at the current position.
                var tp = cbi1.Tag as Type;
                var t2 = Activator.CreateInstance(tp);

                var fe = t2 as FrameworkElement;

                processInsert(() =>
                {
                    return fe;
                });
            }
        }

        private void Button_Click_12(object sender, RoutedEventArgs e)
        {
            string xsd1 = getXsdFullName();

            if (xsd1 == null) return;
            Parser p0 = new Parser(xsd1);
            var map1 = p0.getMapAtribs();
        }




        private void SchemaValidationHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
        }


        /// <summary>
        /// получить все схемы, которые есть в папке
        /// </summary>
        private List<string> getAllSchemasNames()
        {
            List<string> res1 = new List<string>();

            // Returns an empty list when the form has not been saved.
            if (string.IsNullOrWhiteSpace(currFilename)) return res1;

            string fn = Path.GetFileNameWithoutExtension(currFilename);
            string dir1 = Path.GetDirectoryName(currFilename);

            // Matches every schema whose name starts with the form name in the same folder only:
            // for "d\form1.xml" this finds "form1.xml.xsd" and "form1_extra.xsd", and also
            // "form10.xsd".
            string[] rr = Directory.GetFiles(dir1,fn+"*.xsd",SearchOption.TopDirectoryOnly);

            return new List<string>(rr);
        }


        //проверка загрузки мп атрибутов------------------------
        private bool reloadMapAtribsIfNeeded()
        {
            // The map is built once and reused until mapAtribs is set back to null; false is
            // returned only when no main schema path can be found.
            if (mapAtribs == null)
            {

                //загружаем main schema-----------------
                string file1 = getXsdFullName(false);
                if (file1 == null)
                {
                    return false;
                }

                // parser1 is kept because setRestrictsToAtrib builds node info with it, including
                // for attributes merged from other schemas.
                parser1 = new Parser(file1);
                mapAtribs = parser1.getMapAtribs();

                int count1 = mapAtribs.Count;
                int c1 = 0;

                //ищем прочие схемы----------------------------
                var sc1 = getAllSchemasNames();
                if (sc1.Count > 0)
                {

                    foreach (string xsd1 in sc1)
                    {
                        // Paths are compared case-insensitively so the main schema is not parsed
                        // twice.
                        if (xsd1.ToLower() == file1.ToLower()) continue;

                        var par1 = new Parser(xsd1);
                        var mapAtribs1 = par1.getMapAtribs();

                        //присоединяемся, только если еще не было
                        foreach (var atrb1 in mapAtribs1)
                        {
                            // Keys already present are kept, so the main schema wins over extras
                            // and among extras the file listed first wins.
                            if(!mapAtribs.ContainsKey(atrb1.Key)) {
                                mapAtribs.Add(atrb1.Key, atrb1.Value);
                                c1++;
                            }
                        }
                    }
                }


                // Logs the main schema's attribute count and the number added from the other
                // schemas.
                log2Screen(String.Format("загружено атрибутов из основной схемы и дополнительных: {0}/{1}",count1,c1));

                return true;
            }
            else return true;
        }

        /// <summary>
        /// установить квантификаторы для переданного атрибута
        /// </summary>
        /// <param name="a">найти квантификаторы для указанного атрибута</param>
        private int setRestrictsToAtrib(WpfFormsLib.classes.fake.IFakeAttrib a)
        {
            // Requires a successful reloadMapAtribsIfNeeded first, since mapAtribs and parser1 are
            // read directly. Returns 1 when the attribute's TagName is in the map and 0 otherwise;
            // Required is set on a match even when there are no facets.
            if (mapAtribs.ContainsKey(a.TagName))
            {
                XsdNodeInfo xsn = new XsdNodeInfo(mapAtribs[a.TagName], parser1);
                if (xsn.IsHasFacets)
                {
                    string s = getOneLongFacet(xsn);
                    a.restr = s;
                }
                a.Required = xsn.IsRequired;
                return 1;
            }
            else return 0;
        }
    }
}
