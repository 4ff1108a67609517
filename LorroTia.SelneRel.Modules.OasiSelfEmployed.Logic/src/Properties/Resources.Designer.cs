namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Properties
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
            resourceManager ?? (resourceManager = new ResourceManager("LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to Invested equity capital
        /// </summary>
        internal static string EquityCapitalBlockHeaderDescription => ResourceManager.GetString("EquityCapitalBlockHeaderDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to Book value of business real estate
        /// </summary>
        internal static string EquityCapitalBlockTableBookValueRealestate => ResourceManager.GetString("EquityCapitalBlockTableBookValueRealestate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Equity capital according to the balance sheet
        /// </summary>
        internal static string EquityCapitalBlockTableEquityCapitalBalance => ResourceManager.GetString("EquityCapitalBlockTableEquityCapitalBalance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Mortgages on business real estate
        /// </summary>
        internal static string EquityCapitalBlockTableMortgageAmount => ResourceManager.GetString("EquityCapitalBlockTableMortgageAmount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Contributions payable
        /// </summary>
        internal static string EquityCapitalBlockTablePayableCharges => ResourceManager.GetString("EquityCapitalBlockTablePayableCharges", Culture);

        /// <summary>
        /// Looks up a localized string similar to Tax value of business real estate
        /// </summary>
        internal static string EquityCapitalBlockTableTaxValueRealestate => ResourceManager.GetString("EquityCapitalBlockTableTaxValueRealestate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Invested equity capital
        /// </summary>
        internal static string EquityCapitalBlockTableTotalEquityCapital => ResourceManager.GetString("EquityCapitalBlockTableTotalEquityCapital", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant income
        /// </summary>
        internal static string IncomeDeterminingBlockHeaderDescription => ResourceManager.GetString("IncomeDeterminingBlockHeaderDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to Family allowances
        /// </summary>
        internal static string IncomeDeterminingBlockTableFamilyAllowance => ResourceManager.GetString("IncomeDeterminingBlockTableFamilyAllowance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Purchases into the pension fund
        /// </summary>
        internal static string IncomeDeterminingBlockTableLobPurchase => ResourceManager.GetString("IncomeDeterminingBlockTableLobPurchase", Culture);

        /// <summary>
        /// Looks up a localized string similar to Mortgage interest on business real estate
        /// </summary>
        internal static string IncomeDeterminingBlockTableMortgageInterests => ResourceManager.GetString("IncomeDeterminingBlockTableMortgageInterests", Culture);

        /// <summary>
        /// Looks up a localized string similar to Net profit
        /// </summary>
        internal static string IncomeDeterminingBlockTableNetProfit => ResourceManager.GetString("IncomeDeterminingBlockTableNetProfit", Culture);

        /// <summary>
        /// Looks up a localized string similar to Wages already subject to contributions
        /// </summary>
        internal static string IncomeDeterminingBlockTableOtherWages => ResourceManager.GetString("IncomeDeterminingBlockTableOtherWages", Culture);

        /// <summary>
        /// Looks up a localized string similar to Owner's wage
        /// </summary>
        internal static string IncomeDeterminingBlockTableOwnersWage => ResourceManager.GetString("IncomeDeterminingBlockTableOwnersWage", Culture);

        /// <summary>
        /// Looks up a localized string similar to Contributions payable
        /// </summary>
        internal static string IncomeDeterminingBlockTablePayableCharges => ResourceManager.GetString("IncomeDeterminingBlockTablePayableCharges", Culture);

        /// <summary>
        /// Looks up a localized string similar to Allowance for pensioners
        /// </summary>
        internal static string IncomeDeterminingBlockTablePensionersAllowance => ResourceManager.GetString("IncomeDeterminingBlockTablePensionersAllowance", Culture);

        /// <summary>
        /// Looks up a localized string similar to Private shares
        /// </summary>
        internal static string IncomeDeterminingBlockTablePrivateShares => ResourceManager.GetString("IncomeDeterminingBlockTablePrivateShares", Culture);

        /// <summary>
        /// Looks up a localized string similar to Total relevant income
        /// </summary>
        internal static string IncomeDeterminingBlockTableTotalRelevantIncome => ResourceManager.GetString("IncomeDeterminingBlockTableTotalRelevantIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Calculation parameters
        /// </summary>
        internal static string ParameterBlockHeaderDescription => ResourceManager.GetString("ParameterBlockHeaderDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to Age
        /// </summary>
        internal static string ParameterBlockTableAge => ResourceManager.GetString("ParameterBlockTableAge", Culture);

        /// <summary>
        /// Looks up a localized string similar to Calculation year
        /// </summary>
        internal static string ParameterBlockTableCalculationYear => ResourceManager.GetString("ParameterBlockTableCalculationYear", Culture);

        /// <summary>
        /// Looks up a localized string similar to Person
        /// </summary>
        internal static string PersonBlockHeaderDescription => ResourceManager.GetString("PersonBlockHeaderDescription", Culture);

        /// <summary>
        /// Looks up a localized string similar to Date of birth
        /// </summary>
        internal static string PersonBlockTableDateOfBirth => ResourceManager.GetString("PersonBlockTableDateOfBirth", Culture);

        /// <summary>
        /// Looks up a localized string similar to Gender
        /// </summary>
        internal static string PersonBlockTableGender => ResourceManager.GetString("PersonBlockTableGender", Culture);

        /// <summary>
        /// Looks up a localized string similar to Name
        /// </summary>
        internal static string PersonBlockTableName => ResourceManager.GetString("PersonBlockTableName", Culture);

        /// <summary>
        /// Looks up a localized string similar to Amount
        /// </summary>
        internal static string ResultBlockHeaderAmount => ResourceManager.GetString("ResultBlockHeaderAmount", Culture);

        /// <summary>
        /// Looks up a localized string similar to Base
        /// </summary>
        internal static string ResultBlockHeaderBasic => ResourceManager.GetString("ResultBlockHeaderBasic", Culture);

        /// <summary>
        /// Looks up a localized string similar to Rate
        /// </summary>
        internal static string ResultBlockHeaderRate => ResourceManager.GetString("ResultBlockHeaderRate", Culture);

        /// <summary>
        /// Looks up a localized string similar to Result
        /// </summary>
        internal static string ResultBlockHeaderResult => ResourceManager.GetString("ResultBlockHeaderResult", Culture);

        /// <summary>
        /// Looks up a localized string similar to Administration costs
        /// </summary>
        internal static string ResultBlockTableAdministrationCosts => ResourceManager.GetString("ResultBlockTableAdministrationCosts", Culture);

        /// <summary>
        /// Looks up a localized string similar to Contributions added back
        /// </summary>
        internal static string ResultBlockTableContributionsChargeUp => ResourceManager.GetString("ResultBlockTableContributionsChargeUp", Culture);

        /// <summary>
        /// Looks up a localized string similar to Contributions already charged
        /// </summary>
        internal static string ResultBlockTableContributionsRegistered => ResourceManager.GetString("ResultBlockTableContributionsRegistered", Culture);

        /// <summary>
        /// Looks up a localized string similar to Family compensation fund
        /// </summary>
        internal static string ResultBlockTableFamilyCompensationFund => ResourceManager.GetString("ResultBlockTableFamilyCompensationFund", Culture);

        /// <summary>
        /// Looks up a localized string similar to Interest on invested equity capital
        /// </summary>
        internal static string ResultBlockTableInterestsEquityCapital => ResourceManager.GetString("ResultBlockTableInterestsEquityCapital", Culture);

        /// <summary>
        /// Looks up a localized string similar to OASI/DI/IC contributions
        /// </summary>
        internal static string ResultBlockTableNetContributions => ResourceManager.GetString("ResultBlockTableNetContributions", Culture);

        /// <summary>
        /// Looks up a localized string similar to Adjusted net income
        /// </summary>
        internal static string ResultBlockTableNetIncomeAdjusted => ResourceManager.GetString("ResultBlockTableNetIncomeAdjusted", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant net income
        /// </summary>
        internal static string ResultBlockTableNetIncomeRelevant => ResourceManager.GetString("ResultBlockTableNetIncomeRelevant", Culture);

        /// <summary>
        /// Looks up a localized string similar to Contributions payable
        /// </summary>
        internal static string ResultBlockTablePayableCharges => ResourceManager.GetString("ResultBlockTablePayableCharges", Culture);

        /// <summary>
        /// Looks up a localized string similar to Relevant income
        /// </summary>
        internal static string ResultBlockTableRelevantIncome => ResourceManager.GetString("ResultBlockTableRelevantIncome", Culture);

        /// <summary>
        /// Looks up a localized string similar to Total contributions
        /// </summary>
        internal static string ResultBlockTableTotalCharges => ResourceManager.GetString("ResultBlockTableTotalCharges", Culture);

        /// <summary>
        /// Looks up a localized string similar to Self-employed {0}
        /// </summary>
        internal static string VariantDescriptionWithoutName => ResourceManager.GetString("VariantDescriptionWithoutName", Culture);
    }
}
