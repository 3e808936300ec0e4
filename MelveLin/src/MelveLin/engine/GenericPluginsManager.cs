/*
 * Discovers plugin classes by reflection and hands out instances of them. loadPlugins scans the
 * host's assembly, this library's assembly and then qualifying DLLs in the Plugins folder, keeping
 * the static loading flag raised for the whole scan. loadAssembly indexes every type by full name,
 * files attributed classes into per-kind type maps, and then gives subclasses a hook for each
 * type. The get methods look names up in those maps and create instances with Activator. Action
 * plugins are cached one per name, while column, filter, tree-folder and document plugins are
 * created anew on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Courier.NET.engine;
using MelveLin.GUI;
using MelveLin.util;

namespace MelveLin.engine
{
    /// <summary>
    /// Менеджер плагинов: просматривает сборку хоста и каждую сборку Plugins/*.dll, регистрирует
    /// классы по атрибутам [Plugin], [ColumnPlugin], [FilterPlugin], [TreeFolderPlugin];
    /// остальные атрибуты разбирает наследник в loadPlugin(Type).
    /// </summary>
    public class GenericPluginsManager
    {
        public const string PLUGINS_DIR = "Plugins";

        /// <summary>Идет загрузка плагинов (формы, создаваемые при регистрации, не должны лезть в БД).</summary>
        public static bool pluginsLoadingInProgress = false;

        public GenericArmEngine Engine { get; set; }
        public GenericArmGUI Gui { get; set; }

        /// <summary>
        /// Registered action types are keyed by full class name only, unlike the maps filled
        /// through register.
        /// </summary>
        protected Dictionary<string, Type> actionPlugins = new Dictionary<string, Type>();
        /// <summary>
        /// Cache for getActionPlugin: one instance per requested class name, reused on every later
        /// call.
        /// </summary>
        protected Dictionary<string, IActionPlugin> actionPluginInstances = new Dictionary<string, IActionPlugin>();
        public Dictionary<string, Type> docPlugins = new Dictionary<string, Type>();
        public Dictionary<string, Type> columnFormatterPlugins = new Dictionary<string, Type>();
        protected Dictionary<string, Type> filterPlugins = new Dictionary<string, Type>();
        public Dictionary<string, Type> treeFolderPlugins = new Dictionary<string, Type>();
        /// <summary>
        /// Holds every type of every scanned assembly by full name, abstract types and interfaces
        /// included; findType looks here before falling back to Type.GetType.
        /// </summary>
        protected Dictionary<string, Type> allTypes = new Dictionary<string, Type>();
        public List<Assembly> pluginAssemblies = new List<Assembly>();

        /// <summary>Каталог плагинов рядом с программой.</summary>
        public static string getPluginsDir()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PLUGINS_DIR);
        }

        public void loadPlugins()
        {
            // Set for the whole scan and cleared in finally, so it drops back even if loading
            // throws.
            pluginsLoadingInProgress = true;
            try
            {
                // GetType() returns the runtime type, so a subclass's own assembly is scanned
                // first. If that is this library, the next call returns at once because
                // loadAssembly skips assemblies it has already seen.
                loadAssembly(GetType().Assembly);
                // плагины самой библиотеки (DefaultFilterPlugin)
                loadAssembly(typeof(GenericPluginsManager).Assembly);
                if (Directory.Exists(getPluginsDir()))
                {
                    // Files are taken in sorted order, so when two plugins register the same short
                    // name, the later file wins in a repeatable way.
                    foreach (string dll in Directory.GetFiles(getPluginsDir(), "*.dll").OrderBy(s => s))
                    {
                        try
                        {
                            // Библиотеки, которые лежат и рядом с программой, - ее собственные зависимости, а не плагины.
                            if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(dll)))) continue;
                            Assembly asm = Assembly.LoadFrom(dll);
                            // Only assemblies that reference MelveLin are scanned; the rest stay
                            // loaded but register nothing.
                            if (asm.GetReferencedAssemblies().Any(r => r.Name == "MelveLin")) loadAssembly(asm);
                        }
                        catch (Exception e)
                        {
                            // A failing DLL is logged and the scan goes on with the next file.
                            RennefenLogger.error("Ошибка загрузки плагина " + dll, e);
                        }
                    }
                }
            }
            finally
            {
                pluginsLoadingInProgress = false;
            }
        }

        public void loadAssembly(Assembly asm)
        {
            // The assembly is recorded before GetTypes, so one that fails partway is not scanned
            // twice.
            if (pluginAssemblies.Contains(asm)) return;
            pluginAssemblies.Add(asm);
            Type[] types;
            try
            {
                types = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // ReflectionTypeLoadException carries the loadable types, with nulls in place of
                // the failed ones. Those types are kept so that one broken class does not hide the
                // rest.
                types = e.Types.Where(t => t != null).ToArray();
                RennefenLogger.warn("Сборка " + asm.GetName().Name + " загружена не полностью: " + e.LoaderExceptions.FirstOrDefault()?.Message);
            }
            RennefenLogger.info("Загрузка плагинов из " + asm.GetName().Name);
            foreach (Type type in types)
            {
                // A later assembly with a class of the same full name replaces the earlier entry.
                if (type.FullName != null) allTypes[type.FullName] = type;
                // Abstract classes, interfaces and structs are indexed for findType but never
                // registered as plugins.
                if (!type.IsClass || type.IsAbstract) continue;
                try
                {
                    // IsDefined with inherit false, together with Inherited = false on the
                    // attributes, means a subclass is registered only if it carries the attribute
                    // itself.
                    if (type.IsDefined(typeof(PluginAttribute), false) && typeof(IActionPlugin).IsAssignableFrom(type))
                        actionPlugins[type.FullName] = type;
                    if (type.IsDefined(typeof(ColumnPluginAttribute), false))
                        register(columnFormatterPlugins, type);
                    if (type.IsDefined(typeof(FilterPluginAttribute), false))
                        register(filterPlugins, type);
                    if (type.IsDefined(typeof(TreeFolderPluginAttribute), false))
                        register(treeFolderPlugins, type);
                    // The subclass hook runs for every concrete class, attributed or not, after
                    // the built-in maps are filled.
                    loadPlugin(type);
                }
                catch (Exception e)
                {
                    // An exception from one type, including one thrown by the loadPlugin hook, is
                    // logged and the loop moves on.
                    RennefenLogger.error("Ошибка регистрации плагина " + type.FullName, e);
                }
            }
        }

        private static void register(Dictionary<string, Type> map, Type type)
        {
            // Each type is stored under both its full and short name, so callers can use either.
            // Two classes with the same short name leave the later one under that key.
            map[type.FullName] = type;
            map[type.Name] = type;
        }

        /// <summary>Разбор прочих атрибутов плагинов (наследник).</summary>
        protected virtual void loadPlugin(Type type) { }

        protected virtual void addDocPlugin(Type type)
        {
            // An instance is created only to ask for its document type, so the type needs a public
            // parameterless constructor.
            IGenericDocPlugin o = (IGenericDocPlugin)Activator.CreateInstance(type);
            addDocPlugin(type, o, o.getPluginDocType());
        }

        protected virtual void addDocPlugin(Type type, IGenericDocPlugin plugin, string dt)
        {
            // Dictionary.Add throws ArgumentException when two plugins report the same document
            // type. Inside loadAssembly that error is logged and the second plugin is dropped.
            docPlugins.Add(dt, type);
        }

        /// <summary>Тип загруженных сборок по полному имени класса.</summary>
        public Type findType(string className)
        {
            if (string.IsNullOrEmpty(className)) return null;
            Type t;
            if (allTypes.TryGetValue(className, out t)) return t;
            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and mscorlib, and returns null when nothing matches.
            return Type.GetType(className);
        }

        /// <summary>Плагин действия по имени класса; null - такого плагина нет.</summary>
        public IActionPlugin getActionPlugin(string className)
        {
            IActionPlugin p;
            // A cached instance is returned first, so a plugin keeps its state between executions.
            if (actionPluginInstances.TryGetValue(className, out p)) return p;
            Type t;
            if (!actionPlugins.TryGetValue(className, out t))
            {
                // an action asked for by name that carries no [Plugin] of its own (it inherits its base's)
                t = findType(className);
                // An unknown, abstract or non-action type gives null rather than an exception.
                if (t == null || t.IsAbstract || !typeof(IActionPlugin).IsAssignableFrom(t)) return null;
            }
            p = (IActionPlugin)Activator.CreateInstance(t);
            actionPluginInstances[className] = p;
            return p;
        }

        public object getPluginByClassName(string className)
        {
            Type t = findType(className);
            // Creates a new instance on each call; Activator throws if the type has no public
            // parameterless constructor.
            return t == null ? null : Activator.CreateInstance(t);
        }

        public IColumnPlugin getColumnFormatterPlugin(string name)
        {
            Type t;
            if (string.IsNullOrEmpty(name) || !columnFormatterPlugins.TryGetValue(name, out t)) return null;
            IColumnPlugin p = (IColumnPlugin)Activator.CreateInstance(t);
            // Each call yields a fresh formatter that has already run init.
            p.init();
            return p;
        }

        public IFilterPlugin getFolderFilterPlugin(string name)
        {
            Type t;
            if (string.IsNullOrEmpty(name) || !filterPlugins.TryGetValue(name, out t)) return null;
            // Creates a new filter instance per call; for the default filter, that is a new
            // WinForms control.
            return (IFilterPlugin)Activator.CreateInstance(t);
        }

        public DefaultTreeFolderPlugin getTreeFolderPlugin(string name)
        {
            Type t;
            if (string.IsNullOrEmpty(name) || !treeFolderPlugins.TryGetValue(name, out t)) return null;
            // The cast requires every registered tree-folder type to derive from
            // DefaultTreeFolderPlugin; otherwise it throws InvalidCastException.
            return (DefaultTreeFolderPlugin)Activator.CreateInstance(t);
        }

        /// <summary>
        /// Плагин документа по ключу "тип_код_версия", затем "тип_код", затем "тип"; null - нет.
        /// </summary>
        public IGenericDocPlugin getGenericDocPlugin(Dictionary<string, Type> plugins, string docType, string code, string version)
        {
            // For example, docType "T", code "C" and version "V" try "T_C_V", then "T_C", then
            // "T". With an empty code only "T" is tried, and a version without a code is ignored.
            List<string> keys = new List<string>();
            if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(version)) keys.Add(docType + "_" + code + "_" + version);
            if (!string.IsNullOrEmpty(code)) keys.Add(docType + "_" + code);
            keys.Add(docType);
            foreach (string k in keys)
            {
                Type t;
                // The null check covers a null docType, which TryGetValue would reject. The first
                // key found wins, and a new instance is created each time.
                if (k != null && plugins.TryGetValue(k, out t)) return (IGenericDocPlugin)Activator.CreateInstance(t);
            }
            return null;
        }

        protected virtual IGenericArmDocumentPlugin getDocPlugin(string docType, string code, string version)
        {
            // A plugin that does not implement IGenericArmDocumentPlugin comes back as null.
            return getGenericDocPlugin(docPlugins, docType, code, version) as IGenericArmDocumentPlugin;
        }

        public IGenericArmDocumentPlugin getDocPlugin(IGenericArmDocument doc)
        {
            IGenericArmDocumentPlugin p = getDocPlugin(doc.docType, doc.Code, doc.version);
            IGenericDocPlugin gp = p as IGenericDocPlugin;
            // The document is attached only when the plugin also implements IGenericDocPlugin; a
            // null result passes through unchanged.
            if (gp != null) gp.setDocument(doc);
            return p;
        }
    }
}
