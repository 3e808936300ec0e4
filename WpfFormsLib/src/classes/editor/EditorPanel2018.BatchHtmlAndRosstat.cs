/*
 * Builds and saves HTML templates for the form's tabs or copy blocks into a project folder, and
 * works that folder out from values found on the form when it is not set. It also runs a batch
 * conversion for every tagged menu item and writes one combined script, inserts template links,
 * makes bulk edits to fakes, moves between tree nodes and template return points, and turns
 * schema-tree drops into new fakes in table cells. The handlers share panel state such as
 * currFilename, dirNumber, tree1, currGrid and stackTemplateBack. Most edits end with
 * setMody(true) to mark the document as changed. Insertions run through processInsert first, then
 * addCommandAndRun with a CmdAddElement that carries the cell's layout as a string.
 */
using CUFormGeneratorUtil;
using CUFormGenLib.xsd;
using CommonLib;
using CommonWpfLib.forms;
using Jint;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Xml.Schema;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.editor.commands;
using WpfFormsLib.classes.editor.html;
using WpfFormsLib.classes.editor.win;
using WpfFormsLib.classes.fake;
using Point = System.Windows.Point;

namespace WpfFormsLib.classes.editor {
    public partial class EditorPanel2018 : System.Windows.Controls.UserControl, IEditorPanel {
        /// <summary>
        /// When e is a RoutedEventArgs2, the export runs in batch mode: the final dialog is skipped
        /// and exceptions are rethrown to the caller. A plain click gets dialogs and has exceptions
        /// shown as text instead.
        /// </summary>
        private void html_all_Click(object sender, RoutedEventArgs e) {
            RoutedEventArgs2 ao2 = e as RoutedEventArgs2;
            try {
                // The document must have been saved at least once, so currFilename is set.
                if (currFilename == null) {
                    engineLib.tell("сначала надо сохранить документ");
                    return;
                }

                // The target folder is resolved in this order: the project folder, then a path
                // built from the form's values, then the fields carried by RoutedEventArgs2.
                string dirOnlineProject = getDirProject();
                if (string.IsNullOrWhiteSpace(dirOnlineProject)) {
                    dirOnlineProject = getDirViaKndAndVer();
                    if (dirOnlineProject == null) {
                        if (ao2 == null) {
                            engineLib.tell("не задана целевая папка и не получилось найти кнд и версию на форме");
                            return;
                        } else {
                            // Example: with dir "a", knd "1234567" and ver "3", the path is
                            // DIR_ONLINE_FORMS + "a/1234567/3". This path uses forward slashes,
                            // while getDirViaKndAndVer joins its parts with backslashes.
                            dirOnlineProject = DIR_ONLINE_FORMS + ao2.dir + "/" + ao2.knd + "/" + ao2.ver;
                            engineLib.log(
                                "не задана целевая папка и не получилось найти кнд и версию на форме,но все же берем ее через event2: " +
                                dirOnlineProject);
                        }
                    }
                }

                // The folder is created before any HTML is built, so it stays in place even if the
                // export stops later because a template came back null.
                if (!Directory.Exists(dirOnlineProject))
                    Directory.CreateDirectory(dirOnlineProject);
                List<HtmlRazdelInfo> templates = new List<WpfFormsLib.classes.editor.html.HtmlRazdelInfo>();
                // start stays true until the first node that is not skipped, so only the leading
                // document tabs are passed over.
                bool start = true;
                // Only the first createHtml1 call gets needSaveInfo true; every later call gets
                // false.
                bool needSaveInfo = true;
                // Null results are still added to the list, so this flag is what stops the save
                // when any tab failed to render.
                bool wasNull = false;
                Hyperlink link = sender as Hyperlink;
                // sender must be a Hyperlink. A Tag of "2" exports the copies from getCopies; any
                // other tag walks the whole tree.
                bool isSingleBloc = (link.Tag as string == "2");
                if (isSingleBloc) {
                    List<TabHolder> copys = getCopies();
                    copys.ForEach((ho) => {
                        var h1 = createHtml1(ho, false, true, needSaveInfo, dirNumber);//если блок то не нумеруем страницы
                        if (h1 == null) {
                            wasNull = true;
                        }
                        needSaveInfo = false;
                        templates.Add(h1);
                    });
                } else {
                    processNodes(tree1, (ho, ite) => {
                        // An index of -1 is skipped only while start is still true. After the
                        // first processed node, a later index -1 node is skipped only when it is
                        // hidden, as checked on the next test.
                        if (ho.index == -1 & start)
                            return;//пропуск таба документ

                        if (ho.index == -1 && ho.hidden)//тоже пропуск таба документ
                            return;
                        start = false;
                        var h1 = createHtml1(ho, false, true, needSaveInfo, dirNumber);
                        if (h1 == null) {
                            wasNull = true;
                        }
                        needSaveInfo = false;
                        templates.Add(h1);
                    });
                }
                // Nothing is saved when any template is null, and no message is shown here.
                if(wasNull)
                    return;
                // All templates are written together into the resolved folder.
                WpfFormsLib.classes.editor.html.TabsPasser.saveAllTemplates(templates, dirOnlineProject);
                List<Button> btns = new List<Button>();
                Button b1 = new Button() {Content = "открыть папку", Margin = new Thickness(3, 0, 0, 0)};
                b1.Click += (xx, yy) => { Process.Start(dirOnlineProject); };
                btns.Add(b1);
                // The dialog, with its button that opens the folder, appears only for an
                // interactive click.
                if (ao2 == null) {
                    
                    engineLib.tell("сохранено: " + dirOnlineProject,getOwner(),btns);
                }
            }
            catch (Exception ex) {
                // An interactive call shows the full exception text. A batch call passes the same
                // exception up unchanged.
                if (ao2 == null) {
                    tell(ex.ToString());
                } else {
                    throw;
                }
            }
        }

        

