/*
 * Holds an Enterprise together with a TaxPayerViewModel, both set once by the constructor; the
 * private setters mean no code outside the class can replace either reference afterwards.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.ViewModel;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Classes
{
  internal class BackupEnterprise
  {
    public BackupEnterprise(Enterprise enterprise, TaxPayerViewModel taxPayerViewModel)
    {
      Enterprise = enterprise;
      TaxPayerViewModel = taxPayerViewModel;
    }

    public Enterprise Enterprise { get; private set; }

    public TaxPayerViewModel TaxPayerViewModel { get; private set; }
  }
}
