namespace LorroTia.SelneRel.Modules.DataExchange.Properties
{
    /// <summary>
    /// The user's default values for new calculations (blank: the shared customer setting counts),
    /// and whether the settings of an earlier version are still to be taken over.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultCanton
        {
            get => (string)this["DefaultCanton"];
            set => this["DefaultCanton"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultDenomination
        {
            get => (string)this["DefaultDenomination"];
            set => this["DefaultDenomination"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultMunicipality
        {
            get => (string)this["DefaultMunicipality"];
            set => this["DefaultMunicipality"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultParish
        {
            get => (string)this["DefaultParish"];
            set => this["DefaultParish"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DefaultYear
        {
            get => (string)this["DefaultYear"];
            set => this["DefaultYear"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired
        {
            get => (bool)this["UpgradeRequired"];
            set => this["UpgradeRequired"] = value;
        }
    }
}
