/*
 * Turns each tax payer of a variant into a holder that pairs the payer with a fresh result. The
 * result carries the payer's Id and a legal form taken from the payer's own value, with the
 * enterprise's legal form as the fallback. A null payer stops the whole build with an exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using static LorroTia.SelneRel.TaxCalculation.Calculations.Common.Utilities;

internal class ProfitCapitalTaxPayerBuilder {
    public IList<TaxPayerHolder> BuildTaxPayerList(ProfitCapitalVariant variant) {
        var result = new Collection<TaxPayerHolder>();

        foreach (var taxPayer in variant.TaxPayers) {
            // A single null entry aborts the whole list, and the exception names the variant
            // parameter rather than the element.
            if (taxPayer == null) { throw new ArgumentNullException(nameof(variant)); }
            var taxPayerHolder = new TaxPayerHolder { TaxPayer = taxPayer, TaxPayerResult = GetProfitCapitalTaxPayerResult(taxPayer, variant) };

            taxPayerHolder.TaxPayerResult.LegalFormType = GetLegalFormType(taxPayer.LegalForm, variant.Enterprise);
            result.Add(taxPayerHolder);
        }

        return result;
    }

    private static LegalFormType GetLegalFormType(LegalFormType? taxPayerLegalForm, Enterprise enterprise) {
        // With no enterprise the fallback is the enum's zero value.
        var enterpriseLegalForm = enterprise?.LegalForm ?? 0;
        return GetValueFromOverriddenOrDefaultValue(taxPayerLegalForm, enterpriseLegalForm);
    }

    private static ProfitCapitalTaxPayerResult GetProfitCapitalTaxPayerResult(ProfitCapitalTaxPayer taxPayer, ProfitCapitalVariant variant) {
        if (taxPayer == null) { throw new ArgumentNullException(nameof(taxPayer)); }
        if (variant == null) { throw new ArgumentNullException(nameof(variant)); }

        // Only the Id is filled in here; BuildTaxPayerList sets LegalFormType on the returned
        // object afterwards.
        var result = new ProfitCapitalTaxPayerResult { TaxPayerId = taxPayer.Id };

        return result;
    }
}
