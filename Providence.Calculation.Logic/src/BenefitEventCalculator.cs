/*
 * Assembles the result for one life event (such as death or disability) of one family member: a
 * subclass adds the event's benefits into a shared collection through the protected helpers, and
 * Calculate then filters, merges and sorts them. The sorted list is then passed to the pension
 * allocation, need, totals and funding-gap calculators. The constructor fixes the event, dates,
 * family and settings that every later step reads. The other spouse is worked out in Calculate and
 * passed along to each step.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Data;
using Providence.Calculation.Logic.Logic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

abstract class BenefitEventCalculator : BenefitCalculatorBase
{
    protected BenefitEventCalculator(EventCategoryType eventCategoryType, EventType eventType, DateTime startDate, DateTime endDate, Family family, Person affectedPerson, ProvidenceSettings providenceSettings)
    {
        this.eventCategoryType = eventCategoryType;
        this.family = family;
        this.Person = affectedPerson;
        this.eventType = eventType;
        this.startDate = startDate;
        this.endDate = endDate;
        // Must follow the assignment of startDate, because the default settings read the waiting
        // period for startDate's year.
        this.Settings = GetSettingsOrDefault(providenceSettings);
    }

    public Event Calculate(bool includeDetails)
    {
        // The other partner is whichever family member is not the affected person; it may be null
        // when the family has no second person.
        Person person = IsSamePerson(this.family.PersonLeading) ? this.family.PersonSecond : this.family.PersonLeading;

        // The subclass fills collectedBenefits here, through AddValidBenefits, ApplyPillar or
        // AddBenefit.
        this.AddBenefitsForEvent(this.eventType, this.startDate, this.endDate, this.family, this.Person, person);

        var eventResult = new Event
        {
            EventCategoryType = this.eventCategoryType,
            BenefitStartDate = this.GetBenefitStartDate(this.startDate, this.endDate, this.family, this.Person)
        };

        // Benefits with zero or negative amounts are dropped before any merging or totals.
        List<Benefit> toRemove = this.collectedBenefits.Where(x => x.Amount <= 0).ToList();
        this.collectedBenefits.RemoveRange(toRemove);

        if (eventCategoryType == EventCategoryType.Disability)
        {
            // The list is reused to collect benefits that are absorbed by merging.
            toRemove.Clear();

            // First-pillar accident-insurance disability pensions with the same Amount and
            // AmountIllness are candidates for joining into one continuous period.
            var accidentMix = this.collectedBenefits.Where(x => x.Amount > 0
                    && x.PillarType == PillarType.FirstPillar
                    && x.ProviderType == ProviderType.AccidentInsurance
                    && x.BenefitType == BenefitType.DisabilityPension
                    && x.AmountIllness > 0)
                .GroupBy(x => new { x.Amount, x.AmountIllness });

            foreach (var accident in accidentMix) 
            {
                var sorted = accident.OrderBy(y => y.StartDate)
                    .ThenBy(y => y.EndDate.HasValue ? y.EndDate.Value : DateTime.MaxValue)
                    .ToList();
                var acc = sorted.ToList();
                foreach (var acci in sorted)
                {
                    // Skips a benefit already absorbed into an earlier one in this group.
                    if (toRemove.Contains(acci))
                    {
                        continue;
                    }

                    // Removed from the working copy so it cannot match itself as its own follower.
                    acc.Remove(acci);

                    // A benefit adjoins when it starts the day after acci ends. An open end maps
                    // to DateTime.MaxValue, which a real start date cannot equal, so open-ended
                    // benefits absorb nothing.
                    var adjoiningBenefits = acc.Where(x => (acci.EndDate.HasValue ? acci.EndDate.Value : DateTime.MaxValue.AddDays(-1)).AddDays(1) == x.StartDate).ToList();

                    // Chains repeatedly. Example: A 2020-01-01..2020-06-30, B
                    // 2020-07-01..2020-12-31, C 2021-01-01..open. A takes B's end, then C's open
                    // end, and B and C are removed.
                    while (adjoiningBenefits.Any())
                    {
                        var adjoiningBenefit = adjoiningBenefits.First();
                        acci.EndDate = adjoiningBenefit.EndDate;
                        toRemove.Add(adjoiningBenefit);
                        acc.Remove(adjoiningBenefit);
                        adjoiningBenefits = acc.Where(x => (acci.EndDate.HasValue ? acci.EndDate.Value : DateTime.MaxValue.AddDays(-1)).AddDays(1) == x.StartDate).ToList();
                    }
                }
                
            }
            this.collectedBenefits.RemoveRange(toRemove);
        }

        if (!this.Settings.AnalyseIncludingSpouseBenefits) 
        {
            // Only the other partner's benefits are removed; there is nothing to filter when there
            // is no second person.
            if (person != null) 
            {
                var spouseBenefits = this.collectedBenefits.Where(x => x.OwnerId == person.Id).ToList();
                this.collectedBenefits.RemoveRange(spouseBenefits);
            }
        }

        // Nullable EndDate sorts with null first by the default comparer, and a missing OwnerId
        // sorts as Guid.Empty.
        var benefits = this.collectedBenefits.OrderBy(x => x.PillarType)
            .ThenBy(x => x.ProviderType)
            .ThenBy(x => x.AmountAccident)
            .ThenBy(x => x.StartDate)
            .ThenBy(x => x.EndDate)
            .ThenBy(x => x.IsCapital)
            .ThenBy(x => x.OwnerId.HasValue ? x.OwnerId.Value : Guid.Empty)
            .ToList();

        var benefitList = new Collection<Benefit>(benefits);

        eventResult.Benefits = benefitList;

        // The sorted list feeds the pension allocation, with the event's start year as the
        // reference year.
        var pensions = BenefitPensionAllocation.CalculateBenefitPensions(this.Settings, this.Person, person, this.family, this.eventCategoryType, benefitList, this.startDate.Year);

        var needs = NeedLogic.CalculateNeedByPeriodsYearly(this.Settings, this.startDate, this.endDate, this.Person, person, this.eventCategoryType, this.Settings.InflationIndex);

        eventResult.Need = new Collection<YearlyNeed>();

        eventResult.Need.AddRange(needs.Values);

        // Needs and pensions computed above feed totals, and needs plus totals feed the funding
        // gap. This order is required because each call consumes the previous results.
        var pensionTotals = BenefitTotalsCalculator.CalculateBenefitTotals(this.startDate, this.endDate, this.Settings.InflationIndex, this.Settings, this.eventCategoryType, this.Person, person, this.family, pensions, needs);
        eventResult.FundingGap = FundingGapCalculator.CalculateFundingGap(this.startDate, this.endDate, this.Settings, this.eventCategoryType, this.Person, person, this.family, needs, pensionTotals);
        eventResult.Totals = TotalBuilder.BuildTotals(this.Settings, this.startDate, this.family, this.eventCategoryType, benefitList, needs, this.Person, person, includeDetails);

        return eventResult;
    }

    protected abstract DateTime GetBenefitStartDate(DateTime startDate, DateTime endDate, Family family, Person affectedPerson);

    /// <summary>
    /// Not called within Calculate.
    /// </summary>
    public abstract List<Benefit> GetBenefits(DateTime startDate, DateTime endDate, Family family, Person affectedPerson, Person spouse);

    protected abstract void AddBenefitsForEvent(EventType eventType, DateTime startDate, DateTime endDate, Family family, Person affectedPerson, Person spouse);

    /// <summary>
    /// Adds benefits unchanged, skipping null entries and those with non-positive amounts. A
    /// capital benefit must not carry an end date, otherwise an exception stops the calculation.
    /// </summary>
    protected void AddValidBenefits(List<Benefit> benefitResult)
    {
        foreach (var benefit in benefitResult)
        {
            if (benefit != null 
                && benefit.Amount > 0)
            {
                if (benefit.IsCapital && benefit.EndDate.HasValue)
                {
                    throw new InvalidOperationException("capital has end date");
                }

                collectedBenefits.Add(benefit);
            }
        }
    }

    /// <summary>
    /// Changes each passed benefit in place before collecting it. EventType is tested as flags: for
    /// example, with DeathAccident set and no illness flag, AmountIllness becomes 0 and
    /// AmountAccident equals Amount.
    /// </summary>
    protected void ApplyPillar(List<Benefit> benefitResult, EventType eventType, PillarType pillarType)
    {
        foreach (var benefit in benefitResult)
        {
            if (benefit != null
                && benefit.Amount > 0)
            {
                benefit.PillarType = pillarType;
                benefit.AmountIllness = (eventType & EventType.DeathIllness) == EventType.DeathIllness ||
                     (eventType & EventType.DisabilityIllness) == EventType.DisabilityIllness ? benefit.Amount : 0;
                benefit.AmountAccident = (eventType & EventType.DeathAccident) == EventType.DeathAccident ||
                    (eventType & EventType.DisabilityAccident) == EventType.DisabilityAccident ? benefit.Amount : 0;
                // A benefit cannot start before the event, so an earlier start is moved to the
                // event's start date.
                benefit.StartDate = startDate > benefit.StartDate ? startDate : benefit.StartDate;

                if (benefit.IsCapital && benefit.EndDate.HasValue)
                {
                    throw new InvalidOperationException("capital has end date");
                }

                // Every benefit collected here is indexed with the settings' inflation index.
                benefit.IndexRate = Settings.InflationIndex;

                collectedBenefits.Add(benefit);
            }
        }
    }

    protected void AddBenefit(EventType eventType, DateTime startDate, DateTime endDate, PillarType pillarType, ProviderType providerType, BenefitType benefitType, string description, decimal amount, bool shouldIndex, DateTime startDateBenefit, DateTime? endDateBenefit, decimal benefitRatio, Person ownerId, bool isCapital)
    {
        // CreateBenefit may yield null, in which case nothing is added. The owner is stored by its
        // Id.
        var benefit = this.CreateBenefit(eventType, startDate, endDate, pillarType, providerType
            , benefitType, description, amount, shouldIndex, startDateBenefit, endDateBenefit
            , benefitRatio, ownerId.Id, isCapital);

        if (benefit != null)
            this.collectedBenefits.Add(benefit);
    }

    protected bool IsSamePerson(Person spouse)
    {
        // Compares by Id only, so two distinct Person objects with the same Id count as the same
        // person.
        return Person.Id == spouse.Id;
    }

    private ProvidenceSettings GetSettingsOrDefault(ProvidenceSettings providenceSettings)
    {
        if (providenceSettings == null)
        {
            // The fallback settings use a zero capital interest rate and the data provider's
            // disability pension waiting period for the event's start year.
            providenceSettings = new ProvidenceSettings
            {
                CapitalInterestRate = 0,
                WaitingPeriodInDays = ProvidenceDataProvider.Instance.GetLobDisablityPensionWaitingPeriodInDays(this.startDate.Year)
            };
        }

        return providenceSettings;
    }

    protected readonly Person Person;
    /// <summary>
    /// The accumulator shared by the helper methods and Calculate, which filters and merges it in
    /// place.
    /// </summary>
    readonly Collection<Benefit> collectedBenefits = new Collection<Benefit>();
    /// <summary>
    /// Never null after construction, because the constructor replaces a null argument with
    /// defaults.
    /// </summary>
    protected ProvidenceSettings Settings;
    readonly EventCategoryType eventCategoryType;
    readonly EventType eventType;
    readonly DateTime startDate;
    readonly DateTime endDate;
    readonly Family family;
}
