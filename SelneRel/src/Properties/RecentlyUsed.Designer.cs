namespace LorroTia.SelneRel.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed partial class RecentlyUsed : global::System.Configuration.ApplicationSettingsBase {
        
        private static RecentlyUsed defaultInstance = ((RecentlyUsed)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new RecentlyUsed())));
        
        public static RecentlyUsed Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection LastRecentlyUsedList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["LastRecentlyUsedList"]));
            }
            set {
                this["LastRecentlyUsedList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired {
            get {
                return ((bool)(this["UpgradeRequired"]));
            }
            set {
                this["UpgradeRequired"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public global::System.Collections.Specialized.StringCollection LastRecentlyUsedPinnedList {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["LastRecentlyUsedPinnedList"]));
            }
            set {
                this["LastRecentlyUsedPinnedList"] = value;
            }
        }
    }
}
