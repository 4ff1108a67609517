/*
 * Addresses an income-tax calculation by city and ZIP on top of the shared parameters; validation
 * rejects a City that is null, empty or whitespace.
 */
using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    public class IncomeTaxCityParameters : IncomeTaxParameters
    {
        /// <summary>
        /// City
        /// </summary>
        [Required( AllowEmptyStrings = false)]
        public string City { get; set; }

        /// <summary>
        /// ZIP-Code
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public int Zip { get; set; }
    }
}
