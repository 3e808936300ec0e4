/*
 * Sorts plugin types into lookup maps and hands out configured plugin instances on request.
 * loadPlugin routes each type by its attribute to one of three registrars. Document plugins are
 * instantiated once to read their document type, code and version. They are filed under a key of
 * the form type_code_version in the map chosen by the interface they implement. Getters fetch a
 * plugin from the matching map through getGenericDocPlugin and fall back to a Default* plugin
 * where one exists. They then set the engine and the requested document type as alias, and the
 * document overloads also attach the document.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using MelveLin.util;
using MelveLin.engine;
using Courier.NET.VisualComponents;
using Courier.NET.DB;
using System.Windows.Forms;

namespace Courier.NET.engine {
	public class CourierPluginsManager : GenericPluginsManager {
		/// <summary>
		/// Maps hold plugin Types, not instances, keyed by document type plus optional code and
		/// version suffixes; for example type "PAY", code "01", version "2" gives "PAY_01_2", and
		/// an empty code gives "PAY_2".
		/// </summary>
		protected Dictionary<string, Type> docCreatePlugins = new Dictionary<string, Type>();
		protected Dictionary<string, Type> docImportPlugins = new Dictionary<string, Type>();
		protected Dictionary<string, Type> docCheckPlugins = new Dictionary<string, Type>();
		protected Dictionary<string, Type> docEditPlugins = new Dictionary<string, Type>();
		protected Dictionary<string, Type> docSignPlugins = new Dictionary<string, Type>();
		protected Dictionary<string, Type> docExportPlugins = new Dictionary<string, Type>();
		protected Dictionary<string, Type> docXmlFilterPlugins = new Dictionary<string, Type>();
		protected Dictionary<string, Type> docExchangePlugins = new Dictionary<string, Type>();

		/// <summary>
		/// Form maps: document forms use the same composite key, abonent forms are keyed by the
		/// abonent type the form reports.
		/// </summary>
		protected Dictionary<string, Type> docFormPlugins = new Dictionary<string, Type>();
		protected Dictionary<string, Type> abnFormPlugins = new Dictionary<string, Type>();

		/// <summary>
		/// Attributes are checked with inheritance and the first match wins, so a type bearing
		/// several is registered only once; a type with none of them is ignored.
		/// </summary>
		protected override void loadPlugin(Type type) {
			if (type.IsDefined(typeof(CourierDocPluginAttribute), true)) {
				addDocPlugin(type);
			} else if (type.IsDefined(typeof(CourierDocFormAttribute), true)) {
				addDocFormPlugin(type);
			} else if (type.IsDefined(typeof(CourierAbnFormAttribute), true)) {
				addAbnFormPlugin(type);
			}
		}

		/// <summary>
		/// An instance is created only to read AbnType; Dictionary.Add throws on a second form for
		/// the same abonent type, which aborts its registration.
		/// </summary>
		private void addAbnFormPlugin(Type type) {
			ICourierAbnBaseForm o = Activator.CreateInstance(type) as ICourierAbnBaseForm;
			string abnType = o.AbnType;
			abnFormPlugins.Add(abnType, type);
		}

		/// <summary>
		/// The key is built from the plugin's own answers, so the type needs a parameterless
		/// constructor and the instance is discarded after registration.
		/// </summary>
		protected override void addDocPlugin(Type type) {
			IGenericDocPlugin o = (IGenericDocPlugin) Activator.CreateInstance(type);
			string dt = o.getPluginDocType();
			if (!String.IsNullOrEmpty(o.getPluginCode())) {
				dt = dt + "_" + o.getPluginCode();
			}
			if (!String.IsNullOrEmpty(o.getPluginVersion())) {
				dt = dt + "_" + o.getPluginVersion();
			}
			// The plugin is registered under its own document type first, then under each alias
			// with the same code and version suffixes.
			addDocPlugin(type, o, dt);

			// A null alias list means no aliases; the primary registration above has already
			// happened.
			List<string> list = o.getPluginAliasTypes();
			if (list == null) return;
			foreach (string aliasType in list) {
				// dt is reused, so it must be reset to the bare alias before the suffixes are
				// appended again.
				dt = aliasType;
				if (!String.IsNullOrEmpty(o.getPluginCode())) {
					dt = dt + "_" + o.getPluginCode();
				}
				if (!String.IsNullOrEmpty(o.getPluginVersion())) {
					dt = dt + "_" + o.getPluginVersion();
				}
				addDocPlugin(type, o, dt);
			}
		}

		/// <summary>
		/// The is-checks run in this order and stop at the first hit, so a plugin implementing
		/// several of these interfaces lands only in the earliest matching map; one implementing
		/// none is silently skipped.
		/// </summary>
		protected override void addDocPlugin(Type type, IGenericDocPlugin plugin, string dt) {
			try {
				if (plugin is IDocumentPlugin) {
					docPlugins.Add(dt, type);
				} else if (plugin is ICreateDocPlugin) {
					docCreatePlugins.Add(dt, type);
				} else if (plugin is IImportDocPlugin) {
					docImportPlugins.Add(dt, type);
				} else if (plugin is ICheckDocPlugin) {
					docCheckPlugins.Add(dt, type);
				} else if (plugin is IEditDocPlugin) {
					docEditPlugins.Add(dt, type);
				} else if (plugin is ISignDocPlugin) {
					docSignPlugins.Add(dt, type);
				} else if (plugin is IExportDocPlugin) {
					docExportPlugins.Add(dt, type);
				} else if (plugin is IExchangeDocPlugin) {
					docExchangePlugins.Add(dt, type);
				} else if (plugin is IXMLFilterPlugin) {
					docXmlFilterPlugins.Add(dt, type);
				} else if (plugin is IColumnPlugin) {
					columnFormatterPlugins.Add(dt, type);
				}
			} catch (Exception ex) {
				// A duplicate key makes Add throw; the rethrown message names the plugin class and
				// key and keeps the original as inner exception.
				throw new Exception("Ошибка добавления плагина " + plugin.GetType().Name + " с ключом " + dt
					+ ": " + ex.Message, ex);
			}
		}

		private void addDocFormPlugin(Type type) {
			ICourierDocumentBaseForm o = Activator.CreateInstance(type) as ICourierDocumentBaseForm;
			// the base forms (the attribute is inherited) name no document type: nothing to register
			if (o == null || String.IsNullOrEmpty(o.DocType)) return;
			// The key is built exactly as getDocFormPlugin rebuilds it, so both sides must stay in
			// step.
			string docType = o.DocType;
			if (!String.IsNullOrEmpty(o.DocCode)) {
				docType = docType + "_" + o.DocCode;
			}
			if (!String.IsNullOrEmpty(o.DocVersion)) {
				docType = docType + "_" + o.DocVersion;
			}
			docFormPlugins.Add(docType, type);
		}

		/// <summary>
		/// Returns null rather than throwing when no form is registered for the key or the form
		/// cannot be created, so callers must check for null.
		/// </summary>
		public ICourierDocumentBaseForm getDocFormPlugin(string docType, string code, string version) {
			Type t;
			string plugType = docType;
			if (!String.IsNullOrEmpty(code)) {
				plugType = plugType + "_" + code;
			}
			if (!String.IsNullOrEmpty(version)) {
				plugType = plugType + "_" + version;
			}
			try {
				t = docFormPlugins[plugType];
				return Activator.CreateInstance(t) as ICourierDocumentBaseForm;
			} catch (Exception) { // нет плагина для типа документа
				return null;
			}
		}

		/// <summary>
		/// Any failure to find or create a registered form falls back to EditAbonentForm, which
		/// receives the abonent; a plugin form receives only the engine here.
		/// </summary>
		public ICourierAbnBaseForm getAbonentEditFormPlugin(CourierAbonent abn) {
			string abnCode = abn.type;
			ICourierAbnBaseForm res;
			try {
				Type t = abnFormPlugins[abnCode];
				res = (ICourierAbnBaseForm) Activator.CreateInstance(t);
			} catch (Exception) { // стандартная форма абонента
				return new EditAbonentForm {Abonent = abn, Engine = CourierEngine.Instance};
			}
			res.Engine = CourierEngine.Instance;
			return res;
		}

		/// <summary>
		/// Unlike the other getters this one does not set an alias type; an unknown type gets
		/// DefaultDocumentPlugin.
		/// </summary>
		protected override IGenericArmDocumentPlugin getDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docPlugins, docType, code, version);
			if (o == null) {
				o = new DefaultDocumentPlugin();
			}
			o.setEngine(CourierEngine.Instance);
			return o as IDocumentPlugin;
		}

		/// <summary>
		/// Falls back to DefaultCreateDocPlugin; the requested docType is passed as alias so a
		/// plugin found under an alias key is told which type was asked for.
		/// </summary>
		public ICreateDocPlugin getCreateDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docCreatePlugins, docType, code, version);
			if (o == null) {
				o = new DefaultCreateDocPlugin();
			}
			o.setEngine(CourierEngine.Instance);
			o.setPluginDocTypeToAlias(docType);
			return o as ICreateDocPlugin;
		}

		public IImportDocPlugin getImportDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docImportPlugins, docType, code, version);
			if (o == null) {
				o = new DefaultImportDocPlugin();
			}
			o.setEngine(CourierEngine.Instance);
			o.setPluginDocTypeToAlias(docType);
			return o as IImportDocPlugin;
		}

		/// <summary>
		/// The protected type-based lookup is wrapped by the public overload that also attaches a
		/// document.
		/// </summary>
		protected ICheckDocPlugin getCheckDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docCheckPlugins, docType, code, version);
			if (o == null) {
				o = new DefaultCheckDocPlugin();
			}
			o.setEngine(CourierEngine.Instance);
			o.setPluginDocTypeToAlias(docType);
			return o as ICheckDocPlugin;
		}

		public ICheckDocPlugin getCheckDocPlugin(IGenericArmDocument doc) {
			// The document supplies the lookup key; setDocument runs after engine and alias are
			// set.
			ICheckDocPlugin o = getCheckDocPlugin(doc.docType, doc.Code, doc.version);
			o.setDocument(doc);
			return o;
		}

		/// <summary>
		/// There is no default XML filter: null is returned when none is registered, and the engine
		/// is set only on a found plugin.
		/// </summary>
		public IXMLFilterPlugin getXmlFilterDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docXmlFilterPlugins, docType, code, version);
			if (o == null) {
				return null;
			}
			o.setEngine(CourierEngine.Instance);
			o.setPluginDocTypeToAlias(docType);
			return o as IXMLFilterPlugin;
		}

		public IXMLFilterPlugin getXmlFilterDocPlugin(IGenericArmDocument doc) {
			IXMLFilterPlugin o = getXmlFilterDocPlugin(doc.docType, doc.Code, doc.version);
			// Null is passed through without attaching the document.
			if (o != null) {
				o.setDocument(doc);
			}
			return o;
		}

		/// <summary>
		/// Falls back to DefaultEditDocPlugin, then sets engine and alias like the other getters.
		/// </summary>
		public IEditDocPlugin getEditDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docEditPlugins, docType, code, version);
			if (o == null) {
				o = new DefaultEditDocPlugin();
			}
			o.setEngine(CourierEngine.Instance);
			o.setPluginDocTypeToAlias(docType);
			return o as IEditDocPlugin;
		}

		public IEditDocPlugin getEditDocPlugin(IGenericArmDocument doc) {
			IEditDocPlugin o = getEditDocPlugin(doc.docType, doc.Code, doc.version);
			o.setDocument(doc);
			return o;
		}

		/// <summary>
		/// Falls back to DefaultSignDocPlugin; the public overload below adds the document.
		/// </summary>
		protected ISignDocPlugin getSignDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docSignPlugins, docType, code, version);
			if (o == null) {
				o = new DefaultSignDocPlugin();
			}
			o.setEngine(CourierEngine.Instance);
			o.setPluginDocTypeToAlias(docType);
			return o as ISignDocPlugin;
		}

		public ISignDocPlugin getSignDocPlugin(IGenericArmDocument doc) {
			ISignDocPlugin o = getSignDocPlugin(doc.docType, doc.Code, doc.version);
			o.setDocument(doc);
			return o;
		}

		protected IExportDocPlugin getExportDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docExportPlugins, docType, code, version);
			if (o == null) {
				o = new DefaultExportDocPlugin();
			}
			o.setEngine(CourierEngine.Instance);
			o.setPluginDocTypeToAlias(docType);
			return o as IExportDocPlugin;
		}

		/// <summary>
		/// setDocument is called through IGenericDocPlugin on the export plugin returned by the
		/// protected lookup.
		/// </summary>
		public IExportDocPlugin getExportDocPlugin(IGenericArmDocument doc) {
			IExportDocPlugin o = getExportDocPlugin(doc.docType, doc.Code, doc.version);
			(o as IGenericDocPlugin).setDocument(doc);
			return o;
		}

		/// <summary>
		/// Falls back to DefaultExchangeDocPlugin; the document overload below attaches the
		/// document.
		/// </summary>
		protected IExchangeDocPlugin getExchangeDocPlugin(string docType, string code, string version) {
			IGenericDocPlugin o = getGenericDocPlugin(docExchangePlugins, docType, code, version);
			if (o == null) {
				o = new DefaultExchangeDocPlugin();
			}
			o.setEngine(CourierEngine.Instance);
			o.setPluginDocTypeToAlias(docType);
			return o as IExchangeDocPlugin;
		}

		public IExchangeDocPlugin getExchangeDocPlugin(IGenericArmDocument doc) {
			IExchangeDocPlugin o = getExchangeDocPlugin(doc.docType, doc.Code, doc.version);
			o.setDocument(doc);
			return o;
		}
	}
}
