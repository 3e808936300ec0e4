/*
 * Handlers that drive batch conversion of form files and a few bulk edits of the open form. The
 * batch handlers build a list of form keys, look each key up in a reference XML to get a .cu file
 * name, then open or run that file. While they run, an overlay added to gridRoot shows progress;
 * it is removed both when the loop ends and when an exception reaches the outer catch. Other
 * handlers rename tag prefixes across all elements, prune out-of-range grid children and edit
 * listJava, marking the document modified through setMody(true).
 */
using WpfFormsLib.classes.fake;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Xml;
using CommonLib;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Drawing;
using Newtonsoft.Json;
using CommonWpfLib.forms;
using WpfFormsLib.classes.editor.win;
using WpfFormsEditor.classes;

namespace WpfFormsLib.classes.editor {
    public partial class EditorPanel2018 {

        /// <summary>
        /// Collects the first line of each script.txt found exactly two directory levels below
        /// DirFns, writes them to scriptGlobal.txt in DirFns, and shows the joined text through
        /// tell3 with an extra button that copies it. Reading and writing both use code page 1251,
        /// so the output keeps the input's encoding.
        /// </summary>
        private void nboCommonScript_Click(object sender, RoutedEventArgs e) {
            var ENC_1251 = Encoding.GetEncoding(1251);
            var list = new List<string>();
            var dir = "c:\\cu_dir\\opt\\coreyerservicefiles\\cu\\forms\\DirFns\\";
            var di = new DirectoryInfo(dir);
            // Only top-level subdirectories here; the inner loop takes their direct children, so
            // script.txt files at any other depth are not collected.
            var arr0 = di.GetDirectories("*.*", SearchOption.TopDirectoryOnly);
            foreach (var d0 in arr0) {
                var di2 = new DirectoryInfo(d0.FullName);
                var arr = di2.GetDirectories();
                foreach (var d in arr) {
                    var f1 = d.FullName + "/script.txt";
                    if (File.Exists(f1)) {
                        var arr2 = File.ReadAllLines(f1, ENC_1251);
                        // Only the first line of each script.txt is kept; an empty file is
                        // skipped.
                        if (arr2.Length > 0) {
                            list.Add(arr2[0]);
                        }
                    }
                }
            }
            // dir already ends with a backslash, so plain concatenation lands inside DirFns;
            // File.WriteAllLines replaces any existing file.
            var f = dir + "scriptGlobal.txt";
            File.WriteAllLines(f, list.ToArray(),ENC_1251);
            string full = string.Join("\r\n", list);
            var btn = new Button() { Content = "Копировать" };
            // The lambda captures full, so the button copies exactly the text shown.
            btn.Click += (se, ev) => {
                Clipboard.SetText(full);
            };
            // The callback receives a container with Children, and the copy button is appended to
            // it.
            tell3(full,wr=> {
                wr.Children.Add(btn);
            });
        }

        /// <summary>
        /// Builds a semi-transparent black overlay with a large centered yellow text. The TextBlock
        /// comes back through tb1 so callers can overwrite it with progress counts; adding the
        /// border to the visual tree and removing it again is the caller's job.
        /// </summary>
        private Border getBorderForProgress(out TextBlock tb1) {
            var bb = new Border();
            bb.Background = System.Windows.Media.Brushes.Black;
            bb.Opacity = 0.85;
            var tb = new TextBlock();
            tb.Foreground = System.Windows.Media.Brushes.Yellow;
            tb.VerticalAlignment = VerticalAlignment.Center;
            tb.HorizontalAlignment = HorizontalAlignment.Center;
            tb.FontSize = 30;
            tb.Text = "Ждите...";
            bb.Child = tb;
            tb1 = tb;
            return bb;
        }

