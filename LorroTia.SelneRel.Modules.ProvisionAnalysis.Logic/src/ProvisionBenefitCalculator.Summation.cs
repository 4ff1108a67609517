using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets;
using Providence.Calculation.Logic;

internal static partial class ProvisionBenefitCalculator
{
    /// <summary>
    /// Calculates an <see cref="AssetsDetailResult"/> for the given <paramref name="provision"/>, <paramref name="person"/>,
    /// <paramref name="endDate"/> and <paramref name="requiredDisabilityWaitingPeriodInDays"/>.
    /// </summary>
    /// <param name="provision">
    /// The <see cref="Provision"/> for which the <see cref="AssetsDetailResult"/> should be calculated
    /// </param>
    /// <param name="person">
    /// The <see cref="Person"/> for which the <see cref="AssetsDetailResult"/> should be calculated
    /// </param>
    /// <param name="endDate">
    /// The end date of the analysis
    /// </param>
    /// <param name="requiredDisabilityWaitingPeriodInDays">
    /// The required disability waiting period in days
    /// </param>
    /// <returns>
    /// The <see cref="AssetsDetailResult"/> which is calculated
    /// </returns>
    public static AssetsDetailResult BuildAssetsDetailResult(
        Provision provision,
        Person person,
        DateTime endDate,
        int requiredDisabilityWaitingPeriodInDays)
    {
        // Without an assets detail there is nothing to list; callers must handle a null result
        // rather than an empty one.
        if (provision.AssetsDetail == null)
        {
            return null;
        }

        var assetsDetailResult = new AssetsDetailResult { Id = provision.AssetsDetail.Id };

        foreach (var security in provision.AssetsDetail.Securities)
        {
            // One result per security, keyed by the security's Id; the summation later looks each
            // one up with Single, so Ids must be unique within the securities.
            var securityResult = CalculateAssetSecurityResult(security, person, endDate, requiredDisabilityWaitingPeriodInDays);
            assetsDetailResult.SecurityResults.Add(securityResult);
        }

        foreach (var realEstate in provision.AssetsDetail.RealEstates)
        {
            var realestateResult = CalculateAssetRealestateResult(realEstate, person);
            assetsDetailResult.RealestateResults.Add(realestateResult);
        }

        foreach (var asset in provision.AssetsDetail.AssetsMiscellaneous)
        {
            var miscellaneousResult = CalculateAssetMiscellaneousResult(asset);
            assetsDetailResult.MiscellaneousResults.Add(miscellaneousResult);
        }

        return assetsDetailResult;
    }

    /// <summary>
    /// Performs summations of the <paramref name="assetsDetailResult"/>, given the <paramref name="provision"/>,
    /// <paramref name="person"/> and <paramref name="currentDate"/>, and returns and <see cref="AssetTotalResult"/>
    /// </summary>
    /// <param name="currentDate">
    ///   The current <see cref="DateTime"/>
    /// </param>
    /// <param name="provision">
    /// The <see cref="Provision"/> for which the <see cref="AssetTotalResult"/> should be calculated
    /// </param>
    /// <param name="person">
    /// The <see cref="Person"/> for which the <see cref="AssetTotalResult"/> should be calculated
    /// </param>
    /// <param name="assetsDetailResult">
    /// The <see cref="AssetsDetailResult"/> to sum up
    /// </param>
    /// <returns>
    /// The <see cref="AssetTotalResult"/> which has been calculated
    /// </returns>
    public static AssetTotalResult BuildAssetTotalResult(
        DateTime currentDate,
        Provision provision,
        Person person,
        AssetsDetailResult assetsDetailResult)
    {
        // Disability and death share one capital and one pension routine; the two flags pick
        // accident or illness and disability or death, giving the eight combinations below.
        return new AssetTotalResult
        {
            AssetRetirementCapital = CalculateAssetRetirementCapital(provision, person, assetsDetailResult, currentDate.Year),
            AssetRetirementPension = CalculateAssetRetirementPension(provision, person, currentDate),
            DisabilityCapitalAccident = CalculateDisabilityCapital(provision, assetsDetailResult, true, false),
            DisabilityCapitalIllness = CalculateDisabilityCapital(provision, assetsDetailResult, false, false),
            DisabilityPensionAccident = CalculateDisabilityPension(provision, true, false),
            DisabilityPensionIllness = CalculateDisabilityPension(provision, false, false),
            DeathCapitalAccident = CalculateDisabilityCapital(provision, assetsDetailResult, true, true),
            DeathCapitalIllness = CalculateDisabilityCapital(provision, assetsDetailResult, false, true),
            DeathPensionAccident = CalculateDisabilityPension(provision, true, true),
            DeathPensionIllness = CalculateDisabilityPension(provision, false, true)
        };
    }

