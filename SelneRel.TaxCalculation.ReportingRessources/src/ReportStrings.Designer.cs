namespace SelneRel.TaxCalculation.ReportingRessources.Properties {
    using System;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen vorzunehmen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ReportStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ReportStrings() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SelneRel.TaxCalculation.ReportingRessources.Properties.ReportStrings", typeof(ReportStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string IARepartitioinBusinessTotal {
            get {
                return ResourceManager.GetString("IARepartitioinBusinessTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung aus der Sicht des Hauptdomizils ähnelt.
        /// </summary>
        public static string IARepartitionAllocationFromThePerspectiveOfTheMainDomicile {
            get {
                return ResourceManager.GetString("IARepartitionAllocationFromThePerspectiveOfTheMainDomicile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung Kauf ähnelt.
        /// </summary>
        public static string IARepartitionAllocationPurchase {
            get {
                return ResourceManager.GetString("IARepartitionAllocationPurchase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung Kauf (ohne Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionAllocationPurchaseWithoutRepartition {
            get {
                return ResourceManager.GetString("IARepartitionAllocationPurchaseWithoutRepartition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung Verkauf ähnelt.
        /// </summary>
        public static string IARepartitionAllocationSale {
            get {
                return ResourceManager.GetString("IARepartitionAllocationSale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung Verkauf (ohne Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionAllocationSaleWithoutRepartition {
            get {
                return ResourceManager.GetString("IARepartitionAllocationSaleWithoutRepartition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensanpassung ähnelt.
        /// </summary>
        public static string IARepartitionAssetAdjustment {
            get {
                return ResourceManager.GetString("IARepartitionAssetAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögen Vermögen per Stichtag ähnelt.
        /// </summary>
        public static string IARepartitionAssetsAssetsEndOfYear {
            get {
                return ResourceManager.GetString("IARepartitionAssetsAssetsEndOfYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögen (ohne Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionAssetsAssetsWithoutRepartitionTotal {
            get {
                return ResourceManager.GetString("IARepartitionAssetsAssetsWithoutRepartitionTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unternehmensnummer ähnelt.
        /// </summary>
        public static string IARepartitionAssetsBusinessCount {
            get {
                return ResourceManager.GetString("IARepartitionAssetsBusinessCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unternehmen ähnelt.
        /// </summary>
        public static string IARepartitionAssetsBusinesses {
            get {
                return ResourceManager.GetString("IARepartitionAssetsBusinesses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quote (Intercantonale Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionAssetsQuotaInterCantonal {
            get {
                return ResourceManager.GetString("IARepartitionAssetsQuotaInterCantonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quote (Intracantonale Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionAssetsQuotaIntraCantonal {
            get {
                return ResourceManager.GetString("IARepartitionAssetsQuotaIntraCantonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Immobilien-Nummer ähnelt.
        /// </summary>
        public static string IARepartitionAssetsRealestateCount {
            get {
                return ResourceManager.GetString("IARepartitionAssetsRealestateCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verhältnis der Vermögensaufteilung ähnelt.
        /// </summary>
        public static string IARepartitionAssetsRepartitionFactor {
            get {
                return ResourceManager.GetString("IARepartitionAssetsRepartitionFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string IARepartitionAssetsTotal {
            get {
                return ResourceManager.GetString("IARepartitionAssetsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total (ohne Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionAssetsTotalWithoutRepartitionValue {
            get {
                return ResourceManager.GetString("IARepartitionAssetsTotalWithoutRepartitionValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung beginnen ähnelt.
        /// </summary>
        public static string IARepartitionBusinessAllocationCommencement {
            get {
                return ResourceManager.GetString("IARepartitionBusinessAllocationCommencement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aktiven ähnelt.
        /// </summary>
        public static string IARepartitionBusinessAssets {
            get {
                return ResourceManager.GetString("IARepartitionBusinessAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung Geschäftsschluss ähnelt.
        /// </summary>
        public static string IARepartitionBusinessBusinessAllocationClosure {
            get {
                return ResourceManager.GetString("IARepartitionBusinessBusinessAllocationClosure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Laufnummer ähnelt.
        /// </summary>
        public static string IARepartitionBusinessBusinessIndex {
            get {
                return ResourceManager.GetString("IARepartitionBusinessBusinessIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beschreibung ähnelt.
        /// </summary>
        public static string IARepartitionBusinessDescription {
            get {
                return ResourceManager.GetString("IARepartitionBusinessDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Enddatum ähnelt.
        /// </summary>
        public static string IARepartitionBusinessEndDate {
            get {
                return ResourceManager.GetString("IARepartitionBusinessEndDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Liquidationssaldo ähnelt.
        /// </summary>
        public static string IARepartitionBusinessLiquidationBalance {
            get {
                return ResourceManager.GetString("IARepartitionBusinessLiquidationBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eröffnungssaldo ähnelt.
        /// </summary>
        public static string IARepartitionBusinessOpeningBalance {
            get {
                return ResourceManager.GetString("IARepartitionBusinessOpeningBalance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anfangsdatum ähnelt.
        /// </summary>
        public static string IARepartitionBusinessStartDate {
            get {
                return ResourceManager.GetString("IARepartitionBusinessStartDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string IARepartitionBusinessTotal {
            get {
                return ResourceManager.GetString("IARepartitionBusinessTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kanton/Land Beschreibung ähnelt.
        /// </summary>
        public static string IARepartitionCantonCountryDescription {
            get {
                return ResourceManager.GetString("IARepartitionCantonCountryDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Korrektur Sozialabzüge ähnelt.
        /// </summary>
        public static string IARepartitionCorrectionSocialDeduction {
            get {
                return ResourceManager.GetString("IARepartitionCorrectionSocialDeduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schulden ähnelt.
        /// </summary>
        public static string IARepartitionDebts {
            get {
                return ResourceManager.GetString("IARepartitionDebts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schulden für Domizil ähnelt.
        /// </summary>
        public static string IARepartitionDebtsForDomicile {
            get {
                return ResourceManager.GetString("IARepartitionDebtsForDomicile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schulden Total ähnelt.
        /// </summary>
        public static string IARepartitionDebtsTotal {
            get {
                return ResourceManager.GetString("IARepartitionDebtsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Domizildaten des Kantons ähnelt.
        /// </summary>
        public static string IARepartitionDomicileDataCanton {
            get {
                return ResourceManager.GetString("IARepartitionDomicileDataCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Domizildaten des Landes ähnelt.
        /// </summary>
        public static string IARepartitionDomicileDataCountry {
            get {
                return ResourceManager.GetString("IARepartitionDomicileDataCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Domizildaten Domizil ähnelt.
        /// </summary>
        public static string IARepartitionDomicileDataDomicile {
            get {
                return ResourceManager.GetString("IARepartitionDomicileDataDomicile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Domizildaten der Gemeinde ähnelt.
        /// </summary>
        public static string IARepartitionDomicileDataMunicipality {
            get {
                return ResourceManager.GetString("IARepartitionDomicileDataMunicipality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verlustverrechnung aus Auslandverlust ähnelt.
        /// </summary>
        public static string IARepartitionDomicileDataRecoveryOfLossesIncurredAbroad {
            get {
                return ResourceManager.GetString("IARepartitionDomicileDataRecoveryOfLossesIncurredAbroad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grundlagen ähnelt.
        /// </summary>
        public static string IARepartitionFundametals {
            get {
                return ResourceManager.GetString("IARepartitionFundametals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerjahr ähnelt.
        /// </summary>
        public static string IARepartitionFundametalsFiscalYear {
            get {
                return ResourceManager.GetString("IARepartitionFundametalsFiscalYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesellschaft ähnelt.
        /// </summary>
        public static string IARepartitionFundametalsPartnership {
            get {
                return ResourceManager.GetString("IARepartitionFundametalsPartnership", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Version ähnelt.
        /// </summary>
        public static string IARepartitionFundametalsVersion {
            get {
                return ResourceManager.GetString("IARepartitionFundametalsVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nebeneinkommen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeAdditionalIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomeAdditionalIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anpassung Kapitalrente ähnelt.
        /// </summary>
        public static string IARepartitionIncomeAdjustmentEquityCapitalInterest {
            get {
                return ResourceManager.GetString("IARepartitionIncomeAdjustmentEquityCapitalInterest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alimentenzahlungen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeAlimoniesPayments {
            get {
                return ResourceManager.GetString("IARepartitionIncomeAlimoniesPayments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alimente ähnelt.
        /// </summary>
        public static string IARepartitionIncomeAlimony {
            get {
                return ResourceManager.GetString("IARepartitionIncomeAlimony", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensverwaltungskosten ähnelt.
        /// </summary>
        public static string IARepartitionIncomeAssetManagementCosts {
            get {
                return ResourceManager.GetString("IARepartitionIncomeAssetManagementCosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quote Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeAssetsQuota {
            get {
                return ResourceManager.GetString("IARepartitionIncomeAssetsQuota", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögen mit positivem Ertrag ähnelt.
        /// </summary>
        public static string IARepartitionIncomeAssetsWithPositiveYield {
            get {
                return ResourceManager.GetString("IARepartitionIncomeAssetsWithPositiveYield", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unterstützungszahlungen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeAssistancePayments {
            get {
                return ResourceManager.GetString("IARepartitionIncomeAssistancePayments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kinderabzüge ähnelt.
        /// </summary>
        public static string IARepartitionIncomeChildrenDeduction {
            get {
                return ResourceManager.GetString("IARepartitionIncomeChildrenDeduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Korrekturfelder ausländische Kapitalrentenbesteuerung ähnelt.
        /// </summary>
        public static string IARepartitionIncomeCorrectionForeignCountry {
            get {
                return ResourceManager.GetString("IARepartitionIncomeCorrectionForeignCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schuldzinsenüberschuss nach Aufteilung ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDebtInterestsSurplusAfterRepartition {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDebtInterestsSurplusAfterRepartition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schuldzinsenüberschuss vor Aufteilung ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDebtInterestsSurplusBeforeRepartition {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDebtInterestsSurplusBeforeRepartition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einzelpersonenabzug ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDeductionIndividual {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDeductionIndividual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Versicherungsprämienabzüge ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDeductionInsurancePrimes {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDeductionInsurancePrimes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abzüge bei geringem Einkommen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDeductionLowIncomes {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDeductionLowIncomes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abzüge gem. Quote Total ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDeductionsAccordingToQuotaTotal {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDeductionsAccordingToQuotaTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erwerbstätigkeitsabzug ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDeductionsDualIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDeductionsDualIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nicht qualifizierte Dividenen. GE. Nettoertrag nach Art. 124 Abs. 1 StG ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDividendsOnBusinessAssetNonPriviledged {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDividendsOnBusinessAssetNonPriviledged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Qualifizierte Dividenen X ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDividendsOnBusinessAssetPriviledged {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDividendsOnBusinessAssetPriviledged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spenden für gemeinnützige Zwecke ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDonationsCharity {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDonationsCharity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spenden anerkannte Politische Parteien ähnelt.
        /// </summary>
        public static string IARepartitionIncomeDonationsPoliticalParties {
            get {
                return ResourceManager.GetString("IARepartitionIncomeDonationsPoliticalParties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total Erwerbstätigkeit ähnelt.
        /// </summary>
        public static string IARepartitionIncomeEarnedIncomeTotal {
            get {
                return ResourceManager.GetString("IARepartitionIncomeEarnedIncomeTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Elimination der unterschiedlichen Produktionskosten-Saldi im ersten Kanton ähnelt.
        /// </summary>
        public static string IARepartitionIncomeEliminationOfProductionsCostsSurplus {
            get {
                return ResourceManager.GetString("IARepartitionIncomeEliminationOfProductionsCostsSurplus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung Schuldzinsenabzug vom gesamten Domizil-Einkommen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeFirstRepartitionInterestsOnDebt {
            get {
                return ResourceManager.GetString("IARepartitionIncomeFirstRepartitionInterestsOnDebt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die aufzuteilender Schuldenzinsenabzug ähnelt.
        /// </summary>
        public static string IARepartitionIncomeFirstRepartitionInterestsOnDebtQuota {
            get {
                return ResourceManager.GetString("IARepartitionIncomeFirstRepartitionInterestsOnDebtQuota", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung Schuldzins-Abzugszuschlag ähnelt.
        /// </summary>
        public static string IARepartitionIncomeFirstRepartitionSurchargeOnDebts {
            get {
                return ResourceManager.GetString("IARepartitionIncomeFirstRepartitionSurchargeOnDebts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Weitere objektgebundenen Abzüge ähnelt.
        /// </summary>
        public static string IARepartitionIncomeFurtherObjectRelatedDeductions {
            get {
                return ResourceManager.GetString("IARepartitionIncomeFurtherObjectRelatedDeductions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einkommen aus Erwerbstätigkeit (Angestellter Provision etc.) ähnelt.
        /// </summary>
        public static string IARepartitionIncomeGainfulEmployment {
            get {
                return ResourceManager.GetString("IARepartitionIncomeGainfulEmployment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einkommen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomeIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl der Schuldzinsen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeInterestsOnDebtCount {
            get {
                return ResourceManager.GetString("IARepartitionIncomeInterestsOnDebtCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abzug nach Teilsatz gemäss Kanton (einheitlich 33%) ähnelt.
        /// </summary>
        public static string IARepartitionIncomeIsPartRateProcedure {
            get {
                return ResourceManager.GetString("IARepartitionIncomeIsPartRateProcedure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verlustverrechnung im Hauptdomizil ähnelt.
        /// </summary>
        public static string IARepartitionIncomeLossAdjustmentMainDomicile {
            get {
                return ResourceManager.GetString("IARepartitionIncomeLossAdjustmentMainDomicile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manuelle Aufteilung Einkommen aus Erwerbstätigkeit ähnelt.
        /// </summary>
        public static string IARepartitionIncomeManualAllocationEarnedIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomeManualAllocationEarnedIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schuldzinsenabzug (manuelle Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionIncomeManualAllocationFirstRepartitionInterestsOnDebt {
            get {
                return ResourceManager.GetString("IARepartitionIncomeManualAllocationFirstRepartitionInterestsOnDebt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manuelle Aufteilung Vermögensertrag-2 ähnelt.
        /// </summary>
        public static string IARepartitionIncomeManualAllocationNetYieldAsstesTwo {
            get {
                return ResourceManager.GetString("IARepartitionIncomeManualAllocationNetYieldAsstesTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommenstabelle im Gesamtbetrag ohne Aufteilung unteranderem... ähnelt.
        /// </summary>
        public static string IARepartitionIncomeManualAllocationPureIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomeManualAllocationPureIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommenstabelle im Gesamtbetrag ohne Aufteilung unteranderem... ähnelt.
        /// </summary>
        public static string IARepartitionIncomeManualAllocationPureIncomeBusiness {
            get {
                return ResourceManager.GetString("IARepartitionIncomeManualAllocationPureIncomeBusiness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommenstabelle im Gesamtbetrag ohne Aufteilung unteranderem... ähnelt.
        /// </summary>
        public static string IARepartitionIncomeManualAllocationPureIncomeRealestate {
            get {
                return ResourceManager.GetString("IARepartitionIncomeManualAllocationPureIncomeRealestate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Manuelle Aufteilung Sozialabzüge ähnelt.
        /// </summary>
        public static string IARepartitionIncomeManualAllocationSocialDeductions {
            get {
                return ResourceManager.GetString("IARepartitionIncomeManualAllocationSocialDeductions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Krankheits- und Unfallkosten ähnelt.
        /// </summary>
        public static string IARepartitionIncomeMedicalCareCosts {
            get {
                return ResourceManager.GetString("IARepartitionIncomeMedicalCareCosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nettoeinkommen-2 ähnelt.
        /// </summary>
        public static string IARepartitionIncomeNetIncomeLeading {
            get {
                return ResourceManager.GetString("IARepartitionIncomeNetIncomeLeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nettoeinkommen-3 ähnelt.
        /// </summary>
        public static string IARepartitionIncomeNetIncomeSecond {
            get {
                return ResourceManager.GetString("IARepartitionIncomeNetIncomeSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögenserträge-1 ähnelt.
        /// </summary>
        public static string IARepartitionIncomeNetYieldAssetsOne {
            get {
                return ResourceManager.GetString("IARepartitionIncomeNetYieldAssetsOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag-2 ähnelt.
        /// </summary>
        public static string IARepartitionIncomeNetYieldAssetsTwo {
            get {
                return ResourceManager.GetString("IARepartitionIncomeNetYieldAssetsTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag-2 ähnelt.
        /// </summary>
        public static string IARepartitionIncomeNetYieldAssetsTwoAfterManualAllocation {
            get {
                return ResourceManager.GetString("IARepartitionIncomeNetYieldAssetsTwoAfterManualAllocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die AHV/IV/EO/ALV/Nichterwerbstätiger ähnelt.
        /// </summary>
        public static string IARepartitionIncomeOasiContributionsNonGainful {
            get {
                return ResourceManager.GetString("IARepartitionIncomeOasiContributionsNonGainful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berufsauslagen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeOccupationalExpenses {
            get {
                return ResourceManager.GetString("IARepartitionIncomeOccupationalExpenses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Andere Abzüge ähnelt.
        /// </summary>
        public static string IARepartitionIncomeOtherDeductions {
            get {
                return ResourceManager.GetString("IARepartitionIncomeOtherDeductions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pflege von Kleinkinder ähnelt.
        /// </summary>
        public static string IARepartitionIncomeOtherDeductionsCareOfInfants {
            get {
                return ResourceManager.GetString("IARepartitionIncomeOtherDeductionsCareOfInfants", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalidenabzüge ähnelt.
        /// </summary>
        public static string IARepartitionIncomeOtherDeductionsHandicap {
            get {
                return ResourceManager.GetString("IARepartitionIncomeOtherDeductionsHandicap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total andere Abzüge ähnelt.
        /// </summary>
        public static string IARepartitionIncomeOtherDeductionsTotal {
            get {
                return ResourceManager.GetString("IARepartitionIncomeOtherDeductionsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übriges Einkommen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeOtherIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomeOtherIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbarer Ertrag der übrigen Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeOtherYieldAssets {
            get {
                return ResourceManager.GetString("IARepartitionIncomeOtherYieldAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total Pensionen ähnelt.
        /// </summary>
        public static string IARepartitionIncomePensionsTotal {
            get {
                return ResourceManager.GetString("IARepartitionIncomePensionsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Qualifizierte Dividenen Y ähnelt.
        /// </summary>
        public static string IARepartitionIncomePriviledgedDividends {
            get {
                return ResourceManager.GetString("IARepartitionIncomePriviledgedDividends", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gegenpost Elimination unterschiedliche Produktionskosten-Saldi im ersten Kanton ähnelt.
        /// </summary>
        public static string IARepartitionIncomeProductionCostsSurplusOffset {
            get {
                return ResourceManager.GetString("IARepartitionIncomeProductionCostsSurplusOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gewinngeschäfte (exkl. Schuldzinsenabzug) ähnelt.
        /// </summary>
        public static string IARepartitionIncomeProfitBusinessDebtInterestsExcludedLeading {
            get {
                return ResourceManager.GetString("IARepartitionIncomeProfitBusinessDebtInterestsExcludedLeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gewinngeschäfte (exkl. Schuldzinsenabzug) ähnelt.
        /// </summary>
        public static string IARepartitionIncomeProfitBusinessDebtInterestsExcludedSecond {
            get {
                return ResourceManager.GetString("IARepartitionIncomeProfitBusinessDebtInterestsExcludedSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anrechenbare Gewinne aus Grundstücksgeschäften mit Anteil (exkl. Schuldzinsenabzug) ähnelt.
        /// </summary>
        public static string IARepartitionIncomeProfitBusinessDebtInterestsExcludedWithParticipations {
            get {
                return ResourceManager.GetString("IARepartitionIncomeProfitBusinessDebtInterestsExcludedWithParticipations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertragswertzuwachs(grössere) bei Aufhebung der überlassene Nutzung ähnelt.
        /// </summary>
        public static string IARepartitionIncomePropertyValueGainIncrease {
            get {
                return ResourceManager.GetString("IARepartitionIncomePropertyValueGainIncrease", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 nach Saldoausgleich Unternehmen (exkl. Schuldzinsenanteil, exkl. besondere Besteuerung, qualifizierte Beteiligung) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeAfterEqualization {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeAfterEqualization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 nach Saldoausgleich Unternehmen (exkl. Schuldzinsenanteil, exkl. besondere Besteuerung, qualifizierte Beteiligung) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeAfterEqualizationBusiness {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeAfterEqualizationBusiness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 nach Saldoausgleich (exkl. Schuldzinsenanteil, exkl. besondere Besteuerung, qualifizierte Beteiligung) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeAfterManualAllocation {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeAfterManualAllocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 Saldoausgleich Untern. (exkl. Sch.beteiligung, ex. bes. Best., q. Beteiligung) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeEqualizationBusiness {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeEqualizationBusiness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die positive Reineinkommen-2 der Domizile (ohne das Hauptdomizil); im Kanton / ausserhalb des Kantons; Gesellschaft ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeEqualizationBusinessPositiveDomiciles {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeEqualizationBusinessPositiveDomiciles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 Saldoausgleich Untern. (exkl. Sch.beteiligung, ex. bes. Best., q. Beteiligung) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeEqualizationBusinessSwitzerland {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeEqualizationBusinessSwitzerland", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 Saldoausgleich Grundstücksgschäfte (exkl. Schuldzinsenanteil, ex. bes Besteuerung) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeEqualizationRealEstate {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeEqualizationRealEstate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die positive Reineinkommen-2 der Domizile (ohne das Hauptdomizil); im Kanton / ausserhalb des Kantons; Immobilie ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeEqualizationRealEstatePositiveDomiciles {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeEqualizationRealEstatePositiveDomiciles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 Saldoausgleich Grundstücksgschäfte (exkl. Schuldzinsenanteil, ex. bes Besteuerung) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeEqualizationRealEstateSwitzerland {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeEqualizationRealEstateSwitzerland", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 nach Aufteilung (Geschäfte) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeQuotaBusiness {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeQuotaBusiness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen-2 nach Aufteilung (Immobilie) ähnelt.
        /// </summary>
        public static string IARepartitionIncomePureIncomeQuotaRealEstate {
            get {
                return ResourceManager.GetString("IARepartitionIncomePureIncomeQuotaRealEstate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quote der Aufteilung für Sozialabzügen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeQuotaForSocialDeductions {
            get {
                return ResourceManager.GetString("IARepartitionIncomeQuotaForSocialDeductions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag netto(Immobilie) ähnelt.
        /// </summary>
        public static string IARepartitionIncomeRealEstateIncomeNet {
            get {
                return ResourceManager.GetString("IARepartitionIncomeRealEstateIncomeNet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unterhaltskosten-Pauschale ähnelt.
        /// </summary>
        public static string IARepartitionIncomeRealEstateMaintenance {
            get {
                return ResourceManager.GetString("IARepartitionIncomeRealEstateMaintenance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Eigenmietwert(‘objektgebundene Abzug Eigenmietwert-2) ähnelt.
        /// </summary>
        public static string IARepartitionIncomeRealEstateNotionalRentalValue {
            get {
                return ResourceManager.GetString("IARepartitionIncomeRealEstateNotionalRentalValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die objektgebundene Abzug Mietertrag-2 ähnelt.
        /// </summary>
        public static string IARepartitionIncomeRealEstateRentalIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomeRealEstateRentalIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reineinkommen nach Entlastung bei briviliegierter Besteuerung ähnelt.
        /// </summary>
        public static string IARepartitionIncomeReductionPrivilegedTaxation {
            get {
                return ResourceManager.GetString("IARepartitionIncomeReductionPrivilegedTaxation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einkäufe Vorsorge der 2. Säule ähnelt.
        /// </summary>
        public static string IARepartitionIncomeSecondPillarBuyIn {
            get {
                return ResourceManager.GetString("IARepartitionIncomeSecondPillarBuyIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Korrekturen Sozialabzugstotal ähnelt.
        /// </summary>
        public static string IARepartitionIncomeSocialDeductionsCorrections {
            get {
                return ResourceManager.GetString("IARepartitionIncomeSocialDeductionsCorrections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total Sozialabzüge ähnelt.
        /// </summary>
        public static string IARepartitionIncomeSocialDeductionsTotal {
            get {
                return ResourceManager.GetString("IARepartitionIncomeSocialDeductionsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbares Einkommen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeTaxableIncome {
            get {
                return ResourceManager.GetString("IARepartitionIncomeTaxableIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zahl. für gebundene Versicherungen ähnelt.
        /// </summary>
        public static string IARepartitionIncomeThirdPillarContribution {
            get {
                return ResourceManager.GetString("IARepartitionIncomeThirdPillarContribution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unverteilte Erbengemeinschaft aufgrund des Ablebens ähnelt.
        /// </summary>
        public static string IARepartitionIncomeUndistributedInheritances {
            get {
                return ResourceManager.GetString("IARepartitionIncomeUndistributedInheritances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Weiterbildung ähnelt.
        /// </summary>
        public static string IARepartitionIncomeVariousTrainingCosts {
            get {
                return ResourceManager.GetString("IARepartitionIncomeVariousTrainingCosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag ähnelt.
        /// </summary>
        public static string IARepartitionIncomeYieldAssets {
            get {
                return ResourceManager.GetString("IARepartitionIncomeYieldAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag-2 nach Aufteilung ähnelt.
        /// </summary>
        public static string IARepartitionIncomeYieldAssetsAfterRepartition {
            get {
                return ResourceManager.GetString("IARepartitionIncomeYieldAssetsAfterRepartition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total Vermögensertrag ähnelt.
        /// </summary>
        public static string IARepartitionIncomeYieldAssetsTotal {
            get {
                return ResourceManager.GetString("IARepartitionIncomeYieldAssetsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kapitalrente ähnelt.
        /// </summary>
        public static string IARepartitionIncomeYieldEquityCapital {
            get {
                return ResourceManager.GetString("IARepartitionIncomeYieldEquityCapital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zinsen von umsatzbeteiligung ähnelt.
        /// </summary>
        public static string IARepartitionIncomeYieldOnSecuritiesWithoutPrivateQualifiedDividends {
            get {
                return ResourceManager.GetString("IARepartitionIncomeYieldOnSecuritiesWithoutPrivateQualifiedDividends", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag-2 nach Aufteilung ähnelt.
        /// </summary>
        public static string IARepartitionIncomeYieldsOnAssetsAfterRepartition {
            get {
                return ResourceManager.GetString("IARepartitionIncomeYieldsOnAssetsAfterRepartition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string IARepartitionManualAllocationAssetsTotal {
            get {
                return ResourceManager.GetString("IARepartitionManualAllocationAssetsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reinvermögen (manuelle Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionManualAllocationNetAssets {
            get {
                return ResourceManager.GetString("IARepartitionManualAllocationNetAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag(Reinvermögen) manuelle Aufteilung ähnelt.
        /// </summary>
        public static string IARepartitionManualAllocationNetYieldAssetsOne {
            get {
                return ResourceManager.GetString("IARepartitionManualAllocationNetYieldAssetsOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbares Vermögen (manuelle Aufteilung) ähnelt.
        /// </summary>
        public static string IARepartitionManualAllocationTaxableAssets {
            get {
                return ResourceManager.GetString("IARepartitionManualAllocationTaxableAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übriges Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionMovableProperty {
            get {
                return ResourceManager.GetString("IARepartitionMovableProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bank-/Wertschriftenguthaben ähnelt.
        /// </summary>
        public static string IARepartitionMovablePropertyAccounts {
            get {
                return ResourceManager.GetString("IARepartitionMovablePropertyAccounts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lebensversicherung ähnelt.
        /// </summary>
        public static string IARepartitionMovablePropertyLifeInsurance {
            get {
                return ResourceManager.GetString("IARepartitionMovablePropertyLifeInsurance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übrige Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionMovablePropertyOtherAssets {
            get {
                return ResourceManager.GetString("IARepartitionMovablePropertyOtherAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Qualifizierte Beteiligung ähnelt.
        /// </summary>
        public static string IARepartitionMovablePropertyQualifiedParticipations {
            get {
                return ResourceManager.GetString("IARepartitionMovablePropertyQualifiedParticipations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wertschriften (exkl. qualifizierten Beteiligung) ähnelt.
        /// </summary>
        public static string IARepartitionMovablePropertySecuritiesWithoutQualifiedParticipations {
            get {
                return ResourceManager.GetString("IARepartitionMovablePropertySecuritiesWithoutQualifiedParticipations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erbschaft ähnelt.
        /// </summary>
        public static string IARepartitionMovablePropertyUndistributedInheritances {
            get {
                return ResourceManager.GetString("IARepartitionMovablePropertyUndistributedInheritances", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Motorfahrzeuge ähnelt.
        /// </summary>
        public static string IARepartitionMovablePropertyVehicles {
            get {
                return ResourceManager.GetString("IARepartitionMovablePropertyVehicles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reinvermögen-1 ähnelt.
        /// </summary>
        public static string IARepartitionNetAssetOne {
            get {
                return ResourceManager.GetString("IARepartitionNetAssetOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reinvermögen-2 ähnelt.
        /// </summary>
        public static string IARepartitionNetAssetsTwo {
            get {
                return ResourceManager.GetString("IARepartitionNetAssetsTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reinvermögen-2 nach Saldoausgleich Immobilien (Wert der Immobilie, Handänderungssteuer der Immobilie, zusätzliche Handänderungssteuer) ähnelt.
        /// </summary>
        public static string IARepartitionNetAssetsTwoPositive {
            get {
                return ResourceManager.GetString("IARepartitionNetAssetsTwoPositive", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag (übriges Vermögen) ähnelt.
        /// </summary>
        public static string IARepartitionNetYieldMovableAssets {
            get {
                return ResourceManager.GetString("IARepartitionNetYieldMovableAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis kein Unternehmen ähnelt.
        /// </summary>
        public static string IARepartitionNoBusinesses {
            get {
                return ResourceManager.GetString("IARepartitionNoBusinesses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hinweis kein Immobilien ähnelt.
        /// </summary>
        public static string IARepartitionNoRealestates {
            get {
                return ResourceManager.GetString("IARepartitionNoRealestates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fremdkapital ähnelt.
        /// </summary>
        public static string IARepartitionOutsideCapital {
            get {
                return ResourceManager.GetString("IARepartitionOutsideCapital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Betrachtung vom Kanton: ähnelt.
        /// </summary>
        public static string IARepartitionPerspectiveCanton {
            get {
                return ResourceManager.GetString("IARepartitionPerspectiveCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kantons ähnelt.
        /// </summary>
        public static string IARepartitionProtocolBlockHeaderNumber {
            get {
                return ResourceManager.GetString("IARepartitionProtocolBlockHeaderNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quote am Reinvermögen ähnelt.
        /// </summary>
        public static string IARepartitionQuotaNetAssets {
            get {
                return ResourceManager.GetString("IARepartitionQuotaNetAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kaufdatum ähnelt.
        /// </summary>
        public static string IARepartitionRealestatesBuyDate {
            get {
                return ResourceManager.GetString("IARepartitionRealestatesBuyDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bezeichnung ähnelt.
        /// </summary>
        public static string IARepartitionRealestatesDescription {
            get {
                return ResourceManager.GetString("IARepartitionRealestatesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kaufwert ähnelt.
        /// </summary>
        public static string IARepartitionRealestatesPurchaseValue {
            get {
                return ResourceManager.GetString("IARepartitionRealestatesPurchaseValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verkaufsdatum ähnelt.
        /// </summary>
        public static string IARepartitionRealestatesSellDate {
            get {
                return ResourceManager.GetString("IARepartitionRealestatesSellDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verkaufswert ähnelt.
        /// </summary>
        public static string IARepartitionRealestatesSellValue {
            get {
                return ResourceManager.GetString("IARepartitionRealestatesSellValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbarer Liegenschaftswert ähnelt.
        /// </summary>
        public static string IARepartitionRealestatesTaxablePropertyValue {
            get {
                return ResourceManager.GetString("IARepartitionRealestatesTaxablePropertyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ermässigung für qualifizierte Beteiligung ähnelt.
        /// </summary>
        public static string IARepartitionReductionsForQualifiedParticipations {
            get {
                return ResourceManager.GetString("IARepartitionReductionsForQualifiedParticipations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensanpassung ähnelt.
        /// </summary>
        public static string IARepartitionRemainingAmount {
            get {
                return ResourceManager.GetString("IARepartitionRemainingAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilungsdifferenz ähnelt.
        /// </summary>
        public static string IARepartitionRepartitionDifference {
            get {
                return ResourceManager.GetString("IARepartitionRepartitionDifference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung -2 ähnelt.
        /// </summary>
        public static string IARepartitionRepartitionValueTwo {
            get {
                return ResourceManager.GetString("IARepartitionRepartitionValueTwo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung -1 ähnelt.
        /// </summary>
        public static string IARepartitionRepertitionValueOne {
            get {
                return ResourceManager.GetString("IARepartitionRepertitionValueOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die (separates Vermögen collective) ähnelt.
        /// </summary>
        public static string IARepartitionSeparateAssetsCollective {
            get {
                return ResourceManager.GetString("IARepartitionSeparateAssetsCollective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abzug nach Quote ähnelt.
        /// </summary>
        public static string IARepartitionSocialDeductionsAfterQuota {
            get {
                return ResourceManager.GetString("IARepartitionSocialDeductionsAfterQuota", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abzug gemäss Aufteilung ähnelt.
        /// </summary>
        public static string IARepartitionSocialDeductionsByQuota {
            get {
                return ResourceManager.GetString("IARepartitionSocialDeductionsByQuota", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Endbetrag Sozialabzüge für Kanton ähnelt.
        /// </summary>
        public static string IARepartitionSocialDeductionsForCanton {
            get {
                return ResourceManager.GetString("IARepartitionSocialDeductionsForCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuersatzeinheit ähnelt.
        /// </summary>
        public static string IARepartitionTariffCanton {
            get {
                return ResourceManager.GetString("IARepartitionTariffCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbares Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionTaxableAssets {
            get {
                return ResourceManager.GetString("IARepartitionTaxableAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbares Vermögen (vor spez. Besteuerung) ähnelt.
        /// </summary>
        public static string IARepartitionTaxableAssetsBeforeReductionsForQualifiedParticipations {
            get {
                return ResourceManager.GetString("IARepartitionTaxableAssetsBeforeReductionsForQualifiedParticipations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbarer Wert des Domizil-Kantons ähnelt.
        /// </summary>
        public static string IARepartitionTaxableValueOfPerspectiveCanton {
            get {
                return ResourceManager.GetString("IARepartitionTaxableValueOfPerspectiveCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuern Vermögen, exkl. Ermässigung für qualifizierte Beteiligung ähnelt.
        /// </summary>
        public static string IARepartitionTaxesAssets {
            get {
                return ResourceManager.GetString("IARepartitionTaxesAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Staatssteuer ähnelt.
        /// </summary>
        public static string IARepartitionTaxesAssetsCantonalTax {
            get {
                return ResourceManager.GetString("IARepartitionTaxesAssetsCantonalTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gemeindesteuer ähnelt.
        /// </summary>
        public static string IARepartitionTaxesAssetsMunicipalityTax {
            get {
                return ResourceManager.GetString("IARepartitionTaxesAssetsMunicipalityTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuer Kirchgemeinde Total ähnelt.
        /// </summary>
        public static string IARepartitionTaxesAssetsParishTotalTax {
            get {
                return ResourceManager.GetString("IARepartitionTaxesAssetsParishTotalTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string IARepartitionTaxesAssetsTotal {
            get {
                return ResourceManager.GetString("IARepartitionTaxesAssetsTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einzelveranlagung. Aufteilung ab Steuerjahr ähnelt.
        /// </summary>
        public static string IARepartitionTaxesFromYear {
            get {
                return ResourceManager.GetString("IARepartitionTaxesFromYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuern Einkommen exkl. privilegiert besteuerte Einmalbeträge ähnelt.
        /// </summary>
        public static string IARepartitionTaxesIncome {
            get {
                return ResourceManager.GetString("IARepartitionTaxesIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Staatssteuer ähnelt.
        /// </summary>
        public static string IARepartitionTaxesIncomeCantonTax {
            get {
                return ResourceManager.GetString("IARepartitionTaxesIncomeCantonTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bundessteuer ähnelt.
        /// </summary>
        public static string IARepartitionTaxesIncomeFederalTax {
            get {
                return ResourceManager.GetString("IARepartitionTaxesIncomeFederalTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gemeindesteuer ähnelt.
        /// </summary>
        public static string IARepartitionTaxesIncomeMunicipalityTax {
            get {
                return ResourceManager.GetString("IARepartitionTaxesIncomeMunicipalityTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuer Kirchgemeinde Total ähnelt.
        /// </summary>
        public static string IARepartitionTaxesIncomeParishTotalTax {
            get {
                return ResourceManager.GetString("IARepartitionTaxesIncomeParishTotalTax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string IARepartitionTaxesIncomeTotal {
            get {
                return ResourceManager.GetString("IARepartitionTaxesIncomeTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuern Total inkl. privilegiert besteuerte Einmalbeträge ähnelt.
        /// </summary>
        public static string IARepartitionTaxesTotal {
            get {
                return ResourceManager.GetString("IARepartitionTaxesTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsAssets {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die für Steuerbestimmendes Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsAssetsRatedefAssets {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsAssetsRatedefAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die für Steuerbares Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsAssetsTaxableAssets {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsAssetsTaxableAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einzelveranlagung. Aufteilung ab Steuerjahr ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsFromYear {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsFromYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einkommen ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsIncome {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die für alle privilegiert besteuerten Einkommen des Domizil-Kantons ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsPrivilegedIncomeTotalCanton {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsPrivilegedIncomeTotalCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die für steuersatzbestimmendes Einkommen des Domizil-Kantons ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsRatedefIncomeCanton {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsRatedefIncomeCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuersatzbestimmendes Einkommen, exkl. privilegiert besteuerte Einkommen ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsRateDefiningIncome {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsRateDefiningIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spezielle Werte ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsSpecialValues {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsSpecialValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ertrag ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsSpecialValuesInvestmentIncome {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsSpecialValuesInvestmentIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einkommen aus Erwerbstätigkeit ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsSpecialValuesMovablePropertyIncome {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsSpecialValuesMovablePropertyIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Netto- Einkommen ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsSpecialValuesNetIncome {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsSpecialValuesNetIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abzug bei geringem Einkommen GE ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsSpecialValuesRebateGE {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsSpecialValuesRebateGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nebenerwerb ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsSpecialValuesSecondIncome {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsSpecialValuesSecondIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesamter Sozialabzug ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsSpecialValuesTotalSocialDeduction {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsSpecialValuesTotalSocialDeduction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbares Einkommen des Domizil-Kantons ähnelt.
        /// </summary>
        public static string IARepartitionTaxFactorsTaxableIncomeCanton {
            get {
                return ResourceManager.GetString("IARepartitionTaxFactorsTaxableIncomeCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerpflichtige ähnelt.
        /// </summary>
        public static string IARepartitionTaxPayer {
            get {
                return ResourceManager.GetString("IARepartitionTaxPayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Kinder ähnelt.
        /// </summary>
        public static string IARepartitionTaxPayerChildrenCount {
            get {
                return ResourceManager.GetString("IARepartitionTaxPayerChildrenCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bekenntnis ähnelt.
        /// </summary>
        public static string IARepartitionTaxPayerDenomination {
            get {
                return ResourceManager.GetString("IARepartitionTaxPayerDenomination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bekenntnis Person-2 ähnelt.
        /// </summary>
        public static string IARepartitionTaxPayerDenominationLeading {
            get {
                return ResourceManager.GetString("IARepartitionTaxPayerDenominationLeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bekenntnis Person-3 ähnelt.
        /// </summary>
        public static string IARepartitionTaxPayerDenominationSecond {
            get {
                return ResourceManager.GetString("IARepartitionTaxPayerDenominationSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tariff ähnelt.
        /// </summary>
        public static string IARepartitionTaxPayerTariff {
            get {
                return ResourceManager.GetString("IARepartitionTaxPayerTariff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vermögensertrag ähnelt.
        /// </summary>
        public static string IARepartitionTitleAssetIncome {
            get {
                return ResourceManager.GetString("IARepartitionTitleAssetIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Credits/Debits ähnelt.
        /// </summary>
        public static string IARepartitionTitleCredits {
            get {
                return ResourceManager.GetString("IARepartitionTitleCredits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erwerbstätigkeit ähnelt.
        /// </summary>
        public static string IARepartitionTitleEarnedIncome {
            get {
                return ResourceManager.GetString("IARepartitionTitleEarnedIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erwerbstätigkeit ähnelt.
        /// </summary>
        public static string IARepartitionTitleGainfulEmployment {
            get {
                return ResourceManager.GetString("IARepartitionTitleGainfulEmployment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übriges Vermögen ähnelt.
        /// </summary>
        public static string IARepartitionTitleMovableAssets {
            get {
                return ResourceManager.GetString("IARepartitionTitleMovableAssets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Übrige Abzüge ähnelt.
        /// </summary>
        public static string IARepartitionTitleOtherDeductions {
            get {
                return ResourceManager.GetString("IARepartitionTitleOtherDeductions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung der möglichen und effektiven Vorsorge ähnelt.
        /// </summary>
        public static string IARepartitionTitleProvidenceRepartition {
            get {
                return ResourceManager.GetString("IARepartitionTitleProvidenceRepartition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Immobilien ähnelt.
        /// </summary>
        public static string IARepartitionTitleRealestates {
            get {
                return ResourceManager.GetString("IARepartitionTitleRealestates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung des Vermögensertrages ähnelt.
        /// </summary>
        public static string IARepartitionTitleRepartitionAssetIncome {
            get {
                return ResourceManager.GetString("IARepartitionTitleRepartitionAssetIncome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufteilung Protokoll ähnelt.
        /// </summary>
        public static string IARepartitionTitleRepartitionProtocol {
            get {
                return ResourceManager.GetString("IARepartitionTitleRepartitionProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Selbstständige Erwerbstätigkeit ähnelt.
        /// </summary>
        public static string IARepartitionTitleSelfEmployedActivity {
            get {
                return ResourceManager.GetString("IARepartitionTitleSelfEmployedActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sozialabzüge ähnelt.
        /// </summary>
        public static string IARepartitionTitleSocialDeductions {
            get {
                return ResourceManager.GetString("IARepartitionTitleSocialDeductions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string IARepartitionTotalColumn {
            get {
                return ResourceManager.GetString("IARepartitionTotalColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total Credits/Debits ähnelt.
        /// </summary>
        public static string IARepartitionTotalCredits {
            get {
                return ResourceManager.GetString("IARepartitionTotalCredits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuern Bund ähnelt.
        /// </summary>
        public static string IARepartitionTotalFederalColumn {
            get {
                return ResourceManager.GetString("IARepartitionTotalFederalColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kantons ähnelt.
        /// </summary>
        public static string ROIBlockHeaderNumber {
            get {
                return ResourceManager.GetString("ROIBlockHeaderNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kapitalleistungen ähnelt.
        /// </summary>
        public static string ROICapitalTaxes {
            get {
                return ResourceManager.GetString("ROICapitalTaxes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vertrag 3b ähnelt.
        /// </summary>
        public static string ROIContract {
            get {
                return ResourceManager.GetString("ROIContract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Domizil ähnelt.
        /// </summary>
        public static string ROIDomicile {
            get {
                return ResourceManager.GetString("ROIDomicile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einkommenssteuerpflicht im Ablaufjahr ähnelt.
        /// </summary>
        public static string ROIDomicileIncomeTaxYear {
            get {
                return ResourceManager.GetString("ROIDomicileIncomeTaxYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorsorgedauer 3b ähnelt.
        /// </summary>
        public static string ROIDuration {
            get {
                return ResourceManager.GetString("ROIDuration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestehendes Vorsorgekapital Bestandteil der 3b-Policen ähnelt.
        /// </summary>
        public static string ROIExistingCapital {
            get {
                return ResourceManager.GetString("ROIExistingCapital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bestehende Vorsorgezahlungen für 3a-Policen ähnelt.
        /// </summary>
        public static string ROIExistingPayment3A {
            get {
                return ResourceManager.GetString("ROIExistingPayment3A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sparzahlungen für 3a-Einzahlungskonto ähnelt.
        /// </summary>
        public static string ROIExistingPayment3ANew {
            get {
                return ResourceManager.GetString("ROIExistingPayment3ANew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erwartete Verzinsung 3b im Jahr Ablaufalter ähnelt.
        /// </summary>
        public static string ROIExpecteYieldRate {
            get {
                return ResourceManager.GetString("ROIExpecteYieldRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ablaufalter der 3b-Verträge ähnelt.
        /// </summary>
        public static string ROIExpirationAge {
            get {
                return ResourceManager.GetString("ROIExpirationAge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ablaufjahr 3b ähnelt.
        /// </summary>
        public static string ROIExpiryYear {
            get {
                return ResourceManager.GetString("ROIExpiryYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechnungsgrundlagen ähnelt.
        /// </summary>
        public static string ROIFundametals {
            get {
                return ResourceManager.GetString("ROIFundametals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einzahlungskonto ähnelt.
        /// </summary>
        public static string ROIGraphicLegendCapitalPersonLeading {
            get {
                return ResourceManager.GetString("ROIGraphicLegendCapitalPersonLeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die für Person 2 ähnelt.
        /// </summary>
        public static string ROIGraphicLegendCapitalPersonSecond {
            get {
                return ResourceManager.GetString("ROIGraphicLegendCapitalPersonSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Investment.Konto ähnelt.
        /// </summary>
        public static string ROIGraphicLegendInvestmentPersonLeading {
            get {
                return ResourceManager.GetString("ROIGraphicLegendInvestmentPersonLeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die für Person 2 ähnelt.
        /// </summary>
        public static string ROIGraphicLegendInvestmentPersonSecond {
            get {
                return ResourceManager.GetString("ROIGraphicLegendInvestmentPersonSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reinvestment.Konto ähnelt.
        /// </summary>
        public static string ROIGraphicLegendReinvestmentPersonLeading {
            get {
                return ResourceManager.GetString("ROIGraphicLegendReinvestmentPersonLeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die für Person 2 ähnelt.
        /// </summary>
        public static string ROIGraphicLegendReinvestmentPersonSecond {
            get {
                return ResourceManager.GetString("ROIGraphicLegendReinvestmentPersonSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Garantiertes Vorsorgekapital 3b im Jahr Ablaufalter ähnelt.
        /// </summary>
        public static string ROIGuaranteedMaturityCapital {
            get {
                return ResourceManager.GetString("ROIGuaranteedMaturityCapital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Domizil ähnelt.
        /// </summary>
        public static string ROIIncomeDomicileDescription {
            get {
                return ResourceManager.GetString("ROIIncomeDomicileDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerjahr ähnelt.
        /// </summary>
        public static string ROIIncomeTaxYear {
            get {
                return ResourceManager.GetString("ROIIncomeTaxYear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grenzsteuersatz 3b ähnelt.
        /// </summary>
        public static string ROIMarginTaxRate {
            get {
                return ResourceManager.GetString("ROIMarginTaxRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerlicher Spareffekt der Vorsorge 3b ähnelt.
        /// </summary>
        public static string ROIModelCalculation {
            get {
                return ResourceManager.GetString("ROIModelCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Netto»-Vorsorgekapital ähnelt.
        /// </summary>
        public static string ROINetCapital {
            get {
                return ResourceManager.GetString("ROINetCapital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Netto»-Zinssatz im Ablaufjahr, nach Berücksichtigung der steuerlichen Begünstigung ähnelt.
        /// </summary>
        public static string ROINetInterestRateExplain {
            get {
                return ResourceManager.GetString("ROINetInterestRateExplain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Netto»-Vorsorgekapital aus einer Sparinvestition ähnelt.
        /// </summary>
        public static string ROINetInvestment {
            get {
                return ResourceManager.GetString("ROINetInvestment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Netto» Vorsorgekapital aus Investition (Berechnung ohne Steuern: entspricht dem Gesamtvorsorgekapital im Jahr Ablaufalter) ähnelt.
        /// </summary>
        public static string ROINetInvestmentExplain {
            get {
                return ResourceManager.GetString("ROINetInvestmentExplain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Brutto» Rendite im Ablaufjahr ähnelt.
        /// </summary>
        public static string ROINetKindReinvestmentExplain {
            get {
                return ResourceManager.GetString("ROINetKindReinvestmentExplain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Netto» Vorsorgekapital aus Reinvestment ähnelt.
        /// </summary>
        public static string ROINetMaturityCapitalExplain {
            get {
                return ResourceManager.GetString("ROINetMaturityCapitalExplain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Letzte Ansparzahlung 3b ähnelt.
        /// </summary>
        public static string ROINetPayment {
            get {
                return ResourceManager.GetString("ROINetPayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Netto» Rendite im Ablaufjahr ähnelt.
        /// </summary>
        public static string ROINetROIExplain {
            get {
                return ResourceManager.GetString("ROINetROIExplain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Netto»-Zinssatz im Ablaufjahr, nach Berücksichtigung der Umschlagsbesteuerung ähnelt.
        /// </summary>
        public static string ROINetYieldRate {
            get {
                return ResourceManager.GetString("ROINetYieldRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wiederanlagezinssatz ähnelt.
        /// </summary>
        public static string ROINetYieldRateAfterReinvestment {
            get {
                return ResourceManager.GetString("ROINetYieldRateAfterReinvestment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vertragsvariante Fixe Säule 3b ähnelt.
        /// </summary>
        public static string ROIPartnership {
            get {
                return ResourceManager.GetString("ROIPartnership", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geburtsdatum (Person {0}) ähnelt.
        /// </summary>
        public static string ROIPersonDateOfBirth {
            get {
                return ResourceManager.GetString("ROIPersonDateOfBirth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bekenntnis (Person {0}) ähnelt.
        /// </summary>
        public static string ROIPersonDenomination {
            get {
                return ResourceManager.GetString("ROIPersonDenomination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Person 1 ähnelt.
        /// </summary>
        public static string ROIPersonLeading {
            get {
                return ResourceManager.GetString("ROIPersonLeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Person {0} ähnelt.
        /// </summary>
        public static string ROIPersonName {
            get {
                return ResourceManager.GetString("ROIPersonName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Person 2 ähnelt.
        /// </summary>
        public static string ROIPersonSecond {
            get {
                return ResourceManager.GetString("ROIPersonSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kantons: ähnelt.
        /// </summary>
        public static string ROIProtocolBlockHeaderNumber {
            get {
                return ResourceManager.GetString("ROIProtocolBlockHeaderNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Grafische Darstellung: ähnelt.
        /// </summary>
        public static string ROIProtocolGraphicBlockTitle {
            get {
                return ResourceManager.GetString("ROIProtocolGraphicBlockTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Fälligkeits-Reinvestment ähnelt.
        /// </summary>
        public static string ROIReinvestment {
            get {
                return ResourceManager.GetString("ROIReinvestment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Netto»-Vorsorgekapital Reinvestment ähnelt.
        /// </summary>
        public static string ROIReinvestmentCapital {
            get {
                return ResourceManager.GetString("ROIReinvestmentCapital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zinssatz Reinvestment ähnelt.
        /// </summary>
        public static string ROIReinvestmentExpectedYieldRate3B {
            get {
                return ResourceManager.GetString("ROIReinvestmentExpectedYieldRate3B", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3b ähnelt.
        /// </summary>
        public static string ROISavingData {
            get {
                return ResourceManager.GetString("ROISavingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechnung Sparmodell 3b ähnelt.
        /// </summary>
        public static string ROISavingModel {
            get {
                return ResourceManager.GetString("ROISavingModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechnung Sparmodell Reinvestment ähnelt.
        /// </summary>
        public static string ROISavingModelReinvestment {
            get {
                return ResourceManager.GetString("ROISavingModelReinvestment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3b-Vorsorgekapital aus bestehenden Spar-/Investitionsverträgen ähnelt.
        /// </summary>
        public static string ROIStartingCapital {
            get {
                return ResourceManager.GetString("ROIStartingCapital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3b-Vorsorgekapital im Jahr Ablaufalter ähnelt.
        /// </summary>
        public static string ROISurplusMaturityCapital {
            get {
                return ResourceManager.GetString("ROISurplusMaturityCapital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbares Einkommen Kanton ähnelt.
        /// </summary>
        public static string ROITaxableIncomeCanton {
            get {
                return ResourceManager.GetString("ROITaxableIncomeCanton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbares Einkommen Bund ähnelt.
        /// </summary>
        public static string ROITaxableIncomeFederal {
            get {
                return ResourceManager.GetString("ROITaxableIncomeFederal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbelastung «Nachher» ähnelt.
        /// </summary>
        public static string ROITaxesAfter {
            get {
                return ResourceManager.GetString("ROITaxesAfter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerbelastung «Vorher» ähnelt.
        /// </summary>
        public static string ROITaxesBefore {
            get {
                return ResourceManager.GetString("ROITaxesBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuern Total ähnelt.
        /// </summary>
        public static string ROITaxesTotal {
            get {
                return ResourceManager.GetString("ROITaxesTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerersparnis für Variante ähnelt.
        /// </summary>
        public static string ROITaxGain {
            get {
                return ResourceManager.GetString("ROITaxGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Angebot inkl. Args ähnelt.
        /// </summary>
        public static string ROITitleOurOffer {
            get {
                return ResourceManager.GetString("ROITitleOurOffer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 3. Säule - Veränderung des Vorsorgeniveaus (inkl. Variante) ähnelt.
        /// </summary>
        public static string ROITitleProvidenceModel {
            get {
                return ResourceManager.GetString("ROITitleProvidenceModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Return-of-Investment-Berechnung ähnelt.
        /// </summary>
        public static string ROITitleReturnOfInvestmentCalculation {
            get {
                return ResourceManager.GetString("ROITitleReturnOfInvestmentCalculation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerdaten ähnelt.
        /// </summary>
        public static string ROITitleTaxData {
            get {
                return ResourceManager.GetString("ROITitleTaxData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesamtes Vorsorgekapital im Ablaufjahr (inkl. allf. Bestehendes) ähnelt.
        /// </summary>
        public static string ROITotalCapitalExpected {
            get {
                return ResourceManager.GetString("ROITotalCapitalExpected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «file» inkl. Reinvestment ähnelt.
        /// </summary>
        public static string ROITotalCapitalInclReinvestment {
            get {
                return ResourceManager.GetString("ROITotalCapitalInclReinvestment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ansparzahlungen insgesamt ähnelt.
        /// </summary>
        public static string ROITotalYearlyPayments {
            get {
                return ResourceManager.GetString("ROITotalYearlyPayments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sparzahlungen gesamt ähnelt.
        /// </summary>
        public static string ROITotalYearlySavings {
            get {
                return ResourceManager.GetString("ROITotalYearlySavings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string ROIVariantDifference {
            get {
                return ResourceManager.GetString("ROIVariantDifference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Total ähnelt.
        /// </summary>
        public static string ROIVariantTotal {
            get {
                return ResourceManager.GetString("ROIVariantTotal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerlicher Spareffekt der Zusatzzahlung Anspardeduktion 3a inkl. jährlichem Sparmodell ähnelt.
        /// </summary>
        public static string ROIYearlyPayment {
            get {
                return ResourceManager.GetString("ROIYearlyPayment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ansparzahlung 3a-Einzahlungskonto ähnelt.
        /// </summary>
        public static string ROIYearlyPayment3aNew {
            get {
                return ResourceManager.GetString("ROIYearlyPayment3aNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl jährliche Ansparzahlungen 3b ähnelt.
        /// </summary>
        public static string ROIYearlyPayments {
            get {
                return ResourceManager.GetString("ROIYearlyPayments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerersparnis für die Einkommenssteuer im Jahr. ähnelt.
        /// </summary>
        public static string ROIYearlyTaxesReductionInformation {
            get {
                return ResourceManager.GetString("ROIYearlyTaxesReductionInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerverbesserungen aus der privaten Vorsorge im Jahr ähnelt.
        /// </summary>
        public static string ROIYearlyTaxGain {
            get {
                return ResourceManager.GetString("ROIYearlyTaxGain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerersparnis pro Jahr Vorsorge Einzelbetrachtung (Kanton + Gemeinde + Kirche) ähnelt.
        /// </summary>
        public static string ROIYearlyTaxSavingsSingleVariant {
            get {
                return ResourceManager.GetString("ROIYearlyTaxSavingsSingleVariant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Steuerersparnis Vergleichsvarianten ähnelt.
        /// </summary>
        public static string ROIYearlyTaxSavingsVariantCompare {
            get {
                return ResourceManager.GetString("ROIYearlyTaxSavingsVariantCompare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die «Konventionelle Verzinsung» Wiederanlagestrategie ähnelt.
        /// </summary>
        public static string RONetConventionalReinvestmentExplain {
            get {
                return ResourceManager.GetString("RONetConventionalReinvestmentExplain", resourceCulture);
            }
        }
    }
}
