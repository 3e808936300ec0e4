/*
 * Builds and wires the editor panel's checker rows, lists form fields and grids in separate
 * windows, and writes the page layout as an HTML table template plus extra XML sections. Each
 * checker row is a TextBox whose Tag holds its ITextBoxChecker; typing copies the text into the
 * checker's formula, so the list on the selected AttribFakeGeneric stays in step with the UI.
 * Field and grid lists come from walking the tree nodes with processNodes and each tab's elements
 * with processElements. HTML export recurses through nested GridSplittered2 tables, and tables
 * found in the template map become template calls instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WpfFormsLib.classes.fake;
using WpfFormsEditor.classes;
using CommonLib.XSD.forms;
using WpfFormsLib.uc;
using WpfFormsLib.classes.fake.boxes;

using CommonWpfLib.utils;
using Jint;
using WpfFormsLib.classes.editor.win;

namespace WpfFormsLib.classes.editor
{
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {

        /// <summary>
        /// Builds one checker row for a checker that belongs to checkers: a DockPanel with three
        /// buttons docked right and the text box filling the rest. Right-docked children stack
        /// inward in the order they are added, so "..." sits at the far right, then "del", then
        /// "CI". The TextBox is added last so that it takes the remaining width.
        /// </summary>
        private Border getPanelForExtraChecker(ITextBoxChecker ch, List<ITextBoxChecker> checkers, string txt, TextBlock tbHeader)
        {
            TextBox t = new TextBox();
            t.Height = 18;
            t.Tag = ch;
            // The initial text is set before the TextChanged handler is attached, so filling a row
            // from txt does not call setMody; the formula is assigned directly instead.
            if (txt != null) { t.Text = txt; ch.formula = txt; }
            t.TextChanged += (se, eve) => {
                setMody(true);
                TextBox g = se as TextBox;
                // The checker is read back from Tag rather than captured, so the handler always
                // writes to the checker that this box was built for.
                ITextBoxChecker h = g.Tag as ITextBoxChecker;
                h.formula = g.Text;
            };
            DockPanel dp = new DockPanel();

            Border b = new Border();
            b.BorderThickness = new Thickness(1);
            b.BorderBrush = Brushes.Transparent;

            Button ba = new Button() { Content = "...", Width = 30 };
            ba.Click += (se, ev) => {
                // Only the two panel-level JS headers open the JS formula window. Any other
                // header, including the attribute-level ones, goes to editFormulaOrCheck with
                // PROP_CHECK_MUL.
                if (tbHeader == tbJsCheckersPanel || tbHeader == tbJsCondiPanel)
                {
                    editGridJSChecker(t);
                }
                else
                    editFormulaOrCheck(se, t.Text, PROP_CHECK_MUL, false,t);
            };
            DockPanel.SetDock(ba, Dock.Right);
            dp.Children.Add(ba);

            Button b3 = new Button() { Content = "del"};
            b3.Click += (se, ev) => {
                // "del" asks for confirmation, then removes both the row from its parent panel and
                // the checker from the list. Removing only one of them would leave the UI and the
                // saved checker list out of step.
                if (!ask("Удалить?")) return;
                (b.Parent as Panel).Children.Remove(b); checkers.Remove(ch);
                if (tbHeader != null) highlightJStab(checkers, tbHeader, TypeOfControl.jscheckers);
                setMody(true);
            };
            DockPanel.SetDock(b3, Dock.Right);
            dp.Children.Add(b3);

            Button b2 = new Button() { Content = "CI" };
            // "CI" replaces the whole box text with a fixed string. That raises TextChanged, which
            // updates the checker's formula as well.
            b2.Click += (se, ev) => { t.Text = "!CODE_INNER @11111 /*==!WARN!==*/"; setMody(true); };
            DockPanel.SetDock(b2, Dock.Right);
            dp.Children.Add(b2);

            dp.Children.Add(t);
            b.Child = dp;
            return b;
        }




        /// <summary>
        /// Opens the formula editor for a checker text box, non-modally and at its saved position.
        /// The winFormula field acts as a single-instance guard: while a window is open, further
        /// calls return at once, and onClose sets it back to null.
        /// </summary>
        public void editGridJSChecker(TextBox textBoxForEdit) {
            if (winFormula != null) return;
            winFormula = new WinEditFormula2018(currGrid, textBoxForEdit.Text, this,"xx");
            winFormula.setJavaList(listJava);
            winFormula.Owner = getWindowOfThisPanel();
            CommonWpfLib.utils.CommonHelper.setLoadPosition(winFormula);
            winFormula.onClose += (ww) => {
                if (ww.OkResult)
                {
                    string txt = ww.getText();
                    // Writing back through the TextBox raises its TextChanged handler, so the
                    // checker's formula is updated along with the visible text.
                    textBoxForEdit.Text = txt;
                    setMody(true);
                }
                CommonWpfLib.utils.CommonHelper.saveWinPosition(ww);
                winFormula = null;
            };
            winFormula.Show();
        }







        /// <summary>
        /// Every add and paste handler below acts only when exactly one element is selected and it
        /// is an AttribFakeGeneric. With zero, several or other fakes selected, the handler does
        /// nothing.
        /// </summary>
        private void addExtraChecker_Click(object sender, RoutedEventArgs e)
        {
            if (listSelectedFakes.Count == 1 && listSelectedFakes[0] is AttribFakeGeneric)
            {
                AttribFakeGeneric jj = listSelectedFakes[0] as AttribFakeGeneric;
                addPanelForEdit(jj.listCheckers, stackCheckers, null,tbJsCheckersAtrib);
            }
        }





        private void addCheckerJS_Click(object sender, RoutedEventArgs e)
        {
            if (listSelectedFakes.Count == 1 && listSelectedFakes[0] is AttribFakeGeneric)
            {
                AttribFakeGeneric jj = listSelectedFakes[0] as AttribFakeGeneric;
                addPanelForEdit(jj.listJSCheckers, stackJSCheckersAtrib, null,tbJsCheckersAtrib);
                // Re-highlights the tab header after the add, so the header reflects the new count
                // of JS checkers.
                highlightJStab(jj.listJSCheckers, tbJsCheckersAtrib, TypeOfControl.jscheckers);
            }
        }

        private void addCondiJSAtrib_Click(object sender, RoutedEventArgs e)
        {
            if (listSelectedFakes.Count == 1 && listSelectedFakes[0] is AttribFakeGeneric)
            {
                AttribFakeGeneric jj = listSelectedFakes[0] as AttribFakeGeneric;
                addPanelForEdit(jj.listJSCondi, stackJSCondiAtrib, null,tbJsCondiAtrib);
                highlightJStab(jj.listJSCondi, tbJsCondiAtrib, TypeOfControl.jscondi);
            }
        }




        private void pasteCheckerJS_Click(object sender, RoutedEventArgs e)
        {
            // Clipboard text that is empty or only whitespace is ignored. Otherwise the text
            // becomes the formula of a new JS checker row.
            string txt = Clipboard.GetText();
            if (string.IsNullOrWhiteSpace(txt)) return;
            if (listSelectedFakes.Count == 1 && listSelectedFakes[0] is AttribFakeGeneric)
            {
                AttribFakeGeneric jj = listSelectedFakes[0] as AttribFakeGeneric;
                addPanelForEdit(jj.listJSCheckers, stackJSCheckersAtrib, txt,tbJsCheckersAtrib);
            }
        }

        /// <summary>
        /// Creates an empty checker through AttribFakeGeneric.getTextBoxChecker(null) and builds
        /// its row before adding it to both the panel and lst. The row's delete button then removes
        /// the same checker instance from lst.
        /// </summary>
        private void addPanelForEdit(List<ITextBoxChecker> lst, StackPanel pan, string txt, TextBlock tbHeader)
        {
            var ch = AttribFakeGeneric.getTextBoxChecker(null);
            Border br = getPanelForExtraChecker(ch, lst, txt,tbHeader);
            pan.Children.Add(br);
            lst.Add(ch);
            setMody(true);
        }

        /// <summary>
        /// Collects, for each tab in tab1, the IFakeAttrib elements on that tab, skipping
        /// TextBlockFake labels. lll[i] therefore matches tab i, and the window receives the
        /// selected tab index. When the dialog returns true with a selected fake, the editor
        /// navigates to that element and highlights it.
        /// </summary>
        private void btnShowAllFakes_Click1(object sender, RoutedEventArgs e)
        {
            List<List<UIElement>> lll = new List<List<UIElement>>();
            for (int i = 0; i < tab1.Items.Count; i++)
            {
                List<UIElement> list1 = new List<UIElement>();
                processElements((u) =>
                {
                    if (u is TextBlockFake) return;
                    if (u is IFakeAttrib)
                    {
                        list1.Add(u);
                    }
                },
                tab1.Items[i] as TabItem);
                lll.Add(list1);
            }

            WpfFormsEditor.form.WinFakesManager w2 = new WpfFormsEditor.form.WinFakesManager(lll, tab1.SelectedIndex);
            Nullable<bool> result = w2.ShowDialog();
            if (result == true)
            {
                ICheckAttrib k = w2.getCurrFake();
                if (k != null)
                {
                    FrameworkElement f = k as FrameworkElement;
                    goAndLight(f);
                }
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Copies the XPath with every space removed, so "a / b" is copied as "a/b".
            Clipboard.SetText(tbXpath.Text.Replace(" ", ""));
        }


        /// <summary>
        /// Looks up the template name for the root table of a tab by reference equality on the
        /// GridSplittered2 key. It returns null when that table has no template.
        /// </summary>
        private string getTemplateNameOfRootTable(Dictionary<GridSplittered2, string> map1, TabItem ti2)
        {
            GridWrapper gw = ti2.Content as GridWrapper;
            GridSplittered2 rootTable = gw.getTable();
            string qT0 = rootTable.TagName;

            foreach (var n1 in map1)
            {
                if (n1.Key == rootTable)
                {
                    return n1.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes one GridSplittered2 as an HTML table, one tr per row from getMapOfRowsSorted.
        /// Cells are the BorderSplit elements, whose inner Border holds the content Panel. When
        /// setid is true the table gets id='root-table' and no class. Otherwise it gets a fresh
        /// 32-hex-digit GUID id, plus class='selectable' when it has a tag name and IsClonable is
        /// set.
        /// </summary>
        private void writeTable22(GridSplittered2 g, StringBuilder sb, Dictionary<GridSplittered2, string> map1, bool setid)
        {
            string qCLASS = "";
            string qTN = "";
            if (!string.IsNullOrWhiteSpace(g.TagName))
            {
                qTN = string.Format("tagname='{0}'", g.TagName);
                if (g.IsClonable) qCLASS = "class='selectable'";
            }

            string qID = "";
            if (setid)
            {
                qID = "id='root-table'";
                qCLASS = "";
            }
            else
            {
                qID = string.Format("id='{0}'", Guid.NewGuid().ToString("N"));
            }

            sb.AppendFormat("<table {0} style='width:{1}px;' {2} {3} >", qTN, (int)g.ActualWidth, qID, qCLASS);
            var mr = CommonHelper.getMapOfRowsSorted(g);
            for (int i = 0; i < mr.Count; i++)
            {
                sb.AppendLine("<tr>");
                var lst = mr[i];
                // cc counts the cells written in this row and indexes ColumnDefinitions for the
                // cell width. A colspan still advances it by one. For example, if the first cell
                // spans two columns, the second cell's width is read from ColumnDefinitions[1].
                int cc = 0;
                for (int j = 0; j < lst.Count; j++)
                {
                    UIElement u = lst[j];

                    if (u is BorderSplit)
                    {
                        BorderSplit bs = u as BorderSplit;
                        Panel pa = ((bs.Child as Border).Child as Panel);

                        string qPaBegin = "";
                        // Only Right and Center alignment produce a text-align style; any other
                        // alignment writes none.
                        if (pa.HorizontalAlignment == HorizontalAlignment.Right)
                        {
                            qPaBegin = " text-align: right; ";
                        }
                        if (pa.HorizontalAlignment == HorizontalAlignment.Center)
                        {
                            qPaBegin = " text-align: center; ";
                        }

                        int qColSpan = Grid.GetColumnSpan(bs);
                        int qRowSpan = Grid.GetRowSpan(bs);
                        string qColStr = "";
                        string qRowStr = "";
                        // Span attributes are written only for spans greater than 1, since a span
                        // of 1 is the HTML default.
                        if (qColSpan > 1)
                        {
                            qColStr = "colspan='" + qColSpan.ToString() + "'";
                        }
                        if (qRowSpan > 1)
                        {
                            qRowStr = "rowspan='" + qRowSpan.ToString() + "'";
                        }
                        sb.AppendFormat(@"<td style='width:{0}px; {3} ' {1} {2} >
", (int)g.ColumnDefinitions[cc].ActualWidth, qColStr, qRowStr, qPaBegin);
                        cc++;
                        for (int k = 0; k < pa.Children.Count; k++)
                        {
                            UIElement u2 = pa.Children[k];
                            if (u2 is GridWrapper)
                            {
                                GridSplittered2 g3 = (u2 as GridWrapper).getTable();
                                // A nested table found in map1 becomes a template call instead of
                                // inline markup. For example, template "t1" with tag name "Rows"
                                // produces {{tmpl($data.Rows) '#t1'}}. Tables not in map1 are
                                // written recursively with setid false.
                                if (map1.ContainsKey(g3))
                                {
                                    string templName = map1[g3];
                                    sb.Append("{{tmpl($data.TAGG) '#TMPL'}}"
                                        .Replace("TMPL", templName).Replace("TAGG", g3.TagName)
                                        );
                                }
                                else
                                {
                                    writeTable22(g3, sb, map1, false);
                                }
                            }
                            else if (u2 is TextBlock)
                            {
                                TextBlock tsb = u2 as TextBlock;

                                FontWeight fw = tsb.FontWeight;
                                sb.Append("<span style='");
                                // Any weight other than Regular, including lighter weights, is
                                // written as bold. The text block's inlines are then joined with
                                // <br />.
                                if (fw != FontWeights.Regular)
                                {
                                    sb.Append(" font-weight: bold; ");
                                }
                                sb.Append("' >");
                                List<string> ll = CommonHelper.getInlinesTexts(tsb);
                                sb.AppendLine(string.Join("<br />", ll));
                                sb.Append("</span>");
                            }
                            else if (u2 is TextBoxFake)
                            {
                                TextBoxFake tb = u2 as TextBoxFake;//$value
                                // The doubled braces are format escapes, so tag name "Sum"
                                // produces value='${Sum}', a placeholder filled in when the
                                // template is rendered. The RefBoxFake and DateTimeFake branches
                                // follow the same pattern and differ only in their style and
                                // class.
                                sb.AppendFormat("<input tagname='{0}' style='width:100%;' value='${{{1}}}' ", tb.TagName, tb.TagName);
                                sb.Append(getCommonAtribs(tb));
                                sb.Append(" />");
                            }
                            else if (u2 is RefBoxFake)
                            {
                                RefBoxFake tb = u2 as RefBoxFake;
                                sb.AppendFormat("<input tagname='{0}' style='width:100%; background-color:#eef;' value='${{{1}}}' ", tb.TagName, tb.TagName);
                                sb.Append(getCommonAtribs(tb));
                                sb.Append(" />");
                            }
                            else if (u2 is DateTimeFake)
                            {
                                DateTimeFake tb = u2 as DateTimeFake;
                                sb.AppendFormat("<input tagname='{0}' class='datepicker' style='width:100%; background-color:#fee' value='${{{1}}}' ", tb.TagName, tb.TagName);
                                sb.Append(getCommonAtribs(tb));
                                sb.Append(" />");

                            }
                        }
                        // An empty cell gets &nbsp; so the td is not blank in the output.
                        if (pa.Children.Count == 0)
                        {
                            sb.Append("&nbsp;");
                        }
                        sb.AppendLine("</td>");
                    }
                }
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</table>");
        }

        private string getCommonAtribs(AttribFakeGeneric f)
        {
            string qA = "";
            return qA;
        }

        private void Button_Click_9(object sender, RoutedEventArgs e)
        {
            listBoxColumnActualSizes.Items.Clear();
        }

        /// <summary>
        /// Reports when no template HTML path is set or the file is missing. Otherwise it opens the
        /// file's folder through the shell.
        /// </summary>
        private void Button_Click_10(object sender, RoutedEventArgs e)
        {
            if (lastTemplate == null)
            {

                engineLib.tell("не задан html с шаблонами");
            }
            else if (!System.IO.File.Exists(lastTemplate))
            {
                engineLib.tell("не найден: " + lastTemplate);
            }
            else
            {
                string dd = System.IO.Path.GetDirectoryName(lastTemplate);
                System.Diagnostics.Process.Start(dd);
            }
        }


        #region WinFakes режим

        /// <summary>
        /// Lists every GridSplittered2 that has a tag name across all tree nodes, including
        /// template nodes, labelled with the node's display name. The list is shown in a modal
        /// window owned by wParent.
        /// </summary>
        private void btnShowAllGrids_Click(object sender, RoutedEventArgs e)
        {
            List<WpfFormsLib.classes.editor.win.GridInfo> listToShow = new List<WpfFormsLib.classes.editor.win.GridInfo>();

            processNodes(tree1, (h, itee) =>
            {
                processElements(h.tabitem,
                    (u) =>
                    {
                        if (u is GridSplittered2)
                        {
                            if ((u as GridSplittered2).IsHasTagName)
                            {
                                GridSplittered2 gs = u as GridSplittered2;
                                var fi = new WpfFormsLib.classes.editor.win.GridInfo() { TagName = gs.TagName, Razdel = h.display};
                                listToShow.Add(fi);
                            }
                        }
                    });
            });
            var l2 = new WpfFormsLib.classes.editor.win.WinGrids(listToShow);
            l2.Owner = wParent;
            l2.ShowDialog();
        }


        /// <summary>
        /// Adds one FakeFieldInfo for each field (AttribFakeGeneric) or label (TextBlockFake) on
        /// the tab, and one for each tagged grid, typed "Panel". For labels the TagName column
        /// holds the label's visible text joined with spaces. For fields the plain checker formulas
        /// are joined with "; ", so formulas "a&gt;0" and "b&lt;5" give "a&gt;0; b&lt;5". A field
        /// with no checkers keeps the default value.
        /// </summary>
        private void procTabItem(List<FakeFieldInfo> list, TabItem tabit, string displ)
        {
            processElements(tabit,
                (u) =>
                {
                    if (u is AttribFakeGeneric || u is TextBlockFake)
                    {

                        IFakeAttrib f = u as IFakeAttrib;
                        FakeFieldInfo finfo = new FakeFieldInfo();
                        finfo.TagName = f.TagName;
                        finfo.Razdel = displ;
                        finfo.Formula = f.Formula;
                        finfo.Check = f.Check;
                        finfo.Z = f.Z;
                        finfo.restr = f.restr;

                        finfo.RefText = f.RefText;

                        finfo.CondiReq = f.CondiReq;
                        finfo.Type1 = f is TextBlockFake ? "Label" : "Textbox";
                        finfo.element = u;
                        finfo.tabitem = tabit;

                        if (f is TextBlockFake)
                        {
                            finfo.TagName = CommonWpfLib.utils.CommonHelper.getInlinesTextsOneString(f as TextBlock, " ");
                        }

                        if (f is AttribFakeGeneric)
                        {
                            AttribFakeGeneric ff = f as AttribFakeGeneric;
                            if (ff.listCheckers != null && ff.listCheckers.Count > 0)
                            {
                                var list33 = ff.listCheckers.Select(c => c.formula).ToList();
                                string s33 = string.Join("; ", list33);
                                finfo.Checkers = s33;
                            }
                        }
                        list.Add(finfo);
                    }

                    if (u is GridSplittered2 &&
                        !string.IsNullOrWhiteSpace((u as GridSplittered2).TagName))
                    {
                        GridSplittered2 f = u as GridSplittered2;
                        FakeFieldInfo finfo = new FakeFieldInfo();
                        finfo.TagName = f.TagName;
                        finfo.Razdel = displ;
                        finfo.Check = f.CheckFormula;
                        finfo.CondiReq = f.CondiReq;
                        finfo.Type1 = "Panel";
                        finfo.element = u;
                        finfo.tabitem = tabit;
                        list.Add(finfo);
                    }

                }
            );
        }


        /// <summary>
        /// Opens the field list non-modally and passes setMody, so edits made in that window mark
        /// the document as modified.
        /// </summary>
        private void runWinFakes(List<FakeFieldInfo> list)
        {
            WinFields wf = new WinFields(list, this);
            wf.setModyy = setMody;
            wf.Show();
        }

        private void showAllFakes_Click(object sender, RoutedEventArgs e)
        {
            List<FakeFieldInfo> list = new List<FakeFieldInfo>();
            // Template nodes are skipped. Numbers are assigned 1-based in tree and element
            // traversal order after collection.
            processNodes(tree1, (ho, ite) =>
            {
                if (!ho.isTemplate) procTabItem(list, ho.tabitem, ho.display);
            });

            for (int i = 0; i < list.Count; i++)
            {
                list[i].Number = i + 1;
            }

            runWinFakes(list);

        }



        private void showAllFakesOfCurrentPage_Click(object sender, RoutedEventArgs e)
        {
            // Assumes the current items control is a TreeViewItem whose Tag is a TabHolder. Only
            // tab1.Items[0] is scanned, labelled with the current node's display name.
            TreeViewItem ccTree = currentItemsControl as TreeViewItem;
            TabHolder currTh = ccTree.Tag as TabHolder;
            if (currTh.isTemplate)
            {
                explainTemplate();
                return;
            }

            List<FakeFieldInfo> list = new List<FakeFieldInfo>();
            procTabItem(list, tab1.Items[0] as TabItem, currTh.display);
            runWinFakes(list);
        }



        #endregion


        public string getDirProject()
        {
            // A file name ending in \test1.cu maps to a fixed directory. Otherwise the result is
            // extraProc.WayToOnlineUpload when it is set and exists on disk, and null in every
            // other case.
            if (currFilename.EndsWith("\\test1.cu"))
            {
                return @"c:\cu_dir\opt\coreyerservicefiles\cu\forms\DirFns\0000000\1.00";
            }
            else
            {
                string dirProject = null;
                if (extraProc.WayToOnlineUpload != null && System.IO.Directory.Exists(extraProc.WayToOnlineUpload))
                {
                    dirProject = extraProc.WayToOnlineUpload;
                }
                return dirProject;
            }
        }
        /// <summary>
        /// Saves through savePure with writeRefs as the reference writer and the flag true, passing
        /// the caller's extra XML writer along.
        /// </summary>
        public void savePureStandard(string info, Action<System.Xml.XmlTextWriter> a)
        {
            savePure(info, writeRefs, true, a);
        }

        /// <summary>
        /// The checks run in order: the document must already be saved, the current page must not
        /// be a template, and it must not be hidden. Only then is createHtml1 called for it with
        /// dirNumber.
        /// </summary>
        private void createHtml()
        {
            if (currFilename == null)
            {
                engineLib.tell("сначала надо сохранить документ");
                return;
            }
            TreeViewItem tt = currentItemsControl as TreeViewItem;
            TabHolder h = tt.Tag as TabHolder;
            if (h.isTemplate)
            {
                explainTemplate();
                return;
            }
            if (h.hidden)
            {
                engineLib.tell("можно создавать только видимые страницы");
                return;
            }
            createHtml1(h, true, false, true, dirNumber);

        }

        public void writeTextblockLabels(System.Xml.XmlTextWriter w)
        {
            // Maps label Id to trimmed visible text for every TextBlockFake in every tree node.
            // Labels with an empty Id or only-whitespace text are skipped. When Ids repeat, the
            // label visited last wins.
            Dictionary<string, string> map = new Dictionary<string, string>();
            processNodes(tree1, (ho, ite) =>
            {
                processElements(ho.tabitem, (u) =>
                {
                    if (u is TextBlockFake)
                    {
                        TextBlockFake tf = u as TextBlockFake;
                        if (!string.IsNullOrWhiteSpace(tf.Id))
                        {
                            string s2 = CommonHelper.getInlinesTextsOneString(tf, " ");
                            if (!string.IsNullOrWhiteSpace(s2))
                            {
                                s2 = s2.Trim();
                                if (map.ContainsKey(tf.Id)) map[tf.Id] = s2;
                                else map.Add(tf.Id, s2);
                            }
                        }
                    }
                });
            });
            // Writes a labels element with one label child per Id, carrying id and text
            // attributes.
            w.WriteStartElement("labels");
            foreach (var o in map)
            {
                w.WriteStartElement("label");
                w.WriteAttributeString("id", o.Key);
                w.WriteAttributeString("text", o.Value);
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        /// <summary>
        /// Appends the barcode, reference-attribute path and alternative sections from
        /// OnlineGenerator2, in that order, to the same XML writer.
        /// </summary>
        private void writeExtraForCuOnline(System.Xml.XmlTextWriter w)
        {
            WpfFormsLib.classes.editor.html.OnlineGenerator2.writeBarcodes(w, this);
            WpfFormsLib.classes.editor.html.OnlineGenerator2.writeRefAtribsPaths(w, this);
            WpfFormsLib.classes.editor.html.OnlineGenerator2.writeNalPuAlter(w, this);
        }
    }
}