        /// <summary>
        /// Finds the attribute under "Документ" and "КНД". The filter accepts a node whose
        /// TreeViewItem parent holds a TabHolder tagged "Файл", and it accepts any node that has no
        /// TreeViewItem parent. The value must be exactly 7 characters, or null is returned.
        /// </summary>
        private String getKnd() {
            AttribFakeGeneric knd2 = findAtribByXpath2("Документ","КНД",(tvi) => {
                if (tvi.Parent != null && tvi.Parent is TreeViewItem) {
                    TabHolder itag=((TreeViewItem)tvi.Parent).Tag as TabHolder;
                    return itag.tag=="Файл";//проверяем что у родителя КНД тег Файл
                } else
                    return true;//или любой такой тег
            });
            
            if (knd2 == null)
                return null;
            string knd;
            // Formula takes priority. ValueDefault is used only when there is no formula.
            if (knd2.Formula == null) {
                //если формулы нет то ищем в вэлуедефолт
                if (knd2.ValueDefault == null)
                    return null;
                else {
                    // ValueDefault is trimmed of whitespace, so " 1234567 " yields "1234567",
                    // which is 7 characters long and is accepted.
                    knd = knd2.ValueDefault.Trim();
                    if (knd.Length != 7)
                        return null;

                }
            } else {
                // Only quote characters are trimmed here, not spaces. A formula "\"1234567\""
                // yields 1234567, but "\" 1234567\"" leaves " 1234567", which is 8 characters
                // long, so null is returned.
                knd = knd2.Formula.Trim('"');
                if (knd.Length != 7) {
                    return null;
                }
            }
            return knd;
        }

        /// <summary>
        /// возвращает полный путь к папке онлайн проекта
        /// </summary>
        /// <returns></returns>
        private string getDirViaKndAndVer() {
            // Returns null when either value is missing. On success it also stores the path in
            // extraProc.WayToOnlineUpload and marks the document as modified.
            string knd = getKnd();
            if (knd == null)
                return null;

            // Unlike the KND value, the version has no length check, so any non-null text, even an
            // empty string, goes into the path.
            AttribFakeGeneric ver2 = findAtribByXpath2("Файл", "ВерсФорм");
            if (ver2 == null)
                return null;
            string ver;
            if (ver2.Formula == null) {
                //если формулы нет то ищем в вэлуедефолт
                if (ver2.ValueDefault == null)
                    return null;
                else {
                    ver = ver2.ValueDefault.Trim();
                }
            } else {
                ver = ver2.Formula.Trim('"');
            }

            // dirNumber must parse as an int that is a valid index into DIR_NAMES. Otherwise
            // int.Parse or the indexer throws, and html_all_Click catches it.
            string name1 = WpfFormsLib.classes.procInfos.RefHelper.DIR_NAMES[int.Parse(dirNumber)];

            // Example: DIR_NAMES entry "x", knd "1234567" and ver "2" give DIR_ONLINE_FORMS +
            // "x\\1234567\\2".
            string folderInc = DIR_ONLINE_FORMS + name1 + "\\" + knd + "\\" + ver;
            extraProc.WayToOnlineUpload = folderInc;
            setMody(true);
            return folderInc;
        }

        /// <summary>
        /// The button turns light green with the file name as its tooltip only when
        /// settEdit.CurRosstat names a file that exists. Otherwise it turns light pink and the
        /// tooltip is cleared.
        /// </summary>
        void setButtonOfRosstatConvert() {
            Button btn = btnConvertRosstatOnline;
            
            if (!string.IsNullOrWhiteSpace(settEdit.CurRosstat) && File.Exists(settEdit.CurRosstat)) {
                btn.Background = Brushes.LightGreen;
                btn.ToolTip = "Текущий старый файл росстата для выгрузки в тонкий:\r\n" + Path.GetFileName(settEdit.CurRosstat);
            } else {
                btn.Background = Brushes.LightPink;
                btn.ToolTip = null;
            }
        }

