/*
 * Shows a modal dialog that collects report parameters described by an XML document and returns
 * them as typed values and as display text. getParameters is the entry point. It sets the engine
 * and resets Parameters, then calls populateForm before ShowDialog, because populateForm reads the
 * tree selections through the engine. populateForm registers each input control in paramCtrls
 * under its parameter name. After OK the same map is walked to read the values back into
 * Parameters and into attributes of the verbose node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using MelveLin.util;
using MelveLin.engine;
using Courier.NET.engine;
using Courier.NET.DB;
using MelveLin.w7;

namespace Courier.NET.GUI
{
    public partial class ReportParamsForm : GlassedPanelsForm, IReportParamsForm
    {
        /// <summary>
        /// Holds a string for each text box, a date with no time for each picker and a bool for
        /// each check box, plus localAbnId and remoteAbnId when an abonent is selected.
        /// </summary>
        public Dictionary<string, object> Parameters { get; set; }
        protected Dictionary<string, string> paramStrValues = new Dictionary<string, string>();

        /// <summary>
        /// Names must be unique across the period pickers and the XML parameters, since
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        protected Dictionary<string, Control> paramCtrls = new Dictionary<string, Control>();

        protected CourierEngine engine;

        /// <summary>
        /// Кусок формы выбора которого мы берем
        /// </summary>
        protected CourierAbonent localAbn;
        /// <summary>
        /// Taken from the remote tree only when the abonent filter is shown; null means all
        /// contragents and adds no remoteAbnId.
        /// </summary>
        protected CourierAbonent remoteAbn; 


        public ReportParamsForm()
        {
            InitializeComponent();
        }

        private void ReportParamsForm_Load(object sender, EventArgs e)
        {

        }

        protected void populateForm(XmlDocument desc)
        {
            // The attribute defaults to "true", so the period pickers appear unless the root
            // element sets AddDataPeriod to some other value; the comparison ignores case.
            bool AddDataPeriod = XmlUtil.getAttrValue(desc.DocumentElement, "AddDataPeriod", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
            if (AddDataPeriod)
            {
                paramCtrls.Add("DateFrom", DateFrom);
                paramCtrls.Add("DateTo", DateTo);
            }
            PeriodGroupBox.Visible = AddDataPeriod;

            bool AddAbnFilter = XmlUtil.getAttrValue(desc.DocumentElement, "AddAbnFilter", "true").Equals("true", StringComparison.OrdinalIgnoreCase);
            AbnGroupBox.Visible = AddAbnFilter;
            if (AddAbnFilter)
            {

                // A null selection shows [Все] in the label and later leaves localAbnId out of
                // Parameters.
                this.localAbn = this.engine.getGUI().LocalOrgTreeView.getSelectedAbonent();
                this.LocalAbnLabel.Text = this.localAbn == null ? "[Все]" : this.localAbn.code + " " + this.localAbn.Name;
                this.remoteAbn = this.engine.getGUI().RemoteOrgTreeView.getSelectedAbonent();
                this.RemoteAbnLabel.Text = this.remoteAbn == null ? "[Все]" : this.remoteAbn.code + " " + this.remoteAbn.Name;
            }
            //Прочие параметры
            XmlNodeList paramsList = desc.GetElementsByTagName("Parameter");
            // Rows are 20 pixels apart from y=20, so the first parameter sits at 20, the second at
            // 40 and the third at 60. Labels are placed 5 lower to line up with inputs at x2=150.
            int y = 20; //координаты следующего контрола
            int h = 20; //высота каждого следующего контрола
            int x = 10;
            int x2 = 150;
            foreach (XmlNode param in paramsList)
            {
                String name = XmlUtil.getAttrValue(param, "Name");
                String title = XmlUtil.getAttrValue(param, "Title");
                // Type defaults to String. An unknown type creates no control but still advances
                // y, which leaves an empty row.
                String type = XmlUtil.getAttrValue(param, "Type", "String");
                if (type.Equals("String", StringComparison.OrdinalIgnoreCase))
                {
                    Label label = new Label();
                    label.Text = title + ":";
                    OtherParamBox.Controls.Add(label);
                    label.Top = y + 5;
                    label.Left = x;
                    TextBox box = new TextBox();
                    OtherParamBox.Controls.Add(box);
                    box.Top = y;
                    box.Left = x2;
                    paramCtrls.Add(name, box);
                }
                else if (type.Equals("Date", StringComparison.OrdinalIgnoreCase))
                {
                    Label label = new Label();
                    label.Text = title + ":";
                    OtherParamBox.Controls.Add(label);
                    label.Top = y + 5;
                    label.Left = x;
                    DateTimePicker picker = new DateTimePicker();
                    picker.Format = DateTimePickerFormat.Short;
                    OtherParamBox.Controls.Add(picker);
                    picker.Top = y;
                    picker.Left = x2;
                    paramCtrls.Add(name, picker);
                }
                else if (type.Equals("Bit", StringComparison.OrdinalIgnoreCase))
                {
                    CheckBox box = new CheckBox();
                    OtherParamBox.Controls.Add(box);
                    box.Text = title;
                    box.Top = y;
                    box.Left = x2;
                    paramCtrls.Add(name, box);
                }

                y += h;
            }
        }

        public bool getParameters(XmlDocument xmldesc, XmlNode verboseParamsNode)
        {
            this.engine = CourierEngine.Instance;

            Parameters = new Dictionary<string, object>();
            populateForm(xmldesc);
            
            // Any result other than OK returns false and leaves Parameters empty.
            if (ShowDialog() != DialogResult.OK)
                return false;

            foreach (String name in paramCtrls.Keys)
            {
                Control ctrl = paramCtrls[name];
                if (ctrl is TextBox)
                {
                    String textValue = (ctrl as TextBox).Text;
                    Parameters.Add(name, textValue);
                    XmlUtil.setAttrValue(verboseParamsNode, name, textValue);
                }
                else if (ctrl is DateTimePicker)
                {
                    DateTime dateValue = (ctrl as DateTimePicker).Value;
                    // DateTo moves one day forward before truncation, so a picked 10th becomes
                    // midnight of the 11th and the range covers the whole last day. The verbose
                    // text still shows the picked date.
                    if (name.Equals("DateTo"))
                        dateValue = dateValue.AddDays(1);
                    Parameters.Add(name, dateValue.Date);
                    XmlUtil.setAttrValue(verboseParamsNode, name, (ctrl as DateTimePicker).Text);
                }
                else if (ctrl is CheckBox)
                {
                    Boolean bitValue = (ctrl as CheckBox).Checked;
                    Parameters.Add(name, bitValue);
                    XmlUtil.setAttrValue(verboseParamsNode, name, bitValue ? "1" : "0");
                }
            }

            // With the filter hidden, these labels still hold their designer default text and are
            // recorded as is.
            XmlUtil.setAttrValue(verboseParamsNode, "Организация", this.LocalAbnLabel.Text);
            if (this.localAbn != null) { Parameters.Add("localAbnId", this.localAbn.Id); }
            XmlUtil.setAttrValue(verboseParamsNode, "Контрагент", this.RemoteAbnLabel.Text);
            if (this.remoteAbn != null) { Parameters.Add("remoteAbnId", this.remoteAbn.Id); }

            return true;
        }

        private void OKBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
