/*
 * Wraps a progression calculation for the CalculationLogic base class: the constructor keeps the
 * parameter, and Calculate hands it to IALogic.CalculateProgression and returns that result
 * unchanged.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.Progression
{

    internal class ProgressionLogic:CalculationLogic<ProgressionResult>
    {
        /// <summary>
        /// Readonly, so every Calculate call uses the parameter given at construction.
        /// </summary>
        private readonly ProgressionParameter parameter;

        public ProgressionLogic(ProgressionParameter parameter)
        {
            this.parameter = parameter;
        }

        protected override ProgressionResult Calculate()
        {
            return IALogic.CalculateProgression(this.parameter);
        }
    }
}
