/*
 * Starts a variant's result with its id and a partnership derived from the family and the
 * variant's partnership setting; TaxPayerResultBuilder later reads that partnership.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;

internal class VariantResultFactory
{
    public RealestateSaleVariantResult CreateVariantResult( RealestateSaleVariant variant )
    {
        if ( variant == null )
        {
            throw new ArgumentNullException( nameof( variant ) );
        }

        var result = new RealestateSaleVariantResult()
        {
            Id = variant.Id,
            Partnership = RGCalculator.GetPartnership( variant.Family, variant.RealEstatePartnership )
        };

        return result;
    }
}
