/*
 * Builds a checkable list of reconciliation invitations for the quarter in Quater, combining
 * outgoing invitations sent by the local organization with incoming ones still awaiting a
 * decision. Both queries join the document headers, filter on the quarter header, and are merged
 * newest first by Id. Rows repeating the same period, INN and KPP after the first are shown in
 * gray, or hidden when the checkbox is ticked. Callers must set Quater and the three header names
 * before calling refreshBooksList. OK closes the dialog only if at least one row is checked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Courier.NET.DB;
using Courier.NET.engine; 
using Courier.NET.GUI;
using MelveLin;
using MelveLin.GUI;
using MelveLin.engine;

namespace CourierPluginSverka
{
    public class SelectInvitationForm : SelectListItemForm
    {
        public string Quater;
        /// <summary>
        /// Header names read through getDBField for the contragent INN, KPP and name; they are also
        /// joined into the queries so those fields exist.
        /// </summary>
        public string innContragentHeader;
        public string kppContragentHeader;
        public string nameContragentHeader;

        /// <summary>
        /// When checked, repeated invitations are skipped rather than grayed; toggling it rebuilds
        /// the list.
        /// </summary>
        private CheckBox excludeOldExtractsBox;

        /// <summary>
        /// Fixed culture for the date patterns, so formatting and parsing do not depend on the
        /// machine's regional settings.
        /// </summary>
        private CultureInfo nfi = CultureInfo.GetCultureInfo("en-US");

        private System.ComponentModel.IContainer components = null;

        public SelectInvitationForm() : base()
        {
            InitializeComponent();
        }

        public void refreshBooksList()
        {
            ((ListView)list).Items.Clear();

            // Outgoing invitations: the local organization is the sender, and deleted documents
            // are excluded.
            var query = @"SELECT * FROM ${V_OUT_DOCS} WHERE DOC_SENDER_ABN_ID=@param1 AND DT_TYPE='Сверка' AND DT_CODE='Приглашение' AND DOC_STATE<>'DELETED'";
            query = GenericArmFolders.resolveVariables(query);
            // The quarter header must be in this list, because the outer query filters on the
            // [Квартал] column it adds.
            var headers = "ИмяКниги,Начало,Конец,Квартал,КодыОпераций,"+innContragentHeader+","+kppContragentHeader+","+nameContragentHeader;
            query = ((CourierDBAdapter)CourierEngine.Instance.dbAdapter).joinDocHeadersToQuery(query, headers.Split(','));
            // Wrapping the joined query as a subquery lets the outer WHERE reference the joined
            // header column by name.
            query = "SELECT * FROM(" + query + ") TT WHERE [Квартал]=@param2 order by DOC_ID DESC";
            var docs = CourierDocument.select<CourierDocument>(query, new Object[] { CourierEngine.Instance.LocalOrganization.Id, Quater});

            // Incoming invitations whose extended state is ACCEPTED, REJECTED or empty are left
            // out.
            query = "SELECT * FROM ${V_IN_DOCS} WHERE DOC_RECIPIENT_ABN_ID=@param1 AND DT_TYPE='Сверка' AND DT_CODE='Приглашение' AND NOT DOC_EXT_STATE IN ('ACCEPTED', 'REJECTED', '')";
            query = GenericArmFolders.resolveVariables(query);
            query = ((CourierDBAdapter)CourierEngine.Instance.dbAdapter).joinDocHeadersToQuery(query, headers.Split(','));
            query = "SELECT * FROM(" + query + ") TT WHERE [Квартал]=@param2 order by DOC_ID DESC";
            var idocs = CourierDocument.select<CourierDocument>(query, new Object[] { CourierEngine.Instance.LocalOrganization.Id, Quater});
            docs.AddRange(idocs);

            // Re-sorting the merged lists by descending Id decides which duplicate counts as new:
            // the highest Id for each key is shown normally.
            docs = docs.OrderByDescending(p => p.Id).ToList();
            fillColumns(new string[] { "Дата", "Имя файла", "ИНН", "КПП", "Наименование", "Начало", "Конец", "Коды Оп.", "Имя Книги" });
            this.Text = "Выберите приглашения, с выписками из которых Вы хотите сверить данную книгу";
            this.Width = 600;

            // Holds the begin_end_inn_kpp keys already seen in this pass.
            HashSet<string> all_entries = new HashSet<string>();

            ((ListView)list).Columns[0].Width = 100;
            ((ListView)list).Columns[1].Width = 200;
            ((ListView)list).Columns[5].Width =
                ((ListView)list).Columns[4].Width =
                ((ListView)list).Columns[3].Width =
                ((ListView)list).Columns[2].Width = 50;
            ((ListView)list).BeginUpdate();
            foreach (CourierDocument doc in docs)
            {
                var begin = doc.getDBField("Начало");
                var end = doc.getDBField("Конец");
                var inn = doc.getDBField(innContragentHeader);
                var kpp = doc.getDBField(kppContragentHeader);
                var docstring = begin + "_" + end + "_" + inn + "_" + kpp;
                // Example: two invitations for 01.01.2020–31.03.2020 with the same INN and KPP;
                // the one with the higher Id is new, and the other is grayed or skipped.
                bool is_new_entry = !all_entries.Contains(docstring);
                if (is_new_entry)
                    all_entries.Add(docstring);
                // The key is recorded before this block, so a document that fails here still marks
                // later duplicates as old.
                try
                {
                    if (!is_new_entry &&
                        excludeOldExtractsBox.Checked)
                    {
                        continue;
                    }
                    // A null createDate or a begin/end value not in dd.MM.yyyy form throws here;
                    // the catch reports it and skips only this document.
                    var li = new ListViewItem(doc.createDate.Value.ToString("dd.MM.yyyy HH:mm:ss", nfi));
                    li.SubItems.AddRange(new String[] { doc.filename, inn, kpp, doc.getDBField(nameContragentHeader), begin, end, doc.getDBField("КодыОпераций"), doc.getDBField("ИмяКниги") });
                    li.SubItems[0].Tag = doc.createDate.Value;
                    // SubItems[0] is the item text, so indexes 5 and 6 are the begin and end
                    // columns; an empty date leaves a null tag.
                    li.SubItems[5].Tag = string.IsNullOrEmpty(begin) ? null : (object)DateTime.ParseExact(begin, "dd.MM.yyyy", nfi);
                    li.SubItems[6].Tag = string.IsNullOrEmpty(end) ? null : (object)DateTime.ParseExact(end, "dd.MM.yyyy", nfi);
                    li.UseItemStyleForSubItems = true;
                    if (!is_new_entry)
                        li.ForeColor = System.Drawing.Color.Gray;
                    // Keeps the document on the row so checked items can be mapped back to
                    // documents.
                    li.Tag = doc;
                    ((ListView)list).Items.Add(li);
                }
                catch (Exception ex)
                {
                    CourierGUI.Instance.showErrorMessage("Ошибка добавления приглашения " + doc.filename + " (будет пропущено)", ex);
                }
            }
            ((ListView)list).EndUpdate();

            // A value of -1 means no sort column is set yet, so only the first refresh selects
            // column 0 ascending and runs the column-click handler.
            if (currSortByN == -1)
            {
                currSortByN = 0;
                currSortAsc = true;
                onDocListColumnClick(0);
            }
        }

        private void excludeOldExtractsBox_CheckedChanged(object sender, EventArgs e)
        {
            refreshBooksList();
        }

        protected override void onOkButtonClick()
        {
            // With nothing checked, the warning is shown and DialogResult stays unset, so the form
            // remains open.
            if (((ListView)list).CheckedItems.Count == 0)
                GenericArmGUI.getInstance().showWarningMessage("Пожалуйста, выберите один из элементов списка!");
            else
                this.DialogResult = DialogResult.OK;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.excludeOldExtractsBox = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.searchPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // list
            // 
            this.list.Location = new System.Drawing.Point(0, 54);
            this.list.Size = new System.Drawing.Size(639, 165);
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.cancelButton.UseCompatibleTextRendering = true;
            // 
            // okButton
            // 
            this.okButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.okButton.UseCompatibleTextRendering = true;
            // 
            // DeselectAllBtn
            // 
            this.DeselectAllBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.DeselectAllBtn.UseCompatibleTextRendering = true;
            // 
            // SelectAllBtn
            // 
            this.SelectAllBtn.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.SelectAllBtn.UseCompatibleTextRendering = true;
            // 
            // viewButton
            // 
            this.viewButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(1)))));
            this.viewButton.UseCompatibleTextRendering = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Black;
            // 
            // searchPanel
            // 
            this.searchPanel.Controls.Add(this.excludeOldExtractsBox);
            this.searchPanel.Size = new System.Drawing.Size(639, 54);
            this.searchPanel.Controls.SetChildIndex(this.excludeOldExtractsBox, 0);
            // 
            // excludeOldExtractsBox
            // 
            this.excludeOldExtractsBox.AutoSize = true;
            this.excludeOldExtractsBox.Location = new System.Drawing.Point(60, 31);
            this.excludeOldExtractsBox.Name = "excludeOldExtractsBox";
            this.excludeOldExtractsBox.Size = new System.Drawing.Size(298, 17);
            this.excludeOldExtractsBox.TabIndex = 4;
            this.excludeOldExtractsBox.Text = "Не показывать неактуальные приглашения/выписки";
            this.excludeOldExtractsBox.UseVisualStyleBackColor = true;
            this.excludeOldExtractsBox.CheckedChanged += new System.EventHandler(this.excludeOldExtractsBox_CheckedChanged);
            // 
            // SelectInvitationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(639, 262);
            this.Name = "SelectInvitationForm";
            this.Text = "SelectInvitationForm";
            this.panel1.ResumeLayout(false);
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
