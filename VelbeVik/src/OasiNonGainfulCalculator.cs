/*
 * Works out one person's yearly contribution for the year from assets and pensions, multiplying
 * pensions by 20, including a widowed part and an optional partner. CalculateOasiNonGainfulPerson
 * first gets the prorated minimum and the assets-based mandatory amounts from
 * CalculateMandatoryContribution. Employment contributions from the person, or from a married or
 * registered partner, can then cancel the mandatory amount, leave it, or raise it to the minimum.
 * The net amount that remains drives the administration costs and the family compensation fund
 * part, and all three add up to TotalContribution. Money amounts pass through CalculateRounding,
 * which rounds to the nearest 0.05.
 */
using Providence.Calculation.Data;
using System;
using VelbeVik;
using VelbeVik.Calculations.OasiNonGainful;
using VelbeVik.Models;

internal static class OasiNonGainfulCalculator
{
    public static OasiNonGainfulPersonResult CalculateOasiNonGainfulPerson(int year, EnmPartnership maritalPartnership, OasiNonGainfulPersonParams personFirst, OasiNonGainfulPersonParams personSecond)
    {
        decimal contributionEmploymentResult;
        decimal mandatoryContribution;
        decimal mandatoryContributionPartner;
        decimal mandatoryContributionWidowed;
        decimal realAdministrationCostsRate;

        // Widowed months add to the months that prorate the minimum, with null counting as zero,
        // while each mandatory amount is prorated by its own months.
        int contributionMonths = personFirst.ContributionMonths + (personFirst.ContributionMonthsWidowed ?? 0);
        decimal contributionMinimum = CalculateMinimumContribution(year, contributionMonths);
        mandatoryContribution = CalculateMandatoryContribution(year, personFirst.RelevantAssets, personFirst.RelevantPensions, personFirst.Gender, personFirst.DateOfBirth, personFirst.ContributionMonths);
        // The partner's mandatory amount is only used below, as the threshold for whether the
        // partner's employment contribution counts.
        mandatoryContributionPartner = personSecond != null ? CalculateMandatoryContribution(year, personSecond.RelevantAssets, personSecond.RelevantPensions, personSecond.Gender, personSecond.DateOfBirth, personSecond.ContributionMonths) : 0;
        // The widowed part uses the first person's widowed fields but is computed only when a
        // second person is given; any null widowed field makes CalculateMandatoryContribution
        // return zero.
        mandatoryContributionWidowed = personSecond != null ? CalculateMandatoryContribution(year, personFirst.RelevantAssetsWidowed, personFirst.RelevantPensionsWidowed, personFirst.Gender, personFirst.DateOfBirth, personFirst.ContributionMonthsWidowed) : 0;
        decimal contributionEmployment = personSecond != null ? personSecond.ContributionEmployment : 0;
        // The partner's employment contribution is kept only for a married or registered
        // partnership with a positive amount, and is dropped if it is under half the partner's
        // mandatory amount and the partner is not fully employed. Example: a mandatory amount of
        // 1000 and an employment contribution of 400, not fully employed, give 400 < 500, so it
        // becomes 0.
        if (!(personSecond == null) && (maritalPartnership == EnmPartnership.Married || maritalPartnership == EnmPartnership.RegisteredPartnership) && personSecond.ContributionEmployment > 0)
        {
            if (personSecond.ContributionEmployment < mandatoryContributionPartner / 2 && !personSecond.IsFullyEmployed)
            {
                contributionEmployment = 0;
            }
        }
        else
        {
            contributionEmployment = 0;
        }
        // The first person's own employment contribution is what gets credited against the
        // mandatory total, unless a branch below zeroes it.
        contributionEmploymentResult = personFirst.ContributionEmployment;

        // A person who is not liable that year owes nothing, so all three amounts are cleared
        // before any minimum logic runs.
        if (!IsLiableForContributions(year, personFirst.DateOfBirth, personFirst.Gender))
        {
            mandatoryContribution = 0;
            mandatoryContributionWidowed = 0;
            contributionEmploymentResult = 0;
        }
        else
        {
            // A partner employment contribution of at least twice the full yearly minimum, not the
            // prorated one, clears this person's contributions entirely.
            if ((maritalPartnership == EnmPartnership.Married || maritalPartnership == EnmPartnership.RegisteredPartnership) && contributionEmployment >= OasiFixValueProvider.GetOasiMinContribution(year) * 2.0M)
            {
                mandatoryContribution = 0;
                mandatoryContributionWidowed = 0;
                contributionEmploymentResult = 0;
            }
            else
            {
                // Being fully employed, or paying through employment more than half the mandatory
                // total, lets the employment contribution settle everything once it reaches the
                // prorated minimum.
                if (personFirst.IsFullyEmployed || personFirst.ContributionEmployment > (mandatoryContribution + mandatoryContributionWidowed) / 2.0M)
                {
                    if (personFirst.ContributionEmployment >= contributionMinimum)
                    {
                        mandatoryContribution = 0;
                        mandatoryContributionWidowed = 0;
                        contributionEmploymentResult = 0;
                    }
                    else
                    {
                        // Only the own part is raised, so the widowed part stays intact and the
                        // total lands exactly on the minimum. Example: minimum 500, widowed 100,
                        // own 300 give a total of 400, so own becomes 400.
                        if (mandatoryContribution + mandatoryContributionWidowed < contributionMinimum)
                        {
                            mandatoryContribution = contributionMinimum - mandatoryContributionWidowed;
                        }
                    }
                }
                else
                {
                    if (mandatoryContribution + mandatoryContributionWidowed < contributionMinimum)
                    {
                        mandatoryContribution = contributionMinimum - mandatoryContributionWidowed;
                    }
                }
            }
        }
        decimal mandatoryContributionsTotal = mandatoryContribution + mandatoryContributionWidowed;


        decimal contributionNetCalculated;
        decimal administrationCosts;
        FamilyCompensationFundContributionResult familyCompensationFundContributionResult;

        // The employment credit is subtracted and the result floored at zero, so a credit larger
        // than the mandatory total never gives a negative amount.
        contributionNetCalculated = Math.Max(mandatoryContributionsTotal - contributionEmploymentResult, decimal.Zero);
        // A null personal rate becomes decimal.MaxValue, so the yearly maximal rate is used;
        // otherwise the lower of the two rates applies.
        realAdministrationCostsRate = Math.Min(personFirst.AdministrationCostRate ?? decimal.MaxValue, ProvidenceDataProvider.Instance.GetMaximalAdministrationCostsRate(year));
        administrationCosts = CalculateRounding(contributionNetCalculated * realAdministrationCostsRate).Value;
        // The fund part is based on the prorated minimum and the net amount, not on the mandatory
        // total.
        familyCompensationFundContributionResult = CalculateFamilyCompensationFund(year, personFirst, contributionMinimum, contributionNetCalculated);

        // RelevantAmount uses Math.Round with its default to-even midpoint rule and no decimals,
        // unlike the 0.05 rounding used for money amounts.
        OasiNonGainfulPersonResult result = new OasiNonGainfulPersonResult()
        {
            RelevantAmount = Math.Round(personFirst.RelevantAssets + (personFirst.RelevantPensions * 20)),
            RelevantAmountWidowed = Math.Round((personFirst.RelevantAssetsWidowed ?? 0) + ((personFirst.RelevantPensionsWidowed ?? 0) * 20)),
            MandatoryContribution = mandatoryContribution,
            MandatoryContributionWidowed = mandatoryContributionWidowed,
            MandatoryContributionTotal = mandatoryContributionsTotal,
            EligibleContribution = contributionEmploymentResult,
            NetContribution = contributionNetCalculated,
            AdministrationCostsRate = realAdministrationCostsRate,
            AdministrationCosts = administrationCosts,
            TotalContribution = contributionNetCalculated + administrationCosts + (familyCompensationFundContributionResult.ContributionNonGainfulAmount ?? decimal.Zero),
            FamilyCompensationFundContributionResult = familyCompensationFundContributionResult,
        };

        return result;
    }

