namespace LorroTia.SelneRel.Config.Properties {

    /// <summary>The settings of the configuration library: personal and company data, third-pillar options and web API access.</summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizeDescription {
            get {
                return ((string)(this["PersonalizeDescription"]));
            }
            set {
                this["PersonalizeDescription"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizeFax {
            get {
                return ((string)(this["PersonalizeFax"]));
            }
            set {
                this["PersonalizeFax"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizeFirstname {
            get {
                return ((string)(this["PersonalizeFirstname"]));
            }
            set {
                this["PersonalizeFirstname"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizeInitials {
            get {
                return ((string)(this["PersonalizeInitials"]));
            }
            set {
                this["PersonalizeInitials"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizeMobile {
            get {
                return ((string)(this["PersonalizeMobile"]));
            }
            set {
                this["PersonalizeMobile"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizeName {
            get {
                return ((string)(this["PersonalizeName"]));
            }
            set {
                this["PersonalizeName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizePhone {
            get {
                return ((string)(this["PersonalizePhone"]));
            }
            set {
                this["PersonalizePhone"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizeSalutation {
            get {
                return ((string)(this["PersonalizeSalutation"]));
            }
            set {
                this["PersonalizeSalutation"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalizeTitle {
            get {
                return ((string)(this["PersonalizeTitle"]));
            }
            set {
                this["PersonalizeTitle"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Company {
            get {
                return ((string)(this["Company"]));
            }
            set {
                this["Company"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompanyAddress {
            get {
                return ((string)(this["CompanyAddress"]));
            }
            set {
                this["CompanyAddress"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompanyCity {
            get {
                return ((string)(this["CompanyCity"]));
            }
            set {
                this["CompanyCity"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompanyCountry {
            get {
                return ((string)(this["CompanyCountry"]));
            }
            set {
                this["CompanyCountry"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompanyEmail {
            get {
                return ((string)(this["CompanyEmail"]));
            }
            set {
                this["CompanyEmail"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompanyFax {
            get {
                return ((string)(this["CompanyFax"]));
            }
            set {
                this["CompanyFax"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompanyHomepage {
            get {
                return ((string)(this["CompanyHomepage"]));
            }
            set {
                this["CompanyHomepage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompanyPhone {
            get {
                return ((string)(this["CompanyPhone"]));
            }
            set {
                this["CompanyPhone"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompanyZip {
            get {
                return ((string)(this["CompanyZip"]));
            }
            set {
                this["CompanyZip"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProductsOptions {
            get {
                return ((string)(this["ProductsOptions"]));
            }
            set {
                this["ProductsOptions"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired {
            get {
                return ((bool)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SelneRel")]
        public string CommonApplicationDataPath {
            get {
                return ((string)(this["CommonApplicationDataPath"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TaxApiBaseUrl {
            get {
                return ((string)(this["TaxApiBaseUrl"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TaxApiUsername {
            get {
                return ((string)(this["TaxApiUsername"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TaxApiPassword {
            get {
                return ((string)(this["TaxApiPassword"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5086/")]
        public string KnowledgeApiBaseUrl {
            get {
                return ((string)(this["KnowledgeApiBaseUrl"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string KnowledgeApiUsername {
            get {
                return ((string)(this["KnowledgeApiUsername"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string KnowledgeApiPassword {
            get {
                return ((string)(this["KnowledgeApiPassword"]));
            }
        }
    }
}
