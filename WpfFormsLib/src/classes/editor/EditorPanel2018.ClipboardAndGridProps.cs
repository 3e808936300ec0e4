/*
 * Backs the editor panel's clipboard, table-property and help actions. Copy or cut serializes one
 * selected fake with its parent panel's attributes and a cut flag into clipboard format "1". Paste
 * rebuilds each element from that text, inserts it, and for a cut removes the originals remembered
 * in currentFakesInBuffer. Table settings are written by reflection from the Tag-named text boxes
 * and check boxes of stackGridProps onto the current table or onto the tables of all selected
 * borders. The help command builds an HTML page from help.txt and the known function lists and
 * shows it in a modal window.
 */
using CommonWpfLib.utils;
using CommonWpfLib.xsl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml;
using System.Reflection;
using WpfFormsEditor.classes;
using WpfFormsLib.classes.fake;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.editor.commands;
using WpfFormsEditor.compo;
using CommonLib.XSD.forms;
using CommonWpfLib.XSD;

namespace WpfFormsLib.classes.editor
{
    /// <summary>
    /// Panel2018.xaml
    /// </summary>
    public partial class EditorPanel2018 : UserControl, IEditorPanel
    {
        private void btnSetNodeName_Click(object sender, RoutedEventArgs e)
        {
            // Only currGrid is renamed here; setAfterEnter covers the path that also refreshes the
            // hierarchy when a TagName box is confirmed.
            currGrid.TagName = tbNodeName.Text;
            setMody(true);
        }

        private void PanelHorAlign_alignHandler(object sender, EventArgs e)
        {
            // The sender is the chosen HorizontalAlignment value itself. Each selected border
            // wraps an inner Border whose child is the content Panel, so the alignment lands on
            // that Panel.
            processSelectedBorders((b) =>
            {
                ((b.Child as Border).Child as Panel).HorizontalAlignment = (HorizontalAlignment)sender;
            });
            setMody(true);
        }

        private void PanelHorAlign_alignHandler_1(object sender, EventArgs e)
        {
            // Only TextBlock fakes change, with their TextAlignment mapped from the horizontal
            // value by the helper, so the panel is marked modified only when at least one
            // TextBlock was touched.
            processSelectedFakes((f) =>
            {
                if (f is TextBlock)
                {
                    HorizontalAlignment h = (HorizontalAlignment)sender;
                    (f as TextBlock).TextAlignment = CommonHelper.getTextFromHorizonAlign(h);
                    setMody(true);
                }
            });
        }

        public void deleteTables(List<GridSplittered2> list)
        {
            // Deletion goes through the command list and not straight to the visual tree, so it
            // runs through the same addCommandAndRun path as paste.
            addCommandAndRun(new CmdTablesDelete(list, this));
        }

        private void btnDelTable_Click(object sender, RoutedEventArgs e)
        {
            List<GridSplittered2> list = getSelectedTables();
            deleteTables(list);
        }

        private int getIndexInParentPanel(FrameworkElement ui)
        {
            return engineLib.getIndexInParentPanel(ui);
        }

        private void TextBlock_MouseDown_super(object sender, MouseButtonEventArgs e)
        {
            // In-place editing works only while the rapid-edit box is checked; otherwise a click
            // on the text does nothing here.
            if (cbRapidEdit.IsChecked != true) return;
            TextBlockFake ui = sender as TextBlockFake;

            int ind = getIndexInParentPanel(ui);
            Panel p = ui.Parent as Panel;
            TextBoxEditor ed = new TextBoxEditor();

            // Enter swaps the editor back to a text block through textBlockAgain. Other keys leave
            // the editor in place.
            ed.KeyDown += (s13, e12) =>
            {

                if (e12.Key == Key.Return)
                {
                    textBlockAgain(s13);
                }
            };

            ed.Background = Brushes.AliceBlue;
             ed.Text = ui.Text;
            ed.FontSize = ui.FontSize;
            // The style name is parked in the editor's Tag so textBlockAgain can restore it on the
            // new text block.
            ed.Tag = ui.StyleName;

            // Inserting at the original index first pushes the text block to ind+1, and removing
            // it then leaves the editor exactly where the text block was.
            p.Children.Insert(ind, ed);
            p.Children.Remove(ui);


            ed.Focus();
            
        }

