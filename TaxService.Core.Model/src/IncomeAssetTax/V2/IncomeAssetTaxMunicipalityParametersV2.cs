/*
 * Addresses a V2 income and asset calculation by canton short name and municipality name instead
 * of city and ZIP; validation rejects either string when it is null, empty or whitespace.
 */
using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    public class IncomeAssetTaxMunicipalityParametersV2 : IncomeAssetTaxParametersV2
    {
        /// <summary>
        /// Canton of given municipality
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string ShortnameCanton { get; set; }

        /// <summary>
        /// Municipality name 
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string NameMunicipality { get; set; }
    }
}
