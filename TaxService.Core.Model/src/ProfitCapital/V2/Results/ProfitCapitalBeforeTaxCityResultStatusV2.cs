/*
 * Before-tax result for a domicile located by city. It holds a tax status from ResultBase, the
 * canton and municipality names, the participation deduction and Ratedef rates, and the nested
 * profit and capital breakdown.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results
{
    public class ProfitCapitalBeforeTaxCityResultStatusV2 : ResultBase<ProfitCapitalTaxStatusCode>
    {
        public string ShortnameCanton { get; set; }
        public string Municipality { get; set; }

        public decimal ParticipationDeductionRateFederation { get; set; }
        public decimal ParticipationDeductionRateCanton { get; set; }
        public decimal ParticipationDeductionRateCapital { get; set; }
        public decimal RatedefCapital { get; set; }
        public decimal RatedefProfitCanton { get; set; }
        public decimal RatedefProfitFederation { get; set; }

        public ProfitCapitalTaxesResultV2 ProfitCapitalTaxesResult { get; set; }
    }
}
