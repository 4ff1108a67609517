namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to Assets at
        /// </summary>
        internal static string AssetBlockAssetAt => ResourceManager.GetString("AssetBlockAssetAt", Culture);

        /// <summary>
        /// Looks up a localized string similar to Assets with usufruct
        /// </summary>
        internal static string AssetBlockAssetsWithUsufruct => ResourceManager.GetString("AssetBlockAssetsWithUsufruct", Culture);

        /// <summary>
        /// Looks up a localized string similar to Assets
        /// </summary>
        internal static string AssetBlockHeaderAssets => ResourceManager.GetString("AssetBlockHeaderAssets", Culture);

        /// <summary>
        /// Looks up a localized string similar to Due date
        /// </summary>
        internal static string AssetBlockHeaderDueDate => ResourceManager.GetString("AssetBlockHeaderDueDate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Real estate (net assets)
        /// </summary>
        internal static string AssetBlockRealestateNetAssets => ResourceManager.GetString("AssetBlockRealestateNetAssets", Culture);

        /// <summary>
        /// Looks up a localized string similar to Savings accounts
        /// </summary>
        internal static string AssetBlockSavingAccounts => ResourceManager.GetString("AssetBlockSavingAccounts", Culture);

        /// <summary>
        /// Looks up a localized string similar to Securities
        /// </summary>
        internal static string AssetBlockSecurities => ResourceManager.GetString("AssetBlockSecurities", Culture);

        /// <summary>
        /// Looks up a localized string similar to Age
        /// </summary>
        internal static string CalculationParameterBlockAge => ResourceManager.GetString("CalculationParameterBlockAge", Culture);

        /// <summary>
        /// Looks up a localized string similar to Allowance for retired persons
        /// </summary>
        internal static string CalculationParameterBlockAllowanceRetried => ResourceManager.GetString("CalculationParameterBlockAllowanceRetried", Culture);

        /// <summary>
        /// Looks up a localized string similar to Arrival in Switzerland
        /// </summary>
        internal static string CalculationParameterBlockArrivalInSwitzerland => ResourceManager.GetString("CalculationParameterBlockArrivalInSwitzerland", Culture);

        /// <summary>
        /// Looks up a localized string similar to Calculation year
        /// </summary>
        internal static string CalculationParameterBlockCalculationYear => ResourceManager.GetString("CalculationParameterBlockCalculationYear", Culture);

        /// <summary>
        /// Looks up a localized string similar to Date of death
        /// </summary>
        internal static string CalculationParameterBlockDeceaseDate => ResourceManager.GetString("CalculationParameterBlockDeceaseDate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Departure from Switzerland
        /// </summary>
        internal static string CalculationParameterBlockDepartureFromSwitzerland => ResourceManager.GetString("CalculationParameterBlockDepartureFromSwitzerland", Culture);

        /// <summary>
        /// Looks up a localized string similar to Canton of domicile
        /// </summary>
        internal static string CalculationParameterBlockDomicileCanton => ResourceManager.GetString("CalculationParameterBlockDomicileCanton", Culture);

        /// <summary>
        /// Looks up a localized string similar to Domicile outside Switzerland
        /// </summary>
        internal static string CalculationParameterBlockDomicileOutsideSwitzerland => ResourceManager.GetString("CalculationParameterBlockDomicileOutsideSwitzerland", Culture);

        /// <summary>
        /// Looks up a localized string similar to Fully employed
        /// </summary>
        internal static string CalculationParameterBlockFullyEmployed => ResourceManager.GetString("CalculationParameterBlockFullyEmployed", Culture);

        /// <summary>
        /// Looks up a localized string similar to Gross income from employment
        /// </summary>
        internal static string CalculationParameterBlockGrossIncome => ResourceManager.GetString("CalculationParameterBlockGrossIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Calculation parameters
        /// </summary>
        internal static string CalculationParameterBlockHeaderTitle => ResourceManager.GetString("CalculationParameterBlockHeaderTitle", Culture);

        /// <summary>
        /// Looks up a localized string similar to OASI contributions from employment
        /// </summary>
        internal static string CalculationParameterBlockOasiContributionsEmployment => ResourceManager.GetString("CalculationParameterBlockOasiContributionsEmployment", Culture);

        /// <summary>
        /// Looks up a localized string similar to Administration costs
        /// </summary>
        internal static string ContributionsBlockAdministrationCosts => ResourceManager.GetString("ContributionsBlockAdministrationCosts", Culture);

        /// <summary>
        /// Looks up a localized string similar to Administration costs rate
        /// </summary>
        internal static string ContributionsBlockAdministrationCostsRate => ResourceManager.GetString("ContributionsBlockAdministrationCostsRate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Family compensation fund contribution
        /// </summary>
        internal static string ContributionsBlockAdministrationFakContributionAmount => ResourceManager.GetString("ContributionsBlockAdministrationFakContributionAmount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Family compensation fund contribution rate
        /// </summary>
        internal static string ContributionsBlockAdministrationFakContributionRate => ResourceManager.GetString("ContributionsBlockAdministrationFakContributionRate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Calculation base
        /// </summary>
        internal static string ContributionsBlockCalculationBase => ResourceManager.GetString("ContributionsBlockCalculationBase", Culture);

        /// <summary>
        /// Looks up a localized string similar to Calculation base (widowed)
        /// </summary>
        internal static string ContributionsBlockCalculationBaseWidowed => ResourceManager.GetString("ContributionsBlockCalculationBaseWidowed", Culture);

        /// <summary>
        /// Looks up a localized string similar to Creditable contributions
        /// </summary>
        internal static string ContributionsBlockEligibleContributions => ResourceManager.GetString("ContributionsBlockEligibleContributions", Culture);

        /// <summary>
        /// Looks up a localized string similar to Contributions
        /// </summary>
        internal static string ContributionsBlockHeaderTitle => ResourceManager.GetString("ContributionsBlockHeaderTitle", Culture);

        /// <summary>
        /// Looks up a localized string similar to Mandatory contributions
        /// </summary>
        internal static string ContributionsBlockMandatoryContributions => ResourceManager.GetString("ContributionsBlockMandatoryContributions", Culture);

        /// <summary>
        /// Looks up a localized string similar to Total contributions
        /// </summary>
        internal static string ContributionsBlockMandatoryContributionsTotal => ResourceManager.GetString("ContributionsBlockMandatoryContributionsTotal", Culture);

        /// <summary>
        /// Looks up a localized string similar to Mandatory contributions (widowed)
        /// </summary>
        internal static string ContributionsBlockMandatoryContributionsWidowed => ResourceManager.GetString("ContributionsBlockMandatoryContributionsWidowed", Culture);

        /// <summary>
        /// Looks up a localized string similar to Net contributions
        /// </summary>
        internal static string ContributionsBlockNetContributions => ResourceManager.GetString("ContributionsBlockNetContributions", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant amount
        /// </summary>
        internal static string ContributionsBlockRelevantAmount => ResourceManager.GetString("ContributionsBlockRelevantAmount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant amount (widowed)
        /// </summary>
        internal static string ContributionsBlockRelevantAmountWidowed => ResourceManager.GetString("ContributionsBlockRelevantAmountWidowed", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant assets
        /// </summary>
        internal static string ContributionsBlockRelevantAssets => ResourceManager.GetString("ContributionsBlockRelevantAssets", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant assets (widowed)
        /// </summary>
        internal static string ContributionsBlockRelevantAssetsWidowed => ResourceManager.GetString("ContributionsBlockRelevantAssetsWidowed", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant pension income x 20
        /// </summary>
        internal static string ContributionsBlockRelevantPensions => ResourceManager.GetString("ContributionsBlockRelevantPensions", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant pension income x 20 (widowed)
        /// </summary>
        internal static string ContributionsBlockRelevantPensionsWidowed => ResourceManager.GetString("ContributionsBlockRelevantPensionsWidowed", Culture);

        /// <summary>
        /// Looks up a localized string similar to Amount
        /// </summary>
        internal static string HeaderAmount => ResourceManager.GetString("HeaderAmount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Total
        /// </summary>
        internal static string HeaderTotal => ResourceManager.GetString("HeaderTotal", Culture);

        /// <summary>
        /// Looks up a localized string similar to {0}.
        /// </summary>
        internal static string Numbering => ResourceManager.GetString("Numbering", Culture);

        /// <summary>
        /// Looks up a localized string similar to OASI contributions of non-employed persons
        /// </summary>
        internal static string OasiNonGainfulDataProcessorName => ResourceManager.GetString("OasiNonGainfulDataProcessorName", Culture);

        /// <summary>
        /// Looks up a localized string similar to Alimonies
        /// </summary>
        internal static string PensionsBlockAlimonies => ResourceManager.GetString("PensionsBlockAlimonies", Culture);

        /// <summary>
        /// Looks up a localized string similar to Bridging pension
        /// </summary>
        internal static string PensionsBlockBridgingPension => ResourceManager.GetString("PensionsBlockBridgingPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Business income outside Switzerland
        /// </summary>
        internal static string PensionsBlockBusinessIncomeOutsideSwitzerland => ResourceManager.GetString("PensionsBlockBusinessIncomeOutsideSwitzerland", Culture);

        /// <summary>
        /// Looks up a localized string similar to Daily allowances for sickness and accident
        /// </summary>
        internal static string PensionsBlockDailyAllowanceSicknessAccident => ResourceManager.GetString("PensionsBlockDailyAllowanceSicknessAccident", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pensions
        /// </summary>
        internal static string PensionsBlockHeaderPension => ResourceManager.GetString("PensionsBlockHeaderPension", Culture);

        /// <summary>
        /// Looks up a localized string similar to Period
        /// </summary>
        internal static string PensionsBlockHeaderPeriod => ResourceManager.GetString("PensionsBlockHeaderPeriod", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pensions for dependent children
        /// </summary>
        internal static string PensionsBlockPensionsDependantChildren => ResourceManager.GetString("PensionsBlockPensionsDependantChildren", Culture);

        /// <summary>
        /// Looks up a localized string similar to Pension income for
        /// </summary>
        internal static string PensionsBlockPeriodAt => ResourceManager.GetString("PensionsBlockPeriodAt", Culture);

        /// <summary>
        /// Looks up a localized string similar to Regular allocations
        /// </summary>
        internal static string PensionsBlockRegularAllocation => ResourceManager.GetString("PensionsBlockRegularAllocation", Culture);

        /// <summary>
        /// Looks up a localized string similar to Rental value of a flat free of charge
        /// </summary>
        internal static string PensionsBlockRentValueApptFreeOfCharge => ResourceManager.GetString("PensionsBlockRentValueApptFreeOfCharge", Culture);

        /// <summary>
        /// Looks up a localized string similar to Scholarships
        /// </summary>
        internal static string PensionsBlockScholarships => ResourceManager.GetString("PensionsBlockScholarships", Culture);

        /// <summary>
        /// Looks up a localized string similar to Unemployment benefits
        /// </summary>
        internal static string PensionsBlockUnemploymentBenefits => ResourceManager.GetString("PensionsBlockUnemploymentBenefits", Culture);

        /// <summary>
        /// Looks up a localized string similar to {0:d} - {1:d}
        /// </summary>
        internal static string PeriodString => ResourceManager.GetString("PeriodString", Culture);

        /// <summary>
        /// Looks up a localized string similar to Date of birth
        /// </summary>
        internal static string PersonBlockDateOfBirth => ResourceManager.GetString("PersonBlockDateOfBirth", Culture);

        /// <summary>
        /// Looks up a localized string similar to Gender
        /// </summary>
        internal static string PersonBlockGender => ResourceManager.GetString("PersonBlockGender", Culture);

        /// <summary>
        /// Looks up a localized string similar to Basics
        /// </summary>
        internal static string PersonBlockHeaderBasics => ResourceManager.GetString("PersonBlockHeaderBasics", Culture);

        /// <summary>
        /// Looks up a localized string similar to Partnership
        /// </summary>
        internal static string PersonBlockPartnership => ResourceManager.GetString("PersonBlockPartnership", Culture);
    }
}