        /// <summary>
        /// Finds every info.xml under DirFns at any depth and returns "kind,version" strings taken
        /// from the two directory names directly above the file. For example,
        /// ...\DirFns\1234567\5.01\info.xml gives "1234567,5.01". Entries whose kind folder is
        /// named 0000000 are skipped.
        /// </summary>
        private string[] getNboFormsFromOnlineDir() {
            var dir = "c:\\cu_dir\\opt\\coreyerservicefiles\\cu\\forms\\DirFns";
            var files = Directory.GetFiles(dir, "info.xml", SearchOption.AllDirectories);
            var list = new List<string>();
            foreach (var f in files) {
                // Picks whichever separator the path contains, so the split works on either style.
                char sep = f.Contains("/") ? '/' : '\\';
                var parts = new List<string>(f.Split(sep));
                // Drops the file name, leaving the version folder last and the kind folder before
                // it.
                parts.RemoveAt(parts.Count - 1);
                var knd = parts[parts.Count - 2];
                var ver = parts[parts.Count - 1];
                if (knd == "0000000") {
                    continue;
                }
                list.Add(knd + "," + ver);
            }
            return list.ToArray();
        }

        /// <summary>
        /// For each "kind,version" string, finds the reference item whose knd and version
        /// attributes match and checks that the .cu file named by its filename attribute exists.
        /// Problems are collected as messages instead of thrown, and an empty list means every
        /// entry resolved. Each entry must contain a comma; otherwise arr1[1] throws.
        /// </summary>
        private List<string> checkFormsBeforeConvert(XmlDocument doc, string[] arr) {
            var errors = new List<string>();
            for (int i = 0; i < arr.Length; i++) {
                string[] arr1 = arr[i].Split(',');
                // The XPath is relative to the document element, so it matches only its direct
                // item children.
                var str = "item[@knd='" + arr1[0] + "' and @version='" + arr1[1] + "']";
                var node = doc.DocumentElement.SelectSingleNode(str);
                // Skipping here keeps the attribute read below from running on a null node.
                if (node == null) {
                    errors.Add("в реф.хмл не найден узел по кнд и версии: " + arr1[0] + "," + arr1[1]);
                    continue;
                }
                // A matched item without a filename attribute throws at this read.
                var filename = node.Attributes["filename"].Value;
                var f3 = "d:\\git\\comitauchet\\ValmeVex\\bin\\Debug\\CU\\doc\\" + filename + ".cu";
                if (!File.Exists(f3)) {
                    errors.Add("не найден файл " + f3);
                }
            }
            return errors;
        }

