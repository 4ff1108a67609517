/*
 * Selects the place for a detailed income and asset calculation by municipality name and canton
 * short name instead of ZIP and city; validation rejects either string when it is null, empty or
 * whitespace.
 */
using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Base;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1
{
    public class IncomeAssetCalculationMunicipalityParamsV1 : IncomeAssetCalculationParamsBaseV1
    {
        /// <summary>
        /// Name of municipality
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string Municipality { get; set; }

        /// <summary>
        /// Short name of canton
        /// </summary>
        [Required(AllowEmptyStrings = false)]
        public string ShortnameCanton { get; set; }
    }
}
