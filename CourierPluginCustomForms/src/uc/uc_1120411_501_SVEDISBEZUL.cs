/*
 * Builds a tab control whose tabs (the first is "ИС1") bind to repeated СвИСБезОЮЛ elements, with
 * a CourierMultitabControls bar docked above it. Each tab page is a Panel from createPage: a group
 * of six structure fields (СведИС) with a uc_1120411_501_SVED_UC_IS participation block below it.
 * The bar and the tab control refer to each other through ClonedTabControl and MultiTabControls.
 * init gives the fields of the first tab internal names prefixed with "svedIS_" and then runs the
 * base initialization.
 */
using System.Drawing;
using System.Windows.Forms;
using Courier.NET.VisualComponents;

namespace CourierPluginCustomForms.uc
{
    /// <summary>
    /// Сведения об иностранных структурах без образования юридического лица (вкладка на структуру, СвИСБезОЮЛ):
    /// сведения о структуре (СведИС: номер, наименование, латинская транскрипция, страна и номер регистрации, адрес)
    /// и об участии в ней (uc_1120411_501_SVED_UC_IS, СведУчИС).
    /// </summary>
    public class uc_1120411_501_SVEDISBEZUL : CourierUserControl
    {
        private CourierMultitabControls courierMultitabControls1;
        private CourierCloneTabControl courierCloneTabControl1;
        private TabPage tabPage1;

        public uc_1120411_501_SVEDISBEZUL()
        {
            courierMultitabControls1 = new CourierMultitabControls();
            courierCloneTabControl1 = new CourierCloneTabControl();
            tabPage1 = new TabPage();
            // Layout is suspended while the controls are built and resumed once at the end, so
            // WinForms does not lay out after every property change.
            SuspendLayout();
            tabPage1.Controls.Add(createPage());
            tabPage1.Name = "tabPage1";
            tabPage1.Text = "ИС1";
            tabPage1.AutoScroll = true;
            courierCloneTabControl1.Controls.Add(tabPage1);
            courierCloneTabControl1.Dock = DockStyle.Fill;
            courierCloneTabControl1.ExternalXMLField = "СвИСБезОЮЛ";
            courierCloneTabControl1.MultiTabControls = courierMultitabControls1;
            courierCloneTabControl1.TabNumPrefix = "ИС";
            courierCloneTabControl1.Name = "courierCloneTabControl1";
            courierCloneTabControl1.XmlTagName = "courierCloneTabControl1_СвИСБезОЮЛ";
            // The link runs both ways: the tab control knows its bar through MultiTabControls, and
            // the bar knows the tab control here.
            courierMultitabControls1.ClonedTabControl = courierCloneTabControl1;
            courierMultitabControls1.Dock = DockStyle.Top;
            courierMultitabControls1.Size = new Size(887, 29);
            courierMultitabControls1.Name = "courierMultitabControls1";
            courierMultitabControls1.TabTitleCtrlName = "";
            // WinForms docks controls from the highest index down, so the bar, added second, takes
            // the top strip first and the Fill tab control gets the rest.
            Controls.Add(courierCloneTabControl1);
            Controls.Add(courierMultitabControls1);
            Name = "uc_1120411_501_SVEDISBEZUL";
            Size = new Size(887, 563);
            ResumeLayout(false);
        }

        /// <summary>Одна структура: ее сведения и сведения об участии.</summary>
        private static Control createPage()
        {
            Panel page = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            // Height 196 fits the six rows: they start at y 18 and step 29, so the last row starts
            // at 163 and ends at 189.
            CourierGroupBox sved = new CourierGroupBox
            {
                ExternalXMLField = "СведИС", Text = "Сведения об иностранной структуре без образования юридического лица",
                Dock = DockStyle.Top, Height = 196, Name = "svedIS"
            };
            int y = 18;
            foreach (string[] f in new[]
            {
                new[] { "НомерИС", "Номер структуры по порядку", "^\\d{1,5}$" },
                new[] { "НаимИС", "Полное наименование", "" },
                new[] { "НаимИСЛат", "Полное наименование (в латинской транскрипции)", "" },
                new[] { "СтрРег", "Код страны регистрации (учреждения)", "^\\d{3}$" },
                new[] { "РегНомер", "Регистрационный номер в стране регистрации (при наличии)", "" },
                new[] { "АдрСтрРег", "Адрес в стране регистрации (при наличии)", "" },
            })
            {
                // Every field except РегНомер and АдрСтрРег is required. НомерИС takes one to five
                // digits and СтрРег exactly three digits.
                sved.Controls.Add(new CourierLabeledEdit
                {
                    Name = f[0], ExternalXMLField = f[0], IsExternalXMLAttr = true, LabelText = f[1], Description = f[1],
                    CheckPattern = f[2], Required = f[0] != "РегНомер" && f[0] != "АдрСтрРег", TrimTextValue = true,
                    Orientation = CourierLabeledEdit.ControlsOrientation.Horizontal, Location = new Point(6, y), Size = new Size(860, 26)
                });
                y += 29;
            }
            // Both blocks dock to Top. sved is added after uc, so it is docked first and sits
            // above the participation block, and it ends up at index 1 of the panel's controls.
            uc_1120411_501_SVED_UC_IS uc = new uc_1120411_501_SVED_UC_IS { Dock = DockStyle.Top, Name = "svedUcIS" };
            page.Controls.Add(uc);
            page.Controls.Add(sved);
            return page;
        }

        public override void init(ICourierDocumentBaseForm form)
        {
            // Внутренние имена полей уникальны в пределах формы.
            foreach (Control c in tabPage1.Controls[0].Controls[1].Controls)
                if (c is CourierLabeledEdit) (c as CourierLabeledEdit).XmlTagName = "svedIS_" + c.Name;
            base.init(form);
        }
    }
}
