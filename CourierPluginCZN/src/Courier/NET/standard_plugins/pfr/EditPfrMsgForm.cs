/*
 * Provides a dialog for an informal message with recipient, category, subject, read-only text and
 * a list of attachments. Assigning Document loads the document's content XML into xmlHeaders and
 * lets a subclass fill its fields through readDataFromXMLContent. It then lists the existing
 * attachments and disables adding and removing. Files picked in the dialog keep their full path in
 * the item Tag, and getAttachments returns only those items. OK requires a recipient and a
 * non-blank subject, and calls updateXMLContent only when a document is set before closing with
 * OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Courier.NET.DB;
using MelveLin.GUI;

namespace Courier.NET.standard_plugins.pfr
{
    /// <summary>
    /// Форма неформализованного сообщения (письма): получатель, категория, тема, текст и приложенные файлы.
    /// Наследники читают и пишут свои поля XML-заголовков документа (readDataFromXMLContent / updateXMLContent)
    /// и задают тип вложений (getAttDocType).
    /// </summary>
    public class EditPfrMsgForm : Form
    {
        public TextBox MsgTextBox;
        public TextBox SubjectBox;
        public ComboBox RcptBox;
        public ComboBox categoryComboBox;
        public ListView attList;
        protected Label label1;
        protected Label label2;
        protected Label label3;
        protected Panel panel1;
        private Panel bottomPanel;
        private Button addAttButton;
        private Button delAttButton;
        private Button okButton;
        private Button cancelButton;
        private LinkLabel faqLinkLabel;

        /// <summary>
        /// Тип документа вложений
        /// </summary>
        protected string attType = "";

        /// <summary>
        /// XML-заголовки редактируемого документа
        /// </summary>
        protected XmlDocument xmlHeaders;

        /// <summary>
        /// Stays null for a new message until Document is assigned; okButton_Click checks for this
        /// before updating headers.
        /// </summary>
        private CourierDocument document;
        private string faqLink;

        /// <summary>
        /// Страница справки (html/help), открываемая ссылкой "Справка"
        /// </summary>
        public string FaqLink
        {
            get { return faqLink; }
            // The help link is hidden at start, and it shows only while a non-empty page name is
            // set.
            set { faqLink = value; faqLinkLabel.Visible = !string.IsNullOrEmpty(value); }
        }

        /// <summary>
        /// Редактируемый документ: его заголовки читаются в поля формы, вложения - в список
        /// </summary>
        public CourierDocument Document
        {
            get { return document; }
            set
            {
                // The order matters: xmlHeaders must be loaded before readDataFromXMLContent,
                // which reads from it. A null value fails at getDocContentXML.
                document = value;
                xmlHeaders = new XmlDocument();
                xmlHeaders.LoadXml(document.getDocContentXML());
                readDataFromXMLContent();
                // Clearing first keeps a second assignment from duplicating rows.
                attList.Items.Clear();
                // Existing attachments get no Tag, so getAttachments leaves them out.
                foreach (CourierAttachment att in document.getAttachments())
                    attList.Items.Add(new ListViewItem(new[] { att.FileName, att.attDocType }));
                // The attachments of an existing document cannot be changed from this form.
                addAttButton.Enabled = delAttButton.Enabled = false;
            }
        }

        public EditPfrMsgForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Полные имена файлов, добавленных в список вложений
        /// </summary>
        public List<string> getAttachments()
        {
            List<string> files = new List<string>();
            foreach (ListViewItem item in attList.Items)
                if (item.Tag is string) files.Add((string)item.Tag);
            return files;
        }

        /// <summary>
        /// By default every file gets the same attType. Subclasses can choose the type per file.
        /// </summary>
        protected virtual string getAttDocType(string attFile)
        {
            return attType;
        }

        protected virtual void readDataFromXMLContent()
        {
        }

        protected virtual void updateXMLContent()
        {
        }

        private void addAttButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog() { Multiselect = true, Title = "Выберите файлы вложений" })
            {
                // If the dialog is cancelled, the list is left unchanged.
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                // Each picked file adds a row, so choosing the same file twice gives two rows.
                foreach (string file in dlg.FileNames)
                    attList.Items.Add(new ListViewItem(new[] { Path.GetFileName(file), getAttDocType(file) }) { Tag = file });
            }
        }

        private void delAttButton_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in attList.SelectedItems)
                attList.Items.Remove(item);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // If a check fails, the method returns without setting DialogResult, so the dialog
            // stays open for correction.
            if (RcptBox.SelectedIndex < 0)
            {
                GenericArmGUI.getInstance().showWarningMessage("Выберите получателя сообщения!");
                return;
            }
            // A subject made only of spaces counts as empty.
            if (SubjectBox.Text.Trim() == "")
            {
                GenericArmGUI.getInstance().showWarningMessage("Укажите тему сообщения!");
                return;
            }
            if (document != null)
                updateXMLContent();
            // Setting DialogResult closes the modal dialog. Cancel closes through the button's own
            // DialogResult and skips these checks.
            DialogResult = DialogResult.OK;
        }

        private void faqLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // FaqLink is a path relative to the help folder under the application's startup
            // directory.
            MelveLin.engine.GenericArmEngine.viewInShell(Path.Combine(Application.StartupPath, "help", FaqLink));
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.RcptBox = new ComboBox();
            this.categoryComboBox = new ComboBox();
            this.SubjectBox = new TextBox();
            this.MsgTextBox = new TextBox();
            this.attList = new ListView();
            this.bottomPanel = new Panel();
            this.addAttButton = new Button();
            this.delAttButton = new Button();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.faqLinkLabel = new LinkLabel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // panel1: получатель, категория, тема
            this.label1.Text = "Кому:";
            this.label1.SetBounds(6, 12, 80, 20);
            this.RcptBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.RcptBox.SetBounds(88, 9, 405, 21);
            this.label2.Text = "Категория:";
            this.label2.SetBounds(6, 40, 80, 20);
            this.categoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.categoryComboBox.SetBounds(88, 37, 405, 21);
            this.label3.Text = "Тема:";
            this.label3.SetBounds(6, 68, 80, 20);
            this.SubjectBox.SetBounds(88, 65, 405, 20);
            this.panel1.Controls.AddRange(new Control[] { this.label1, this.RcptBox, this.label2, this.categoryComboBox, this.label3, this.SubjectBox });
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Height = 95;
            // текст и вложения
            this.MsgTextBox.Multiline = true;
            this.MsgTextBox.ScrollBars = ScrollBars.Vertical;
            this.MsgTextBox.ReadOnly = true;
            this.MsgTextBox.SetBounds(3, 98, 493, 180);
            this.attList.View = View.Details;
            this.attList.FullRowSelect = true;
            this.attList.Columns.Add("Вложение", 300);
            this.attList.Columns.Add("Тип", 180);
            this.attList.SetBounds(3, 284, 493, 100);
            // кнопки
            this.addAttButton.Text = "Добавить...";
            this.addAttButton.SetBounds(3, 6, 90, 25);
            this.addAttButton.Click += new EventHandler(this.addAttButton_Click);
            this.delAttButton.Text = "Удалить";
            this.delAttButton.SetBounds(98, 6, 90, 25);
            this.delAttButton.Click += new EventHandler(this.delAttButton_Click);
            this.faqLinkLabel.Text = "Справка";
            this.faqLinkLabel.SetBounds(200, 11, 80, 20);
            this.faqLinkLabel.Visible = false;
            this.faqLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.faqLinkLabel_LinkClicked);
            this.okButton.Text = "OK";
            this.okButton.SetBounds(320, 6, 85, 25);
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Text = "Отмена";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.SetBounds(410, 6, 85, 25);
            this.bottomPanel.Controls.AddRange(new Control[] { this.addAttButton, this.delAttButton, this.faqLinkLabel, this.okButton, this.cancelButton });
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Height = 37;
            // форма
            this.ClientSize = new System.Drawing.Size(499, 457);
            this.Controls.AddRange(new Control[] { this.MsgTextBox, this.attList, this.bottomPanel, this.panel1 });
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Сообщение";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