        void textBlockAgain(object s)
        {
            TextBox ed = s as TextBox;
            int ind = getIndexInParentPanel(ed);
            Panel p = ed.Parent as Panel;
            // A fresh TextBlockFake from getTextBlockFake replaces the editor, so the original
            // block is not reused.
            TextBlockFake tb = getTextBlockFake();
            tb.Text = ((s as TextBox).Text);
            tb.FontSize = ((s as TextBox).FontSize);
            // The style is restored only when the editor carried a style name; otherwise the new
            // block keeps whatever getTextBlockFake gave it.
            if (ed.Tag != null)
            {
                tb.StyleName = ed.Tag as string;
                setStyleToElementByItsStyle(tb);
            }

            p.Children.Insert(ind, tb);
            p.Children.Remove(s as TextBox);

            setMody(true);
        }

        string getStringBlockFromClipboard()
        {
            // Clipboard format "1" is the private slot that copyOrCut writes; anything else on the
            // clipboard is ignored, and a missing entry gives null.
            Object data = Clipboard.GetData("1");

            string sBloackInf = (string)data;

            return sBloackInf;
        }

        string[] getDataToPaste(out bool cut)
        {
            cut = false;
            string sBloackInf = getStringBlockFromClipboard();
            if (sBloackInf == null) return null;

            // The first character is the cut flag written by copyOrCut ("1" for cut, "0" for
            // copy). The remaining text holds the blocks separated by '♥'. Example: "1AAA♥BBB"
            // gives cut = true and blocks "AAA" and "BBB".
            string s0 = sBloackInf[0].ToString();
             cut = (s0 == "1");

            string[] ss1 = sBloackInf.Substring(1).Split('♥');
            return ss1;
        }

        private void paste_Click(object sender, RoutedEventArgs e)
        {
           // The toolbar paste passes bottom = true; pasteTopOrBottom forwards it to processInsert
           // negated.
           pasteTopOrBottom(true);
        }

        private void pasteTopOrBottom(bool bottom)
        {
            try
            {
                bool cut;
                string[] ss = getDataToPaste(out cut);
                // With nothing in the private clipboard slot the paste silently does nothing.
                if (ss == null) return;
                foreach (string s in ss)
                {
                    pasteOneFromString(bottom, s,  cut);
                }


                // For a cut, the originals are removed only after every block was inserted, so the
                // pasted copies never depend on the old elements still being in the tree.
                if ( cut)
                {
                    if (currentFakesInBuffer != null)
                    {
                        foreach (IFake f in currentFakesInBuffer)
                        {
                            FrameworkElement fe = f as FrameworkElement;
                            // The parent is read before removal because resetRowIfNeeded needs the
                            // panel that just lost the element.
                            Panel pp = fe.Parent as Panel;
                            if (pp != null)
                            {
                                pp.Children.Remove(fe);
                            }


                            //далее удаляем строку и проверяем, осталаи,сь ли в панели другие элементы
                            //если нет, и эта панель была основной - добавляем фейковую строку
                            // иначе нич не трогаем
                            GridSplittered2.resetRowIfNeeded(pp);
                        }
                    }
                }

            }
            catch (Exception ex2)
            {
                // Any failure while parsing or inserting is routed to runEx rather than propagated
                // to the click handler.
                runEx(ex2);
            }
        }

        private UIElement getElementFromClipboardBlock(string s1)
        {
            XmlDocument doc1 = new XmlDocument();
            // The first character of the block is dropped before the rest is parsed as XML. The
            // root element name picks the fake type through engineEdit.getIFake.
            string s11 = s1.Substring(1);
            doc1.LoadXml(s11);
            IFake f5 = engineEdit.getIFake(doc1.DocumentElement.Name);
            f5.initFromXml(doc1.DocumentElement);
            // Pasted tables and text blocks get the same event wiring as the originals; without it
            // a pasted table or text block would not respond like the others.
            if (f5 is GridSplittered2) setHandlersToGrid(f5 as GridSplittered2);

            if (f5 is TextBlockFake)
            {
                (f5 as TextBlockFake).MouseDown += new MouseButtonEventHandler(TextBlock_MouseDown_super);
            }

            UIElement create = f5 as UIElement;
            return create;
        }

