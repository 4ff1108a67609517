/*
 * Computes third-pillar figures for a provision analysis: a result per policy and per account, and
 * totals across them. BuildThirdPillarDetailResult turns every policy and account into a result
 * with retirement, disability, surrender and death capitals. In each of these, net capital equals
 * gross and taxes stay null. The Calculate…Total methods return a total stored on the provision
 * when one is set; otherwise they sum over the policies and accounts that pass the offer filter.
 * The death and retirement totals read the per-item results, so those must first be built from the
 * same provision. Retirement and liquidation dates default to the OASI retirement date, and pillar
 * 3a dates are clamped to a window around it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Math;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ThirdPillar;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;

/// <summary>
/// Holds no state of its own; every member is static and reads only its arguments and the shared
/// ProvidenceDataProvider instance.
/// </summary>
internal static class ThirdPillarCalculator
{
    /// <summary>
    /// Returns null, not an empty list, when the provision has no third-pillar details or no policy
    /// list; the totals use this to tell nothing recorded from nothing selected. Otherwise it keeps
    /// only existing policies, or all policies including offers when settings.WithOffers is true.
    /// Null settings count as offers disabled.
    /// </summary>
    private static List<ThirdPillarPolicy> GetFilteredThirdPillarPolicies(Provision provision, ProvisionGeneralSettings settings)
    {
        Func<ThirdPillarPolicy, bool> func = x => settings?.WithOffers == true || x.IsExisting;

        var thirdPillarDetails = provision.ThirdPillarDetails;

        if (thirdPillarDetails == null)
        {
            return null;
        }

        var thirdPillarPolicies = thirdPillarDetails.ThirdPillarPolicies;

        if (thirdPillarPolicies == null)
        {
            return null;
        }

        return thirdPillarPolicies
            .Where(func)
            .ToList();
    }

    /// <summary>
    /// Applies the same rule to accounts: null when the details or the list are missing, otherwise
    /// only existing accounts unless offers are enabled.
    /// </summary>
    private static List<ThirdPillarAccount> GetFilteredThirdPillarAccounts(Provision provision, ProvisionGeneralSettings settings)
    {
        Func<ThirdPillarAccount, bool> func = x => settings?.WithOffers == true || x.IsExisting;

        var thirdPillarDetails = provision.ThirdPillarDetails;

        if (thirdPillarDetails == null)
        {
            return null;
        }

        var thirdPillarAccounts = thirdPillarDetails.ThirdPillarAccounts;

        if (thirdPillarAccounts == null)
        {
            return null;
        }

        return thirdPillarAccounts
            .Where(func)
            .ToList();
    }

    /// <summary>
    /// Uses the given date, or the OASI retirement date computed from gender, birth date and the
    /// year when none is set. For pillar 3a the result, given or computed, is then clamped by
    /// GetDeferredRetirementDate, so a date outside the allowed window moves to its nearest edge.
    /// </summary>
    private static DateTime GetDateOrDefault(DateTime? date, bool isPillar3a, GenderType gender, DateTime dateOfBirth, int year)
    {
        var result = date ?? RetirementDateLogic.GetOasiRetirementDate(gender, dateOfBirth, year);

        return isPillar3a ? GetDeferredRetirementDate(gender, dateOfBirth, result, year) : result;
    }

    /// <summary>
    /// Copies a policy's stored amounts into a result without projecting them; only the due dates
    /// are computed. The person's gender and date of birth are read through .Value.
    /// </summary>
    public static ThirdPillarPolicyResult BuildPolicyResult(ProvisionVariant provisionVariant, ThirdPillarPolicy thirdPillarPolicy, Person person, PartnershipType partnershipType, DateTime fiscalYearDate, int governmentLevel)
    {
        var result = new ThirdPillarPolicyResult
        {
            Id = thirdPillarPolicy.Id
        };

        var expirationDate = GetDateOrDefault(thirdPillarPolicy.ExpirationDate, thirdPillarPolicy.IsPillar3a, person.Gender.Value, person.DateOfBirth.Value, fiscalYearDate.Year);

        // Missing parts count as zero. For example, guaranteed 50,000 with surplus null gives
        // 50,000, and guaranteed 50,000 with surplus 12,000 gives 62,000.
        var totalRetirementCapital = (thirdPillarPolicy.RetirementCapitalGuaranteed ?? 0) + (thirdPillarPolicy.RetirementCapitalSurplus ?? 0);

        result.ExpirationAgeRegular = AgeLogic.GetAge(expirationDate, person.DateOfBirth.Value);

        result.RetirementCapital.ExpirationDate = expirationDate;
        result.RetirementCapital.Capital = totalRetirementCapital;
        result.RetirementCapital.NetCapital = totalRetirementCapital;
        // No tax is computed, so net capital is set equal to gross, and Taxes stays null in every
        // block of this method.
        result.RetirementCapital.Taxes = null;

        // With PremiumWaiver set, the full retirement capital is kept for both the accident and
        // illness disability cases; without it, both are zero.
        var totalRetirementCapitalAfterDisabilityAccidentOrIllness = thirdPillarPolicy.PremiumWaiver ? totalRetirementCapital : decimal.Zero;

        result.RetirementCapitalAfterDisabilityAccident.ExpirationDate = expirationDate;
        result.RetirementCapitalAfterDisabilityAccident.Capital = totalRetirementCapitalAfterDisabilityAccidentOrIllness;
        result.RetirementCapitalAfterDisabilityAccident.NetCapital = totalRetirementCapitalAfterDisabilityAccidentOrIllness;
        result.RetirementCapitalAfterDisabilityAccident.Taxes = null;

        result.RetirementCapitalAfterDisabilityIllness.ExpirationDate = expirationDate;
        result.RetirementCapitalAfterDisabilityIllness.Capital = totalRetirementCapitalAfterDisabilityAccidentOrIllness;
        result.RetirementCapitalAfterDisabilityIllness.NetCapital = totalRetirementCapitalAfterDisabilityAccidentOrIllness;
        result.RetirementCapitalAfterDisabilityIllness.Taxes = null;

        // Disability capital falls due at the fiscal-year date moved on by the policy's waiting
        // period, as computed by CommonHelper.
        var disabilityBenefitStartDate = CommonHelper.GetBenefitStartDateAfterWaitingPeriod(fiscalYearDate, thirdPillarPolicy.DisabilityCapitalWaitingPeriodInDays);

        // Accident and illness take separate yearly amounts, and a missing amount becomes zero.
        var totalDisabilityCapitalAccidentOrIllness = thirdPillarPolicy.DisabilityCapitalYearlyAmountAccident ?? 0;

        result.DisabilityCapitalAccident.ExpirationDate = disabilityBenefitStartDate;
        result.DisabilityCapitalAccident.Capital = totalDisabilityCapitalAccidentOrIllness;
        result.DisabilityCapitalAccident.NetCapital = totalDisabilityCapitalAccidentOrIllness;
        result.DisabilityCapitalAccident.Taxes = null;

        var totalDisabilityPensionAccidentOrIllness = (thirdPillarPolicy.DisabilityCapitalYearlyAmountIllness ?? 0);

        result.DisabilityCapitalIllness.ExpirationDate = disabilityBenefitStartDate;
        result.DisabilityCapitalIllness.Capital = totalDisabilityPensionAccidentOrIllness;
        result.DisabilityCapitalIllness.NetCapital = totalDisabilityPensionAccidentOrIllness;
        result.DisabilityCapitalIllness.Taxes = null;

        // The surrender due date is computed from the fiscal-year date and governmentLevel, not
        // from the policy's own waiting period.
        var surrenderBenefitStartDate = CommonHelper.GetBenefitStartDateAfterWaitingPeriod(fiscalYearDate, governmentLevel);

        // Reverses the premium-waiver rule above: with PremiumWaiver set the surrender value
        // counts as zero. Otherwise SurrenderValue, with null as zero, is used for both accident
        // and illness.
        var totalSurrenderBenefitAccidentOrIllness = thirdPillarPolicy.PremiumWaiver ? decimal.Zero : (thirdPillarPolicy.SurrenderValue ?? 0);

        result.SurrenderCapitalAccident.ExpirationDate = surrenderBenefitStartDate;
        result.SurrenderCapitalAccident.Capital = totalSurrenderBenefitAccidentOrIllness;
        result.SurrenderCapitalAccident.NetCapital = totalSurrenderBenefitAccidentOrIllness;
        result.SurrenderCapitalAccident.Taxes = null;

        result.SurrenderCapitalIllness.ExpirationDate = surrenderBenefitStartDate;
        result.SurrenderCapitalIllness.Capital = totalSurrenderBenefitAccidentOrIllness;
        result.SurrenderCapitalIllness.NetCapital = totalSurrenderBenefitAccidentOrIllness;
        result.SurrenderCapitalIllness.Taxes = null;

        // Death capitals fall due at the fiscal-year date itself, with no waiting period.
        var deathBenefitStartDate = fiscalYearDate;

        var deathCapitalAccident = thirdPillarPolicy.DeathCapitalAccident ?? 0;

        result.DeathCapitalAccident.ExpirationDate = deathBenefitStartDate;
        result.DeathCapitalAccident.Capital = deathCapitalAccident;
        result.DeathCapitalAccident.NetCapital = deathCapitalAccident;
        result.DeathCapitalAccident.Taxes = null;

        var deathCapitalIllness = thirdPillarPolicy.DeathCapitalIllness ?? 0;

        result.DeathCapitalIllness.ExpirationDate = deathBenefitStartDate;
        result.DeathCapitalIllness.Capital = deathCapitalIllness;
        result.DeathCapitalIllness.NetCapital = deathCapitalIllness;
        result.DeathCapitalIllness.Taxes = null;

        return result;
    }

    /// <summary>
    /// Unlike a policy, an account's capitals are projected with
    /// ProvidenceAnalysis.CalculateFutureCapital. The projection starts at the reporting date and
    /// uses the account's existing capital, annual contribution and interest rate.
    /// </summary>
    private static ThirdPillarAccountResult BuildThirdPillarAccountResult(ThirdPillarAccount thirdPillarAccount, DateTime fiscalYearDate, Person person, int governmentLevel)
    {
        var result = new ThirdPillarAccountResult
        {
            Id = thirdPillarAccount.Id
        };

        // An account with no reporting date is treated as reported at the fiscal-year date, so the
        // projection up to that date covers no time.
        var reportingDate = thirdPillarAccount.ReportingDate ?? fiscalYearDate;

        result.ReportingDate = reportingDate;

        var retirementDate = GetDateOrDefault(thirdPillarAccount.LiquidationDate, thirdPillarAccount.IsPillar3a, person.Gender.Value, person.DateOfBirth.Value, fiscalYearDate.Year);

        // The regular retirement capital is the existing capital grown with contributions and
        // interest from the reporting date to the liquidation date, which may have been clamped.
        var capitalAtNormalExpiration = ProvidenceAnalysis.CalculateFutureCapital(thirdPillarAccount.ExistingCapital, reportingDate, retirementDate, thirdPillarAccount.AnnualContribution, thirdPillarAccount.InterestRate);

        result.ExpirationAgeRegular = AgeLogic.GetAge(retirementDate, person.DateOfBirth.Value);

        result.RetirementCapital.ExpirationDate = retirementDate;
        result.RetirementCapital.Capital = capitalAtNormalExpiration;
        result.RetirementCapital.NetCapital = capitalAtNormalExpiration;
        result.RetirementCapital.Taxes = null;

        // One due date serves both disability blocks; it is computed from the fiscal-year date and
        // governmentLevel.
        var benefitStartDate = CommonHelper.GetBenefitStartDateAfterWaitingPeriod(fiscalYearDate, governmentLevel);

        // Disability is modelled in two steps. The account first grows with contributions up to
        // the fiscal-year date. It then grows from there to the benefit start date with
        // contributions set to zero, so only interest accrues over the waiting time.
        var capitalAtFiscalYearDate = ProvidenceAnalysis.CalculateFutureCapital(thirdPillarAccount.ExistingCapital, reportingDate, fiscalYearDate, thirdPillarAccount.AnnualContribution, thirdPillarAccount.InterestRate);
        var capitalAtExpiration = ProvidenceAnalysis.CalculateFutureCapital(capitalAtFiscalYearDate, fiscalYearDate, benefitStartDate, decimal.Zero, thirdPillarAccount.InterestRate);

        result.DisabilityCapitalAccident.ExpirationDate = benefitStartDate;
        result.DisabilityCapitalAccident.Capital = capitalAtExpiration;
        result.DisabilityCapitalAccident.NetCapital = capitalAtExpiration;
        result.DisabilityCapitalAccident.Taxes = null;

        result.DisabilityCapitalIllness.ExpirationDate = benefitStartDate;
        result.DisabilityCapitalIllness.Capital = capitalAtExpiration;
        result.DisabilityCapitalIllness.NetCapital = capitalAtExpiration;
        result.DisabilityCapitalIllness.Taxes = null;

        // Death is taken at the fiscal-year date. The projection below therefore runs from the
        // fiscal-year date to itself, starting from the capital already projected to that date.
        var deathBenefitStartDate = fiscalYearDate;

        var deathCapital = ProvidenceAnalysis.CalculateFutureCapital(capitalAtFiscalYearDate, fiscalYearDate, deathBenefitStartDate, thirdPillarAccount.AnnualContribution, thirdPillarAccount.InterestRate);

        result.DeathCapitalAccident.ExpirationDate = deathBenefitStartDate;
        result.DeathCapitalAccident.Capital = deathCapital;
        result.DeathCapitalAccident.NetCapital = deathCapital;
        result.DeathCapitalAccident.Taxes = null;

        result.DeathCapitalIllness.ExpirationDate = deathBenefitStartDate;
        result.DeathCapitalIllness.Capital = deathCapital;
        result.DeathCapitalIllness.NetCapital = deathCapital;
        result.DeathCapitalIllness.Taxes = null;

        return result;
    }

    /// <summary>
    /// Returns null when the provision has no third-pillar details; otherwise one result per
    /// account and per policy, in list order. These result lists are the input that
    /// CalculateDeathCapitalTotal and CalculateRetirementCapitalTotal expect.
    /// </summary>
    public static ThirdPillarDetailResult BuildThirdPillarDetailResult(ProvisionVariant provisionVariant, Provision provision, DateTime fiscalYearDate, GenderType gender, DateTime dateOfBirth, ProvisionGeneralSettings settings, Person person, PartnershipType partnershipType, int governmentLevel)
    {
        if (provision.ThirdPillarDetails == null)
        {
            return null;
        }

        var thirdPillarDetailResult = new ThirdPillarDetailResult
        {
            Id = provision.ThirdPillarDetails.Id
        };

        // Accounts and policies are built here with no offer filter, and a null list counts as
        // empty. The totals later pick out results by Id from the filtered lists.
        foreach (var thirdPillarAccount in provision.ThirdPillarDetails.ThirdPillarAccounts ?? Enumerable.Empty<ThirdPillarAccount>())
        {
            var thirdPillarAccountResult = BuildThirdPillarAccountResult(thirdPillarAccount, fiscalYearDate, person, governmentLevel);

            thirdPillarDetailResult.ThirdPillarAccountResults.Add(thirdPillarAccountResult);
        }

        foreach (var thirdPillarPolicy in provision.ThirdPillarDetails.ThirdPillarPolicies ?? Enumerable.Empty<ThirdPillarPolicy>())
        {
            var thirdPillarPolicyResult = BuildPolicyResult(provisionVariant, thirdPillarPolicy, person, partnershipType, fiscalYearDate, governmentLevel);

            thirdPillarDetailResult.ThirdPillarPolicyResults.Add(thirdPillarPolicyResult);
        }

        return thirdPillarDetailResult;
    }

    /// <summary>
    /// A total stored on the provision overrides the calculation. Null means there is no policy
    /// list, while an empty filtered list gives zero. Only the policies' yearly illness disability
    /// pension is summed; accounts add nothing.
    /// </summary>
    public static decimal? CalculateDisabilityPensionTotal(Provision provision, ProvisionGeneralSettings settings)
    {
        if (provision.ThirdPillarDisabilityPensionTotal.HasValue)
        {
            return provision.ThirdPillarDisabilityPensionTotal;
        }

        var thirdPillarPolicies = GetFilteredThirdPillarPolicies(provision, settings);

        if (thirdPillarPolicies == null)
        {
            return null;
        }

        return thirdPillarPolicies.Sum(x => x.DisabilityPensionYearlyAmountIllness ?? 0);
    }

    /// <summary>
    /// A stored total wins; otherwise the result is null only when both lists are missing. Results
    /// are matched to the filtered items by Id, so results for filtered-out offers are ignored. A
    /// filtered item with no result adds nothing. The illness death capital is summed; the builders
    /// make it equal to the accident one for accounts, but for policies the two can differ.
    /// </summary>
    public static decimal? CalculateDeathCapitalTotal(Provision provision, ProvisionGeneralSettings settings, IList<ThirdPillarAccountResult> thirdPillarAccountResults, IList<ThirdPillarPolicyResult> thirdPillarPolicyResults)
    {
        if (provision.ThirdPillarDeathCapitalTotal.HasValue)
        {
            return provision.ThirdPillarDeathCapitalTotal;
        }

        var thirdPillarPolicies = GetFilteredThirdPillarPolicies(provision, settings);

        var thirdPillarAccounts = GetFilteredThirdPillarAccounts(provision, settings);

        if (thirdPillarAccounts == null && thirdPillarPolicies == null)
        {
            return null;
        }

        var policyDeathCapital = decimal.Zero;

        if (thirdPillarPolicies != null)
        {
            // Each result is checked against the whole filtered list, so the cost grows with
            // results times items. A result Id that appears twice in the result list is counted
            // twice.
            var filteredPolicyResults = thirdPillarPolicyResults.Where(x => thirdPillarPolicies.Any(y => y.Id == x.Id));

            policyDeathCapital = filteredPolicyResults.Sum(x => x.DeathCapitalIllness.Capital);
        }

        var accountDeathCapital = decimal.Zero;

        if (thirdPillarAccounts != null)
        {
            var filteredAccountResults = thirdPillarAccountResults.Where(x => thirdPillarAccounts.Any(y => y.Id == x.Id));

            accountDeathCapital = filteredAccountResults.Sum(x => x.DeathCapitalIllness.Capital);
        }

        return policyDeathCapital + accountDeathCapital;
    }

    /// <summary>
    /// Unlike the death total, this looks each result up with Single, which throws when a filtered
    /// item has no result or more than one result with its Id. The results must therefore come from
    /// BuildThirdPillarDetailResult on the same provision. A stored total still wins, and null is
    /// returned only when both lists are missing.
    /// </summary>
    public static decimal? CalculateRetirementCapitalTotal(Provision provision, Person person, ProvisionGeneralSettings settings, IList<ThirdPillarAccountResult> thirdPillarAccountResults, IList<ThirdPillarPolicyResult> thirdPillarPolicyResults, int governmentLevel)
    {
        if (provision.ThirdPillarRetirementCapitalTotal.HasValue)
        {
            return provision.ThirdPillarRetirementCapitalTotal;
        }

        var thirdPillarPolicies = GetFilteredThirdPillarPolicies(provision, settings);

        var thirdPillarAccounts = GetFilteredThirdPillarAccounts(provision, settings);

        if (thirdPillarAccounts == null && thirdPillarPolicies == null)
        {
            return null;
        }

        var policyCapital = decimal.Zero;

        if (thirdPillarPolicies != null)
        {
            foreach (var thirdPillarPolicy in thirdPillarPolicies)
            {
                var result = thirdPillarPolicyResults.Single(x => x.Id == thirdPillarPolicy.Id);

                policyCapital += result.RetirementCapital.Capital;
            }
        }

        var accountCapital = decimal.Zero;

        if (thirdPillarAccounts != null)
        {
            foreach (var thirdPillarAccount in thirdPillarAccounts)
            {
                var result = thirdPillarAccountResults.Single(x => x.Id == thirdPillarAccount.Id);

                // The cutoff is the OASI date plus the deferred-retrieval years for this
                // government level. It is recomputed for every account but depends only on the
                // person and the level.
                var date = RetirementDateLogic.GetOasiRetirementDate(person.Gender.Value, person.DateOfBirth.Value, governmentLevel);

                var deferredDate = date.AddYears(ProvidenceDataProvider.Instance.GetLobNumYearsDeferredRetrieval3a(governmentLevel));

                // An account whose retirement capital falls due after the cutoff is left out of
                // the total, while one due exactly on the cutoff is counted. Policies get no such
                // check.
                if (result.RetirementCapital.ExpirationDate > deferredDate)
                {
                    continue;
                }

                accountCapital += result.RetirementCapital.Capital;
            }
        }

        return policyCapital + accountCapital;
    }

    /// <summary>
    /// A stored total wins; otherwise the result is null only when both lists are missing. A null
    /// policy premium counts as zero, and account contributions are added as they are. For example,
    /// policy premiums of 2,000 and null plus an account contribution of 6,000 give 8,000.
    /// </summary>
    public static decimal? CalculateAnnualPremiumTotal(Provision provision, ProvisionGeneralSettings settings)
    {
        if (provision.ThirdPillarAnnualPremiumTotal.HasValue)
        {
            return provision.ThirdPillarAnnualPremiumTotal;
        }

        var thirdPillarPolicies = GetFilteredThirdPillarPolicies(provision, settings);

        var thirdPillarAccounts = GetFilteredThirdPillarAccounts(provision, settings);

        if (thirdPillarPolicies == null && thirdPillarAccounts == null)
        {
            return null;
        }

        // The null-conditional Sum yields null when the list is missing, and the return line turns
        // that into zero.
        var policyAnnualPremiums = thirdPillarPolicies?.Sum(x => x.AnnualPremium ?? 0);

        var accountAnnualPremiums = thirdPillarAccounts?.Sum(x => x.AnnualContribution);

        return (accountAnnualPremiums ?? 0) + (policyAnnualPremiums ?? 0);
    }

    /// <summary>
    /// Values the holdings at the given date: accounts are projected forward, and policies count at
    /// their surrender value. A stored total wins; otherwise the result is null only when both
    /// lists are missing.
    /// </summary>
    public static decimal? CalculateExistingCapitalTotal(Provision provision, DateTime date, ProvisionGeneralSettings settings)
    {
        if (provision.ThirdPillarExistingCapitalTotal.HasValue)
        {
            return provision.ThirdPillarExistingCapitalTotal;
        }

        var thirdPillarPolicies = GetFilteredThirdPillarPolicies(provision, settings);

        var thirdPillarAccounts = GetFilteredThirdPillarAccounts(provision, settings);

        if (thirdPillarPolicies == null && thirdPillarAccounts == null)
        {
            return null;
        }

        var accountExistingCapital = decimal.Zero;

        if (thirdPillarAccounts != null)
        {
            foreach (var thirdPillarAccount in thirdPillarAccounts)
            {
                // An account without a reporting date is taken as reported at the given date,
                // which gives zero years of growth.
                var reportingDate = thirdPillarAccount.ReportingDate ?? date;

                // Counts whole calendar years only and never goes below zero. Reported in November
                // and valued in January two years later gives 2, although only about 14 months
                // passed. A reporting year after the given year gives 0.
                var difference = Math.Max(0, date.Year - reportingDate.Year);

                accountExistingCapital += Financial.CalculateEndAmount(difference, thirdPillarAccount.AnnualContribution, thirdPillarAccount.InterestRate, thirdPillarAccount.ExistingCapital, true, false);
            }

            // The account sum is rounded to whole units once, after all accounts are added.
            // Decimal Math.Round rounds midpoints to even by default, so 1,234.5 becomes 1,234.
            // Policy surrender values are added unrounded.
            accountExistingCapital = Math.Round(accountExistingCapital, 0);
        }

        var policyExistingCapital = decimal.Zero;

        if (thirdPillarPolicies != null)
        {
            policyExistingCapital = thirdPillarPolicies.Sum(x => x.SurrenderValue ?? 0);
        }

        return accountExistingCapital + policyExistingCapital;
    }

    /// <summary>
    /// Clamps a requested pillar 3a retirement date to a window around the OASI retirement date.
    /// The window runs from the OASI date minus the anticipated-retrieval years to the OASI date
    /// plus the deferred-retrieval years, both read from ProvidenceDataProvider for the government
    /// level.
    /// </summary>
    public static DateTime GetDeferredRetirementDate(GenderType gender, DateTime dateOfBirth, DateTime retirementDate3a, int governmentLevel)
    {
        var oasiRetirementDate = RetirementDateLogic.GetOasiRetirementDate(gender, dateOfBirth, governmentLevel);

        var deferredDate = oasiRetirementDate.AddYears(ProvidenceDataProvider.Instance.GetLobNumYearsDeferredRetrieval3a(governmentLevel));

        // Max raises the date to the earliest allowed, then Min lowers it to the latest. For
        // example, with 5 anticipated and 5 deferred years, a date 7 years before the OASI date
        // becomes 5 years before, while a date 2 years after is kept.
        return DateTimeHelper.Min(DateTimeHelper.Max(oasiRetirementDate.AddYears(-ProvidenceDataProvider.Instance.GetLobNumYearsAnticipatedRetrieval3a(governmentLevel)), retirementDate3a), deferredDate);
    }
}
