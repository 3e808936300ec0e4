/*
 * Adds a JavaScript checker panel to the form editor. showAtribJavaScript takes a clicked element,
 * remembers it in elemHardForJs and lists its formula, checker and condition scripts. Selecting a
 * list item shows the script text, or the resolved body of a #macro#. startScript_Click resolves
 * the editor text through CalcedUni and runs it with Jint after a prelude from createPrev or
 * getLastFull. saveScriptToTemplate_Click writes an edited script into both the in-memory objects
 * and the XML file in fnLoaded. Run and save both depend on elemHardForJs having been set by
 * showAtribJavaScript first.
 */
using Jint;
using Jint.Native;
using Jint.Parser;
using Jint.Runtime;

using CommonLib;
using CommonWpfLib;
using CommonWpfLib.forms;

using MelveLin;

using System;
using System.Xml;
using System.Security;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Collections.Generic;

using WpfFormsLib.classes;
using WpfFormsLib.classes.editor;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.forms;

using System.Windows.Documents;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Windows.Markup;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Xml.Xsl;
using System.Xml.Schema;

namespace WpfFormsLib.forms
{
    /// <summary>
    /// Interaction logic for panelnabivalka.xaml
    /// </summary>
    public partial class PanelNabivalka : UserControl, IPanelNabivalka
    {
        #region ---=== инициализация ===---

        /// <summary>
        /// Runs the control relations only for a proc2018_hierar processor; any other processor
        /// type just gets a message.
        /// </summary>
        private void runRates_Click(object sender, RoutedEventArgs e)
        {
            var s = @"<control id='1' position='/Файл/Документ/НДС/СумУпл164' 
                      condition = '{СумНалОб/@НалВосстОбщ} >= {СумНалВыч/@НалВычОбщ}'
                      rule = '{@НалПУ164} = {СумНалОб/@НалВосстОбщ} - {СумНалВыч/@НалВычОбщ}'
                      name = 'Если Раздел 3. строка 118 графа 5  Раздел 3. строка 190 графа 3 то Раздел 3. строка 200 графа 3 = Раздел 3. строка 118 графа 5 - Раздел 3. строка 190 графа 3' /> ";
            // контрольные соотношения
            if (proc is proc2018_hierar) {
                // Errors are collected per path by the hierarchical processor and then handed to
                // showErrors2018 for display.
                List<PanelError> pnse = (proc as proc2018_hierar).getErrorsByPath();
                showErrors2018(pnse);
            } else engineLib.tell("контрольные соотношения реализованы только в proc2018_hierar");
        }

        private void showLastFilenameLog_Click(object sender, RoutedEventArgs e)
        {
            // Shows the text accumulated in the processor's sbFilename builder; for other
            // processor types the click does nothing.
            if (proc is proc2018_hierar) engineLib.tell("лог последнего файлнейма: " + (proc as proc2018_hierar).sbFilename.ToString());
        }

        private void tbJsCheckers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Both buttons start enabled, but save stays off while isEditorUnsaved is set by
            // disableSaveScript.
            btnRunScript.IsEnabled = btnSaveScriptToTemplate.IsEnabled = true;
            if (isEditorUnsaved) btnSaveScriptToTemplate.IsEnabled = false;

            tbJSDetail.Text = "";
            // Hiding tbJsMakro here matters, because saveScriptToTemplate_Click uses its
            // visibility to decide whether it is saving a macro.
            tbJsMakro.Visibility = tbJsInnerMakros.Visibility = Visibility.Hidden;

            JavaItem ji = (sender as ListBox).SelectedItem as JavaItem;
            if (ji == null) return;
            // Text wrapped in '#' at both ends is treated as a macro reference rather than a
            // script.
            if (ji.Text.Trim().StartsWith("#") && ji.Text.Trim().EndsWith("#")) {
                var p2 = (pr as proc2018_hierar);
                var cr = p2.getAtribOrPanelLightFromHard(elemHardForJs, out PanelLight pnl);
                string macroName = ji.Text; 
                // On success resolveMacro replaces macroName through the ref parameter with the
                // resolved text, while ji.Text keeps the original #name#.
                var pnse = PanelLight.resolveMacro(pr as proc2018_hierar, "#", cr, out bool hasInnerMacros, ref macroName);
                // A null result means success. tbJsMakro then keeps the #name# form, which the
                // save handler later strips to find the macro key.
                if (pnse == null) {
                    tbJSDetail.Text = macroName;
                    tbJsMakro.Visibility = Visibility.Visible;
                    tbJsMakro.Text = ji.Text;

                    if (hasInnerMacros) {
                        tbJsInnerMakros.Visibility = Visibility.Visible;
                    }
                } else {
                    // An unresolvable macro can be neither run nor saved.
                    btnRunScript.IsEnabled = btnSaveScriptToTemplate.IsEnabled = false;
                    tbJSDetail.Text = "Ошибка разбора макроса: " + pnse.getTextAnyway();
                }
            } else tbJSDetail.Text = ji.Text;
        }

