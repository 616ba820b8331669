using Plugin.Settings.Abstractions;

namespace ValroNia.Modules.BRILELINControls
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class BrilelinDeviceStore
    {
        private static ISettings AppSettings
        {
            get
            {
                // Fetched on every access rather than cached, so each getter and setter uses
                // whatever CrossSettings.Current is at that moment.
                return Plugin.Settings.CrossSettings.Current;
            }
        }

        #region Permanent Settings
        // Controls the state of the App. This Value Should Not Change after Assignment
        #region Setting Constants

        private const string SettingsKey = "settings_key";
        /// <summary>
        /// Every getter returns this when its key has never been stored.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        #endregion


        /// <summary>
        /// The "appID" key is a literal; changing it reads a different stored entry, so earlier
        /// saved values are no longer found.
        /// </summary>
        public static string AppID
        {
            get
            {
                return AppSettings.GetValueOrDefault("appID", SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue("appID", value);
            }
        }
        public static string StateID
        {
            get
            {
                return AppSettings.GetValueOrDefault("stateID", SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue("stateID", value);
            }
        }
        #endregion


        public static string GeneralSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SettingsKey, value);
            }
        }
    }
}
