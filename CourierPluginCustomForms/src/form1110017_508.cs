/*
 * Builds the input form for the declaration on imported goods and paid indirect taxes, fixes its
 * document identity, and hands it to a generator that turns it into XML. The constructor and the
 * two loading paths, template load and edit of a stored document, sync group enabled states with
 * checkboxes and the seller country code. Text and checkbox handlers toggle required flags as
 * values change, and the country code set decides whether tax numbers are required. Grid handlers
 * validate specification cells while typing and write filled rows as XML elements. customCheck
 * runs the cross-field checks before deferring to the base validation.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using MelveLin.GUI;
using MelveLin.engine;
using Courier.NET.VisualComponents;
using Courier.NET.GUI;
using MelveLin.util;
using Courier.NET.DB;
using Courier.NET.engine;
using System.Xml;
using System.Linq;
using System.Text.RegularExpressions;
using CourierPluginCustomForms.uc;

namespace CourierPluginCustomForms
{
    [CourierDocForm]
    public partial class form1110017_508 : CourierExtDocForm
    {
        /// <summary>
        /// Value written by genCustomCBAttr for a checked box; an unchecked box writes "0", so the
        /// attribute is always present.
        /// </summary>
        const string BAICONURE_TRUE_STRING_VALUE = "1";
        /**
         * Коды стран - участниц Таможенного Союза
        */
        public const string COUNTRY_CODE_643 = "643"; // Россия
        public const string COUNTRY_CODE_112 = "112"; // Белоруссия
        public const string COUNTRY_CODE_398 = "398"; // Казахстан
        public const string COUNTRY_CODE_051 = "051"; // Армения
        public const string COUNTRY_CODE_417 = "417"; // Киргизия

        /// <summary>
        /// Exact string membership test used throughout: a code in this set makes the linked tax
        /// number required, and a seller code outside it (including an empty one) enables the
        /// earlier-declaration group. For example "643" matches but " 643" or "0643" does not.
        /// </summary>
        public static readonly string[] COUNTRY_CODES_SNG = { COUNTRY_CODE_643, COUNTRY_CODE_112, COUNTRY_CODE_398, COUNTRY_CODE_051, COUNTRY_CODE_417 };

        private TabPage tabPage1;
        private CourierGroupBox courierGroupBoxSvedZ;
        private CourierLabeledEdit courierLabeledEditsummAkchiz;
        private CourierLabeledEdit courierLabeledEditDocNumNp;
        private CourierLabeledEdit ndsBaseSvedZ;
        private CourierLabel courierLabel1;
        private CourierLabeledEdit courierLabeledEditsummNDSSvedZ;
        private TabPage tabPage3;
        private CourierCloneTabControl courierCloneTabControl3;
        private CourierMultitabControls courierMultitabControls3;
        private GroupBox groupBox6;
        private TabPage tabPage8;
        private CourierGroupBox courierGroupBox1;
        private CourierGroupBox courierGroupBox2;
        private CourierLabeledEdit courierLabeledEditcontraktNumber1;
        private CourierDatePicker courierDatePickerContrackDate;
        private CourierLabel courierLabel2;
        private GroupBox groupBox3;
        private CourierLabeledEdit courierLabeledEditinnByer1;
        private CourierLabeledEdit courierLabeledEditByerName1;
        private CourierLabeledEdit courierLabeledEditbyerAddress1;
        private GroupBox groupBox2;
        private CourierLabeledEdit courierLabeledEditinnSeller1;
        private CourierLabeledEdit courierLabeledEditsellerFullName1;
        private CourierLabeledEdit courierLabeledEditsellerAddress;
        private TabPage tabPage4;
        private CourierGroupBox courierGroupBox3;
        private CourierGroupBox courierGroupBox4;
        private CourierLabeledEdit courierLabeledEdit2;
        private CourierDatePicker courierDatePickerContract2;
        private CourierLabel courierLabel3;
        private CourierLabeledEdit courierLabeledEditorgAddress1;
        private CourierLabeledEdit courierLabeledEditorgName1;
        private CourierLabeledEdit courierLabeledEditinnOgr1;
        private TabPage tabPage5;
        private CourierMultitabControls courierMultitabControls1;
        private TabPage tabPage7;
        private CourierGroupBox courierGroupBox5;
        private CourierGroupBox courierGroupBox6;
        private CourierLabeledEdit courierLabeledEdit3;
        private CourierDatePicker courierDatePicker1;
        private CourierLabel courierLabel4;
        private GroupBox groupBox4;
        private CourierLabeledEdit courierLabeledEditinnByer3;
        private CourierLabeledEdit courierLabeledEditbyerName3;
        private CourierLabeledEdit courierLabeledEditbyerAddress3;
        private GroupBox groupBox5;
        private CourierLabeledEdit courierLabeledEditinnSeller3;
        private CourierLabeledEdit sellerFullName2;
        private CourierLabeledEdit courierLabeledEditsellerAddress3;
        public CourierPluginCustomForms.uc.uc_1110017_507_sv_plat_doc uc_1110017_506_sv_plat_doc1;
        private CourierPluginCustomForms.uc.uc_1110017_507_sv_plat_doc uc_1110017_506_sv_plat_doc2;
        private TabPage tabPage10;
        public CourierPluginCustomForms.uc.uc_1110017_507_sv_contr_pr uc_1110017_506_sv_contr_pr1;
        private CourierCheckBox checkBox1_fillPartsvContr;
        private TabPage tabPage6;
        public CourierPluginCustomForms.uc.uc_1110017_506_svTovar uc_1110017_506_svTovar1;
        public CourierDatePicker docDateDP;
        public CourierCheckBox courierCBPriznakLizing;
        public CourierCheckBox courierCBpriznakSirya;
        private CourierPluginCustomForms.uc.uc_1110017_506_svTovar uc_1110017_506_svTovar2;
        private CourierPluginCustomForms.uc.uc_1110017_507_sv_contr_pr uc_1110017_506_sv_contr_pr2;
        private System.Windows.Forms.Panel panel3;
        private CourierPluginCustomForms.uc.uc_1110017_506_svTovar uc_1110017_507_svTovar3;
        private CourierPluginCustomForms.uc.uc_1110017_507_sv_contr_pr uc_1110017_507_sv_contr_pr3;
        private CourierLabel courierLabel6;
        private ReferencePicker courierLabeledEditByerCountryCode1;
        private CourierLabel courierLabel5;
        private ReferencePicker courierLabeledEditSellerCountryCode;
        private CourierLabel courierLabel7;
        private ReferencePicker courierLabeledEditorgCountryCode1;
        private CourierLabel courierLabel8;
        private ReferencePicker courierLabeledEditsellerCountryCode3;
        private CourierLabel courierLabel9;
        private ReferencePicker courierLabeledEditbyerCountryCode3;
        /// <summary>
        /// Enabled only while the first entry of the taxpayer combo is selected, as set in the
        /// constructor.
        /// </summary>
        public CourierCheckBox ifAccountantSignNeed;
        private GroupBox groupBox7;
        /// <summary>
        /// Driven by the seller country and seller tax number handlers; it is locked in the checked
        /// state whenever the seller country is outside the set.
        /// </summary>
        private CourierCheckBox activateSvedContr3CheckBox;
        private CourierLabel courierLabel10;
        /// <summary>
        /// When checked, the seller tax number is never required, whatever the country code.
        /// </summary>
        private CourierCheckBox courierFLCheckBox;
        private CourierDatePicker courierDatePickerPointDate;
        private Label label7;
        private CourierLabeledEdit courierLabeledEdit_pointNum;
        private CourierLabel courierLabel11;
        private CourierComboBox courierLabeledEditSellertType;
        private CourierComboBox courierLabeledEditBuerType;
        private CourierLabel courierLabel12;
        private TabPage tabPage2;
        private CourierGroupBox courierGroupBox7;
        private CourierLabeledEdit monthOfPriceIncreasingAdditional;
        private CourierDatePicker pointDateAdditional;
        private CourierLabel courierLabel13;
        private CourierLabeledEdit numberOfPointAdditional;
        private CourierLabeledEdit yearOfPriceIncreasing;
        private CourierPluginCustomForms.uc.uc1110017_Specification uc1110017_Specification1;
        private CourierPluginCustomForms.uc.uc1110017_Specification uc1110017_Specification2;
        private CourierPluginCustomForms.uc.uc1110017_Specification courierGridViewSpecification_3;
        public CourierValueComboBox pvdoc;
        private CourierTabControl tabControlMainDocBackground;
        private CourierTabControl tabControl1;
        public CourierLabeledEdit courierLabeledEditAkchizBase;
        private System.Windows.Forms.Panel panel4;
        public CourierCloneTabControl courierCloneTabControl1;
        private System.Windows.Forms.TabPage tabPage9;
        private CourierGroupBox courierGroupBox8;
        private CourierGroupBox NPFLGroupBox;
        private ReferenceFillerBtn referenceFillerBtn3;
        private CourierGroupBox courierGroupBox9;
        private CourierLabeledEdit MiddleNameFLEdit;
        private CourierLabeledEdit FirstNameFLEdit;
        private CourierLabeledEdit LastNameFLEdit;
        private CourierLabeledEdit INNFLEdit;
        private CourierGroupBox NPULGroupBox;
        private ReferenceFillerBtn referenceFillerBtn1;
        private CourierLabeledEdit courierLabeledEditINNUL;
        private CourierLabeledEdit courierLabeledEditNameOrg;
        private CourierLabeledEdit courierLabeledEditKPPUL;
        private CourierCheckBox NPFLCheckBox;
        private CourierCheckBox courierCheckBox1;
        private CourierCheckBox courierCheckBox2;
        private uc_1110017_508_sv_contr_pr uc_1110017_508_sv_contr_pr1;
        private uc_1110017_506_svTovar uc_1110017_508_svTovar1;
        private uc1110017_Specification uc1110017_Specification3;
        private uc1110017_Specification uc1110017_Specification4;
        private uc1110017_Specification uc1110017_Specification5;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Identity fields are assigned before the early return, so even an instance built while
        /// plugins load reports its prefix, type, code and version.
        /// </summary>
        public form1110017_508()
        {
            FileNamePrefix = "ON_ZVLRPOK_";
            DocType = "TCZAYAV534";
            DocCode = "1110017";
            DocVersion = "5.08";

            // During plugin loading the instance only carries metadata; none of the controls
            // exist, so every later line would fail.
            if (GenericPluginsManager.pluginsLoadingInProgress)
                return;

            // Must precede all control access below, since the designer fields are null until it
            // runs.
            InitializeComponent();

            fillSelectedNpCodes();

            // The buyer tax number cannot be typed here; customCheck requires it to equal the
            // taxpayer's code.
            courierLabeledEditinnByer1.ReadOnly = true;

            // Sets the initial required flags of the unit and quantity fields on every goods tab
            // from the two checkboxes.
            reqEdIzmTovAndCountOfTov();

            ifAccountantSignNeed.Enabled = (npComboBox.SelectedIndex == 0);

            // Chained assignment: docDateDP.MaxDate gets the current moment first, and
            // pointDateAdditional.MaxDate receives the same value, so neither date can be set
            // later than when the form opened.
            pointDateAdditional.MaxDate = docDateDP.MaxDate = DateTime.Now;

            // Initial sync of both optional groups with their checkboxes; loadFormFromTemplate
            // repeats it after values are restored.
            courierGroupBox7.Enabled = courierCheckBox1.Checked;
            courierGroupBox8.Enabled = courierCheckBox2.Checked;
        }

        public override Courier.NET.engine.IFormatXMLGenerator createGenerator()
        {
            // The document is cast with as, so a document of another type reaches the generator as
            // null.
            return new CourierPluginCustomForms.generators.Generator_ZVLRPOK_508(this, docPlugin.getDocument() as CourierDocument);
        }

        protected override void loadFormFromTemplate(string fileName)
        {
            // Base loading runs first so the states recomputed below read the restored checkbox
            // and country values.
            base.loadFormFromTemplate(fileName);

            courierGroupBox3.Enabled = checkBox1_fillPartsvContr.Checked;

            courierGroupBox7.Enabled = courierCheckBox1.Checked;
            courierGroupBox8.Enabled = courierCheckBox2.Checked;

            // Only ever enables the earlier-declaration group; a seller code inside the set leaves
            // it in whatever state it already had.
            if (!COUNTRY_CODES_SNG.Contains(courierLabeledEditSellerCountryCode.textBox.Text))
            {
                courierGroupBox5.Enabled = true;
            }
        }

        public override string generateDescription()
        {
            return "Заявление о ввозе товаров и уплате косвенных налогов [КНД:1110017 Версия:5.08]";
        }

        /// <summary>
        /// Sets Enabled on the control and, recursively, on every descendant; called without a
        /// value it disables the whole subtree.
        /// </summary>
        private void ableControls(Control control, bool value = false)
        {
            control.Enabled = value;
            foreach (Control c in control.Controls)
                ableControls(c, value);
        }       

        /// <summary>
        /// Checks run in order and the first failure shows its message and returns false, so later
        /// checks and the base check are skipped.
        /// </summary>
        protected override bool customCheck()
        {
            // Проверка ИНН покупателя
            string innCheck = "";
            CourierAbonent npAb = getNPAbonent();
           
            // When the taxpayer has no code, the comparison below is skipped and any buyer tax
            // number passes.
            innCheck = npAb.code;

            if (!string.IsNullOrEmpty(innCheck) && courierLabeledEditinnByer1.getValue() != innCheck)
            {
                Engine.getGUI().showErrorMessage("ИНН покупателя должен совпадать с ИНН налогоплательщика из заголовка формы! Пожалуйста, выберите налогоплательщика заново.");
                courierLabeledEditinnByer1.Focus();
                return false;
            }

            // For a seller outside the set, the earlier-declaration number and at least one
            // specification row are mandatory. A grid holding only the new-entry row counts as
            // empty because Rows[0].IsNewRow is true.
            if (!COUNTRY_CODES_SNG.Contains(courierLabeledEditSellerCountryCode.textBox.Text))
            {
                if (string.IsNullOrEmpty(courierLabeledEdit3.textBox.Text) ||
                    uc1110017_Specification5.getGrid().RowCount == 0 || uc1110017_Specification5.getGrid().Rows[0].IsNewRow)
                {
                    Engine.getGUI().showErrorMessage("Необходимо заполнить обязательные поля в сведениях о ранее предствленном заявлении!");
                    courierGroupBox6.Focus();
                    return false;
                }
            }

            if (courierCloneTabControl1.TabCount > 0)
            {
                // Assumes each goods tab holds the goods user control as its first child; the
                // first tab supplies the reference date for both checks.
                var stovarUC = courierCloneTabControl1.TabPages[0].Controls[0] as uc_1110017_506_svTovar;
                // Проверка сроков: месяц и год принятия на учет сравниваются с текущими
                if (stovarUC.courierDatePickerTakeDate.Value.Month == DateTime.Now.Month && stovarUC.courierDatePickerTakeDate.Value.Year == DateTime.Now.Year)
                {
                    if (!Engine.getGUI().showWarningDlg("«В соответствии с подпунктом 1 пункта 8 статьи 2 Протокола о порядке взимания косвенных налогов и механизме контроля за их уплатой при экспорте и импорте товаров в " +
                                  "таможенном союзе от 11.12.2009, Заявление о ввозе товаров и уплате косвенных налогов (и иные установленные документы) " +
                                  "представляется в налоговый орган, не позднее 20-го числа месяца, следующего за месяцем принятия на учет импортированных " +
                                  "товаров (срока платежа, предусмотренного договором (контрактом) лизинга).\r\n" +
                                  "Соответственно, при принятии на учет импортированных товаров (сроке платежа, предусмотренного договором (контрактом) лизинга) в сентябре 2016 года, данное Заявление " +
                                  "подлежит представлению в налоговый орган не ранее 01 октября 2016 года. \r\n" +
                                  "При несоблюдении указанных требований, возможно, в проставлении на Заявлении отметки налогового органа об уплате косвенных налогов в полном объеме и (или) " +
                                  "освобождении от налогообложения налогом на добавленную стоимость и (или) акцизами) будет отказано.\r\n" +
                                  "Примечание: При приеме заявления проверяется в налоговом органе: Месяц и год даты принятия Заявления в налоговом органе не может быть меньше или равен, чем месяц и год даты принятия товар"))
                        return false;


                }
                // Every tab must share the first tab's month and year. March and April of one year
                // fail, and so do the same month in different years. Index 0 compares the first
                // tab with itself and always passes.
                if (courierCloneTabControl1.TabCount > 1)
                {
                    var yearOfFirstTab = stovarUC.courierDatePickerTakeDate.Value.Year;
                    var monthOfFirstTab = stovarUC.courierDatePickerTakeDate.Value.Month;

                    for (int i = 0; i < courierCloneTabControl1.TabCount; i++)
                    {
                        var stovarUCn = courierCloneTabControl1.TabPages[i].Controls[0] as uc_1110017_506_svTovar;

                        var year = stovarUCn.courierDatePickerTakeDate.Value.Year;
                        var month = stovarUCn.courierDatePickerTakeDate.Value.Month;

                        if (stovarUCn.courierDatePickerTakeDate.Value.Year != stovarUC.courierDatePickerTakeDate.Value.Year ||
                            stovarUCn.courierDatePickerTakeDate.Value.Month != stovarUC.courierDatePickerTakeDate.Value.Month)
                        {
                            Engine.getGUI().showErrorMessage("Даты принятия на учет товаров должны изменяться в пределах одного календарного месяца!");
                            return false;
                        }
                    }
                }
            }

            // Reached only when every custom check passed.
            return base.customCheck();
        }

        public override bool edit(XmlNode node)
        {
            var xml = new XmlDocument();
            // Only a node with children means an existing document is being edited; otherwise the
            // stored file is not parsed.
            if (node.ChildNodes.Count > 0)
            {
                // The stored file is decoded as Windows-1251 text before parsing. The first
                // element named by the first group's external field supplies the seller country
                // attribute, which is tested against the set exactly as in loadFormFromTemplate.
                xml.LoadXml(System.Text.Encoding.GetEncoding("Windows-1251").GetString(Document.getFile()));

                if (!COUNTRY_CODES_SNG.Contains(
                    XmlUtil.getAttrValue(
                        xml.GetElementsByTagName(this.courierGroupBox1.ExternalXMLField)[0],
                        this.courierLabeledEditSellerCountryCode.ExternalXMLField)))
                    this.courierGroupBox5.Enabled = true;
            }

            return base.edit(node);
        }

        /// <summary>
        /// Returns an empty string for a null cell and the trimmed text otherwise, so callers never
        /// receive null.
        /// </summary>
        private string getCell(DataGridViewRow row, int n)
        {
            var val = row.Cells[n].Value;
            if (val == null)
                return "";
            return val.ToString().Trim();
        }

        /// <summary>
        /// Writes one specification element per grid row that has at least one of date, number or
        /// part number non-blank, with all three as attributes. Fully blank rows, including the
        /// new-entry row whose cells are null, produce nothing. The same parent is returned so the
        /// caller can keep appending.
        /// </summary>
        XmlNode courierGridViewSpecification1_GenerateExternalXml(object sender, XmlNode parent)
        {
            var cgv = sender as CourierGridView;

            foreach (DataGridViewRow row in cgv.Rows)
            {
                var date = getCell(row, 0);
                var num = getCell(row, 1);
                var npart = getCell(row, 2);

                bool dateIsFilled = date != null && !string.IsNullOrWhiteSpace(date.ToString());
                bool numIsFilled = num != null && !string.IsNullOrWhiteSpace(num.ToString());
                bool nPartIsFilled = npart != null && !string.IsNullOrWhiteSpace(npart.ToString());

                if (!dateIsFilled && !numIsFilled && !nPartIsFilled)
                {
                    continue;
                }
                    
                XmlNode node = parent.OwnerDocument.CreateElement("СвСпециф");
                node.setAttrValueIfNull("ДатаСпециф", date.ToString());
                node.setAttrValueIfNull("НомСпециф", num.ToString());
                node.setAttrValueIfNull("НомПСпециф", npart.ToString());
                parent.AppendChild(node);
            }

            return parent;
        }

        /// <summary>
        /// Order matters: the country sets the seller tax number's required flag, and the
        /// individual-person checkbox can then only clear it. The earlier-declaration checkbox
        /// follows the same test. A code such as "643" leaves it unchecked and editable, while an
        /// empty or foreign code checks and locks it, which stops the tax number handler from
        /// changing it.
        /// </summary>
        private void courierLabeledEditSellerCountryCode_TextChanged(object sender, EventArgs e)
        {
            checkInnRequired(courierLabeledEditSellerCountryCode, courierLabeledEditinnSeller1);
            courierLabeledEditinnSeller1.Required = courierLabeledEditinnSeller1.Required && !courierFLCheckBox.Checked;

            activateSvedContr3CheckBox.Checked = !COUNTRY_CODES_SNG.Contains(courierLabeledEditSellerCountryCode.textBox.Text);
            activateSvedContr3CheckBox.Enabled = !activateSvedContr3CheckBox.Checked;
        }

        private void courierLabeledEditsellerCountryCode1_TextChanged(object sender, EventArgs e)
        {

        }

        private void courierLabeledEditinnSeller1_TextChanged(object sender, EventArgs e)
        {
            // An empty seller tax number sets the earlier-declaration checkbox, and any text
            // clears it, unless the country-code handler has forced and locked it.
            if (activateSvedContr3CheckBox.Enabled)
                activateSvedContr3CheckBox.Checked =
                        string.IsNullOrWhiteSpace(courierLabeledEditinnSeller1.textBox.Text);
        }

        /// <summary>
        /// Sets the flag on every form component it finds and descends only into plain containers,
        /// so components are never searched for nested children.
        /// </summary>
        protected void setRequiredToChildren(Control parentCtrl, bool isRequired)
        {
            foreach (Control c in parentCtrl.Controls)
            {
                if (c is ICourierVisualComponent)
                {
                    (c as ICourierVisualComponent).Required = isRequired;
                }
                else
                {
                    if (c.HasChildren)
                        setRequiredToChildren(c, isRequired);
                }
            } 
        }

        private void courierLabeledEditorgCountryCode1_TextChanged(object sender, EventArgs e)
        {
            checkInnRequired(courierLabeledEditorgCountryCode1, courierLabeledEditinnOgr1);
        }

        private void courierLabeledEditinnByer3_TextChanged(object sender, EventArgs e)
        {

        }

        private void courierLabeledEditinnByer1_TextChanged(object sender, EventArgs e)
        {

        }

        private void courierLabeledEditinnOgr1_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The KPP field is required only when the country is "643" or the special-territory box is
        /// checked, and the tax number is exactly 10 characters. For example, "643" with a 10-digit
        /// number requires it, while a 12-digit number does not.
        /// </summary>
        private void checkKppRequired(ReferencePicker countryCode, CourierCheckBox baiconure, CourierLabeledEdit inn, CourierLabeledEdit kpp)
        {
            if ((countryCode.textBox.Text == COUNTRY_CODE_643 || baiconure.Checked) && inn.textBox.Text.Length == 10)
                kpp.Required = true;
            else
                kpp.Required = false;
        }

        /// <summary>
        /// Required exactly when the country code is in the set; an empty code makes the tax number
        /// optional.
        /// </summary>
        private void checkInnRequired(ReferencePicker countryCode, CourierLabeledEdit inn)
        {
            if (COUNTRY_CODES_SNG.Contains(countryCode.textBox.Text))
                inn.Required = true;
            else
                inn.Required = false;
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The partial contract details group is editable only while its checkbox is ticked.
            courierGroupBox3.Enabled = checkBox1_fillPartsvContr.Checked;
        }

        /// <summary>
        /// Reaches each tab's unit and quantity edits by name through two levels of nesting. With
        /// neither leasing nor raw-material box checked, both become required. With one checked and
        /// both fields empty, both are cleared. With one checked, a quantity entered and no unit,
        /// the unit is set and then cleared, and both end optional. With one checked, a unit
        /// entered and no quantity, the quantity becomes required and the unit keeps its earlier
        /// flag.
        /// </summary>
        private void reqEdIzmTovAndCountOfTov()
        {
            try
            {
                foreach (var tab in courierCloneTabControl1.TabPages)
                {
                    var eUnit = (tab as TabPage).Controls[0].Controls[0].Controls["courierLabeledEdittovarEdIzm"] as CourierLabeledEdit;
                    var ePrice = (tab as TabPage).Controls[0].Controls[0].Controls["courierLabeledEdittovarovCount"] as CourierLabeledEdit;

                    if ( ! ((courierCBPriznakLizing.Checked ||
                            courierCBpriznakSirya.Checked)  &&
                            string.IsNullOrWhiteSpace(ePrice.textBox.Text)))
                    {
                        eUnit.Required = true;
                    }

                    if ( ! ((courierCBPriznakLizing.Checked || (courierCBpriznakSirya.Checked)) && string.IsNullOrWhiteSpace(eUnit.textBox.Text)))
                    {
                        ePrice.Required = true;
                    }
                    else
                    {
                        eUnit.Required = false;
                        ePrice.Required = false;
                    }

                    
                }
            }
            catch (Exception)
            {
                 
            }
        }

        private void courierLabeledEditsellerCountryCode3_TextChanged(object sender, EventArgs e)
        {

        }

        private void courierLabeledEditbankSellerCountryCode3_TextChanged(object sender, EventArgs e)
        {

        }

        private void courierLabeledEditinnSeller3_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Keeps the third-section buyer tax number's required flag in step with its country code.
        /// </summary>
        private void courierLabeledEditbyerCountryCode3_TextChanged(object sender, EventArgs e)
        {
            checkInnRequired(courierLabeledEditbyerCountryCode3, courierLabeledEditinnByer3);
        }

        /// <summary>
        /// Keeps the main buyer tax number's required flag in step with its country code.
        /// </summary>
        private void courierLabeledEditByerCountryCode1_TextChanged(object sender, EventArgs e)
        {
            checkInnRequired(courierLabeledEditByerCountryCode1, courierLabeledEditinnByer1);
        }

        private void courierLabeledEditbankByerCountryCode_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles three columns by header text, and blank cells skip all three checks. A date must
        /// match the dotted day.month.year pattern, then parse with the current culture and fall
        /// between the contract date dp and the declaration date. When both bounds fail, the second
        /// message overwrites the first. Setting Cancel keeps the cell in edit mode.
        /// </summary>
        private void courierGridViewSpecificationCellValidating(object sender, DataGridViewCellValidatingEventArgs e, CourierDatePicker dp)
        {
            var cgv = sender as CourierGridView;

            if (columnHeaderTextCompare(cgv, e, "Дата спецификации"))
            {
                // The pattern only checks shape; out-of-range values such as a thirteenth month
                // pass here and are caught by the parse below.
                if ( ! Regex.IsMatch(e.FormattedValue.ToString(), @"^(\d{0,31}\.\d{1,12}\.\d{4})$"))  // формат даты dd.MM.yyyy
                {
                    cgv.Rows[e.RowIndex].ErrorText = "Неверный формат даты!";
                    e.Cancel = true;
                }
                else
                {
                    try
                    {   // сравнение дат
                        DateTime date = DateTime.Parse(e.FormattedValue.ToString());

                        if (date.Date > docDateDP.Value.Date)
                        {
                            cgv.Rows[e.RowIndex].ErrorText = "Дата спецификации не может быть больше даты заявления!";
                            e.Cancel = true;
                        }

                        if (date.Date < dp.Value.Date)
                        {
                            cgv.Rows[e.RowIndex].ErrorText = "Дата спецификации не может быть меньше даты контракта!";
                            e.Cancel = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        cgv.Rows[e.RowIndex].ErrorText = ex.Message;
                        e.Cancel = true;
                    }
                }
            }

            if (columnHeaderTextCompare(cgv, e, "Номер по порядку"))
            {
                // The allowed pattern for the row number comes from the contract user control's
                // shared number pattern builder.
                if ( ! Regex.IsMatch(e.FormattedValue.ToString(), uc_1110017_508_sv_contr_pr.getNumberRegex("0,5")))
                {
                    cgv.Rows[e.RowIndex].ErrorText = "Ошибка в контрольном разряде!";
                    e.Cancel = true;
                }
            }

            if (columnHeaderTextCompare(cgv, e, "Номер спецификации"))
            {
                // The specification number may contain any characters on one line, from 1 to 50 of
                // them.
                if ( ! Regex.IsMatch(e.FormattedValue.ToString(), "^.{1,50}$"))
                {
                    cgv.Rows[e.RowIndex].ErrorText = "Ошибка в контрольном разряде!";
                    e.Cancel = true;
                }
            }

            

        }

        /// <summary>
        /// Matches the trimmed header case-insensitively and also requires a non-blank value, so a
        /// blank cell never matches any column.
        /// </summary>
        public static bool columnHeaderTextCompare(CourierGridView cgv, DataGridViewCellValidatingEventArgs e, string text)
        {
            return cgv.Columns[e.ColumnIndex].HeaderText.Trim().Equals(text, StringComparison.OrdinalIgnoreCase)
                   && !string.IsNullOrWhiteSpace(e.FormattedValue.ToString());
        }

        /// <summary>
        /// Clears the row's error once editing ends, which happens only after validation lets the
        /// value through.
        /// </summary>
        private void courierGridViewSpecification1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            (sender as CourierGridView).Rows[e.RowIndex].ErrorText = string.Empty;
        }

        /// <summary>
        /// Checking leasing unchecks raw material, so at most one of the two is set, and the unit
        /// and quantity required flags are recomputed.
        /// </summary>
        private void courierCBPriznakLizing_CheckedChanged(object sender, EventArgs e)
        {
            if (courierCBPriznakLizing.Checked) courierCBpriznakSirya.Checked = false;
            reqEdIzmTovAndCountOfTov();
        }

        /// <summary>
        /// Mirror of the leasing handler: checking raw material unchecks leasing before the
        /// recomputation.
        /// </summary>
        private void courierCBpriznakSirya_CheckedChanged(object sender, EventArgs e)
        {
            if (courierCBpriznakSirya.Checked) courierCBPriznakLizing.Checked = false;
            reqEdIzmTovAndCountOfTov();
        }

        private XmlNode courierCBPriznakLizing_GenerateExternalXml(object sender, XmlNode parent)
        {
            return genCustomCBAttr(sender as CourierCheckBox, parent);
        }

        private XmlNode courierCBpriznakSirya_GenerateExternalXml(object sender, XmlNode parent)
        {
            return genCustomCBAttr(sender as CourierCheckBox, parent);
        }

        /// <summary>
        /// Always writes the attribute named by the box's external field, as "1" when checked and
        /// "0" otherwise, and returns the parent it modified.
        /// </summary>
        private static XmlNode genCustomCBAttr(CourierCheckBox cb, XmlNode parent)
        {
            if (cb.Checked) parent.setAttrValue(cb.ExternalXMLField, BAICONURE_TRUE_STRING_VALUE);
            else parent.setAttrValue(cb.ExternalXMLField, "0");

            return parent;
        }
    }
}
