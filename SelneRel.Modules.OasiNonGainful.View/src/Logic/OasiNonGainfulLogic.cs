using LorroTia.SelneRel.Modules.OasiNonGainful.Logic;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using SelneRel.Modules.Utilities.Calculation;
using BoOasiNonGainful = LorroTia.SelneRel.BusinessObjects.OasiNonGainful;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic
{
    /// <summary>
    /// Handles the view side of the calculation process: forwards the variant to the non-gainful calculator;
    /// a variant the calculator does not accept (no date of birth yet) has no result.
    /// </summary>
    public class OasiNonGainfulLogic : CalculationLogic<OasiNonGainfulResult>
    {
        private readonly BoOasiNonGainful variant;

        public OasiNonGainfulLogic(BoOasiNonGainful variant)
        {
            this.variant = variant;
        }

        protected override OasiNonGainfulResult Calculate()
        {
            return OasiNonGainfulCalculator.IsValidDataStructure(variant, out _) ? OasiNonGainfulCalculator.Calculate(variant) : null;
        }
    }
}
