/*
 * Builds the main window's folder tree from an XML file and keeps the node captions, icons and
 * document counters current. loadFoldersTree must run first: it clears and rebuilds the nodes and
 * puts each folder name into the node's Tag, which setTreeFolderIcons and refreshHotCount later
 * use to look the folder up. Titles, icons, visibility plugins and counter queries come from the
 * engine's folder registry, and counts are read through DBHelper. The alias map is static, so all
 * instances share it and each load resets it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using MelveLin.engine;
using MelveLin.util;

namespace MelveLin.GUI
{
    /// <summary>
    /// Дерево папок главного окна по config/FoldersTree.xml:
    /// &lt;FoldersTree&gt;&lt;Folder name="" alias=""&gt;&lt;Folder name=""/&gt;&lt;/Folder&gt;&lt;/FoldersTree&gt;
    /// (заголовок, иконка, запрос счетчика - из описания папки в folders.xml). Tag узла - имя папки.
    /// </summary>
    public class FoldersTreeView
    {
        /// <summary>
        /// Maps alias to folder name; with a duplicate alias the last one read wins.
        /// </summary>
        public static Dictionary<string, string> folderAliases = new Dictionary<string, string>();

        public TreeView FoldersTree;
        /// <summary>
        /// SQL condition applied as a WHERE over the counter query's rows (alias HC); empty means
        /// no filter.
        /// </summary>
        public string hotCounterCurrAbnFilter = "";
        /// <summary>
        /// Name to search string, refilled by fillOnlineServiceElements.
        /// </summary>
        public Dictionary<string, string> WebSearchHelpers = new Dictionary<string, string>();
        protected GenericArmEngine engine;
        protected GenericArmGUI gui;

        public FoldersTreeView(TreeView tree, GenericArmEngine engine, GenericArmGUI gui)
        {
            FoldersTree = tree;
            this.engine = engine;
            this.gui = gui;
        }

        public void setTreeFontSize(float size)
        {
            // Keeps the family and drops the style. Bold counter nodes carry their own NodeFont
            // and keep the old size until the next refreshHotCount.
            FoldersTree.Font = new Font(FoldersTree.Font.FontFamily, size);
        }

        public void loadFoldersTree(string file)
        {
            // The tree and aliases are cleared before the file loads, so a load error leaves them
            // empty.
            FoldersTree.Nodes.Clear();
            folderAliases.Clear();
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            addNodes(doc.DocumentElement, FoldersTree.Nodes);
            FoldersTree.ExpandAll();
        }

        private void addNodes(XmlNode parent, TreeNodeCollection nodes)
        {
            foreach (XmlNode n in parent.SelectNodes("Folder"))
            {
                string name = XmlUtil.getAttrValue(n, "name");
                string alias = XmlUtil.getAttrValue(n, "alias");
                // Aliases are recorded before the visibility check, so a hidden folder's alias
                // still resolves.
                if (alias != "") folderAliases[alias] = name;
                GenericArmFolder f = GenericArmEngine.Folders.getFolder(name);
                // A hidden folder is skipped along with its whole subtree. A name unknown to the
                // registry still gets a node, titled by its title attribute or, failing that, by
                // its name.
                if (f != null && !isFolderVisible(f)) continue;
                TreeNode node = nodes.Add(f == null ? XmlUtil.getAttrValue(n, "title", name) : f.title);
                // Name as well as Tag lets Nodes.Find locate the node by folder name.
                node.Tag = name;
                node.Name = name;
                addNodes(n, node.Nodes);
            }
        }

        private bool isFolderVisible(GenericArmFolder f)
        {
            // Without a plugin, or when the named plugin is not found, the folder is shown.
            if (string.IsNullOrEmpty(f.treeFolderPluginName)) return true;
            DefaultTreeFolderPlugin p = engine.pluginsManager.getTreeFolderPlugin(f.treeFolderPluginName);
            return p == null || p.isVisibleInCurrentMode();
        }

        public void setTreeFolderIcons()
        {
            setIcons(FoldersTree.Nodes);
        }

        private void setIcons(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                GenericArmFolder f = GenericArmEngine.Folders.getFolder(node.Tag as string);
                string icon = f == null || string.IsNullOrEmpty(f.iconName) ? "folder.png" : f.iconName;
                // The same index for both states keeps the icon unchanged when the node is
                // selected.
                node.ImageIndex = node.SelectedImageIndex = gui.getSmallIconIndex(icon);
                setIcons(node.Nodes);
            }
        }

        /// <summary>
        /// Строки поиска в Интернете: &lt;URL name="" search="" abnType=""/&gt; секции OnlineService.
        /// </summary>
        public void fillOnlineServiceElements(XmlNodeList urls, ToolStripComboBox box, string abnType)
        {
            WebSearchHelpers.Clear();
            if (box != null) box.Items.Clear();
            foreach (XmlNode u in urls)
            {
                string t = XmlUtil.getAttrValue(u, "abnType");
                // An entry with an abnType shows only for that type; one with an empty abnType
                // shows for all types.
                if (t != "" && t != abnType) continue;
                string search = XmlUtil.getAttrValue(u, "search");
                if (search == "") continue;
                string name = XmlUtil.getAttrValue(u, "name");
                // A repeated name overwrites its search string but is added to the combo box
                // again.
                WebSearchHelpers[name] = search;
                if (box != null) box.Items.Add(name);
            }
        }

        /// <summary>Пересчет счетчиков документов папок (всех или перечисленных).</summary>
        public void refreshHotCount(params string[] folderNames)
        {
            // No arguments means null, which refreshes every folder.
            HashSet<string> only = folderNames == null || folderNames.Length == 0 ? null : new HashSet<string>(folderNames);
            refreshNodes(FoldersTree.Nodes, only);
        }

        private void refreshNodes(TreeNodeCollection nodes, HashSet<string> only)
        {
            foreach (TreeNode node in nodes)
            {
                string name = node.Tag as string;
                GenericArmFolder f = GenericArmEngine.Folders.getFolder(name);
                // The name filter applies to this node only; recursion below still visits children
                // of unlisted folders.
                if (f != null && !string.IsNullOrEmpty(f.sqlQueryHotCount) && (only == null || only.Contains(name)))
                {
                    try
                    {
                        string sql = f.sqlQueryHotCount;
                        // Example: counter query "SELECT DOC_ID FROM DOCS" with filter "ABN_ID=5"
                        // runs "SELECT COUNT(*) FROM (SELECT DOC_ID FROM DOCS) HC WHERE ABN_ID=5",
                        // so the filter may use only the columns that the counter query returns.
                        if (!string.IsNullOrEmpty(hotCounterCurrAbnFilter)) sql = "SELECT COUNT(*) FROM (" + sql + ") HC WHERE " + hotCounterCurrAbnFilter;
                        else sql = "SELECT COUNT(*) FROM (" + sql + ") HC";
                        int cnt = DBHelper.executeScalar<int>(sql);
                        // A count of 3 gives "Title (3)"; zero shows the bare title.
                        node.Text = f.title + (cnt > 0 ? " (" + cnt + ")" : "");
                        // A null NodeFont falls back to the tree's font.
                        node.NodeFont = cnt > 0 ? new Font(FoldersTree.Font, FontStyle.Bold) : null;
                    }
                    catch (Exception e)
                    {
                        // A failing folder is logged and keeps its previous caption, and the rest
                        // of the tree is still refreshed.
                        RennefenLogger.warn("Ошибка подсчета документов папки " + name + ": " + e.Message);
                    }
                }
                refreshNodes(node.Nodes, only);
            }
        }
    }
}
