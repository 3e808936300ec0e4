/*
 * An edit form for a sales-book line that is missing from the book, built on uc9. In add mode the
 * user types data from a requirement received in free form. init clears and reshapes the form,
 * onOKPressing renders the correction panel into a НеКнПрСтр element stored in TrebNode and
 * TrebXmlLabel, and saveToXML wipes the other fields so that only this XML is kept. In edit mode
 * the inherited paths run with extra steps: transport XML is reordered, buyer names are stripped
 * from the requirement node, at most one buyer is allowed, and operation codes are limited by a
 * setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.VisualComponents;
using Courier.NET.engine;

namespace CourierPluginCustomForms.uc.uc1160200 {
    [CourierDocForm]
    public class ucNetVKnige : uc9 {

        private Label TrebWarningLabel;

        /// <summary>
        /// Set by onOKPressing in add mode to the generated НеКнПрСтр element; null until then.
        /// </summary>
        public XmlNode TrebNode = null;
        private Label RazdLabel;
        protected CourierComboBox RazdelBox;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// DocType is set before the early return, so it is available even while plugins are still
        /// loading, when no controls, row template or intermediary tag name are set up.
        /// </summary>
        public ucNetVKnige() {
            DocType = "UCNetVKnigeSubEdit";

            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            InitializeComponent();
            knigaRowTemplate = "1151001-netvknige_5.04_Row.xsl";
            SvedPosrednikTagName = "СвПосред";
        }

        public override void init(CourierEngine engine) {
            base.init(engine);

            // скрываем первую закладку "Поясн-е"
            if (PoyasnTabControl.TabCount == 2)
                PoyasnTabControl.TabPages.RemoveAt(0);

            // In add mode the form starts empty and shows only what the requirement needs: the
            // warning, a required seller grid, the correction panel without its checkbox, and a
            // collapsed lower panel.
            if (EditMode == FormEditMode.ADD) {
                CorrectionPanel.Enabled = true;
                resetForm();
                TrebWarningLabel.Visible = true;
                SvProdGrid.Required = true;
                CorrectionBox.Visible = CorrectionBox.Enabled = false;
                splitContainer1.Panel2Collapsed = true;
                CollapsePanelBtn.Visible = F12HintLabel.Visible = false;
            }
        }

        /// <summary>Пустая форма: значения полей сброшены, строки таблиц удалены.</summary>
        private void resetForm() {
            // Every DataGridView loses all its rows, and every other control visited is set to an
            // empty string.
            VisualComponentUtils.walk(this, c => { if (c is DataGridView) ((DataGridView)c).Rows.Clear(); else c.setValue(""); });
        }

        protected override void onOKPressing() {
            base.onOKPressing();
            if (EditMode == FormEditMode.ADD) {
                XmlDocument xml = new XmlDocument();

                // A temporary wrapper element gives the panel a parent to write into; only the
                // НеКнПрСтр element found under it is kept.
                XmlElement tmpNode = XmlUtil.AppendNode(xml, "ааааа");
                CorrectionPanel.writeToExternalXML(tmpNode);
                TrebNode = xml.GetElementsByTagName("НеКнПрСтр")[0];
                TrebXmlLabel.setValue(TrebNode.OuterXml);
                RennefenLogger.infoDevMode("XML сгенерированного требования: " + tmpNode.OuterXml);
            }
        }

        /// <summary>
        /// Each КодВидОпер child of a НеКнПрСтр row is moved to the end of that row, and its order
        /// is kept. Children A, К1, B, К2 become A, B, К1, К2, because each moved node goes after
        /// the previous one. The codes are collected into a separate list first, so moving them
        /// does not disturb the loop.
        /// </summary>
        public override System.Xml.XmlNode generateXmlForTransport(XmlNode parent) {
            XmlNode tmp = generateXmlForTransportBase(parent);

            // перемещаем тэг КодВидОпер в конец тэга строки
            XmlNodeList nodeList = tmp.SelectNodes("*/НеКнПрСтр");
            foreach (XmlNode node in nodeList) {
                List<XmlNode> copyCodes = XmlUtil.getSubnodesByTag(node, "КодВидОпер");
                foreach (XmlNode copyCode in copyCodes) {
                    node.InsertAfter(copyCode, node.LastChild);
                }
            }
            afterGenerate(tmp);
            return tmp;
        }

        /// <summary>
        /// The requirement XML is saved from TrebXmlLabel and restored after the reset, so the base
        /// save records it while every other field is empty.
        /// </summary>
        public override void saveToXML(System.Xml.XmlNode docNode) {
            if (EditMode == FormEditMode.ADD) {
                //чтобы не фиксировались поля основной формы
                string temp = TrebXmlLabel.getValue();
                resetForm();
                TrebXmlLabel.setValue(temp);
            }
            base.saveToXML(docNode);
        }

        /// <summary>
        /// In add mode the label adds nothing to the external XML and returns parent unchanged.
        /// </summary>
        protected override XmlNode TrebXmlLabel_GenerateExternalXml(object sender, XmlNode parent) {
            if (EditMode == FormEditMode.ADD)
                return parent;
            else
                return base.TrebXmlLabel_GenerateExternalXml(sender, parent);
        }

        /// <summary>
        /// Чтобы проверка была с шапкой
        /// </summary>
        public void fillContragentSvedOrgNodeInAbsentRecords(XmlNode gridNode, XmlDocument trxml) {
            // For each СвПокуп in the requirement, one СвКонтрагент is appended under gridNode.
            // The INN is taken from the first child's ИННЮЛ, falling back to ИННФЛ. The
            // organisation data is filled only when an INN is found; otherwise the appended
            // element stays empty.
            XmlNodeList svPokupList = trxml.GetElementsByTagName("СвПокуп");
            string innValue = "";
            string kppValue = "";
            foreach (XmlNode item in svPokupList) {
                XmlElement contragentNode = XmlUtil.AppendNode(gridNode, "СвКонтрагент");

                XmlNode nodeWithInn = item.ChildNodes[0];

                innValue = XmlUtil.getAttrValue(nodeWithInn, "ИННЮЛ", XmlUtil.getAttrValue(nodeWithInn, "ИННФЛ"));
                kppValue = XmlUtil.getAttrValue(nodeWithInn, "КПП");
                if (innValue != "")
                    baseHeader.fillOrgSvedINNKPPNode(contragentNode, innValue, kppValue);

            }
        }

        /// <summary>
        /// Removes buyer names from the requirement node: the НаимОрг attribute of every
        /// СвПокуп/СведЮЛ and the first ФИО child of every СвПокуп/СведИП. An exception on one node
        /// is ignored and the loop goes on to the next.
        /// </summary>
        protected override void fixTrebNode(XmlNode node) {
            base.fixTrebNode(node);

            RennefenLogger.infoDevMode("Правим тэг " + node.Name);


            string nameConst = "НаимОрг";
            XmlNodeList nodes = node.SelectNodes("./СвПокуп/СведЮЛ");
            foreach (XmlNode tmpNode in nodes) {
                try {
                    RennefenLogger.infoDevMode("Убираем " + nameConst + " " + XmlUtil.getAttrValue(tmpNode, nameConst));
                    tmpNode.Attributes.RemoveNamedItem(nameConst);
                } catch { }
            }

            nodes = node.SelectNodes("./СвПокуп/СведИП");
            nameConst = "ФИО";
            foreach (XmlNode tmpNode in nodes) {
                try {
                    XmlNode subNode = XmlUtil.getFirstSubnodeByTag(tmpNode, nameConst);
                    if (subNode != null) {
                        RennefenLogger.infoDevMode("Убираем " + nameConst + " " + subNode.OuterXml);
                        tmpNode.RemoveChild(subNode);
                    }
                } catch { }
            }
        }

        /// <summary>
        /// Counts seller-grid rows whose first two cells are not both empty, skipping the new-row
        /// placeholder. With three rows, one of them blank, the count is 2, so the message is
        /// appended.
        /// </summary>
        protected override void svProdGridExtraCheck(ref string errorMessage) {

            int cnt = 0;
            foreach (DataGridViewRow GridRow in SvProdGrid.Rows) {
                if (GridRow.IsNewRow)
                    continue;
                if (String.IsNullOrEmpty(getCell(GridRow, 0) + getCell(GridRow,1)))
                    continue;
                cnt++;
            }
            if (cnt > 1)
                errorMessage += "В разделе \"Сведения, отсутствующие в книге продаж\" Вы можете указывать не более одного покупателя (таковы требования формата)!" + Environment.NewLine;
        }

        /// <summary>
        /// Builds a preview document under a Файл root. If the checkbox is set, it appends СведРасх
        /// and this form's transport XML. Otherwise it builds НеподтвЗаписи from the stored
        /// requirement: the invoice number and date are copied from the requirement root when not
        /// already set, and the buyer contragents are added. That branch needs TrebXmlLabel to hold
        /// well-formed XML, or LoadXml throws.
        /// </summary>
        protected override XmlDocument generateRowPreviewXml() {
            XmlDocument xmlDoc = new XmlDocument();

            XmlElement tmpNode = XmlUtil.AppendNode(xmlDoc, "Файл");
            if (CorrectionBox.Checked) {
                tmpNode = XmlUtil.AppendNode(tmpNode, CorrectionBox.Checked ? "СведРасх" : "НетКнигаПрод");
                generateXmlForTransport(tmpNode);
            } else {
                tmpNode = XmlUtil.AppendNode(tmpNode, "НеподтвЗаписи");
                //заполнение заглавное
                XmlDocument trxml = new XmlDocument();
                trxml.LoadXml(TrebXmlLabel.getValue());
                XmlUtil.setAttrValueIfNull(tmpNode, "НомСчФПрод", XmlUtil.getAttrValue(trxml.DocumentElement, "НомСчФПрод"));
                XmlUtil.setAttrValueIfNull(tmpNode, "ДатаСчФПрод", XmlUtil.getAttrValue(trxml.DocumentElement, "ДатаСчФПрод"));

                fillContragentSvedOrgNodeInAbsentRecords(tmpNode, trxml);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Codes are split on commas, semicolons and spaces, both in the field and in the
        /// NetVKnigeOperCodes setting. With the setting "01;02" and the input "01, 06", only 06 is
        /// reported and the result is false. If the setting is empty, or the field is empty, every
        /// value passes.
        /// </summary>
        private bool OperCodesPicker_CustomCheck(object sender, out string errorMessage) {
            errorMessage = "";
            bool result = true;
            string[] values = OperCodesPicker.getValue().Split(",; ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] filter = ((GenericArmEngine)CourierEngine.Instance).getSetting("NBO_1160200_502", "NetVKnigeOperCodes").Split(",; ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (filter.Length > 0 && OperCodesPicker.getValue() != "")
                foreach (string item in values) {
                    if (!filter.Contains(item)) {
                        errorMessage += "Код операции " + item + " не используется в этом разделе. ";
                        result = false;
                    }
                }
            return result;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hides the inherited correction-number, date, currency and row-number controls. It adds
        /// the red add-mode warning and a section list with 9, 9.1 and 10, written as the Раздел
        /// attribute, and wires the operation-code check.
        /// </summary>
        private void InitializeComponent() {
            this.TrebWarningLabel = new System.Windows.Forms.Label();
            this.RazdelBox = new Courier.NET.VisualComponents.CourierComboBox();
            this.RazdLabel = new System.Windows.Forms.Label();
            this.KnigaRowPanel.SuspendLayout();
            this.CorrectionPanel.SuspendLayout();
            this.CorrStrPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            this.currencyRP.Enabled = false;
            this.currencyRP.Visible = false;

            this.KnigaRowPanel.Controls.Add(this.RazdLabel);
            this.KnigaRowPanel.Controls.Add(this.RazdelBox);
            this.KnigaRowPanel.Size = new System.Drawing.Size(1106, 191);
            this.KnigaRowPanel.Controls.SetChildIndex(this.PoyasnTabControl, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.tdNum, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.currencyRP, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.byingSummVal, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.CurrencyLabel, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.INNPosrEdit, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.KPPPosrEdit, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.SumDiffCorrEdit, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.RazdelBox, 0);
            this.KnigaRowPanel.Controls.SetChildIndex(this.RazdLabel, 0);

            this.CurrencyLabel.Visible = false;

            this.PoyasnTabControl.Size = new System.Drawing.Size(538, 172);

            this.CorrectionBox.Location = new System.Drawing.Point(13, 8);
            this.CorrectionBox.Size = new System.Drawing.Size(221, 17);
            this.CorrectionBox.Text = "Подтверждаю наличие строки в Книге";

            this.CorrectionPanel.ExternalXMLField = "НеКнПрСтр";
            this.CorrectionPanel.Size = new System.Drawing.Size(1112, 257);

            this.label3.Visible = false;

            this.courierDatePicker1.Enabled = false;
            this.courierDatePicker1.Visible = false;

            this.corrSFCorrNumber.Enabled = false;
            this.corrSFCorrNumber.Visible = false;

            this.label4.Visible = false;

            this.label2.Visible = false;

            this.mainPanel.Location = new System.Drawing.Point(0, 62);
            this.mainPanel.Size = new System.Drawing.Size(1112, 566);

            this.BrowserTabControl.Size = new System.Drawing.Size(1112, 269);

            this.splitContainer1.Size = new System.Drawing.Size(1112, 530);
            this.splitContainer1.SplitterDistance = 257;

            this.CodeOperLabel.Location = new System.Drawing.Point(248, 3);

            this.OperCodesPicker.Location = new System.Drawing.Point(251, 15);
            this.OperCodesPicker.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.OperCodesPicker_CustomCheck);

            this.corrSFNum.Enabled = false;
            this.corrSFNum.Visible = false;

            this.sfCorrNum.Enabled = false;
            this.sfCorrNum.Visible = false;

            this.corrSFDate.Enabled = false;
            this.corrSFDate.Visible = false;

            this.sfCorrDate.Enabled = false;
            this.sfCorrDate.Visible = false;

            this.strNum.Enabled = false;
            this.strNum.ReadOnly = false;
            this.strNum.Visible = false;

            this.panel4.Controls.Add(this.TrebWarningLabel);
            this.panel4.Controls.SetChildIndex(this.CorrectionBox, 0);
            this.panel4.Controls.SetChildIndex(this.TrebXmlLabel, 0);
            this.panel4.Controls.SetChildIndex(this.strNum, 0);
            this.panel4.Controls.SetChildIndex(this.KnigaXmlLabel, 0);
            this.panel4.Controls.SetChildIndex(this.TrebWarningLabel, 0);

            this.TrebWarningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TrebWarningLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TrebWarningLabel.ForeColor = System.Drawing.Color.Red;
            this.TrebWarningLabel.Location = new System.Drawing.Point(0, 0);
            this.TrebWarningLabel.Name = "TrebWarningLabel";
            this.TrebWarningLabel.Size = new System.Drawing.Size(1112, 36);
            this.TrebWarningLabel.TabIndex = 5;
            this.TrebWarningLabel.Text = "Внимание! При добавлении новой строки Вы заполняете данные из пришедшего в неформализованном виде ТРЕБОВАНИЯ. Далее, в режиме редактирования, Вы будете вносить данные ПОЯСНЕНИЯ.";
            this.TrebWarningLabel.Visible = false;

            this.RazdelBox.BackColor = System.Drawing.Color.AntiqueWhite;
            this.RazdelBox.CheckPattern = null;
            this.RazdelBox.Description = "Раздел";
            this.RazdelBox.DontCheckEmpty = false;
            this.RazdelBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RazdelBox.ExternalXMLField = "Раздел";
            this.RazdelBox.ExternalXMLWriteEmpty = false;
            this.RazdelBox.form = null;
            this.RazdelBox.FormattingEnabled = true;
            this.RazdelBox.IsDocHeader = false;
            this.RazdelBox.IsExternalXMLAttr = true;
            this.RazdelBox.Items.AddRange(new object[] {
            "9",
            "9.1",
            "10"});
            this.RazdelBox.ItemTextFormat = null;
            this.RazdelBox.Location = new System.Drawing.Point(560, 78);
            this.RazdelBox.Name = "RazdelBox";
            this.RazdelBox.Reference = null;
            this.RazdelBox.Required = false;
            this.RazdelBox.ShowItemsToolTip = false;
            this.RazdelBox.Size = new System.Drawing.Size(121, 21);
            this.RazdelBox.TabIndex = 30;
            this.RazdelBox.ToolTipText = null;
            this.RazdelBox.XmlTagName = "Razdel";

            this.RazdLabel.AutoSize = true;
            this.RazdLabel.Location = new System.Drawing.Point(557, 62);
            this.RazdLabel.Name = "RazdLabel";
            this.RazdLabel.Size = new System.Drawing.Size(44, 13);
            this.RazdLabel.TabIndex = 31;
            this.RazdLabel.Text = "Раздел";

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1112, 675);
            this.Name = "ucNetVKnige";
            this.Text = "Сведения, отсутствующие в книге продаж";
            this.KnigaRowPanel.ResumeLayout(false);
            this.KnigaRowPanel.PerformLayout();
            this.CorrectionPanel.ResumeLayout(false);
            this.CorrStrPanel.ResumeLayout(false);
            this.CorrStrPanel.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
