/*
 * Addresses a V2 income and asset calculation by city and ZIP on top of the shared V2 parameters;
 * validation rejects a City that is null, empty or whitespace.
 */
using System.ComponentModel.DataAnnotations;

namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    public class IncomeAssetTaxCityParametersV2 : IncomeAssetTaxParametersV2
    {
        /// <summary>
        /// City
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string City { get; set; }

        /// <summary>
        /// ZIP-Code
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public int Zip { get; set; }
    }
}
