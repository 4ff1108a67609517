/*
 * Cuts benefits into pieces at the dates where their rates change, and scales each piece's amounts
 * by that rate. BuildPeriods gathers the key dates into a sorted set and turns each pair of
 * neighbouring dates into a numbered period. SplitBenefitsByPeriod then takes each non-capital
 * benefit through those periods. For each period the benefit overlaps, it looks up illness and
 * accident rates by period number. When either rate changes, it scales the input benefit in place
 * or adds a scaled piece to the result. The limit tables passed in must have an entry for each
 * period number a benefit overlaps.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Logic;
using System;
using System.Collections.Generic;
using System.Linq;

static class BenefitPeriodSplitter
{
    /// <summary>
    /// The result holds only pieces that start after their benefit's start. The input benefits are
    /// also changed in place: their amounts are rescaled when a rate change falls on their start,
    /// and their EndDate is closed before the first piece. Capital benefits are left out entirely.
    /// </summary>
    public static List<EmploymentBenefit> SplitBenefitsByPeriod(List<EmploymentBenefit> benefits, NumberedPeriodContainer period, LimitTables limitsMultiplier)
    {
        decimal oldIllnessMultiplier, oldAccidentMultiplier;
        Benefit previousBenefit = null;
        Benefit split;
        List<EmploymentBenefit> result = new List<EmploymentBenefit>();
        foreach (var baseBenefit in benefits)
        {
            var benefit = baseBenefit.Benefit;
            if (!benefit.IsCapital)
            {
                // Both rates start at 1, so a first overlapping period with rates of 1 counts as
                // no change: no piece is made and the amounts stay as they are.
                oldIllnessMultiplier = 1;
                oldAccidentMultiplier = 1;
                previousBenefit = benefit;
                // Every piece is scaled from this unchanged clone, so the rates never build on
                // each other, even after the input benefit is rescaled below.
                var source = benefit.Clone<Benefit>();
                foreach (var periodPart in period.NumberedPeriods)
                {
                    // A period's end is the next boundary date and is not part of the period. A
                    // benefit whose EndDate is the day before a boundary therefore does not
                    // overlap the period that starts there.
                    if (source.StartDate < periodPart.PeriodEnd && (source.EndDate == null || source.EndDate.Value >= periodPart.PeriodStart))
                    {
                        // The Dictionary indexer throws KeyNotFoundException if a period number
                        // has no entry in the illness or accident table.
                        var newIllnessMultiplier = limitsMultiplier.IllnessLimits[periodPart.PeriodNumber].GetRate(source.PillarType, source.ProviderType, source.BenefitType);
                        var newAccidentMultiplier = limitsMultiplier.AccidentLimits[periodPart.PeriodNumber].GetRate(source.PillarType, source.ProviderType, source.BenefitType);
                        if (oldIllnessMultiplier != newIllnessMultiplier || oldAccidentMultiplier != newAccidentMultiplier)
                        {
                            oldIllnessMultiplier = newIllnessMultiplier;
                            oldAccidentMultiplier = newAccidentMultiplier;
                            // Example: a benefit starts before a period whose illness rate is 0.8,
                            // with 1000 for illness. It gets a piece that starts at that period
                            // with AmountIllness 800, and the piece before it ends the day
                            // earlier. Math.Round on decimal rounds halves to even, so 1002.5
                            // becomes 1002.
                            if (periodPart.PeriodStart > source.StartDate)
                            {
                                split = source.Clone<Benefit>();
                                split.StartDate = periodPart.PeriodStart;
                                split.AmountIllness = Math.Round((source.AmountIllness * oldIllnessMultiplier));
                                split.AmountAccident = Math.Round((source.AmountAccident * oldAccidentMultiplier));
                                BenefitExtensions.AddEmploymentItem(result, baseBenefit.Employment, split);
                                // On the first split this writes to the input benefit. Later it
                                // closes the piece made just before.
                                previousBenefit.EndDate = (split.StartDate).AddDays(-1);
                                previousBenefit = split;
                            }
                            else
                            {
                                // The rate changes on the benefit's own start day, so the benefit
                                // is rescaled instead of split.
                                baseBenefit.Benefit.AmountIllness = Math.Round((source.AmountIllness * oldIllnessMultiplier));
                                baseBenefit.Benefit.AmountAccident = Math.Round((source.AmountAccident * oldAccidentMultiplier));
                                previousBenefit = baseBenefit.Benefit;
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    public static NumberedPeriodContainer BuildPeriods(Person person, List<Benefit> benefits, DateTime dateOfAnalysis, DateTime firstPossibleDateOfRetirement, DateTime endDateOfAnalysis)
    {
        // The OASI retirement date is worked out for the year of the analysis date and becomes one
        // of the period boundaries.
        var oasiDateOfRetirement = RetirementDateLogic.GetOasiRetirementDate(person.Gender, person.DateOfBirth, dateOfAnalysis.Year);
        // The HashSet removes duplicate dates. The day after endDateOfAnalysis is used so the last
        // period still covers the end date.
        HashSet<DateTime> allDates = new HashSet<DateTime>() { dateOfAnalysis, firstPossibleDateOfRetirement, endDateOfAnalysis.AddDays(1) };

        // Benefit dates are cut to their Date part, but the three dates above are added as given.
        benefits.ForEach(b => allDates.Add(b.StartDate.Date));
        allDates.Add(oasiDateOfRetirement);
        // The day after each end date is used, so a benefit's last day falls inside the period
        // before that boundary.
        benefits.Where(b => b.EndDate != null).ForEach(b => allDates.Add(b.EndDate.Value.Date.AddDays(1)));

        var numbered = new List<NumberedPeriod>();
        int number = 0;
        DateTime? previous = null;
        // Example: three distinct dates give two periods, numbered 0 and 1, each from one date up
        // to the next. A benefit that starts before the analysis date makes the earliest period
        // begin at its start.
        foreach (var date in allDates.OrderBy(d => d))
        {
            if (previous != null)
            {
                numbered.Add(new NumberedPeriod() { PeriodNumber = number, PeriodStart = previous.Value, PeriodEnd = date });
                number++;
            }
            previous = date;
        }

        return new NumberedPeriodContainer(numbered);
    }
}
