/*
 * Fills a two-level tree of abonents grouped by type, selects an abonent by id and returns the
 * selected one. The TreeView passed to the constructor holds all the state: each leaf's Tag holds
 * its abonent, and type nodes have no Tag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Courier.NET.DB;

namespace Courier.NET.GUI
{
    /// <summary>
    /// Дерево абонентов (своих организаций или корреспондентов), сгруппированных по типу; Tag узла - абонент.
    /// </summary>
    public class AbonentTreeView
    {
        public TreeView Tree { get; private set; }

        public AbonentTreeView(TreeView tree)
        {
            Tree = tree;
        }

        public void fillTree(List<CourierAbonent> abonents)
        {
            Tree.BeginUpdate();
            Tree.Nodes.Clear();
            // Null types fall into the "" group, and groups appear in the order in which their
            // type first occurs in the list.
            foreach (IGrouping<string, CourierAbonent> g in abonents.GroupBy(a => a.type ?? ""))
            {
                TreeNode typeNode = Tree.Nodes.Add(g.Key);
                foreach (CourierAbonent a in g)
                {
                    // A null code leaves just a leading space before the name.
                    TreeNode n = typeNode.Nodes.Add((a.code ?? "") + " " + a.Name);
                    n.Tag = a;
                }
            }
            Tree.ExpandAll();
            Tree.EndUpdate();
        }

        public void selectAbonent(int abnId)
        {
            // Searches only the leaf level and selects the first match; when nothing matches, the
            // selection stays as it was.
            foreach (TreeNode typeNode in Tree.Nodes)
                foreach (TreeNode n in typeNode.Nodes)
                    if ((n.Tag as CourierAbonent)?.Id == abnId)
                    {
                        Tree.SelectedNode = n;
                        return;
                    }
        }

        public CourierAbonent getSelectedAbonent()
        {
            // Returns null both when nothing is selected and when a type node is selected, since
            // its Tag is empty.
            return Tree.SelectedNode == null ? null : Tree.SelectedNode.Tag as CourierAbonent;
        }
    }
}