    /// <summary>
    /// Calculates the asset retirement capital given the <paramref name="provision"/>, <paramref name="person"/>,
    /// <paramref name="assetsDetailResult"/> and <paramref name="currentYear"/>
    /// </summary>
    /// <param name="provision">
    /// The <see cref="Provision"/> for which the capital should be calculated
    /// </param>
    /// <param name="person">
    /// The <see cref="Person"/> for which the capital should be calculated
    /// </param>
    /// <param name="assetsDetailResult">
    /// The <see cref="AssetsDetailResult"/> to get the capital from
    /// </param>
    /// <param name="currentYear">
    /// The current year
    /// </param>
    /// <returns>
    /// The asset retirement capital
    /// </returns>
    private static decimal? CalculateAssetRetirementCapital(
        Provision provision,
        Person person,
        AssetsDetailResult assetsDetailResult,
        int currentYear)
    {
        // Without an assets detail the stored total on the provision is used as entered instead of
        // being summed.
        if (provision.AssetsDetail == null)
        {
            return provision.AssetRetirementCapital;
        }

        // Despite the name this is a date, the statutory retirement date for the person's gender
        // and birth date; Gender and DateOfBirth must be set or the casts throw.
        var retirementAge = RetirementDateLogic.GetOasiRetirementDate((GenderType)person.Gender, (DateTime)person.DateOfBirth, currentYear);

        // Only real estate sold on or before the shifted retirement date turns into capital;
        // property kept longer counts toward the pension instead.
        var realEstateValues = provision.AssetsDetail.RealEstates?.Where(x => IsValueBefore(x.SellDate, retirementAge))
                                                                 .Sum(x => x.CommercialPropertyValue);

        decimal securityValues = 0;
        foreach (var security in provision.AssetsDetail.Securities)
        {
            // Securities without a liquidation date are skipped here, although their detail result
            // still holds a projected capital up to the retirement date.
            if (IsValueBefore(security.LiquidationDate, retirementAge))
            {
                // Single throws if the security has no result or more than one with this Id, so
                // the detail result must come from the same provision.
                var securityResult = assetsDetailResult.SecurityResults.Single(x => x.Id == security.Id);
                securityValues += securityResult.Regular.Capital;
            }
        }

        var miscellaneousValues = provision.AssetsDetail?.AssetsMiscellaneous?.Sum(x => x.RetirementCapital);

        return realEstateValues.GetValueOrDefault() +
               securityValues +
               miscellaneousValues.GetValueOrDefault();
    }

    /// <summary>
    /// Calculates the asset retirement pension given the <paramref name="provision"/>, <paramref name="person"/>
    /// and <paramref name="currentDate"/>
    /// </summary>
    /// <param name="provision">
    /// The <see cref="Provision"/> for which the pension should be calculated
    /// </param>
    /// <param name="person">
    /// The <see cref="Person"/> for which the pension should be calculated
    /// </param>
    /// <param name="currentDate">
    /// The current <see cref="DateTime"/>
    /// </param>
    /// <returns>
    /// The asset retirement pension
    /// </returns>
    private static decimal? CalculateAssetRetirementPension(
        Provision provision,
        Person person,
        DateTime currentDate)
    {
        if (provision.AssetsDetail == null)
        {
            return provision.AssetRetirementPension;
        }

        var retirementAge = RetirementDateLogic.GetOasiRetirementDate((GenderType)person.Gender, (DateTime)person.DateOfBirth, currentDate.Year);

        // The negated test of the capital sum, so each property counts either as capital or as net
        // rent, never both; unsold property (no sell date) always counts as rent.
        var realEstateValues = provision.AssetsDetail.RealEstates?.Where(x => !IsValueBefore(x.SellDate, retirementAge))
                                                                 .Sum(x => x.AnnualRentalIncome - x.AnnualExpenses);

        // A pension with no end date is treated as running past retirement; one ending exactly on
        // the retirement date still counts.
        var miscellaneousValues = provision.AssetsDetail?.AssetsMiscellaneous?.Where(x => x.RetirementPensionUntilDate == null || x.RetirementPensionUntilDate >= retirementAge)
                                                                            .Sum(x => x.RetirementPension);

        return realEstateValues.GetValueOrDefault() +
               miscellaneousValues.GetValueOrDefault();
    }

