namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Properties {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.TaxAnalyzer.Addin.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The Microsoft Forms 2.0 components of Office (Microsoft.Vbe.Interop.Forms) are not installed. Do you want to open the help page on installing Office?.
        /// </summary>
        internal static string InteropsNotInstalledMessage {
            get {
                return ResourceManager.GetString("InteropsNotInstalledMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Office components missing.
        /// </summary>
        internal static string InteropsNotInstalledTitle {
            get {
                return ResourceManager.GetString("InteropsNotInstalledTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The language has been changed. Please restart Excel.
        /// </summary>
        internal static string LanguageChangedRestartExcel {
            get {
                return ResourceManager.GetString("LanguageChangedRestartExcel", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Do you want to save the changes of the scenario?.
        /// </summary>
        internal static string SaveChangesQuestion {
            get {
                return ResourceManager.GetString("SaveChangesQuestion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save scenario.
        /// </summary>
        internal static string SaveChangesTitle {
            get {
                return ResourceManager.GetString("SaveChangesTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The worksheet is protected. Please remove the protection first.
        /// </summary>
        internal static string WorksheetIsProtectedInsertFunctionText {
            get {
                return ResourceManager.GetString("WorksheetIsProtectedInsertFunctionText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Worksheet protected.
        /// </summary>
        internal static string WorksheetIsProtectedTitle {
            get {
                return ResourceManager.GetString("WorksheetIsProtectedTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to A worksheet of the workbook is protected. Please remove the protection before translating the template.
        /// </summary>
        internal static string WorksheetIsProtectedTranslateText {
            get {
                return ResourceManager.GetString("WorksheetIsProtectedTranslateText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This template is not licensed. The TaxAnalyzer functions return -999999 in it.
        /// </summary>
        internal static string TemplateNotLicensedText {
            get {
                return ResourceManager.GetString("TemplateNotLicensedText", resourceCulture);
            }
        }
    }
}
