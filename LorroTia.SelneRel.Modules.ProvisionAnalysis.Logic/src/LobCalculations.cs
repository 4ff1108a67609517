/*
 * Builds a LobDetailResult for a client's provision and then reads aggregate figures from it.
 * BuildLobDetailResult computes results for each entered LOB plan, vested benefits account, vested
 * benefits policy and bridging pension. When no LobDetails are entered, it instead synthesises
 * mandatory plans from the gross income or the employments through
 * CalculateLobDetailsBasedOnTotalResult. The Get and Sum methods take that result, often together
 * with the Provision, and several of them first return a total entered on the Provision before
 * deriving anything. Their parts are nullable sums where a missing part counts as 0, and some
 * methods never return null. BuildLobDetailResult therefore has to run first, and the null it
 * returns for taxable clients flows through as null or 0.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;
using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob;

/// <summary>
/// Encapsulates the LOB calculations for a provision analysis.
/// </summary>
internal static class LobCalculations
{
    /// <summary>
    /// Creates a detail result for the LOB.
    /// </summary>
    /// <param name="provisionVariant">The provision variant.</param>
    /// <param name="earnedIncomeDetailResult">The earned income detail result.</param>
    /// <param name="provision">The current provision.</param>
    /// <param name="lobExistingCapitalTotal">The Ast value.</param>
    /// <param name="client">The client.</param>
    /// <param name="taxable">If true, the client has no LOB (self-employed without LOB details).</param>
    /// <param name="maxPermittedAge">The maximum permitted age.</param>
    public static LobDetailResult BuildLobDetailResult(ProvisionVariant provisionVariant,
        EarnedIncomeDetailResult earnedIncomeDetailResult, Provision provision, decimal? lobExistingCapitalTotal,
        Person client, bool taxable, int maxPermittedAge)
    {
        // A client without LOB gets no LOB result at all, so every Sum and Get method below
        // receives null.
        if(taxable)
            return null;

        // Without entered LOB details the result is synthesised from the gross income or the
        // employments, and that path can itself return null when neither is known.
        if (provision.LobDetails == null)
            return CalculateLobDetailsBasedOnTotalResult(provisionVariant, provision, lobExistingCapitalTotal, client, maxPermittedAge);

        var lobDetail = new LobDetailResult
        {
            Id = provision.LobDetails.Id
        };

        // calculate results for all LOB-plans
        decimal? totalPlanedInvestmentsCorrection = null;
        var lobPlanCalculator = new LobPlanCalculator();
        foreach (var lobPlan in provision.LobDetails.LobPlans)
        {
            // Single throws unless exactly one employment result carries the plan's employment id,
            // so every LOB plan must reference an employment that the earned income result also
            // contains.
            var employmentResult =
                earnedIncomeDetailResult.EmploymentResults.Single(x => x.Id == lobPlan.Employment.Id);
            // Each plan is calculated against the provision's entered LobRetirementCapitalTotal,
            // which may be null, and not against the results of the other plans.
            var lobPlanResult = lobPlanCalculator.CalculateLobPlanBenefits(lobPlan, lobPlan.Employment,
                employmentResult, provision.LobRetirementCapitalTotal,
                provisionVariant.DateOfAnalysis, client, maxPermittedAge);
            lobDetail.LobPlanResults.Add(lobPlanResult);

            // The running total stays null until some plan reports purchases, so
            // TotalPlanedInvestments is null rather than 0 when no plan has any; purchases of
            // null, 5000 and 3000 give 8000.
            if (lobPlanResult.TotalPurchases.HasValue)
                totalPlanedInvestmentsCorrection = totalPlanedInvestmentsCorrection.GetValueOrDefault() + lobPlanResult.TotalPurchases.Value;
        }
        lobDetail.TotalPlanedInvestments = totalPlanedInvestmentsCorrection;


        // calculate VBA-results
        foreach (var vestedBenefitsAccount in provision.LobDetails.VestedBenefitsAccounts)
        {
            // Account results come only from the account's own data and the client. Their
            // disability expiration dates later decide which accounts
            // SumVestedDisabilityIllnessCapital and SumVestedDisabilityAccidentCapital count.
            var vestedBenefitsAccountResult = CalculateVestedBenefitsAccountResult(vestedBenefitsAccount, client,
                provisionVariant.DateOfAnalysis, maxPermittedAge);
            lobDetail.LobVestedBenefitAccountResults.Add(vestedBenefitsAccountResult);
        }

        // calculate VBP-results
        foreach (var vestedBenefitsPolicy in provision.LobDetails.VestedBenefitsPolicies)
        {
            // Policies need the client's birth date and gender, and .Value throws if either is
            // missing.
            var vestedBenefitsPolicyResult =
                CalculateVestedBenefitsPolicyResult(vestedBenefitsPolicy, provisionVariant.DateOfAnalysis,
                    client.DateOfBirth.Value, client.Gender.Value);
            lobDetail.LobVestedBenefitPolicyResults.Add(vestedBenefitsPolicyResult);
        }

        // Bridging pension results carry only start and end ages. Amounts are summed directly from
        // the input by SumBridgingPensions.
        foreach (var bridgingPension in provision.LobDetails.BridgingPensions)
        {
            var bridgingPensionResult = new BridgingPensionResult
            {
                Id = bridgingPension.Id
            };

            // An age is computed only for a date that is set; a missing date leaves the matching
            // age unset on the result.
            if (bridgingPension.EndDate != null)
                bridgingPensionResult.EndAge = bridgingPension.EndDate.Value.GetAge(client.DateOfBirth.Value);

            if (bridgingPension.StartDate != null)
                bridgingPensionResult.StartAge = bridgingPension.StartDate.Value.GetAge(client.DateOfBirth.Value);

            lobDetail.BridgingPensionResults.Add(bridgingPensionResult);
        }

        var totalInvestmentPotential = provision.LobDetails.LobPlans.Sum(x => x.PurchaseMaximum);
        var totalInvestmentsFromDivorce = provision.LobDetails.LobPlans.Sum(x => x.PurchaseInvestementOfDivorce);

        lobDetail.TotalInvestmentPotential = totalInvestmentPotential;
        lobDetail.TotalInvestmentsFromDivorce = totalInvestmentsFromDivorce;
        var totalPurchases = totalInvestmentPotential + totalInvestmentsFromDivorce;
        var purchaseCorrection = provision.LobDetails.PurchaseCorrection ?? 0;
        // The theoretical capital adds the purchase maxima, the divorce purchases and the
        // correction, which is 0 when not entered. For example, maxima of 20000 and 10000, divorce
        // purchases of 5000 and a correction of -2000 give 33000.
        lobDetail.TheorectialInvestmentCapital = totalPurchases + purchaseCorrection;

        // VBA/VBP
        if (provision.LobDetails.VestedBenefits.HasValue)
            lobDetail.VestedBenefits = provision.LobDetails.VestedBenefits.Value;
        else
            lobDetail.VestedBenefits = provision.LobDetails.VestedBenefitsAccounts?.Sum(x => x.Balance) +
                                       provision.LobDetails.VestedBenefitsPolicies?.Sum(x => x.RetirementCapital);

        // correct AST
        if (provision.LobDetails != null && provision.LobDetails.ExistingCapitalThirdPillar.HasValue)
            lobDetail.ExistingCapitalThirdPillar = provision.LobDetails.ExistingCapitalThirdPillar.Value;
        else
            lobDetail.ExistingCapitalThirdPillar = provision.LobExistingCapitalTotal;

        return lobDetail;
    }

    /// <summary>
    /// Clamps the age into the LOB retirement age range for the analysis year. The maximum is
    /// applied last, so it wins if the range is inverted. With a range of 58 to 70, 55 becomes 58,
    /// 72 becomes 70 and 64 stays 64.
    /// </summary>
    public static int ClampRetirementAge(DateTime analysisDate, int retirementAge)
    {
        retirementAge = Math.Max(ProvidenceDataProvider.Instance.GetLobRetirementMinAge(analysisDate.Year), retirementAge);
        retirementAge = Math.Min(ProvidenceDataProvider.Instance.GetLobRetirementMaxAge(analysisDate.Year), retirementAge);
        return retirementAge;
    }

    /// <summary>
    /// Does the same clamping on dates. The desired date is moved into the window between the
    /// birthdays at the minimum and maximum LOB retirement ages for the analysis year, and the
    /// latest date wins if that window is empty.
    /// </summary>
    public static DateTime GetRetirementDateBounds(DateTime analysisDate, DateTime dateOfBirth, GenderType gender, DateTime desiredRetirementDate)
    {
        var latestRetirementDate = dateOfBirth.AddYears(ProvidenceDataProvider.Instance.GetLobRetirementMaxAge(analysisDate.Year));
        return DateTimeHelper.Min(
            DateTimeHelper.Max(dateOfBirth.AddYears(ProvidenceDataProvider.Instance.GetLobRetirementMinAge(analysisDate.Year)), desiredRetirementDate),
            latestRetirementDate);
    }

    /// <summary>
    /// Existing LOB capital at the analysis date follows this precedence: an entered total, then
    /// the plan results synthesised without details, then plan, account and policy capital added
    /// together.
    /// </summary>
    public static decimal? GetLobExistingCapital(DateTime analysisDate, DateTime dateOfBirth, GenderType gender,
        Provision provision, LobDetailResult lobDetailResult)
    {
        if (provision.LobExistingCapitalTotal.HasValue)
            return provision.LobExistingCapitalTotal.Value;

        // Without entered details, any plan results come from
        // CalculateLobDetailsBasedOnTotalResult, so their own existing capital totals are used.
        if (provision.LobDetails == null && lobDetailResult != null && lobDetailResult.LobPlanResults.Any())
            return lobDetailResult.LobPlanResults.Sum(x => x.ExistingCapitalTotal);

        decimal? lobPlanCapital = null;
        // Each entered plan contributes its mandatory plus its supplementary existing capital.
        if (provision.LobDetails?.LobPlans != null && provision.LobDetails.LobPlans.Any())
            lobPlanCapital = provision.LobDetails.LobPlans.Sum(x => x.ExistingCapitalMandatory) +
                             provision.LobDetails.LobPlans.Sum(x => x.ExistingCapitalSupplementary);

        // An account's illness death capital is its balance projected from the reporting date to
        // the analysis date, which is why it serves here as the account's current capital.
        var vestedBenefitsAccountCapital = CalculateDeathCapitalForLobCapital(lobDetailResult);

        decimal? vestedBenefitsPolicyCapital = null;
        // Policies contribute their entered retirement capital, and policies without one are
        // skipped.
        if (provision.LobDetails?.VestedBenefitsPolicies != null && provision.LobDetails.VestedBenefitsPolicies.Any())
            vestedBenefitsPolicyCapital = provision.LobDetails.VestedBenefitsPolicies
                .Where(x => x.RetirementCapital.HasValue)
                .Sum(x => x.RetirementCapital);

        // The result is null only when all three parts are missing; otherwise each missing part
        // counts as 0.
        if (!lobPlanCapital.HasValue && !vestedBenefitsAccountCapital.HasValue && !vestedBenefitsPolicyCapital.HasValue)
            return null;

        return lobPlanCapital.GetValueOrDefault() + vestedBenefitsAccountCapital.GetValueOrDefault() +
               vestedBenefitsPolicyCapital.GetValueOrDefault();
    }

    /// <summary>
    /// The entered retirement capital total comes first. If there are no plan results, the entered
    /// existing capital total is used. Otherwise the method returns the sum of plan, account and
    /// policy retirement capital.
    /// </summary>
    public static decimal? GetLobRetirementCapital(DateTime analysisDate, DateTime dateOfBirth, GenderType gender,
        Provision provision, LobDetailResult lobDetailResult, decimal? lobRetirementCapitalTotal, bool includeInterests)
    {
        if (provision.LobRetirementCapitalTotal.HasValue)
            return provision.LobRetirementCapitalTotal.Value;

        decimal? lobPlanCapital = null;
        // Plan capital comes from GetAvailableRetirementCapital, which honours includeInterests.
        if (lobDetailResult != null && lobDetailResult.LobPlanResults.Any())
            lobPlanCapital = lobDetailResult.LobPlanResults.Sum(x => GetAvailableRetirementCapital(x, includeInterests));

        // Returning here means accounts and policies are never added on top of an entered existing
        // capital total.
        if (!lobPlanCapital.HasValue && provision.LobExistingCapitalTotal.HasValue)
            return provision.LobExistingCapitalTotal.Value;

        // Accounts without a RetirementCapital are skipped. An empty account list gives 0 rather
        // than null, so this part is null only when the result or its list is null.
        var vestedBenefitsAccountCapital = lobDetailResult?.LobVestedBenefitAccountResults?
            .Where(x => x.RetirementCapital != null)
            .Sum(x => x.RetirementCapital.Capital);

        decimal? vestedBenefitsPolicyCapital = null;
        // Policies use their entered retirement capital, not the policy result's projected values.
        if (provision.LobDetails?.VestedBenefitsPolicies != null && provision.LobDetails.VestedBenefitsPolicies.Any())
            vestedBenefitsPolicyCapital = provision.LobDetails.VestedBenefitsPolicies
                .Where(x => x.RetirementCapital.HasValue)
                .Sum(x => x.RetirementCapital);

        // The result is null only when every part is missing; otherwise each missing part counts
        // as 0.
        if (!lobPlanCapital.HasValue && !vestedBenefitsAccountCapital.HasValue && !vestedBenefitsPolicyCapital.HasValue)
            return null;

        return lobPlanCapital.GetValueOrDefault() + vestedBenefitsAccountCapital.GetValueOrDefault() +
               vestedBenefitsPolicyCapital.GetValueOrDefault();
    }

    /// <summary>
    /// This method never yields null. Every missing part counts as 0, so a null result gives 0.
    /// </summary>
    public static decimal? SumLobTaxes(LobDetailResult lobDetailResult, bool includeInterests)
    {
        decimal? lobPlanTaxes = null;
        if (lobDetailResult != null && lobDetailResult.LobPlanResults.Any())
            lobPlanTaxes = lobDetailResult.LobPlanResults.Sum(x => GetTaxesTotal(x, includeInterests));

        decimal? vestedBenefitsAccountTaxes = null;
        // Account and policy results built in this class leave Taxes null, which Sum skips, so for
        // them this part adds 0. The includeInterests flag affects only plan taxes.
        if (lobDetailResult?.LobVestedBenefitAccountResults != null && lobDetailResult.LobVestedBenefitAccountResults.Any())
            vestedBenefitsAccountTaxes = lobDetailResult.LobVestedBenefitAccountResults.Sum(x => x.RetirementCapital.Taxes);

        decimal? vestedBenefitsPolicyTaxes = null;
        if (lobDetailResult?.LobVestedBenefitPolicyResults != null && lobDetailResult.LobVestedBenefitPolicyResults.Any())
            vestedBenefitsPolicyTaxes = lobDetailResult.LobVestedBenefitPolicyResults.Sum(x => x.RetirementCapital.Taxes);

        return lobPlanTaxes.GetValueOrDefault() + vestedBenefitsAccountTaxes.GetValueOrDefault() +
               vestedBenefitsPolicyTaxes.GetValueOrDefault();
    }

    /// <summary>
    /// The result is null when there is no result or no plan result. Accounts and policies add
    /// nothing to retirement pensions.
    /// </summary>
    public static decimal? SumRetirementPensions(LobDetailResult lobDetailResult, bool includeInterests)
    {
        decimal? retirementPensions = null;
        if (lobDetailResult != null && lobDetailResult.LobPlanResults.Any())
            retirementPensions = lobDetailResult.LobPlanResults.Sum(x => GetPensionTotal(x, includeInterests));

        return retirementPensions;
    }

    /// <summary>
    /// Like SumRetirementPensions but for children's pensions, taken from the same retirement
    /// result per plan.
    /// </summary>
    public static decimal? SumChildrenPensions(LobDetailResult lobDetailResult, bool includeInterests)
    {
        decimal? childrenPensions = null;
        if (lobDetailResult != null && lobDetailResult.LobPlanResults.Any())
            childrenPensions = lobDetailResult.LobPlanResults.Sum(x => GetChildrenPensionTotal(x, includeInterests));

        return childrenPensions;
    }

    /// <summary>
    /// An entered survivors pension total wins. Otherwise the plan results are summed, giving null
    /// when there is no result or no plan.
    /// </summary>
    public static decimal? GetSurvivorsPensionIllness(Provision provision, LobDetailResult lobDetailResult)
    {
        if (provision.LobSurvivorsPensionIllnessTotal.HasValue)
            return provision.LobSurvivorsPensionIllnessTotal.Value;

        decimal? survivorsPension = null;
        if (lobDetailResult != null && lobDetailResult.LobPlanResults.Any())
            survivorsPension = lobDetailResult.LobPlanResults.Sum(x => x.SurvivorsPensionIllnessTotal);

        return survivorsPension;
    }

    /// <summary>
    /// An entered disability pension total wins. Otherwise the plan results and the policies'
    /// entered illness disability pensions are added, and the result is null only when both are
    /// missing.
    /// </summary>
    public static decimal? GetDisabilityPensionIllness(Provision provision, LobDetailResult lobDetailResult)
    {
        if (provision.LobDisabilityPensionIllnessTotal.HasValue)
            return provision.LobDisabilityPensionIllnessTotal.Value;

        decimal? lobPlanPension = null;
        if (lobDetailResult != null && lobDetailResult.LobPlanResults.Any())
            lobPlanPension = lobDetailResult.LobPlanResults.Sum(x => x.DisabilityPensionIllnessTotal);

        decimal? vestedBenefitsPolicyPension = null;
        if (provision.LobDetails?.VestedBenefitsPolicies != null && provision.LobDetails.VestedBenefitsPolicies.Any())
            vestedBenefitsPolicyPension = provision.LobDetails.VestedBenefitsPolicies
                .Where(x => x.DisabilityPensionIllness.HasValue)
                .Sum(x => x.DisabilityPensionIllness);

        if (!lobPlanPension.HasValue && !vestedBenefitsPolicyPension.HasValue)
            return null;

        return lobPlanPension.GetValueOrDefault() + vestedBenefitsPolicyPension.GetValueOrDefault();
    }

    /// <summary>
    /// An account counts only when its after-illness-disability capital expires before its regular
    /// capital. With CalculateVestedBenefitsAccountResult, that needs HasDisabilityPayoutIllness
    /// and a benefit start date before the regular expiration; otherwise the two dates are equal
    /// and the account is left out. Policies always count with their disability capital, which is 0
    /// when unset.
    /// </summary>
    public static decimal? SumVestedDisabilityIllnessCapital(LobDetailResult lobDetailResult)
    {
        var vestedBenefitsAccountCapital = lobDetailResult?.LobVestedBenefitAccountResults?
            .Where(x => x.RetirementCapitalAfterDisabilityIllness.ExpirationDate < x.RetirementCapital.ExpirationDate)
            .Sum(x => x.RetirementCapitalAfterDisabilityIllness.NetCapital);
        var vestedBenefitsPolicyCapital = lobDetailResult?.LobVestedBenefitPolicyResults?
            .Sum(x => x.DisabilityCapitalIllness?.NetCapital ?? 0);

        // The result is null only when the result or both lists are null, because empty lists give
        // 0.
        if (!vestedBenefitsAccountCapital.HasValue && !vestedBenefitsPolicyCapital.HasValue)
            return null;

        return vestedBenefitsAccountCapital.GetValueOrDefault() + vestedBenefitsPolicyCapital.GetValueOrDefault();
    }

    /// <summary>
    /// Mirrors SumVestedDisabilityIllnessCapital using the accident fields, so only accounts with
    /// HasDisabilityPayoutAccident can count.
    /// </summary>
    public static decimal? SumVestedDisabilityAccidentCapital(LobDetailResult lobDetailResult)
    {
        var vestedBenefitsAccountCapital = lobDetailResult?.LobVestedBenefitAccountResults?
            .Where(x => x.RetirementCapitalAfterDisabilityAccident.ExpirationDate < x.RetirementCapital.ExpirationDate)
            .Sum(x => x.RetirementCapitalAfterDisabilityAccident.NetCapital);
        var vestedBenefitsPolicyCapital = lobDetailResult?.LobVestedBenefitPolicyResults?
            .Sum(x => x.DisabilityCapitalAccident?.NetCapital ?? 0);

        if (!vestedBenefitsAccountCapital.HasValue && !vestedBenefitsPolicyCapital.HasValue)
            return null;

        return vestedBenefitsAccountCapital.GetValueOrDefault() + vestedBenefitsPolicyCapital.GetValueOrDefault();
    }

    /// <summary>
    /// Adds the illness death capital of plan results, of accounts projected to the analysis date
    /// and of entered policies. The result is null only when all three parts are missing, and
    /// accident death capital is not included.
    /// </summary>
    public static decimal? GetDeathCapitalTotal(DateTime analysisDate, DateTime dateOfBirth, GenderType gender,
        Provision provision, LobDetailResult lobDetailResult)
    {
        decimal? lobPlanCapital = null;
        if (lobDetailResult != null && lobDetailResult.LobPlanResults.Any())
            lobPlanCapital = lobDetailResult.LobPlanResults.Sum(x => x.DeathCapitalIllnessTotal.Capital);

        // Sums the illness death capital of the vested benefits account results. It is null
        // when there are no account results.
        var vestedBenefitsAccountCapital = CalculateDeathCapitalForLobCapital(lobDetailResult);

        decimal? vestedBenefitsPolicyCapital = null;
        if (provision.LobDetails?.VestedBenefitsPolicies != null && provision.LobDetails.VestedBenefitsPolicies.Any())
            vestedBenefitsPolicyCapital = provision.LobDetails.VestedBenefitsPolicies
                .Where(x => x.DeathCapitalIllness.HasValue)
                .Sum(x => x.DeathCapitalIllness);

        if (!lobPlanCapital.HasValue && !vestedBenefitsAccountCapital.HasValue && !vestedBenefitsPolicyCapital.HasValue)
            return null;

        return lobPlanCapital.GetValueOrDefault() + vestedBenefitsAccountCapital.GetValueOrDefault() +
               vestedBenefitsPolicyCapital.GetValueOrDefault();
    }

    /// <summary>
    /// An unset amount counts as 0, so pensions without amounts give 0 rather than null. The result
    /// is null only when there are no details or no bridging pensions.
    /// </summary>
    public static decimal? SumBridgingPensions(LobDetails lobDetails)
    {
        decimal? bridgingPensions = null;
        if (lobDetails != null && lobDetails.BridgingPensions.Any())
            bridgingPensions = lobDetails.BridgingPensions.Sum(x => x.Amount.GetValueOrDefault());

        return bridgingPensions;
    }

    /// <summary>
    /// Projects one vested benefits account to its regular payout date, to the disability benefit
    /// start date and to the analysis date. Every capital's net value equals its gross value, and
    /// its taxes stay null.
    /// </summary>
    private static VestedBenefitsAccountResult CalculateVestedBenefitsAccountResult(
        VestedBenefitsAccount vestedBenefitsAccount,
        Person client, DateTime analysisDate, int waitingPeriod)
    {
        var vestedBenefitsAccountResult = new VestedBenefitsAccountResult
        {
            Id = vestedBenefitsAccount.Id
        };

        // A missing balance or rate defaults to 0, and a missing reporting date defaults to the
        // analysis date.
        var accountBalance = vestedBenefitsAccount.Balance ?? 0;
        var interestRate = vestedBenefitsAccount.InterestRate ?? 0;
        var reportingDate = vestedBenefitsAccount.ReportingDate ?? analysisDate;
        // The benefit start date after the waiting period becomes the payout date when an account
        // pays out on disability.
        var benefitDateStart =
            CommonHelper.GetBenefitStartDateAfterWaitingPeriod(analysisDate, waitingPeriod);

        vestedBenefitsAccountResult.ReportingDate = reportingDate;

        // calculate old age/widow benefits
        var expirationAgeRegular =
            GetExpirationDateOrOasiRetirementDate(vestedBenefitsAccount.ClosureDate, client.Gender.Value,
                client.DateOfBirth.Value, analysisDate.Year);
        // Regular capital is projected from the reporting date to the closure date, or to the OASI
        // retirement date when no closure date is set.
        var benefitRegular = ProvidenceAnalysis.CalculateFutureCapital(accountBalance, reportingDate,
            expirationAgeRegular, decimal.Zero, interestRate);
        // This is the same balance projected only to the benefit start date. Despite the name, it
        // serves both the accident and the illness disability payout.
        var benefitRegularAfterAccidentDisability =
            ProvidenceAnalysis.CalculateFutureCapital(accountBalance, reportingDate, benefitDateStart,
                decimal.Zero, interestRate);

        vestedBenefitsAccountResult.ExpirationAgeRegular =
            expirationAgeRegular.GetAge(client.DateOfBirth.Value);
        vestedBenefitsAccountResult.RetirementCapital.ExpirationDate = expirationAgeRegular;
        vestedBenefitsAccountResult.RetirementCapital.Capital = benefitRegular;
        vestedBenefitsAccountResult.RetirementCapital.NetCapital = benefitRegular;
        vestedBenefitsAccountResult.RetirementCapital.Taxes = null;

        // With a disability payout the account pays at the benefit start date, so both the capital
        // and the expiration come from that date; otherwise disability leaves the regular payout
        // unchanged.
        vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityAccident.ExpirationDate =
            vestedBenefitsAccount.HasDisabilityPayoutAccident
                ? benefitDateStart
                : expirationAgeRegular;
        vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityAccident.Capital =
            vestedBenefitsAccount.HasDisabilityPayoutAccident
                ? benefitRegularAfterAccidentDisability
                : benefitRegular;
        vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityAccident.NetCapital =
            vestedBenefitsAccount.HasDisabilityPayoutAccident
                ? benefitRegularAfterAccidentDisability
                : benefitRegular;
        vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityAccident.Taxes = null;

        // The illness case mirrors the accident case but depends on HasDisabilityPayoutIllness.
        vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityIllness.ExpirationDate =
            vestedBenefitsAccount.HasDisabilityPayoutIllness
                ? benefitDateStart
                : expirationAgeRegular;
        vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityIllness.Capital =
            vestedBenefitsAccount.HasDisabilityPayoutIllness
                ? benefitRegularAfterAccidentDisability
                : benefitRegular;
        vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityIllness.NetCapital =
            vestedBenefitsAccount.HasDisabilityPayoutIllness
                ? benefitRegularAfterAccidentDisability
                : benefitRegular;
        vestedBenefitsAccountResult.RetirementCapitalAfterDisabilityIllness.Taxes = null;

        // calculate death benefits

        var deathExpirationDate = analysisDate;
        // Death benefits are the account value at the analysis date. Accident and illness death
        // capital are identical, and GetLobExistingCapital and GetDeathCapitalTotal read the
        // illness one.
        var deathBenefits =
            ProvidenceAnalysis.CalculateFutureCapital(accountBalance, reportingDate, deathExpirationDate,
                decimal.Zero, interestRate);

        vestedBenefitsAccountResult.DeathCapitalAccident.ExpirationDate = deathExpirationDate;
        vestedBenefitsAccountResult.DeathCapitalAccident.Capital = deathBenefits;
        vestedBenefitsAccountResult.DeathCapitalAccident.NetCapital = deathBenefits;
        vestedBenefitsAccountResult.DeathCapitalAccident.Taxes = null;

        vestedBenefitsAccountResult.DeathCapitalIllness.ExpirationDate = deathExpirationDate;
        vestedBenefitsAccountResult.DeathCapitalIllness.Capital = deathBenefits;
        vestedBenefitsAccountResult.DeathCapitalIllness.NetCapital = deathBenefits;
        vestedBenefitsAccountResult.DeathCapitalIllness.Taxes = null;

        return vestedBenefitsAccountResult;
    }

    /// <summary>
    /// Unlike accounts, policies are not projected with interest. Entered capitals are copied as
    /// they stand, and missing values become 0.
    /// </summary>
    private static VestedBenefitsPolicyResult CalculateVestedBenefitsPolicyResult(VestedBenefitsPolicy vestedBenefitsPolicy, DateTime analysisDate, DateTime dateOfBirth, GenderType gender)
    {
        var vestedBenefitsPolicyResult = new VestedBenefitsPolicyResult
        {
            Id = vestedBenefitsPolicy.Id
        };

        // The retirement expiration is the entered retirement expiry, or the OASI retirement date
        // when none is entered.
        var expirationDate = GetExpirationDateOrOasiRetirementDate(vestedBenefitsPolicy.ExpirationDateRetirement,
            gender, dateOfBirth, analysisDate.Year);
        var regularCapital = vestedBenefitsPolicy.RetirementCapital ?? 0;

        vestedBenefitsPolicyResult.ExpirationAgeRegular = expirationDate.GetAge(dateOfBirth);
        vestedBenefitsPolicyResult.RetirementCapital.ExpirationDate = expirationDate;
        vestedBenefitsPolicyResult.RetirementCapital.Capital = regularCapital;
        vestedBenefitsPolicyResult.RetirementCapital.NetCapital = regularCapital;
        vestedBenefitsPolicyResult.RetirementCapital.Taxes = null;

        // DisabilityExpirationDate falls back to the OASI date. The disability capitals below fall
        // back to the retirement expiration, which may be an entered date.
        vestedBenefitsPolicyResult.DisabilityExpirationDate =
            GetExpirationDateOrOasiRetirementDate(vestedBenefitsPolicy.ExpirationDateDisability,
                gender, dateOfBirth, analysisDate.Year);

        // all Vested Benefits Policies use the same disability benefits
        vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityAccident.ExpirationDate = expirationDate;
        // Disability leaves the policy's retirement capital and date unchanged. The disability
        // payouts are carried separately in DisabilityCapitalIllness and
        // DisabilityCapitalAccident, which the SumVestedDisability methods read.
        vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityAccident.Capital = regularCapital;
        vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityAccident.NetCapital = regularCapital;
        vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityAccident.Taxes = null;

        vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityIllness.ExpirationDate = expirationDate;
        vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityIllness.Capital = regularCapital;
        vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityIllness.NetCapital = regularCapital;
        vestedBenefitsPolicyResult.RetirementCapitalAfterDisabilityIllness.Taxes = null;

        // if disability was not selected, the expiration date and payment is still known and is set for both (DI and AI)
        vestedBenefitsPolicyResult.DisabilityCapitalIllness.ExpirationDate = vestedBenefitsPolicy.ExpirationDateDisability ?? expirationDate;
        vestedBenefitsPolicyResult.DisabilityCapitalIllness.Capital = vestedBenefitsPolicy.DisabilityCapitalIllness ?? 0;
        vestedBenefitsPolicyResult.DisabilityCapitalIllness.NetCapital = vestedBenefitsPolicy.DisabilityCapitalIllness ?? 0;
        vestedBenefitsPolicyResult.DisabilityCapitalIllness.Taxes = null;
        vestedBenefitsPolicyResult.DisabilityCapitalAccident.ExpirationDate = vestedBenefitsPolicy.ExpirationDateDisability ?? expirationDate;
        vestedBenefitsPolicyResult.DisabilityCapitalAccident.Capital = vestedBenefitsPolicy.DisabilityCapitalAccident ?? 0;
        vestedBenefitsPolicyResult.DisabilityCapitalAccident.NetCapital = vestedBenefitsPolicy.DisabilityCapitalAccident ?? 0;
        vestedBenefitsPolicyResult.DisabilityCapitalAccident.Taxes = null;

        // Both death capitals expire at the analysis date, so they describe a death occurring now.
        var deathExpirationDate = analysisDate;
        var deathCapitalAccident = vestedBenefitsPolicy.DeathCapitalAccident ?? 0;
        vestedBenefitsPolicyResult.DeathCapitalAccident.ExpirationDate = deathExpirationDate;
        vestedBenefitsPolicyResult.DeathCapitalAccident.Capital = deathCapitalAccident;
        vestedBenefitsPolicyResult.DeathCapitalAccident.NetCapital = deathCapitalAccident;
        vestedBenefitsPolicyResult.DeathCapitalAccident.Taxes = null;

        var deathCapitalIllness = vestedBenefitsPolicy.DeathCapitalIllness ?? 0;
        vestedBenefitsPolicyResult.DeathCapitalIllness.ExpirationDate = deathExpirationDate;
        vestedBenefitsPolicyResult.DeathCapitalIllness.Capital = deathCapitalIllness;
        vestedBenefitsPolicyResult.DeathCapitalIllness.NetCapital = deathCapitalIllness;
        vestedBenefitsPolicyResult.DeathCapitalIllness.Taxes = null;

        return vestedBenefitsPolicyResult;
    }

    /// <summary>
    /// An entered date wins; otherwise the OASI retirement date for the gender, birth date and
    /// reference year is used.
    /// </summary>
    private static DateTime GetExpirationDateOrOasiRetirementDate(DateTime? expirationDate, GenderType gender, DateTime dateOfBirth, int refYear)
    {
        if (expirationDate.HasValue)
            return expirationDate.Value;

        return RetirementDateLogic.GetOasiRetirementDate(gender, dateOfBirth, refYear);
    }


    /// <summary>
    /// Sums the regular retirement capital of all account results. It returns null, never 0, when
    /// there is no result or no account.
    /// </summary>
    private static decimal? CalculateDisabilityCapitalForLobCapital(LobDetailResult lobResult)
    {
        if (lobResult == null || lobResult.LobVestedBenefitAccountResults == null ||
            !lobResult.LobVestedBenefitAccountResults.Any())
            return null;
        return lobResult.LobVestedBenefitAccountResults.Sum(x => x.RetirementCapital.Capital);
    }

    /// <summary>
    /// Works like the method above but sums illness death capital. Returning null for an empty list
    /// lets callers tell no accounts apart from accounts worth 0.
    /// </summary>
    private static decimal? CalculateDeathCapitalForLobCapital(LobDetailResult lobResult)
    {
        if (lobResult == null || lobResult.LobVestedBenefitAccountResults == null ||
            !lobResult.LobVestedBenefitAccountResults.Any())
            return null;
        return lobResult.LobVestedBenefitAccountResults.Sum(x => x.DeathCapitalIllness.Capital);
    }

    /// <summary>
    /// Synthesises mandatory LOB plan results from income alone, for provisions whose LOB details
    /// were not entered.
    /// </summary>
    private static LobDetailResult CalculateLobDetailsBasedOnTotalResult(ProvisionVariant provisionVariant,
        Provision provision, decimal? existingCapitalTotal, Person client, int maxPermittedAge)
    {
        var earnedIncome = provision.GrossIncomeTotal;
        var existingEmployments = provision.EarnedIncomeDetails?.Employments;

        // The method returns null only when there is neither a gross income total nor an
        // employments collection; an empty collection still continues.
        if (!earnedIncome.HasValue && existingEmployments == null)
            return null;

        var dateOfBirth = client.DateOfBirth.Value;
        var gender = client.Gender.Value;

        var lobResult = new LobDetailResult()
        {
            LobPlanResults = new System.Collections.ObjectModel.Collection<LobPlanResult>()
        };

        // Every synthesised plan shares this one mapped copy of the default mandatory plan
        // definition for the analysis date, with death capital rates zeroed and premium waiver
        // enabled.
        var mandatoryLobPlanDefinition = LobPlanDefinitionMapper.Map(
            MandatoryLobPlanDefinitionManager.Instance.GetDefaultLobPlan(provisionVariant.DateOfAnalysis),
            () => new LobPlanDefinition(), () => new SavingContribution());
        mandatoryLobPlanDefinition.DeathCapitalRateAccident = 0;
        mandatoryLobPlanDefinition.DeathCapitalRateIllness = 0;
        mandatoryLobPlanDefinition.HasPremiumWaiver = true;

        var employments = provision.EarnedIncomeDetails?.Employments;
        // A present employments collection takes precedence over GrossIncomeTotal even when it is
        // empty, in which case the result has no plans.
        if (employments != null)
        {
            foreach (var employment in provision.EarnedIncomeDetails.Employments)
            {
                // Only employed positions get a plan, and every other employment type is skipped.
                if(employment.EmploymentType != EmploymentType.Employed)
                    continue;
                var employmentResult = CalculateLobPlanResult(provisionVariant, provision, existingCapitalTotal, client, maxPermittedAge, employment.GrossIncome, dateOfBirth, gender, mandatoryLobPlanDefinition, employment.Id);
                lobResult.LobPlanResults.Add(employmentResult);
            }
        }
        else
        {
            // Without employments, a single plan with id 1 uses GrossIncomeTotal, or 0 when that
            // is unset. A provision marked with another employment type gets no plan, and the
            // result is an empty list rather than null.
            if (!provision.EmploymentType.HasValue || provision.EmploymentType.Value == EmploymentType.Employed)
            {
                var employmentResult = CalculateLobPlanResult(provisionVariant, provision, existingCapitalTotal,
                    client, maxPermittedAge, provision.GrossIncomeTotal.GetValueOrDefault(), dateOfBirth, gender,
                    mandatoryLobPlanDefinition, 1);
                lobResult.LobPlanResults.Add(employmentResult);
            }
        }

        return lobResult;
    }

    /// <summary>
    /// Turns one gross income into a mandatory plan result. It builds an income schedule, fixes the
    /// existing capital, wraps both in a dummy employment and plan, and then runs the plan
    /// calculator.
    /// </summary>
    private static LobPlanResult CalculateLobPlanResult(ProvisionVariant provisionVariant, Provision provision,
        decimal? existingCapitalTotal, Person client, int maxPermittedAge, decimal grossIncome, DateTime dateOfBirth, GenderType gender,
        LobPlanDefinition mandatoryLobPlanDefinition, int employmentId = 1)
    {
        var incomeFromAges = IncomeProjection.BuildIncomeSchedule(grossIncome, provisionVariant.DateOfAnalysis, dateOfBirth, provisionVariant.DateOfAnalysis);
        // Existing capital is dated 31 December before the analysis year, so an analysis during
        // year Y reports as of 31 December of Y-1.
        var reportingDate = new DateTime(provisionVariant.DateOfAnalysis.Year - 1, 12, 31);
        var insuredIncomeAccordingToMandatoryLob = LobHelper.GetInsuredSalariesAccordingToMandatoryLob(client.DateOfBirth.Value, incomeFromAges, false, provisionVariant.DateOfAnalysis);

        // An entered existing capital total is used as it stands. Otherwise the third tuple
        // element from LobHelper.CalculateLobRetirementCapital supplies the capital, computed from
        // the insured salaries and the definition's saving contributions.
        var determinedCapital = existingCapitalTotal.HasValue ? existingCapitalTotal.Value : LobHelper.CalculateLobRetirementCapital(provisionVariant.DateOfAnalysis, gender, dateOfBirth, DateTime.MinValue, reportingDate,
                                                            DateTime.MaxValue, insuredIncomeAccordingToMandatoryLob, insuredIncomeAccordingToMandatoryLob, 0, 0, mandatoryLobPlanDefinition.SavingContributions, 0, 0, false).Item3;

        // The income schedule is copied into a DummyEmployment that keeps the given id, so the
        // builder and the calculator can treat it like a real employment.
        var dummyEmployment = new DummyEmployment
        {
            Id = employmentId,
            IncomeAges = new System.Collections.ObjectModel.Collection<DummyEmployment.IncomeFromAge>(incomeFromAges.Select(x => new DummyEmployment.IncomeFromAge { FromAge = x.FromAge, Income = x.Income }).ToList())
        };

        // The employment result is built from the same dummy employment, so the plan calculator
        // sees incomes that match the synthesised plan.
        var employmentResult = EarnedIncomeResultBuilder.BuildEmploymentResult(provisionVariant, provision.PersonalSettings, client, dummyEmployment);

        // Math.Round on a decimal rounds halves to even, so 1234.5 becomes 1234 and 1235.5 becomes
        // 1236.
        var lobPlan = new LobPlan()
        {
            PlanDefinition = mandatoryLobPlanDefinition,
            ExistingCapitalMandatory = Math.Round(determinedCapital),
            ReportingDate = reportingDate,
            LobPlanType = LobPlanType.Mandatory
        };

        var lobPlanCalculator = new LobPlanCalculator();
        // This is the same calculator call used for entered plans in BuildLobDetailResult, with
        // the dummy employment in place of a real one.
        var result = lobPlanCalculator.CalculateLobPlanBenefits(lobPlan, dummyEmployment, employmentResult, provision.LobRetirementCapitalTotal, provisionVariant.DateOfAnalysis, client, maxPermittedAge);

        return result;
    }

    private static decimal GetAvailableRetirementCapital(LobPlanResult lobPlanResult, bool includeInterests)
    {
        var firstDesired = lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement;
        var finalDesired = lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge;

        // The regular available capital is used only when neither desired retirement result
        // exists. It must then be set, because it is read without a null check.
        if (firstDesired == null && finalDesired == null)
            return includeInterests
                ? lobPlanResult.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalTotalWithInterests
                : lobPlanResult.RetirementBenefitsAtRegularRetirement.AvailableRetirementCapitalTotalWithoutInterests;

        // Otherwise the capital drawn at the first and at the final desired retirement is added,
        // with a missing one counting as 0. For example, 100000 drawn first and 50000 later gives
        // 150000.
        if (!includeInterests)
            return (firstDesired?.DrawedRetirementCapitalTotalWithoutInterests ?? 0) +
                   (finalDesired?.DrawedRetirementCapitalTotalWithoutInterests ?? 0);

        return (firstDesired?.DrawedRetirementCapitalTotalWithInterests ?? 0) +
               (finalDesired?.DrawedRetirementCapitalTotalWithInterests ?? 0);
    }

    /// <summary>
    /// Taxes are those on the mandatory plus the supplementary drawn capital. They come from the
    /// regular retirement when no desired retirement exists and are otherwise summed over the first
    /// and final desired retirement, with unset values counting as 0.
    /// </summary>
    private static decimal GetTaxesTotal(LobPlanResult lobPlanResult, bool includeInterests)
    {
        if (lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement == null &&
            lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge == null)
        {
            // Here a missing regular result gives 0 instead of throwing, unlike
            // GetAvailableRetirementCapital.
            var regular = lobPlanResult.RetirementBenefitsAtRegularRetirement;
            if (!includeInterests)
                return (regular?.DrawedRetirementCapitalMandatoryWithoutInterests.Taxes).GetValueOrDefault() +
                       (regular?.DrawedRetirementCapitalSupplementaryWithoutInterests.Taxes).GetValueOrDefault();

            return (regular?.DrawedRetirementCapitalMandatoryWithInterests.Taxes).GetValueOrDefault() +
                   (regular?.DrawedRetirementCapitalSupplementaryWithInterests.Taxes).GetValueOrDefault();
        }

        var firstDesired = lobPlanResult.RetirementBenefitsAtFirstDesiredRetirement;
        var finalDesired = lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge;
        if (!includeInterests)
            return (firstDesired?.DrawedRetirementCapitalMandatoryWithoutInterests.Taxes).GetValueOrDefault() +
                   (firstDesired?.DrawedRetirementCapitalSupplementaryWithoutInterests.Taxes).GetValueOrDefault() +
                   (finalDesired?.DrawedRetirementCapitalMandatoryWithoutInterests.Taxes).GetValueOrDefault() +
                   (finalDesired?.DrawedRetirementCapitalSupplementaryWithoutInterests.Taxes).GetValueOrDefault();

        return (firstDesired?.DrawedRetirementCapitalMandatoryWithInterests.Taxes).GetValueOrDefault() +
               (firstDesired?.DrawedRetirementCapitalSupplementaryWithInterests.Taxes).GetValueOrDefault() +
               (finalDesired?.DrawedRetirementCapitalMandatoryWithInterests.Taxes).GetValueOrDefault() +
               (finalDesired?.DrawedRetirementCapitalSupplementaryWithInterests.Taxes).GetValueOrDefault();
    }

    /// <summary>
    /// Pensions come from the final desired retirement age if it is present and from the regular
    /// retirement otherwise. The first desired retirement is never used.
    /// </summary>
    private static decimal GetPensionTotal(LobPlanResult lobPlanResult, bool includeInterests)
    {
        if (lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge == null)
            return includeInterests
                ? lobPlanResult.RetirementBenefitsAtRegularRetirement.RetirementPensionTotalWithInterests
                : lobPlanResult.RetirementBenefitsAtRegularRetirement.RetirementPensionTotalWithoutInterests;

        return includeInterests
            ? lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionTotalWithInterests
            : lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementPensionTotalWithoutInterests;
    }

    /// <summary>
    /// Follows the same choice as GetPensionTotal, but for children's pensions.
    /// </summary>
    private static decimal GetChildrenPensionTotal(LobPlanResult lobPlanResult, bool includeInterests)
    {
        if (lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge == null)
            return includeInterests
                ? lobPlanResult.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionTotalWithInterests
                : lobPlanResult.RetirementBenefitsAtRegularRetirement.RetirementChildrenPensionTotalWithoutInterests;

        return includeInterests
            ? lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionTotalWithInterests
            : lobPlanResult.RetirementBenefitsAtFinalDesiredRetirementAge.RetirementChildrenPensionTotalWithoutInterests;
    }
}