        Window getParentalWindow() {
            return wParent;
        }

        /// <summary>
        /// The menu is reloaded after the dialog closes, whatever the dialog returned, because the
        /// selection in the window may have changed.
        /// </summary>
        private void showRosstatForms_Click(object sender, RoutedEventArgs e) {
            WinSelectRosstatFormsForOnline win = new WinSelectRosstatFormsForOnline();
            win.Owner = getParentalWindow();
            bool? res=win.ShowDialog();

            reloadRosstatMenu();
        }

        /// <summary>
        /// A menu item takes part in the batch only when its Tag is a string that starts with
        /// "RS_ITEM".
        /// </summary>
        private bool isMenuRosstated(MenuItem mi) {
            return (mi.Tag != null && mi.Tag is string && (mi.Tag as string).StartsWith("RS_ITEM"));
        }
        /// <summary>
        /// Runs the conversion for every tagged item in menuRosstat, one after another. cbAtOnce is
        /// cleared for the run and set back to its earlier state afterwards.
        /// </summary>
        private void createAllRosstatForms_Click(object sender, RoutedEventArgs e) {
            if (ask("начать генерацию форм из меню?")==false)
                return;
            List<string> allErrors = new List<string>();
            List<MenuItem> rsItems = new List<MenuItem>();
            bool wasChecked = cbAtOnce.IsChecked == true;
            cbAtOnce.IsChecked = false;
            // Only direct children of menuRosstat are scanned. Items that are not MenuItem, such
            // as separators, are skipped, and submenus are not searched.
            foreach (var item in menuRosstat.Items) {
                if (!(item is MenuItem))
                    continue;
                MenuItem mi = (item as MenuItem);
                if (isMenuRosstated(mi)) {
                    rsItems.Add(mi);
                }
            }

            int created = 0;
            pbRosstatOnlineForms.Value = 0;
            // The progress range 0..Count-1 matches the loop index i, so the bar is full on the
            // last item.
            pbRosstatOnlineForms.Maximum = rsItems.Count-1;
            StringBuilder sbGlobal = new StringBuilder();
            for (int i = 0; i < rsItems.Count; i++) {
                MenuItem mi = rsItems[i];
                try {
                    string script;
                    // Each successful item appends its script text. A failed item adds only its
                    // header to allErrors, and its exception details are dropped.
                    runRsConvertFromMenuItem(mi,out script);
                    sbGlobal.AppendLine(script);
                    created++;
                } catch(Exception ex) {
                    allErrors.Add(mi.Header.ToString());
                }
                //выполним все события в приложении, чтобы при обработке не ругалось
                pbRosstatOnlineForms.Value = i;
                appEvent();
            }
            pbRosstatOnlineForms.Value = 0;
            // The combined script is written even when some items failed, and it includes only the
            // successful ones.
            makeGlobalRosstatScript(sbGlobal.ToString());

            // cbAtOnce is restored before the report window opens, because tell3 blocks until that
            // window is closed.
            cbAtOnce.IsChecked = wasChecked;
            if (allErrors.Count == 0) {
                tell3($"создано папок: {created}, ошибок нет\r\n\r\n"+sbGlobal.ToString(),null);
            } else {
                tell3($"создано папок: {created}, ошибки в пунктах: {string.Join("\r\n", allErrors)}\r\n\r\n" + sbGlobal.ToString(),null);
            }
        }
        /// <summary>
        /// Shows s in a 1024x768 modal text box. act, when given, can put controls into the bottom
        /// WrapPanel.
        /// </summary>
        private void tell3(string s, Action<WrapPanel> act) {


            Window w = new Window();
            w.Owner = getOwner();
            w.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            w.Width = 1024;
            w.Height = 768;
            TextBox textBox1 = new TextBox();
            textBox1.Text = s;
            DockPanel wp = new DockPanel();
            WrapPanel wp2 = new WrapPanel();
            DockPanel.SetDock(wp2, Dock.Bottom);
            if (act != null)
                act(wp2);
            // The WrapPanel is added first and docked at the bottom, so the text box, as the last
            // child of the DockPanel, fills the rest of the space.
            wp.Children.Add(wp2);
            wp.Children.Add(textBox1);

            w.Content = wp;
            w.ShowDialog();
        }
        /// <summary>
        /// Overwrites scriptGlobal.txt in a fixed folder using code page 1251. Failures are shown
        /// to the user and not rethrown, so the batch report still appears.
        /// </summary>
        private void makeGlobalRosstatScript(string s) {
            try {
                string path = "c:\\cu_dir\\opt\\coreyerservicefiles\\cu\\forms\\DirRS\\rs_aviator\\";
                StringBuilder sb = new StringBuilder();

                Encoding textEncoding = Encoding.GetEncoding(1251);
                sb.Append(s);
                string fullpath = path + "scriptGlobal.txt";

                File.WriteAllText(fullpath, sb.ToString(), textEncoding);
            } catch (Exception ex) {
                tell("ошибка создания общего скрипта росстата: " + ex.ToString());
            }
        }
        /// <summary>
        /// Uses the same pattern as makeGlobalRosstatScript, but writes errors.txt.
        /// </summary>
        private void saveRosstatErrors(string s) {
            try {
                string path = "c:\\cu_dir\\opt\\coreyerservicefiles\\cu\\forms\\DirRS\\rs_aviator\\";
                StringBuilder sb = new StringBuilder();

                Encoding textEncoding = Encoding.GetEncoding(1251);
                sb.Append(s);
                string fullpath = path + "errors.txt";

                File.WriteAllText(fullpath, sb.ToString(), textEncoding);
            } catch (Exception ex) {
                tell("ошибка сохранения ошибок росстата: " + ex.ToString());
            }
        }

