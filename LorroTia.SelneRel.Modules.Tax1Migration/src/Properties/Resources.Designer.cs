namespace LorroTia.SelneRel.Modules.Tax1Migration.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.Modules.Tax1Migration.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Tax1 data could not be loaded..
        /// </summary>
        internal static string ExceptionTextCannotLoadTaxData {
            get {
                return ResourceManager.GetString("ExceptionTextCannotLoadTaxData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The canton '{0}' in the Tax1 data is not valid..
        /// </summary>
        internal static string ExceptionTextCantonInvalid {
            get {
                return ResourceManager.GetString("ExceptionTextCantonInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid structure: a collection must be a generic collection..
        /// </summary>
        internal static string ExceptionTextInvalidGenericCollection {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidGenericCollection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid structure: a collection must be initialized and implement IList..
        /// </summary>
        internal static string ExceptionTextInvalidListStructure {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidListStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The item node name must be defined for nested collections that are read automatically..
        /// </summary>
        internal static string ExceptionTextNestedNodeNotDefined {
            get {
                return ResourceManager.GetString("ExceptionTextNestedNodeNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The root element of the Tax1 data is missing..
        /// </summary>
        internal static string ExceptionTextRootElementMissing {
            get {
                return ResourceManager.GetString("ExceptionTextRootElementMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax1 files.
        /// </summary>
        internal static string FileFilterName {
            get {
                return ResourceManager.GetString("FileFilterName", resourceCulture);
            }
        }
    }
}
