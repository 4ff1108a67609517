/*
 * Works out the benefits a person's employments pay after a disability or death event, driven
 * mostly by statutory and additional accident insurance. CalculateBenefits runs in three passes
 * that share one result list. First, for each employment, the statutory accident-insurance,
 * wage-continuation and additional-insurance benefits are built and handed to
 * BenefitLimitCalculator.CalculateEventBenefits together with that employment's share of
 * accident-insured income. Then the periodic first-pillar accident-insurance entries from all
 * employments go to CalculateFamilyBenefits against one combined capped salary. Finally each
 * employment's entries are joined with LobBenefitGenerator event benefits in
 * CalculateEmploymentBenefits. Every insured salary is capped by the yearly maximum that
 * ProvidenceDataProvider returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Child = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Child;
using Employment = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Employment;
using Family = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Family;
using Person = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Person;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Helper;
using BenefitType = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.BenefitType;
using ProviderType = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.ProviderType;

/// <summary>
/// Stateless helper: every member is static and reads yearly limits and multipliers from the
/// ProvidenceDataProvider singleton, keyed by the year of the date it is given.
/// </summary>
internal static class EmploymentBenefitCalculator
{
    /// <summary>
    /// Caps each employment's insured salary, adds them up, then caps the total again. With a cap
    /// of 100,000, salaries of 80,000 and 60,000 each pass unchanged, sum to 140,000 and return
    /// 100,000. Employments without accident insurance add zero.
    /// </summary>
    public static decimal SumCappedIncome(DateTime analysisDate, Person person)
    {
        return GetDynamicAccidentInsurance(analysisDate, person.Employments.Sum(emp => GetMultiplierFactor(analysisDate, emp)));
    }

    /// <summary>
    /// Returns the flattened Benefit of every entry collected across the three passes, including
    /// both the per-employment results and the later family and employment results. The result is
    /// empty only when the capped income sum is negative.
    /// </summary>
    public static List<Benefit> CalculateBenefits(EventType event_type, DateTime eventDate, DateTime expirationDate, Family family,
                                                  Person person, Person survivor, List<Benefit> benefits,
                                                  EventCategoryType eventCategoryType, ProvidenceSettings analysisSettings)
    {
        // A sum of exactly zero does not stop here; it goes on to build lists that the
        // per-employment guards in GetDisabilityBenefits leave empty.
        if (SumCappedIncome(eventDate, person) < decimal.Zero)
            return new List<Benefit>();
        // Income of the accident-insured employments, used as the denominator when
        // GetShareOfIncome splits accident-insurance limits per employment.
        var previousIncome = person.GetIncomeAtSpecifiedDate(eventDate, emp => emp.AccidentInsurance != null);
        // Same idea for employments with at least one pension fund policy; it is the denominator
        // for the pension-fund share in the last pass.
        var pensionFundIncome = person.GetIncomeAtSpecifiedDate(eventDate, emp => emp.PensionFundPolicies.Any());
        var benefitStartDate = CommonHelper.GetEventBenefitStartDate(eventCategoryType, eventDate, analysisSettings);
        // Only benefits already owned by this person take part in the limit calculations below.
        var existingFixedBenefits = benefits.Where(benefit => benefit.OwnerId == person.Id).ToList();
        var result = new List<EmploymentBenefit>();
        // Overwritten on every iteration; it only carries the current employment's capped salary
        // into the calls of that iteration.
        decimal multiplierFactor = 0;
        foreach (var emp in person.Employments)
        {
            // Zero for an employment without accident insurance, which makes GetDisabilityBenefits
            // return an empty list for it.
            multiplierFactor = GetMultiplierFactor(eventDate, emp);
            var benefitsDisabilityPension = GetDisabilityBenefits(eventCategoryType, event_type, eventDate, expirationDate, family, person,
                                                                  survivor, analysisSettings, emp, multiplierFactor, benefitStartDate);
            // Item1 holds daily-allowance-type wage continuations and Item2 the plain wage
            // continuations. Both lists are empty unless the event is a disability and short-term
            // disability is analysed.
            var benefitsWageCont = GetWageContinuationBenefits(eventCategoryType, event_type, eventDate, expirationDate, benefitStartDate,
                                                               person, analysisSettings, emp);
            // Item1 carries the additional-insurance entries using the Low amounts; Item2 carries
            // the WithMaxSalary entries using the High amounts.
            var benefitsAdditionalPension = GetAdditionalPensionBenefits(eventCategoryType, event_type, eventDate, expirationDate,
                                                                         person, survivor, analysisSettings, emp, benefitStartDate);
            // Zero when this employment has no accident insurance, so it takes no part of the
            // accident-insured income.
            var accidentInsurancePortion = GetShareOfIncome(eventDate, emp, extEmp => extEmp.AccidentInsurance != null,
                                                             previousIncome);
            var employeeFix = BenefitLimitCalculator.CalculateEventBenefits(event_type, eventCategoryType, person, emp, multiplierFactor,
                                                                        accidentInsurancePortion, eventDate, benefitStartDate, expirationDate,
                                                                        existingFixedBenefits, benefitsDisabilityPension,
                                                                        benefitsWageCont.Item1, benefitsWageCont.Item2,
                                                                        benefitsAdditionalPension.Item1, benefitsAdditionalPension.Item2);
            result.AddRange(employeeFix);
        }
        // Takes, across all employments, the periodic (not capital) first-pillar
        // accident-insurance entries returned by the first pass, so that they can be limited
        // together rather than one employment at a time.
        var selfEmployed = result.Where(r => !r.Benefit.IsCapital && r.Benefit.PillarType == PillarType.FirstPillar && r.Benefit.ProviderType == ProviderType.AccidentInsurance).ToList();
        // GetMultiplierFactor already returns zero without accident insurance. The filter matters
        // for the Any check below, which decides between a capped sum and zero.
        var selfEmployedWages = person.Employments.Where(emp => emp.AccidentInsurance != null).Select(emp => GetMultiplierFactor(eventDate, emp)).ToList();
        // The capped sum goes through GetDynamicAccidentInsurance once more, so several
        // employments together never exceed one yearly maximum.
        var fixedBenefitByEmployees = selfEmployedWages.Any() ? GetDynamicAccidentInsurance(eventDate, selfEmployedWages.Sum()) : decimal.Zero;
        var fixedSelfEmployed = BenefitLimitCalculator.CalculateFamilyBenefits(event_type, family, person, fixedBenefitByEmployees, eventDate,
                                                                           benefitStartDate, expirationDate, existingFixedBenefits, selfEmployed);
        result.AddRange(fixedSelfEmployed);
        // Snapshot taken before the last pass. Each employment therefore only sees entries from
        // the first two passes, not the entries that this loop appends to result.
        var collectedBenefits = result.ToList();
        foreach (var employment in person.Employments)
        {
            // Keeps only the entries tied to this employment, including those returned by the
            // family pass.
            var employmentBenefits = collectedBenefits.Where(b => b.Employment == employment).ToList();
            var eventBenefits = LobBenefitGenerator.GetEventBenefits(eventCategoryType, event_type, employment, eventDate, expirationDate,
                                                                    analysisSettings, family, person, survivor);
            // Share of pension-fund income, zero for an employment without pension fund policies
            // or when no employment has any.
            var pensionFundPortion = GetShareOfIncome(eventDate, employment, extEmp => extEmp.PensionFundPolicies.Any(),
                                                             pensionFundIncome);
            var employmentFix = BenefitLimitCalculator.CalculateEmploymentBenefits(event_type, eventCategoryType, person, employment,
                                                                               pensionFundPortion, eventDate, benefitStartDate, expirationDate,
                                                                               existingFixedBenefits, employmentBenefits, eventBenefits);
            result.AddRange(employmentFix);
        }
        return result.Select(r => r.Benefit).ToList();
    }

    /// <summary>
    /// Concatenates, in employment order, the pension benefits LobBenefitGenerator yields for each
    /// of the person's employments; no accident-insurance logic or limiting is applied.
    /// </summary>
    public static List<Benefit> CollectStandardBenefits(EventType event_type, DateTime eventDate, DateTime expirationDate, Family family,
                                                        Person person, ProvidenceSettings analysisSettings)
    {
        var result = new List<Benefit>();
        foreach (var emp in person.Employments)
        {
            var benefits = LobBenefitGenerator.GetPensionBenefits(
                event_type, emp, eventDate, expirationDate, analysisSettings, family, person);
            result.AddRange(benefits);
        }
        return result;
    }

    /// <summary>
    /// Same loop as CollectStandardBenefits, but gathers retirement-plan benefits per employment.
    /// </summary>
    public static List<Benefit> CollectAlternateBenefits(EventType event_type, DateTime eventDate, DateTime expirationDate, Family family,
                                                         Person person, ProvidenceSettings analysisSettings)
    {
        var result = new List<Benefit>();
        foreach (var emp in person.Employments)
        {
            var benefits = LobBenefitGenerator.GetRetirementPlanBenefits(
                event_type, emp, eventDate, expirationDate, analysisSettings, family, person);
            result.AddRange(benefits);
        }
        return result;
    }

    /// <summary>
    /// Builds the statutory accident-insurance entries for one employment: a daily allowance and a
    /// disability pension for an accident disability, and for an accident death a survivor pension
    /// or lump sum plus orphan pensions. Every amount is the capped insured salary times a yearly
    /// multiplier.
    /// </summary>
    private static List<EmploymentBenefit> GetDisabilityBenefits(EventCategoryType eventCategoryType, EventType event_type, DateTime eventDate,
                                                                 DateTime expirationDate, Family family, Person person, Person survivor,
                                                                 ProvidenceSettings analysisSettings, Employment employment,
                                                                 decimal multiplierFactor, DateTime benefitStartDate)
    {
        var result = new List<EmploymentBenefit>();
        if (employment.AccidentInsurance == null) return result;
        // Covers a zero or negative capped salary, which would otherwise produce zero or negative
        // amounts.
        if (multiplierFactor <= 0) return result;
        if (eventCategoryType == EventCategoryType.Disability)
        {
            if (event_type.HasFlag(EventType.DisabilityAccident))
            {
                // The daily allowance starts three days after the event and runs to the day before
                // the long-term benefit start, so the allowance and the pension never overlap.
                var dailyAllowanceStart = eventDate.AddDays(3);
                var expirationDatePension = benefitStartDate.AddDays(-1);
                // Example: a capped salary of 80,000 and a yearly multiplier of 0.8 give 64,000;
                // the same base feeds both entries below.
                var baseWage = multiplierFactor * ProvidenceDataProvider.Instance.GetAccidentInsuranceDisabilityPensionMultiplier(eventDate.Year);
                if (analysisSettings.AnalyseIncludingShortTermDisability)
                {
                    // The daily allowance is added only when short-term disability is part of the
                    // analysis; the disability pension below is always added and has no end date.
                    BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DisabilityAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                           ProviderType.AccidentInsurance, BenefitType.DailyAllowance, string.Empty, baseWage, false,
                                                           dailyAllowanceStart, expirationDatePension, decimal.Zero, person.Id, true);
                }
                BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DisabilityAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                       ProviderType.AccidentInsurance, BenefitType.DisabilityPension, string.Empty, baseWage, false,
                                                       benefitStartDate, null, decimal.Zero, person.Id, true);
            }
        }
        if (eventCategoryType == EventCategoryType.Death)
        {
            if (event_type.HasFlag(EventType.DeathAccident))
            {
                if (survivor != null)
                {
                    // Tells whether the deceased is the family's leading person; children are then
                    // selected for that side when eligibility is checked.
                    var isOwner = family.PersonLeading.Id == person.Id;
                    // An eligible survivor gets a periodic pension from the event date. Otherwise
                    // only a female married or registered partner gets the capital lump sum built
                    // in the else branch.
                    if (IsEligibleForSurvivorPension(eventDate, family.Partnership, family.Children, survivor.Gender, survivor.DateOfBirth, isOwner))
                    {
                        var baseWage = multiplierFactor * ProvidenceDataProvider.Instance.GetAccidentInsuranceSurvivorPensionMultiplier(eventDate.Year);
                        BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DeathAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                               ProviderType.AccidentInsurance, BenefitType.SurvivorPension, string.Empty, baseWage,
                                                               false, eventDate, null, decimal.Zero, person.Id, true);
                    }
                    else
                    {
                        if (family.Partnership == PartnershipType.Marriage || family.Partnership == PartnershipType.Registered)
                        {
                            if (survivor.Gender == GenderType.Female)
                            {
                                var dateOfMarriage = family.DateOfMarriage;
                                // Whole years of marriage, rounded down, with zero when no
                                // marriage date is known. For example, 4.7 exact years become 4,
                                // and the lump-sum multiplier is looked up for that count and
                                // year.
                                var yearsSinceMarriage = (int) Math.Floor(dateOfMarriage.HasValue ? DateTimeHelpers.TotalYearsDifferenceExact(eventDate, dateOfMarriage.Value, false) : 0d);
                                var amount = ProvidenceDataProvider.Instance.GetAccidentInsuranceSurvivorLumpsumMultiplier(yearsSinceMarriage, eventDate.Year);
                                // Lump sum = capped salary × survivor-pension multiplier ×
                                // lump-sum multiplier, and it is flagged as capital (true).
                                var baseWage = multiplierFactor * ProvidenceDataProvider.Instance.GetAccidentInsuranceSurvivorPensionMultiplier(eventDate.Year)*amount;
                                BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DeathAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                                       ProviderType.AccidentInsurance, BenefitType.SurvivorIndemnification, string.Empty, baseWage,
                                                                       true, eventDate, null, decimal.Zero, person.Id, true);
                            }
                        }
                    }
                }
                // Orphan pensions are computed whether or not a survivor exists. The single and
                // the double rate are both passed, and the calculator chooses between them.
                var baseWageChildren = multiplierFactor * ProvidenceDataProvider.Instance.GetAccidentInsuranceChildrenPensionMultiplier(eventDate.Year);
                var baseWageChildrenDouble = multiplierFactor * ProvidenceDataProvider.Instance.GetAccidentInsuranceChildrenDoublePensionMultiplier(eventDate.Year);
                // Partner base, earned wage and quota are all zero here, so only the children's
                // rates feed the orphan calculation.
                decimal baseWagePartner = 0m;
                var earnedWage = 0;
                var quota = 0;
                var orphanBenefits = new ChildrenPensionCalculator().CalculateBenefits(EventType.DeathAccident, PillarType.FirstPillar, ProviderType.AccidentInsurance,
                                                                                BenefitType.OrphanPension, BenefitType.OrphanPension,
                                                                                eventDate, expirationDate, family, person, survivor, true, false,
                                                                                baseWageChildren, baseWagePartner, eventDate, null, earnedWage, quota,
                                                                                decimal.Zero, decimal.Zero, baseWageChildrenDouble, null, true);
                // Ties every orphan benefit to this employment before it joins the other entries.
                BenefitExtensions.AddEmploymentBenefits(result, employment, orphanBenefits);
            }
        }
        return result;
    }

    /// <summary>
    /// Turns the employment's wage-continuation entries into benefits for a disability analysed
    /// with short-term disability. Daily-allowance entries go to the first list and the others to
    /// the second.
    /// </summary>
    private static (List<EmploymentBenefit>, List<EmploymentBenefit>) GetWageContinuationBenefits(EventCategoryType eventCategoryType, EventType event_type, DateTime eventDate,
                                                                                                   DateTime expirationDate, DateTime benefitStartDate, Person person,
                                                                                                   ProvidenceSettings analysisSettings, Employment employment)
    {
        var forWages = new List<EmploymentBenefit>();
        var qualifiesForWages = new List<EmploymentBenefit>();
        if (eventCategoryType != EventCategoryType.Disability || !analysisSettings.AnalyseIncludingShortTermDisability)
        {
            return (forWages, qualifiesForWages);
        }
        if (employment.WageContinuations == null)
        {
            return (forWages, qualifiesForWages);
        }
        var expirationDateWage = benefitStartDate.AddDays(-1);
        foreach (var wageContinuation in employment.WageContinuations)
        {
            if (wageContinuation.IncludeInAnalysis == false)
            {
                continue;
            }
            // Keeps an entry only if all its event flags are set in event_type. With flags A|B and
            // an event of A alone, the masked value is A, which differs from A|B, so the entry is
            // skipped. An entry with no flags always passes.
            if (wageContinuation.Events != (wageContinuation.Events & event_type))
            {
                continue;
            }
            // The waiting period is counted in days from the event date.
            var benefitStart = eventDate.AddDays(wageContinuation.WaitingPeriod);
            //benefit should end at the expiration date or after benefit duration (choose the sooner-time)
            var benefitDurationEnd = eventDate.AddDays(wageContinuation.BenefitDuration);
            // The last paid day is the day before event date plus duration, so a duration of 10
            // covers the event day and the nine days after it.
            var benefitEnd = benefitDurationEnd.AddDays(-1);
            // Whichever ends first wins: the duration or the day before the long-term benefit
            // starts.
            benefitEnd = DateTimeHelper.Min(expirationDateWage, benefitEnd);
            var benefitTypeFixingProceeds = wageContinuation.IsDaiyAllowance ? BenefitType.DailyAllowance : BenefitType.WageContinuation;
            // The amount is base wage times insured part, and the benefit is tagged with the
            // entry's own event flags, not with event_type.
            var benefit = BenefitExtensions.CreateBenefit(wageContinuation.Events, eventDate, expirationDate, PillarType.FirstPillar, ProviderType.AccidentInsurance, benefitTypeFixingProceeds, wageContinuation.Description, wageContinuation.BaseWage * wageContinuation.InsuredPart, false, benefitStart, benefitEnd, analysisSettings.InflationIndex, person.Id, true);
            if (wageContinuation.IsDaiyAllowance)
            {
                BenefitExtensions.AddEmploymentItem(forWages, employment, benefit);
            }
            else
            {
                BenefitExtensions.AddEmploymentItem(qualifiesForWages, employment, benefit);
            }
        }
        return (forWages, qualifiesForWages);
    }

    /// <summary>
    /// Builds the additional accident-insurance entries for one employment as two parallel lists.
    /// The first uses provider AdditionalAccidentInsurance with the Low amounts; the second
    /// (resultLow) uses AdditionalAccidentInsuranceWithMaxSalary with the High amounts.
    /// </summary>
    private static (List<EmploymentBenefit>, List<EmploymentBenefit>) GetAdditionalPensionBenefits(EventCategoryType eventCategoryType, EventType event_type, DateTime eventDate,
                                                                                                    DateTime expirationDate, Person person, Person survivor,
                                                                                                    ProvidenceSettings analysisSettings, Employment employment, DateTime benefitStartDate)
    {
        var result = new List<EmploymentBenefit>();
        var resultLow = new List<EmploymentBenefit>();
        // Returns right away when there is no additional insurance, so every later access to
        // AdditionalAccidentInsurance finds it set.
        if (employment.AdditionalAccidentInsurance == null) return (result, resultLow);
        if (eventCategoryType == EventCategoryType.Disability)
        {
            if (event_type.HasFlag(EventType.DisabilityAccident))
            {
                if (analysisSettings.AnalyseIncludingShortTermDisability)
                {
                    // Unlike the statutory allowance, this one starts after the policy's own
                    // waiting period in days and ends the day before the long-term benefit start.
                    var dailyAllowanceStart = eventDate.AddDays(employment.AdditionalAccidentInsurance.WaitingPeriod);
                    var dailyAllowanceEnd = benefitStartDate.AddDays(-1);
                    BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DisabilityAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                           ProviderType.AdditionalAccidentInsurance, BenefitType.DailyAllowance,
                                                           employment.AdditionalAccidentInsurance.Description,
                                                           employment.AdditionalAccidentInsurance.DailyAllowanceLow, false,
                                                           dailyAllowanceStart, dailyAllowanceEnd, analysisSettings.InflationIndex, person.Id, true);
                    BenefitExtensions.AddEmploymentBenefit(resultLow, employment, EventType.DisabilityAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                           ProviderType.AdditionalAccidentInsuranceWithMaxSalary, BenefitType.DailyAllowance,
                                                           employment.AdditionalAccidentInsurance.Description,
                                                           employment.AdditionalAccidentInsurance.DailyAllowanceHigh, false,
                                                           dailyAllowanceStart, dailyAllowanceEnd, analysisSettings.InflationIndex, person.Id, true);
                }
                // Only the Low disability pension is capped by the yearly maximal insured salary
                // and then floored at zero. With a cap of 100,000, a Low value of 120,000 becomes
                // 100,000 and a negative value becomes 0; the High pension below is used as
                // entered.
                var insuredSalary = Math.Min(ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(eventDate.Year),
                                             employment.AdditionalAccidentInsurance.DisabilityPensionLow);
                decimal disabilityPension;
                disabilityPension = Math.Max(0, insuredSalary);
                BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DisabilityAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                       ProviderType.AdditionalAccidentInsurance, BenefitType.DisabilityPension,
                                                       employment.AdditionalAccidentInsurance.Description,
                                                       disabilityPension, false,
                                                       benefitStartDate, null, analysisSettings.InflationIndex, person.Id, true);
                BenefitExtensions.AddEmploymentBenefit(resultLow, employment, EventType.DisabilityAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                       ProviderType.AdditionalAccidentInsuranceWithMaxSalary, BenefitType.DisabilityPension,
                                                       employment.AdditionalAccidentInsurance.Description,
                                                       employment.AdditionalAccidentInsurance.DisabilityPensionHigh, false,
                                                       benefitStartDate, null, analysisSettings.InflationIndex, person.Id, true);
                // Both disability capitals are flagged as capital (true) and start on the
                // long-term benefit start date.
                BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DisabilityAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                       ProviderType.AdditionalAccidentInsurance, BenefitType.DisabilityCapital,
                                                       employment.AdditionalAccidentInsurance.Description,
                                                       employment.AdditionalAccidentInsurance.DisabilityCapitalLow, true,
                                                       benefitStartDate, null, analysisSettings.InflationIndex, person.Id, true);
                BenefitExtensions.AddEmploymentBenefit(resultLow, employment, EventType.DisabilityAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                       ProviderType.AdditionalAccidentInsuranceWithMaxSalary, BenefitType.DisabilityCapital,
                                                       employment.AdditionalAccidentInsurance.Description,
                                                       employment.AdditionalAccidentInsurance.DisabilityCapitalHigh, true,
                                                       benefitStartDate, null, analysisSettings.InflationIndex, person.Id, true);
            }
        }
        if (eventCategoryType == EventCategoryType.Death)
        {
            if (event_type.HasFlag(EventType.DeathAccident))
            {
                // The survivor pensions need a survivor, while the death capitals below are added
                // in any case, starting on the event date.
                if (survivor != null)
                {
                    BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DeathAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                           ProviderType.AdditionalAccidentInsurance, BenefitType.SurvivorPension,
                                                           employment.AdditionalAccidentInsurance.Description,
                                                           employment.AdditionalAccidentInsurance.DeathPensionLow, false,
                                                           eventDate, null, analysisSettings.InflationIndex, person.Id, true);
                    BenefitExtensions.AddEmploymentBenefit(resultLow, employment, EventType.DeathAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                           ProviderType.AdditionalAccidentInsuranceWithMaxSalary, BenefitType.SurvivorPension,
                                                           employment.AdditionalAccidentInsurance.Description,
                                                           employment.AdditionalAccidentInsurance.DeathPensionHigh, false,
                                                           eventDate, null, analysisSettings.InflationIndex, person.Id, true);
                }
                BenefitExtensions.AddEmploymentBenefit(result, employment, EventType.DeathAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                       ProviderType.AdditionalAccidentInsurance, BenefitType.DeathCapital,
                                                       employment.AdditionalAccidentInsurance.Description,
                                                       employment.AdditionalAccidentInsurance.DeathCapitalLow, true,
                                                       eventDate, null, analysisSettings.InflationIndex, person.Id, true);
                BenefitExtensions.AddEmploymentBenefit(resultLow, employment, EventType.DeathAccident, eventDate, expirationDate, PillarType.FirstPillar,
                                                       ProviderType.AdditionalAccidentInsuranceWithMaxSalary, BenefitType.DeathCapital,
                                                       employment.AdditionalAccidentInsurance.Description,
                                                       employment.AdditionalAccidentInsurance.DeathCapitalHigh, true,
                                                       eventDate, null, analysisSettings.InflationIndex, person.Id, true);
            }
        }
        return (result, resultLow);
    }

    /// <summary>
    /// Eligibility check for the statutory survivor pension, tried in order. Any partnership other
    /// than marriage or registered fails. A child benefit still running on or after the date
    /// succeeds. After that only a married female survivor can qualify: at or over the yearly
    /// minimum age, or when ChildrenOf returns any child.
    /// </summary>
    private static bool IsEligibleForSurvivorPension(DateTime date, PartnershipType partnership, ICollection<Child> children, GenderType gender, DateTime dateOfBirthdate, bool isOwner)
    {
        var latestChildBenefitEnd = ChildrenHelper.GetLatestChildBenefitEndDate(children, isOwner, date.Year, false);
        var orphans = ChildrenHelper.ChildrenOf(children, isOwner);
        var minimalSurvivalPensionAge = ProvidenceDataProvider.Instance.GetAccidenceInsuranceMinAgeSurvivorPensionForChildlessWidows(date.Year);
        if (partnership != PartnershipType.Marriage && partnership != PartnershipType.Registered)
        {
            return false;
        }
        if (latestChildBenefitEnd.HasValue && latestChildBenefitEnd.Value >= date)
        {
            return true;
        }
        // A registered partner, or a male spouse, without a running child benefit is not eligible.
        if (partnership != PartnershipType.Marriage || gender != GenderType.Female)
        {
            return false;
        }
        // Age is compared as a decimal against the yearly minimum age for childless widows.
        if (Convert.ToDecimal(AgeLogic.GetAge(date, dateOfBirthdate)) >= minimalSurvivalPensionAge)
        {
            return true;
        }
        // Reached when the latest child benefit end is missing or before the date; any child
        // returned for this side still makes the survivor eligible.
        return orphans.Any();
    }

    /// <summary>
    /// Capped insured salary of one employment: an explicit accident-insured salary comes before
    /// the income at the event date, and zero results when the employment has no accident insurance
    /// or neither value is set.
    /// </summary>
    private static decimal GetMultiplierFactor(DateTime eventDate, Employment employment)
    {
        if (employment.AccidentInsurance == null)
            return decimal.Zero;
        var insuredSalary = employment.AccidentInsurance.AccidentInsuredSalary ?? employment.GetIncomeAtSpecifiedDate(eventDate);
        return insuredSalary != null ? GetDynamicAccidentInsurance(eventDate, insuredSalary.Value) : decimal.Zero;
    }

    /// <summary>
    /// Caps a value at the yearly maximal insured salary for the date's year; values below the cap,
    /// including negative ones, are returned unchanged.
    /// </summary>
    private static decimal GetDynamicAccidentInsurance(DateTime date, decimal actValue)
    {
        return Math.Min(actValue, ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(date.Year));
    }

    /// <summary>
    /// Fraction of totalIncome earned by this employment at the date, such as 30,000 of 120,000
    /// giving 0.25. It is zero when the total is missing or zero, which avoids dividing by zero, or
    /// when the employment fails the same predicate used to build the total.
    /// </summary>
    private static decimal GetShareOfIncome(DateTime date, Employment employment, Func<Employment, bool> calcFunction, decimal? totalIncome)
    {
        if (!totalIncome.HasValue || totalIncome.Value == decimal.Zero || !calcFunction.Invoke(employment))
        {
            return decimal.Zero;
        }
        // An employment with no income at the date counts as zero.
        return employment.GetIncomeAtSpecifiedDate(date).GetValueOrDefault() / totalIncome.Value;
    }
}
