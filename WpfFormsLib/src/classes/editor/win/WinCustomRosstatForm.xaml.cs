/*
 * Lets the user choose a folder of Rosstat form XML templates, tick which files to use and enter a
 * region. init lists the folder's top-level *.xml files, ticks them all and selects the first.
 * Selecting a file previews its root attributes, or shows its raw first bytes when those are
 * missing or the XML fails to load. Region text is validated as it changes and must be non-blank
 * on OK; callers then read getList, getRegion and getFinalFolder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBox = System.Windows.Forms.MessageBox;

namespace WpfFormsLib.classes.editor.win {
	/// <summary>
	/// Interaction logic for WinCustomRosstatForm.xaml
	/// </summary>
	public partial class WinCustomRosstatForm : Window {

		public class FileItem {
			public string Name { get; set; }
			public string FullName { get; set; }
			public bool IsChecked { get; set; }
			public DateTime Date { get; set; }
			public string Date1 {
				get {
					return Date.ToString("yyyy.MM.dd HH:mm:ss");
				}
			}
		}

		private List<FileItem> lst;
		ObservableCollection<RsItem> coll = new ObservableCollection<RsItem>();

		public WinCustomRosstatForm(string dir) {
			InitializeComponent();
			init(dir);
		}

		private void init(string dir) {
			hyper1.Text = dir;
			DirectoryInfo info = new DirectoryInfo(dir);
			FileInfo[] files = info.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
			lst = new List<FileItem>();
			foreach (FileInfo file in files) {
				lst.Add(new FileItem() { Name = file.Name, FullName = file.FullName, IsChecked = true, Date = file.LastWriteTime });
			}
			// Comparing p2 to p1 gives descending LastWriteTime, so the newest file comes first
			// and is the one selected below.
			lst.Sort((p1, p2) => p2.Date.CompareTo(p1.Date));

			listBox1.ItemsSource = null;
			listBox1.ItemsSource = lst;
			stackPreview.DataContext = null;
			gridBad.Visibility = Visibility.Collapsed;
			// Selecting index 0 raises SelectionChanged, which loads the preview; an empty folder
			// leaves the preview cleared.
			if(lst.Count > 0) listBox1.SelectedIndex = 0;
		}

		public static FolderBrowserDialog getBrowserDialog(string s) {
			FolderBrowserDialog fbd = new FolderBrowserDialog();
			fbd.Description = "Выберите папку с шаблонами форм Росстата";
			if (s != null) fbd.SelectedPath = s;
			return fbd;
		}

		/// <summary>
		/// Wraps the trimmed region in parentheses, so " North " gives "(North)"; a blank field
		/// gives an empty string.
		/// </summary>
		public string getRegion() {
			if (string.IsNullOrWhiteSpace(tbRegion.Text)) return "";
			else return "(" + tbRegion.Text.Trim() + ")";
		}



		private void PanelOkCancel_OnOkClick(object obj) {
			if (string.IsNullOrWhiteSpace(tbRegion.Text)) {
				engineLib.tell("Необходимо заполнить поле региона");
			} else
				DialogResult = true;
		}

		private void Window_Activated(object sender, EventArgs e) {
			tbRegion.Focus();
		}

		private void listBox1_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (listBox1.SelectedItem == null) return;

			// The thread only posts loadDataPure back to the window's dispatcher at Background
			// priority, so the parsing itself runs on the UI thread after pending higher-priority
			// work.
			Thread t = new Thread(loadDataAnotherThread);
			t.IsBackground = true;
			t.Start();
		}

		private void loadDataPure() {
			FileItem fi = listBox1.SelectedItem as FileItem;
			RsItem rs = new RsItem();
			stackPreview.Visibility = Visibility.Visible;
			gridBad.Visibility = Visibility.Collapsed;
			try {
				XmlDocument doc = new XmlDocument();
				doc.Load(fi.FullName);
				rs.Okud = getAtr(doc, "OKUD");

				rs.Name = getAtr(doc, "name").Trim();
				rs.code = getAtr(doc, "code");
				rs.version = getAtr(doc, "version");
				// A root element without any of the four attributes is treated as not being a form
				// template and is shown as raw text.
				if (rs.Okud == "" && rs.Name == "" && rs.code == "" && rs.version == "") {
					startShowError(fi);
					return;
				}
				rs.FileName = fi.FullName;

				stackPreview.DataContext = rs;
			}
			catch (Exception) {
				startShowError(fi);
			}
		}

		private void loadDataAnotherThread() {
			this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(() => {
				loadDataPure();
			}));
		}

		private void startShowError(FileItem fi) {
			stackPreview.Visibility = Visibility.Collapsed;
			gridBad.Visibility = Visibility.Visible;
			tbErrXml.Text = getBegin(fi.FullName, 1000);
		}

		private string getAtr(XmlDocument doc, string n) {
			XmlAttribute atr = doc.DocumentElement.Attributes[n];
			if (atr == null) return "";
			else return atr.Value;
		}

		/// <summary>
		/// Reads up to size bytes from the start of the file and decodes them with Windows code
		/// page 1251. The file is opened with ReadWrite sharing, so files held open elsewhere can
		/// still be read.
		/// </summary>
		private string getBegin(string file, int size) {
			byte[] buf = new byte[size];
			using (BinaryReader br = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
				br.Read(buf, 0, size);
			}
			string s = Encoding.GetEncoding(1251).GetString(buf);
			return s;
		}

		public List<FileItem> getList() {
			return lst;
		}

		private void selectAll_Click(object sender, RoutedEventArgs e) {
			foreach (FileItem fi in lst) {
				fi.IsChecked = true;
			}
			// Items do not raise change notifications, so the list is detached and reattached to
			// redraw the new IsChecked values.
			listBox1.ItemsSource = null;
			listBox1.ItemsSource = lst;
		}

		private void deselect_Click(object sender, RoutedEventArgs e) {
			foreach (FileItem fi in lst) {
				fi.IsChecked = false;
			}
			listBox1.ItemsSource = null;
			listBox1.ItemsSource = lst;
		}

		private void badReg(string s) {
			if (s == null) {
				tbRegion.ToolTip = null;
				tbRegion.Foreground = Brushes.Black;
				panel1.OkButtonEnable = true;
			}
			else {
				tbRegion.ToolTip = s;
				tbRegion.Foreground = Brushes.Red;
				panel1.OkButtonEnable = false;
			}
		}
		private void tbRegion_TextChanged(object sender, TextChangedEventArgs e) {
			// An empty field is not marked invalid here; the OK handler is what requires a region
			// to be present.
			if (tbRegion.Text.Length == 0) {
				badReg(null);
				return;
			}

			if (tbRegion.Text.Trim().Length == 0) {
				badReg("Регион не может состоять только из пробелов");
				return;
			}

			// Allowed characters are Latin and Cyrillic letters, digits, spaces and hyphens. Any
			// other character disables OK and turns the text red, with the reason in its tooltip.
			Regex reg = new Regex(@"^[A-Za-z0-9А-ЯёЁа-я \-]+$");
			if (reg.IsMatch(tbRegion.Text)) {
				badReg(null);
			}
			else {
				badReg("Регион может состоять из русских или латинских букв, цифр и пробелов");
			}
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e) {
			FolderBrowserDialog fbd = getBrowserDialog(hyper1.Text);
			if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				init(fbd.SelectedPath);
			}
		}

		public string getFinalFolder() {
			return hyper1.Text;
		}

		/// <summary>
		/// Preview model bound to stackPreview; NameFull joins OKUD and name, so "X" and "Y" give
		/// "X; Y".
		/// </summary>
		class RsItem {
			public string Okud { get; set; }
			public string Name { get; set; }
			public string FileName { get; set; }
			public string NameFull {
				get {
					return Okud + "; " + Name;
				}
			}

			public string code { get; set; }
			public string version { get; set; }
		}
	}
}
