/*
 * Holds one ordinary tax calculation for a place: the canton and municipality as strings, total
 * assets and incomes, each deduction as a CantonFederal pair, the total of the deductions,
 * TaxableIncome with RatedefIncome, and the resulting taxes. Taxes appear both as federal,
 * cantonal-municipal-parish and asset sums and as TaxesIncomeAssetsResult breakdowns for canton,
 * municipality and parish, with TaxesTotal beside them. No member is initialised, so every
 * CantonFederal and breakdown object is null until it is assigned.
 */
using VelbeVik.Models.Common;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class OrdinaryTaxResult
    {
        public string Canton { get; set; }
        public string Municipality { get; set; }
        public decimal TotalAssets { get; set; }
        public decimal TotalIncomes { get; set; }
        public CantonFederal DeductionProfessionalExpenses { get; set; }
        public CantonFederal DeductionCommute { get; set; }
        public CantonFederal DeductionMealsAwayFromHome { get; set; }
        public CantonFederal DeductionOtherProfessionalExpenses { get; set; }
        public CantonFederal DeductionDebtInterests { get; set; }
        public CantonFederal DeductionMaintenancePayments { get; set; }
        public CantonFederal Deduction3aPayments { get; set; }
        public CantonFederal DeductionPurchaseIntoPensionFund { get; set; }
        public CantonFederal DeductionTrainingCosts { get; set; }
        public CantonFederal DeductionExternalChildCare { get; set; }
        public CantonFederal DeductionHealthCareCosts { get; set; }
        public CantonFederal DeductionOther { get; set; }
        public CantonFederal DeductionPersonal { get; set; }
        public CantonFederal DeductionLowIncome { get; set; }
        public CantonFederal DeductionInsurancePrimes { get; set; }
        public CantonFederal DeductionSecondEarnerIncome { get; set; }
        public CantonFederal DeductionRealestateMaintenance { get; set; }
        public CantonFederal DeductionChildren { get; set; }
        public CantonFederal TotalDeductions { get; set; }
        /// <summary>
        /// Asset figures are single decimals, while the income deductions and income bases use
        /// CantonFederal pairs.
        /// </summary>
        public decimal AssetDeduction { get; set; }
        public CantonFederal TaxableIncome { get; set; }
        public CantonFederal RatedefIncome { get; set; }
        public decimal RatedefAssets { get; set; }
        public decimal TaxableAssets { get; set; }
        public decimal TaxesIncomeFederal { get; set; }
        public decimal TaxesIncomeCantonMunicipalityParish { get; set; }
        public decimal TaxesAssetsCantonMunicipalityParish { get; set; }
        public TaxesIncomeAssetsResult TaxesIncomeAssetsCanton { get; set; }
        public TaxesIncomeAssetsResult TaxesIncomeAssetsMunicipality { get; set; }
        public TaxesIncomeAssetsResult TaxesIncomeAssetsParish { get; set; }
        public decimal TaxesTotal { get; set; }
    }
}
