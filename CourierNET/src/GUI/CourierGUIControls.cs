/*
 * Refreshes action states and rebuilds the right-aligned buttons on a preview toolbar. Each call
 * first strips every right-aligned item from the toolbar. It then has the engine recompute each
 * action's state for the selected documents, updates the menu and toolstrip items bound to that
 * action, and shows or hides the wizard panel. Outside simple mode, it adds a bold blue button for
 * each advertised, enabled, document-oriented action other than the wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelveLin.engine;
using MelveLin.GUI;
using System.Drawing;

namespace Courier.NET.GUI
{
    public class CourierGUIControls : GenericGUIControls
    {
        public ToolStrip previewToolbar;
        /// <summary>
        /// Built once from the toolbar's own font on the first update and shared by every generated
        /// button, so previewToolbar must be set before that first call.
        /// </summary>
        public Font boldPreviewToolbarFont;

        public CourierGUIControls(GenericArmEngine engine)
            : base(engine)
        {
        }

        public override void updateActionState()
        {
            if (boldPreviewToolbarFont == null)
            {
                boldPreviewToolbarFont = new Font(previewToolbar.Font, FontStyle.Bold);
            }
            int i = 0;
            ToolStripItem tmp;
            // The index only advances when an item is kept, because RemoveAt shifts later items
            // down into the current slot.
            while (i < previewToolbar.Items.Count)
            {
                tmp = previewToolbar.Items[i];
                if (tmp.Alignment != ToolStripItemAlignment.Right)
                { i++; continue; }
                previewToolbar.Items.RemoveAt(i); continue;
            }
            List<IGenericArmDocument> selectedDocs = GenericArmGUI.getInstance().getSelectedDocs();
            // Each new button goes in at i - 1, just before the last remaining item. With three
            // items left, buttons go at index 2, and each later button pushes the earlier ones one
            // place to the right in Items.
            i = previewToolbar.Items.Count;
            foreach (GenericArmAction action in GenericArmGUI.ActionList.Actions)
            {
                // The state is recomputed before the item updates and the ActionEnabled checks
                // below.
                this.engine.calcActionState(action, selectedDocs);
                foreach (Object control in action.Controls)
                {
                    if (control is ToolStripItem)
                        updateItemState(control as ToolStripItem, action);
                    else if (control is MenuItem)
                        updateItemState(control as MenuItem, action);
                }

                // special extra handling for the wizard: show/hide side panel at most left
                if (action.ActionTagName == "WIZARD")
                {
                    (this.form1 as Courier.NET.CourierNETMainForm).WizardPanel.Visible = action.ActionEnabled;
                }

                // add this control to toollbar
                if (! engine.IsSimpleMode && action.isDocOriented() && action.ActionAdvertised && action.ActionEnabled && action.ActionTagName != "WIZARD")
                {
                    tmp = new ToolStripButton(action.ActionTitle, GenericArmGUI.iconsCache.getIcon(action.IconName, 16), new System.EventHandler((this.form1 as Courier.NET.CourierNETMainForm).actionDispatcher));
                    tmp.Alignment = ToolStripItemAlignment.Right;
                    tmp.TextImageRelation = TextImageRelation.ImageBeforeText;
                    tmp.AutoSize = true;
                    tmp.Font = boldPreviewToolbarFont;
                    tmp.ForeColor = System.Drawing.Color.Blue;
                    tmp.ToolTipText = action.Description;
                    tmp.Tag = action.ActionTagName;
                    previewToolbar.Items.Insert(i - 1, tmp);
                }
            }
            // Runs only after all items have been removed and re-added.
            base.updateSeparatorsVisibility();
        }
    }
}
