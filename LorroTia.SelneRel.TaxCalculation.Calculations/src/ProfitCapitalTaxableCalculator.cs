/*
 * Computes the taxable and rate-defining profit and capital values for one domicile of a variant.
 * BuildTaxableValueResult takes the entered values, with zero fallbacks, while
 * CalculateTaxableValuesFromDetail derives them from the before-tax totals of a detail result
 * minus booked taxes and floored provisions. Both copy the taxable values into the Total fields
 * before calling CalculateRatedefValues. That method reads those totals and scales the profit
 * totals by a day factor obtained from the TaxWrapper singleton.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using static LorroTia.SelneRel.TaxCalculation.Calculations.Common.Utilities;

internal class ProfitCapitalTaxableCalculator {
    #region Kantonsspezifische Berechnung

    /// <summary>
    /// The participation rates are set only on this path; CalculateTaxableValuesFromDetail leaves
    /// them untouched.
    /// </summary>
    public ProfitCapitalTaxableValueResult BuildTaxableValueResult(ProfitCapitalDomicile domicile, ProfitCapitalVariant variant) {
        var result = new ProfitCapitalTaxableValueResult { TaxableProfitFederation = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.TaxableProfitFederation, Decimal.Zero) };

        // The canton profit falls back to the federal value computed just above, so the federal
        // line has to run first.
        result.TaxableProfitCanton = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.TaxableProfitCanton, result.TaxableProfitFederation);
        result.TaxableProfitCantonRegular = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.TaxableProfitCantonRegular, Decimal.Zero);
        result.TaxableCapital = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.CapitalTaxable, Decimal.Zero);
        result.TaxableProfitSpecialRateCanton = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.TaxableProfitSpecialRateCanton, 0);
        result.ParticipationRateFederation = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.ParticipationRateFederation, Decimal.Zero);
        result.ParticipationRateCanton = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.ParticipationRateCanton, Decimal.Zero);
        result.ParticipationRateCapital = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.ParticipationRateCapital, Decimal.Zero);
        result.TaxableProfitCantonTotal = result.TaxableProfitCanton;
        result.TaxableProfitFederalTotal = result.TaxableProfitFederation;
        result.TaxableCapitalTotal = result.TaxableCapital;
        CalculateRatedefValues(result, domicile, variant);

        return result;
    }

    #endregion

    #region Applikationsspezifische Berechnung

    /// <summary>
    /// Profit and capital fall back to the detail-based derivation when no value is entered. The
    /// regular canton profit prefers an entered value over the argument, while the special-rate
    /// profit always comes from the argument.
    /// </summary>
    public ProfitCapitalTaxableValueResult CalculateTaxableValuesFromDetail(ProfitCapitalDomicile domicile, ProfitCapitalDetailResult profitCapitalDetailResult, ProfitCapitalVariant variant, decimal taxableProfitCantonRegular, decimal taxableProfitSpecialRateCanton) {
        var result = new ProfitCapitalTaxableValueResult {
            TaxableProfitCanton = CalculateTaxableProfitCanton(domicile, profitCapitalDetailResult), TaxableProfitFederation = CalculateTaxableProfitFederation(domicile, profitCapitalDetailResult), TaxableProfitCantonRegular = domicile.ProfitCapitalTaxableValues.TaxableProfitCantonRegular ?? taxableProfitCantonRegular, TaxableCapital = CalculateTaxableCapital(domicile, profitCapitalDetailResult), TaxableProfitSpecialRateCanton = taxableProfitSpecialRateCanton,
        };

        result.TaxableCapitalTotal = result.TaxableCapital;
        result.TaxableProfitFederalTotal = result.TaxableProfitFederation;
        result.TaxableProfitCantonTotal = result.TaxableProfitCanton;
        result.DividendNextYear = domicile.ProfitCapitalDetails.ProfitAppropriation;
        CalculateRatedefValues(result, domicile, variant);

        return result;
    }

    #endregion

    #region Steuerberechenbare Werte

    private void CalculateRatedefValues(ProfitCapitalTaxableValueResult result, ProfitCapitalDomicile domicile, ProfitCapitalVariant variant) {
        // This is the number of counted days within the domicile's start and end dates. The same
        // call without dates, on the next line, gives the reference count that the period is
        // scaled up to.
        decimal days = TaxWrapper.Instance.GetNumDaysForRateDefiningValues(variant.Year, domicile.DomicileData.Canton, domicile.StartDate, domicile.EndDate);
        decimal yearlyEnumeratedDays = TaxWrapper.Instance.GetNumDaysForRateDefiningValues(variant.Year, domicile.DomicileData.Canton, null, null);

        var daysFactor = Decimal.Zero;
        // A zero-day period leaves the factor at zero, which avoids a division by zero. Every
        // derived rate-defining profit then becomes zero. Example: with a reference count of 360,
        // a 90-day period gives a factor of 4, and a taxable profit of 50,000 becomes 200,000.
        if (days > 0) {
            daysFactor = yearlyEnumeratedDays / days;
        }

        // An entered override is already rate-defining and taken as is; only the derived value
        // is scaled by the factor.
        result.RatedefProfitFederation = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.RatedefProfitFederation, result.TaxableProfitFederalTotal * daysFactor);
        result.RatedefProfitCanton = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.RatedefProfitCanton, result.TaxableProfitCantonTotal * daysFactor);
        result.RatedefProfitCantonRegular = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.RatedefProfitCantonRegular, result.TaxableProfitCantonRegular * daysFactor);
        // Capital is not scaled by the day factor; the taxable capital total is used unchanged.
        result.RatedefCapital = GetValueFromOverriddenOrDefaultValue(domicile.ProfitCapitalTaxableValues.RatedefCapital, result.TaxableCapitalTotal);
    }

    #endregion

    #region Steuerbare Werte

    /// <summary>
    /// An entered capital value wins as is. Otherwise the booked and provided taxes are deducted,
    /// with the special-rate provision added back because false is passed.
    /// </summary>
    private static decimal CalculateTaxableCapital(ProfitCapitalDomicile domicile, ProfitCapitalDetailResult profitCapitalDetailResult) {
        if (domicile.ProfitCapitalTaxableValues.CapitalTaxable.HasValue) {
            return domicile.ProfitCapitalTaxableValues.CapitalTaxable.Value;
        }

        return Decimal.Zero + profitCapitalDetailResult.BeforeTaxesCapitalTotal - CalculateBookedAndProvidedTaxTotal(domicile, profitCapitalDetailResult, false);
    }

    private static decimal CalculateTaxableProfitFederation(ProfitCapitalDomicile domicile, ProfitCapitalDetailResult profitCapitalDetailResult) {
        if (domicile.ProfitCapitalTaxableValues.TaxableProfitFederation.HasValue) {
            return domicile.ProfitCapitalTaxableValues.TaxableProfitFederation.Value;
        }

        // The federal profit keeps the special-rate provision inside the deduction, unlike the
        // canton and capital values.
        return Decimal.Zero + profitCapitalDetailResult.BeforeTaxesFederalTotal - CalculateBookedAndProvidedTaxTotal(domicile, profitCapitalDetailResult);
    }

    private static decimal CalculateTaxableProfitCanton(ProfitCapitalDomicile domicile, ProfitCapitalDetailResult profitCapitalDetailResult) {
        if (domicile.ProfitCapitalTaxableValues.TaxableProfitCanton.HasValue) {
            return domicile.ProfitCapitalTaxableValues.TaxableProfitCanton.Value;
        }

        return Decimal.Zero + profitCapitalDetailResult.BeforeTaxesCantonTotal - CalculateBookedAndProvidedTaxTotal(domicile, profitCapitalDetailResult, false);
    }

    /// <summary>
    /// Sums the federal and canton provisions, each floored to whole units, plus the canton and
    /// federal taxes booked on the domicile. Example: provisions of 1,200.75 and 800.40 add 2,000,
    /// and booked taxes of 300 and 200 bring the sum to 2,500. Math.Floor rounds toward negative
    /// infinity, so a provision of -10.5 counts as -11.
    /// </summary>
    private static decimal CalculateBookedAndProvidedTaxTotal(ProfitCapitalDomicile domicile, ProfitCapitalDetailResult profitCapitalDetailResult, bool calculateFederalTax = true) {
        var taxableValue = Decimal.Zero;

        taxableValue += Math.Floor(profitCapitalDetailResult.TaxProvisionsFederation);
        taxableValue += Math.Floor(profitCapitalDetailResult.TaxProvisionsCanton);
        taxableValue += domicile.ProfitCapitalDetails.BookedTaxesCanton;
        taxableValue += domicile.ProfitCapitalDetails.BookedTaxesFederation;
        // For canton and capital the floored special-rate provision is taken back out. In the
        // example above, a special-rate provision of 150.9 lowers the sum to 2,350.
        if (!calculateFederalTax) {
            taxableValue -= Math.Floor(profitCapitalDetailResult.TaxProvisionsSpecialRate);
        }

        return taxableValue;
    }

    #endregion
}
