using System.Linq;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax
{
  internal partial class VaudTaxImporter : BarCodeImporterBase<File>
  {
    private IncomeDetailPurchase CreateIncomeDetailPurchase(fileForm form, bool isSingle)
    {
      // A missing form yields no record rather than an empty one.
      if (form == null)
      {
        return null;
      }
      IncomeDetailPurchase incomeDetailPurchase = new IncomeDetailPurchase();
      // Only the first matching field counts. A missing field passes null to the converter.
      incomeDetailPurchase.EmploymentNetLeading = (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsEmploymentNetLeadingField)?.Value);
      incomeDetailPurchase.OtherIncomeLeading = (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsOtherIncomeLeadingField)?.Value);
      // Other income also spans two fields, so this must add to the value set above, not overwrite
      // it.
      incomeDetailPurchase.OtherIncomeLeading += (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsAdditionalOtherIncomeLeadingField)?.Value);

      IncomeDetailOccupationalExpenses occupationalExpenses = new IncomeDetailOccupationalExpenses();
      occupationalExpenses.TravelCostsLeading = (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsTravelCostsLeadingField)?.Value);
      occupationalExpenses.LunchOutCostsLeading = (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsLunchOutCostsLeadingField)?.Value);

      string occupationalExpensesPartA = form.field.FirstOrDefault(IsOccupationalExpensesLeadingPartAField)?.Value;
      string occupationalExpensesPartB = form.field.FirstOrDefault(IsOccupationalExpensesLeadingPartBField)?.Value;
      // The form splits these expenses over two fields, so both parts are added: 1200 and 300 give
      // 1500.
      incomeDetailPurchase.OccupationalExpensesLeading = AmountConverter.Instance.ToAmount(occupationalExpensesPartA) + AmountConverter.Instance.ToAmount(occupationalExpensesPartB);
      incomeDetailPurchase.OasiContributionsNonGainfulLeading = AmountConverter.Instance.ToAmount(form.field.FirstOrDefault(IsOasiContributionsNonGainfulLeadingField)?.Value);

      // Partner fields are read only for a joint return; for a single filer the Second properties
      // keep the values new objects start with.
      if (!isSingle)
      {
        incomeDetailPurchase.EmploymentNetSecond = (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsEmploymentNetSecondField)?.Value);
        incomeDetailPurchase.OtherIncomeSecond = (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsOtherIncomeSecondField)?.Value);
        incomeDetailPurchase.OtherIncomeSecond += (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsAdditionalOtherIncomeSecondField)?.Value);
        occupationalExpenses.TravelCostsSecond = (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsTravelCostsSecondField)?.Value);
        occupationalExpenses.LunchOutCostsSecond = (decimal) NumberConverter.Instance.ToNumber(form.field.FirstOrDefault(IsLunchOutCostsSecondField)?.Value);

        string secondExpensesPartA = form.field.FirstOrDefault(IsOccupationalExpensesSecondPartAField)?.Value;
        string secondExpensesPartB = form.field.FirstOrDefault(IsOccupationalExpensesSecondPartBField)?.Value;
        incomeDetailPurchase.OccupationalExpensesSecond = AmountConverter.Instance.ToAmount(secondExpensesPartA) + AmountConverter.Instance.ToAmount(secondExpensesPartB);
      }
      // This is attached after the partner block so both sets of travel and meal costs are filled
      // first.
      incomeDetailPurchase.OccupationalExpenses = occupationalExpenses;
      return incomeDetailPurchase;
    }
  }
}
