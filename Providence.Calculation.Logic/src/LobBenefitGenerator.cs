/*
 * Turns the pension fund policies of one employment into dated benefit entries for retirement,
 * disability and death scenarios of a person and of that person's children or partner. The public
 * entry points only dispatch. GetEventBenefits picks generators by event category and adds their
 * output together with the employment. GetPensionBenefits and GetRetirementPlanBenefits combine
 * the adult and child retirement generators for the regular OASI date and for the desired ages.
 * Each private generator walks employment.PensionFundPolicies, reads amounts from the policy (with
 * or without interest where the settings say so), derives dates from RetirementDateLogic or a
 * waiting period, and appends entries through AddBenefit. Child generators first split time into
 * periods, each with a count of children in education, and scale the amounts by that count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Employment = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Employment;
using Family = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Family;
using Person = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Person;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;
using Providence.Calculation.Logic.Helper;
using Benefit = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.Benefit;
using EventCategoryType = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.EventCategoryType;
using EventType = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.EventType;

// ReSharper disable TooManyDependencies

internal static class LobBenefitGenerator
{
    #region Generate benefit that meets an event

    /// <summary>
    /// Generates the benefits of the LOB that realize a specified <see cref="EventCategoryType"/> for a given person
    /// </summary>
    /// <param name="eventCategoryType">The realized event category</param>
    /// <param name="eventType">The event type of the event</param>
    /// <param name="employment">The employment</param>
    /// <param name="fromDate"> The start date of the year for which the current calculation package is made </param>
    /// <param name="toDate">The end date of the year for which the current calculation package is made</param>
    /// <param name="providenceSettings">The provided settings</param>
    /// <param name="family">The family</param>
    /// <param name="personLeading">The person for which the current calculation package is made</param>
    /// <param name="personAffected">The person that realizes an event with the personLeading</param>
    /// <returns>List of benefits that LOB provides for a given event</returns>
    public static List<EmploymentBenefit> GetEventBenefits(EventCategoryType eventCategoryType,
        EventType eventType, Employment employment, DateTime fromDate, DateTime toDate, ProvidenceSettings providenceSettings,
        Family family, Person personLeading, Person personAffected)
    {
        // Collects the output of every generator whose category matches, adding each batch through
        // AddEmploymentBenefits together with the employment it came from.
        var benefits = new List<EmploymentBenefit>();

        // The three category checks are independent ifs, so only one block runs for a given value.
        // Retirement uses the desired-age generators, as GetRetirementPlanBenefits does, rather
        // than the regular-date ones used by GetPensionBenefits.
        if (eventCategoryType == EventCategoryType.Retirement)
        {
            benefits.AddEmploymentBenefits(employment,
                GenerateLobRetirementBenefits(eventType, fromDate, toDate, providenceSettings, personLeading, employment));

            benefits.AddEmploymentBenefits(employment,
                GenerateLobRetirementBenefitsForChildren(eventType, fromDate, toDate, providenceSettings, family, personLeading, employment));
        }

        // Disability combines four sources: the person's disability pensions, retirement benefits
        // following a disability by illness, disability pensions for the children, and the
        // children's retirement pensions after disability. Only the first and last of these look
        // at eventType. The other two tag their entries with fixed event types.
        if (eventCategoryType == EventCategoryType.Disability)
        {
            benefits.AddEmploymentBenefits(employment,
                GenerateDisabilityIllnessAccidentBenefit(eventType, fromDate, toDate, providenceSettings, personLeading, employment));

            benefits.AddEmploymentBenefits(employment,
                GenerateRetirementBenefitsAfterDisability(fromDate, toDate, providenceSettings, personLeading, employment));

            benefits.AddEmploymentBenefits(employment,
                GenerateDisabilityIllnessAccidentBenefitsForChildren(fromDate, toDate, providenceSettings, family, personLeading, employment));

            benefits.AddEmploymentBenefits(employment,
                GenerateRetirementBenefitsForChildrenAfterDisability(eventType, fromDate, toDate, providenceSettings, family, personLeading, employment));
        }

        // Death is the only category that uses personAffected, which decides whether a survivor
        // benefit for the partner is produced at all.
        if (eventCategoryType == EventCategoryType.Death)
        {
            benefits.AddEmploymentBenefits(employment,
                GenerateDeathIllnessAccidentBenefit(fromDate, toDate, providenceSettings, family, personLeading, personAffected, employment));

            benefits.AddEmploymentBenefits(employment,
                GenerateBenefitsForOrphan(fromDate, toDate, providenceSettings, family, personLeading, employment));
        }

        // If event doesn't have category it will return empty list
        return benefits;
    }

    #endregion Generate benefit that meets an event

    #region Generate benefit for a future point in time (for future projection)

    /// <summary>
    /// Gets the retirement benefits of the LOB at the oasi retirement date for a given person
    /// </summary>
    /// <param name="eventType">The event type of the event</param>
    /// <param name="employment">The employment</param>
    /// <param name="fromDate"> The start date of the year for which the current calculation package is made </param>
    /// <param name="toDate">The end date of the year for which the current calculation package is made</param>
    /// <param name="providenceSettings">The provided settings</param>
    /// <param name="family">The family</param>
    /// <param name="personLeading">The person</param>
    /// <returns>List of benefits that LOB provides for a given event</returns>
    public static List<Benefit> GetPensionBenefits(EventType eventType, Employment employment, DateTime fromDate,
        DateTime toDate, ProvidenceSettings providenceSettings, Family family, Person personLeading)
    {
        // Projection at the regular OASI retirement date. The adult pension and capital entries
        // are added first and the children's retirement pensions after them, so adult entries come
        // before child entries in the result.
        var benefits = new List<Benefit>();
        benefits.AddRange(GenerateRetirementBenefits(eventType, fromDate, toDate, providenceSettings, personLeading, employment));
        benefits.AddRange(GenerateRetirementBenefitsForChildren(eventType, fromDate, toDate, providenceSettings, family, personLeading, employment));
        return benefits;
    }

    /// <summary>
    /// Gets the benefits of the LOB that would be provided in the future for a given person
    /// at the desired ages of retirement
    /// </summary>
    /// <param name="eventType">The event type of the event</param>
    /// <param name="employment">The employment</param>
    /// <param name="fromDate"> The start date of the year for which the current calculation package is made </param>
    /// <param name="toDate">The end date of the year for which the current calculation package is made</param>
    /// <param name="providenceSettings">The provided settings</param>
    /// <param name="family">The family</param>
    /// <param name="personLeading">The person</param>
    /// <returns>List of benefits that LOB provides for a given event</returns>
    public static List<Benefit> GetRetirementPlanBenefits(EventType eventType, Employment employment, DateTime fromDate,
        DateTime toDate, ProvidenceSettings providenceSettings, Family family, Person personLeading)
    {
        // Same composition as GetPensionBenefits, but driven by the policy's desired retirement
        // ages. These can add an early phase at the first desired age before the final phase at
        // the final desired age.
        var benefits = new List<Benefit>();
        benefits.AddRange(GenerateLobRetirementBenefits(eventType, fromDate, toDate, providenceSettings, personLeading, employment));
        benefits.AddRange(GenerateLobRetirementBenefitsForChildren(eventType, fromDate, toDate, providenceSettings, family, personLeading, employment));
        return benefits;
    }

    #endregion Generate benefit for a future point in time (for future projection)

    /// <summary>
    /// Generates lob retirement benefits at the oasi regular retirement date for a person (no children retirement benefits are taken into account)
    /// </summary>
    private static List<Benefit> GenerateRetirementBenefits(EventType eventType, DateTime fromDate, DateTime toDate,
        ProvidenceSettings providenceSettings, Person personLeading, Employment employment)
    {
        // Returns an empty list when there is no person. Otherwise it adds one pension entry and
        // one capital entry per policy, both starting at the same OASI date.
        var benefits = new List<Benefit>();

        if (personLeading == null)
        {
            return benefits;
        }

        // Get the date of the oasi regular retirement
        var retirementDate = RetirementDateLogic.GetOasiRetirementDate(personLeading.Gender, personLeading.DateOfBirth, fromDate.Year);

        // The OASI date depends only on the person and the year, so it is computed once before the
        // loop and shared by every policy.
        foreach (PensionFundPolicy pensionFundPolicy in employment.PensionFundPolicies)
        {
            // The provider type follows the policy type and tags every entry produced for this
            // policy.
            var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

            // RetirementCapitalQuota splits the regular retirement benefit between annuity and
            // lump sum: the pension keeps the share 1 − quota and the capital below takes the
            // share quota. Example: quota 0.25 with a pension amount of 2000 gives 1500 per month,
            // and a capital amount of 400000 gives 100000.
            decimal retirementMonthlyPension = (providenceSettings.LobBenefitsWithInterest
                ? pensionFundPolicy.RetirementPensionWithInterests.RegularRetirement
                : pensionFundPolicy.RetirementPension.RegularRetirement) * (decimal.One - pensionFundPolicy.RetirementCapitalQuota);

            // Generate monthly regular retirement benefits
            benefits.AddBenefit(
                eventType,
                fromDate,
                toDate,
                PillarType.SecondPillar,
                providerType,
                BenefitType.RetirementPension,
                pensionFundPolicy.Description,
                retirementMonthlyPension,
                false,
                retirementDate,
                null,
                0m,
                personLeading.Id,
                true);

            // The capital reads its own capital fields instead of converting the pension, and
            // applies the quota directly. So quota 0 gives a capital amount of zero, and quota 1
            // gives a pension amount of zero above. The true flag in this position is passed for
            // capital entries and false for pension entries throughout this class.
            decimal retirementCapital = (providenceSettings.LobBenefitsWithInterest
                                            ? pensionFundPolicy.RetirementCapitalWithInterests.RegularRetirement
                                            : pensionFundPolicy.RetirementCapital.RegularRetirement)
                                        * pensionFundPolicy.RetirementCapitalQuota;

            // Generate capital retirement benefits
            benefits.AddBenefit(
                eventType,
                fromDate,
                toDate,
                PillarType.SecondPillar,
                providerType,
                BenefitType.RetirementCapital,
                pensionFundPolicy.Description,
                retirementCapital,
                true,
                retirementDate,
                null,
                0m,
                personLeading.Id,
                true);
        }
        return benefits;
    }

    /// <summary>
    /// Generates lob retirement benefits at the oasi regular retirement date for the children of a person
    /// </summary>
    private static List<Benefit> GenerateRetirementBenefitsForChildren(EventType eventType, DateTime fromDate,
        DateTime toDate, ProvidenceSettings providenceSettings, Family family, Person personLeading, Employment employment)
    {
        // Returns an empty list when there is no person. Otherwise, for each policy, it adds one
        // children's retirement pension per period in which at least one child is in education.
        var benefits = new List<Benefit>();

        if (personLeading == null)
        {
            return benefits;
        }

        // ChildrenOf receives whether personLeading is the family's own PersonLeading. The
        // filtered list is materialised once and reused for every policy.
        var children = family.Children.ChildrenOf(family.PersonLeading.Id == personLeading.Id).ToList();

        // The person's regular OASI retirement date is the lower bound of the window in which
        // children are counted.
        var retirementDate =
            RetirementDateLogic.GetOasiRetirementDate(personLeading.Gender, personLeading.DateOfBirth, fromDate.Year);

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            // Each entry of the result pairs a period (PeriodStart, PeriodEnd) with the number of
            // children in education during it, counted from the retirement date up to toDate. The
            // count does not depend on the policy itself.
            var numOfChildrenInEducationPerPeriod = children
                .GetChildrenCountInEducationPerPeriod(retirementDate, toDate, fromDate.Year);

            foreach (var period in numOfChildrenInEducationPerPeriod)
            {
                // Periods without any eligible child produce no entry.
                if (period.Value <= 0)
                {
                    continue;
                }

                var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

                // Selects the whole children's pension set with or without interest. The regular
                // retirement amount is then taken from it and multiplied by the child count, e.g.
                // 500 per child with 2 children gives 1000 for that period.
                var monthlyPension = providenceSettings.LobBenefitsWithInterest
                    ? pensionFundPolicy.RetirementChildrenPensionWithInterests
                    : pensionFundPolicy.RetirementChildrenPension;

                // Unlike the adult entries, children's pensions are bounded by the period's start
                // and end, and they pass the inflation index where the adult retirement entries
                // pass 0m.
                benefits.AddBenefit(
                    eventType,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.RetirementChildrenPension,
                    pensionFundPolicy.Description,
                    monthlyPension.RegularRetirement * period.Value,
                    false,
                    period.Key.PeriodStart,
                    period.Key.PeriodEnd,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);
            }
        }

        return benefits;
    }

    /// <summary>
    /// Generates lob retirement benefits at the desired ages of retirement for a person (no children retirement benefits are taken into account)
    /// </summary>
    private static List<Benefit> GenerateLobRetirementBenefits(EventType eventType, DateTime fromDate, DateTime toDate,
        ProvidenceSettings providenceSettings, Person personLeading, Employment employment)
    {
        // Works like GenerateRetirementBenefits, but the dates come from the policy's desired
        // ages, so they are computed per policy inside the loop.
        var benefits = new List<Benefit>();

        if (personLeading == null)
        {
            return benefits;
        }

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

            // The final desired age fixes the main retirement date, which also marks where the
            // early phase below must stop.
            var retirementDate =
                RetirementDateLogic.GetLobRetirementDate(
                    personLeading.Gender, personLeading.DateOfBirth, fromDate.Year,
                    pensionFundPolicy.FinalDesiredAgeOfRetirement);

            int? firstDesiredAgeOfRetirementLob = pensionFundPolicy.FirstDesiredAgeOfRetirement;

            // With a first desired age the policy has two phases: an early pension from the first
            // desired date until the day before the final date, and an early capital at the first
            // desired date, both from the FirstDesiredRetirement amounts. Without a first desired
            // age, only the final phase below is produced.
            if (firstDesiredAgeOfRetirementLob != null)
            {
                var retirementDateMin =
                    RetirementDateLogic.GetLobRetirementDate(
                        personLeading.Gender, personLeading.DateOfBirth, fromDate.Year,
                        pensionFundPolicy.FirstDesiredAgeOfRetirement);

                // Same quota split as in the final phase, applied to the first-desired-retirement
                // amounts.
                decimal retirementMonthlyPensionMin = (providenceSettings.LobBenefitsWithInterest
                                                          ? pensionFundPolicy.RetirementPensionWithInterests.FirstDesiredRetirement
                                                          : pensionFundPolicy.RetirementPension.FirstDesiredRetirement)
                                                      * (decimal.One - pensionFundPolicy.RetirementCapitalQuota);

                // The early pension ends the day before the final retirement date so it does not
                // overlap the final pension, which starts on that date. Example: with a first
                // desired age of 62 and a final age of 64, it runs from the age-62 date to the day
                // before the age-64 date.
                benefits.AddBenefit(
                    eventType,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.RetirementPension,
                    pensionFundPolicy.Description,
                    retirementMonthlyPensionMin,
                    false,
                    retirementDateMin,
                    retirementDate.AddDays(-1),
                    0m,
                    personLeading.Id,
                    true);

                decimal retirementCapitalMin = (providenceSettings.LobBenefitsWithInterest
                                                   ? pensionFundPolicy.RetirementCapitalWithInterests.FirstDesiredRetirement
                                                   : pensionFundPolicy.RetirementCapital.FirstDesiredRetirement)
                                               * pensionFundPolicy.RetirementCapitalQuota;

                // The early capital has no end, like every capital entry in this class. The final
                // capital below is still added for the same policy, each with its own amount.
                benefits.AddBenefit(
                    eventType,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.RetirementCapital,
                    pensionFundPolicy.Description,
                    retirementCapitalMin,
                    true,
                    retirementDateMin,
                    null,
                    0m,
                    personLeading.Id,
                    true);
            }

            // Final phase: produced for every policy, starting at the final desired date and with
            // no end.
            decimal retirementMonthlyPension = (providenceSettings.LobBenefitsWithInterest
                                                   ? pensionFundPolicy.RetirementPensionWithInterests.FinalDesiredRetirement
                                                   : pensionFundPolicy.RetirementPension.FinalDesiredRetirement)
                                               * (decimal.One - pensionFundPolicy.RetirementCapitalQuota);

            // Generate monthly retirement benefits
            benefits.AddBenefit(
                eventType,
                fromDate,
                toDate,
                PillarType.SecondPillar,
                providerType,
                BenefitType.RetirementPension,
                pensionFundPolicy.Description,
                retirementMonthlyPension,
                false,
                retirementDate,
                null,
                0m,
                personLeading.Id,
                true);

            decimal retirementCapital = (providenceSettings.LobBenefitsWithInterest
                                            ? pensionFundPolicy.RetirementCapitalWithInterests.FinalDesiredRetirement
                                            : pensionFundPolicy.RetirementCapital.FinalDesiredRetirement)
                                        * pensionFundPolicy.RetirementCapitalQuota;

            // Generate capital retirement benefits
            benefits.AddBenefit(
                eventType,
                fromDate,
                toDate,
                PillarType.SecondPillar,
                providerType,
                BenefitType.RetirementCapital,
                pensionFundPolicy.Description,
                retirementCapital,
                true,
                retirementDate,
                null,
                0m,
                personLeading.Id,
                true);
        }
        return benefits;
    }

    /// <summary>
    /// Generates lob retirement benefits at the desired ages of retirement for the children of a person
    /// </summary>
    private static List<Benefit> GenerateLobRetirementBenefitsForChildren(EventType eventType, DateTime fromDate,
        DateTime toDate, ProvidenceSettings providenceSettings, Family family, Person personLeading, Employment employment)
    {
        // Returns an empty list when there is no person. Otherwise each children's pension period
        // is split at the final desired retirement date into an early-rate part and a final-rate
        // part.
        var benefits = new List<Benefit>();

        if (personLeading == null)
        {
            return benefits;
        }

        var children = family.Children.ChildrenOf(family.PersonLeading.Id == personLeading.Id).ToList();

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            var retirementDate =
                RetirementDateLogic.GetLobRetirementDate(
                    personLeading.Gender, personLeading.DateOfBirth, fromDate.Year,
                    pensionFundPolicy.FinalDesiredAgeOfRetirement);

            // Stays null when the policy has no first desired age. It then decides both where
            // counting starts and whether early-rate entries exist.
            DateTime? firstDesiredAgeOfRetirementLob = null;
            if (pensionFundPolicy.FirstDesiredAgeOfRetirement != null)
            {
                firstDesiredAgeOfRetirementLob = RetirementDateLogic.GetLobRetirementDate(
                    personLeading.Gender, personLeading.DateOfBirth, fromDate.Year,
                    pensionFundPolicy.FirstDesiredAgeOfRetirement);
            }

            // The first-desired and final-desired children's amounts are both read from this one
            // set, chosen by the interest setting.
            var monthlyPension = providenceSettings.LobBenefitsWithInterest
                ? pensionFundPolicy.RetirementChildrenPensionWithInterests
                : pensionFundPolicy.RetirementChildrenPension;

            var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

            // Counting starts at the first desired date when there is one, otherwise at the final
            // date, so periods are counted from this policy's earliest retirement phase.
            var numOfChildrenInEducationPerPeriod = children
                .GetChildrenCountInEducationPerPeriod(
                    firstDesiredAgeOfRetirementLob ?? retirementDate, toDate, fromDate.Year);

            // Children are becoming eligible based on their age, this is why children in education per period are used

            foreach (var period in numOfChildrenInEducationPerPeriod)
            {
                if (period.Value <= 0)
                {
                    continue;
                }

                // Early part of a period: produced only when there is a first desired age and the
                // period starts before the final date. Its end is capped at the day before the
                // final date.
                if (firstDesiredAgeOfRetirementLob != null)
                {
                    if (retirementDate > period.Key.PeriodStart)
                    {
                        // Example: counting from the age-62 date with a final age of 64, a period
                        // running past the age-64 date ends here on the day before that date, and
                        // its remainder is added below at the final rate.
                        var end = period.Key.PeriodEnd.Min(retirementDate.AddDays(-1));
                        benefits.AddBenefit(
                            eventType,
                            fromDate,
                            toDate,
                            PillarType.SecondPillar,
                            providerType,
                            BenefitType.RetirementChildrenPension,
                            pensionFundPolicy.Description,
                            monthlyPension.FirstDesiredRetirement * period.Value,
                            false,
                            period.Key.PeriodStart,
                            end,
                            providenceSettings.InflationIndex,
                            personLeading.Id,
                            true);
                    }
                }

                // Final part: any period ending after the final date gets an entry starting at the
                // later of the final date and the period start. A period entirely before the final
                // date yields only the early entry, one after it yields only this entry, and one
                // spanning it yields both. The amounts are FirstDesiredRetirement and
                // FinalDesiredRetirement times the child count.
                if (retirementDate < period.Key.PeriodEnd)
                {
                    var start = retirementDate.Max(period.Key.PeriodStart);

                    benefits.AddBenefit(
                        eventType,
                        fromDate,
                        toDate,
                        PillarType.SecondPillar,
                        providerType,
                        BenefitType.RetirementChildrenPension,
                        pensionFundPolicy.Description,
                        monthlyPension.FinalDesiredRetirement * period.Value,
                        false,
                        start,
                        period.Key.PeriodEnd,
                        providenceSettings.InflationIndex,
                        personLeading.Id,
                        true);
                }
            }
        }
        return benefits;
    }

    /// <summary>
    /// Generates lob disability pensions (accident or illness) for a person
    /// </summary>
    private static List<Benefit> GenerateDisabilityIllnessAccidentBenefit(EventType eventType, DateTime fromDate, DateTime toDate,
        ProvidenceSettings providenceSettings, Person personLeading, Employment employment)
    {
        // personLeading must not be null here, because its gender and birth date are read for
        // every policy. There is no early return as in the retirement generators.
        var benefits = new List<Benefit>();

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

            // The waiting period is split into months and days, and the disability start is
            // fromDate plus the months, then plus the days. Example: a split of (24, 0) places the
            // start two years after fromDate. The same arithmetic appears in the other disability
            // generators, so they agree on this start date.
            var disabilityWaitingPeriod = UnitsJuggler.FromDayToMonthsAndDays(pensionFundPolicy.DisabilityPensionWaitingPeriod);
            var linkDate = fromDate.AddMonths(disabilityWaitingPeriod.Item1);
            var endLinkDate = linkDate.AddDays(disabilityWaitingPeriod.Item2);

            // GetLobRetirementDate is called with no desired age. The day before that date is the
            // cut-off for the waiting-period check and the default end of the illness pensions.
            var lastDayBeforeRetirement = RetirementDateLogic
                .GetLobRetirementDate(personLeading.Gender, personLeading.DateOfBirth, fromDate.Year, null)
                .AddDays(-1);

            // No disability pension is paid when the waiting period ends after the retirement
            if (lastDayBeforeRetirement < endLinkDate)
            {
                continue;
            }

            // eventType may carry both disability flags. Each flag independently adds its own pair
            // of entries, and each entry is tagged with the single flag rather than the combined
            // value.
            if (eventType.HasFlag(EventType.DisabilityAccident))
            {
                // Accident pensions start when the waiting period ends and have no end date. The
                // mandatory part passes the inflation index and the supplementary part below
                // passes 0m. CompleteDescription gets true for the mandatory entry and false for
                // the supplementary one.
                benefits.AddBenefit(
                    EventType.DisabilityAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DisabilityPension,
                    SecondPillarDisabilityAccidentIllnessDescriptionGenerator.CompleteDescription(pensionFundPolicy.Description, true),
                    pensionFundPolicy.DisabilityPension.AccidentMandatory,
                    false,
                    endLinkDate,
                    null,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DisabilityAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DisabilityPension,
                    SecondPillarDisabilityAccidentIllnessDescriptionGenerator.CompleteDescription(pensionFundPolicy.Description, false),
                    pensionFundPolicy.DisabilityPension.AccidentSupplementary,
                    false,
                    endLinkDate,
                    null,
                    0m,
                    personLeading.Id,
                    true);
            }

            if (eventType.HasFlag(EventType.DisabilityIllness))
            {
                // By default illness pensions end on the day before retirement, when the
                // retirement benefits of GenerateRetirementBenefitsAfterDisability take over.
                DateTime? illnessPensionEnd = lastDayBeforeRetirement;

                // The disability pension goes on after the retirement when the retirement pension is not higher
                if (GetRetirementCapitalWithPremiumWaiverIllness(providenceSettings, pensionFundPolicy) <=
                    pensionFundPolicy.DisabilityPension.IllnessMandatory + pensionFundPolicy.DisabilityPension.IllnessSupplementary)
                {
                    illnessPensionEnd = null;
                }

                // Both illness entries share the same end, so either both stop before retirement
                // or both stay open-ended.
                benefits.AddBenefit(
                    EventType.DisabilityIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DisabilityPension,
                    SecondPillarDisabilityAccidentIllnessDescriptionGenerator.CompleteDescription(pensionFundPolicy.Description, true),
                    pensionFundPolicy.DisabilityPension.IllnessMandatory,
                    false,
                    endLinkDate,
                    illnessPensionEnd,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DisabilityIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DisabilityPension,
                    SecondPillarDisabilityAccidentIllnessDescriptionGenerator.CompleteDescription(pensionFundPolicy.Description, false),
                    pensionFundPolicy.DisabilityPension.IllnessSupplementary,
                    false,
                    endLinkDate,
                    illnessPensionEnd,
                    0m,
                    personLeading.Id,
                    true);
            }
        }
        return benefits;
    }

    /// <summary>
    /// Gives the monthly retirement pension after a disability by illness, chosen by the interest
    /// setting and reduced to the non-capital share 1 − RetirementCapitalQuota. It is compared with
    /// the illness disability total both in GenerateDisabilityIllnessAccidentBenefit and in
    /// GenerateRetirementBenefitsAfterDisability, so the two decisions mirror each other.
    /// </summary>
    private static decimal GetRetirementCapitalWithPremiumWaiverIllness(ProvidenceSettings providenceSettings, PensionFundPolicy pensionFundPolicy)
    {
        return (providenceSettings.LobBenefitsWithInterest
                        ? pensionFundPolicy.RetirementPensionWithInterests.RegularRetirementAfterDisabilityIllness
                        : pensionFundPolicy.RetirementPension.RegularRetirementAfterDisabilityIllness) *
                    (decimal.One - pensionFundPolicy.RetirementCapitalQuota);
    }

    /// <summary>
    /// Generates lob retirement benefits after a disability by illness for a person
    /// </summary>
    private static List<Benefit> GenerateRetirementBenefitsAfterDisability(DateTime fromDate, DateTime toDate,
        ProvidenceSettings providenceSettings, Person personLeading, Employment employment)
    {
        // Returns an empty list when there is no person.
        var benefits = new List<Benefit>();

        if (personLeading == null)
        {
            return benefits;
        }

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

            // Uses the same retirement date and waiting-period arithmetic as
            // GenerateDisabilityIllnessAccidentBenefit, so both methods agree on whether the
            // waiting period runs past retirement.
            var retirementDate = RetirementDateLogic.GetLobRetirementDate(personLeading.Gender, personLeading.DateOfBirth, fromDate.Year, null);

            var disabilityWaitingPeriod = UnitsJuggler.FromDayToMonthsAndDays(pensionFundPolicy.DisabilityPensionWaitingPeriod);
            var linkDate = fromDate.AddMonths(disabilityWaitingPeriod.Item1);
            var endLinkDate = linkDate.AddDays(disabilityWaitingPeriod.Item2);

            // The waiting period ends only after the retirement
            var premiumWaiverIllnessBroken = retirementDate.AddDays(-1) < endLinkDate;

            // A policy is skipped only when it has no premium waiver by illness and its waiting
            // period ends before retirement. A waiting period that runs past retirement forces the
            // retirement benefits even without the waiver.
            if (!pensionFundPolicy.PremiumWaiverIllness && !premiumWaiverIllnessBroken)
            {
                continue;
            }

            decimal retirementMonthlyPension = GetRetirementCapitalWithPremiumWaiverIllness(providenceSettings, pensionFundPolicy);

            // The pension is added when it exceeds the illness disability total or when the
            // waiting period runs past retirement. In the latter case the disability generator
            // produced nothing for this policy. Example: disability pensions of 2000 + 800 = 2800
            // against a pension of 3000 add this pension, and the disability pensions end before
            // retirement. A pension of 2500 adds nothing here, and the disability pensions stay
            // open-ended instead.
            if (retirementMonthlyPension > pensionFundPolicy.DisabilityPension.IllnessMandatory + pensionFundPolicy.DisabilityPension.IllnessSupplementary
                || premiumWaiverIllnessBroken)
            {
                // Generate monthly regular retirement after disability benefits
                benefits.AddBenefit(
                    EventType.DisabilityIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.RetirementPension,
                    pensionFundPolicy.Description,
                    retirementMonthlyPension,
                    false,
                    retirementDate,
                    null,
                    0m,
                    personLeading.Id,
                    true);
            }

            // The capital share is added for every policy that passes the skip check, whatever the
            // pension comparison above decided.
            decimal retirementCapital = (providenceSettings.LobBenefitsWithInterest
                                            ? pensionFundPolicy.RetirementCapitalWithInterests.RegularRetirementAfterDisabilityIllness
                                            : pensionFundPolicy.RetirementCapital.RegularRetirementAfterDisabilityIllness)
                                        * pensionFundPolicy.RetirementCapitalQuota;

            // Generate capital retirement benefits
            benefits.AddBenefit(
                EventType.DisabilityIllness,
                fromDate,
                toDate,
                PillarType.SecondPillar,
                providerType,
                BenefitType.RetirementCapital,
                pensionFundPolicy.Description,
                retirementCapital,
                true,
                retirementDate,
                null,
                0m,
                personLeading.Id,
                true);
        }
        return benefits;
    }

    /// <summary>
    /// Generates lob disability benefits (accident or illness) for the children of a person
    /// </summary>
    private static List<Benefit> GenerateDisabilityIllnessAccidentBenefitsForChildren(DateTime fromDate, DateTime toDate,
        ProvidenceSettings providenceSettings, Family family, Person personLeading, Employment employment)
    {
        // personLeading must not be null, because its id is compared with the family's leading
        // person and its birth data feeds the retirement date.
        var benefits = new List<Benefit>();

        var children = family.Children.ChildrenOf(family.PersonLeading.Id == personLeading.Id).ToList();

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            var disabilityWaitingPeriod =
                UnitsJuggler.FromDayToMonthsAndDays(pensionFundPolicy.DisabilityPensionWaitingPeriod);
            var linkDate = fromDate.AddMonths(disabilityWaitingPeriod.Item1);
            var endLinkDate = linkDate.AddDays(disabilityWaitingPeriod.Item2);

            // Periods are counted from the end of the waiting period up to toDate, the same date
            // on which the parent's disability pensions start.
            var numOfChildrenInEducationPerPeriod = children
                .GetChildrenCountInEducationPerPeriod(endLinkDate, toDate, fromDate.Year);

            foreach (var period in numOfChildrenInEducationPerPeriod)
            {
                if (period.Value <= 0)
                {
                    continue;
                }

                // This cap uses the OASI retirement date, whereas the parent's disability pensions
                // use GetLobRetirementDate. It is recomputed per period with the same inputs, so
                // every period sees the same date.
                var retirementDate =
                    RetirementDateLogic.GetOasiRetirementDate(personLeading.Gender, personLeading.DateOfBirth, fromDate.Year);

                // Each period is capped at the day before the OASI retirement date. A period that
                // starts on or after that date gets an end before its start and is skipped.
                var end = period.Key.PeriodEnd.Min(retirementDate.AddDays(-1));
                if (end < period.Key.PeriodStart)
                {
                    continue;
                }

                var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

                // Illness entries are produced for every remaining period: the mandatory amount
                // times the child count with the inflation index, and the supplementary amount
                // with 0m.
                benefits.AddBenefit(
                    EventType.DisabilityIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DisabilityChildrenPension,
                    pensionFundPolicy.Description,
                    pensionFundPolicy.DisabilityChildrenPension.IllnessMandatory * period.Value,
                    false,
                    period.Key.PeriodStart,
                    end,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DisabilityIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DisabilityChildrenPension,
                    pensionFundPolicy.Description,
                    pensionFundPolicy.DisabilityChildrenPension.IllnessSupplementary * period.Value,
                    false,
                    period.Key.PeriodStart,
                    end,
                    0m,
                    personLeading.Id,
                    true);

                // Substitute for missing accident children's pensions. It applies only when all of
                // these hold: both accident amounts are zero, the policy type is not Regular, the
                // gross salary exceeds the accident insurance maximum insured salary for the year,
                // and the person's capped income sum is above zero.
                if (pensionFundPolicy.DisabilityChildrenPension.AccidentMandatory +
                    pensionFundPolicy.DisabilityChildrenPension.AccidentSupplementary == 0m
                    && pensionFundPolicy.PensionFundPolicyType != PensionFundPolicyType.Regular
                    && pensionFundPolicy.GrossSalary >
                    ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(fromDate.Year)
                    && EmploymentBenefitCalculator.SumCappedIncome(fromDate, personLeading) > 0m)
                {
                    // Get the conversion rate from an annuity to a lump-sum
                    var conversionRate =
                        ProvidenceDataProvider.Instance.GetLobRetirementPensionConversionRateDefault(fromDate.Year);

                    // The amount is child count × accident capital after disability × conversion
                    // rate × children's multiplier, read from the capital without interest
                    // whatever LobBenefitsWithInterest says. Example: 2 children, capital 200000,
                    // rate 0.05 and multiplier 0.2 give 2 × 200000 × 0.05 × 0.2 = 4000.
                    var capitalBenefitValue =
                        period.Value *
                        pensionFundPolicy.RetirementCapital.RegularRetirementAfterDisabilityAccident *
                        conversionRate * ProvidenceDataProvider.Instance.GetLobChildrenPensionMultiplier(fromDate.Year);

                    benefits.AddBenefit(
                        EventType.DisabilityAccident,
                        fromDate,
                        toDate,
                        PillarType.SecondPillar,
                        providerType,
                        BenefitType.DisabilityChildrenPension,
                        pensionFundPolicy.Description,
                        capitalBenefitValue,
                        false,
                        period.Key.PeriodStart,
                        end,
                        providenceSettings.InflationIndex,
                        personLeading.Id,
                        true);

                    // Skips the regular accident entries below, so the substitute replaces the
                    // zero mandatory and supplementary amounts instead of adding to them.
                    continue;
                }

                // Regular accident case: mandatory and supplementary children's pensions times the
                // child count, over the same capped period as the illness entries.
                benefits.AddBenefit(
                    EventType.DisabilityAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DisabilityChildrenPension,
                    pensionFundPolicy.Description,
                    pensionFundPolicy.DisabilityChildrenPension.AccidentMandatory * period.Value,
                    false,
                    period.Key.PeriodStart,
                    end,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DisabilityAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DisabilityChildrenPension,
                    pensionFundPolicy.Description,
                    pensionFundPolicy.DisabilityChildrenPension.AccidentSupplementary * period.Value,
                    false,
                    period.Key.PeriodStart,
                    end,
                    0m,
                    personLeading.Id,
                    true);
            }
        }

        return benefits;
    }

    /// <summary>
    /// Generates lob retirement benefits after a disability (accident or illness) for the children of a person
    /// </summary>
    private static List<Benefit> GenerateRetirementBenefitsForChildrenAfterDisability(EventType eventType,
        DateTime fromDate, DateTime toDate, ProvidenceSettings providenceSettings, Family family,
        Person personLeading, Employment employment)
    {
        var benefits = new List<Benefit>();

        // Returns an empty list when there is no person.
        if (personLeading == null)
        {
            return benefits;
        }

        var children = family.Children.ChildrenOf(family.PersonLeading.Id == personLeading.Id).ToList();

        // Counting starts at the OASI retirement date, and each period is then used in full
        // without any cap.
        var retirementDate =
            RetirementDateLogic.GetOasiRetirementDate(personLeading.Gender, personLeading.DateOfBirth, fromDate.Year);

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            var numOfChildrenInEducationPerPeriod = children
                .GetChildrenCountInEducationPerPeriod(retirementDate, toDate, fromDate.Year);

            foreach (var period in numOfChildrenInEducationPerPeriod)
            {
                if (period.Value <= 0)
                {
                    continue;
                }

                var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

                var monthlyPension = providenceSettings.LobBenefitsWithInterest
                    ? pensionFundPolicy.RetirementChildrenPensionWithInterests
                    : pensionFundPolicy.RetirementChildrenPension;

                // Each disability flag in eventType adds its own entry from the matching
                // after-disability amount, so a value carrying both flags yields two entries per
                // period.
                if (eventType.HasFlag(EventType.DisabilityAccident))
                {
                    benefits.AddBenefit(
                        EventType.DisabilityAccident,
                        fromDate,
                        toDate,
                        PillarType.SecondPillar,
                        providerType,
                        BenefitType.RetirementChildrenPension,
                        pensionFundPolicy.Description,
                        monthlyPension.RegularRetirementAfterDisabilityAccident * period.Value,
                        false,
                        period.Key.PeriodStart,
                        period.Key.PeriodEnd,
                        providenceSettings.InflationIndex,
                        personLeading.Id,
                        true);
                }

                if (eventType.HasFlag(EventType.DisabilityIllness))
                {
                    benefits.AddBenefit(
                        EventType.DisabilityIllness,
                        fromDate,
                        toDate,
                        PillarType.SecondPillar,
                        providerType,
                        BenefitType.RetirementChildrenPension,
                        pensionFundPolicy.Description,
                        monthlyPension.RegularRetirementAfterDisabilityIllness * period.Value,
                        false,
                        period.Key.PeriodStart,
                        period.Key.PeriodEnd,
                        providenceSettings.InflationIndex,
                        personLeading.Id,
                        true);
                }
            }
        }
        return benefits;
    }

    /// <summary>
    /// Generates lob death benefits (accident or illness) for a person and the survivor pensions for the partner
    /// </summary>
    private static List<Benefit> GenerateDeathIllnessAccidentBenefit(DateTime fromDate, DateTime toDate,
        ProvidenceSettings providenceSettings, Family family, Person personLeading, Person personAffected, Employment employment)
    {
        // For each policy, two death capitals are always added. After that comes either a lump sum
        // or four survivor pensions, but only when a partner qualifies.
        var benefits = new List<Benefit>();

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

            // Death capitals fall due at fromDate with no end. They are added before the partner
            // checks, so they exist even when personAffected is null or the partnership does not
            // qualify.
            benefits.AddBenefit(
                EventType.DeathIllness,
                fromDate,
                toDate,
                PillarType.SecondPillar,
                providerType,
                BenefitType.DeathCapital,
                pensionFundPolicy.Description,
                pensionFundPolicy.DeathCapitalIllness,
                true,
                fromDate,
                null,
                providenceSettings.InflationIndex,
                personLeading.Id,
                true);

            benefits.AddBenefit(
                EventType.DeathAccident,
                fromDate,
                toDate,
                PillarType.SecondPillar,
                providerType,
                BenefitType.DeathCapital,
                pensionFundPolicy.Description,
                pensionFundPolicy.DeathCapitalAccident,
                true,
                fromDate,
                null,
                providenceSettings.InflationIndex,
                personLeading.Id,
                true);

            // Without an affected person, no survivor benefit is produced for this policy.
            if (personAffected == null)
            {
                continue;
            }

            if (family.Partnership != PartnershipType.Marriage
                && family.Partnership != PartnershipType.Registered
                && (!pensionFundPolicy.BenefitingPartnerInTheEventOfDeath
                    || family.Partnership != PartnershipType.Concubinage))
            {
                // The survivor is neither married nor in a registered partnership nor a cohabiting partner covered by the policy
                continue;
            }

            // Without a marriage date the year defaults to 0, so marriageIsSince becomes
            // fromDate's year itself and the five-year test passes. The same date is used for
            // registered and cohabiting partners. Example: year Y with a marriage in Y − 3 gives
            // 3, which fails.
            var marriageDate = family.DateOfMarriage;
            var marriageYear = marriageDate?.Year ?? 0;
            var marriageIsSince = fromDate.Year - marriageYear;

            // The lump sum applies only when all three conditions hold: the survivor is not both
            // at least 45 at fromDate and married for at least five calendar years, the family's
            // full children list (not the filtered one) is empty, and the policy lacks
            // NoLimitSurvivorsPension. Example: a survivor aged 50, married three years, with no
            // children and no unlimited-pension policy gets the lump sum.
            if (!(AgeLogic.GetAge(fromDate, personAffected.DateOfBirth) >= 45 && marriageIsSince >= 5)
                && family.Children.Count <= 0
                && !pensionFundPolicy.NoLimitSurvivorsPension)
            {
                // The survivor gets a lump sum of three pensions instead of a survivor pension
                var illnessCapital = (pensionFundPolicy.DeathPension.IllnessMandatory +
                                      pensionFundPolicy.DeathPension.IllnessSupplementary) * 3;

                // Example: accident pensions of 1200 + 300 give a capital of 4500. Both lump sums
                // are capitals falling due at fromDate, next to the death capitals above.
                var accidentCapital = (pensionFundPolicy.DeathPension.AccidentMandatory +
                                       pensionFundPolicy.DeathPension.AccidentSupplementary) * 3;

                benefits.AddBenefit(
                    EventType.DeathIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DeathCapital,
                    pensionFundPolicy.Description,
                    illnessCapital,
                    true,
                    fromDate,
                    null,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DeathAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.DeathCapital,
                    pensionFundPolicy.Description,
                    accidentCapital,
                    true,
                    fromDate,
                    null,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);
            }
            else
            {
                // Otherwise the partner receives open-ended pensions from fromDate, for illness
                // and for accident. Each is split into a mandatory part with the inflation index
                // and a supplementary part with 0m.
                benefits.AddBenefit(
                    EventType.DeathIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.SurvivorPension,
                    pensionFundPolicy.Description,
                    pensionFundPolicy.DeathPension.IllnessMandatory,
                    false,
                    fromDate,
                    null,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DeathIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.SurvivorPension,
                    pensionFundPolicy.Description,
                    pensionFundPolicy.DeathPension.IllnessSupplementary,
                    false,
                    fromDate,
                    null,
                    0m,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DeathAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.SurvivorPension,
                    pensionFundPolicy.Description,
                    pensionFundPolicy.DeathPension.AccidentMandatory,
                    false,
                    fromDate,
                    null,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DeathAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.SurvivorPension,
                    pensionFundPolicy.Description,
                    pensionFundPolicy.DeathPension.AccidentSupplementary,
                    false,
                    fromDate,
                    null,
                    0m,
                    personLeading.Id,
                    true);
            }
        }
        return benefits;
    }

    /// <summary>
    /// Generates lob orphan pensions (accident or illness) for the children of a person
    /// </summary>
    private static List<Benefit> GenerateBenefitsForOrphan(DateTime fromDate, DateTime toDate,
        ProvidenceSettings providenceSettings, Family family, Person personLeading,
        Employment employment)
    {
        // personLeading must not be null, because its id is compared with the family's leading
        // person and stamped on every entry.
        var benefits = new List<Benefit>();

        var children = family.Children.ChildrenOf(family.PersonLeading.Id == personLeading.Id).ToList();

        foreach (var pensionFundPolicy in employment.PensionFundPolicies)
        {
            // Orphan periods are counted from fromDate, when the other death benefits also start,
            // up to toDate. The count does not depend on the policy, so every policy sees the same
            // periods.
            var numOfChildrenInEducationPerPeriod = children
                .GetChildrenCountInEducationPerPeriod(fromDate, toDate, fromDate.Year);

            foreach (var period in numOfChildrenInEducationPerPeriod)
            {
                if (period.Value <= 0)
                {
                    continue;
                }

                // Each of the four orphan amounts is the per-child figure times the children in
                // education in the period, e.g. 600 × 2 = 1200.
                decimal illnessMandatory = pensionFundPolicy.OrphanPension.IllnessMandatory * period.Value;
                decimal illnessSupplementary = pensionFundPolicy.OrphanPension.IllnessSupplementary * period.Value;
                decimal accidentMandatory = pensionFundPolicy.OrphanPension.AccidentMandatory * period.Value;
                decimal accidentSupplementary = pensionFundPolicy.OrphanPension.AccidentSupplementary * period.Value;

                var providerType = ProviderTypeMapper.MapToProviderType(pensionFundPolicy.PensionFundPolicyType);

                // Four entries per period: illness and accident, each with a mandatory part
                // passing the inflation index and a supplementary part passing 0m, all bounded by
                // the period's start and end.
                benefits.AddBenefit(
                    EventType.DeathIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.OrphanPension,
                    pensionFundPolicy.Description,
                    illnessMandatory,
                    false,
                    period.Key.PeriodStart,
                    period.Key.PeriodEnd,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DeathIllness,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.OrphanPension,
                    pensionFundPolicy.Description,
                    illnessSupplementary,
                    false,
                    period.Key.PeriodStart,
                    period.Key.PeriodEnd,
                    0m,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DeathAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.OrphanPension,
                    pensionFundPolicy.Description,
                    accidentMandatory,
                    false,
                    period.Key.PeriodStart,
                    period.Key.PeriodEnd,
                    providenceSettings.InflationIndex,
                    personLeading.Id,
                    true);

                benefits.AddBenefit(
                    EventType.DeathAccident,
                    fromDate,
                    toDate,
                    PillarType.SecondPillar,
                    providerType,
                    BenefitType.OrphanPension,
                    pensionFundPolicy.Description,
                    accidentSupplementary,
                    false,
                    period.Key.PeriodStart,
                    period.Key.PeriodEnd,
                    0m,
                    personLeading.Id,
                    true);
            }
        }
        return benefits;
    }
}
