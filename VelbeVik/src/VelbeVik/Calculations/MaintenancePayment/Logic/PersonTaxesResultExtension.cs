/*
 * Builds a person's tax result by summing the amounts of their assets, incomes, deductions and
 * debts, and attaches the pre-maintenance tax data that the income-asset calculation result
 * produces for the tax year.
 */
namespace VelbeVik.Calculations.MaintenancePayment.Logic
{
  using System.Linq;
  using VelbeVik.Calculations.IncomeAsset;
  using VelbeVik.Models.MaintenancePayments.V1.Dto;
  using VelbeVik.Models.MaintenancePayments.V1.Result;

  public static class PersonTaxesResultExtension
  {
    /// <summary>
    /// Each total is the plain sum of item amounts, zero for an empty collection.
    /// </summary>
    public static PersonTaxesResult CreatPersonTaxesResult(this PersonDto person, IncomeAssetCalculationResult incomeAssetCalculationResult, int taxYear) =>
      new PersonTaxesResult
      {
        PersonId = person.Id,
        TotalAssets = person.TaxData.Assets.Sum(assetItem => assetItem.Amount),
        TotalIncomes = person.TaxData.Incomes.Sum(incomeItem => incomeItem.Amount),
        TotalDeductions = person.TaxData.Deductions.Sum(deductionItem => deductionItem.Amount),
        TotalDebts = person.TaxData.Debts.Sum(debt => debt.Amount),
        BeforeMaintenancePaymentTaxes = incomeAssetCalculationResult.CreateTaxDataResult(taxYear)
      };
  }
}
