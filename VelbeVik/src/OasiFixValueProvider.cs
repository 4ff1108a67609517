using System;
using VelbeVik.BusinessLogic;
using VelbeVik.Interface.Enum;

/// <summary>
/// Handles the calculation of various fixed values for tax calculations.
/// </summary>
internal static class OasiFixValueProvider
{
    /// <summary>
    /// Retrieves a fixed value based on the specified type and year.
    /// </summary>
    /// <param name="fValue">The fixed value type.</param>
    /// <param name="año">The year for which the value is calculated.</param>
    /// <returns>The calculated fixed value as a decimal.</returns>
    public static decimal GetFixValue(FixValueType fValue, int año)
    {
        // Stays zero for any type not listed below, so the final product with the minimal pension
        // is then zero as well.
        decimal result = 0;

        // The two third pillar cases return their amounts directly; every other case yields a
        // multiplier that is applied to the OASI minimal pension of the same year after the
        // switch.
        switch (fValue)
        {
            // Retrieves third pillar contribution with LOB.
            case FixValueType.DeductionSmall3A:
                // Returned as is, without the minimal pension scaling or rounding applied to the
                // other cases.
                return Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetThirdPillarContributionWithLob(año);

            // Retrieves third pillar contribution without LOB.
            case FixValueType.DeductionLarge3A:
                return Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetThirdPillarContributionWithoutLob(año);

            // Retrieves LOB coordination deduction multiplier.
            case FixValueType.LobCoordinationDeduction:
                result = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetLobCoordinationDeductionMultiplier(año);
                break;

            // Retrieves LOB minimal salary multiplier.
            case FixValueType.LobMinimumAnnualSalary:
                result = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetLobMinimalSalaryMultiplier(año);
                break;

            // Retrieves LOB maximal insured salary multiplier and subtracts the coordination deduction multiplier.
            case FixValueType.LobMaximumCoordinatedWage:
                // The maximal coordinated wage is the difference of two multipliers, taken before
                // scaling, so the result is minimal pension times (max insured multiplier minus
                // coordination multiplier).
                result = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetLobMaximalInsuredSalaryMultiplier(año)
                         - Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetLobCoordinationDeductionMultiplier(año);
                break;

            // Retrieves LOB minimal salary multiplier (duplicate case).
            case FixValueType.LobMinimumCoordinatedWage:
                // Uses the same multiplier as the minimum annual salary, so both types give the
                // same amount for a year.
                result = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetLobMinimalSalaryMultiplier(año);
                break;

            // Retrieves maximal pension multiplier for single case.
            case FixValueType.OasiPensionMaxSingle:
                result = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetMaximalPensionMultiplier(año);
                break;

            // Retrieves maximal pension multiplier and multiplies by OASI couple pension ceiling multiplier for couple case.
            case FixValueType.OasiPensionMaxCouple:
                // The couple ceiling multiplier scales the single maximum; with a single
                // multiplier of 2 and a ceiling multiplier of 1.5 the pension is three times the
                // minimal pension.
                result = Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetMaximalPensionMultiplier(año)
                         * Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiCouplePensionCeilingMultiplier(año);
                break;
        }

        // Multiplies the OASI minimal pension by the result multiplier and rounds the value.
        return (decimal)Math.Round(Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiMinimalPension(año) * result);
    }

    /// <summary>
    /// The pass-through getters below take a year and forward it unchanged to the data provider,
    /// with no rounding.
    /// </summary>
    public static decimal GetOasiMaxContribution(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiMaxContribution(n);

    public static decimal? GetOasiMaxContributionFromAmount(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiMaxContributionFromAmount(n);

    public static decimal GetOasiMinContribution(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiMinContribution(n);

    public static decimal GetOasiMinContributionFromAmount(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiMinContributionFromAmount(n);

    public static decimal GetOasiStartContribution(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiStartContribution(n);

    public static decimal GetOasiIncrementAmount(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiIncrementAmount(n);

    public static decimal GetOasiContributionIncrementLow(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiContributionIncrementLow(n);

    public static decimal GetOasiContributionIncrementHigh(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiContributionIncrementHigh(n);

    public static decimal GetOasiIncrementHighFromAmount(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiIncrementHighFromAmount(n);

    public static decimal GetOasiInterestRateEquityCapital(int n) =>
        Providence.Calculation.Data.ProvidenceDataProvider.Instance.GetOasiInterestRateEquityCapital(n);
}
