/*
 * Panel for one attachment to an accounting report, picked by a tag that must be one of the three
 * constants. The tag selects the title shown in tb1 and the extension filter of the file dialog,
 * and the chosen path goes into tb2. write emits an element named after the tag, with attribute
 * atr set to nameNew and ОКУД when okud is non-blank. It writes only after setNewName has given a
 * non-null name.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace WpfFormsRes.compo
{
	/// <summary>
	/// Логика взаимодействия для PanelBuhDop.xaml
	/// </summary>
	public partial class PanelBuhDop : UserControl
	{
		public const string POIASN = "Пояснения";
		public const string AUDIT = "АудитЗакл";
		public const string ZAJAV = "ЗаявСХПр";

		/// <summary>
		/// Both maps are looked up by tag, so any tag outside the three constants makes the
		/// constructor or Button_Click throw KeyNotFoundException.
		/// </summary>
		Dictionary<string, string> mapExt = new Dictionary<string, string>()
		{
			{ POIASN, "*.xls;*.doc;*.rtf;*.tif;*.pdf;*.jpg" }, 
			{ AUDIT, "*.tif;*.pdf;*.jpg" }, 
			{ ZAJAV, "*.tif;*.pdf;*.jpg" } 
		};

		Dictionary<string, string> mapTitle = new Dictionary<string, string>()
		{
			{ POIASN, "Пояснения" }, 
			{ AUDIT, "Аудиторское заключение" }, 
			{ ZAJAV, "Заявление ревизионного союза сельскохозяйственных производителей" } 
		};

		private string atr;
		private string tag;
		private string prefix;
		
		public PanelBuhDop(string tag1, string pre1, string atr1)
		{
			InitializeComponent();
			tag = tag1;
			prefix = pre1;
			atr = atr1;
			this.Title = getTitleFromTag(tag);
		}
		private string getTitleFromTag(string s)
		{
			return mapTitle[s];
		}

		public TextBox getTextBox()
		{
			return this.tb2;
		}
		public string Filename 
		{
			get { return this.tb2.Text;  }
			set { this.tb2.Text = value; }
		}
		public string Title 
		{
			get { return this.tb1.Text; }
			set { this.tb1.Text = value;  }
		}
		public void write(XmlTextWriter w)
		{
			// Filename is never written; only the name given through setNewName appears in the
			// output.
			if (nameNew != null)
			{
				w.WriteStartElement(tag);
				w.WriteAttributeString(atr, nameNew);
				if (!string.IsNullOrWhiteSpace(okud))
				{
					w.WriteAttributeString("ОКУД", okud);
				}
				w.WriteEndElement();
			}
		}
		public string Tag1
		{
			get
			{
				return tag;
			}
		}
		public string getTag()
		{
			return tag;
		}
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog of = new OpenFileDialog();
			// For AUDIT this gives "Файлы приложений|*.tif;*.pdf;*.jpg".
			of.Filter = "Файлы приложений|"+mapExt[tag];
			if (of.ShowDialog() == true)
				this.Filename = of.FileName;
		}

		public bool FileNotEmptyAndExist
		{
			get{
				// False for a blank path and for a path that does not exist on disk.
				return !string.IsNullOrWhiteSpace(Filename) && System.IO.File.Exists(Filename);
			}
		}
		public string getPrefix()
		{
			return prefix;
		}

		private string nameNew = null;
		public string getNameNew()
		{
			return nameNew;
		}
		public void setNewName(string name1)
		{
			nameNew = name1;
		}
		public string okud
		{
			get;
			set;
		}
	}
}
