/*
 * Computes the ProvidenceCapital taxes for one domicile of a tax payer. It gathers canton,
 * municipality, tariffs, denominations, genders and ages into a context and passes them with
 * taxable values to TaxWrapper. The previous flag selects the leading or the second set of taxable
 * values and ages. TaxAtSource domiciles move to their source canton's principal city and use the
 * Tas wrapper call. The wrapper result is then completed with summed taxes, rates and the net
 * amount.
 */
using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

internal class ProvidenceCapitalTaxCalculator
{
	public ProvidenceCapitalTaxesResult CalculateTaxes(ProvidenceCapitalDomicileData domicileResult, ProvidenceCapitalTaxPayerData taxPayerResult, bool previous)
	{
		if (domicileResult == null)
            throw new ArgumentNullException(nameof(domicileResult));
        if (taxPayerResult == null)
            throw new ArgumentNullException(nameof(taxPayerResult));

        return GetCalcTaxes(domicileResult, taxPayerResult, previous);
	}

    private ProvidenceCapitalTaxesResult GetCalcTaxes(ProvidenceCapitalDomicileData domicileResult, ProvidenceCapitalTaxPayerData taxPayerResult, bool previous)
    {
        var canton = domicileResult.Domicile.DomicileData.Canton;
        var municipality = domicileResult.Domicile.DomicileData.Municipality;
        // With tax at source and a source canton set, the canton is replaced and the municipality
        // becomes that canton's principal city for the domicile year; otherwise the domicile's own
        // canton and municipality stay.
        if (domicileResult.Domicile.TaxAtSource)
            if (domicileResult.Domicile.TaxAtSourceCanton != null)
            {
                canton = domicileResult.Domicile.TaxAtSourceCanton.Value;
                municipality = CommonLogic.GetPrincipalCity(canton,
                    domicileResult.Domicile.Year);
            }

        var data = new CalculationContext(domicileResult, taxPayerResult, canton, municipality);
        return GetTaxesProvidenceCapital(previous, data, domicileResult.Domicile.TaxAtSource);
    }

    /// <summary>
    /// payment carries the caller's previous flag: true picks the leading values and false the
    /// second ones throughout.
    /// </summary>
    private ProvidenceCapitalTaxesResult GetTaxesProvidenceCapital(bool payment, CalculationContext @data, bool bestTax)
    {
        // The third argument of GetTaxableValue chooses canton ratedefs when true and federal
        // ratedefs when false.
        var taxableCanton = GetTaxableValue(@data.Domicile.DomicileResult.TaxableValueResult, payment, true);
        var taxableFederal = GetTaxableValue(@data.Domicile.DomicileResult.TaxableValueResult, payment, false);
        // Explicit taxable values win when set. When they are null, the canton values fall back to
        // the domicile Balance (leading) and Penalty (second), and the federal values to the
        // summed Interest of payments (leading) and distributions (second).
        var taxableValueLeading = @data.Domicile.Domicile.TaxableValue.TaxableCantonLeading ?? @data.Domicile.Balance;
        var taxableValueSecond = @data.Domicile.Domicile.TaxableValue.TaxableCantonSecond ?? @data.Domicile.Penalty;
        var taxableFederalLeading = @data.Domicile.Domicile.TaxableValue.TaxableFederalLeading ??
                                    @data.Domicile.Payments.Sum(p => p.Interest);
        var taxableFederalSecond = @data.Domicile.Domicile.TaxableValue.TaxableFederalSecond ??
                                   @data.Domicile.Distributions.Sum(p => p.Interest);

        // Both calls take the same slot-selected taxable values and swap the ages when payment is
        // false. Only the non-Tas call swaps the genders too; the Tas call passes GenderLeading
        // then GenderSecond in every case.
        var result = bestTax
            ? TaxWrapper.Instance.GetTaxesProvidenceCapitalTas(@data.Canton, @data.PersonCount, @data.Tariff,
                @data.TariffFederation, @data.Year, @data.ChildrenCount, @data.Municipality, @data.ParishLeading,
                @data.ParishSecond, (payment ? taxableFederalLeading : taxableFederalSecond),
                (payment ? taxableValueLeading : taxableValueSecond), @data.DenominationLeading, @data.DenominationSecond,
                @data.GenderLeading, @data.GenderSecond, (payment ? @data.AgeLeading : @data.AgeSecond),
                (payment ? @data.AgeSecond : @data.AgeLeading), taxableFederal, taxableCanton)
            : TaxWrapper.Instance.GetTaxesProvidenceCapital(@data.Canton, @data.PersonCount, @data.Tariff,
                @data.TariffFederation, @data.Year, @data.ChildrenCount, @data.Municipality, @data.ParishLeading,
                @data.ParishSecond, (payment ? taxableFederalLeading : taxableFederalSecond),
                (payment ? taxableValueLeading : taxableValueSecond), @data.DenominationLeading, @data.DenominationSecond,
                (payment ? @data.GenderLeading : @data.GenderSecond),
                (payment ? @data.GenderSecond : @data.GenderLeading), (payment ? @data.AgeLeading : @data.AgeSecond),
                (payment ? @data.AgeSecond : @data.AgeLeading), taxableFederal, taxableCanton);

        // Example: canton 5000, municipality 3000 and parish 500 sum to 8500, a rate of 0.085 on a
        // taxable value of 100000. Rates divide by the selected canton taxable value and are 0
        // when it is 0, so no division by zero occurs.
        result.CantonMunicipalityParishTax = result.CantonTax + result.MunicipalityTax + result.ParishTaxTotal;
        result.CantonMunicipalityParishTaxRate = payment
            ? (taxableValueLeading != 0 ? result.CantonMunicipalityParishTax / taxableValueLeading : 0)
            : (taxableValueSecond != 0 ? result.CantonMunicipalityParishTax / taxableValueSecond : 0);
        // Adding a federal tax of 1500 gives a total of 10000, a rate of 0.1 and a net amount of
        // 90000, all based on the same selected canton taxable value.
        result.TotalTax = result.CantonMunicipalityParishTax + result.FederalTax;
        result.TotalTaxRate = payment
            ? (taxableValueLeading != 0 ? result.TotalTax / taxableValueLeading : 0)
            : (taxableValueSecond != 0 ? result.TotalTax / taxableValueSecond : 0);
        result.TotalNetAmount = (payment ? taxableValueLeading : taxableValueSecond) - result.TotalTax;
        return result;
    }

