/*
 * Turns two people's contribution histories and planning parameters into averaged relevant
 * incomes, and then into dated retirement, disability and death pensions. CalculateOasiIncomes
 * fills an OasiIncomes object with one average per scenario, including split-couple (Both) and
 * partner (Second) variants. CalculateFirstPillar reads those averages and fills a new FirstPillar
 * through the retirement, disability and death routines, in that order. Every amount passes
 * through CalculatePension, which maps an income and a ratio of contribution years to an annual
 * pension or a scale, using year-keyed rates from ProvidenceDataProvider.Instance. Reductions,
 * deferral increases, transitional rates, couple ceilings and the 13/12 uplift are then applied on
 * top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Child = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Child;
using Providence.Calculation.Data;
using Providence.Calculation.Data.BusinessObjects;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Helper;
using Providence.Calculation.Logic.Logic.Oasi;

/// <summary>
/// The class has no fields. Each method recomputes dates and rates from its arguments and from
/// ProvidenceDataProvider.Instance, so results depend only on the inputs and on the provider's
/// tables for the calendar year. The only objects written are the OasiIncomes and FirstPillar
/// instances these methods create.
/// </summary>
internal static class OasiPensionCalculations
{
    /// <summary>
    /// Kürzungs- bzw. Zuschlagssatz für den Vorbezug oder Aufschub der Altersrente.
    /// </summary>
    public static decimal GetPensionShortageRate(DateTime baseDate, int? requestedRetirementAge, int? requestedRetirementMonth, GenderType insuredGender, DateTime dateOfBirth, decimal? relevantIncomeForRetirementPension, bool standardRate = false)
    {
        // Both dates are resolved for the same base year. The month count between them selects the
        // row in every rate table below, whichever branch is taken.
        DateTime oasiRetirementDate = RetirementDateLogic.GetOasiRetirementDate(insuredGender, dateOfBirth, baseDate.Year);
        DateTime desiredOasiRetirementDate = RetirementDateLogic.GetDesiredOasiRetirementDate(insuredGender, dateOfBirth, baseDate.Year, requestedRetirementAge, requestedRetirementMonth);
        int monthsOfPensionReductionOrIncrease = DateTimeHelpers.TotalMonthsDifference(oasiRetirementDate, desiredOasiRetirementDate);

        // Only women of the transitional cohort who draw early get the income-graded transition
        // rates. Incomes up to four times and up to five times the minimal pension form the two
        // graded bands. A missing income stays Unknown; a higher one takes the high band.
        if (IsTransitionalCohort(baseDate, insuredGender, dateOfBirth) && desiredOasiRetirementDate < oasiRetirementDate)
        {
            decimal minimalPension = ProvidenceDataProvider.Instance.GetOasiMinimalPension(baseDate.Year);
            PensionShortageRateHeightType pensionShortageRateHeightType = PensionShortageRateHeightType.Unknown;
            if (relevantIncomeForRetirementPension.HasValue)
            {
                // With a minimal pension of 12000, an income of 48000 falls in LowIncomeRate (≤
                // 48000), 55000 in MiddleIncomeRate (≤ 60000) and 61000 in HighIncomeRate.
                if (relevantIncomeForRetirementPension.Value <= minimalPension * 4)
                    pensionShortageRateHeightType = PensionShortageRateHeightType.LowIncomeRate;
                else if (relevantIncomeForRetirementPension.Value <= minimalPension * 5)
                    pensionShortageRateHeightType = PensionShortageRateHeightType.MiddleIncomeRate;
                else
                    pensionShortageRateHeightType = PensionShortageRateHeightType.HighIncomeRate;
            }

            // With standardRate the cohort skips the graded table and gets the general rate for
            // the same month count. CalculateRetirementPensions uses this variant to price the
            // segments before the reform date.
            if (standardRate)
                return ProvidenceDataProvider.Instance.GetOasi21PensionShortageRate(baseDate.Year, monthsOfPensionReductionOrIncrease);

            // GetValueOrDefault turns a missing table entry into a rate of zero, so an unmatched
            // band or month count gives no reduction instead of an exception.
            return ProvidenceDataProvider.Instance.GetOasi21TransitionPensionShortageRate(monthsOfPensionReductionOrIncrease, pensionShortageRateHeightType).GetValueOrDefault();
        }

        // A later desired date returns the deferral increase negated. Callers compute pension ×
        // rate × −1, so a returned −0.05 on 20000 yields +1000, while a shortage rate of 0.068
        // yields −1360. Equal dates fall through to the shortage table with the month count
        // between them.
        if (desiredOasiRetirementDate > oasiRetirementDate)
            return -ProvidenceDataProvider.Instance.GetOasiDeferredRetirementPensionIncreaseRate(baseDate.Year, monthsOfPensionReductionOrIncrease);

        return ProvidenceDataProvider.Instance.GetOasi21PensionShortageRate(baseDate.Year, monthsOfPensionReductionOrIncrease);
    }

    /// <summary>
    /// Fills a new OasiIncomes with the averaged relevant income of each scenario: disability and
    /// death risk, disability to retirement, partner death to retirement, early retirement and
    /// regular retirement. Each average is appreciated past income plus projected future income
    /// plus educational credits, divided by the years it spans. The branches differ in which years
    /// count and whose incomes are halved. Fields of scenarios not reached stay null.
    /// </summary>
    public static OasiIncomes CalculateOasiIncomes(
        OasiCalculationResult insured,
        OasiCalculationResult partner,
        OasiBenefitCalculator firstCalculator,
        OasiBenefitCalculator secondCalculator,
        FirstPillarParameter firstPillarParameter,
        FirstPillarParameter secondPillarParameter,
        PartnershipType partnershipType,
        DateTime? partnerDateOfBirth,
        DateTime policyBeginDate,
        GenderType insuredGender,
        GenderType partnerGender,
        bool partnered,
        DateTime dateOfBirth,
        DateTime partnerDateOfBirth2,
        ICollection<Child> children,
        bool retrievalOasiBonuses)
    {
        // The partner's dates are computed only when partnered, and then secondPillarParameter is
        // dereferenced without a null test, so a partnered call needs it. All dates are resolved
        // relative to the policy begin year.
        DateTime desiredRetirementDate = RetirementDateLogic.GetDesiredOasiRetirementDate(insuredGender, dateOfBirth, policyBeginDate.Year, firstPillarParameter.DesiredAgeOfRetirement, firstPillarParameter.DesiredMonthOfRetirement);
        DateTime? partnerDesiredRetirementDate = partnered
            ? RetirementDateLogic.GetDesiredOasiRetirementDate(partnerGender, partnerDateOfBirth2, policyBeginDate.Year, secondPillarParameter.DesiredAgeOfRetirement, secondPillarParameter.DesiredMonthOfRetirement)
            : (DateTime?)null;
        DateTime oasiRetirementDate = RetirementDateLogic.GetOasiRetirementDate(insuredGender, dateOfBirth, policyBeginDate.Year);
        DateTime? partnerOasiRetirementDate = partnered
            ? RetirementDateLogic.GetOasiRetirementDate(partnerGender, partnerDateOfBirth2, policyBeginDate.Year)
            : (DateTime?)null;

        OasiIncomes oasiIncomes = new OasiIncomes();
        // This is a plain calendar-year difference. An OASI date in March 2041 with a policy begin
        // in November 2025 gives 16, whatever the months.
        int yearsUntilOasiRetirement = oasiRetirementDate.Year - policyBeginDate.Year;
        // GetMalus yields the years up to the earlier of the desired end year and the OASI year.
        // The value feeds the contribution years of the early and regular retirement averages
        // below.
        int yearsUntilDesiredRetirement = GetMalus(firstPillarParameter, insuredGender, dateOfBirth, policyBeginDate);
        int partnerYearsUntilOasiRetirement = 0;
        int partnerYearsUntilDesiredRetirement = 0;
        // appreciation stays nullable. If the provider returns null, every lifted product that
        // uses it becomes null, so the insured's averages come out null and are later read as
        // zero. The partner's multiplier instead falls back to zero, which removes only the
        // appreciated partner terms.
        decimal? appreciation = ProvidenceDataProvider.Instance.GetOasiAppreciationMultiplier(insured.StartYear, policyBeginDate.Year);
        decimal partnerAppreciation = decimal.Zero;
        if (partnered)
        {
            partnerYearsUntilOasiRetirement = partnerOasiRetirementDate.Value.Year - policyBeginDate.Year;
            partnerYearsUntilDesiredRetirement = GetMalus(secondPillarParameter, partnerGender, partnerDateOfBirth2, policyBeginDate);
            partnerAppreciation = ProvidenceDataProvider.Instance.GetOasiAppreciationMultiplier(partner.StartYear, policyBeginDate.Year).GetValueOrDefault();
        }

        decimal additionalCreditItems = firstPillarParameter.AdditionalCreditItems;
        // Without a second parameter object the partner adds no extra credit items.
        decimal partnerAdditionalCreditItems = secondPillarParameter != null ? secondPillarParameter.AdditionalCreditItems : decimal.Zero;
        // One credit unit is worth the minimal pension times the educational multiplier of the
        // policy year, and every educationalCredits assignment below multiplies a unit count by
        // this value. With a value of 36000, 3 counted units plus 1 additional item give 144000.
        decimal educationalCreditValue = ProvidenceDataProvider.Instance.GetOasiMinimalPension(policyBeginDate.Year) * ProvidenceDataProvider.Instance.GetOasiEducationalCreditMultiplier(policyBeginDate.Year);
        // For the risk incomes, credits are counted up to the year before the policy year, using
        // the insured's own parameters and the desired dates. Later assignments reuse this
        // variable with other cut-off years, so its value at any point is the last assignment
        // above it.
        decimal educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year - 1, firstCalculator, desiredRetirementDate, partnerDesiredRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
        // This factor is fixed at one, so the disability risk income keeps past incomes
        // unweighted, while the death risk income scales them by careerSurchargeRate. In both, the
        // credits are added after the weighting.
        decimal disabilityIncomeFactor = decimal.One;
        int age = AgeLogic.GetAge(policyBeginDate, dateOfBirth);
        decimal careerSurchargeRate = ProvidenceDataProvider.Instance.GetOasiCareerSurchargeRate(age, policyBeginDate.Year);

        // Risikorelevante Einkommen für Invalidität und Tod
        decimal? riskRelevantIncomeDisability =
            ((insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation + insured.RelevantIncomeDuringMarriage * insured.CoveredYears * appreciation) * disabilityIncomeFactor + educationalCredits)
            / (insured.GapYears + insured.CoveredYears);
        // Worked case: 50000 over 10 gap years and 60000 over 5 covered years, with appreciation
        // 1.1 and no credits, give (550000 + 330000) / 15 = 58666.67 for disability. A surcharge
        // of 1.05 makes death 924000 / 15 = 61600. If GapYears + CoveredYears is zero and the
        // numerator is non-null, the decimal division throws DivideByZeroException.
        decimal? riskRelevantIncomeDeath =
            ((insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation + insured.RelevantIncomeDuringMarriage * insured.CoveredYears * appreciation) * careerSurchargeRate + educationalCredits)
            / (insured.GapYears + insured.CoveredYears);
        oasiIncomes.RiskRelevantIncomeDeath = riskRelevantIncomeDeath;
        oasiIncomes.RiskRelevantIncomeDisability = riskRelevantIncomeDisability;

        // Anything other than Marriage or Registered is treated unsplit. The insured's average
        // extends over the remaining years until OASI, with credits counted up to the OASI year.
        // No income is added for those remaining years, only credits, so more remaining years
        // lower the average.
        if (partnershipType != PartnershipType.Marriage && partnershipType != PartnershipType.Registered)
        {
            educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + yearsUntilOasiRetirement, firstCalculator, desiredRetirementDate, partnerDesiredRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
            oasiIncomes.DisabilityRetirementRelevantIncome =
                (insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
                 + insured.RelevantIncomeDuringMarriage * insured.CoveredYears * appreciation
                 + educationalCredits)
                / (insured.GapYears + insured.CoveredYears + yearsUntilOasiRetirement);

            if (partnered)
            {
                // The partner average projects RelevantIncomeUntilRetirement, unappreciated, over
                // the partner's remaining years and leaves partner.CoveredYears out of both
                // numerator and divisor. The credit lookup swaps roles, putting the partner's
                // dates and parameters first, and here passes retrievalOasiBonuses unchanged with
                // isInsured true.
                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, secondCalculator, partnerDesiredRetirementDate.Value, desiredRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, retrievalOasiBonuses, true) + partnerAdditionalCreditItems) * educationalCreditValue;
                oasiIncomes.DisabilityRetirementRelevantIncomeSecond =
                    (partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                     + partner.RelevantIncomeUntilRetirement * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (partner.GapYears + partnerYearsUntilOasiRetirement);
            }
        }
        else if (partnered)
        {
            // For married or registered partners, the split depends on who reaches OASI first.
            // Each variant halves both partners' during-marriage incomes over the insured's
            // CoveredYears. A couple type without partnered set leaves every disability retirement
            // income null.
            if (oasiRetirementDate == partnerOasiRetirementDate.Value)
            {
                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + yearsUntilOasiRetirement, firstCalculator, desiredRetirementDate, partnerDesiredRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
                // Splitting example: insured 80000 and partner 40000 during marriage over 10
                // covered years, with appreciation 1, give 400000 + 200000 = 600000. That is 60000
                // per covered year instead of 80000.
                oasiIncomes.DisabilityRetirementRelevantIncome =
                    (insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
                     + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                     + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                     + partner.RelevantIncomeUntilRetirement / 2m * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (insured.GapYears + insured.CoveredYears + yearsUntilOasiRetirement);

                // Here the partner credit lookup passes !retrievalOasiBonuses and isInsured false,
                // unlike the unsplit partner call above.
                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, secondCalculator, partnerDesiredRetirementDate.Value, desiredRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, !retrievalOasiBonuses, false) + partnerAdditionalCreditItems) * educationalCreditValue;
                // The partner's split average also takes half of the insured's disability risk
                // income for the insured's remaining years. If that risk income is null, the whole
                // result is null and is later read as zero.
                oasiIncomes.DisabilityRetirementRelevantIncomeSecond =
                    (partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                     + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * partnerAppreciation
                     + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * partnerAppreciation
                     + riskRelevantIncomeDisability / 2 * yearsUntilOasiRetirement
                     + partner.RelevantIncomeUntilRetirement / 2m * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (partner.GapYears + insured.CoveredYears + partnerYearsUntilOasiRetirement);
            }
            else if (oasiRetirementDate < partnerOasiRetirementDate.Value)
            {
                // The insured reaches OASI first. The plain average ignores the partner, and the
                // Both variants add the partner's future income only for the insured's remaining
                // years.
                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + yearsUntilOasiRetirement, firstCalculator, desiredRetirementDate, partnerDesiredRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
                oasiIncomes.DisabilityRetirementRelevantIncome =
                    (insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
                     + insured.RelevantIncomeDuringMarriage * insured.CoveredYears * appreciation
                     + educationalCredits)
                    / (insured.GapYears + insured.CoveredYears + yearsUntilOasiRetirement);
                oasiIncomes.DisabilityRetirementBothRelevantIncome =
                    (insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
                     + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                     + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                     + partner.RelevantIncomeUntilRetirement / 2m * yearsUntilOasiRetirement
                     + educationalCredits)
                    / (insured.GapYears + insured.CoveredYears + yearsUntilOasiRetirement);

                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, secondCalculator, partnerDesiredRetirementDate.Value, desiredRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, !retrievalOasiBonuses, false) + partnerAdditionalCreditItems) * educationalCreditValue;
                // The partner's Both average counts the partner's own future income at half for
                // the shared years and in full for the years between the two OASI dates. With 10
                // and 14 remaining years, that is 10 halved years and 4 full ones.
                oasiIncomes.DisabilityRetirementBothRelevantIncomeSecond =
                    (partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                     + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * partnerAppreciation
                     + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * partnerAppreciation
                     + riskRelevantIncomeDisability / 2 * yearsUntilOasiRetirement
                     + partner.RelevantIncomeUntilRetirement / 2m * yearsUntilOasiRetirement
                     + partner.RelevantIncomeUntilRetirement * (partnerYearsUntilOasiRetirement - yearsUntilOasiRetirement)
                     + educationalCredits)
                    / (partner.GapYears + insured.CoveredYears + partnerYearsUntilOasiRetirement);
            }
            else
            {
                // partner has reached pensionable age
                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, firstCalculator, desiredRetirementDate, partnerDesiredRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
                // The partner reaches OASI first. The insured's average adds half the partner's
                // future income over the partner's remaining years, and the divisor also extends
                // by the partner's remaining years, not the insured's.
                oasiIncomes.DisabilityRetirementRelevantIncome =
                    (insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
                     + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                     + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                     + partner.RelevantIncomeUntilRetirement / 2m * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (insured.GapYears + insured.CoveredYears + partnerYearsUntilOasiRetirement);

                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, secondCalculator, partnerDesiredRetirementDate.Value, desiredRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, !retrievalOasiBonuses, false) + partnerAdditionalCreditItems) * educationalCreditValue;
                oasiIncomes.DisabilityRetirementRelevantIncomeSecond =
                    (partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                     + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * partnerAppreciation
                     + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * partnerAppreciation
                     + riskRelevantIncomeDisability / 2 * partnerYearsUntilOasiRetirement
                     + partner.RelevantIncomeUntilRetirement / 2m * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (partner.GapYears + insured.CoveredYears + partnerYearsUntilOasiRetirement);

                // The Both variant recounts credits up to the insured's own OASI year and divides
                // over the insured's remaining years, while the partner-income term keeps the
                // partner's year count.
                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + yearsUntilOasiRetirement, firstCalculator, desiredRetirementDate, partnerDesiredRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
                oasiIncomes.DisabilityRetirementBothRelevantIncome =
                    (insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
                     + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                     + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                     + partner.RelevantIncomeUntilRetirement / 2m * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (insured.GapYears + insured.CoveredYears + yearsUntilOasiRetirement);

                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, secondCalculator, partnerDesiredRetirementDate.Value, desiredRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, !retrievalOasiBonuses, false) + partnerAdditionalCreditItems) * educationalCreditValue;
                oasiIncomes.DisabilityRetirementBothRelevantIncomeSecond =
                    (partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                     + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * partnerAppreciation
                     + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * partnerAppreciation
                     + riskRelevantIncomeDisability / 2 * partnerYearsUntilOasiRetirement
                     + partner.RelevantIncomeUntilRetirement / 2m * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (partner.GapYears + insured.CoveredYears + partnerYearsUntilOasiRetirement);
            }
        }

        if (partnered)
        {
            // Death-scenario credits for the partner pass forDeath true; this is the only call
            // that sets it. The result feeds DeathRetirementRelevantIncomeSecond, which
            // CalculateDeathPensions reads.
            educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, secondCalculator, partnerDesiredRetirementDate.Value, desiredRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, !retrievalOasiBonuses, false, true) + partnerAdditionalCreditItems) * educationalCreditValue;
            if (partnershipType == PartnershipType.Marriage || partnershipType == PartnershipType.Registered)
            {
                // For couples the partner's death-scenario average splits both during-marriage
                // incomes over insured.CoveredYears. Otherwise only the partner's own
                // before-marriage and future incomes count.
                oasiIncomes.DeathRetirementRelevantIncomeSecond =
                    (partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                     + insured.RelevantIncomeDuringMarriage * insured.CoveredYears * partnerAppreciation / 2m
                     + partner.RelevantIncomeDuringMarriage * insured.CoveredYears * partnerAppreciation / 2m
                     + partner.RelevantIncomeUntilRetirement * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (partner.GapYears + insured.CoveredYears + partnerYearsUntilOasiRetirement);
            }
            else
            {
                oasiIncomes.DeathRetirementRelevantIncomeSecond =
                    (partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                     + partner.RelevantIncomeUntilRetirement * partnerYearsUntilOasiRetirement
                     + educationalCredits)
                    / (partner.GapYears + partnerYearsUntilOasiRetirement);
            }
        }

        // Contribution years subtract the count returned by GetTertiaryCount(true) from both
        // spans. The result can reach zero or below; the divisions below map a zero divisor to one
        // through EnsurePositiveYears, and negative counts pass through unchanged.
        int desiredContributionYears = yearsUntilDesiredRetirement - firstCalculator.GetTertiaryCount(true);
        int oasiContributionYears = yearsUntilOasiRetirement - firstCalculator.GetTertiaryCount(true);
        int partnerDesiredContributionYears = 0;
        int partnerOasiContributionYears = 0;
        if (partnered)
        {
            partnerDesiredContributionYears = partnerYearsUntilDesiredRetirement - secondCalculator.GetTertiaryCount(true);
            partnerOasiContributionYears = partnerYearsUntilOasiRetirement - secondCalculator.GetTertiaryCount(true);
        }

        // Vorbezug
        decimal retirementYearShare = decimal.Zero;
        // This block runs only for early drawing; the early average then runs to the desired year.
        // retirementYearShare records the months of the retirement year before drawing: a desired
        // date in May gives (5 − 1) / 12 = 0.3333. Without early drawing the share stays zero.
        if (desiredRetirementDate < oasiRetirementDate)
        {
            educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + yearsUntilDesiredRetirement, firstCalculator, desiredRetirementDate, partnerDesiredRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
            oasiIncomes.EarlyRetirementRelevantIncome =
                insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
                + insured.RelevantIncomeDuringMarriage * insured.CoveredYears * appreciation
                + insured.RelevantIncomeUntilRetirement * desiredContributionYears
                + educationalCredits;
            oasiIncomes.EarlyRetirementRelevantIncome /= EnsurePositiveYears(insured.GapYears + insured.CoveredYears + desiredContributionYears);
            retirementYearShare = (decimal)(desiredRetirementDate.Month - 1) / 12m;
        }

        educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + yearsUntilOasiRetirement, firstCalculator, oasiRetirementDate, partnerOasiRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
        // The regular average adds RelevantIncomeAfterRetirement for retirementYearShare and
        // counts future income for the desired contribution years, but it divides by the OASI
        // contribution years. Example: 20 past years at 60000, 8 desired and 10 OASI years at
        // 60000, and a share of 0 give (1200000 + 480000) / 30 = 56000.
        oasiIncomes.RetirementRelevantIncome =
            insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
            + insured.RelevantIncomeDuringMarriage * insured.CoveredYears * appreciation
            + insured.RelevantIncomeUntilRetirement * desiredContributionYears
            + insured.RelevantIncomeAfterRetirement * retirementYearShare
            + educationalCredits;
        oasiIncomes.RetirementRelevantIncome /= EnsurePositiveYears(insured.GapYears + insured.CoveredYears + oasiContributionYears);

        if (partnered)
        {
            decimal partnerRetirementYearShare = decimal.Zero;
            // This is a lifted comparison on nullable dates; both have values here because
            // partnered is set. The partner's early average mirrors the insured's, with roles and
            // dates swapped in the credit lookup.
            if (partnerDesiredRetirementDate < partnerOasiRetirementDate)
            {
                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilDesiredRetirement, secondCalculator, partnerDesiredRetirementDate.Value, desiredRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, !retrievalOasiBonuses, false) + partnerAdditionalCreditItems) * educationalCreditValue;
                oasiIncomes.EarlyRetirementRelevantIncomeSecond =
                    partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                    + partner.RelevantIncomeDuringMarriage * partner.CoveredYears * partnerAppreciation
                    + partner.RelevantIncomeUntilRetirement * partnerDesiredContributionYears
                    + educationalCredits;
                oasiIncomes.EarlyRetirementRelevantIncomeSecond /= EnsurePositiveYears(partner.GapYears + partner.CoveredYears + partnerDesiredContributionYears);
                partnerRetirementYearShare = (decimal)(partnerDesiredRetirementDate.Value.Month - 1) / 12m;
            }

            educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, secondCalculator, partnerOasiRetirementDate.Value, oasiRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, !retrievalOasiBonuses, false) + partnerAdditionalCreditItems) * educationalCreditValue;
            oasiIncomes.RetirementRelevantIncomeSecond =
                partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                + partner.RelevantIncomeDuringMarriage * partner.CoveredYears * partnerAppreciation
                + partner.RelevantIncomeUntilRetirement * partnerDesiredContributionYears
                + partner.RelevantIncomeAfterRetirement * partnerRetirementYearShare
                + educationalCredits;
            oasiIncomes.RetirementRelevantIncomeSecond /= EnsurePositiveYears(partner.GapYears + partner.CoveredYears + partnerOasiContributionYears);

            // Couple retirement averages share future income. Both incomes are halved for the
            // years both still contribute, and the insured's extra years beyond the partner's
            // count in full. With 20 and 15 desired contribution years, that is 15 halved years of
            // each income plus 5 full insured years.
            if (partnershipType == PartnershipType.Marriage || partnershipType == PartnershipType.Registered)
            {
                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + yearsUntilOasiRetirement, firstCalculator, desiredRetirementDate, partnerDesiredRetirementDate, firstPillarParameter, secondPillarParameter, dateOfBirth, partnerDateOfBirth2, children, retrievalOasiBonuses, true) + additionalCreditItems) * educationalCreditValue;
                oasiIncomes.RetirementBothRelevantIncome =
                    insured.RelevantIncomeBeforeMarriage * insured.GapYears * appreciation
                    + insured.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                    + partner.RelevantIncomeDuringMarriage / 2m * insured.CoveredYears * appreciation
                    + insured.RelevantIncomeUntilRetirement / 2m * Math.Min(desiredContributionYears, partnerDesiredContributionYears)
                    + partner.RelevantIncomeUntilRetirement / 2m * Math.Min(desiredContributionYears, partnerDesiredContributionYears)
                    + insured.RelevantIncomeUntilRetirement * Math.Max(0, desiredContributionYears - partnerDesiredContributionYears)
                    + insured.RelevantIncomeAfterRetirement * retirementYearShare
                    + educationalCredits;
                oasiIncomes.RetirementBothRelevantIncome /= EnsurePositiveYears(insured.CoveredYears + insured.GapYears + oasiContributionYears);

                educationalCredits = (GetEducationalCredits(policyBeginDate, policyBeginDate.Year + partnerYearsUntilOasiRetirement, secondCalculator, partnerDesiredRetirementDate.Value, desiredRetirementDate, secondPillarParameter, firstPillarParameter, partnerDateOfBirth2, dateOfBirth, children, !retrievalOasiBonuses, false) + partnerAdditionalCreditItems) * educationalCreditValue;
                // The partner's mirror uses partner.CoveredYears for the split during-marriage
                // terms, whereas the insured's version above uses insured.CoveredYears.
                oasiIncomes.RetirementBothRelevantIncomeSecond =
                    partner.RelevantIncomeBeforeMarriage * partner.GapYears * partnerAppreciation
                    + insured.RelevantIncomeDuringMarriage / 2m * partner.CoveredYears * partnerAppreciation
                    + partner.RelevantIncomeDuringMarriage / 2m * partner.CoveredYears * partnerAppreciation
                    + insured.RelevantIncomeUntilRetirement / 2m * Math.Min(partnerDesiredContributionYears, desiredContributionYears)
                    + partner.RelevantIncomeUntilRetirement / 2m * Math.Min(partnerDesiredContributionYears, desiredContributionYears)
                    + partner.RelevantIncomeUntilRetirement * Math.Max(0, partnerDesiredContributionYears - desiredContributionYears)
                    + partner.RelevantIncomeAfterRetirement * partnerRetirementYearShare
                    + educationalCredits;
                oasiIncomes.RetirementBothRelevantIncomeSecond /= EnsurePositiveYears(partner.CoveredYears + partner.GapYears + partnerOasiContributionYears);
            }
        }

        return oasiIncomes;
    }

    /// <summary>
    /// Only zero is replaced. 0 becomes 1, so a divisor is never zero, while −2 stays −2 and flips
    /// the sign of the average it divides.
    /// </summary>
    private static int EnsurePositiveYears(int years)
    {
        if (years == 0)
            return 1;

        return years;
    }

    /// <summary>
    /// Builds the FirstPillar result from averages that CalculateOasiIncomes produced. The routines
    /// read any null field of oasiIncomes as zero.
    /// </summary>
    public static FirstPillar CalculateFirstPillar(
        OasiCalculationResult insured,
        OasiCalculationResult partner,
        OasiIncomes oasiIncomes,
        FirstPillarParameter firstPillarParameter,
        FirstPillarParameter secondPillarParameter,
        PartnershipType partnershipType,
        DateTime? partnerDateOfBirth,
        DateTime policyBeginDate,
        DateTime retirementDate,
        int daysUntilDisability,
        DateTime dateOfBirth,
        DateTime partnerDateOfBirth2,
        GenderType insuredGender,
        GenderType partnerGender,
        bool partnered,
        ICollection<Child> children,
        bool retrievalOasiBonuses)
    {
        // Both OASI dates are computed even without a partner, from partnerDateOfBirth2. The three
        // routines below take them as arguments instead of recomputing them.
        DateTime oasiRetirementDate = RetirementDateLogic.GetOasiRetirementDate(insuredGender, dateOfBirth, policyBeginDate.Year);
        DateTime partnerOasiRetirementDate = RetirementDateLogic.GetOasiRetirementDate(partnerGender, partnerDateOfBirth2, policyBeginDate.Year);

        // Only the desired age and month are set here; the three routines fill every other field.
        FirstPillar firstPillar = new FirstPillar
        {
            DesiredAgeOfRetirement = firstPillarParameter.DesiredAgeOfRetirement,
            DesiredMonthOfRetirement = firstPillarParameter.DesiredMonthOfRetirement,
        };

        CalculateRetirementPensions(insured, partner, oasiIncomes, firstPillarParameter, secondPillarParameter, firstPillar, partnershipType, policyBeginDate, dateOfBirth, partnerDateOfBirth2, insuredGender, partnerGender, partnered, oasiRetirementDate, partnerOasiRetirementDate);
        CalculateDisabilityPensions(insured, partner, oasiIncomes, firstPillar, partnershipType, policyBeginDate, retirementDate, dateOfBirth, partnerDateOfBirth2, daysUntilDisability, oasiRetirementDate, partnerOasiRetirementDate, partnered);
        // Order matters here. CalculateDeathPensions runs last and always sets RiskRelevantIncome
        // to the death risk income. That replaces the disability value CalculateDisabilityPensions
        // writes when an immediate disability pension applies.
        CalculateDeathPensions(insured, partner, firstPillar, oasiIncomes, partnershipType, children, policyBeginDate, dateOfBirth, partnerDateOfBirth2, partnerOasiRetirementDate, partnerGender, partnered, retrievalOasiBonuses);

        return firstPillar;
    }

    /// <summary>
    /// Frauen der Übergangsgeneration (Jahrgänge 1961-1969).
    /// </summary>
    internal static bool IsTransitionalCohort(DateTime baseDate, GenderType insuredGender, DateTime dateOfBirth)
    {
        // Besides gender and birth years, the base year must be 2022 or later, so earlier
        // calculation years never take the transitional paths in GetPensionShortageRate or
        // GetBasicPensionAddition.
        return baseDate.Year >= 2022
            && insuredGender == GenderType.Female
            && dateOfBirth.Year >= 1961
            && dateOfBirth.Year <= 1969;
    }

    /// <summary>
    /// Returns the transitional basic addition. The result is zero outside the cohort or when the
    /// desired date precedes the OASI date, which is the opposite condition to the graded shortage
    /// rates.
    /// </summary>
    private static decimal GetBasicPensionAddition(DateTime baseDate, int? requestedRetirementAge, int? requestedRetirementMonth, GenderType insuredGender, DateTime dateOfBirth, decimal? relevantIncomeForRetirementPension)
    {
        DateTime oasiRetirementDate = RetirementDateLogic.GetOasiRetirementDate(insuredGender, dateOfBirth, baseDate.Year);
        DateTime desiredOasiRetirementDate = RetirementDateLogic.GetDesiredOasiRetirementDate(insuredGender, dateOfBirth, baseDate.Year, requestedRetirementAge, requestedRetirementMonth);

        if (IsTransitionalCohort(baseDate, insuredGender, dateOfBirth) && desiredOasiRetirementDate >= oasiRetirementDate)
        {
            decimal minimalPension = ProvidenceDataProvider.Instance.GetOasiMinimalPension(baseDate.Year);
            BasicAdditionHeightType basicAdditionHeightType = BasicAdditionHeightType.Unknown;
            // A missing income leaves the Unknown band; otherwise the same four-times and
            // five-times thresholds as the shortage rates apply.
            if (relevantIncomeForRetirementPension.HasValue)
            {
                if (relevantIncomeForRetirementPension.Value <= minimalPension * 4)
                    basicAdditionHeightType = BasicAdditionHeightType.LowIncomeAddition;
                else if (relevantIncomeForRetirementPension.Value <= minimalPension * 5)
                    basicAdditionHeightType = BasicAdditionHeightType.MiddleIncomeAddition;
                else
                    basicAdditionHeightType = BasicAdditionHeightType.HighIncomeAddition;
            }

            // Both provider results are read with .Value, so a missing addition or birth-year
            // factor throws InvalidOperationException. Example: an addition of 1200 with a factor
            // of 0.5 returns 600.
            decimal basicAddition = ProvidenceDataProvider.Instance.GetOasi21PensionBasicAddition(basicAdditionHeightType).Value;
            decimal factor = ProvidenceDataProvider.Instance.GetOasi21FactorOfTheBasicPensionAddition(dateOfBirth.Year).Value;
            return basicAddition * factor;
        }

        return decimal.Zero;
    }

    /// <summary>
    /// Counts credit units for one person up to a cut-off year. Callers add AdditionalCreditItems
    /// and multiply by the credit value, so the chosen year decides how many child years and
    /// contributions are included.
    /// </summary>
    private static decimal GetEducationalCredits(
        DateTime calculationDate,
        int year,
        OasiBenefitCalculator calculator,
        DateTime retirementDate,
        DateTime? partnerRetirementDate,
        FirstPillarParameter pillarParameter,
        FirstPillarParameter partnerPillarParameter,
        DateTime dateOfBirth,
        DateTime partnerDateOfBirth,
        ICollection<Child> children,
        bool retrievalOasiBonuses,
        bool isInsured,
        bool? forDeath = null)
    {
        decimal credits = decimal.Zero;
        // Without parameters there are no credits at all. Without children there are no child
        // credits, but individual-account contributions are still added below.
        if (pillarParameter == null)
            return credits;

        // Without children an empty map is used, so only individual-account contributions can
        // yield credits. ChildAgeFactorCalculator receives a list copy of the children and returns
        // factors keyed by age.
        Dictionary<int, decimal> factorsByAge = children == null || !children.Any()
            ? new Dictionary<int, decimal>()
            : ChildAgeFactorCalculator.ComputeChildFactorsByAge(children.ToList(), pillarParameter, partnerPillarParameter, retirementDate, partnerRetirementDate, dateOfBirth, partnerDateOfBirth, calculationDate, retrievalOasiBonuses, isInsured, forDeath);
        int age = AgeLogic.GetAgeInYear(year, dateOfBirth.Year);
        // Factors are summed for every age key up to the person's age in the given year. With
        // factors {30: 1, 31: 1, 35: 0.5} and age 32, the result is 2.
        List<KeyValuePair<int, decimal>> relevantFactors = factorsByAge.Where(f => f.Key <= age).ToList();
        if (relevantFactors.Any())
            credits = relevantFactors.Sum(f => f.Value);

        // Individual-account mode adds the calculator's contributions summed up to the same year.
        // calculator is used only in this mode.
        if (pillarParameter.OasiCalculation == ProvisionOasiCalculationMethodType.IndividualAccount)
            credits += calculator.SumContributions(year);

        return credits;
    }

    /// <summary>
    /// Fills the disability fields of firstPillar. First comes an immediate disability pension
    /// while disability starts before the relevant reference date, then disability-to-retirement
    /// values whose shape depends on partnership and on which OASI date comes first. Each couple
    /// branch returns or ends the method, so only one of them applies.
    /// </summary>
    private static void CalculateDisabilityPensions(
        OasiCalculationResult insured,
        OasiCalculationResult partner,
        OasiIncomes oasiIncomes,
        FirstPillar firstPillar,
        PartnershipType partnershipType,
        DateTime calculationDate,
        DateTime retirementDate,
        DateTime dateOfBirth,
        DateTime partnerDateOfBirth,
        int daysUntilDisability,
        DateTime oasiRetirementDate,
        DateTime partnerOasiRetirementDate,
        bool partnered)
    {
        // UnitsJuggler splits the waiting period in days into months and days, which are added to
        // calculationDate. The resulting disabilityDate is compared against the OASI dates in the
        // branches below.
        var waitingPeriod = UnitsJuggler.FromDayToMonthsAndDays(daysUntilDisability);
        DateTime disabilityDate = calculationDate.AddMonths(waitingPeriod.Item1).AddDays(waitingPeriod.Item2);

        // Missing averages read as zero. A zero income still maps to the minimal determinant
        // income in CalculatePension, so it yields a floor pension rather than nothing.
        decimal riskRelevantIncome = oasiIncomes.RiskRelevantIncomeDisability.GetValueOrDefault();
        decimal disabilityIncome = oasiIncomes.DisabilityRetirementRelevantIncome.GetValueOrDefault();
        decimal disabilityBothIncome = oasiIncomes.DisabilityRetirementBothRelevantIncome.GetValueOrDefault();
        decimal partnerDisabilityIncome = oasiIncomes.DisabilityRetirementRelevantIncomeSecond.GetValueOrDefault();
        decimal partnerDisabilityBothIncome = oasiIncomes.DisabilityRetirementBothRelevantIncomeSecond.GetValueOrDefault();
        decimal disabilityPension = decimal.Zero;
        decimal childrenPensionRate = ProvidenceDataProvider.Instance.GetOasiChildrenPensionRate(calculationDate.Year);
        bool couple = partnershipType == PartnershipType.Marriage || partnershipType == PartnershipType.Registered;

        // The immediate pension exists only while the reference date is on or after
        // disabilityDate; for couples that is the earlier OASI date, otherwise retirementDate. It
        // is computed at calculationDate with the Second missing-year counts and no gender, so no
        // early-drawing years are deducted. The children's pension uses the unrounded amount.
        if ((couple ? DateTimeHelper.Min(oasiRetirementDate, partnerOasiRetirementDate) : retirementDate) >= disabilityDate)
        {
            decimal pension = CalculatePension(calculationDate, riskRelevantIncome, calculationDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear);
            disabilityPension = Math.Round(pension, 0);
            firstPillar.DisabilityPension = disabilityPension;
            firstPillar.DisabilityChildrenPension = Math.Round(pension * childrenPensionRate, 0);
            firstPillar.RiskRelevantIncome = riskRelevantIncome;
        }

        // For singles and concubinage, a disability starting after OASI gets no disability floor.
        // The retirement values are each the larger of that floor and the pension at the OASI
        // date; the main pension includes the 13/12 uplift, the children's pension does not.
        if (partnershipType == PartnershipType.Single || partnershipType == PartnershipType.Concubinage)
        {
            if (oasiRetirementDate < disabilityDate)
                disabilityPension = decimal.Zero;

            firstPillar.DisabilityRetirementPension = Math.Round(Math.Max(disabilityPension, GetPensionWithThirteenth(calculationDate, disabilityIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)), 0);
            firstPillar.DisabilityRetirementChildrenPension = Math.Round(Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * childrenPensionRate, 0);
            firstPillar.DisabilityRetirementRelevantIncome = disabilityIncome;
            firstPillar.DisabilityRetirementRelevantIncomeSpouse = null;
        }

        // Concubinage also passes through the block above, then adds the partner's own unsplit
        // values and returns. This resets DisabilityRetirementRelevantIncome to null after it was
        // set above, leaving only the spouse income.
        if (partnershipType == PartnershipType.Concubinage)
        {
            firstPillar.DisabilityRetirementPensionSpouse = Math.Round(GetPensionWithThirteenth(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear), 0);
            firstPillar.DisabilityRetirementChildrenPensionSpouse = Math.Round(CalculatePension(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * childrenPensionRate, 0);
            firstPillar.DisabilityRetirementRelevantIncome = null;
            firstPillar.DisabilityRetirementRelevantIncomeSpouse = partnerDisabilityIncome;
            return;
        }

        // Both values feed the couple ceiling, recalculated inline in each couple branch with the
        // formula of GetCouplePensionCeilingFactor but using the Second missing-year counts and no
        // gender.
        decimal minimalPension = ProvidenceDataProvider.Instance.GetOasiMinimalPension(calculationDate.Year);
        decimal couplePensionMultiplier = ProvidenceDataProvider.Instance.GetOasiCouplePensionCeilingMultiplier(calculationDate.Year);

        // With equal OASI dates, one ceiling factor from the plain averages scales all four Both
        // values. Ceiling example: scales 44 and 40 give ⌈(88 + 40) / 3⌉ = 43. With a minimal
        // pension of 12000 and a multiplier of 1.5, round(1000 × 2 × 1.5 × 43/44) × 12 = 2932 × 12
        // = 35184.
        if (couple && oasiRetirementDate == partnerOasiRetirementDate)
        {
            decimal combinedPension = Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear))
                + CalculatePension(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear);
            decimal scale = CalculatePension(calculationDate, disabilityIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear, OasiPensionValueType.Scale);
            decimal partnerScale = CalculatePension(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear, OasiPensionValueType.Scale);
            decimal ceiling = Math.Round(minimalPension / 12m * 2m * couplePensionMultiplier * (Math.Ceiling((Math.Max(scale, partnerScale) * 2m + Math.Min(scale, partnerScale)) / 3.0m) / 44.0m), 0) * 12m;
            decimal ceilingFactor = combinedPension > ceiling ? ceiling / combinedPension : decimal.One;

            // Math.Round without a digit count rounds to a whole number with the default to-even
            // midpoint rule, the same as Math.Round(x, 0) elsewhere.
            firstPillar.DisabilityRetirementBothPension = Math.Round(Math.Max(disabilityPension, GetPensionWithThirteenth(calculationDate, disabilityIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * ceilingFactor);
            firstPillar.DisabilityRetirementBothPensionSpouse = Math.Round(GetPensionWithThirteenth(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * ceilingFactor);
            firstPillar.DisabilityRetirementBothChildrenPension = Math.Round(Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityIncome, partnerOasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * childrenPensionRate * ceilingFactor);
            firstPillar.DisabilityRetirementBothChildrenPensionSpouse = Math.Round(CalculatePension(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * childrenPensionRate * ceilingFactor);
            firstPillar.DisabilityRetirementRelevantIncome = disabilityIncome;
            firstPillar.DisabilityRetirementRelevantIncomeSpouse = partnerDisabilityIncome;
            return;
        }

        // The insured reaches OASI first. The plain fields come from the unsplit average without a
        // ceiling, and the Both fields come from the split averages, each side at its own OASI
        // date, scaled by a shared factor.
        if (couple && oasiRetirementDate < partnerOasiRetirementDate)
        {
            firstPillar.DisabilityRetirementPension = Math.Max(disabilityPension, Math.Round(GetPensionWithThirteenth(calculationDate, disabilityIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear), 0));
            firstPillar.DisabilityRetirementChildrenPension = Math.Round(Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * childrenPensionRate, 0);
            firstPillar.DisabilityRetirementRelevantIncome = disabilityIncome;
            firstPillar.DisabilityRetirementRelevantIncomeSpouse = null;

            decimal combinedPension = Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityBothIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear))
                + CalculatePension(calculationDate, partnerDisabilityBothIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear);
            decimal scale = CalculatePension(calculationDate, disabilityBothIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear, OasiPensionValueType.Scale);
            decimal partnerScale = CalculatePension(calculationDate, partnerDisabilityBothIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear, OasiPensionValueType.Scale);
            decimal relevantScale = Math.Ceiling((Math.Max(scale, partnerScale) * 2m + Math.Min(scale, partnerScale)) / 3.0m);
            decimal ceiling = Math.Round(minimalPension / 12m * 2m * couplePensionMultiplier * (relevantScale / 44.0m), 0) * 12m;
            decimal ceilingFactor = combinedPension > ceiling ? ceiling / combinedPension : decimal.One;

            firstPillar.DisabilityRetirementBothPension = Math.Round(Math.Max(disabilityPension, GetPensionWithThirteenth(calculationDate, disabilityBothIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * ceilingFactor);
            firstPillar.DisabilityRetirementBothPensionSpouse = Math.Round(GetPensionWithThirteenth(calculationDate, partnerDisabilityBothIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * ceilingFactor);
            firstPillar.DisabilityRetirementBothChildrenPension = Math.Round(Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityBothIncome, partnerOasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * childrenPensionRate * ceilingFactor);
            firstPillar.DisabilityRetirementBothChildrenPensionSpouse = Math.Round(CalculatePension(calculationDate, partnerDisabilityBothIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * childrenPensionRate * ceilingFactor);
            firstPillar.DisabilityRetirementBothRelevantIncome = disabilityBothIncome;
            firstPillar.DisabilityRetirementBothRelevantIncomeSpouse = partnerDisabilityBothIncome;
            return;
        }

        // The partner reaches OASI first. The first ceiling uses the plain averages with both
        // pensions at the partner's OASI date; the second, below, uses the split averages at the
        // insured's date.
        if (couple && partnerOasiRetirementDate < oasiRetirementDate)
        {
            decimal combinedPension = Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityIncome, partnerOasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear))
                + CalculatePension(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear);
            decimal scale = CalculatePension(calculationDate, disabilityIncome, partnerOasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear, OasiPensionValueType.Scale);
            decimal partnerScale = CalculatePension(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear, OasiPensionValueType.Scale);
            decimal relevantScale = Math.Ceiling((Math.Max(scale, partnerScale) * 2m + Math.Min(scale, partnerScale)) / 3.0m);
            decimal ceiling = Math.Round(minimalPension / 12m * 2m * couplePensionMultiplier * (relevantScale / 44.0m), 0) * 12m;
            decimal ceilingFactor = combinedPension > ceiling ? ceiling / combinedPension : decimal.One;

            // The insured's plain pension is set only when the insured's OASI date lies after both
            // the partner's OASI date and disabilityDate; otherwise the field keeps any value set
            // earlier in this method.
            if (oasiRetirementDate > DateTimeHelper.Max(partnerOasiRetirementDate, disabilityDate))
            {
                firstPillar.DisabilityRetirementPension = Math.Round(Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityIncome, partnerOasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * ceilingFactor);
            }

            firstPillar.DisabilityRetirementPensionSpouse = Math.Round(GetPensionWithThirteenth(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * ceilingFactor);

            // When the partner already has reached OASI at disability, the income fields switch to
            // the partner. The children's spouse value set here is replaced two lines below by the
            // ceiling-scaled value, which is written in every case.
            if (partnerOasiRetirementDate < disabilityDate)
            {
                firstPillar.DisabilityRetirementChildrenPensionSpouse = Math.Round(CalculatePension(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * childrenPensionRate, 0);
                firstPillar.DisabilityRetirementRelevantIncome = null;
                firstPillar.DisabilityRetirementRelevantIncomeSpouse = partnerDisabilityIncome;
            }

            firstPillar.DisabilityRetirementChildrenPension = Math.Round(Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityIncome, partnerOasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * childrenPensionRate * ceilingFactor);
            firstPillar.DisabilityRetirementChildrenPensionSpouse = Math.Round(CalculatePension(calculationDate, partnerDisabilityIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * childrenPensionRate * ceilingFactor);

            // The second ceiling takes the split averages. Here the partner's scale is evaluated
            // with the insured's OASI date.
            combinedPension = Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityBothIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear))
                + CalculatePension(calculationDate, partnerDisabilityBothIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear);
            scale = CalculatePension(calculationDate, disabilityBothIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear, OasiPensionValueType.Scale);
            partnerScale = CalculatePension(calculationDate, partnerDisabilityBothIncome, oasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear, OasiPensionValueType.Scale);
            relevantScale = Math.Ceiling((Math.Max(scale, partnerScale) * 2m + Math.Min(scale, partnerScale)) / 3.0m);
            ceiling = Math.Round(minimalPension / 12m * 2m * couplePensionMultiplier * (relevantScale / 44.0m), 0) * 12m;
            ceilingFactor = combinedPension > ceiling ? ceiling / combinedPension : decimal.One;

            firstPillar.DisabilityRetirementBothPension = Math.Round(Math.Max(disabilityPension, GetPensionWithThirteenth(calculationDate, disabilityBothIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * ceilingFactor);
            firstPillar.DisabilityRetirementBothPensionSpouse = Math.Round(GetPensionWithThirteenth(calculationDate, partnerDisabilityBothIncome, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * ceilingFactor);
            firstPillar.DisabilityRetirementBothChildrenPension = Math.Round(Math.Max(disabilityPension, CalculatePension(calculationDate, disabilityBothIncome, oasiRetirementDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear)) * childrenPensionRate * ceilingFactor);
            firstPillar.DisabilityRetirementBothChildrenPensionSpouse = Math.Round(CalculatePension(calculationDate, partnerDisabilityBothIncome, oasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * childrenPensionRate * ceilingFactor);
            firstPillar.DisabilityRetirementBothRelevantIncome = disabilityBothIncome;
            firstPillar.DisabilityRetirementBothRelevantIncomeSpouse = partnerDisabilityBothIncome;
        }
    }

    /// <summary>
    /// Rente inkl. 13. Altersrente für Rentenbeginne ab 2026.
    /// </summary>
    private static decimal GetPensionWithThirteenth(DateTime calculationDate, decimal relevantIncome, DateTime pensionStartDate, DateTime dateOfBirth, int missingYearsBefore1979, int missingYearsSince1979, int startYear)
    {
        // Calculation years up to 2023 get the plain pension. Later years multiply it by 13/12
        // when the pension starts on or after thirteenthPensionDate, turning 24000 into 26000;
        // earlier starts stay unchanged.
        decimal pension = CalculatePension(calculationDate, relevantIncome, pensionStartDate, dateOfBirth, missingYearsBefore1979, missingYearsSince1979, startYear);
        if (calculationDate.Year <= 2023)
            return pension;

        DateTime thirteenthPensionDate = new DateTime(2026, 1, 1);
        pension = pensionStartDate >= thirteenthPensionDate ? pension / 12m * 13m : pension;
        return pension;
    }

    /// <summary>
    /// Returns the factor that brings two pensions down to the couple ceiling, or one when their
    /// sum is within it. Unlike the inline copies in CalculateDisabilityPensions, the scales here
    /// use the plain missing-year counts and the genders, so early-drawing years lower them after
    /// 2023.
    /// </summary>
    private static decimal GetCouplePensionCeilingFactor(
        GenderType insuredGender,
        GenderType partnerGender,
        DateTime calculationDate,
        decimal? relevantIncome,
        decimal? partnerRelevantIncome,
        DateTime pensionStartDate,
        DateTime? partnerPensionStartDate,
        DateTime dateOfBirth,
        DateTime partnerDateOfBirth,
        OasiCalculationResult insured,
        OasiCalculationResult partner,
        decimal pension,
        decimal partnerPension,
        decimal couplePensionCeilingMultiplier)
    {
        decimal combinedPension = pension + partnerPension;
        decimal scale = CalculatePension(calculationDate, relevantIncome.GetValueOrDefault(), pensionStartDate, dateOfBirth, insured.MissingBefore1979, insured.MissingSince1979, insured.StartYear, OasiPensionValueType.Scale, insuredGender);
        decimal partnerScale = CalculatePension(calculationDate, partnerRelevantIncome.GetValueOrDefault(), partnerPensionStartDate, partnerDateOfBirth, partner.MissingBefore1979, partner.MissingSince1979, partner.StartYear, OasiPensionValueType.Scale, partnerGender);
        // The higher scale is weighted twice and the mean is rounded up to a whole scale: 40 and
        // 38 give ⌈118 / 3⌉ = ⌈39.33⌉ = 40.
        decimal relevantScale = Math.Ceiling((Math.Max(scale, partnerScale) * 2m + Math.Min(scale, partnerScale)) / 3.0m);
        decimal ceiling = Math.Round(ProvidenceDataProvider.Instance.GetOasiMinimalPension(calculationDate.Year) / 12m * 2m * couplePensionCeilingMultiplier * (relevantScale / 44.0m), 0) * 12m;

        // Both pensions are scaled by the same factor, so when the ceiling binds their sum becomes
        // the ceiling. A combined 40000 against 35184 gives 0.8796 for each.
        if (combinedPension > ceiling)
            return ceiling / combinedPension;

        return decimal.One;
    }

    /// <summary>
    /// Splits time into segments at each person's desired and OASI dates, the reform date and the
    /// thirteenth-payment date. For each segment it prices each retired person's pension from the
    /// matching average, then applies the couple ceiling, the reduction or deferral increase, the
    /// transitional rate, the 13/12 uplift and the basic addition, in that order.
    /// </summary>
    private static void CalculateRetirementPensions(
        OasiCalculationResult insured,
        OasiCalculationResult partner,
        OasiIncomes oasiIncomes,
        FirstPillarParameter firstPillarParameter,
        FirstPillarParameter secondPillarParameter,
        FirstPillar firstPillar,
        PartnershipType partnershipType,
        DateTime calculationDate,
        DateTime dateOfBirth,
        DateTime partnerDateOfBirth,
        GenderType insuredGender,
        GenderType partnerGender,
        bool partnered,
        DateTime oasiRetirementDate,
        DateTime partnerOasiRetirementDate)
    {
        // Every date collected here becomes a segment start. The loop emits at most one pension
        // entry per segment and person, each ending the day before the next start.
        List<DateTime> pensionDates = new List<DateTime>();
        // Calculation years up to 2023 switch the couple test, the ceiling condition and the
        // reduction handling to the older variants inside the loop.
        bool legacyRules = calculationDate.Year <= 2023;
        DateTime desiredRetirementDate = RetirementDateLogic.GetDesiredOasiRetirementDate(insuredGender, dateOfBirth, calculationDate.Year, firstPillarParameter.DesiredAgeOfRetirement, firstPillarParameter.DesiredMonthOfRetirement);
        DateTime? partnerDesiredRetirementDate = partnered
            ? RetirementDateLogic.GetDesiredOasiRetirementDate(partnerGender, partnerDateOfBirth, calculationDate.Year, secondPillarParameter.DesiredAgeOfRetirement, secondPillarParameter.DesiredMonthOfRetirement)
            : (DateTime?)null;

        pensionDates.Add(desiredRetirementDate);
        pensionDates.Add(oasiRetirementDate);
        DateTime reformDate = new DateTime(2025, 1, 1);

        // This flag checks only the dates, gender and birth years, not the base-year condition of
        // IsTransitionalCohort. When it is set, the reform date becomes an extra boundary, so the
        // segment before it can take the standard rate.
        bool transitionalEarlyRetirement = desiredRetirementDate < oasiRetirementDate
            && pensionDates.Any(d => d < reformDate)
            && insuredGender == GenderType.Female
            && dateOfBirth.Year >= 1961
            && dateOfBirth.Year <= 1969;
        if (transitionalEarlyRetirement)
            pensionDates.Add(reformDate);

        bool partnerTransitionalEarlyRetirement = false;
        if (partnered)
        {
            List<DateTime> partnerDates = new List<DateTime> { partnerDesiredRetirementDate.Value, partnerOasiRetirementDate };
            pensionDates.AddRange(partnerDates);
            partnerTransitionalEarlyRetirement = partnerDesiredRetirementDate.Value < partnerOasiRetirementDate
                && partnerDates.Any(d => d < reformDate)
                && partnerGender == GenderType.Female
                && partnerDateOfBirth.Year >= 1961
                && partnerDateOfBirth.Year <= 1969;
            if (partnerTransitionalEarlyRetirement)
                pensionDates.Add(reformDate);
        }

        // The thirteenth-payment date becomes a boundary only outside legacy rules and only if a
        // desired date lies before it.
        DateTime? thirteenthPensionDate = null;
        if (!legacyRules)
        {
            thirteenthPensionDate = new DateTime(2026, 1, 1);
            if (desiredRetirementDate < thirteenthPensionDate)
                pensionDates.Add(thirteenthPensionDate.Value);
            else if (partnered && partnerDesiredRetirementDate < thirteenthPensionDate)
                pensionDates.Add(thirteenthPensionDate.Value);
        }

        // Distinct keeps IndexOf in the loop pointing at the right successor. Example: desired
        // 2030-03-01 and OASI 2031-03-01 give [2030-03-01 … 2031-02-28] and [2031-03-01 … open].
        pensionDates = pensionDates.Distinct().OrderBy(d => d).ToList();

        // Rates are fixed once, before the loop. The band input prefers the early-retirement
        // average when it exists, and the partner rates are zero when secondPillarParameter is
        // null.
        decimal shortageRate = GetPensionShortageRate(calculationDate, firstPillarParameter.DesiredAgeOfRetirement, firstPillarParameter.DesiredMonthOfRetirement, insuredGender, dateOfBirth, oasiIncomes.EarlyRetirementRelevantIncome ?? oasiIncomes.RetirementRelevantIncome, false);
        decimal partnerShortageRate = secondPillarParameter != null
            ? GetPensionShortageRate(calculationDate, secondPillarParameter.DesiredAgeOfRetirement, secondPillarParameter.DesiredMonthOfRetirement, partnerGender, partnerDateOfBirth, oasiIncomes.EarlyRetirementRelevantIncomeSecond ?? oasiIncomes.RetirementRelevantIncomeSecond, false)
            : decimal.Zero;
        decimal standardShortageRate = GetPensionShortageRate(calculationDate, firstPillarParameter.DesiredAgeOfRetirement, firstPillarParameter.DesiredMonthOfRetirement, insuredGender, dateOfBirth, oasiIncomes.EarlyRetirementRelevantIncome ?? oasiIncomes.RetirementRelevantIncome, true);
        decimal partnerStandardShortageRate = secondPillarParameter != null
            ? GetPensionShortageRate(calculationDate, secondPillarParameter.DesiredAgeOfRetirement, secondPillarParameter.DesiredMonthOfRetirement, partnerGender, partnerDateOfBirth, oasiIncomes.EarlyRetirementRelevantIncomeSecond ?? oasiIncomes.RetirementRelevantIncomeSecond, true)
            : decimal.Zero;

        List<RetirementPension> retirementPensions = new List<RetirementPension>();
        List<RetirementChildPension> retirementChildrenPensions = new List<RetirementChildPension>();
        // These four values act as latches across iterations: once set, a reduction or basic
        // addition carries unchanged into every later segment. Legacy rules instead recompute the
        // reductions in each segment.
        decimal? reduction = null;
        decimal? partnerReduction = null;
        decimal? basicAddition = null;
        decimal? partnerBasicAddition = null;
        decimal childrenPensionRate = ProvidenceDataProvider.Instance.GetOasiChildrenPensionRate(calculationDate.Year);

        foreach (DateTime startDate in pensionDates)
        {
            // IndexOf finds the current date because the list has no duplicates. The last segment
            // has no successor, so its EndDate stays null.
            int nextIndex = pensionDates.IndexOf(startDate) + 1;
            DateTime? endDate = null;
            if (nextIndex < pensionDates.Count)
                endDate = pensionDates[nextIndex].AddDays(-1);

            bool insuredRetired = startDate >= desiredRetirementDate;
            bool partnerRetired = partnerDesiredRetirementDate.HasValue && startDate >= partnerDesiredRetirementDate.Value;
            // A segment is early when it starts on or after the desired date but before the OASI
            // date. Its pension is then priced from the desired start; otherwise it is priced from
            // the OASI date, deferred drawing included.
            bool insuredEarly = startDate < oasiRetirementDate && startDate >= desiredRetirementDate;
            bool partnerEarly = startDate < partnerOasiRetirementDate && partnerDesiredRetirementDate.HasValue && startDate >= partnerDesiredRetirementDate.Value;
            DateTime pensionStartDate = insuredEarly ? desiredRetirementDate : oasiRetirementDate;
            DateTime partnerPensionStartDate = partnerEarly ? partnerDesiredRetirementDate.Value : partnerOasiRetirementDate;

            // Couple pensions start once both OASI dates are reached, or under legacy rules once
            // both desired dates are reached. Concubinage never counts as a couple, and the
            // partner's date Value is read only after the partnered test short-circuits.
            bool couplePension = partnered && partnershipType != PartnershipType.Concubinage && startDate >= DateTimeHelper.Max(oasiRetirementDate, partnerOasiRetirementDate);
            if (legacyRules)
                couplePension = partnered && partnershipType != PartnershipType.Concubinage && startDate >= desiredRetirementDate && startDate >= partnerDesiredRetirementDate.Value;

            // Each segment takes the couple split average, else the early average in early
            // segments, else the regular average. Before 2024 the early average is used in every
            // non-couple segment whenever it exists.
            decimal relevantIncome = (couplePension ? oasiIncomes.RetirementBothRelevantIncome : insuredEarly ? oasiIncomes.EarlyRetirementRelevantIncome : oasiIncomes.RetirementRelevantIncome).GetValueOrDefault();
            decimal partnerRelevantIncome = (couplePension ? oasiIncomes.RetirementBothRelevantIncomeSecond : partnerEarly ? oasiIncomes.EarlyRetirementRelevantIncomeSecond : oasiIncomes.RetirementRelevantIncomeSecond).GetValueOrDefault();
            if (calculationDate.Year < 2024)
            {
                relevantIncome = (couplePension ? oasiIncomes.RetirementBothRelevantIncome : oasiIncomes.EarlyRetirementRelevantIncome ?? oasiIncomes.RetirementRelevantIncome).GetValueOrDefault();
                partnerRelevantIncome = (couplePension ? oasiIncomes.RetirementBothRelevantIncomeSecond : oasiIncomes.EarlyRetirementRelevantIncomeSecond ?? oasiIncomes.RetirementRelevantIncomeSecond).GetValueOrDefault();
            }

            // The day before the start date is passed as the pension start. With the gender given,
            // CalculatePension deducts early-drawing years for calculation years after 2023.
            decimal basePension = CalculatePension(calculationDate, relevantIncome, pensionStartDate.AddDays(-1), dateOfBirth, insured.MissingBefore1979, insured.MissingSince1979, insured.StartYear, OasiPensionValueType.Pension, insuredGender);
            decimal partnerBasePension = !partnered
                ? decimal.Zero
                : CalculatePension(calculationDate, partnerRelevantIncome, partnerPensionStartDate.AddDays(-1), partnerDateOfBirth, partner.MissingBefore1979, partner.MissingSince1979, partner.StartYear, OasiPensionValueType.Pension, partnerGender);
            decimal pension = basePension;
            decimal partnerPension = partnerBasePension;

            // Kinderrenten
            bool regularCouplePension = couplePension && !insuredEarly && !partnerEarly;
            // Children's pensions use the split average only in regular couple segments and never
            // use the early averages. They are rounded before any ceiling scaling.
            decimal childRelevantIncome = (regularCouplePension ? oasiIncomes.RetirementBothRelevantIncome : oasiIncomes.RetirementRelevantIncome).GetValueOrDefault();
            decimal partnerChildRelevantIncome = (regularCouplePension ? oasiIncomes.RetirementBothRelevantIncomeSecond : oasiIncomes.RetirementRelevantIncomeSecond).GetValueOrDefault();
            decimal childBasePension = CalculatePension(calculationDate, childRelevantIncome, pensionStartDate.AddDays(-1), dateOfBirth, insured.MissingBefore1979, insured.MissingSince1979, insured.StartYear, OasiPensionValueType.Pension, insuredGender);
            decimal partnerChildBasePension = !partnered
                ? decimal.Zero
                : CalculatePension(calculationDate, partnerChildRelevantIncome, partnerPensionStartDate.AddDays(-1), partnerDateOfBirth, partner.MissingBefore1979, partner.MissingSince1979, partner.StartYear, OasiPensionValueType.Pension, partnerGender);
            decimal childPension = Math.Round(childBasePension * childrenPensionRate, 0);
            decimal partnerChildPension = Math.Round(partnerChildBasePension * childrenPensionRate, 0);

            // Plafonierung der Ehepaarrente
            bool applyCoupleCeiling = partnered && partnershipType != PartnershipType.Concubinage && insuredRetired && partnerRetired;
            // Outside legacy rules the ceiling applies once both persons have reached their
            // desired dates, which can be before both OASI dates. Legacy rules tie it to the
            // couple-pension condition.
            if (legacyRules)
                applyCoupleCeiling = couplePension;

            if (applyCoupleCeiling)
            {
                decimal couplePensionMultiplier = ProvidenceDataProvider.Instance.GetOasiCouplePensionCeilingMultiplier(calculationDate.Year);
                // The factor is taken from the pensions before reductions and additions, so those
                // apply on top of the capped amounts. Children's pensions are scaled only when
                // neither person is in an early segment.
                decimal ceilingFactor = GetCouplePensionCeilingFactor(insuredGender, partnerGender, calculationDate, relevantIncome, partnerRelevantIncome, pensionStartDate.AddDays(-1), partnerPensionStartDate.AddDays(-1), dateOfBirth, partnerDateOfBirth, insured, partner, pension, partnerPension, couplePensionMultiplier);
                pension *= ceilingFactor;
                partnerPension *= ceilingFactor;
                if (!insuredEarly && !partnerEarly)
                {
                    childPension *= ceilingFactor;
                    partnerChildPension *= ceilingFactor;
                }
            }

            // Kürzung bzw. Zuschlag bei Vorbezug oder Aufschub
            if ((!reduction.HasValue && startDate == desiredRetirementDate) || legacyRules)
                reduction = pension * shortageRate * decimal.MinusOne;

            // Each reduction is computed in the segment that starts exactly on that person's
            // desired date and is reused afterwards. For example, 24000 at a rate of 0.068 gives
            // −1632 in every later segment, even if a later segment's pension differs. Legacy
            // rules recompute it in each segment.
            if ((!partnerReduction.HasValue && partnerDesiredRetirementDate.HasValue && startDate == partnerDesiredRetirementDate.Value) || legacyRules)
                partnerReduction = partnerPension * partnerShortageRate * decimal.MinusOne;

            decimal? transitionalReduction = null;
            decimal? partnerTransitionalReduction = null;
            // Before the reform date, a transitional early case uses the standard-rate reduction
            // instead of the latched one. The insured's version starts from the possibly capped
            // pension, the partner's from the uncapped base pension.
            if (startDate < reformDate && transitionalEarlyRetirement)
                transitionalReduction = pension * standardShortageRate * decimal.MinusOne;

            if (startDate < reformDate && partnerTransitionalEarlyRetirement)
                partnerTransitionalReduction = partnerBasePension * partnerStandardShortageRate * decimal.MinusOne;

            // ?? prefers the transitional amount; with neither amount set, GetValueOrDefault adds
            // zero.
            pension += transitionalReduction ?? reduction.GetValueOrDefault();
            partnerPension += partnerTransitionalReduction ?? partnerReduction.GetValueOrDefault();

            // Rentenzuschlag der Übergangsgeneration
            if (!basicAddition.HasValue && !insuredEarly && insuredRetired)
                basicAddition = GetBasicPensionAddition(calculationDate, firstPillarParameter.DesiredAgeOfRetirement, firstPillarParameter.DesiredMonthOfRetirement, insuredGender, dateOfBirth, relevantIncome);

            // The basic addition is latched in the first retired, non-early segment and is
            // computed from that segment's relevant income. GetBasicPensionAddition returns zero
            // outside the transitional case, and without a partner the partner's addition is zero.
            if (!partnerBasicAddition.HasValue && !partnerEarly && partnerRetired)
                partnerBasicAddition = !partnered
                    ? decimal.Zero
                    : GetBasicPensionAddition(calculationDate, secondPillarParameter.DesiredAgeOfRetirement, secondPillarParameter.DesiredMonthOfRetirement, partnerGender, partnerDateOfBirth, partnerRelevantIncome);

            // The 13/12 uplift applies after reductions but before the basic addition, so the
            // addition is not scaled. For example, 24000 − 1632 = 22368 becomes 24232, and an
            // addition of 600 then gives 24832.
            if (!legacyRules)
            {
                if (insuredRetired && startDate >= thirteenthPensionDate)
                    pension = pension / 12m * 13m;

                if (partnerRetired && startDate >= thirteenthPensionDate)
                    partnerPension = partnerPension / 12m * 13m;
            }

            pension += basicAddition.GetValueOrDefault();
            partnerPension += partnerBasicAddition.GetValueOrDefault();

            // Both persons' entries share the segment's couple or single type. Entries exist only
            // from each person's desired date on, and children's entries are skipped in early
            // segments.
            RetirementPensionType pensionType = couplePension ? RetirementPensionType.Couple : RetirementPensionType.Single;
            if (insuredRetired)
            {
                retirementPensions.Add(new RetirementPension
                {
                    PensionType = pensionType,
                    StartDate = startDate,
                    EndDate = endDate,
                    BasePension = basePension,
                    Pension = pension
                });
                if (!insuredEarly)
                {
                    retirementChildrenPensions.Add(new RetirementChildPension
                    {
                        StartDate = startDate,
                        EndDate = endDate,
                        RelevantIncome = relevantIncome,
                        BasePension = childPension,
                        Pension = childPension,
                        ForSpouse = false
                    });
                }
            }

            if (partnerRetired)
            {
                retirementPensions.Add(new RetirementPension
                {
                    PensionType = pensionType,
                    StartDate = startDate,
                    EndDate = endDate,
                    BasePension = partnerBasePension,
                    Pension = partnerPension,
                    ForSpouse = true
                });
                if (!partnerEarly)
                {
                    retirementChildrenPensions.Add(new RetirementChildPension
                    {
                        StartDate = startDate,
                        EndDate = endDate,
                        RelevantIncome = partnerRelevantIncome,
                        BasePension = partnerChildPension,
                        Pension = partnerChildPension,
                        ForSpouse = true
                    });
                }
            }
        }

        // The two lists replace any previous values on firstPillar.
        firstPillar.RetirementPensions = retirementPensions;
        firstPillar.RetirementChildrenPensions = retirementChildrenPensions;
    }

    /// <summary>
    /// Fills the survivor, orphan and partner-at-retirement values for the case of the insured's
    /// death. survivorsPension also serves as the floor for the couple partner's retirement value.
    /// </summary>
    private static void CalculateDeathPensions(
        OasiCalculationResult insured,
        OasiCalculationResult partner,
        FirstPillar firstPillar,
        OasiIncomes oasiIncomes,
        PartnershipType partnershipType,
        ICollection<Child> children,
        DateTime calculationDate,
        DateTime dateOfBirth,
        DateTime partnerDateOfBirth,
        DateTime partnerOasiRetirementDate,
        GenderType partnerGender,
        bool partnered,
        bool retrievalOasiBonuses)
    {
        // Death values come from the insured's death risk income at calculationDate, with the
        // Second missing-year counts; a missing income reads as zero.
        decimal riskRelevantIncome = oasiIncomes.RiskRelevantIncomeDeath.GetValueOrDefault();
        decimal survivorsPension = decimal.Zero;

        if (partnered)
        {
            int partnerAge = AgeLogic.GetAge(calculationDate, partnerDateOfBirth);
            // && binds tighter than ||, so this means a marriage with a male partner, or any
            // registered partnership. It cannot overlap the married-female case below, so at most
            // one branch sets survivorsPension.
            bool widowerRules = partnershipType == PartnershipType.Marriage && partnerGender == GenderType.Male
                || partnershipType == PartnershipType.Registered;

            // Up to 2022, the widower case needs an age below 18 from GetAgeOfLatestChild; later
            // years accept any child. Both require that the partner's OASI date still lies ahead.
            if (calculationDate.Year <= 2022)
            {
                if (widowerRules
                    && children != null
                    && children.Any()
                    && ChildrenHelper.GetAgeOfLatestChild(children, calculationDate, false) < 18
                    && partnerOasiRetirementDate > calculationDate)
                {
                    survivorsPension = Math.Round(CalculatePension(calculationDate, riskRelevantIncome, calculationDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear) * ProvidenceDataProvider.Instance.GetOasiSurvivorPensionMultiplier(calculationDate.Year), 0);
                    firstPillar.SurvivorsPension = survivorsPension;
                }
            }
            else if (widowerRules)
            {
                if (children != null && children.Count > 0 && partnerOasiRetirementDate > calculationDate)
                {
                    survivorsPension = Math.Round(CalculatePension(calculationDate, riskRelevantIncome, calculationDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear) * ProvidenceDataProvider.Instance.GetOasiSurvivorPensionMultiplier(calculationDate.Year), 0);
                    firstPillar.SurvivorsPension = survivorsPension;
                }
            }

            if (partnershipType == PartnershipType.Marriage && partnerGender == GenderType.Female)
            {
                // The married-female case qualifies with a child whose returned age is below 100,
                // or with a partner aged at least 45 and at least 5 covered years. For example, a
                // partner aged 47 with 6 covered years qualifies without children.
                bool hasChildren = children != null
                    && children.Any()
                    && ChildrenHelper.GetAgeOfLatestChild(children, calculationDate, !retrievalOasiBonuses) < 100;

                if ((hasChildren || partnerAge >= 45 && insured.CoveredYears >= 5) && partnerOasiRetirementDate > calculationDate)
                {
                    survivorsPension = Math.Round(CalculatePension(calculationDate, riskRelevantIncome, calculationDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear) * ProvidenceDataProvider.Instance.GetOasiSurvivorPensionMultiplier(calculationDate.Year), 0);
                    firstPillar.SurvivorsPension = survivorsPension;
                }
            }
        }

        // Orphan amounts use the same risk pension regardless of partnership, scaled by the single
        // and the double children's multipliers.
        decimal pension = CalculatePension(calculationDate, riskRelevantIncome, calculationDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear);
        firstPillar.OrphansPension = Math.Round(pension * ProvidenceDataProvider.Instance.GetOasiChildrenPensionRate(calculationDate.Year), 0);
        firstPillar.FullOrphansPension = Math.Round(pension * ProvidenceDataProvider.Instance.GetOasiChildrenDoublePensionMultiplier(calculationDate.Year), 0);
        firstPillar.RiskRelevantIncome = riskRelevantIncome;

        if (partnered)
        {
            // The surviving partner's own pension at OASI uses the death-scenario average, with
            // the 13/12 uplift when due.
            decimal partnerPension = GetPensionWithThirteenth(calculationDate, oasiIncomes.DeathRetirementRelevantIncomeSecond.GetValueOrDefault(), partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear);
            if (partnershipType == PartnershipType.Marriage || partnershipType == PartnershipType.Registered)
            {
                // For couples, the own pension is raised by the supplement, capped by the pension
                // for six times the minimal pension, and never falls below survivorsPension. For
                // example, 24000 with a supplement of 0.2 gives 28800; a cap of 30000 keeps it,
                // and a survivors pension of 20000 does not raise it. Other partnerships keep the
                // unrounded own pension.
                decimal survivorSupplement = decimal.One + ProvidenceDataProvider.Instance.GetOasiAdditionalSurvivorPensionMultiplier(calculationDate.Year);
                decimal increasedPension = Math.Round(partnerPension * survivorSupplement, 0);
                decimal maximumPension = Math.Round(GetPensionWithThirteenth(calculationDate, ProvidenceDataProvider.Instance.GetOasiMinimalPension(calculationDate.Year) * 6m, partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear), 0);
                partnerPension = Math.Max(survivorsPension, Math.Min(increasedPension, maximumPension));
            }

            firstPillar.DeathRetirementPensionSpouse = partnerPension;

            // The children's values take the unrounded pensions times the children's rate and
            // round once.
            firstPillar.DeathRetirementOrphanPension = Math.Round(CalculatePension(calculationDate, riskRelevantIncome, calculationDate, dateOfBirth, insured.MissingBefore1979Second, insured.MissingSince1979Second, insured.StartYear) * ProvidenceDataProvider.Instance.GetOasiChildrenPensionRate(calculationDate.Year), 0);
            firstPillar.DeathRetirementChildrenPensionSpouse = Math.Round(CalculatePension(calculationDate, oasiIncomes.DeathRetirementRelevantIncomeSecond.GetValueOrDefault(), partnerOasiRetirementDate, partnerDateOfBirth, partner.MissingBefore1979Second, partner.MissingSince1979Second, partner.StartYear) * ProvidenceDataProvider.Instance.GetOasiChildrenPensionRate(calculationDate.Year), 0);
            firstPillar.DeathRetirementRelevantIncomeSpouse = oasiIncomes.DeathRetirementRelevantIncomeSecond;
        }
    }

    /// <summary>
    /// Jahresrente bzw. Skala gemäss Rentenformel.
    /// </summary>
    private static decimal CalculatePension(
        DateTime calculationDate,
        decimal relevantIncome,
        DateTime? pensionStartDate,
        DateTime dateOfBirth,
        int missingYearsBefore1979,
        int missingYearsSince1979,
        int startYear,
        OasiPensionValueType valueType = OasiPensionValueType.Pension,
        GenderType? gender = null)
    {
        // A null pensionStartDate makes the start year 0. In the last year branch that clamps to
        // one possible year, while the pre-1958 branches give negative spans. The early-drawing
        // block reads pensionStartDate.Value whenever a gender is given, so such calls need a
        // start date.
        int pensionStartYear = pensionStartDate.HasValue ? pensionStartDate.Value.Year : 0;
        int birthYear = dateOfBirth.Year;
        decimal minimalPension = ProvidenceDataProvider.Instance.GetOasiMinimalPension(calculationDate.Year);
        decimal incomeStep = minimalPension / 10.0m;

        // The determinant income is rounded up to the next tenth-of-minimal step above the minimal
        // pension and capped at six times it. With a minimal pension of 12000 and a step of 1200:
        // 20000 → floor(9199 / 1200) = 7 → 8400 + 12000 = 20400, and 20400 itself stays 20400.
        // 5000 clamps to 12000, and 90000 caps at 72000. The floor is computed through double.
        decimal determinantIncome = Math.Min(
            (decimal)Math.Floor((double)(Math.Max(decimal.Zero, relevantIncome - minimalPension + incomeStep - decimal.One) / incomeStep)) * incomeStep + minimalPension,
            minimalPension * 6m);

        decimal monthlyPension;
        // Below three times the minimal pension the Low multipliers apply, from there on the High
        // pair. Each pair gives a monthly fixed part on the minimal pension plus a variable part
        // on the determinant income.
        if (determinantIncome < minimalPension * 3m)
        {
            monthlyPension = ProvidenceDataProvider.Instance.GetOasiPensionMultiplierFixLow(calculationDate.Year) / 12m * minimalPension / 12m
                + ProvidenceDataProvider.Instance.GetOasiPensionMultiplierVarLow(calculationDate.Year) / 12m * determinantIncome;
        }
        else
        {
            monthlyPension = ProvidenceDataProvider.Instance.GetOasiPensionMultiplierFixHigh(calculationDate.Year) / 12m * minimalPension / 12m
                + ProvidenceDataProvider.Instance.GetOasiPensionMultiplierVarHigh(calculationDate.Year) / 12m * determinantIncome;
        }

        int yearsBefore1979;
        int yearsSince1979;
        // People born before 1958 count the years from the later of age 21 and startYear up to
        // 1979, plus the years from 1979 to the pension start year. Born 1950, startYear 1975 and
        // a start in 2015 give 4 + 36 = 40. Later births count only from age 21: born 1980 with a
        // start in 2045 gives 44.
        if (birthYear < 1958 && startYear < 1979)
        {
            yearsBefore1979 = 1979 - Math.Max(birthYear + 21, startYear);
            yearsSince1979 = pensionStartYear - 1979;
        }
        else if (birthYear < 1958)
        {
            // Born before 1958 but starting in 1979 or later still counts the years from age 21 to
            // 1979 as possible; born 1955 gives 3.
            yearsBefore1979 = 1979 - (birthYear + 21);
            yearsSince1979 = pensionStartYear - 1979;
        }
        else
        {
            yearsBefore1979 = 0;
            yearsSince1979 = Math.Max(1, pensionStartYear - birthYear - 21);
        }

        int possibleYears = yearsBefore1979 + yearsSince1979;
        // Contribution years are each span minus its missing years.
        int contributionYearsBefore1979 = missingYearsBefore1979 == 0 ? yearsBefore1979 : yearsBefore1979 - missingYearsBefore1979;
        int contributionYearsSince1979 = missingYearsSince1979 == 0 ? yearsSince1979 : yearsSince1979 - missingYearsSince1979;

        // Fehlende Jahre wegen Vorbezug
        int earlyRetirementYears = 0;
        // This applies only to calculation years after 2023 when a gender is given. It takes the
        // year of the day before the OASI date minus the year of the day before the pension start.
        // OASI on 2040-02-01 and a start on 2038-02-01 deduct 2040 − 2038 = 2 years; starts at or
        // after OASI deduct nothing.
        if (calculationDate.Year > 2023 && gender.HasValue)
        {
            int oasiRetirementYear = RetirementDateLogic.GetOasiRetirementDate(gender.Value, dateOfBirth, calculationDate.Year).AddDays(-1).Year;
            int pensionYear = pensionStartDate.Value.AddDays(-1).Year;
            earlyRetirementYears = Math.Max(0, oasiRetirementYear - pensionYear);
        }

        int contributionYears = contributionYearsBefore1979 + contributionYearsSince1979 - earlyRetirementYears;

        // Zusatzjahre für Beitragslücken vor 1979
        if (contributionYearsBefore1979 < yearsBefore1979 && contributionYears >= 20 && startYear < 1979)
        {
            // Extra years apply only with gaps before 1979, at least 20 contribution years and a
            // startYear before 1979. The tiers test both the contribution years and the gap size:
            // 35 years with a 3-year gap give +3, 35 with a 2-year gap give +2 through the second
            // tier, and 22 with any gap give +1.
            if (contributionYears >= 34 && yearsBefore1979 - contributionYearsBefore1979 >= 3)
                contributionYears += 3;
            else if (contributionYears >= 27 && yearsBefore1979 - contributionYearsBefore1979 >= 2)
                contributionYears += 2;
            else if (yearsBefore1979 - contributionYearsBefore1979 >= 1)
                contributionYears++;
        }

        // The ratio to possible years is rounded to four places and then rounded up to a whole
        // scale: 30 of 41 gives 32.1951, so 33, and 30 of 40 gives 33. A possibleYears of zero
        // throws DivideByZeroException.
        decimal scale = Math.Round(44m * contributionYears / possibleYears, 4);
        scale = Math.Floor(scale + 0.9999m);
        // The monthly amount shrinks in proportion to scale / 44, with that fraction rounded to
        // four places. Scale 33 gives 0.75, so a monthly 2000 becomes 1500. Both the scale and the
        // annual amount (monthly × 12) are clamped at zero.
        monthlyPension = Math.Round(Math.Round(10000m * scale / 44m, 0) / 10000m * monthlyPension, 0);

        if (valueType == OasiPensionValueType.Scale)
            return Math.Max(scale, decimal.Zero);

        return Math.Max(monthlyPension * 12m, decimal.Zero);
    }

    /// <summary>
    /// Returns the years from the base year to the earlier of the last year before the desired date
    /// and the OASI year. Desired 2040-01-01 gives 2039; with OASI in 2041 and base 2025, the
    /// result is 14. A desired date after OASI is capped at the OASI year.
    /// </summary>
    private static int GetMalus(
        FirstPillarParameter firstPillarParameter,
        GenderType insuredGender,
        DateTime dateOfBirth,
        DateTime baseDate)
    {
        DateTime normalRetirementDate =
            RetirementDateLogic.GetDesiredOasiRetirementDate(insuredGender, dateOfBirth, baseDate.Year, firstPillarParameter.DesiredAgeOfRetirement, firstPillarParameter.DesiredMonthOfRetirement);

        // Going back one day means a desired date of 1 January counts the previous year as the
        // last year.
        normalRetirementDate = normalRetirementDate.AddDays(-1);
        int normalLastMalusYear = normalRetirementDate.Year;

        DateTime lastMalusYearDateTime =
            RetirementDateLogic.GetOasiRetirementDate(insuredGender, dateOfBirth, baseDate.Year);

        return Math.Min(normalLastMalusYear, lastMalusYearDateTime.Year) - baseDate.Year;
    }
}
