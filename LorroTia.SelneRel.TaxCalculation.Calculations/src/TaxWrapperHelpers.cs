/*
 * Static pass-throughs to the TaxWrapper singleton, plus a plain multiplication, shared by the
 * sale and investment calculators for indexing and purchase-cost rules.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using System;

internal static class TaxWrapperHelpers
{
    internal static decimal CalculateRelevantPurchaseCosts( DomicileData domicileData, decimal acquisitionPrice, decimal acquisitionPriceIndex, DateTime? acquisitionDate, DateTime saleDate, bool notSubjectToSurcharge, decimal salePrice )
    {
        // The arguments are reordered to match the wrapper's signature, with acquisitionDate
        // placed ahead of the price and the index.
        return TaxWrapper.Instance.GetRelevantPurchaseCosts( domicileData, acquisitionDate, acquisitionPrice, acquisitionPriceIndex, saleDate, notSubjectToSurcharge, salePrice );
    }

    internal static decimal Multiply( decimal value, decimal factor )
    {
        return value * factor;
    }

    internal static decimal GetRealEstatePriceIndex( int saleYear, CantonType canton, int referenceYear, bool isInvestment )
    {
        return TaxWrapper.Instance.GetRealEstatePriceIndex( saleYear, canton, referenceYear, isInvestment );
    }
}
