/*
 * Builds up to four coverage totals for an event, each pinned to one due date, and measures the
 * benefits active on that date against the yearly need. BuildTotals asks GetTotalOasi,
 * GetTotalOasiWm, GetTotalIv and GetTotalIvWm for a total each; any that returns null is left out,
 * so the count is zero to four. Each kept total then sums its benefits, gets coverage ratios and
 * gaps, and is rounded last. The totals share nothing but the inputs passed in.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Helper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

internal static class TotalBuilder
{
    public static Collection<Total> BuildTotals(
        ProvidenceSettings providenceSettings, DateTime effectiveDate,
        Family family, EventCategoryType categoryType, Collection<Benefit> listBenefit, Dictionary<int, YearlyNeed> yearlyNeeds,
        Person leadingBenificiary, Person secondBenificiary, bool isSalaryDefinedBenefit)
    {
        var result = new Collection<Total>();

        // OASI
        var totalOasi = GetTotalOasi(effectiveDate, categoryType, providenceSettings);
        if (totalOasi != null)
            result.Add(totalOasi);
        // OASI - WM
        var totalOasiWm = GetTotalOasiWm(providenceSettings, effectiveDate, family, categoryType, isSalaryDefinedBenefit);
        if (totalOasiWm != null)
            result.Add(totalOasiWm);

        // IV
        var totalIv = GetTotalIv(family, leadingBenificiary, secondBenificiary, categoryType, effectiveDate.Year);
        if (totalIv != null)
            result.Add(totalIv);

        // IV - WM
        var totalIvWm = GetTotalIvWm(leadingBenificiary, secondBenificiary, categoryType, effectiveDate.Year);
        if (totalIvWm != null)
            result.Add(totalIvWm);

        // build totals of benefits
        foreach (var total in result)
        {
            // A benefit counts when the due date lies within its start and end dates, both
            // inclusive; a benefit with no end date runs on without limit.
            foreach (var benefit in listBenefit.Where(b => b.StartDate <= total.DueDate && (!b.EndDate.HasValue || b.EndDate.Value >= total.DueDate)).ToList())
            {
                total.Amount += benefit.Pension;
                total.AmountIllness += benefit.PensionIllness;
                total.AmountAccident += benefit.PensionAccident;
            }

            // Single throws unless exactly one yearly need covers the due date, so the yearly need
            // ranges must not overlap and must cover every due date.
            var yearlyNeed = yearlyNeeds.Values.Single(y => total.DueDate >= y.StartDate && total.DueDate <= y.EndDate).BaseAmount;
            // A need of zero or less reads as full coverage (ratio 1). Example: amount 30000
            // against a need of 40000 gives a ratio of 0.75.
            total.CoverageRatio = yearlyNeed > 0 ? total.Amount / yearlyNeed : 1;
            total.CoverageRatioAccident = yearlyNeed > 0 ? total.AmountAccident / yearlyNeed : 1;
            total.CoverageRatioIllness = yearlyNeed > 0 ? total.AmountIllness / yearlyNeed : 1;
            // A gap is set only when the need exceeds the amount; in the example above it is
            // 10000. Full coverage leaves the gap as the Total was created.
            if (yearlyNeed > total.Amount)
                total.Gap = yearlyNeed - total.Amount;
            if (yearlyNeed > total.AmountAccident)
                total.GapAccident = yearlyNeed - total.AmountAccident;
            if (yearlyNeed > total.AmountIllness)
                total.GapIllness = yearlyNeed - total.AmountIllness;
        }

        // rounding
        foreach (var total in result)
        {
            // Rounding runs only after the ratios and gaps are computed, so they come from the
            // unrounded sums. Math.Round on decimal rounds halves to the nearest even whole
            // number.
            total.Amount = Math.Round(total.Amount);
            total.AmountAccident = Math.Round(total.AmountAccident);
            total.AmountIllness = Math.Round(total.AmountIllness);
            total.Gap = Math.Round(total.Gap);
            total.GapAccident = Math.Round(total.GapAccident);
            total.GapIllness = Math.Round(total.GapIllness);
        }

        return result;
    }

    private static Total GetTotalOasi(DateTime date, EventCategoryType categoryType, ProvidenceSettings providenceSettings)
    {
        var oasiTotal = new Total
        {
            TotalType = TotalType.Oasi
        };

        // Only death and orphan events get this total. For death it falls due on the effective
        // date; for orphan it falls due on the date CommonHelper gives as the orphan benefit
        // start.
        switch (categoryType)
        {
            case EventCategoryType.Death:
                oasiTotal.DueDate = date;
                break;
            case EventCategoryType.Orphan:
                oasiTotal.DueDate = CommonHelper.GetEventBenefitStartDate(EventCategoryType.Orphan, date,
                    providenceSettings);
                break;
            default:
                return null;
        }

        return oasiTotal;
    }

    private static Total GetTotalOasiWm(ProvidenceSettings providenceSettings, DateTime effectiveDate, Family family, EventCategoryType categoryType, bool isSalaryDefinedBenefit)
    {
        System.DateTime endDate;
        Total result = new Total()
        {
            TotalType = TotalType.OasiWm
        };

        // The event start date is worked out for every category, not just death and orphan.
        var eventStartDate = CommonHelper.GetEventBenefitStartDate(categoryType, effectiveDate, providenceSettings);

        // default the leader OASI retirement date
        endDate = RetirementDateLogic.GetOasiRetirementDate(family.PersonLeading.Gender, family.PersonLeading.DateOfBirth, effectiveDate.Year);

        // With a partner, the end date is the earlier of the two OASI retirement dates.
        if (family.PersonSecond != null)
        {
            // we have a partner, so we check the earliest OASI retirement date and use that one for the end date
            endDate = LorroTia.EvriVia.UtilitiesStandard.Extensions.DateTimeHelper.Min(endDate, RetirementDateLogic.GetOasiRetirementDate(family.PersonSecond.Gender, family.PersonSecond.DateOfBirth, effectiveDate.Year));
        }

        // This is the latest date on which any child still draws a benefit, with the same
        // salary-defined flag and year passed through.
        var dateYoungestChild = ChildrenHelper.GetLatestChildBenefitEndDate(family.Children, isSalaryDefinedBenefit, effectiveDate.Year, false);

        // There is no total when there is no child benefit end date or it ends before the event
        // benefits start.
        if ((!dateYoungestChild.HasValue || (dateYoungestChild.Value < eventStartDate)))
        {
            return null;
        }

        // The total only exists when child benefits outlast the end date. It then falls due on the
        // day after the last child benefit ends, the first day without them.
        if (dateYoungestChild > endDate)
        {
            result.DueDate = dateYoungestChild.Value.AddDays(1);
        }
        else
        {
            return null;
        }
        return result;
    }

    private static Total GetTotalIv(Family family, Person leadingBeneficiary, Person secondBeneficiary, EventCategoryType categoryType, int year)
    {
        var result = new Total
        {
            TotalType = TotalType.Iv
        };
        // Each case picks a due date from retirement dates; a null return means the total is
        // dropped.
        switch (categoryType)
        {
            case EventCategoryType.Death:
                // A death total needs a surviving second beneficiary, and it falls due on that
                // person's OASI retirement date.
                if (secondBeneficiary == null)
                    return null;
                result.DueDate =
                    RetirementDateLogic.GetOasiRetirementDate(secondBeneficiary.Gender, secondBeneficiary.DateOfBirth, year);
                break;
            case EventCategoryType.Orphan:
                if (secondBeneficiary == null)
                    result.DueDate = RetirementDateLogic.GetOasiRetirementDate(leadingBeneficiary.Gender, leadingBeneficiary.DateOfBirth, year);
                else
                    result.DueDate = LorroTia.EvriVia.UtilitiesStandard.Extensions.DateTimeHelper.Min(
                        RetirementDateLogic.GetOasiRetirementDate(leadingBeneficiary.Gender, leadingBeneficiary.DateOfBirth, year),
                        RetirementDateLogic.GetOasiRetirementDate(secondBeneficiary.Gender, secondBeneficiary.DateOfBirth, year));
                break;
            default:
                // Alone, the leading person's standard OASI retirement date is used. With a
                // partner, the earlier of the two desired retirement dates is used, from each
                // person's first-pillar desired age and month.
                if (secondBeneficiary == null)
                    result.DueDate = RetirementDateLogic.GetOasiRetirementDate(leadingBeneficiary.Gender, leadingBeneficiary.DateOfBirth, year);
                else
                    result.DueDate = LorroTia.EvriVia.UtilitiesStandard.Extensions.DateTimeHelper.Min(
                        RetirementDateLogic.GetDesiredOasiRetirementDate(leadingBeneficiary.Gender, leadingBeneficiary.DateOfBirth, year,
                            leadingBeneficiary.Providence.FirstPillar.DesiredAgeOfRetirement, leadingBeneficiary.Providence.FirstPillar.DesiredMonthOfRetirement),
                        RetirementDateLogic.GetDesiredOasiRetirementDate(secondBeneficiary.Gender, secondBeneficiary.DateOfBirth, year,
                            secondBeneficiary.Providence.FirstPillar.DesiredAgeOfRetirement, secondBeneficiary.Providence.FirstPillar.DesiredMonthOfRetirement));
                break;
        }
        return result;
    }

    private static Total GetTotalIvWm(Person leadingBeneficiary, Person secondBeneficiary, EventCategoryType categoryType, int year)
    {
        // Without a second beneficiary there is no total, whatever the category.
        if (secondBeneficiary == null)
            return null;
        var result = new Total
        {
            TotalType = TotalType.IvWm
        };
        switch (categoryType)
        {
            case EventCategoryType.Death:
                return null;
            case EventCategoryType.Orphan:
                // Where GetTotalIv takes the earlier of the two dates, this takes the later one:
                // the OASI retirement dates for orphan events, and the desired retirement dates
                // otherwise.
                result.DueDate = LorroTia.EvriVia.UtilitiesStandard.Extensions.DateTimeHelper.Max(
                    RetirementDateLogic.GetOasiRetirementDate(leadingBeneficiary.Gender, leadingBeneficiary.DateOfBirth, year),
                    RetirementDateLogic.GetOasiRetirementDate(secondBeneficiary.Gender, secondBeneficiary.DateOfBirth, year));
                break;
            default:
                result.DueDate = LorroTia.EvriVia.UtilitiesStandard.Extensions.DateTimeHelper.Max(
                    RetirementDateLogic.GetDesiredOasiRetirementDate(leadingBeneficiary.Gender, leadingBeneficiary.DateOfBirth, year,
                        leadingBeneficiary.Providence.FirstPillar.DesiredAgeOfRetirement, leadingBeneficiary.Providence.FirstPillar.DesiredMonthOfRetirement),
                    RetirementDateLogic.GetDesiredOasiRetirementDate(secondBeneficiary.Gender, secondBeneficiary.DateOfBirth, year,
                        secondBeneficiary.Providence.FirstPillar.DesiredAgeOfRetirement, secondBeneficiary.Providence.FirstPillar.DesiredMonthOfRetirement));
                break;
        }
        return result;
    }
}
