/*
 * Addresses a detailed income and asset calculation by ZIP and city on top of the shared base
 * parameters; validation rejects a City that is null, empty or whitespace; the canton comparison
 * parameters build on it.
 */
using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Base;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1
{
    public class IncomeAssetCalculationParamsV1 : IncomeAssetCalculationParamsBaseV1
    {
        /// <summary>
        /// ZIP-Code
        /// </summary>
        [Required]
        public int Zip { get; set; }

        /// <summary>
        /// City
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string City { get; set; }
    }
}