        private void pasteOneFromString(bool bottom, string s1, bool isCut)
        {
            //Добавляем в панель основную панель таблицы, если был вырезан элемент из этой панели, с указанием
            //типа панели и ее выравнивния, дабы не добавлять в нее ничего другого
            string addPanelString = null;

            // A block may start with the source panel's serialized attributes followed by
            // PANEL_NAME_DIV. Example: "P" + PANEL_NAME_DIV + "X" gives addPanelString "P" and s1
            // "X".
            int ind1 = s1.IndexOf(PANEL_NAME_DIV);
            if (ind1 >= 0)
            {
                addPanelString = s1.Substring(0, ind1);
                s1 = s1.Substring(ind1 + PANEL_NAME_DIV.Length);
            }

            UIElement create1 = getElementFromClipboardBlock(s1);

            setStyleToElementByItsStyle(create1 as FrameworkElement);
            if (create1 is GridSplittered2)
            {
                // A table is wrapped in a new grid wrapper before insertion, so what is inserted
                // and later read back is the wrapper.
                create1 = getNewGridWrapper(create1 as GridSplittered2);
            }

            processInsert(!bottom, () =>
            {
                return create1;

            });

            // The parent type and attributes are taken right after insertion, before any panel
            // exchange below, so the command records the panel the element first landed in.
            Panel pNew = (create1 as FrameworkElement).Parent as Panel;

            Type pType = pNew.GetType();
            string panelAttribs = GridSplittered2.writePanelToString(pNew);


            // A single child with recorded panel info means the target panel held nothing else. In
            // that case the panel is rebuilt with the recorded type and alignment, so the element
            // keeps its source layout.
            if (pNew.Children.Count == 1 && addPanelString != null)
            {
                        //был вырезан единственный фейк из панели, значит после удаления первой панели, была добавлена "пустышка".
                        //дабы не отображать в панели пустышку добавляем сначала информацию о панели из addPanelString.
                XmlDocument docX3 = new XmlDocument();
                docX3.LoadXml(addPanelString);
                String panelType = docX3.DocumentElement.Name;

                Panel restPanel = getPanelByType(panelType);
                GridSplittered2.readPanelAlignment(docX3.DocumentElement, restPanel);

                // The content panel sits in a Border whose parent is the BorderSplit;
                // setExchangeToBorder swaps restPanel in at that level.
                BorderSplit border1 = (pNew.Parent as Border).Parent as BorderSplit;
                setExchangeToBorder(border1, restPanel);
            }
            else
            {
                setDefaultStyle((create1 as IFake));
            }

            //если был резак файков, post processing после вставки
            List<IFake> ll = null;
            if (isCut)
            {
                ll = currentFakesInBuffer;

            }

            // The parent is read again here, after any exchange, so the command gets the panel
            // that now holds the element.
            addCommandAndRun(new CmdAddElementPaste((create1 as FrameworkElement).Parent as Panel, create1, panelAttribs, this, pType, currentFakesInBuffer));
        }

        public static Panel getPanelByType(Type t)
        {
            string name = t.Name;
            return getPanelByType(name);
        }

        /// <summary>
        /// Only WrapPanel, StackPanel and Grid are recognised, matched by simple type name; any
        /// other name throws NotImplementedException.
        /// </summary>
        public static Panel getPanelByType( string t)
        { 
            if (t == typeof(WrapPanel).Name) return new WrapPanel();
            else if (t == typeof(StackPanel).Name) return new StackPanel();
            else if (t == typeof(Grid).Name) return new Grid();
            else throw new NotImplementedException("неизвестный тип панели: " + t);
        }


        private string getPanelInfoWithDivider(Panel p)
        {
            string ss = GridSplittered2.writePanelToString(p);
            // Writing panel info is also the point where the paste button becomes enabled, because
            // a copy or cut always passes through here.
            btnFakePaste.IsEnabled = true;
            return ss + PANEL_NAME_DIV;
        }
        private void copyOrCut(List<IFake> list, bool cut)
        {
            // More than one selected element is refused with a message. An empty list still writes
            // a clipboard entry that holds only the flag character.
            if (list.Count > 1)
            {
                tell("Копировать в буфер можно только один элемент");
                return;
            }


            List<string> listToClipboard = new List<string>();
            foreach (IFake f in list)
            {
                string s1 = f.getSerialized();
                //сохраним информацию о атрибутах панпели на одну строку выше, дабы не паразитировать на панели
                String panelInfo = getPanelInfoWithDivider((f as FrameworkElement).Parent as Panel);
                // Each block is panel attributes, then PANEL_NAME_DIV, then the serialized fake,
                // which is the layout pasteOneFromString splits apart.
                s1 = panelInfo + s1;
                listToClipboard.Add(s1);
            }

            string clip = string.Join('♥'.ToString(), listToClipboard.ToArray());
            string write1 = "0"; //при копировании ставим '0'
            if (cut)
            {
                write1 = "1"; //признак того, что это вырезка
                // A cut replaces the remembered list with the elements being cut; a copy leaves
                // currentFakesInBuffer as it was.
                currentFakesInBuffer = new List<IFake>();
                foreach (IFake f2 in list)//запомним вырезанные фейки
                    currentFakesInBuffer.Add(f2);
            }


            // The flag character goes in front of the whole joined text, not in front of each
            // block, and getDataToPaste reads it back the same way.
            clip = write1 + clip; //вставляем '0', дабы успокоить ошибку форматирования буфера
            Clipboard.SetData("1", clip);

        }





