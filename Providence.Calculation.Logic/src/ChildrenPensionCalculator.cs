/*
 * Builds children's pension benefits for a family after a death or disability event, splitting
 * time into periods in which the set of children still entitled stays the same. CalculateBenefits
 * derives each period's start from the children's benefit end dates. For each period it calls
 * CalculateBenefit for the dead person's children and, when a survivor is given, again for the
 * survivor's children with the two index rates swapped. CalculateBenefit sums per-child rates
 * under a family cap, cuts them back against 90% of the survivor pension, applies the pension
 * shortage reduction and yields one benefit for the period. All calls share
 * remainingAmountOnWidowerPension by ref, so a value set in one period carries into later ones.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Data;
using Providence.Calculation.Logic.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

internal class ChildrenPensionCalculator : BenefitCalculatorBase
{
    public List<Benefit> CalculateBenefits(EventType eventType, PillarType pillarType, ProviderType providerType
        , BenefitType benefitType, BenefitType? parentbenefitType, DateTime legalDateOfEvent
        , DateTime dateOfEvent, Family family, Person deadPerson, Person surviver, bool isCapital
        , bool isExisting, decimal indexRate, decimal indexRateDependence, DateTime actualDateOfEvent
        , DateTime? dateOfEndEvent, decimal? survivorPension, decimal? previousSurvivorPension
        , decimal sumOfIndividualBenefits, decimal previousSumOfIndividualBenefits
        , decimal? percentage = null, decimal? previousPercentage = null, bool useArt9_5 = false)
    {
        List<Benefit> benefits = new List<Benefit>();

        if (family.Children == null || !family.Children.Any() || (indexRate == decimal.Zero && indexRateDependence == decimal.Zero))
        {
            return benefits;
        }
        // Both caps use figures for the year of legalDateOfEvent. A capital benefit gets a fixed
        // cap of 100000, and a pension gets twice the minimal pension times the double-pension
        // multiplier.
        var maxAmountForFamily = isCapital ? 100000m
           : 2 * ProvidenceDataProvider.Instance.GetOasiMinimalPension(legalDateOfEvent.Year) * ProvidenceDataProvider.Instance.GetOasiChildrenDoublePensionMultiplier(legalDateOfEvent.Year);
        var maxAmountForDdPlusChildren = 1.5m * ProvidenceDataProvider.Instance.GetOasiMinimalPension(legalDateOfEvent.Year) + 3 * ProvidenceDataProvider.Instance.GetOasiChildrenPensionRate(legalDateOfEvent.Year) * ProvidenceDataProvider.Instance.GetOasiMinimalPension(legalDateOfEvent.Year);
        var remainingAmountOnWidowerPension = decimal.Zero;

        // A child's entitlement ends on its benefit end date, so the day after is when the payable
        // set changes. Dates not after actualDateOfEvent are dropped and actualDateOfEvent is
        // added as the first start, so it cannot appear twice. For example, children ending
        // 2030-06-30 and 2035-12-31 with an event on 2025-01-01 give starts 2025-01-01, 2030-07-01
        // and 2036-01-01; no child is left at the last one, so it adds nothing.
        List<DateTime> sortedDateList = family.Children.Select(_ => _.GetChildBenefitEndDate(legalDateOfEvent.Year).AddDays(1)).Distinct().ToList().Where(_ => _ > actualDateOfEvent).ToList();
        sortedDateList.Add(actualDateOfEvent);
        var sortedList = sortedDateList.ToList().OrderBy(_ => _).ToList();
        foreach (var date in sortedList)
        {
            // Periods starting after the end event are skipped rather than ending the loop;
            // because the list is sorted, every later period is skipped as well.
            if (dateOfEndEvent.HasValue && date > dateOfEndEvent.Value)
            {
                continue;
            }
            bool isChildLeadingParent = family.PersonLeading.Id == deadPerson.Id;
            // Only children whose benefit end date is on or after the period start count, which is
            // the same filter CalculateBenefit applies to each child.
            var currentLeadingPersonChildren = family.Children.ChildrenOf(isChildLeadingParent).Where(_ => _.GetChildBenefitEndDate(legalDateOfEvent.Year) >= date).ToList();
            var currentSecondPersonChildren = family.Children.ChildrenOf(isChildLeadingParent == false).Where(_ => _.GetChildBenefitEndDate(legalDateOfEvent.Year) >= date).ToList();
            if (currentLeadingPersonChildren.Any())
            {
                benefits.AddRange(
                    this.CalculateBenefit(legalDateOfEvent, dateOfEvent, deadPerson, eventType, pillarType, providerType, family, isExisting, indexRate
                        , indexRateDependence, survivorPension, sumOfIndividualBenefits, date, dateOfEndEvent, maxAmountForFamily, ref remainingAmountOnWidowerPension, maxAmountForDdPlusChildren, benefitType
                        , isChildLeadingParent, percentage, useArt9_5)
                    );
            }
            // parentbenefitType must have a value whenever a survivor is given and has children in
            // the period, or .Value throws. The survivor side uses the previous pension figures
            // and passes the index rates in reversed order.
            if (surviver != null)
            {
                if (currentSecondPersonChildren.Any())
                {
                    benefits.AddRange(
                        this.CalculateBenefit(legalDateOfEvent, dateOfEvent, surviver, eventType, pillarType, providerType, family, isExisting, indexRateDependence
                            , indexRate, previousSurvivorPension, previousSumOfIndividualBenefits, date, dateOfEndEvent, maxAmountForFamily, ref remainingAmountOnWidowerPension, maxAmountForDdPlusChildren, parentbenefitType.Value
                            , !isChildLeadingParent, previousPercentage, useArt9_5)
                        );
                }
            }
        }

        return benefits;
    }

    private List<Benefit> CalculateBenefit(DateTime legalDateOfEvent,
       DateTime dateOfEvent,
       Person surviver,
       EventType eventType,
       PillarType pillarType,
       ProviderType providerType,
       Family family,
       bool isCapital,
       decimal indexRate,
       decimal indexRateDependence,
       decimal? survivorPension,
       decimal sumOfIndividualBenefits,
       DateTime date,
       DateTime? dateOfEndEvent,
       decimal maxAmountForFamily,
       ref decimal remainingAmountOnWidowerPension,
       decimal maxAmountForDdPlusChildren,
       BenefitType benefitType,
       bool isChildLeadingParent,
       decimal? percentage = null,
       bool useArt9_5 = false)
    {
        List<Benefit> benefits = new List<Benefit>();
        // No benefit is produced when this parent's own rate is zero or negative, even if the
        // other parent's rate is positive.
        if (indexRate <= decimal.Zero)
        {
            return benefits;
        }
        var rateForFamily = 0m;
        var childrenProcessed = 0;
        // A flat rate applies to accident-insurance survivor pensions after a disability event,
        // and to second-pillar LobCadre survivor pensions after a disability accident when
        // useArt9_5 is set.
        bool useFlatRate = (benefitType == BenefitType.SurvivorPension
                && (eventType.HasFlag(EventType.DisabilityAccident) || eventType.HasFlag(EventType.DisabilityIllness))
                && providerType == ProviderType.AccidentInsurance)
            || (pillarType == PillarType.SecondPillar && benefitType == BenefitType.SurvivorPension
                && eventType.HasFlag(EventType.DisabilityAccident) && providerType == ProviderType.LobCadre && useArt9_5);

        foreach (var person in family.Children.ChildrenOf(isChildLeadingParent).OrderBy(_ => _.GetChildBenefitEndDate(legalDateOfEvent.Year)))
        {
            if (person.GetChildBenefitEndDate(legalDateOfEvent.Year) < date)
            {
                continue;
            }

            childrenProcessed++;
            // hasLead refers to the parent this call is for and hasSecond to the other parent,
            // whichever of leading or second each one is.
            var hasLead = isChildLeadingParent ? person.IsChildOfLeading : person.IsChildOfSecond;
            var hasSecond = isChildLeadingParent ? person.IsChildOfSecond : person.IsChildOfLeading;
            var rateLeading = hasLead ? indexRate : decimal.Zero;
            var rateSecond = hasSecond ? indexRateDependence : decimal.Zero;
            // Under a flat rate, a child whose responsibility type towards this parent is Mixed
            // gets the given percentage instead of the own rate, or zero when no percentage is
            // passed.
            if (useFlatRate && (isChildLeadingParent
                ? person.ParentLeadingPart == LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.Mixed
                : person.ParentSecondPart == LorroTia.SelneRel.BusinessObjects.ChildrenResponsibilityType.Mixed))
            {
                rateLeading = percentage.GetValueOrDefault();
            }
            var divisor = rateLeading + rateSecond;
            // The cap is tested per child on the sum of both parents' rates; above it, this parent
            // gets only its proportional share. With rates 6000 and 6000 and a cap of 10000, 5000
            // is added. When both rates are zero the divisor is zero, the test fails and no
            // division happens.
            if (divisor > maxAmountForFamily)
            {
                rateForFamily += (rateLeading / (divisor) * maxAmountForFamily);
            }
            else
            {
                rateForFamily += rateLeading;
            }
        }
        // The overcoverage cut applies only with a positive survivor pension. For example, a
        // pension of 50000, individual benefits of 40000 and a family rate of 8000 give 48000,
        // which is above 45000; if that also exceeds the second limit, the rate becomes 45000 -
        // 40000 = 5000.
        if (survivorPension.HasValue && (survivorPension > decimal.Zero))
        {
            if (rateForFamily + sumOfIndividualBenefits > (decimal)0.9 * survivorPension)
            {
                if (childrenProcessed > 3)
                {
                    // Each child beyond the third raises the second limit by twice the minimal
                    // pension, so five children add 2 × 2 × minimal pension. The value stays in
                    // the shared ref variable for later periods and later calls.
                    remainingAmountOnWidowerPension = (childrenProcessed - 3) * ProvidenceDataProvider.Instance.GetOasiMinimalPension(legalDateOfEvent.Year) * 2;
                }
                if (rateForFamily + sumOfIndividualBenefits > maxAmountForDdPlusChildren + remainingAmountOnWidowerPension)
                {
                    // This is held at zero when the individual benefits alone already exceed
                    // 90%.
                    rateForFamily = Math.Max(decimal.Zero, (decimal)0.9 * survivorPension.Value - sumOfIndividualBenefits);
                }
            }
        }

        // Math.Max with zero means the factor is never below 0, so a shortage rate above one
        // cannot make the amount negative.
        var amountWithDepreciation = rateForFamily * Math.Max(decimal.Zero, decimal.One - OasiPensionCalculations.GetPensionShortageRate(legalDateOfEvent, surviver.Providence.FirstPillar.DesiredAgeOfRetirement, surviver.Providence.FirstPillar.DesiredMonthOfRetirement, surviver.Gender, surviver.DateOfBirth, survivorPension, false));

        // The period ends at the earliest end date after the period start among all the family's
        // children, not only this parent's. When no such date exists, FirstOrDefault yields
        // DateTime.MinValue.
        var min = family.Children.Select(_ => _.GetChildBenefitEndDate(legalDateOfEvent.Year)).Where(_ => _ > date).OrderBy(_ => _).FirstOrDefault();
        // When dateOfEndEvent is null, both arguments are min, so min is the result.
        var earliestEndDate = LorroTia.EvriVia.UtilitiesStandard.Extensions.DateTimeHelper.Min(min, dateOfEndEvent ?? min);

        // The date arguments reach the ignored StartingDate/EndDate slots; the stored period comes
        // from date and earliestEndDate.
        benefits.Add(this.CreateBenefit(eventType, legalDateOfEvent, dateOfEvent, pillarType, providerType, benefitType, string.Empty, amountWithDepreciation
            , isCapital, date, earliestEndDate, decimal.Zero, surviver.Id, true));

        return benefits;
    }
}
