// Courier.NET.standard_plugins.pfr.SFDocEditForm: the dialog of a free-form SF document being imported (type, number,
// subject, text, counterparty, link to the selected document) - written for ImportSFOfficeDocPlugin, its only caller.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Courier.NET.DB;
using MelveLin.engine;

namespace Courier.NET.standard_plugins.pfr {

    public class SFDocEditForm : Form {

        public ComboBox DocTypeBox = new ComboBox();
        public TextBox NumEdit = new TextBox();
        public TextBox SubjectEdit = new TextBox();
        public TextBox MsgTextEdit = new TextBox();
        public ComboBox ContragentBox = new ComboBox();
        public CheckBox CreateDocLinkBox = new CheckBox();
        private Label fileLabel = new Label();
        private Button okButton = new Button();
        private Button cancelButton = new Button();
        /// <summary>
        /// Holds contragents in the same order as ContragentBox items, so SelectedIndex indexes
        /// straight into it.
        /// </summary>
        private List<CourierAbonent> contragents;
        private string fullFileName;
        private CourierDocument parentDoc;

        /// <summary>
        /// Импортируемый файл
        /// </summary>
        public string FullFileName {
            get { return fullFileName; }
            set { fullFileName = value; fileLabel.Text = "Файл: " + Path.GetFileName(value); }
        }

        /// <summary>
        /// Документ, к которому можно привязать импортируемый (выбранный в списке); его контрагент выбирается по умолчанию
        /// </summary>
        public CourierDocument ParentDoc {
            get { return parentDoc; }
            set {
                parentDoc = value;
                CreateDocLinkBox.Enabled = value != null;
                if (value == null) return;
                // Incoming documents preselect their sender, outgoing ones their receiver; if
                // neither is in the list, the current selection is kept.
                int abnId = value.isIncoming ? value.senderAbnId : value.receiverAbnId;
                int idx = contragents.FindIndex(a => a.Id == abnId);
                if (idx >= 0) ContragentBox.SelectedIndex = idx;
            }
        }

        /// <summary>
        /// Выбранный получатель
        /// </summary>
        public CourierAbonent Contragent {
            // Returns null while nothing is selected, which okButton_Click rejects.
            get { return ContragentBox.SelectedIndex < 0 ? null : contragents[ContragentBox.SelectedIndex]; }
        }

        public SFDocEditForm() {
            InitializeComponent();
            // While plugins are loading, no abonents are queried, so contragents stays unassigned
            // and the box stays empty.
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            contragents = AGenericDBRecord.getAll<CourierAbonent>("ABN_TYPE='КонтрагентСФ' AND ABN_DELETED=0 AND ABN_BLOCKED=0", "ABN_NAME");
            foreach (var abn in contragents)
                ContragentBox.Items.Add(abn.Name + " (" + abn.code + ")");
            // The first abonent, by name order, is preselected when any exist.
            if (contragents.Count > 0) ContragentBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Lays controls out top-down: y grows by each row's height, so inserting a row shifts
        /// every later control down.
        /// </summary>
        private void InitializeComponent() {
            Text = "Неформализованный документ СФ";
            Width = 520; Height = 420;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            DocTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
            DocTypeBox.Items.AddRange(new object[] { "Акт", "Служебная записка", "Неформализованный документ" });
            DocTypeBox.SelectedIndex = 2;
            ContragentBox.DropDownStyle = ComboBoxStyle.DropDownList;
            MsgTextEdit.Multiline = true;
            MsgTextEdit.ScrollBars = ScrollBars.Vertical;
            CreateDocLinkBox.Text = "Связать с выбранным документом";
            CreateDocLinkBox.Enabled = false;
            CreateDocLinkBox.AutoSize = true;
            int y = 10;
            fileLabel.SetBounds(10, y, 490, 20); Controls.Add(fileLabel); y += 25;
            foreach (var pair in new KeyValuePair<string, Control>[] {
                new KeyValuePair<string, Control>("Вид документа:", DocTypeBox),
                new KeyValuePair<string, Control>("Получатель:", ContragentBox),
                new KeyValuePair<string, Control>("Номер:", NumEdit),
                new KeyValuePair<string, Control>("Тема:", SubjectEdit) }) {
                var l = new Label() { Text = pair.Key };
                l.SetBounds(10, y + 3, 110, 20);
                pair.Value.SetBounds(125, y, 375, 22);
                Controls.Add(l); Controls.Add(pair.Value);
                y += 30;
            }
            var tl = new Label() { Text = "Текст:" };
            tl.SetBounds(10, y, 110, 20); Controls.Add(tl);
            MsgTextEdit.SetBounds(125, y, 375, 120); Controls.Add(MsgTextEdit); y += 125;
            CreateDocLinkBox.Location = new System.Drawing.Point(125, y); Controls.Add(CreateDocLinkBox); y += 30;
            okButton.Text = "OK";
            okButton.SetBounds(320, y, 85, 27);
            okButton.Click += okButton_Click;
            cancelButton.Text = "Отмена";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(415, y, 85, 27);
            Controls.Add(okButton); Controls.Add(cancelButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// DialogResult is set to OK only after a recipient is chosen and a non-blank subject is
        /// entered; otherwise the dialog stays open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e) {
            if (Contragent == null) {
                MessageBox.Show(this, "Выберите получателя документа!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (SubjectEdit.Text.Trim() == "") {
                MessageBox.Show(this, "Укажите тему документа!", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