        /// <summary>
        /// Runs after confirmation. Each key from getNboFormsFromOnlineDir is resolved the same way
        /// as in checkFormsBeforeConvert, but failures are logged and the key is skipped instead of
        /// collected. Each resolved file is opened with open1, then html_all_Click converts it,
        /// receiving the kind, the version and the directory name through RoutedEventArgs2.
        /// </summary>
        private void generateNboByList_Click(object s1, RoutedEventArgs e) {

            if (!ask("Будет запущен длительный процесс конвертации. Хотите продолжить?")) return;
            Border bb;
            TextBlock tb;
            bb=getBorderForProgress(out tb);
            gridRoot.Children.Add(bb);
            try {
                engineLib.log("===== НАЧИНАЕМ БОЛЬШУЮ КОНВЕРТАЦИЮ ФОРМ НБО ========", false);
                var arrNsi = getNboFormsFromOnlineDir();
                engineLib.log($"форм в списке: {arrNsi.Length}", false);
                var fn = "d:\\git\\comitauchet\\ValmeVex\\bin\\Debug\\CU\\ref_fns.xml";
                XmlDocument doc = new XmlDocument();
                doc.Load(fn);
                Stopwatch sw = new Stopwatch();
                sw.Start();
                for (int i = 0; i < arrNsi.Length; i++) {
                    string[] arr1 = arrNsi[i].Split(',');
                    var str = "item[@knd='" + arr1[0] + "' and @version='" + arr1[1] + "']";
                    engineLib.log($"обрабатываем {arr1[0]} {arr1[1]} ({i + 1} из {arrNsi.Length})", false);
                    var node = doc.DocumentElement.SelectSingleNode(str);
                    if (node == null) {
                        engineLib.log("ERROR в реф.хмл не найден узел по кнд и версии: " + arr1[0] + "," + arr1[1], false);
                        continue;
                    }
                    var filename = node.Attributes["filename"].Value;
                    var f3 = "d:\\git\\comitauchet\\ValmeVex\\bin\\Debug\\CU\\doc\\" + filename + ".cu";
                    if (!File.Exists(f3)) {
                        engineLib.log("ERROR не найден файл " + f3, false);
                        continue;
                    }
                    open1(f3);
                    var ev2 = new RoutedEventArgs2();
                    ev2.knd = arr1[0];
                    ev2.ver = arr1[1];
                    ev2.dir = "DirFns";
                    // Only the conversion call is guarded per form, so a failing form is logged
                    // and the loop goes on. An exception from the lookup or from open1 reaches the
                    // outer catch, which removes the overlay and ends the whole batch.
                    try {
                        html_all_Click(linkHtmlAll, ev2);
                    } catch(Exception ex) {
                        engineLib.log("ERROR "+ex.ToString(), false);
                    }
                    tb.Text = string.Format("Обработано {0} из {1}", i + 1, arrNsi.Length);
                    // The maximum is count minus one, so the last form reaches it: with 10 forms,
                    // the final call is setProgress(9, 9).
                    setProgress(i,arrNsi.Length-1);
                }
                // Resets the progress bar after the loop.
                setProgress(0,100);
                gridRoot.Children.Remove(bb);
                engineLib.log($"==конвертация закончена ({sw.Elapsed})==", false);
                sw.Stop();
                tell("готово");
            } catch(Exception ex) {
                gridRoot.Children.Remove(bb);
                engineLib.runEx(ex);
            }
        }
        private void rosstatOpenRef_Click(object sender, RoutedEventArgs e) {
            EditorExtender.operRefXml(this, 2);
        }
        /// <summary>
        /// Sorts items by fn and opens WinConvertRosstatForms seeded with the saved filter and last
        /// uploaded name. On OK and confirmation, it stores the chosen name and runs it through
        /// runByName.
        /// </summary>
        private void generateRosstatByListPreview_Click(object sender, RoutedEventArgs e) {
            var arr=getActualRosstatItems();
            arr.Sort((r1, r2) => r1.fn.CompareTo(r2.fn));
            var win = new WinConvertRosstatForms(arr,settEdit.rsFormsFilter,settEdit.rsFormsLastUploaded);
            win.Owner = getOwner();
            var dd = win.ShowDialog();
            if(dd == true) {
                var str = win.getFilename();
                if (ask("Выгрузить для тонкого [" + str + "] ?")) {
                    settEdit.rsFormsLastUploaded = str;
                    var cnt = runByName(str);
                    // IsChecked is a nullable bool, so the message shows only when it is exactly
                    // false; an unchecked box shows the count, while a checked or indeterminate
                    // one does not.
                    if(cbAtOnce.IsChecked==false) {
                        tell("Выгружено: "+cnt);
                    }
                }
            }
            // Sits outside the dialog-result check, so the filter is saved even when the dialog is
            // cancelled.
            settEdit.rsFormsFilter = win.getFilter();
            saveSettings();
        }