        private void сopyFakes_Click(object sender, RoutedEventArgs e)
        {
            copyOrCut(listSelectedFakes, false);
        }

        private void btnClearTagName_Click(object sender, RoutedEventArgs e)
        {
            // The cleared name is applied through setGridProps_Click with a null sender. When the
            // all-tables box is checked, that null sender is neither a style box nor a CheckBox,
            // so the user gets the warning and nothing changes.
            this.tbNodeName.Text = "";

            setGridProps_Click(null, null);
        }

        private void setGridProps_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // In all-tables mode only the sender's own property is applied, to the table
                // owning each selected border, instead of reading every field of stackGridProps.
                if (cbRunForAllTables.IsChecked == true)
                {
                    // The style text box is the only text box allowed in this mode; it is
                    // recognised by comparing control names with tbStyleName.
                    bool isStyleTb = sender is TextBox && (sender as TextBox).Name == tbStyleName.Name;
                    if (!isStyleTb)
                    {
                        if (!(sender is CheckBox))
                        {
                            engineLib.tell("При включенном флажке 'Отразится на всех таблицах' можно нажимать только чекбоксы");
                            return;
                        }
                    }

                    if (listSelectedBorders.Count == 0)
                    {
                        engineLib.tell("Нет выделенных бордеров");
                        return;
                    }

                    List<GridSplittered2> listTables = new List<GridSplittered2>();
                    string info1 = "";

                    for (int i = 0; i < listSelectedBorders.Count; i++)
                    {
                        Border b = listSelectedBorders[i];
                        // Each selected border's direct parent is taken as its table. Several
                        // borders of one table set the property repeatedly, while listTables
                        // counts that table only once for the log line.
                        GridSplittered2 tFake = b.Parent as GridSplittered2;

                        if (isStyleTb)
                        {
                            info1 = "StyleName";
                            tFake.StyleName = (sender as TextBox).Text;
                        }
                        else
                        {
                            // info1 keeps the property name of the last border processed and is
                            // used only in the log message.
                            info1 = setCheckBoxValueToGrid(tFake, sender as CheckBox);
                        }



                        if (!listTables.Contains(tFake)) listTables.Add(tFake);

                    }

                    if (isStyleTb) updateTablesStyles();
                    setClonableFlagToHierarNode();
                    setMody(true);
                    log2Screen("Обработано таблиц: " + listTables.Count + " свойством " + info1);
                    return;
                }

                bool red = false;
                // Text boxes shown in red are treated as invalid input, and their presence blocks
                // the whole apply step.
                processElements((u) =>
                {
                    if (u is TextBox && (u as TextBox).Foreground == Brushes.Red)
                    {
                        red = true;
                    }
                }, stackGridProps);

                if (red)
                {
                    engineLib.tell("В некоторых полях некорректные значения!");
                    return;
                }

                List<TextBox> listTB = new List<TextBox>();


                // Each text box and check box in stackGridProps names, through its Tag, the
                // property of the current table it writes.
                processElements((ui) =>
                 {
                     {
                         if (ui is TextBox)
                         {
                             TextBox tb = ui as TextBox;

                             listTB.Add(ui as TextBox);
                             if (tb.Tag != null)
                             {
                                 processCurrTable((g) =>
                                 {

                                     // The property is looked up by the Tag name on the table's
                                     // runtime type.
                                     PropertyInfo p = g.GetType().GetProperty(tb.Tag as string);

                                     object propVal = tb.Text;

                                     // Thickness and int properties are converted from the text;
                                     // any other property gets the raw string. A non-numeric text
                                     // for an int property throws, and the outer catch shows it
                                     // through tell.
                                     if (p.PropertyType == typeof(Thickness))
                                         propVal = CommonLib.util.PropHelper.getThickness(tb.Text);

                                     if (p.PropertyType == typeof(int))
                                         propVal = int.Parse(tb.Text);

                                     p.SetValue(g, propVal, null);
                                     g.updateInfoInParentWrapper();
                                 });
                             }
                             else
                             {
                                 // A text box without a Tag aborts the apply with this message;
                                 // properties already written before it stay set.
                                 throw new Exception(String.Format(
                                     "не установлено свойство Tag в одном или нескольких текстбоксах панели {0}. "
                                     + "В Tag должно быть имя строкового свойства таблицы, в которое запишется значение этого текстбокса"
                                     , stackGridProps.Name));
                             }
                         }

                         if (ui is CheckBox)
                         {
                             processCurrTable((g) =>
                             {
                                 CheckBox cb = ui as CheckBox;
                                 setCheckBoxValueToGrid(g, cb);
                             });


                         }
                     }
                 }, stackGridProps);

