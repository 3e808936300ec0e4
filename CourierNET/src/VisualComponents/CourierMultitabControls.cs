/*
 * Provides a toolbar for a CourierCloneTabControl that adds, clones, deletes and reorders its
 * pages, jumps to a page chosen by title, and steps to the next page marked with the error icon.
 * The tab control is attached through ClonedTabControl, which also links it back to this toolbar.
 * Add, clone and delete disable the toolbar while the page operation runs, raise TabAdded,
 * TabCloned or TabRemoving, then refresh the optional EmptyLabel. GoToPageBox is refilled from
 * getFullTabTitle every time it drops down, so its item indexes match TabPages and are applied
 * directly as SelectedIndex.
 */
using Courier.NET.engine;
using Courier.NET.GUI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Drawing;
using MelveLin.GUI;
using MelveLin.util;

namespace Courier.NET.VisualComponents
{
    public partial class CourierMultitabControls : UserControl
    {
        
        /// <summary>
        /// Each subscriber reports its own veto through cancel, and DeleteBtn_Click calls them one
        /// at a time; the bool return value is not used.
        /// </summary>
        public delegate bool BeforeTabRemovedEventHandler (object sender, out bool cancel);

        protected CourierCloneTabControl clonedTabControl;
        public CourierCloneTabControl ClonedTabControl {
            get {
                return clonedTabControl;
            }
            // Setting a non-null control also points its MultiTabControls back at this toolbar;
            // assigning null only clears the local reference.
            set {
                clonedTabControl = value;
                if (clonedTabControl != null) {
                    clonedTabControl.MultiTabControls = this;
                }
            }
        }

        public System.Windows.Forms.Label EmptyLabel { get; set; }

        //элемент, в котором написано, где искать тайтл страницы
        public string TabTitleCtrlName {get;set;}

        public event System.EventHandler TabAdded;
        public event System.EventHandler TabCloned;
        public event BeforeTabRemovedEventHandler TabRemoving;

        /// <summary>
        /// Kept in step with CopyBtn.Enabled by the setter, and checked again in CopyBtn_Click, so
        /// copying is refused whenever it is false.
        /// </summary>
        private bool isCopyBtnEnabled = true;
        //разрешено ли клонирование страниц
        [DefaultValue(true)]
        [Category("Курьер")]
        [Description("Разрешено ли клонирование страниц")]
        public bool IsCopyBtnEnabled {
            get { return isCopyBtnEnabled; }
            set { isCopyBtnEnabled = value; CopyBtn.Enabled = value; }
        }

        public CourierMultitabControls()
        {
            InitializeComponent();
            // Icons are loaded only outside design mode; any failure in the icon cache is
            // swallowed and the buttons are left without images.
            if (!this.DesignMode)
            {
                try
                {
                    this.AddBtn.Image = GenericArmGUI.iconsCache.getIcon("edit_add.png", 16);
                    this.DeleteBtn.Image = GenericArmGUI.iconsCache.getIcon("edit_remove.png", 16);
                    this.UpBtn.Image = GenericArmGUI.iconsCache.getIcon("up.png", 16);
                    this.DownBtn.Image = GenericArmGUI.iconsCache.getIcon("down.png", 16);
                    this.CopyBtn.Image = GenericArmGUI.iconsCache.getIcon("editcopy.png", 16);
                    this.NextErrorBtn.Image = GenericArmGUI.iconsCache.getIcon("redled.png", 16);
                }
                catch { };
            }
        }

        private void AddBtn_Click(object sender, System.EventArgs e)
        {
            if (ClonedTabControl == null) return;           
            // The toolbar stays disabled from page creation until the handlers and the empty-label
            // refresh have run, so a second click cannot start another add meanwhile.
            this.Enabled = false;
            ClonedTabControl.addClonedPage();
            
            if (TabAdded != null)
                TabAdded(sender, e);

            updateEmptyLabel();

            this.Enabled = true;
        }

        /// <summary>
        /// Новая страница, как по кнопке добавления; возвращает первый элемент новой страницы (null - страницы нет).
        /// </summary>
        public Control addNewTab()
        {
            if (ClonedTabControl == null) return null;
            // addClonedPage returns the new page's index. Unlike AddBtn_Click, the event is raised
            // with this control as sender and the toolbar is not disabled.
            int index = ClonedTabControl.addClonedPage();
            if (TabAdded != null)
                TabAdded(this, EventArgs.Empty);
            updateEmptyLabel();
            // A negative index or a page with no children gives null; otherwise the page's first
            // child is returned.
            if (index < 0 || ClonedTabControl.TabPages[index].Controls.Count == 0) return null;
            return ClonedTabControl.TabPages[index].Controls[0];
        }

