/*
 * Builds the workstation's folder tree from an XML file. loadFromXML first fills the static
 * variables table from Variable elements, then walks each top-level Folder recursively through
 * loadFolder. Each folder's Query and HotCount text has its ${name} references replaced through
 * resolveVariables, so the variables must be read before any folder. Every loaded folder is
 * appended to the flat Folders list, indexed by name in folderMap for getFolder, and linked to its
 * parent and children; top-level folders also go to RootFolders. Any filter plugin a folder names
 * is created at load time through the engine's plugin manager.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using MelveLin.util;

namespace MelveLin.engine
{
    /// <summary>
    /// Папка АРМ: запрос документов (sqlQuery), счетчик (sqlQueryHotCount), описание списка, направление.
    /// </summary>
    public class GenericArmFolder
    {
        /// <summary>
        /// Direction stays All unless the folder's direction attribute names one of these values,
        /// matched ignoring case.
        /// </summary>
        public enum FolderDirections { All, Incoming, Outgoing }

        public string name;
        public string title;
        public string iconName;
        public string sqlQuery;
        public string sqlQueryHotCount;
        public string listViewType;
        public string url;
        public string filterPluginName;
        public string treeFolderPluginName;
        public IFilterPlugin filterPlugin;
        public FolderDirections Direction = FolderDirections.All;
        public GenericArmFolder parent;
        public List<GenericArmFolder> children = new List<GenericArmFolder>();
    }

    /// <summary>
    /// Папки из config/folders.xml:
    /// &lt;Folders&gt;&lt;Variable name="V"&gt;SQL&lt;/Variable&gt;&lt;Folder name="" title="" icon="" listView="" direction="" filter="" plugin="" url=""&gt;
    /// &lt;Query&gt;SQL&lt;/Query&gt;&lt;HotCount&gt;SQL&lt;/HotCount&gt;&lt;Folder .../&gt;&lt;/Folder&gt;&lt;/Folders&gt;.
    /// В запросах ${V} заменяется текстом переменной V.
    /// </summary>
    public class GenericArmFolders
    {
        /// <summary>
        /// Static, so one table is shared by every GenericArmFolders instance, and each loadFromXML
        /// call replaces its content for all of them.
        /// </summary>
        protected static Dictionary<string, string> variables = new Dictionary<string, string>();

        protected GenericArmEngine engine;
        public GenericArmEngine Engine { get { return engine; } }
        public List<GenericArmFolder> Folders = new List<GenericArmFolder>();
        public List<GenericArmFolder> RootFolders = new List<GenericArmFolder>();
        /// <summary>
        /// Keyed by folder name. A later folder with the same name replaces the earlier entry here,
        /// while both stay in Folders.
        /// </summary>
        protected Dictionary<string, GenericArmFolder> folderMap = new Dictionary<string, GenericArmFolder>();

        public GenericArmFolders(GenericArmEngine engine)
        {
            this.engine = engine;
        }

        public static string resolveVariables(string query)
        {
            if (query == null) return null;
            // Up to ten passes let a variable's text refer to other variables. For example, with A
            // = "x ${B}" and B = "y", "${A}" becomes "x ${B}" after the first pass and "x y" after
            // the second. The loop stops early once no "${" is left. A name missing from the table
            // is kept as written, so such text runs all ten passes and still contains it.
            for (int i = 0; i < 10 && query.Contains("${"); i++)
            {
                query = Regex.Replace(query, @"\$\{([A-Za-z0-9_]+)\}", m =>
                {
                    string v;
                    return variables.TryGetValue(m.Groups[1].Value, out v) ? v : m.Value;
                });
            }
            return query;
        }

        public void loadFromXML(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            // Cleared first so that variables from an earlier file don't carry over into this one;
            // a repeated name keeps the last element's text.
            variables.Clear();
            foreach (XmlNode v in doc.DocumentElement.SelectNodes("Variable"))
                variables[XmlUtil.getAttrValue(v, "name")] = v.InnerText.Trim();
            foreach (XmlNode n in doc.DocumentElement.SelectNodes("Folder"))
                RootFolders.Add(loadFolder(n, null));
        }

        private GenericArmFolder loadFolder(XmlNode n, GenericArmFolder parent)
        {
            GenericArmFolder f = new GenericArmFolder();
            f.parent = parent;
            f.name = XmlUtil.getAttrValue(n, "name");
            f.title = XmlUtil.getAttrValue(n, "title", f.name);
            f.iconName = XmlUtil.getAttrValue(n, "icon");
            f.listViewType = XmlUtil.getAttrValue(n, "listView");
            f.url = XmlUtil.getAttrValue(n, "url");
            f.filterPluginName = XmlUtil.getAttrValue(n, "filter");
            f.treeFolderPluginName = XmlUtil.getAttrValue(n, "plugin");
            string dir = XmlUtil.getAttrValue(n, "direction");
            // An empty attribute leaves All. Enum.Parse throws on an unknown value, which aborts
            // the whole load.
            if (dir != "") f.Direction = (GenericArmFolder.FolderDirections)Enum.Parse(typeof(GenericArmFolder.FolderDirections), dir, true);
            XmlNode q = n.SelectSingleNode("Query");
            if (q != null) f.sqlQuery = resolveVariables(q.InnerText.Trim());
            XmlNode h = n.SelectSingleNode("HotCount");
            if (h != null) f.sqlQueryHotCount = resolveVariables(h.InnerText.Trim());
            // A filter name with no registered plugin leaves filterPlugin null.
            if (f.filterPluginName != "") f.filterPlugin = getFolderFilterPlugin(f.filterPluginName);
            // Added before the children are read, so Folders lists the tree in pre-order, with
            // each parent ahead of its descendants.
            Folders.Add(f);
            folderMap[f.name] = f;
            foreach (XmlNode c in n.SelectNodes("Folder")) f.children.Add(loadFolder(c, f));
            return f;
        }

        public GenericArmFolder getFolder(string name)
        {
            GenericArmFolder f;
            // A null name would make TryGetValue throw, hence the separate check; an unknown name
            // gives null.
            return (name != null && folderMap.TryGetValue(name, out f)) ? f : null;
        }

        /// <summary>
        /// Virtual so that a subclass can supply filters without going through the engine's plugin
        /// manager.
        /// </summary>
        public virtual IFilterPlugin getFolderFilterPlugin(string filterName)
        {
            return engine.pluginsManager.getFolderFilterPlugin(filterName);
        }
    }
}
