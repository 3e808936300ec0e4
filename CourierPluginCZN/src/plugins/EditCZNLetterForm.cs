/*
 * A form for editing a letter message, built on the inherited message form. It copies the subject
 * and body between two nodes of the header XML and the form's text boxes. On save it pushes the
 * updated XML to the document. A button beside the recipient box opens a pick list of
 * `availableAbonents`. The chosen abonent is then matched by Id against the recipient box's items.
 * Every attachment gets the same document type.
 */
using System;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using MelveLin.GUI;
using MelveLin.util;
using Courier.NET.standard_plugins.pfr;

namespace CourierPluginCZN.plugins
{
    public class EditCZNLetterForm : EditPfrMsgForm
    {
        /// <summary>
        /// Must be assigned before the recipient button is clicked, since the click handler
        /// iterates it without a null check.
        /// </summary>
        public System.Collections.Generic.List<CourierAbonent> availableAbonents = null;
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Button selectRcptBtn;
        public EditCZNLetterForm()
        {
            // While plugins are still loading, the constructor returns early, so no controls are
            // created and no settings are made.
            if (MelveLin.engine.GenericPluginsManager.pluginsLoadingInProgress)
                return;
            InitializeComponent();
            attType = "приложениеПисьма";
            FaqLink = "cr_letter_czn.htm";
            try
            {
                // If the icon cannot be loaded, the error is ignored and the button simply has no
                // image.
                selectRcptBtn.Image = GenericArmGUI.iconsCache.getIcon("kaddressbook.png", 16);
            }
            catch { }
        }

        /// <summary>
        /// The file name is ignored and the fixed letter attachment type is returned.
        /// </summary>
        protected override String getAttDocType(string attFile)
        {
            return attType;
        }

        protected override void readDataFromXMLContent()
        {
            // The header XML must already contain both nodes, or reading `InnerText` from the
            // missing node throws.
            SubjectBox.Text = xmlHeaders.SelectSingleNode("/Сообщение/Документ/тема").InnerText;
            MsgTextBox.Text = xmlHeaders.SelectSingleNode("/Сообщение/Документ/Содержимое").InnerText;
        }

        protected override void updateXMLContent()
        {
            // Any failure while writing the fields or the document content is passed on to the
            // caller, leaving the stored content as it was.
            try
            {
                xmlHeaders.SelectSingleNode("/Сообщение/Документ/тема").InnerText = SubjectBox.Text;
                xmlHeaders.SelectSingleNode("/Сообщение/Документ/Содержимое").InnerText = MsgTextBox.Text;

                Document.updateDocContentXML(xmlHeaders);
            }
            catch { throw; }
        }

        private void selectRcptBtn_Click(object sender, EventArgs e)
        {
            SelectListItemForm selectAbnForm = new SelectListItemForm();
            try
            {
                selectAbnForm.fillColumns("ИНН", "Идентификатор", "Наименование");
                foreach (var abnItem in availableAbonents)
                {
                    System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(abnItem.code);
                    item.SubItems.Add(abnItem.subjectIdentifier);
                    item.SubItems.Add(abnItem.Name);

                    item.Tag = abnItem;
                    selectAbnForm.list.Items.Add(item);
                }

                CourierAbonent abnItemFinded = selectAbnForm.selectItem() as CourierAbonent;
                if (abnItemFinded == null)
                    return;

                bool abnFinded = false;
                // The loop does not stop at a match, so if several items share the Id, the last
                // one ends up selected.
                foreach (Object itemObj in RcptBox.Items)
                {
                    CourierAbonent abn = (itemObj as TextAndTagItem).tag as CourierAbonent;
                    // An item without an abonent tag ends the handler at once, with no selection
                    // and no warning.
                    if (abn == null)
                        return;
                    if (abn.Id == abnItemFinded.Id)
                    {
                        abnFinded = true;
                        RcptBox.SelectedItem = itemObj;
                    }
                }
                if (!abnFinded)
                    CourierGUI.Instance.showWarningMessage("Не удалось выбрать данного абонента в списке!");
            }
            finally
            {
                if (selectAbnForm != null)
                    selectAbnForm.Dispose();
            }
        }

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
            this.selectRcptBtn = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // MsgTextBox
            // 
            this.MsgTextBox.Size = new System.Drawing.Size(493, 119);
            // 
            // RcptBox
            // 
            this.RcptBox.Size = new System.Drawing.Size(378, 21);
            // 
            // categoryComboBox
            // 
            this.categoryComboBox.Visible = false;
            // 
            // label2
            // 
            this.label2.Enabled = false;
            this.label2.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.selectRcptBtn);
            this.panel1.Controls.SetChildIndex(this.label2, 0);
            this.panel1.Controls.SetChildIndex(this.SubjectBox, 0);
            this.panel1.Controls.SetChildIndex(this.RcptBox, 0);
            this.panel1.Controls.SetChildIndex(this.categoryComboBox, 0);
            this.panel1.Controls.SetChildIndex(this.selectRcptBtn, 0);
            // 
            // attList
            // 
            this.attList.Size = new System.Drawing.Size(493, 105);
            // 
            // selectRcptBtn
            // 
            this.selectRcptBtn.Location = new System.Drawing.Point(469, 8);
            this.selectRcptBtn.Name = "selectRcptBtn";
            this.selectRcptBtn.Size = new System.Drawing.Size(24, 24);
            this.selectRcptBtn.TabIndex = 4;
            this.selectRcptBtn.UseVisualStyleBackColor = true;
            this.selectRcptBtn.Click += new System.EventHandler(this.selectRcptBtn_Click);
            // 
            // EditCZNLetterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 457);
            this.Name = "EditCZNLetterForm";
            this.Text = "Редактирование письма Респондента в Росстат";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
