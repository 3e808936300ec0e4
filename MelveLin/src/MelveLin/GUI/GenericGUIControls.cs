/*
 * Binds toolbar buttons, main-menu items and every context menu on the form to actions, using the
 * first word of each item's string Tag, and keeps each item's enabled and visible state in step
 * with its action. joinGUIControlsToActions must run first. It stores the form and the shared
 * click handler, then walks all items recursively and registers each one in its action's Controls
 * list. updateActionState later has the engine recalculate every action for the current selection,
 * pushes the result to all registered controls and then tidies toolbar separators. Utility items
 * and parameterised sub-items are added afterwards and are joined the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.util;

namespace MelveLin.GUI
{
    /// <summary>
    /// Привязка пунктов меню и кнопок панели (Tag = "ТЕГ [параметр]") к действиям АРМ:
    /// щелчок передается диспетчеру формы, доступность пунктов следует за состоянием действий.
    /// </summary>
    public class GenericGUIControls
    {
        public GenericArmEngine engine;
        public Form form1;
        /// <summary>
        /// Must be assigned by the caller; separator tidying, inactive-button hiding and
        /// split-button lookup apply only to items of this toolbar, and they do nothing while it is
        /// null.
        /// </summary>
        public ToolStrip MainToolBar;
        /// <summary>
        /// A single handler shared by every joined item; each item raises its click event with
        /// itself as sender.
        /// </summary>
        protected EventHandler dispatcher;

        public GenericGUIControls(GenericArmEngine engine)
        {
            this.engine = engine;
        }

        public void joinGUIControlsToActions(Form form, EventHandler dispatcher, ToolStrip toolbar, ToolStrip menu)
        {
            form1 = form;
            this.dispatcher = dispatcher;
            if (toolbar != null) foreach (ToolStripItem item in toolbar.Items) joinToolStripMenuItem(item);
            if (menu != null) foreach (ToolStripItem item in menu.Items) joinToolStripMenuItem(item);
            // Context menus are gathered from the form and all nested child controls, so menus
            // attached to the tree or the list are joined too.
            foreach (ContextMenuStrip cm in findContextMenus(form)) foreach (ToolStripItem item in cm.Items) joinToolStripMenuItem(item);
        }

        private static IEnumerable<ContextMenuStrip> findContextMenus(Control c)
        {
            // Depth first: a control's own menu comes before its children's menus. A menu shared
            // by several controls is yielded once per control, which joining tolerates because
            // duplicates are skipped and handlers are re-attached.
            if (c.ContextMenuStrip != null) yield return c.ContextMenuStrip;
            foreach (Control ch in c.Controls)
                foreach (ContextMenuStrip cm in findContextMenus(ch)) yield return cm;
        }

        private static string tagName(object tag)
        {
            string s = tag as string;
            if (string.IsNullOrEmpty(s)) return null;
            int sp = s.IndexOf(' ');
            // Example: Tag "RUN_UTIL report" gives "RUN_UTIL" and Tag "SIGN" gives "SIGN"; a tag
            // that starts with a space has sp equal to 0 and is returned whole.
            return sp > 0 ? s.Substring(0, sp) : s;
        }

        /// <summary>Привязывает пункт (и его подпункты) к действию по тегу.</summary>
        public void joinToolStripMenuItem(ToolStripItem item)
        {
            if (item == null) return;
            string tag = tagName(item.Tag);
            // Items without a string tag are not bound, but their sub-items are still visited
            // below.
            if (tag != null && GenericArmEngine.ActionList != null)
            {
                GenericArmAction action = GenericArmEngine.ActionList.getAction(tag);
                // The Contains check keeps an item from being listed twice when it is joined
                // again.
                if (!action.Controls.Contains(item)) action.Controls.Add(item);
                // A split button that has drop-down items and a bare tag with no parameter (for
                // example "SIGN", not "SIGN 2") is wired through ButtonClick, so only its main
                // button part dispatches; every other item is wired through Click.
                if (!(item is ToolStripSplitButton && ((ToolStripSplitButton)item).DropDownItems.Count > 0 && item.Tag as string == tag))
                {
                    // Removing the handler before adding it leaves exactly one subscription when
                    // the same item is joined more than once.
                    item.Click -= dispatcher;
                    item.Click += dispatcher;
                }
                else
                {
                    ((ToolStripSplitButton)item).ButtonClick -= dispatcher;
                    ((ToolStripSplitButton)item).ButtonClick += dispatcher;
                }
            }
            ToolStripDropDownItem dd = item as ToolStripDropDownItem;
            // Recursion binds sub-items at any depth.
            if (dd != null) foreach (ToolStripItem sub in dd.DropDownItems) joinToolStripMenuItem(sub);
        }

        /// <summary>Пересчет доступности действий и состояния привязанных к ним пунктов.</summary>
        public virtual void updateActionState()
        {
            // The selection is read once and shared by all actions in this pass.
            List<IGenericArmDocument> selected = GenericArmGUI.getInstance().getSelectedDocs();
            foreach (GenericArmAction action in GenericArmEngine.ActionList.Actions)
            {
                // The engine works out the action's state for the selection before its controls
                // read ActionEnabled and ActionVisible.
                engine.calcActionState(action, selected);
                foreach (object control in action.Controls)
                {
                    // Controls holds plain objects, so legacy MenuItem entries are handled
                    // alongside ToolStrip items; any other object is ignored.
                    if (control is ToolStripItem) updateItemState(control as ToolStripItem, action);
                    else if (control is MenuItem) updateItemState(control as MenuItem, action);
                }
            }
            // Runs after every item's Available has been set, because a separator's visibility
            // depends on its neighbours.
            updateSeparatorsVisibility();
        }

        public void updateItemState(ToolStripItem item, GenericArmAction action)
        {
            item.Enabled = action.ActionEnabled;
            bool onToolbar = item.Owner == MainToolBar;
            // A disabled action is hidden rather than greyed out only for items on the main
            // toolbar, and only when HideInactiveButtons is on; menu items stay visible but
            // disabled.
            item.Available = action.ActionVisible && !(onToolbar && GenericArmGUI.HideInactiveButtons && !action.ActionEnabled);
        }

        public void updateItemState(MenuItem item, GenericArmAction action)
        {
            item.Enabled = action.ActionEnabled;
            item.Visible = action.ActionVisible;
        }

        /// <summary>Скрывает разделители панели, рядом с которыми не осталось видимых кнопок.</summary>
        public void updateSeparatorsVisibility()
        {
            if (MainToolBar == null) return;
            // prevVisible tells whether a visible button has appeared since the last separator;
            // lastSep is a shown separator that may end up trailing.
            bool prevVisible = false;
            ToolStripItem lastSep = null;
            foreach (ToolStripItem item in MainToolBar.Items)
            {
                if (item is ToolStripSeparator)
                {
                    // A separator is shown only if a visible button comes before it since the
                    // previous separator. Example: in [sep, A hidden, sep, B, sep, C hidden] the
                    // first two separators are hidden, and the third is shown here and then hidden
                    // below as trailing.
                    item.Available = prevVisible;
                    if (prevVisible) lastSep = item;
                    prevVisible = false;
                }
                else if (item.Available)
                {
                    prevVisible = true;
                    lastSep = null;
                }
            }
            // Hides a separator that has no visible button after it.
            if (lastSep != null) lastSep.Available = false;
        }

        public ToolStripSplitButton findSplitBtnInToolBar(string tag)
        {
            if (MainToolBar == null) return null;
            // Only top-level split buttons of the main toolbar are searched, and the first match
            // wins.
            return MainToolBar.Items.OfType<ToolStripSplitButton>().FirstOrDefault(b => tagName(b.Tag) == tag);
        }

        /// <summary>Подпункт кнопки-действия с параметром: Tag = "ТЕГ параметр".</summary>
        public ToolStripItem addSubActionInToolBar(string tag, string param, string title, bool isDefault)
        {
            ToolStripSplitButton btn = findSplitBtnInToolBar(tag);
            // Returns null when the toolbar has no split button for this tag.
            if (btn == null) return null;
            // The parameter follows a space, so tagName maps the item back to its parent's action
            // when it is joined. Example: tag "SIGN" with param "2" gives "SIGN 2".
            ToolStripMenuItem item = new ToolStripMenuItem(title) { Tag = tag + " " + param };
            // Bold marks the default choice; the bold font is derived from the item's current
            // font.
            if (isDefault) item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Bold);
            btn.DropDownItems.Add(item);
            return item;
        }

        /// <summary>
        /// Пункты утилит из настроек: &lt;Util name="" title="" abnType=""/&gt; -> "RUN_UTIL name".
        /// </summary>
        public void fillUtilityMenuItems(XmlNodeList utils, string abnType, ToolStripDropDownItem btn)
        {
            if (btn == null) return;
            // Old entries are dropped first, so repeated calls rebuild the list instead of
            // appending to it.
            btn.DropDownItems.Clear();
            foreach (XmlNode u in utils)
            {
                string t = XmlUtil.getAttrValue(u, "abnType");
                // A utility with an empty abnType applies to every type; otherwise it must equal
                // abnType exactly.
                if (t != "" && t != abnType) continue;
                // The title falls back to the name attribute, and the RUN_UTIL tag carries the
                // utility name as its parameter.
                ToolStripMenuItem item = new ToolStripMenuItem(XmlUtil.getAttrValue(u, "title", XmlUtil.getAttrValue(u, "name"))) { Tag = "RUN_UTIL " + XmlUtil.getAttrValue(u, "name") };
                btn.DropDownItems.Add(item);
                // Joined at once, so the new item gets the click handler and is registered with
                // the RUN_UTIL action.
                joinToolStripMenuItem(item);
            }
            // A button left with no matching utilities is hidden.
            btn.Visible = btn.DropDownItems.Count > 0;
        }
    }
}