        /// <summary>
        /// Unlike the NBO batch, each item goes straight to runThinByFilename inside its own try. A
        /// failing item is recorded and the loop continues; the joined errors are passed to
        /// saveRosstatErrors, logged, and counted in the final message.
        /// </summary>
        private void generateRosstatByList_Click(object s1, RoutedEventArgs e) {
            if (!ask("Будет запущен длительный процесс конвертации. Хотите продолжить?")) return;
            Border bb;
            TextBlock tb;
            bb = getBorderForProgress(out tb);
            gridRoot.Children.Add(bb);
            try {
                engineLib.log("===== НАЧИНАЕМ БОЛЬШУЮ КОНВЕРТАЦИЮ ФОРМ Росстата ========", false);
                var arrRs = getActualRosstatItems();
                engineLib.log($"форм в списке: {arrRs.Count}", false);
                var fn = "d:\\git\\comitauchet\\ValmeVex\\bin\\Debug\\CU\\ref_rs.xml";
                XmlDocument doc = new XmlDocument();
                doc.Load(fn);
                Stopwatch sw = new Stopwatch();
                sw.Start();
                List<string> errors = new List<string>();
                // The checkbox stays cleared after the batch, which also means
                // generateRosstatByListPreview_Click will show its count message afterwards.
                cbAtOnce.IsChecked = false;
                for (int i = 0; i < arrRs.Count; i++) {
                    try {
                        RsItem item = arrRs[i];
                        engineLib.log("обрабатываем " + item.fn, false);
                        runThinByFilename(item);
                        // Progress text and bar are updated only after a success, so after a
                        // failing item they lag until the next item succeeds.
                        tb.Text = string.Format("Обработано {0} из {1}", i + 1, arrRs.Count);
                        setProgress(i, arrRs.Count - 1);
                    } catch (Exception e3) {
                        errors.Add(e3.ToString());
                    }
                }
                setProgress(0, 100);
                gridRoot.Children.Remove(bb);
                engineLib.log($"==конвертация закончена ({sw.Elapsed})==", false);
                if (errors.Count > 0) {
                    var s0 = string.Join("\r\n", errors);
                    saveRosstatErrors(s0);
                    engineLib.log("ошибки: " + s0, false);
                }
                sw.Stop();
                tell($"готово, ошибок: {errors.Count} из {arrRs.Count}");
            } catch (Exception e4) {
                gridRoot.Children.Remove(bb);
                engineLib.runEx(e4);
            }
        }
        private void MenuItem_Click_17(object sender, RoutedEventArgs e) {
            var p = "xml-шаблон 1_предприятие 29-05-2017_0601009_1_1__29052017";
            p = "ic_12_0616007_4_12__22062023";
            p = "1-ТАРИФ (труб)_12_0616017_1_12__21122021";
            // Runs the single name held in p through runByName.
            runByName(p);            
        }




