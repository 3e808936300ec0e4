/*
 * Shows a compiled XSD as a tree of elements, with their attributes and child elements, so the
 * user can pick one node by OK or by double-click. Callers read SelectedNode, whose Tag is the
 * schema object, and FullPath. They can preselect a node by path with openToNode and, through
 * IsCollapse, collapse the rest when the form is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace CommonLib.XSD.forms
{
    /// <summary>
    /// Дерево схемы xsd (элементы и их атрибуты) для выбора узла; Tag узла - XmlSchemaElement или XmlSchemaAttribute.
    /// </summary>
    public class XsdTreeForm : Form
    {
        TreeView tree = new TreeView();

        public XsdTreeForm(string xsd)
        {
            Text = xsd;
            Width = 600;
            Height = 700;
            StartPosition = FormStartPosition.CenterScreen;
            tree.Dock = DockStyle.Fill;
            // FullPath uses this same separator and openToNode splits on it, so paths pass between
            // them unchanged.
            tree.PathSeparator = "\\";
            // Keeps the selection highlighted while focus is on the buttons.
            tree.HideSelection = false;
            // Setting DialogResult closes the form when it is shown with ShowDialog. It returns OK
            // with the double-clicked node selected.
            tree.NodeMouseDoubleClick += (s, e) => { tree.SelectedNode = e.Node; DialogResult = DialogResult.OK; };
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 8, Top = 6 };
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Left = 90, Top = 6 };
            bottom.Controls.Add(ok);
            bottom.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            // The tree is added before the panel, so docking places the bottom panel first and the
            // filled tree takes the rest of the space.
            Controls.Add(tree);
            Controls.Add(bottom);

            XmlSchemaSet set = new XmlSchemaSet();
            set.XmlResolver = new XmlUrlResolver();
            using (XmlReader r = XmlReader.Create(xsd, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
                set.Add(XmlSchema.Read(r, null));
            set.Compile();
            foreach (XmlSchemaElement e in set.GlobalElements.Values)
                addElement(tree.Nodes, e, new HashSet<XmlSchemaType>());
        }

        void addElement(TreeNodeCollection nodes, XmlSchemaElement e, HashSet<XmlSchemaType> path)
        {
            // The node is added before the recursion check, so an element whose type repeats still
            // appears, just without children.
            TreeNode n = nodes.Add(e.QualifiedName.Name);
            n.Tag = e;
            XmlSchemaComplexType ct = e.ElementSchemaType as XmlSchemaComplexType;
            if (ct == null || path.Contains(ct)) return;
            // path holds only the complex types on the current branch. Removing ct after its
            // children lets sibling branches expand the same type again, unlike the attribute walk
            // in Parser. A type nested inside itself stops one level down.
            path.Add(ct);
            // Attributes come first under the element, then child elements.
            foreach (XmlSchemaAttribute a in ct.AttributeUses.Values)
                n.Nodes.Add(new TreeNode(a.QualifiedName.Name) { Tag = a });
            addParticle(n.Nodes, ct.ContentTypeParticle, path);
            path.Remove(ct);
        }

        void addParticle(TreeNodeCollection nodes, XmlSchemaParticle p, HashSet<XmlSchemaType> path)
        {
            if (p is XmlSchemaElement) addElement(nodes, (XmlSchemaElement)p, path);
            else if (p is XmlSchemaGroupBase)
                foreach (XmlSchemaObject o in ((XmlSchemaGroupBase)p).Items)
                    if (o is XmlSchemaParticle) addParticle(nodes, (XmlSchemaParticle)o, path);
        }

        /// <summary>
        /// Свернуть дерево при показе.
        /// </summary>
        public bool IsCollapse { get; set; }

        public TreeNode SelectedNode { get { return tree.SelectedNode; } }

        /// <summary>
        /// Путь выбранного узла от корня через "\".
        /// </summary>
        public string FullPath { get { return tree.SelectedNode == null ? null : tree.SelectedNode.FullPath; } }

        /// <summary>
        /// Also clears the selection, so FullPath stays null until a node is chosen again.
        /// </summary>
        public void resetExpand()
        {
            tree.CollapseAll();
            tree.SelectedNode = null;
        }

        /// <summary>
        /// Раскрывает дерево до узла с путем path и выделяет его; нет такого узла - ничего не делает.
        /// </summary>
        public void openToNode(string path)
        {
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode found = null;
            // Example: "A\B\c" looks for a root named A, then a child B, then c. At each level the
            // first node with matching text is used, and a missing part leaves the tree unchanged.
            foreach (string part in path.Split('\\'))
            {
                found = null;
                foreach (TreeNode n in nodes) if (n.Text == part) { found = n; break; }
                if (found == null) return;
                nodes = found.Nodes;
            }
            tree.SelectedNode = found;
            // EnsureVisible expands the ancestors and scrolls to the node.
            found.EnsureVisible();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (IsCollapse)
            {
                // The selection is saved and reassigned because collapsing its parents can move
                // the selection away from it.
                TreeNode sel = tree.SelectedNode;
                tree.CollapseAll();
                tree.SelectedNode = sel;
            }
        }
    }
}
