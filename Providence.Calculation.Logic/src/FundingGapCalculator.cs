/*
 * Works out, for one event category (disability, death or retirement), the date range over which a
 * person's funding gap is measured, and then how large the shortfall is within that range.
 * CalculateFundingGap first picks a range builder for the category. Each builder switches on the
 * gap type configured for that event and returns null when the type needs a spouse and none is
 * given. The resulting range is then summed twice by CalculateFundingGapAmount, once against the
 * first and once against the second pension amounts of each yearly coverage pair. Nothing is
 * shared between calls; every input arrives as an argument.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Helper;
using Providence.Calculation.Logic.Logic;

internal static class FundingGapCalculator
{
    /// <summary>
    /// Returns null only when a range builder returns null. If the configured type for the event is
    /// None, or the category is none of the three handled here, the freshly constructed gap is
    /// kept, and its amounts are still computed from whatever dates it was constructed with.
    /// </summary>
    public static LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.FundingGap? CalculateFundingGap(
        DateTime dateOfAnalysis,
        DateTime endOfInsurance,
        ProvidenceSettings settings,
        EventCategoryType eventCategoryType,
        Person insuredPerson,
        Person? spouse,
        Family family,
        Dictionary<int, YearlyNeed> yearlyNeeds100Percent,
        Dictionary<int, PensionAmountPair> yearlyCoverages)
    {
        var gap = new LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.FundingGap();
        if (eventCategoryType == EventCategoryType.Disability)
        {
            if (insuredPerson.Providence.FundingGapTypeDisability != FundingGapType.None)
            {
                gap = CalculateFundingGapOfDisabilityCase(dateOfAnalysis, endOfInsurance, family, insuredPerson, spouse, settings);
            }
        }
        else if (eventCategoryType == EventCategoryType.Death)
        {
            if (insuredPerson.Providence.FundingGapTypeDeath != FundingGapType.None)
            {
                gap = CalculateFundingGapOfDeathCase(dateOfAnalysis, family, insuredPerson, spouse);
            }
        }
        else if (eventCategoryType == EventCategoryType.Retirement)
        {
            if (insuredPerson.Providence.FundingGapTypeRetirement != FundingGapType.None)
            {
                gap = CalculateFundingGapOfRetirementCase(
                    endOfInsurance,
                    insuredPerson,
                    spouse,
                    settings.AnalyseIncludingSpouseBenefits,
                    dateOfAnalysis);
            }
        }
        // Only the spouse-dependent gap types can yield null here, and only when no spouse is
        // passed in.
        if (gap is null)
        {
            return null;
        }

        // Passing true reads FirstPensionAmounts from each yearly coverage pair; the second call
        // below passes false and reads SecondPensionAmounts. The range and the needs are the same
        // for both calls.
        gap.GapCapitalsFilledIn = CalculateFundingGapAmount(
            eventCategoryType,
            dateOfAnalysis,
            endOfInsurance,
            gap.StartDate,
            gap.EndDate,
            yearlyNeeds100Percent,
            yearlyCoverages,
            true);
        gap.GapCapitalsAsPension = CalculateFundingGapAmount(
            eventCategoryType,
            dateOfAnalysis,
            endOfInsurance,
            gap.StartDate,
            gap.EndDate,
            yearlyNeeds100Percent,
            yearlyCoverages,
            false);

        return gap;
    }

    /// <summary>
    /// Walks the yearly periods from the date of analysis to the end of insurance and adds need
    /// minus coverage for every period that overlaps the range from startDate to endDate. It then
    /// turns the summed capital into a pension by dividing by the range's length in years.
    /// </summary>
    private static FundingGapAmount CalculateFundingGapAmount(
        EventCategoryType eventCategoryType,
        DateTime dateOfAnalysis,
        DateTime endOfInsurance,
        DateTime startDate,
        DateTime endDate,
        Dictionary<int, YearlyNeed> yearlyNeeds100Percent,
        Dictionary<int, PensionAmountPair> yearlyCoverages,
        bool takeCapitalCovered)
    {
        decimal coveredCapitalIllness;
        decimal coveredCapitalAccident;
        decimal neededCapital;
        var res = new FundingGapAmount();
        // Each period's PeriodNumberAccordingToDateOfAnalysis is the key into both dictionaries,
        // so the two must be numbered the same way.
        foreach (var period in Periodicity.Yearly(dateOfAnalysis, dateOfAnalysis, endOfInsurance))
        {
            // A year with no coverage entry is skipped outright, even if a need is recorded for
            // it. Despite its name, the out variable holds the coverage pair, not a need.
            if (yearlyCoverages.TryGetValue(period.PeriodNumberAccordingToDateOfAnalysis, out var yearlyNeed))
            {
                var yearlyCoverage = takeCapitalCovered ? yearlyNeed.FirstPensionAmounts : yearlyNeed.SecondPensionAmounts;
                // The overlap test is inclusive and counts a whole year once any day of it falls
                // in the range. A range ending mid-year therefore still takes that year's full
                // need and coverage.
                if (startDate <= period.PeriodEnd && endDate >= period.PeriodStart)
                {
                    var yearlyCoveredCapital = yearlyCoverage.AmountPensionRetirement;
                    coveredCapitalAccident = yearlyCoverage.AmountPensionAccident;
                    coveredCapitalIllness = yearlyCoverage.AmountPensionIllness;

                    // Indexing directly means a year that has coverage but no entry in
                    // yearlyNeeds100Percent throws KeyNotFoundException.
                    neededCapital = yearlyNeeds100Percent[period.PeriodNumberAccordingToDateOfAnalysis].Amount;
                    // Retirement fills only Capital, using the retirement amount. Death and
                    // disability fill the accident and illness capitals instead, each measured
                    // against the same need. A year that is overcovered adds a negative difference
                    // and so offsets shortfalls in other years.
                    if (eventCategoryType == EventCategoryType.Retirement)
                    {
                        res.Capital += neededCapital - yearlyCoveredCapital;
                    }
                    else
                    {
                        res.CapitalAccident += neededCapital - coveredCapitalAccident;
                        res.CapitalIllness += neededCapital - coveredCapitalIllness;
                    }
                }
            }
        }

        // Spreads the capital over the exact year span returned by
        // DateTimeHelpers.TotalYearsDifferenceExact. For example, if it returns 10 for the range,
        // a capital of 120000 becomes a pension of 12000.
        if (endDate.Date > startDate.Date)
        {
            res.Pension = res.Capital / (decimal)DateTimeHelpers
                .TotalYearsDifferenceExact(endDate, startDate, true);
            res.PensionAccident = res.CapitalAccident / (decimal)DateTimeHelpers
                .TotalYearsDifferenceExact(endDate, startDate, true);
            res.PensionIllness = res.CapitalIllness / (decimal)DateTimeHelpers
                .TotalYearsDifferenceExact(endDate, startDate, true);
        }
        else if (endDate.Date == startDate.Date)
        {
            res.Pension = res.Capital;
            res.PensionAccident = res.CapitalAccident;
            res.PensionIllness = res.CapitalIllness;
        }

        // The flags are derived from the pensions rather than the capitals. For retirement only
        // HasGap reflects a computed value, and for the other events only the accident and illness
        // flags do.
        res.HasGap =  res.Pension > 0;
        res.HasGapAccident = res.PensionAccident > 0;
        res.HasGapIllness = res.PensionIllness > 0;
        return res;
    }

    /// <summary>
    /// Every death range that is built starts on the date of analysis. Types that depend on the
    /// insured person's own retirement or age throw, since they have no meaning once that person
    /// has died.
    /// </summary>
    private static LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.FundingGap CalculateFundingGapOfDeathCase(DateTime dateOfAnalysis, Family family, Person insuredPerson, Person? spouse)
    {
        var res = new LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.FundingGap { FundingGapType = insuredPerson.Providence.FundingGapTypeDeath };

        switch (insuredPerson.Providence.FundingGapTypeDeath)
        {
            case FundingGapType.AfterRetirement:
                throw new ArgumentException("FundingGapType.AfterRetirement is not a valid type for event of death");
            case FundingGapType.UntilRetirement:
                throw new ArgumentException("FundingGapType.UntilRetirement is not a valid type for event of death");
            case FundingGapType.UntilRetirementOfSpouse:
                if (spouse == null)
                {
                    return null;
                }

                res.StartDate = dateOfAnalysis;
                // The range ends the day before the spouse's OASI retirement date, with
                // dateOfAnalysis.Year passed as the reference year.
                res.EndDate = RetirementDateLogic.GetOasiRetirementDate(spouse.Gender, spouse.DateOfBirth, dateOfAnalysis.Year).AddDays(-1);
                break;
            case FundingGapType.UntilEndOfChildrenPension:
                {
                    res.StartDate = dateOfAnalysis;

                    // The second argument tells the helper whether the insured person is the
                    // family's leading person. The result is the latest end date of any child
                    // benefit, or null when there is none.
                    var youngestChildAgeForOrphanPension = ChildrenHelper.GetLatestChildBenefitEndDate(family.Children, family.PersonLeading.Id == insuredPerson.Id, dateOfAnalysis.Year, false);

                    // With no child benefit end date, the range collapses to the single day of
                    // analysis.
                    res.EndDate = youngestChildAgeForOrphanPension ?? dateOfAnalysis;
                    break;
                }
            case FundingGapType.UntilCertainAge:
                throw new ArgumentException("FundingGapType.UntilCertainAge is not a valid type for event of death");
            case FundingGapType.UntilCertainAgeOfSpouse:
                if (spouse == null)
                {
                    return null;
                }

                res.StartDate = dateOfAnalysis;
                // The range ends the day before the spouse reaches the configured age. For
                // example, a spouse born 1970-03-15 with an age of 65 gives an end date of
                // 2035-03-14.
                res.EndDate = spouse.DateOfBirth.AddYears(insuredPerson.Providence.FundingGapDeathUntilAgeSpouse).AddDays(-1);
                break;
            default:
                throw new NotImplementedException($"{insuredPerson.Providence.FundingGapTypeDeath} is not implemented");
        }

        return res;
    }

    /// <summary>
    /// Except for AfterRetirement, disability ranges start on the benefit start date that
    /// CommonHelper derives from the date of analysis and the settings, not on the date of analysis
    /// itself.
    /// </summary>
    private static LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.FundingGap CalculateFundingGapOfDisabilityCase(DateTime dateOfAnalysis, DateTime endOfInsurance, Family family, Person insuredPerson, Person? spouse, ProvidenceSettings settings)
    {
        var res = new LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.FundingGap { FundingGapType = insuredPerson.Providence.FundingGapTypeDisability };

        switch (insuredPerson.Providence.FundingGapTypeDisability)
        {
            case FundingGapType.AfterRetirement:
                // This range covers the time after the insured person's own OASI retirement date,
                // up to and including the end of insurance.
                res.StartDate = RetirementDateLogic.GetOasiRetirementDate(insuredPerson.Gender, insuredPerson.DateOfBirth, dateOfAnalysis.Year);
                res.EndDate = endOfInsurance;
                break;
            case FundingGapType.UntilRetirement:

                res.StartDate = CommonHelper.GetEventBenefitStartDate(EventCategoryType.Disability, dateOfAnalysis, settings);
                // Ends the day before retirement, so this range and an AfterRetirement range for
                // the same person do not share a day.
                res.EndDate = RetirementDateLogic.GetOasiRetirementDate(insuredPerson.Gender, insuredPerson.DateOfBirth, dateOfAnalysis.Year).AddDays(-1);
                break;
            case FundingGapType.UntilRetirementOfSpouse:
                if (spouse == null)
                {
                    return null;
                }

                res.StartDate = CommonHelper.GetEventBenefitStartDate(EventCategoryType.Disability, dateOfAnalysis, settings);
                res.EndDate = RetirementDateLogic.GetOasiRetirementDate(spouse.Gender, spouse.DateOfBirth, dateOfAnalysis.Year).AddDays(-1);
                break;
            case FundingGapType.UntilEndOfChildrenPension:
                {
                    res.StartDate = CommonHelper.GetEventBenefitStartDate(EventCategoryType.Disability, dateOfAnalysis, settings);

                    var youngestChildAgeForOrphanPension = ChildrenHelper.GetLatestChildBenefitEndDate(family.Children, family.PersonLeading.Id == insuredPerson.Id, dateOfAnalysis.Year, false);

                    // The fallback is the date of analysis, not the benefit start date set just
                    // above.
                    res.EndDate = youngestChildAgeForOrphanPension ?? dateOfAnalysis;
                    break;
                }
            case FundingGapType.UntilCertainAge:
                res.StartDate = CommonHelper.GetEventBenefitStartDate(EventCategoryType.Disability, dateOfAnalysis, settings);
                // Here the age comes from the disability setting and is applied to the insured
                // person. The spouse case below applies a separate spouse age to the spouse's
                // birth date.
                res.EndDate = insuredPerson.DateOfBirth.AddYears(insuredPerson.Providence.FundingGapDisabilityUntilAge).AddDays(-1);
                break;
            case FundingGapType.UntilCertainAgeOfSpouse:
                if (spouse == null)
                {
                    return null;
                }

                res.StartDate = CommonHelper.GetEventBenefitStartDate(EventCategoryType.Disability, dateOfAnalysis, settings);
                res.EndDate = spouse.DateOfBirth.AddYears(insuredPerson.Providence.FundingGapDisabilityUntilAgeSpouse).AddDays(-1);
                break;
            default:
                throw new NotImplementedException($"{insuredPerson.Providence.FundingGapTypeDisability} is not implemented");
        }

        return res;
    }

    /// <summary>
    /// The start date is set before the switch, so every accepted type shares it, and it is fixed
    /// even for types that then throw. Only AfterRetirement and the two age-based types produce a
    /// range.
    /// </summary>
    private static LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.FundingGap CalculateFundingGapOfRetirementCase(DateTime endOfInsurance, Person insuredPerson, Person? spouse, bool analyseIncludingSpouseBenefits, DateTime dateOfAnalysis)
    {
        var res = new LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.FundingGap { FundingGapType = insuredPerson.Providence.FundingGapTypeRetirement, StartDate = GetStartDate(insuredPerson, spouse, analyseIncludingSpouseBenefits, dateOfAnalysis) };
        switch (insuredPerson.Providence.FundingGapTypeRetirement)
        {
            case FundingGapType.AfterRetirement:
                res.EndDate = endOfInsurance;
                break;
            case FundingGapType.UntilRetirement:
                throw new ArgumentException("FundingGapType.UntilRetirement is not a valid type for event of retirement");
            case FundingGapType.UntilRetirementOfSpouse:
                throw new ArgumentException("FundingGapType.UntilRetirementOfSpouse is not a valid type for event of retirement");
            case FundingGapType.UntilEndOfChildrenPension:
                throw new ArgumentException("FundingGapType.UntilEndOfChildrenPension is not a valid type for event of retirement");
            case FundingGapType.UntilCertainAge:
                // The end is the day before the retirement date computed for the configured age
                // rather than for the person's own retirement age. Null is passed as the fourth
                // argument, and the call is the variant without validation.
                res.EndDate = RetirementDateLogic.GetRetirementDateWithoutValidation(insuredPerson.Gender, insuredPerson.DateOfBirth, insuredPerson.Providence.FundingGapRetirementUntilAge, null, dateOfAnalysis.Year).AddDays(-1);
                break;
            case FundingGapType.UntilCertainAgeOfSpouse:
                if (spouse == null)
                {
                    return null;
                }

                res.EndDate = RetirementDateLogic.GetRetirementDateWithoutValidation(spouse.Gender, spouse.DateOfBirth, insuredPerson.Providence.FundingGapRetirementUntilAgeSpouse, null, dateOfAnalysis.Year).AddDays(-1);
                break;
            default:
                throw new NotImplementedException($"{insuredPerson.Providence.FundingGapTypeRetirement} is not implemented");
        }

        return res;
    }

    /// <summary>
    /// Returns the insured person's retirement date. If a spouse is given and spouse benefits are
    /// included, it returns whichever of the two retirement dates comes first, so the gap begins at
    /// the first retirement in the household.
    /// </summary>
    private static DateTime GetStartDate(Person insuredPerson, Person? spouse, bool analyseIncludingSpouseBenefits, DateTime dateOfAnalysis)
    {
        var startDate = RetirementDateLogic.GetRetirementDateWithoutValidation(insuredPerson.Gender, insuredPerson.DateOfBirth, insuredPerson.AgeOfRetirement, null, dateOfAnalysis.Year);
        if (!(spouse is null) && analyseIncludingSpouseBenefits)
        {
            var startDateSpouse = RetirementDateLogic.GetRetirementDateWithoutValidation(spouse.Gender, spouse.DateOfBirth, spouse.AgeOfRetirement, null, dateOfAnalysis.Year);
            // Min is an extension from the utilities package and is applied here to two DateTime
            // values.
            startDate = startDate.Min(startDateSpouse);
        }

        return startDate;

    }
}
