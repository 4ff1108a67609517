namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties {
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
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1}).
        /// </summary>
        internal static string DomicileShortNameText {
            get {
                return ResourceManager.GetString("DomicileShortNameText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enterprise.
        /// </summary>
        internal static string EditModeEnterpriseTitle {
            get {
                return ResourceManager.GetString("EditModeEnterpriseTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ranking list.
        /// </summary>
        internal static string EditViewTitleRanking {
            get {
                return ResourceManager.GetString("EditViewTitleRanking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit and capital.
        /// </summary>
        internal static string MenuButtonCaption {
            get {
                return ResourceManager.GetString("MenuButtonCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit and capital tax of legal bodies.
        /// </summary>
        internal static string ModuleDescription {
            get {
                return ResourceManager.GetString("ModuleDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit and capital tax.
        /// </summary>
        internal static string ModuleTitle {
            get {
                return ResourceManager.GetString("ModuleTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A domicile was added..
        /// </summary>
        internal static string NotificationTextDomicileAdded {
            get {
                return ResourceManager.GetString("NotificationTextDomicileAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A variant was added..
        /// </summary>
        internal static string NotificationTextVariantAdded {
            get {
                return ResourceManager.GetString("NotificationTextVariantAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The variant was cleared..
        /// </summary>
        internal static string NotificationTextVariantCleared {
            get {
                return ResourceManager.GetString("NotificationTextVariantCleared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There is no progression for profit and capital tax..
        /// </summary>
        internal static string ProgressionDisabledToolTipText {
            get {
                return ResourceManager.GetString("ProgressionDisabledToolTipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capital tax canton.
        /// </summary>
        internal static string RankingColumnCapitalCantonTax {
            get {
                return ResourceManager.GetString("RankingColumnCapitalCantonTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capital tax municipality.
        /// </summary>
        internal static string RankingColumnCapitalMunicipalityTax {
            get {
                return ResourceManager.GetString("RankingColumnCapitalMunicipalityTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capital tax parish.
        /// </summary>
        internal static string RankingColumnCapitalParishTax {
            get {
                return ResourceManager.GetString("RankingColumnCapitalParishTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capital tax total.
        /// </summary>
        internal static string RankingColumnCapitalTotalTaxes {
            get {
                return ResourceManager.GetString("RankingColumnCapitalTotalTaxes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit tax canton and municipality.
        /// </summary>
        internal static string RankingColumnProfitCantonMunicipalityTotalTax {
            get {
                return ResourceManager.GetString("RankingColumnProfitCantonMunicipalityTotalTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit tax canton.
        /// </summary>
        internal static string RankingColumnProfitCantonTax {
            get {
                return ResourceManager.GetString("RankingColumnProfitCantonTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit tax federal.
        /// </summary>
        internal static string RankingColumnProfitFederalTax {
            get {
                return ResourceManager.GetString("RankingColumnProfitFederalTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit tax municipality.
        /// </summary>
        internal static string RankingColumnProfitMunicipalityTax {
            get {
                return ResourceManager.GetString("RankingColumnProfitMunicipalityTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit tax parish.
        /// </summary>
        internal static string RankingColumnProfitParishTax {
            get {
                return ResourceManager.GetString("RankingColumnProfitParishTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit before taxes (canton).
        /// </summary>
        internal static string RankingHeaderExportBeforeTaxCantonDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportBeforeTaxCantonDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Capital before taxes.
        /// </summary>
        internal static string RankingHeaderExportBeforeTaxCapitalDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportBeforeTaxCapitalDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit before taxes (federal).
        /// </summary>
        internal static string RankingHeaderExportBeforeTaxFederalDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportBeforeTaxFederalDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Participation rate (canton).
        /// </summary>
        internal static string RankingHeaderExportCantonRateDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportCantonRateDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Participation rate (capital).
        /// </summary>
        internal static string RankingHeaderExportCapitalRateDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportCapitalRateDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Participation rate (federal).
        /// </summary>
        internal static string RankingHeaderExportFederalRateDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportFederalRateDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legal form.
        /// </summary>
        internal static string RankingHeaderExportLegalForm {
            get {
                return ResourceManager.GetString("RankingHeaderExportLegalForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Net participation (capital).
        /// </summary>
        internal static string RankingHeaderExportNetParticiaptionCapitalDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportNetParticiaptionCapitalDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Net participation (canton).
        /// </summary>
        internal static string RankingHeaderExportNetParticipationCantonDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportNetParticipationCantonDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Net participation (federal).
        /// </summary>
        internal static string RankingHeaderExportNetParticipationFederalDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportNetParticipationFederalDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax year.
        /// </summary>
        internal static string RankingHeaderExportTaxYear {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Taxable capital.
        /// </summary>
        internal static string RankingHeaderExportTaxableCapitalDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxableCapitalDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Taxable profit (canton).
        /// </summary>
        internal static string RankingHeaderExportTaxableProfitCantonDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxableProfitCantonDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Taxable profit (federal).
        /// </summary>
        internal static string RankingHeaderExportTaxableProfitFederalDesc {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxableProfitFederalDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1}).
        /// </summary>
        internal static string RankingMapToolTipDescription {
            get {
                return ResourceManager.GetString("RankingMapToolTipDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Difference to {0} ({1}).
        /// </summary>
        internal static string RankingMapToolTipDifference {
            get {
                return ResourceManager.GetString("RankingMapToolTipDifference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profit and capital tax by municipality.
        /// </summary>
        internal static string RankingPlotTitle {
            get {
                return ResourceManager.GetString("RankingPlotTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variant {0}.
        /// </summary>
        internal static string ViewVariantDescriptionText {
            get {
                return ResourceManager.GetString("ViewVariantDescriptionText", resourceCulture);
            }
        }
    }
}