        /// <summary>
        /// Empty or whitespace input does nothing.
        /// </summary>
        private void runRosstatByName_Click(object sender, RoutedEventArgs e) {
            var ss=FormAskString.askString("Введите имя файла");
            if(!string.IsNullOrWhiteSpace(ss)) {
                runByName(ss);
            }
        }
        /// <summary>
        /// Resolves a file name to its item in ref_rs.xml by the filename attribute, wraps it in
        /// RsItem with fn set, and returns what runThinByFilename returns. The built path is
        /// reduced back to a bare name, so fn2 keeps only the part after the last separator: "a\b"
        /// becomes "b".
        /// </summary>
        private string runByName(string p) {
            var fn = "d:\\git\\comitauchet\\ValmeVex\\bin\\Debug\\CU\\ref_rs.xml";
            XmlDocument doc = new XmlDocument();
            doc.Load(fn);
            var f3 = "D:\\git\\comitauchet\\ValmeVex\\bin\\Debug\\CU\\doc\\rs\\" + p + ".cu";
            var fn2 = System.IO.Path.GetFileNameWithoutExtension(f3);
            var str = "item[@filename='" + fn2 + "']";
            var node = doc.DocumentElement.SelectSingleNode(str);
            var item = new RsItem(node);
            item.fn = fn2;
            var o2 = runThinByFilename(item);
            return o2;
        }
        private void Button_Click_18(object sender, RoutedEventArgs e) {
            // Removes every space and turns backslashes into slashes, e.g. "a \ b" becomes "a/b".
            Clipboard.SetText(tbXpath.Text.Replace(" ","").Replace("\\","/"));
            
        }
        /// <summary>
        /// Expects exactly two tokens separated by a single space. Because Split(' ') keeps empty
        /// entries, "ns3  ns7" with a double space gives three parts and returns silently.
        /// </summary>
        private void changeNamespaces_Click(object sender, RoutedEventArgs e) {
            try {
                var s=FormAskString.askString("Введите старый и новый неймспейс через пробел",getOwner(),ss=>true,"ns3 ns7");
                if(string.IsNullOrWhiteSpace(s)) return;
                var arr = s.Split(' ');
                if (arr.Length != 2) {
                    return;
                }
                var st1 = arr[0].Trim();
                var st2 = arr[1].Trim();
                var fakes = new List<IFake>();
                int count = 0;
                processElements(u => {
                    var el2 = u as IElement;
                    if(el2!=null) {
                        // The colon is part of the test, so with st1 = "ns3", "ns31:x" is left
                        // alone. "ns3:Field" loses its first three characters to ":Field", then
                        // becomes "ns7:Field".
                        if(!string.IsNullOrWhiteSpace(el2.TagName) && el2.TagName.StartsWith(st1 + ":")) {
                            el2.TagName = el2.TagName.Substring(st1.Length);
                            el2.TagName = st2 + el2.TagName;
                            count++;
                            fakes.Add(el2 as IFake);
                        }
                    }
                });
                if(count>0) {
                    // Each renamed element is redrawn with light(false), and GridSplittered2
                    // instances also refresh their parental wrapper through updateInfo.
                    fakes.ForEach(u => {
                        u.light(false);
                        var gs2 = u as GridSplittered2; if(gs2!=null) {
                            gs2.getParentalWrapper().updateInfo();
                        }
                        
                    });
                    // The document is marked modified only when something was renamed; the count
                    // is reported either way, including zero.
                    setMody(true);
                }
                tell($"Заменено {st1} на {st2}: {count}");
            } catch(Exception e2) {
                tell(e2.ToString());
            }

        }

        /// <summary>
        /// Collects children of the current table grid whose attached row or column index is at or
        /// beyond the number of definitions. With 3 column definitions, a child in column 3 counts
        /// as extra. With no column definitions, the count is 0 and every child counts. Removal
        /// happens after the enumeration so the Children collection is not changed while it is
        /// being iterated.
        /// </summary>
        private void MenuItem_Click_18(object sender, RoutedEventArgs e) {
            processCurrTable(g => {
                List<FrameworkElement> del = new List<FrameworkElement>();
                foreach (FrameworkElement ch in g.Children) {
                    var col = Grid.GetColumn(ch);
                    var row = Grid.GetRow(ch);
                    if (col>= g.ColumnDefinitions.Count || row >= g.RowDefinitions.Count) {
                        del.Add(ch);
                    }
                }
                if(ask($"найдено лишних: {del.Count}. Удалить?")) {
                    del.ForEach(fe => {
                        g.Children.Remove(fe);                        
                    });
                }


            });
        }

        private void bsHtmlData_KeyDown(object sender, KeyEventArgs e) {
            if(curBorderSplit!=null) {
                // Only Enter commits the box text to curBorderSplit.HtmlData; other keys just edit
                // the text, and nothing happens when no border split is current.
                if(e.Key == Key.Return) {                    
                    curBorderSplit.HtmlData = (sender as TextBox).Text;
                    setMody(true);
                }
            }
        }

        private void deleteAllJavas_Click(object sender, RoutedEventArgs e) {
            if (!ask("Удалить все?")) return;
            // Removes every script item after confirmation, with no per-item selection.
            listJava.Clear();
            setMody(true);
        }

        /// <summary>
        /// Appends a dateRange macro item with no duplicate check, so each click adds another copy.
        /// </summary>
        private void addRangeMacro_Click(object sender, RoutedEventArgs e) {
            JavaItem item = new JavaItem();
            item.Name = "dateRange";
            item.Text = "dateRange('01.01.1900','31.12.2099','VALUE');/*==должна быть между 01.01.1900 и 31.12.2099==*/";
            listJava.Add(item);
            setMody(true);
        }
    }
}
