/*
 * Adds an attachment list to the document form. A file dialog appends the chosen files as rows of
 * AttListView, and a delete action removes the selected rows after the user confirms. Each row has
 * the file name as its text, and keeps the full path both in Tag and in the second column. The add
 * handler raises AttBtnClick after the rows are added, and the delete handler raises
 * AttDeleteBtnClick before they are removed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using MelveLin.GUI;
using System.IO;
using MelveLin.engine;
using Courier.NET.DB;
using com.rennefen.mns.formatchecker.intf;

namespace Courier.NET.VisualComponents
{
    /// <summary>
    /// Документ с поддержкой вложений - для расширения под конкретный документ требуется перекрывать методы generateXMLForTransport()
    /// </summary>
    public partial class CourierDocFormWithAttaches : CourierExtDocForm
    {
        /// <summary>
        /// Фильтр диалогового окна при выборе вложений
        /// </summary>
        [System.ComponentModel.Description("Фильтр диалогового окна при выборе вложений")]
        [System.ComponentModel.Category("Курьер")]
        public String OpenAttFileDialogFilter { get; set; }

        /// <summary>
        /// Обработчики удаления и добавления вложений
        /// </summary>
        public EventHandler AttDeleteBtnClick { get; set; }
        public EventHandler AttBtnClick { get; set; }


        /// <summary>
        /// Holds only the rows from the most recent dialog selection, because it is cleared on each
        /// add while AttListView keeps every row. AttBtnClick handlers can read it to find what was
        /// just added.
        /// </summary>
        protected List<ListViewItem> addedAttachments = new List<ListViewItem>();


        public CourierDocFormWithAttaches()
        {
            // as in the base form: while plugins are loading, the instance only gives its document type
            if (GenericPluginsManager.pluginsLoadingInProgress) return;
            this.InitializeComponent();

            if (this.DesignMode)
            {
                try
                {
                    ToolStripItem b1 = this.toolBar.Items.Add(GenericArmGUI.iconsCache.getIcon("attach.png", 16));
                    b1.Click += new EventHandler(onAttBtnClick);
                    ToolStripItem b2 = this.toolBar.Items.Add(GenericArmGUI.iconsCache.getIcon("editdelete.png", 16));
                    b2.Click += new EventHandler(onAttDeleteBtnClick);
                    AttListView.SmallImageList = MelveLin.GUI.GenericArmGUI.getInstance().getSmallIconImageList();
                }
                catch (Exception ex) { }
            }
        }

        protected void onAttBtnClick(object sender, EventArgs e)
        {
            // Null means the dialog was cancelled; neither the list nor addedAttachments changes
            // then.
            String[] fn = GenericArmGUI.showMultiselectOpenFileDlg("Выберите файлы вложений", OpenAttFileDialogFilter);
            if (fn == null) return;
            addedAttachments.Clear();
            
            ListViewItem a;
            foreach (String f in fn)
            {
                // For "C:\docs\a.pdf" the row reads "a.pdf", "C:\docs\a.pdf", "Вложение", matching
                // the three columns.
                a = new ListViewItem(Path.GetFileName(f));
                a.Tag = f;
                a.SubItems.Add(f);
                a.SubItems.Add("Вложение");
                AttListView.Items.Add(a);
                addedAttachments.Add(a);
            }

            if (AttBtnClick != null) AttBtnClick(sender, e);
        }

        protected void onAttDeleteBtnClick(object sender, EventArgs e)
        {
            if (AttListView.SelectedItems.Count == 0) return;
            if (!MelveLin.GUI.GenericArmGUI.getInstance().showWarningDlg("Удалить выбранные вложения из списка?")) return;

            // Raised before removal, so handlers still see the rows about to be deleted in
            // SelectedItems.
            if (AttDeleteBtnClick != null) AttDeleteBtnClick(sender, e);

            // Each Remove shrinks SelectedItems, so the loop keeps taking index 0 until none are
            // left instead of enumerating a collection that changes under it.
            while (AttListView.SelectedItems.Count > 0)
                AttListView.Items.Remove(AttListView.SelectedItems[0]);
        }
    }
}
