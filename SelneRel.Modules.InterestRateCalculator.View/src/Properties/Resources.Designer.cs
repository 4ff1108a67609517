namespace LorroTia.SelneRel.Modules.InterestRateCalculator.View.Properties {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.Modules.InterestRateCalculator.View.Properties." +
                            "Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string DurationEnumMonth {
            get {
                return ResourceManager.GetString("DurationEnumMonth", resourceCulture);
            }
        }

        internal static string DurationEnumQuarter {
            get {
                return ResourceManager.GetString("DurationEnumQuarter", resourceCulture);
            }
        }

        internal static string DurationEnumYear {
            get {
                return ResourceManager.GetString("DurationEnumYear", resourceCulture);
            }
        }

        internal static string DurationMonths {
            get {
                return ResourceManager.GetString("DurationMonths", resourceCulture);
            }
        }

        internal static string DurationQuarters {
            get {
                return ResourceManager.GetString("DurationQuarters", resourceCulture);
            }
        }

        internal static string DurationYears {
            get {
                return ResourceManager.GetString("DurationYears", resourceCulture);
            }
        }

        internal static string ExceptionTextCalculationFailed {
            get {
                return ResourceManager.GetString("ExceptionTextCalculationFailed", resourceCulture);
            }
        }

        internal static string ExceptionTextEnumNotLocalized {
            get {
                return ResourceManager.GetString("ExceptionTextEnumNotLocalized", resourceCulture);
            }
        }

        internal static string ExceptionTextEnumUndefined {
            get {
                return ResourceManager.GetString("ExceptionTextEnumUndefined", resourceCulture);
            }
        }

        internal static string ExceptionTextProcessingPersistenceObjectFailed {
            get {
                return ResourceManager.GetString("ExceptionTextProcessingPersistenceObjectFailed", resourceCulture);
            }
        }

        internal static string MenuButtonCaption {
            get {
                return ResourceManager.GetString("MenuButtonCaption", resourceCulture);
            }
        }

        internal static string MenuGroupPageCaption {
            get {
                return ResourceManager.GetString("MenuGroupPageCaption", resourceCulture);
            }
        }

        internal static string MenuPageGroupCaption {
            get {
                return ResourceManager.GetString("MenuPageGroupCaption", resourceCulture);
            }
        }

        internal static string ModuleDescription {
            get {
                return ResourceManager.GetString("ModuleDescription", resourceCulture);
            }
        }

        internal static string ModuleTitle {
            get {
                return ResourceManager.GetString("ModuleTitle", resourceCulture);
            }
        }

        internal static string PaymentMethodEnumInAdvance {
            get {
                return ResourceManager.GetString("PaymentMethodEnumInAdvance", resourceCulture);
            }
        }

        internal static string PaymentMethodEnumInArrear {
            get {
                return ResourceManager.GetString("PaymentMethodEnumInArrear", resourceCulture);
            }
        }

        internal static string PeriodicPaymentEnumDaily {
            get {
                return ResourceManager.GetString("PeriodicPaymentEnumDaily", resourceCulture);
            }
        }

        internal static string PeriodicPaymentEnumMonthly {
            get {
                return ResourceManager.GetString("PeriodicPaymentEnumMonthly", resourceCulture);
            }
        }

        internal static string PeriodicPaymentEnumQuarterly {
            get {
                return ResourceManager.GetString("PeriodicPaymentEnumQuarterly", resourceCulture);
            }
        }

        internal static string PeriodicPaymentEnumSemiyearly {
            get {
                return ResourceManager.GetString("PeriodicPaymentEnumSemiyearly", resourceCulture);
            }
        }

        internal static string PeriodicPaymentEnumYearly {
            get {
                return ResourceManager.GetString("PeriodicPaymentEnumYearly", resourceCulture);
            }
        }

        internal static string ValidationDurationMustBeGreaterZero {
            get {
                return ResourceManager.GetString("ValidationDurationMustBeGreaterZero", resourceCulture);
            }
        }

        internal static string ValidationInterestRateMustBeGreaterMinus100 {
            get {
                return ResourceManager.GetString("ValidationInterestRateMustBeGreaterMinus100", resourceCulture);
            }
        }

        internal static string ValidationInterestRatePeriodicPaymentCannotBeZero {
            get {
                return ResourceManager.GetString("ValidationInterestRatePeriodicPaymentCannotBeZero", resourceCulture);
            }
        }
    }
}
