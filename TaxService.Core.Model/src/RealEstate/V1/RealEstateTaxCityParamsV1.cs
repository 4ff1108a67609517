/*
 * Adds a zip code and city name to the base V1 real estate tax inputs.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstate.V1
{
    public class RealEstateTaxCityParamsV1 : RealEstateTaxBaseParamsV1
    {

        public int Zip { get; set; }
        public string City { get; set; }
    }
}
