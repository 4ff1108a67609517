using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;

/// <summary>
/// Calculation of InherianceGift TaxPayers
/// </summary>
internal class TaxPayerResultMapper
{

    /// <summary>
    /// Calculate result for taxPayer
    /// </summary>
    /// <param name="taxPayer">InherianceGift TaxPayer</param>
    /// <returns>InherianceGift TaxPayer result</returns>
    public InheritanceGiftTaxPayerResult CreateTaxPayerResult(InheritanceGiftTaxPayer taxPayer)
    {
        // Null input is rejected before a result is built.
        if (taxPayer == null)
            throw new ArgumentNullException("payer");

        // Only the Id is copied; the remaining result fields are filled by later steps.
        InheritanceGiftTaxPayerResult taxPayerResult = new InheritanceGiftTaxPayerResult()
        {
            TaxPayerId = taxPayer.Id,
        };

        return taxPayerResult;
    }
}
