/*
 * Form that lists the accounts read from an accounts.ini file and imports the ones the user
 * chooses. When the form is shown, it looks up the file path automatically in two ways, then falls
 * back to a file dialog, and binds the parsed accounts to a grid whose first column is an Import
 * check box. The Import button imports every checked row, or only the selected row when none is
 * checked. Each import goes through an AbonentDetails dialog that receives importMode,
 * UpdateCertsOnly and the path. Afterwards the form closes and runs the ABONENTS_INFO action.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Courier.NET.engine;
using Courier.NET.DB;
using Courier.NET.GUI;
using MelveLin.GUI;

namespace CourierPluginMaintaince
{
    public class ImportOldAccounts : Form
    {

        /// <summary>
        /// Candidate values for importMode. The default of 0 matches none of them.
        /// </summary>
        public const int LANLENOR_MODE = 1;
        public const int ARMNP_MODE = 2;
        public const int PFRREG_NODE = 3;
        public int importMode = 0;
        /// <summary>
        /// Copied into each AbonentDetails, so it takes effect only if set before the Import button
        /// is pressed.
        /// </summary>
        public bool UpdateCertsOnly = false;

        private DataGridView accountDG;
        private Button saveDataBtn;
        private Button cancelBtn;
        private LinkLabel allLinkLbl;
        private LinkLabel clearLinkLbl;
        private DataGridViewCheckBoxColumn ImportCol;
        private DataGridViewTextBoxColumn AccountCol;
        private DataGridViewTextBoxColumn NameCol;
        private Panel panel1;
        private Panel panel2;
        private LinkLabel pathLinkLbl;
        private Label label1;
        private Label PathLbl;
        private System.ComponentModel.IContainer components = null;

        public ImportOldAccounts()
        {
            InitializeComponent();
            cancelBtn.Image = GenericArmGUI.CancelBtnImg;
            saveDataBtn.Image = GenericArmGUI.OKBtnImg;
            IsDocsImport = false;
            panel1.BackgroundImage = GenericArmGUI.ToolbarGradientImage;

        }

        public List<Account> AccountList { get; set; }
        public bool IsDocsImport { get; set; }

        /// <summary>
        /// The accounts.ini location in use. It is set on Shown or through the path link and handed
        /// to each AbonentDetails as PathString.
        /// </summary>
        private string path;

        private void BindingAccounts(string path)
        {
            BindingAccounts(Account.ReadFileAccounts(path));
        }
        /// <summary>
        /// The Import button is enabled only once a list is bound. Clearing DataSource first forces
        /// the grid to rebuild its rows. With AutoGenerateColumns off, only the three designed
        /// columns appear, mapped by DataPropertyName.
        /// </summary>
        private void BindingAccounts(List<Account> acc)
        {
            AccountList = acc;
            saveDataBtn.Enabled = true;
            accountDG.AutoGenerateColumns = false;
            accountDG.DataSource = null;
            accountDG.DataSource = AccountList;
        }

        /// <summary>
        /// Column 0 is the Import check box; for example, rows checked true, false, true give 2.
        /// </summary>
        private int CountCheckProfile()
        {
            int counter = 0;
            foreach (DataGridViewRow row in accountDG.Rows)
                if ((bool)row.Cells[0].Value == true) counter++;
            return counter;
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            LinkLabel link = sender as LinkLabel;
            // The three links are told apart by Name, so one handler serves all of them.
            if (link.Name == allLinkLbl.Name) CheckUnckeckList(true);
            if (link.Name == clearLinkLbl.Name) CheckUnckeckList(false);
            if (link.Name == pathLinkLbl.Name)
            {
                string fileName = GenericArmGUI.showOpenFileDlg("Выберите файл accounts.ini в каталоге старого АРМ НП", "Файл учетных записей|accounts.ini");
                // Cancelling the dialog keeps the current path and list.
                if (string.IsNullOrEmpty(fileName)) return;
                path = fileName;
                PathLbl.Text = path;
                BindingAccounts(path);
            }
        }

        /// <summary>
        /// Because the column is bound, each value written here goes to the row's Import property.
        /// </summary>
        private void CheckUnckeckList(bool check)
        {
            foreach (DataGridViewRow row in accountDG.Rows)
                row.Cells[0].Value = check;
        }

        private void ImportOldAccounts_Shown(object sender, EventArgs e)
        {
            // If both lookups return empty, the user is asked to pick the file. The form closes if
            // that dialog is cancelled as well.
            path = Account.getArmNPINIFilePath(false);
            if (string.IsNullOrEmpty(path)) path = Account.getArmNPINIFilePath(true);
            if (string.IsNullOrEmpty(path))
            {
                MessageBox.Show("Автоматически определить путь до каталога содержащего АРМ НП\r\nне удалось, выберите каталог в ручную.", "Не определен путь",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                path = GenericArmGUI.showOpenFileDlg("Выберите файл accounts.ini в каталоге старого АРМ НП", "Файл учетных записей|accounts.ini");
                if (string.IsNullOrEmpty(path))
                {
                    this.Close();
                    return;
                }
            }
            PathLbl.Text = path;
            BindingAccounts(path);
        }

        private void saveDataBtn_Click(object sender, EventArgs e)
        {
            int count = CountCheckProfile();
            if (count == 0)
            {
                // MultiSelect is off, so at most one row is selected. For example, with no checks
                // and row 2 selected, only row 2 is imported.
                int row = accountDG.SelectedRows.Count > 0 ? accountDG.SelectedRows[0].Index : -1;
                if (row < 0)
                {
                    MessageBox.Show("Вы не выбрали ни одного профиля из списка!", "Нет профиля",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // A new Account is built from the code and name cells rather than taken from
                // AccountList.
                AbonentWindow(new Account((string)accountDG["AccountCol", row].Value, (string)accountDG["NameCol", row].Value));
            }
            else
            {
                foreach (DataGridViewRow dgr in accountDG.Rows)
                {
                    // The result of AbonentWindow is ignored, so a failed or cancelled import does
                    // not stop the loop.
                    if ((bool)dgr.Cells["ImportCol"].Value == true)
                        AbonentWindow(new Account((string)dgr.Cells["AccountCol"].Value, (string)dgr.Cells["NameCol"].Value));
                }
            }
            // Shown after the loop whatever each import returned. The form then closes and the
            // abonents view is opened.
            GenericArmGUI.getInstance().showMessage("Процедура импорта учетных записей завершена!");
            this.Close();
            CourierEngine.Instance.performAction("ABONENTS_INFO");
        }

        /// <summary>
        /// Settings are assigned before ImportAbonent runs. If ImportAbonent fails, the method
        /// returns false without showing the dialog; otherwise it returns SaveResult once the modal
        /// dialog closes.
        /// </summary>
        private bool AbonentWindow(Account acc)
        {
            AbonentDetails AbnDetails = new AbonentDetails();
            AbnDetails.ImportMode = importMode;
            AbnDetails.UpdateCertsOnly = UpdateCertsOnly;
            AbnDetails.PathString = path;
            if (!AbnDetails.ImportAbonent(acc)) return false;
            AbnDetails.ShowDialog();
            return AbnDetails.SaveResult;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid fills the area above a bottom panel. Import starts disabled. The buttons carry
        /// DialogResult OK and Cancel, so Cancel closes a modally shown form without a handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.accountDG = new DataGridView();
            this.ImportCol = new DataGridViewCheckBoxColumn();
            this.AccountCol = new DataGridViewTextBoxColumn();
            this.NameCol = new DataGridViewTextBoxColumn();
            this.saveDataBtn = new Button();
            this.cancelBtn = new Button();
            this.allLinkLbl = new LinkLabel();
            this.clearLinkLbl = new LinkLabel();
            this.panel1 = new Panel();
            this.PathLbl = new Label();
            this.label1 = new Label();
            this.pathLinkLbl = new LinkLabel();
            this.panel2 = new Panel();
            ((System.ComponentModel.ISupportInitialize)(this.accountDG)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // accountDG
            // 
            this.accountDG.AllowUserToAddRows = false;
            this.accountDG.AllowUserToDeleteRows = false;
            this.accountDG.AllowUserToResizeRows = false;
            this.accountDG.BackgroundColor = Color.White;
            this.accountDG.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.accountDG.Columns.AddRange(new DataGridViewColumn[] {
                this.ImportCol,
                this.AccountCol,
                this.NameCol});
            this.accountDG.Dock = DockStyle.Fill;
            this.accountDG.Location = new Point(0, 0);
            this.accountDG.MultiSelect = false;
            this.accountDG.Name = "accountDG";
            this.accountDG.RowHeadersVisible = false;
            this.accountDG.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.accountDG.Size = new Size(597, 202);
            this.accountDG.TabIndex = 0;
            // 
            // ImportCol
            // 
            this.ImportCol.DataPropertyName = "Import";
            this.ImportCol.HeaderText = "Имп.";
            this.ImportCol.Name = "ImportCol";
            this.ImportCol.Resizable = DataGridViewTriState.False;
            this.ImportCol.Width = 40;
            // 
            // AccountCol
            // 
            this.AccountCol.DataPropertyName = "Code";
            this.AccountCol.HeaderText = "Аккаунт";
            this.AccountCol.Name = "AccountCol";
            this.AccountCol.ReadOnly = true;
            this.AccountCol.Width = 150;
            // 
            // NameCol
            // 
            this.NameCol.DataPropertyName = "Name";
            this.NameCol.HeaderText = "Наименование";
            this.NameCol.Name = "NameCol";
            this.NameCol.ReadOnly = true;
            this.NameCol.Width = 400;
            // 
            // saveDataBtn
            // 
            this.saveDataBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.saveDataBtn.DialogResult = DialogResult.OK;
            this.saveDataBtn.Enabled = false;
            this.saveDataBtn.Location = new Point(395, 27);
            this.saveDataBtn.Name = "saveDataBtn";
            this.saveDataBtn.Size = new Size(85, 23);
            this.saveDataBtn.TabIndex = 1;
            this.saveDataBtn.Text = "Импорт";
            this.saveDataBtn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.saveDataBtn.UseVisualStyleBackColor = true;
            this.saveDataBtn.Click += new EventHandler(this.saveDataBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Location = new Point(501, 27);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(85, 23);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = "Отмена";
            this.cancelBtn.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // allLinkLbl
            // 
            this.allLinkLbl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.allLinkLbl.AutoSize = true;
            this.allLinkLbl.BackColor = Color.Transparent;
            this.allLinkLbl.Location = new Point(12, 37);
            this.allLinkLbl.Name = "allLinkLbl";
            this.allLinkLbl.Size = new Size(26, 13);
            this.allLinkLbl.TabIndex = 5;
            this.allLinkLbl.TabStop = true;
            this.allLinkLbl.Text = "Все";
            this.allLinkLbl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // clearLinkLbl
            // 
            this.clearLinkLbl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.clearLinkLbl.AutoSize = true;
            this.clearLinkLbl.BackColor = Color.Transparent;
            this.clearLinkLbl.Location = new Point(44, 37);
            this.clearLinkLbl.Name = "clearLinkLbl";
            this.clearLinkLbl.Size = new Size(54, 13);
            this.clearLinkLbl.TabIndex = 6;
            this.clearLinkLbl.TabStop = true;
            this.clearLinkLbl.Text = "Очистить";
            this.clearLinkLbl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // panel1
            // 
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Controls.Add(this.PathLbl);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.pathLinkLbl);
            this.panel1.Controls.Add(this.cancelBtn);
            this.panel1.Controls.Add(this.clearLinkLbl);
            this.panel1.Controls.Add(this.allLinkLbl);
            this.panel1.Controls.Add(this.saveDataBtn);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 202);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(597, 65);
            this.panel1.TabIndex = 7;
            // 
            // PathLbl
            // 
            this.PathLbl.AutoSize = true;
            this.PathLbl.BackColor = Color.Transparent;
            this.PathLbl.Location = new Point(55, 13);
            this.PathLbl.Name = "PathLbl";
            this.PathLbl.Size = new Size(69, 13);
            this.PathLbl.TabIndex = 9;
            this.PathLbl.Text = "не известен";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new Size(48, 16);
            this.label1.TabIndex = 8;
            this.label1.Text = "Путь:";
            // 
            // pathLinkLbl
            // 
            this.pathLinkLbl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pathLinkLbl.AutoSize = true;
            this.pathLinkLbl.BackColor = Color.Transparent;
            this.pathLinkLbl.Location = new Point(104, 37);
            this.pathLinkLbl.Name = "pathLinkLbl";
            this.pathLinkLbl.Size = new Size(94, 13);
            this.pathLinkLbl.TabIndex = 7;
            this.pathLinkLbl.TabStop = true;
            this.pathLinkLbl.Text = "Выбрать каталог";
            this.pathLinkLbl.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.accountDG);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(597, 202);
            this.panel2.TabIndex = 8;
            // 
            // ImportOldAccounts
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(597, 267);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new Size(800, 400);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 150);
            this.Name = "ImportOldAccounts";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Доступные профили";
            this.Shown += new EventHandler(this.ImportOldAccounts_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.accountDG)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }


    }
}
