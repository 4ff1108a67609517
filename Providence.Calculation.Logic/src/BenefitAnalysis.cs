/*
 * Builds the list of benefits one person would receive after becoming disabled, across the first,
 * second and third pillars. It also counts what the partner brings in. The base
 * BenefitEventCalculator calls AddBenefitsForEvent, which first gets the state pension timeline
 * from GetBenefits. That list feeds the employment calculator, and then the helpers add vested,
 * insurance and bank benefits for the person and the spouse in a fixed order. Income and asset
 * calculators come last. Everything goes through the base methods AddBenefit and AddValidBenefits,
 * which share the calculator's accumulated result and its Settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LorroTia.EvriVia.UtilitiesStandard.Extensions;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Family = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Family;
using Person = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Person;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Helper;

using LorroTia.SelneRel.BusinessObjects;

/// <summary>
/// Disability-specific calculator. It overrides the event hook, the benefit start date and the
/// first pillar timeline of BenefitEventCalculator, and uses the base's Settings and IsSamePerson
/// to tell the analysed person from the partner.
/// </summary>
internal class BenefitAnalysis : BenefitEventCalculator
{
    /// <summary>
    /// Passes all inputs unchanged to the base, which holds the settings and subjects used by the
    /// overrides below.
    /// </summary>
    public BenefitAnalysis(EventCategoryType eventCategory, EventType eventType, DateTime startDate, DateTime endDate, Family family, Person person, ProvidenceSettings settings)
        : base(eventCategory, eventType, startDate, endDate, family, person, settings)
    {
    }

    /// <summary>
    /// Runs once per event. The order of the Add calls is the order benefits are collected, and
    /// spouse may be null: each helper called with spouse checks for null itself.
    /// </summary>
    protected override void AddBenefitsForEvent(EventType eventType, DateTime eventDate, DateTime planDate, Family family, Person person, Person spouse)
    {
        // 1st Pillar

        List<Benefit> firstPillarBenefits = GetBenefits(eventDate, planDate, family, person, spouse);
        ApplyPillar(firstPillarBenefits, EventType.Disability, PillarType.FirstPillar);

        // The first pillar list is not added on its own here; it is an input to the employment
        // calculator, and only that call's result is added.
        List<Benefit> benefits = EmploymentBenefitCalculator.CalculateBenefits(eventType, eventDate, planDate, family, person, spouse, firstPillarBenefits, EventCategoryType.Disability, Settings);
        AddValidBenefits(benefits);

        // The partner's own employment benefits are gathered only when a spouse object exists. The
        // setting decides between the standard and the alternate collection.
        if (spouse != null)
        {
            List<Benefit> spouseBenefits;
            if (Settings.AnalysePartnerRegularBenefit)
            {
                spouseBenefits = EmploymentBenefitCalculator.CollectStandardBenefits(eventType, eventDate, planDate, family, spouse, Settings);
            }
            else
            {
                spouseBenefits = EmploymentBenefitCalculator.CollectAlternateBenefits(eventType, eventDate, planDate, family, spouse, Settings);
            }
            AddValidBenefits(spouseBenefits);
        }

        // 2nd Pillar

        foreach (VestedBenefitPolicy policy in person.Providence.SecondPillar.PensionFund.VestedBenefitPolicies)
        {
            // Non-capital disability pensions from the person's vested benefit policies. Capital
            // benefits are skipped here because AddVestedBenefits adds them; this loop does not
            // check the policy's IncludeInAnalysis.
            foreach (VestedBenefitPolicyBenefit benefit in policy.VestedBenefitPolicyBenefits)
            {
                if (benefit.IsCapital)
                    continue;

                // A benefit may cover illness, accident or both. Both flags are read so that one
                // benefit produces one entry carrying the combined flags, instead of one entry per
                // cause.
                bool illness = benefit.EventType.HasFlag(EventType.DisabilityIllness);
                bool accident = benefit.EventType.HasFlag(EventType.DisabilityAccident);

                if (!illness && !accident)
                    continue;

                EventType benefitEventType = EventType.None;
                if (illness)
                    benefitEventType |= EventType.DisabilityIllness;
                if (accident)
                    benefitEventType |= EventType.DisabilityAccident;

                // Added as a recurring pension indexed with Settings.InflationIndex, running
                // between the benefit's own start and end dates.
                AddBenefit(benefitEventType, eventDate, planDate, PillarType.SecondPillar, ProviderType.Policy, BenefitType.DisabilityPension, policy.Description, benefit.Amount, false, benefit.StartDate, benefit.EndDate, Settings.InflationIndex, person, true);
            }
        }

        // Vested benefit accounts of the analysed person are added here. AddVestedBenefits skips
        // accounts when IsSamePerson is true, so the person's accounts are not added twice.
        foreach (VestedBenefitAccount account in person.Providence.SecondPillar.PensionFund.VestedBenefitAccounts)
        {
            foreach (VestedBenefitAccountBenefit benefit in account.Benefits)
            {
                if (!benefit.IncludeInAnalysis)
                    continue;

                if (!benefit.EventType.HasFlag(EventType.DisabilityIllness) && !benefit.EventType.HasFlag(EventType.DisabilityAccident))
                    continue;

                // Masking keeps only the two disability flags. For example, a benefit flagged for
                // retirement and accident becomes an accident-only entry.
                EventType benefitEventType = benefit.EventType & (EventType.DisabilityIllness | EventType.DisabilityAccident);
                // Account money is a one-off capital amount at the withdrawal date, with no end
                // date and a zero index rate.
                AddBenefit(benefitEventType, eventDate, planDate, PillarType.SecondPillar, ProviderType.Bank, BenefitType.DisabilityCapital, account.Description, benefit.AmountAtWithdrawalDate, true, benefit.WithdrawalDate, null, decimal.Zero, person, true);
            }
        }

        // Called for the person and then for the spouse; each helper returns at once on a null
        // person. Within AddVestedBenefits the person contributes capital policies, and the spouse
        // contributes capital policies plus accounts.
        AddVestedBenefits(eventDate, planDate, person);
        AddThirdPillarInsuranceBenefits(person, eventDate, planDate, Settings.AnalyseIncludingOffers);
        AddVestedBenefits(eventDate, planDate, spouse);
        AddThirdPillarInsuranceBenefits(spouse, eventDate, planDate, Settings.AnalyseIncludingOffers);

        // 3rd Pillar

        AddThirdPillarBankBenefits(person, eventDate, planDate, Settings.AnalyseIncludingOffers);
        // For the spouse, only benefits flagged for retirement are counted, booked as disability
        // capital for the household.
        AddThirdPillarBankBenefits(spouse, eventDate, planDate, Settings.AnalyseIncludingOffers);

        // Income benefits are calculated against the spouse, with the disability category.
        AddValidBenefits(new IncomeBenefitCalculator().CalculateIncomeBenefits(EventCategoryType.Disability, eventDate, planDate, family, spouse, Settings));
        // The person's disability assets count; the partner's retirement assets count for the
        // person's disability, as their second and third pillar do above.
        AddValidBenefits(new AssetBenefitCalculator().CalculateAssetBenefits(EventCategoryType.Disability, eventDate, planDate, Settings.AnalyseIncludingOffers, family, person, Settings, EventType.Retirement));
        AddValidBenefits(new AssetBenefitCalculator().CalculateAssetBenefits(EventCategoryType.Retirement, eventDate, planDate, Settings.AnalyseIncludingOffers, family, spouse, Settings, EventType.Disability));
    }

    /// <summary>
    /// Adds capital from third pillar bank accounts. A null person or missing account list adds
    /// nothing. When offers are excluded, accounts that are not existing are skipped; otherwise the
    /// account's IsExisting flag is passed on with each benefit.
    /// </summary>
    private void AddThirdPillarBankBenefits(Person person, DateTime eventDate, DateTime planDate, bool includeOffers)
    {
        if (person == null || person.Providence == null || person.Providence.ThirdPillar == null || person.Providence.ThirdPillar.BankAccounts == null)
            return;

        foreach (ThirdPillarBankAccount account in person.Providence.ThirdPillar.BankAccounts)
        {
            if (!includeOffers && !account.IsExisting)
                continue;

            foreach (ThirdPillarBankBenefit benefit in account.Benefits)
            {
                decimal amount = benefit.AmountAtWithdrawalDate;
                DateTime withdrawalDate = benefit.WithdrawalDate;

                // Unlike the policy loops, a bank benefit flagged for both illness and accident
                // yields two separate entries here, one per cause, each with the full amount.
                if ((benefit.EventType & EventType.DisabilityAccident) == EventType.DisabilityAccident && benefit.IncludeInAnalysis && IsSamePerson(person))
                {
                    AddBenefit(EventType.DisabilityAccident, eventDate, planDate, PillarType.ThirdPillar, ProviderType.Bank, BenefitType.DisabilityCapital, account.Description, amount, true, withdrawalDate, null, decimal.Zero, person, account.IsExisting);
                }

                if ((benefit.EventType & EventType.DisabilityIllness) == EventType.DisabilityIllness && benefit.IncludeInAnalysis && IsSamePerson(person))
                {
                    AddBenefit(EventType.DisabilityIllness, eventDate, planDate, PillarType.ThirdPillar, ProviderType.Bank, BenefitType.DisabilityCapital, account.Description, amount, true, withdrawalDate, null, decimal.Zero, person, account.IsExisting);
                }

                // The partner branch does not check IncludeInAnalysis. It turns the partner's
                // retirement capital into a disability benefit with the combined Disability event
                // type.
                if (!IsSamePerson(person) && (benefit.EventType & EventType.Retirement) == EventType.Retirement)
                {
                    AddBenefit(EventType.Disability, eventDate, planDate, PillarType.ThirdPillar, ProviderType.Bank, BenefitType.DisabilityCapital, account.Description, amount, true, withdrawalDate, null, decimal.Zero, person, account.IsExisting);
                }
            }
        }
    }

    /// <summary>
    /// Adds capital benefits from vested benefit policies and, for anyone IsSamePerson rejects,
    /// from vested benefit accounts. Only person is null-checked; its Providence, SecondPillar and
    /// PensionFund are dereferenced without checks.
    /// </summary>
    private void AddVestedBenefits(DateTime eventDate, DateTime planDate, Person person)
    {
        if (person == null)
            return;

        // Only policies marked IncludeInAnalysis count here, and only their capital benefits. The
        // non-capital pensions of the analysed person come from AddBenefitsForEvent.
        foreach (VestedBenefitPolicy policy in person.Providence.SecondPillar.PensionFund.VestedBenefitPolicies.Where(p => p.IncludeInAnalysis))
        {
            foreach (VestedBenefitPolicyBenefit benefit in policy.VestedBenefitPolicyBenefits)
            {
                // Illness and accident are checked independently, so a capital benefit with both
                // flags is added twice, once per event type.
                if (benefit.EventType.HasFlag(EventType.DisabilityIllness) && benefit.IsCapital)
                {
                    // A null BenefitType on the benefit falls back to DisabilityCapital.
                    BenefitType benefitType = benefit.BenefitType.GetValueOrDefault(BenefitType.DisabilityCapital);
                    AddBenefit(EventType.DisabilityIllness, eventDate, planDate, PillarType.SecondPillar, ProviderType.Policy, benefitType, policy.Description, benefit.Amount, true, benefit.StartDate, benefit.EndDate, decimal.Zero, person, true);
                }

                if (benefit.EventType.HasFlag(EventType.DisabilityAccident) && benefit.IsCapital)
                {
                    BenefitType benefitType = benefit.BenefitType.GetValueOrDefault(BenefitType.DisabilityCapital);
                    AddBenefit(EventType.DisabilityAccident, eventDate, planDate, PillarType.SecondPillar, ProviderType.Policy, benefitType, policy.Description, benefit.Amount, true, benefit.StartDate, benefit.EndDate, decimal.Zero, person, true);
                }
            }
        }

        foreach (VestedBenefitAccount account in person.Providence.SecondPillar.PensionFund.VestedBenefitAccounts)
        {
            // Skipped for the analysed person because AddBenefitsForEvent already adds that
            // person's accounts.
            if (IsSamePerson(person))
                continue;

            foreach (VestedBenefitAccountBenefit benefit in account.Benefits)
            {
                if (!benefit.IncludeInAnalysis)
                    continue;

                if (!benefit.EventType.HasFlag(EventType.DisabilityIllness) && !benefit.EventType.HasFlag(EventType.DisabilityAccident))
                    continue;

                // Same masking as in AddBenefitsForEvent: only the illness and accident flags
                // survive into the added entry.
                EventType benefitEventType = benefit.EventType & (EventType.DisabilityIllness | EventType.DisabilityAccident);
                AddBenefit(benefitEventType, eventDate, planDate, PillarType.SecondPillar, ProviderType.Bank, BenefitType.DisabilityCapital, account.Description, benefit.AmountAtWithdrawalDate, true, benefit.WithdrawalDate, null, decimal.Zero, person, true);
            }
        }
    }

    /// <summary>
    /// The disability benefit start date depends only on the event date and the settings; planDate,
    /// family and person are not used.
    /// </summary>
    protected override DateTime GetBenefitStartDate(DateTime eventDate, DateTime planDate, Family family, Person person)
    {
        return CommonHelper.GetEventBenefitStartDate(EventCategoryType.Disability, eventDate, this.Settings);
    }

    /// <summary>
    /// Builds the state pension timeline from retirement dates and the waiting period. Periods run
    /// up to the day before the next phase starts, so consecutive benefits do not overlap. The list
    /// is returned rather than added, leaving the caller to pass it on.
    /// </summary>
    public override List<Benefit> GetBenefits(DateTime eventDate, DateTime planDate, Family family, Person person, Person spouse)
    {
        // Each retirement date is computed with the event year as its third argument.
        DateTime retirementDate = RetirementDateLogic.GetOasiRetirementDate(person.Gender, person.DateOfBirth, eventDate.Year);

        DateTime? spouseRetirementDate = null;
        if (spouse != null)
        {
            spouseRetirementDate = RetirementDateLogic.GetOasiRetirementDate(spouse.Gender, spouse.DateOfBirth, eventDate.Year);
        }

        // Without a spouse, GetValueOrDefault returns the person's own date, so
        // firstRetirementDate equals retirementDate.
        DateTime firstRetirementDate = DateTimeHelper.Min(retirementDate, spouseRetirementDate.GetValueOrDefault(retirementDate));

        // The waiting period in days is split into months and days and applied in that order.
        // Months are added first so that month lengths come from the calendar.
        var waitingPeriod = UnitsJuggler.FromDayToMonthsAndDays(Settings.WaitingPeriodInDays);
        DateTime disabilityStartDate = eventDate.AddMonths(waitingPeriod.Item1).AddDays(waitingPeriod.Item2);

        var firstPillar = person.Providence.FirstPillar;
        // Only marriage and registered partnership count as a couple. Concubinage is handled in
        // its own branch below.
        bool isCouple = family.Partnership == PartnershipType.Marriage || family.Partnership == PartnershipType.Registered;

        List<Benefit> benefits = new List<Benefit>();

        // disability pension until retirement

        if (retirementDate > disabilityStartDate)
        {
            // Couples stop the disability pension the day before whichever partner retires first;
            // otherwise it stops the day before the person retires. If the waiting period already
            // reaches retirement, no disability pension is added at all.
            DateTime disabilityEndDate = isCouple ? firstRetirementDate.AddDays(-1) : retirementDate.AddDays(-1);

            // The first pillar disability pension is open to any gap: an empty description, no
            // index, and the person's Id as owner.
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.DisabilityPension, string.Empty, firstPillar.DisabilityPension, false, disabilityStartDate, disabilityEndDate, decimal.Zero, person.Id, true));

            // Disability children pensions always end before firstRetirementDate, even for
            // concubinage, because firstRetirementDate takes the spouse's date whenever a spouse
            // exists.
            benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.DisabilityChildrenPension, BenefitType.RetirementChildrenPension, eventDate, planDate, family, person, spouse, false, false,
                firstPillar.DisabilityChildrenPension, decimal.Zero, disabilityStartDate, firstRetirementDate.AddDays(-1), firstPillar.RiskRelevantIncome, decimal.Zero, decimal.Zero, decimal.Zero, null, null, false));
        }

        // retirement pension

        if (family.Partnership == PartnershipType.Single || family.Partnership == PartnershipType.Concubinage)
        {
            // Single and concubinage persons get their own open-ended retirement pension from
            // their retirement date.
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementPension, false, retirementDate, null, decimal.Zero, person.Id, true));

            // Only singles get the person-only retirement children pension here. Concubinage
            // splits children pensions by phase below.
            if (family.Partnership == PartnershipType.Single)
            {
                benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, null, eventDate, planDate, family, person, null, false, false,
                    firstPillar.DisabilityRetirementChildrenPension, decimal.Zero, retirementDate, null, firstPillar.DisabilityRetirementRelevantIncome, decimal.Zero, decimal.Zero, decimal.Zero, null, null, false));
            }
        }

        // This branch dereferences spouse, so concubinage requires a spouse object.
        if (family.Partnership == PartnershipType.Concubinage)
        {
            DateTime spouseStartDate = RetirementDateLogic.GetOasiRetirementDate(spouse.Gender, spouse.DateOfBirth, eventDate.Year);

            // The partner's retirement pension is owned by spouse.Id.
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementPensionSpouse, false, spouseStartDate, null, decimal.Zero, spouse.Id, true));

            // If the partner retires first, a mixed phase runs until the person retires: the
            // partner's retirement children pension alongside the person's disability children
            // pension.
            if (spouseRetirementDate.HasValue && spouseRetirementDate.Value < retirementDate)
            {
                benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, BenefitType.DisabilityChildrenPension, eventDate, planDate, family, spouse, person, false, false,
                    firstPillar.DisabilityRetirementChildrenPensionSpouse, firstPillar.DisabilityChildrenPension, spouseStartDate, retirementDate.AddDays(-1), firstPillar.DisabilityRetirementRelevantIncomeSpouse, decimal.Zero, firstPillar.DisabilityRetirementPensionSpouse, decimal.Zero, null, null, false));

                // Moves the start of the joint phase to the person's retirement, because the mixed
                // phase above covers the time before it.
                spouseStartDate = retirementDate;
            }
            else
            {
                // Otherwise the person retires first or on the same date. The person's retirement
                // children pension runs alone until the day before the partner retires.
                benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, null, eventDate, planDate, family, person, null, false, false,
                    firstPillar.DisabilityRetirementChildrenPension, decimal.Zero, retirementDate, spouseRetirementDate.Value.AddDays(-1), firstPillar.DisabilityRetirementRelevantIncome, decimal.Zero, decimal.Zero, decimal.Zero, null, null, false));
            }

            // Final phase, open-ended: both retirement children pensions, starting when the later
            // of the two retires.
            benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, BenefitType.RetirementChildrenPension, eventDate, planDate, family, spouse, person, false, false,
                firstPillar.DisabilityRetirementChildrenPensionSpouse, firstPillar.DisabilityRetirementChildrenPension, spouseStartDate, null, firstPillar.DisabilityRetirementRelevantIncomeSpouse, decimal.Zero, firstPillar.DisabilityRetirementPensionSpouse, decimal.Zero, null, null, false));
        }
        else if (isCouple && spouse != null && retirementDate == spouseRetirementDate.Value)
        {
            // both reach the retirement age at the same time

            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementBothPension, false, retirementDate, null, decimal.Zero, person.Id, true));
            // The couple branches below run only when spouse is not null. That check comes before
            // .Value in each condition, so the nullable is never read empty. A married or
            // registered person with no spouse object gets no retirement pension from this method.
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementBothPensionSpouse, false, spouseRetirementDate.Value, null, decimal.Zero, spouse.Id, true));

            benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, BenefitType.RetirementChildrenPension, eventDate, planDate, family, person, spouse, false, false,
                firstPillar.DisabilityRetirementBothChildrenPension, firstPillar.DisabilityRetirementBothChildrenPensionSpouse, spouseRetirementDate.Value, null,
                firstPillar.DisabilityRetirementRelevantIncome, firstPillar.DisabilityRetirementRelevantIncomeSpouse, firstPillar.DisabilityRetirementBothPension, firstPillar.DisabilityRetirementBothPensionSpouse, null, null, false));
        }
        else if (isCouple && spouse != null && retirementDate < spouseRetirementDate.Value)
        {
            // person reaches the retirement age first

            DateTime singlePhaseEndDate = spouseRetirementDate.Value.AddDays(-1);

            // Single-phase retirement pension from the person's retirement date to the day before
            // the spouse retires. After that, the couple amounts take over.
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementPension, false, retirementDate, singlePhaseEndDate, decimal.Zero, person.Id, true));

            benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, BenefitType.RetirementChildrenPension, eventDate, planDate, family, person, spouse, false, false,
                firstPillar.DisabilityRetirementChildrenPension, decimal.Zero, retirementDate, singlePhaseEndDate,
                firstPillar.DisabilityRetirementRelevantIncome, firstPillar.DisabilityRetirementRelevantIncomeSpouse, firstPillar.DisabilityPension, decimal.Zero, null, null, false));

            // From the spouse's retirement both receive the couple ("Both") amounts, open-ended.
            DateTime coupleStartDate = spouseRetirementDate.Value;

            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementBothPension, false, coupleStartDate, null, decimal.Zero, person.Id, true));
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementBothPensionSpouse, false, coupleStartDate, null, decimal.Zero, spouse.Id, true));

            benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, BenefitType.RetirementChildrenPension, eventDate, planDate, family, person, spouse, false, false,
                firstPillar.DisabilityRetirementBothChildrenPension, firstPillar.DisabilityRetirementBothChildrenPensionSpouse, coupleStartDate, null,
                firstPillar.DisabilityRetirementBothRelevantIncome, firstPillar.DisabilityRetirementBothRelevantIncomeSpouse, firstPillar.DisabilityRetirementBothPension, firstPillar.DisabilityRetirementBothPensionSpouse, null, null, false));
        }
        else if (isCouple && spouse != null && spouseRetirementDate.Value < retirementDate)
        {
            // spouse reaches the retirement age first

            DateTime pensionStartDate = DateTimeHelper.Max(spouseRetirementDate.Value, disabilityStartDate);
            // Uses the later of the spouse's retirement and the disability start. If the spouse
            // retires two years before the person, with disability starting earlier, the earlier
            // disability pension ends the day before the spouse retires. This pension then runs
            // from that retirement to the day before the person retires, with the
            // DisabilityRetirementPension amount.
            if (retirementDate > pensionStartDate)
            {
                // Skipped when the person retires on or before pensionStartDate, which would leave
                // an empty period.
                benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.DisabilityPension, string.Empty, firstPillar.DisabilityRetirementPension, false, pensionStartDate, retirementDate.AddDays(-1), decimal.Zero, person.Id, true));
            }

            DateTime singlePhaseEndDate = retirementDate.AddDays(-1);

            // The spouse's own retirement pension covers only the single phase, up to the day
            // before the person retires.
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementPensionSpouse, false, spouseRetirementDate.Value, singlePhaseEndDate, decimal.Zero, spouse.Id, true));

            DateTime childrenStartDate = spouseRetirementDate.Value;
            // If the spouse retired before the disability started, the children pension for that
            // stretch is added with zero amounts. The following block then starts at the
            // disability start instead.
            if (spouseRetirementDate.Value < disabilityStartDate)
            {
                benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.DisabilityChildrenPension, BenefitType.RetirementChildrenPension, eventDate, planDate, family, person, spouse, false, false,
                    decimal.Zero, decimal.Zero, childrenStartDate, disabilityStartDate.AddDays(-1),
                    firstPillar.DisabilityRetirementRelevantIncome, firstPillar.DisabilityRetirementRelevantIncomeSpouse, firstPillar.DisabilityRetirementPension, firstPillar.DisabilityRetirementPensionSpouse, null, null, false));

                childrenStartDate = disabilityStartDate;
            }

            // Children pensions for the single phase, from childrenStartDate to the day before the
            // person retires.
            benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.DisabilityChildrenPension, BenefitType.RetirementChildrenPension, eventDate, planDate, family, person, spouse, false, false,
                firstPillar.DisabilityRetirementChildrenPension, firstPillar.DisabilityRetirementChildrenPensionSpouse, childrenStartDate, singlePhaseEndDate,
                firstPillar.DisabilityRetirementBothRelevantIncome, firstPillar.DisabilityRetirementBothRelevantIncomeSpouse, firstPillar.DisabilityRetirementPension, firstPillar.DisabilityRetirementPensionSpouse, null, null, false));

            // From the person's retirement both receive the couple amounts, open-ended, together
            // with the couple children pensions.
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementBothPension, false, retirementDate, null, decimal.Zero, person.Id, true));
            benefits.Add(CreateBenefit(EventType.Disability, eventDate, planDate, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, firstPillar.DisabilityRetirementBothPensionSpouse, false, retirementDate, null, decimal.Zero, spouse.Id, true));

            benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.Disability, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementChildrenPension, BenefitType.RetirementChildrenPension, eventDate, planDate, family, person, spouse, false, false,
                firstPillar.DisabilityRetirementBothChildrenPension, firstPillar.DisabilityRetirementBothChildrenPensionSpouse, retirementDate, null,
                firstPillar.DisabilityRetirementBothRelevantIncome, firstPillar.DisabilityRetirementBothRelevantIncomeSpouse, firstPillar.DisabilityRetirementBothPension, firstPillar.DisabilityRetirementBothPensionSpouse, null, null, false));
        }

        return benefits;
    }

    /// <summary>
    /// Adds third pillar insurance benefits. It returns early if person, its Providence,
    /// ThirdPillar or Policies is null, so it is safe to call with a null spouse. Offers are
    /// skipped unless includeOffers is set, and only benefits marked IncludeInAnalysis are read.
    /// </summary>
    private void AddThirdPillarInsuranceBenefits(Person person, DateTime eventDate, DateTime planDate, bool includeOffers)
    {
        if (person?.Providence?.ThirdPillar?.Policies == null)
            return;

        foreach (ThirdPillarInsurancePolicy policy in person.Providence.ThirdPillar.Policies)
        {
            if (!includeOffers && !policy.IsExisting)
                continue;

            foreach (ThirdPillarInsuranceBenefit benefit in policy.Benefits.Where(b => b.IncludeInAnalysis))
            {
                // Daily allowances are left out unless short-term disability is analysed; this
                // applies to the spouse's policies as well.
                if (!Settings.AnalyseIncludingShortTermDisability && benefit.BenefitType == BenefitType.DailyAllowance)
                    continue;

                // The illness and accident flags are combined into one event type, so a policy
                // benefit covering both yields a single entry.
                EventType benefitEventType = EventType.None;
                if ((benefit.Events & EventType.DisabilityIllness) == EventType.DisabilityIllness)
                    benefitEventType |= EventType.DisabilityIllness;
                if ((benefit.Events & EventType.DisabilityAccident) == EventType.DisabilityAccident)
                    benefitEventType |= EventType.DisabilityAccident;

                bool isDisabilityBenefit = benefit.Events.HasFlag(EventType.DisabilityIllness) || benefit.Events.HasFlag(EventType.DisabilityAccident);

                // Only the analysed person's disability benefits count as such. The partner's
                // policies contribute only through the retirement branch below.
                if (IsSamePerson(person) && isDisabilityBenefit)
                {
                    // The benefit's own description wins; the policy description is the fallback
                    // when it is null.
                    string description = benefit.Description ?? policy.Description;

                    // Capital is paid once at the start date, with no end date and no index.
                    if (benefit.IsCapital)
                    {
                        AddBenefit(benefitEventType, eventDate, planDate, PillarType.ThirdPillar, ProviderType.Policy, benefit.BenefitType, description, benefit.Amount, true, benefit.StartDate, null, decimal.Zero, person, policy.IsExisting);
                    }
                    else
                    {
                        DateTime? endDate = benefit.EndDate;
                        // A daily allowance with an end date is cut to end the day before the
                        // regular disability benefits start. This way it covers only the waiting
                        // period: an allowance running past that start is shortened, and a shorter
                        // one is kept as is.
                        if (endDate.HasValue && benefit.BenefitType == BenefitType.DailyAllowance)
                        {
                            DateTime benefitStartDate = CommonHelper.GetEventBenefitStartDate(EventCategoryType.Disability, eventDate, Settings);
                            endDate = DateTimeHelper.Min(benefit.EndDate.Value, benefitStartDate.AddDays(-1));
                        }

                        // A null IndexRate becomes zero, so the pension is not indexed.
                        AddBenefit(benefitEventType, eventDate, planDate, PillarType.ThirdPillar, ProviderType.Policy, benefit.BenefitType, description, benefit.Amount, false, benefit.StartDate, endDate, benefit.IndexRate.GetValueOrDefault(), person, policy.IsExisting);
                    }
                }

                // The partner's retirement benefits count toward the person's disability under the
                // combined Disability event. IsCapital and the benefit's own dates are kept, but
                // the description is always the policy's.
                if (benefit.Events.HasFlag(EventType.Retirement) && !IsSamePerson(person))
                {
                    AddBenefit(EventType.Disability, eventDate, planDate, PillarType.ThirdPillar, ProviderType.Policy, benefit.BenefitType, policy.Description, benefit.Amount, benefit.IsCapital, benefit.StartDate, benefit.EndDate, benefit.IndexRate.GetValueOrDefault(), person, policy.IsExisting);
                }
            }
        }
    }
}
