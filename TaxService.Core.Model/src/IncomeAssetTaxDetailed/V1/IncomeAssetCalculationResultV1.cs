/*
 * Adds the canton and municipality the calculation ran for to the base result; the comparison
 * domicile results inherit from this type.
 */
using TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Base;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1
{
    public class IncomeAssetCalculationResultV1 : IncomeAssetCalculationResultBaseV1
    {
        /// <summary>
        /// Canton
        /// </summary>
        public string Canton { get; set; }

        /// <summary>
        /// Municipality
        /// </summary>
        public string Municipality { get; set; }
    }
}
