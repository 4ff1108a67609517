using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic
{
    /// <summary>
    /// Berechnungslogik Einkommen-Vermoegen abzugsschwer sowie einfach
    /// </summary>
    public class IncomeAssetCalculationLogic : CalculationLogic<IncomeVariantResult>
    {
        /// <summary>
        /// Einkommensvariante zur Berechnung
        /// </summary>
        private readonly IncomeVariant variant;

        /// <summary>
        /// Initializes a new instance of the <see cref="IncomeAssetCalculationLogic"/> class.
        /// </summary>
        /// <param name="variant">Einkommensvariante</param>
        public IncomeAssetCalculationLogic(IncomeVariant variant)
        {
            // The variant is stored as given; a null check, if any, is left to the calculator.
            this.variant = variant;
        }

        /// <summary>
        /// Berechnungsablauf starten
        /// </summary>
        /// <returns>Tax estimate process result</returns>
        protected override IncomeVariantResult Calculate()
        {
            // Runs the income and wealth calculation for the stored variant and returns its result
            // unchanged.
            return IACalculator.Calculate(variant);
        }
    }        
}
