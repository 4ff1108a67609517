using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Progression
{
    /// <summary>
    /// Calculates the progression of the capital withdrawal tax for the parameter given at construction.
    /// </summary>
    public class ProgressionLogic : CalculationLogic<ProgressionResult>
    {
        private readonly ProgressionParameter parameter;

        public ProgressionLogic(ProgressionParameter parameter)
        {
            this.parameter = parameter;
        }

        /// <summary>
        /// Uses the parameter instance given at construction, so the view model's edits are seen by the next calculation.
        /// </summary>
        protected override ProgressionResult Calculate()
        {
            return ProvidenceCapitalLogic.CalculateProgression(parameter);
        }
    }
}
