/*
 * Edits one row of section 8 (the purchase book) and writes it to XML. Each grid and intermediary
 * field has a GenerateExternalXml handler that turns its non-empty rows into child elements of the
 * parent node. The two CustomCheck handlers reject a KPP paired with a 12-digit INN. After init,
 * the parent form's DocVersion changes the layout: before "5.02" the KPP inputs are dropped, and
 * at exactly "5.02" afterGenerate renames the payment-document elements.
 */
using System;
using System.Xml;
using Courier.NET.VisualComponents;
using System.Windows.Forms;
using Courier.NET.engine;
using MelveLin.util;

namespace CourierPluginCustomForms.uc.uc1160200
{
    [CourierDocForm]
    public partial class uc8_504 : baseHeader
    {
        /// <summary>
        /// Element name passed to fillOrgSvedNode for the intermediary; it is public so it can be
        /// replaced before XML is generated.
        /// </summary>
        public string SvedPosrednikTagName = @"СвПос";

        public uc8_504()
            : base()
        {
            // DocType is set before the early return, so even an instance built while plugins are
            // loading reports its type.
            base.DocType = "UC8SubEdit_504";
            // During plugin loading, InitializeComponent is skipped, so this instance has no child
            // controls and must not be used as an editor.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)

                return;
            InitializeComponent();
            toolBar.Visible = false;
            knigaRowTemplate = @"1151001-0000080_5.04_Row.xsl";
            // Patterns are joined with \r\n, one per column, so the count must follow the grid's
            // columns; fixForDocVersion shortens SvProdGrid's pattern when it removes kppColumn.
            this.TovarDateGridView.CheckPattern = @"{date}";
            this.TovarPodtvDocGridView.CheckPattern = this.TovarOtgruzka.CheckPattern = @".*\r\n{date}";
            this.SvProdGrid.CheckPattern = @"{inn?}\r\n{kpp?}";
            this.Text = @"Сведения из книги покупок Раздел 8";
        }
        public override void init(CourierEngine engine)
        {
            base.init(engine);
            // This runs after base.init; a parent that is not a Form1160200 leaves the layout
            // unchanged.
            fixForDocVersion();
        }
        private void fixForDocVersion()
        {
            Form1160200 f = this.ParentEditForm as Form1160200;
            if (f == null)
                return;
            string version = f.DocVersion;
            // This is a string comparison: "5.01" sorts before "5.02" and takes this branch, while
            // "5.02" and later keep the KPP column and field.
            if (version.CompareTo("5.02") < 0)
            {
                // Removing the column leaves only INN, so getCell(row, 1) in the handlers reads a
                // column that no longer exists in these versions.
                SvProdGrid.Columns.Remove(kppColumn);
                SvProdGrid.CheckPattern = "{inn?}";
                KPPPosrEdit.Enabled = false;
            }
        }
        protected override void afterGenerate(XmlNode node)
        {
            base.afterGenerate(node);
            Form1160200 f = this.ParentEditForm as Form1160200;
            if (f == null)
                return;
            string version = f.DocVersion;
            // Only exact "5.02" is rewritten; any other version keeps the ДокПдтвУпл names written
            // by TovarPodtvDocGridView_GenerateExternalXml.
            if (version.CompareTo("5.02") == 0)
            {
                XmlNodeList nl = node.OwnerDocument.GetElementsByTagName("ДокПдтвУпл");
                // The list from GetElementsByTagName is live, and walking from the last index
                // keeps earlier indexes stable if a rename takes a node out of it.
                for (int i = nl.Count - 1; i >= 0; i--)
                {
                    XmlNode n = nl[i];
                    // The node returned by RenameNode is used from here on, so the attribute
                    // rewrite applies to the renamed element.
                    n = XmlUtil.RenameNode(n, "ДокПдтвОпл", "");
                    string num = XmlUtil.getAttrValue(n, "НомДокПдтвУпл");
                    string date = XmlUtil.getAttrValue(n, "ДатаДокПдтвУпл");
                    // Number and date are read first, then all attributes are cleared and written
                    // back under the renamed keys.
                    n.Attributes.RemoveAll();
                    XmlUtil.setAttrValue(n, "НомДокПдтвОпл", num);
                    XmlUtil.setAttrValue(n, "ДатаДокПдтвОпл", date);
                }
            }
        }
        #region Методы генерации xml при выгрузке
        /// <summary>
        /// Wired to TovarDateGridView; it emits one ДатаУчТов per non-empty first cell and skips
        /// the new-row placeholder.
        /// </summary>
        private XmlNode courierGridView2_GenerateExternalXml(object sender, XmlNode parent)
        {
            DataGridView dgv = sender as DataGridView;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string dataUchTov = getCell(row, 0);

                if (string.IsNullOrEmpty(dataUchTov))
                {
                    continue;
                }
                XmlUtil.AppendNode(parent, "ДатаУчТов", dataUchTov);
            }
            return parent;
        }
        /// <summary>
        /// Wired to courierGridView3 on the errors tab; it emits one ГрафОш per non-empty cell.
        /// </summary>
        private XmlNode courierGridView3_GenerateExternalXml(object sender, XmlNode parent)
        {
            DataGridView dgv = sender as DataGridView;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string graf = getCell(row, 0);

                if (string.IsNullOrEmpty(graf))
                {
                    continue;
                }
                XmlUtil.AppendNode(parent, "ГрафОш", graf);
            }
            return parent;
        }
        /// <summary>
        /// Wired to courierGridView4; it emits one КодВидОпер per non-empty code.
        /// </summary>
        private XmlNode courierGridView4_GenerateExternalXml(object sender, XmlNode parent)
        {
            DataGridView dgv = sender as DataGridView;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string kOperCode = getCell(row, 0);

                if (string.IsNullOrEmpty(kOperCode))
                {
                    continue;
                }
                XmlUtil.AppendNode(parent, "КодВидОпер", kOperCode);
            }
            return parent;
        }
        private XmlNode courierGridView5_GenerateExternalXml(object sender, XmlNode parent)
        {
            DataGridView dgv = sender as DataGridView;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string inn = getCell(row, 0);
                string kpp = getCell(row, 1);

                if (string.IsNullOrEmpty(inn) && string.IsNullOrEmpty(kpp))
                {
                    continue;
                }
                XmlElement svProd = XmlUtil.AppendNode(parent, "СвПрод");
                if (inn.Length == 10 || kpp.Length > 0)
                {
                    XmlElement ul = XmlUtil.AppendNode(svProd, "СведЮЛ");
                    if (!string.IsNullOrEmpty(inn))
                        XmlUtil.setAttrValue(ul, "ИННЮЛ", inn);
                    if (!string.IsNullOrEmpty(kpp))
                        XmlUtil.setAttrValue(ul, "КПП", kpp);
                }
                else
                {
                    XmlElement fl = XmlUtil.AppendNode(svProd, "СведФЛ");
                    XmlUtil.setAttrValue(fl, "ИННФЛ", inn);
                }
            }
            return parent;
        }
        private void fillSvedOrgNode(CourierGridView grid, XmlNode gridNode)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string inn = getCell(row, 0);
                string kpp = getCell(row, 1);
                // A row is dropped only when both cells are exactly empty; an INN alone or a KPP
                // alone still produces a node.
                if (inn=="" && kpp=="")
                    continue;
                // The element is named after the grid's ExternalXMLField, which is СвПрод for
                // SvProdGrid.
                XmlElement n = XmlUtil.AppendNode(gridNode, grid.ExternalXMLField);
                baseHeader.fillOrgSvedINNKPPNode(n, inn, kpp);
            }
        }
        private XmlNode SvProdGrid_GenerateExternalXml(object sender, XmlNode parent)
        {
            CourierGridView grid = sender as CourierGridView;
            fillSvedOrgNode(grid, parent);
            return parent;
        }
        #endregion

        private XmlNode INNPosrEdit_GenerateExternalXml(object sender, XmlNode parent)
        {
            // KPP is sent only while KPPPosrEdit is enabled, so versions before 5.02 write the
            // intermediary with INN alone.
            return fillOrgSvedNode(parent, SvedPosrednikTagName, INNPosrEdit.getValue(), KPPPosrEdit.Enabled?KPPPosrEdit.getValue():"");
        }

        #region Методы генерации xml при выгрузке

        /// <summary>
        /// Public and virtual so a derived form can change how payment documents are written;
        /// afterGenerate may rename its output.
        /// </summary>
        public virtual XmlNode TovarPodtvDocGridView_GenerateExternalXml(object sender, XmlNode parent)
        {
            DataGridView dgv = sender as DataGridView;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string number = getCell(row, 0);
                string date = getCell(row, 1);

                // A row is kept if it has either a number or a date; only rows with both empty are
                // skipped.
                if (string.IsNullOrEmpty(date) && string.IsNullOrEmpty(number))
                {
                    continue;
                }
                XmlElement elem = XmlUtil.AppendNode(parent, "ДокПдтвУпл");
                XmlUtil.setAttrValueIfNull(elem, "НомДокПдтвУпл", number);
                XmlUtil.setAttrValueIfNull(elem, "ДатаДокПдтвУпл", date);
            }
            return parent;
        }

        private bool KPPPosrEdit_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // A 12-digit INN marks an individual, who has no KPP; for example INN 123456789012
            // with KPP 770101001 fails, and a 10-digit INN passes.
            if (INNPosrEdit.getValue().Length == 12 && KPPPosrEdit.getValue() != "")
                errorMessage = "Для данного ИНН не должен указываться КПП";
            return errorMessage == "";
        }
        private bool SvProdGrid_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            foreach (DataGridViewRow row in SvProdGrid.Rows)
            {
                if (getCell(row,0).Length == 12 && getCell(row,1)!="")
                {
                    // All bad rows are reported together; rows are numbered from 1, so row.Index 0
                    // shows as "В строке 1".
                    errorMessage += "В строке " + (row.Index + 1).ToString() + " пара ИННФЛ " + getCell(row, 0) + " КПП " + getCell(row, 1) + " некорректна (КПП может быть только при ИННЮЛ)\r\n";
                }
            }
            // Derived forms add their messages through this hook, and the grid passes only if the
            // combined text stays empty.
            svProdGridExtraCheck(ref errorMessage);
            return errorMessage == "";
        }

        protected virtual void svProdGridExtraCheck(ref string errorMessage)
        {
        }

        /// <summary>
        /// Wired to TovarOtgruzka; each row with a number or a date becomes a СвЧастСчФ element.
        /// </summary>
        private XmlNode courierGridView1_GenerateExternalXml(object sender, XmlNode parent)
        {
            DataGridView dgv = sender as DataGridView;
            foreach (DataGridViewRow row in dgv.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string number = getCell(row, 0);
                string date = getCell(row, 1);

                if (string.IsNullOrEmpty(date) && string.IsNullOrEmpty(number))
                {
                    continue;
                }
                XmlElement elem = XmlUtil.AppendNode(parent, "СвЧастСчФ");
                XmlUtil.setAttrValueIfNull(elem, "НомЧастСчФ", number);
                XmlUtil.setAttrValueIfNull(elem, "ДатаЧастСчФ", date);
            }
            return parent;
        }

        #endregion

    }
}
