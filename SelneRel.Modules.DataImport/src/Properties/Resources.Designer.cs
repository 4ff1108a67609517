namespace LorroTia.SelneRel.Modules.DataImport.Properties {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.Modules.DataImport.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to Canton of taxation of the scanned tax return.
        /// </summary>
        internal static string CantonQuestionTitle {
            get {
                return ResourceManager.GetString("CantonQuestionTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Children and family allowances paid out directly.
        /// </summary>
        internal static string CorrectionDirectlyPaidOutChildrenAndFamilyAllowance {
            get {
                return ResourceManager.GetString("CorrectionDirectlyPaidOutChildrenAndFamilyAllowance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compensation for loss of earnings, leading person.
        /// </summary>
        internal static string CorrectionLossOfAcquisitionCompensationLeading {
            get {
                return ResourceManager.GetString("CorrectionLossOfAcquisitionCompensationLeading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compensation for loss of earnings, second person.
        /// </summary>
        internal static string CorrectionLossOfAcquisitionCompensationSecond {
            get {
                return ResourceManager.GetString("CorrectionLossOfAcquisitionCompensationSecond", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lump-sum payment for recurring payments ({0} years).
        /// </summary>
        internal static string CorrectionLumpSumPaymentForRecurringPayments {
            get {
                return ResourceManager.GetString("CorrectionLumpSumPaymentForRecurringPayments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unemployment daily allowance, leading person.
        /// </summary>
        internal static string CorrectionUnemploymentDailyAllowanceLeading {
            get {
                return ResourceManager.GetString("CorrectionUnemploymentDailyAllowanceLeading", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unemployment daily allowance, second person.
        /// </summary>
        internal static string CorrectionUnemploymentDailyAllowanceSecond {
            get {
                return ResourceManager.GetString("CorrectionUnemploymentDailyAllowanceSecond", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The location could not be resolved (canton &apos;{0}&apos;, zip &apos;{1}&apos;, city &apos;{2}&apos;, municipality &apos;{3}&apos;)..
        /// </summary>
        internal static string ErrorMessageCannotResolveLocation {
            get {
                return ResourceManager.GetString("ErrorMessageCannotResolveLocation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The city &apos;{0}&apos; is not valid..
        /// </summary>
        internal static string ErrorMessageCityInvalid {
            get {
                return ResourceManager.GetString("ErrorMessageCityInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The domicile has no details..
        /// </summary>
        internal static string ErrorMessageEmptyDomicileDetails {
            get {
                return ResourceManager.GetString("ErrorMessageEmptyDomicileDetails", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The main tax domicile cannot be in a foreign country..
        /// </summary>
        internal static string ErrorMessageForeignCountryInMainDomicile {
            get {
                return ResourceManager.GetString("ErrorMessageForeignCountryInMainDomicile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The municipality &apos;{0}&apos; is not valid..
        /// </summary>
        internal static string ErrorMessageMunicipalityInvalid {
            get {
                return ResourceManager.GetString("ErrorMessageMunicipalityInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The zip code &apos;{0}&apos; is not valid..
        /// </summary>
        internal static string ErrorMessageZipInvalid {
            get {
                return ResourceManager.GetString("ErrorMessageZipInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The business cannot be moved..
        /// </summary>
        internal static string ExceptionTextCannotMoveBusiness {
            get {
                return ResourceManager.GetString("ExceptionTextCannotMoveBusiness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The correction cannot be moved..
        /// </summary>
        internal static string ExceptionTextCannotMoveCorrection {
            get {
                return ResourceManager.GetString("ExceptionTextCannotMoveCorrection", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The real estate cannot be moved..
        /// </summary>
        internal static string ExceptionTextCannotMoveRealestate {
            get {
                return ResourceManager.GetString("ExceptionTextCannotMoveRealestate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Import from external software manufacturer.
        /// </summary>
        internal static string FilterName {
            get {
                return ResourceManager.GetString("FilterName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Foreign country.
        /// </summary>
        internal static string Foreigncountry {
            get {
                return ResourceManager.GetString("Foreigncountry", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data structure.
        /// </summary>
        internal static string ImportWizardPageDataStructure {
            get {
                return ResourceManager.GetString("ImportWizardPageDataStructure", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Errors.
        /// </summary>
        internal static string ImportWizardPageError {
            get {
                return ResourceManager.GetString("ImportWizardPageError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        internal static string ImportWizardPageInfo {
            get {
                return ResourceManager.GetString("ImportWizardPageInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Main tax domicile {0}.
        /// </summary>
        internal static string IncomeMainDomicileDescription {
            get {
                return ResourceManager.GetString("IncomeMainDomicileDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Has the business &apos;{0}&apos;.
        /// </summary>
        internal static string InfoHasBusiness {
            get {
                return ResourceManager.GetString("InfoHasBusiness", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Has the real estate &apos;{0}&apos;.
        /// </summary>
        internal static string InfoHasRealestate {
            get {
                return ResourceManager.GetString("InfoHasRealestate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is the main tax domicile.
        /// </summary>
        internal static string InfoIsMainTaxDomicile {
            get {
                return ResourceManager.GetString("InfoIsMainTaxDomicile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The migration step &apos;{0}&apos; has no version attribute..
        /// </summary>
        internal static string MigrationNoVersionAttribute {
            get {
                return ResourceManager.GetString("MigrationNoVersionAttribute", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Imports and exports dossiers of external software manufacturers.
        /// </summary>
        internal static string ModuleDescription {
            get {
                return ResourceManager.GetString("ModuleDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Data import.
        /// </summary>
        internal static string ModuleTitle {
            get {
                return ResourceManager.GetString("ModuleTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Move to &apos;{0}&apos;.
        /// </summary>
        internal static string MoveUpDownDescription {
            get {
                return ResourceManager.GetString("MoveUpDownDescription", resourceCulture);
            }
        }
    }
}