        private void DeleteBtn_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when no page is selected, so there is nothing to delete.
            if (ClonedTabControl == null || ClonedTabControl.SelectedIndex < 0) 
                return;

            if (!MelveLin.GUI.GenericArmGUI.getInstance().showWarningDlg("Удалить выбранную страницу?")) {
                return;
            }

            bool cancel = false;
            // Every handler is called even after one has vetoed, and the vetoes are ORed: the page
            // is removed only if no handler sets cancel.
            if (TabRemoving != null)
                foreach (BeforeTabRemovedEventHandler handler in TabRemoving.GetInvocationList())
                {
                    bool handlerCancel;
                    handler(sender, out handlerCancel);
                    cancel = cancel || handlerCancel;
                }
            if (cancel)
                return;
            
            this.Enabled = false;
            ClonedTabControl.deleteClonedPage(ClonedTabControl.SelectedIndex);
            updateEmptyLabel();
            this.Enabled = true;
        }

        private void GoToPageBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                // Combo items were built from TabPages in order, so the combo index is the page
                // index; an exception, such as one from a missing tab control, is ignored.
                ClonedTabControl.SelectedIndex = GoToPageBox.SelectedIndex;
            }
            catch { }
        }

        private void GoToPageBox_DropDown(object sender, EventArgs e)
        {
            if (ClonedTabControl == null)
                return;
            // Rebuilt on every drop-down, so titles and order reflect pages moved, added or
            // renamed since the list was last opened.
            GoToPageBox.Items.Clear(); 
            string fullTitle;
            
            foreach (System.Windows.Forms.TabPage page in ClonedTabControl.TabPages)
            {
                fullTitle = getFullTabTitle(page);

                GoToPageBox.Items.Add(fullTitle);
            }
        }

        /// <summary>
        /// Builds the title shown in GoToPageBox from the tab text. When TabTitleCtrlName is
        /// non-blank, a MockUserControlXML first child supplies the whole title through PageTitle.
        /// Otherwise the tab text gets ': ' and the named control's text appended, so tab 'Page 2'
        /// with a matching control holding 'ABC' gives 'Page 2: ABC'.
        /// </summary>
        public string getFullTabTitle(TabPage tab) {
            string title = tab.Text;
            
            if (!String.IsNullOrWhiteSpace(TabTitleCtrlName))
            {
                if ((tab.Controls.Count > 0) && (tab.Controls[0] is MockUserControlXML))
                {
                    return (tab.Controls[0] as MockUserControlXML).PageTitle;
                }
                // Controls.Find searches the page's whole subtree and the first match is used; for
                // a ReferencePicker the text of its inner textBox is taken instead of its own
                // Text.
                var findCtrl = tab.Controls.Find(TabTitleCtrlName.Trim(), true);
                if (findCtrl.Count() > 0) {
                    Control ctrl = findCtrl[0];
                    if (ctrl is ReferencePicker) {
                        title += ": " + (ctrl as ReferencePicker).textBox.Text;
                    } else {
                        title += ": " + ctrl.Text;
                    }
                }                
            }
            return title;
        }

        private void UpBtn_Click(object sender, EventArgs e)
        {
            // Index 0 (first page) and -1 (no selection) cannot move back.
            if (ClonedTabControl == null || ClonedTabControl.SelectedIndex < 1)
                return;
            int idx = ClonedTabControl.SelectedIndex;
            TabPage page = ClonedTabControl.TabPages[idx];
            // The page is removed and reinserted one slot earlier, so index 3 becomes 2. Page
            // names are then renumbered, and the moved page is selected again so the selection
            // follows it.
            ClonedTabControl.TabPages.Remove(page);
            ClonedTabControl.TabPages.Insert(idx - 1, page);
            ClonedTabControl.refreshTabNames();
            ClonedTabControl.SelectedIndex = idx - 1;
        }

        private void DownBtn_Click(object sender, EventArgs e)
        {
            if (ClonedTabControl == null || ClonedTabControl.SelectedIndex >= ClonedTabControl.TabPages.Count - 1)
                return;
            int idx = ClonedTabControl.SelectedIndex;
            TabPage page = ClonedTabControl.TabPages[idx];
            ClonedTabControl.TabPages.Remove(page);
            // Reinserting one slot later moves, for example, index 1 to 2; the renaming and
            // reselection follow the same steps as UpBtn_Click.
            ClonedTabControl.TabPages.Insert(idx + 1, page);
            ClonedTabControl.refreshTabNames();
            ClonedTabControl.SelectedIndex = idx + 1;
        }

        private void CopyBtn_Click(object sender, EventArgs e)
        {
            if (ClonedTabControl == null) return;

            if (!IsCopyBtnEnabled)
            {
                CourierGUI.Instance.showWarningMessage("Для данной страницы клонирование не предусмотрено!");
                return;
            }

            TabPage originalTab = ClonedTabControl.SelectedTab;
            if (originalTab == null) return;
            
            this.Enabled = false;
            // The new page is created first, and the original page is then made active again
            // before its state is copied.
            int newIdx = ClonedTabControl.addClonedPage();

            TabPage newTab = ClonedTabControl.TabPages[newIdx];
            ClonedTabControl.activateTab(originalTab);
            // Children are paired by index: each CourierUserControl on the original page is saved
            // into a fresh XML root element and restored into the control at the same position on
            // the new page. Children of other types are skipped.
            for (int i = 0; i < originalTab.Controls.Count; i++)
            {
                // A new document for each child keeps each control's saved state apart from the
                // others.
                XmlDocument xmlDoc = new XmlDocument();
                XmlElement root = XmlUtil.AppendNode(xmlDoc, "Документ", null);
                CourierUserControl origUserCtrl = originalTab.Controls[i] as CourierUserControl;
                if (origUserCtrl != null)
                {
                    CourierUserControl newUserCtrl = newTab.Controls[i] as CourierUserControl;
                    VisualComponentUtils.saveControlsState(origUserCtrl, root);
                    VisualComponentUtils.restoreControlsState(newUserCtrl, root);
                }
            }
            updateEmptyLabel();

            if (TabCloned != null)
                TabCloned(sender, e);

            this.Enabled = true;
        }

        /// <summary>
        /// Shows EmptyLabel only when there are zero pages, and does nothing if either the tab
        /// control or the label is unset.
        /// </summary>
        public void updateEmptyLabel() {
            if (clonedTabControl != null && EmptyLabel != null)
            {
                EmptyLabel.Visible = (clonedTabControl.TabCount == 0);
            }
        }

        private void GoToPageBox_FontChanged(object sender, EventArgs e)
        {
            // Stretches the combo to the control's right edge with a 3-pixel margin: a width of
            // 522 and a left of 177 give 342.
            GoToPageBox.Width = Width - GoToPageBox.Left - 3;
        }

        private void NextErrorBtn_Click(object sender, EventArgs e)
        {
            // Page status is read from tab icons, with the error and OK image indexes looked up by
            // icon name on every click. The search starts after the selected page (at 0 when none
            // is selected), stops at the first error page and does not wrap around.
            int errorImgIndex = CourierGUI.Instance.getSmallIconIndex("redled.png");
            int okImgIndex = CourierGUI.Instance.getSmallIconIndex("greenled.png");
            bool found = false;
            bool checkedTabsFound = false;
            for (int i = ClonedTabControl.SelectedIndex + 1; i < ClonedTabControl.TabPages.Count; i++) {
                try
                {
                    if (ClonedTabControl.TabPages[i].ImageIndex == errorImgIndex) {
                        ClonedTabControl.SelectedIndex = i;
                        found = true;
                        break;
                    }
                    if (ClonedTabControl.TabPages[i].ImageIndex == okImgIndex)
                    {
                        checkedTabsFound = true;
                    }
                }
                catch{ }
            }
            // If no error page and no OK-marked page lies after the current one, the user is told
            // to run the check first.
            if (!found && !checkedTabsFound)
            {
                CourierGUI.Instance.showMessage("Чтобы искать страницы с ошибками, вначале нажмите кнопку \"Проверить\"!");
                return;
            }
            // Checked pages exist but none after the current one has an error.
            if (!found)
            {
                CourierGUI.Instance.showMessage("Больше страниц с ошибками не обнаружено!");
            }
        }

        private void GoToPageBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Items for pages whose tab shows the error icon are drawn in red and all others in
            // black. Dynamic tabs are never coloured, and any lookup failure leaves the text
            // black.
            e.DrawBackground();
            Brush myBrush = Brushes.Black;
            try
            {
                if (CourierGUI.Instance != null)
                {
                    int errorImgIndex = CourierGUI.Instance.getSmallIconIndex("redled.png");
                    if (e.Index >= 0 && !ClonedTabControl.DynamicTabs &&
                        ClonedTabControl.TabPages[e.Index].ImageIndex == errorImgIndex)
                    {
                        myBrush = Brushes.Red;
                    }
                }
            }
            catch { }
            // e.Index can be -1, in which case an empty string is drawn.
            e.Graphics.DrawString(e.Index >= 0 ? GoToPageBox.Items[e.Index].ToString() : "", GoToPageBox.Font, myBrush, e.Bounds.X, e.Bounds.Y);

        }


    }
}
