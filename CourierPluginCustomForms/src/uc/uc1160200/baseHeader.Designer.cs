using Courier.NET.VisualComponents;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace CourierPluginCustomForms.uc.uc1160200
{
    [Courier.NET.engine.CourierDocForm]
    public class baseHeader : Courier.NET.VisualComponents.GridRowSubForm
    {
        protected string outputTrebNodeName = "";
        protected string knigaRowTemplate;
        protected object styleSheet = null;
        protected CourierLabel KnigaXmlLabel;
        public CourierCheckBox CorrectionBox;
        public CourierGroupBox CorrectionPanel;
        protected CourierPanel CorrStrPanel;
        protected Label label3;
        protected CourierDatePicker courierDatePicker1;
        protected CourierTextBox corrSFCorrNumber;
        protected Label label1;
        protected Label label4;
        protected Label label2;
        protected CourierPanel mainPanel;
        private System.ComponentModel.IContainer components = null;
        private string prevXml = "";
        private System.Windows.Forms.Timer timer1;
        private WebBrowser poyasnBrowser;
        private TabPage tabPage1;
        private TabPage tabPage2;
        public TabControl BrowserTabControl;
        public SplitContainer splitContainer1;
        private TabPage tabPage3;
        private WebBrowser trebBrowser;
        private WebBrowser knigaBrowser;
        public Label CodeOperLabel;
        public ReferenceMultiPicker OperCodesPicker;
        public CourierLabeledEdit corrSFNum;
        public CourierLabeledEdit sfNum;
        public CourierDatePicker sfDate;
        public CourierTextBox sfCorrNum;
        public CourierDatePicker corrSFDate;
        public CourierDatePicker sfCorrDate;
        public CourierLabeledEdit strNum;
        public CourierLabel TrebXmlLabel;
        /// <summary>Форма, строку которой правит редактор (его владелец, Form1160200).</summary>
        protected Form ParentEditForm { get { return Owner; } }
        public baseHeader()
        {
            DocType = "BaseHeaderSubEdit";
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
                return;
            InitializeComponent();
            this.toolBar.Visible = false;
        }
        public override System.Xml.XmlNode generateXmlForTransport(System.Xml.XmlNode parent)
        {
            mainPanel.ExternalXMLField = CorrectionBox.Checked ? "РасхСтр" : "СоотвСтр";
            var node = generateXmlForTransportBase(parent);
            afterGenerate(node);
            return node;
        }
        protected System.Xml.XmlNode generateXmlForTransportBase(System.Xml.XmlNode parent)
        {
            return base.generateXmlForTransport(parent);
        }
        protected virtual void afterGenerate(System.Xml.XmlNode node)
        {
            removeChildAfter(node, "СпрКодОш");
            removeChildAfter(node, "ПериодЗап");
        }

        protected virtual void removeChildAfter(System.Xml.XmlNode node, string a)
        {
            for (var nodes = node.OwnerDocument.GetElementsByTagName(a); nodes.Count > 0; nodes = node.OwnerDocument.GetElementsByTagName(a))
            {
                nodes[0].ParentNode.RemoveChild(nodes[0]);
            }
        }



        public override void loadFromXML(System.Xml.XmlNode docNode)
        {
            base.loadFromXML(docNode);
            setTextInBrowser();
        }

        public override void loadFromXMLNoGUI(System.Xml.XmlNode docNode)
        {
            init(Courier.NET.engine.CourierEngine.Instance);
            CorrectionBox.Checked = false;
            base.loadFromXML(docNode);
        }


        private void setTextInBrowser()
        {
            if (EditMode == FormEditMode.Edititng)
                return;
            var trebXsltName = getKnigaTemplate();
            var saxonExists = System.IO.File.Exists(trebXsltName + ".saxon");
            var exists = System.IO.File.Exists(trebXsltName);
            if (saxonExists || exists)
            {
                var xsl = System.IO.File.ReadAllBytes(trebXsltName + (saxonExists ? ".saxon" : ""));
                showInBrowser(TrebXmlLabel.getValue(), "treb.htm", trebBrowser, saxonExists, xsl);
                showInBrowser(KnigaXmlLabel.getValue(), "kniga.htm", knigaBrowser, saxonExists, xsl);
            }
            else
            {
                if (String.IsNullOrEmpty(TrebXmlLabel.Text))
                {
                    trebBrowser.DocumentText = "<html>Нет информации для отображения</html>";
                }
                else
                {
                    System.IO.File.WriteAllText(MelveLin.engine.GenericArmEngine.TempPath + "/treb.xml", TrebXmlLabel.Text);
                    trebBrowser.Navigate("file://" + MelveLin.engine.GenericArmEngine.TempPath + "/treb.xml");
                }
                if (String.IsNullOrEmpty(KnigaXmlLabel.Text))
                {
                    knigaBrowser.DocumentText = "<html>Нет информации для отображения</html>";
                }
                else
                {
                    System.IO.File.WriteAllText(MelveLin.engine.GenericArmEngine.TempPath + "/kniga.xml", KnigaXmlLabel.Text);
                    knigaBrowser.Navigate("file://" + MelveLin.engine.GenericArmEngine.TempPath + "/kniga.xml");
                }
            }

            showPoyasn();
        }

        private static void showInBrowser(string xml, string htmlname, WebBrowser browser, bool saxonExists, byte[] xsl)
        {
            if (!String.IsNullOrEmpty(xml))
            {
                byte[] xmlBytes = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + xml);
                byte[] output;
                if (MelveLin.engine.GenericArmEngine.devMode)
                    System.IO.File.WriteAllBytes(MelveLin.engine.GenericArmEngine.TempPath + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileNameWithoutExtension(htmlname) + ".xml", xmlBytes);
                output = saxonExists ? MelveLin.util.XsltUtils.transformCompiled(xmlBytes, xsl) : MelveLin.util.XsltUtils.transform(xmlBytes, xsl);
                System.IO.File.WriteAllBytes(MelveLin.engine.GenericArmEngine.TempPath + System.IO.Path.DirectorySeparatorChar + htmlname, output);

                browser.Navigate("file://" + MelveLin.engine.GenericArmEngine.TempPath + "/" + htmlname);
            }
            else
            {
                browser.DocumentText = "<html>Нет информации для отображения</html>";
            }
        }

        private void CorrectionBox_CheckedChanged(object sender, EventArgs e)
        {
            CorrectionPanel.Enabled = CorrectionBox.Checked;
        }

        private void ShowTrebBtn_Click(object sender, System.EventArgs e)
        {
            Courier.NET.GUI.CourierGUI.Instance.showMessage(TrebXmlLabel.getValue());
        }

        private void ShowBookBtn_Click(object sender, System.EventArgs e)
        {
            Courier.NET.GUI.CourierGUI.Instance.showMessage(KnigaXmlLabel.getValue());
        }
        private System.Xml.XmlNode KnigaXmlLabel_GenerateExternalXml(object sender, System.Xml.XmlNode parent)
        {
            return parent;
        }

        protected virtual System.Xml.XmlNode TrebXmlLabel_GenerateExternalXml(object sender, System.Xml.XmlNode parent)
        {
            var trebXml = new System.Xml.XmlDocument();
            trebXml.LoadXml(TrebXmlLabel.getValue());

            var nodeName = trebXml.DocumentElement.Name;

            var cor = parent;
            if (CorrectionBox.Checked)
            {
                cor = MelveLin.util.XmlUtil.AppendNode(parent, "Расхожд");
                MelveLin.util.XmlUtil.setAttrValue(cor, "ТипИнф", "1");
            }
            outputTrebNodeName = CorrectionPanel.ExternalXMLField;
            var output = MelveLin.util.XmlUtil.CopyNode(trebXml.DocumentElement, outputTrebNodeName, cor);
            fixTrebNode(output);
            return output;
        }

        protected virtual void fixTrebNode(XmlNode node)
        {
            MelveLin.util.XmlUtil.removeAttr(node, "НомерПор");
            MelveLin.util.XmlUtil.removeAttr(node, "СумНДСВыч");
            MelveLin.util.XmlUtil.removeAttr(node, "НомерПор");
            MelveLin.util.XmlUtil.removeAttr(node, "НомерПор");
            MelveLin.util.XmlUtil.removeAttr(node, "НомерПор");
        }

        private System.Xml.XmlNode CorrectionBox_GenerateExternalXml(object sender, System.Xml.XmlNode parent)
        {
            return parent;
        }

        protected System.Xml.XmlNode fillOrgSvedNode(System.Xml.XmlNode parent, string tagName, string inn, string kpp)
        {
            if (String.IsNullOrEmpty(inn) && String.IsNullOrEmpty(kpp))
            {
                return parent;
            }

            System.Xml.XmlElement node = MelveLin.util.XmlUtil.AppendNode(parent, tagName);
            fillOrgSvedINNKPPNode(node, inn, kpp);

            return node;
        }

        protected string getCell(DataGridViewRow row, int n)
        {
            if (n >= row.Cells.Count)
            {
                return "";
            }

            var value = row.Cells[n].Value;
            if (value == null)
            {
                return "";
            }

            return value.ToString().Trim();
        }

        protected static XmlNode fillOrgSvedINNKPPNode(System.Xml.XmlNode parentNode, string inn, string kpp)
        {
            bool strahIP = inn.Length == 12 && kpp.Length == 0;

            System.Xml.XmlNode sveduludlNode;
            if (strahIP)
            {
                sveduludlNode = MelveLin.util.XmlUtil.AppendNode(parentNode, "СведИП");
                MelveLin.util.XmlUtil.setAttrValue(sveduludlNode, "ИННФЛ", inn);
            }
            else
            {
                sveduludlNode = MelveLin.util.XmlUtil.AppendNode(parentNode, "СведЮЛ");
                if (inn != "")
                    MelveLin.util.XmlUtil.setAttrValue(sveduludlNode, "ИННЮЛ", inn);
                if (kpp != "")
                    MelveLin.util.XmlUtil.setAttrValue(sveduludlNode, "КПП", kpp);
            }

            return sveduludlNode;
        }

        protected virtual System.Xml.XmlNode CorrectionPanel_GenerateExternalXml(object sender, System.Xml.XmlNode parent)
        {
            System.Xml.XmlNode newParent = MelveLin.util.XmlUtil.AppendNode(parent, "Пояснен");
            MelveLin.util.XmlUtil.setAttrValue(newParent, "ТипИнф", "2");
            return (sender as CourierGroupBox).writeToExternalXML1(newParent);
        }

        private XmlNode OperCodesPicker_GenerateExternalXml(object sender, XmlNode parent)
        {
            var cp = sender as ReferenceMultiPicker;
            var value = cp.getValue().Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var s in value)
            {
                var n = MelveLin.util.XmlUtil.AppendNode(parent, cp.ExternalXMLField, s);
            }

            return parent;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            showPoyasn();
        }

        private object sheet = null;
        private void showPoyasn()
        {
            timer1.Enabled = false;
            var xsltName = getXsltFileName();
            var saxonName = xsltName + ".saxon";
            var saxonExists = System.IO.File.Exists(saxonName);
            var xsltExists = System.IO.File.Exists(xsltName);

            if (!saxonExists && !xsltExists)
            {
                MelveLin.util.ComitaLogger.warn("Не найдены шаблоны " + xsltName + " или " + saxonName);
                return;
            }
            try
            {
                var xml = generateRowPreviewXml();
                var curXml = xml.OuterXml;
                if (curXml != prevXml)
                {
                    if (saxonExists && sheet == null)
                    {
                        var saxonXSLSheet = System.IO.File.ReadAllBytes(saxonName);
                        sheet = MelveLin.util.XsltUtils.loadPreparedSheetDummy(saxonXSLSheet);
                    }
                    var xmlBytes = MelveLin.util.XmlUtil.getXmlByteArray(xml, null, false, " ");
                    if (MelveLin.engine.GenericArmEngine.devMode) System.IO.File.WriteAllBytes(MelveLin.engine.GenericArmEngine.TempPath + "/poyasn.xml", xmlBytes);

                    var outBytes = sheet != null ? MelveLin.util.XsltUtils.transformCompiledDummy(xmlBytes, sheet) :
                                   MelveLin.util.XsltUtils.transform(xmlBytes, System.IO.File.ReadAllBytes(xsltName));
                    System.IO.File.WriteAllBytes(MelveLin.engine.GenericArmEngine.TempPath + "/poyasn.htm", outBytes);
                    poyasnBrowser.Navigate("file:///" + MelveLin.engine.GenericArmEngine.TempPath + "/poyasn.htm");
                    prevXml = curXml;
                }
            }
            catch (Exception ex) { MelveLin.util.ComitaLogger.warn("Ошибка отображения на лету: " + ex.Message); }
            timer1.Enabled = true;
        }

        private string getKnigaTemplate()
        {
            string file_name = "xml/" + knigaRowTemplate;
            string ver = "5.05";
            try
            {
                ver = (Owner as Form1160200).DocVersion;
            }
            catch
            {
            }
            if (ver.CompareTo("5.02") >= 0)
                file_name = file_name.Replace("5.04", "5.05");
            MelveLin.util.ComitaLogger.infoDevMode("Шаблон просмотра книг и требований: " + file_name);
            return file_name;
        }

        private string getXsltFileName()
        {
            var ver = "5.02";
            try
            {
                ver = (Owner as Form1160200).DocVersion;
            }
            catch
            {
            }
            var xsltName = "xml/" + knigaRowTemplate;
            xsltName = xsltName.Replace("1151001", "1160200").Replace("5.04", ver);
            MelveLin.util.ComitaLogger.infoDevMode("Наименование шаблона предпросмотра: " + xsltName);
            return xsltName;
        }

        protected virtual XmlDocument generateRowPreviewXml()
        {
            var xml = new XmlDocument();
            XmlElement n = MelveLin.util.XmlUtil.AppendNode(xml, "Файл");
            n = MelveLin.util.XmlUtil.AppendNode(n, CorrectionBox.Checked ? "СведРасх" : "СведСоотв");
            generateXmlForTransport(n);
            return xml;
        }



        private void baseHeader_FormClosed(object sender, FormClosedEventArgs e)
        {
            timer1.Enabled = false;
        }
        protected Button CollapsePanelBtn;


        private void button1_Click(object sender, EventArgs e)
        {
            splitContainer1.Panel1Collapsed = !splitContainer1.Panel1Collapsed;
            CollapsePanelBtn.Text = splitContainer1.Panel1Collapsed ? "Показать верхнюю панель" : "Развернуть нижнюю панель";
        }
        protected Panel panel4;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.CorrectionPanel = new Courier.NET.VisualComponents.CourierGroupBox();
            this.CorrStrPanel = new Courier.NET.VisualComponents.CourierPanel();
            this.CodeOperLabel = new System.Windows.Forms.Label();
            this.OperCodesPicker = new Courier.NET.VisualComponents.ReferenceMultiPicker();
            this.corrSFNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label3 = new System.Windows.Forms.Label();
            this.sfNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.sfDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.corrSFCorrNumber = new Courier.NET.VisualComponents.CourierTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.sfCorrNum = new Courier.NET.VisualComponents.CourierTextBox();
            this.corrSFDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.sfCorrDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.BrowserTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.poyasnBrowser = new System.Windows.Forms.WebBrowser();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.trebBrowser = new System.Windows.Forms.WebBrowser();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.knigaBrowser = new System.Windows.Forms.WebBrowser();
            this.panel4 = new System.Windows.Forms.Panel();
            this.KnigaXmlLabel = new Courier.NET.VisualComponents.CourierLabel();
            this.strNum = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.TrebXmlLabel = new Courier.NET.VisualComponents.CourierLabel();
            this.CorrectionBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.mainPanel = new Courier.NET.VisualComponents.CourierPanel();
            this.CollapsePanelBtn = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.CorrectionPanel.SuspendLayout();
            this.CorrStrPanel.SuspendLayout();
            this.BrowserTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.cancelButton.UseCompatibleTextRendering = true;
            // 
            // okButton
            // 
            this.okButton.ForeColor = System.Drawing.Color.FromArgb(0, 0, 1);
            this.okButton.UseCompatibleTextRendering = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            this.panel1.Controls.Add(this.CollapsePanelBtn);
            this.panel1.Location = new System.Drawing.Point(0, 554);
            this.panel1.Size = new System.Drawing.Size(1076, 47);
            this.panel1.Controls.SetChildIndex(this.F12HintLabel, 0);
            this.panel1.Controls.SetChildIndex(this.CollapsePanelBtn, 0);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.splitContainer1);
            this.mainPanel.Controls.Add(this.panel4);
            this.mainPanel.Description = null;
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.ExternalXMLField = null;
            this.mainPanel.Location = new System.Drawing.Point(0, 62);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(1076, 492);
            this.mainPanel.TabIndex = 17;
            this.mainPanel.ToolTipText = null;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 36);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.CorrectionPanel);
            this.splitContainer1.Panel1MinSize = 200;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.BrowserTabControl);
            this.splitContainer1.Size = new System.Drawing.Size(1076, 456);
            this.splitContainer1.SplitterDistance = 300;
            this.splitContainer1.TabIndex = 22;
            // 
            // CorrectionPanel
            // 
            this.CorrectionPanel.Controls.Add(this.CorrStrPanel);
            this.CorrectionPanel.Description = null;
            this.CorrectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CorrectionPanel.Enabled = false;
            this.CorrectionPanel.ExternalXMLField = "Пояснен";
            this.CorrectionPanel.Location = new System.Drawing.Point(0, 0);
            this.CorrectionPanel.Name = "CorrectionPanel";
            this.CorrectionPanel.Size = new System.Drawing.Size(1076, 300);
            this.CorrectionPanel.TabIndex = 19;
            this.CorrectionPanel.TabStop = false;
            this.CorrectionPanel.Text = "Пояснения по расхождению";
            this.CorrectionPanel.ToolTipText = null;
            this.CorrectionPanel.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGroupBox.GenerateXMLEventHandler(this.CorrectionPanel_GenerateExternalXml);
            // 
            // CorrStrPanel
            // 
            this.CorrStrPanel.Controls.Add(this.CodeOperLabel);
            this.CorrStrPanel.Controls.Add(this.OperCodesPicker);
            this.CorrStrPanel.Controls.Add(this.corrSFNum);
            this.CorrStrPanel.Controls.Add(this.label3);
            this.CorrStrPanel.Controls.Add(this.sfNum);
            this.CorrStrPanel.Controls.Add(this.courierDatePicker1);
            this.CorrStrPanel.Controls.Add(this.sfDate);
            this.CorrStrPanel.Controls.Add(this.corrSFCorrNumber);
            this.CorrStrPanel.Controls.Add(this.label1);
            this.CorrStrPanel.Controls.Add(this.label4);
            this.CorrStrPanel.Controls.Add(this.sfCorrNum);
            this.CorrStrPanel.Controls.Add(this.corrSFDate);
            this.CorrStrPanel.Controls.Add(this.sfCorrDate);
            this.CorrStrPanel.Controls.Add(this.label2);
            this.CorrStrPanel.Description = null;
            this.CorrStrPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.CorrStrPanel.ExternalXMLField = null;
            this.CorrStrPanel.Location = new System.Drawing.Point(3, 16);
            this.CorrStrPanel.Name = "CorrStrPanel";
            this.CorrStrPanel.Size = new System.Drawing.Size(1070, 47);
            this.CorrStrPanel.TabIndex = 15;
            this.CorrStrPanel.ToolTipText = null;
            // 
            // CodeOperLabel
            // 
            this.CodeOperLabel.AutoSize = true;
            this.CodeOperLabel.Location = new System.Drawing.Point(868, 3);
            this.CodeOperLabel.Name = "CodeOperLabel";
            this.CodeOperLabel.Size = new System.Drawing.Size(118, 13);
            this.CodeOperLabel.TabIndex = 14;
            this.CodeOperLabel.Text = "Коды видов операций";
            // 
            // OperCodesPicker
            // 
            this.OperCodesPicker.CheckPattern = null;
            this.OperCodesPicker.Description = "Коды видов операций";
            this.OperCodesPicker.DontCheckEmpty = false;
            this.OperCodesPicker.ExternalXMLField = "КодВидОпер";
            this.OperCodesPicker.ExternalXMLWriteEmpty = false;
            this.OperCodesPicker.form = null;
            this.OperCodesPicker.IsDocHeader = false;
            this.OperCodesPicker.IsExternalXMLAttr = false;
            this.OperCodesPicker.Location = new System.Drawing.Point(868, 14);
            this.OperCodesPicker.Name = "OperCodesPicker";
            this.OperCodesPicker.ReferenceCategory = "КодВидОперСФ";
            this.OperCodesPicker.Required = false;
            this.OperCodesPicker.SelectCriteria = null;
            this.OperCodesPicker.Size = new System.Drawing.Size(174, 26);
            this.OperCodesPicker.TabIndex = 13;
            this.OperCodesPicker.ToolTipText = null;
            this.OperCodesPicker.XmlTagName = "OperCodes";
            this.OperCodesPicker.GenerateExternalXml += new Courier.NET.VisualComponents.ReferenceMultiPicker.GenerateXMLEventHandler(this.OperCodesPicker_GenerateExternalXml);
            // 
            // corrSFNum
            // 
            this.corrSFNum.CheckPattern = null;
            this.corrSFNum.Description = null;
            this.corrSFNum.DontCheckEmpty = false;
            this.corrSFNum.ExternalXMLField = "НомКСчФПрод";
            this.corrSFNum.ExternalXMLWriteEmpty = false;
            this.corrSFNum.form = null;
            this.corrSFNum.IsDocHeader = false;
            this.corrSFNum.IsExternalXMLAttr = true;
            this.corrSFNum.LabelColor = System.Drawing.SystemColors.WindowText;
            this.corrSFNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.corrSFNum.LabelText = "Номер корр. С/Ф";
            this.corrSFNum.Location = new System.Drawing.Point(416, 3);
            this.corrSFNum.MaxTextLength = 1000;
            this.corrSFNum.Name = "corrSFNum";
            this.corrSFNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.corrSFNum.ReadOnly = false;
            this.corrSFNum.Required = false;
            this.corrSFNum.Size = new System.Drawing.Size(127, 34);
            this.corrSFNum.TabIndex = 7;
            this.corrSFNum.ToolTipText = null;
            this.corrSFNum.TrimTextValue = false;
            this.corrSFNum.XmlTagName = "corrSFNum";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(660, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(202, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Номер и дата исправления Корр. С/Ф";
            // 
            // sfNum
            // 
            this.sfNum.CheckPattern = null;
            this.sfNum.Description = null;
            this.sfNum.DontCheckEmpty = false;
            this.sfNum.ExternalXMLField = "НомСчФПрод";
            this.sfNum.ExternalXMLWriteEmpty = false;
            this.sfNum.form = null;
            this.sfNum.IsDocHeader = false;
            this.sfNum.IsExternalXMLAttr = true;
            this.sfNum.LabelColor = System.Drawing.SystemColors.WindowText;
            this.sfNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.sfNum.LabelText = "Номер С/Ф";
            this.sfNum.Location = new System.Drawing.Point(3, 3);
            this.sfNum.MaxTextLength = 1000;
            this.sfNum.Name = "sfNum";
            this.sfNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Vertical;
            this.sfNum.ReadOnly = false;
            this.sfNum.Required = false;
            this.sfNum.Size = new System.Drawing.Size(123, 34);
            this.sfNum.TabIndex = 1;
            this.sfNum.ToolTipText = null;
            this.sfNum.TrimTextValue = false;
            this.sfNum.XmlTagName = "sfNum";
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.AntiqueWhite;
            this.courierDatePicker1.Checked = false;
            this.courierDatePicker1.CheckPattern = null;
            this.courierDatePicker1.Description = null;
            this.courierDatePicker1.DontCheckEmpty = false;
            this.courierDatePicker1.ExternalXMLDateFormat = null;
            this.courierDatePicker1.ExternalXMLField = "ДатаИспрКСчФ";
            this.courierDatePicker1.ExternalXMLWriteEmpty = false;
            this.courierDatePicker1.form = null;
            this.courierDatePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.courierDatePicker1.IsDocHeader = false;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(719, 17);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = false;
            this.courierDatePicker1.ShowCheckBox = true;
            this.courierDatePicker1.Size = new System.Drawing.Size(108, 20);
            this.courierDatePicker1.TabIndex = 11;
            this.courierDatePicker1.TitleLabel = null;
            this.courierDatePicker1.ToolTipText = null;
            this.courierDatePicker1.XmlTagName = "CorrSfCorrDate";
            // 
            // sfDate
            // 
            this.sfDate.BackColor = System.Drawing.Color.AntiqueWhite;
            this.sfDate.Checked = false;
            this.sfDate.CheckPattern = null;
            this.sfDate.Description = null;
            this.sfDate.DontCheckEmpty = false;
            this.sfDate.ExternalXMLDateFormat = null;
            this.sfDate.ExternalXMLField = "ДатаСчФПрод";
            this.sfDate.ExternalXMLWriteEmpty = false;
            this.sfDate.form = null;
            this.sfDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.sfDate.IsDocHeader = false;
            this.sfDate.IsExternalXMLAttr = true;
            this.sfDate.Location = new System.Drawing.Point(132, 17);
            this.sfDate.Name = "sfDate";
            this.sfDate.Required = false;
            this.sfDate.ShowCheckBox = true;
            this.sfDate.Size = new System.Drawing.Size(108, 20);
            this.sfDate.TabIndex = 2;
            this.sfDate.TitleLabel = null;
            this.sfDate.ToolTipText = null;
            this.sfDate.XmlTagName = "sfDate";
            // 
            // corrSFCorrNumber
            // 
            this.corrSFCorrNumber.BackColor = System.Drawing.Color.AntiqueWhite;
            this.corrSFCorrNumber.CheckPattern = null;
            this.corrSFCorrNumber.DefaultProperty = null;
            this.corrSFCorrNumber.Description = null;
            this.corrSFCorrNumber.DontCheckEmpty = false;
            this.corrSFCorrNumber.ExternalXMLField = "НомИспрКСчФ";
            this.corrSFCorrNumber.ExternalXMLWriteEmpty = false;
            this.corrSFCorrNumber.ForeColor = System.Drawing.Color.Black;
            this.corrSFCorrNumber.form = null;
            this.corrSFCorrNumber.IsDocHeader = false;
            this.corrSFCorrNumber.IsExternalXMLAttr = true;
            this.corrSFCorrNumber.Location = new System.Drawing.Point(663, 17);
            this.corrSFCorrNumber.MaxLength = 3;
            this.corrSFCorrNumber.Name = "corrSFCorrNumber";
            this.corrSFCorrNumber.Required = false;
            this.corrSFCorrNumber.Size = new System.Drawing.Size(50, 20);
            this.corrSFCorrNumber.TabIndex = 10;
            this.corrSFCorrNumber.ToolTipText = null;
            this.corrSFCorrNumber.TrimTextValue = false;
            this.corrSFCorrNumber.XmlTagName = "corrSFCorrNumber";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(132, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(59, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Дата С/Ф";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(549, 1);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Дата";
            // 
            // sfCorrNum
            // 
            this.sfCorrNum.BackColor = System.Drawing.Color.AntiqueWhite;
            this.sfCorrNum.CheckPattern = null;
            this.sfCorrNum.DefaultProperty = null;
            this.sfCorrNum.Description = null;
            this.sfCorrNum.DontCheckEmpty = false;
            this.sfCorrNum.ExternalXMLField = "НомИспрСчФ";
            this.sfCorrNum.ExternalXMLWriteEmpty = false;
            this.sfCorrNum.ForeColor = System.Drawing.Color.Black;
            this.sfCorrNum.form = null;
            this.sfCorrNum.IsDocHeader = false;
            this.sfCorrNum.IsExternalXMLAttr = true;
            this.sfCorrNum.Location = new System.Drawing.Point(246, 17);
            this.sfCorrNum.MaxLength = 3;
            this.sfCorrNum.Name = "sfCorrNum";
            this.sfCorrNum.Required = false;
            this.sfCorrNum.Size = new System.Drawing.Size(50, 20);
            this.sfCorrNum.TabIndex = 4;
            this.sfCorrNum.ToolTipText = null;
            this.sfCorrNum.TrimTextValue = false;
            this.sfCorrNum.XmlTagName = "sfCorrNum_НомИспрСчФ";
            // 
            // corrSFDate
            // 
            this.corrSFDate.BackColor = System.Drawing.Color.AntiqueWhite;
            this.corrSFDate.Checked = false;
            this.corrSFDate.CheckPattern = null;
            this.corrSFDate.Description = null;
            this.corrSFDate.DontCheckEmpty = false;
            this.corrSFDate.ExternalXMLDateFormat = null;
            this.corrSFDate.ExternalXMLField = "ДатаКСчФПрод";
            this.corrSFDate.ExternalXMLWriteEmpty = false;
            this.corrSFDate.form = null;
            this.corrSFDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.corrSFDate.IsDocHeader = false;
            this.corrSFDate.IsExternalXMLAttr = true;
            this.corrSFDate.Location = new System.Drawing.Point(549, 17);
            this.corrSFDate.Name = "corrSFDate";
            this.corrSFDate.Required = false;
            this.corrSFDate.ShowCheckBox = true;
            this.corrSFDate.Size = new System.Drawing.Size(108, 20);
            this.corrSFDate.TabIndex = 8;
            this.corrSFDate.TitleLabel = null;
            this.corrSFDate.ToolTipText = null;
            this.corrSFDate.XmlTagName = "corrSFDate";
            // 
            // sfCorrDate
            // 
            this.sfCorrDate.BackColor = System.Drawing.Color.AntiqueWhite;
            this.sfCorrDate.Checked = false;
            this.sfCorrDate.CheckPattern = null;
            this.sfCorrDate.Description = null;
            this.sfCorrDate.DontCheckEmpty = false;
            this.sfCorrDate.ExternalXMLDateFormat = null;
            this.sfCorrDate.ExternalXMLField = "ДатаИспрСчФ";
            this.sfCorrDate.ExternalXMLWriteEmpty = false;
            this.sfCorrDate.form = null;
            this.sfCorrDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.sfCorrDate.IsDocHeader = false;
            this.sfCorrDate.IsExternalXMLAttr = true;
            this.sfCorrDate.Location = new System.Drawing.Point(302, 17);
            this.sfCorrDate.Name = "sfCorrDate";
            this.sfCorrDate.Required = false;
            this.sfCorrDate.ShowCheckBox = true;
            this.sfCorrDate.Size = new System.Drawing.Size(108, 20);
            this.sfCorrDate.TabIndex = 5;
            this.sfCorrDate.TitleLabel = null;
            this.sfCorrDate.ToolTipText = null;
            this.sfCorrDate.XmlTagName = "sfCorrDate";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(243, 1);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(150, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "Номер и дата исправл. С/Ф";
            // 
            // BrowserTabControl
            // 
            this.BrowserTabControl.Controls.Add(this.tabPage1);
            this.BrowserTabControl.Controls.Add(this.tabPage3);
            this.BrowserTabControl.Controls.Add(this.tabPage2);
            this.BrowserTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BrowserTabControl.Location = new System.Drawing.Point(0, 0);
            this.BrowserTabControl.Name = "BrowserTabControl";
            this.BrowserTabControl.SelectedIndex = 0;
            this.BrowserTabControl.Size = new System.Drawing.Size(1076, 152);
            this.BrowserTabControl.TabIndex = 22;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.poyasnBrowser);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(1068, 126);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Пояснение";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // poyasnBrowser
            // 
            this.poyasnBrowser.AllowWebBrowserDrop = false;
            this.poyasnBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.poyasnBrowser.IsWebBrowserContextMenuEnabled = false;
            this.poyasnBrowser.Location = new System.Drawing.Point(3, 3);
            this.poyasnBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.poyasnBrowser.Name = "poyasnBrowser";
            this.poyasnBrowser.ScriptErrorsSuppressed = true;
            this.poyasnBrowser.Size = new System.Drawing.Size(1062, 120);
            this.poyasnBrowser.TabIndex = 0;
            this.poyasnBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.trebBrowser);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(1068, 126);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Требование";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // trebBrowser
            // 
            this.trebBrowser.AllowWebBrowserDrop = false;
            this.trebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trebBrowser.IsWebBrowserContextMenuEnabled = false;
            this.trebBrowser.Location = new System.Drawing.Point(3, 3);
            this.trebBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.trebBrowser.Name = "trebBrowser";
            this.trebBrowser.ScriptErrorsSuppressed = true;
            this.trebBrowser.Size = new System.Drawing.Size(1062, 120);
            this.trebBrowser.TabIndex = 1;
            this.trebBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.knigaBrowser);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(1068, 126);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Исходная книга";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // knigaBrowser
            // 
            this.knigaBrowser.AllowWebBrowserDrop = false;
            this.knigaBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.knigaBrowser.IsWebBrowserContextMenuEnabled = false;
            this.knigaBrowser.Location = new System.Drawing.Point(3, 3);
            this.knigaBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.knigaBrowser.Name = "knigaBrowser";
            this.knigaBrowser.ScriptErrorsSuppressed = true;
            this.knigaBrowser.Size = new System.Drawing.Size(1062, 120);
            this.knigaBrowser.TabIndex = 1;
            this.knigaBrowser.WebBrowserShortcutsEnabled = false;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.KnigaXmlLabel);
            this.panel4.Controls.Add(this.strNum);
            this.panel4.Controls.Add(this.TrebXmlLabel);
            this.panel4.Controls.Add(this.CorrectionBox);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1076, 36);
            this.panel4.TabIndex = 5;
            // 
            // KnigaXmlLabel
            // 
            this.KnigaXmlLabel.AutoSize = true;
            this.KnigaXmlLabel.CheckPattern = null;
            this.KnigaXmlLabel.DefaultProperty = null;
            this.KnigaXmlLabel.Description = null;
            this.KnigaXmlLabel.DontCheckEmpty = false;
            this.KnigaXmlLabel.ExternalXMLField = null;
            this.KnigaXmlLabel.ExternalXMLWriteEmpty = false;
            this.KnigaXmlLabel.form = null;
            this.KnigaXmlLabel.IsDocHeader = false;
            this.KnigaXmlLabel.IsExternalXMLAttr = false;
            this.KnigaXmlLabel.Location = new System.Drawing.Point(434, 8);
            this.KnigaXmlLabel.Name = "KnigaXmlLabel";
            this.KnigaXmlLabel.Required = false;
            this.KnigaXmlLabel.Size = new System.Drawing.Size(76, 13);
            this.KnigaXmlLabel.TabIndex = 4;
            this.KnigaXmlLabel.Text = "XML из книги";
            this.KnigaXmlLabel.ToolTipText = null;
            this.KnigaXmlLabel.TrimTextValue = false;
            this.KnigaXmlLabel.Visible = false;
            this.KnigaXmlLabel.XmlTagName = "KnigaXml";
            this.KnigaXmlLabel.GenerateExternalXml += new Courier.NET.VisualComponents.CourierLabel.GenerateXMLEventHandler(this.KnigaXmlLabel_GenerateExternalXml);
            // 
            // strNum
            // 
            this.strNum.CheckPattern = null;
            this.strNum.Description = null;
            this.strNum.DontCheckEmpty = false;
            this.strNum.ExternalXMLField = "НомерПор";
            this.strNum.ExternalXMLWriteEmpty = false;
            this.strNum.form = null;
            this.strNum.IsDocHeader = false;
            this.strNum.IsExternalXMLAttr = true;
            this.strNum.LabelColor = System.Drawing.SystemColors.WindowText;
            this.strNum.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.strNum.LabelText = "Порядковый номер";
            this.strNum.Location = new System.Drawing.Point(12, 7);
            this.strNum.MaxTextLength = 32767;
            this.strNum.Name = "strNum";
            this.strNum.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.Horizontal;
            this.strNum.ReadOnly = true;
            this.strNum.Required = false;
            this.strNum.Size = new System.Drawing.Size(170, 24);
            this.strNum.TabIndex = 1;
            this.strNum.ToolTipText = null;
            this.strNum.TrimTextValue = false;
            this.strNum.XmlTagName = "strNum";
            // 
            // TrebXmlLabel
            // 
            this.TrebXmlLabel.AutoSize = true;
            this.TrebXmlLabel.CheckPattern = null;
            this.TrebXmlLabel.DefaultProperty = null;
            this.TrebXmlLabel.Description = null;
            this.TrebXmlLabel.DontCheckEmpty = false;
            this.TrebXmlLabel.ExternalXMLField = null;
            this.TrebXmlLabel.ExternalXMLWriteEmpty = false;
            this.TrebXmlLabel.form = null;
            this.TrebXmlLabel.IsDocHeader = false;
            this.TrebXmlLabel.IsExternalXMLAttr = false;
            this.TrebXmlLabel.Location = new System.Drawing.Point(322, 8);
            this.TrebXmlLabel.Name = "TrebXmlLabel";
            this.TrebXmlLabel.Required = false;
            this.TrebXmlLabel.Size = new System.Drawing.Size(106, 13);
            this.TrebXmlLabel.TabIndex = 3;
            this.TrebXmlLabel.Text = "XML из требования";
            this.TrebXmlLabel.ToolTipText = null;
            this.TrebXmlLabel.TrimTextValue = false;
            this.TrebXmlLabel.Visible = false;
            this.TrebXmlLabel.XmlTagName = "TrebXml";
            this.TrebXmlLabel.GenerateExternalXml += new Courier.NET.VisualComponents.CourierLabel.GenerateXMLEventHandler(this.TrebXmlLabel_GenerateExternalXml);
            // 
            // CorrectionBox
            // 
            this.CorrectionBox.AutoSize = true;
            this.CorrectionBox.CheckPattern = null;
            this.CorrectionBox.Description = null;
            this.CorrectionBox.DontCheckEmpty = false;
            this.CorrectionBox.ExternalXMLField = null;
            this.CorrectionBox.ExternalXMLWriteEmpty = false;
            this.CorrectionBox.form = null;
            this.CorrectionBox.IsDocHeader = false;
            this.CorrectionBox.IsExternalXMLAttr = false;
            this.CorrectionBox.Location = new System.Drawing.Point(188, 7);
            this.CorrectionBox.Name = "CorrectionBox";
            this.CorrectionBox.Required = false;
            this.CorrectionBox.Size = new System.Drawing.Size(109, 17);
            this.CorrectionBox.TabIndex = 2;
            this.CorrectionBox.Text = "Дать пояснения";
            this.CorrectionBox.ToolTipText = null;
            this.CorrectionBox.UseVisualStyleBackColor = true;
            this.CorrectionBox.XmlTagName = "MakeCorrection";
            this.CorrectionBox.GenerateExternalXml += new Courier.NET.VisualComponents.CourierCheckBox.GenerateXMLEventHandler(this.CorrectionBox_GenerateExternalXml);
            this.CorrectionBox.CheckedChanged += new System.EventHandler(this.CorrectionBox_CheckedChanged);
            // 
            // timer1
            // 
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // CollapsePanelBtn
            // 
            this.CollapsePanelBtn.Location = new System.Drawing.Point(7, 12);
            this.CollapsePanelBtn.Name = "CollapsePanelBtn";
            this.CollapsePanelBtn.Size = new System.Drawing.Size(175, 23);
            this.CollapsePanelBtn.TabIndex = 3;
            this.CollapsePanelBtn.Text = "Развернуть нижнюю панель";
            this.CollapsePanelBtn.UseVisualStyleBackColor = true;
            this.CollapsePanelBtn.Click += new System.EventHandler(this.button1_Click);
            // 
            // baseHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1076, 601);
            this.Controls.Add(this.mainPanel);
            this.Name = "baseHeader";
            this.Text = "@base";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.baseHeader_FormClosed);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.mainPanel, 0);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.CorrectionPanel.ResumeLayout(false);
            this.CorrStrPanel.ResumeLayout(false);
            this.CorrStrPanel.PerformLayout();
            this.BrowserTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
