/*
 * Computes first-pillar figures for one or two persons from their benefit calculators and
 * provision parameters, and returns them as an OasiCalculationResult. CalculateOasiResult takes
 * each person's entry year as the later of the insurance start year and the birth year plus the
 * admission age and youth years from ProvidenceDataProvider. It picks the four relevant incomes by
 * the first parameter's calculation method and counts career years from the reference date to the
 * calculation date. It then offsets those years by joint deferred counts to get covered, excess
 * and gap years. The incomes and missing counts come only from the first person, and the second
 * person affects only covered years and the end of the gap window.
 */
using System;

using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using Providence.Calculation.Data;

static class OasiCalculations
{
    #region Methods

    public static OasiCalculationResult CalculateOasiResult(OasiBenefitCalculator p_objFirstCalculator, OasiBenefitCalculator p_objSecondCalculator, DateTime p_dtmCalcDate, DateTime? p_dtmReferenceDate, FirstPillarParameter p_objProvisionOasiFirstParameter, FirstPillarParameter p_objProvisionOasiSecondParameter, DateTime p_dtmFirstBirthDate, DateTime p_dtmSecondBirthDate)
    {
        // The first parameter is dereferenced here without a check, so callers must pass it
        // non-null, even though the private helpers test for null.
        int intFirstEntryYear = GetOasiEntryYear(p_dtmCalcDate, p_objProvisionOasiFirstParameter.OasiEntryYear, p_dtmFirstBirthDate.Year);
        // With no second parameter the second entry year stays 0, and it is then left out of the
        // last-year calculation below.
        int intSecondEntryYear = (p_objProvisionOasiSecondParameter != null ? GetOasiEntryYear(p_dtmCalcDate, p_objProvisionOasiSecondParameter.OasiEntryYear, p_dtmSecondBirthDate.Year) : 0);

        // All four incomes come from the first calculator and first parameter only; the second
        // person's incomes are not part of this result.
        decimal decIncomeBeforeMarriage = pseudorentRelevantIncome(p_objFirstCalculator, p_dtmCalcDate, p_objProvisionOasiFirstParameter);
        decimal decIncomeDuringMarriage = maximalRelevantIncome(p_objFirstCalculator, p_dtmCalcDate, p_objProvisionOasiFirstParameter);
        decimal decIncomeUntilRetirement = maximalRelevantInvalid(p_objFirstCalculator, p_dtmCalcDate, p_objProvisionOasiFirstParameter);
        decimal decIncomeAfterRetirement = maximalRelevantDeath(p_objFirstCalculator, p_dtmCalcDate, p_objProvisionOasiFirstParameter);

        // Yields 0 when there is no reference date, which makes the first person's contribution
        // years zero minus the joint deferred count.
        int intFirstCareerYears = missingBonusCareer(p_dtmCalcDate, p_dtmReferenceDate, intFirstEntryYear, p_dtmFirstBirthDate);
        int? intSecondCareerYears = (p_objProvisionOasiSecondParameter != null ? missingBonusCareer(p_dtmCalcDate, p_dtmReferenceDate, intSecondEntryYear, p_dtmSecondBirthDate) : (int?)null);

        // Can go negative when the joint deferred count exceeds the career years; nothing here
        // clamps it.
        int intFirstContributionYears = intFirstCareerYears - p_objFirstCalculator.GetJointDeferredCount();
        int? intSecondContributionYears = null;
        if (intSecondCareerYears.HasValue && p_objSecondCalculator != null)
            intSecondContributionYears = intSecondCareerYears.Value - p_objSecondCalculator.GetJointDeferredCount();

        // A missing second value falls back to the first, so covered equals the first person's
        // years. For example, first 12 and second 9 give covered 9 and excess 3, while first 12
        // and second 15 give covered 12 and excess 0.
        int intCoveredYears = Math.Min(intFirstContributionYears, intSecondContributionYears.GetValueOrDefault(intFirstContributionYears));
        int intExcessYears = Math.Max(0, intFirstContributionYears - intCoveredYears);

        // The window ends in the year after the reference date, or in the calculation year when
        // there is none; a reference date of 2019-06-30 gives 2020.
        int intReferenceYear = (p_dtmReferenceDate.HasValue ? p_dtmReferenceDate.Value.Year + 1 : p_dtmCalcDate.Year);
        // Keeping the last year at or after the entry year stops the gap window from having a
        // negative length.
        int intLastYear = Math.Max(intReferenceYear, intFirstEntryYear);
        if (p_objProvisionOasiSecondParameter != null)
            intLastYear = Math.Max(intLastYear, Math.Max(intReferenceYear, intSecondEntryYear));

        // Gap is the window length minus what CountYearsInRange returns for the entry year through
        // last year - 1, floored at 0. For example, entry 1990 and last year 2020 give 30, and a
        // count of 27 leaves 3.
        int intGapYears = Math.Max(0, intLastYear - intFirstEntryYear - p_objFirstCalculator.CountYearsInRange(intFirstEntryYear, intLastYear - 1));
        // When neither covered nor gap years are positive, one gap year is forced so the result
        // never reports zero of both.
        if (intCoveredYears <= 0 && intGapYears <= 0)
            intGapYears = 1;

        return new OasiCalculationResult()
        {
            StartYear = intFirstEntryYear,
            RelevantIncomeBeforeMarriage = decIncomeBeforeMarriage,
            RelevantIncomeDuringMarriage = decIncomeDuringMarriage,
            RelevantIncomeUntilRetirement = decIncomeUntilRetirement,
            RelevantIncomeAfterRetirement = decIncomeAfterRetirement,
            CoveredYears = intCoveredYears,
            GapYears = intGapYears,
            ExcessYears = intExcessYears,
            MissingBefore1979 = missingBonus(p_objFirstCalculator, p_objProvisionOasiFirstParameter, true),
            MissingSince1979 = missingBonusSince1979(p_objFirstCalculator, p_objProvisionOasiFirstParameter, true),
            MissingBefore1979Second = missingBonus(p_objFirstCalculator, p_objProvisionOasiFirstParameter, false),
            MissingSince1979Second = missingBonusSince1979(p_objFirstCalculator, p_objProvisionOasiFirstParameter, false)
        };
    }

