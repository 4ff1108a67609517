/*
 * Three internal calculators each turn one income detail from a TaxInputBase wrapper into a result
 * object with canton and federal amounts and their totals. Correction values are copied through
 * unchanged. Debt amounts and interests are negated so that they reduce totals. Pension amounts
 * are weighted and summed per type. In the debt and pension calculators, a true
 * isIncomeAuthorityApplied leaves some federal fields unassigned here. In the pension calculator
 * the totals are computed last, because they read the per-type fields already set on the result.
 */
#region using

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

#endregion

internal class CorrectionIncomeCalculator
{
  #region methods
  public DetailCorrectionResult BuildCorrectionResult(TaxInputBase<IncomeDetailCorrection> income, bool isIncomeAuthorityApplied)
  {
    var incomeCorrectionResult = new DetailCorrectionResult();
    incomeCorrectionResult.Id = income.Detail.Id;
    incomeCorrectionResult.IncomeCanton = income.Detail.ValueIncomeCanton;
    // The canton and federal totals equal their single values, because a correction contributes
    // only itself.
    incomeCorrectionResult.TotalIncomeCanton = incomeCorrectionResult.IncomeCanton;
    incomeCorrectionResult.IncomeFederal = income.Detail.ValueIncomeFederal;
    incomeCorrectionResult.TotalIncomeFederal = incomeCorrectionResult.IncomeFederal.Value;

    return incomeCorrectionResult;
  }
  #endregion
}

internal class DebtIncomeCalculator
{
  #region methods
  internal DetailDebtResult BuildDebtResult(TaxInputBase<IncomeDetailDebt> income, decimal interestsPerCent, bool isIncomeAuthorityApplied)
  {
    var debtResult = new DetailDebtResult();
    debtResult.Id = income.Detail.Id;
    // Debts are stored as negative amounts so that they lower the totals. For example, an Amount
    // of 10000 becomes -10000.
    debtResult.Amount = income.Detail.Amount * -1;
    // Interests are scaled by interestsPerCent and negated. For example, 500 at 0.5 gives -250.
    debtResult.InterestsCanton = income.Detail.Interests * -interestsPerCent;
      debtResult.TotalAsset = income.Detail.Amount * -1;
      debtResult.TotalIncomeCanton = income.Detail.Interests * -interestsPerCent;

      // Federal interest and the federal total are only assigned when the authority flag is false.
      if (!isIncomeAuthorityApplied)
      {
          debtResult.InterestsFederal = income.Detail.Interests * -interestsPerCent;
          debtResult.TotalIncomeFederal = income.Detail.Interests * -interestsPerCent;
      }

    return debtResult;
  }
  #endregion
}

internal class PensionIncomeCalculator
{ 
  #region methods

  /// <param name="income">All relevant income amounts derived from incomeengine.</param>
  /// <returns>
  ///   <see cref="DetailPensionResult" /> containing all income amounts differentiated by type of pension.
  /// </returns>
  public DetailPensionResult BuildPensionResult(TaxInputBase<IncomeDetailPension> income, bool isIncomeAuthorityApplied)
  {
    var pensionResult = new DetailPensionResult();
    pensionResult.Id = income.Detail.Id;
    // Life annuities of both persons count at 40 percent. For example, 1000 leading and 500 second
    // give 600.
    pensionResult.LifeAnnuitiesCanton = calculateLifeAnnuities(income);
    pensionResult.LobPensionCanton = income.Detail.LobPensionLeading + income.Detail.LobPensionSecond;
    pensionResult.OasiPensionCanton = income.Detail.OasiPensionLeading + income.Detail.OasiPensionSecond;
    pensionResult.OtherPensionCanton = income.Detail.OtherPensionLeading + income.Detail.OtherPensionSecond;
    // Other pensions are copied to federal whatever the flag, unlike the federal fields set in the
    // block below.
    pensionResult.OtherPensionFederal = pensionResult.OtherPensionCanton;

    // When the flag is true, federal life annuity, OASI, LOB and LOB 80 stay unassigned, and the
    // federal total then counts them as zero.
    if (!isIncomeAuthorityApplied)
    {
      pensionResult.LifeAnnuitiesFederal = pensionResult.LifeAnnuitiesCanton;
          pensionResult.OasiPensionFederal = pensionResult.OasiPensionCanton;
          pensionResult.LobPensionFederal = pensionResult.LobPensionCanton;
          pensionResult.LobPension80Federal = calculateLobPension80(income);
    }

    // The canton LOB 80 share is set regardless of the flag.
    pensionResult.LobPension80Canton = calculateLobPension80(income);

    pensionResult.TotalAsset = 0;
    // These totals must run after every field above is set, because they sum those fields.
    pensionResult.TotalIncomeCanton = calculateLobPensionCanton(pensionResult);
    pensionResult.TotalIncomeFederal = calculateLobPensionFederal(pensionResult);

    return pensionResult;
  }

  private decimal calculateLifeAnnuities(TaxInputBase<IncomeDetailPension> income)
  {
    return income.Detail.LifeAnnuitiesLeading * LIFE_ANNUITIES
           + income.Detail.LifeAnnuitiesSecond * LIFE_ANNUITIES;
  }

  private decimal calculateLobPension80(TaxInputBase<IncomeDetailPension> income)
  {
    decimal lobPension80 = income.Detail.LobPension80Leading + income.Detail.LobPension80Second;

    // A zero sum returns zero directly, which is the same result the multiplication would give.
    if (lobPension80 == 0)
    {
      return 0;
    }

    // For example, 2000 combined gives 1600.
    return lobPension80 * LOB_PENSION_80;
  }

  private decimal calculateLobPensionCanton(DetailPensionResult pensionResult)
  {
    return pensionResult.LifeAnnuitiesCanton
           + pensionResult.LobPensionCanton
           + pensionResult.OasiPensionCanton
           + pensionResult.OtherPensionCanton
           + pensionResult.LobPension80Canton;
  }

  private decimal? calculateLobPensionFederal(DetailPensionResult pensionResult)
  {
    // Any federal part without a value counts as zero. For example, if only other pensions of 300
    // are set, the total is 300.
    return (pensionResult.LifeAnnuitiesFederal.HasValue ? pensionResult.LifeAnnuitiesFederal.Value : decimal.Zero)
           + (pensionResult.LobPensionFederal.HasValue ? pensionResult.LobPensionFederal.Value : decimal.Zero)
           + (pensionResult.OasiPensionFederal.HasValue ? pensionResult.OasiPensionFederal.Value : decimal.Zero)
           + (pensionResult.OtherPensionFederal.HasValue ? pensionResult.OtherPensionFederal.Value : decimal.Zero)
           + (pensionResult.LobPension80Federal.HasValue ? pensionResult.LobPension80Federal.Value : decimal.Zero);
  }

  #endregion

  #region constants

  /// <summary>
  /// Weight applied to life annuities.
  /// </summary>
  private static readonly decimal LIFE_ANNUITIES = 0.4m;
  /// <summary>
  /// Weight applied to the combined LOB 80 pensions.
  /// </summary>
  private static readonly decimal LOB_PENSION_80 = 0.8m;

  #endregion
}
