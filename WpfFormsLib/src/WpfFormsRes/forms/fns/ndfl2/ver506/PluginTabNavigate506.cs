/*
 * Builds a person list for tab navigation from a tree. For each item after the first it gets a
 * SpravkaInfo through getSpr from the item's panel. If any of Fam, Ima or Otch is non-blank, it
 * adds those three strings to list1 and the TreeViewItem to list2 at the same index. getList and
 * getListExt return these lists and ignore proc.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using WpfFormsLib.classes.nabivalka;
using WpfFormsLib.classes.nabivalka.panelext;
using WpfFormsLib.classes.refplugins;
using WpfFormsLib.forms;

namespace WpfFormsRes.forms.fns.ndfl2.ver506
{
	public class PluginTabNavigate506 : RefPluginGeneric
	{
		List<string[]> list1 = null;
		List<object> list2 = new List<object>();
		public PluginTabNavigate506(TreeView tree, Func<PanelLight, SpravkaInfo> getSpr)
		{
			list1 = new List<string[]>();
			// Starting at 1 skips the first tree item, and each later item must be a TreeViewItem
			// with a PanelTreeViewItem header.
			for (int i = 1; i < tree.Items.Count; i++)
			{
				TreeViewItem it1 = tree.Items[i] as TreeViewItem;
				PanelTreeViewItem pt = it1.Header as PanelTreeViewItem;
				PanelLight cur = pt.Hierar.Light;
				SpravkaInfo si = getSpr.Invoke(cur);
				// Items whose three name fields are all blank are skipped in both lists together,
				// so row i in list1 still matches item i in list2.
				if (string.IsNullOrWhiteSpace(si.Fam) && string.IsNullOrWhiteSpace(si.Ima) && string.IsNullOrWhiteSpace(si.Otch))
				{ }
				else
				{
					list1.Add(new string[] { si.Fam, si.Ima, si.Otch });
					list2.Add(it1);
				}
			}
		}
		public override string[] getHeaders()
		{
			return new string[] { "Фамилия", "Имя", "Отчество" };
		}

		public override List<string[]> getList(FormProcGeneric proc)
		{
			return list1;
		}

		public override List<object> getListExt(FormProcGeneric proc1)
		{
			return list2;
		}
	}
}
