using LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.OasiSelfEmployed;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.Logic
{
    /// <summary>
    /// Calculates the contributions of the variant held by reference; a variant the calculator does
    /// not accept (a year before 2015) has no result.
    /// </summary>
    internal class OasiSelfEmployedCalculationLogic : CalculationLogic<OasiSelfEmployedResult>
    {
        private readonly BusinessObjects.OasiSelfEmployed variant;

        public OasiSelfEmployedCalculationLogic(BusinessObjects.OasiSelfEmployed variant)
        {
            this.variant = variant;
        }

        protected override OasiSelfEmployedResult Calculate()
        {
            return OasiSelfEmployedCalculator.IsObjectValid(variant) ? OasiSelfEmployedCalculator.Calculate(variant) : null;
        }
    }
}
