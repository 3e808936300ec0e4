// Настройки пользователя Courier.NET (user.config), продолжение Settings.Designer.cs: свойства, которые читает программа.
namespace Courier.NET.Properties {
    public sealed partial class Settings {

        /// <summary>
        /// Static, so every Settings instance shares this one lock and their Save calls write
        /// user.config one after another.
        /// </summary>
        private static readonly object saveLock = new object();

        /// <summary>The update and news checks save from their own threads: one write of user.config at a time.</summary>
        public override void Save() {
            // Only Save takes the lock. Property getters and setters go straight to the base
            // indexer.
            lock (saveLock) base.Save();
        }

        /// <summary>
        /// User-scoped, so the value lives in each user's own user.config. With nothing stored yet,
        /// the "True" default is converted to bool, so a fresh profile reads true until False is
        /// set and saved.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FirstRun {
            get {
                // The key must match the property name exactly, because ApplicationSettingsBase
                // registers each attributed property under its own name and reading an unknown key
                // throws. The cast unboxes the stored object.
                return ((bool)(this["FirstRun"]));
            }
            set {
                // This changes only the in-memory value. Nothing reaches user.config until Save is
                // called.
                this["FirstRun"] = value;
            }
        }

        /// <summary>
        /// Defaults to false. As with every setting here, the attribute string is converted to the
        /// property type when the value is first needed and nothing is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SimpleMode {
            get {
                return ((bool)(this["SimpleMode"]));
            }
            set {
                this["SimpleMode"] = value;
            }
        }

        /// <summary>
        /// A profile with no stored login reads the literal "sa".
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("sa")]
        public string UserDBLogin {
            get {
                return ((string)(this["UserDBLogin"]));
            }
            set {
                this["UserDBLogin"] = value;
            }
        }

        /// <summary>
        /// A string setting with an empty default. Whatever is assigned is written to user.config
        /// as given on the next Save.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DBPWD {
            get {
                return ((string)(this["DBPWD"]));
            }
            set {
                this["DBPWD"] = value;
            }
        }

        /// <summary>
        /// Defaults to false. Nothing in this class links it to DBPWD; each is stored and read on
        /// its own.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RememberPassword {
            get {
                return ((bool)(this["RememberPassword"]));
            }
            set {
                this["RememberPassword"] = value;
            }
        }

        /// <summary>
        /// Empty by default. The string is kept as given, with no check against a list of names.
        /// </summary>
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
        /// An integer with default 0. The getter unboxes it as int, so a value of any other type
        /// stored under this key would throw on read.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ToolbarBtnOrder {
            get {
                return ((int)(this["ToolbarBtnOrder"]));
            }
            set {
                this["ToolbarBtnOrder"] = value;
            }
        }

        /// <summary>
        /// A free-form string, empty by default. This class neither parses nor checks what it
        /// holds, and the same goes for FormState, SplitContainersState, RelatedDocListState and
        /// HistoryListState.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ListViewsState {
            get {
                return ((string)(this["ListViewsState"]));
            }
            set {
                this["ListViewsState"] = value;
            }
        }

        /// <summary>
        /// Empty by default and stored exactly as assigned.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FormState {
            get {
                return ((string)(this["FormState"]));
            }
            set {
                this["FormState"] = value;
            }
        }

        /// <summary>
        /// Empty by default and stored exactly as assigned.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SplitContainersState {
            get {
                return ((string)(this["SplitContainersState"]));
            }
            set {
                this["SplitContainersState"] = value;
            }
        }

        /// <summary>
        /// Empty by default and stored exactly as assigned.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RelatedDocListState {
            get {
                return ((string)(this["RelatedDocListState"]));
            }
            set {
                this["RelatedDocListState"] = value;
            }
        }

        /// <summary>
        /// Empty by default and stored exactly as assigned.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string HistoryListState {
            get {
                return ((string)(this["HistoryListState"]));
            }
            set {
                this["HistoryListState"] = value;
            }
        }

        /// <summary>
        /// Defaults to false until a value is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SmallIcons {
            get {
                return ((bool)(this["SmallIcons"]));
            }
            set {
                this["SmallIcons"] = value;
            }
        }

        /// <summary>
        /// Defaults to true, so a fresh profile reads true.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ButtonsText {
            get {
                return ((bool)(this["ButtonsText"]));
            }
            set {
                this["ButtonsText"] = value;
            }
        }

        /// <summary>
        /// Defaults to false until a value is stored.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool HideInactiveButtons {
            get {
                return ((bool)(this["HideInactiveButtons"]));
            }
            set {
                this["HideInactiveButtons"] = value;
            }
        }

        /// <summary>
        /// Empty by default. No version comparison or format check happens in this class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastVersion {
            get {
                return ((string)(this["LastVersion"]));
            }
            set {
                this["LastVersion"] = value;
            }
        }

        /// <summary>
        /// A plain string with an empty default, saved through the locked Save above like every
        /// other setting.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UpdatesETag {
            get {
                return ((string)(this["UpdatesETag"]));
            }
            set {
                this["UpdatesETag"] = value;
            }
        }

        /// <summary>
        /// Spelled "Etag", unlike UpdatesETag, and the key string must keep that exact spelling to
        /// match the property name.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NewsEtag {
            get {
                return ((string)(this["NewsEtag"]));
            }
            set {
                this["NewsEtag"] = value;
            }
        }

        /// <summary>
        /// Defaults to true, so a fresh profile starts with this flag set.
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

        /// <summary>
        /// When nothing is stored, the settings serializer converts the default string to a
        /// DateTime. The getter unboxes the result.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2000-01-01")]
        public global::System.DateTime LastDBBackupDate {
            get {
                return ((global::System.DateTime)(this["LastDBBackupDate"]));
            }
            set {
                this["LastDBBackupDate"] = value;
            }
        }

        /// <summary>
        /// A column index with default 0. This class does not check it against any column count.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExtFileDialog_sortColumn {
            get {
                return ((int)(this["ExtFileDialog_sortColumn"]));
            }
            set {
                this["ExtFileDialog_sortColumn"] = value;
            }
        }

        /// <summary>
        /// Defaults to true. It is stored separately from ExtFileDialog_sortColumn, which holds the
        /// column.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ExtFileDialog_sortAsc {
            get {
                return ((bool)(this["ExtFileDialog_sortAsc"]));
            }
            set {
                this["ExtFileDialog_sortAsc"] = value;
            }
        }

        /// <summary>
        /// Empty by default. This unsuffixed setting and each suffixed one (_RS, _PFR, _SF, _FSS,
        /// _SVERKA) pairs a recent-folders string with a date-filter index, giving six separate
        /// slots.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExtFileDialog_RecentFolders {
            get {
                return ((string)(this["ExtFileDialog_RecentFolders"]));
            }
            set {
                this["ExtFileDialog_RecentFolders"] = value;
            }
        }

        /// <summary>
        /// An int index with default 0, which goes with ExtFileDialog_RecentFolders. This class
        /// does not check its range.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExtFileDialog_filterByDate_SelectedIndex {
            get {
                return ((int)(this["ExtFileDialog_filterByDate_SelectedIndex"]));
            }
            set {
                this["ExtFileDialog_filterByDate_SelectedIndex"] = value;
            }
        }

        /// <summary>
        /// The _RS recent-folders string, empty by default, kept apart from the other slots.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExtFileDialog_RecentFolders_RS {
            get {
                return ((string)(this["ExtFileDialog_RecentFolders_RS"]));
            }
            set {
                this["ExtFileDialog_RecentFolders_RS"] = value;
            }
        }

        /// <summary>
        /// The _RS date-filter index, default 0.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExtFileDialog_filterByDate_SelectedIndex_RS {
            get {
                return ((int)(this["ExtFileDialog_filterByDate_SelectedIndex_RS"]));
            }
            set {
                this["ExtFileDialog_filterByDate_SelectedIndex_RS"] = value;
            }
        }

        /// <summary>
        /// The _PFR recent-folders string, empty by default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExtFileDialog_RecentFolders_PFR {
            get {
                return ((string)(this["ExtFileDialog_RecentFolders_PFR"]));
            }
            set {
                this["ExtFileDialog_RecentFolders_PFR"] = value;
            }
        }

        /// <summary>
        /// The _PFR date-filter index, default 0.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExtFileDialog_filterByDate_SelectedIndex_PFR {
            get {
                return ((int)(this["ExtFileDialog_filterByDate_SelectedIndex_PFR"]));
            }
            set {
                this["ExtFileDialog_filterByDate_SelectedIndex_PFR"] = value;
            }
        }

        /// <summary>
        /// The _SF recent-folders string, empty by default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExtFileDialog_RecentFolders_SF {
            get {
                return ((string)(this["ExtFileDialog_RecentFolders_SF"]));
            }
            set {
                this["ExtFileDialog_RecentFolders_SF"] = value;
            }
        }

        /// <summary>
        /// The _SF date-filter index, default 0.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExtFileDialog_filterByDate_SelectedIndex_SF {
            get {
                return ((int)(this["ExtFileDialog_filterByDate_SelectedIndex_SF"]));
            }
            set {
                this["ExtFileDialog_filterByDate_SelectedIndex_SF"] = value;
            }
        }

        /// <summary>
        /// The _FSS recent-folders string, empty by default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExtFileDialog_RecentFolders_FSS {
            get {
                return ((string)(this["ExtFileDialog_RecentFolders_FSS"]));
            }
            set {
                this["ExtFileDialog_RecentFolders_FSS"] = value;
            }
        }

        /// <summary>
        /// The _FSS date-filter index, default 0.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExtFileDialog_filterByDate_SelectedIndex_FSS {
            get {
                return ((int)(this["ExtFileDialog_filterByDate_SelectedIndex_FSS"]));
            }
            set {
                this["ExtFileDialog_filterByDate_SelectedIndex_FSS"] = value;
            }
        }

        /// <summary>
        /// The _SVERKA recent-folders string, empty by default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExtFileDialog_RecentFolders_SVERKA {
            get {
                return ((string)(this["ExtFileDialog_RecentFolders_SVERKA"]));
            }
            set {
                this["ExtFileDialog_RecentFolders_SVERKA"] = value;
            }
        }

        /// <summary>
        /// The _SVERKA date-filter index, default 0, unboxed as int like the other index settings.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int ExtFileDialog_filterByDate_SelectedIndex_SVERKA {
            get {
                return ((int)(this["ExtFileDialog_filterByDate_SelectedIndex_SVERKA"]));
            }
            set {
                this["ExtFileDialog_filterByDate_SelectedIndex_SVERKA"] = value;
            }
        }
    }
}
