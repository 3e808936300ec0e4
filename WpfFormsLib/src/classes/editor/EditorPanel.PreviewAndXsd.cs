/*
 * Handles the editor panel's menu, button and key events. These cover editing the attributes of
 * the selected fakes, moving tables and resetting their row heights, and managing the style list.
 * They also bind a grid or an attribute to a node of the form's XSD schema, generate missing
 * element Ids, and preview the form. The preview saves the current edits, picks a FormProcGeneric
 * processor and shows it in a PanelNabivalka inside a modal window. Most handlers call
 * setMody(true) after they change the document, and they share the state currFilename, currGrid,
 * listProcessors, the cached XsdTreeForm f, listBoxStyles and docRefs. getProc1 relies on
 * loadPocessors having filled listProcessors first, and the XSD handlers rely on initXsdForm
 * having set f.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using WpfFormsLib.classes;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.compo;
using CommonWpfLib.utils;
using CommonWpfLib.XSD;
using System.Windows.Threading;
using Microsoft.Win32;
using WpfFormsEditor.classes;
using WpfFormsEditor.form;
using System.Windows.Controls.Primitives;
using System.Security.Principal;
using WpfFormsLib.forms;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.dirs;
using CommonWpfLib.XSD.forms;
using CommonWpfLib.XSD.forms;
using CommonWpfLib.forms;
using CommonLib.XSD;
using CommonLib.XSD.forms;
using WpfFormsLib.classes.editor;
using System.IO;
using System.Windows.Automation.Peers;
using CommonLib.xml;
using Abonent = WpfFormsLib.classes.Abonent;
using System.Reflection;
using CommonLib.util;
using CommonWpfLib.xsl;
using System.Xml;
using CommonLib;
using WpfFormsLib.classes.fake.boxes;
using MelveLin;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel : UserControl, IEditorPanel
    {
            /// <summary>
            /// After the user confirms, walks every element through processElements, sets the
            /// TagName of each GridSplittered2 to an empty string, and then marks the document
            /// modified.
            /// </summary>
            private void mnuKillAllTags_Click(object sender, RoutedEventArgs e)
            {
                if (!ask("Удалить все теги всех таблиц?")) return;
                processElements(ui=>
                {
                    if (ui is GridSplittered2)
                    {
                        var gs = ui as GridSplittered2;
                        gs.TagName = "";
                    }
                });
                setMody(true);
               
            }

            private void mnuBackup_Click(object sender, RoutedEventArgs e)
            {
                if (!ask("Сделать бэкап?")) return;
                // Backs up ndpi.xml from the current directory under the same name with ".bak"
                // appended; the true argument lets File.Copy overwrite an earlier backup.
                var inFic = getFilenameInCurrDir("ndpi.xml");
                var outFic = inFic + ".bak";
                File.Copy(inFic, outFic,true);

                tell("сохранено: " + outFic);

            }

     
        private void tbNodeName_TextChanged(object sender, TextChangedEventArgs e)
            {
            }

     
            /// <summary>
            /// Enter in a grid-name text box remembers that box's name in lastGridTbName and then
            /// applies the grid properties as if the button were pressed. Other keys are ignored.
            /// </summary>
            private void tbNodeName_KeyDown(object sender, KeyEventArgs e)
            {
                if (e.Key == Key.Return)
                {
                    TextBox tb = sender as TextBox;
                    if (tb != null)
                    {
                        // The name is stored before setGridProps_Click runs, so that call can tell
                        // which text box started it.
                        lastGridTbName=tb.Name;
                    }
                    setGridProps_Click(sender, null);
                }
            }

            private void mnuSaveCopyAs_Click(object sender, RoutedEventArgs e)
            {
                saveAs(true);
            }

         
           
            private void CheckBox_Click(object sender, RoutedEventArgs e)
            {
            }

            /// <summary>
            /// Toggling the clonable checkbox applies the grid properties at once, with no separate
            /// confirm step.
            /// </summary>
            private void cbIsClonable_Click(object sender, RoutedEventArgs e)
            {
                setGridProps_Click(sender, null);
            }

          

            /// <summary>
            /// Moves the wrapper of the one selected table. It refuses when no table or more than
            /// one table is selected.
            /// </summary>
            private void btnMoveUpTable_Click(object sender, RoutedEventArgs e)
            {
                var selectedTables = getSelectedTables();
                if (selectedTables.Count==0)
                {
                    tell("нет выбранных таблиц!");
                    return;
                }
                if (selectedTables.Count>1)
                {
                    tell("должна быть выбрана одна таблица!");
                    return;
                }

                var but = sender as Button;
                var t = but.Tag as string;

                // A button Tag of "1" gives +1, and any other Tag, including a missing one, gives
                // -1. moveToCommon decides what each sign means.
                int up;
                if (t == "1") up = 1;
                else up = -1;


                var h1 = selectedTables[0];
                // The move is applied to the table's parental wrapper, not to the table itself.
                var gw = h1.getParentalWrapper();

                moveToCommon(up,gw);
                setMody(true);
            }

            /// <summary>
            /// Returns false when the trimmed attribute name contains whitespace. Split() with no
            /// arguments splits on whitespace, so "a  b" yields three pieces and fails, while an
            /// empty box yields one empty piece and passes.
            /// </summary>
            private bool checkSpaces()
            {
                var spaces = tbAtrName.Text.Trim().Split();
                if (spaces.Length>1)
                {
                    return false;
                }
                return true;
            }

            private void reloadAllIds()
            {
                // Refreshes the cached listAllIds from the current attributes. It is called after
                // edits that may have changed an Id.
                listAllIds = getAllAtribsIds();
            }

            /// <summary>
            /// Applies attribute panel values in one of two ways. A PanelOneProp sender whose
            /// editor and property are in the lists below writes just that property to all selected
            /// fakes and returns. Every other call, including the null sender used by Enter, paste
            /// and the XSD handlers, copies every common property into the fake handed over by
            /// processOnlyOneSelectedFake.
            /// </summary>
            private void btnSetAtrib_Click(object sender, RoutedEventArgs e)
            {
                var panOne = sender as PanelOneProp;
                if (panOne != null)
                {
                    List<string> inTextBoxes = new List<string>()
                    {
                        "Descr",
                        "Check",
                        "Id",
                        "CalcMember",
                        "restr",
                        "Z",
                    };

                    // Only these six text properties are written to several selected fakes at
                    // once. Any other text property from a panel falls through to the single-fake
                    // path.
                    if (panOne.getElement() is TextBox && inTextBoxes.Contains(panOne.Name1))
                    {
                        setNonSinglySelectedTextBox(panOne);
                        return;
                    }
                    List<string> inCheckboxes = new List<string>()
                    {
                        "AC",
                        "CanAC",
                        "Required",
                        "IsInnerWrap",
                    };
                    var check = panOne.getElement();
                    // The same rule applies to checkbox editors, limited to these four boolean
                    // properties.
                    if (check is CheckBox && inCheckboxes.Contains(panOne.Name1))
                    {
                        setNonSinglySelectedCheckBox(panOne);
                        return;
                    }

                }

                processOnlyOneSelectedFake(f =>
                {
                    if (f is IFakeAttrib)
                    {
                        var f1 = f as IFakeAttrib;
                        var props = AttribFakeGeneric.getCommonProps();
                        // Each common property is read from its own panel by getPanelByProp and
                        // written by reflection, so the panel's getValue1 result must be
                        // assignable to the property's type.
                        foreach (var propertyInfo in props)
                        {
                            var panOne1 = getPanelByProp(propertyInfo);
                            var val = panOne1.getValue1();
                            propertyInfo.SetValue(f1, val, null);
                        }

                        // Only AttribFakeGeneric fakes are highlighted here. Other IFakeAttrib
                        // implementations just receive the values.
                        if (f1 is AttribFakeGeneric)
                        {
                            (f1 as AttribFakeGeneric).light();
                        }

                        setMody(true);
                    }
                });
                setFakeAtribColor();

                // The lambda always returns true, which procAtribPanelsWithBreak treats as
                // "continue" (see getPanelByPropName). As a result, the star is hidden on every
                // panel.
                procAtribPanelsWithBreak(p =>
                {
                    p.hideStar();
                    return true;
                });


              

            }

            /// <summary>
            /// Writes the panel's checkbox state to the same-named property of each selected fake.
            /// The property is looked up on each fake's runtime type, and an indeterminate
            /// IsChecked (null) is stored as false.
            /// </summary>
            private void setNonSinglySelectedCheckBox(PanelOneProp pan)
            {
                var tb = pan.getElement() as CheckBox;

                procSelFakesExt((ifa, fe) =>
                {
                    var pi = ifa.GetType().GetProperty(pan.Name1);
                    pi.SetValue(ifa, tb.IsChecked == true, null);
                    ifa.light();
                });
                pan.hideStar();
                setMody(true);
            }

            /// <summary>
            /// Writes the panel's text to the same-named property of each selected fake.
            /// reloadAllIds runs afterwards because the edited property may be Id, and listAllIds
            /// must reflect the new values.
            /// </summary>
            private void setNonSinglySelectedTextBox(PanelOneProp pan)
            {
                var tb = pan.getElement() as TextBox;

                procSelFakesExt((ifa, fe) =>
                {
                    var pi = ifa.GetType().GetProperty(pan.Name1);
                    pi.SetValue(ifa, tb.Text, null);
                    ifa.light();
                });
                reloadAllIds();
                pan.hideStar();
                setMody(true);
            }

            private void cbAttRequired_Click(object sender, RoutedEventArgs e)
            {
                // isChangingAtrValueByProgramm is set while code fills the checkboxes, so this
                // guard keeps programmatic updates from being written back into the fakes.
                if (isChangingAtrValueByProgramm) return;
                // Sets Required on each selected fake and marks the document modified once per
                // fake. When nothing is selected, neither happens.
                processSelectedFakes(f =>
                {
                    (f as IFakeAttrib).Required = cbAttRequired.IsChecked == true;

                    setMody(true);
                });
            }

         

            private void tbAtrName_KeyDown(object sender, KeyEventArgs e)
            {
                // Enter in the attribute name box applies the attributes with a null sender, so it
                // always takes the single-fake path of btnSetAtrib_Click.
                if (e.Key == Key.Return) btnSetAtrib_Click(null, null);
            }





            /// <summary>
            /// Linear scan of the style list by getName. Returns the first match, or null when no
            /// style has that name.
            /// </summary>
            private StyleInfo getStyleByName(string s)
            {
                for (int i = 0; i < listBoxStyles.Items.Count; i++)
                {
                    var si=listBoxStyles.Items[i] as StyleInfo;
                    if (si.getName() == s) return si;
                }
                return null;
            }





            private void Button_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    // Shows the text returned by rsHelper.getControls. The catch rethrows, so any
                    // exception reaches the caller unchanged.
                    string controls = rsHelper.getControls();
                    engineLib.tell(controls);

                }
                catch (Exception exception)
                {
                   throw;
                }
            }



            /// <summary>
            /// Returns the selected main tab's content when it is a nested TabControlFake, and null
            /// for any other content.
            /// </summary>
            private TabControlFake getCurrentTabFake()
            {
                var selectedItem = tab1.SelectedItem as TabItem;
                if (selectedItem.Content is TabControlFake)
                {
                    return selectedItem.Content as TabControlFake;
                }
                return null;
            }


            /// <summary>
            /// Renames the selected inner tab of the current nested tab control, using a header
            /// built by createTabHeader from the trimmed text. It does nothing when the main tab
            /// holds no TabControlFake.
            /// </summary>
            private void btnSetTabTitle_Click1(object sender, RoutedEventArgs e)
            {
                TabControlFake t1 = getCurrentTabFake();
                if (t1!=null)
                {
                    var tab=t1.SelectedItem as TabItem;
                    tab.Header = createTabHeader(tbTabNameFake.Text.Trim());
                    setMody(true);
                }
            }

            private void mnuHelp_Click(object sender, RoutedEventArgs e)
            {
                var ui = engineLib.getHelpEditor();
                WindowShowHelp w = new WindowShowHelp(ui);
                // The help window is owned by the panel's window and shown modally, so the editor
                // waits until it is closed.
                w.Owner = getWindowOfThisPanel();
                w.ShowDialog();
               
            }

            /// <summary>
            /// Puts clipboard text into the attribute name box and applies it on the single-fake
            /// path. Empty or whitespace-only clipboard text is refused, and other text is used
            /// untrimmed.
            /// </summary>
            private void btnPastAndSet_Click(object sender, RoutedEventArgs e)
            {
                string s = Clipboard.GetText();
                if (string.IsNullOrWhiteSpace(s))
                {
                    tell("Нет текста в буфере");
                    return;
                }
                tbAtrName.Text = s;
                btnSetAtrib_Click(null, null);
            }

            private void Button_Click_6(object sender, RoutedEventArgs e)
            {
                // Copies the current TagName panel value into the Id panel and then applies the
                // attributes, so the selected fake's Id ends up equal to its tag name.
                PanelOneProp tagName = getPanelByPropName("TagName");
                PanelOneProp id = getPanelByPropName("Id");
                id.settext(tagName.getValue1().ToString());
                btnSetAtrib_Click(null, null);
            }

            private void Button_Click_7(object sender, RoutedEventArgs e)
            {
   
                // Replaces this element via substituteMeForHim with a new, empty Grid.
                substituteMeForHim(new Grid());
            }

        #region формат строк

            /// <summary>
            /// Resets the height of the current row of the current table. A non-null string from
            /// resetRowHeight is a message shown to the user; null means success, and only then is
            /// the document marked modified.
            /// </summary>
            private void releaseRow_Click(object sender, RoutedEventArgs e)
            {
                processCurrTable(t =>
                {
                    var y = t.getCurrRow();
                    var s2 = t.resetRowHeight(y);
                    if (s2 != null)
                    {
                        tell(s2);
                    }
                    else setMody(true);

                });
            }

            private void releaseAllRows_Click(object sender, RoutedEventArgs e)
            {
                // Resets the height of every row of the current table through resetAllRowsHeigh.
                processCurrTable(t =>
                {
                    t.resetAllRowsHeigh();
                });
            }

            private void MenuItem_Click_3(object sender, RoutedEventArgs e)
            {
                // Shows the current table's row heights as the text built by
                // getRowsHeightAsString.
                processCurrTable(t =>
                {
                    var s = t.getRowsHeightAsString();
                    tell(s);
                });
            }

        #endregion

            private void cbAttPass_Click(object sender, RoutedEventArgs e)
            {
                // The same guard and per-fake update as cbAttRequired_Click, applied to the Pass
                // flag.
                if (isChangingAtrValueByProgramm) return;
                processSelectedFakes(f =>
                {
                    (f as IFakeAttrib).Pass = cbAttPass.IsChecked == true;

                    setMody(true);
                });
            }


            private Abonent getTestAbn()
            {
                Abonent res = new Abonent();
                res.Inn = "7725000888";
                if (rbPhisics.IsChecked == true)
                {
                    res.Inn = "784500002010";
                }
                res.Name = "тестовый";
                res.xml = abn2;

                return res;
            }

            /// <summary>
            /// Compares the name of the file's parent folder with the forms subfolder of DirRS. For
            /// "C:\x\sub\f.xml" the compared name is "sub". Because GetFileNameWithoutExtension is
            /// applied to the folder path, a folder named "a.b" is compared as "a".
            /// </summary>
            private bool isRSfile(string filename1)
            {
                DirRS rs=new DirRS();
                var endDir=System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetDirectoryName(filename1));
                var res = endDir == rs.getSubFolderOfForms();
                return res;
            }
            /// <summary>
            /// Chooses a processor for a form file. Files in the RS folder always get
            /// generic_rosstat. Other files get the first entry of listProcessors whose
            /// getFormFilename equals the file name without its extension, compared in lower case,
            /// or null when there is none. listProcessors must already be filled by loadPocessors.
            /// </summary>
            private FormProcGeneric getProc1(string filename1)
            {
                var s = System.IO.Path.GetFileNameWithoutExtension(filename1).ToLower();

                var isRSform = isRSfile(filename1);
                if (isRSform) return new generic_rosstat();
                FormProcGeneric fpg = null;
                foreach (var fp in listProcessors)
                {
                    var s1 = fp.getFormFilename().ToLower();
                    if (s1==s)
                    {
                        fpg = fp;
                        break;
                    }
                }

                return fpg;
            }

            /// <summary>
            /// Rebuilds listProcessors from scratch. It takes the FormProcGeneric types found
            /// through AssemblyHelper first, then those in each extra library returned by
            /// engineLib.getExtraResLibs. Because getProc1 takes the first match, built-in
            /// processors win over extra-library processors with the same form file name.
            /// </summary>
            private void loadPocessors()
            {
                listProcessors = new List<FormProcGeneric>();
                var types1 = AssemblyHelper.loadSomeTypes(typeof(FormProcGeneric), typeof(FormProcGeneric));
                loadProcs1(types1);

                var extraLibs = engineLib.getExtraResLibs();
                foreach (var extraLib in extraLibs)
                {
                    var a1 = Assembly.LoadFrom(extraLib);
                    types1 = AssemblyHelper.loadSomeTypes(a1, typeof(FormProcGeneric));
                    loadProcs1(types1);
                }
            }

            private void loadProcs1(List<Type> types1)
            {
                foreach (var type in types1)
                {
                    // Activator.CreateInstance needs a public parameterless constructor, so each
                    // processor type found must have one.
                    FormProcGeneric gp = (FormProcGeneric) Activator.CreateInstance(type);
                    listProcessors.Add(gp);
                }
            }

            /// <summary>
            /// Goes up three folders from the application base directory and then into
            /// ValmeVex\bin\Debug\doc. With base "C:\a\b\c\d\" the result is
            /// "C:\a\ValmeVex\bin\Debug\doc" after GetFullPath resolves the "..".
            /// </summary>
            private string DirWithFormsFullPath
            {
                get
                {
                    var s7 = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\..\ValmeVex\bin\Debug\doc");
                    s7 = System.IO.Path.GetFullPath(s7);
                    return s7;
                }
            }

        /// <summary>
        /// Returns the file's full path without its extension. For "C:\f\form.xml" the result is
        /// "C:\f\form", because the empty subFolder adds no segment to Path.Combine.
        /// </summary>
        private string getFullFilename(string way1)
        {
            string subFolder = "";//Подпапка с формами!
            var fileName = System.IO.Path.GetFileNameWithoutExtension(way1);
            var s=System.IO.Path.GetDirectoryName(way1);
            var directoryName8 = System.IO.Path.Combine(s, subFolder,fileName);

            return directoryName8;
        }

            /// <summary>
            /// RS-folder files save their references with writeRefsRosstat, and every other file
            /// uses writeRefs.
            /// </summary>
            private Action<XmlTextWriter> getRefWriter(string s)
            {
                var res=isRSfile(s);
                if (res)
                {
                    return writeRefsRosstat;
                }
                else return writeRefs;
            }

            /// <summary>
            /// Previews the form as a user would see it in a modal window. The file is saved first
            /// if needed, a processor and abonent are chosen, and the preview opens on the tab that
            /// is currently selected. Any exception is passed to runEx.
            /// </summary>
            private void view_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    int groupersCount = 0;
                    processElements(u =>
                    {
                        if (u is GridSplittered2)
                        {
                            var cc=(u as GridSplittered2).Children;
                            groupersCount++;
                        }
                    });
    
                    // A document without a filename is first offered for saving. If currFilename
                    // is still null after that call, the preview stops.
                    if (currFilename==null)
                    {
                        btnSave_Click(null,null);
                    }
                    if (currFilename==null)
                    {
                        return;
                    }
                    var fn = currFilename;

                    // With unsaved edits, the form is written to a same-named file in the temp
                    // folder. The preview then shows the current edits without overwriting the
                    // real file.
                    if (mody)
                    {
                        var v=System.IO.Path.GetTempPath();
                        var file = System.IO.Path.GetFileName(currFilename);
                        fn = System.IO.Path.Combine(v,file);
                        // The refs writer is picked from the real path, because isRSfile checks
                        // the parent folder name, and for a copy in the temp folder that name is
                        // the temp folder's own.
                        var r = getRefWriter(currFilename);
                        savePure(fn,r);
                    }

                    // Processor info is looked up by the lowercased file name without extension.
                    // This name is the same for the temp copy and the real file.
                    var refHelper = getRefHelper();
                    var fileName = System.IO.Path.GetFileNameWithoutExtension(fn).ToLower();
                    var info = refHelper.getProcByFilename(fileName);

                    Abonent abn;
                    // With no abonent chosen, the test abonent is built and initialized from its
                    // xml. Otherwise the chosen combo item is used as is.
                    if (cbAbonents.SelectedItem == null)
                    {
                        abn = getTestAbn();
                        abn.initViaXml();
                    }
                    else abn = cbAbonents.SelectedItem as Abonent;
                    
                  
                    FormInfo fi1 = new FormInfo();
                    // FilePath is taken from fn, so after unsaved edits it points to the temp
                    // copy, and it has no extension (see getFullFilename). Corr is fixed at 0.
                    fi1.FilePath = getFullFilename(fn);
                    fi1.Corr = 0;

                    // The period text joins the selected category and the period number with "_".
                    // Category "X" and number "3" give "X_3", which PeriodItem.parse reads, and
                    // PeriodInfo is then built with the constant 2010.
                    var s = (cbPeriodCat.SelectedItem as ComboBoxItem).Content as string;
                    var pi2 = PeriodItem.parse(s + "_" + tbPeriodNum.Text);
                    fi1.PeriodOnForm = new PeriodInfo(pi2, 2010);

                    fi1.ProcInfo=info;
                    FormProcGeneric proc1;
                    // Processor choice runs in this order: the processor made from the looked-up
                    // info, then getProc1 on the real currFilename, then a default. The default is
                    // generic_nbo_default when cbNboView is checked, else FormProcDefaultFree when
                    // isHasRootTab, else FormProcDefault.
                    if (fi1.ProcInfo == null)
                    {
                        proc1 = getProc1(currFilename);
                    }
                    else proc1 = fi1.createProcessor();

                    if (proc1 == null)
                    {
                        if (cbNboView.IsChecked==true)
                        {
                           proc1=new generic_nbo_default();
                        }
                        else
                        {
                            if (isHasRootTab)
                            {
                                proc1=new FormProcDefaultFree();
                            }
                            else
                            proc1 = new FormProcDefault();
                        }
                      
                       
                    }
                    // Every processor, whichever way it was chosen, is set to editor mode, gets
                    // the form info and the calc-at-start flag, and has initialized reset to
                    // false.
                    proc1.IsEditor = true;
                    proc1.setFormInfo(fi1);
                    proc1.IsCalcAtStart = cbCalcAtStart.IsChecked == true;
                    proc1.initialized = false;

                    var pan = new PanelNabivalka(proc1,abn);

                    var currentTabItemContent = getCurrentTabItemContent();


                    // The preview opens on the same main tab index, and on the selected inner tab
                    // when the main tab holds a TabControlFake. Otherwise -1 is passed for the
                    // inner index.
                    var i1 = -1;
                    if (currentTabItemContent is TabControlFake) i1 = (currentTabItemContent as TabControlFake).SelectedIndex;
                    pan.setPageToShow(tab1.SelectedIndex, i1);

                    // The panel is nested in two grids inside a nearly full-screen, centered
                    // window shown modally, so the editor waits until the preview closes.
                    Window w = new Window();
                    w.SetAlmostFullscreenWindowSize();
                    w.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                    Grid g9=new Grid();
                    Grid g8 = new Grid();
                    g8.Children.Add(pan);
                    g9.Children.Add(g8);

                    w.Content = g9;


                    w.ShowDialog();
                }
                catch (Exception ex)
                {
                    runEx(ex);
                }
            }

            /// <summary>
            /// Returns the selected main tab's content as a FrameworkElement, or null when the
            /// content is not one.
            /// </summary>
            private FrameworkElement getCurrentTabItemContent()
            {
                var selectedItem = tab1.SelectedItem as TabItem;
                return selectedItem.Content as FrameworkElement;

            }



            private void tbClass_TextChanged(object sender, TextChangedEventArgs e)
            {
                // Any edit of the class text marks the document modified.
                setMody(true);
            }





            /// <summary>
            /// After confirmation, deletes the selected inner tab when the main tab's main element
            /// is a TabControlFake. Otherwise it deletes the selected main tab itself.
            /// </summary>
            private void btnDeleteTab_Click(object sender, RoutedEventArgs e)
            {
                if (!ask("Удалить вкладку?")) return;

                FrameworkElement fe = getMainElementOfTab(tab1.SelectedItem as TabItem);
                if (fe is TabControlFake)
                {
                    var tc = fe as TabControlFake;
                    tc.Items.Remove(tc.SelectedItem);
                }
                else
                {
                    tab1.Items.Remove(tab1.SelectedItem);

                }
                setMody(true);
            }


            /// <summary>
            /// After confirmation, deletes the selected main tab together with all of its content,
            /// nested tabs included.
            /// </summary>
            private void btnDeleteTabMain_Click(object sender, RoutedEventArgs e)
            {
                if (!ask("Удалить вкладку?")) return;
    

                tab1.Items.Remove(tab1.SelectedItem);
                setMody(true);

            }

         

        #region log

            /// <summary>
            /// Appends a line ending in CRLF to the log box and scrolls to the end. The whole text
            /// is reassigned on each call.
            /// </summary>
            private void log2Screen(string s)
            {
                var s1 = tbLog.Text;
                tbLog.Text = s1 + s + "\r\n";
                tbLog.ScrollToEnd();
            }
        #endregion

            /// <summary>
            /// Copies a chosen .xsd file next to the current form as currFilename plus ".xsd", so
            /// "C:\f\form.xml" gets "C:\f\form.xml.xsd". This is the path getXsdFullName looks for,
            /// and an existing schema is overwritten only after the user agrees.
            /// </summary>
            private void btnSchema_Click(object sender, RoutedEventArgs e)
            {
                if (String.IsNullOrWhiteSpace(currFilename))
                {
                    tell("Сначала сохраните файл или откройте новый!");
                    return;
                }
                OpenFileDialog op = new OpenFileDialog();
                op.Filter = "XSD-схема|*.xsd";
                if (op.ShowDialog() == true)
                {
                    var xsdfilename = currFilename + ".xsd";
                    if (File.Exists(xsdfilename))
                    {
                        if (!engineLib.ask("Файл уже существует. Перезаписать?")) return;
                    }
                    File.Copy(op.FileName, xsdfilename, true);
                    log2Screen("файл скопирован: " + xsdfilename);
                    setMody(true);
                }
            }

            private void Button_Click_9(object sender, RoutedEventArgs e)
            {
                // Logs a test line with the counter x and then increments it, so successive clicks
                // show increasing numbers.
                log2Screen("test_log " + x.ToString());
                x++;
            }

          

            /// <summary>
            /// Returns the folder of the current file, or null while the document has no filename.
            /// </summary>
            private string getCurrWorkDir()
            {
                if (string.IsNullOrWhiteSpace(currFilename)) return null;
                return System.IO.Path.GetDirectoryName(currFilename);
            }



        #region xsd

            /// <summary>
            /// Walks the chain returned by getParentalsChain(true) and returns the XsdPath of the
            /// first GridSplittered2 in it whose path is not blank. Returns null when none has one.
            /// </summary>
            private string findXsd(FrameworkElement fe)
            {
                var cc=fe.getParentalsChain(true);
                foreach (var o in cc)
                if (o is GridSplittered2&&!string.IsNullOrWhiteSpace((o as GridSplittered2).XsdPath))
                {
                    return (o as GridSplittered2).XsdPath;
                }
                return null;
            }

            /// <summary>
            /// Finds the schema path to open the tree at. With the attribute panel enabled, the
            /// search starts from the selected fake. Otherwise it uses currGrid's own XsdPath, then
            /// its parents, and null when there is no current grid.
            /// </summary>
            private string findXsdFromParents()
            {
                if (panelAtrib.IsEnabled)
                {
                    FrameworkElement fe = null;
                    processOnlyOneSelectedFake(f =>
                    {
                        fe = f;
                    });
                    var xsdPath = findXsd(fe);
                    return xsdPath;
                }
                
                if (currGrid == null) return null;
                if (!string.IsNullOrWhiteSpace(currGrid.XsdPath)) return currGrid.XsdPath;
                return findXsd(currGrid);
            }


            private string getXsdFullName()
            {
                return getXsdFullName(false);
            }

            /// <summary>
            /// The schema is expected at currFilename plus ".xsd". When that file is missing, null
            /// is returned, and the user is told unless silent is true.
            /// </summary>
            private string getXsdFullName(bool silent)
            {
                var res = currFilename + ".xsd";
                if (!System.IO.File.Exists(res))
                {
                    if (!silent) engineLib.tell("Не найдена схема: " + res);
                    return null;
                }
                return res;
            }
            /// <summary>
            /// Prepares the XSD tree dialog. It is created once and cached in f, so later calls
            /// reuse the form built from the first schema path. Each call resets the expansion and
            /// collapses the tree, then opens it at the nearest known XsdPath. Returns false when
            /// there is no schema or an exception occurs.
            /// </summary>
            private bool initXsdForm()
            {
                try
                {
                    var fullName = getXsdFullName();
                    if (fullName == null) return false;
                    if (f==null) f = new XsdTreeForm(fullName);
                    f.resetExpand();
                    f.IsCollapse = true;
                    var s = findXsdFromParents();
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        f.openToNode(s);
                        f.IsCollapse = false;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    runEx(ex);
                    return false;
                }
            }

            /// <summary>
            /// Binds the current grid to the chosen schema node. For an element node, cbRequired
            /// follows the node's ReqElement. The grid's XsdPath, the node name box and the path
            /// box are then filled, and the name is applied through btnSetNodeName_Click.
            /// </summary>
            private void btnSelectXsdNode_Click(object sender, RoutedEventArgs e)
            {
                if (!initXsdForm()) return;
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    var node = getXsdNodeInfo(f);
                    if (node.IsElement)
                    {
                        cbRequired.IsChecked = node.ReqElement;
                    }

                    currGrid.XsdPath = f.FullPath;
                    tbNodeName.Text = f.SelectedNode.Text;
                    tbXsdPath.Text = f.FullPath;
                    btnSetNodeName_Click(null, null);
                }
            }

            /// <summary>
            /// Returns the first attribute panel whose Name1 equals the given name, or null.
            /// Returning false from the lambda stops procAtribPanelsWithBreak at the match.
            /// </summary>
            private PanelOneProp getPanelByPropName(string s)
            {
                PanelOneProp res = null;
                procAtribPanelsWithBreak(p =>
                {
                    if (p.Name1 == s)
                    {
                        res = p;
                        return false;
                    }
                    return true;
                });
                return res;
            }

            /// <summary>
            /// Sets the text of the named panel and then lets createToolTipIfNeeded add a tooltip
            /// for it.
            /// </summary>
            private void setTextToPAnelByName(string s, string s2)
            {
                var panel = getPanelByPropName(s);
                panel.settext(s2);
                createToolTipIfNeeded(panel);

            }



            private XsdNodeInfo getXsdNodeInfo(XsdTreeForm f1)
            {
                XsdNodeInfo res = new XsdNodeInfo(f1);
                return res;
            }


            /// <summary>
            /// Fills TagName from the chosen schema node, fills restr and Required from the node's
            /// data, then applies everything on the single-fake path of btnSetAtrib_Click.
            /// </summary>
            private void btnSelectXsdAtrib_Click(object sender, RoutedEventArgs e)
            {
                if (!initXsdForm()) return;
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    setTextToPAnelByName("TagName", f.SelectedNode.Text);
                    
                 
                    var node = getXsdNodeInfo(f);
                   
                    setRestrictsIfNeeded(node);


                    btnSetAtrib_Click(null, null);
                }
            }

            /// <summary>
            /// restr is overwritten only when the node has facets, so otherwise the panel keeps its
            /// previous text. Required is always set from the node.
            /// </summary>
            private void setRestrictsIfNeeded(XsdNodeInfo n)
            {
                if (n.IsHasFacets)
                {
                    var oneLongFacet = getOneLongFacet(n);
                    setTextToPAnelByName("restr", oneLongFacet);
                }
                var p=   getPanelByPropName("Required");
                p.setBool(n.IsRequired);
            }

            private string getOneLongFacet(XsdNodeInfo node1)
            {
                // Combines all facets of the node into one string through
                // PanelCreateRestrict.getWhole.
                var s = PanelCreateRestrict.getWhole(node1);
                return s;
            }


            /// <summary>
            /// Uses the last backslash-separated segment of the XSD path as the node name, so
            /// "a\b\c" gives "c", and then applies the grid properties.
            /// </summary>
            private void btnCopyXsdToTagname_Click(object sender, RoutedEventArgs e)
            {
                var arr = tbXsdPath.Text.Split('\\');
                if (arr.Length>0)
                {
                    tbNodeName.Text = arr[arr.Length - 1];
                    setGridProps_Click(null,null);
                }
            }
        #endregion

            /// <summary>
            /// Shows the first selected style on the sample text box. Clearing the selection leaves
            /// the sample as it was.
            /// </summary>
            private void listBoxStyles_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                if (listBoxStyles.SelectedItems.Count == 0) return;
                var style = listBoxStyles.SelectedItems[0] as StyleInfo;
                style.setStyleToElement(tbSampleStyle);
            }

            private void btnCreateStyle_Click(object sender, RoutedEventArgs e)
            {
                // Opens the create-style dialog for the list, and adds and selects the new style
                // only when the dialog returns true.
                WinCreateStyle wcs = new WinCreateStyle(listBoxStyles);
                if (wcs.ShowDialog() == true)
                {
                    addStyleToList(wcs);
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

            private StyleInfo getSelectedStyle()
            {
                if (listBoxStyles.SelectedItem == null) return null;
                var s7 = listBoxStyles.SelectedItem as StyleInfo;
                return s7;
            }

            /// <summary>
            /// Requires a selected style. With change true, the dialog's result replaces the
            /// selected style and all elements are restyled. With change false, a new style is
            /// created from the selected one, added to the list, and applied to the selection.
            /// </summary>
            private void addOrChangeStyle(bool change)
            {
                if (listBoxStyles.SelectedItems.Count == 0)
                {
                    engineLib.tell("Не выбран стиль");
                    return;
                }

                var style = listBoxStyles.SelectedItems[0] as StyleInfo;

                WinCreateStyle wcs = new WinCreateStyle(listBoxStyles, style, change);
                if (wcs.ShowDialog() == true)
                {
                    if (change)
                    {
                        var stInfoCh = wcs.getStyleInfo();

                        // Removing the item and inserting at the same index keeps the style's
                        // position. The index is selected again because removing the selected item
                        // clears the selection.
                        var n = listBoxStyles.SelectedIndex;
                        listBoxStyles.Items.RemoveAt(n);
                        listBoxStyles.Items.Insert(n, stInfoCh);

                        listBoxStyles.SelectedIndex = n;
                        setStylesToAllElements();

                        setMody(true);
                    }
                    else
                    {
                        addStyleToList(wcs);
                        btnSetSelectedStyle_Click(null,null);
                    }

                }
            }

            private void addStyleToList(WinCreateStyle w)
            {
                var st = w.getStyleInfo();
                addStyleToList(st);

            }

            /// <summary>
            /// Appends the style, selects it, scrolls it into view and marks the document modified.
            /// </summary>
            private void addStyleToList(StyleInfo si1)
            {
                listBoxStyles.Items.Add(si1);
                listBoxStyles.SelectedIndex = listBoxStyles.Items.Count - 1;
                listBoxStyles.ScrollIntoView(si1);
                setMody(true);
            }

            #region InsertBox

            /// <summary>
            /// Inserts a new RefBoxFake through processInsert. The box is registered by
            /// processNewIFakes, given the default combo style, and styled before it is returned.
            /// </summary>
            private void btnInsertRefBox_Click(object sender, RoutedEventArgs e)
            {
                processInsert(() =>
                {
                    RefBoxFake te = new RefBoxFake();
                    processNewIFakes(te);
                    te.StyleName=STYLE_COMBO_DEFAULT;
                    setStyleToElementByItsStyle(te);

                    return te;
                });
            }

            private void Button_Click_8(object sender, RoutedEventArgs e)
            {
                // Loads a sample references document with two ref elements, ref1 and ref2, each
                // holding two items. LoadXml replaces whatever docRefs held before.
                var sdoc = "<refs>\r\n<ref name='ref1' >\r\n    <item>1-a</item>\r\n    <item>2-aa</item>\r\n</ref>\r\n<ref name='ref2' >\r\n    <item>21-b</item>\r\n    <item>22-bb</item>\r\n</ref>\r\n</refs>";

                docRefs.LoadXml(sdoc);

                var list = new List<string>() { "1-началка", "2-вторушка" };
                // Two sample lists are also stored in mapRefs under the keys "ref_1" and "ref_2",
                // separate from the XML document above.
                mapRefs.Add("ref_1", list);

                list = new List<string>() { "21-квар один", "22-квар два" };
                mapRefs.Add("ref_2", list);

                setMody(true);

            }

            /// <summary>
            /// Calls the action for each "ref" child of the document root with the node and its
            /// name attribute. For the sample document, that means ref1 and then ref2.
            /// </summary>
            private void procRefs(Action < XmlNode, string> act)
            {
                foreach (XmlNode n in docRefs.DocumentElement.SelectNodes("ref"))
                {
                    var key = n.Attributes["name"].Value;
                    act(n, key);
                }
            }
            #endregion


            /// <summary>
            /// Gives every IElement with a blank Id a generated one in two passes: the first pass
            /// collects existing Ids, the second assigns the new ones. A "p" prefix is used for
            /// ITagablePanel and "a" for others, plus a counter.
            /// </summary>
            private void setIdentifiers_Click(object sender, RoutedEventArgs e)
            {
                try
                {
                    var list = new List<string>();
                    // The counter starts at 1 because the list is still empty here.
                    int n = list.Count + 1;

                    processElements(ui =>
                    {
                        var e5 = ui as IElement;
                        if (e5 != null && !string.IsNullOrWhiteSpace(e5.Id)) list.Add(e5.Id);
                    });

                    int idsAdded = 0;



                    processElements(ui =>
                    {
                        if (ui is IElement)
                        {
                            var e4 = ui as IElement;
                            if (string.IsNullOrWhiteSpace(e4.Id))

                            {
                                string s1;
                                if (e4 is ITagablePanel) s1 = "p"; else s1 = "a";

                                // n grows for every IElement, including those that keep their Id,
                                // so numbers follow element order. A blank panel, then an
                                // attribute with Id "a2", then a blank attribute, gives "p1",
                                // keeps "a2" and gives "a3".
                                var s = s1 + n;

                                // The list holds the Ids already set and those generated so far,
                                // so a generated id never repeats one of them.
                                if (list.Contains(s)) s = getNewName(s, list);

                                e4.Id = s;
                                idsAdded++;
                                list.Add(s);
                            }
                            // Incrementing n outside the blank-Id branch is what makes an
                            // element's number match its position rather than the count of Ids
                            // generated so far.
                            n++;
                        }
                    });


                }
                catch (Exception exception)
                {
                    runEx(exception);
                }
            }

            /// <summary>
            /// Appends "1" until the name is not in the list. For "a3" with "a3" and "a31" present,
            /// it returns "a311". The list is not changed; the caller adds the result.
            /// </summary>
            private string getNewName(string old, List<string> list)
            {
                while (list.Contains(old))
                {
                    old += "1";
                }
                return old;
            }

    }
}