    /// <summary>
    /// Looks up the fund rate and the three contribution rates for the year and lets the canton
    /// data compute the amounts. It returns an empty result, with null amounts that the caller
    /// treats as zero, when there is no canton short name or no amounts come back.
    /// </summary>
    private static FamilyCompensationFundContributionResult CalculateFamilyCompensationFund(int year, OasiNonGainfulPersonParams person, decimal contributionMinimum, decimal netContribution)
    {
        decimal? contributionNonGainfulRate;
        decimal incomeCompensationRate;
        decimal oasiRate;
        decimal invalidityInsuranceRate;
        ContributionAmounts contributionAmounts;

        FamilyCompensationFundContributionResult result = new FamilyCompensationFundContributionResult();
        if (string.IsNullOrEmpty(person.ShortNameCanton))
        {
            return result;
        }
        contributionNonGainfulRate = ProvidenceDataProvider.Instance.GetFakContributionNonGainfulRate(year, person.ShortNameCanton);

        oasiRate = ProvidenceDataProvider.Instance.GetOasiContributionRate(year);

        invalidityInsuranceRate = ProvidenceDataProvider.Instance.GetInvalidityInsuranceRate(year);

        incomeCompensationRate = ProvidenceDataProvider.Instance.GetIncomeCompensationRate(year);

        contributionAmounts = TaxCalculator.Default.GetCantonData(year, person.ShortNameCanton)
                            .CalculateFakContribution(contributionMinimum, netContribution, contributionNonGainfulRate, oasiRate, invalidityInsuranceRate, incomeCompensationRate);
        if (contributionAmounts == null)
        {
            return result;
        }

        result.ContributionNonGainfulRate = contributionNonGainfulRate;
        // The fund amount is taken from AmountWidowed, the minimum from AmountAlternative if
        // present, else the passed minimum, and the real contribution from Amount.
        result.ContributionNonGainfulAmount = CalculateRounding(contributionAmounts.AmountWidowed);
        result.MinimumContribution = CalculateRounding(contributionAmounts.AmountAlternative ?? contributionMinimum);
        result.NetContribution = netContribution;
        result.RealOasiContributionAmount = CalculateRounding(contributionAmounts.Amount);
        return result;
    }

