using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Calculations.InheritanceGift;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Logic
{
    /// <summary>
    /// Handles the view side of the calculation process.
    /// Forwards the variant to the inheritance and gift tax calculator.
    /// </summary>
    internal class InheritanceGiftCalculationLogic : CalculationLogic<InheritanceGiftVariantResult>
    {
        private readonly InheritanceGiftVariant variant;

        public InheritanceGiftCalculationLogic(InheritanceGiftVariant variant)
        {
            this.variant = variant;
        }

        /// <summary>
        /// Called by the base calculation logic; it only forwards the variant given at construction.
        /// </summary>
        protected override InheritanceGiftVariantResult Calculate()
        {
            return IGCalculator.Calculate(variant);
        }
    }
}
