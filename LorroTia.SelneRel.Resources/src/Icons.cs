namespace LorroTia.SelneRel.Resources
{
    using System;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    /// <summary>
    /// The icons of the program and its modules (ribbon buttons, open-file entries, canton info, person
    /// states), each an image of this assembly.
    /// </summary>
    public static class Icons
    {
        /// <summary>
        /// Every property reads the image named exactly like itself, so renaming a property means
        /// renaming its PNG, and nothing checks at compile time that the file exists. Each read
        /// builds a new frozen image rather than returning a cached one, so code that needs the
        /// same instance twice must keep its own reference. A "Small" property loads a separate
        /// file of its own, so a large icon and its small version are two images that must both be
        /// present.
        /// </summary>
        public static ImageSource ApplicationIcon => Load(nameof(ApplicationIcon));

        public static ImageSource BrowseFile => Load(nameof(BrowseFile));

        public static ImageSource HouseSmall => Load(nameof(HouseSmall));

        public static ImageSource IconCalculatorRoi => Load(nameof(IconCalculatorRoi));

        public static ImageSource IconCalculatorRoiSmall => Load(nameof(IconCalculatorRoiSmall));

        public static ImageSource IconChildFamilyRelationLeading => Load(nameof(IconChildFamilyRelationLeading));

        public static ImageSource IconChildFamilyRelationNone => Load(nameof(IconChildFamilyRelationNone));

        public static ImageSource IconChildFamilyRelationNormal => Load(nameof(IconChildFamilyRelationNormal));

        public static ImageSource IconChildFamilyRelationSecond => Load(nameof(IconChildFamilyRelationSecond));

        public static ImageSource IconCorrectionSmall => Load(nameof(IconCorrectionSmall));

        public static ImageSource IconExcelDefaultCategory => Load(nameof(IconExcelDefaultCategory));

        public static ImageSource IconExcelDefaultCategorySmall => Load(nameof(IconExcelDefaultCategorySmall));

        public static ImageSource IconExcelListKeywords => Load(nameof(IconExcelListKeywords));

        public static ImageSource IconExcelListKeywordsSmall => Load(nameof(IconExcelListKeywordsSmall));

        public static ImageSource IconExcelManageScenarios => Load(nameof(IconExcelManageScenarios));

        public static ImageSource IconExcelManageScenariosSmall => Load(nameof(IconExcelManageScenariosSmall));

        public static ImageSource IconExcelOpenScenario => Load(nameof(IconExcelOpenScenario));

        public static ImageSource IconExcelOpenScenarioSmall => Load(nameof(IconExcelOpenScenarioSmall));

        public static ImageSource IconExcelRegisterTaxAnalyzer => Load(nameof(IconExcelRegisterTaxAnalyzer));

        public static ImageSource IconExcelUpdate => Load(nameof(IconExcelUpdate));

        public static ImageSource IconExcelUpdateSmall => Load(nameof(IconExcelUpdateSmall));

        public static ImageSource IconHeritage => Load(nameof(IconHeritage));

        public static ImageSource IconHeritageSmall => Load(nameof(IconHeritageSmall));

        public static ImageSource IconIncomeAsset => Load(nameof(IconIncomeAsset));

        public static ImageSource IconIncomeAssetSmall => Load(nameof(IconIncomeAssetSmall));

        public static ImageSource IconInterestRate => Load(nameof(IconInterestRate));

        public static ImageSource IconInterestRateSmall => Load(nameof(IconInterestRateSmall));

        public static ImageSource IconKnowledgeCenter => Load(nameof(IconKnowledgeCenter));

        public static ImageSource IconLegalBodyGain => Load(nameof(IconLegalBodyGain));

        public static ImageSource IconLegalBodyGainSmall => Load(nameof(IconLegalBodyGainSmall));

        public static ImageSource IconOasiSelfEmployed => Load(nameof(IconOasiSelfEmployed));

        public static ImageSource IconOasiSelfEmployedSmall => Load(nameof(IconOasiSelfEmployedSmall));

        public static ImageSource IconPersonStateFuture => Load(nameof(IconPersonStateFuture));

        public static ImageSource IconPersonStateInPartnership => Load(nameof(IconPersonStateInPartnership));

        public static ImageSource IconPersonStateSingle => Load(nameof(IconPersonStateSingle));

        public static ImageSource IconPersonStateYouth => Load(nameof(IconPersonStateYouth));

        public static ImageSource IconProgression => Load(nameof(IconProgression));

        public static ImageSource IconProgressionSmall => Load(nameof(IconProgressionSmall));

        public static ImageSource IconProvidenceCapital => Load(nameof(IconProvidenceCapital));

        public static ImageSource IconProvidenceCapitalSmall => Load(nameof(IconProvidenceCapitalSmall));

        public static ImageSource IconProvisionAnalysis => Load(nameof(IconProvisionAnalysis));

        public static ImageSource IconProvisionAnalysisAssets => Load(nameof(IconProvisionAnalysisAssets));

        public static ImageSource IconProvisionAnalysisBvg => Load(nameof(IconProvisionAnalysisBvg));

        public static ImageSource IconProvisionAnalysisEarnedIncome => Load(nameof(IconProvisionAnalysisEarnedIncome));

        public static ImageSource IconProvisionAnalysisFirstPillar => Load(nameof(IconProvisionAnalysisFirstPillar));

        public static ImageSource IconProvisionAnalysisSmall => Load(nameof(IconProvisionAnalysisSmall));

        public static ImageSource IconProvisionAnalysisThirdPillar => Load(nameof(IconProvisionAnalysisThirdPillar));

        public static ImageSource IconProvisionAnalysisUvg => Load(nameof(IconProvisionAnalysisUvg));

        public static ImageSource IconRankingList => Load(nameof(IconRankingList));

        public static ImageSource IconRankingListSmall => Load(nameof(IconRankingListSmall));

        public static ImageSource IconRealestateSale => Load(nameof(IconRealestateSale));

        public static ImageSource IconRealestateSaleSmall => Load(nameof(IconRealestateSaleSmall));

        public static ImageSource IconShowRequiredFields => Load(nameof(IconShowRequiredFields));

        public static ImageSource IconShowRequiredFieldsSmall => Load(nameof(IconShowRequiredFieldsSmall));

        public static ImageSource IconTaxOfficeLarge => Load(nameof(IconTaxOfficeLarge));

        public static ImageSource IconToolsLob => Load(nameof(IconToolsLob));

        public static ImageSource IconToolsOasi => Load(nameof(IconToolsOasi));

        public static ImageSource IconToolsOasiNonGainful => Load(nameof(IconToolsOasiNonGainful));

        public static ImageSource IconToolsOasiNonGainfulSmall => Load(nameof(IconToolsOasiNonGainfulSmall));

        public static ImageSource OfficeSmall => Load(nameof(OfficeSmall));

        public static ImageSource RecentItems => Load(nameof(RecentItems));

        /// <summary>
        /// The name is the file name without extension, matched against the Images folder of this
        /// assembly.
        /// </summary>
        private static ImageSource Load(string name)
        {
            var image = new BitmapImage(new Uri("pack://application:,,,/LorroTia.SelneRel.Resources;component/Images/" + name + ".png", UriKind.Absolute));
            // A frozen image cannot be changed afterwards and can be used from threads other than
            // the one that created it.
            image.Freeze();
            return image;
        }
    }
}
