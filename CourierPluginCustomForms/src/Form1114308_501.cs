// file namespace: CourierPluginCustomForms
// file name     : Form1114308_501.cs
// about         : 1114308_501 form class

using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using Courier.NET.VisualComponents;
using Courier.NET.engine;
using Courier.NET.DB;

using MelveLin;
using MelveLin.GUI;

namespace CourierPluginCustomForms
{
	/// <summary>
	/// Форма 1114308_501 - visible class
	/// </summary>
	public partial class Form1114308_501 : CourierExtDocForm
	{
		#region Контролы
		private CourierGroupBox courierGroupBox1;
		private CourierLabel courierLabel9;
		private CourierDatePicker courierDatePicker1;
		private CourierDatePicker courierDatePicker5;
		private CourierLabel courierLabel18;
		private CourierDatePicker courierDatePicker4;
		private CourierLabel courierLabel17;
		private CourierDatePicker courierDatePicker3;
		private CourierDatePicker courierDatePicker2;
		private CourierLabel courierLabel16;
		private CourierLabel courierLabel15;
		private CourierTextBox courierTextBox14;
		private CourierLabel courierLabel14;
		private CourierTextBox courierTextBox13;
		private CourierLabel courierLabel13;
		private CourierTextBox courierTextBox12;
		private CourierLabel courierLabel12;
		private CourierTextBox courierTextBox11;
		private CourierLabel courierLabel11;
		private CourierTextBox courierTextBox10;
		private CourierLabel courierLabel10;
		private CourierSubEdit AddrNONPEdit;
		private CourierSubEdit EditAddrNPUL;
		private CourierGroupBox courierGroupBox2;
		private CourierGroupBox courierGroupBox4;
		private CourierLabeledEdit TaxCodeNPEdit;
		private CourierLabeledEdit courierLabeledEditNameOrg;
		private CourierLabeledEdit courierLabeledEditKPPUL;
		private CourierLabeledEdit courierLabeledEditINNUL;
		private Label label6;
		private CourierGroupBox NPFLGroupBox;
		private CourierGroupBox courierGroupBox7;
		private CourierGroupBox courierGroupBox6;
		private CourierLabeledEdit MiddleNameFLEdit;
		private CourierLabeledEdit FirstNameFLEdit;
		private CourierLabeledEdit LastNameFLEdit;
		private CourierLabeledEdit INNFLEdit;
		private CourierSubEdit courierSubEdit3;
		private CourierGroupBox NPULGroupBox;
		private CourierGroupBox courierGroupBox3;
		private CourierCheckBox NPFLCheckBox;
		private ReferenceFillerBtn referenceFillerBtn1;
		private ReferenceFillerBtn referenceFillerBtn2;
		private Label label8;
		private Label label7;
		private Label label5;
		private CourierGroupBox groupBox2;
		private CourierLabeledEdit NONPNameEdit;

        /// <summary>
        /// Re-entrancy guard shared by all three address info labels; InfoLabel_TextChanged holds
        /// it true while it rewrites a label's text.
        /// </summary>
        private bool textUpdated = false;
        private Label label4;
        private Label label9;
        public CourierComboBox signerComboBox2;
        #endregion

		/// <summary>
		/// Конструктор
		/// </summary>
		public Form1114308_501()
			: base()
		{
            // These identifiers are set before the plugin-loading early return, so they are filled
            // in even when the rest of the constructor is skipped.
            this.FileNamePrefix = "VO_FVBG_";
            this.DocType = "FVBG534";
            this.DocCode = "1114308";
            this.DocVersion = "5.01";
            // если в данный момент происходит загрузка плагинов (GenericPluginsManager),
            // то не следует выполнять функцию конструирования и обращения к методам, которые могут вызвать исключение (особенно GUI)
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
                return;

            // The controls only exist after InitializeComponent, so the InfoLabel subscriptions
            // below must come after it.
            InitializeComponent();
            // All three address editors share one handler, so they all get the same cleanup of
            // their summary text.
            AddrNONPEdit.InfoLabel.TextChanged += InfoLabel_TextChanged;
            EditAddrNPUL.InfoLabel.TextChanged += InfoLabel_TextChanged;
            courierSubEdit3.InfoLabel.TextChanged += InfoLabel_TextChanged;

            // The user cannot edit taxAgency directly. Its value is set from code: in init, by
            // EditNPButton, and whenever TaxCodeNPEdit changes.
            taxAgency.Enabled = false;
            EditNPButton.Click += delegate(object s, EventArgs e)
            {
                // Pressing the button resets the tax office code to the local organization's КодНО
                // property, undoing any value copied from TaxCodeNPEdit.
                taxAgency.setValue(CourierEngine.Instance.LocalOrganization.getExtProperty("КодНО"));
            };
		}//public Form1114308_501()

		/// <summary>
		/// Метод инициализации данных на форме
		/// </summary>
		/// <param name="engine">Движок для обработки контроллером</param>
		public override void init(CourierEngine engine)
		{
			// The base initialisation runs first. The first signer is then preselected only if the
			// list has items; an empty list leaves no selection.
			base.init(engine);

            if (signerComboBox2.Items.Count > 0) signerComboBox2.SelectedIndex = 0;
			taxAgency.setValue(engine.LocalOrganization.getExtProperty("КодНО"));
			kppTextBox.Enabled = false;

            generators.BGXMLFormatGenerator.warnAboutBankSettings(engine.LocalOrganization);
        }//public override void init(CourierEngine engine)

