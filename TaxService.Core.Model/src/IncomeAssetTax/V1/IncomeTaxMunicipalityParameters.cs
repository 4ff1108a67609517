using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    /// <summary>
    /// V1 request for a tax calculation located by canton short name and municipality name.
    /// </summary>
    public class IncomeTaxMunicipalityParameters : IncomeTaxParameters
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
