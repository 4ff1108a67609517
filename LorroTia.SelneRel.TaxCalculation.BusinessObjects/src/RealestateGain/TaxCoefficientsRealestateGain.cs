/*
 * Groups the canton, municipality and parish tax coefficients used for real estate gain. Each
 * stays null until a caller sets it.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain
{
    public class TaxCoefficientsRealestateGain
    {
        public TaxCoefficientsRealestateGain()
        {
        }
        public TaxCoefficient Canton { get; set; }
        public TaxCoefficient Municipality { get; set; }
        public TaxCoefficient Parish { get; set; }
    }
}
