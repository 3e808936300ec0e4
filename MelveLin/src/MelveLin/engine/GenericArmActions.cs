/*
 * Builds the action list from an XML file and hands out actions by tag. loadActionsList reads the
 * root's two fallback attributes, then creates one action per Action child through the overridable
 * createAction. Each action parses itself, gets absentPlugin in place of a named plugin that is
 * not loaded, and is indexed in three collections. getAction depends on loadActionsList having
 * run, since it uses the fallback class name, and both methods need engine set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using MelveLin.GUI;
using MelveLin.util;

namespace MelveLin.engine
{
    /// <summary>
    /// Список действий АРМ из config/actions.xml:
    /// &lt;Actions absentActionClass="..." absentPlugin="..."&gt;&lt;Action tag="" title="" icon="" plugin="" docOriented="" .../&gt;&lt;/Actions&gt;.
    /// Тег, которого нет в списке, получает действие класса absentActionClass; действие, плагин которого
    /// не загружен, - плагин absentPlugin.
    /// </summary>
    public class GenericArmActions
    {
        /// <summary>
        /// Must be assigned before loadActionsList or getAction, because both go through its
        /// pluginsManager.
        /// </summary>
        public GenericArmEngine engine;
        public GenericArmEngine Engine { get { return engine; } }
        public List<GenericArmAction> Actions = new List<GenericArmAction>();
        /// <summary>
        /// Keyed by tag: a later Action with the same tag replaces the earlier one here and in
        /// actionIcons, while Actions keeps both.
        /// </summary>
        public Dictionary<string, GenericArmAction> actionsMap = new Dictionary<string, GenericArmAction>();
        public Dictionary<string, string> actionIcons = new Dictionary<string, string>();
        protected string absentActionClass;
        protected string absentPlugin;

        /// <summary>
        /// Factory hook for subclasses to supply their own action type; used for every parsed
        /// action and when the fallback class cannot be found.
        /// </summary>
        protected virtual GenericArmAction createAction()
        {
            return new GenericArmAction(this);
        }

        public void loadActionsList(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            absentActionClass = XmlUtil.getAttrValue(doc.DocumentElement, "absentActionClass");
            absentPlugin = XmlUtil.getAttrValue(doc.DocumentElement, "absentPlugin");
            foreach (XmlNode n in doc.DocumentElement.SelectNodes("Action"))
            {
                GenericArmAction a = createAction();
                // The owner link is set before parsing, so it is already in place while
                // loadFromXml runs.
                a.actionList = this;
                a.loadFromXml(n);
                // An empty plugin name is left as it is; only a named plugin that the plugins
                // manager cannot find is swapped for absentPlugin.
                if (!string.IsNullOrEmpty(a.pluginClassName) && engine.pluginsManager.getActionPlugin(a.pluginClassName) == null)
                {
                    RennefenLogger.warn("Плагин " + a.pluginClassName + " действия " + a.ActionTagName + " не загружен");
                    a.pluginClassName = absentPlugin;
                }
                Actions.Add(a);
                actionsMap[a.ActionTagName] = a;
                actionIcons[a.ActionTagName] = a.IconName;
            }
        }

        /// <summary>Действие по тегу; для неизвестного тега - действие-заглушка absentActionClass.</summary>
        public GenericArmAction getAction(string tag)
        {
            GenericArmAction a;
            // A null tag never reaches the map and falls through to the fallback action.
            if (tag != null && actionsMap.TryGetValue(tag, out a)) return a;
            Type t = engine.pluginsManager.findType(absentActionClass);
            // A type found by the name in absentActionClass is built through its parameterless
            // constructor; otherwise createAction supplies the default type. The fallback is
            // created anew on each call and never added to actionsMap.
            a = t != null ? (GenericArmAction)Activator.CreateInstance(t) : createAction();
            a.actionList = this;
            a.actionTagName = tag;
            // The title is set to the tag, so error messages that use ActionTitle still name the
            // unknown tag.
            a.actionTitle = tag;
            return a;
        }
    }
}