    /// <summary>
    /// Calculates the total disability capital given the <paramref name="provision"/>, <paramref name="assetsDetailResult"/>,
    /// <paramref name="securitiesAreAccidental"/> and <paramref name="calculateDeath"/>
    /// </summary>
    /// <param name="provision">
    /// The <see cref="Provision"/> for which the capital should be calculated
    /// </param>
    /// <param name="assetsDetailResult">
    /// The <see cref="AssetsDetailResult"/> to get the capital from
    /// </param>
    /// <param name="securitiesAreAccidental">
    /// True if the result should be calculated for accident, false if for illness
    /// </param>
    /// <param name="calculateDeath">
    /// True if the result should be calculated for death, false if for disability
    /// </param>
    /// <returns>
    /// The total disability capital
    /// </returns>
    private static decimal? CalculateDisabilityCapital(
        Provision provision,
        AssetsDetailResult assetsDetailResult,
        bool securitiesAreAccidental,
        bool calculateDeath)
    {
        if (provision.AssetsDetail == null)
        {
            return null;
        }

        // Death replaces the disability type; accident and illness stay separate, so each call
        // checks exactly one flag.
        var liquidationType = securitiesAreAccidental ? LiquidationType.WithAccidentDisability : LiquidationType.WithIllness;
        if (calculateDeath)
        {
            liquidationType = securitiesAreAccidental ? LiquidationType.WithAccidentDeath : LiquidationType.WithDeath;
        }

        // HasFlag means a property may be marked for several events at once and counts as capital
        // in each of them.
        var realEstateValues = provision.AssetsDetail.RealEstates?.Where(x => x.Liquidation.HasFlag(liquidationType))
            .Sum(x => x.CommercialPropertyValue);

        decimal securityValues = 0;
        if (provision.AssetsDetail.Securities != null)
        {
            var securityIds = provision.AssetsDetail.Securities.Where(x => x.Liquidation.HasFlag(liquidationType))
                .Select(x => x.Id).ToList();

            // Unlike the retirement capital, this uses the precomputed death or disability capital
            // of each marked security, not the regular capital.
            securityValues = assetsDetailResult.SecurityResults.Where(x => securityIds.Contains(x.Id))
                .Sum(x => calculateDeath ? x.Death.Capital : x.Disability.Capital);
        }

        // A missing miscellaneous list yields null from the sum, which is turned into zero here.
        var miscellaneousValues = (calculateDeath ?
                                   provision.AssetsDetail.AssetsMiscellaneous?.Sum(x => securitiesAreAccidental ? x.DeathCapitalAccident : x.DeathCapitalIllness) :
                                   provision.AssetsDetail.AssetsMiscellaneous?.Sum(x => securitiesAreAccidental ? x.DisablilityCapitalAccident : x.DisablilityCapitaIllness)) ?? 0;

        return realEstateValues.GetValueOrDefault() +
               securityValues +
               miscellaneousValues;
    }

    /// <summary>
    /// Calculates the total disability pension given the <paramref name="provision"/>, <paramref name="securitiesAreAccidental"/>
    /// and <paramref name="calculateDeath"/>
    /// </summary>
    /// <param name="provision">
    /// The <see cref="Provision"/> for which the pension should be calculated
    /// </param>
    /// <param name="securitiesAreAccidental">
    /// True if the result should be calculated for accident, false if for illness
    /// </param>
    /// <param name="calculateDeath">
    /// True if the result should be calculated for death, false if for disability
    /// </param>
    /// <returns>
    /// The total disability pension
    /// </returns>
    private static decimal? CalculateDisabilityPension(
        Provision provision,
        bool securitiesAreAccidental,
        bool calculateDeath)
    {
        if (provision.AssetsDetail == null)
        {
            return null;
        }

        var liquidationType = securitiesAreAccidental ? LiquidationType.WithAccidentDisability : LiquidationType.WithIllness;
        if (calculateDeath)
        {
            liquidationType = securitiesAreAccidental ? LiquidationType.WithAccidentDeath : LiquidationType.WithDeath;
        }

        // Property not liquidated for this event keeps earning net rent, for example 24,000 rent
        // less 6,000 expenses adds 18,000 a year.
        var realEstateValues = provision.AssetsDetail.RealEstates?.Where(x => !x.Liquidation.HasFlag(liquidationType))
            .Sum(x => x.AnnualRentalIncome - x.AnnualExpenses);

        var miscellaneousValues = (calculateDeath ?
                                   provision.AssetsDetail.AssetsMiscellaneous?.Sum(x => securitiesAreAccidental ? x.DeathPensionAccident : x.DeathPensionIllness) :
                                   provision.AssetsDetail.AssetsMiscellaneous?.Sum(x => securitiesAreAccidental ? x.DisablilityPensionAccident : x.DisablilityPensionIllness)) ?? 0;

        return realEstateValues.GetValueOrDefault() +
               miscellaneousValues;
    }

    /// <summary>
    /// Determines whether the <paramref name="value"/> is set and lies on or before the <paramref name="referenceDate"/>
    /// shifted by the early retirement years
    /// </summary>
    /// <param name="value">
    /// The date to check
    /// </param>
    /// <param name="referenceDate">
    /// The reference date
    /// </param>
    /// <returns>
    /// True if the value is set and not after the shifted reference date
    /// </returns>
    private static bool IsValueBefore(DateTime? value, DateTime referenceDate)
    {
        // The reference date is moved by ProvisionConstants.EarlyRetirementYears before comparing;
        // a null date always gives false.
        return value.HasValue && value.Value <= referenceDate.AddYears(ProvisionConstants.EarlyRetirementYears);
    }
}
