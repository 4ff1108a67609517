using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;
using Providence.Calculation.Logic;

internal static partial class ProvisionBenefitCalculator
{
    /// <summary>
    /// Calculates an <see cref="AssetSecurityResult"/> for the given <paramref name="assetSecurity"/>, <paramref name="person"/>,
    /// <paramref name="endDate"/> and <paramref name="requiredDisabilityWaitingPeriodInDays"/>.
    /// </summary>
    /// <param name="assetSecurity">
    /// The <see cref="AssetSecurity"/> for which the <see cref="AssetSecurityResult"/> should be calculated
    /// </param>
    /// <param name="person">
    /// The <see cref="Person"/> for which the <see cref="AssetSecurityResult"/> should be calculated
    /// </param>
    /// <param name="endDate">
    /// The end date of the analysis
    /// </param>
    /// <param name="requiredDisabilityWaitingPeriodInDays">
    /// The required disability waiting period in days
    /// </param>
    /// <returns>
    /// The <see cref="AssetSecurityResult"/> which is calculated
    /// </returns>
    private static AssetSecurityResult CalculateAssetSecurityResult(
        AssetSecurity assetSecurity,
        Person person,
        DateTime endDate,
        int requiredDisabilityWaitingPeriodInDays)
    {
        var year = endDate.Year;
        var securityResult = new AssetSecurityResult
        {
            Id = assetSecurity.Id
        };
        DateTime referenceDate;

        // The projection starts from the security's own reporting date when present, otherwise
        // from the analysis end date, which makes the growth up to endDate zero.
        var endingDate = assetSecurity.ReportingDate ?? endDate;

        // A missing liquidation date falls back to the statutory retirement date, so the regular
        // capital always has a maturity.
        var liquidationDate = GetLiquidationDate(assetSecurity.LiquidationDate, (GenderType)person.Gender,
                                        (DateTime)person.DateOfBirth, year);
        securityResult.Regular.Capital = ProvidenceAnalysis.CalculateFutureCapital(assetSecurity.ExistingCapital, endingDate, liquidationDate, assetSecurity.AnnualContributionWithoutRisk, assetSecurity.InterestRate);
        securityResult.Regular.ExpirationDate = liquidationDate;
        securityResult.ExpirationAgeRegular = AgeLogic.GetAge(liquidationDate, (DateTime)person.DateOfBirth);

        if (assetSecurity.LiquidationDate != null)
        {
            // Grows the capital with contributions until endDate, then without contributions until
            // liquidation, the value left at maturity once payments stop after death or
            // disability.
            var expirationCapital = ProvidenceAnalysis.CalculateFutureCapital(assetSecurity.ExistingCapital, endingDate, endDate, assetSecurity.AnnualContributionWithoutRisk, assetSecurity.InterestRate);
            securityResult.ExpirationCapitalAtRetirementAfterDeathOrDisability = ProvidenceAnalysis.CalculateFutureCapital(expirationCapital, endDate, liquidationDate, decimal.Zero, assetSecurity.InterestRate);
        }

        // Disability benefits begin only after the waiting period, so the disability capital earns
        // interest until then but gets no further contributions.
        DateTime disabilityDate = CommonHelper.GetBenefitStartDateAfterWaitingPeriod(endDate, requiredDisabilityWaitingPeriodInDays);
        referenceDate = endDate;
        var capitalAtEndDate = ProvidenceAnalysis.CalculateFutureCapital(assetSecurity.ExistingCapital, endingDate, endDate, assetSecurity.AnnualContributionWithoutRisk, assetSecurity.InterestRate);

        // Start and end are both endDate here, so death capital equals the capital at endDate.
        securityResult.Death.Capital = ProvidenceAnalysis.CalculateFutureCapital(capitalAtEndDate, endDate, referenceDate, assetSecurity.AnnualContributionWithoutRisk, assetSecurity.InterestRate);
        securityResult.Death.ExpirationDate = referenceDate;

        securityResult.Disability.Capital = ProvidenceAnalysis.CalculateFutureCapital(capitalAtEndDate, endDate, disabilityDate, decimal.Zero, assetSecurity.InterestRate);
        securityResult.Disability.ExpirationDate = disabilityDate;

        return securityResult;
    }

    private static DateTime GetLiquidationDate(DateTime? liquidationDate, GenderType gender, DateTime dateOfBirth, int year)
    {
        return liquidationDate != null ? (DateTime)liquidationDate : RetirementDateLogic.GetOasiRetirementDate(gender, dateOfBirth, year);
    }

    /// <summary>
    /// Calculates an <see cref="AssetMiscellaneousResult"/> for the given <paramref name="assetMiscellaneous"/>
    /// </summary>
    /// <param name="assetMiscellaneous">
    /// The <see cref="AssetMiscellaneous"/> for which the <see cref="AssetMiscellaneousResult"/> should be calculated
    /// </param>
    /// <returns>
    /// The <see cref="AssetMiscellaneousResult"/> which is calculated
    /// </returns>
    private static AssetMiscellaneousResult CalculateAssetMiscellaneousResult(AssetMiscellaneous assetMiscellaneous)
    {
        return new AssetMiscellaneousResult { Id = assetMiscellaneous.Id };
    }

    /// <summary>
    /// Calculates an <see cref="AssetRealestateResult"/> for the given <paramref name="assetRealEstate"/> and
    /// <paramref name="person"/>
    /// </summary>
    /// <param name="assetRealEstate">
    /// The <see cref="AssetRealEstate"/> for which the <see cref="AssetRealestateResult"/> should be calculated
    /// </param>
    /// <param name="person">
    /// The <see cref="Person"/> for which the <see cref="AssetRealEstate"/> should be calculated
    /// </param>
    /// <returns></returns>
    private static AssetRealestateResult CalculateAssetRealestateResult(
        AssetRealEstate assetRealEstate,
        Person person)
    {
        var realestateResult = new AssetRealestateResult { Id = assetRealEstate.Id };

        if (assetRealEstate.SellDate != null)
        {
            // Clamped at zero so a sell date before the birth date cannot give a negative age.
            realestateResult.LiquidationAge = Math.Max(0, AgeLogic.GetAge((DateTime)assetRealEstate.SellDate, (DateTime)person.DateOfBirth));
        }

        return realestateResult;
    }
}
