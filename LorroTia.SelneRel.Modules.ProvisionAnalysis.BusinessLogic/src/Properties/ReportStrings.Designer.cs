namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ".resx"-Datei und führen dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ReportStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ReportStrings() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties.Repo" +
                            "rtStrings", typeof(ReportStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen mithilfe dieser stark typisierten Ressourcenklasse.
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
        
        internal static string AbbreviationMonthAndDay {
            get {
                return ResourceManager.GetString("AbbreviationMonthAndDay", resourceCulture);
            }
        }
        
        internal static string AbbreviationMonthPlural {
            get {
                return ResourceManager.GetString("AbbreviationMonthPlural", resourceCulture);
            }
        }
        
        internal static string AbbreviationMonthSingular {
            get {
                return ResourceManager.GetString("AbbreviationMonthSingular", resourceCulture);
            }
        }
        
        internal static string AbbreviationYear {
            get {
                return ResourceManager.GetString("AbbreviationYear", resourceCulture);
            }
        }
        
        internal static string AndDelimiter {
            get {
                return ResourceManager.GetString("AndDelimiter", resourceCulture);
            }
        }
        
        internal static string BenefitDescriptionSeparator {
            get {
                return ResourceManager.GetString("BenefitDescriptionSeparator", resourceCulture);
            }
        }
        
        internal static string BenefitDurationInDays {
            get {
                return ResourceManager.GetString("BenefitDurationInDays", resourceCulture);
            }
        }
        
        internal static string BenefitDurationInDaysSingleDay {
            get {
                return ResourceManager.GetString("BenefitDurationInDaysSingleDay", resourceCulture);
            }
        }
        
        internal static string BenefitDurationInMonth {
            get {
                return ResourceManager.GetString("BenefitDurationInMonth", resourceCulture);
            }
        }
        
        internal static string BenefitDurationInMonthSingleMonth {
            get {
                return ResourceManager.GetString("BenefitDurationInMonthSingleMonth", resourceCulture);
            }
        }
        
        internal static string ConsultantCompanyFax {
            get {
                return ResourceManager.GetString("ConsultantCompanyFax", resourceCulture);
            }
        }
        
        internal static string ConsultantCompanyPhone {
            get {
                return ResourceManager.GetString("ConsultantCompanyPhone", resourceCulture);
            }
        }
        
        internal static string ConsultantFax {
            get {
                return ResourceManager.GetString("ConsultantFax", resourceCulture);
            }
        }
        
        internal static string ConsultantMobile {
            get {
                return ResourceManager.GetString("ConsultantMobile", resourceCulture);
            }
        }
        
        internal static string ConsultantPhone {
            get {
                return ResourceManager.GetString("ConsultantPhone", resourceCulture);
            }
        }
        
        internal static string Delimiter {
            get {
                return ResourceManager.GetString("Delimiter", resourceCulture);
            }
        }
        
        internal static string LobProtocolAccident {
            get {
                return ResourceManager.GetString("LobProtocolAccident", resourceCulture);
            }
        }
        
        internal static string LobProtocolAge {
            get {
                return ResourceManager.GetString("LobProtocolAge", resourceCulture);
            }
        }
        
        internal static string LobProtocolAgeGroup {
            get {
                return ResourceManager.GetString("LobProtocolAgeGroup", resourceCulture);
            }
        }
        
        internal static string LobProtocolAmount {
            get {
                return ResourceManager.GetString("LobProtocolAmount", resourceCulture);
            }
        }
        
        internal static string LobProtocolBase {
            get {
                return ResourceManager.GetString("LobProtocolBase", resourceCulture);
            }
        }
        
        internal static string LobProtocolBaseData {
            get {
                return ResourceManager.GetString("LobProtocolBaseData", resourceCulture);
            }
        }
        
        internal static string LobProtocolBenefits {
            get {
                return ResourceManager.GetString("LobProtocolBenefits", resourceCulture);
            }
        }
        
        internal static string LobProtocolBridgingPension {
            get {
                return ResourceManager.GetString("LobProtocolBridgingPension", resourceCulture);
            }
        }
        
        internal static string LobProtocolBridgingPensionWithDescription {
            get {
                return ResourceManager.GetString("LobProtocolBridgingPensionWithDescription", resourceCulture);
            }
        }
        
        internal static string LobProtocolCapitalAt {
            get {
                return ResourceManager.GetString("LobProtocolCapitalAt", resourceCulture);
            }
        }
        
        internal static string LobProtocolConversionRate {
            get {
                return ResourceManager.GetString("LobProtocolConversionRate", resourceCulture);
            }
        }
        
        internal static string LobProtocolCoordinationDeduction {
            get {
                return ResourceManager.GetString("LobProtocolCoordinationDeduction", resourceCulture);
            }
        }
        
        internal static string LobProtocolCurrentSituation {
            get {
                return ResourceManager.GetString("LobProtocolCurrentSituation", resourceCulture);
            }
        }
        
        internal static string LobProtocolDateOfBirth {
            get {
                return ResourceManager.GetString("LobProtocolDateOfBirth", resourceCulture);
            }
        }
        
        internal static string LobProtocolDeathCapital {
            get {
                return ResourceManager.GetString("LobProtocolDeathCapital", resourceCulture);
            }
        }
        
        internal static string LobProtocolDeathCapitalInsuredIncome {
            get {
                return ResourceManager.GetString("LobProtocolDeathCapitalInsuredIncome", resourceCulture);
            }
        }
        
        internal static string LobProtocolDisabilityChildrenPension {
            get {
                return ResourceManager.GetString("LobProtocolDisabilityChildrenPension", resourceCulture);
            }
        }
        
        internal static string LobProtocolDisabilityPension {
            get {
                return ResourceManager.GetString("LobProtocolDisabilityPension", resourceCulture);
            }
        }
        
        internal static string LobProtocolEmployment {
            get {
                return ResourceManager.GetString("LobProtocolEmployment", resourceCulture);
            }
        }
        
        internal static string LobProtocolExistingRetirementCapital {
            get {
                return ResourceManager.GetString("LobProtocolExistingRetirementCapital", resourceCulture);
            }
        }
        
        internal static string LobProtocolFirstFinalRetirementAge {
            get {
                return ResourceManager.GetString("LobProtocolFirstFinalRetirementAge", resourceCulture);
            }
        }
        
        internal static string LobProtocolFrom {
            get {
                return ResourceManager.GetString("LobProtocolFrom", resourceCulture);
            }
        }
        
        internal static string LobProtocolGender {
            get {
                return ResourceManager.GetString("LobProtocolGender", resourceCulture);
            }
        }
        
        internal static string LobProtocolGrossIncome {
            get {
                return ResourceManager.GetString("LobProtocolGrossIncome", resourceCulture);
            }
        }
        
        internal static string LobProtocolHeaderBelongsTo {
            get {
                return ResourceManager.GetString("LobProtocolHeaderBelongsTo", resourceCulture);
            }
        }
        
        internal static string LobProtocolHeaderChildren {
            get {
                return ResourceManager.GetString("LobProtocolHeaderChildren", resourceCulture);
            }
        }
        
        internal static string LobProtocolHeaderChildrenPensionUntil {
            get {
                return ResourceManager.GetString("LobProtocolHeaderChildrenPensionUntil", resourceCulture);
            }
        }
        
        internal static string LobProtocolHeaderDateOfBirth {
            get {
                return ResourceManager.GetString("LobProtocolHeaderDateOfBirth", resourceCulture);
            }
        }
        
        internal static string LobProtocolIllness {
            get {
                return ResourceManager.GetString("LobProtocolIllness", resourceCulture);
            }
        }
        
        internal static string LobProtocolIncome {
            get {
                return ResourceManager.GetString("LobProtocolIncome", resourceCulture);
            }
        }
        
        internal static string LobProtocolInsuredPerson {
            get {
                return ResourceManager.GetString("LobProtocolInsuredPerson", resourceCulture);
            }
        }
        
        internal static string LobProtocolInsuredSalary {
            get {
                return ResourceManager.GetString("LobProtocolInsuredSalary", resourceCulture);
            }
        }
        
        internal static string LobProtocolInsurer {
            get {
                return ResourceManager.GetString("LobProtocolInsurer", resourceCulture);
            }
        }
        
        internal static string LobProtocolInterests {
            get {
                return ResourceManager.GetString("LobProtocolInterests", resourceCulture);
            }
        }
        
        internal static string LobProtocolMandatory {
            get {
                return ResourceManager.GetString("LobProtocolMandatory", resourceCulture);
            }
        }
        
        internal static string LobProtocolMonthDescription {
            get {
                return ResourceManager.GetString("LobProtocolMonthDescription", resourceCulture);
            }
        }
        
        internal static string LobProtocolMonthPlural {
            get {
                return ResourceManager.GetString("LobProtocolMonthPlural", resourceCulture);
            }
        }
        
        internal static string LobProtocolMonthSingular {
            get {
                return ResourceManager.GetString("LobProtocolMonthSingular", resourceCulture);
            }
        }
        
        internal static string LobProtocolOrphansPension {
            get {
                return ResourceManager.GetString("LobProtocolOrphansPension", resourceCulture);
            }
        }
        
        internal static string LobProtocolPlandefinition {
            get {
                return ResourceManager.GetString("LobProtocolPlandefinition", resourceCulture);
            }
        }
        
        internal static string LobProtocolPlanType {
            get {
                return ResourceManager.GetString("LobProtocolPlanType", resourceCulture);
            }
        }
        
        internal static string LobProtocolProjectedCapitalWithInterests {
            get {
                return ResourceManager.GetString("LobProtocolProjectedCapitalWithInterests", resourceCulture);
            }
        }
        
        internal static string LobProtocolProjectedCapitalWithoutInterests {
            get {
                return ResourceManager.GetString("LobProtocolProjectedCapitalWithoutInterests", resourceCulture);
            }
        }
        
        internal static string LobProtocolRetirementAgeAndYear {
            get {
                return ResourceManager.GetString("LobProtocolRetirementAgeAndYear", resourceCulture);
            }
        }
        
        internal static string LobProtocolRetirementBenefitsADesiredPartialRetirement {
            get {
                return ResourceManager.GetString("LobProtocolRetirementBenefitsADesiredPartialRetirement", resourceCulture);
            }
        }
        
        internal static string LobProtocolRetirementBenefitsAtFinalDesiredRetirement {
            get {
                return ResourceManager.GetString("LobProtocolRetirementBenefitsAtFinalDesiredRetirement", resourceCulture);
            }
        }
        
        internal static string LobProtocolRetirementBenefitsAtRegularRetirement {
            get {
                return ResourceManager.GetString("LobProtocolRetirementBenefitsAtRegularRetirement", resourceCulture);
            }
        }
        
        internal static string LobProtocolRetirementBenefitsPart {
            get {
                return ResourceManager.GetString("LobProtocolRetirementBenefitsPart", resourceCulture);
            }
        }
        
        internal static string LobProtocolRetirementChildrenPension {
            get {
                return ResourceManager.GetString("LobProtocolRetirementChildrenPension", resourceCulture);
            }
        }
        
        internal static string LobProtocolRetirementPensions {
            get {
                return ResourceManager.GetString("LobProtocolRetirementPensions", resourceCulture);
            }
        }
        
        internal static string LobProtocolRisk {
            get {
                return ResourceManager.GetString("LobProtocolRisk", resourceCulture);
            }
        }
        
        internal static string LobProtocolRiskBenefits {
            get {
                return ResourceManager.GetString("LobProtocolRiskBenefits", resourceCulture);
            }
        }
        
        internal static string LobProtocolSalaryDefinitionRetiremment {
            get {
                return ResourceManager.GetString("LobProtocolSalaryDefinitionRetiremment", resourceCulture);
            }
        }
        
        internal static string LobProtocolSalaryDefinitionRisk {
            get {
                return ResourceManager.GetString("LobProtocolSalaryDefinitionRisk", resourceCulture);
            }
        }
        
        internal static string LobProtocolSavingContributions {
            get {
                return ResourceManager.GetString("LobProtocolSavingContributions", resourceCulture);
            }
        }
        
        internal static string LobProtocolSupplementary {
            get {
                return ResourceManager.GetString("LobProtocolSupplementary", resourceCulture);
            }
        }
        
        internal static string LobProtocolSurvivorPension {
            get {
                return ResourceManager.GetString("LobProtocolSurvivorPension", resourceCulture);
            }
        }
        
        internal static string LobProtocolTo {
            get {
                return ResourceManager.GetString("LobProtocolTo", resourceCulture);
            }
        }
        
        internal static string LobProtocolTotal {
            get {
                return ResourceManager.GetString("LobProtocolTotal", resourceCulture);
            }
        }
        
        internal static string LobProtocolWaitingPeriod {
            get {
                return ResourceManager.GetString("LobProtocolWaitingPeriod", resourceCulture);
            }
        }
        
        internal static string Numbering {
            get {
                return ResourceManager.GetString("Numbering", resourceCulture);
            }
        }
        
        internal static string OasiProtocolAccordingToSeparateList {
            get {
                return ResourceManager.GetString("OasiProtocolAccordingToSeparateList", resourceCulture);
            }
        }
        
        internal static string OasiProtocolAge {
            get {
                return ResourceManager.GetString("OasiProtocolAge", resourceCulture);
            }
        }
        
        internal static string OasiProtocolAverageIncome {
            get {
                return ResourceManager.GetString("OasiProtocolAverageIncome", resourceCulture);
            }
        }
        
        internal static string OasiProtocolBasiData {
            get {
                return ResourceManager.GetString("OasiProtocolBasiData", resourceCulture);
            }
        }
        
        internal static string OasiProtocolBeforeMarriage {
            get {
                return ResourceManager.GetString("OasiProtocolBeforeMarriage", resourceCulture);
            }
        }
        
        internal static string OasiProtocolCalcualtionWithMinimalIncome {
            get {
                return ResourceManager.GetString("OasiProtocolCalcualtionWithMinimalIncome", resourceCulture);
            }
        }
        
        internal static string OasiProtocolCalculationWithMaximalIncome {
            get {
                return ResourceManager.GetString("OasiProtocolCalculationWithMaximalIncome", resourceCulture);
            }
        }
        
        internal static string OasiProtocolDeathPension {
            get {
                return ResourceManager.GetString("OasiProtocolDeathPension", resourceCulture);
            }
        }
        
        internal static string OasiProtocolDesiredRetirementAgeAndYear {
            get {
                return ResourceManager.GetString("OasiProtocolDesiredRetirementAgeAndYear", resourceCulture);
            }
        }
        
        internal static string OasiProtocolDeterminingIncomeRetirement {
            get {
                return ResourceManager.GetString("OasiProtocolDeterminingIncomeRetirement", resourceCulture);
            }
        }
        
        internal static string OasiProtocolDeterminingIncomeToday {
            get {
                return ResourceManager.GetString("OasiProtocolDeterminingIncomeToday", resourceCulture);
            }
        }
        
        internal static string OasiProtocolDisabilityPension {
            get {
                return ResourceManager.GetString("OasiProtocolDisabilityPension", resourceCulture);
            }
        }
        
        internal static string OasiProtocolDuringMarriage {
            get {
                return ResourceManager.GetString("OasiProtocolDuringMarriage", resourceCulture);
            }
        }
        
        internal static string OasiProtocolEducationalCredits {
            get {
                return ResourceManager.GetString("OasiProtocolEducationalCredits", resourceCulture);
            }
        }
        
        internal static string OasiProtocolEntryYear {
            get {
                return ResourceManager.GetString("OasiProtocolEntryYear", resourceCulture);
            }
        }
        
        internal static string OasiProtocolExpectedUntilRetirement {
            get {
                return ResourceManager.GetString("OasiProtocolExpectedUntilRetirement", resourceCulture);
            }
        }
        
        internal static string OasiProtocolFutureValues {
            get {
                return ResourceManager.GetString("OasiProtocolFutureValues", resourceCulture);
            }
        }
        
        internal static string OasiProtocolGender {
            get {
                return ResourceManager.GetString("OasiProtocolGender", resourceCulture);
            }
        }
        
        internal static string OasiProtocolHyphen {
            get {
                return ResourceManager.GetString("OasiProtocolHyphen", resourceCulture);
            }
        }
        
        internal static string OasiProtocolIExcerptIndividualAccount {
            get {
                return ResourceManager.GetString("OasiProtocolIExcerptIndividualAccount", resourceCulture);
            }
        }
        
        internal static string OasiProtocolIK {
            get {
                return ResourceManager.GetString("OasiProtocolIK", resourceCulture);
            }
        }
        
        internal static string OasiProtocolIncome {
            get {
                return ResourceManager.GetString("OasiProtocolIncome", resourceCulture);
            }
        }
        
        internal static string OasiProtocolInTheDeathOf {
            get {
                return ResourceManager.GetString("OasiProtocolInTheDeathOf", resourceCulture);
            }
        }
        
        internal static string OasiProtocolInTheEventOfInvalidityBy {
            get {
                return ResourceManager.GetString("OasiProtocolInTheEventOfInvalidityBy", resourceCulture);
            }
        }
        
        internal static string OasiProtocolMissingYears {
            get {
                return ResourceManager.GetString("OasiProtocolMissingYears", resourceCulture);
            }
        }
        
        internal static string OasiProtocolPartnership {
            get {
                return ResourceManager.GetString("OasiProtocolPartnership", resourceCulture);
            }
        }
        
        internal static string OasiProtocolPension {
            get {
                return ResourceManager.GetString("OasiProtocolPension", resourceCulture);
            }
        }
        
        internal static string OasiProtocolPensionFrom {
            get {
                return ResourceManager.GetString("OasiProtocolPensionFrom", resourceCulture);
            }
        }
        
        internal static string OasiProtocolRemarks {
            get {
                return ResourceManager.GetString("OasiProtocolRemarks", resourceCulture);
            }
        }
        
        internal static string OasiProtocolRetirementPension {
            get {
                return ResourceManager.GetString("OasiProtocolRetirementPension", resourceCulture);
            }
        }
        
        internal static string OasiProtocolThereOfChildren {
            get {
                return ResourceManager.GetString("OasiProtocolThereOfChildren", resourceCulture);
            }
        }
        
        internal static string OasiProtocolYear {
            get {
                return ResourceManager.GetString("OasiProtocolYear", resourceCulture);
            }
        }
        
        internal static string OasiProtocolYears {
            get {
                return ResourceManager.GetString("OasiProtocolYears", resourceCulture);
            }
        }
        
        internal static string OasiProtocolYearYearsFormat {
            get {
                return ResourceManager.GetString("OasiProtocolYearYearsFormat", resourceCulture);
            }
        }
        
        internal static string OnePageNoBenefits {
            get {
                return ResourceManager.GetString("OnePageNoBenefits", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewBlockTitleDeath {
            get {
                return ResourceManager.GetString("OnePageOverviewBlockTitleDeath", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewBlockTitleDisabilityLongTerm {
            get {
                return ResourceManager.GetString("OnePageOverviewBlockTitleDisabilityLongTerm", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewBlockTitleDisabilityShortTerm {
            get {
                return ResourceManager.GetString("OnePageOverviewBlockTitleDisabilityShortTerm", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewBlockTitleRetirement {
            get {
                return ResourceManager.GetString("OnePageOverviewBlockTitleRetirement", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewColumnTitleCausedByAccident {
            get {
                return ResourceManager.GetString("OnePageOverviewColumnTitleCausedByAccident", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewColumnTitleCausedByIllness {
            get {
                return ResourceManager.GetString("OnePageOverviewColumnTitleCausedByIllness", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDeathRowTitleFirstPillarPension {
            get {
                return ResourceManager.GetString("OnePageOverviewDeathRowTitleFirstPillarPension", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDeathRowTitleSecondPillarCapital {
            get {
                return ResourceManager.GetString("OnePageOverviewDeathRowTitleSecondPillarCapital", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDeathRowTitleSecondPillarPension {
            get {
                return ResourceManager.GetString("OnePageOverviewDeathRowTitleSecondPillarPension", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDeathRowTitleThirdPillarCapitalExisting {
            get {
                return ResourceManager.GetString("OnePageOverviewDeathRowTitleThirdPillarCapitalExisting", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDeathRowTitleThirdPillarCapitalOffers {
            get {
                return ResourceManager.GetString("OnePageOverviewDeathRowTitleThirdPillarCapitalOffers", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDeathRowTitleThirdPillarPensionExisting {
            get {
                return ResourceManager.GetString("OnePageOverviewDeathRowTitleThirdPillarPensionExisting", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDeathRowTitleThirdPillarPensionOffers {
            get {
                return ResourceManager.GetString("OnePageOverviewDeathRowTitleThirdPillarPensionOffers", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityLongTermRowTitleFirstPillarPension {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityLongTermRowTitleFirstPillarPension", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityLongTermRowTitleSecondPillarCapital {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityLongTermRowTitleSecondPillarCapital", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityLongTermRowTitleSecondPillarPension {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityLongTermRowTitleSecondPillarPension", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityLongTermRowTitleThirdPillarCapitalExisting {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityLongTermRowTitleThirdPillarCapitalExisting", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityLongTermRowTitleThirdPillarCapitalOffers {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityLongTermRowTitleThirdPillarCapitalOffers", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityLongTermRowTitleThirdPillarPensionExisting {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityLongTermRowTitleThirdPillarPensionExisting", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityLongTermRowTitleThirdPillarPensionOffers {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityLongTermRowTitleThirdPillarPensionOffers", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityShortTermFromDay {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityShortTermFromDay", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewDisabilityShortTermRowTitleBenefitsMonthly {
            get {
                return ResourceManager.GetString("OnePageOverviewDisabilityShortTermRowTitleBenefitsMonthly", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewMonthlyAverageBenefits {
            get {
                return ResourceManager.GetString("OnePageOverviewMonthlyAverageBenefits", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewMonthlyAverageFundingGap {
            get {
                return ResourceManager.GetString("OnePageOverviewMonthlyAverageFundingGap", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementColumnHeaderFromAge {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementColumnHeaderFromAge", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementColumnHeaderFromAgeWithoutSpouse {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementColumnHeaderFromAgeWithoutSpouse", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementColumnHeaderFromAgeWithSpouse {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementColumnHeaderFromAgeWithSpouse", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementRowTitleFirstPillarPension {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementRowTitleFirstPillarPension", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementRowTitleSecondPillarCapital {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementRowTitleSecondPillarCapital", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementRowTitleSecondPillarPension {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementRowTitleSecondPillarPension", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementRowTitleThirdPillarCapitalExisting {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementRowTitleThirdPillarCapitalExisting", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementRowTitleThirdPillarCapitalOffers {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementRowTitleThirdPillarCapitalOffers", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementRowTitleThirdPillarPensionExisting {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementRowTitleThirdPillarPensionExisting", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRetirementRowTitleThirdPillarPensionOffers {
            get {
                return ResourceManager.GetString("OnePageOverviewRetirementRowTitleThirdPillarPensionOffers", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRowTitleCapitals {
            get {
                return ResourceManager.GetString("OnePageOverviewRowTitleCapitals", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRowTitlePensions {
            get {
                return ResourceManager.GetString("OnePageOverviewRowTitlePensions", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewRowTitleTotal {
            get {
                return ResourceManager.GetString("OnePageOverviewRowTitleTotal", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewShortTermRowFootLineFirstDay {
            get {
                return ResourceManager.GetString("OnePageOverviewShortTermRowFootLineFirstDay", resourceCulture);
            }
        }
        
        internal static string OnePageOverviewTitle {
            get {
                return ResourceManager.GetString("OnePageOverviewTitle", resourceCulture);
            }
        }
        
        internal static string PIPE {
            get {
                return ResourceManager.GetString("PIPE", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisAdditionLegendNoteLifetimePension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisAdditionLegendNoteLifetimePension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisAdditionLegendNoteNeedFilling {
            get {
                return ResourceManager.GetString("ProvisionAnalysisAdditionLegendNoteNeedFilling", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisAnnualFundingGapTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisAnnualFundingGapTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisAnnualNeedTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisAnnualNeedTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAccidentInsurance {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAccidentInsurance", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAccidentInsuranceDisabilityCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAccidentInsuranceDisabilityCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAccidentInsuranceDisabilityPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAccidentInsuranceDisabilityPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAccidentInsuranceInsuredIncome {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAccidentInsuranceInsuredIncome", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAccidentInsuranceSupplementaryDeathCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAccidentInsuranceSupplementaryDeathCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAccidentInsuranceSupplementaryInsuredIncome {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAccidentInsuranceSupplementaryInsuredIncome", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAccidentInsuranceSupplementarySurvivorsPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAccidentInsuranceSupplementarySurvivorsPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetDeathCapitalAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetDeathCapitalAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetDeathCapitalIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetDeathCapitalIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetDeathPensionAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetDeathPensionAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetDeathPensionIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetDeathPensionIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetDisabilityCapitalAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetDisabilityCapitalAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetDisabilityCapitalIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetDisabilityCapitalIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetDisabilityPensionAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetDisabilityPensionAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetDisabilityPensionIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetDisabilityPensionIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetRetirementCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetRetirementCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssets {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssets", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataAssetYearlyRetirementPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataAssetYearlyRetirementPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataBirthDate {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataBirthDate", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataCalculationMethod {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataCalculationMethod", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataCantonMunicipality {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataCantonMunicipality", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataCantonMunicipalityFormat {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataCantonMunicipalityFormat", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataChildren {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataChildren", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataChildrenBelongsTo {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataChildrenBelongsTo", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataChildrenPensionUntilAge {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataChildrenPensionUntilAge", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataChildrenResponsibilityBoth {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataChildrenResponsibilityBoth", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataChildrenResponsibilityNone {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataChildrenResponsibilityNone", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataChildrenWithoutName {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataChildrenWithoutName", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataDenomination {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataDenomination", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataDisabilityAccidentShortTerm {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataDisabilityAccidentShortTerm", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataDisabilityCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataDisabilityCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataDisabilityIllnessShortTerm {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataDisabilityIllnessShortTerm", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataEducationalCredits {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataEducationalCredits", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataEducationalCreditsUntilRetirement {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataEducationalCreditsUntilRetirement", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataEducationalCreditsUntilToday {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataEducationalCreditsUntilToday", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataFirstPillarIncome {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataFirstPillarIncome", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataInclAssets {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataInclAssets", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataInclIncome {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataInclIncome", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataInclOffers {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataInclOffers", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataInclShortTermDisability {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataInclShortTermDisability", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataInclSpouse {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataInclSpouse", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataInclTaxes {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataInclTaxes", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataInflationAssumption {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataInflationAssumption", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLob {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLob", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobAccidentPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobAccidentPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobDeathCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobDeathCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobDisabilityChildrenPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobDisabilityChildrenPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobDisabilityPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobDisabilityPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobEstimatedWithInterestsCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobEstimatedWithInterestsCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobEstimatedWithoutIntrestsCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobEstimatedWithoutIntrestsCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobExistingCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobExistingCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobOrphansPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobOrphansPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobPensionAge {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobPensionAge", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobRetirementAgeDescription {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobRetirementAgeDescription", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobRetirementChildrenPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobRetirementChildrenPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobRetirementChildrenPensionWithInterest {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobRetirementChildrenPensionWithInterest", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobRetirementChildrenPensionWithOutInterest {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobRetirementChildrenPensionWithOutInterest", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobRetirementPensionWithInterests {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobRetirementPensionWithInterests", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobRetirementPensionWithoutInterests {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobRetirementPensionWithoutInterests", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobSurvivorsPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobSurvivorsPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobTaxesOnDeathCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobTaxesOnDeathCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobTaxesOnEstimatedCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobTaxesOnEstimatedCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataLobTheoreticalInvestmentCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataLobTheoreticalInvestmentCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataMissingContributionYears {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataMissingContributionYears", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataNeeds {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataNeeds", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataNeedsDeath {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataNeedsDeath", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataNeedsDisability {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataNeedsDisability", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataNeedsDisabilityShortTerm {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataNeedsDisabilityShortTerm", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataNeedsPensioning {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataNeedsPensioning", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataNoChildren {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataNoChildren", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataOasiEducationalCredits {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataOasiEducationalCredits", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataOasiEntryYear {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataOasiEntryYear", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataOasiIncomeBeforeMarriage {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataOasiIncomeBeforeMarriage", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataOasiIncomeDuringMarriage {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataOasiIncomeDuringMarriage", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataOasiIncomeUntilPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataOasiIncomeUntilPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataOasiPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataOasiPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataParish {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataParish", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataPersonalData {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataPersonalData", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataPersonName {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataPersonName", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataPlanedPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataPlanedPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataReturnOnCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataReturnOnCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataSetting {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataSetting", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataShortTermDisabilityDailyAllowance {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataShortTermDisabilityDailyAllowance", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataShortTermDisabilityDailyAllowanceEmptyDescription {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataShortTermDisabilityDailyAllowanceEmptyDescription", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataShortTermDisabilityWageContinuation {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataShortTermDisabilityWageContinuation", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataTaxData {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataTaxData", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataTaxesOnThirdPillarExpectedRetirementCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataTaxesOnThirdPillarExpectedRetirementCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarAnnualPremium {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarAnnualPremium", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarDeathCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarDeathCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarDisabilityCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarDisabilityCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarDisabilityPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarDisabilityPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarExisting {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarExisting", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarExistingCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarExistingCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarExpectedRetirementCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarExpectedRetirementCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarExpirationAgeDescription {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarExpirationAgeDescription", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarOffered {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarOffered", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarOrphansPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarOrphansPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarPremiumWaiver {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarPremiumWaiver", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarRetirementChildrenPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarRetirementChildrenPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarRetirementPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarRetirementPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarSurvivorsPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarSurvivorsPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarTaxesOnDeathCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarTaxesOnDeathCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataThirdPillarTaxesOnDisabilityCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataThirdPillarTaxesOnDisabilityCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataUseCapitalAsPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataUseCapitalAsPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataWithInterests {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataWithInterests", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisBasicDataWithoutInterests {
            get {
                return ResourceManager.GetString("ProvisionAnalysisBasicDataWithoutInterests", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentBasicData {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentBasicData", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentBenefitsDeathAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentBenefitsDeathAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentBenefitsDeathIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentBenefitsDeathIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentBenefitsDisabilityAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentBenefitsDisabilityAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentBenefitsDisabilityIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentBenefitsDisabilityIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentBenefitsPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentBenefitsPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentIntroduction {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentIntroduction", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentPersonOverview {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentPersonOverview", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentRiskBenefits {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentRiskBenefits", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentTitlePage {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentTitlePage", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisContentTotalOverview {
            get {
                return ResourceManager.GetString("ProvisionAnalysisContentTotalOverview", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailBenefitDescription {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailBenefitDescription", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailBenefits {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailBenefits", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailBlockTitleMonthlyValue {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailBlockTitleMonthlyValue", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailBlockTitleShortTerm {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailBlockTitleShortTerm", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitleAmount {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitleAmount", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitlePercentOfNeed {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitlePercentOfNeed", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitlePeriod {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitlePeriod", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitleShortTimeFrom {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitleShortTimeFrom", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitleShortTimeTo {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitleShortTimeTo", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitleTimePoint {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitleTimePoint", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitleTimeRange {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitleTimeRange", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitleTotalBenefits {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitleTotalBenefits", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailColumnTitleType {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailColumnTitleType", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailDeathAccidentTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailDeathAccidentTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailDeathIllnessTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailDeathIllnessTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailDisabilityAccidentTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailDisabilityAccidentTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailDisabilityIllnessTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailDisabilityIllnessTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailDurationFormat {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailDurationFormat", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailFundingGap {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailFundingGap", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailFundingGapDescriptionUntilCertainAge {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailFundingGapDescriptionUntilCertainAge", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailFundingGapDescriptionUntilCertainAgeOfSpouse {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailFundingGapDescriptionUntilCertainAgeOfSpouse", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailFundingGapNoGapAmount {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailFundingGapNoGapAmount", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailNeed {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailNeed", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionAsset {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionAsset", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionFirstPillar {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionFirstPillar", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionGraphicTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionGraphicTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionSecondPillar {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionSecondPillar", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionThirdPillar {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionThirdPillar", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionThirdPillarPlanned {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionThirdPillarPlanned", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionTotal {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionTotal", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionTotalSign {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionTotalSign", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailPensionTotalSignNote {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailPensionTotalSignNote", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailRetirementTitleFormatWithoutSpouse {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailRetirementTitleFormatWithoutSpouse", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailTimeFromFormat {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailTimeFromFormat", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailTimeSpanOnlyOneYearFormat {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailTimeSpanOnlyOneYearFormat", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailTypeAsCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailTypeAsCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailTypeAsPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailTypeAsPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailTypeCapital {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailTypeCapital", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisDetailTypePension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisDetailTypePension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisFamilyTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisFamilyTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisFirstnameLastname {
            get {
                return ResourceManager.GetString("ProvisionAnalysisFirstnameLastname", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisFundingGapCovered {
            get {
                return ResourceManager.GetString("ProvisionAnalysisFundingGapCovered", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisIntroductionClosing {
            get {
                return ResourceManager.GetString("ProvisionAnalysisIntroductionClosing", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisIntroductionSalutation {
            get {
                return ResourceManager.GetString("ProvisionAnalysisIntroductionSalutation", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisIntroductionSalutationFamily {
            get {
                return ResourceManager.GetString("ProvisionAnalysisIntroductionSalutationFamily", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisIntroductionTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisIntroductionTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisOasiIndividualAccountRetirementRelevantIncome {
            get {
                return ResourceManager.GetString("ProvisionAnalysisOasiIndividualAccountRetirementRelevantIncome", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisOasiIndividualAccountRiskRelevantIncome {
            get {
                return ResourceManager.GetString("ProvisionAnalysisOasiIndividualAccountRiskRelevantIncome", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisPersonOverviewAccident {
            get {
                return ResourceManager.GetString("ProvisionAnalysisPersonOverviewAccident", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisPersonOverviewDeath {
            get {
                return ResourceManager.GetString("ProvisionAnalysisPersonOverviewDeath", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisPersonOverviewDisability {
            get {
                return ResourceManager.GetString("ProvisionAnalysisPersonOverviewDisability", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisPersonOverviewIllness {
            get {
                return ResourceManager.GetString("ProvisionAnalysisPersonOverviewIllness", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisPersonOverviewLegend {
            get {
                return ResourceManager.GetString("ProvisionAnalysisPersonOverviewLegend", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisPersonOverviewPension {
            get {
                return ResourceManager.GetString("ProvisionAnalysisPersonOverviewPension", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisPersonOverviewTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisPersonOverviewTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisProtocolWithInterest {
            get {
                return ResourceManager.GetString("ProvisionAnalysisProtocolWithInterest", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisSalutation {
            get {
                return ResourceManager.GetString("ProvisionAnalysisSalutation", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisSalutationFamily {
            get {
                return ResourceManager.GetString("ProvisionAnalysisSalutationFamily", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisSalutationFemale {
            get {
                return ResourceManager.GetString("ProvisionAnalysisSalutationFemale", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisSalutationMale {
            get {
                return ResourceManager.GetString("ProvisionAnalysisSalutationMale", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisSalutationTemplate {
            get {
                return ResourceManager.GetString("ProvisionAnalysisSalutationTemplate", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisSalutationTemplateCouple {
            get {
                return ResourceManager.GetString("ProvisionAnalysisSalutationTemplateCouple", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisTitleFirstnameLastname {
            get {
                return ResourceManager.GetString("ProvisionAnalysisTitleFirstnameLastname", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisTotalOverviewTitle {
            get {
                return ResourceManager.GetString("ProvisionAnalysisTotalOverviewTitle", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisYourConsultant {
            get {
                return ResourceManager.GetString("ProvisionAnalysisYourConsultant", resourceCulture);
            }
        }
        
        internal static string ProvisionAnalysisZipCity {
            get {
                return ResourceManager.GetString("ProvisionAnalysisZipCity", resourceCulture);
            }
        }
        
        internal static string RetirementAgeAndYear {
            get {
                return ResourceManager.GetString("RetirementAgeAndYear", resourceCulture);
            }
        }
        
        internal static string ShortTermAccidenctRowFootLineFirstDay {
            get {
                return ResourceManager.GetString("ShortTermAccidenctRowFootLineFirstDay", resourceCulture);
            }
        }
        
        internal static string ShortTermIllnessRowFootLineFirstDay {
            get {
                return ResourceManager.GetString("ShortTermIllnessRowFootLineFirstDay", resourceCulture);
            }
        }
        
        internal static string ShortTermTotalBlockBenefits {
            get {
                return ResourceManager.GetString("ShortTermTotalBlockBenefits", resourceCulture);
            }
        }
        
        internal static string ShortTermTotalBlockDescription {
            get {
                return ResourceManager.GetString("ShortTermTotalBlockDescription", resourceCulture);
            }
        }
        
        internal static string ShortTermTotalBlockDescriptionText {
            get {
                return ResourceManager.GetString("ShortTermTotalBlockDescriptionText", resourceCulture);
            }
        }
        
        internal static string ShortTermTotalBlockNeed {
            get {
                return ResourceManager.GetString("ShortTermTotalBlockNeed", resourceCulture);
            }
        }
        
        internal static string ShortTermTotalBlockPercentageOfNeed {
            get {
                return ResourceManager.GetString("ShortTermTotalBlockPercentageOfNeed", resourceCulture);
            }
        }
        
        internal static string ShortTermTotalBlockPeriod {
            get {
                return ResourceManager.GetString("ShortTermTotalBlockPeriod", resourceCulture);
            }
        }
        
        internal static string ShortTermTotalBlockPeriodText {
            get {
                return ResourceManager.GetString("ShortTermTotalBlockPeriodText", resourceCulture);
            }
        }
        
        internal static string Space {
            get {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }
        
        internal static string UVG {
            get {
                return ResourceManager.GetString("UVG", resourceCulture);
            }
        }
        
        internal static string UVGZ {
            get {
                return ResourceManager.GetString("UVGZ", resourceCulture);
            }
        }
        
        internal static string ValueMixed {
            get {
                return ResourceManager.GetString("ValueMixed", resourceCulture);
            }
        }
        
        internal static string ValueNo {
            get {
                return ResourceManager.GetString("ValueNo", resourceCulture);
            }
        }
        
        internal static string ValueYes {
            get {
                return ResourceManager.GetString("ValueYes", resourceCulture);
            }
        }
    }
}
