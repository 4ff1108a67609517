/*
 * Turns one investment into an indexed result. It picks a price index from the sale year, the
 * domicile canton and the investment year, then multiplies the investment amount by that index.
 * The index is stored first because the indexed amount reads it back from the result.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using System;

internal class InvestmentResultBuilder
{
    public RealestateInvestmentResult CreateInvestmentResult( RealestateSaleDomicile saleDomicile, RealestateInvestment realestateInvestment )
    {
        var result = new RealestateInvestmentResult()
        {
            InvestmentId = realestateInvestment.Id,
            InvestmentIndex = calculateInvestmentIndex( saleDomicile, realestateInvestment )
        };

        result.AmountIndexed = calculateInvestmentAmountIndexed( realestateInvestment.Amount, result.InvestmentIndex );

        return result;
    }

    private decimal calculateInvestmentIndex( RealestateSaleDomicile saleDomicile, RealestateInvestment realestateInvestment )
    {
        // With no investment date, or a sale dated before the investment, the factor 1 keeps the
        // amount as entered; for example, 20000 stays 20000.
        if ( realestateInvestment.Date is null ||
             saleDomicile.SaleDate < realestateInvestment.Date.Value )
        {
            return Decimal.One;
        }

        int saleDateYear = saleDomicile.SaleDate.Year;
        var canton = saleDomicile.DomicileData.Canton;
        int investmentDateYear = realestateInvestment.Date.Value.Year;

        return TaxWrapperHelpers.GetRealEstatePriceIndex( saleDateYear, canton, investmentDateYear, true );
    }

    private decimal calculateInvestmentAmountIndexed( decimal amount, decimal index )
    {
        return TaxWrapperHelpers.Multiply( amount, index );
    }
}
