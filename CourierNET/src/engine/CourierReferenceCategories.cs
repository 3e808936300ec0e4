/*
 * Loads reference category definitions from an XML file whose root must be References. Each
 * Reference element becomes a CourierReferenceCategory with one key description, a list of column
 * descriptions and optional plugins resolved by class name through the engine's plugin manager.
 * The collection keeps categories both in file order and in a map by category name.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MelveLin.engine;
using MelveLin.util;

namespace Courier.NET.engine {
	/// <summary>
	/// Справочник.
	/// </summary>
	public class CourierReferenceCategory {
		/// <summary>
		/// Describes the key column read from the category's Key element.
		/// </summary>
		public class ReferenceKey {
			public string Title { get; set; }
			public string Pattern { get; set; }
			public int ColWidth { get; set; }
			public bool isGUID { get; set; }
			public bool ShowKeyColumn { get; set; }
		}

		/// <summary>
		/// Describes one Column element; ColType holds one of the TYPE_ values and defaults to
		/// Text.
		/// </summary>
		public class ReferenceColumn {
			public const string TYPE_TEXTBOX = "Text";
			public const string TYPE_DATE = "Date";
			public const string TYPE_CHECKBOX = "CheckBox";
			public const string TYPE_COMBOBOX = "ComboBox";
			public const string TYPE_COMBOBOXLIST = "DropDownList";
			public const string TYPE_SUBEDIT = "SubEdit";

			public string Title { get; set; }
			public string Pattern { get; set; }
			public bool NotEmpty { get; set; }
			public int MaxLength { get; set; }
			public int ColWidth { get; set; }
			public string ColType { get; set; }
			public string ComboBoxItems { get; set; }
			public string DBRefCategory { get; set; } // для SubEdit
			public string ItemTextFormat { get; set; } // для SubEdit
			public string Hint { get; set; }
			public string ToolTip { get; set; }
			public bool ShowColumn { get; set; }
		}

		private CourierReferenceCategories categories;
		public CourierReferenceCategories Categories { get {
			return categories;
		} }

		public string Name { get; set; }
		public string Title { get; set; }
		public int FormWidth { get; set; }
		public bool IsEditable { get; set; }
		public bool IsHidden { get; set; }
		public string EntryDescFormat { get; set; }

		/// <summary>
		/// Left null when the attribute is absent, loading fails, or the loaded class does not
		/// implement the interface.
		/// </summary>
		public IReferencePlugin plugin; // плагин категории справочника (если есть)
		public IReferenceFilter FilterPlugin; // плагин для фильтрации записей в справочнике (если есть)

		public ReferenceKey Key { get; set; }

		private List<ReferenceColumn> columns = new List<ReferenceColumn>();
		public List<ReferenceColumn> Columns {
			get {
				return columns;
			}
		}

		public CourierReferenceCategory(CourierReferenceCategories categories) {
			this.categories = categories;
		}

		/// <summary>
		/// Category, Title, a Key child and each Title attribute on Key and Column are required;
		/// missing ones throw. A non-numeric FormWidth or ColWidth throws from int.Parse uncaught.
		/// </summary>
		public void loadFromXML(XmlNode node) {
			ReferenceColumn c;

			Name = node.Attributes["Category"].Value;
			Title = node.Attributes["Title"].Value;
			string attrValue = null;
			if (node.Attributes["FormWidth"] != null) {
				FormWidth = int.Parse(node.Attributes["FormWidth"].Value);
			}
			// devMode forces every category editable and visible; otherwise it is editable unless
			// IsEditable is "false" in any case, and hidden only when IsHidden is "true".
			IsEditable = GenericArmEngine.devMode || (XmlUtil.getAttrValue(node, "IsEditable", "true").ToLower() != "false");
			IsHidden = !GenericArmEngine.devMode && (XmlUtil.getAttrValue(node, "IsHidden", "false").ToLower() == "true");
			EntryDescFormat = XmlUtil.getAttrValue(node, "EntryDescFormat");

			if (node.Attributes["Plugin"] != null) {
				attrValue = node.Attributes["Plugin"].Value;
			}
			// A failed plugin load is reported in a message box and loading continues with plugin
			// left null.
			if (!String.IsNullOrEmpty(attrValue)) {
				try {
					plugin = (CourierEngine.Instance.PluginsManager.getPluginByClassName(attrValue)) as IReferencePlugin;
				} catch (Exception ex) {
					System.Windows.Forms.MessageBox.Show("Невозможно загрузить плагин " + attrValue + " для категории справочника " + Title + ": " + ex.Message);
				}
			}

			if (node.Attributes["FilterPlugin"] != null) {
				attrValue = node.Attributes["FilterPlugin"].Value;
			} else {
				// The reset keeps the Plugin class name from being reused as the filter plugin
				// name.
				attrValue = "";
			}
			if (!String.IsNullOrEmpty(attrValue)) {
				try {
					FilterPlugin = (CourierEngine.Instance.PluginsManager.getPluginByClassName(attrValue)) as IReferenceFilter;
				} catch (Exception ex) {
					System.Windows.Forms.MessageBox.Show("Невозможно загрузить плагин " + attrValue + " для категории справочника " + Title + ": " + ex.Message);
				}
			}

			// Only the first Key child is used.
			XmlNode nodeK = node.SelectNodes("Key")[0];
			int colw = 0;
			if (nodeK.Attributes["ColWidth"] != null) {
				colw = int.Parse(nodeK.Attributes["ColWidth"].Value);
			}
			// IsGUID is true only for the value "true", ignoring case.
			bool isGUID = (nodeK.Attributes["IsGUID"] != null)
				&& nodeK.Attributes["IsGUID"].Value.Equals("true", StringComparison.OrdinalIgnoreCase);
			string pattern = "";
			// An empty Pattern is treated the same as a missing one.
			if (nodeK.Attributes["Pattern"] != null && nodeK.Attributes["Pattern"].Value != "") {
				pattern = nodeK.Attributes["Pattern"].Value;
			}
			Key = new ReferenceKey { Title = nodeK.Attributes["Title"].Value, isGUID = isGUID, Pattern = pattern, ColWidth = colw,
				ShowKeyColumn = XmlUtil.getAttrValue(nodeK, "ShowColumn", "true").ToLower() != "false"
			};

			XmlNodeList nodes = node.SelectNodes("Column");
			foreach (XmlNode nodeC in nodes) {
				// The defaults are MaxLength 0 and NotEmpty true; colw is reset because the
				// variable still holds the key's width.
				int maxLen = 0;
				bool isNotEmpty = true;
				colw = 0;
				if (nodeC.Attributes["ColWidth"] != null) {
					colw = int.Parse(nodeC.Attributes["ColWidth"].Value);
				}
				// A bad MaxLength or NotEmpty is only logged; if MaxLength fails, NotEmpty is not
				// read and stays true.
				try {
					if (nodeC.Attributes["MaxLength"] != null) {
						maxLen = Convert.ToInt32(nodeC.Attributes["MaxLength"].Value);
					}
					if (nodeC.Attributes["NotEmpty"] != null) {
						isNotEmpty = Convert.ToBoolean(nodeC.Attributes["NotEmpty"].Value);
					}
				} catch (Exception ex) {
					RennefenLogger.warn("Ошибка загрузки категории " + Name + ": " + ex.Message);
				}
				// pattern is reset for each column so that one column's pattern does not carry
				// over to the next.
				pattern = "";
				if (nodeC.Attributes["Pattern"] != null && nodeC.Attributes["Pattern"].Value != "") {
					pattern = nodeC.Attributes["Pattern"].Value;
				}
				string colType = XmlUtil.getAttrValue(nodeC, "ColType", ReferenceColumn.TYPE_TEXTBOX);
				string comboBoxItems = XmlUtil.getAttrValue(nodeC, "ListItems");
				string title = nodeC.Attributes["Title"].Value;
				// The hint defaults to the column title, and a column is shown unless ShowColumn
				// is "false".
				string hint = XmlUtil.getAttrValue(nodeC, "Hint", title);
				bool showColumn = XmlUtil.getAttrValue(nodeC, "ShowColumn", "true").ToLower() != "false";
				c = new ReferenceColumn { Title = title, NotEmpty = isNotEmpty, MaxLength = maxLen, ColWidth = colw, Pattern = pattern, ColType = colType, ComboBoxItems = comboBoxItems, Hint = hint, ToolTip = XmlUtil.getAttrValue(nodeC, "ToolTip", ""),
					DBRefCategory = XmlUtil.getAttrValue(nodeC, "DBRefCategory"), ItemTextFormat = XmlUtil.getAttrValue(nodeC, "ItemTextFormat"), ShowColumn = showColumn };
				columns.Add(c);
			}
		}
	}

	/// <summary>
	/// Набор справочников.
	/// </summary>
	public class CourierReferenceCategories {
		protected CourierEngine engine;
		
		public CourierEngine Engine {
			get {
				return engine;
			}
		}
		protected Dictionary<string, CourierReferenceCategory> categoryMap = new Dictionary<string, CourierReferenceCategory>();
		protected List<CourierReferenceCategory> categories = new List<CourierReferenceCategory>();

		public CourierReferenceCategories(CourierEngine engine) {
			this.engine = engine;
		}

		public List<CourierReferenceCategory> Categories {
			get {
				return categories;
			}
		}

		/// <summary>
		/// Reference elements are found at any depth. A duplicate Category name makes the map Add
		/// throw, leaving the earlier categories loaded; loading twice into the same instance
		/// throws on the first name.
		/// </summary>
		public void loadFromXML(String filename) {
			XmlDocument doc = new XmlDocument();
			doc.Load(filename);
			String root = doc.DocumentElement.Name;

			if (!root.Equals("References")) {
				throw new Exception("Корневой элемент файла " + filename + " должен быть <References>!");
			}

			DefaultRefCategory = XmlUtil.getAttrValue(doc.DocumentElement, "DefaultCategory");
			XmlNodeList list = doc.GetElementsByTagName("Reference");
			for (int i = 0; i < list.Count; i++) {
				XmlNode node = list[i];
				CourierReferenceCategory cat = new CourierReferenceCategory(this);
				cat.loadFromXML(node);
				categoryMap.Add(cat.Name, cat);
				categories.Add(cat);
			}
		}

		/// <summary>
		/// Returns null for an unknown name; a null name also throws inside the map lookup and ends
		/// up as null.
		/// </summary>
		public CourierReferenceCategory getCategory(string name) {
			try {
				return categoryMap[name];
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// This value is taken from the DefaultCategory attribute of the root element.
		/// </summary>
		public string DefaultRefCategory;
	}
}
