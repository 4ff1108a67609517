/*
 * Computes the taxable value of a real estate sale in stages, all writing to one shared
 * RealestateSaleTaxableValueResult. CalculateTaxableValue fills the acquisition side (indexed
 * price plus indexed investments) and the sale total. CalculateNetGain then derives the net gain
 * and calls CalculateGainComponents, which fills the deferred amount, the remaining net gain, the
 * taxable remaining gain and the rate-defining gain, each read by the next. Each gain step returns
 * a value entered on saleDomicile.TaxableValue instead of computing it when that value is present.
 * Index factors and taxable amounts come from TaxWrapper.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

internal class RealestateSaleCalculator
{
    internal RealestateSaleTaxableValueResult CalculateTaxableValue( RealestateSaleDomicile saleDomicile )
    {
        // A missing acquisition price appears as 0 here, and the indexing step below also yields 0
        // for it.
        var result = new RealestateSaleTaxableValueResult()
        {
            AcquisitionPrice = saleDomicile.TaxableValue.AcquisitionPrice ?? 0,
        };

        result.AcquisitionPriceIndex = calculateAcquisitionPriceIndex( saleDomicile );
        
        // Uses the index stored on the line above, so these two steps must stay in this order.
        result.AcquisitionPriceIndexed = calculateAcquisitionPriceIndexed( saleDomicile.DomicileData,
            saleDomicile.TaxableValue.AcquisitionPrice, result.AcquisitionPriceIndex, saleDomicile.TaxableValue.AcquisitionDate,
            saleDomicile.SaleDate, saleDomicile.TaxableValue.NotSubjectToSurcharge, saleDomicile.TaxableValue.SalePrice );

        var investmentResults = calculateInvestments( saleDomicile );

        result.InvestmentTotal = calculateInvestmentTotal( investmentResults );
        result.InvestementResults.AddRange( investmentResults );

        // Reads AcquisitionPriceIndexed and InvestmentTotal, so it must come after both; for
        // example, 300000 + 50000 = 350000.
        result.AcquisitionTotal = calculateAcquisitionTotal( result );

        // This total excludes any replacement purchase, and SetSaleTotal may overwrite it later.
        result.SaleTotal = calculateSaleTotal( saleDomicile );

        return result;
    }

    public void SetRatedefiningGain( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result, decimal ratedefiningGain )
    {
        // An entered rate-defining gain takes precedence, so the supplied value is ignored in that
        // case.
        if ( saleDomicile.TaxableValue.RatedefiningGain != null )
            return;

        result.RatedefiningGain = ratedefiningGain;
    }

    /// <summary>
    /// Needs SaleTotal and AcquisitionTotal already on the result. NetGain is set before the
    /// components because all of them derive from it.
    /// </summary>
    public void CalculateNetGain( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result, bool immobileTransfer )
    {
        result.NetGain = calculateNetGain( saleDomicile, result );

        CalculateGainComponents( saleDomicile, result, immobileTransfer );
    }

    public void CalculateGainComponents( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result, bool immobileTransfer, decimal? deferredAmount = null )
    {
        // A supplied deferredAmount overwrites NetGain, not DeferredAmount, so the components
        // below are derived from that amount.
        if ( deferredAmount != null )
        {
            result.NetGain = deferredAmount.Value;
        }

        // The order is fixed: each line reads the field set by the line before it.
        result.DeferredAmount = calculateDeferredAmount( saleDomicile, result );
        result.NetGainRemaining = calculateNetGainRemaining( saleDomicile, result );
        result.TaxableGainRemaining = calculateTaxableGainRemaining( saleDomicile, result, immobileTransfer );
        result.RatedefiningGain = calculateRatedefiningGain( saleDomicile, result );
    }

    public void SetSaleTotal( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result, decimal replacementPurchaseSum )
    {
        // For example, with a sale price of 500000, costs of 20000 and a replacement sum of
        // 100000, the sale total becomes 580000.
        result.SaleTotal = calculateSaleTotal( saleDomicile, replacementPurchaseSum );
    }

    private decimal calculateAcquisitionPriceIndex( RealestateSaleDomicile saleDomicile )
    {
        // Without an acquisition date the factor 1 leaves the price unindexed.
        if (saleDomicile.TaxableValue.AcquisitionDate is null)
            return decimal.One;

        // Passes false where investments pass true, so the wrapper can tell the two kinds of index
        // apart.
        return TaxWrapperHelpers.GetRealEstatePriceIndex(
            saleDomicile.SaleDate.Year, 
            saleDomicile.DomicileData.Canton, 
            saleDomicile.TaxableValue.AcquisitionDate.Value.Year, 
            false);
    }

    private decimal calculateAcquisitionPriceIndexed( DomicileData domicileData, decimal? acquisitionPrice, decimal? acquisitionPriceIndex, DateTime? acquisitionDate, DateTime saleDate, bool notSubjectToSurcharge, decimal salePrice )
    {
        if ( acquisitionPrice is null )
            return Decimal.Zero;

        if ( acquisitionPriceIndex is null )
            return acquisitionPrice.Value;

        return TaxWrapperHelpers.CalculateRelevantPurchaseCosts( domicileData, acquisitionPrice.Value, acquisitionPriceIndex.Value, acquisitionDate, saleDate, notSubjectToSurcharge, salePrice );
    }

    private List<RealestateInvestmentResult> calculateInvestments( RealestateSaleDomicile saleDomicile )
    {
        var investmentResultBuilder = new InvestmentResultBuilder();
        // An empty investment list gives an empty result list and an investment total of 0.
        return saleDomicile.TaxableValue.Investments.Select( i => investmentResultBuilder.CreateInvestmentResult( saleDomicile, i) ).ToList();
    }

    private decimal calculateInvestmentTotal( IEnumerable<RealestateInvestmentResult> investmentResults )
    {
        return investmentResults.Sum( i => i.AmountIndexed );
    }

    private decimal calculateAcquisitionTotal( RealestateSaleTaxableValueResult result )
    {
        return result.AcquisitionPriceIndexed + result.InvestmentTotal;
    }

    private decimal calculateSaleTotal( RealestateSaleDomicile saleDomicile, decimal? replacementPurchaseSum = null )
    {
        // For example, 500000 − 20000 = 480000; a null replacement sum leaves this value
        // unchanged.
        decimal result = saleDomicile.TaxableValue.SalePrice - saleDomicile.TaxableValue.SaleCosts;
        if ( replacementPurchaseSum != null ) 
            result += replacementPurchaseSum.Value;

        return result;
    }

    private decimal calculateNetGain( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result )
    {
        if ( saleDomicile.TaxableValue.NetGain != null )
            return saleDomicile.TaxableValue.NetGain.Value;

        // For example, 480000 − 350000 = 130000; a loss is clamped to 0, so the net gain is never
        // negative.
        return Math.Max( Decimal.Zero, result.SaleTotal - result.AcquisitionTotal );
    }

    private decimal calculateDeferredAmount( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result )
    {
        if ( saleDomicile.TaxableValue.DeferredAmount != null )
            return saleDomicile.TaxableValue.DeferredAmount.Value;

        // The amount is capped at the net gain. For example, a replacement of 400000 against an
        // acquisition total of 350000 leaves 50000, and min(50000, 130000) = 50000. A replacement
        // below the acquisition total gives 0.
        return Math.Min(
            Math.Max( Decimal.Zero, saleDomicile.TaxableValue.ReplacementPurchaseAmount - result.AcquisitionTotal ),
            result.NetGain );
    }

    private decimal calculateNetGainRemaining( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result )
    {
        if ( saleDomicile.TaxableValue.NetGainRemaining != null )
            return saleDomicile.TaxableValue.NetGainRemaining.Value;

        // Continuing the example: 130000 − 50000 = 80000, floored at 0.
        return Math.Max( Decimal.Zero, result.NetGain - result.DeferredAmount );
    }

    private decimal calculateTaxableGainRemaining( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result, bool immobileTransfer )
    {
        if ( saleDomicile.TaxableValue.TaxableGainRemaining != null )
            return saleDomicile.TaxableValue.TaxableGainRemaining.Value;

        // When no acquisition date is given, DateTime's earliest value is passed to the wrapper in
        // its place.
        var acquistionDate = new DateTime( 1, 1, 1 );
        if (saleDomicile.TaxableValue.AcquisitionDate != null)
        {
            acquistionDate = saleDomicile.TaxableValue.AcquisitionDate.Value;
        }

        return TaxWrapper.Instance.GetRealEstateGainTaxable( 
            saleDomicile.SaleDate.Year,
            saleDomicile.DomicileData.Canton, 
            acquistionDate, 
            saleDomicile.SaleDate, 
            result.NetGainRemaining,
            immobileTransfer,
            saleDomicile.TaxableValue.NotSubjectToSurcharge);
    }

    private decimal calculateRatedefiningGain( RealestateSaleDomicile saleDomicile, RealestateSaleTaxableValueResult result )
    {
        if ( saleDomicile.TaxableValue.RatedefiningGain != null )
            return saleDomicile.TaxableValue.RatedefiningGain.Value;

        // Unless one is entered, the rate-defining gain equals the taxable remaining gain.
        return result.TaxableGainRemaining;
    }
}
