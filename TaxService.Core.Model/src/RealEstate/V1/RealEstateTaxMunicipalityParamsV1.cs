/*
 * Adds a canton short name and a municipality name to the base V1 real estate tax inputs.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.RealEstate.V1
{
    public class RealEstateTaxMunicipalityParamsV1 : RealEstateTaxBaseParamsV1
    {
        public string ShortnameCanton { get; set; }
        public string NameMunicipality { get; set; }
    }
}
