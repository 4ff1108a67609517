namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties {

    /// <summary>
    /// The user's provision analysis settings: default rates and options of new variants, LOB plan
    /// definitions, report layouts, introduction items and title images (the last ones as JSON or
    /// paths). Each user value has a SetByUser flag that tells whether the user changed it.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default => defaultInstance;

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpgradeRequired { get => ((bool)(this["UpgradeRequired"])); set => this["UpgradeRequired"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.01")]
        public decimal CapitalizationInterest { get => ((decimal)(this["CapitalizationInterest"])); set => this["CapitalizationInterest"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CapitalizationInterestSetByUser { get => ((bool)(this["CapitalizationInterestSetByUser"])); set => this["CapitalizationInterestSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal InflationRate { get => ((decimal)(this["InflationRate"])); set => this["InflationRate"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InflationRateSetByUser { get => ((bool)(this["InflationRateSetByUser"])); set => this["InflationRateSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public decimal RetirementRequirement { get => ((decimal)(this["RetirementRequirement"])); set => this["RetirementRequirement"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RetirementRequirementSetByUser { get => ((bool)(this["RetirementRequirementSetByUser"])); set => this["RetirementRequirementSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public decimal DisabilityRequirement { get => ((decimal)(this["DisabilityRequirement"])); set => this["DisabilityRequirement"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisabilityRequirementSetByUser { get => ((bool)(this["DisabilityRequirementSetByUser"])); set => this["DisabilityRequirementSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.8")]
        public decimal DisabilityShortTermRequirement { get => ((decimal)(this["DisabilityShortTermRequirement"])); set => this["DisabilityShortTermRequirement"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisabilityShortTermRequirementSetByUser { get => ((bool)(this["DisabilityShortTermRequirementSetByUser"])); set => this["DisabilityShortTermRequirementSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.7")]
        public decimal DeathRequirement { get => ((decimal)(this["DeathRequirement"])); set => this["DeathRequirement"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DeathRequirementSetByUser { get => ((bool)(this["DeathRequirementSetByUser"])); set => this["DeathRequirementSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisabilityShortTerm { get => ((bool)(this["DisabilityShortTerm"])); set => this["DisabilityShortTerm"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DisabilityShortTermSetByUser { get => ((bool)(this["DisabilityShortTermSetByUser"])); set => this["DisabilityShortTermSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int GapCalculationTypeRetirement { get => ((int)(this["GapCalculationTypeRetirement"])); set => this["GapCalculationTypeRetirement"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GapCalculationTypeRetirementSetByUser { get => ((bool)(this["GapCalculationTypeRetirementSetByUser"])); set => this["GapCalculationTypeRetirementSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int GapCalculationTypeDisability { get => ((int)(this["GapCalculationTypeDisability"])); set => this["GapCalculationTypeDisability"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GapCalculationTypeDisabilitySetByUser { get => ((bool)(this["GapCalculationTypeDisabilitySetByUser"])); set => this["GapCalculationTypeDisabilitySetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int GapCalculationTypeDeath { get => ((int)(this["GapCalculationTypeDeath"])); set => this["GapCalculationTypeDeath"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GapCalculationTypeDeathSetByUser { get => ((bool)(this["GapCalculationTypeDeathSetByUser"])); set => this["GapCalculationTypeDeathSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("85")]
        public int GapCalculationRetirementUntilAge { get => ((int)(this["GapCalculationRetirementUntilAge"])); set => this["GapCalculationRetirementUntilAge"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GapCalculationRetirementUntilAgeSetByUser { get => ((bool)(this["GapCalculationRetirementUntilAgeSetByUser"])); set => this["GapCalculationRetirementUntilAgeSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65")]
        public int GapCalculationDisabilityUntilAge { get => ((int)(this["GapCalculationDisabilityUntilAge"])); set => this["GapCalculationDisabilityUntilAge"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GapCalculationDisabilityUntilAgeSetByUser { get => ((bool)(this["GapCalculationDisabilityUntilAgeSetByUser"])); set => this["GapCalculationDisabilityUntilAgeSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65")]
        public int GapCalculationDeathUntilAgeSpouse { get => ((int)(this["GapCalculationDeathUntilAgeSpouse"])); set => this["GapCalculationDeathUntilAgeSpouse"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool GapCalculationDeathUntilAgeSpouseSetByUser { get => ((bool)(this["GapCalculationDeathUntilAgeSpouseSetByUser"])); set => this["GapCalculationDeathUntilAgeSpouseSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InclusiveAssets { get => ((bool)(this["InclusiveAssets"])); set => this["InclusiveAssets"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InclusiveAssetsSetByUser { get => ((bool)(this["InclusiveAssetsSetByUser"])); set => this["InclusiveAssetsSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InclusiveOffers { get => ((bool)(this["InclusiveOffers"])); set => this["InclusiveOffers"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InclusiveOffersSetByUser { get => ((bool)(this["InclusiveOffersSetByUser"])); set => this["InclusiveOffersSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InclusivePartner { get => ((bool)(this["InclusivePartner"])); set => this["InclusivePartner"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InclusivePartnerSetByUser { get => ((bool)(this["InclusivePartnerSetByUser"])); set => this["InclusivePartnerSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UsePartnerRegularBenefits { get => ((bool)(this["UsePartnerRegularBenefits"])); set => this["UsePartnerRegularBenefits"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UsePartnerRegularBenefitsSetByUser { get => ((bool)(this["UsePartnerRegularBenefitsSetByUser"])); set => this["UsePartnerRegularBenefitsSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InclusiveTaxes { get => ((bool)(this["InclusiveTaxes"])); set => this["InclusiveTaxes"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InclusiveTaxesSetByUser { get => ((bool)(this["InclusiveTaxesSetByUser"])); set => this["InclusiveTaxesSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseCapitalAsPension { get => ((bool)(this["UseCapitalAsPension"])); set => this["UseCapitalAsPension"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UseCapitalAsPensionSetByUser { get => ((bool)(this["UseCapitalAsPensionSetByUser"])); set => this["UseCapitalAsPensionSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WithIncome { get => ((bool)(this["WithIncome"])); set => this["WithIncome"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WithIncomeSetByUser { get => ((bool)(this["WithIncomeSetByUser"])); set => this["WithIncomeSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WithIntrest { get => ((bool)(this["WithIntrest"])); set => this["WithIntrest"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WithIntrestSetByUser { get => ((bool)(this["WithIntrestSetByUser"])); set => this["WithIntrestSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65")]
        public int PensionAgeMale { get => ((int)(this["PensionAgeMale"])); set => this["PensionAgeMale"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PensionAgeMaleSetByUser { get => ((bool)(this["PensionAgeMaleSetByUser"])); set => this["PensionAgeMaleSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("65")]
        public int PensionAgeFemale { get => ((int)(this["PensionAgeFemale"])); set => this["PensionAgeFemale"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PensionAgeFemaleSetByUser { get => ((bool)(this["PensionAgeFemaleSetByUser"])); set => this["PensionAgeFemaleSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LobPlanDefinitions { get => ((string)(this["LobPlanDefinitions"])); set => this["LobPlanDefinitions"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LobPlanDefinitionsSetByUser { get => ((bool)(this["LobPlanDefinitionsSetByUser"])); set => this["LobPlanDefinitionsSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public System.Guid UserDefinedDefaultReportIntroductionItemId { get => ((System.Guid)(this["UserDefinedDefaultReportIntroductionItemId"])); set => this["UserDefinedDefaultReportIntroductionItemId"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserDefinedDefaultReportIntroductionItemIdSetByUser { get => ((bool)(this["UserDefinedDefaultReportIntroductionItemIdSetByUser"])); set => this["UserDefinedDefaultReportIntroductionItemIdSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public System.Guid UserDefinedDefaultReportLayoutId { get => ((System.Guid)(this["UserDefinedDefaultReportLayoutId"])); set => this["UserDefinedDefaultReportLayoutId"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserDefinedDefaultReportLayoutIdSetByUser { get => ((bool)(this["UserDefinedDefaultReportLayoutIdSetByUser"])); set => this["UserDefinedDefaultReportLayoutIdSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SystemIntroductionItems { get => ((string)(this["SystemIntroductionItems"])); set => this["SystemIntroductionItems"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        // The layout the program ships (JSON of ReportLayoutDataContainer): title, contents,
        // introduction, basic data and the details of each event.
        [global::System.Configuration.DefaultSettingValueAttribute("{\"LayoutItems\":[{\"Id\":\"6f2d0c1e-3b7a-4c55-9e0d-2a8f4b1c7d90\",\"LocalizedName\":{\"LocalizedStrings\":[{\"LanguageCode\":\"de\",\"Text\":\"Standard\"},{\"LanguageCode\":\"fr\",\"Text\":\"Standard\"},{\"LanguageCode\":\"it\",\"Text\":\"Standard\"},{\"LanguageCode\":\"en\",\"Text\":\"Standard\"}]},\"IncludedSectionList\":[\"Title\",\"Content\",\"Introduction\",\"BasicData\",\"TotalOverview\",\"PersonOverview\",\"PersonNumbers\",\"DetailScenario\"]}]}")]
        public string SystemReportLayouts { get => ((string)(this["SystemReportLayouts"])); set => this["SystemReportLayouts"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SystemReportTitleImageFile { get => ((string)(this["SystemReportTitleImageFile"])); set => this["SystemReportTitleImageFile"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SystemReportTitleImagePath { get => ((string)(this["SystemReportTitleImagePath"])); set => this["SystemReportTitleImagePath"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserDefinedIntroductionItems { get => ((string)(this["UserDefinedIntroductionItems"])); set => this["UserDefinedIntroductionItems"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserDefinedIntroductionItemsSetByUser { get => ((bool)(this["UserDefinedIntroductionItemsSetByUser"])); set => this["UserDefinedIntroductionItemsSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserDefinedReportLayouts { get => ((string)(this["UserDefinedReportLayouts"])); set => this["UserDefinedReportLayouts"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserDefinedReportLayoutsSetByUser { get => ((bool)(this["UserDefinedReportLayoutsSetByUser"])); set => this["UserDefinedReportLayoutsSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserDefinedReportTitleImageFile { get => ((string)(this["UserDefinedReportTitleImageFile"])); set => this["UserDefinedReportTitleImageFile"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserDefinedReportTitleImageFileSetByUser { get => ((bool)(this["UserDefinedReportTitleImageFileSetByUser"])); set => this["UserDefinedReportTitleImageFileSetByUser"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserDefinedReportTitleImagePath { get => ((string)(this["UserDefinedReportTitleImagePath"])); set => this["UserDefinedReportTitleImagePath"] = value; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UserDefinedReportTitleImagePathSetByUser { get => ((bool)(this["UserDefinedReportTitleImagePathSetByUser"])); set => this["UserDefinedReportTitleImagePathSetByUser"] = value; }
    }
}
