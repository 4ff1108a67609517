/*
 * Collects what a household receives when the insured person dies and hands it to the base class,
 * one source at a time, through AddBenefit and AddValidBenefits. GetBenefits builds the state
 * survivor, partner retirement and orphan pensions as one list. AddBenefitsForEvent runs that list
 * through ApplyPillar and EmploymentBenefitCalculator first, then adds vested benefits, third
 * pillar insurance and bank accounts, the partner's income and both partners' assets.
 * AnalyzeInsurance and AnalyzeBankAccount run once for the person and once for the partner, and
 * IsSamePerson picks death rules or retirement rules. The person's holdings keep their own death
 * flags, while the partner's retirement holdings are mapped onto both death events.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Child = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Child;
using Family = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Family;
using Person = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Person;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using LorroTia.SelneRel.BusinessObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using Providence.Calculation.Logic.Helper;
using Providence.Calculation.Logic;

/// <summary>
/// Builds the benefit list for a household when the insured person dies, by illness or by accident. It
/// combines the first pillar, the person's and the partner's second and third pillar holdings, the
/// partner's income and both partners' assets.
/// </summary>
internal class PensionBenefitAnalysis : BenefitEventCalculator
{
    /// <summary>
    /// All arguments go unchanged to BenefitEventCalculator; this class keeps no state of its own.
    /// </summary>
    public PensionBenefitAnalysis(EventCategoryType eventCategoryType, EventType eventType, DateTime dateTimeCalcFrom, DateTime dateTimeCalcTo, Family family, Person person, ProvidenceSettings providenceSettings) : base(eventCategoryType, eventType, dateTimeCalcFrom, dateTimeCalcTo, family, person, providenceSettings)
    {
    }

    /// <summary>
    /// The order of the steps is the order in which benefits reach the base class. The first pillar
    /// goes first because its list is also passed on to EmploymentBenefitCalculator.
    /// </summary>
    protected override void AddBenefitsForEvent(EventType eventType, DateTime dateTimeCalcFrom, DateTime dateTimeCalcTo, Family family, Person person, Person spouse)
    {
        // The first pillar list is built before anything is added to the base class, so later
        // steps cannot change it.
        var firstPillarBenefits = GetBenefits(dateTimeCalcFrom, dateTimeCalcTo, family, person, spouse);

        // Add first pillar event.
        ApplyPillar(firstPillarBenefits, EventType.DeathIllness | EventType.DeathAccident, PillarType.FirstPillar);
        // The same list that ApplyPillar received is passed on as input. What
        // EmploymentBenefitCalculator returns is added through AddValidBenefits rather than being
        // added directly.
        AddValidBenefits(EmploymentBenefitCalculator.CalculateBenefits(eventType, dateTimeCalcFrom, dateTimeCalcTo, family, person, spouse, firstPillarBenefits, EventCategoryType.Death, Settings));

        // With no partner, no partner pension fund benefits are collected. Everything else in this
        // method still runs.
        if(spouse != null)
        {
            // AnalysePartnerRegularBenefit chooses between the standard and the alternate
            // collection of the partner's pension fund benefits. Both are called with spouse in
            // the person position.
            var partnerBenefits = Settings.AnalysePartnerRegularBenefit
                ? EmploymentBenefitCalculator.CollectStandardBenefits(eventType, dateTimeCalcFrom, dateTimeCalcTo, family, spouse, Settings)
                : EmploymentBenefitCalculator.CollectAlternateBenefits(eventType, dateTimeCalcFrom, dateTimeCalcTo, family, spouse, Settings);
            // Partner pension fund benefits are added after the first pillar, so they come before
            // any vested benefit entries.
            this.AddValidBenefits(partnerBenefits);
        }

        // Add second pillar event (Vested Benefit Accounts).
        foreach (var vestedBenefitAccount in person.Providence.SecondPillar.PensionFund.VestedBenefitAccounts)
        {
            // person.Providence.SecondPillar.PensionFund is read with no null checks, so it must
            // be set for every person. For accounts, IncludeInAnalysis is checked on each benefit.
            // For policies below, it is checked on the policy.
            foreach (var vestedBenefitAccountBenefit in vestedBenefitAccount.Benefits)
            {
                // An excluded benefit is skipped even if it carries a death flag.
                if (!vestedBenefitAccountBenefit.IncludeInAnalysis)
                    continue;
                // One of the two death flags is enough. For example, a benefit flagged only
                // DeathAccident passes, while one flagged only Retirement is skipped.
                if (!vestedBenefitAccountBenefit.EventType.HasFlag(EventType.DeathIllness) && !vestedBenefitAccountBenefit.EventType.HasFlag(EventType.DeathAccident))
                    continue;

                // & binds tighter than |, so this keeps only the two death flags of the benefit.
                // For example, DeathIllness | Retirement becomes DeathIllness. The account balance is dated from
                // dateTimeCalcFrom with no end date.
                this.AddBenefit(vestedBenefitAccountBenefit.EventType & EventType.DeathIllness | vestedBenefitAccountBenefit.EventType & EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.SecondPillar, ProviderType.Bank, BenefitType.BankAccount, vestedBenefitAccount.Description, vestedBenefitAccountBenefit.AmountAtWithdrawalDate, true, dateTimeCalcFrom, null, 0, person, true);
            }
        }

        // Add second pillar event (Vested Benefit Policies).
        foreach (var vestedBenefitPolicy in person.Providence.SecondPillar.PensionFund.VestedBenefitPolicies.Where(m => m.IncludeInAnalysis))
        {
            // Every benefit of an included policy is examined, because policy benefits are not
            // filtered by IncludeInAnalysis themselves.
            foreach (var vestedBenefitPolicyBenefit in vestedBenefitPolicy.VestedBenefitPolicyBenefits)
            {
                // Same death flag test as for the accounts: either flag lets the benefit through.
                if (!vestedBenefitPolicyBenefit.EventType.HasFlag(EventType.DeathIllness) && !vestedBenefitPolicyBenefit.EventType.HasFlag(EventType.DeathAccident))
                    continue;

                // Only capital benefits of vested benefit policies are added; pension benefits
                // from these policies are skipped here.
                if (!vestedBenefitPolicyBenefit.IsCapital)
                    continue;

                // Unlike the account balances, a policy capital keeps the benefit's own StartDate
                // and EndDate. The combined death flags still give one entry per benefit.
                AddBenefit(vestedBenefitPolicyBenefit.EventType & EventType.DeathIllness | vestedBenefitPolicyBenefit.EventType & EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.SecondPillar, ProviderType.Policy, BenefitType.DeathCapital, vestedBenefitPolicy.Description, vestedBenefitPolicyBenefit.Amount, true, vestedBenefitPolicyBenefit.StartDate, vestedBenefitPolicyBenefit.EndDate, 0, person, true);
            }
        }

        // Add third pillar event (Vested Benefit Insurance Policies).
        AnalyzeInsurance(person, dateTimeCalcFrom, dateTimeCalcTo, Settings.AnalyseIncludingOffers);

        // Add third pillarEvent (Vested Benefit Account).
        AnalyzeBankAccount(person, dateTimeCalcFrom, dateTimeCalcTo, Settings.AnalyseIncludingOffers, family, Person);

        // Add partner's retirement assets.
        if (spouse != null)
        {
            // Only spouse.Providence is checked. SecondPillar and PensionFund below must be set
            // whenever Providence is.
            if (spouse.Providence != null)
            {
                // Add second pillar event (Vested Benefit Policies).
                foreach (VestedBenefitPolicy vestedBenefitPolicy in spouse.Providence.SecondPillar.PensionFund.VestedBenefitPolicies.Where(m => m.IncludeInAnalysis))
                {
                    // IncludeInAnalysis is only applied at policy level by the Where above, not on
                    // each benefit.
                    foreach (VestedBenefitPolicyBenefit vestedBenefitPolicyBenefit in vestedBenefitPolicy.VestedBenefitPolicyBenefits)
                    {
                        // For the partner, benefits flagged Retirement are used, not the death
                        // flags. Their retirement capital is counted as available to the
                        // household on either event of the insured person.
                        if (!vestedBenefitPolicyBenefit.EventType.HasFlag(EventType.Retirement)) continue;
                        // Only capital is taken from the partner's retirement policies, added as
                        // RetirementCapital with the benefit's own dates.
                        if (!vestedBenefitPolicyBenefit.IsCapital) continue;

                        // The entry is tied to spouse, not person, and always covers both death
                        // events, whatever death flags the benefit itself has.
                        AddBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.SecondPillar, ProviderType.Policy, BenefitType.RetirementCapital, vestedBenefitPolicy.Description, vestedBenefitPolicyBenefit.Amount, true, vestedBenefitPolicyBenefit.StartDate, vestedBenefitPolicyBenefit.EndDate, 0, spouse, true);
                    }
                }

                // Add second pillar event (Vested Benefit Accounts).
                foreach (VestedBenefitAccount vestedBenefitAccount in spouse.Providence.SecondPillar.PensionFund.VestedBenefitAccounts)
                {
                    // Partner accounts must pass both IncludeInAnalysis and the Retirement flag.
                    // Death flags on these benefits are never looked at.
                    foreach (VestedBenefitAccountBenefit vestedBenefitAccountBenefit in vestedBenefitAccount.Benefits)
                    {
                        // Checked per benefit, in the same way as for the person's own accounts.
                        if (!vestedBenefitAccountBenefit.IncludeInAnalysis) continue;
                        // For example, a benefit flagged DeathIllness only is skipped for the
                        // partner, even though it would count for the person.
                        if (!vestedBenefitAccountBenefit.EventType.HasFlag(EventType.Retirement)) continue;

                        // The partner's account balance starts at its withdrawal date, not at
                        // dateTimeCalcFrom as it does for the person's own accounts.
                        DateTime dateOfWithdraw = vestedBenefitAccountBenefit.WithdrawalDate;
                        // The amount at withdrawal date is used as it is, with no end date and no
                        // index rate.
                        decimal amount = vestedBenefitAccountBenefit.AmountAtWithdrawalDate;
                        // The ninth argument is true here as for every capital or balance entry in
                        // this class; it is false only for pensions.
                        AddBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.SecondPillar, ProviderType.Bank, BenefitType.BankAccount, vestedBenefitAccount.Description, amount, true, dateOfWithdraw, null, 0, spouse, true);
                    }
                }

                // Add third pillar event (Vested Benefit Insurance Policies).
                AnalyzeInsurance(spouse, dateTimeCalcFrom, dateTimeCalcTo, Settings.AnalyseIncludingOffers);

                // Add third pillarEvent (Vested Benefit Account).
                AnalyzeBankAccount(spouse, dateTimeCalcFrom, dateTimeCalcTo, Settings.AnalyseIncludingOffers, family, Person);
            }
        }

        // Add partner's income.
        this.AddValidBenefits(new IncomeBenefitCalculator().CalculateIncomeBenefits(EventCategoryType.Death, dateTimeCalcFrom, dateTimeCalcTo, family, spouse, Settings));

        // Add assets of the person.
        this.AddValidBenefits(new AssetBenefitCalculator().CalculateAssetBenefits(EventCategoryType.Death, dateTimeCalcFrom, dateTimeCalcTo, Settings.AnalyseIncludingOffers, family, person, Settings, null));

        // Add assets of the partner.
        this.AddValidBenefits(new AssetBenefitCalculator().CalculateAssetBenefits(EventCategoryType.Retirement, dateTimeCalcFrom, dateTimeCalcTo, Settings.AnalyseIncludingOffers, family, spouse, Settings, EventType.DeathAccident | EventType.DeathIllness));
    }

    /// <summary>
    /// Adds third pillar bank balances. The person's own accounts count for death by illness and
    /// by accident separately. A partner's accounts count only through their Pension benefits, which apply to
    /// both events.
    /// </summary>
    private void AnalyzeBankAccount(Person person, DateTime dateTimeCalcFrom, DateTime dateTimeCalcTo, bool analyseIncludingOffers, Family family, Person affectedPerson)
    {
        // If any link in this chain is null, the method returns and adds nothing for that person.
        if (person is null || person.Providence is null || person.Providence.ThirdPillar is null || person.Providence.ThirdPillar.BankAccounts is null)
            return;

        // Add third pillar event.
        foreach (var bankAccount in person.Providence.ThirdPillar.BankAccounts)
        {
            // Offers, meaning accounts with IsExisting false, count only when
            // analyseIncludingOffers is set. The last AddBenefit argument carries IsExisting, so
            // offers stay marked as such.
            if (!analyseIncludingOffers)
            {
                // An offer is skipped with all its benefits when offers are not analysed.
                if (!bankAccount.IsExisting)
                    continue;
            }

            // A benefit flagged DeathIllness | DeathAccident with 50,000 at withdrawal passes both
            // checks below. For the person, it yields two separate entries of 50,000, one per
            // event, not one combined entry as in the second pillar.
            foreach (var bankBenefit in bankAccount.Benefits)
            {
                // Death by illness.
                if ((EventType.DeathIllness & bankBenefit.EventType) == EventType.DeathIllness)
                {
                    // IncludeInAnalysis is only checked in the two death branches.
                    if (bankBenefit.IncludeInAnalysis)
                    {
                        // For a partner, IsSamePerson returns false, so neither death branch adds
                        // anything for a partner account.
                        if (IsSamePerson(person))
                        {
                            // The person's own balance is dated from dateTimeCalcFrom with no end,
                            // like the vested benefit accounts.
                            this.AddBenefit(EventType.DeathIllness, dateTimeCalcFrom, dateTimeCalcTo, PillarType.ThirdPillar, ProviderType.Bank, BenefitType.BankAccount, bankAccount.Description, bankBenefit.AmountAtWithdrawalDate, true, dateTimeCalcFrom, null, 0, person, bankAccount.IsExisting);
                        }
                    }
                }

                // Death by accident.
                if ((EventType.DeathAccident & bankBenefit.EventType) == EventType.DeathAccident)
                {
                    // The same checks as for death by illness, evaluated again independently of
                    // that branch.
                    if (bankBenefit.IncludeInAnalysis)
                    {
                        // Only the person's own accounts pass.
                        if (IsSamePerson(person))
                        {
                            // This entry is separate from the illness entry, so a benefit with
                            // both flags appears twice.
                            this.AddBenefit(EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.ThirdPillar, ProviderType.Bank, BenefitType.BankAccount, bankAccount.Description, bankBenefit.AmountAtWithdrawalDate, true, dateTimeCalcFrom, null, 0, person, bankAccount.IsExisting);
                        }
                    }
                }

                // Pension.
                if (!IsSamePerson(person) && (EventType.Retirement & bankBenefit.EventType) == EventType.Retirement)
                {
                    // This branch runs for retirement benefits of anyone other than the person,
                    // whatever IncludeInAnalysis holds.
                    DateTime dateOfWithdraw = bankBenefit.WithdrawalDate;
                    // No index rate is applied; the balance is taken at its withdrawal date.
                    decimal amount = bankBenefit.AmountAtWithdrawalDate;

                    // Dated from the withdrawal date, like the partner's vested benefit accounts,
                    // and tied to the partner through person.
                    this.AddBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.ThirdPillar, ProviderType.Bank, BenefitType.BankAccount, bankAccount.Description, amount, true, dateOfWithdraw, null, 0, person, bankAccount.IsExisting);
                }
            }
        }
    }

    /// <summary>
    /// Overrides the base class start date. The family and person arguments are ignored.
    /// </summary>
    protected override DateTime GetBenefitStartDate(DateTime dateTimeCalcFrom, DateTime dateTimeCalcTo, Family family, Person person)
    {
        // Every event analysed here starts at the beginning of the calculation period.
        return dateTimeCalcFrom;
    }

    /// <summary>
    /// Returns the state (OASI) survivor benefits: widow pension, the partner's own retirement
    /// pension and orphan pensions. Widow and retirement entries exist only when spouse is set.
    /// The orphan entries at the end are always calculated.
    /// </summary>
    public override List<Benefit> GetBenefits(DateTime dateTimeCalcFrom, DateTime dateTimeCalcTo, Family family, Person person, Person spouse)
    {
        // person.Providence.FirstPillar is read below with no null checks, so it must be set even
        // when there is no spouse.
        List<Benefit> benefits = new List<Benefit>();

        // Survivor, partner retirement and spouse based orphan entries all depend on a partner.
        // The orphan entries after this block do not.
        if (spouse != null)
        {
            // The partner's OASI retirement date depends on gender, birth date and the calculation
            // year. It caps the survivor pensions and starts the retirement pension.
            DateTime pensionDate = RetirementDateLogic.GetOasiRetirementDate(spouse.Gender, spouse.DateOfBirth, dateTimeCalcFrom.Year);

            // There are two rule sets. For calculation years up to and including 2022, the
            // survivor pension ends with the youngest child's benefits. Later years need only some
            // child and end the day before the partner's retirement date.
            if (dateTimeCalcFrom.Year <= 2022)
            {
                // The youngest child is the one with the latest DateOfBirth. If Children is null,
                // child is null and nothing is added.
                Child child = family.Children?.OrderByDescending(c => c.DateOfBirth)?.FirstOrDefault();

                // && binds tighter than ||, so this reads (married and partner male) or
                // concubinage. For example, a female partner in concubinage passes, a female
                // married partner does not.
                if (family.Partnership == PartnershipType.Marriage && spouse.Gender == GenderType.Male || family.Partnership == PartnershipType.Concubinage)
                {
                    // Without children, this rule set grants no survivor pension to these
                    // partners.
                    if (child != null)
                    {
                        // Both conditions must hold. The period must start before the child's
                        // benefit end date, and the partner must reach OASI age in a later year
                        // than the start year.
                        if (dateTimeCalcFrom < ChildrenHelper.GetChildBenefitEndDate(child, dateTimeCalcFrom.Year) && pensionDate.Year > dateTimeCalcFrom.Year)
                        {
                            // The capped end date is built from GetStandardChildBenefitEndDate,
                            // not from the date checked just above.
                            DateTime finalDate = ChildrenHelper.GetStandardChildBenefitEndDate(child, dateTimeCalcFrom.Year);
                            // The earlier of the two dates wins. With pension date 2030-03-31 and
                            // child end 2028-06-30, the end is 2028-06-30. With child end
                            // 2031-01-31, the end is 2030-03-30.
                            DateTime endDate = pensionDate > finalDate ? finalDate : pensionDate.AddDays(-1);

                            // The amount is the person's SurvivorsPension, tied to person.Id, with
                            // false in the capital position because it is a pension.
                            benefits.Add(this.CreateBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.SurvivorPension, string.Empty, person.Providence.FirstPillar.SurvivorsPension, false, dateTimeCalcFrom, endDate, 0, person.Id, true));
                        }
                    }
                }
            }
            else
            {
                // From 2023 on, only the existence of children matters, not their ages.
                ICollection<Child> children = family.Children;

                // The same partner condition as in the earlier rule set.
                if (family.Partnership == PartnershipType.Marriage && spouse.Gender == GenderType.Male || family.Partnership == PartnershipType.Concubinage)
                {
                    // A null collection and an empty one both lead to no survivor pension in this
                    // branch.
                    if (children != null)
                    {
                        // Any number of children above zero qualifies.
                        if (children.Count > 0)
                        {
                            // If the partner reaches OASI age in the start year or earlier, no
                            // survivor pension is added.
                            if (pensionDate.Year > dateTimeCalcFrom.Year)
                            {
                                // The survivor pension stops the day before the partner's
                                // retirement pension begins.
                                DateTime endDate = pensionDate.AddDays(-1);

                                // Identical to the pre-2023 entry except for the end date.
                                benefits.Add(this.CreateBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.SurvivorPension, string.Empty, person.Providence.FirstPillar.SurvivorsPension, false, dateTimeCalcFrom, endDate, 0, person.Id, true));
                            }
                        }
                    }
                }
            }

            // The ages are computed with the flag true and then false; the larger of the two is
            // used below.
            int ageOfLatestChild = ChildrenHelper.GetAgeOfLatestChild(family.Children, dateTimeCalcFrom, true);
            // A null Children collection is passed as it is.
            int ageOfLatestChildOfAll = ChildrenHelper.GetAgeOfLatestChild(family.Children, dateTimeCalcFrom, false);

            // The larger of the two ages is taken. For example, 7 and 12 give 12.
            int ageOfYoungestChild = ageOfLatestChild >= ageOfLatestChildOfAll ? ageOfLatestChild : ageOfLatestChildOfAll;

            // This widow branch and the branches above need different partnerships or genders, so
            // at most one of them adds a survivor pension.
            if (family.Partnership == PartnershipType.Marriage && spouse.Gender == GenderType.Female)
            {
                // Children count only if the collection is non-empty and ageOfYoungestChild is
                // below 100.
                bool hasChildren = family.Children != null && family.Children.Any() && ageOfYoungestChild < 100;

                // Without children, the widow must be at least 45 years old and married for at least five years.
                if (hasChildren || (AgeLogic.GetAge(dateTimeCalcFrom, spouse.DateOfBirth) >= 45 && family.DateOfMarriage.HasValue && AgeLogic.GetAge(dateTimeCalcFrom, family.DateOfMarriage.Value) >= 5))
                {
                    // For example, calculating from 2025 with a pension date of 2025-11-30 adds no
                    // widow pension, because the years are equal.
                    if (pensionDate.Year > dateTimeCalcFrom.Year)
                    {
                        // As in the branches above, the pension stops the day before the partner's
                        // retirement pension.
                        DateTime endDate = pensionDate.AddDays(-1);
                        // Same amount, dates and owner as the other survivor pension entries.
                        benefits.Add(this.CreateBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.SurvivorPension, string.Empty, person.Providence.FirstPillar.SurvivorsPension, false, dateTimeCalcFrom, endDate, 0, person.Id, true));
                    }
                }
            }

            // The partner's retirement pension starts at pensionDate with no end date, and is tied
            // to spouse.Id rather than person.Id.
            benefits.Add(this.CreateBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.RetirementPension, string.Empty, person.Providence.FirstPillar.DeathRetirementPensionSpouse, false, pensionDate, null, 0, spouse.Id, true));
            // These orphan pensions start at the partner's retirement date and use the retirement
            // orphan and children amounts. They follow on from the orphan entries added below,
            // which end the day before that date.
            benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.DeathIllness | EventType.DeathAccident, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.OrphanPension, BenefitType.OrphanPension, dateTimeCalcFrom, dateTimeCalcTo, family, person, spouse, false, false, person.Providence.FirstPillar.DeathRetirementOrphanPension, person.Providence.FirstPillar.DeathRetirementChildrenPensionSpouse, pensionDate, null, person.Providence.FirstPillar.RiskRelevantIncome, 0, person.Providence.FirstPillar.SurvivorsPension, 0, null, null, false));
        }

        // With no partner, the orphan pensions get no end date; otherwise they end the day before
        // the partner's OASI retirement date.
        DateTime? orphansPensionEndDate = spouse == null
            ? default(DateTime?)
            : RetirementDateLogic.GetOasiRetirementDate(spouse.Gender, spouse.DateOfBirth, dateTimeCalcFrom.Year).AddDays(-1);

        // This always runs, with or without a partner. Missing partner values become null for the
        // risk relevant income and 0 for the survivors pension.
        benefits.AddRange(new ChildrenPensionCalculator().CalculateBenefits(EventType.DeathIllness | EventType.DeathAccident, PillarType.FirstPillar, ProviderType.Oasi, BenefitType.OrphanPension, BenefitType.OrphanPension, dateTimeCalcFrom, dateTimeCalcTo, family, person, spouse, false, false, person.Providence.FirstPillar.OrphansPension, 0, dateTimeCalcFrom, orphansPensionEndDate, person.Providence.FirstPillar.RiskRelevantIncome, spouse?.Providence?.FirstPillar?.RiskRelevantIncome, person.Providence.FirstPillar.SurvivorsPension, spouse?.Providence?.FirstPillar?.SurvivorsPension ?? 0, person.Providence.FirstPillar.FullOrphansPension, 0, true));

        // The list is returned without ApplyPillar; AddBenefitsForEvent applies it to this list.
        return benefits;
    }

    /// <summary>
    /// Adds third pillar insurance. For the person's own policies, death benefits (illness, accident)
    /// are added as capital or as pension. For a partner's policies, Pension benefits are added as
    /// retirement capital or as an indexed pension for both events.
    /// </summary>
    private void AnalyzeInsurance(Person person, DateTime dateTimeCalcFrom, DateTime dateTimeCalcTo, bool analyseIncludingOffers)
    {
        // A null person, or any missing link down to Policies, means nothing is added.
        if (person is null || person.Providence is null || person.Providence.ThirdPillar is null || person.Providence.ThirdPillar.Policies is null)
            return;

        // Add third pillarEvent (Vested Benefit Insurance Policies).
        foreach (var insurancePolicy in person.Providence.ThirdPillar.Policies)
        {
            // As for bank accounts, offers are skipped unless analyseIncludingOffers is set, and
            // IsExisting is passed on with each entry.
            if (!analyseIncludingOffers)
            {
                if (!insurancePolicy.IsExisting)
                    continue;
            }
            // Each benefit takes at most one of the two branches below, so each benefit adds at
            // most one entry.
            foreach (var insuranceBenefit in insurancePolicy.Benefits)
            {
                // A partner's retirement benefit is added without checking IncludeInAnalysis. A
                // partner's benefit without the Retirement flag adds nothing.
                if (!IsSamePerson(person) && (EventType.Retirement & insuranceBenefit.Events) == EventType.Retirement)
                {
                    // Capital starts at StartDate with no end and no index. A pension also gets
                    // EndDate and the index rate.
                    if (insuranceBenefit.IsCapital)
                    {
                        // Added as RetirementCapital for both death events, with the ninth
                        // argument true as for all capital entries.
                        this.AddBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.ThirdPillar, ProviderType.Policy, BenefitType.RetirementCapital, insurancePolicy.Description, insuranceBenefit.Amount, true, insuranceBenefit.StartDate, null, 0, person, insurancePolicy.IsExisting);
                    }
                    else
                    {
                        // The amount is used as it stands.
                        decimal amountRelevant = insuranceBenefit.Amount;
                        // A missing IndexRate becomes 0.
                        this.AddBenefit(EventType.DeathIllness | EventType.DeathAccident, dateTimeCalcFrom, dateTimeCalcTo, PillarType.ThirdPillar, ProviderType.Policy, BenefitType.RetirementPension, insurancePolicy.Description, amountRelevant, false, insuranceBenefit.StartDate, insuranceBenefit.EndDate, insuranceBenefit.IndexRate.GetValueOrDefault(), person, insurancePolicy.IsExisting);
                    }
                }
                else if (IsSamePerson(person))
                {
                    // Either death flag lets the person's own benefit through.
                    if (((EventType.DeathIllness & insuranceBenefit.Events) == EventType.DeathIllness) || ((EventType.DeathAccident & insuranceBenefit.Events) == EventType.DeathAccident))
                    {
                        // IncludeInAnalysis is checked only for the person's own benefits.
                        if (insuranceBenefit.IncludeInAnalysis)
                        {
                            // Collects only the two death flags, so one entry covers
                            // every event the benefit names.
                            EventType analyseDeath = default(EventType);
                            // For example, Events of DeathAccident | Retirement gives
                            // DeathAccident alone.
                            if (insuranceBenefit.Events.HasFlag(EventType.DeathIllness))
                            {
                                // Flags are OR-ed in, so a benefit naming both events ends up with
                                // DeathIllness | DeathAccident.
                                analyseDeath |= EventType.DeathIllness;
                            }
                            // Checked independently of the illness flag.
                            if (insuranceBenefit.Events.HasFlag(EventType.DeathAccident))
                            {
                                // analyseDeath always has at least one flag here, because the
                                // check above required one.
                                analyseDeath |= EventType.DeathAccident;
                            }

                            // Capital becomes DeathCapital; anything else becomes a
                            // SurvivorPension with an end date and an index.
                            if (insuranceBenefit.IsCapital)
                            {
                                // Only the start year is compared, not the full date.
                                DateTime startDate = insuranceBenefit.StartDate;
                                // A capital benefit whose start year lies after dateTimeCalcFrom's year
                                // is skipped entirely for this benefit.
                                if (startDate.Year > dateTimeCalcFrom.Year)
                                {
                                    // This continue moves to the next benefit of the same policy.
                                    // For example, calculating from 2024, a start date of
                                    // 2026-01-01 is skipped, while 2024-12-31 is kept.
                                    continue;
                                }

                                // The capital carries no end date and no index rate.
                                this.AddBenefit(analyseDeath, dateTimeCalcFrom, dateTimeCalcTo, PillarType.ThirdPillar, ProviderType.Policy, BenefitType.DeathCapital, insurancePolicy.Description, insuranceBenefit.Amount, true, insuranceBenefit.StartDate, null, 0, person, insurancePolicy.IsExisting);
                            }
                            else
                            {
                                // The pension keeps the benefit's EndDate and the index rate, or 0
                                // when none is set.
                                this.AddBenefit(analyseDeath, dateTimeCalcFrom, dateTimeCalcTo, PillarType.ThirdPillar, ProviderType.Policy, BenefitType.SurvivorPension, insurancePolicy.Description, insuranceBenefit.Amount, false, insuranceBenefit.StartDate, insuranceBenefit.EndDate, insuranceBenefit.IndexRate.GetValueOrDefault(), person, insurancePolicy.IsExisting);
                            }
                        }
                    }
                }
            }
        }
    }
}
