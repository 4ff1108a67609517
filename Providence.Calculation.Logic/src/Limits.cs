/*
 * Holds rate multipliers and chooses one for each kind of benefit. PeriodLimits keeps a date range
 * and ten rates. GetRate picks one rate from the pillar, provider and benefit type. LimitTables
 * pairs two dictionaries of PeriodLimits keyed by period number, one for accident and one for
 * illness. BenefitPeriodSplitter reads them per numbered period to scale benefit amounts.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using System;
using System.Collections.Generic;

/// <summary>
/// One set of rates, stored with the date range it belongs to.
/// </summary>
class PeriodLimits
{
    /// <summary>
    /// GetRate does not use these dates. They are only kept and exposed.
    /// </summary>
    private readonly DateTime startDate, endDate;
    /// <summary>
    /// Every rate defaults to 1. A rate that is never set therefore leaves an amount unchanged when
    /// it is multiplied in.
    /// </summary>
    private decimal rateDefault = 1, rateLumpSum = 1, rateBenefitEight = 1, rateProvider30 = 1, rateProvider40 = 1, rateProvider50 = 1, ratePillar2Provider200 = 1, ratePillar2Type10 = 1, ratePillar2Type20 = 1, rateProvider130 = 1;

    public PeriodLimits(DateTime startDate, DateTime endDate)
    {
        this.startDate = startDate;
        this.endDate = endDate;
    }

    /// <summary>
    /// All rates, including RateLumpSum and RateBenefitEight, are copied to the returned instance.
    /// </summary>
    public PeriodLimits WithDates(DateTime startDate, DateTime endDate)
    {
        // Rates are decimals, which are value types, so changing a rate on the returned instance
        // leaves this one as it was.
        return new PeriodLimits(startDate, endDate)
        {
            RateDefault = this.RateDefault,
            RateLumpSum = this.RateLumpSum,
            RateBenefitEight = this.RateBenefitEight,
            RateProvider30 = this.RateProvider30,
            RateProvider40 = this.RateProvider40,
            RateProvider50 = this.RateProvider50,
            RatePillar2Provider200 = this.RatePillar2Provider200,
            RatePillar2Type10 = this.RatePillar2Type10,
            RatePillar2Type20 = this.RatePillar2Type20,
            RateProvider130 = this.RateProvider130
        };
    }

    public decimal RateDefault { get => rateDefault; set => rateDefault = value; }

    public decimal RateLumpSum { get => rateLumpSum; set => rateLumpSum = value; }

    public decimal RateBenefitEight { get => rateBenefitEight; set => rateBenefitEight = value; }

    public decimal RateProvider30 { get => rateProvider30; set => rateProvider30 = value; }

    public decimal RateProvider40 { get => rateProvider40; set => rateProvider40 = value; }

    public decimal RateProvider50 { get => rateProvider50; set => rateProvider50 = value; }

    public decimal RatePillar2Provider200 { get => ratePillar2Provider200; set => ratePillar2Provider200 = value; }

    public decimal RatePillar2Type10 { get => ratePillar2Type10; set => ratePillar2Type10 = value; }

    public decimal RatePillar2Type20 { get => ratePillar2Type20; set => ratePillar2Type20 = value; }

    public decimal RateProvider130 { get => rateProvider130; set => rateProvider130 = value; }

    public DateTime StartDate => startDate;

    public DateTime EndDate => endDate;

    /// <summary>
    /// The checks run in order and the first match wins. The four FirstPillar checks on benefit
    /// type come before the checks on provider type. Example: FirstPillar with AccidentInsurance
    /// and OrphanPension returns RateBenefitEight. FirstPillar with AccidentInsurance and any other
    /// benefit type not checked above falls through to RateDefault.
    /// </summary>
    public decimal GetRate(PillarType pillarType, ProviderType providerType, BenefitType benefitType)
    {
        // This check ignores the provider type. Any FirstPillar wage-continuation benefit gets
        // this rate.
        if(pillarType == PillarType.FirstPillar && benefitType == BenefitType.WageContinuation)
            return RatePillar2Type10;

        if (pillarType == PillarType.FirstPillar && benefitType == BenefitType.DailyAllowance && providerType == ProviderType.AccidentInsurance)
            return RatePillar2Type20;

        if (pillarType == PillarType.FirstPillar && benefitType == BenefitType.OrphanPension && providerType == ProviderType.AccidentInsurance)
            return RateBenefitEight;

        if (pillarType == PillarType.FirstPillar && benefitType == BenefitType.SurvivorPension && providerType == ProviderType.AccidentInsurance)
            return RateLumpSum;

        // The provider-type checks from here to LobEnclosing apply to every pillar type.
        if (providerType == ProviderType.AccidentInsurance)
            return RateDefault;
        if (providerType == ProviderType.AdditionalAccidentInsurance)
            return RateProvider30;
        if (providerType == ProviderType.Lob)
            return RateProvider40;
        if (providerType == ProviderType.LobCadre)
            return RateProvider50;
        if (providerType == ProviderType.LobEnclosing)
            return RateProvider130;
        // Bank gets a rate of its own only for FirstPillar. Bank under any other pillar falls
        // through to 1.
        if (pillarType == PillarType.FirstPillar && providerType == ProviderType.Bank)
            return RatePillar2Provider200;
        // Any combination not matched above returns 1, which leaves the amount unchanged.
        return 1;
    }
}

class LimitTables
{
    private readonly Dictionary<int, PeriodLimits> limitsAccident;
    private readonly Dictionary<int, PeriodLimits> limitsIllness;

    /// <summary>
    /// The dictionaries are kept by reference. Changes the caller makes to them later show up here.
    /// </summary>
    public LimitTables(Dictionary<int, PeriodLimits> limitsAccident, Dictionary<int, PeriodLimits> limitsIllness)
    {
        if (limitsAccident == null)
            throw new ArgumentNullException(nameof(limitsAccident));
        if (limitsIllness == null)
            throw new ArgumentNullException(nameof(limitsIllness));

        this.limitsAccident = limitsAccident;
        this.limitsIllness = limitsIllness;
    }

    /// <summary>
    /// Exposes the stored dictionary itself, so callers can add or change entries through it.
    /// </summary>
    public Dictionary<int, PeriodLimits> AccidentLimits => limitsAccident;

    public Dictionary<int, PeriodLimits> IllnessLimits => limitsIllness;
}
