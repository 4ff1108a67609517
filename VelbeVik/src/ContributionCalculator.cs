using VelbeVik.BusinessLogic;

/// <summary>
/// Sums the employee share of the selected social insurance contributions for one income and year.
/// </summary>
internal static class ContributionCalculator
{
    /// <summary>
    /// Рассчитывает сумму отчислений по указанным видам взносов
    /// </summary>
    /// <param name="type">Виды взносов</param>
    /// <param name="income">Доход</param>
    /// <param name="year">Год</param>
    /// <returns>Сумма отчислений</returns>
    public static decimal CalculateContributions(ContributionType type, decimal income, int year)
    {
        // Starts at zero, so a type with no flags set yields zero.
        decimal ret = 0;

        #region ContributionType

        // Each flag is checked on its own, so a combined value adds every selected contribution.
        if (type.HasFlag(ContributionType.AHV))
        {
            ret += IncomeSocialTaxContributionUtil(income, year);
        }

        if (type.HasFlag(ContributionType.IV))
        {
            ret += IncomeSocialInvalidityInsuranceUtil(income, year);
        }

        if (type.HasFlag(ContributionType.EO))
        {
            ret += IncomeSocialTaxCompensationUtil(income, year);
        }

        if (type.HasFlag(ContributionType.ALV))
        {
            ret += IncomeSocialTaxLobUtil(income, year);
        }

        return ret;

        #endregion
    }

    #region ImploredClass

    /// <summary>
    /// Высчитывает сумму отчисления АХВ
    /// </summary>
    /// <param name="income">Доход</param>
    /// <param name="year">Год</param>
    /// <returns>Сумма отчислений АХВ</returns>
    private static decimal IncomeSocialTaxContributionUtil(decimal income, int year)
    {
        decimal para =
            Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiContributionRate(year);
        // Halved because the rate covers employer and employee together; at a rate of 0.087 an
        // income of 100000 gives 4350.
        return income * para / 2;
    }

    /// <summary>
    /// Высчитывает сумму отчисления ИВ
    /// </summary>
    /// <param name="income">Доход</param>
    /// <param name="year">Год</param>
    /// <returns>Сумма отчислений ИВ</returns>
    private static decimal IncomeSocialInvalidityInsuranceUtil(decimal income, int year)
    {
        decimal para = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetInvalidityInsuranceRate(year);
        return income * para / 2;
    }

    /// <summary>
    /// Высчитывает сумму отчисления EO
    /// </summary>
    /// <param name="income">Доход</param>
    /// <param name="year">Год</param>
    /// <returns>Сумма отчислений EO</returns>
    private static decimal IncomeSocialTaxCompensationUtil(decimal income, int year)
    {
        decimal para = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetIncomeCompensationRate(year);
        return income * para / 2;
    }

    /// <summary>
    /// Высчитывает сумму отчисления ALV
    /// </summary>
    /// <param name="income">Доход</param>
    /// <param name="year">Год</param>
    /// <returns>Сумма отчислений ALV</returns>
    private static decimal IncomeSocialTaxLobUtil(decimal income, int year)
    {
        decimal solRate = 0, alvRate = 0;
        decimal maxInsuredSalary = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetAccidentInsuranceMaximalInsuredSalary(year);

        alvRate = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetLossOfAquisitionInsuranceRate(year);
        solRate =
            Providence.Calculation.Data.ProvidenceDataProvider.Instance
                .GetLossOfAquisitionInsuranceSolidarityRate(year);

        // Above the insured salary ceiling the regular rate applies only up to the ceiling and the
        // solidarity rate to the excess, each halved; income exactly at the ceiling uses the lower
        // branch with the same result.
        if (income > maxInsuredSalary)
            return maxInsuredSalary * alvRate / 2 + (income - maxInsuredSalary) * solRate / 2;

        return income * alvRate / 2;
    }
    #endregion
};
