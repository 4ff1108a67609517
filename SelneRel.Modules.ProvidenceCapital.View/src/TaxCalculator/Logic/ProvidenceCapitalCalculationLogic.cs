/*
 * Adapts one providence capital variant to the shared CalculationLogic base: the variant is
 * captured at construction and the overridden Calculate hands it to ProvidenceCapitalCalculator,
 * returning its result.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.ProvidenceCapital;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.Logic
{
    /// <summary>
    /// Handles the view side of the calculation process.
    /// Forwards parameters to calcultation layer.
    /// </summary>
    /// <seealso cref="SelneRel.TaxCalculation.Logic.ProvidenceCapital.ProvidenceCapitalLogic"/>
    internal class ProvidenceCapitalCalculationLogic : CalculationLogic<ProvidenceCapitalVariantResult>
    {
        #region Constructors and Destructors

        public ProvidenceCapitalCalculationLogic(ProvidenceCapitalVariant variant)
        {
            this.variant = variant;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds no work of its own, so the result is exactly what ProvidenceCapitalCalculator
        /// returns for the stored variant.
        /// </summary>
        protected override ProvidenceCapitalVariantResult Calculate()
        {
            return ProvidenceCapitalCalculator.Calculate(variant);
        }

        #endregion

        #region Fields

        private readonly ProvidenceCapitalVariant variant;

        #endregion
    }
}
