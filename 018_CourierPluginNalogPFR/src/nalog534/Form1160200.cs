using System;
using System.Drawing;
using System.IO;
using System.Reflection;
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
    /// генератор - его Generator_ON_OTTRNDS.
    /// </summary>
    public class Form1160200 : CourierExtDocForm
    {
        public const int NO_LINES_IMG = 0;
        public const int ALL_FIXED_IMG = 1;
        public const int NON_FIXED_IMG = 2;

        public CourierTabControl courierTabControl1;
        public Label FileNDSLabel;
        public ImageList tabImages;

        /// <summary>Вкладки: заголовок, тег строк требования, метод строки помощника, элемент XML таблицы.</summary>
        private static readonly string[][] sections = {
            new[] { "Раздел 8", "Т1.1Стр", "getRow8Data", "Т1.1" },
            new[] { "Раздел 9", "Т1.2Стр", "getRow9Data", "Т1.2" },
            new[] { "Раздел 10", "Т1.3Стр", "getRow10Data", "Т1.3" },
            new[] { "Раздел 11", "Т1.4Стр", "getRow11Data", "Т1.4" },
            new[] { "Раздел 12", "Т1.5Стр", "getRow12Data", "Т1.5" },
            new[] { "Нет в книгах", "НеКнПрСтр", "getRowNetVKnigeData", "НеКнПр" },
        };

        public Form1160200()
        {
            FileNamePrefix = "ON_OTTRNDS_";
            DocType = "UT229";
            DocCode = "1160200";
            DocVersion = "5.04";
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            InitializeComponent();
        }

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
            foreach (string[] s in sections)
            {
                TabPage page = new TabPage(s[0]) { ImageIndex = NO_LINES_IMG };
                CourierGroupBox box = new CourierGroupBox { Dock = DockStyle.Fill, Text = s[0] };
                CourierGridView grid = new CourierGridView { Dock = DockStyle.Fill, Name = s[1], XmlTagName = s[3], ExternalXMLField = s[1], AllowUserToAddRows = false };
                box.Controls.Add(grid);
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
            return (IFormatXMLGenerator)Activator.CreateInstance(gen, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { this, docPlugin.getDocument() as CourierDocument }, null);
        }

        /// <summary>
        /// Строки требования по вкладкам (колонки - значения строки помощника, последняя - состояние), имя файла
        /// исходной декларации.
        /// </summary>
        public void fillGridsFromNDSAndTreb(CourierAttachment trebAtt, CourierDocument origNDSDoc)
        {
            FileNDSLabel.Text = origNDSDoc == null ? "" : Path.GetFileNameWithoutExtension(origNDSDoc.filename);
            if (trebAtt == null) return;
            XmlDocument treb = new XmlDocument();
            using (Stream s = new MemoryStream(trebAtt.getFile())) treb.Load(s);
            Type helper = Engine.PluginsManager.findType("CourierPluginCustomForms.util.Form1160200Helper");
            for (int i = 0; i < sections.Length; i++)
            {
                TabPage page = courierTabControl1.TabPages[i];
                CourierGridView grid = (CourierGridView)page.Controls[0].Controls[0];
                grid.Rows.Clear();
                foreach (XmlNode el in treb.GetElementsByTagName(sections[i][1]))
                {
                    object[] args = { el, null };
                    object[] row = (object[])helper.GetMethod(sections[i][2]).Invoke(null, args);
                    while (grid.Columns.Count < row.Length) grid.Columns.Add(grid.Columns.Count == 0 ? "НомерПор" : "c" + grid.Columns.Count, "");
                    grid.Rows.Add(row);
                }
            }
            helper.GetMethod("updateTabHeaders").Invoke(null, new object[] { courierTabControl1 });
        }
    }
}
