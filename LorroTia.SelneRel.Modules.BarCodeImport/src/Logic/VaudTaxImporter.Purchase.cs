/*
 * Builds an income detail record from a parsed Vaud tax form. It picks fields using predicate
 * methods of this partial class and converts each field's value to a decimal. Values for the
 * leading person are always read. The second person's values are read only when the form is not
 * for a single filer. Travel and lunch costs go into a nested expenses object that is attached at
 * the end.
 */
using System.Linq;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
  internal partial class VaudTaxImporter : BaseImporter<File>
  {
    /// <summary>
    /// A null form returns null. When isSingle is true, the second-person properties keep their
    /// defaults.
    /// </summary>
    private IncomeDetailPurchase CreateIncomeDetailPurchase(fileForm form, bool isSingle)
    {
      if (form == null)
      {
        return null;
      }
      IncomeDetailPurchase incomeDetailPurchase = new IncomeDetailPurchase();
      // Each lookup takes the first matching field. If no field matches, null is passed to the
      // converter.
      incomeDetailPurchase.EmploymentNetLeading = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsEmploymentNetLeadingField)?.Value);
      incomeDetailPurchase.OtherIncomeLeading = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsOtherIncomeLeadingField)?.Value);
      // Other income is the sum of two fields: 1000 and 250 give 1250.
      incomeDetailPurchase.OtherIncomeLeading += DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsAdditionalOtherIncomeLeadingField)?.Value);

      IncomeDetailOccupationalExpenses occupationalExpenses = new IncomeDetailOccupationalExpenses();
      occupationalExpenses.TravelCostsLeading = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsTravelCostsLeadingField)?.Value);
      occupationalExpenses.LunchOutCostsLeading = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsLunchOutCostsLeadingField)?.Value);

      string occupationalExpensesPartA = form.field.FirstOrDefault(IsOccupationalExpensesLeadingPartAField)?.Value;
      string occupationalExpensesPartB = form.field.FirstOrDefault(IsOccupationalExpensesLeadingPartBField)?.Value;
      // The total is part A plus part B: 300 and 200 give 500. Travel and lunch costs are stored
      // separately and are not added to this total.
      incomeDetailPurchase.OccupationalExpensesLeading = DecimalConverter.Instance.GetDecimalValue(occupationalExpensesPartA) + DecimalConverter.Instance.GetDecimalValue(occupationalExpensesPartB);
      incomeDetailPurchase.OasiContributionsNonGainfulLeading = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsOasiContributionsNonGainfulLeadingField)?.Value);

      // Mirrors the leading-person steps for the second person, including the same two-part sums.
      if (!isSingle)
      {
        incomeDetailPurchase.EmploymentNetSecond = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsEmploymentNetSecondField)?.Value);
        incomeDetailPurchase.OtherIncomeSecond = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsOtherIncomeSecondField)?.Value);
        incomeDetailPurchase.OtherIncomeSecond += DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsAdditionalOtherIncomeSecondField)?.Value);
        occupationalExpenses.TravelCostsSecond = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsTravelCostsSecondField)?.Value);
        occupationalExpenses.LunchOutCostsSecond = DecimalConverter.Instance.GetDecimalValue(form.field.FirstOrDefault(IsLunchOutCostsSecondField)?.Value);

        string secondExpensesPartA = form.field.FirstOrDefault(IsOccupationalExpensesSecondPartAField)?.Value;
        string secondExpensesPartB = form.field.FirstOrDefault(IsOccupationalExpensesSecondPartBField)?.Value;
        incomeDetailPurchase.OccupationalExpensesSecond = DecimalConverter.Instance.GetDecimalValue(secondExpensesPartA) + DecimalConverter.Instance.GetDecimalValue(secondExpensesPartB);
      }
      // The expenses object is attached only after the second person's travel and lunch costs are
      // set, so it holds both persons' values.
      incomeDetailPurchase.OccupationalExpenses = occupationalExpenses;
      return incomeDetailPurchase;
    }
  }
}
