/*
 * Collects the outcome of one event: its benefit definitions, the funding gap, and a list of
 * totals.
 */
using System.Collections.Generic;

namespace TaxService.Core.Model.ProvisionAnalysis.Result.Events
{
    public class EventResult
    {
        public List<BenefitDefinitionResult> BenefitDefinitionResults { get; set; }
        public FundingGapResult FundingGapResult { get; set; }
        public List<TotalisationResult> Totals { get; set; }
    }
}