        /// <summary>
        /// Setting label.Text inside this handler raises TextChanged again. The textUpdated flag
        /// is set while the cleanup runs so a call caused by this handler's own assignment does not
        /// run the cleanup again.
        /// </summary>
        private void InfoLabel_TextChanged(object sender, EventArgs e)
        {
            if (textUpdated)
            {
                return;
            }
            else
            {
                // Three regex passes run in order. Space runs of two or more are deleted, then
                // comma runs of two or more become one space, then space runs left by that step
                // collapse to one. For example, "a, ,,b" stays the same after the first pass,
                // becomes "a,  b" after the second, and "a, b" after the third.
                textUpdated = true;
                Label label = sender as Label;
                RegexOptions options = RegexOptions.None;
                Regex re = new Regex("[ ]{2,}", options);
                label.Text = re.Replace(label.Text, "");
                re = new Regex("[,]{2,}", options);
                label.Text = re.Replace(label.Text, " ");
                re = new Regex("[ ]{2,}", options);
                label.Text = re.Replace(label.Text, " ");
                // An empty leading template field, such as a missing index, leaves a leading
                // comma, which is dropped here.
                if (label.Text.StartsWith(","))
                    label.Text = label.Text.Substring(1);
                textUpdated = false;
            }
        }


		#region IExtDocFormPlugin Members

        /// <summary>
        /// Создание генератора XML-формата
        /// </summary>
        /// <returns></returns>
        public override IFormatXMLGenerator createGenerator()
        {
            // The generator receives both this form and the current document taken from the
            // plugin.
            return new generators.BGXMLFormatGenerator(this, docPlugin.getDocument() as CourierDocument);
        }

        /// <summary>
        /// Описание документа
        /// </summary>
        /// <returns></returns>
        public override string generateDescription()
        {
            // The year comes from the current clock, not from any date entered on the form.
            return "КНД:" + DocCode + " Версия:" + DocVersion + " за " + DateTime.Now.Year.ToString() + " год  [Уведомление банком налогового органа о факте выдачи банковской гарантии]";
        }

		#endregion


		#region Адреса
		/// <summary>
		/// Each address handler writes its own sub-editor's value into the node passed in by the
		/// event and returns that same node. This one serves AddrNONPEdit.
		/// </summary>
		private XmlNode courierSubEdit1_GenerateExternalXml(object sender, XmlNode parent)
		{
			CourierPluginNalogPFR.AddressEditForm.GenerateExternalXML(AddrNONPEdit.getValue(), parent);
			return parent;
		}

		private XmlNode courierSubEdit2_GenerateExternalXml(object sender, XmlNode parent)
		{
			CourierPluginNalogPFR.AddressEditForm.GenerateExternalXML(EditAddrNPUL.getValue(), parent);
			return parent;
		}

		private XmlNode courierSubEdit3_GenerateExternalXml(object sender, XmlNode parent)
		{
			CourierPluginNalogPFR.AddressEditForm.GenerateExternalXML(courierSubEdit3.getValue(), parent);
			return parent;
		}
		#endregion

		/// <summary>
		/// Exactly one taxpayer block is enabled at any time. The designer starts with the
		/// individual block disabled and the organization block enabled, which matches an unchecked
		/// box.
		/// </summary>
		private void courierCheckBox1_CheckedChanged(object sender, EventArgs e)
		{
			NPFLGroupBox.Enabled = NPFLCheckBox.Checked;
			NPULGroupBox.Enabled = !NPFLCheckBox.Checked;
		}

        /// <summary>
        /// This check is shared by INNFLEdit and courierLabeledEditINNUL. A sender that is not a
        /// CourierLabeledEdit passes, and an empty value passes because the check is skipped.
        /// Otherwise the field is valid only when TaxHelper.checkINN returns an empty message.
        /// </summary>
        private bool courierLabeledEdit5_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            CourierLabeledEdit inn = sender as CourierLabeledEdit;
            if (inn == null)
                return true;
            if (!String.IsNullOrEmpty(inn.getValue()))
            errorMessage = MelveLin.util.TaxHelper.checkINN(inn.getValue());
            return String.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// The base checks must pass first. In one-window mode, the selected tax office must also
        /// equal the local organization's КодНО, and the error message names the expected code. C#
        /// string != compares values here.
        /// </summary>
        protected override bool customCheck()
        {
            if (!base.customCheck())
                return false;

            if (CourierEngine.isOneWindowMode() && base.Engine.LocalOrganization.getExtProperty("КодНО") != taxAgency.getValue())
            {
                GenericArmGUI.getInstance().showErrorMessage("При работе в режиме КН (одно окно) в верхней панели Вы должны выбирать НО по месту учета (" + base.Engine.LocalOrganization.getExtProperty("КодНО") + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Every edit of the tax office code is copied into taxAgency. This is the value that
        /// customCheck compares in one-window mode.
        /// </summary>
        private void TaxCodeNPEdit_TextChanged(object sender, EventArgs e)
        {
            taxAgency.setValue(TaxCodeNPEdit.getValue());
        }
    }//class Form1114308_501
}//namespace CourierPluginCustomForms
