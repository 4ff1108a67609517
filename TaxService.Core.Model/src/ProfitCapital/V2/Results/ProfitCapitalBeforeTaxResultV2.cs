/*
 * Before-tax result with no location fields. It holds a status from ResultBase, the participation
 * deduction and Ratedef rates, and the nested profit and capital tax breakdown.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results
{
    public class ProfitCapitalBeforeTaxResultV2 : ResultBase<ProfitCapitalTaxStatusCode>
    {
        public decimal ParticipationDeductionRateFederation { get; set; }
        public decimal ParticipationDeductionRateCanton { get; set; }
        public decimal ParticipationDeductionRateCapital { get; set; }
        public decimal RatedefCapital { get; set; }
        public decimal RatedefProfitCanton { get; set; }
        public decimal RatedefProfitFederation { get; set; }

        public ProfitCapitalTaxesResultV2 ProfitCapitalTaxesResult { get; set; }
    }
}
