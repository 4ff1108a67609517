/*
 * Creates a variant result that carries only the variant's Id, and throws ArgumentNullException
 * when the variant is null.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;

internal class VariantResultMapper
{
    public ProfitCapitalVariantResult CreateVariantResult(ProfitCapitalVariant profitCapitalVariant)
    {
        if (profitCapitalVariant == null)
            throw new ArgumentNullException("variant");

        var result = new ProfitCapitalVariantResult
        {
            Id = profitCapitalVariant.Id,
        };

        return result;
    }
}
