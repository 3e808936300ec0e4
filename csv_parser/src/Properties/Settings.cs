using System.Configuration;

namespace csv_parser.Properties
{
    /// <summary>
    /// User settings of the converter: inn holds INN, KPP and the two tax-office codes joined by '☺'.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string inn
        {
            get { return (string)this["inn"]; }
            set { this["inn"] = value; }
        }
    }
}
