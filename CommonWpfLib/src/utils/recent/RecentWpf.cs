/*
 * Shows the recent-items list as entries in a WPF menu. setBaseMenu must be called first to supply
 * the parent MenuItem and the action that receives a chosen path. addAndSave stores the item
 * through the base class, then rebuilds the entries. Rebuilding removes only items whose Tag is a
 * RecentItem, so other items in the same menu stay, and the fresh entries are appended at the end.
 */
using CommonLib.util.recent;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;

namespace CommonWpfLib.utils.recent
{
    public class RecentWpf : RecentManagerGeneric
    {
        System.Action<string> act;

        MenuItem miBase;


        public void setBaseMenu(MenuItem mi, Action<string> act1)
        {
            miBase = mi;
            this.act = act1;
        }


        public override void addAndSave(string s)
        {
            base.addAndSave(s);
            refreshMenu();
        }

        public void refreshMenu()
        {
            var l = getMenu1();
            var l2 = new List<MenuItem>();
            foreach (var item in miBase.Items)
            {
                var mi = item as MenuItem;
                if (mi != null && mi.Tag != null && mi.Tag is RecentItem)
                {
                    l2.Add(mi);
                }
            }

            // Items are collected first and removed afterwards, because miBase.Items cannot be
            // changed while it is being enumerated.
            l2.ForEach(m => miBase.Items.Remove(m));

            l.ForEach(m => miBase.Items.Add(m));
        }


        List<MenuItem> getMenu1()
        {

            List<MenuItem> ll = new List<MenuItem>();
            // sort() runs before list is read, so the entries follow that order.
            sort();
            list.ForEach(r =>
            {
                MenuItem mi = new MenuItem();
                mi.Tag = r;
                // The header shows pathPure, while the tooltip shows the full path.
                mi.Header = r.pathPure;
                mi.ToolTip = r.path;
                mi.ContextMenu = getContextMenu(r);
                // The closure captures r, so each entry passes its own path to the action.
                mi.Click += (s, e) =>
                {
                    act(r.path);
                };
                ll.Add(mi);
            });
            return ll;
        }

        /// <summary>
        /// Each entry gets its own context menu with a single item.
        /// </summary>
        ContextMenu getContextMenu(RecentItem r)
        {
            ContextMenu cm = new ContextMenu();
            MenuItem mi = new MenuItem();
            mi.Header = "Удалить";
            cm.Items.Add(mi);
            return cm;
        }

    }
}
