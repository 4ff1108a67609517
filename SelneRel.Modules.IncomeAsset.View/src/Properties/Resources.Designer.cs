#pragma warning disable 1591

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorroTia.SelneRel.Modules.IncomeAsset.View.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string ActivationModeEnumProgression {
            get {
                return ResourceManager.GetString("ActivationModeEnumProgression", resourceCulture);
            }
        }
        
        internal static string ActivationModeEnumRankingList {
            get {
                return ResourceManager.GetString("ActivationModeEnumRankingList", resourceCulture);
            }
        }
        
        internal static string AreRecoveryLossesIncurredAbroadNo {
            get {
                return ResourceManager.GetString("AreRecoveryLossesIncurredAbroadNo", resourceCulture);
            }
        }
        
        internal static string AreRecoveryLossesIncurredAbroadYes {
            get {
                return ResourceManager.GetString("AreRecoveryLossesIncurredAbroadYes", resourceCulture);
            }
        }
        
        internal static string AssetComboboxItemIsBusinessAsset {
            get {
                return ResourceManager.GetString("AssetComboboxItemIsBusinessAsset", resourceCulture);
            }
        }
        
        internal static string AssetComboboxItemIsPrivateAsset {
            get {
                return ResourceManager.GetString("AssetComboboxItemIsPrivateAsset", resourceCulture);
            }
        }
        
        internal static string BusinessAssetsToolTipText {
            get {
                return ResourceManager.GetString("BusinessAssetsToolTipText", resourceCulture);
            }
        }
        
        internal static string BusinessAssetsToolTipTitle {
            get {
                return ResourceManager.GetString("BusinessAssetsToolTipTitle", resourceCulture);
            }
        }
        
        internal static string ChildrenDeductionTooltipFormat {
            get {
                return ResourceManager.GetString("ChildrenDeductionTooltipFormat", resourceCulture);
            }
        }
        
        internal static string ChildrenDeductionTooltipTitle {
            get {
                return ResourceManager.GetString("ChildrenDeductionTooltipTitle", resourceCulture);
            }
        }
        
        internal static string ColumnPermilleMaskNumeric {
            get {
                return ResourceManager.GetString("ColumnPermilleMaskNumeric", resourceCulture);
            }
        }
        
        internal static string ContextualTabIncomeCaption {
            get {
                return ResourceManager.GetString("ContextualTabIncomeCaption", resourceCulture);
            }
        }
        
        internal static string DefaultColumnDescriptionCanton {
            get {
                return ResourceManager.GetString("DefaultColumnDescriptionCanton", resourceCulture);
            }
        }
        
        internal static string DefaultColumnDescriptionFederal {
            get {
                return ResourceManager.GetString("DefaultColumnDescriptionFederal", resourceCulture);
            }
        }
        
        internal static string DescriptionSeparator {
            get {
                return ResourceManager.GetString("DescriptionSeparator", resourceCulture);
            }
        }
        
        internal static string DialogTitleCreditsPayments {
            get {
                return ResourceManager.GetString("DialogTitleCreditsPayments", resourceCulture);
            }
        }
        
        internal static string DonationCharityToolTipText {
            get {
                return ResourceManager.GetString("DonationCharityToolTipText", resourceCulture);
            }
        }
        
        internal static string DonationCharityToolTipTitle {
            get {
                return ResourceManager.GetString("DonationCharityToolTipTitle", resourceCulture);
            }
        }
        
        internal static string DonationPoliticalPartiesToolTipText {
            get {
                return ResourceManager.GetString("DonationPoliticalPartiesToolTipText", resourceCulture);
            }
        }
        
        internal static string DonationPoliticalPartiesToolTipTitle {
            get {
                return ResourceManager.GetString("DonationPoliticalPartiesToolTipTitle", resourceCulture);
            }
        }
        
        internal static string EditModeDomicileTitle {
            get {
                return ResourceManager.GetString("EditModeDomicileTitle", resourceCulture);
            }
        }
        
        internal static string EditModeFamilyTitle {
            get {
                return ResourceManager.GetString("EditModeFamilyTitle", resourceCulture);
            }
        }
        
        internal static string EditViewTitleProgression {
            get {
                return ResourceManager.GetString("EditViewTitleProgression", resourceCulture);
            }
        }
        
        internal static string EditViewTitleRanking {
            get {
                return ResourceManager.GetString("EditViewTitleRanking", resourceCulture);
            }
        }
        
        internal static string EndBeforeStartText {
            get {
                return ResourceManager.GetString("EndBeforeStartText", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeAccount {
            get {
                return ResourceManager.GetString("EnumAssetTypeAccount", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeLifeInsurance {
            get {
                return ResourceManager.GetString("EnumAssetTypeLifeInsurance", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeMisc {
            get {
                return ResourceManager.GetString("EnumAssetTypeMisc", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeParticipation {
            get {
                return ResourceManager.GetString("EnumAssetTypeParticipation", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeSavings {
            get {
                return ResourceManager.GetString("EnumAssetTypeSavings", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeSecurities {
            get {
                return ResourceManager.GetString("EnumAssetTypeSecurities", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeUndistributedInheritance {
            get {
                return ResourceManager.GetString("EnumAssetTypeUndistributedInheritance", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeUsufruct {
            get {
                return ResourceManager.GetString("EnumAssetTypeUsufruct", resourceCulture);
            }
        }
        
        internal static string EnumAssetTypeVehicles {
            get {
                return ResourceManager.GetString("EnumAssetTypeVehicles", resourceCulture);
            }
        }
        
        internal static string EnumTextAllOfSwitzerland {
            get {
                return ResourceManager.GetString("EnumTextAllOfSwitzerland", resourceCulture);
            }
        }
        
        internal static string EnumTextBenchmarkData {
            get {
                return ResourceManager.GetString("EnumTextBenchmarkData", resourceCulture);
            }
        }
        
        internal static string EnumTextCentralOfSwitzerland {
            get {
                return ResourceManager.GetString("EnumTextCentralOfSwitzerland", resourceCulture);
            }
        }
        
        internal static string EnumTextCommunities {
            get {
                return ResourceManager.GetString("EnumTextCommunities", resourceCulture);
            }
        }
        
        internal static string EnumTextCurrentCanton {
            get {
                return ResourceManager.GetString("EnumTextCurrentCanton", resourceCulture);
            }
        }
        
        internal static string EnumTextEastOfSwitzerland {
            get {
                return ResourceManager.GetString("EnumTextEastOfSwitzerland", resourceCulture);
            }
        }
        
        internal static string EnumTextFrench {
            get {
                return ResourceManager.GetString("EnumTextFrench", resourceCulture);
            }
        }
        
        internal static string EnumTextGerman {
            get {
                return ResourceManager.GetString("EnumTextGerman", resourceCulture);
            }
        }
        
        internal static string EnumTextItalian {
            get {
                return ResourceManager.GetString("EnumTextItalian", resourceCulture);
            }
        }
        
        internal static string EnumTextMainLocations {
            get {
                return ResourceManager.GetString("EnumTextMainLocations", resourceCulture);
            }
        }
        
        internal static string EnumTextMiddleOfSwitzerland {
            get {
                return ResourceManager.GetString("EnumTextMiddleOfSwitzerland", resourceCulture);
            }
        }
        
        internal static string EnumTextNone {
            get {
                return ResourceManager.GetString("EnumTextNone", resourceCulture);
            }
        }
        
        internal static string EnumTextNorthOfSwitzerland {
            get {
                return ResourceManager.GetString("EnumTextNorthOfSwitzerland", resourceCulture);
            }
        }
        
        internal static string EnumTextRegionBasel {
            get {
                return ResourceManager.GetString("EnumTextRegionBasel", resourceCulture);
            }
        }
        
        internal static string EnumTextRegionBern {
            get {
                return ResourceManager.GetString("EnumTextRegionBern", resourceCulture);
            }
        }
        
        internal static string EnumTextRegionGeneva {
            get {
                return ResourceManager.GetString("EnumTextRegionGeneva", resourceCulture);
            }
        }
        
        internal static string EnumTextRegionLausanne {
            get {
                return ResourceManager.GetString("EnumTextRegionLausanne", resourceCulture);
            }
        }
        
        internal static string EnumTextRegionZurich {
            get {
                return ResourceManager.GetString("EnumTextRegionZurich", resourceCulture);
            }
        }
        
        internal static string EnumTextSouthOfSwitzerland {
            get {
                return ResourceManager.GetString("EnumTextSouthOfSwitzerland", resourceCulture);
            }
        }
        
        internal static string EnumTextWestOfSwitzerland {
            get {
                return ResourceManager.GetString("EnumTextWestOfSwitzerland", resourceCulture);
            }
        }
        
        internal static string ExceptionTextCollectionCountNotEqual {
            get {
                return ResourceManager.GetString("ExceptionTextCollectionCountNotEqual", resourceCulture);
            }
        }
        
        internal static string ExceptionTextInvalidCastStringException {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidCastStringException", resourceCulture);
            }
        }
        
        internal static string ExceptionTextInvalidItemType {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidItemType", resourceCulture);
            }
        }
        
        internal static string ExceptionTextInvalidParseEnumException {
            get {
                return ResourceManager.GetString("ExceptionTextInvalidParseEnumException", resourceCulture);
            }
        }
        
        internal static string ExceptionTextItemIdNotEqual {
            get {
                return ResourceManager.GetString("ExceptionTextItemIdNotEqual", resourceCulture);
            }
        }
        
        internal static string ExceptionTextPropertyChangedHandlerArgumentNull {
            get {
                return ResourceManager.GetString("ExceptionTextPropertyChangedHandlerArgumentNull", resourceCulture);
            }
        }
        
        internal static string ExceptionTextPropertyChangedHandlerWrongTypeRegister {
            get {
                return ResourceManager.GetString("ExceptionTextPropertyChangedHandlerWrongTypeRegister", resourceCulture);
            }
        }
        
        internal static string ExceptionTextPropertyChangedHandlerWrongTypeUnregister {
            get {
                return ResourceManager.GetString("ExceptionTextPropertyChangedHandlerWrongTypeUnregister", resourceCulture);
            }
        }
        
        internal static string FamilyEditModeTitle {
            get {
                return ResourceManager.GetString("FamilyEditModeTitle", resourceCulture);
            }
        }
        
        internal static string ForeignCountryColumnDescriptionCanton {
            get {
                return ResourceManager.GetString("ForeignCountryColumnDescriptionCanton", resourceCulture);
            }
        }
        
        internal static string IncomeContextualTabCaption {
            get {
                return ResourceManager.GetString("IncomeContextualTabCaption", resourceCulture);
            }
        }
        
        internal static string InvestmentIncomeToolTipTitle {
            get {
                return ResourceManager.GetString("InvestmentIncomeToolTipTitle", resourceCulture);
            }
        }
        
        internal static string MapLabelLessTaxes {
            get {
                return ResourceManager.GetString("MapLabelLessTaxes", resourceCulture);
            }
        }
        
        internal static string MapLabelMoreTaxes {
            get {
                return ResourceManager.GetString("MapLabelMoreTaxes", resourceCulture);
            }
        }
        
        internal static string MapLabelTaxes {
            get {
                return ResourceManager.GetString("MapLabelTaxes", resourceCulture);
            }
        }
        
        internal static string MaskDecimalColumn {
            get {
                return ResourceManager.GetString("MaskDecimalColumn", resourceCulture);
            }
        }
        
        internal static string MaskPercentRankingColumn {
            get {
                return ResourceManager.GetString("MaskPercentRankingColumn", resourceCulture);
            }
        }
        
        internal static string MaskThousandSeparator {
            get {
                return ResourceManager.GetString("MaskThousandSeparator", resourceCulture);
            }
        }
        
        internal static string MenuButtonCaption {
            get {
                return ResourceManager.GetString("MenuButtonCaption", resourceCulture);
            }
        }
        
        internal static string MenuButtonFamily {
            get {
                return ResourceManager.GetString("MenuButtonFamily", resourceCulture);
            }
        }
        
        internal static string MenuButtonProgression {
            get {
                return ResourceManager.GetString("MenuButtonProgression", resourceCulture);
            }
        }
        
        internal static string MenuButtonRankingList {
            get {
                return ResourceManager.GetString("MenuButtonRankingList", resourceCulture);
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
        
        internal static string MortgageInterestsTooltipText {
            get {
                return ResourceManager.GetString("MortgageInterestsTooltipText", resourceCulture);
            }
        }
        
        internal static string MortgageInterestsTooltipTitle {
            get {
                return ResourceManager.GetString("MortgageInterestsTooltipTitle", resourceCulture);
            }
        }
        
        internal static string MovablePropertyIncomeToolTipTitle {
            get {
                return ResourceManager.GetString("MovablePropertyIncomeToolTipTitle", resourceCulture);
            }
        }
        
        internal static string NetIncomeToolTipTitle {
            get {
                return ResourceManager.GetString("NetIncomeToolTipTitle", resourceCulture);
            }
        }
        
        internal static string NotificationTextDomicileAdded {
            get {
                return ResourceManager.GetString("NotificationTextDomicileAdded", resourceCulture);
            }
        }
        
        internal static string NotificationTextVariantAdded {
            get {
                return ResourceManager.GetString("NotificationTextVariantAdded", resourceCulture);
            }
        }
        
        internal static string NotificationTextVariantCleared {
            get {
                return ResourceManager.GetString("NotificationTextVariantCleared", resourceCulture);
            }
        }
        
        internal static string ParticipationTooltipText {
            get {
                return ResourceManager.GetString("ParticipationTooltipText", resourceCulture);
            }
        }
        
        internal static string ParticipationTooltipTitle {
            get {
                return ResourceManager.GetString("ParticipationTooltipTitle", resourceCulture);
            }
        }
        
        internal static string Payment3APillarToolTipText {
            get {
                return ResourceManager.GetString("Payment3APillarToolTipText", resourceCulture);
            }
        }
        
        internal static string Payment3APillarToolTipTitle {
            get {
                return ResourceManager.GetString("Payment3APillarToolTipTitle", resourceCulture);
            }
        }
        
        internal static string PersonNameEmpty {
            get {
                return ResourceManager.GetString("PersonNameEmpty", resourceCulture);
            }
        }
        
        internal static string ProgressionPlotTaxableAssets {
            get {
                return ResourceManager.GetString("ProgressionPlotTaxableAssets", resourceCulture);
            }
        }
        
        internal static string ProgressionPlotTaxableIncome {
            get {
                return ResourceManager.GetString("ProgressionPlotTaxableIncome", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderBfsProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderBfsProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderCantonProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderCantonProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderCommunityProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderCommunityProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderDifferenceProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderDifferenceProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderIsCapitalProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderIsCapitalProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderMarginalTaxrateAssetsProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderMarginalTaxrateAssetsProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderMarginalTaxrateIncomeProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderMarginalTaxrateIncomeProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxableAssets {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxableAssets", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxableAssetsProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxableAssetsProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxableCanton {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxableCanton", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxableFederation {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxableFederation", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxableIncomeCantonProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxableIncomeCantonProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxableIncomeFederationProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxableIncomeFederationProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxAssetsCantonProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxAssetsCantonProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxAssetsChurchProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxAssetsChurchProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxAssetsCommunityProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxAssetsCommunityProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxAssetsFederationProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxAssetsFederationProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxAssetsSubtotalProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxAssetsSubtotalProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxAssetsTotalProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxAssetsTotalProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxCantonProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxCantonProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxChurchProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxChurchProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxCommunityProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxCommunityProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxFederationProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxFederationProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxIncomeCantonProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxIncomeCantonProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxIncomeChurchProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxIncomeChurchProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxIncomeCommunityProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxIncomeCommunityProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxIncomeFederationProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxIncomeFederationProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxIncomeSubtotalProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxIncomeSubtotalProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxIncomeTotalProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxIncomeTotalProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxSubtotalProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxSubtotalProperty", resourceCulture);
            }
        }
        
        internal static string RankingColumnHeaderTaxTotalProperty {
            get {
                return ResourceManager.GetString("RankingColumnHeaderTaxTotalProperty", resourceCulture);
            }
        }
        
        internal static string RankingDisabledToolTipText {
            get {
                return ResourceManager.GetString("RankingDisabledToolTipText", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportChildrenCount {
            get {
                return ResourceManager.GetString("RankingHeaderExportChildrenCount", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportDenominationLeading {
            get {
                return ResourceManager.GetString("RankingHeaderExportDenominationLeading", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportDenominationSecond {
            get {
                return ResourceManager.GetString("RankingHeaderExportDenominationSecond", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportPartnership {
            get {
                return ResourceManager.GetString("RankingHeaderExportPartnership", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportTariffType {
            get {
                return ResourceManager.GetString("RankingHeaderExportTariffType", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportTaxableAssets {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxableAssets", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportTaxableIncomeCanton {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxableIncomeCanton", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportTaxableIncomeFederal {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxableIncomeFederal", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportTaxableNetAssets {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxableNetAssets", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportTaxableNetIncome {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxableNetIncome", resourceCulture);
            }
        }
        
        internal static string RankingHeaderExportTaxYear {
            get {
                return ResourceManager.GetString("RankingHeaderExportTaxYear", resourceCulture);
            }
        }
        
        internal static string RankingMapToolTipDescription {
            get {
                return ResourceManager.GetString("RankingMapToolTipDescription", resourceCulture);
            }
        }
        
        internal static string RankingMapToolTipDifference {
            get {
                return ResourceManager.GetString("RankingMapToolTipDifference", resourceCulture);
            }
        }
        
        internal static string RankingPlotTitle {
            get {
                return ResourceManager.GetString("RankingPlotTitle", resourceCulture);
            }
        }
        
        internal static string RealEstateComboboxItemIsBusinessRealEstate {
            get {
                return ResourceManager.GetString("RealEstateComboboxItemIsBusinessRealEstate", resourceCulture);
            }
        }
        
        internal static string RealEstateComboboxItemIsPrivateRealEstate {
            get {
                return ResourceManager.GetString("RealEstateComboboxItemIsPrivateRealEstate", resourceCulture);
            }
        }
        
        internal static string RepartitionManualAllocationDomicileAggregationValidationErrorTooltip {
            get {
                return ResourceManager.GetString("RepartitionManualAllocationDomicileAggregationValidationErrorTooltip", resourceCulture);
            }
        }
        
        internal static string RepartitionWindowTitle {
            get {
                return ResourceManager.GetString("RepartitionWindowTitle", resourceCulture);
            }
        }
        
        internal static string RibbonPageIncomeAssetTools {
            get {
                return ResourceManager.GetString("RibbonPageIncomeAssetTools", resourceCulture);
            }
        }
        
        internal static string SecondPersonActiveToolTipText {
            get {
                return ResourceManager.GetString("SecondPersonActiveToolTipText", resourceCulture);
            }
        }
        
        internal static string SecondPersonDescriptionText {
            get {
                return ResourceManager.GetString("SecondPersonDescriptionText", resourceCulture);
            }
        }
        
        internal static string SecondPersonInactivToolTipText {
            get {
                return ResourceManager.GetString("SecondPersonInactivToolTipText", resourceCulture);
            }
        }
        
        internal static string ShareOfPropertyOccupiedByOwnerTooltipText {
            get {
                return ResourceManager.GetString("ShareOfPropertyOccupiedByOwnerTooltipText", resourceCulture);
            }
        }
        
        internal static string ShareOfPropertyOccupiedByOwnerTooltipTitle {
            get {
                return ResourceManager.GetString("ShareOfPropertyOccupiedByOwnerTooltipTitle", resourceCulture);
            }
        }
        
        internal static string ShareOfPropertyPersonTooltipText {
            get {
                return ResourceManager.GetString("ShareOfPropertyPersonTooltipText", resourceCulture);
            }
        }
        
        internal static string ShareOfPropertyPersonTooltipTitle {
            get {
                return ResourceManager.GetString("ShareOfPropertyPersonTooltipTitle", resourceCulture);
            }
        }
        
        internal static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        internal static string ThirdPartyChildCareChildFullName {
            get {
                return ResourceManager.GetString("ThirdPartyChildCareChildFullName", resourceCulture);
            }
        }
        
        internal static string ThirdPartyChildCareNotNamedChild {
            get {
                return ResourceManager.GetString("ThirdPartyChildCareNotNamedChild", resourceCulture);
            }
        }
        
        internal static string ToggleTreeViewItemTaxPayerHeaderText {
            get {
                return ResourceManager.GetString("ToggleTreeViewItemTaxPayerHeaderText", resourceCulture);
            }
        }
        
        internal static string ToggleTreeViewItemVariantHeaderText {
            get {
                return ResourceManager.GetString("ToggleTreeViewItemVariantHeaderText", resourceCulture);
            }
        }
        
        internal static string ToolTipCannotShowRepartition {
            get {
                return ResourceManager.GetString("ToolTipCannotShowRepartition", resourceCulture);
            }
        }
        
        internal static string ToolTipDomicileAbroad {
            get {
                return ResourceManager.GetString("ToolTipDomicileAbroad", resourceCulture);
            }
        }
        
        internal static string ToolTipDomicileCannotBeAbroad {
            get {
                return ResourceManager.GetString("ToolTipDomicileCannotBeAbroad", resourceCulture);
            }
        }
        
        internal static string TooltipIsCapitalText {
            get {
                return ResourceManager.GetString("TooltipIsCapitalText", resourceCulture);
            }
        }
        
        internal static string ToolTipShowRepartition {
            get {
                return ResourceManager.GetString("ToolTipShowRepartition", resourceCulture);
            }
        }
        
        internal static string TooltipTextPartialTaxationAsset {
            get {
                return ResourceManager.GetString("TooltipTextPartialTaxationAsset", resourceCulture);
            }
        }
        
        internal static string TooltipTextPartialTaxationAssetTitel {
            get {
                return ResourceManager.GetString("TooltipTextPartialTaxationAssetTitel", resourceCulture);
            }
        }
        
        internal static string TooltipTextPartialTaxationIncome {
            get {
                return ResourceManager.GetString("TooltipTextPartialTaxationIncome", resourceCulture);
            }
        }
        
        internal static string TooltipTextPartialTaxationReducedIncome {
            get {
                return ResourceManager.GetString("TooltipTextPartialTaxationReducedIncome", resourceCulture);
            }
        }
        
        internal static string ToolTipTextTariff {
            get {
                return ResourceManager.GetString("ToolTipTextTariff", resourceCulture);
            }
        }
        
        internal static string TooltipTitlePartialTaxationIncome {
            get {
                return ResourceManager.GetString("TooltipTitlePartialTaxationIncome", resourceCulture);
            }
        }
        
        internal static string TooltipTitleRebateGeneva {
            get {
                return ResourceManager.GetString("TooltipTitleRebateGeneva", resourceCulture);
            }
        }
        
        internal static string TooltipTitleSecondIncome {
            get {
                return ResourceManager.GetString("TooltipTitleSecondIncome", resourceCulture);
            }
        }
        
        internal static string TooltipTitleSocialDeductions {
            get {
                return ResourceManager.GetString("TooltipTitleSocialDeductions", resourceCulture);
            }
        }
        
        internal static string ViewTaxPayerDescriptionText {
            get {
                return ResourceManager.GetString("ViewTaxPayerDescriptionText", resourceCulture);
            }
        }
        
        internal static string ViewTaxPayerUnionDescriptionText {
            get {
                return ResourceManager.GetString("ViewTaxPayerUnionDescriptionText", resourceCulture);
            }
        }
        
        internal static string ViewVariantDescriptionText {
            get {
                return ResourceManager.GetString("ViewVariantDescriptionText", resourceCulture);
            }
        }
        
        internal static string YearOutOfBoundsText {
            get {
                return ResourceManager.GetString("YearOutOfBoundsText", resourceCulture);
            }
        }
        
        internal static string ZipCityDisplayMemberText {
            get {
                return ResourceManager.GetString("ZipCityDisplayMemberText", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
