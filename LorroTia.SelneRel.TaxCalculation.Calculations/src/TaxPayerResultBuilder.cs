/*
 * Builds one result entry per active taxpayer of a sale variant. Whether the second taxpayer
 * counts is decided from the partnership already stored on the variant result, so that result must
 * be created first. Each entry pairs the taxpayer with a new result that carries its id and a
 * denomination resolved through FamilyCalculator from the assigned persons and the variant's
 * family.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;

internal class TaxPayerResultBuilder
{
    public IList<TaxPayerEntry> BuildTaxPayerResults( RealestateSaleVariant saleVariant, RealestateSaleVariantResult saleVariantResult )
    {
        var saleVariantTaxPayerResultColl = new Collection<TaxPayerEntry>();

        // The leading taxpayer is entered first in both branches; the second taxpayer is added
        // only when the partnership makes it active, which gives one or two entries.
        if ( RGCalculator.IsSecondTaxPayerActive( saleVariantResult.Partnership ) == false )
        {
            saleVariantTaxPayerResultColl.Add(new TaxPayerEntry()
            {
                TaxPayer = saleVariant.TaxPayerLeading,
                TaxPayerOutcome = createTaxPayerResult( saleVariant.TaxPayerLeading, saleVariant )
            });
        }
        else
        {
            saleVariantTaxPayerResultColl.Add(new TaxPayerEntry()
            {
                TaxPayer = saleVariant.TaxPayerLeading,
                TaxPayerOutcome = createTaxPayerResult( saleVariant.TaxPayerLeading, saleVariant ) 
            });

            saleVariantTaxPayerResultColl.Add(new TaxPayerEntry()
            {
                TaxPayer = saleVariant.TaxPayerSecond,
                TaxPayerOutcome = createTaxPayerResult( saleVariant.TaxPayerSecond, saleVariant )
            });
        }

        return saleVariantTaxPayerResultColl;
    }

    private RealestateSaleTaxPayerResult createTaxPayerResult( RealestateSaleTaxPayer taxPayer, RealestateSaleVariant variant )
    {
        // A null second taxpayer under an active partnership stops the build here with an
        // ArgumentNullException instead of returning a shorter list.
        if ( taxPayer == null )
        {
            throw new ArgumentNullException( nameof( taxPayer ) );
        }

        if ( variant == null )
        {
            throw new ArgumentNullException( nameof( variant ) );
        }

        var result = new RealestateSaleTaxPayerResult()
        {
            TaxPayerId = taxPayer.Id,
            DenominationLeading = FamilyCalculator.GetDenominationFromAssignedPerson( taxPayer.AssignedPersons, taxPayer.DenominationLeading, taxPayer.DenominationLeading, variant.Family, true)
        };

        return result;
    }
}