                // After the per-field writes, table styles and tab headers are refreshed so their
                // Excluded flags follow the tables.
                updateTablesStyles();
                updateTabHeaders();

                setClonableFlagToHierarNode();

            }
            catch (Exception ex)
            {
                tell(ex.ToString());
            }

        }

        GridSplittered2 getMainGridWrapperOfTab(TabItem t)
        {
            // A tab's main table is found only when its main element is a StackPanel whose first
            // child is a GridWrapper; every other shape gives null.
            FrameworkElement fe = getMainElementOfTab(t);
            if (fe is StackPanel)
            {
                if ((fe as StackPanel).Children.Count == 0) return null;
                GridWrapper gw = (fe as StackPanel).Children[0] as GridWrapper;
                if (gw == null) return null;
                return gw.getTable();
            }
            else
            {
                return null;
            }

        }

        private void updateTabHeaders()
        {
            for (int i = 0; i < tab1.Items.Count; i++)
            {
                TabItem tItem = tab1.Items[i] as TabItem;
                GridSplittered2 gg = getMainGridWrapperOfTab(tItem);
                
                if (gg != null)
                {
                    PanelEditTabHeader peth = tItem.Header as PanelEditTabHeader;
                    if (peth != null)
                    {
                        // A table without a tag name always shows as not excluded in its header,
                        // whatever its own Excluded value.
                        if (!gg.IsHasTagName)
                        { peth.Excluded = false;
                    }
                       else { 
                            peth.Excluded = gg.Excluded;
                        }
                    }
                }
            }

        }

        private string setCheckBoxValueToGrid(GridSplittered2 g, CheckBox cb)
        {
            if (cb.Tag != null)
            {

                // The check box's Tag names a property of the table, and IsChecked, which may be
                // null, is stored into it as is. Without a Tag nothing is written and an empty
                // name is returned.
                PropertyInfo p = g.GetType().GetProperty(cb.Tag as string);

                p.SetValue(g, cb.IsChecked, null);
                g.updateInfoInParentWrapper();

                return p.Name;
            }
            else return "";

        }




        private void mnuKillAllTags_Click(object sender, RoutedEventArgs e)
        {
            if (!ask("Удалить все теги всех таблиц?")) return;

            // With no root given, processElements walks its default scope, and every
            // GridSplittered2 it meets has its tag name cleared.
            processElements((ui) =>
            {
                if (ui is GridSplittered2)
                {
                    (ui as GridSplittered2).TagName = "";
                }
            });

            setMody(true);

        }




        private void mnuBackup_Click(object sender, RoutedEventArgs e)
        {
            if (!ask("Сделать бэкап?")) return;
            // ndpi.xml in the current directory is copied beside itself as ndpi.xml.bak,
            // overwriting any earlier backup.
            string fileFrom = getFilenameInCurrDir("ndpi.xml");
            string fileTo = fileFrom + ".bak";
            File.Copy(fileFrom, fileTo, true);
            tell("сохранено: " + fileTo);
        }

        private void tbNodeName_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void tbNodeName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                setAfterEnter(sender);
            }
        }

        private void tbRagioGroup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Confirming a radio group name with Enter also ticks these four check boxes on
                // the form before the values are applied.
                cbIsSelectable.IsChecked = true;
                cbDisableForCopy.IsChecked = true;
                cbExcluded.IsChecked = true;
                cbIsExcluded.IsChecked = true;
                setAfterEnter(sender);
            }
        }

        public void setAfterEnter(object sender)
        {
            TextBox tb = sender as TextBox;
            setGridProps_Click(sender, null);

            // Only a text box tagged "TagName" also updates the hierarchy node, after the table
            // itself was changed.
            if (tb.Tag != null && tb.Tag is string && tb.Tag as string == "TagName")
            {
                updateTagNameInHierarIfNeeded();
            }
        }


        private void mnuSaveCopyAs_Click(object sender, RoutedEventArgs e)
        {
            saveAs(true);
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {

        }

        private void setGridCheckBox_Click(object sender, RoutedEventArgs e)
        {
            setGridProps_Click(sender, null);

        }

        private void btnMoveUpTable_Click(object sender, RoutedEventArgs e)
        {

            if (currGrid == null)
            {
                tell("нет выбранных таблиц!");
                return;
            }

            // The button's Tag chooses the step: "1" gives +1 and any other value, including null,
            // gives -1, which moveToCommon applies to the table's wrapper.
            string s1 = (sender as Button).Tag as string;
            int n;
            if (s1 == "1") n = 1;
            else n = -1;

            GridWrapper parentalWrapper = currGrid.getParentalWrapper();
            moveToCommon(n, parentalWrapper);
            setMody(true);
        }

        private void reloadAllIds()
        {
            // The id list is rebuilt from the attributes, so it has to be called again whenever an
            // Id may have changed.
            listAllIds = getAllAtribsIds();
        }

        private void btnSetAtrib_Click(object sender, RoutedEventArgs e)
        {
            //на истинное значение нажатой кнопки внутри панели:
            PanelOneProp ppp = sender as PanelOneProp;
            if (ppp != null)
            {
                //проверка для целых свойств, связанных не с фейком:
                List<string> zNames1 = new List<string>() { "Descr", PROP_CHECK, "Id", "CalcMember", "restr", "Z" };

                // A text box named in the first list or a check box named in the second is written
                // to every selected fake, and the handler returns early.
                if (ppp.getElement() is TextBox && zNames1.Contains(ppp.Name1))
                {
                    setNonSinglySelectedTextBox(ppp);
                    return;
                }

                List<string> zCheckBoxes = new List<string>() { "AC", "CanAC", "Required", "IsInnerWrap" };
                FrameworkElement elem = ppp.getElement();
                if (elem is CheckBox && zCheckBoxes.Contains(ppp.Name1))
                {
                    setNonSinglySelectedCheckBox(ppp);
                    return;
                }
            }

            // основная процедура
            processOnlyOneSelectedFake((f) =>
            {
                if (f is IFakeAttrib)
                {
                    IFakeAttrib ifa = f as IFakeAttrib;
                    //процедура заполнения только целых свойств
                    PropertyInfo[] ll = AttribFakeGeneric.getCommonProps();


                    foreach (PropertyInfo p in ll)
                    {
                        PanelOneProp panelLoc = getPanelByProp(p);
                        object val1 = panelLoc.getValue1();
                        p.SetValue(ifa, val1, null);
                    }

                    if (ifa is AttribFakeGeneric)
                    {
                        (ifa as AttribFakeGeneric).light(true);
                    }

                    setMody(true);
                }
            });

            // Colors are updated and every panel's star hidden after any path that did not return
            // early.
            setFakeAtribColor();

            
           //скрыть все звездочки
            procAtribPanelsWithBreak((p)=>
           {
               p.hideStar();
               return true;
           });
            

        }

        private void setNonSinglySelectedCheckBox(PanelOneProp pan)
        {
            CheckBox tb = pan.getElement() as CheckBox;

            procSelFakesExt((ifa, fe) =>
            {
                // Every selected fake must expose a property named by the panel's Name1; the value
                // written is true only when the box is checked, so an indeterminate box counts as
                // false.
                PropertyInfo p = ifa.GetType().GetProperty(pan.Name1);
                
                p.SetValue(ifa,(tb.IsChecked == true), null);

                ifa.light(true);

            });

            pan.hideStar();

            setMody(true);

        }


        private void setNonSinglySelectedTextBox(PanelOneProp pan)
        {
            TextBox tb = pan.getElement() as TextBox;

            procSelFakesExt((ifa, fe) =>
            {
                PropertyInfo p = ifa.GetType().GetProperty(pan.Name1);

                p.SetValue(ifa, tb.Text, null);

                ifa.light(true);

            });

            // Ids are reloaded after a text write because Id is one of the names this path can
            // set.
            reloadAllIds();

            pan.hideStar();

            setMody(true);
        }

        public StyleInfo getStyleByName(string s)
        {
            // Styles are searched in list-box order and the first name match wins; no match gives
            // null.
            for (int i = 0; i < listBoxStyles.Items.Count; i++)
            {
                StyleInfo si = listBoxStyles.Items[i] as StyleInfo;
                if (si.getName() == s) return si;
            }
            return null;
        }

        //теневая панель
        private void Button_Click(object sender, RoutedEventArgs e)
        {


            try
            {
                string s = rsHelper.getControls();
                engineLib.tell(s);
            }
            catch (Exception ex)
            {
                throw;
            }

        }

        private WpfFormsLib.classes.fake.TabControlFake getCurrentTabFake()
        {
            TabItem ti = tab1.SelectedItem as TabItem;
            // Only a tab whose content is a TabControlFake yields a result; any other content
            // gives null.
            if (ti.Content is TabControlFake)
            {
                return ti.Content as TabControlFake;
            }
            else return null;
        }

        private void mnuHelp_Click(object sender, RoutedEventArgs e)
        {
            Dictionary<string,string> d=  getHelpIncludes();

            string helpPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help.txt");
            // help.txt is read from the application base directory using code page 1251.
            string s1 = File.ReadAllText(helpPath, System.Text.Encoding.GetEncoding(1251));


            // Each "#READ_TYPES#(Name)" marker up to the next ')' is replaced with the names of
            // all types in this assembly that derive from Name. Example: "see #READ_TYPES#(Foo)
            // end" becomes "see " + line break + the list + " end".
            int ind = s1.IndexOf("#READ_TYPES#");
            while (ind != -1)
            {
                int ind2 = s1.IndexOf(")", ind);
                StringBuilder sb1 = new StringBuilder(s1.Substring(0, ind));
                StringBuilder sb2 = new StringBuilder(s1.Substring(ind2 + 1));
                string inner = s1.Substring(ind, ind2 - ind + 1);

                string replace = getTypesList(inner);

                s1 = sb1.ToString() + " \r\n " + replace + sb2.ToString();

                ind = s1.IndexOf("#READ_TYPES#");

            }

            //#include#
            ind = s1.IndexOf("#include#");
            // Each "#include#(key)" marker is replaced with the text stored under that key in
            // getHelpIncludes, or with nothing when the key is unknown.
            while (ind != -1)
            {
                int ind2 = s1.IndexOf(")", ind);
                StringBuilder sb1 = new StringBuilder(s1.Substring(0, ind));
                StringBuilder sb2 = new StringBuilder(s1.Substring(ind2 + 1));
                string inner = s1.Substring(ind, ind2 - ind + 1);

                inner = inner.Substring("#include#".Length).Trim("() ".ToCharArray());

                string replace = "";
                if (d.ContainsKey(inner))
                {
                    replace = d[inner];
                }

                s1 = sb1.ToString() + " \r\n " + replace + sb2.ToString();

                ind = s1.IndexOf("#include#");

            }


            // Splitting on the single characters CR and LF with empty entries removed also drops
            // blank lines, and each remaining line is ended with a <br /> tag for the HTML.
            string[] ss = s1.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < ss.Length; i++)
            {
                ss[i] = ss[i] + "<br />";
            }
            s1 = String.Join("\r\n", ss);



            StringBuilder sb = new StringBuilder("<!DOCTYPE html>");
            sb.Append("\r\n<html style='font-family:courier new;' >\r\n<head>\r\n<meta charset='utf-8'/>\r\n</head>\r\n<style>\r\n    #container\r\n    {\r\n        width: 800px;\r\n        margin: 0 auto;\r\n    }\r\n</style>\r\n<body>\r\n<div id='container1'>\r\n");
            sb.Append("<h2>Справка по редактору 2018</h2>");
            sb.Append("\r\n<a href='#endend' >в конец</a>\r\n<script>\r\n\r\nfunction foo(e)\r\n{\r\n\r\nwindow.scrollTo(0, document.body.scrollHeight);\r\ne.preventDefault();\r\n\r\n\r\n}\r\n//document.getElementById('a1').onclick=foo;\r\n</script>\r\n\r\n\r\n\r\n\r\n\r\n");



            sb.Append("<h3 style='color:blue;' >функции JavaScript (для Formula)</h3>");

            // The static JS function list is copied, so the additions below and the sort in
            // writeFuncs do not change funcsJS_List itself.
            List<editor.help.FunctionInformer> listJStemp = new List<editor.help.FunctionInformer>(WpfFormsLib.forms.proc2018_hierar.funcsJS_List);

            //======================================================================
            //функции, добавленные из прокинутых на уровне кода классов прокбез и реквизита
            WpfFormsLib.forms.proc2018_hierar_def pbase = new WpfFormsLib.forms.proc2018_hierar_def();
            // A new Abonent is attached only so the helper objects can be built and asked for
            // their function lists.
            Abonent fake1 = new Abonent();
            pbase.setAbonent(fake1);
            
            List<WpfFormsLib.forms.proc2018_hierar.FunJavaInfo> funJavaList = pbase.createFunJavaList();
           
            funJavaList.ForEach((f) =>
            {
                listJStemp.Add(new editor.help.FunctionInformer() { descr = f.Descr, funcName = f.FuncName + "()" });
            });


            //наконец, функции хелпера
            WpfFormsLib.forms.FormulasHelper fh = new WpfFormsLib.forms.FormulasHelper(pbase, fake1);
            List<string> ff = fh.getFunctionsNames();
            ff.ForEach((n) =>
            {
               

                    string d1 = "&nbsp;";
                    string name = n;
                    // Names may carry a description after '|': "sum|adds values" gives name "sum"
                    // and text "adds values", and "a|b|c" takes the first and last parts, "a" and
                    // "c". Names without '|' get a non-breaking space as their description.
                    if (n.Contains("|"))
                    {
                        name = n.Split('|').First();
                        d1 = n.Split('|').Last();

                    }
                    listJStemp.Add(new editor.help.FunctionInformer() { descr = d1, funcName = name + "()" });



            });
            //=================================================================





            writeFuncs(sb, listJStemp);


            sb.Append("<h3 style='color:blue;' >функции С#  (для Check и CondiReq)</h3>");
            
            // This list is passed directly, so writeFuncs sorts Evaluator2018.functionsList itself
            // in place.
            writeFuncs(sb, Evaluator2018.functionsList);
            sb.AppendFormat("<div>{0}</div>",s1);
            sb.Append("</div></body></html>");

            CommonWpfLib.forms.WindowShowHelp wHelp = new CommonWpfLib.forms.WindowShowHelp(sb.ToString());
            // The help window is owned by wParent and shown modally, so the editor waits until it
            // closes.
            wHelp.Owner = wParent;

            wHelp.ShowDialog();
        }

        private Dictionary<string, string> getHelpIncludes()
        {
            Dictionary<string, string> dd = new Dictionary<string, string>();
            // Keys are the names used inside #include# markers, and values are the text pasted in
            // their place.
            dd.Add("condipass.txt", "---------- ЗДЕСЬ БУДЕТ ТЕКСТ ПРО КОНДИПАСС ----------");

            return dd;
        }

        private string getTypesList(string inner)
        {
            // The marker and the surrounding brackets and spaces are stripped: "#READ_TYPES#(Foo)"
            // gives "Foo".
            inner = inner.Substring("#READ_TYPES#".Length).Trim("() ".ToCharArray());

            Type[] types = this.GetType().Assembly.GetTypes();

            List<string> res1 = new List<string>();

            Type target = null;
            // The first type whose simple name matches is taken, whatever its namespace.
            foreach (Type t in types)
            {
                if (t.Name == inner)
                { 
                    target = t;
                    break;
                }
            }

            if (target != null)
            {
                foreach (Type t2 in types)
                {
                    // IsSubclassOf excludes the target type itself but includes indirect
                    // subclasses.
                    if (t2.IsSubclassOf(target))
                    {
                        res1.Add(t2.Name);
                    }
                }
            }
            else
            { 
                res1.Add("не найдено типа "+inner);
            }

            res1.Sort();

            // The list starts with a line break, so its first name begins on a new line after the
            // marker's position.
            return "\r\n" + String.Join("\r\n", res1);
        }

        private void writeFuncs(StringBuilder sb, List<WpfFormsLib.classes.editor.help.FunctionInformer> list)
        {
            // Entries are sorted in place by function name using the default string comparison
            // before they are written out.
            list.Sort((a1, a2) =>
            {
                return a1.funcName.CompareTo(a2.funcName);
            });



            foreach (editor.help.FunctionInformer f in list)
            {
                sb.AppendFormat("<div><div style='font-weight: bold; margin-bottom:2px; margin-top:4px; font-size:14pt;' >{0}</div><div style='margin-left: 20px;' >{1}</div></div>", f.funcName, f.descr);


            }
        }
    }
}
