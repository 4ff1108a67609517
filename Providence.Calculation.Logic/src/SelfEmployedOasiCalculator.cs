/*
 * Computes a self-employed person's yearly OASI charges: net contributions, administration costs
 * and the family compensation fund. The contributions being estimated are themselves deducted from
 * both income and equity capital, so the result has to be solved for. A quick estimate from
 * ComputeContributionAmount is refined in a loop that adds or subtracts a halving step until the
 * rounded estimate matches the payable charges, or until 100 iterations have run. Rates come from
 * the input when they are given, and otherwise from ProvidenceDataProvider for the year. The
 * figures from the last iteration fill the result.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.OasiSelfEmployed;
using Providence.Calculation.Data;
using Providence.Calculation.Logic;

/// <summary>
/// Výpočet příspěvků OASI pro OSVČ
/// </summary>
internal static class SelfEmployedOasiCalculator
{
    #region Constants

    /// <summary>
    /// Počet měsíců v roce
    /// </summary>
    private const int MonthsInYear = 12;

    #endregion

    #region Export Method: CalculateOasiSelfEmployed

    /// <summary>
    /// Výpočet příspěvků pro OSVČ
    /// </summary>
    /// <param name="self">Datový objekt programu</param>
    /// <returns>Výsledky programu</returns>
    public static OasiSelfEmployedResult CalculateOasiSelfEmployed(OasiSelfEmployed self)
    {
        // Years before 2015 are rejected with an InvalidOperationException that has no message.
        if (self.Year < 2015)
        {
            throw new InvalidOperationException();
        }

        decimal relevantIncome = 0, equityCapital = 0, interestsEquityCapital = 0, netIncomeAdjusted = 0, netIncomeAdjustedRate = 0,
                contributionsChargeUp = 0, contributionsChargeUpRate = 0, chargeUp = 0,
                netContributionsBase = 0, netContributions = 0, netContributionsRate = 0, administrationCosts = 0,
                familyCompensationFundBase = 0, familyCompensationFund = 0,
                totalCharges = 0, payableCharges = 0;

        // This is null when DateOfBirth is missing. It subtracts calendar years only, so a person
        // born in December 1980 gets 35 for 2015.
        int? age = self.Year - self.DateOfBirth?.Year;

        // Odečet penzistů
        decimal? pensionersAllowance = CalculatePensionersAllowance(self);

        // Each rate given on the input overrides the provider's value for the year.
        decimal interestsEquityCapitalRate = self.InterestsEquityCapitalRate ??
                                             ProvidenceDataProvider.Instance.GetOasiInterestRateEquityCapital(
                                                 self.Year);
        decimal administrationCostsRate = self.AdministrationCostsRate ??
                                          ProvidenceDataProvider.Instance.GetMaximalAdministrationCostsRate(
                                              self.Year);
        decimal familyCompensationFundRate = self.FamilyCompensationFundRate ??
                                             ProvidenceDataProvider.Instance.GetAverageFamilyCompensationRate(
                                                 self.Year);

        decimal maximalInsuredSalary =
            ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(self.Year);

        decimal estimatedCharges = 0;
        decimal chargesDifference = 0;
        decimal step = 0;
        bool isFirstIteration = true;
        int rounding = 100;
        int iteration = 0;
        while (true)
        {
            iteration++;
            if (isFirstIteration)
            {
                // Počáteční odhad příspěvků
                decimal initialEquityCapital = JustCalculateEquityAsset(self, decimal.Zero);
                decimal initialIncome = JustCalculateIncomeWithoutPensions(self, pensionersAllowance, decimal.Zero);
                // The starting estimate is at least the absolute value of the registered
                // contributions, and it is worked out with no contributions deducted. The step
                // begins equal to the estimate.
                estimatedCharges = Math.Max(Math.Abs(self.ContributionsRegistered),
                                            ComputeContributionAmount(self.Year, initialIncome, initialEquityCapital,
                                                                      administrationCostsRate, familyCompensationFundRate));
                step = estimatedCharges;
                isFirstIteration = false;
            }
            else
            {
                // This moves the estimate toward the computed charges, then halves the step.
                // Example: an estimate of 10000 with a difference of 8000 drops to 0 with step
                // 5000; if the next difference is 9000, it rises to 5000 with step 2500.
                if (chargesDifference > estimatedCharges)
                {
                    estimatedCharges += step;
                }
                else
                {
                    estimatedCharges -= step;
                }

                step /= 2;
            }

            // Rounds up to a multiple of 100: 12345 becomes 12400, and -50 becomes 0.
            decimal roundedCharges = Math.Ceiling(estimatedCharges / rounding) * rounding;

            // The rounded estimate is deducted from both the income and the equity capital, and
            // each result is floored at zero.
            relevantIncome = JustCalculateIncomeWithoutPensions(self, pensionersAllowance, roundedCharges);
            equityCapital = JustCalculateEquityAsset(self, roundedCharges);
            // Math.Round with one decimal uses banker's rounding here and in the steps below.
            interestsEquityCapital = Math.Round(equityCapital * interestsEquityCapitalRate, 1);
            netIncomeAdjusted = relevantIncome - interestsEquityCapital;

            decimal contributionRate = ProvidenceDataProvider.Instance.GetSelfEmployedContributionRate(
                self.Year, netIncomeAdjusted);
            decimal value = ProvidenceDataProvider.Instance.GetMinimalSelfEmployedContributionRate(
                self.Year);
            // The rate found for the adjusted income never falls below the year's minimal rate.
            contributionsChargeUpRate = Math.Max(contributionRate, value);

            netIncomeAdjustedRate = decimal.One - contributionsChargeUpRate;

            // Grosses the income up so that the contributions are included in their own base.
            // Example: 90000 at rate 0.1 gives 90000 / 0.9 * 0.1 = 10000, so chargeUp is 100000.
            contributionsChargeUp =
                Math.Round(netIncomeAdjusted / netIncomeAdjustedRate * contributionsChargeUpRate, 1);
            chargeUp = Math.Round(netIncomeAdjusted + contributionsChargeUp, 1);

            // Floors to whole hundreds and never goes below zero: 100050 becomes 100000.
            netContributionsBase = Math.Max(decimal.Zero, Math.Floor(chargeUp / 100m) * 100m);
            // The rate is looked up again for the rounded base, so it can differ from
            // contributionsChargeUpRate. The year's minimum contribution sets a lower limit on the
            // amount.
            netContributionsRate = ProvidenceDataProvider.Instance.GetSelfEmployedContributionRate(self.Year,
                                                                                                   netContributionsBase);
            netContributions = Math.Round(
                Math.Max(netContributionsBase * netContributionsRate,
                         ProvidenceDataProvider.Instance.GetOasiMinContribution(self.Year)),
                1);
            administrationCosts = Math.Round(netContributions * administrationCostsRate, 1);
            // The family fund base is chargeUp capped at the year's maximal insured salary, then
            // floored to hundreds.
            familyCompensationFundBase = Math.Max(decimal.Zero,
                                                  Math.Floor(Math.Min(chargeUp, maximalInsuredSalary) / 100m) * 100m);
            familyCompensationFund = Math.Round(familyCompensationFundBase * familyCompensationFundRate, 1);
            totalCharges = netContributions + administrationCosts + familyCompensationFund;
            chargesDifference = totalCharges - self.ContributionsRegistered;
            // The part not covered by the registered contributions, rounded up to a multiple of
            // 100.
            payableCharges = Math.Ceiling(chargesDifference / rounding) * rounding;

            // Both sides are multiples of 100, so the loop stops only when the estimate equals the
            // payable charges.
            if (!(Math.Abs(roundedCharges - payableCharges) > decimal.One))
            {
                break;
            }

            // Once 100 iterations have run, the loop stops even if it has not converged, and the
            // result holds that iteration's values.
            if (iteration >= 100)
            {
                break;
            }
        }

        OasiSelfEmployedResult result = new OasiSelfEmployedResult();

        result.Id = self.Id;
        result.Age = age;

        result.RelevantIncome = relevantIncome;
        result.EquityCapital = equityCapital;
        // Several result fields reuse a single value: the interest base is the equity capital, the
        // net relevant income is chargeUp at rate 1, and the administration base is the net
        // contributions.
        result.InterestsEquityCapitalBase = equityCapital;
        result.InterestsEquityCapitalRate = interestsEquityCapitalRate;
        result.InterestsEquityCapital = interestsEquityCapital;

        result.PensionersAllowance = pensionersAllowance;

        result.NetIncomeAdjusted = netIncomeAdjusted;
        result.NetIncomeAdjustedRate = netIncomeAdjustedRate;

        result.ContributionsChargeUpBase = chargeUp;
        result.ContributionsChargeUpRate = contributionsChargeUpRate;
        result.ContributionsChargeUp = contributionsChargeUp;

        result.NetIncomeRelevant = chargeUp;
        result.NetIncomeRelevantRate = decimal.One;

        result.NetContributionsBase = netContributionsBase;
        result.NetContributionsRate = netContributionsRate;
        result.NetContributions = netContributions;

        result.AdministrationCostsBase = netContributions;
        result.AdministrationCostsRate = administrationCostsRate;
        result.AdministrationCosts = administrationCosts;

        result.FamilyCompensationFundBase = familyCompensationFundBase;
        result.FamilyCompensationFundRate = familyCompensationFundRate;
        result.FamilyCompensationFund = familyCompensationFund;

        result.TotalCharges = totalCharges;
        result.PayableCharges = payableCharges;

        return result;
    }

    #endregion
    #region Methods

    /// <summary>
    /// Odhad celkových příspěvků
    /// </summary>
    /// <param name="year">Rok</param>
    /// <param name="income">Zisk</param>
    /// <param name="equityCapital">Vlastní jmění</param>
    /// <param name="administrationCostsRate">Sazba správních nákladů</param>
    /// <param name="familyCompensationFundRate">Sazba rodinné vyrovnávací pokladny</param>
    /// <returns>Odhad celkových příspěvků</returns>
    public static decimal ComputeContributionAmount(
        int year,
        decimal income,
        decimal equityCapital,
        decimal administrationCostsRate, decimal familyCompensationFundRate)
    {
        // Gives a one-pass estimate for the loop's first iteration. The interest rate here always
        // comes from the provider, even when the input supplies its own.
        if (equityCapital > decimal.Zero)
        {
            income -= equityCapital * ProvidenceDataProvider.Instance.GetOasiInterestRateEquityCapital(year);
        }

        // Grosses the income up with a rate that is never zero, because a zero rate is replaced by
        // the minimal rate. The result is then floored to hundreds.
        income /= decimal.One - CalculateComputeupSelfEmployedContributions(income, false, year);
        income = Math.Floor(income / 100m) * 100m;

        // This lookup keeps a zero rate, and a zero rate makes the minimum contribution apply
        // instead.
        decimal contributionRate = CalculateComputeupSelfEmployedContributions(income, true, year);
        decimal contributions = contributionRate > decimal.Zero
                                    ? contributionRate * income
                                    : ProvidenceDataProvider.Instance.GetOasiMinContribution(year);

        contributions *= decimal.One + administrationCostsRate;
        // Example: gross income 111100 at rate 0.1 gives 11110; with an administration rate of
        // 0.05 this becomes 11665.5; adding 2222 of family fund gives 13887.5, which rounds to
        // 13888.
        return Math.Round(contributions +
                          Math.Min(income, ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(year)) *
                          familyCompensationFundRate);
    }

    /// <summary>
    /// Výpočet vlastního jmění
    /// </summary>
    /// <param name="self">Hodnota programu</param>
    /// <param name="contributions">Odečítané příspěvky</param>
    /// <returns></returns>
    private static decimal JustCalculateEquityAsset(OasiSelfEmployed self, decimal contributions)
    {
        // Equity capital swaps the book value of real estate for its tax value and subtracts the
        // mortgage and the contributions being estimated. Negative results become zero.
        decimal equityAsset = self.EquityCapital.EquityCapitalBalance - self.EquityCapital.BookValueRealEstates +
                              self.EquityCapital.TaxValueRealEstates - self.EquityCapital.MortgageAmount - contributions;

        return Math.Max(decimal.Zero, equityAsset);
    }

    /// <summary>
    /// Výpočet rozhodujícího příjmu
    /// </summary>
    /// <param name="self">Hodnota programu</param>
    /// <param name="pensions">Odečet penzistů</param>
    /// <param name="retirement">Odečítané příspěvky</param>
    /// <returns></returns>
    private static decimal JustCalculateIncomeWithoutPensions(
        OasiSelfEmployed self,
        decimal? pensions,
        decimal retirement)
    {
        // A null pensioners allowance counts as zero. The retirement argument is the contribution
        // estimate that is deducted.
        decimal calculateIncome = self.RelevantIncome.NetProfit + self.RelevantIncome.OwnersWage +
                                  self.RelevantIncome.PrivateShared -
                                  pensions.GetValueOrDefault() - self.RelevantIncome.FamilyAllowances -
                                  self.RelevantIncome.OtherWages - self.RelevantIncome.MortgageInterests -
                                  self.RelevantIncome.LobPurchases - retirement;
        return Math.Max(decimal.Zero, calculateIncome);
    }

    /// <summary>
    /// Vypočítává odečet penzistů
    /// </summary>
    /// <param name="self">Hodnota programu</param>
    /// <returns></returns>
    private static decimal? CalculatePensionersAllowance(OasiSelfEmployed self)
    {
        // Without gender or date of birth, no allowance is computed and the result field stays
        // null.
        if (self.Gender == null || self.DateOfBirth == null)
        {
            return null;
        }

        DateTime nominalRetirementDate = RetirementDateLogic.GetOasiRetirementDate(self.Gender.Value, self.DateOfBirth.Value, self.Year);
        // Retirement after the year gives zero, retirement before the year gives the full
        // allowance, and retirement within the year gives a share of it.
        if (nominalRetirementDate.Year > self.Year)
        {
            return decimal.Zero;
        }

        decimal allowanceCoefficient = 1;

        if (nominalRetirementDate.Year == self.Year)
        {
            // The retirement month counts in full: retiring in March gives (12 + 1 - 3) / 12 =
            // 10/12 of the allowance.
            allowanceCoefficient = decimal.Divide(MonthsInYear + 1 - nominalRetirementDate.Month, MonthsInYear);
        }

        return ProvidenceDataProvider.Instance.GetPensionersAllowance(self.Year) * allowanceCoefficient;
    }

    /// <summary>
    /// Vypočítání sazby
    /// </summary>
    /// <param name="income">Částka</param>
    /// <param name="supportRatePayout">Povolení nulové sazby</param>
    /// <param name="year">Rok</param>
    /// <returns></returns>
    private static decimal CalculateComputeupSelfEmployedContributions(decimal income, bool supportRatePayout, int year)
    {
        decimal value = ProvidenceDataProvider.Instance.GetSelfEmployedContributionRate(year, income);
        if (value == decimal.Zero)
        {
            // With supportRatePayout false, a zero rate is replaced by the year's minimal rate;
            // with true, zero is returned.
            if (!supportRatePayout)
            {
                return ProvidenceDataProvider.Instance.GetMinimalSelfEmployedContributionRate(year);
            }
        }

        return value;
    }
    #endregion
}
