/*
 * Describes one program action, filled from an XML element by loadFromXml, and runs it. execute
 * takes one of three paths. An action plugin named in the configuration handles the whole run. An
 * action that is not document oriented goes to executeDocAction with no document. Otherwise every
 * selected document is passed to its own document plugin, with a context dictionary and an abort
 * flag shared across the run. GUI binding code adds menu items and buttons to Controls and later
 * reads ActionEnabled and ActionVisible from them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using MelveLin.GUI;
using MelveLin.util;

namespace MelveLin.engine
{
    /// <summary>
    /// Действие АРМ: тег, заголовок, иконка, признаки доступности; выполняется плагином действия
    /// либо (для действий над документами) плагином каждого выбранного документа.
    /// </summary>
    public class GenericArmAction
    {
        /// <summary>
        /// Tag names of built-in actions; a menu item whose Tag begins with one of them is bound to
        /// that action.
        /// </summary>
        public const string ARM_ACTION_VIEW = "VIEW";
        public const string ARM_ACTION_EDIT = "EDIT";
        public const string ARM_ACTION_CHECK = "CHECK";
        public const string ARM_ACTION_CHECK_SIGNATURES = "CHECK_SIGNATURES";
        public const string ARM_ACTION_SIGN = "SIGN";
        public const string ARM_ACTION_SIGN_EXTRA = "SIGN_EXTRA";
        public const string ARM_ACTION_UNSIGN = "UNSIGN";
        public const string ARM_ACTION_UNSIGN_MY = "UNSIGN_MY";
        public const string ARM_ACTION_CRYPT = "CRYPT";
        public const string ARM_ACTION_SEND = "SEND";
        public const string ARM_ACTION_SEND_AGAIN = "SEND_AGAIN";
        public const string ARM_ACTION_MAIL = "MAIL";
        public const string ARM_ACTION_DELETE = "DELETE";
        public const string ARM_ACTION_UNDELETE = "UNDELETE";
        public const string ARM_ACTION_PURGE = "PURGE";
        public const string ARM_ACTION_ARCHIVEDOC = "ARCHIVEDOC";
        public const string ARM_ACTION_ATTACH = "ATTACH";
        public const string ARM_ACTION_DELETE_ATTACHMENT = "DELETE_ATTACHMENT";
        public const string ARM_ACTION_VIEW_ATTACHMENT = "VIEW_ATTACHMENT";
        public const string ARM_ACTION_MARK_READ = "MARK_READ";
        public const string ARM_ACTION_PROCESS_AGAIN = "PROCESS_AGAIN";
        public const string ARM_ACTION_REPLY = "REPLY";
        public const string ARM_ACTION_REPLY_RETRO = "REPLY_RETRO";
        public const string ARM_ACTION_SAVE = "SAVE";
        public const string ARM_ACTION_SAVE_INCOMING_CONTAINER = "SAVE_INCOMING_CONTAINER";
        public const string ARM_ACTION_WIZARD = "WIZARD";

        public static bool IsMultithreadingAllowed = false;

        public GenericArmActions actionList;
        public string actionTagName;
        public string actionTitle;
        public string pluginClassName;
        protected string iconName;
        protected string description = "";
        protected bool docOriented;
        protected bool publicByConfig;
        public string abnType = "";
        public string GoToFolder = "";
        public List<string> UpdateHotCountFolders = new List<string>();
        /// <summary>
        /// Bound menu items and toolbar buttons, stored as objects so that both ToolStripItem and
        /// MenuItem fit.
        /// </summary>
        public List<object> Controls = new List<object>();
        /// <summary>
        /// State for each document run: execute creates a fresh dictionary and clears the abort
        /// flag before each run.
        /// </summary>
        protected Dictionary<string, object> multiDocContext;
        protected bool multiDocAbort;

        public bool ActionEnabled { get; set; }
        public bool ActionVisible { get; set; }
        public bool ActionAdvertised { get; set; }
        public string ActionTagName { get { return actionTagName; } }
        public string ActionTitle { get { return actionTitle; } }
        public string IconName { get { return iconName; } }
        public string Description { get { return description; } }
        /// <summary>
        /// True when the public attribute is set, or when a subclass overrides
        /// isActionPubliclyAvailableByDesign to return true.
        /// </summary>
        public bool isPubliclyAvailable { get { return publicByConfig || isActionPubliclyAvailableByDesign(); } }

        /// <summary>
        /// Every action starts enabled and visible.
        /// </summary>
        public GenericArmAction()
        {
            ActionEnabled = true;
            ActionVisible = true;
        }

        public GenericArmAction(GenericArmActions actionList) : this()
        {
            this.actionList = actionList;
        }

        public GenericArmAction(string actionTagName, string actionTitle, bool enabled, bool advertised) : this()
        {
            this.actionTagName = actionTagName;
            this.actionTitle = actionTitle;
            ActionEnabled = enabled;
            ActionAdvertised = advertised;
        }

        public void loadFromXml(XmlNode n)
        {
            actionTagName = XmlUtil.getAttrValue(n, "tag");
            actionTitle = XmlUtil.getAttrValue(n, "title", actionTagName);
            iconName = XmlUtil.getAttrValue(n, "icon");
            // The title falls back to the tag, and the description falls back to the title.
            description = XmlUtil.getAttrValue(n, "description", actionTitle);
            pluginClassName = XmlUtil.getAttrValue(n, "plugin");
            // The boolean attributes are true only for the text "true" in any letter case;
            // anything else, including an empty value, means false.
            docOriented = XmlUtil.getAttrValue(n, "docOriented").Equals("true", StringComparison.OrdinalIgnoreCase);
            ActionAdvertised = XmlUtil.getAttrValue(n, "advertised").Equals("true", StringComparison.OrdinalIgnoreCase);
            publicByConfig = XmlUtil.getAttrValue(n, "public").Equals("true", StringComparison.OrdinalIgnoreCase);
            abnType = XmlUtil.getAttrValue(n, "abnType");
            GoToFolder = XmlUtil.getAttrValue(n, "goToFolder");
            // Example: "inbox,,outbox" gives two folder names because empty entries are dropped;
            // spaces around names are kept.
            UpdateHotCountFolders = new List<string>(XmlUtil.getAttrValue(n, "updateHotCount").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public bool isDocOriented()
        {
            // A plugin class takes priority: an action that names one is never document oriented,
            // whatever the attribute says.
            return docOriented && string.IsNullOrEmpty(pluginClassName);
        }

        protected virtual bool isActionPubliclyAvailableByDesign()
        {
            return false;
        }

        public virtual bool isAvailableInCurrentMode()
        {
            IActionPluginExt ext = getPlugin() as IActionPluginExt;
            // With no plugin, or a plugin without the extended interface, the action counts as
            // available.
            return ext == null || ext.isAvailableInCurrentMode();
        }

        public IActionPlugin getPlugin()
        {
            // Returns null when there is no plugin name or no owning list, which sends execute
            // down the non-plugin path.
            if (string.IsNullOrEmpty(pluginClassName) || actionList == null) return null;
            return actionList.engine.pluginsManager.getActionPlugin(pluginClassName);
        }

        /// <summary>
        /// Выполнение: плагином действия; действие над документами - для каждого выбранного документа.
        /// </summary>
        public virtual bool execute(string parameter)
        {
            IActionPlugin plugin = getPlugin();
            // The plugin gets the engine and the parameter, and its result is returned directly,
            // skipping the selection handling and folder refresh below.
            if (plugin != null) return plugin.execute(actionList.engine, parameter);
            // The base executeDocAction returns false for a null document, so this path does
            // nothing unless a subclass overrides it.
            if (!isDocOriented()) return executeDocAction(null, parameter, 0);
            GenericArmGUI gui = GenericArmGUI.getInstance();
            // Without a GUI instance the document list is empty and the run returns false.
            List<IGenericArmDocument> docs = gui == null ? new List<IGenericArmDocument>() : gui.getSelectedDocs();
            bool res = false;
            // one context for the documents of this run (a certificate or a reason asked once); a plugin may abort the run
            multiDocContext = new Dictionary<string, object>();
            multiDocAbort = false;
            foreach (IGenericArmDocument doc in docs)
            {
                // Results are OR-ed, so one successful document makes the whole run succeed; each
                // call also receives the number of selected documents.
                res |= executeDocAction(doc, parameter, docs.Count);
                // The flag is checked after each document, so the document that sets it is still
                // processed and the remaining ones are skipped.
                if (multiDocAbort) break;
            }
            // After any success the view switches to the configured folder if there is one,
            // otherwise it reloads the current document list.
            if (res && gui != null)
            {
                if (!string.IsNullOrEmpty(GoToFolder)) gui.selectGUIFolder(GoToFolder);
                else gui.refreshDocList1();
            }
            return res;
        }

        protected virtual bool executeDocAction(IGenericArmDocument doc, string parameter, int totalCnt)
        {
            if (doc == null) return false;
            // The plugin is chosen per document, so a single run can mix plugins.
            IGenericArmDocumentPlugin plugin = actionList.engine.pluginsManager.getDocPlugin(doc);
            Courier.NET.engine.IGenericDocPlugin batch = plugin as Courier.NET.engine.IGenericDocPlugin;
            // Only plugins of the batch interface share the run context and can abort; other
            // plugins just run performAction.
            if (batch != null) batch.multiDocContext = multiDocContext;
            // A document without a plugin counts as a failure.
            bool res = plugin != null && plugin.performAction(actionTagName, parameter);
            // Overwritten after every document, so only the latest plugin's flag decides whether
            // execute stops.
            multiDocAbort = batch != null && batch.multiDocAbort;
            return res;
        }
    }
}
