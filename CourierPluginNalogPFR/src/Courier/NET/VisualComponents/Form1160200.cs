/*
 * Shows six tabs of grids, one for each sections entry. Each grid is filled from the elements of a
 * requirement XML through a helper type located by name and called by reflection. Each grid row
 * keeps an XML string in its Tag, which starts as <Строка> wrapping the escaped requirement
 * element under TrebXml. Editing a row puts the row editor's XML into the Tag and sets the state
 * in the last cell and the row colour. saveToXML and loadFromXML carry the Tag through the row
 * attribute Строка, and writeRows turns each row into transport XML.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using Courier.NET.engine;
using MelveLin.engine;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Пояснения к декларации по НДС (КНД 1160200) в ответ на требование: вкладки разделов 8-12 и строк, которых
    /// нет в книгах; строки заполняются из требования (Т1.1Стр ... Т1.5Стр; строки, которых нет в книге продаж, - НеКнПрСтр), имя файла исходной
    /// декларации - FileNDSLabel. Строки читает Form1160200Helper плагина CourierPluginCustomForms (по имени типа),
    /// генератор - его Generator_ON_OTTRNDS. Строка раздела правится в редакторе строки плагина (форма по DocType,
    /// до версии 5.04 и с нее); его XML хранится в строке таблицы (Tag), в файл строка пишется этим редактором.
    /// </summary>
    public class Form1160200 : CourierExtDocForm
    {
        /// <summary>
        /// Image indices for the tab icons; they match the Gray, LightGreen and DarkOrange bitmaps
        /// that InitializeComponent adds in that order.
        /// </summary>
        public const int NO_LINES_IMG = 0;
        public const int ALL_FIXED_IMG = 1;
        public const int NON_FIXED_IMG = 2;

        public CourierTabControl courierTabControl1;
        public Label FileNDSLabel;
        public ImageList tabImages;

        /// <summary>Вкладки: заголовок, тег строк требования, метод строки помощника, элемент XML таблицы, редактор строки до 5.04 и с 5.04.</summary>
        private static readonly string[][] sections = {
            new[] { "Раздел 8", "Т1.1Стр", "getRow8Data", "Т1.1", "UC8SubEdit", "UC8SubEdit_504" },
            new[] { "Раздел 9", "Т1.2Стр", "getRow9Data", "Т1.2", "UC9SubEdit", "UC9SubEdit_504" },
            new[] { "Раздел 10", "Т1.3Стр", "getRow10Data", "Т1.3", "UC10SubEdit", "UC10SubEdit" },
            new[] { "Раздел 11", "Т1.4Стр", "getRow11Data", "Т1.4", "UC11SubEdit", "UC11SubEdit" },
            new[] { "Раздел 12", "Т1.5Стр", "getRow12Data", "Т1.5", "UC12SubEdit", "UC12SubEdit" },
            new[] { "Нет в книгах", "НеКнПрСтр", "getRowNetVKnigeData", "НеКнПр", "UCNetVKnigeSubEdit", "UCNetVKnigeSubEdit" },
        };

        public Form1160200()
        {
            FileNamePrefix = "ON_OTTRNDS_";
            DocType = "UT229";
            DocCode = "1160200";
            DocVersion = "5.04";
            // While plugins are loading, the constructor stops after setting the document
            // attributes, so courierTabControl1, FileNDSLabel and tabImages stay null.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

        /// <summary>
        /// For each section this builds the chain TabPage → CourierGroupBox → grid, which later
        /// code reaches as page.Controls[0].Controls[0]. The grid's Name and ExternalXMLField are
        /// the requirement tag and its XmlTagName is the table element. The section index is copied
        /// into a local variable so each handler keeps its own value instead of the loop's final i.
        /// The Edit button's default handler is detached and replaced by editRow, and BringToFront
        /// puts the Fill tab control at index 0 so it is docked after the Top label.
        /// </summary>
        private void InitializeComponent()
        {
            tabImages = new ImageList();
            foreach (Color c in new[] { Color.Gray, Color.LightGreen, Color.DarkOrange })
            {
                Bitmap b = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(b)) g.Clear(c);
                tabImages.Images.Add(b);
            }
            FileNDSLabel = new Label { Dock = DockStyle.Top, Height = 20 };
            courierTabControl1 = new CourierTabControl { Dock = DockStyle.Fill, ImageList = tabImages };
            Type helper = Engine.PluginsManager.findType("CourierPluginCustomForms.util.Form1160200Helper");
            for (int i = 0; i < sections.Length; i++)
            {
                string[] s = sections[i];
                int section = i;
                TabPage page = new TabPage(s[0]) { ImageIndex = NO_LINES_IMG };
                CourierGroupBox box = new CourierGroupBox { Dock = DockStyle.Fill, Text = s[0] };
                CourierGridView grid = new CourierGridView { Dock = DockStyle.Fill, Name = s[1], XmlTagName = s[3], ExternalXMLField = s[1], AllowUserToAddRows = false };
                CourierGridControls ctrls = new CourierGridControls { Dock = DockStyle.Top, Name = s[1] + "Controls", GridView = grid };
                grid.GridControls = ctrls;
                box.Controls.Add(grid);
                box.Controls.Add(ctrls);
                ctrls.EditBtn.Click -= ctrls.EditBtn_Click;
                ctrls.EditBtn.Click += (o, e) => editRow(section, grid);
                grid.CellMouseDoubleClick += (o, e) => editRow(section, grid);
                grid.GenerateExternalXml += writeRows;
                helper.GetMethod("fixGridControls").Invoke(null, new object[] { ctrls });
                page.Controls.Add(box);
                courierTabControl1.TabPages.Add(page);
            }
            documentPanel.Controls.Add(courierTabControl1);
            documentPanel.Controls.Add(FileNDSLabel);
            courierTabControl1.BringToFront();
        }

        /// <summary>Генератор пояснений - Generator_ON_OTTRNDS плагина CourierPluginCustomForms.</summary>
        public override IFormatXMLGenerator createGenerator()
        {
            Type gen = Engine.PluginsManager.findType("CourierPluginCustomForms.generators.Generator_ON_OTTRNDS");
            // The generator type is found by name and created with non-public constructors
            // allowed, passing this form and the plugin's document.
            return (IFormatXMLGenerator)Activator.CreateInstance(gen, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { this, docPlugin.getDocument() as CourierDocument }, null);
        }

        /// <summary>
        /// Строки требования по вкладкам (колонки - значения строки помощника, последняя - состояние), имя файла
        /// исходной декларации.
        /// </summary>
        public void fillGridsFromNDSAndTreb(CourierAttachment trebAtt, CourierDocument origNDSDoc)
        {
            // The label shows the declaration's file name without its extension, or stays empty
            // when there is no declaration.
            FileNDSLabel.Text = origNDSDoc == null ? "" : Path.GetFileNameWithoutExtension(origNDSDoc.filename);
            // Without a requirement the grids keep their current rows.
            if (trebAtt == null) return;
            XmlDocument treb = new XmlDocument();
            using (Stream s = new MemoryStream(trebAtt.getFile())) treb.Load(s);
            Type helper = Engine.PluginsManager.findType("CourierPluginCustomForms.util.Form1160200Helper");
            for (int i = 0; i < sections.Length; i++)
            {
                TabPage page = courierTabControl1.TabPages[i];
                CourierGridView grid = (CourierGridView)page.Controls[0].Controls[0];
                // Existing rows are cleared, so calling this again replaces the rows rather than
                // adding to them.
                grid.Rows.Clear();
                foreach (XmlNode el in treb.GetElementsByTagName(sections[i][1]))
                {
                    object[] args = { el, null };
                    // The helper method receives the element and a null second argument and
                    // returns one row of cell values. Missing columns are added on demand: a first
                    // row of four values on an empty grid creates НомерПор, c1, c2 and c3.
                    object[] row = (object[])helper.GetMethod(sections[i][2]).Invoke(null, args);
                    while (grid.Columns.Count < row.Length) grid.Columns.Add(grid.Columns.Count == 0 ? "НомерПор" : "c" + grid.Columns.Count, "");
                    // The element's markup is escaped so it is stored as text inside TrebXml;
                    // writeRows parses it back to an element.
                    grid.Rows[grid.Rows.Add(row)].Tag = "<Строка><TrebXml>" + SecurityElement.Escape(el.OuterXml) + "</TrebXml></Строка>";
                }
            }
            helper.GetMethod("updateTabHeaders").Invoke(null, new object[] { courierTabControl1 });
        }

        /// <summary>
        /// Grids in tab order, which matches the order of sections.
        /// </summary>
        private System.Collections.Generic.IEnumerable<CourierGridView> grids
        {
            get { return courierTabControl1.TabPages.Cast<TabPage>().Select(p => (CourierGridView)p.Controls[0].Controls[0]); }
        }

        /// <summary>Строки таблиц сохраняются с XML их редакторов (атрибут Строка), вместо сохраненных прежде (правка документа сохраняет в тот же узел).</summary>
        public override void saveToXML(XmlNode docNode)
        {
            // Earlier saved table nodes are removed anywhere under docNode before the base save,
            // so the Row nodes selected below are only those written now.
            foreach (CourierGridView grid in grids)
                foreach (XmlNode old in docNode.SelectNodes(".//" + grid.XmlTagName)) old.ParentNode.RemoveChild(old);
            base.saveToXML(docNode);
            foreach (CourierGridView grid in grids)
            {
                XmlNodeList rows = docNode.SelectNodes(".//" + grid.XmlTagName + "/Row");
                // Saved Row nodes are paired with grid rows by position; a row without a Tag gets
                // an empty Строка attribute.
                for (int i = 0; i < rows.Count; i++) XmlUtil.setAttrValue(rows[i], "Строка", (string)grid.Rows[i].Tag ?? "");
            }
        }

        /// <summary>Колонки таблиц - по сохраненным строкам (их создает заполнение из требования), затем строки с XML редакторов и их состояния.</summary>
        public override void loadFromXML(XmlNode docNode)
        {
            foreach (CourierGridView grid in grids)
            {
                XmlNode first = docNode.SelectSingleNode(".//" + grid.XmlTagName + "/Row");
                if (first == null) continue;
                // Columns are created from the attributes of the first saved Row, leaving out
                // Строка, before base.loadFromXML runs.
                foreach (XmlAttribute a in first.Attributes)
                    if (a.Name != "Строка" && !grid.Columns.Contains(a.Name)) grid.Columns.Add(a.Name, "");
            }
            base.loadFromXML(docNode);
            Type helper = Engine.PluginsManager.findType("CourierPluginCustomForms.util.Form1160200Helper");
            var colors = (System.Collections.Generic.Dictionary<string, Color>)helper.GetField("StateColors").GetValue(null);
            foreach (CourierGridView grid in grids)
            {
                XmlNodeList rows = docNode.SelectNodes(".//" + grid.XmlTagName + "/Row");
                // Both counts bound the loop, so any extra saved rows or extra grid rows are left
                // alone.
                for (int i = 0; i < rows.Count && i < grid.Rows.Count; i++)
                {
                    string row = XmlUtil.getAttrValue(rows[i], "Строка");
                    // An empty attribute turns back into a null Tag, which editRow ignores and
                    // writeRows skips.
                    grid.Rows[i].Tag = row == "" ? null : row;
                    // The last column holds the row state; a state with no entry in StateColors
                    // keeps the default colour.
                    string state = Convert.ToString(grid.Rows[i].Cells[grid.Columns.Count - 1].Value);
                    if (colors.ContainsKey(state)) grid.Rows[i].DefaultCellStyle.BackColor = colors[state];
                }
            }
            helper.GetMethod("updateTabHeaders").Invoke(null, new object[] { courierTabControl1 });
        }

        /// <summary>
        /// Правка строки раздела в ее редакторе (владелец - эта форма, по ней редактор берет версию): по OK XML
        /// редактора - в строку, состояние строки - "Расхождение" при отмеченном расхождении, иначе "Соответствие".
        /// </summary>
        private void editRow(int section, CourierGridView grid)
        {
            DataGridViewRow row = grid.CurrentRow;
            if (row == null || row.Tag == null) return;
            // The version is compared as a string: "5.03" picks column 4 and "5.04" picks column
            // 5. Sections 10–12 and "Нет в книгах" name the same editor in both columns.
            string type = sections[section][DocVersion.CompareTo("5.04") < 0 ? 4 : 5];
            CourierDocumentBaseForm editor = (CourierDocumentBaseForm)Engine.PluginsManager.getDocFormPlugin(type, null, null);
            editor.Owner = this;
            editor.EditMode = FormEditMode.EDIT;
            editor.init(Engine);
            XmlDocument rowXml = new XmlDocument();
            rowXml.LoadXml((string)row.Tag);
            editor.loadFromXML(rowXml.DocumentElement);
            // Cancelling leaves the Tag, the state and the colour unchanged.
            if (editor.ShowDialog() != DialogResult.OK) return;
            // RemoveAll drops the root's children and attributes, TrebXml included, so afterwards
            // the Tag holds only what the editor writes.
            rowXml.DocumentElement.RemoveAll();
            editor.saveToXML(rowXml.DocumentElement);
            row.Tag = rowXml.OuterXml;
            Type helper = Engine.PluginsManager.findType("CourierPluginCustomForms.util.Form1160200Helper");
            // MakeCorrection equal to "true" picks STATE_DIFFERENCE; any other value, or a missing
            // node, picks STATE_ALL_CORRECT.
            string state = (string)helper.GetField(XmlUtil.getSubNodeText(rowXml.DocumentElement, "MakeCorrection", "") == "true" ? "STATE_DIFFERENCE" : "STATE_ALL_CORRECT").GetValue(null);
            row.Cells[row.Cells.Count - 1].Value = state;
            // StateColors is indexed directly here, while loadFromXML checks for the key first.
            row.DefaultCellStyle.BackColor = ((System.Collections.Generic.Dictionary<string, Color>)helper.GetField("StateColors").GetValue(null))[state];
            helper.GetMethod("updateTabHeaders").Invoke(null, new object[] { courierTabControl1 });
        }

        /// <summary>Строки раздела в файл: правленая строка - XML ее редактора, прочие - строкой требования целиком.</summary>
        private XmlNode writeRows(object sender, XmlNode parent)
        {
            CourierGridView grid = (CourierGridView)sender;
            // The section is found by matching the grid's ExternalXMLField against the requirement
            // tags in sections.
            string[] s = sections[Array.FindIndex(sections, x => x[1] == grid.ExternalXMLField)];
            foreach (DataGridViewRow row in grid.Rows)
            {
                XmlDocument rowXml = new XmlDocument();
                if (row.Tag != null) rowXml.LoadXml((string)row.Tag);
                // Any non-empty MakeCorrection, including a value other than "true", sends the row
                // through its editor without a GUI, which writes it into parent.
                if (row.Tag != null && XmlUtil.getSubNodeText(rowXml.DocumentElement, "MakeCorrection", "") != "")
                {
                    GridRowSubForm editor = (GridRowSubForm)Engine.PluginsManager.getDocFormPlugin(s[DocVersion.CompareTo("5.04") < 0 ? 4 : 5], null, null);
                    editor.Owner = this;
                    editor.loadFromXMLNoGUI(rowXml.DocumentElement);
                    editor.generateXmlForTransport(parent);
                    // The editor is disposed after each row, so every edited row gets a new editor
                    // instance.
                    editor.Dispose();
                    continue;
                }
                // Untagged rows produce no output.
                if (row.Tag == null) continue;
                XmlDocument treb = new XmlDocument();
                // Parsing the Tag turns the escaped TrebXml text back into markup, which is loaded
                // as its own document and deep-imported into parent's document.
                treb.LoadXml(XmlUtil.getSubNodeText(rowXml.DocumentElement, "TrebXml", ""));
                parent.AppendChild(parent.OwnerDocument.ImportNode(treb.DocumentElement, true));
            }
            return parent;
        }
    }
}