    /// <summary>
    /// Returns the later of the insurance start year and the earliest contribution year. With start
    /// 1995, birth 1980 and provider values 17 and 3, the earliest year is 2000, so entry is 2000.
    /// </summary>
    public static int GetOasiEntryYear(DateTime p_dtmCalcDate, int p_intInsuranceStartYear, int p_intPlanningYear)
    {
        return Math.Max(p_intInsuranceStartYear, GetEarliestContributionYear(p_dtmCalcDate, p_intPlanningYear));
    }
    /// <summary>
    /// Callers pass a birth year here; both provider values are looked up for the calculation year,
    /// not for the year argument.
    /// </summary>
    public static int GetEarliestContributionYear(DateTime p_dtmCalcDate, int p_intInsuranceStartYear)
    {
        return p_intInsuranceStartYear + ProvidenceDataProvider.Instance.GetOasiAdmissionAge( p_dtmCalcDate.Year ) + ProvidenceDataProvider.Instance.GetOasiNumYouthYears( p_dtmCalcDate.Year );
    }
    #endregion Methods

    #region Private Methods

    /// <summary>
    /// Returns 0 with no reference date. Otherwise it is the calculation year minus the latest of
    /// the year after the reference date, the entry year and the earliest contribution year,
    /// floored at 0. For example, 2024 - max(2020, 2000, 2000) = 4.
    /// </summary>
    private static int missingBonusCareer(DateTime p_dtmCalcDate, DateTime? p_dtmReferenceDate, int p_intEntryYear, DateTime p_dtmBirthDate)
    {
        return (!p_dtmReferenceDate.HasValue ? 0 : Math.Max(0, p_dtmCalcDate.Year - Math.Max(p_dtmReferenceDate.Value.Year + 1, Math.Max(p_intEntryYear, GetEarliestContributionYear(p_dtmCalcDate, p_dtmBirthDate.Year)))));
    }
    /// <summary>
    /// Picks the income by method: 0 for a null parameter or MinimalIncome, four times the
    /// provider's maximal relevant income for the calculation year under MaximalIncome (90000 gives
    /// 360000), the calculator's first total for IndividualAccount, and otherwise the stored
    /// IncomeBeforeMarriage.
    /// </summary>
    private static decimal pseudorentRelevantIncome(OasiBenefitCalculator p_objCalculator, DateTime p_dtmCalcDate, FirstPillarParameter p_objProvisionOasiFirstParameter)
    {
        if (p_objProvisionOasiFirstParameter == null)
            return decimal.Zero;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.MaximalIncome)
            return ProvidenceDataProvider.Instance.GetOasiMaximalRelevantIncome(p_dtmCalcDate.Year) * 4; 
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.MinimalIncome)
            return decimal.Zero;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.IndividualAccount)
            return p_objCalculator.GetFirstTotal();
        else return p_objProvisionOasiFirstParameter.IncomeBeforeMarriage;
    }
    /// <summary>
    /// Uses the same method dispatch as pseudorentRelevantIncome, but takes the second total or
    /// IncomeDuringMarriage.
    /// </summary>
    private static decimal maximalRelevantIncome(OasiBenefitCalculator p_objCalculator, DateTime p_dtmCalcDate, FirstPillarParameter p_objProvisionOasiFirstParameter)
    {
        if (p_objProvisionOasiFirstParameter == null)
            return decimal.Zero;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.MaximalIncome)
            return ProvidenceDataProvider.Instance.GetOasiMaximalRelevantIncome(p_dtmCalcDate.Year) * 4;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.MinimalIncome)
            return decimal.Zero;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.IndividualAccount)
            return p_objCalculator.GetSecondTotal();
        else return p_objProvisionOasiFirstParameter.IncomeDuringMarriage;
    }
    /// <summary>
    /// Uses the same dispatch again with the third total or IncomeUntilRetirement;
    /// maximalRelevantDeath reuses it.
    /// </summary>
    private static decimal maximalRelevantInvalid(OasiBenefitCalculator p_objCalculator, DateTime p_dtmCalcDate, FirstPillarParameter p_objProvisionOasiFirstParameter)
    {
        if (p_objProvisionOasiFirstParameter == null)
            return decimal.Zero;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.MaximalIncome)
            return ProvidenceDataProvider.Instance.GetOasiMaximalRelevantIncome(p_dtmCalcDate.Year) * 4;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.MinimalIncome)
            return decimal.Zero;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.IndividualAccount)
            return p_objCalculator.GetThirdTotal();
        else return p_objProvisionOasiFirstParameter.IncomeUntilRetirement;
    }
    /// <summary>
    /// Has no null check of its own, so a null parameter throws on the first comparison. Outside
    /// IndividualAccount it returns exactly the until-retirement income.
    /// </summary>
    private static decimal  maximalRelevantDeath(OasiBenefitCalculator p_objCalculator, DateTime p_dtmCalcDate, FirstPillarParameter p_objProvisionOasiFirstParameter)
    {
        if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.IndividualAccount)
            return p_objCalculator.GetFourthTotal();
        else return maximalRelevantInvalid(p_objCalculator, p_dtmCalcDate, p_objProvisionOasiFirstParameter);
    }
    /// <summary>
    /// For IndividualAccount the flag selects the calculator's early count. Otherwise the flag is
    /// ignored and the stored MissingBefore1979 is returned, so both result variants are equal.
    /// </summary>
    private static int missingBonus(OasiBenefitCalculator p_objCalculator, FirstPillarParameter p_objProvisionOasiFirstParameter, bool p_bolAntrittsalter)
    {
        if (p_objProvisionOasiFirstParameter == null)
            return 0;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.IndividualAccount)
            return p_objCalculator.GetEarlyCount(p_bolAntrittsalter);
        else return p_objProvisionOasiFirstParameter.MissingBefore1979;
    }
    /// <summary>
    /// Mirrors missingBonus with the calculator's late count and the stored MissingSince1979.
    /// </summary>
    private static int missingBonusSince1979(OasiBenefitCalculator p_objCalculator, FirstPillarParameter p_objProvisionOasiFirstParameter, bool p_bolAntrittsalter)
    {
        if (p_objProvisionOasiFirstParameter == null)
            return 0;
        else if (p_objProvisionOasiFirstParameter.OasiCalculation == ProvisionOasiCalculationMethodType.IndividualAccount)
            return p_objCalculator.GetLateCount(p_bolAntrittsalter);
        else return p_objProvisionOasiFirstParameter.MissingSince1979;
    }
    #endregion Private Methods
}
