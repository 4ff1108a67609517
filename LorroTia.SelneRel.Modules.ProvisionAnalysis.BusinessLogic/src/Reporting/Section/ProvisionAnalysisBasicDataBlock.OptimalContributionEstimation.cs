/*
 * Builds the rows of an estimation table for third-pillar policies, in one of two layouts chosen
 * by the isMenOver50 flag. Each row is a typed table line turned into a generic data-block line
 * with ToIDataBlockLine. The over-50 layout gives a header row, then one row per policy, then a
 * row for the earned-preserved total and a row for the total fund. The other layout gives a flag
 * row, a row for a count of years and a row for the fund total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.DataBlock;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillarPrivate;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    internal static partial class ProvisionAnalysisBasicDataBlock
    {
        /// <summary>
        /// Reads thirdPillarPolicyResults and never modifies it. Where FirstContributionYear is
        /// null, the policy's PolicyBase.EffectiveDate must have a value, or .Value throws.
        /// </summary>
        private static List<DataTableDataBlockLine> GetOptimalContributionEstimationLines(bool                 isMenOver50,
                                                                                          List<ThirdPillarPolicyResult> thirdPillarPolicyResults)
        {
            var lines = new List<DataTableDataBlockLine>();

            // Each branch adds rows in a fixed order, so row position identifies meaning and the
            // order must not change.
            if (isMenOver50)
            {
                //уже сделанные взносы

                var yearStart    = DateTime.Now.Year;
                // ToList runs the projection right away, while yearStart still holds the current
                // year. Without it, deferred execution would read the value reassigned below. The
                // year column is capped at last year, so a missing or future first year shows as
                // the current year minus 1.
                var linesByAge50 = thirdPillarPolicyResults.Select(policy => new IntegerMoneyDateTableDataBlockLine(Convert.ToInt32(policy.PolicyNumber),
                                                                                                                    policy.PayoutAge50EarnedPreserved,
                                                                                                                    Math.Min(yearStart - 1
                                                                                                                           , policy
                                                                                                                            .FirstContributionYear
                                                                                                                            .GetValueOrDefault(yearStart - 1))
                                                                                                                  , policy
                                                                                                                   .ActiveContributionCountToAge50
                                                                                                                  , policy
                                                                                                                    .AnnualPremium)
                                                           .ToIDataBlockLine())
                                           .ToList();

                // An empty list sums to 0, so the total row is still emitted.
                var earnedPreservedTotal = thirdPillarPolicyResults.Sum(x => x.PayoutAge50TotalEarnedPreserved);

                //лимиты взносов
                yearStart = thirdPillarPolicyResults
                           .Where(result => result.ActiveContributionCountToAge50                                                                          == 0)
                           .Select(result => result.FirstContributionYear.GetValueOrDefault(result.PolicyBase.EffectiveDate.Value.Year))
                           .Where(x => x < yearStart)
                           .DefaultIfEmpty(yearStart)
                           .Min();

                var totalFund = thirdPillarPolicyResults.Sum(x => x.FundTotal);

                // Here yearStart is the earliest start year before the current year Y among
                // policies with no active contributions to age 50. Example: one such policy with
                // no FirstContributionYear and an effective year of Y-3 gives Y-3. With no such
                // policy, it stays Y.
                lines.Add(new IntegerDateTableDataBlockLine(0, yearStart, 50 - yearStart).ToIDataBlockLine());
                lines.AddRange(linesByAge50);
                // Unlike the per-policy rows, which used the current year minus 1, this row uses
                // the reassigned yearStart minus 1.
                lines.Add(new IntegerMoneyDateTableDataBlockLine(0, earnedPreservedTotal, yearStart - 1, null, null).ToIDataBlockLine());
                lines.Add(new IntegerMoneyDateTableDataBlockLine(0, totalFund, 50, null, null).ToIDataBlockLine());
            }
            else
            {
                // лимиты взносов
                var preservedCount = thirdPillarPolicyResults
                                    .Where(result => result.ActiveContributionCountToAge50                                                                                      == 0)
                                    .Select(result => (50 - result.FirstContributionYear.GetValueOrDefault(result.PolicyBase.EffectiveDate.Value.Year)))
                                    .Where(x => x > 0)
                                    .DefaultIfEmpty(0)
                                    .Min();
                // Only policies still contributing before age 50 count towards this fund. The
                // over-50 branch sums FundTotal over every policy.
                var totalFund = thirdPillarPolicyResults
                                .Where(result => result.ActiveContributionCountToAge50 > 0)
                                .Sum(x => x.FundTotal);
                // The row's first value is 1 when some non-contributing policy gives a positive
                // year difference, and 0 otherwise. Example: differences of 5 and 2 give a minimum
                // of 2 and a flag of 1. Non-positive differences are dropped, and an empty set
                // defaults to 0.
                lines.Add(new IntegerDateTableDataBlockLine((preservedCount > 0
                                                                 ? 1
                                                                 : 0),
                                                            DateTime.Today.Year,
                                                            50 - DateTime.Today.Year)
                         .ToIDataBlockLine());
                lines.Add(new IntegerMoneyDateTableDataBlockLine(preservedCount, 0, 0, null, null).ToIDataBlockLine());
                lines.Add(new IntegerMoneyDateTableDataBlockLine(0, totalFund, 50, null, null).ToIDataBlockLine());
            }

            // With an empty input, the over-50 branch returns three rows and the other branch
            // returns three rows of zeros.
            return lines;
        }
    }
}
