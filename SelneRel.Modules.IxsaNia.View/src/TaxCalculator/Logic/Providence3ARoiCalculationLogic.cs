using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Calculations.Providence3aRoi;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.Logic
{
    /// <summary>
    /// Handles the view side of the calculation process.
    /// Forwards the variant to the pillar 3a return on investment calculator.
    /// </summary>
    internal class Providence3ARoiCalculationLogic : CalculationLogic<Providence3ARoiVariantResult>
    {
        private readonly Providence3ARoiVariant variant;

        public Providence3ARoiCalculationLogic(Providence3ARoiVariant variant)
        {
            this.variant = variant;
        }

        /// <summary>
        /// Called by the base calculation logic; it only forwards the variant given at construction.
        /// </summary>
        protected override Providence3ARoiVariantResult Calculate()
        {
            return Providence3ARoiCalculator.Calculate(variant);
        }
    }
}
