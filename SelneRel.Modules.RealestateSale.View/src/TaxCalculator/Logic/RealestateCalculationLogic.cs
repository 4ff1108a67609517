using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.Logic
{
    /// <summary>
    /// Handles the view side of the calculation process.
    /// Forwards the variant to the real estate gain and transfer tax calculator.
    /// </summary>
    internal class RealestateCalculationLogic : CalculationLogic<RealestateSaleVariantResult>
    {
        private readonly RealestateSaleVariant variant;

        public RealestateCalculationLogic(RealestateSaleVariant variant)
        {
            this.variant = variant;
        }

        /// <summary>
        /// Called by the base calculation logic; it only forwards the variant given at construction.
        /// </summary>
        protected override RealestateSaleVariantResult Calculate()
        {
            return RGCalculator.Calculate(variant);
        }
    }
}
