using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using System;
using System.Collections.Generic;
using System.Linq;

internal abstract class BenefitCalculatorBase
{
    /// <summary>
    /// Creates a benefit based with given parameters.
    /// </summary>
    protected virtual Benefit CreateBenefit(EventType eventType, DateTime StartingDate, DateTime EndDate
        , PillarType pillarType, ProviderType providerType, BenefitType benefitType, string description
        , decimal amount, bool isCapital, DateTime dateOfEvent, DateTime? legalDateOfEvent, decimal indexRate
        , Guid? ownerId, bool isExisting)
    {
        // Forwards every argument unchanged to BenefitExtensions.CreateBenefit; an override can
        // change how benefits are built for a whole calculator without touching the shared
        // factory.
        return BenefitExtensions.CreateBenefit(eventType, StartingDate, EndDate, pillarType, providerType
            , benefitType, description, amount, isCapital, dateOfEvent, legalDateOfEvent, indexRate, ownerId, isExisting);
    }

    /// <summary>
    /// Multiplies by -1 at the end, so for a positive input and decimals of 1 the inner result is
    /// the negated value, and the sign comes back as positive.
    /// </summary>
    protected int ToNegatedInt(decimal value, short decimals)
    {
        // With decimals = 1 and value = 12.4 this gives Pow(-124, 1) / 10 = -12.4, then -12.4
        // rounded to -12, then times -1 gives 12. Convert.ToInt32 rounds half to even and throws
        // OverflowException outside the int range.
        return Convert.ToInt32(Math.Pow(Math.Pow(((double)(-value)) * 10, decimals) / 10, decimals)) * -1;
    }
}

internal static class BenefitExtensions
{
    /// <summary>
    /// Creates a <see cref="Benefit"/> based on given parameters and adds it to the collection of benefits.
    /// </summary>
    public static void AddBenefit(this ICollection<Benefit> @this, EventType eventType, DateTime StartingDate, DateTime EndDate
        , PillarType pillarType, ProviderType providerType, BenefitType benefitType, string description
        , decimal amount, bool isCapital, DateTime dateOfEvent, DateTime? legalDateOfEvent, decimal indexRate
        , Guid? ownerId, bool isExisting)
    {
        // The StartingDate and EndDate parameters are passed through, but the factory uses
        // dateOfEvent and legalDateOfEvent as the dates it stores.
        var benefit = CreateBenefit(eventType, StartingDate, EndDate, pillarType, providerType, benefitType
            , description, amount, isCapital, dateOfEvent, legalDateOfEvent, indexRate, ownerId, isExisting);
        @this.Add(benefit);
    }

    /// <summary>
    /// Creates a <see cref="EmploymentBenefit"/> based on given parameters and adds it to the collection of benefits.
    /// </summary>
    public static void AddEmploymentBenefit(this ICollection<EmploymentBenefit> @this, Employment employment, EventType eventType, DateTime StartingDate, DateTime EndDate
        , PillarType pillarType, ProviderType providerType, BenefitType benefitType, string description
        , decimal amount, bool isCapital, DateTime dateOfEvent, DateTime? legalDateOfEvent, decimal indexRate
        , Guid? ownerId, bool isExisting)
    {
        var benefit = CreateBenefit(eventType, StartingDate, EndDate, pillarType, providerType, benefitType
            , description, amount, isCapital, dateOfEvent, legalDateOfEvent, indexRate, ownerId, isExisting);
        // Every added entry wraps a fresh Benefit, so no two employment entries share one Benefit
        // instance.
        var claim = new EmploymentBenefit(employment, benefit);
        @this.Add(claim);
    }

    /// <summary>
    /// Creates a new <see cref="EmploymentBenefit"/> based on given parameters and adds it to the collection of benefits.
    /// </summary>
    /// <param name="benefit">The <see cref="Benefit"/> to add.</param>
    public static void AddEmploymentItem(this ICollection<EmploymentBenefit> @this, Employment employment, Benefit benefit)
    {
        var claim = new EmploymentBenefit(employment, benefit);
        @this.Add(claim);
    }

    /// <summary>
    /// Adds a range of new <see cref="EmploymentBenefit"/> based on given list of <see cref="Benefit"/> to the collection of benefits.
    /// </summary>
    /// <param name="benefits">The <see cref="Benefit"/>s to add.</param>
    public static void AddEmploymentBenefits(this ICollection<EmploymentBenefit> @this, Employment employment, IEnumerable<Benefit> benefits)
    {
        // ToList materialises the projection before adding, so a lazy sequence is read exactly
        // once. An empty sequence adds nothing.
        benefits.Select(_ => new EmploymentBenefit(employment, _)).ToList().ForEach(@this.Add);
    }

    /// <summary>
    /// Creates a new instance of type <see cref="Benefit"/>.
    /// </summary>
    public static Benefit CreateBenefit(EventType eventType, DateTime StartingDate, DateTime EndDate
        , PillarType pillarType, ProviderType providerType, BenefitType benefitType, string description
        , decimal amount, bool isCapital, DateTime dateOfEvent, DateTime? legalDateOfEvent, decimal indexRate
        , Guid? ownerId, bool isExisting)
    {
        // StartDate comes from dateOfEvent and EndDate from legalDateOfEvent; StartingDate and
        // EndDate are not read. Amount is rounded with banker's rounding, so 2.5 becomes 2.
        var benefit = new Benefit
        {
            PillarType = pillarType,
            BenefitType = benefitType,
            IsCapital = isCapital,
            IndexRate = indexRate,
            ProviderType = providerType,
            OwnerId = ownerId,
            Description = description,
            IsExisting = isExisting,
            StartDate = dateOfEvent,
            EndDate = legalDateOfEvent,
            Amount = Math.Round(amount, 0)
        };

        // eventType is a flag set, so one event can fill both AmountIllness and AmountAccident
        // with the full rounded amount; an event with neither flag leaves both at zero.
        benefit.AmountIllness = (((eventType & EventType.DisabilityIllness) == EventType.DisabilityIllness) || ((eventType & EventType.DeathIllness) == EventType.DeathIllness))
            ? benefit.Amount : decimal.Zero;
        benefit.AmountAccident = (((eventType & EventType.DisabilityAccident) == EventType.DisabilityAccident) || ((eventType & EventType.DeathAccident) == EventType.DeathAccident))
            ? benefit.Amount : decimal.Zero;

        return benefit;
    }
}
