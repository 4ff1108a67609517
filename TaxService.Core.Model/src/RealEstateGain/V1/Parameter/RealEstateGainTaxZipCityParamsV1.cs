/*
 * Adds a zip code and city name to the gain tax base inputs.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstateGain.V1.Parameter
{
    public class RealEstateGainTaxZipCityParamsV1 : RealEstateGainTaxBaseParamsV1
    {
        public int Zip { get; set; }
        public string City { get; set; }
    }
}
