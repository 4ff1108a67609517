/*
 * Top-level result of a subsequent ordinary taxation case: the year, limit figures for other
 * income and assets, a relevance type for each adult, the quasi-residence result, the comparison
 * summary, future development data, and YearResults holding per-year trustee fees, tax at source
 * and ordinary tax.
 */
using System.Collections.Generic;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class SubsequentOrdinaryTaxationCaseResult
    {
        public int Year { get; set; }

        public decimal TaxAtSourceLimitOtherIncomeResult { get; set; }

        public TaxAtSourceLimitAssetsResult TaxAtSourceLimitAssetsResult { get; set; }

        public SubsequentOrdinaryTaxationRelevanceType RelevanceTypeLeading { get; set; }
        public SubsequentOrdinaryTaxationRelevanceType RelevanceTypeSecond { get; set; }

        public QuasiResidenceResult QuasiResidenceResult { get; set; }

        public FutureDevelopmentComparisonResult FutureDevelopmentComparisonResult { get; set; }

        public FutureDevelopmentResult FutureDevelopmentResult { get; set; }

        public List<YearResult> YearResults { get; set; }
    }
}
