using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic
{
    /// <summary>
    /// Handles the view side of the calculation process: forwards the variant and the custom pension conversion
    /// rates to the provision analysis calculator; a variant the calculator does not accept (no date of birth yet)
    /// has no result.
    /// </summary>
    public class ProvisionAnalysisCalculationLogic : CalculationLogic<ProvisionVariantResult>
    {
        private readonly ProvisionVariantAndPensionConversionRates variantAndRates;

        public ProvisionAnalysisCalculationLogic(ProvisionVariantAndPensionConversionRates variantAndRates)
        {
            this.variantAndRates = variantAndRates;
        }

        protected override ProvisionVariantResult Calculate()
        {
            return ProvisionAnalysisCalculator.IsValidDataStructure(variantAndRates.Variant, out _) ? ProvisionAnalysisCalculator.Calculate(variantAndRates) : null;
        }
    }
}
