/*
 * Adds a canton short name and municipality name to the gain tax base inputs.
 */
namespace TaxService.Core.Model.RealEstateGain.V1.Parameter
{
    public class RealEstateGainTaxMunicipalityParamsV1 : RealEstateGainTaxBaseParamsV1
    {
        public string ShortnameCanton { get; set; }
        public string NameMunicipality { get; set; }
    }
}
