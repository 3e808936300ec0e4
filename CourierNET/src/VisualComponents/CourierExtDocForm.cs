/*
 * Base dialog for filling an outgoing document. It lets the user pick the taxpayer (NP), signer,
 * KPP and tax agency, then checks the document, previews it and produces its XML for sending. XML
 * is built through the docPlugin field, which must be set before customCheck, the previews or
 * generateXMLForTransport run; the form only dispatches to a DefaultCreateDocPlugin or a
 * DefaultEditDocPlugin and encodes the result in code page 1251. Choosing a taxpayer runs
 * refreshNPRelatedFields, which sets payerAbn and IsSenderUL; these drive the KPP field and its
 * drop-down. Index 0 of npComboBox always stands for the local organization.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Courier.NET.engine;
using MelveLin.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using MelveLin.util;
using System.Xml;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Базовая форма для любого документярия
    /// </summary>
    public partial class CourierExtDocForm : CourierDocumentBaseForm
    {

        [System.ComponentModel.Category("Курьер")]
        public String FileNamePrefix { get; set; }

        [System.ComponentModel.Category("Курьер")]
        public Boolean IsOnlyForFL { get; set; }
        [System.ComponentModel.Category("Курьер")]
        public Boolean IsOnlyForUL { get; set; }

        /// <summary>
        /// Set by refreshNPRelatedFields whenever the taxpayer selection changes;
        /// kppTextBox_DropDown reads it and returns early while it is null.
        /// </summary>
        public CourierAbonent payerAbn;
        public GenericDocPlugin docPlugin;
        public IFormatXMLGenerator XmlGenerator;

        /// <summary>
        /// True when the selected taxpayer's code has 10 characters; it decides whether the KPP
        /// field is shown, enabled and filled.
        /// </summary>
        public Boolean IsSenderUL { get; set; }

        public CourierExtDocForm()
        {

            // While plugins are loading, the constructor stops here, so no controls are created
            // for that instance.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            
            InitializeComponent();
            previewBtn.Visible = true;
            // The print-style button is shown only in developer mode.
            MakeAsPrintBtn.Visible = GenericArmEngine.devMode;

            if (!this.DesignMode)
            {
                try
                {
                    EditNPButton.Image = (System.Drawing.Image)MelveLin.GUI.GenericArmGUI.iconsCache.getIcon("edit.png", 16);
                    currentOrgDirectorFIO = CourierAbonentNP.getDirectorFIO(CourierEngine.Instance.LocalOrganization);
                    
                    // In one-window mode the tax agency picker gets no selection criteria.
                    if (CourierEngine.isOneWindowMode())
                        taxAgency.SelectCriteria = "";
                    else
                    {
                        string domain = Engine.LocalOrganization.email;
                        if (domain.IndexOf("@") > 0) domain = domain.Substring(domain.IndexOf("@"));
                        domain = domain.Replace("'", "''");

                        // Limits the tax agency picker to codes of active, unblocked abonents of
                        // type 'НО'. When the domain check is required, only those whose e-mail
                        // ends with the local organization's domain qualify.
                        taxAgency.SelectCriteria = "REF_KEY IN (SELECT ABN_CODE FROM ABONENTS WHERE ABN_TYPE='НО' AND ABN_DELETED=0 AND ABN_BLOCKED=0" +
                                        (DefaultCreateDocPlugin.isCheckRcptByDomainNeeded() ? " AND ABN_EMAIL LIKE '%" + domain + "'" : "") + ")";
                    }

                    //Исправление ошибки 1007
                    if (!CourierAbonentNP.isAccRepresantative(Engine.LocalOrganization))
                        npComboBox.SQLQuery = "SELECT * FROM ABONENTS WHERE ABN_TYPE='...'";

                        
                    // Its item is replaced by a TextAndValueItem carrying the local organization's
                    // id. getNPAbonent and refreshNPRelatedFields still use the local organization
                    // for index 0 without reading that value.
                    npComboBox.SelectedIndex = 0; //текущая организация
                    npComboBox.Items[0] = new TextAndValueItem(Engine.LocalOrganization.Name + " (текущая организация)",
                                                                    Engine.LocalOrganization.Id.ToString());

                    // The first signer entry is relabeled with the director's name found for the
                    // local organization.
                    signerComboBox.Items[0]= currentOrgDirectorFIO + " (руководитель текущей организации)";
                    signerComboBox.SelectedIndex = 0;

                }
                catch (Exception e)
                {
                                        
                }
            }
        }

        /// <summary>
        /// Возвращает абонента, от которого формируется запрос - его идентификатор в БД сохраняется!
        /// По умолчанию: Текущая организация
        /// </summary>
        protected virtual CourierAbonent getNPAbonent()
        {
            // Index 0 and no selection (-1) both yield the local organization; any later item is
            // looked up by the numeric ABN_ID kept in its value.
            CourierAbonent abn = CourierEngine.Instance.LocalOrganization;
            if (npComboBox.SelectedIndex > 0) //выбранный НП!
            {
                int NPid = Int32.Parse((npComboBox.SelectedItem as TextAndValueItem).value);
                abn = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", NPid);
            }
            return abn;
        }

        /// <summary>
        /// Default generator; derived forms can override this to supply another
        /// IFormatXMLGenerator.
        /// </summary>
        public virtual IFormatXMLGenerator createGenerator()
        {
            return new BasicFormatXMLGenerator();
        }

        protected override Boolean customCheck() //метод данной формы переопределяет один из базовых методов диалога заполнения документа
        {

            // The checker is chosen for the document that docPlugin produces, so docPlugin must
            // already be set.
            ICheckDocPlugin docChecker = CourierEngine.Instance.PluginsManager.getCheckDocPlugin(docPlugin.getDocument());

            // A 12-character taxpayer code is taken as an individual and a 10-character one as a
            // legal entity; each flag rejects the other kind before any XML is produced. Each
            // check calls getNPAbonent again, which reads the database for a selected taxpayer.
            if (IsOnlyForFL && getNPAbonent().code.Length!=12)
            {
                MelveLin.GUI.GenericArmGUI.getInstance().showErrorMessage("Данная форма отчетности доступна только для ФЛ (выбранный НП является юрлицом)");
                return false;
            }

            if (IsOnlyForUL && getNPAbonent().code.Length != 10)
            {
                MelveLin.GUI.GenericArmGUI.getInstance().showErrorMessage("Данная форма отчетности доступна только для ЮЛ (выбранный НП является физлицом)");
                return false;
            }

            // On failure, every error becomes one line such as "Стр.12, поз.5: description", the
            // whole list is shown as a warning, and false is returned.
            Boolean check = docChecker.check(generateXMLForTransport());
            if (!check)
            {
                String err = "";
                foreach (com.rennefen.mns.formatchecker.intf.IMNSFormatError e in docChecker.getErrorList())
                    err += "Стр." + e.getErrorLine() + ", поз." + e.getErrorCol() + ": " + e.getErrorDesc() + "\r\n";

                CourierGUI.Instance.showWarningMessage("Обнаружены следующие ошибки форматного контроля в сгенерированном XML (обычно вызваны неявными ошибками заполнения):\r\n" + err + "\r\nЕсли у Вас возникли сложности с определением причины ошибки, можете использовать кнопку XML для отображения сгенерированного файла. Если это не помогает, обратитесь в Службу Поддержки!");
            }
            return check;
        }

        /// <summary>
        /// Доборажает представление генерируемого XML документа, 
        /// если расширения переопределили только метод generateXMLForTransport()
        /// </summary>
        protected override void showDocPreview()
        {
            // Writes the XML to the tmp folder under the application folder, named after the
            // document's file name and overwriting any earlier preview, then opens the viewer on
            // that file.
            byte[] b = generateXMLForTransport();
            String serverbase = Application.StartupPath +"/tmp/"+ docPlugin.getDocument().filename;
            System.IO.File.WriteAllBytes(serverbase, b);
            MelveLin.mns.MNSFileViewerUtil.viewXMLMNSFile(serverbase, b, true);
        }

        /// <summary>
        /// XML файл показывается через браузер, независимо от настроек
        /// </summary>
        protected override void showDocPreviewXML()
        {
            // Uses the same temporary file as showDocPreview, but opens it with the shell's
            // default program instead of the built-in viewer.
            byte[] b = generateXMLForTransport();
            String serverbase = Application.StartupPath + "/tmp/" + docPlugin.getDocument().filename;
            System.IO.File.WriteAllBytes(serverbase, b);
            GenericArmEngine.viewInShell(serverbase);
        }

        /// <summary>
        /// Формирует стандартный XML документа
        /// </summary>
        /// <param name="docNode">Сюда добавляются все внутренние элементы формы (рекурсивно) выполняется documentPanel.writeToExternalXML(docNode)</param>
        public virtual XmlNode generateXMLForTransport(XmlNode docNode)
        {
            // Writes the document panel's controls into docNode, recursively, and returns the
            // panel's result; derived forms can override this to add their own nodes.
            return documentPanel.writeToExternalXML(docNode);
        }

        /// <summary>XML документа для отправки (в 1251); makeIndents - с отступами.</summary>
        public virtual Byte[] generateXMLForTransport(bool makeIndents = false)
        {
            XmlDocument doc;

            // The create plugin is checked first; any other plugin type, or no plugin at all,
            // gives null instead of bytes.
            if (docPlugin is DefaultCreateDocPlugin)
            {
                doc = (docPlugin as DefaultCreateDocPlugin).generateXMLForTransport(this);
            } else
                if (docPlugin is DefaultEditDocPlugin)
                {
                    doc = (docPlugin as DefaultEditDocPlugin).generateXMLForTransport(this);
                }
                else return null;

            // Serialized in Windows-1251, indented only when makeIndents is true.
            Byte[] array = MelveLin.util.XmlUtil.getXmlByteArray(doc, Encoding.GetEncoding(1251), makeIndents);

            return array;            
        }

        private void npComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            CourierDBListComboBox cb = sender as CourierDBListComboBox;
            if (cb == null) return;

            refreshNPRelatedFields(cb);
        }

        private void refreshNPRelatedFields(CourierDBListComboBox npCombo)
        {
            if (npCombo.SelectedIndex == 0)
            {
                payerAbn = CourierEngine.Instance.LocalOrganization;
                IsSenderUL = payerAbn.code.Length == 10;              
            }
            else
            {
                TextAndValueItem tv = npCombo.SelectedItem as TextAndValueItem;
                // The item text follows the "${ABN_CODE} ${ABN_NAME}" format, so its first word is
                // the code. "1234567890 Alpha" gives a 10-character code and IsSenderUL true; a
                // 12-character code gives false.
                String[] code = tv.text.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                
                // payerAbn is loaded by the item's value, the same ABN_ID that getNPAbonent uses.
                payerAbn = AGenericDBRecord.get<CourierAbonent>("ABN_ID=@param1", tv.value);
                IsSenderUL = code[0].Length == 10;                
            }

            // KPP applies only to legal entities. For them the field is shown, enabled and filled
            // from the abonent's "КПП" property; otherwise it is hidden, disabled and emptied.
            label3.Visible = kppTextBox.Visible = IsSenderUL;
            kppTextBox.Enabled = IsSenderUL;
            kppTextBox.Text = IsSenderUL ? payerAbn.getExtProperty("КПП") : "";
        }

        /// <summary>
        /// Метод преобразует введенные в форму данные в текстовое представление - возвращаемую строку, которая после
        /// могжет быть использована для отображения в полях-комментариях.
        /// </summary>
        public virtual String generateDescription()
        {
            // By default this is the form caption; derived forms can override it to summarize
            // their entered data.
            return Text;
        }

        private void EditNPButton_Click(object sender, EventArgs e)
        {
            Boolean ok = false;
            // npAbn starts as the local organization, so the label rebuilt below is right when
            // index 0 is edited.
            CourierAbonent npAbn = Engine.LocalOrganization;
            if (npComboBox.SelectedIndex == 0)
            {
                ok= Engine.editLocalOrganization();
            } else
            {
                // A selected taxpayer is edited through the edit-form plugin for that abonent,
                // then refreshed so the new code and name are used below.
                npAbn = getNPAbonent();
                ICourierAbnBaseForm plg = CourierEngine.Instance.PluginsManager.getAbonentEditFormPlugin(npAbn);
                plg.init(CourierEngine.Instance);
                ok = plg.edit(npAbn);
                npAbn.refresh();
            }
            
            // Only a confirmed edit changes the list. The label becomes "code name"; index 0 gets
            // the current-organization suffix and is replaced by a plain string, while a selected
            // item has its text changed in place.
            if (ok)
            {
                //reload current item!!!
                String txt = npAbn.code + " " + npAbn.Name;
                if (npComboBox.SelectedIndex == 0)
                {
                    txt += " (текущая организация)";
                    npComboBox.Items[0] = txt;
                }
                else
                {
                    (npComboBox.Items[npComboBox.SelectedIndex] as TextAndValueItem).text = txt;
                }

                // The KPP fields are recomputed from the edited abonent. The first signer entry is
                // relabeled with the local organization's director, which may have changed.
                CourierGUI.Instance.showWarningMessage("При смене выбранного НП автоматически корректируются значения полей Подписант и КПП.\r\nПожалуйста, проконтролируйте их значения!");
                refreshNPRelatedFields(npComboBox);
                currentOrgDirectorFIO = CourierAbonentNP.getDirectorFIO(CourierEngine.Instance.LocalOrganization);
                signerComboBox.Items[0] = currentOrgDirectorFIO+ " (руководитель текущей организации)";
            }



        }

        private void MakeAsPrintBtn_Click(object sender, EventArgs e)
        {
            makeWhite(documentPanel);
        }

        /// <summary>
        /// Recursively restyles every descendant of rootControl for a print-like look. Default
        /// ButtonFace backgrounds become white, group boxes turn flat and white, and tab pages,
        /// panels and text boxes get single-line borders.
        /// </summary>
        public static void makeWhite(Control rootControl)
        {
            foreach (Control control in rootControl.Controls)
            {
                if (control.BackColor == SystemColors.ButtonFace)
                    control.BackColor = Color.White;

                if (control is GroupBox)
                {
                    (control as GroupBox).FlatStyle = FlatStyle.Flat;
                    control.BackColor = Color.White;
                }
                
                // TabPage is tested before Panel because TabPage derives from Panel, so each
                // control gets one border setting.
                if (control is TabPage)
                {
                    (control as TabPage).BorderStyle = BorderStyle.FixedSingle;
                    control.BackColor = Color.White;
                }
                else if (control is Panel)
                {
                    (control as Panel).BorderStyle = BorderStyle.FixedSingle;
                    control.BackColor = Color.White;
                }
                else if (control is TextBoxBase)
                {
                    (control as TextBoxBase).BorderStyle = BorderStyle.FixedSingle;
                }

                // Recursion reaches every level of nesting, not just direct children.
                makeWhite(control);
            }
        }


        private void kppTextBox_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt on every drop-down, so it follows the currently selected
            // taxpayer.
            kppTextBox.Items.Clear();                                    

            // With no taxpayer selected yet, or no extended info, the list stays empty.
            if (payerAbn == null || payerAbn.getExtInfoXml() == null) return;            

            XmlDocument inf = payerAbn.getExtInfoXml();
            // Each Row under МаршрутыПредставления offers the text of its second child node as a
            // KPP choice; rows with fewer than two children are skipped by the catch.
            XmlNodeList rows = inf.SelectNodes("/extInfo/МаршрутыПредставления/Row");

            foreach (XmlNode n in rows)  
                try 
                {
                kppTextBox.Items.Add(n.ChildNodes[1].InnerText);                
               } catch {}            
            
        }


    }
}
