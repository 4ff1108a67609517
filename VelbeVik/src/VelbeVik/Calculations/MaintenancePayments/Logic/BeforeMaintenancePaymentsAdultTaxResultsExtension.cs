/*
 * Builds an adult's pre-maintenance tax summary by totalling the four tax data lists and attaching
 * the tax figures that the income/asset calculation result produces for the given year.
 */
namespace VelbeVik.Calculations.MaintenancePayments.Logic
{
    using global::VelbeVik.Calculations.IncomeAsset;
    using global::VelbeVik.Models.MaintenancePayments.V2;
    using global::VelbeVik.Models.MaintenancePayments.V2.Dto;
    using System.Linq;

    public static class BeforeMaintenancePaymentsAdultTaxResultsExtension
    {
        public static BeforeMaintenancePaymentsAdultTaxResults CreateAdultTaxesResult(this AdultDto adult, IncomeAssetCalculationResult incomeAssetCalculationResult, int taxYear)
        {
            // A null list yields 0 through ??, and an empty one sums to 0; adult.TaxData itself is
            // read without a null check, so it must be set.
            var result = new BeforeMaintenancePaymentsAdultTaxResults
            {
                TotalAssets = adult.TaxData.Assets?.Sum(a => a.Amount) ?? 0,
                TotalIncomes = adult.TaxData.Incomes?.Sum(a => a.Amount) ?? 0,
                TotalDeductions = adult.TaxData.Deductions?.Sum(a => a.Amount) ?? 0,
                TotalDebts = adult.TaxData.Debts?.Sum(a => a.Amount) ?? 0,
                Taxes = incomeAssetCalculationResult.CreateTaxDataResult(taxYear),
            };

            return result;
        }
    }
}
