/*
 * Before-tax result for a domicile given by Fso. It holds a status from ResultBase, the canton and
 * municipality names, the participation deduction and Ratedef rates, and the nested tax breakdown.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results
{
    public class ProfitCapitalBeforeTaxFsoResultV2 : ResultBase<ProfitCapitalTaxStatusCode>
    {
        public string ShortnameCanton { get; set; }
        public string Municipality { get; set; }
        public int Fso { get; set; }

        public decimal ParticipationDeductionRateFederation { get; set; }
        public decimal ParticipationDeductionRateCanton { get; set; }
        public decimal ParticipationDeductionRateCapital { get; set; }
        public decimal RatedefCapital { get; set; }
        public decimal RatedefProfitCanton { get; set; }
        public decimal RatedefProfitFederation { get; set; }

        /// <summary>
        /// This class holds only location and rates; the amounts are in this nested object.
        /// </summary>
        public ProfitCapitalTaxesResultV2 ProfitCapitalTaxesResult { get; set; }
    }
}
