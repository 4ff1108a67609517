/*
 * Decides quasi residence by adding up the non-negative income items for Switzerland in CHF and
 * abroad in EUR, converting the EUR amount to CHF, and comparing the Swiss share of the combined
 * income with a 0.9 threshold. The exchange rate comes from the input data, or else from a lookup
 * for the clamped tax year. The second person's incomes count only when the family has partnership
 * status. Without quasi-residence data, the result carries only the exchange rate.
 */
using System;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    /// <summary>
    /// Class for the quasi residence calculation.
    /// </summary>
    public class QuasiResidenceCalculation : ICalculator<QuasiResidenceParameter, QuasiResidenceResult>
    {
        private static readonly Lazy<QuasiResidenceCalculation> LazyInstance =
            new Lazy<QuasiResidenceCalculation>(() => new QuasiResidenceCalculation());

        /// <summary>
        /// This is the minimum Swiss share of the total income, as a fraction of 1. A share exactly
        /// equal to it still qualifies.
        /// </summary>
        private static readonly decimal QuasiResidenceMinimumAmount = 0.9m;

        private QuasiResidenceCalculation()
        {
        }

        /// <summary>Gets the only instance of the calculation.</summary>
        public static QuasiResidenceCalculation Instance => LazyInstance.Value;

        /// <summary>Calculates quasi residence asset and income dependent on the tax year.</summary>
        /// <param name="parameter">The parameter of the calculation.</param>
        /// <returns>The result of the calculation.</returns>
        public QuasiResidenceResult Calculate(QuasiResidenceParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The clamped year is written back into the caller's parameter object, so the caller
            // sees the change after the call.
            parameter.TaxYear = CommonLogic.ClampTaxYearToMinimum(parameter.TaxYear);

            var result = new QuasiResidenceResult();

            // The lookup runs when the data is missing or has no rate of its own, so even the
            // early-exit result gets a rate.
            var currencyRateEurToChf = parameter.QuasiResidenceData?.CurrencyRateEurToChf ??
                                      TaxCalculator.Default.GetCurrencyRateEurToChf(parameter.TaxYear);

            result.CurrencyRateEurToChf = currencyRateEurToChf;

            if (parameter.QuasiResidenceData == null)
            {
                return result;
            }

            // Family data is required only once quasi-residence data is present. It is used only
            // to decide whether the second person's incomes count.
            if (parameter.FamilyData == null)
            {
                throw new InconsistentDataException(nameof(parameter.FamilyData) + " is null");
            }

            var partnership = CommonLogic.IsPartnershipStatus(parameter.FamilyData.Partnership);

            if (parameter.QuasiResidenceData.IncomesSwitzerlandChfLeading != null)
            {
                result.TotalSwitzerlandChfLeading = CalcTotalIncome(parameter.QuasiResidenceData.IncomesSwitzerlandChfLeading);
            }

            // For someone without partnership status, any second-person incomes are ignored, so
            // their total adds nothing to the Swiss sum.
            if (partnership && parameter.QuasiResidenceData.IncomesSwitzerlandChfSecond != null)
            {
                result.TotalSwitzerlandChfSecond = CalcTotalIncome(parameter.QuasiResidenceData.IncomesSwitzerlandChfSecond);
            }

            result.TotalSwitzerlandChf = result.TotalSwitzerlandChfLeading + result.TotalSwitzerlandChfSecond;

            if (parameter.QuasiResidenceData.IncomesAbroadEurLeading != null)
            {
                result.TotalAbroadEurLeading = CalcTotalIncome(parameter.QuasiResidenceData.IncomesAbroadEurLeading);
            }

            if (partnership && parameter.QuasiResidenceData.IncomesAbroadEurSecond != null)
            {
                result.TotalAbroadEurSecond = CalcTotalIncome(parameter.QuasiResidenceData.IncomesAbroadEurSecond);
            }

            result.TotalAbroadEur = result.TotalAbroadEurLeading + result.TotalAbroadEurSecond;

            // Example: 10,000 EUR at a rate of 1.1 gives 11,000 CHF.
            result.TotalAbroadChf = result.TotalAbroadEur * currencyRateEurToChf;

            var incomesTotal = result.TotalSwitzerlandChf + result.TotalAbroadChf;

            // A zero combined income skips the division, so the ratios are never divided by zero
            // and keep their initial values.
            if (incomesTotal != 0)
            {
                // Example: 90,000 CHF in Switzerland plus 10,000 CHF from abroad gives a Swiss
                // ratio of 0.9 and an abroad ratio of 0.1. The case is then quasi-resident because
                // the test is inclusive.
                result.RatioSwitzerland = result.TotalSwitzerlandChf;
                result.RatioAbroad = result.TotalAbroadChf;

                result.RatioSwitzerland /= incomesTotal;
                result.RatioAbroad /= incomesTotal;
            }

            result.IsQuasiResident = result.RatioSwitzerland >= QuasiResidenceMinimumAmount;

            return result;
        }

        private static decimal CalcTotalIncome(QuasiResidenceIncomesDto item)
        {
            // Each item is floored at zero, so a loss in one category doesn't lower the total. For
            // example, 50,000 from employment and −10,000 from self-employment sum to 50,000.
            return Math.Max(0, item.AssetIncome) + Math.Max(0, item.GainfulEmployment) + Math.Max(0, item.ImputedRentalValue) +
                Math.Max(0, item.OtherIncomes) + Math.Max(0, item.Pensions) + Math.Max(0, item.RealEstateIncome) + Math.Max(0, item.SelfEmployment);
        }
    }
}
