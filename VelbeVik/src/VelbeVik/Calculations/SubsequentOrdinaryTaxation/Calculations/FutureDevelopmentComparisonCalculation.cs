/*
 * Builds the comparison report by summing the yearly results that have both a tax-at-source result
 * and an ordinary-tax result, then dividing three of those totals by the number of such years to
 * get yearly averages. A null parameter or null year list throws. A missing comparison section
 * returns null. An empty year list returns an empty result. The trustee fees are only totalled and
 * get no average.
 */
using System;
using System.Linq;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    /// <summary>
    /// Class for the future development and comparison calculation.
    /// </summary>
    public class FutureDevelopmentComparisonCalculation :
        ICalculator<FutureDevelopmentComparisonParameter, FutureDevelopmentComparisonResult>
    {
        private static readonly Lazy<FutureDevelopmentComparisonCalculation> LazyInstance =
            new Lazy<FutureDevelopmentComparisonCalculation>(() => new FutureDevelopmentComparisonCalculation());

        private FutureDevelopmentComparisonCalculation()
        {
        }

        /// <summary>Gets the only instance of the calculation.</summary>
        public static FutureDevelopmentComparisonCalculation Instance => LazyInstance.Value;

        /// <summary>Calculates the final comparison report.</summary>
        /// <param name="parameter">The parameter of the calculation.</param>
        /// <returns>The result of the calculation.</returns>
        public FutureDevelopmentComparisonResult Calculate(FutureDevelopmentComparisonParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The year list is checked before the comparison section, so a null list throws even
            // when the method would otherwise return null.
            if (parameter.YearResults == null)
            {
                throw new InconsistentDataException(nameof(parameter.YearResults) + " is null");
            }

            if (parameter.ComparisonAndFutureDevelopment == null)
            {
                return null;
            }

            var result = new FutureDevelopmentComparisonResult();

            // Returns before any sums are taken, so the totals and averages keep whatever the
            // result object starts with.
            if (!parameter.YearResults.Any())
            {
                return result;
            }

            // first calculate totals
            var analysedYearsWithOrdinaryTax = parameter.YearResults
                .Where(n => n.TaxAtSourceResult != null && n.OrdinaryTaxResult != null)
                .ToList();

            // This counts only the qualifying years. A non-empty list whose years all lack one of
            // the two results gives zero here.
            var yearCount = analysedYearsWithOrdinaryTax.Count();

            result.FeesTrusteeTotal = analysedYearsWithOrdinaryTax.Sum(n => n.FeesTrustee);
            result.OrdinaryTaxesTotal = analysedYearsWithOrdinaryTax.Sum(n => n.OrdinaryTaxResult.TaxesTotal);
            result.TaxAtSourceTotal = analysedYearsWithOrdinaryTax.Sum(n => n.TaxAtSourceResult.TaxesTotal);

            result.AdvantageOrdinaryTaxesTotal = analysedYearsWithOrdinaryTax.Sum(n => n.AdvantageOrdinaryTax);

            // then calculate average/ yearly values
            result.OrdinaryTaxesAverage = result.OrdinaryTaxesTotal;
            // Each average starts as its total and is divided in place. When no year qualifies it
            // stays equal to the total, which is a sum over no years.
            result.TaxAtSourceAverage = result.TaxAtSourceTotal;
            result.AdvantageOrdinaryTaxesAverage = result.AdvantageOrdinaryTaxesTotal;
            if (yearCount > 0)
            {
                // Example: two qualifying years with ordinary taxes of 3000 and 5000 give a total
                // of 8000 and an average of 4000. Years left out by the filter count for neither.
                result.OrdinaryTaxesAverage /= yearCount;
                result.TaxAtSourceAverage /= yearCount;
                result.AdvantageOrdinaryTaxesAverage /= yearCount;
            }

            return result;
        }
    }
}
