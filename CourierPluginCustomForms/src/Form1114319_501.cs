/*
 * A Windows Forms document form for the bank guarantee report (КНД 1114319, format 5.01). It
 * collects the beneficiary, principal, guarantor and guarantee details, and hands itself to
 * Generator_ON_SVBANKGAR to produce the XML. The constructor sets the document identifiers and
 * then, unless plugins are still loading, builds the controls and hooks the address summaries.
 * init must run after that construction: it prefills the guarantor block from the local
 * organization. Field-level CustomCheck handlers, grid cell validation and customCheck gate the
 * export. GenerateExternalXml handlers write the five addresses and the basis-document rows into
 * the parent node they receive.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.engine;
using Courier.NET.VisualComponents;
using MelveLin.util;
using Courier.NET.DB;
using System.Text.RegularExpressions;
using MelveLin.engine;
using CourierPluginCustomForms.generators;
using MelveLin.GUI;

namespace CourierPluginCustomForms
{
    /// <summary>
    /// Form for the bank guarantee report (КНД 1114319, format 5.01). Field values reach the XML
    /// through each control's ExternalXMLField, nested under the ExternalXMLField of its enclosing
    /// group boxes.
    /// </summary>
    public class Form1114319_501 : CourierExtDocForm
    {
        CourierGroupBox courierGroupBox4;
        /// <summary>
        /// Filled together with NONPNameEdit by referenceFillerBtn2, which maps the "Код НО" and
        /// "Наименование" columns of the AGENCIES reference onto these two controls by name.
        /// </summary>
        private CourierLabeledEdit TaxCodeNPEdit;
        private CourierLabeledEdit courierLabeledEditNameOrg;
        private CourierLabeledEdit courierLabeledEditKPPUL;
        private CourierLabeledEdit courierLabeledEditINNUL;
        private Label label6;
        /// <summary>
        /// Enabled only while NPFLCheckBox is unchecked; see courierCheckBox1_CheckedChanged.
        /// </summary>
        private CourierGroupBox NPULGroupBox;
        private CourierCheckBox NPFLCheckBox;
        /// <summary>
        /// Maps SvedUL reference columns onto the organization name, ИНН, КПП and legal-address
        /// controls. The mapping is by control name, so renaming those fields breaks the fill.
        /// </summary>
        private ReferenceFillerBtn referenceFillerBtn1;
        private ReferenceFillerBtn referenceFillerBtn2;
        private CourierGroupBox groupBox2;
        private CourierLabeledEdit NONPNameEdit;
        private CourierLabeledEdit courierLabeledEdit1;
        private TabControl tabControl1;
        private TabPage tabPage2;
        private TabPage tabPage1;
        private CourierLabeledEdit courierLabeledEdit2;
        private CourierLabeledEdit courierLabeledEdit4;
        private CourierLabeledEdit courierLabeledEdit3;
        private Label label9;
        private Label label4;
        private CourierGroupBox courierGroupBox2;
        private CourierSubEdit courierSubEdit1;
        private CourierGroupBox courierGroupBox3;
        private CourierSubEdit courierSubEdit2;
        private Label label10;
        private CourierLabeledEdit courierLabeledEdit5;
        private TabControl tabControl2;
        private TabPage tabPage3;
        private TabPage tabPage4;
        /// <summary>
        /// Starts disabled in InitializeComponent, which matches the unchecked NPFLCheckBox, so
        /// only the organization variant is editable at first.
        /// </summary>
        private CourierGroupBox NPFLGroupBox;
        private CourierGroupBox courierGroupBox7;
        private CourierSubEdit courierSubEdit3;
        private CourierGroupBox courierGroupBox6;
        private CourierLabeledEdit MiddleNameFLEdit;
        private CourierLabeledEdit FirstNameFLEdit;
        private CourierLabeledEdit LastNameFLEdit;
        private CourierLabeledEdit INNFLEdit;
        private Label label11;
        private Label label12;
        private CourierLabeledEdit courierLabeledEdit6;
        private CourierLabeledEdit courierLabeledEdit7;
        private Label label13;
        private CourierLabeledEdit courierLabeledEdit8;
        private CourierGroupBox courierGroupBox5;
        private PropertyLabel propertyLabel10;
        private PropertyLabel propertyLabel9;
        private PropertyLabel propertyLabel8;
        private PropertyLabel propertyLabel7;
        private CourierDatePicker courierDatePicker6;
        private CourierLabeledEdit courierLabeledEdit9;
        private CourierLabeledEdit courierLabeledEdit10;
        private CourierLabeledEdit courierLabeledEdit11;
        private PropertyLabel propertyLabel6;
        /// <summary>
        /// Reference picker over the "ДокУЛ" category. With UseKeyAsValueText set, it shows the
        /// reference key as its text.
        /// </summary>
        private ReferencePicker КодВидДок;
        private TabPage tabPage5;
        private CourierGroupBox courierGroupBox8;
        private CourierGroupBox courierGroupBox1;
        private CourierGroupBox courierGroupBox9;
        private CourierGroupBox courierGroupBox10;
        private CourierSubEdit courierSubEdit4;
        private CourierGroupBox courierGroupBox11;
        private CourierSubEdit courierSubEdit5;
        private CourierLabeledEdit courierLabeledEdit15;
        private CourierLabeledEdit courierLabeledEdit16;
        private CourierLabeledEdit courierLabeledEdit17;
        private CourierLabeledEdit courierLabeledEdit18;
        public CourierLabeledEdit courierLabeledEdit19;
        /// <summary>
        /// Prefilled in init from the organization's ExtInfo/БИК property and checked against a
        /// nine-digit pattern.
        /// </summary>
        public CourierLabeledEdit BIKEdit;
        private Label label7;
        private CourierLabeledEdit courierLabeledEdit13;
        private CourierDatePicker courierDatePicker1;
        private Label label8;
        private Label label17;
        private CourierLabeledEdit courierLabeledEdit14;
        public Label label18;
        public Label label19;
        public CourierTextBox OKPOEdit;
        public ReferencePicker referencePicker3;
        private CourierGroupBox courierGroupBox12;
        private CourierLabeledEdit courierLabeledEdit25;
        public ReferencePicker referencePicker1;
        public Label label5;
        private Label label21;
        private CourierLabeledEdit courierLabeledEdit12;
        public CourierLabeledEdit courierLabeledEdit21;
        public CourierLabeledEdit courierLabeledEdit22;
        private CourierLabeledEdit courierLabeledEdit24;
        private CourierLabeledEdit courierLabeledEdit26;
        /// <summary>
        /// Checking it enables courierGroupBox12, which starts disabled.
        /// </summary>
        private CourierCheckBox courierCheckBox2;
        public CourierLabeledEdit GarantNumEdit;
        private Label label20;
        private Label label23;
        /// <summary>
        /// Validated against IssueDate in StartDate_CustomCheck, and EndDate is validated against
        /// this value.
        /// </summary>
        private CourierDatePicker StartDate;
        private Label label24;
        public CourierLabeledEdit GarantSumEdit;
        public CourierDatePicker EndDate;
        public CourierDatePicker IssueDate;
        public CourierLabeledEdit courierLabeledEdit20;
        private CourierComboBox GaranttypeBox;
        private Label label14;
        private CourierComboBox VidGarantBox;
        private Label label15;
        /// <summary>
        /// Hidden label whose fixed text "1" is written as the ПризнОбяз attribute, so the user
        /// never edits it.
        /// </summary>
        public CourierLabel IdDocumLabel;
        private Label label25;
        /// <summary>
        /// The columns are added in the order КНД, Период, text description, Отчетный год. The year
        /// therefore sits at cell index 3 and the description at index 2, which is what the grid
        /// XML handler reads.
        /// </summary>
        private CourierGridView courierGridViewSpecification1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        /// <summary>
        /// Hidden label whose fixed text "RUB" is written as the ВалГар attribute.
        /// </summary>
        public CourierLabel courierLabel1;
        private CourierLabeledEdit courierLabeledEdit23;
        private Label label16;
        /// <summary>
        /// Its value is written through ExternalXMLField and is also copied into the generator's
        /// tel field by createGenerator.
        /// </summary>
        private CourierLabeledEdit telOtv;
        private Label label26;

        bool textUpdated = false;

        /// <summary>
        /// Disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Конструктор класса - формирует новую форму и задает её имя
        /// далее формируются имя файла и параметры ДО
        /// </summary>
        public Form1114319_501()
        {
            // These identifiers are set before the plugin-loading check so the form still reports
            // its file prefix, type, code and version when it is created only for registration and
            // has no UI.
            FileNamePrefix = "ON_SVBANKGAR_";
            DocType = "UT229";
            DocCode = "1114319";
            DocVersion = "5.01";
            // While plugins are loading, the form is built without controls. Every member that
            // touches a control assumes this return was not taken.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            // Creates every control and attaches the CustomCheck, CheckedChanged, cell-validation
            // and GenerateExternalXml handlers that the rest of this class relies on.
            InitializeComponent();
            // The sub-edits exist only after InitializeComponent, so these subscriptions must come
            // after it. Each one tidies the address summary produced from InfoLabelTemplate.
            courierSubEdit3.InfoLabel.TextChanged += new EventHandler(InfoLabel_TextChanged);
            courierSubEdit1.InfoLabel.TextChanged += new EventHandler(InfoLabel_TextChanged);
            courierSubEdit2.InfoLabel.TextChanged += new EventHandler(InfoLabel_TextChanged);
            courierSubEdit4.InfoLabel.TextChanged += new EventHandler(InfoLabel_TextChanged);
            courierSubEdit5.InfoLabel.TextChanged += new EventHandler(InfoLabel_TextChanged);
            // The tax authority comes from the local organization and the user cannot edit it. The
            // button handler below puts that value back.
            taxAgency.Enabled = false;
            EditNPButton.Click += (s, e) => { 
                // Reads the code from the engine singleton, not from the engine passed to init, so
                // the button works whenever that instance exists.
                taxAgency.setValue(CourierEngine.Instance.LocalOrganization.getExtProperty("КодНО"));
            };


        }



        /// <summary>
        /// инициализация формы - установка параметров данных о Свед по НП
        /// </summary>
        /// <param name="engine"></param>
        public override void init(CourierEngine engine)
        {
            // The base class is initialized before any field here is set, so the prefills below
            // are applied on top of whatever the base setup left.
            base.init(engine);
            // The guarantor block is prefilled from the local organization's profile. The user can
            // still overwrite any field before export.
            taxAgency.setValue(engine.LocalOrganization.getExtProperty("КодНО"));
            // Name, ИНН and КПП all come from the same abonent info, and each value goes into the
            // matching guarantor field: НаимБанк, ИННБанк and КППБанк.
            courierLabeledEdit17.setValue(engine.LocalOrganization.getAbonentInfo().name);
            courierLabeledEdit16.setValue(engine.LocalOrganization.getAbonentInfo().inn);
            courierLabeledEdit18.setValue(engine.LocalOrganization.getAbonentInfo().kpp);
            // The remaining identifiers come from ExtInfo properties of the local organization:
            // ОГРН, the bank registration number, БИК and ОКПО.
            courierLabeledEdit15.setValue(engine.LocalOrganization.getExtProperty("ExtInfo/OGRN"));
            courierLabeledEdit19.setValue(engine.LocalOrganization.getExtProperty("ExtInfo/РегНомерБанка"));
            BIKEdit.setValue(engine.LocalOrganization.getExtProperty("ExtInfo/БИК"));
            OKPOEdit.setValue(engine.LocalOrganization.getExtProperty("ExtInfo/OKPO"));


          
            // The header КПП box is locked once init has run, so the user cannot change it in this
            // form.
            kppTextBox.Enabled = false;
        }

        /// <summary>
        /// Cleans an address summary built from the template "{$Index}, {$RegionCode}, ...". Empty
        /// parts leave runs of commas and spaces, such as "  , Москва, ," which becomes "Москва".
        /// </summary>
        private void InfoLabel_TextChanged(object sender, EventArgs e)
        {
            Label infoLabel = sender as Label;

            RegexOptions options = RegexOptions.None;
            // Every assignment to Text below raises TextChanged again and re-enters this handler.
            // The recursion stops once a pass leaves the text unchanged.
            Regex regex = new Regex("[ ]{2,}", options);
            // Collapses runs of two or more spaces into one. For example, "Москва   , ул" becomes
            // "Москва , ул".
            infoLabel.Text = regex.Replace(infoLabel.Text, " ");
            regex = new Regex("[,]{2,}", options);
            // Collapses runs of commas, so "Москва,,,ул" becomes "Москва,ул".
            infoLabel.Text = regex.Replace(infoLabel.Text, ",");
            // Removes Windows line breaks anywhere in the summary, keeping it on one line.
            infoLabel.Text = infoLabel.Text.Replace("\r\n", "");
            // Collapsing the runs first still leaves comma-space-comma where one part was empty;
            // this line merges that into a single separator.
            infoLabel.Text = infoLabel.Text.Replace(", ,", ", ");
            // The loop trims commas and then spaces from both ends. A leading space left after the
            // comma pass is removed when the handler runs again.
            char[] chars = { ',', ' ' };
            foreach (char ch in chars)
            {
                infoLabel.Text = infoLabel.Text.TrimStart(ch);
                infoLabel.Text = infoLabel.Text.TrimEnd(ch);
            }
        }

        /// <summary>
        /// Создание нового генератора
        /// </summary>
        /// <returns></returns>
        public override IFormatXMLGenerator createGenerator()
        {
            // The phone number is passed to the generator directly, on top of the value ТелОтв
            // already provides through ExternalXMLField.
            var generator = new Generator_ON_SVBANKGAR(this, docPlugin.getDocument() as CourierDocument);
			// The generator is given the form itself and the plugin's document cast with "as". A
			// document that is not a CourierDocument therefore reaches the generator as null.
			generator.tel = telOtv.getValue ().ToString(); 
            return generator;
        }

        public override string generateDescription()
        {
            // The year in the description comes from the system clock at call time, not from any
            // date field on the form.
            return "КНД:" +DocCode+" Версия:" + DocVersion + " за " + DateTime.Now.Year.ToString() + " год  [Банковская гарантия в электронной форме]";
        }

        /// <summary>
        /// Returns "" for a cell that was never filled (null Value); otherwise returns the trimmed
        /// text.
        /// </summary>
        private string getCell(DataGridViewRow row, int n)
        {
            object o = row.Cells[n].Value;
            if(o == null)
                return "";
            // Trimming means a cell holding "  07 " yields "07", which is the value both the row
            // filter and the attributes see.
            return o.ToString().Trim();
        }

        /// <summary>
        /// Writes one СведДокОсн element per grid row. A row is written only when КНД, Период and
        /// Отчетный год are all non-blank; other rows, including the new-row placeholder, are
        /// skipped without error.
        /// </summary>
        private XmlNode courierGridViewSpecification_GenerateExternalXml(object sender, XmlNode parent)
        {
            // The loop also visits the new-row placeholder. Its cells hold null, so getCell
            // returns "" and the row fails the required-field test below.
            foreach (DataGridViewRow row in courierGridViewSpecification1.Rows)
            {
                string k1 = getCell(row, 0); // код КНД
                string k2 = getCell(row, 1); // период
                string k3 = getCell(row, 2); // текст
                string k4 = getCell(row, 3); // год
                bool del = k1 != null && !string.IsNullOrWhiteSpace(k1.ToString());
                bool per = k2 != null && !string.IsNullOrWhiteSpace(k2.ToString());
                bool tt = k3 != null && !string.IsNullOrWhiteSpace(k3.ToString());
                bool god = k4 != null && !string.IsNullOrWhiteSpace(k4.ToString());
                // The test is equivalent to requiring КНД, Период and year together. For example,
                // КНД "1114319" with Период "21" and a blank year is skipped.
                if (!(del && per) || !god)
                {
                    continue;
                }

                // The element is created from the parent's owner document because a node can only
                // be appended to a tree of the document that created it.
                XmlNode node = parent.OwnerDocument.CreateElement("СведДокОсн");
                XmlUtil.setAttrValueIfNull(node, "КНД", k1.ToString());
                XmlUtil.setAttrValueIfNull(node, "Период", k2.ToString());
                // The text description of the period is optional. When it is blank, the attribute
                // is left out.
                if(tt)
                    XmlUtil.setAttrValueIfNull(node, "ТекстПериод", k3.ToString());
                XmlUtil.setAttrValueIfNull(node, "ОтчГод", k4.ToString());
                parent.AppendChild(node);
            }
            // The parent is returned with the new rows appended; no separate node is built.
            return parent;
        }

        /// <summary>
        /// True only when the column header matches the text, ignoring case and surrounding spaces,
        /// and the edited value is not blank. A blank cell therefore skips every format check
        /// below.
        /// </summary>
        public static bool columnHeaderTextCompare(CourierGridView cgv, DataGridViewCellValidatingEventArgs e, string text)
        {
            // Checks are tied to columns only through this header text. Renaming a header in
            // InitializeComponent silently turns off its format checks.
            return cgv.Columns[e.ColumnIndex].HeaderText.Trim().Equals(text, StringComparison.OrdinalIgnoreCase)
                            && !string.IsNullOrWhiteSpace(e.FormattedValue.ToString());
        }

        /// <summary>
        /// Cleared row-wise, so an error shown for one cell disappears after editing any cell of
        /// the same row ends.
        /// </summary>
        private void courierGridViewSpecification1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Clears the row's error once editing ends. A message set by a validation that did not
            // cancel the edit shows only until this runs.
            courierGridViewSpecification1.Rows[e.RowIndex].ErrorText = string.Empty;
        }

        /// <summary>
        /// Format checks for the basis-document grid. Setting e.Cancel keeps the user in the cell
        /// until the value passes.
        /// </summary>
        private void courierGridViewSpecification1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // The new-row placeholder is not validated, so the user can leave it empty.
            if(courierGridViewSpecification1.Rows[e.RowIndex].IsNewRow)
                return;
            if (columnHeaderTextCompare(courierGridViewSpecification1, e, "КНД") 
                || columnHeaderTextCompare(courierGridViewSpecification1, e, "Период")
                || columnHeaderTextCompare(courierGridViewSpecification1, e, "Отчетный год"))
            {
                if (string.IsNullOrWhiteSpace(e.FormattedValue.ToString()))
                {
                    courierGridViewSpecification1.Rows[e.RowIndex].ErrorText
                        = "Столбец '" + courierGridViewSpecification1.Columns[e.ColumnIndex].HeaderText + "' не может быть пустым";
                }
            }
            // The period must be two digits and also one of the codes 01 through 25. For example,
            // "07" passes, while "7", "00" and "26" are rejected.
            if (columnHeaderTextCompare(courierGridViewSpecification1, e, "Период"))
            {
                // getNumberRegex("2") yields "^\d{2}$", so any two digits pass here and the list
                // below narrows them.
                if (!Regex.IsMatch(e.FormattedValue.ToString(), CourierPluginCustomForms.Form1114319_501.getNumberRegex("2")))
                {
                    courierGridViewSpecification1.Rows[e.RowIndex].ErrorText =
                                "Неверный формат периода!";

                    e.Cancel = true;
                }
                else
                {
                    try
                    {
                        string text = (e.FormattedValue.ToString());
                        string[] periods = new string[] { "01", "02", "03", "04", "05", "06", "07", "08", "09", "10", "11", "12", "13", "14", "15", "16", "17", "18", "19", "20", "21", "22", "23", "24", "25" };
                        
                        if (!periods.Contains(text))
                        {
                            courierGridViewSpecification1.Rows[e.RowIndex].ErrorText
                                = "Период принимает значения от 01 до 25!";
                            e.Cancel = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        courierGridViewSpecification1.Rows[e.RowIndex].ErrorText
                                = ex.Message;
                        e.Cancel = true;
                    }
                }
            }
            if (columnHeaderTextCompare(courierGridViewSpecification1, e, "Отчетный год"))
            {
                // The year must be exactly four digits, for example "2016". Its range is not
                // checked.
                if (!Regex.IsMatch(e.FormattedValue.ToString(), CourierPluginCustomForms.Form1114319_501.getNumberRegex("4")))
                {
                    courierGridViewSpecification1.Rows[e.RowIndex].ErrorText =
                                "Неверный формат года!";

                    e.Cancel = true;
                }
            }
            if (columnHeaderTextCompare(courierGridViewSpecification1, e, "КНД"))
            {
                // КНД must be exactly seven digits, for example "1114319".
                if (!Regex.IsMatch(e.FormattedValue.ToString(), CourierPluginCustomForms.Form1114319_501.getNumberRegex("7")))
                {
                    courierGridViewSpecification1.Rows[e.RowIndex].ErrorText =
                                "Неверный формат КНД!";

                    e.Cancel = true;
                }
            }
            if (columnHeaderTextCompare(courierGridViewSpecification1, e, "Текстовое описание налогового периода"))
            {
                // Allows 1 to 255 characters on a single line. "." does not match a newline, so
                // text containing a line break is rejected.
                if (!Regex.IsMatch(e.FormattedValue.ToString(), "^.{1,255}$"))
                {
                    courierGridViewSpecification1.Rows[e.RowIndex].ErrorText
                        = "Нарушено максимально допустимое форматом (255) количество символов в строке!";

                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Возвращает регулярное выражение для строки из цифр
        /// </summary>
        /// <param name="lenght">длина строки с цифрами</param>
        /// <returns></returns>
        public static string getNumberRegex(string lenght)
        {
            
            // With no length, the pattern accepts one or more digits: "^\d+$".
            if (lenght == null)
            {
                return "^\\d+$";
            }
            else
            {
                // The length is inserted as text. "7" gives "^\d{7}$", and a string such as "2,4"
                // would give "^\d{2,4}$", a length range.
                return "^\\d{" + lenght + "}$";
            }
        }

        /// <summary>
        /// Each of the five address handlers follows this pattern: pass the sub-edit's cleaned
        /// summary and its own ExternalXMLField to GenerateExternalXML1. Here, courierSubEdit3
        /// writes АдрМЖ.
        /// </summary>
        private XmlNode courierSubEdit3_GenerateExternalXml(object sender, XmlNode parent)
        {
            GenerateExternalXML1(courierSubEdit3.InfoLabel.Text, courierSubEdit3.ExternalXMLField, parent);
            return parent;
        }

        private XmlNode courierSubEdit1_GenerateExternalXml(object sender, XmlNode parent)
        {
            // Writes the principal's legal address as ЮрАдрес.
            GenerateExternalXML1(courierSubEdit1.InfoLabel.Text, courierSubEdit1.ExternalXMLField, parent);
            return parent;
        }

        private XmlNode courierSubEdit2_GenerateExternalXml(object sender, XmlNode parent)
        {
            // Writes the principal's postal address as ПочтАдрес.
            GenerateExternalXML1(courierSubEdit2.InfoLabel.Text, courierSubEdit2.ExternalXMLField, parent);
            return parent;
        }

        private XmlNode courierSubEdit5_GenerateExternalXml(object sender, XmlNode parent)
        {
            // Writes the guarantor's legal address as ЮрАдрес inside the guarantor block.
            GenerateExternalXML1(courierSubEdit5.InfoLabel.Text, courierSubEdit5.ExternalXMLField, parent);
            return parent;
        }

        private XmlNode courierSubEdit4_GenerateExternalXml(object sender, XmlNode parent)
        {
            // Writes the address for payment demands as АдрГар.
            GenerateExternalXML1(courierSubEdit4.InfoLabel.Text, courierSubEdit4.ExternalXMLField, parent);
            return parent;
        }
        /// <summary>
        /// The assignment to InnerXml throws XmlException when the address text is not a
        /// well-formed XML fragment, which stops the export. Otherwise the raw text is written as
        /// the attribute named by xmltag.
        /// </summary>
        public static void GenerateExternalXML1(string xmlstring, string xmltag, XmlNode node)
        {
            XmlDocument doc = new XmlDocument(); 
            // A root element is needed so that InnerXml has an element to parse the text into.
            doc.AppendChild(doc.CreateElement("Root")); 
            XmlElement rootele = doc.DocumentElement; 
            // Plain text is valid content, so an ordinary address passes. An unescaped "&" or "<"
            // throws instead.
            rootele.InnerXml = xmlstring; 
            // The scratch document is discarded. It serves only as the parse check, and the
            // unmodified text goes into the attribute.
            XmlUtil.setAttrValueIfNull(node, xmltag, xmlstring);
        }

        /// <summary>
        /// Attached to the organization ИНН field. Empty input passes here because emptiness is
        /// left to the Required flag. Any other value must pass TaxHelper.checkINN, whose message
        /// becomes the error.
        /// </summary>
        private bool courierLabeledEdit5_CustomCheck(object sender, out string errorMessage)
        {
            // This handler is attached to courierLabeledEditINNUL in InitializeComponent, not to
            // courierLabeledEdit5.
            errorMessage = "";
            CourierLabeledEdit COURIERLABELEDEDIT = sender as CourierLabeledEdit;
            // A sender that is not a labeled edit is accepted without checks.
            if (COURIERLABELEDEDIT == null)
                return true;
            if (!string.IsNullOrEmpty(COURIERLABELEDEDIT.getValue()))
                errorMessage = TaxHelper.checkINN(COURIERLABELEDEDIT.getValue());
            // A null or empty message from TaxHelper counts as a pass.
            return String.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// Exactly one principal variant is editable: the sole proprietor group when checked, the
        /// organization group otherwise.
        /// </summary>
        private void courierCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The two assignments are opposite, so toggling the box swaps which group is editable.
            NPFLGroupBox.Enabled = NPFLCheckBox.Checked;
            NPULGroupBox.Enabled = !NPFLCheckBox.Checked;
        }


        /// <summary>
        /// Проверка формы на корректность заполнения
        /// </summary>
        /// <returns></returns>
        protected override bool customCheck()
        {
            // Base checks run first, and their failure stops the form check.
            if (!base.customCheck())
                return false;
            // In one-window mode, the tax authority chosen in the top panel must equal the КодНО
            // of the local organization.
            if (CourierEngine.isOneWindowMode()
                && Engine.LocalOrganization.getExtProperty("КодНО") != taxAgency.getValue())
            {
                // The message includes the required code so the user knows which authority to
                // choose.
                GenericArmGUI.getInstance().showErrorMessage("При работе в режиме КН (одно окно) в верхней панели Вы должны выбирать НО по месту учета (" + Engine.LocalOrganization.getExtProperty("КодНО") + ")");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the issue date of the principal's identity document.
        /// </summary>
        private bool courierDatePicker6_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // Now includes the time of day, so any date up to and including today passes. The same
            // holds for the licence and issue dates below.
            if (courierDatePicker6.Value.Date > DateTime.Now)
            {
                errorMessage = "Дата выдачи документа не может быть больше текущей даты";
            }
            return    string.IsNullOrEmpty(errorMessage);
        }

        private bool courierDatePicker1_CustomCheck(object sender, out string errorMessage)
        {
           errorMessage = "";

           // Checks the guarantor's licence issue date.
           if (courierDatePicker1.Value.Date > DateTime.Now)
           {
               errorMessage = "Дата выдачи лицензии не может быть больше текущей даты";
           }
           return string.IsNullOrEmpty(errorMessage);
        }

        private bool IssueDate_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // Checks the guarantee issue date. StartDate_CustomCheck builds on this value.
            if (IssueDate.Value.Date > DateTime.Now)
                {
                    errorMessage = "Дата выдачи гарантии не может быть больше текущей даты";
                }
            return string.IsNullOrEmpty(errorMessage);
        }

        private bool StartDate_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // Together with the end-date check, this enforces issue ≤ start ≤ end. Equal dates are
            // allowed, for example all three on the same day.
            if (StartDate.Value.Date < IssueDate.Value.Date)
                {
                    errorMessage = "Дата начала действия гарантии не может быть меньше даты ее выдачи";
                }
            return string.IsNullOrEmpty(errorMessage);
        }

        private bool EndDate_CustomCheck(object sender, out string errorMessage)
        {
            errorMessage = "";
            // Only the date parts are compared. For example, with issue and start on one day, an
            // end date on the previous day is rejected, while the same day passes.
            if (EndDate.Value.Date < StartDate.Value.Date)
                {
                    errorMessage = "Дата окончания действия гарантии не может быть меньше даты начала";
                }
            return string.IsNullOrEmpty(errorMessage);
        }

        /// <summary>
        /// The branch group starts disabled. Checking this box enables it so the branch details can
        /// be filled in.
        /// </summary>
        private void courierCheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the group again leaves whatever was typed in its fields in place.
            courierGroupBox12.Enabled = courierCheckBox2.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when it was set; base.Dispose runs in every case
            // afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree whose ExternalXMLField values nest into the XML. СвНО holds the
        /// beneficiary's authority code, name and ОГРН. СвНП holds the principal tab, with the НПЮЛ
        /// and НПИП variants. СведГарант holds СведБанк and the optional СведФилБанк branch block.
        /// СведБанкГар holds the guarantee details and the СведДокОсн grid. Groups with an empty
        /// ExternalXMLField only lay out their address sub-edits. This method also wires the date,
        /// ИНН, checkbox, grid and address handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CourierPluginCustomForms.Form1114319_501));
            this.referenceFillerBtn2 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.TaxCodeNPEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            courierGroupBox4 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.NPULGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.courierGroupBox3 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierSubEdit2 = new Courier.NET.VisualComponents.CourierSubEdit();
            this.courierGroupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierSubEdit1 = new Courier.NET.VisualComponents.CourierSubEdit();
            this.courierLabeledEdit5 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label9 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.courierLabeledEdit4 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit3 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit2 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.referenceFillerBtn1 = new Courier.NET.VisualComponents.ReferenceFillerBtn();
            this.courierLabeledEditINNUL = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditNameOrg = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEditKPPUL = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.NPFLGroupBox = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierLabeledEdit23 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox5 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.propertyLabel10 = new Courier.NET.VisualComponents.PropertyLabel();
            this.propertyLabel9 = new Courier.NET.VisualComponents.PropertyLabel();
            this.propertyLabel8 = new Courier.NET.VisualComponents.PropertyLabel();
            this.propertyLabel7 = new Courier.NET.VisualComponents.PropertyLabel();
            this.courierDatePicker6 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabeledEdit9 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit10 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit11 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.propertyLabel6 = new Courier.NET.VisualComponents.PropertyLabel();
            this.КодВидДок = new Courier.NET.VisualComponents.ReferencePicker();
            this.label13 = new System.Windows.Forms.Label();
            this.INNFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit8 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.courierLabeledEdit6 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit7 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox7 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierSubEdit3 = new Courier.NET.VisualComponents.CourierSubEdit();
            this.courierGroupBox6 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.MiddleNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.FirstNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.LastNameFLEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.NPFLCheckBox = new Courier.NET.VisualComponents.CourierCheckBox();
            this.groupBox2 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierLabeledEdit1 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.NONPNameEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.courierGroupBox1 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierCheckBox2 = new Courier.NET.VisualComponents.CourierCheckBox();
            this.courierGroupBox12 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierLabeledEdit25 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.referencePicker1 = new Courier.NET.VisualComponents.ReferencePicker();
            this.label5 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.courierLabeledEdit12 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit21 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit22 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit24 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit26 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox9 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.referencePicker3 = new Courier.NET.VisualComponents.ReferencePicker();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.OKPOEdit = new Courier.NET.VisualComponents.CourierTextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.courierLabeledEdit14 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.courierLabeledEdit13 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierDatePicker1 = new Courier.NET.VisualComponents.CourierDatePicker();
            this.courierLabeledEdit19 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.BIKEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierGroupBox10 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierSubEdit4 = new Courier.NET.VisualComponents.CourierSubEdit();
            this.courierGroupBox11 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.courierSubEdit5 = new Courier.NET.VisualComponents.CourierSubEdit();
            this.courierLabeledEdit15 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit16 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit17 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.courierLabeledEdit18 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.courierGroupBox8 = new Courier.NET.VisualComponents.CourierGroupBox();
            this.label26 = new System.Windows.Forms.Label();
            this.courierLabel1 = new Courier.NET.VisualComponents.CourierLabel();
            this.label25 = new System.Windows.Forms.Label();
            this.courierGridViewSpecification1 = new Courier.NET.VisualComponents.CourierGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IdDocumLabel = new Courier.NET.VisualComponents.CourierLabel();
            this.GaranttypeBox = new Courier.NET.VisualComponents.CourierComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.VidGarantBox = new Courier.NET.VisualComponents.CourierComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.courierLabeledEdit20 = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.GarantNumEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label20 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.StartDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.label24 = new System.Windows.Forms.Label();
            this.GarantSumEdit = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.EndDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.IssueDate = new Courier.NET.VisualComponents.CourierDatePicker();
            this.telOtv = new Courier.NET.VisualComponents.CourierLabeledEdit();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.documentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            courierGroupBox4.SuspendLayout();
            this.tabControl2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.NPULGroupBox.SuspendLayout();
            this.courierGroupBox3.SuspendLayout();
            this.courierGroupBox2.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.NPFLGroupBox.SuspendLayout();
            this.courierGroupBox5.SuspendLayout();
            this.courierGroupBox7.SuspendLayout();
            this.courierGroupBox6.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.courierGroupBox1.SuspendLayout();
            this.courierGroupBox12.SuspendLayout();
            this.courierGroupBox9.SuspendLayout();
            this.courierGroupBox10.SuspendLayout();
            this.courierGroupBox11.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.courierGroupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSpecification1)).BeginInit();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.ForeColor = System.Drawing.Color.Black;
            this.label3.Location = new System.Drawing.Point(388, 19);
            // 
            // label2
            // 
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(35, 22);
            this.label2.Size = new System.Drawing.Size(36, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Банк";
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(3, 51);
            // 
            // label22
            // 
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.Location = new System.Drawing.Point(392, 54);
            // 
            // kppTextBox
            // 
            this.kppTextBox.ForeColor = System.Drawing.Color.Black;
            this.kppTextBox.Location = new System.Drawing.Point(428, 16);
            this.kppTextBox.TabIndex = 1;
            // 
            // signerComboBox
            // 
            this.signerComboBox.Description = "Подписант (руководитель или ответственное лицо)";
            this.signerComboBox.ExternalXMLField = "СвНП";
            this.signerComboBox.ForeColor = System.Drawing.Color.Black;
            this.signerComboBox.Location = new System.Drawing.Point(92, 46);
            this.signerComboBox.TabIndex = 2;
            this.signerComboBox.ToolTipText = "Если в списке подписантов отсутствует Ответственное лицо, то внесите его в справ" +
    "очник Физлиц (закройте эту форму и заполните справочник)";
            // 
            // npComboBox
            // 
            this.npComboBox.Enabled = false;
            this.npComboBox.ForeColor = System.Drawing.Color.Black;
            this.npComboBox.Location = new System.Drawing.Point(92, 19);
            // 
            // taxAgency
            // 
            this.taxAgency.ForeColor = System.Drawing.Color.Black;
            this.taxAgency.Location = new System.Drawing.Point(428, 46);
            this.taxAgency.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.telOtv);
            this.groupBox1.ForeColor = System.Drawing.Color.Black;
            this.groupBox1.Location = new System.Drawing.Point(0, 62);
            this.groupBox1.Size = new System.Drawing.Size(861, 77);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.Controls.SetChildIndex(this.npComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.signerComboBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label1, 0);
            this.groupBox1.Controls.SetChildIndex(this.label2, 0);
            this.groupBox1.Controls.SetChildIndex(this.kppTextBox, 0);
            this.groupBox1.Controls.SetChildIndex(this.label3, 0);
            this.groupBox1.Controls.SetChildIndex(this.label22, 0);
            this.groupBox1.Controls.SetChildIndex(this.taxAgency, 0);
            this.groupBox1.Controls.SetChildIndex(this.EditNPButton, 0);
            this.groupBox1.Controls.SetChildIndex(this.telOtv, 0);
            this.groupBox1.Controls.SetChildIndex(this.label16, 0);
            // 
            // documentPanel
            // 
            this.documentPanel.Controls.Add(this.tabControl1);
            this.documentPanel.Controls.Add(this.groupBox2);
            this.documentPanel.ForeColor = System.Drawing.Color.Black;
            this.documentPanel.Location = new System.Drawing.Point(0, 139);
            this.documentPanel.Size = new System.Drawing.Size(861, 492);
            this.documentPanel.TabIndex = 2;
            this.documentPanel.Text = "Документ";
            // 
            // EditNPButton
            // 
            this.EditNPButton.ForeColor = System.Drawing.Color.Black;
            this.EditNPButton.Location = new System.Drawing.Point(359, 17);
            // 
            // panel1
            // 
            this.panel1.ForeColor = System.Drawing.Color.Black;
            this.panel1.Location = new System.Drawing.Point(0, 631);
            this.panel1.Size = new System.Drawing.Size(861, 45);
            // 
            // F12HintLabel
            // 
            this.F12HintLabel.ForeColor = System.Drawing.Color.FloralWhite;
            // 
            // referenceFillerBtn2
            // 
            this.referenceFillerBtn2.Location = new System.Drawing.Point(584, 15);
            this.referenceFillerBtn2.Name = "referenceFillerBtn2";
            this.referenceFillerBtn2.RefCategory = "AGENCIES";
            this.referenceFillerBtn2.RefColumns = "TaxCodeNPEdit=Код НО;NONPNameEdit=Наименование";
            this.referenceFillerBtn2.Size = new System.Drawing.Size(104, 23);
            this.referenceFillerBtn2.TabIndex = 2;
            // 
            // TaxCodeNPEdit
            // 
            this.TaxCodeNPEdit.CheckPattern = "^([0-9]{4})$";
            this.TaxCodeNPEdit.Description = "Код налогового органа по месту  учета налогоплательщика";
            this.TaxCodeNPEdit.DontCheckEmpty = false;
            this.TaxCodeNPEdit.ExternalXMLField = "КодНО";
            this.TaxCodeNPEdit.ExternalXMLWriteEmpty = false;
            this.TaxCodeNPEdit.form = null;
            this.TaxCodeNPEdit.IsDocHeader = false;
            this.TaxCodeNPEdit.IsExternalXMLAttr = true;
            this.TaxCodeNPEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.TaxCodeNPEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.TaxCodeNPEdit.LabelText = "Код НО";
            this.TaxCodeNPEdit.Location = new System.Drawing.Point(9, 15);
            this.TaxCodeNPEdit.MaxTextLength = 4;
            this.TaxCodeNPEdit.Name = "TaxCodeNPEdit";
            this.TaxCodeNPEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.TaxCodeNPEdit.ReadOnly = false;
            this.TaxCodeNPEdit.Required = true;
            this.TaxCodeNPEdit.Size = new System.Drawing.Size(115, 21);
            this.TaxCodeNPEdit.TabIndex = 0;
            this.TaxCodeNPEdit.ToolTipText = null;
            this.TaxCodeNPEdit.TrimTextValue = false;
            this.TaxCodeNPEdit.XmlTagName = "КодНОНП";
            // 
            // courierGroupBox4
            // 
            courierGroupBox4.Controls.Add(this.tabControl2);
            courierGroupBox4.Controls.Add(this.label6);
            courierGroupBox4.Controls.Add(this.NPFLCheckBox);
            courierGroupBox4.Description = null;
            courierGroupBox4.ExternalXMLField = "СвНП";
            courierGroupBox4.Location = new System.Drawing.Point(2, 5);
            courierGroupBox4.Name = "courierGroupBox4";
            courierGroupBox4.Size = new System.Drawing.Size(848, 382);
            courierGroupBox4.TabIndex = 0;
            courierGroupBox4.TabStop = false;
            courierGroupBox4.Text = "Сведения о принципале";
            courierGroupBox4.ToolTipText = null;
            // 
            // tabControl2
            // 
            this.tabControl2.Controls.Add(this.tabPage3);
            this.tabControl2.Controls.Add(this.tabPage4);
            this.tabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl2.Location = new System.Drawing.Point(3, 33);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            this.tabControl2.Size = new System.Drawing.Size(842, 346);
            this.tabControl2.TabIndex = 4;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.NPULGroupBox);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(834, 320);
            this.tabPage3.TabIndex = 0;
            this.tabPage3.Text = "Принципал – организация";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // NPULGroupBox
            // 
            this.NPULGroupBox.Controls.Add(this.label10);
            this.NPULGroupBox.Controls.Add(this.courierGroupBox3);
            this.NPULGroupBox.Controls.Add(this.courierGroupBox2);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEdit5);
            this.NPULGroupBox.Controls.Add(this.label9);
            this.NPULGroupBox.Controls.Add(this.label4);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEdit4);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEdit3);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEdit2);
            this.NPULGroupBox.Controls.Add(this.referenceFillerBtn1);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditINNUL);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditNameOrg);
            this.NPULGroupBox.Controls.Add(this.courierLabeledEditKPPUL);
            this.NPULGroupBox.Description = null;
            this.NPULGroupBox.ExternalXMLField = "НПЮЛ";
            this.NPULGroupBox.Location = new System.Drawing.Point(0, 4);
            this.NPULGroupBox.Name = "NPULGroupBox";
            this.NPULGroupBox.Size = new System.Drawing.Size(831, 238);
            this.NPULGroupBox.TabIndex = 2;
            this.NPULGroupBox.TabStop = false;
            this.NPULGroupBox.Text = "НП ЮЛ";
            this.NPULGroupBox.ToolTipText = null;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 211);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(132, 13);
            this.label10.TabIndex = 15;
            this.label10.Text = "Номер расчетного счета";
            // 
            // courierGroupBox3
            // 
            this.courierGroupBox3.Controls.Add(this.courierSubEdit2);
            this.courierGroupBox3.Description = "Почтовый адрес Принципала";
            this.courierGroupBox3.ExternalXMLField = "";
            this.courierGroupBox3.Location = new System.Drawing.Point(3, 149);
            this.courierGroupBox3.Name = "courierGroupBox3";
            this.courierGroupBox3.Size = new System.Drawing.Size(828, 50);
            this.courierGroupBox3.TabIndex = 13;
            this.courierGroupBox3.TabStop = false;
            this.courierGroupBox3.Text = "Почтовый адрес";
            this.courierGroupBox3.ToolTipText = null;
            // 
            // courierSubEdit2
            // 
            this.courierSubEdit2.CheckPattern = null;
            this.courierSubEdit2.Description = null;
            this.courierSubEdit2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierSubEdit2.DontCheckEmpty = false;
            this.courierSubEdit2.ExternalXMLField = "ПочтАдрес";
            this.courierSubEdit2.ExternalXMLWriteEmpty = false;
            this.courierSubEdit2.form = null;
            this.courierSubEdit2.InfoLabelTemplate = new string[] {
        "{$Index}, {$RegionCode}, {$District} {$DistrictType}, {$City}, {$Locality} {$Locality" +
            "Type}, {$Street} {$StreetType}, {$House} {$Corp} {$Apartment}"};
            this.courierSubEdit2.IsDocHeader = false;
            this.courierSubEdit2.IsExternalXMLAttr = true;
            this.courierSubEdit2.Location = new System.Drawing.Point(3, 15);
            this.courierSubEdit2.Name = "courierSubEdit2";
            this.courierSubEdit2.Required = true;
            this.courierSubEdit2.Size = new System.Drawing.Size(822, 32);
            this.courierSubEdit2.SubEditForm = "Address";
            this.courierSubEdit2.TabIndex = 0;
            this.courierSubEdit2.ToolTipText = null;
            this.courierSubEdit2.XmlTagName = "CourierSubEdit_ПочтАдрес";
            this.courierSubEdit2.GenerateExternalXml += new Courier.NET.VisualComponents.CourierSubEdit.GenerateXMLEventHandler(this.courierSubEdit2_GenerateExternalXml);
            // 
            // courierGroupBox2
            // 
            this.courierGroupBox2.Controls.Add(this.courierSubEdit1);
            this.courierGroupBox2.Description = "Юридический адрес Принципала";
            this.courierGroupBox2.ExternalXMLField = "";
            this.courierGroupBox2.Location = new System.Drawing.Point(3, 97);
            this.courierGroupBox2.Name = "courierGroupBox2";
            this.courierGroupBox2.Size = new System.Drawing.Size(828, 50);
            this.courierGroupBox2.TabIndex = 12;
            this.courierGroupBox2.TabStop = false;
            this.courierGroupBox2.Text = "Юридический адрес";
            this.courierGroupBox2.ToolTipText = null;
            // 
            // courierSubEdit1
            // 
            this.courierSubEdit1.CheckPattern = null;
            this.courierSubEdit1.Description = null;
            this.courierSubEdit1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierSubEdit1.DontCheckEmpty = false;
            this.courierSubEdit1.ExternalXMLField = "ЮрАдрес";
            this.courierSubEdit1.ExternalXMLWriteEmpty = false;
            this.courierSubEdit1.form = null;
            this.courierSubEdit1.InfoLabelTemplate = new string[] {
        "{$Index}, {$RegionCode}, {$District} {$DistrictType}, {$City}, {$Locality} {$Locality" +
            "Type}, {$Street} {$StreetType}, {$House} {$Corp} {$Apartment}"};
            this.courierSubEdit1.IsDocHeader = false;
            this.courierSubEdit1.IsExternalXMLAttr = true;
            this.courierSubEdit1.Location = new System.Drawing.Point(3, 15);
            this.courierSubEdit1.Name = "courierSubEdit1";
            this.courierSubEdit1.Required = true;
            this.courierSubEdit1.Size = new System.Drawing.Size(822, 32);
            this.courierSubEdit1.SubEditForm = "Address";
            this.courierSubEdit1.TabIndex = 0;
            this.courierSubEdit1.ToolTipText = null;
            this.courierSubEdit1.XmlTagName = "CourierSubEdit_ЮрАдрес";
            this.courierSubEdit1.GenerateExternalXml += new Courier.NET.VisualComponents.CourierSubEdit.GenerateXMLEventHandler(this.courierSubEdit1_GenerateExternalXml);
            // 
            // courierLabeledEdit5
            // 
            this.courierLabeledEdit5.CheckPattern = "^\\w{20}$";
            this.courierLabeledEdit5.Description = "Номер расчетного счета";
            this.courierLabeledEdit5.DontCheckEmpty = false;
            this.courierLabeledEdit5.ExternalXMLField = "НомРасчСчет";
            this.courierLabeledEdit5.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit5.form = null;
            this.courierLabeledEdit5.IsDocHeader = false;
            this.courierLabeledEdit5.IsExternalXMLAttr = true;
            this.courierLabeledEdit5.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit5.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit5.LabelText = "";
            this.courierLabeledEdit5.Location = new System.Drawing.Point(143, 208);
            this.courierLabeledEdit5.MaxTextLength = 20;
            this.courierLabeledEdit5.Name = "courierLabeledEdit5";
            this.courierLabeledEdit5.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit5.ReadOnly = false;
            this.courierLabeledEdit5.Required = false;
            this.courierLabeledEdit5.Size = new System.Drawing.Size(270, 24);
            this.courierLabeledEdit5.TabIndex = 14;
            this.courierLabeledEdit5.ToolTipText = null;
            this.courierLabeledEdit5.TrimTextValue = true;
            this.courierLabeledEdit5.XmlTagName = "naimOrg39999";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(165, 79);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(144, 13);
            this.label9.TabIndex = 9;
            this.label9.Text = "Филиал банка принципала";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(165, 51);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Банк принципала";
            // 
            // courierLabeledEdit4
            // 
            this.courierLabeledEdit4.CheckPattern = null;
            this.courierLabeledEdit4.Description = "Полное наименование филиала банка Принципала";
            this.courierLabeledEdit4.DontCheckEmpty = false;
            this.courierLabeledEdit4.ExternalXMLField = "НаимФБанк";
            this.courierLabeledEdit4.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit4.form = null;
            this.courierLabeledEdit4.IsDocHeader = false;
            this.courierLabeledEdit4.IsExternalXMLAttr = true;
            this.courierLabeledEdit4.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit4.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit4.LabelText = "";
            this.courierLabeledEdit4.Location = new System.Drawing.Point(311, 76);
            this.courierLabeledEdit4.MaxTextLength = 1000;
            this.courierLabeledEdit4.Name = "courierLabeledEdit4";
            this.courierLabeledEdit4.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit4.ReadOnly = false;
            this.courierLabeledEdit4.Required = false;
            this.courierLabeledEdit4.Size = new System.Drawing.Size(516, 24);
            this.courierLabeledEdit4.TabIndex = 7;
            this.courierLabeledEdit4.ToolTipText = null;
            this.courierLabeledEdit4.TrimTextValue = true;
            this.courierLabeledEdit4.XmlTagName = "naimOrg2";
            // 
            // courierLabeledEdit3
            // 
            this.courierLabeledEdit3.CheckPattern = null;
            this.courierLabeledEdit3.Description = "Полное наименование банка Принципала";
            this.courierLabeledEdit3.DontCheckEmpty = false;
            this.courierLabeledEdit3.ExternalXMLField = "НаимБанк";
            this.courierLabeledEdit3.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit3.form = null;
            this.courierLabeledEdit3.IsDocHeader = false;
            this.courierLabeledEdit3.IsExternalXMLAttr = true;
            this.courierLabeledEdit3.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit3.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit3.LabelText = "";
            this.courierLabeledEdit3.Location = new System.Drawing.Point(269, 48);
            this.courierLabeledEdit3.MaxTextLength = 1000;
            this.courierLabeledEdit3.Name = "courierLabeledEdit3";
            this.courierLabeledEdit3.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit3.ReadOnly = false;
            this.courierLabeledEdit3.Required = false;
            this.courierLabeledEdit3.Size = new System.Drawing.Size(558, 24);
            this.courierLabeledEdit3.TabIndex = 6;
            this.courierLabeledEdit3.ToolTipText = null;
            this.courierLabeledEdit3.TrimTextValue = true;
            this.courierLabeledEdit3.XmlTagName = "naimOrg1";
            // 
            // courierLabeledEdit2
            // 
            this.courierLabeledEdit2.CheckPattern = "^([0-9]{13})$";
            this.courierLabeledEdit2.Description = "ОГРН";
            this.courierLabeledEdit2.DontCheckEmpty = false;
            this.courierLabeledEdit2.ExternalXMLField = "ОГРН";
            this.courierLabeledEdit2.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit2.form = null;
            this.courierLabeledEdit2.IsDocHeader = false;
            this.courierLabeledEdit2.IsExternalXMLAttr = true;
            this.courierLabeledEdit2.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit2.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit2.LabelText = "ОГРН";
            this.courierLabeledEdit2.Location = new System.Drawing.Point(3, 76);
            this.courierLabeledEdit2.MaxTextLength = 13;
            this.courierLabeledEdit2.Name = "courierLabeledEdit2";
            this.courierLabeledEdit2.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit2.ReadOnly = false;
            this.courierLabeledEdit2.Required = true;
            this.courierLabeledEdit2.Size = new System.Drawing.Size(158, 25);
            this.courierLabeledEdit2.TabIndex = 5;
            this.courierLabeledEdit2.ToolTipText = null;
            this.courierLabeledEdit2.TrimTextValue = true;
            this.courierLabeledEdit2.XmlTagName = "ogrn11111111";
            // 
            // referenceFillerBtn1
            // 
            this.referenceFillerBtn1.Location = new System.Drawing.Point(729, 17);
            this.referenceFillerBtn1.Name = "referenceFillerBtn1";
            this.referenceFillerBtn1.RefCategory = "SvedUL";
            this.referenceFillerBtn1.RefColumns = "courierLabeledEditNameOrg=Наименование ЮЛ;courierLabeledEditINNUL=ИНН;courierL" +
    "abeledEditKPPUL=КПП;courierSubEdit1=Адрес;";
            this.referenceFillerBtn1.Size = new System.Drawing.Size(93, 23);
            this.referenceFillerBtn1.TabIndex = 3;
            // 
            // courierLabeledEditINNUL
            // 
            this.courierLabeledEditINNUL.CheckPattern = "^([0-9]{10})$";
            this.courierLabeledEditINNUL.Description = "ИНН организации";
            this.courierLabeledEditINNUL.DontCheckEmpty = false;
            this.courierLabeledEditINNUL.ExternalXMLField = "ИННЮЛ";
            this.courierLabeledEditINNUL.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditINNUL.form = null;
            this.courierLabeledEditINNUL.IsDocHeader = false;
            this.courierLabeledEditINNUL.IsExternalXMLAttr = true;
            this.courierLabeledEditINNUL.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditINNUL.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditINNUL.LabelText = "ИНН";
            this.courierLabeledEditINNUL.Location = new System.Drawing.Point(8, 19);
            this.courierLabeledEditINNUL.MaxTextLength = 10;
            this.courierLabeledEditINNUL.Name = "courierLabeledEditINNUL";
            this.courierLabeledEditINNUL.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditINNUL.ReadOnly = false;
            this.courierLabeledEditINNUL.Required = true;
            this.courierLabeledEditINNUL.Size = new System.Drawing.Size(153, 25);
            this.courierLabeledEditINNUL.TabIndex = 1;
            this.courierLabeledEditINNUL.ToolTipText = null;
            this.courierLabeledEditINNUL.TrimTextValue = true;
            this.courierLabeledEditINNUL.XmlTagName = "orgInn";
            this.courierLabeledEditINNUL.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierLabeledEdit5_CustomCheck);
            // 
            // courierLabeledEditNameOrg
            // 
            this.courierLabeledEditNameOrg.CheckPattern = null;
            this.courierLabeledEditNameOrg.Description = "Наименование организации";
            this.courierLabeledEditNameOrg.DontCheckEmpty = false;
            this.courierLabeledEditNameOrg.ExternalXMLField = "НаимОрг";
            this.courierLabeledEditNameOrg.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditNameOrg.form = null;
            this.courierLabeledEditNameOrg.IsDocHeader = false;
            this.courierLabeledEditNameOrg.IsExternalXMLAttr = true;
            this.courierLabeledEditNameOrg.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditNameOrg.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditNameOrg.LabelText = "Наим. организации";
            this.courierLabeledEditNameOrg.Location = new System.Drawing.Point(164, 19);
            this.courierLabeledEditNameOrg.MaxTextLength = 1000;
            this.courierLabeledEditNameOrg.Name = "courierLabeledEditNameOrg";
            this.courierLabeledEditNameOrg.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditNameOrg.ReadOnly = false;
            this.courierLabeledEditNameOrg.Required = true;
            this.courierLabeledEditNameOrg.Size = new System.Drawing.Size(559, 24);
            this.courierLabeledEditNameOrg.TabIndex = 0;
            this.courierLabeledEditNameOrg.ToolTipText = null;
            this.courierLabeledEditNameOrg.TrimTextValue = true;
            this.courierLabeledEditNameOrg.XmlTagName = "naimOrg";
            // 
            // courierLabeledEditKPPUL
            // 
            this.courierLabeledEditKPPUL.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.courierLabeledEditKPPUL.Description = "КПП";
            this.courierLabeledEditKPPUL.DontCheckEmpty = false;
            this.courierLabeledEditKPPUL.ExternalXMLField = "КПП";
            this.courierLabeledEditKPPUL.ExternalXMLWriteEmpty = false;
            this.courierLabeledEditKPPUL.form = null;
            this.courierLabeledEditKPPUL.IsDocHeader = false;
            this.courierLabeledEditKPPUL.IsExternalXMLAttr = true;
            this.courierLabeledEditKPPUL.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEditKPPUL.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEditKPPUL.LabelText = "КПП";
            this.courierLabeledEditKPPUL.Location = new System.Drawing.Point(9, 48);
            this.courierLabeledEditKPPUL.MaxTextLength = 9;
            this.courierLabeledEditKPPUL.Name = "courierLabeledEditKPPUL";
            this.courierLabeledEditKPPUL.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEditKPPUL.ReadOnly = false;
            this.courierLabeledEditKPPUL.Required = true;
            this.courierLabeledEditKPPUL.Size = new System.Drawing.Size(152, 25);
            this.courierLabeledEditKPPUL.TabIndex = 2;
            this.courierLabeledEditKPPUL.ToolTipText = null;
            this.courierLabeledEditKPPUL.TrimTextValue = true;
            this.courierLabeledEditKPPUL.XmlTagName = "orgKpp";
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.NPFLGroupBox);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(834, 320);
            this.tabPage4.TabIndex = 1;
            this.tabPage4.Text = "Принципал – физическое лицо";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // NPFLGroupBox
            // 
            this.NPFLGroupBox.Controls.Add(this.courierLabeledEdit23);
            this.NPFLGroupBox.Controls.Add(this.courierGroupBox5);
            this.NPFLGroupBox.Controls.Add(this.label13);
            this.NPFLGroupBox.Controls.Add(this.INNFLEdit);
            this.NPFLGroupBox.Controls.Add(this.courierLabeledEdit8);
            this.NPFLGroupBox.Controls.Add(this.label11);
            this.NPFLGroupBox.Controls.Add(this.label12);
            this.NPFLGroupBox.Controls.Add(this.courierLabeledEdit6);
            this.NPFLGroupBox.Controls.Add(this.courierLabeledEdit7);
            this.NPFLGroupBox.Controls.Add(this.courierGroupBox7);
            this.NPFLGroupBox.Controls.Add(this.courierGroupBox6);
            this.NPFLGroupBox.Description = null;
            this.NPFLGroupBox.Enabled = false;
            this.NPFLGroupBox.ExternalXMLField = "НПИП";
            this.NPFLGroupBox.Location = new System.Drawing.Point(0, 4);
            this.NPFLGroupBox.Name = "NPFLGroupBox";
            this.NPFLGroupBox.Size = new System.Drawing.Size(834, 311);
            this.NPFLGroupBox.TabIndex = 4;
            this.NPFLGroupBox.TabStop = false;
            this.NPFLGroupBox.Text = "НП ИП";
            this.NPFLGroupBox.ToolTipText = null;
            // 
            // courierLabeledEdit23
            // 
            this.courierLabeledEdit23.CheckPattern = "^([0-9]{15})$";
            this.courierLabeledEdit23.Description = "ОГРНИП";
            this.courierLabeledEdit23.DontCheckEmpty = false;
            this.courierLabeledEdit23.ExternalXMLField = "ОГРНИП";
            this.courierLabeledEdit23.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit23.form = null;
            this.courierLabeledEdit23.IsDocHeader = false;
            this.courierLabeledEdit23.IsExternalXMLAttr = true;
            this.courierLabeledEdit23.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit23.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit23.LabelText = "ОГРНИП";
            this.courierLabeledEdit23.Location = new System.Drawing.Point(571, 40);
            this.courierLabeledEdit23.MaxTextLength = 15;
            this.courierLabeledEdit23.Name = "courierLabeledEdit23";
            this.courierLabeledEdit23.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit23.ReadOnly = false;
            this.courierLabeledEdit23.Required = true;
            this.courierLabeledEdit23.Size = new System.Drawing.Size(262, 21);
            this.courierLabeledEdit23.TabIndex = 19;
            this.courierLabeledEdit23.ToolTipText = "ИНН физического лица, зарегистрированного в качестве индивидуального предпринимате" +
    "ля";
            this.courierLabeledEdit23.TrimTextValue = true;
            this.courierLabeledEdit23.XmlTagName = "ogrnIp";
            // 
            // courierGroupBox5
            // 
            this.courierGroupBox5.Controls.Add(this.propertyLabel10);
            this.courierGroupBox5.Controls.Add(this.propertyLabel9);
            this.courierGroupBox5.Controls.Add(this.propertyLabel8);
            this.courierGroupBox5.Controls.Add(this.propertyLabel7);
            this.courierGroupBox5.Controls.Add(this.courierDatePicker6);
            this.courierGroupBox5.Controls.Add(this.courierLabeledEdit9);
            this.courierGroupBox5.Controls.Add(this.courierLabeledEdit10);
            this.courierGroupBox5.Controls.Add(this.courierLabeledEdit11);
            this.courierGroupBox5.Controls.Add(this.propertyLabel6);
            this.courierGroupBox5.Controls.Add(this.КодВидДок);
            this.courierGroupBox5.Description = null;
            this.courierGroupBox5.ExternalXMLField = "УдЛичнФЛ";
            this.courierGroupBox5.Location = new System.Drawing.Point(6, 208);
            this.courierGroupBox5.Name = "courierGroupBox5";
            this.courierGroupBox5.Size = new System.Drawing.Size(827, 91);
            this.courierGroupBox5.TabIndex = 18;
            this.courierGroupBox5.TabStop = false;
            this.courierGroupBox5.Text = "Сведения о документе, удостоверяющего личность";
            this.courierGroupBox5.ToolTipText = null;
            // 
            // propertyLabel10
            // 
            this.propertyLabel10.AutoSize = true;
            this.propertyLabel10.Location = new System.Drawing.Point(244, 61);
            this.propertyLabel10.Name = "propertyLabel10";
            this.propertyLabel10.PropertyName = null;
            this.propertyLabel10.Size = new System.Drawing.Size(76, 13);
            this.propertyLabel10.TabIndex = 9;
            this.propertyLabel10.Text = "Дата выдачи \r\n";
            // 
            // propertyLabel9
            // 
            this.propertyLabel9.AutoSize = true;
            this.propertyLabel9.Location = new System.Drawing.Point(8, 59);
            this.propertyLabel9.Name = "propertyLabel9";
            this.propertyLabel9.PropertyName = null;
            this.propertyLabel9.Size = new System.Drawing.Size(107, 13);
            this.propertyLabel9.TabIndex = 8;
            this.propertyLabel9.Text = "Код подразделения";
            // 
            // propertyLabel8
            // 
            this.propertyLabel8.AutoSize = true;
            this.propertyLabel8.Location = new System.Drawing.Point(473, 25);
            this.propertyLabel8.Name = "propertyLabel8";
            this.propertyLabel8.PropertyName = null;
            this.propertyLabel8.Size = new System.Drawing.Size(63, 13);
            this.propertyLabel8.TabIndex = 7;
            this.propertyLabel8.Text = "Кем выдан";
            // 
            // propertyLabel7
            // 
            this.propertyLabel7.AutoSize = true;
            this.propertyLabel7.Location = new System.Drawing.Point(236, 25);
            this.propertyLabel7.Name = "propertyLabel7";
            this.propertyLabel7.PropertyName = null;
            this.propertyLabel7.Size = new System.Drawing.Size(82, 13);
            this.propertyLabel7.TabIndex = 6;
            this.propertyLabel7.Text = "Серия и номер";
            // 
            // courierDatePicker6
            // 
            this.courierDatePicker6.BackColor = System.Drawing.Color.White;
            this.courierDatePicker6.CheckPattern = null;
            this.courierDatePicker6.Description = null;
            this.courierDatePicker6.DontCheckEmpty = false;
            this.courierDatePicker6.ExternalXMLDateFormat = null;
            this.courierDatePicker6.ExternalXMLField = "ДатаДок";
            this.courierDatePicker6.ExternalXMLWriteEmpty = false;
            this.courierDatePicker6.form = null;
            this.courierDatePicker6.IsDocHeader = false;
            this.courierDatePicker6.IsExternalXMLAttr = true;
            this.courierDatePicker6.Location = new System.Drawing.Point(324, 57);
            this.courierDatePicker6.Name = "courierDatePicker6";
            this.courierDatePicker6.Required = true;
            this.courierDatePicker6.Size = new System.Drawing.Size(137, 20);
            this.courierDatePicker6.TabIndex = 5;
            this.courierDatePicker6.TitleLabel = null;
            this.courierDatePicker6.ToolTipText = null;
            this.courierDatePicker6.XmlTagName = "courierDatePicker2_ДатаДок";
            this.courierDatePicker6.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePicker6_CustomCheck);
            // 
            // courierLabeledEdit9
            // 
            this.courierLabeledEdit9.CheckPattern = "^.{7}$";
            this.courierLabeledEdit9.Description = null;
            this.courierLabeledEdit9.DontCheckEmpty = false;
            this.courierLabeledEdit9.ExternalXMLField = "КодВыдДок";
            this.courierLabeledEdit9.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit9.form = null;
            this.courierLabeledEdit9.IsDocHeader = false;
            this.courierLabeledEdit9.IsExternalXMLAttr = true;
            this.courierLabeledEdit9.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit9.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit9.LabelText = "";
            this.courierLabeledEdit9.Location = new System.Drawing.Point(121, 54);
            this.courierLabeledEdit9.MaxTextLength = 7;
            this.courierLabeledEdit9.Name = "courierLabeledEdit9";
            this.courierLabeledEdit9.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit9.ReadOnly = false;
            this.courierLabeledEdit9.Required = false;
            this.courierLabeledEdit9.Size = new System.Drawing.Size(109, 20);
            this.courierLabeledEdit9.TabIndex = 4;
            this.courierLabeledEdit9.ToolTipText = "Код подразделения, выдавшего документ, удостоверяющий личность, значение должно с" +
    "оответсвовать форматной маске";
            this.courierLabeledEdit9.TrimTextValue = true;
            this.courierLabeledEdit9.XmlTagName = "КодВыдДок";
            // 
            // courierLabeledEdit10
            // 
            this.courierLabeledEdit10.CheckPattern = null;
            this.courierLabeledEdit10.Description = null;
            this.courierLabeledEdit10.DontCheckEmpty = false;
            this.courierLabeledEdit10.ExternalXMLField = "ВыдДок";
            this.courierLabeledEdit10.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit10.form = null;
            this.courierLabeledEdit10.IsDocHeader = false;
            this.courierLabeledEdit10.IsExternalXMLAttr = true;
            this.courierLabeledEdit10.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit10.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit10.LabelText = "";
            this.courierLabeledEdit10.Location = new System.Drawing.Point(541, 22);
            this.courierLabeledEdit10.MaxTextLength = 255;
            this.courierLabeledEdit10.Name = "courierLabeledEdit10";
            this.courierLabeledEdit10.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit10.ReadOnly = false;
            this.courierLabeledEdit10.Required = true;
            this.courierLabeledEdit10.Size = new System.Drawing.Size(286, 23);
            this.courierLabeledEdit10.TabIndex = 3;
            this.courierLabeledEdit10.ToolTipText = "Наименование органа, выдавшего документ, удостоверяющий личность";
            this.courierLabeledEdit10.TrimTextValue = false;
            this.courierLabeledEdit10.XmlTagName = "ВыдДок";
            // 
            // courierLabeledEdit11
            // 
            this.courierLabeledEdit11.CheckPattern = "";
            this.courierLabeledEdit11.Description = null;
            this.courierLabeledEdit11.DontCheckEmpty = false;
            this.courierLabeledEdit11.ExternalXMLField = "СерНомДок";
            this.courierLabeledEdit11.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit11.form = null;
            this.courierLabeledEdit11.IsDocHeader = false;
            this.courierLabeledEdit11.IsExternalXMLAttr = true;
            this.courierLabeledEdit11.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit11.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit11.LabelText = "";
            this.courierLabeledEdit11.Location = new System.Drawing.Point(324, 22);
            this.courierLabeledEdit11.MaxTextLength = 25;
            this.courierLabeledEdit11.Name = "courierLabeledEdit11";
            this.courierLabeledEdit11.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit11.ReadOnly = false;
            this.courierLabeledEdit11.Required = true;
            this.courierLabeledEdit11.Size = new System.Drawing.Size(142, 23);
            this.courierLabeledEdit11.TabIndex = 2;
            this.courierLabeledEdit11.ToolTipText = "Серия и номер документа, удостоверяющего личность";
            this.courierLabeledEdit11.TrimTextValue = false;
            this.courierLabeledEdit11.XmlTagName = "СерНомДок";
            // 
            // propertyLabel6
            // 
            this.propertyLabel6.AutoSize = true;
            this.propertyLabel6.Location = new System.Drawing.Point(8, 25);
            this.propertyLabel6.Name = "propertyLabel6";
            this.propertyLabel6.PropertyName = null;
            this.propertyLabel6.Size = new System.Drawing.Size(83, 13);
            this.propertyLabel6.TabIndex = 1;
            this.propertyLabel6.Text = "Вид документа";
            // 
            // КодВидДок
            // 
            this.КодВидДок.AllowCustomValue = false;
            this.КодВидДок.CheckPattern = null;
            this.КодВидДок.Description = null;
            this.КодВидДок.DontCheckEmpty = false;
            this.КодВидДок.ExternalXMLField = "КодВидДок";
            this.КодВидДок.ExternalXMLWriteEmpty = false;
            this.КодВидДок.form = null;
            this.КодВидДок.IsDocHeader = false;
            this.КодВидДок.IsExternalXMLAttr = true;
            this.КодВидДок.Location = new System.Drawing.Point(93, 19);
            this.КодВидДок.Name = "КодВидДок";
            this.КодВидДок.ReferenceCategory = "ДокУЛ";
            this.КодВидДок.Required = true;
            this.КодВидДок.SelectCriteria = null;
            this.КодВидДок.Size = new System.Drawing.Size(137, 26);
            this.КодВидДок.TabIndex = 0;
            this.КодВидДок.TextTemplate = null;
            this.КодВидДок.ToolTipText = "Код вида документа";
            this.КодВидДок.UseKeyAsValueText = true;
            this.КодВидДок.XmlTagName = "ReferencePicker_КодВидДок";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(24, 181);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(132, 13);
            this.label13.TabIndex = 17;
            this.label13.Text = "Номер расчетного счета";
            // 
            // INNFLEdit
            // 
            this.INNFLEdit.CheckPattern = "^([0-9]{12})$";
            this.INNFLEdit.Description = "ИНН физического лица";
            this.INNFLEdit.DontCheckEmpty = false;
            this.INNFLEdit.ExternalXMLField = "ИННФЛ";
            this.INNFLEdit.ExternalXMLWriteEmpty = false;
            this.INNFLEdit.form = null;
            this.INNFLEdit.IsDocHeader = false;
            this.INNFLEdit.IsExternalXMLAttr = true;
            this.INNFLEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.INNFLEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.INNFLEdit.LabelText = "ИНН ФЛ";
            this.INNFLEdit.Location = new System.Drawing.Point(571, 15);
            this.INNFLEdit.MaxTextLength = 12;
            this.INNFLEdit.Name = "INNFLEdit";
            this.INNFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.INNFLEdit.ReadOnly = false;
            this.INNFLEdit.Required = true;
            this.INNFLEdit.Size = new System.Drawing.Size(262, 21);
            this.INNFLEdit.TabIndex = 0;
            this.INNFLEdit.ToolTipText = "ИНН физического лица, зарегистрированного в качестве индивидуального предпринимате" +
    "ля";
            this.INNFLEdit.TrimTextValue = true;
            this.INNFLEdit.XmlTagName = "innFl";
            // 
            // courierLabeledEdit8
            // 
            this.courierLabeledEdit8.CheckPattern = "^\\w{20}$";
            this.courierLabeledEdit8.Description = "Номер расчетного счета";
            this.courierLabeledEdit8.DontCheckEmpty = false;
            this.courierLabeledEdit8.ExternalXMLField = "НомРасчСчет";
            this.courierLabeledEdit8.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit8.form = null;
            this.courierLabeledEdit8.IsDocHeader = false;
            this.courierLabeledEdit8.IsExternalXMLAttr = true;
            this.courierLabeledEdit8.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit8.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit8.LabelText = "";
            this.courierLabeledEdit8.Location = new System.Drawing.Point(159, 178);
            this.courierLabeledEdit8.MaxTextLength = 20;
            this.courierLabeledEdit8.Name = "courierLabeledEdit8";
            this.courierLabeledEdit8.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit8.ReadOnly = false;
            this.courierLabeledEdit8.Required = false;
            this.courierLabeledEdit8.Size = new System.Drawing.Size(270, 24);
            this.courierLabeledEdit8.TabIndex = 16;
            this.courierLabeledEdit8.ToolTipText = null;
            this.courierLabeledEdit8.TrimTextValue = true;
            this.courierLabeledEdit8.XmlTagName = "naimOrg319";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(13, 151);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(144, 13);
            this.label11.TabIndex = 13;
            this.label11.Text = "Филиал банка принципала";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(56, 123);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(95, 13);
            this.label12.TabIndex = 12;
            this.label12.Text = "Банк принципала";
            // 
            // courierLabeledEdit6
            // 
            this.courierLabeledEdit6.CheckPattern = null;
            this.courierLabeledEdit6.Description = "Полное наименование филиала банка Принципала";
            this.courierLabeledEdit6.DontCheckEmpty = false;
            this.courierLabeledEdit6.ExternalXMLField = "НаимФБанк";
            this.courierLabeledEdit6.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit6.form = null;
            this.courierLabeledEdit6.IsDocHeader = false;
            this.courierLabeledEdit6.IsExternalXMLAttr = true;
            this.courierLabeledEdit6.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit6.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit6.LabelText = "";
            this.courierLabeledEdit6.Location = new System.Drawing.Point(159, 148);
            this.courierLabeledEdit6.MaxTextLength = 1000;
            this.courierLabeledEdit6.Name = "courierLabeledEdit6";
            this.courierLabeledEdit6.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit6.ReadOnly = false;
            this.courierLabeledEdit6.Required = false;
            this.courierLabeledEdit6.Size = new System.Drawing.Size(674, 24);
            this.courierLabeledEdit6.TabIndex = 11;
            this.courierLabeledEdit6.ToolTipText = null;
            this.courierLabeledEdit6.TrimTextValue = true;
            this.courierLabeledEdit6.XmlTagName = "naimOrg219";
            // 
            // courierLabeledEdit7
            // 
            this.courierLabeledEdit7.CheckPattern = null;
            this.courierLabeledEdit7.Description = "Полное наименование банка Принципала";
            this.courierLabeledEdit7.DontCheckEmpty = false;
            this.courierLabeledEdit7.ExternalXMLField = "НаимБанк";
            this.courierLabeledEdit7.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit7.form = null;
            this.courierLabeledEdit7.IsDocHeader = false;
            this.courierLabeledEdit7.IsExternalXMLAttr = true;
            this.courierLabeledEdit7.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit7.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit7.LabelText = "";
            this.courierLabeledEdit7.Location = new System.Drawing.Point(159, 120);
            this.courierLabeledEdit7.MaxTextLength = 1000;
            this.courierLabeledEdit7.Name = "courierLabeledEdit7";
            this.courierLabeledEdit7.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit7.ReadOnly = false;
            this.courierLabeledEdit7.Required = false;
            this.courierLabeledEdit7.Size = new System.Drawing.Size(674, 24);
            this.courierLabeledEdit7.TabIndex = 10;
            this.courierLabeledEdit7.ToolTipText = null;
            this.courierLabeledEdit7.TrimTextValue = true;
            this.courierLabeledEdit7.XmlTagName = "naimOrg119";
            // 
            // courierGroupBox7
            // 
            this.courierGroupBox7.Controls.Add(this.courierSubEdit3);
            this.courierGroupBox7.Description = "Адрес места жительства физического лица";
            this.courierGroupBox7.ExternalXMLField = "";
            this.courierGroupBox7.Location = new System.Drawing.Point(3, 64);
            this.courierGroupBox7.Name = "courierGroupBox7";
            this.courierGroupBox7.Size = new System.Drawing.Size(836, 50);
            this.courierGroupBox7.TabIndex = 2;
            this.courierGroupBox7.TabStop = false;
            this.courierGroupBox7.Text = "Адрес места жительства";
            this.courierGroupBox7.ToolTipText = null;
            // 
            // courierSubEdit3
            // 
            this.courierSubEdit3.CheckPattern = null;
            this.courierSubEdit3.Description = null;
            this.courierSubEdit3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierSubEdit3.DontCheckEmpty = false;
            this.courierSubEdit3.ExternalXMLField = "АдрМЖ";
            this.courierSubEdit3.ExternalXMLWriteEmpty = false;
            this.courierSubEdit3.form = null;
            this.courierSubEdit3.InfoLabelTemplate = new string[] {
        "{$Index}, {$RegionCode}, {$District} {$DistrictType}, {$City}, {$Locality} {$Locality" +
            "Type}, {$Street} {$StreetType}, {$House} {$Corp} {$Apartment}"};
            this.courierSubEdit3.IsDocHeader = false;
            this.courierSubEdit3.IsExternalXMLAttr = true;
            this.courierSubEdit3.Location = new System.Drawing.Point(3, 15);
            this.courierSubEdit3.Name = "courierSubEdit3";
            this.courierSubEdit3.Required = true;
            this.courierSubEdit3.Size = new System.Drawing.Size(830, 32);
            this.courierSubEdit3.SubEditForm = "Address";
            this.courierSubEdit3.TabIndex = 0;
            this.courierSubEdit3.ToolTipText = null;
            this.courierSubEdit3.XmlTagName = "CourierSubEdit_АдрМЖ";
            this.courierSubEdit3.GenerateExternalXml += new Courier.NET.VisualComponents.CourierSubEdit.GenerateXMLEventHandler(this.courierSubEdit3_GenerateExternalXml);
            // 
            // courierGroupBox6
            // 
            this.courierGroupBox6.Controls.Add(this.MiddleNameFLEdit);
            this.courierGroupBox6.Controls.Add(this.FirstNameFLEdit);
            this.courierGroupBox6.Controls.Add(this.LastNameFLEdit);
            this.courierGroupBox6.Description = "Фамилия, имя, отчество физического лица";
            this.courierGroupBox6.ExternalXMLField = "ФИО";
            this.courierGroupBox6.Location = new System.Drawing.Point(2, 19);
            this.courierGroupBox6.Name = "courierGroupBox6";
            this.courierGroupBox6.Size = new System.Drawing.Size(551, 46);
            this.courierGroupBox6.TabIndex = 1;
            this.courierGroupBox6.TabStop = false;
            this.courierGroupBox6.Text = "ФИО";
            this.courierGroupBox6.ToolTipText = null;
            // 
            // MiddleNameFLEdit
            // 
            this.MiddleNameFLEdit.CheckPattern = null;
            this.MiddleNameFLEdit.Description = "Отчество ИП - получателя банковской гарантии";
            this.MiddleNameFLEdit.DontCheckEmpty = false;
            this.MiddleNameFLEdit.ExternalXMLField = "Отчество";
            this.MiddleNameFLEdit.ExternalXMLWriteEmpty = false;
            this.MiddleNameFLEdit.form = null;
            this.MiddleNameFLEdit.IsDocHeader = false;
            this.MiddleNameFLEdit.IsExternalXMLAttr = true;
            this.MiddleNameFLEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.MiddleNameFLEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MiddleNameFLEdit.LabelText = "Отчество";
            this.MiddleNameFLEdit.Location = new System.Drawing.Point(371, 14);
            this.MiddleNameFLEdit.MaxTextLength = 60;
            this.MiddleNameFLEdit.Name = "MiddleNameFLEdit";
            this.MiddleNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.MiddleNameFLEdit.ReadOnly = false;
            this.MiddleNameFLEdit.Required = false;
            this.MiddleNameFLEdit.Size = new System.Drawing.Size(180, 26);
            this.MiddleNameFLEdit.TabIndex = 2;
            this.MiddleNameFLEdit.ToolTipText = null;
            this.MiddleNameFLEdit.TrimTextValue = false;
            this.MiddleNameFLEdit.XmlTagName = "secondNameFl";
            // 
            // FirstNameFLEdit
            // 
            this.FirstNameFLEdit.CheckPattern = null;
            this.FirstNameFLEdit.Description = "Имя ИП - получателя банковской гарантии";
            this.FirstNameFLEdit.DontCheckEmpty = false;
            this.FirstNameFLEdit.ExternalXMLField = "Имя";
            this.FirstNameFLEdit.ExternalXMLWriteEmpty = false;
            this.FirstNameFLEdit.form = null;
            this.FirstNameFLEdit.IsDocHeader = false;
            this.FirstNameFLEdit.IsExternalXMLAttr = true;
            this.FirstNameFLEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.FirstNameFLEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FirstNameFLEdit.LabelText = "Имя";
            this.FirstNameFLEdit.Location = new System.Drawing.Point(208, 15);
            this.FirstNameFLEdit.MaxTextLength = 60;
            this.FirstNameFLEdit.Name = "FirstNameFLEdit";
            this.FirstNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.FirstNameFLEdit.ReadOnly = false;
            this.FirstNameFLEdit.Required = true;
            this.FirstNameFLEdit.Size = new System.Drawing.Size(150, 25);
            this.FirstNameFLEdit.TabIndex = 1;
            this.FirstNameFLEdit.ToolTipText = null;
            this.FirstNameFLEdit.TrimTextValue = false;
            this.FirstNameFLEdit.XmlTagName = "nameFl";
            // 
            // LastNameFLEdit
            // 
            this.LastNameFLEdit.CheckPattern = null;
            this.LastNameFLEdit.Description = "Фамилия ИП - получателя банковской гарантии";
            this.LastNameFLEdit.DontCheckEmpty = false;
            this.LastNameFLEdit.ExternalXMLField = "Фамилия";
            this.LastNameFLEdit.ExternalXMLWriteEmpty = false;
            this.LastNameFLEdit.form = null;
            this.LastNameFLEdit.IsDocHeader = false;
            this.LastNameFLEdit.IsExternalXMLAttr = true;
            this.LastNameFLEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.LastNameFLEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.LastNameFLEdit.LabelText = "Фамилия";
            this.LastNameFLEdit.Location = new System.Drawing.Point(9, 15);
            this.LastNameFLEdit.MaxTextLength = 60;
            this.LastNameFLEdit.Name = "LastNameFLEdit";
            this.LastNameFLEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.LastNameFLEdit.ReadOnly = false;
            this.LastNameFLEdit.Required = true;
            this.LastNameFLEdit.Size = new System.Drawing.Size(172, 25);
            this.LastNameFLEdit.TabIndex = 0;
            this.LastNameFLEdit.ToolTipText = null;
            this.LastNameFLEdit.TrimTextValue = true;
            this.LastNameFLEdit.XmlTagName = "surnameFl";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(412, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(0, 13);
            this.label6.TabIndex = 1;
            // 
            // NPFLCheckBox
            // 
            this.NPFLCheckBox.AutoSize = true;
            this.NPFLCheckBox.CheckPattern = null;
            this.NPFLCheckBox.Description = null;
            this.NPFLCheckBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.NPFLCheckBox.DontCheckEmpty = false;
            this.NPFLCheckBox.ExternalXMLField = null;
            this.NPFLCheckBox.ExternalXMLWriteEmpty = false;
            this.NPFLCheckBox.form = null;
            this.NPFLCheckBox.IsDocHeader = false;
            this.NPFLCheckBox.IsExternalXMLAttr = true;
            this.NPFLCheckBox.Location = new System.Drawing.Point(3, 16);
            this.NPFLCheckBox.Name = "NPFLCheckBox";
            this.NPFLCheckBox.Required = false;
            this.NPFLCheckBox.Size = new System.Drawing.Size(842, 17);
            this.NPFLCheckBox.TabIndex = 0;
            this.NPFLCheckBox.Text = "Принципал – физическое лицо, зарегистрированное в качестве индивидуального предп" +
    "ринимателя";
            this.NPFLCheckBox.ToolTipText = null;
            this.NPFLCheckBox.UseVisualStyleBackColor = true;
            this.NPFLCheckBox.XmlTagName = "НПФЛТип";
            this.NPFLCheckBox.CheckedChanged += new System.EventHandler(this.courierCheckBox1_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.TaxCodeNPEdit);
            this.groupBox2.Controls.Add(this.courierLabeledEdit1);
            this.groupBox2.Controls.Add(this.NONPNameEdit);
            this.groupBox2.Controls.Add(this.referenceFillerBtn2);
            this.groupBox2.Description = null;
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox2.ExternalXMLField = "СвНО";
            this.groupBox2.Location = new System.Drawing.Point(3, 16);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(855, 43);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Tag = "";
            this.groupBox2.Text = "Сведения о бенефициаре";
            this.groupBox2.ToolTipText = null;
            // 
            // courierLabeledEdit1
            // 
            this.courierLabeledEdit1.CheckPattern = "^([0-9]{13})$";
            this.courierLabeledEdit1.Description = "ОГРН";
            this.courierLabeledEdit1.DontCheckEmpty = false;
            this.courierLabeledEdit1.ExternalXMLField = "ОГРН";
            this.courierLabeledEdit1.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit1.form = null;
            this.courierLabeledEdit1.IsDocHeader = false;
            this.courierLabeledEdit1.IsExternalXMLAttr = true;
            this.courierLabeledEdit1.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit1.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit1.LabelText = "ОГРН";
            this.courierLabeledEdit1.Location = new System.Drawing.Point(700, 15);
            this.courierLabeledEdit1.MaxTextLength = 13;
            this.courierLabeledEdit1.Name = "courierLabeledEdit1";
            this.courierLabeledEdit1.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit1.ReadOnly = false;
            this.courierLabeledEdit1.Required = false;
            this.courierLabeledEdit1.Size = new System.Drawing.Size(152, 25);
            this.courierLabeledEdit1.TabIndex = 3;
            this.courierLabeledEdit1.ToolTipText = null;
            this.courierLabeledEdit1.TrimTextValue = true;
            this.courierLabeledEdit1.XmlTagName = "ogrn";
            // 
            // NONPNameEdit
            // 
            this.NONPNameEdit.CheckPattern = null;
            this.NONPNameEdit.Description = "Наименование НО";
            this.NONPNameEdit.DontCheckEmpty = false;
            this.NONPNameEdit.ExternalXMLField = "НаимНО";
            this.NONPNameEdit.ExternalXMLWriteEmpty = false;
            this.NONPNameEdit.form = null;
            this.NONPNameEdit.IsDocHeader = false;
            this.NONPNameEdit.IsExternalXMLAttr = true;
            this.NONPNameEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.NONPNameEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.NONPNameEdit.LabelText = "Наименование НО";
            this.NONPNameEdit.Location = new System.Drawing.Point(130, 15);
            this.NONPNameEdit.MaxTextLength = 1000;
            this.NONPNameEdit.Name = "NONPNameEdit";
            this.NONPNameEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.NONPNameEdit.ReadOnly = false;
            this.NONPNameEdit.Required = true;
            this.NONPNameEdit.Size = new System.Drawing.Size(448, 21);
            this.NONPNameEdit.TabIndex = 1;
            this.NONPNameEdit.ToolTipText = null;
            this.NONPNameEdit.TrimTextValue = true;
            this.NONPNameEdit.XmlTagName = "naimNo";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage5);
            this.tabControl1.Location = new System.Drawing.Point(3, 61);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(858, 431);
            this.tabControl1.TabIndex = 3;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(courierGroupBox4);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(850, 405);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Сведения о принципале";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.courierGroupBox1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(850, 405);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Сведения о гаранте";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // courierGroupBox1
            // 
            this.courierGroupBox1.Controls.Add(this.courierCheckBox2);
            this.courierGroupBox1.Controls.Add(this.courierGroupBox12);
            this.courierGroupBox1.Controls.Add(this.courierGroupBox9);
            this.courierGroupBox1.Description = null;
            this.courierGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.courierGroupBox1.ExternalXMLField = "СведГарант";
            this.courierGroupBox1.Location = new System.Drawing.Point(3, 3);
            this.courierGroupBox1.Name = "courierGroupBox1";
            this.courierGroupBox1.Size = new System.Drawing.Size(844, 399);
            this.courierGroupBox1.TabIndex = 0;
            this.courierGroupBox1.TabStop = false;
            this.courierGroupBox1.Text = "Сведения о гаранте (филиале гаранта)";
            this.courierGroupBox1.ToolTipText = null;
            // 
            // courierCheckBox2
            // 
            this.courierCheckBox2.AutoSize = true;
            this.courierCheckBox2.CheckPattern = null;
            this.courierCheckBox2.Description = null;
            this.courierCheckBox2.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierCheckBox2.DontCheckEmpty = false;
            this.courierCheckBox2.ExternalXMLField = null;
            this.courierCheckBox2.ExternalXMLWriteEmpty = false;
            this.courierCheckBox2.form = null;
            this.courierCheckBox2.IsDocHeader = false;
            this.courierCheckBox2.IsExternalXMLAttr = true;
            this.courierCheckBox2.Location = new System.Drawing.Point(3, 235);
            this.courierCheckBox2.Name = "courierCheckBox2";
            this.courierCheckBox2.Required = false;
            this.courierCheckBox2.Size = new System.Drawing.Size(838, 17);
            this.courierCheckBox2.TabIndex = 34;
            this.courierCheckBox2.Text = "Заполнить сведения о филиале";
            this.courierCheckBox2.ToolTipText = null;
            this.courierCheckBox2.UseVisualStyleBackColor = true;
            this.courierCheckBox2.XmlTagName = "СведФилТип";
            this.courierCheckBox2.CheckedChanged += new System.EventHandler(this.courierCheckBox2_CheckedChanged);
            // 
            // courierGroupBox12
            // 
            this.courierGroupBox12.Controls.Add(this.courierLabeledEdit25);
            this.courierGroupBox12.Controls.Add(this.referencePicker1);
            this.courierGroupBox12.Controls.Add(this.label5);
            this.courierGroupBox12.Controls.Add(this.label21);
            this.courierGroupBox12.Controls.Add(this.courierLabeledEdit12);
            this.courierGroupBox12.Controls.Add(this.courierLabeledEdit21);
            this.courierGroupBox12.Controls.Add(this.courierLabeledEdit22);
            this.courierGroupBox12.Controls.Add(this.courierLabeledEdit24);
            this.courierGroupBox12.Controls.Add(this.courierLabeledEdit26);
            this.courierGroupBox12.Description = null;
            this.courierGroupBox12.Enabled = false;
            this.courierGroupBox12.ExternalXMLField = "СведФилБанк";
            this.courierGroupBox12.Location = new System.Drawing.Point(3, 255);
            this.courierGroupBox12.Name = "courierGroupBox12";
            this.courierGroupBox12.Size = new System.Drawing.Size(838, 99);
            this.courierGroupBox12.TabIndex = 33;
            this.courierGroupBox12.TabStop = false;
            this.courierGroupBox12.Text = "Сведения о филиале";
            this.courierGroupBox12.ToolTipText = null;
            // 
            // courierLabeledEdit25
            // 
            this.courierLabeledEdit25.CheckPattern = null;
            this.courierLabeledEdit25.Description = "Полное наименование Гаранта";
            this.courierLabeledEdit25.DontCheckEmpty = false;
            this.courierLabeledEdit25.ExternalXMLField = "НаимФБанк";
            this.courierLabeledEdit25.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit25.form = null;
            this.courierLabeledEdit25.IsDocHeader = false;
            this.courierLabeledEdit25.IsExternalXMLAttr = true;
            this.courierLabeledEdit25.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit25.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit25.LabelText = "Наименование        ";
            this.courierLabeledEdit25.Location = new System.Drawing.Point(6, 14);
            this.courierLabeledEdit25.MaxTextLength = 1000;
            this.courierLabeledEdit25.Name = "courierLabeledEdit25";
            this.courierLabeledEdit25.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit25.ReadOnly = false;
            this.courierLabeledEdit25.Required = true;
            this.courierLabeledEdit25.Size = new System.Drawing.Size(826, 24);
            this.courierLabeledEdit25.TabIndex = 0;
            this.courierLabeledEdit25.ToolTipText = null;
            this.courierLabeledEdit25.TrimTextValue = true;
            this.courierLabeledEdit25.XmlTagName = "НаимФБанк1";
            // 
            // referencePicker1
            // 
            this.referencePicker1.AllowCustomValue = false;
            this.referencePicker1.CheckPattern = "";
            this.referencePicker1.Description = "Код ОКТМО";
            this.referencePicker1.DontCheckEmpty = false;
            this.referencePicker1.ExternalXMLField = "ОКТМОФ";
            this.referencePicker1.ExternalXMLWriteEmpty = false;
            this.referencePicker1.form = null;
            this.referencePicker1.IsDocHeader = false;
            this.referencePicker1.IsExternalXMLAttr = true;
            this.referencePicker1.Location = new System.Drawing.Point(346, 62);
            this.referencePicker1.Name = "referencePicker1";
            this.referencePicker1.ReferenceCategory = "OKTMO";
            this.referencePicker1.Required = true;
            this.referencePicker1.SelectCriteria = null;
            this.referencePicker1.Size = new System.Drawing.Size(139, 26);
            this.referencePicker1.TabIndex = 30;
            this.referencePicker1.TextTemplate = null;
            this.referencePicker1.ToolTipText = null;
            this.referencePicker1.UseKeyAsValueText = true;
            this.referencePicker1.XmlTagName = "OKTMO1";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(302, 68);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(46, 13);
            this.label5.TabIndex = 29;
            this.label5.Text = "ОКТМО";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(6, 42);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(105, 13);
            this.label21.TabIndex = 25;
            this.label21.Text = "Номер корр. счета ";
            // 
            // courierLabeledEdit12
            // 
            this.courierLabeledEdit12.CheckPattern = "^([0-9]{20})$";
            this.courierLabeledEdit12.Description = "Номер корреспондентского счета Гаранта";
            this.courierLabeledEdit12.DontCheckEmpty = false;
            this.courierLabeledEdit12.ExternalXMLField = "КорСчетФБанк";
            this.courierLabeledEdit12.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit12.form = null;
            this.courierLabeledEdit12.IsDocHeader = false;
            this.courierLabeledEdit12.IsExternalXMLAttr = true;
            this.courierLabeledEdit12.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit12.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit12.LabelText = "";
            this.courierLabeledEdit12.Location = new System.Drawing.Point(113, 39);
            this.courierLabeledEdit12.MaxTextLength = 20;
            this.courierLabeledEdit12.Name = "courierLabeledEdit12";
            this.courierLabeledEdit12.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit12.ReadOnly = false;
            this.courierLabeledEdit12.Required = true;
            this.courierLabeledEdit12.Size = new System.Drawing.Size(242, 24);
            this.courierLabeledEdit12.TabIndex = 24;
            this.courierLabeledEdit12.ToolTipText = null;
            this.courierLabeledEdit12.TrimTextValue = true;
            this.courierLabeledEdit12.XmlTagName = "КорСчетФБанк";
            // 
            // courierLabeledEdit21
            // 
            this.courierLabeledEdit21.CheckPattern = "^[0-9]{4}$";
            this.courierLabeledEdit21.Description = "Номер филиала";
            this.courierLabeledEdit21.DontCheckEmpty = true;
            this.courierLabeledEdit21.ExternalXMLField = "НомФил";
            this.courierLabeledEdit21.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit21.form = null;
            this.courierLabeledEdit21.IsDocHeader = false;
            this.courierLabeledEdit21.IsExternalXMLAttr = true;
            this.courierLabeledEdit21.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit21.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit21.LabelText = "Номер филиала";
            this.courierLabeledEdit21.Location = new System.Drawing.Point(687, 39);
            this.courierLabeledEdit21.MaxTextLength = 4;
            this.courierLabeledEdit21.Name = "courierLabeledEdit21";
            this.courierLabeledEdit21.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit21.ReadOnly = false;
            this.courierLabeledEdit21.Required = true;
            this.courierLabeledEdit21.Size = new System.Drawing.Size(145, 20);
            this.courierLabeledEdit21.TabIndex = 18;
            this.courierLabeledEdit21.ToolTipText = null;
            this.courierLabeledEdit21.TrimTextValue = false;
            this.courierLabeledEdit21.XmlTagName = "НомФил";
            // 
            // courierLabeledEdit22
            // 
            this.courierLabeledEdit22.CheckPattern = "^\\d{9}$";
            this.courierLabeledEdit22.Description = "БИК";
            this.courierLabeledEdit22.DontCheckEmpty = true;
            this.courierLabeledEdit22.ExternalXMLField = "БИК";
            this.courierLabeledEdit22.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit22.form = null;
            this.courierLabeledEdit22.IsDocHeader = false;
            this.courierLabeledEdit22.IsExternalXMLAttr = true;
            this.courierLabeledEdit22.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit22.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit22.LabelText = "БИК";
            this.courierLabeledEdit22.Location = new System.Drawing.Point(6, 64);
            this.courierLabeledEdit22.MaxTextLength = 9;
            this.courierLabeledEdit22.Name = "courierLabeledEdit22";
            this.courierLabeledEdit22.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit22.ReadOnly = false;
            this.courierLabeledEdit22.Required = true;
            this.courierLabeledEdit22.Size = new System.Drawing.Size(131, 20);
            this.courierLabeledEdit22.TabIndex = 16;
            this.courierLabeledEdit22.ToolTipText = null;
            this.courierLabeledEdit22.TrimTextValue = false;
            this.courierLabeledEdit22.XmlTagName = "БИК1";
            // 
            // courierLabeledEdit24
            // 
            this.courierLabeledEdit24.CheckPattern = "^([0-9]{10})$";
            this.courierLabeledEdit24.Description = "ИНН банка";
            this.courierLabeledEdit24.DontCheckEmpty = false;
            this.courierLabeledEdit24.ExternalXMLField = "ИННФБанк";
            this.courierLabeledEdit24.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit24.form = null;
            this.courierLabeledEdit24.IsDocHeader = false;
            this.courierLabeledEdit24.IsExternalXMLAttr = true;
            this.courierLabeledEdit24.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit24.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit24.LabelText = "ИНН";
            this.courierLabeledEdit24.Location = new System.Drawing.Point(351, 39);
            this.courierLabeledEdit24.MaxTextLength = 10;
            this.courierLabeledEdit24.Name = "courierLabeledEdit24";
            this.courierLabeledEdit24.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit24.ReadOnly = false;
            this.courierLabeledEdit24.Required = true;
            this.courierLabeledEdit24.Size = new System.Drawing.Size(153, 25);
            this.courierLabeledEdit24.TabIndex = 1;
            this.courierLabeledEdit24.ToolTipText = null;
            this.courierLabeledEdit24.TrimTextValue = true;
            this.courierLabeledEdit24.XmlTagName = "ИННФБанк";
            // 
            // courierLabeledEdit26
            // 
            this.courierLabeledEdit26.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.courierLabeledEdit26.Description = "КПП";
            this.courierLabeledEdit26.DontCheckEmpty = false;
            this.courierLabeledEdit26.ExternalXMLField = "КППФБанк";
            this.courierLabeledEdit26.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit26.form = null;
            this.courierLabeledEdit26.IsDocHeader = false;
            this.courierLabeledEdit26.IsExternalXMLAttr = true;
            this.courierLabeledEdit26.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit26.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit26.LabelText = "КПП";
            this.courierLabeledEdit26.Location = new System.Drawing.Point(505, 39);
            this.courierLabeledEdit26.MaxTextLength = 9;
            this.courierLabeledEdit26.Name = "courierLabeledEdit26";
            this.courierLabeledEdit26.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit26.ReadOnly = false;
            this.courierLabeledEdit26.Required = true;
            this.courierLabeledEdit26.Size = new System.Drawing.Size(152, 25);
            this.courierLabeledEdit26.TabIndex = 2;
            this.courierLabeledEdit26.ToolTipText = null;
            this.courierLabeledEdit26.TrimTextValue = true;
            this.courierLabeledEdit26.XmlTagName = "КППФБанк";
            // 
            // courierGroupBox9
            // 
            this.courierGroupBox9.Controls.Add(this.referencePicker3);
            this.courierGroupBox9.Controls.Add(this.label18);
            this.courierGroupBox9.Controls.Add(this.label19);
            this.courierGroupBox9.Controls.Add(this.OKPOEdit);
            this.courierGroupBox9.Controls.Add(this.label17);
            this.courierGroupBox9.Controls.Add(this.courierLabeledEdit14);
            this.courierGroupBox9.Controls.Add(this.label8);
            this.courierGroupBox9.Controls.Add(this.label7);
            this.courierGroupBox9.Controls.Add(this.courierLabeledEdit13);
            this.courierGroupBox9.Controls.Add(this.courierDatePicker1);
            this.courierGroupBox9.Controls.Add(this.courierLabeledEdit19);
            this.courierGroupBox9.Controls.Add(this.BIKEdit);
            this.courierGroupBox9.Controls.Add(this.courierGroupBox10);
            this.courierGroupBox9.Controls.Add(this.courierGroupBox11);
            this.courierGroupBox9.Controls.Add(this.courierLabeledEdit15);
            this.courierGroupBox9.Controls.Add(this.courierLabeledEdit16);
            this.courierGroupBox9.Controls.Add(this.courierLabeledEdit17);
            this.courierGroupBox9.Controls.Add(this.courierLabeledEdit18);
            this.courierGroupBox9.Description = null;
            this.courierGroupBox9.Dock = System.Windows.Forms.DockStyle.Top;
            this.courierGroupBox9.ExternalXMLField = "СведБанк";
            this.courierGroupBox9.Location = new System.Drawing.Point(3, 16);
            this.courierGroupBox9.Name = "courierGroupBox9";
            this.courierGroupBox9.Size = new System.Drawing.Size(838, 219);
            this.courierGroupBox9.TabIndex = 3;
            this.courierGroupBox9.TabStop = false;
            this.courierGroupBox9.Text = "Сведения о гаранте";
            this.courierGroupBox9.ToolTipText = null;
            // 
            // referencePicker3
            // 
            this.referencePicker3.AllowCustomValue = true;
            this.referencePicker3.CheckPattern = "";
            this.referencePicker3.Description = "Код ОКТМО";
            this.referencePicker3.DontCheckEmpty = false;
            this.referencePicker3.ExternalXMLField = "ОКТМО";
            this.referencePicker3.ExternalXMLWriteEmpty = false;
            this.referencePicker3.form = null;
            this.referencePicker3.IsDocHeader = false;
            this.referencePicker3.IsExternalXMLAttr = true;
            this.referencePicker3.Location = new System.Drawing.Point(346, 189);
            this.referencePicker3.Name = "referencePicker3";
            this.referencePicker3.ReferenceCategory = "OKTMO";
            this.referencePicker3.Required = true;
            this.referencePicker3.SelectCriteria = null;
            this.referencePicker3.Size = new System.Drawing.Size(139, 26);
            this.referencePicker3.TabIndex = 30;
            this.referencePicker3.TextTemplate = null;
            this.referencePicker3.ToolTipText = null;
            this.referencePicker3.UseKeyAsValueText = true;
            this.referencePicker3.XmlTagName = "OKTMO";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(302, 195);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(46, 13);
            this.label18.TabIndex = 29;
            this.label18.Text = "ОКТМО";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(156, 194);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(38, 13);
            this.label19.TabIndex = 28;
            this.label19.Text = "ОКПО";
            // 
            // OKPOEdit
            // 
            this.OKPOEdit.BackColor = System.Drawing.Color.White;
            this.OKPOEdit.CheckPattern = "^[0-9]{8}$";
            this.OKPOEdit.DefaultProperty = null;
            this.OKPOEdit.Description = "ОКПО";
            this.OKPOEdit.DontCheckEmpty = true;
            this.OKPOEdit.ExternalXMLField = "ОКПОБанк";
            this.OKPOEdit.ExternalXMLWriteEmpty = false;
            this.OKPOEdit.ForeColor = System.Drawing.Color.Black;
            this.OKPOEdit.form = null;
            this.OKPOEdit.IsDocHeader = false;
            this.OKPOEdit.IsExternalXMLAttr = true;
            this.OKPOEdit.Location = new System.Drawing.Point(196, 191);
            this.OKPOEdit.MaxLength = 8;
            this.OKPOEdit.Name = "OKPOEdit";
            this.OKPOEdit.Required = true;
            this.OKPOEdit.Size = new System.Drawing.Size(87, 20);
            this.OKPOEdit.TabIndex = 26;
            this.OKPOEdit.ToolTipText = null;
            this.OKPOEdit.TrimTextValue = true;
            this.OKPOEdit.XmlTagName = "OKPO";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(6, 42);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(105, 13);
            this.label17.TabIndex = 25;
            this.label17.Text = "Номер корр. счета ";
            // 
            // courierLabeledEdit14
            // 
            this.courierLabeledEdit14.CheckPattern = "^([0-9]{20})$";
            this.courierLabeledEdit14.Description = "Номер корреспондентского счета Гаранта";
            this.courierLabeledEdit14.DontCheckEmpty = false;
            this.courierLabeledEdit14.ExternalXMLField = "КорСчетБанк";
            this.courierLabeledEdit14.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit14.form = null;
            this.courierLabeledEdit14.IsDocHeader = false;
            this.courierLabeledEdit14.IsExternalXMLAttr = true;
            this.courierLabeledEdit14.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit14.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit14.LabelText = "";
            this.courierLabeledEdit14.Location = new System.Drawing.Point(113, 39);
            this.courierLabeledEdit14.MaxTextLength = 20;
            this.courierLabeledEdit14.Name = "courierLabeledEdit14";
            this.courierLabeledEdit14.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit14.ReadOnly = false;
            this.courierLabeledEdit14.Required = true;
            this.courierLabeledEdit14.Size = new System.Drawing.Size(242, 24);
            this.courierLabeledEdit14.TabIndex = 24;
            this.courierLabeledEdit14.ToolTipText = null;
            this.courierLabeledEdit14.TrimTextValue = true;
            this.courierLabeledEdit14.XmlTagName = "naimOrg31";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(388, 68);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(124, 13);
            this.label8.TabIndex = 23;
            this.label8.Text = "Дата выдачи лицензии";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 67);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(92, 13);
            this.label7.TabIndex = 22;
            this.label7.Text = "Номер лицензии";
            // 
            // courierLabeledEdit13
            // 
            this.courierLabeledEdit13.CheckPattern = null;
            this.courierLabeledEdit13.Description = "Номер Лицензии";
            this.courierLabeledEdit13.DontCheckEmpty = false;
            this.courierLabeledEdit13.ExternalXMLField = "НомЛицБанк";
            this.courierLabeledEdit13.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit13.form = null;
            this.courierLabeledEdit13.IsDocHeader = false;
            this.courierLabeledEdit13.IsExternalXMLAttr = true;
            this.courierLabeledEdit13.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit13.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit13.LabelText = "";
            this.courierLabeledEdit13.Location = new System.Drawing.Point(113, 64);
            this.courierLabeledEdit13.MaxTextLength = 20;
            this.courierLabeledEdit13.Name = "courierLabeledEdit13";
            this.courierLabeledEdit13.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit13.ReadOnly = false;
            this.courierLabeledEdit13.Required = true;
            this.courierLabeledEdit13.Size = new System.Drawing.Size(242, 24);
            this.courierLabeledEdit13.TabIndex = 21;
            this.courierLabeledEdit13.ToolTipText = null;
            this.courierLabeledEdit13.TrimTextValue = true;
            this.courierLabeledEdit13.XmlTagName = "naimOrg3111";
            // 
            // courierDatePicker1
            // 
            this.courierDatePicker1.BackColor = System.Drawing.Color.White;
            this.courierDatePicker1.CheckPattern = null;
            this.courierDatePicker1.Description = null;
            this.courierDatePicker1.DontCheckEmpty = false;
            this.courierDatePicker1.ExternalXMLDateFormat = null;
            this.courierDatePicker1.ExternalXMLField = "ДатаВыдЛиц";
            this.courierDatePicker1.ExternalXMLWriteEmpty = false;
            this.courierDatePicker1.form = null;
            this.courierDatePicker1.IsDocHeader = false;
            this.courierDatePicker1.IsExternalXMLAttr = true;
            this.courierDatePicker1.Location = new System.Drawing.Point(515, 65);
            this.courierDatePicker1.Name = "courierDatePicker1";
            this.courierDatePicker1.Required = true;
            this.courierDatePicker1.Size = new System.Drawing.Size(137, 20);
            this.courierDatePicker1.TabIndex = 19;
            this.courierDatePicker1.TitleLabel = null;
            this.courierDatePicker1.ToolTipText = null;
            this.courierDatePicker1.XmlTagName = "courierDatePicker99_ДатаДок";
            this.courierDatePicker1.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.courierDatePicker1_CustomCheck);
            // 
            // courierLabeledEdit19
            // 
            this.courierLabeledEdit19.CheckPattern = "^[0-9]{4}$";
            this.courierLabeledEdit19.Description = "Регистрационный Номер";
            this.courierLabeledEdit19.DontCheckEmpty = true;
            this.courierLabeledEdit19.ExternalXMLField = "РегНом";
            this.courierLabeledEdit19.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit19.form = null;
            this.courierLabeledEdit19.IsDocHeader = false;
            this.courierLabeledEdit19.IsExternalXMLAttr = true;
            this.courierLabeledEdit19.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit19.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit19.LabelText = "Рег. номер";
            this.courierLabeledEdit19.Location = new System.Drawing.Point(687, 65);
            this.courierLabeledEdit19.MaxTextLength = 4;
            this.courierLabeledEdit19.Name = "courierLabeledEdit19";
            this.courierLabeledEdit19.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit19.ReadOnly = false;
            this.courierLabeledEdit19.Required = true;
            this.courierLabeledEdit19.Size = new System.Drawing.Size(145, 20);
            this.courierLabeledEdit19.TabIndex = 18;
            this.courierLabeledEdit19.ToolTipText = null;
            this.courierLabeledEdit19.TrimTextValue = false;
            this.courierLabeledEdit19.XmlTagName = "РегНомерБанка";
            // 
            // BIKEdit
            // 
            this.BIKEdit.CheckPattern = "^\\d{9}$";
            this.BIKEdit.Description = "БИК";
            this.BIKEdit.DontCheckEmpty = true;
            this.BIKEdit.ExternalXMLField = "БИК";
            this.BIKEdit.ExternalXMLWriteEmpty = false;
            this.BIKEdit.form = null;
            this.BIKEdit.IsDocHeader = false;
            this.BIKEdit.IsExternalXMLAttr = true;
            this.BIKEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.BIKEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.BIKEdit.LabelText = "БИК";
            this.BIKEdit.Location = new System.Drawing.Point(6, 191);
            this.BIKEdit.MaxTextLength = 9;
            this.BIKEdit.Name = "BIKEdit";
            this.BIKEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.BIKEdit.ReadOnly = false;
            this.BIKEdit.Required = true;
            this.BIKEdit.Size = new System.Drawing.Size(131, 20);
            this.BIKEdit.TabIndex = 16;
            this.BIKEdit.ToolTipText = null;
            this.BIKEdit.TrimTextValue = false;
            this.BIKEdit.XmlTagName = "БИК";
            // 
            // courierGroupBox10
            // 
            this.courierGroupBox10.Controls.Add(this.courierSubEdit4);
            this.courierGroupBox10.Description = "Адрес для предъявления требования платежа по банковской гарантии";
            this.courierGroupBox10.ExternalXMLField = "";
            this.courierGroupBox10.Location = new System.Drawing.Point(3, 136);
            this.courierGroupBox10.Name = "courierGroupBox10";
            this.courierGroupBox10.Size = new System.Drawing.Size(832, 50);
            this.courierGroupBox10.TabIndex = 13;
            this.courierGroupBox10.TabStop = false;
            this.courierGroupBox10.Text = "Адрес для предъявления требования платежа по банковской гарантии";
            this.courierGroupBox10.ToolTipText = null;
            // 
            // courierSubEdit4
            // 
            this.courierSubEdit4.CheckPattern = null;
            this.courierSubEdit4.Description = null;
            this.courierSubEdit4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierSubEdit4.DontCheckEmpty = false;
            this.courierSubEdit4.ExternalXMLField = "АдрГар";
            this.courierSubEdit4.ExternalXMLWriteEmpty = false;
            this.courierSubEdit4.form = null;
            this.courierSubEdit4.InfoLabelTemplate = new string[] {
        "{$Index}, {$RegionCode}, {$District} {$DistrictType}, {$City}, {$Locality} {$Locality" +
            "Type}, {$Street} {$StreetType}, {$House} {$Corp} {$Apartment}"};
            this.courierSubEdit4.IsDocHeader = false;
            this.courierSubEdit4.IsExternalXMLAttr = true;
            this.courierSubEdit4.Location = new System.Drawing.Point(3, 15);
            this.courierSubEdit4.Name = "courierSubEdit4";
            this.courierSubEdit4.Required = true;
            this.courierSubEdit4.Size = new System.Drawing.Size(826, 32);
            this.courierSubEdit4.SubEditForm = "Address";
            this.courierSubEdit4.TabIndex = 0;
            this.courierSubEdit4.ToolTipText = null;
            this.courierSubEdit4.XmlTagName = "CourierSubEdit4_ПочтАдрес";
            this.courierSubEdit4.GenerateExternalXml += new Courier.NET.VisualComponents.CourierSubEdit.GenerateXMLEventHandler(this.courierSubEdit4_GenerateExternalXml);
            // 
            // courierGroupBox11
            // 
            this.courierGroupBox11.Controls.Add(this.courierSubEdit5);
            this.courierGroupBox11.Description = "Юридический адрес Гаранта";
            this.courierGroupBox11.ExternalXMLField = "";
            this.courierGroupBox11.Location = new System.Drawing.Point(3, 86);
            this.courierGroupBox11.Name = "courierGroupBox11";
            this.courierGroupBox11.Size = new System.Drawing.Size(832, 50);
            this.courierGroupBox11.TabIndex = 12;
            this.courierGroupBox11.TabStop = false;
            this.courierGroupBox11.Text = "Юридический адрес";
            this.courierGroupBox11.ToolTipText = null;
            // 
            // courierSubEdit5
            // 
            this.courierSubEdit5.CheckPattern = null;
            this.courierSubEdit5.Description = null;
            this.courierSubEdit5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.courierSubEdit5.DontCheckEmpty = false;
            this.courierSubEdit5.ExternalXMLField = "ЮрАдрес";
            this.courierSubEdit5.ExternalXMLWriteEmpty = false;
            this.courierSubEdit5.form = null;
            this.courierSubEdit5.InfoLabelTemplate = new string[] {
        "{$Index}, {$RegionCode}, {$District} {$DistrictType}, {$City}, {$Locality} {$Locality" +
            "Type}, {$Street} {$StreetType}, {$House} {$Corp} {$Apartment}"};
            this.courierSubEdit5.IsDocHeader = false;
            this.courierSubEdit5.IsExternalXMLAttr = true;
            this.courierSubEdit5.Location = new System.Drawing.Point(3, 15);
            this.courierSubEdit5.Name = "courierSubEdit5";
            this.courierSubEdit5.Required = true;
            this.courierSubEdit5.Size = new System.Drawing.Size(826, 32);
            this.courierSubEdit5.SubEditForm = "Address";
            this.courierSubEdit5.TabIndex = 0;
            this.courierSubEdit5.ToolTipText = null;
            this.courierSubEdit5.XmlTagName = "CourierSubEdit5_ЮрАдрес";
            this.courierSubEdit5.GenerateExternalXml += new Courier.NET.VisualComponents.CourierSubEdit.GenerateXMLEventHandler(this.courierSubEdit5_GenerateExternalXml);
            // 
            // courierLabeledEdit15
            // 
            this.courierLabeledEdit15.CheckPattern = "^([0-9]{13})$";
            this.courierLabeledEdit15.Description = "ОГРН";
            this.courierLabeledEdit15.DontCheckEmpty = false;
            this.courierLabeledEdit15.ExternalXMLField = "ОГРНБанк";
            this.courierLabeledEdit15.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit15.form = null;
            this.courierLabeledEdit15.IsDocHeader = false;
            this.courierLabeledEdit15.IsExternalXMLAttr = true;
            this.courierLabeledEdit15.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit15.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit15.LabelText = "ОГРН";
            this.courierLabeledEdit15.Location = new System.Drawing.Point(660, 39);
            this.courierLabeledEdit15.MaxTextLength = 13;
            this.courierLabeledEdit15.Name = "courierLabeledEdit15";
            this.courierLabeledEdit15.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit15.ReadOnly = false;
            this.courierLabeledEdit15.Required = true;
            this.courierLabeledEdit15.Size = new System.Drawing.Size(172, 25);
            this.courierLabeledEdit15.TabIndex = 5;
            this.courierLabeledEdit15.ToolTipText = null;
            this.courierLabeledEdit15.TrimTextValue = true;
            this.courierLabeledEdit15.XmlTagName = "ogrn1111";
            // 
            // courierLabeledEdit16
            // 
            this.courierLabeledEdit16.CheckPattern = "^([0-9]{10})$";
            this.courierLabeledEdit16.Description = "ИНН банка";
            this.courierLabeledEdit16.DontCheckEmpty = false;
            this.courierLabeledEdit16.ExternalXMLField = "ИННБанк";
            this.courierLabeledEdit16.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit16.form = null;
            this.courierLabeledEdit16.IsDocHeader = false;
            this.courierLabeledEdit16.IsExternalXMLAttr = true;
            this.courierLabeledEdit16.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit16.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit16.LabelText = "ИНН";
            this.courierLabeledEdit16.Location = new System.Drawing.Point(351, 39);
            this.courierLabeledEdit16.MaxTextLength = 10;
            this.courierLabeledEdit16.Name = "courierLabeledEdit16";
            this.courierLabeledEdit16.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit16.ReadOnly = false;
            this.courierLabeledEdit16.Required = true;
            this.courierLabeledEdit16.Size = new System.Drawing.Size(153, 25);
            this.courierLabeledEdit16.TabIndex = 1;
            this.courierLabeledEdit16.ToolTipText = null;
            this.courierLabeledEdit16.TrimTextValue = true;
            this.courierLabeledEdit16.XmlTagName = "orgInn1";
            // 
            // courierLabeledEdit17
            // 
            this.courierLabeledEdit17.CheckPattern = null;
            this.courierLabeledEdit17.Description = "Полное наименование Гаранта";
            this.courierLabeledEdit17.DontCheckEmpty = false;
            this.courierLabeledEdit17.ExternalXMLField = "НаимБанк";
            this.courierLabeledEdit17.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit17.form = null;
            this.courierLabeledEdit17.IsDocHeader = false;
            this.courierLabeledEdit17.IsExternalXMLAttr = true;
            this.courierLabeledEdit17.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit17.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit17.LabelText = "Наименование        ";
            this.courierLabeledEdit17.Location = new System.Drawing.Point(6, 14);
            this.courierLabeledEdit17.MaxTextLength = 1000;
            this.courierLabeledEdit17.Name = "courierLabeledEdit17";
            this.courierLabeledEdit17.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit17.ReadOnly = false;
            this.courierLabeledEdit17.Required = true;
            this.courierLabeledEdit17.Size = new System.Drawing.Size(826, 24);
            this.courierLabeledEdit17.TabIndex = 0;
            this.courierLabeledEdit17.ToolTipText = null;
            this.courierLabeledEdit17.TrimTextValue = true;
            this.courierLabeledEdit17.XmlTagName = "naimOrg311";
            // 
            // courierLabeledEdit18
            // 
            this.courierLabeledEdit18.CheckPattern = "^([0-9]{1}[1-9]{1}|[1-9]{1}[0-9]{1})([0-9]{2})([0-9A-F]{2})([0-9]{3})$";
            this.courierLabeledEdit18.Description = "КПП";
            this.courierLabeledEdit18.DontCheckEmpty = false;
            this.courierLabeledEdit18.ExternalXMLField = "КППБанк";
            this.courierLabeledEdit18.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit18.form = null;
            this.courierLabeledEdit18.IsDocHeader = false;
            this.courierLabeledEdit18.IsExternalXMLAttr = true;
            this.courierLabeledEdit18.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit18.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit18.LabelText = "КПП";
            this.courierLabeledEdit18.Location = new System.Drawing.Point(505, 39);
            this.courierLabeledEdit18.MaxTextLength = 9;
            this.courierLabeledEdit18.Name = "courierLabeledEdit18";
            this.courierLabeledEdit18.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.courierLabeledEdit18.ReadOnly = false;
            this.courierLabeledEdit18.Required = true;
            this.courierLabeledEdit18.Size = new System.Drawing.Size(152, 25);
            this.courierLabeledEdit18.TabIndex = 2;
            this.courierLabeledEdit18.ToolTipText = null;
            this.courierLabeledEdit18.TrimTextValue = true;
            this.courierLabeledEdit18.XmlTagName = "orgKpp11";
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.courierGroupBox8);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage5.Size = new System.Drawing.Size(850, 405);
            this.tabPage5.TabIndex = 2;
            this.tabPage5.Text = "Сведения о банковской гарантии";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // courierGroupBox8
            // 
            this.courierGroupBox8.Controls.Add(this.label26);
            this.courierGroupBox8.Controls.Add(this.courierLabel1);
            this.courierGroupBox8.Controls.Add(this.label25);
            this.courierGroupBox8.Controls.Add(this.courierGridViewSpecification1);
            this.courierGroupBox8.Controls.Add(this.IdDocumLabel);
            this.courierGroupBox8.Controls.Add(this.GaranttypeBox);
            this.courierGroupBox8.Controls.Add(this.label14);
            this.courierGroupBox8.Controls.Add(this.VidGarantBox);
            this.courierGroupBox8.Controls.Add(this.label15);
            this.courierGroupBox8.Controls.Add(this.courierLabeledEdit20);
            this.courierGroupBox8.Controls.Add(this.GarantNumEdit);
            this.courierGroupBox8.Controls.Add(this.label20);
            this.courierGroupBox8.Controls.Add(this.label23);
            this.courierGroupBox8.Controls.Add(this.StartDate);
            this.courierGroupBox8.Controls.Add(this.label24);
            this.courierGroupBox8.Controls.Add(this.GarantSumEdit);
            this.courierGroupBox8.Controls.Add(this.EndDate);
            this.courierGroupBox8.Controls.Add(this.IssueDate);
            this.courierGroupBox8.Description = "Сведения о банковской гарантии";
            this.courierGroupBox8.ExternalXMLField = "СведБанкГар";
            this.courierGroupBox8.Location = new System.Drawing.Point(4, 6);
            this.courierGroupBox8.Name = "courierGroupBox8";
            this.courierGroupBox8.Size = new System.Drawing.Size(844, 393);
            this.courierGroupBox8.TabIndex = 4;
            this.courierGroupBox8.TabStop = false;
            this.courierGroupBox8.Text = "Сведения о банковской гарантии";
            this.courierGroupBox8.ToolTipText = null;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label26.ForeColor = System.Drawing.Color.CornflowerBlue;
            this.label26.Location = new System.Drawing.Point(3, 378);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(335, 12);
            this.label26.TabIndex = 44;
            this.label26.Text = "*Необходимо ввести как минимум КНД, Период и Отчетный год для выгрузки";
            // 
            // courierLabel1
            // 
            this.courierLabel1.AutoSize = true;
            this.courierLabel1.CheckPattern = null;
            this.courierLabel1.DefaultProperty = null;
            this.courierLabel1.Description = null;
            this.courierLabel1.DontCheckEmpty = false;
            this.courierLabel1.ExternalXMLField = "ВалГар";
            this.courierLabel1.ExternalXMLWriteEmpty = false;
            this.courierLabel1.form = null;
            this.courierLabel1.IsDocHeader = false;
            this.courierLabel1.IsExternalXMLAttr = true;
            this.courierLabel1.Location = new System.Drawing.Point(205, 16);
            this.courierLabel1.Name = "courierLabel1";
            this.courierLabel1.Required = false;
            this.courierLabel1.Size = new System.Drawing.Size(30, 13);
            this.courierLabel1.TabIndex = 43;
            this.courierLabel1.Text = "RUB";
            this.courierLabel1.ToolTipText = null;
            this.courierLabel1.TrimTextValue = false;
            this.courierLabel1.Visible = false;
            this.courierLabel1.XmlTagName = "ВалГар";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(6, 158);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(179, 13);
            this.label25.TabIndex = 42;
            this.label25.Text = "Сведения о документе-основании";
            // 
            // courierGridViewSpecification1
            // 
            this.courierGridViewSpecification1.CheckPattern = null;
            this.courierGridViewSpecification1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column4,
            this.Column3});
            this.courierGridViewSpecification1.Description = null;
            this.courierGridViewSpecification1.DontCheckEmpty = false;
            this.courierGridViewSpecification1.ExternalColumnAttrs = null;
            this.courierGridViewSpecification1.ExternalXMLField = "СведДокОсн";
            this.courierGridViewSpecification1.ExternalXMLWriteEmpty = false;
            this.courierGridViewSpecification1.form = null;
            this.courierGridViewSpecification1.GridControls = null;
            this.courierGridViewSpecification1.IsDocHeader = false;
            this.courierGridViewSpecification1.Location = new System.Drawing.Point(5, 174);
            this.courierGridViewSpecification1.Name = "courierGridViewSpecification1";
            this.courierGridViewSpecification1.RefCategory = null;
            this.courierGridViewSpecification1.RefColumns = null;
            this.courierGridViewSpecification1.Required = true;
            this.courierGridViewSpecification1.Size = new System.Drawing.Size(827, 201);
            this.courierGridViewSpecification1.TabIndex = 41;
            this.courierGridViewSpecification1.ToolTipText = null;
            this.courierGridViewSpecification1.TotalNumField = null;
            this.courierGridViewSpecification1.TrimTextValue = false;
            this.courierGridViewSpecification1.XmlTagName = "courierGridViewSpecification_СвСпециф1";
            this.courierGridViewSpecification1.GenerateExternalXml += new Courier.NET.VisualComponents.CourierGridView.GenerateXMLEventHandler(this.courierGridViewSpecification_GenerateExternalXml);
            this.courierGridViewSpecification1.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.courierGridViewSpecification1_CellEndEdit);
            this.courierGridViewSpecification1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.courierGridViewSpecification1_CellValidating);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "КНД";
            this.Column1.MinimumWidth = 50;
            this.Column1.Name = "Column1";
            this.Column1.Width = 120;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "Период";
            this.Column2.Name = "Column2";
            this.Column2.Width = 60;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column4.HeaderText = "Текстовое описание налогового периода";
            this.Column4.Name = "Column4";
            // 
            // Column3
            // 
            this.Column3.HeaderText = "Отчетный год";
            this.Column3.Name = "Column3";
            // 
            // IdDocumLabel
            // 
            this.IdDocumLabel.AutoSize = true;
            this.IdDocumLabel.CheckPattern = null;
            this.IdDocumLabel.DefaultProperty = null;
            this.IdDocumLabel.Description = null;
            this.IdDocumLabel.DontCheckEmpty = false;
            this.IdDocumLabel.ExternalXMLField = "ПризнОбяз";
            this.IdDocumLabel.ExternalXMLWriteEmpty = false;
            this.IdDocumLabel.form = null;
            this.IdDocumLabel.IsDocHeader = false;
            this.IdDocumLabel.IsExternalXMLAttr = true;
            this.IdDocumLabel.Location = new System.Drawing.Point(186, 16);
            this.IdDocumLabel.Name = "IdDocumLabel";
            this.IdDocumLabel.Required = false;
            this.IdDocumLabel.Size = new System.Drawing.Size(13, 13);
            this.IdDocumLabel.TabIndex = 40;
            this.IdDocumLabel.Text = "1";
            this.IdDocumLabel.ToolTipText = null;
            this.IdDocumLabel.TrimTextValue = false;
            this.IdDocumLabel.Visible = false;
            this.IdDocumLabel.XmlTagName = "ИдДокум";
            // 
            // GaranttypeBox
            // 
            this.GaranttypeBox.BackColor = System.Drawing.Color.White;
            this.GaranttypeBox.CheckPattern = null;
            this.GaranttypeBox.Description = "Соблюдение лимита";
            this.GaranttypeBox.DontCheckEmpty = false;
            this.GaranttypeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.GaranttypeBox.DropDownWidth = 1000;
            this.GaranttypeBox.ExternalXMLField = "ЛимГар";
            this.GaranttypeBox.ExternalXMLWriteEmpty = false;
            this.GaranttypeBox.form = null;
            this.GaranttypeBox.FormattingEnabled = true;
            this.GaranttypeBox.IsDocHeader = false;
            this.GaranttypeBox.IsExternalXMLAttr = true;
            this.GaranttypeBox.Items.AddRange(new object[] {
            resources.GetString("GaranttypeBox.Items"),
            resources.GetString("GaranttypeBox.Items1")});
            this.GaranttypeBox.ItemTextFormat = null;
            this.GaranttypeBox.Location = new System.Drawing.Point(116, 123);
            this.GaranttypeBox.Name = "GaranttypeBox";
            this.GaranttypeBox.Reference = null;
            this.GaranttypeBox.Required = true;
            this.GaranttypeBox.ShowItemsToolTip = false;
            this.GaranttypeBox.Size = new System.Drawing.Size(716, 21);
            this.GaranttypeBox.TabIndex = 34;
            this.GaranttypeBox.ToolTipText = null;
            this.GaranttypeBox.XmlTagName = "ЛимГар";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 126);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(110, 13);
            this.label14.TabIndex = 37;
            this.label14.Text = "Соблюдение лимита";
            // 
            // VidGarantBox
            // 
            this.VidGarantBox.BackColor = System.Drawing.Color.White;
            this.VidGarantBox.CheckPattern = null;
            this.VidGarantBox.Description = "Вид банковской гарантии";
            this.VidGarantBox.DontCheckEmpty = false;
            this.VidGarantBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.VidGarantBox.DropDownWidth = 1000;
            this.VidGarantBox.ExternalXMLField = "ВидГар";
            this.VidGarantBox.ExternalXMLWriteEmpty = false;
            this.VidGarantBox.form = null;
            this.VidGarantBox.FormattingEnabled = true;
            this.VidGarantBox.IsDocHeader = false;
            this.VidGarantBox.IsExternalXMLAttr = true;
            this.VidGarantBox.Items.AddRange(new object[] {
            "Гарантия выдается Принципалу в целях возмещения налога на добавленную стоимость в" +
                " заявительном порядке (статья 176.1 Налогового кодекса Российской Федерации (да" +
                "лее – Кодекс))|1",
            "Гарантия выдается Принципалу в целях возмещения акциза в заявительном порядке (ст" +
                "атья 203.1 Кодекса)|2",
            "Гарантия выдается Принципалу в целях освобождения от уплаты акциза при экспорте по" +
                "дакцизной продукции (статья 184 Кодекса)|3",
            resources.GetString("VidGarantBox.Items"),
            "Гарантия выдается Принципалу в целях  освобождения от уплаты авансовых платежей ак" +
                "циза (случаи, предусмотренные статьей 204 Кодекса)|5"});
            this.VidGarantBox.ItemTextFormat = null;
            this.VidGarantBox.Location = new System.Drawing.Point(116, 96);
            this.VidGarantBox.Name = "VidGarantBox";
            this.VidGarantBox.Reference = null;
            this.VidGarantBox.Required = true;
            this.VidGarantBox.ShowItemsToolTip = false;
            this.VidGarantBox.Size = new System.Drawing.Size(716, 21);
            this.VidGarantBox.TabIndex = 35;
            this.VidGarantBox.ToolTipText = null;
            this.VidGarantBox.XmlTagName = "ВидГарант";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(5, 99);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(75, 13);
            this.label15.TabIndex = 36;
            this.label15.Text = "Вид гарантии";
            // 
            // courierLabeledEdit20
            // 
            this.courierLabeledEdit20.CheckPattern = null;
            this.courierLabeledEdit20.Description = "Детализация гарантируемых обязательств Принципала по уплате сумм налогов, платежей" +
                " в соответствии с нормами Кодекса (указываются пункты и подпункты соответствующи" +
                "х статей Кодекса)";
            this.courierLabeledEdit20.DontCheckEmpty = false;
            this.courierLabeledEdit20.ExternalXMLField = "ООБГ";
            this.courierLabeledEdit20.ExternalXMLWriteEmpty = false;
            this.courierLabeledEdit20.form = null;
            this.courierLabeledEdit20.IsDocHeader = true;
            this.courierLabeledEdit20.IsExternalXMLAttr = true;
            this.courierLabeledEdit20.LabelColor = System.Drawing.SystemColors.WindowText;
            this.courierLabeledEdit20.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.courierLabeledEdit20.LabelText = "Обязательства, обеспечиваемые банковской гарантией";
            this.courierLabeledEdit20.Location = new System.Drawing.Point(5, 54);
            this.courierLabeledEdit20.MaxTextLength = 1000;
            this.courierLabeledEdit20.Name = "courierLabeledEdit20";
            this.courierLabeledEdit20.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.vertical;
            this.courierLabeledEdit20.ReadOnly = false;
            this.courierLabeledEdit20.Required = false;
            this.courierLabeledEdit20.Size = new System.Drawing.Size(833, 40);
            this.courierLabeledEdit20.TabIndex = 33;
            this.courierLabeledEdit20.ToolTipText = null;
            this.courierLabeledEdit20.TrimTextValue = false;
            this.courierLabeledEdit20.XmlTagName = "НомерГарант";
            // 
            // GarantNumEdit
            // 
            this.GarantNumEdit.CheckPattern = null;
            this.GarantNumEdit.Description = "Номер банковской гарантии";
            this.GarantNumEdit.DontCheckEmpty = false;
            this.GarantNumEdit.ExternalXMLField = "НомГар";
            this.GarantNumEdit.ExternalXMLWriteEmpty = false;
            this.GarantNumEdit.form = null;
            this.GarantNumEdit.IsDocHeader = true;
            this.GarantNumEdit.IsExternalXMLAttr = true;
            this.GarantNumEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.GarantNumEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GarantNumEdit.LabelText = "Номер гарантии";
            this.GarantNumEdit.Location = new System.Drawing.Point(4, 17);
            this.GarantNumEdit.MaxTextLength = 50;
            this.GarantNumEdit.Name = "GarantNumEdit";
            this.GarantNumEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.vertical;
            this.GarantNumEdit.ReadOnly = false;
            this.GarantNumEdit.Required = true;
            this.GarantNumEdit.Size = new System.Drawing.Size(268, 40);
            this.GarantNumEdit.TabIndex = 24;
            this.GarantNumEdit.ToolTipText = null;
            this.GarantNumEdit.TrimTextValue = false;
            this.GarantNumEdit.XmlTagName = "НомерГарант11111111";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(734, 16);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(82, 13);
            this.label20.TabIndex = 32;
            this.label20.Text = "Срок действия";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(633, 16);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(70, 13);
            this.label23.TabIndex = 31;
            this.label23.Text = "Действует с";
            // 
            // StartDate
            // 
            this.StartDate.BackColor = System.Drawing.Color.White;
            this.StartDate.CheckPattern = null;
            this.StartDate.Description = "Дата вступления в силу банковской гарантии";
            this.StartDate.DontCheckEmpty = false;
            this.StartDate.ExternalXMLDateFormat = "";
            this.StartDate.ExternalXMLField = "ДатаНачГар";
            this.StartDate.ExternalXMLWriteEmpty = false;
            this.StartDate.form = null;
            this.StartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.StartDate.IsDocHeader = false;
            this.StartDate.IsExternalXMLAttr = true;
            this.StartDate.Location = new System.Drawing.Point(636, 31);
            this.StartDate.Name = "StartDate";
            this.StartDate.Required = true;
            this.StartDate.Size = new System.Drawing.Size(95, 20);
            this.StartDate.TabIndex = 27;
            this.StartDate.TitleLabel = null;
            this.StartDate.ToolTipText = null;
            this.StartDate.XmlTagName = "ДатаВступ";
            this.StartDate.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.StartDate_CustomCheck);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(535, 16);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(46, 13);
            this.label24.TabIndex = 30;
            this.label24.Text = "Выдана";
            // 
            // GarantSumEdit
            // 
            this.GarantSumEdit.CheckPattern = "^(\\d*)$";
            this.GarantSumEdit.Description = "Сумма банковской гарантии в рублях";
            this.GarantSumEdit.DontCheckEmpty = false;
            this.GarantSumEdit.ExternalXMLField = "СумГар";
            this.GarantSumEdit.ExternalXMLWriteEmpty = false;
            this.GarantSumEdit.form = null;
            this.GarantSumEdit.IsDocHeader = true;
            this.GarantSumEdit.IsExternalXMLAttr = true;
            this.GarantSumEdit.LabelColor = System.Drawing.SystemColors.WindowText;
            this.GarantSumEdit.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.GarantSumEdit.LabelText = "Сумма";
            this.GarantSumEdit.Location = new System.Drawing.Point(284, 17);
            this.GarantSumEdit.MaxTextLength = 15;
            this.GarantSumEdit.Name = "GarantSumEdit";
            this.GarantSumEdit.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.vertical;
            this.GarantSumEdit.ReadOnly = false;
            this.GarantSumEdit.Required = true;
            this.GarantSumEdit.Size = new System.Drawing.Size(223, 40);
            this.GarantSumEdit.TabIndex = 25;
            this.GarantSumEdit.ToolTipText = null;
            this.GarantSumEdit.TrimTextValue = false;
            this.GarantSumEdit.XmlTagName = "Сумма";
            // 
            // EndDate
            // 
            this.EndDate.BackColor = System.Drawing.Color.White;
            this.EndDate.CheckPattern = null;
            this.EndDate.Description = "Срок действия банковской гарантии";
            this.EndDate.DontCheckEmpty = false;
            this.EndDate.ExternalXMLDateFormat = "";
            this.EndDate.ExternalXMLField = "ДатаОкГар";
            this.EndDate.ExternalXMLWriteEmpty = false;
            this.EndDate.form = null;
            this.EndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.EndDate.IsDocHeader = true;
            this.EndDate.IsExternalXMLAttr = true;
            this.EndDate.Location = new System.Drawing.Point(737, 31);
            this.EndDate.Name = "EndDate";
            this.EndDate.Required = true;
            this.EndDate.Size = new System.Drawing.Size(95, 20);
            this.EndDate.TabIndex = 28;
            this.EndDate.TitleLabel = null;
            this.EndDate.ToolTipText = null;
            this.EndDate.XmlTagName = "СрокДейст";
            this.EndDate.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.EndDate_CustomCheck);
            // 
            // IssueDate
            // 
            this.IssueDate.BackColor = System.Drawing.Color.White;
            this.IssueDate.CheckPattern = null;
            this.IssueDate.Description = "Дата выдачи банковской гарантии";
            this.IssueDate.DontCheckEmpty = false;
            this.IssueDate.ExternalXMLDateFormat = "";
            this.IssueDate.ExternalXMLField = "ДатаВыдГар";
            this.IssueDate.ExternalXMLWriteEmpty = false;
            this.IssueDate.form = null;
            this.IssueDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.IssueDate.IsDocHeader = true;
            this.IssueDate.IsExternalXMLAttr = true;
            this.IssueDate.Location = new System.Drawing.Point(535, 31);
            this.IssueDate.Name = "IssueDate";
            this.IssueDate.Required = true;
            this.IssueDate.Size = new System.Drawing.Size(95, 20);
            this.IssueDate.TabIndex = 26;
            this.IssueDate.TitleLabel = null;
            this.IssueDate.ToolTipText = null;
            this.IssueDate.XmlTagName = "ДатаВыдачи";
            this.IssueDate.CustomCheck += new Courier.NET.VisualComponents.CheckFieldEventHandler(this.IssueDate_CustomCheck);
            // 
            // telOtv
            // 
            this.telOtv.CheckPattern = "";
            this.telOtv.Description = "Телефон ответственного исполнителя ";
            this.telOtv.DontCheckEmpty = false;
            this.telOtv.ExternalXMLField = "ТелОтв";
            this.telOtv.ExternalXMLWriteEmpty = false;
            this.telOtv.form = null;
            this.telOtv.IsDocHeader = false;
            this.telOtv.IsExternalXMLAttr = true;
            this.telOtv.LabelColor = System.Drawing.SystemColors.WindowText;
            this.telOtv.LabelFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.telOtv.LabelText = "";
            this.telOtv.Location = new System.Drawing.Point(715, 47);
            this.telOtv.MaxTextLength = 20;
            this.telOtv.Name = "telOtv";
            this.telOtv.Orientation = Courier.NET.VisualComponents.CourierLabeledEdit.ControlsOrientation.horizontal;
            this.telOtv.ReadOnly = false;
            this.telOtv.Required = true;
            this.telOtv.Size = new System.Drawing.Size(140, 25);
            this.telOtv.TabIndex = 4;
            this.telOtv.ToolTipText = null;
            this.telOtv.TrimTextValue = true;
            this.telOtv.XmlTagName = "ogrn1111111";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(586, 51);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(123, 13);
            this.label16.TabIndex = 16;
            this.label16.Text = "Телефон исполнителя ";
            // 
            // Form1114319_501
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(861, 676);
            this.Name = "Form1114319_501";
            this.Text = "Банковская гарантия в электронной форме (КНД 1114319 Версия 5.01)";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.documentPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            courierGroupBox4.ResumeLayout(false);
            courierGroupBox4.PerformLayout();
            this.tabControl2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.NPULGroupBox.ResumeLayout(false);
            this.NPULGroupBox.PerformLayout();
            this.courierGroupBox3.ResumeLayout(false);
            this.courierGroupBox2.ResumeLayout(false);
            this.tabPage4.ResumeLayout(false);
            this.NPFLGroupBox.ResumeLayout(false);
            this.NPFLGroupBox.PerformLayout();
            this.courierGroupBox5.ResumeLayout(false);
            this.courierGroupBox5.PerformLayout();
            this.courierGroupBox7.ResumeLayout(false);
            this.courierGroupBox6.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.courierGroupBox1.ResumeLayout(false);
            this.courierGroupBox1.PerformLayout();
            this.courierGroupBox12.ResumeLayout(false);
            this.courierGroupBox12.PerformLayout();
            this.courierGroupBox9.ResumeLayout(false);
            this.courierGroupBox9.PerformLayout();
            this.courierGroupBox10.ResumeLayout(false);
            this.courierGroupBox11.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.courierGroupBox8.ResumeLayout(false);
            this.courierGroupBox8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.courierGridViewSpecification1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }



    }
}
