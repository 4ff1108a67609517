/*
 * Binds one ProfitCapitalVariant to the shared CalculationLogic base, so that whenever the base
 * asks for a result the whole stored variant is handed to PCCalculator.Calculate.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProfitCapital;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Logic
{
  internal class ProfitCapitalCalculationLogic : CalculationLogic<ProfitCapitalVariantResult>
  {
    private readonly ProfitCapitalVariant variant;

    public ProfitCapitalCalculationLogic(ProfitCapitalVariant variant)
    {
      // The reference is stored without a check; a null variant is passed on to the calculator as
      // it is.
      this.variant = variant;
    }

    /// <summary>
    ///   Calculates the variant.
    /// </summary>
    /// <returns>
    ///   <see cref="ProfitCapitalVariantResult" />
    /// </returns>
    protected override ProfitCapitalVariantResult Calculate()
    {
      return PCCalculator.Calculate(variant);
    }
  }
}