        private void blockJSCheckers_Click(object sender, RoutedEventArgs e)
        {
            // While the checkbox is checked the list is frozen. showAtribJavaScript also refuses
            // to replace a non-empty list in that state.
            listBoxJsCheckers.IsEnabled = cbBlockJSCheckers.IsChecked == false;
        }

        private void Button_Click_30(object sender, RoutedEventArgs e)
        {
            // Blank or whitespace-only clipboard text is ignored, so the editor contents are kept.
            string clipbText = Clipboard.GetText();
            if (!string.IsNullOrWhiteSpace(clipbText)) {
                tbJSDetail.Text = clipbText;
            }
        }

        private void Button_Click_32(object sender, RoutedEventArgs e)
        {
            // lastScript is set by startScript_Click each time a non-empty script is run.
            if(engineLib.ask("Вернуть последний выполнявшийся скрипт?")) {
                tbJSDetail.Text = lastScript;
            }
        }

        /// <summary>
        /// Loads the scripts of the element the user clicked and makes it the target for later runs
        /// and saves.
        /// </summary>
        internal void showAtribJavaScript(IElement tbForJs1)
        {
            // The lock only applies when the list already has items, so an empty list can still be
            // filled while locked.
            if (cbBlockJSCheckers.IsChecked == true && listBoxJsCheckers.Items.Count > 0) return;

            var p2 = proc as proc2018_hierar;
            if (p2 == null) return;

            // нужно найти по tbForJs1 нужный элемент. Может быть как PanelAtrib, так и PanelLight
            var cr = p2.getAtribOrPanelLightFromHard(tbForJs1, out PanelLight pnl);
            // On failure elemHardForJs is left unchanged, so it still points at the previously
            // shown element.
            if (cr == null) {
                tbJSDetail.Text = "Не удалось найти соответствующий PanelAtrib";
                return;
            }
            elemHardForJs = tbForJs1; // is ITagableAttrib

            showCurrentAncestors();
             

            // A null list counts as zero scripts.
            int checkersCount = cr.listCheckersJS == null ? 0 : cr.listCheckersJS.Count;
            int condiCount = cr.listCondiJS == null ? 0 : cr.listCondiJS.Count;

            // PanelMul elements are labelled "Pan" on light blue; every other element is labelled
            // "Atr" on light green.
            if (elemHardForJs is PanelMul) {
                tbJsAtribType.Text = "Pan";
                tbJsAtribType.Background = Brushes.LightBlue;
            } else {
                tbJsAtribType.Text = "Atr";
                tbJsAtribType.Background = Brushes.LightGreen;

                var pna = cr as PanelAtrib;
            }
            // The count covers checkers and conditions only; a formula does not add to it.
            tbJsCheckersCount.Text = $"скриптов: {checkersCount + condiCount}, " + "Tagname=" + cr.TagName;

            tbJSDetail.Text = "";

            // получить список доступных чекеров
            var list31 = new List<JavaItem>();

            // The list order is formula, then checkers, then conditions. Each name ends in a
            // 1-based index that the save handler parses back; for example, the third checker gets
            // index 2.
            if (cr is PanelAtrib && !string.IsNullOrWhiteSpace((cr as PanelAtrib).Formula)) {
                list31.Add(new JavaItem() { Name = "формула 1", Text = (cr as PanelAtrib).Formula });
            }
            if (cr.listCheckersJS != null) {
                for (int i = 0; i < cr.listCheckersJS.Count; i++) {
                    list31.Add(new JavaItem() { Name = $"{CH_CHECKER} {i + 1}", Text = cr.listCheckersJS[i].formula });
                }
            }

            if (cr.listCondiJS != null) {
                for (int i = 0; i < cr.listCondiJS.Count; i++) {
                    list31.Add(new JavaItem() { Name = $"{CH_CONDI} {i + 1}", Text = cr.listCondiJS[i].formula });
                }
            }

            listBoxJsCheckers.ItemsSource = list31;
            if (list31.Count > 0) {
                // Selecting the first item raises SelectionChanged, which fills tbJSDetail with
                // that item's script.
                listBoxJsCheckers.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// подчищает поля после загрузки страницы, чтобы при бесполезном клике запустить проверке случайно не запустилась старая  
        /// </summary>
        public void resetJsFields()
        {
            // Clearing ItemsSource and disabling both buttons means a stray click cannot run or
            // save the scripts of the previous page.
            listBoxJsCheckers.ItemsSource = null;
            tbJSDetail.Text = "";
            tbJSResolved.Text = "";
            btnRunScript.IsEnabled = btnSaveScriptToTemplate.IsEnabled = false;
        }

        /// <summary>
        /// Resolves the editor text into an open formula, runs it in a fresh Jint engine and shows
        /// the completion value or the error.
        /// </summary>
        private void startScript_Click(object sender, RoutedEventArgs e)
        {
            bool hasError = false;
            // hasError marks that the newjs path was taken, so the catch blocks can offer the full
            // script for inspection.
            btnShowNewjsScript.Visibility = Visibility.Hidden;
            try {
                string anyJava = tbJSDetail.Text.Trim();
                // An empty editor stops here, before the processor is touched.
                if (anyJava.Length == 0) {
                    tbJSResolved.Text = "нет скрипта для выполнения!";
                    return;
                }
                lastScript = anyJava; // запоминаем, чтобы тупо не набирать заново

                var p2 = proc as proc2018_hierar;
                // The current page is saved through saveCurrentPage1 before the element is looked
                // up and the formula resolved.
                p2.saveCurrentPage1();

                var cr = p2.getAtribOrPanelLightFromHard(elemHardForJs, out PanelLight pnl);

                showCurrentAncestors();

                var cu = new CalcedUni(proc.getAbn(), true);
                // The kind defaults to check, becomes condi for CH_CONDI names and calc for
                // CH_FORMULA names. With no selected item, ji is null and the resulting exception
                // lands in the general catch.
                CalcType2018 clt = CalcType2018.check;
                JavaItem ji = listBoxJsCheckers.SelectedItem as JavaItem;
                if (ji.Name.StartsWith(CH_CONDI)) clt = CalcType2018.condi;
                else if (ji.Name.StartsWith(CH_FORMULA)) clt = CalcType2018.calc;
                // A non-null return is an error. On success cu.OpenFormula holds the resolved
                // script.
                var err = cu.getOpenFormula(proc as proc2018_hierar, cr, anyJava, pnl, clt);

                if (err != null) {
                    tbJSResolved.Text = "Ошибка: " + err.getTextAnyway();
                    return;
                }
                tbJSResolved.Text = cu.OpenFormula;

                // A fresh engine is created on every run, so no state carries over from earlier
                // runs.
                Engine engine = new Engine();
                string resp = null;
                string head = p2.createPrev();
                btnCopyStandardCode.Visibility = Visibility.Collapsed;
                if (cu.OpenFormula.Contains("/*newjs*/")) {
                    hasError = true;
                    string vv1 = tbJSResolved.Text;
                    fullNewJs = p2.getLastFull(head);
                    fullNewJs += "\r\n function blabla(){ " + vv1 + " } blabla();";

                    Engine eng21 = engine.Execute(fullNewJs);
                    JsValue js21 = eng21.GetCompletionValue();
                    resp = js21.ToString();
                } else {
                    // The standard style simply puts the createPrev prelude, a space and the
                    // resolved text together. The copy button is shown only on this path.
                    btnCopyStandardCode.Visibility = Visibility.Visible;
                    fullStandardJs = head + " " + tbJSResolved.Text;
                    Engine eng22 = engine.Execute(fullStandardJs);
                    JsValue js22 = eng22.GetCompletionValue();
                    resp = js22.ToString();
                }

                // The completion value of the last statement is shown as the result.
                tbJSFinalRes.Text = resp;
            } catch (JavaScriptException er) {
                // Line and column refer to the combined script, not the editor text. For the newjs
                // path, btnShowNewjsScript shows that combined text numbered from 1.
                tbJSFinalRes.Text = $"Line:{er.LineNumber}, Col: {er.Column}\r\n" + er.ToString();
                if (hasError) btnShowNewjsScript.Visibility = Visibility.Visible;
            } catch (ParserException er) {
                tbJSFinalRes.Text = $"Line:{er.LineNumber}, Col: {er.Column}\r\n" + er.ToString();
                if (hasError) btnShowNewjsScript.Visibility = Visibility.Visible;
            } catch (Exception er) {
                // Exceptions of any other kind are shown in full, without a line or column.
                string vv1 = er.GetType().Name;
                tbJSFinalRes.Text = er.ToString();
            }
        }

        /// <summary>
        /// Rebuilds one button per ancestor panel of the current element, listed in reversed chain
        /// order.
        /// </summary>
        private void showCurrentAncestors()
        {
            panelAncestors.Children.Clear();
            if (elemHardForJs is ITagableAttrib) {
                List<PanelMul> listParents;
                string ss = PanelMul.getParentsChainString2018Style(elemHardForJs, out listParents);
                listParents.Reverse();

                int order = 1;
                listParents.ForEach(p =>
                {
                    var p3 = (PanelLight)(proc as proc2018_hierar).getAtribOrPanelLightFromHard(p, out PanelLight pnl2);

                    // Ancestors with neither checker nor condition scripts get no button.
                    if (p3.listCheckersJS == null && p3.listCondiJS == null) return;
                    var b1 = new Button { Content = p.TagName };
                    // The panel is stored in Tag so that B_Click can load it.
                    b1.Tag = p;
                    panelAncestors.Children.Add(b1);
                    b1.Click += B_Click;
                });
            }
        }

        private void B_Click(object sender, RoutedEventArgs e)
        {
            // The lock is lifted so that showAtribJavaScript accepts the ancestor, then set again
            // so later clicks do not replace the ancestor's scripts.
            var b1 = sender as Button;
            var p1 = b1.Tag as PanelMul;
            cbBlockJSCheckers.IsChecked = false;
            showAtribJavaScript(p1);
            cbBlockJSCheckers.IsChecked = true;
        }


        public void disableSaveScript()
        {
            // Disables both the save button and editing. isEditorUnsaved then keeps save disabled
            // on every later list selection.
            btnSaveScriptToTemplate.IsEnabled = tbJSDetail.IsEnabled = false;
            tbJsWarnOfMody.Visibility = Visibility.Visible;
            isEditorUnsaved = true;
        }

        /// <summary>
        /// Writes the edited script to memory and to the XML in fnLoaded. The XML position is found
        /// from the element kind and the index encoded in the list item name.
        /// </summary>
        private void saveScriptToTemplate_Click(object sender, RoutedEventArgs e)
        {
            // тупо записать измененный, а точнее - сообщить выше и показать, что изменено
            try {
                if (!engineLib.ask("Сохранить текущий скрипт в шаблоне (отменить это действие будет невозможно)?")) {
                    return;
                }
                var p2 = proc as proc2018_hierar;
                var cr = p2.getAtribOrPanelLightFromHard(elemHardForJs, out PanelLight pnl);
                // For an attribute the grid node comes from its parent panel; for a panel it comes
                // from the panel itself.
                var prnt = (cr is PanelAtrib ? (cr as PanelAtrib).Parent : cr as PanelLight);

                // поиск по пути не работает в случае, если нет файла текущего грида. 
                // А в этом случае и пути, и попытки записать в грид нет.
                var node2 = prnt.getCUnode();

                string script = tbJSDetail.Text.Trim();

                // Macro mode is taken from the visibility set in SelectionChanged, not from the
                // script text.
                if (tbJsMakro.Visibility == Visibility.Visible) {
                    if (tbJsInnerMakros.Visibility == Visibility.Visible) {
                        engineLib.tell("Невозможно отсюда сохранить скрипт макроса, содержащий вложенные макросы. Отредактируйте макросы вручную в редакторе.");
                        return;
                    }
                    // надо в хипе найти значение по ключу, и записать этот скрипт вместо него в конфу и память
                    string keyMacro = tbJsMakro.Text.Substring(1, tbJsMakro.Text.Length - 2);
                    // The macro is changed in mapJava and in the first java/item element whose
                    // name attribute equals the key.
                    p2.mapJava[keyMacro] = script;

                    var xml21 = "java/item";
                    var ch20 = node2.OwnerDocument.DocumentElement.SelectNodes(xml21).Cast<XmlNode>()
                        .FirstOrDefault(n => n.Attributes["name"].Value == keyMacro);
                    ch20.InnerText = script;
                    node2.OwnerDocument.Save(fnLoaded);

                    engineLib.tell(SCRIPT_SAVED);
                    return;
                }

                JavaItem ji = listBoxJsCheckers.SelectedItem as JavaItem;
                string name21 = ji.Name;

                // Takes the number after the last space and makes it 0-based, so "… 3" becomes 2.
                // For formulas the value is not used.
                int ndx21 = int.Parse(name21.Split(' ').Last().Trim()) - 1;

                // A formula is stored in the Formula attribute of the grid node found by tag. It
                // is also copied into the PanelAtrib and pushed to the visible control.
                if (name21.StartsWith(CH_FORMULA)) {
                    var node3 = getAtribFromGridNode(node2, cr.TagName); // нужно доставать по тэгнейму
                    node3.Attributes["Formula"].Value = script;

                    (cr as PanelAtrib).Formula = script;

                    TextBox1.saveScriptsFromLightToHard(elemHardForJs as IEditableAtrib, cr as PanelAtrib);
                } else {
                    // The index only matches if the XML children are in the same order as the
                    // in-memory lists. Panels keep scripts as inner text of cr/j or js/j nodes.
                    if (cr is PanelLight) {
                        // это панель - целиком
                        var pnls = (cr as PanelLight);
                        string slaveXmlNode;
                        if (name21.StartsWith(CH_CONDI)) {
                            slaveXmlNode = "cr";
                            pnls.listCondiJS[ndx21].formula = script;
                        } else {
                            slaveXmlNode = "js";
                            pnls.listCheckersJS[ndx21].formula = script;
                        }

                        var node3 = node2.SelectNodes(slaveXmlNode + "/j");
                        node3[ndx21].InnerText = script;
                        (elemHardForJs as PanelMul).saveJsCheckersFromLight(pnls);
                    } else {
                        // панели просто по тэгу не найти - если их много
                        var pna = cr as PanelAtrib;

                        // Attributes keep scripts in the formula attribute of cr/j or
                        // checkers_js/checker nodes, under the attribute node found by tag.
                        string slaveXmlNode;
                        if (name21.StartsWith(CH_CONDI)) {
                            slaveXmlNode = "cr/j";
                            pna.listCondiJS[ndx21].formula = script;
                        } else {
                            slaveXmlNode = "checkers_js/checker";
                            pna.listCheckersJS[ndx21].formula = script;
                        }

                        var node3 = getAtribFromGridNode(node2, pna.TagName);
                        var aj9 = node3.SelectNodes(slaveXmlNode);
                        aj9[ndx21].Attributes["formula"].Value = script;
                        TextBox1.saveScriptsFromLightToHard(elemHardForJs as IEditableAtrib, pna);
                    }
                }

                // сохраняем файл сразу после записи в деревья 
                node2.OwnerDocument.Save(fnLoaded);

                // припилить изменения и в левую часть
                ji.Text = script;
                
                // At this point the XML has been saved to fnLoaded and the list item now shows the
                // new text.
                engineLib.tell(SCRIPT_SAVED);
            } catch (Exception er1) {
                // Any exception, including a missing node or an index out of range, is reported
                // through engineLib.runEx.
                engineLib.runEx(er1);
            }
        }

        /// <summary>
        /// Searches elems/Border entries and looks only at the children of each Border's first
        /// child. It returns the first TextBoxFake, DateTimeFake or RefBoxFake whose TagName
        /// matches, or null.
        /// </summary>
        private XmlNode getAtribFromGridNode(XmlNode nodeGrid, string tag)
        {
            XmlNodeList nol = nodeGrid.SelectNodes("elems/Border");
            foreach (XmlNode no1 in nol) {
                // первый ребенок мог ведь быть не только Border
                XmlNode no2 = no1.FirstChild;
                foreach (XmlNode no3 in no2.ChildNodes) {
                    if (no3.NodeType == XmlNodeType.Element) {
                        // он или два или три подтипа
                        if ((no3.Name == "TextBoxFake" || no3.Name == "DateTimeFake" || no3.Name == "RefBoxFake") &&
                            no3.Attributes["TagName"] != null && no3.Attributes["TagName"].Value == tag) {
                            return no3;
                        } else if (no3.Name == "GridSplittered2") {
                            // A GridSplittered2 is searched recursively with the same elems/Border
                            // layout. A match inside it wins over later siblings.
                            XmlNode no2a = getAtribFromGridNode(no3, tag);
                            if (no2a != null) return no2a;
                        }
                    }
                }
            }
            return null;
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Saves the page, then shows the model as a "let hierarMain=" assignment followed by
        /// createPrev2 output, with a copy button.
        /// </summary>
        private void showModel_Click(object sender, RoutedEventArgs e)
        {
            var p2 = proc as proc2018_hierar;
            if (p2 != null) {
                p2.saveCurrentPage1();
                var stringWithModel = p2.getSimpleModelAsFormattedString();

                var w1 = new WinCommonDialog();
                w1.Width = 1200;
                w1.Height = 800;

                var tbox1 = new TextBox();
                tbox1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                tbox1.Text = "let hierarMain=" + stringWithModel + "\r\n" + p2.createPrev2();

                var dp1 = new DockPanel();
                var wp1 = new WrapPanel();
                wp1.HorizontalAlignment = HorizontalAlignment.Right;

                var b1 = new Button { Content = "Копировать" };
                wp1.Children.Add(b1);
                b1.Click += (se, ev) => { Clipboard.SetText(tbox1.Text); };


                // The button bar is docked first at the bottom. The text box is added last, so it
                // fills the remaining space.
                DockPanel.SetDock(wp1, Dock.Bottom);
                dp1.Children.Add(wp1);
                dp1.Children.Add(tbox1);

                w1.init(dp1);
                w1.ShowDialog();
            }
        }

        private void showLastScript_Click(object sender, RoutedEventArgs e)
        {
            // A button whose Tag is "1" opens the line-numbered view; any other Tag shows plain
            // text.
            bool addLineNumbers = (sender as Button).Tag as string == "1";

            var p2 = proc as proc2018_hierar;
            if (p2 != null) {
                // lastFull is empty until a check has produced a full script.
                if (string.IsNullOrWhiteSpace(p2.lastFull)) {
                    engineLib.tell("еще не выполнялась проверка и скрипт пустой, или в форме нет новых чекеров");
                } else {
                    var w1 = new WinCommonDialog();
                    w1.Width = 1200;
                    w1.Height = 800;

                    var tbox1 = new TextBox();
                    tbox1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                    if (addLineNumbers) {
                        tbox1.Text = getWithLineNumbers(p2.lastFull);
                    } else {
                        tbox1.Text = p2.lastFull;
                    }
                    var dp1 = new DockPanel();
                    var wp1 = new WrapPanel();
                    wp1.HorizontalAlignment = HorizontalAlignment.Right;

                    DockPanel.SetDock(wp1, Dock.Bottom);
                    dp1.Children.Add(wp1);
                    dp1.Children.Add(tbox1);

                    w1.init(dp1);
                    w1.ShowDialog();
                }
            }
        }

        private string getWithLineNumbers(string lastFull)
        {
            // Only CRLF pairs split lines, so a lone LF stays inside a line. For example, "a\r\nb"
            // becomes "1    a" and "2    b" joined by CRLF.
            string lf1 = lastFull.Replace("\r\n", "♠");
            var ss1 = lf1.Split('♠');
            for (int i = 0; i < ss1.Length; i++) {
                ss1[i] = (i + 1).ToString() +  "    " + ss1[i];
            }

            var ss2 = string.Join("\r\n", ss1);
            return ss2;
        }

        private void btnShowNewjsScript_Click(object sender, RoutedEventArgs e)
        {
            // fullNewJs is only assigned on the newjs path. Its numbering matches the line numbers
            // Jint reports for that run.
            string lf1 = getWithLineNumbers(fullNewJs);

            var w1 = new WinCommonDialog();
            w1.Width = 1200;
            w1.Height = 800;

            var tbox1 = new TextBox();
            tbox1.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            tbox1.Text = lf1;
            var dp1 = new DockPanel();
            var wp1 = new WrapPanel();
            wp1.HorizontalAlignment = HorizontalAlignment.Right;

            DockPanel.SetDock(wp1, Dock.Bottom);
            dp1.Children.Add(wp1);
            dp1.Children.Add(tbox1);

            w1.init(dp1);
            w1.ShowDialog();
        }

        private void btnCopyStandardCode_Click(object sender, RoutedEventArgs e)
        {
            try {
                // Before any standard-path run fullStandardJs is null, and the error from SetText
                // is shown through tell.
                Clipboard.SetText(fullStandardJs);
            }
            catch (Exception er) {
                engineLib.tell(er.ToString());
            }
        }

        private void Button_Click_31(object sender, RoutedEventArgs e)
        {
            var p2 = proc as proc2018_hierar;
            if (p2 != null) {
                // Runs countRazdel for a fixed path, and only for a proc2018_hierar processor.
                p2.countRazdel(@"*\ЕФС-1\СЗВ\ЗЛ\СЗПГос");
            }
        }
    }
    #endregion
}