        /// <summary>
        /// Asks for a template name and checks that its .cu source exists and that no target folder
        /// with the trimmed name exists yet. Only then does it call runThinByFilename.
        /// </summary>
        private void MenuItem_Click_13(object sender, RoutedEventArgs e) {
            string shablon = FormAskString.askString("имя шаблона росстата:", getOwner());
            if (string.IsNullOrWhiteSpace(shablon))
                return;
            try {
                string root = "d:/git/comitauchet/ValmeVex/bin/Debug/CU/doc/rs/";
                string file = root + shablon.Trim() + ".cu";
                if (!File.Exists(file)) {
                    tell("Не найден файл для конвертации: " + file);
                    return;
                }
                string dir = "c:\\cu_dir\\opt\\coreyerservicefiles\\cu\\forms\\rs_aviator\\" + shablon.Trim();
                if (Directory.Exists(dir)) {
                    tell("такая форма уже есть: " + shablon);
                    return;
                }

                string outFile;
                runThinByFilename(shablon, true,"",out outFile);

            } catch (Exception ex) {
                tell(ex.ToString());
            }

        }

        #region templates
        /// <summary>
        /// The new node is appended at the top level of tree1 and marked isTemplate, so it becomes
        /// one of the entries that template links can point to.
        /// </summary>
        private void addTemplate_Click(object sender, RoutedEventArgs e) {
            ItemsControl ic = tree1;
            TreeViewItem newTabHolder = getNewNode(true);
            if (newTabHolder == null)
                return;
            TabHolder th = newTabHolder.Tag as TabHolder;
            th.isTemplate = true;
            ic.Items.Add(newTabHolder);
            newTabHolder.IsSelected = true;
        }

        private void Hyperlink_guid_copy_Click(object sender, RoutedEventArgs e) {
            Clipboard.SetText(tbRazdelGuid.Text);
        }
        /// <summary>
        /// Item 0 of tree1 is the main document, so a single item means there are no templates yet.
        /// Templates start at index 1, and their guids are offered in the list.
        /// </summary>
        private void Button_Click_42(object sender, RoutedEventArgs e) {
            if (tree1.Items.Count == 1) {
                tell("нет ни одного шаблона, не на что добавлять ссылку");
                return;
            }

            List<string> xlinks = new List<string>();
            for (int i = 1; i < tree1.Items.Count; i++) {
                TreeViewItem tvi = tree1.Items[i] as TreeViewItem;
                TabHolder th = tvi.Tag as TabHolder;
                xlinks.Add(th.guid);
            }



            // A null choice means the user cancelled.
            string xlinkChosen = FormAskComboBox.ask(getOwner(), xlinks);
            if (xlinkChosen == null)
                return;
            WpfFormsLib.classes.fake.boxes.TemplateFake tFake1 = null;
            // tFake1 is assigned inside the callback. It stays without a parent when the insert is
            // refused, and nothing more is done then.
            processInsert(() => {
                tFake1 = new WpfFormsLib.classes.fake.boxes.TemplateFake();
                processNewIFakes(tFake1);
                if (xlinkChosen != null && xlinkChosen.Trim().Length > 0)
                    tFake1.TagName = xlinkChosen.Trim();
                return tFake1;

            });
            if (tFake1.Parent == null) return;
            BorderSplit bs = getBorderSplitFromFake(tFake1);
            Type t = bs.Panel.GetType();

            // The layout string is captured after the insert but before setWideFullByIFake changes
            // the cell width. It is passed to CmdAddElement.
            string panelInfo = GridSplittered2.writePanelToString(bs.Panel);

            if (bs.Panel.Children.Count == 1) {
                setWideFullByIFake(tFake1);
            }//расширяем ячейку таблицы конечно только если одна ячейка она вся будет занята новой таблицей

            selectOneFakeAndClick(tFake1);

            // The insert is registered as a command so that it appears in the command history.
            addCommandAndRun(new CmdAddElement(tFake1.Parent as Panel, tFake1, panelInfo, this,t));
        }

