/*
 * Holds a string property bag seeded from the engine singleton with the local organization's name
 * and code and the current user's login, name and position. The indexer and the get/set methods
 * share one dictionary.
 */
using System.Collections.Generic;
using Courier.NET.DB;
using MelveLin.util;

namespace Courier.NET.engine {
	public class CourierProperties {
		private CourierEngine engine;

		/// <summary>
		/// The props initializer runs before this body despite being declared below; the engine
		/// must already have its local organization and user, since both are dereferenced.
		/// </summary>
		public CourierProperties() {
			engine = CourierEngine.Instance;
			CourierAbonent localOrg = engine.LocalOrganization;
			props[ABN_NAME] = localOrg.Name;
			props[ABN_CODE] = localOrg.code;
			props[USER_LOGIN] = engine.User.login;
			props[USER_NAME] = engine.User.name;
			props[USER_POSITION] = engine.User.position;
		}

		public string this[string key] {
			get {
				return getProperty(key);
			}
			set {
				setProperty(key, value);
			}
		}

		private Dictionary<string, string> props = new Dictionary<string, string>();

		public const string ABN_NAME = "ABN_NAME";
		public const string ABN_CODE = "ABN_CODE";
		public const string USER_LOGIN = "USER_LOGIN";
		public const string USER_NAME = "USER_NAME";
		public const string USER_POSITION = "USER_POSITION";

		/// <summary>
		/// A key never set throws KeyNotFoundException; setProperty adds or overwrites.
		/// </summary>
		public string getProperty(string key) {
			return props[key];
		}

		public void setProperty(string key, string value) {
			props[key] = value;
		}
	}
}
