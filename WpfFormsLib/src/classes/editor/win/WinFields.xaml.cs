/*
 * Shows the form's field descriptors (FakeFieldInfo) in a list that can be filtered by a Label
 * checkbox and by search text. Double-clicking a row returns it through `current` and
 * DialogResult. It also exports the rows to XML, HTML or text, imports an XML file that replaces
 * the displayed rows, and runs bulk actions that clear or set formulas, checks and conditional
 * requirements on the editor's elements. The constructor's list stays in `list`, and the clearing
 * actions work on it. Exports and macro placement read listView1.ItemsSource instead, which
 * load_Click can swap for rows loaded from a file. The owner must assign setModyy before either
 * clearing action runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using WpfFormsEditor.classes;
using System.Xml;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Effects;
using System.Windows.Documents;
using Microsoft.Win32;
using WpfFormsLib.classes.fake;

namespace WpfFormsLib.classes.editor.win
{
    /// <summary>
    /// Логика взаимодействия для WinFields.xaml
    /// </summary>
    public partial class WinFields : Window
    {
        // при выборе строки - в нее будем строить формулу
        public FakeFieldInfo current = null;
        // для обновления
        public Action<bool> setModyy = null;

        /// <summary>
        /// Supplies currFilename for suggested export names and finds live elements by Razdel and
        /// TagName when macros are placed.
        /// </summary>
        private EditorPanel2018 editor;

        public WinFields(List<FakeFieldInfo> list1, EditorPanel2018 editor1)
        {
            InitializeComponent();
            this.editor = editor1;

            // The loaded-file label stays hidden until load_Click succeeds.
            tbLoaded.Visibility = Visibility.Hidden;
            list = list1;

            this.Width = 1700;
            this.Height = 900;

            // Bound unfiltered; runFiltering then installs the filter on this collection's default
            // view and fills the record counter.
            listView1.ItemsSource = list1;

            runFiltering();
        }

        /// <summary>
        /// The editor's own list from the constructor. A file load does not replace it, so the
        /// clearing buttons always reach the document's elements.
        /// </summary>
        List<FakeFieldInfo> list = null;
       

        private void cbLabels_Click(object sender, RoutedEventArgs e)
        {
            runFiltering();
        }

        private void runFiltering()
        {
            // The filter belongs to the default view of the current ItemsSource, so after
            // ItemsSource is swapped the filter must be installed again.
            ICollectionView view = CollectionViewSource.GetDefaultView(listView1.ItemsSource);
            // Assigning Filter makes the view run the predicate over the items, and the closure
            // updates this captured counter. When tbInfo is set, count equals the number of
            // visible rows.
            int count = 0;
            view.Filter = o =>
            {
                var ffi = o as FakeFieldInfo;
                // Label rows are rejected unless cbShowLabels is checked. Every other row is
                // counted here first and uncounted if the search fails. Example: 10 rows, 3 of
                // them labels, box unchecked, and the search matches 4 of the remaining 7, so the
                // count is 7 − 3 = 4.
                if (cbShowLabels.IsChecked == true || ffi.Type1 != "Label")
                {
                    // можно
                    count++;
                }
                else
                {
                    return false;
                }
                if (!string.IsNullOrWhiteSpace(tbFind.Text))
                {
                    // Case-insensitive substring match of the search text against the row's
                    // getFind text.
                    var txt = ffi.getFind();
                    if (txt.ToLower().Contains(tbFind.Text.ToLower()))
                    {
                        return true;
                    }
                    else
                    {
                        count--;
                        return false; // не пройдет фильтр        
                    }
                }
                // Blank or whitespace search text lets every row that passed the label rule
                // through.
                return true;
            };
            tbInfo.Text = "Записей: " + count;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            runFiltering();
        }

        private void listView1_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // With nothing selected, `current` keeps its earlier value (null at first), but
                // the dialog still closes with true.
                if (listView1.SelectedItem != null)
                {
                    current = listView1.SelectedItem as FakeFieldInfo;
                }
                // Setting DialogResult closes a window opened with ShowDialog. On a window not
                // shown modally WPF throws InvalidOperationException, which the empty catch
                // absorbs.
                this.DialogResult = true;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// сохранение всего
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveAll_Click(object sender, RoutedEventArgs e)
        {
            var s = new SaveFileDialog();
            s.Filter = "*.xml|*.xml";
            if (s.ShowDialog() == true)
            {
                // The XML declaration and text use code page 1251. Each row serializes itself
                // through writeNode under a single root element.
                using (XmlTextWriter tw = new XmlTextWriter(s.FileName, Encoding.GetEncoding(1251)))
                {
                    tw.Formatting = Formatting.Indented;
                    tw.Indentation = 1;
                    tw.IndentChar = '\t';
                    tw.WriteStartDocument();
                    tw.WriteStartElement("root");

                    // Reads ItemsSource, so after a file load the loaded rows are saved. The
                    // filter is ignored and every row is written.
                    List<FakeFieldInfo> list = (listView1.ItemsSource) as List<FakeFieldInfo>;
                    foreach (FakeFieldInfo ffi in list)
                    {
                        ffi.writeNode(tw);
                    }
                    tw.WriteEndElement();
                    tw.WriteEndDocument();
                    tw.Flush();
                    tw.Close();
                }
                MessageBox.Show("сохранено");
            }
        }

        /// <summary>
        ///  очистка формул
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Clears Check, CondiReq and Formula on AttribFakeGeneric elements, and CondiReq and
            // CheckFormula on GridSplittered2 elements. Other element types stay unchanged.
            if (!engineLib.ask("Уверены что хотите удалить формулы и чекеры?")) return;
            // Walks the constructor's list, not the displayed rows, so the document's elements are
            // affected even when a loaded file is on screen.
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                FakeFieldInfo ffi = list[i];
                UIElement element = ffi.element;
                if (element is AttribFakeGeneric)
                {
                    AttribFakeGeneric el1 = element as AttribFakeGeneric;
                    el1.Check = "";
                    el1.CondiReq = "";
                    el1.Formula = "";

                }
                else if (element is GridSplittered2)
                {
                    GridSplittered2 el1 = element as GridSplittered2;
                    el1.CondiReq = "";
                    el1.CheckFormula = "";
                }
            }
            // обновление в окне
            setModyy(true);
            // Only the elements change, not the FakeFieldInfo rows, so the list keeps showing the
            // old values until the window is reopened.
            engineLib.tell("Удалено (чтобы увидеть изменения, откройте окно заново)");
        }

        /// <summary>
        /// Загрузить формулы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void load_Click(object sender, RoutedEventArgs e)
        {            
            var s = new OpenFileDialog();
            s.Filter = "*.xml|*.xml";
            if (s.ShowDialog() == true)
            {
              try
              {
                XmlDocument doc = new XmlDocument();
                // A null resolver stops the loader from fetching external DTDs or entities.
                doc.XmlResolver = null;
                doc.Load(s.FileName);
                // Only direct "item" children of the root element become rows.
                var fields2 = doc.DocumentElement.SelectNodes("item");

                // Rows built here carry no element, so they are only for viewing, exporting and
                // macro placement.
                List<FakeFieldInfo> list2 = new List<FakeFieldInfo>();
                foreach (XmlNode node in fields2)
                {
                    FakeFieldInfo f2 = new FakeFieldInfo();
                    // All nine attributes are required. A missing one yields null, the exception
                    // aborts the load before ItemsSource is replaced, and runEx receives it.
                    f2.TagName = node.Attributes["TagName"].Value;
                    f2.Razdel = node.Attributes["Razdel"].Value;
                    f2.Type1 = node.Attributes["Type1"].Value;
                    f2.Formula = node.Attributes["Formula"].Value;
                    f2.Check = node.Attributes["Check"].Value;
                    f2.CondiReq = node.Attributes["CondiReq"].Value;
                    f2.RefText = node.Attributes["RefText"].Value;
                    f2.restr = node.Attributes["restr"].Value;
                    f2.Checkers = node.Attributes["Checkers"].Value;
                    list2.Add(f2);
                }
                tbLoaded.Text = "Загружено: " + s.FileName;
                tbLoaded.Visibility = Visibility.Visible;

                // Replaces only what is displayed. `list` still refers to the editor's fields, and
                // the filter is reinstalled on the new source's view below.
                listView1.ItemsSource = list2;

                runFiltering();
              }
              catch (Exception e2)
              {
                engineLib.runEx(e2);
              }
            }
        }

        /// <summary>
        /// сохранение HTML
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveHtml_Click(object sender, RoutedEventArgs e)
        {
            var s = new SaveFileDialog();
            s.Filter = "*.html|*.html";
            if (s.ShowDialog() == true)
            {
                // One table: a header row from getHtmlRowHeadre, then one getHtmlRow line for each
                // displayed item. The file is written as UTF-8 to match the meta charset.
                var sb = new StringBuilder("<!DOCTYPE html>");
                sb.AppendLine("<html><head><meta charset='UTF-8' /><style>td{border:1px solid black;}</style></head><body>");
                sb.AppendLine("<table style='width: 70%' >");


                List<FakeFieldInfo> list = (listView1.ItemsSource) as List<FakeFieldInfo>;
                string rowHeadre = FakeFieldInfo.getHtmlRowHeadre();
                sb.AppendLine(rowHeadre);
                foreach (FakeFieldInfo ffi in list)
                {
                    string row = ffi.getHtmlRow();
                    sb.AppendLine(row);
                }
                sb.AppendLine("</table></body></html>");
                var c = Encoding.UTF8;
                System.IO.File.WriteAllText(s.FileName, sb.ToString(), c);

                MessageBox.Show("сохранено");
            }
        }

        private void uploadCheckers_Click(object sender, RoutedEventArgs e)
        {
            uploadCheckers();
        }

        /// <summary>
        /// Suggested export name built from the editor's file name and a suffix. Example:
        /// currFilename "C:\forms\a.xml" with bz "формулы" gives "a формулы.txt". With no current
        /// file the result is " формулы.txt", with a leading space.
        /// </summary>
        private string getNameToSave(string bz)
        {
            string name1 = "";
            if (editor.currFilename != null) name1=System.IO.Path.GetFileNameWithoutExtension(editor.currFilename);
            string name = name1 + " " + bz + ".txt";
            return name;
        }
       

        /// <summary>
        /// выгрузка чекеров
        /// </summary>
        private void uploadCheckers()
        {
            // выгрузка чекеров
            StringBuilder sb = new StringBuilder("");
            List<FakeFieldInfo> list = (listView1.ItemsSource) as List<FakeFieldInfo>;
            // Numbers the exported rows from 1. It ends one past the number written, so a value of
            // 1 after the loop means no row had a non-blank Check.
            int i = 1;
            foreach (FakeFieldInfo ffi in list)
            {
                if (!String.IsNullOrWhiteSpace(ffi.Check))
                {
                    string row = String.Format("{0}) Razdel: {1} | Tag: {2} | Type: {3} | Check: {4}", i, ffi.Razdel, ffi.TagName, ffi.Type1, ffi.Check);
                    sb.AppendLine(row);
                    i++;
                }
            }
            if (i == 1)
            {
                engineLib.tell("не найдено чекеров");
            }
            else
            {

                var s = new SaveFileDialog();
                string srch = ("*.txt");
                s.Filter = srch + "|" + srch;
                string name = getNameToSave("чекеры");
                s.FileName = name;
                if (s.ShowDialog() == true)
                {
                    // Text exports use code page 1251, the same as the XML save.
                    var c = Encoding.GetEncoding(1251);
                    System.IO.File.WriteAllText(s.FileName, sb.ToString(), c);

                    MessageBox.Show("сохранено");
                }
            }
        }



        /// <summary>
        /// выгрузка формул
        /// </summary>
        private void uploadFormulas()
        {
            // выгрузка формул
            StringBuilder sb = new StringBuilder("");
            List<FakeFieldInfo> list = (listView1.ItemsSource) as List<FakeFieldInfo>;
            // Same scheme as the checker export, applied to non-blank Formula values.
            int i = 1;
            foreach (FakeFieldInfo ffi in list)
            {
                if (!String.IsNullOrWhiteSpace(ffi.Formula))
                {
                    string row = String.Format("{0}) Razdel: {1} | Tag: {2} | Type: {3} | Formula: {4}", i, ffi.Razdel, ffi.TagName, ffi.Type1, ffi.Formula);
                    sb.AppendLine(row);
                    i++;
                }
            }
            if (i == 1)
            {
                engineLib.tell("не найдено формул");
            }
            else
            {
                var s = new SaveFileDialog();
                s.Filter = "*.txt|*.txt"; ;
                s.FileName = getNameToSave("формулы");
                if (s.ShowDialog() == true)
                {
                    var c = Encoding.GetEncoding(1251);
                    System.IO.File.WriteAllText(s.FileName, sb.ToString(), c);

                    MessageBox.Show("сохранено");
                }
            }
        }
        private void uplFormulas_Click(object sender, RoutedEventArgs e)
        {
            uploadFormulas();
        }

        private void setCheckers_Click(object sender, RoutedEventArgs e)
        {
            // Only Textbox rows whose trimmed Check starts and ends with '#', such as "#m1#", are
            // copied. The trimmed value goes onto the live element found by Razdel and TagName.
            if (!engineLib.ask("Из текущего окна в документ проставятся все чекеры вида #macros#. Продолжить?")) return;
            List<FakeFieldInfo> list = (listView1.ItemsSource) as List<FakeFieldInfo>;
            int i = 1;
            var c1 = new List<string>();
            var c2 = new List<string>();
            engineLib.log("начинаем ставить чекеры с решетками...", false);
            foreach (FakeFieldInfo ffi in list)
            {
                if (!String.IsNullOrWhiteSpace(ffi.Check) && ffi.Check.Trim().StartsWith("#") && ffi.Check.Trim().EndsWith("#") && ffi.Type1 == "Textbox")
                {
                    // Lookup is by section and tag. Rows from a loaded file are matched to the
                    // current document this way.
                    var a = editor.getFakeByRazdelAndAtrib(ffi.Razdel, ffi.TagName);
                    if (a != null)
                    {
                        a.Check = ffi.Check.Trim();
                    }
                    else
                    {
                        // Records each section and tag that has no matching element. These appear
                        // only in the log, not in the final message.
                        c2.Add(ffi.Razdel + " ; " + ffi.TagName);
                    }
                    c1.Add(ffi.Check);
                }
            }
            // c1 lists every qualifying check, including those whose element was not found.
            engineLib.tell("завершено:\r\n" + String.Join("\r\n", c1));
            engineLib.log("завершена расстановка чекеров с решетками:\r\n" + String.Join("\r\n", c1), false);
            engineLib.log("не найдено: " + String.Join("\r\n", c2), false);
        }

        /// <summary>
        /// Same export scheme as formulas and checkers, applied to non-blank CondiReq values. The
        /// saved path is shown at the end.
        /// </summary>
        private void uplCondireks_Click(object sender, RoutedEventArgs e)
        {
             // выгрузка кондиреков
            StringBuilder sb = new StringBuilder("");
            List<FakeFieldInfo> list = (listView1.ItemsSource) as List<FakeFieldInfo>;
            int i = 1;
            foreach (FakeFieldInfo ffi in list)
            {
                if (!String.IsNullOrWhiteSpace(ffi.CondiReq))
                {
                    string row = String.Format("{0}) Razdel: {1} | Tag: {2} | Type: {3} | CondiReq: {4}", i, ffi.Razdel, ffi.TagName, ffi.Type1, ffi.CondiReq);
                    sb.AppendLine(row);
                    i++;
                }
            }
            if (i == 1)
            {
                engineLib.tell("не найдено кондиреков");
            }
            else
            {
                var s = new SaveFileDialog();
                s.Filter = "*.txt|*.txt"; ;
                s.FileName = getNameToSave("кондиреки");
                if (s.ShowDialog() == true)
                {
                    var c = Encoding.GetEncoding(1251);
                    System.IO.File.WriteAllText(s.FileName, sb.ToString(), c);

                    MessageBox.Show("кондиреки сохранены: " + s.FileName);
                }
            }
        }

        private void setCondireqs_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the checker placement for CondiReq. Only Textbox rows with a trimmed value
            // wrapped in '#' are applied to live elements.
            if (!engineLib.ask("Из текущего окна в документ проставятся все кондиреки вида #macros#. Продолжить?")) return;
            List<FakeFieldInfo> list = (listView1.ItemsSource) as List<FakeFieldInfo>;
            int i = 1;
            var c1 = new List<string>();
            var c2 = new List<string>();
            engineLib.log("начинаем ставить кондиреки с решетками...", false);
            foreach (FakeFieldInfo ffi in list)
            {
                if (!String.IsNullOrWhiteSpace(ffi.CondiReq) && ffi.CondiReq.Trim().StartsWith("#") && ffi.CondiReq.Trim().EndsWith("#") && ffi.Type1 == "Textbox")
                {
                    // A null result means no element with this Razdel and TagName exists in the
                    // editor. That row goes to the not-found log.
                    AttribFakeGeneric a = editor.getFakeByRazdelAndAtrib(ffi.Razdel, ffi.TagName);
                    if (a != null)
                    {
                        a.CondiReq = ffi.CondiReq.Trim();
                    }
                    else
                    {
                        c2.Add(ffi.Razdel + " ; " + ffi.TagName);
                    }
                    c1.Add(ffi.CondiReq);
                }
            }
            engineLib.tell("завершено:\r\n" + String.Join("\r\n", c1));
            engineLib.log("завершена расстановка чекеров с решетками:\r\n" + String.Join("\r\n", c1), false);
            engineLib.log("не найдено: " + String.Join("\r\n", c2), false);
        }

        /// <summary>
        /// сохранение только формул. но берется из сохраненного файла
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void saveFormulasOnly_Click(object sender, RoutedEventArgs e)
        {
            // Works on a chosen XML file rather than on the window's rows. Its item nodes with a
            // non-blank Formula attribute are copied into a sibling file, which is overwritten if
            // present. Example: "D:\x\full.xml" produces "D:\x\full_frm.xml".
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "*.xml|*.xml";
                ofd.Title = "Выберите полный файл с чекерами";
                if (ofd.ShowDialog() == true)
                {

                    // загружаем структуру
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(ofd.FileName);
                    var fields2 = doc.DocumentElement.SelectNodes("item");

                    // переписываем формулы в новый документ
                    StringBuilder sb = new StringBuilder("<?xml version='1.0' encoding='windows-1251'?><root>");

                    foreach (XmlNode node in fields2)
                    {
                        XmlAttribute f = node.Attributes["Formula"];
                        if (f!=null && !String.IsNullOrWhiteSpace(f.Value))
                        {
                            // OuterXml copies the whole node, so every other attribute of a
                            // formula row is kept.
                            sb.AppendLine(node.OuterXml);
                        }
                    }

                    sb.AppendLine("</root>");

                    string dir = System.IO.Path.GetDirectoryName(ofd.FileName);
                    string file = System.IO.Path.GetFileNameWithoutExtension(ofd.FileName);
                    string path = System.IO.Path.Combine(dir, file + "_frm.xml");

                    // сохраняем формулы
                    System.IO.File.WriteAllText(path, sb.ToString(), Encoding.GetEncoding(1251));

                    engineLib.tell("сохранено с только формулами: " + path);
                }
            }
            catch (Exception e2)
            {
                engineLib.runEx(e2);
            }
        }

        /// <summary>
        /// Clears only Formula, and only on AttribFakeGeneric elements. Checks, conditional
        /// requirements and grid elements are left as they are.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // очистка только формул
            if (!engineLib.ask("Уверены что хотите удалить формулы?")) return;
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                FakeFieldInfo ffi = list[i];
                UIElement element = ffi.element;
                if (element is AttribFakeGeneric)
                {
                    AttribFakeGeneric el1 = element as AttribFakeGeneric;
                    el1.Formula = "";

                }
            }
            // обновление в окне
            setModyy(true);
            engineLib.tell("Удалено (чтобы увидеть изменения, откройте окно заново)");
        }

       
    }
}