        #endregion templates

        #region сервисное вспомогательное
        /// <summary>
        /// editorVer becomes "2" when the box is checked and "1" otherwise.
        /// </summary>
        private void cbEditor2_Click(object sender, RoutedEventArgs e) {
            CheckBox cb = sender as CheckBox;
            if (cb.IsChecked == true)
                editorVer = "2";
            else
                editorVer = "1";
            setMody(true);
        }

        /// <summary>
        /// Gives STYLE_TEXT_BLOCK_DEFAULT to every TextBlockFake with a blank StyleName, templates
        /// included. Styles are reapplied and the document marked changed only when at least one
        /// label changed. The count is shown even when it is zero.
        /// </summary>
        private void setDefaultStyleToLabels_Click(object sender, RoutedEventArgs e) {

            int cnt = 0;
            processNodesAndElementsIncludeTemplates((u) => {
                if (u is TextBlockFake) {
                    TextBlockFake tbf = u as TextBlockFake;
                    if (string.IsNullOrWhiteSpace(tbf.StyleName)) {
                        cnt++;
                        tbf.StyleName = STYLE_TEXT_BLOCK_DEFAULT;
                    }
                }
            });
            if (cnt > 0) {

                setStylesToAllElements();
                setMody(true);
            }
            tell("Обработано меток: " + cnt);
        }
        #endregion сервисное вспомогательное
        private void TextBox_KeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.Key == System.Windows.Input.Key.Return) {
                    //определяем какой контрол сработал обновляем тектстбокс грида внедряемся в событие enter
                    tbOneColumn.Text = (sender as TextBox).Text;
                    // tbOneColumn receives the pressed box's text first, because
                    // oneColumnWidth_Click reads its value from there and is called with null
                    // event arguments.
                    oneColumnWidth_Click(tbOneColumn, null);
                }
            }
            catch (Exception ex) {
                engineLib.runEx(ex);
            }
        }

        /// <summary>
        /// A colon is added to the prefix when it lacks one, so "ns" becomes "ns:". An existing
        /// prefix is replaced by the text after the last colon: "old:Name" becomes "ns:Name", and
        /// "a:b:c" becomes "ns:c".
        /// </summary>
        private void setPrefixesToElementsAndAtribs_Click(object sender, RoutedEventArgs e) {
            string pre = FormAskString.askString("Введите префикс, который добавится", getOwner());
            if (string.IsNullOrWhiteSpace(pre))
                return;
            pre = pre.Trim();
            if (!pre.EndsWith(":")) {
                pre += ":";
            }
            int cnt = 0;
            processElements(u => {
                // Only grids with a non-blank TagName and attributes with IsInnerWrap set are
                // renamed. Each rename adds one to the count.
                if (u is WpfFormsLib.classes.fake.GridSplittered2 && !string.IsNullOrWhiteSpace((u as WpfFormsLib.classes.fake.GridSplittered2).TagName)) {
                    var gri = u as GridSplittered2;
                    string txt = gri.TagName;
                    if (txt.Contains(":"))
                        txt = txt.Split(':').Last();
                    gri.TagName = pre + txt;
                    cnt++;
                }
                if (u is AttribFakeGeneric) {
                    var atr = u as AttribFakeGeneric;
                    if (atr.IsInnerWrap) {
                        string txt = atr.TagName;
                        if (txt.Contains(":"))
                            txt = txt.Split(':').Last();
                        atr.TagName = pre + txt;
                        cnt++;
                    }
                }
            });
            if(cnt>0)
                setMody(true);
            tell($"изменено или добавлено: {cnt}");
        }

        private void MenuItem_Click_14(object sender, RoutedEventArgs e) {
            if (!string.IsNullOrWhiteSpace(currFilename)) {
                string name = Path.GetFileName(currFilename);
                // Only the file name, without its folder, goes to the clipboard.
                Clipboard.SetText(name);
            }
        }

        /// <summary>
        /// Every DateTimeFake, templates included, gets the format "yyyy-MM-dd". Fakes that already
        /// had that format are counted as well.
        /// </summary>
        private void setDateAsPfr_Click(object sender, RoutedEventArgs e) {
            int cnt = 0; ;
            processNodesAndElementsIncludeTemplates((u) => {
                if (u is DateTimeFake) {
                    cnt++;
                    (u as DateTimeFake).Format = "yyyy-MM-dd";
                }
            });
            if (cnt > 0)
                setMody(true);
            tell($"обновлено дат: {cnt}");
        }

        private void getChecksFromPOPD_Click(object sender, RoutedEventArgs e) {
            EditorExtender.showPfrChecksFromAlbum(this);
        }

        private void MenuItem_Click_15(object sender, RoutedEventArgs e) {
            EditorExtender.getPfrRef(this);
        }

        private void MenuItem_Click_16(object sender, RoutedEventArgs e) {
            EditorExtender.showCheckersOnPage(this);
        }
       
        private void addOrDelJsToPanel_Click(object sender, RoutedEventArgs e) {
            
            try {
                // A grid with a TagName must be selected before scripts can be added to it.
                if (currGrid == null || string.IsNullOrWhiteSpace(currGrid.TagName)) {
                    tell("Не выбрана таблица или она без тагнейма");
                    return;
                }
                string tag = (sender as Button).Tag as string;
                // Only the "add" tag does anything. Any other tag passes the checks and then does
                // nothing.
                if (tag == "add") {
                    // The edit panel is added first, and then the tab header is highlighted from
                    // the same list.
                    addPanelForEdit(currGrid.listJSCheckers, stackCheckersJSpanel,null,tbJsCheckersPanel);
                    highlightJStab(currGrid.listJSCheckers, tbJsCheckersPanel, TypeOfControl.jscheckers);
                }
            } catch (Exception ex) {
                tell(ex.ToString());
            }
        }
        private void addJsCondiToPanel_Click(object sender, RoutedEventArgs e) {
            try {
                if (currGrid == null || string.IsNullOrWhiteSpace(currGrid.TagName)) {
                    tell("Не выбрана таблица или она без тагнейма");
                    return;
                }
                // Works like the "add" branch above, but for the condition list and its own panel.
                addPanelForEdit(currGrid.listJSCondi, stackJSCondiPanel,null,tbJsCondiPanel);
                highlightJStab(currGrid.listJSCondi, tbJsCondiPanel, TypeOfControl.jscondi);
            }catch (Exception ex) {
                tell(ex.ToString());
            }
        }
        /// <summary>
        /// Moves the selection one step through the tree. "prev" goes to the previous sibling, or
        /// to the parent when the node is the first child. Otherwise the move goes to the first
        /// child, then the next sibling, then the parent's next sibling.
        /// </summary>
        private void nextOrPrevRazdel_Click(object sender, RoutedEventArgs e) {
            
            try {
                Button btn = sender as Button;
                if ((string)btn.Tag == "prev") {
                    var curr1 = currentItemsControl as TreeViewItem;
                    var parent = curr1.Parent as TreeViewItem;
                    // When a node has no TreeViewItem parent, "prev" does nothing.
                    if (parent == null)//мы не поддерживаем родителей
                        return;
                    int pos = parent.Items.IndexOf(curr1);
                    if (pos>0) {
                        (parent.Items[pos-1] as TreeViewItem).IsSelected = true;
                    } else {
                        parent.IsSelected = true; 
                    }
                } else {
                    TreeViewItem curr = currentItemsControl as TreeViewItem;
                    if (curr.Items.Count>0) {
                        (curr.Items[0] as TreeViewItem).IsSelected = true;
                    } else {
                        TreeViewItem parent = curr.Parent as TreeViewItem;
                        int pos = parent.Items.IndexOf(curr);
                        if (pos<parent.Items.Count-1) {
                            (parent.Items[pos+1] as TreeViewItem).IsSelected = true;
                        } else {
                            // The move goes up only one level. At the end of the tree, the index
                            // or null access throws, the catch below swallows it, and the
                            // selection stays where it was.
                            TreeViewItem grader = parent.Parent as TreeViewItem;
                            int posParent=grader.Items.IndexOf(parent);
                            (grader.Items[posParent+1] as TreeViewItem).IsSelected = true; 
                        }
                    } 
                }
                
                return;
            } catch (Exception ex) {
                return;
            }
        }
        /// <summary>
        /// выбор шаблона перейти т.смотреть шаблон
        /// </summary>
        /// <param name="guid1"></param>
        /// <param name="fe1"></param>
        public void selectTemplate(string guid1,FrameworkElement fe1) {
            // Starts at 1 to skip the main document node and stops at the first template with a
            // matching guid. An unknown guid changes nothing.
            for (int i = 1; i < tree1.Items.Count; i++) {
                TreeViewItem tvi = tree1.Items[i] as TreeViewItem;
                TabHolder th = tvi.Tag as TabHolder;
                if (th.guid == guid1) {
                    btnBAckFromTemplate.IsEnabled = true;
                    // The current node and element fe1 are pushed as a return point, so
                    // backFromTemplate_Click can come back to the place the link was followed
                    // from.
                    TemplateBackHelper tbh = new TemplateBackHelper(){tvi=currentItemsControl as TreeViewItem,fr=fe1};
                    stackTemplateBack.Push(tbh);
                    // The flag is set just before the selection change, so code that reacts to the
                    // selection can tell that this jump came from a link.
                    isHyperSelect = true;
                    tvi.IsSelected = true;
                    break;
                }
            }
        }
        /// <summary>
        /// кнопка переход в левый верхний угол, когда открывается шаблон - для возврата
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        
        private void backFromTemplate_Click(object sender, RoutedEventArgs e) {
            try {
                // Popping an empty stack throws InvalidOperationException, which is shown as text.
                // The back button is disabled once the last return point has been taken.
                TemplateBackHelper tbh = stackTemplateBack.Pop();
                TreeViewItem tvi = tbh.tvi;
                if (stackTemplateBack.Count == 0)
                    btnBAckFromTemplate.IsEnabled = false;
                isHyperSelect = true;
                tvi.IsSelected = true;
                FrameworkElement fe = tbh.fr;
                // After the node is reselected, the element that was saved is selected and
                // scrolled into view again.
                selectFake(fe);
                fe.BringIntoView();
                bringElementDelayed(fe, tab1);//немного повременим и выделим шаблон
            } catch (Exception ex) {
                tell(ex.ToString());
            }
        }

        private void condiPass_UL_Click(object sender, RoutedEventArgs e) {
            // Puts a fixed marker into the condition box and applies it through setAfterEnter, as
            // if Enter had been pressed.
            tbCondiPass.Text = "#abnfl";
            
            setAfterEnter(tbCondiPass);
            setMody(true);
        }

        private void condiPass_FL_Click(object sender, RoutedEventArgs e) {
            // Does the same as condiPass_UL_Click, but with the other marker.
            tbCondiPass.Text = "#abnul";
            setAfterEnter(tbCondiPass);
            setMody(true);
        }

        #region работа с формой фнс
        /// <summary>
        /// Обработчик выброса Элемента схемы в таблицу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BorderSplit_Drop(object sender, DragEventArgs e) {
            // Accepts only drops onto a BorderSplit, which is clicked first so that it becomes the
            // current insert target. The data can be a schema element model, which becomes a typed
            // fake, or a plain string, which becomes a label. Any other format is ignored.
            BorderSplit dragOverBorderSplit = e.Source as BorderSplit;
            if (dragOverBorderSplit != null) {
                clickToBorder(dragOverBorderSplit);
                UIElement getNewIElement = null;
                if (e.Data.GetDataPresent(typeof(TreeNodeXsdElementModel))) {
                    TreeNodeXsdElementModel dataItem =
                        e.Data.GetData(typeof(TreeNodeXsdElementModel)) as TreeNodeXsdElementModel;

                    // A null result covers node elements, for which a grid is added instead, and
                    // unsupported element types. In both cases the rest of the drop is skipped.
                    getNewIElement = (UIElement)getFakeFromShema(dataItem.SchemaElement);
                } else if (e.Data.GetDataPresent(typeof(string))) {
                    string descr = e.Data.GetData(typeof(string)) as string;
                    getNewIElement = getTextFromDesc(descr);
                } else {
                    return;
                }
                if (getNewIElement == null) {
                    //ошибка преобразования в фейк
                    return;
                }



                processInsert(() => getNewIElement);
                // Only attribute fakes are widened to the full cell. Labels keep their own size.
                if (getNewIElement is AttribFakeGeneric) {
                    setWideFullByIFake(getNewIElement as IFake);
                }
                selectOneFakeAndClick(getNewIElement as IFakeAttrib);
                BorderSplit bs = getBorderSplitFromFake(getNewIElement as IFake);
                Type t = bs.Panel.GetType();
                // As in Button_Click_42, the layout string is taken after the insert and handed to
                // the command.
                string panelInfo = GridSplittered2.writePanelToString(bs.Panel);
                addCommandAndRun(new CmdAddElement((getNewIElement as FrameworkElement).Parent as Panel, getNewIElement, panelInfo, this, t));
            }
        }
        /// <summary>
        /// Renders the element to an XML preview and reads its "name" and "use" attributes.
        /// Required is true only when use is exactly "required". Labels and null results are
        /// returned without this setup.
        /// </summary>
        private IFakeAttrib getFakeFromShema(XsdElement element) {
            var txt = CUFormGenLib.xsd.renderers.XsdElementRenderersFactory.createTextRenderer(element);
            string s = txt.renderXmlPreview();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(s);
            var baseAttr = chooseFakeFromElement(element);
            if (baseAttr is TextBlockFake || baseAttr == null) {
                return baseAttr;
            } else {
                var colName = doc.DocumentElement.Attributes["name"];
                var colReq = doc.DocumentElement.Attributes["use"];
                baseAttr.TagName = colName.Value;
                baseAttr.Required = colReq != null && colReq.Value == "required";
                baseAttr.RefErrDescr = element.Description;
                // When the type allows exactly one value, for example {"1"}, the Formula becomes
                // "\"1\"" and AC is set to true.
                if ((element as XsdAttrFieldElement)?.SimpleType.AllowedValues?.Count == 1) {
                    //если только одно значение то подставляем формулу автоматом значение прочерк пока невозможно
                    baseAttr.Formula = '"' + (element as XsdAttrFieldElement)?.SimpleType.AllowedValues.First() + '"';
                    baseAttr.AC = true;
                }
                addRestrictions(doc, baseAttr);
                return baseAttr;
            }
        }

        /// <summary>
        /// смотрим указан ли тип именованный если да то надо погуглить restrictions этих типов
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="attribute"></param>
        private void addRestrictions(XmlDocument doc,IFakeAttrib attribute) {
            // A restriction written inline in the preview is used first. Otherwise the named type
            // given by A_COL_TYPE is looked up in the schema's NamedXsdTypes, and its first
            // restriction is used. GetElementsByTagName matches the qualified name, so only
            // elements written with the "xs:" prefix are found.
            XmlNodeList nl = doc.DocumentElement.GetElementsByTagName("xs:restriction");
            string s, s1, s2;
            if (nl.Count > 0) {
                s = nl[0].OuterXml;
                // Only the first output of WinCreateFromXsd1.run is stored in restr. The second
                // output is not used.
                CommonWpfLib.XSD.WinCreateFromXsd1.run(s, out s1, out s2);
                attribute.restr = s1;//вставляем рестрикции, если таковые были обнаружены, напрямую, другого способа нет если указаны они инлайн
            } else {
                var colType = doc.DocumentElement.Attributes[A_COL_TYPE];//если
                if (colType == null) {
                    return;//если нет типа, то и не может быть restriction у простого типа так как простой тип уже содержит restriction
                }

                XsdSimpleType simple;
                // TryGetValue leaves simple null when the type name is not in NamedXsdTypes, which
                // ends the search below.
                this.xsdParserControl.currentDoc.NamedXsdTypes.TryGetValue(colType.Value, out simple);
                if (simple == null) {
                    return;
                }
                if (simple.XmlNode == null) {
                    return;
                }
                var xSimple = simple.XmlNode.OuterXml;
                XmlDocument docSimple = new XmlDocument();
                docSimple.LoadXml(xSimple);
                nl = docSimple.DocumentElement.GetElementsByTagName("xs:restriction");
                if (nl.Count > 0) {
                    s = nl[0].OuterXml;
                    string s3;
                    CommonWpfLib.XSD.WinCreateFromXsd1.run(s, out s1, out s3);
                    attribute.restr = s1;//вставляем рестрикции, если таковые были обнаружены, напрямую, другого способа нет если указаны они инлайн
                }

            }
        }

        private TextBlockFake getTextFromDesc(string description) {

            TextBlockFake textBlockFake = null;

            // getTextBlockFake supplies the new label. Its text is the dropped string, with no
            // changes.
            textBlockFake = getTextBlockFake();

            textBlockFake.Text = description;
            return textBlockFake;
        }

        /// <summary>
        /// выбор Атрибута в зависимости от схемы и создание нового Фейка с настройками
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private IFakeAttrib chooseFakeFromElement(XsdElement element) {
            // A date field gives a DateTimeFake, a type with more than one allowed value gives a
            // RefBoxFake, and any other attribute gives a TextBoxFake. A node element adds a grid
            // and returns null. Any other element type shows a message and also returns null.
            IFakeAttrib itemControl = null;
            XsdAttrFieldElement typed = element as XsdAttrFieldElement;
            if (typed != null) {
                if (typed.isDateField()) {

                    var da = new DateTimeFake(); itemControl = da;
                    processNewIFakes(da);
                }
                else if ((typed as XsdAttrFieldElement).SimpleType.AllowedValues?.Count > 1) {
                    
                    // One allowed value or none falls through to a text box. The single-value case
                    // then gets its fixed formula in getFakeFromShema.
                    var da = new WpfFormsLib.classes.fake.boxes.RefBoxFake(); itemControl = da;
                    processNewIFakes(da);
                } else {
                    var da = new TextBoxFake(); itemControl = da;
                    processNewIFakes(da);
                }
            }
            else if (element is XsdNodeFieldElement) {
                addGrid(element.Name);

            }
            else
            {
                CommonWpfLib.utils.DialogWpf.Tell("Этот тип элемента нельзя добавить: " + element.GetType().Name);
            }
            return itemControl;
        }

        private void BorderSplit_DragOver(object sender, DragEventArgs e) {
            BorderSplit dragOverBorderSplit = e.Source as BorderSplit;
            if (dragOverBorderSplit != null) {
                // The border turns black while a drag is over it and back to gray when the drag
                // leaves.
                dragOverBorderSplit.BorderBrush = Brushes.Black;
            }
        }

        private void BorderSplit_DragLeave(object sender, DragEventArgs e) {
            BorderSplit dragOverBorderSplit = e.Source as BorderSplit;
            if (dragOverBorderSplit != null) {
                dragOverBorderSplit.BorderBrush = Brushes.Gray;
            }
        }

        #endregion работа с формой фнс
    }
}
