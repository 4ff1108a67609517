/*
 * Pairs a FutureDevelopmentResult with its list of YearResult entries. Both are plain get/set
 * properties over private fields with no checks or defaults, so each stays null until set.
 */
using System.Collections.Generic;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model
{
    public class FutureDevelopmentAndFutureYearsResult
    {
        private FutureDevelopmentResult futureDevelopmentResult;
        public FutureDevelopmentResult FutureDevelopmentResult
        {
            get => futureDevelopmentResult;
            set => futureDevelopmentResult = value;
        }

        private List<YearResult> yearResults;
        public List<YearResult> YearResults
        {
            get => yearResults;
            set => yearResults = value;
        }
    }
}