    /// <summary>
    /// Returns the leading value when payment is true and the second otherwise, taken from canton
    /// ratedefs when previous is true and from federal ones otherwise.
    /// </summary>
    private decimal GetTaxableValue(CapitalTaxableValueResult taxableValue, bool payment, bool previous)
    {
        if (previous)
            return payment
                ? taxableValue.RatedefCantonLeading
                : taxableValue.RatedefCantonSecond;
        return payment
            ? taxableValue.RatedefFederalLeading
            : taxableValue.RatedefFederalSecond;
    }

    /// <summary>
    /// Holds the inputs TaxWrapper needs, copied from the domicile and tax payer data in the
    /// constructor and not changed afterwards. PersonCount comes from the tax payer's Year, which
    /// FamilyTaxPayerBuilder fills from the number of assigned persons.
    /// </summary>
    private class CalculationContext
    {
        public CalculationContext(ProvidenceCapitalDomicileData domicile, ProvidenceCapitalTaxPayerData taxPayer,
            CantonType canton, string municipality)
        {
            Canton = canton;
            PersonCount = taxPayer.Year;
            Tariff = domicile.DomicileResult.Tariff;
            TariffFederation = domicile.DomicileResult.TariffFederation;
            Year = domicile.Domicile.Year;
            ChildrenCount = domicile.DomicileResult.ChildrenCount;
            Municipality = municipality;
            ParishLeading = domicile.Domicile.DomicileData.ParishLeading;
            ParishSecond = domicile.Domicile.DomicileData.ParishSecond;
            DenominationLeading = taxPayer.TaxPayerResult.DenominationLeading;
            DenominationSecond = taxPayer.TaxPayerResult.DenominationSecond;
            GenderLeading = taxPayer.TaxPayerResult.GenderLeading;
            GenderSecond = taxPayer.TaxPayerResult.GenderSecond;
            AgeLeading = domicile.DomicileResult.AgeLeading;
            AgeSecond = domicile.DomicileResult.AgeSecond;
            Domicile = domicile;
        }

        public CantonType Canton { get; private set; }
        public int PersonCount { get; private set; }
        public TariffType Tariff { get; private set; }
        public TariffType TariffFederation { get; private set; }
        public int Year { get; private set; }
        public int ChildrenCount { get; private set; }
        public string Municipality { get; private set; }
        public string ParishLeading { get; private set; }
        public string ParishSecond { get; private set; }
        public DenominationType DenominationLeading { get; private set; }
        public DenominationType DenominationSecond { get; private set; }
        public GenderType GenderLeading { get; private set; }
        public GenderType GenderSecond { get; private set; }
        public int AgeLeading { get; private set; }
        public int AgeSecond { get; private set; }
        public ProvidenceCapitalDomicileData Domicile { get; private set; }
    }
}
