/*
 * Carries a list of YearResult entries together with a ComparisonAndFutureDevelopmentDto. Both are
 * plain get/set properties over private fields with no validation or defaults, so each is null
 * until a caller assigns it.
 */
using System.Collections.Generic;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model
{
    public class FutureDevelopmentComparisonParameter
    {
        private List<YearResult> yearResults;
        public List<YearResult> YearResults
        {
            get => yearResults;
            set => yearResults = value;
        }

        private ComparisonAndFutureDevelopmentDto comparisonAndFutureDevelopment;
        public ComparisonAndFutureDevelopmentDto ComparisonAndFutureDevelopment
        {
            get => comparisonAndFutureDevelopment;
            set => comparisonAndFutureDevelopment = value;
        }
    }
}