    /// <summary>
    /// A person is liable only when the year is more than 20 past the birth year and no later than
    /// the retirement date's year. Birth 20 years before the year gives false, 21 years before
    /// gives true if retirement is not earlier.
    /// </summary>
    static bool IsLiableForContributions(int year, DateTime dateOfBirth, EnmGender gender)
    {
        DateTime retirementDate = TaxCalculator.Default.GetBenefitRetirementDate(gender, dateOfBirth, year);
        // Only calendar years are compared, so the month and day of birth are ignored here.
        int years = year - dateOfBirth.Year;
        if (years <= 20)
        {
            return false;
        }

        return year <= retirementDate.Year;
    }

    /// <summary>
    /// Prorates the yearly minimum by months. Example: a yearly 600 over 6 months gives 50 * 6 =
    /// 300, then rounded to 0.05; zero months give 0.
    /// </summary>
    private static decimal CalculateMinimumContribution(int year, int months)
    {
        return CalculateRounding(OasiFixValueProvider.GetOasiMinContribution(year) / 12 * months).Value;
    }

    /// <summary>
    /// Returns zero when any input is null, when the person is not liable, or when the relevant
    /// amount is under the lower limit. Otherwise it applies a stepped yearly scale and prorates
    /// the result by months.
    /// </summary>
    private static decimal CalculateMandatoryContribution(int year, decimal? relevantAssets, decimal? relevantPension, EnmGender? gender, DateTime? dateOfBirth, int? months)
    {
        if (!relevantAssets.HasValue || !relevantPension.HasValue || !gender.HasValue || !dateOfBirth.HasValue || !months.HasValue)
        {
            return decimal.Zero;
        }

        decimal maximalContribution = OasiFixValueProvider.GetOasiMaxContribution(year);
        decimal? maximalIncomeLimit = OasiFixValueProvider.GetOasiMaxContributionFromAmount(year);
        decimal minimalIncomeLimit = OasiFixValueProvider.GetOasiMinContributionFromAmount(year);
        decimal startContribution = OasiFixValueProvider.GetOasiStartContribution(year);
        decimal minimalContributionIncrease = OasiFixValueProvider.GetOasiContributionIncrementLow(year);
        decimal maximalContributionIncrease = OasiFixValueProvider.GetOasiContributionIncrementHigh(year);
        decimal incomeLimitHighIncrease = OasiFixValueProvider.GetOasiIncrementHighFromAmount(year);
        decimal incomeIncrement = OasiFixValueProvider.GetOasiIncrementAmount(year);

        if (!IsLiableForContributions(year, dateOfBirth.Value, gender.Value))
        {
            return decimal.Zero;
        }

        // Pensions are weighted by 20 and added to assets to form the amount the scale is applied
        // to.
        var relevantAmount = relevantAssets.Value + relevantPension.Value * 20;

        if (relevantAmount < minimalIncomeLimit)
        {
            return decimal.Zero;
        }

        decimal mandatoryContribution;
        // A missing upper limit skips this shortcut, leaving only the cap below to bound the
        // amount.
        if (maximalIncomeLimit.HasValue && relevantAmount >= maximalIncomeLimit.Value)
        {
            mandatoryContribution = maximalContribution;
        }
        else
        {
            if (relevantAmount < incomeLimitHighIncrease + incomeIncrement)
            {
                // Each full step above the lower limit adds the low increment. Example: lower
                // limit 300000, step 50000, start 500, low increment 100, amount 420000 give
                // floor(2.4) = 2 and 2 * 100 + 500 = 700.
                mandatoryContribution = Math.Floor((relevantAmount - minimalIncomeLimit) / incomeIncrement) * minimalContributionIncrease + startContribution;
            }
            else
            {
                // Above the high-increment threshold, the low-increment part up to that threshold,
                // which is not floored, is added to the full steps beyond it priced at the high
                // increment.
                mandatoryContribution = Math.Floor((relevantAmount - incomeLimitHighIncrease) / incomeIncrement) * maximalContributionIncrease + (incomeLimitHighIncrease - minimalIncomeLimit) / incomeIncrement * minimalContributionIncrease + startContribution;
            }
        }
        // The cap holds even when the stepped formula would exceed the maximal contribution below
        // the upper limit.
        mandatoryContribution = Math.Min(maximalContribution, mandatoryContribution);

        // The yearly amount is divided by 12 before multiplying by the months, then rounded to
        // 0.05.
        var contributionCalculated = CalculateRounding(mandatoryContribution / 12 * months.Value);
        return contributionCalculated.Value;
    }


    /// <summary>
    /// Rounds to the nearest 0.05, with midpoints away from zero, and passes null through. Example:
    /// 12.325 * 20 = 246.5, which rounds to 247, and 247 / 20 = 12.35.
    /// </summary>
    private static decimal? CalculateRounding(decimal? n)
    {
        if (!n.HasValue)
        {
            return null;
        }

        return Math.Round(n.Value * 20, MidpointRounding.AwayFromZero) / 20;
    }
}
