// Настройки пользователя библиотеки CourierNETLib (user.config); при первом запуске новой версии
// Program переносит в них значения из настроек прошлой версии.
namespace CourierNETLib.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        /// <summary>
        /// One shared instance for the process; Synchronized wraps it so that reads and writes from
        /// several threads take a lock.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// User-scoped settings live in the per-user user.config and may be changed at run time; a
        /// new value persists only after Save is called on Default. FirstRun reads True until it is
        /// set otherwise.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FirstRun {
            get {
                // Unboxes the stored object; when the setting is first read, the
                // DefaultSettingValue text is converted to the property type.
                return ((bool)(this["FirstRun"]));
            }
            set {
                // Assigning stores the value in memory; it reaches user.config only when saved.
                this["FirstRun"] = value;
            }
        }

        /// <summary>
        /// Starts at 0 when the user has no stored value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int lastAbnId {
            get {
                return ((int)(this["lastAbnId"]));
            }
            set {
                this["lastAbnId"] = value;
            }
        }

        /// <summary>
        /// Empty by default, like WebProxyPwd and Theme below.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WebProxyLogin {
            get {
                return ((string)(this["WebProxyLogin"]));
            }
            set {
                this["WebProxyLogin"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WebProxyPwd {
            get {
                return ((string)(this["WebProxyPwd"]));
            }
            set {
                this["WebProxyPwd"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Theme {
            get {
                return ((string)(this["Theme"]));
            }
            set {
                this["Theme"] = value;
            }
        }

        /// <summary>
        /// Reads True when the user has no stored value.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LastNewsViewed {
            get {
                return ((bool)(this["LastNewsViewed"]));
            }
            set {
                this["LastNewsViewed"] = value;
            }
        }
    }
}
