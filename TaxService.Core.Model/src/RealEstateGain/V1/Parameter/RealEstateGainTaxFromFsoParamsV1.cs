/*
 * Gain tax base inputs plus a single integer Fso.
 */
namespace TaxService.Core.Model.RealEstateGain.V1.Parameter
{
    public class RealEstateGainTaxFromFsoParamsV1 : RealEstateGainTaxBaseParamsV1
    {
        public int Fso { get; set; }
    }
}
