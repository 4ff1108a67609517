/*
 * Turns calculated provision events into result objects, one per event type: a death or disability
 * event is split into an illness result and an accident result, and a retirement event gives a
 * single result. BuildEventResults walks the events and hands each chosen type to
 * ConvertSingleResult, which fills in benefits, periodic benefits, funding gap, totals and need.
 * The chosen event type is passed to every converter except ConvertNeed. GetAmount and EnumHelper
 * then use it to pick the retirement, illness or accident variant of each paired field. Owner
 * GUIDs on benefits are turned back into integer keys through the owner mapping given by the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using EventType = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel.EventType;

internal static class EventResultBuilder
{
    /// <summary>
    /// Results follow event order, and for death or disability the illness result comes before the
    /// accident one; events [Death, Retirement] give [DeathIllness, DeathAccident, Retirement].
    /// Categories other than the three handled add nothing, and an empty events collection gives an
    /// empty result.
    /// </summary>
    public static Collection<EventResult> BuildEventResults(
        Dictionary<int, Guid> ownerMapping,
        ICollection<Event> events,
        DateTime evaluationDate)
    {
        var result = new Collection<EventResult>();

        foreach (Event eventResult in events)
        {
            switch (eventResult.EventCategoryType)
            {
                // Both results read the same event and differ only in event type, so each one
                // picks its own illness or accident figures further down.
                case EventCategoryType.Death:
                    result.Add(ConvertSingleResult(ownerMapping, EventType.DeathIllness, eventResult, evaluationDate));
                    result.Add(ConvertSingleResult(ownerMapping, EventType.DeathAccident,eventResult, evaluationDate));
                    break;
                case EventCategoryType.Disability:
                    result.Add(ConvertSingleResult(ownerMapping, EventType.DisabilityIllness, eventResult, evaluationDate));
                    result.Add(ConvertSingleResult(ownerMapping, EventType.DisabilityAccident, eventResult, evaluationDate));
                    break;

                case EventCategoryType.Retirement:
                    result.Add(ConvertSingleResult(ownerMapping, EventType.Retirement, eventResult, evaluationDate));
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// The same Event can be converted twice, so every converter called here must choose fields by
    /// the eventType argument, not by the event's category.
    /// </summary>
    private static EventResult ConvertSingleResult(
        Dictionary<int, Guid> ownerMapping,
        EventType eventType,
        Event eventResult,
        DateTime evaluationDate)
    {
        return new EventResult
                          {
                              EventType = eventType,
                              BenefitStartDate = eventResult.BenefitStartDate,
                              BenefitDefinitionResults =
                                  ConvertEventResult(
                                      ownerMapping,
                                      eventType,
                                      eventResult.Benefits,
                                      evaluationDate),
                              FundingGapResult = ConvertFundingGapResult(eventType, eventResult),
                              Totals = ConvertTotals(eventType, eventResult.Totals),
                              Need = ConvertNeed(eventResult.Need)
                          };
    }

    /// <summary>
    /// The owner mapping arrives here under the name result; each benefit's OwnerId GUID is
    /// searched among its values to recover the integer key stored as OwnerId on the output.
    /// </summary>
    private static Collection<BenefitDefinitionResult> ConvertEventResult(
        Dictionary<int, Guid> result,
        EventType type,
        ICollection<Benefit> eventResultBenefits,
        DateTime evaluationDate)
    {
        var benefits = new Collection<BenefitDefinitionResult>();

        foreach (var benefitResult in eventResultBenefits)                
        {
            // Single throws InvalidOperationException when no mapping value, or more than one,
            // equals the OwnerId. The lookup runs before the zero-amount check, so even a benefit
            // that is later skipped needs exactly one matching entry.
            var owner = result.Single(x => x.Value == benefitResult.OwnerId);

            // The capital-flag amount becomes BaseAmount and the pension-flag amount becomes
            // BaseAmountPension; for a benefit that is not capital, both calls return the same
            // pension figure.
            decimal amount = GetAmount(type, benefitResult, true);
            decimal amountPension = GetAmount(type, benefitResult, false);

            // Only the capital-flag amount decides the skip: a capital benefit with AmountIllness
            // 0 and PensionIllness 2000 is left out of an illness result despite its pension.
            if (amount == 0)
            {
                continue;
            }

            var benefit = new BenefitDefinitionResult
                              {
                                  StartDate = benefitResult.StartDate,
                                  IsCapital = benefitResult.IsCapital,
                                  EndDate = benefitResult.EndDate,                                      
                                  IndexRate = benefitResult.IndexRate,
                                  Description = benefitResult.Description,
                                  PillarType = PillarTypeConverter.Instance.Convert(benefitResult.PillarType),
                                  IsExisting = benefitResult.IsExisting,
                                  BenefitType = BenefitTypeConverter.Instance.Convert(benefitResult.BenefitType),
                                  ProviderType = ProviderTypeConverter.Instance.Convert(benefitResult.ProviderType),
                                  BaseAmount = amount,
                                  BaseAmountPension = amountPension,
                                  OwnerId = owner.Key,
                                  PeriodicBenefits = ConvertPeriodicBenefits(type, benefitResult)
            };

            benefits.Add(benefit);
        }

        return benefits;
    }

    /// <summary>
    /// For a capital benefit under DeathAccident with AmountAccident 50000 and PensionAccident
    /// 3000, capital true gives 50000 and false gives 3000; a non-capital benefit gives 3000 for
    /// both.
    /// </summary>
    private static decimal GetAmount(EventType type, Benefit benefit, bool capital)
    {
        switch (type)
        {
            case EventType.Retirement:
                if (benefit.IsCapital)
                {
                    return capital ? benefit.Amount : benefit.Pension;
                }

                // A retirement benefit that is not capital reports its pension whatever the
                // capital flag.
                return benefit.Pension;

            case EventType.DeathAccident:
            case EventType.DisabilityAccident:
                return capital && benefit.IsCapital ? benefit.AmountAccident : benefit.PensionAccident;

            case EventType.DeathIllness:
            case EventType.DisabilityIllness:
                return capital && benefit.IsCapital ? benefit.AmountIllness : benefit.PensionIllness;

            // Unlike EnumHelper, which falls back to the illness field, an unlisted event type
            // throws here.
            default:
                throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Unlike the Benefit overload, there is no IsCapital check: the flag alone picks the capital
    /// or pension field set, and EnumHelper picks the variant within it.
    /// </summary>
    private static decimal GetAmount(EventType type, PeriodicBenefit benefit, bool capital)
    {
        if (capital)
        {
            return EnumHelper(
                type,
                benefit.AmountCapitalRetirement,
                benefit.AmountCapitalIllness,
                benefit.AmountCapitalAccident);
        }

        return EnumHelper(
            type,
            benefit.AmountPensionRetirement,
            benefit.AmountPensionIllness,
            benefit.AmountPensionAccident);
    }

    private static Collection<PeriodicBenefitResult> ConvertPeriodicBenefits(EventType type, Benefit benefit)
    {
        var periodicBenefitResults = new Collection<PeriodicBenefitResult>();

        foreach (var periodicBenefit in benefit.PeriodicBenefits)
        {
            // Yearly periodicity maps to Year, and every other periodicity maps to Month; periodic
            // benefits are not filtered by amount.
            PeriodicBenefitResult periodicBenefitResult = new PeriodicBenefitResult()
                                                              {
                                                                  DueDate = periodicBenefit.DueDate,
                                                                  PeriodStart = periodicBenefit.PeriodStart,
                                                                  PeriodEnd = periodicBenefit.PeriodEnd,
                                                                  Period = periodicBenefit.Period,
                                                                  AmountCapital = GetAmount(type, periodicBenefit, true),
                                                                  AmountPension = GetAmount(type, periodicBenefit, false),
                                                                  PeriodicBenefitType = periodicBenefit.Periodicity == PeriodicityType.Yearly ? PeriodicBenefitType.Year : PeriodicBenefitType.Month
                                                              };

            periodicBenefitResults.Add(periodicBenefitResult);
        }

        return periodicBenefitResults;
    }

    private static FundingGapResult ConvertFundingGapResult(EventType type, Event eventResult)
    {
        FundingGap fundingGap = eventResult.FundingGap;
        // A missing funding gap stays null on the result, whereas missing totals or need become
        // empty collections.
        if (fundingGap == null)
        {
            return null;
        }

        return new FundingGapResult
                   {
                       StartDate = fundingGap.StartDate,
                       EndDate = fundingGap.EndDate,
                       GapCapitalsAsPension = ConvertFundingGapAmount(type, fundingGap.GapCapitalsAsPension),
                       GapCapitalsFilledIn = ConvertFundingGapAmount(type, fundingGap.GapCapitalsFilledIn),
                       FundingGapResultType = FundingGapResultTypeConverter.Instance.Convert(fundingGap.FundingGapType)
                   };
    }

    /// <summary>
    /// All three outputs take the plain field for Retirement, the Accident field for the accident
    /// types and the Illness field otherwise, so Pension, Capital and HasGap always come from the
    /// same variant.
    /// </summary>
    private static FundingGapAmountResult ConvertFundingGapAmount(EventType type, FundingGapAmount fundingGapAmount)
    {
        return new FundingGapAmountResult
            {
                Pension = EnumHelper(type, fundingGapAmount.Pension, fundingGapAmount.PensionIllness, fundingGapAmount.PensionAccident),
                Capital = EnumHelper(type, fundingGapAmount.Capital, fundingGapAmount.CapitalIllness, fundingGapAmount.CapitalAccident),
                HasGap = EnumHelper(type, fundingGapAmount.HasGap, fundingGapAmount.HasGapIllness, fundingGapAmount.HasGapAccident)
            };
    }

    /// <summary>
    /// Each total keeps its due date and converted total type, while Amount and CoverageRatio take
    /// the variant for the event type; a null list gives an empty collection.
    /// </summary>
    private static Collection<TotalisationResult> ConvertTotals(EventType type, IList<Total> totals)
    {
        var result = new Collection<TotalisationResult>();
        if (totals == null)
        {
            return result;
        }

        result.AddRange(
            totals.Select(
                x => new TotalisationResult
                         {
                             DueDate = x.DueDate,
                             Amount = EnumHelper(type, x.Amount, x.AmountIllness, x.AmountAccident),
                             CoverageRatio = EnumHelper(type, x.CoverageRatio, x.CoverageRatioIllness, x.CoverageRatioAccident),
                             TotalisationType = TotalisationTypeConverter.Instance.Convert(x.TotalType)
                         }));

        return result;
    }

    /// <summary>
    /// Need has no event-type variants, so the same yearly needs are copied into both the illness
    /// and accident results of an event; a null list gives an empty collection.
    /// </summary>
    private static Collection<NeedResult> ConvertNeed(IList<YearlyNeed> results)
    {
        var result = new Collection<NeedResult>();

        if (results == null)
        {
            return result;
        }

        result.AddRange(
            results.Select(x => new NeedResult { StartDate = x.StartDate, EndDate = x.EndDate, Amount = x.Amount, BaseAmount = x.BaseAmount}));

        return result;
    }

    /// <summary>
    /// Retirement gives value, DeathAccident and DisabilityAccident give accident, and every other
    /// type, including both illness types, gives illness. With value 100, illness 200 and accident
    /// 300, DisabilityAccident gives 300 and DeathIllness gives 200.
    /// </summary>
    private static T EnumHelper<T>(EventType type, T value, T illness, T accident)
    {
        if (type == EventType.Retirement)
        {
            return value;
        }

        if (type == EventType.DeathAccident || type == EventType.DisabilityAccident)
        {
            return accident;
        }

        return illness;
    }

}
