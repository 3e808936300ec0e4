/*
 * Lets the user pick forms from the reference list in CU\ref_rs.xml and keep a named, commented
 * selection of them in forms_convert.xml beside the program. The left list is numbered in file
 * order and narrowed by a text filter on its collection view; the right list is the
 * ObservableCollection lst2, loaded from the saved file at start. Adding copies a selected row
 * with its original XML node, refuses duplicates by file name and rewrites the whole saved file,
 * and clearing saves it empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Xml;

namespace WpfFormsLib.classes.editor.html
{
    /// <summary>
    /// Логика взаимодействия для
    /// </summary>
    public partial class WinSelectRosstatFormsForOnline
    {
        private ListCollectionView view;
        /// <summary>
        /// Count of all reference items, shown beside how many pass the filter.
        /// </summary>
        int total = 0;

        ObservableCollection<ItemRs> lst2=new ObservableCollection<ItemRs>();

        private String fn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "forms_convert.xml");

        public WinSelectRosstatFormsForOnline()
        {
            InitializeComponent();

            string s1 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"CU\ref_rs.xml");

            XmlDocument d1=new XmlDocument();
            d1.Load(s1);
            var nl = d1.DocumentElement.SelectNodes("item");
            total= nl.Count;
            var list=new List<ItemRs>();

            int i=1;
            foreach (XmlNode item in nl)
            {
                var row=new ItemRs();
                row.num=i++;
                loadCommons(item, row);
                row.node = item;
                list.Add(row);
            }

            // Loads saved items first; lst2 is bound to listView2 again below in every case, even
            // when no saved file exists.
            reloadExist();

            listView1.ItemsSource = list;
            showCount();
            // The default view is what listView1 displays, so its filter and Refresh decide which
            // rows appear and what listView1.Items.Count reports.
            view = (ListCollectionView)CollectionViewSource.GetDefaultView(listView1.ItemsSource);
            view.Filter += filter1;

            listView2.ItemsSource = lst2;
            showCount2();
        }

        void showCount()
        {
            tbCount.Text=String.Format("Показано {0} из {1}", listView1.Items.Count, total);
        }

        void showCount2()
        {
            tbCount2.Text = String.Format("Количество: {0}", listView2.Items.Count);
        }


        /// <summary>
        /// Fields are never null because getAtr1 returns an empty string for missing attributes;
        /// okud and date are compared as stored while title and filename are lowercased, and an
        /// empty filter matches every row.
        /// </summary>
        private bool filter1(object o)
        {
            var r = o as ItemRs;

            string s2 = tbFilter.Text.ToLower();

            if (r.okud.Contains(s2) || r.date.Contains(s2) || r.title.ToLower().Contains(s2)||
                r.filename.ToLower().Contains(s2)
                )
            {
                return true;
            }

            return false;
        }

        private void filter_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            view.Refresh();
            showCount();
        }

        public class ItemRs
        {
            public XmlNode node { get; set; }
            public string textOfNode { get; set; }
            public string comment { get; set; }

            public int num { get; set; }
            public string okud { get; set; }
            public string idf { get; set; }
            public string idp { get; set; }
            public string region { get; set; }
            public string date { get; set; }

            public string title { get; set; }
            public string filename { get; set; }

            public string name { get; set; }
        }

        /// <summary>
        /// Saved items keep their chosen name, comment and the reference node's XML, read back from
        /// the CDATA text; idf is read from its own attribute, overriding the form value
        /// loadCommons sets.
        /// </summary>
        private void reloadExist()
        {
            listView2.ItemsSource = null;
            lst2.Clear();
            if (File.Exists(fn))
            {
                XmlDocument d1 = new XmlDocument();
                d1.Load(fn);
                var nl = d1.DocumentElement.SelectNodes("item");

                foreach (XmlNode item in nl)
                {
                    var row = new ItemRs();
                    row.name = getAtr1(item, "name");
                    row.comment = getAtr1(item, "comment");
                    loadCommons(item, row);
                    row.idf = getAtr1(item,"idf");
                    row.textOfNode = item.InnerText;
                    lst2.Add(row);
                }

                listView2.ItemsSource = lst2;
            }
        }

        private void loadCommons(XmlNode n, ItemRs r)
        {
            r.title = getAtr1(n, "title");
            r.filename = getAtr1(n, "filename");
            r.okud = getAtr1(n, "okud");
            r.idf = getAtr1(n, "form");
            r.idp = getAtr1(n, "idp");
            r.date = getAtr1(n, "date");
            r.region = getAtr1(n, "region");
        }

        /// <summary>
        /// Returns an empty string for a missing attribute and drops every CRLF pair from the
        /// value.
        /// </summary>
        private string getAtr1(XmlNode n,string v)
        {
            XmlAttribute xmlAttribute = n.Attributes[v];
            if (xmlAttribute == null) return "";
            return xmlAttribute.Value.Replace("\r\n","");
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            tbFilter.Text = "";
        }

        private void Button_Click_1(object sender, System.Windows.RoutedEventArgs e)
        {
            // A button's Tag holds the filter text and, after a '|', the comment: abc|xyz gives
            // filter abc and comment xyz, while abc or a|b|c gives comment "-".
            var b = sender as System.Windows.Controls.Button;
            string q = b.Tag as string;
            var split = q.Split('|');
            tbFilter.Text = split[0];
            tbNameOfAdding.Text = b.Content as string;
            tbComment.Text = split.Length==2?split[1]:"-";

            // Selecting the first filtered row runs click, so with cbNameFromTitle checked the
            // name just taken from the button text is replaced by the shortened title.
            listView1.SelectedIndex = 0;
        }

        private void tell(String s)
        {
            System.Windows.MessageBox.Show(s);
        }

        private void add_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var r1 = listView1.SelectedItem as ItemRs;

            if (r1 == null) return;

            add1(r1);
        }

        /// <summary>
        /// Requires a name and a comment and refuses a form whose filename is already saved; the
        /// new row keeps the reference node's full XML so it goes into the saved file.
        /// </summary>
        private void add1(ItemRs r1)
        {
            if (tbNameOfAdding.Text.Trim() == "")
            {
                tell("надо ввести имя");
                return;
            }

            if (tbComment.Text.Trim() == "")
            {
                tell("надо ввести комментарий, хотя бы точку");
                return;
            }

            var isex = isExist(r1);
            if (isex)
            {
                tell("такая форма уже есть");
                return;
            }

            var r = new ItemRs();
            r.okud = r1.okud;
            r.title = r1.title;
            r.filename = r1.filename;
            r.idf = r1.idf;
            r.idp = r1.idp;
            r.region = r1.region;
            r.date = r1.date;
            r.name = tbNameOfAdding.Text.Trim();
            r.textOfNode = r1.node.OuterXml;
            r.comment = tbComment.Text.Trim();

            lst2.Add(r);

            saveData();
            showCount2();
        }


        private void saveData()
        {
            // Each saved item carries its fields as attributes and the reference node's XML as
            // CDATA; the file is written in windows-1251.
            var s2 = CommonLib.XmlUtils.procXml("root", delegate(XmlTextWriter w)
            {
                foreach (var r in lst2)
                {
                    w.WriteStartElement("item");
                    w.WriteAttributeString("name", r.name);
                    w.WriteAttributeString("okud", r.okud);
                    w.WriteAttributeString("region", r.region);
                    w.WriteAttributeString("filename", r.filename);
                    w.WriteAttributeString("idf", r.idf);
                    w.WriteAttributeString("idp", r.idp);
                    w.WriteAttributeString("date", r.date);
                    w.WriteAttributeString("title", r.title);
                    w.WriteAttributeString("comment", r.comment);
                    w.WriteCData(r.textOfNode);
                    w.WriteEndElement();
                }
            });
            File.WriteAllText(fn, s2, System.Text.Encoding.GetEncoding(1251));
        }

        private bool isExist(ItemRs r1)
        {
            // Only the file name is compared, so the same form under another name still counts as
            // present.
            var q = lst2.Where(r => r.filename == r1.filename).ToList();
            return q.Count > 0;
        }

        private void listView1_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            click();
        }

        void click()
        {
            var r1 = listView1.SelectedItem as ItemRs;
            if (r1 == null) return;

            if (cbNameFromTitle.IsChecked == true)
            {
                tbNameOfAdding.Text = getShort(r1.title);
            }
        }

        string getShort(string s)
        {
            // Keeps at most the first 45 characters: a 60-character title is cut to 45, a
            // 20-character one is kept whole.
            int m = 45;
            if (s.Length < m)
            {
                m = s.Length;
            }
            s = s.Substring(0, m);
            return s;
        }

        /// <summary>
        /// Unchecking clears the name; checking fills it from the selected row's title at once.
        /// </summary>
        private void cbNameFromTitle_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (cbNameFromTitle.IsChecked == false)
            {
                tbNameOfAdding.Text="";
            }
            else
            {
                click();
            }
        }

        private bool ask(String s)
        {
            var r = System.Windows.MessageBox.Show(s, "вопрос",
                System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
            return r == System.Windows.MessageBoxResult.Yes;
        }

        private void Button_Click_3(object sender, System.Windows.RoutedEventArgs e)
        {
            // After confirmation lst2 is emptied and the empty list saved, overwriting
            // forms_convert.xml.
            if (!ask("Удалить все?"))
            {
                return;
            }

            lst2.Clear();
            saveData();
            showCount2();
        }

        private void addFirst_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Uses the first row of the filtered list, its file name as the name and a dot as
                // comment; any exception, such as when no row passes the filter, is shown in a
                // message box.
                var r1 = listView1.Items[0] as ItemRs;
                tbNameOfAdding.Text = r1.filename;
                tbComment.Text = ".";
                add1(r1);
                // The boxes are cleared afterwards whether or not add1 added the row.
                tbNameOfAdding.Text = "";
                tbComment.Text = "";
            }
            catch (Exception ex)
            {
                tell(ex.ToString());
            }
        }

        private void pasteInFilter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var s=System.Windows.Clipboard.GetText();
            // Blank clipboard text leaves the filter unchanged.
            if(!String.IsNullOrWhiteSpace(s)) tbFilter.Text = s;
        }
    }
}
