/*
 * Computes short-term figures over a 720-day window starting at the analysis date: the benefits
 * paid within it, the need ending by that window's year, the coverage ratio and the monthly gap. A
 * month counts as 30 days and the window as 24 months.
 */
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Helper
{
    internal class ShortTermBenefitCalculator
    {
        private const int DAYS_IN_MONTH = 30;
        private const int DAYS_IN_SHORTTERM = 720;
        private const int MONTH_IN_SHORTTERM = 24;

        internal static decimal? CalculateTotalBenefits(IList<BenefitDefinitionResult> definitionResults,
            System.DateTime? eventStartDate, System.DateTime dateOfAnalysis, bool monthly)
        {
            if (definitionResults is null || !definitionResults.Any())
            {
                return null;
            }

            decimal benefit = 0;

            //validity only calculates up to 720 days since date of analysis.
            var maxMonths = eventStartDate.HasValue
                ? System.Math.Min(DAYS_IN_SHORTTERM, (eventStartDate.Value - dateOfAnalysis).TotalDays)
                : DAYS_IN_SHORTTERM;

            foreach (var benefitDefinition in definitionResults)
            {
                // Days are numbered from 1 at the analysis date, so a benefit that started earlier
                // begins at day 1. Example: 3000 a month, starting 10 days after analysis with no
                // end, gives start 11, end 720 and 710 days. That is 3000 / 30 * 710 = 71000, or
                // about 2958.33 when monthly.
                var start = System.Math.Max(1, (benefitDefinition.StartDate - dateOfAnalysis).TotalDays + 1);
                double? end = benefitDefinition.EndDate.HasValue
                    ? (benefitDefinition.EndDate.Value - dateOfAnalysis).TotalDays + 1
                    : (double?)null;
                if (end.HasValue)
                {
                    end = System.Math.Min(end.Value, maxMonths);
                }
                else
                {
                    end = maxMonths;
                }

                var validDays = System.Math.Max(decimal.Zero, decimal.One + (decimal)end.Value - (decimal)start);
                benefit = benefit + benefitDefinition.BaseAmountMonthly / DAYS_IN_MONTH * validDays;
            }

            return monthly ? benefit / MONTH_IN_SHORTTERM : benefit;
        }

        internal static (decimal need, decimal coverage) GetNeedAndCoverage(System.Collections.ObjectModel.Collection<NeedResult> needResults, decimal? totalBenefits, System.DateTime dateOfAnalysis)
        {
            if (!totalBenefits.HasValue) 
            {
                return (0.00m, 0.00m);
            }

            var need = GetNeed(needResults, dateOfAnalysis);

            // A need of zero or less gives (0, 0), which also keeps the division below from
            // running with a zero need.
            if (need <= 0)
            {
                return (0.00m, 0.00m);
            }

            // Example: benefits of 72000 against a need of 96000 give a coverage of 0.75.
            var coverage = totalBenefits.Value / need;
            return (need, coverage);
        }

        internal static decimal GetMonthlyGap(System.Collections.ObjectModel.Collection<NeedResult> needResults, decimal? benefitsMonthly, System.DateTime dateOfAnalysis)
        {
            if (!benefitsMonthly.HasValue)
            {
                return 0.00m;
            }

            // The 24-month need is spread evenly. A need of 96000 against 3000 a month gives 4000
            // - 3000 = 1000, never below zero.
            var needMonthly = GetNeed(needResults, dateOfAnalysis) / MONTH_IN_SHORTTERM;
            return System.Math.Max(0.00m, needMonthly - benefitsMonthly.Value);
        }

        internal static decimal? GetMonthlyBaseAmountForShortTerm(System.DateTime? relevantDate, IList<BenefitDefinitionResult> benefits) 
        {
            decimal? result = null;

            if (relevantDate.HasValue)
            {
                // A benefit counts when the date lies between its start and end, both inclusive,
                // or on or after its start when it has no end. No match sums to 0, while a missing
                // date gives null.
                result = benefits
                    .Where(b => b.StartDate <= relevantDate.Value && (!b.EndDate.HasValue || b.EndDate.Value >= relevantDate))
                    .Sum(b => b.BaseAmountMonthly);
            }

            return result;
        }

        private static decimal GetNeed(System.Collections.ObjectModel.Collection<NeedResult> needResults, System.DateTime dateOfAnalysis) 
        {
            // Compares years only, so a need ending later in the same year as the window's last
            // day still counts.
            return needResults
                .Where(nr => nr.EndDate.Year <= dateOfAnalysis.AddDays(DAYS_IN_SHORTTERM).Year)
                .Sum(n => n.BaseAmount);
        }
    }
}
