/*
 * Computes a taxpayer's social deductions in a repartition, first for each domicile and then as
 * cantonal and federal totals for the taxpayer. ApplyDeductions derives family parameters once. It
 * runs ApplyDomicileDeductions for the main tax domicile and then for each other domicile, and
 * afterwards copies figures from a domestic domicile in the main canton into the taxpayer result.
 * Both levels get the insurance premium deduction from CalculateInsuranceDeduction, which reads
 * all premium inputs from the main domicile and varies only in whether a canton is passed. The
 * per-domicile pass must run first, because the taxpayer's cantonal insurance figure is read back
 * from that domicile's repartition result.
 */
using Decimal = System.Decimal;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;

internal partial class RepartitionIncomeCalculator
{
    #region Deductions IncomeTaxPayer

    /// <summary>
    /// Fills the taxpayer's repartition deduction fields from the per-domicile results.
    /// Preconditions: exactly one entry is flagged as main tax domicile, and at least one domestic
    /// entry lies in the main canton; otherwise Single or First throws.
    /// OtherDeductionsTotalCantonal/Federal and QuotaForSocialDeductionsFederal are read but not
    /// set here, so they must already hold their values.
    /// </summary>
    private void ApplyDeductions( IncomeTaxPayer incomeTaxPayer
                                , IncomeTaxPayerResult incomeTaxPayerResult
                                , List<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> listIncomeDomicileResults
                                , int liveYear
                                , Family family
                                , PartnershipType partnershipType )
    {
        IncomeDomicileResult incomeDomicileResultCanton;
        int age, partnershipPeopleCount;

        Collection<ChildParameter> childParams;
        bool isPartnershipDenominatorOneHalf;
        ChildrenResponsibilityType childrenResponsibility;

        // Single throws InvalidOperationException when no entry, or more than one entry, is
        // flagged as main tax domicile.
        KeyValuePair<IncomeDomicile, IncomeDomicileResult> keyValuePairIncomeDomicileCanton =
                                    listIncomeDomicileResults.Single( keyValuePair => keyValuePair.Key.IsMainTaxDomicile );
        IncomeDomicile incomeDomicileCanton = keyValuePairIncomeDomicileCanton.Key;

        KeyValuePair<IncomeDomicile, IncomeDomicileResult> keyValuePairIncomeDomicileResultCanton =
                                    listIncomeDomicileResults.Single( keyValuePair => keyValuePair.Key.IsMainTaxDomicile );
        incomeDomicileResultCanton = keyValuePairIncomeDomicileResultCanton.Value;

        // Only age, childParams and isPartnershipDenominatorOneHalf from these outputs are passed
        // on to the deduction calculations below.
        FamilyCalculator.CalculateChildCountChildrenResponsibilityTypeAndChildParameters( liveYear, incomeTaxPayer.AssignedPersons
                                                  , incomeTaxPayer.ChildrenCount
                                                  , incomeTaxPayer.ChildrenResponsibility
                                                  , family
                                                  , out age
                                                  , out partnershipPeopleCount
                                                  , out childParams
                                                  , out childrenResponsibility
                                                  , out isPartnershipDenominatorOneHalf );

        // The main domicile serves as its own canton reference, so its insurance deduction is
        // computed from its own premium inputs.
        ApplyDomicileDeductions( liveYear, partnershipType, childParams, age, isPartnershipDenominatorOneHalf, incomeDomicileCanton, incomeDomicileCanton, incomeDomicileResultCanton, incomeDomicileResultCanton, family );

        // Every other domicile, foreign ones included, uses the main domicile as canton reference.
        // Foreign ones only get their quota total recomputed inside ApplyDomicileDeductions.
        foreach ( KeyValuePair<IncomeDomicile, IncomeDomicileResult> keyValuePairIncomeDomicile in listIncomeDomicileResults
                                                                        .Where( keyValuePair => !keyValuePair.Key.IsMainTaxDomicile ) )
        {
            IncomeDomicile incomeDomicile = keyValuePairIncomeDomicile.Key;
            IncomeDomicileResult incomeDomicileResult = keyValuePairIncomeDomicile.Value;

            ApplyDomicileDeductions( liveYear, partnershipType, childParams, age, isPartnershipDenominatorOneHalf, incomeDomicile,
                                     incomeDomicileCanton, incomeDomicileResult, incomeDomicileResultCanton, family );
        }

        // First returns the earliest matching entry in list order, so the main domicile is chosen
        // only if no other domestic entry of the same canton precedes it. It throws if none
        // matches.
        KeyValuePair< IncomeDomicile, IncomeDomicileResult > keyValuePairIncomeDomicileTaxPayer = listIncomeDomicileResults.First(
            keyValuePair => keyValuePair.Key.DomicileData.Canton == incomeDomicileCanton.DomicileData.Canton && !keyValuePair.Key.DomicileData.Country.HasValue );

        IncomeDomicile incomeDomicileTaxPayer = keyValuePairIncomeDomicileTaxPayer.Key;
        IncomeDomicileResult incomeDomicileResultTaxPayer = keyValuePairIncomeDomicileTaxPayer.Value;

        incomeTaxPayerResult.RepartitionIncome.DeductionsDualIncomCantonal =
            incomeDomicileResultTaxPayer.DetailResult.DeductionsDualIncomeCanton;
        // Federal detail values are nullable; a missing value counts as zero so the federal sum
        // below stays defined.
        incomeTaxPayerResult.RepartitionIncome.DeductionsDualIncomFederal = incomeDomicileResultTaxPayer.DetailResult.DeductionsDualIncomeFederal ?? Decimal.Zero;
        incomeTaxPayerResult.RepartitionIncome.ChildrenDeductionCantonal =
            incomeDomicileResultTaxPayer.DetailResult.DeductionChildrenCanton;
        incomeTaxPayerResult.RepartitionIncome.ChildrenDeductionFederal = incomeDomicileResultTaxPayer.DetailResult.DeductionChildrenFederal ?? Decimal.Zero;
        // This value was written by ApplyDomicileDeductions above; it was computed with the
        // domicile's canton passed.
        incomeTaxPayerResult.RepartitionIncome.DeductionInsurancePrimesCantonal =
            incomeDomicileResultTaxPayer.DetailResult.RepartitionIncome.DeductionInsurancePrimes;
        // Recomputed rather than copied. No detailFederal argument is passed, so the canton sent
        // to the insurance calculation is null.
        incomeTaxPayerResult.RepartitionIncome.DeductionInsurancePrimesFederal = CalculateInsuranceDeduction(
            incomeDomicileTaxPayer, incomeDomicileResultTaxPayer,
            incomeDomicileCanton, incomeDomicileResultCanton,
            liveYear, partnershipType,
            childParams, age, isPartnershipDenominatorOneHalf, family?.PersonLeading?.DateOfBirth, family?.PersonSecond?.DateOfBirth );
        incomeTaxPayerResult.RepartitionIncome.DeductionIndividualCantonal =
            incomeDomicileResultTaxPayer.DetailResult.DeductionIndividualCanton;
        incomeTaxPayerResult.RepartitionIncome.DeductionIndividualFederal = incomeDomicileResultTaxPayer.DetailResult.DeductionIndividualFederal ?? Decimal.Zero;
        incomeTaxPayerResult.RepartitionIncome.DeductionLowIncomesCanton =
            incomeDomicileResultTaxPayer.DetailResult.DeductionLowIncomesCanton;
        incomeTaxPayerResult.RepartitionIncome.DeductionLowIncomesFederal = incomeDomicileResultTaxPayer.DetailResult.DeductionLowIncomesFederal ?? Decimal.Zero;
        // The cantonal correction comes from the selected taxpayer domicile. The federal one below
        // comes from the main domicile; the two are the same object when the main domicile is
        // domestic and is the first match.
        incomeTaxPayerResult.RepartitionIncome.SocialDeductionsCorrectionsCantonal =
            incomeDomicileTaxPayer.IncomeDetails.Various.SocialDeductionsCorrectionsCantonal;
        incomeTaxPayerResult.RepartitionIncome.SocialDeductionsCorrectionsFederal =
            incomeDomicileCanton.IncomeDetails.Various.SocialDeductionsCorrectionsFederal;
        incomeTaxPayerResult.RepartitionIncome.SocialDeductionsCantonal = incomeTaxPayerResult.RepartitionIncome.DeductionsDualIncomCantonal +
                                                                            incomeTaxPayerResult.RepartitionIncome.ChildrenDeductionCantonal +
                                                                            incomeTaxPayerResult.RepartitionIncome.DeductionInsurancePrimesCantonal +
                                                                            incomeTaxPayerResult.RepartitionIncome.DeductionIndividualCantonal +
                                                                            incomeTaxPayerResult.RepartitionIncome.DeductionLowIncomesCanton +
                                                                            incomeTaxPayerResult.RepartitionIncome.SocialDeductionsCorrectionsCantonal;
        incomeTaxPayerResult.RepartitionIncome.SocialDeductionsFederal = incomeTaxPayerResult.RepartitionIncome.DeductionsDualIncomFederal +
                                                                          incomeTaxPayerResult.RepartitionIncome.ChildrenDeductionFederal +
                                                                          incomeTaxPayerResult.RepartitionIncome.DeductionInsurancePrimesFederal +
                                                                          incomeTaxPayerResult.RepartitionIncome.DeductionIndividualFederal +
                                                                          incomeTaxPayerResult.RepartitionIncome.DeductionLowIncomesFederal +
                                                                          incomeTaxPayerResult.RepartitionIncome.SocialDeductionsCorrectionsFederal;
        // The cantonal total adds social and other deductions without a quota factor. The federal
        // total scales them by the federal quota, e.g. quota 0.6, social -5000, other -1000 gives
        // 0.6 × -6000 = -3600.
        incomeTaxPayerResult.RepartitionIncome.DeductionsAccordingToQuotaTotalCantonal =
            incomeTaxPayerResult.RepartitionIncome.SocialDeductionsCantonal + incomeTaxPayerResult.RepartitionIncome.OtherDeductionsTotalCantonal;
        incomeTaxPayerResult.RepartitionIncome.DeductionsAccordingToQuotaTotalFederal =
            incomeTaxPayerResult.RepartitionIncome.QuotaForSocialDeductionsFederal *
            (incomeTaxPayerResult.RepartitionIncome.SocialDeductionsFederal + incomeTaxPayerResult.RepartitionIncome.OtherDeductionsTotalFederal);
    }

    /// <summary>
    /// Sets one domicile's repartition deduction figures and its quota-weighted total.
    /// incomeDomicileCanton and incomeDomicileResultCanton supply the premium inputs for the
    /// insurance deduction. For the main domicile they are the same objects as incomeDomicile and
    /// incomeDomicileResult.
    /// </summary>
    private void ApplyDomicileDeductions( int liveYear, PartnershipType partnershipType, IEnumerable<ChildParameter> childParams, int age
                                        , bool isPartnershipDenominatorOneHalf, IncomeDomicile incomeDomicile, IncomeDomicile incomeDomicileCanton
                                        , IncomeDomicileResult incomeDomicileResult, IncomeDomicileResult incomeDomicileResultCanton, Family family )
    {
        // Only domestic domiciles (no country set) get their social deduction parts rebuilt.
        // Foreign ones keep whatever SocialDeductionsTotal they already hold.
        if ( !incomeDomicile.DomicileData.Country.HasValue )
        {
            incomeDomicileResult.DetailResult.RepartitionIncome.DeductionsDualIncome =
                incomeDomicileResult.DetailResult.DeductionsDualIncomeCanton;
            incomeDomicileResult.DetailResult.RepartitionIncome.ChildrenDeduction =
                incomeDomicileResult.DetailResult.DeductionChildrenCanton;
            // Passing true sends this domicile's own canton to the insurance calculation. This
            // domicile's EndDate is also used, while premium amounts still come from the main
            // domicile.
            incomeDomicileResult.DetailResult.RepartitionIncome.DeductionInsurancePrimes = CalculateInsuranceDeduction(
                incomeDomicile,
                incomeDomicileResult,
                incomeDomicileCanton,
                incomeDomicileResultCanton,
                liveYear,
                partnershipType,
                childParams,
                age,
                isPartnershipDenominatorOneHalf,
                family?.PersonLeading?.DateOfBirth, family?.PersonSecond?.DateOfBirth, true );
            incomeDomicileResult.DetailResult.RepartitionIncome.DeductionLowIncomes =
                incomeDomicileResult.DetailResult.DeductionLowIncomesCanton;
            incomeDomicileResult.DetailResult.RepartitionIncome.SocialDeductionsCorrections =
                incomeDomicile.IncomeDetails.Various.SocialDeductionsCorrectionsCantonal;
            incomeDomicileResult.DetailResult.RepartitionIncome.DeductionIndividual =
                incomeDomicileResult.DetailResult.DeductionIndividualCanton;
            incomeDomicileResult.DetailResult.RepartitionIncome.SocialDeductionsTotal =
                incomeDomicileResult.DetailResult.RepartitionIncome.DeductionsDualIncome +
                incomeDomicileResult.DetailResult.RepartitionIncome.ChildrenDeduction +
                incomeDomicileResult.DetailResult.RepartitionIncome.DeductionInsurancePrimes +
                incomeDomicileResult.DetailResult.RepartitionIncome.DeductionIndividual +
                incomeDomicileResult.DetailResult.RepartitionIncome.DeductionLowIncomes +
                incomeDomicileResult.DetailResult.RepartitionIncome.SocialDeductionsCorrections;
        }

        // Runs for every domicile. For example, quota 0.25 with social -8000 and other -2000 gives
        // 0.25 × -10000 = -2500.
        incomeDomicileResult.DetailResult.RepartitionIncome.DeductionsAccordingToQuotaTotal =
            incomeDomicileResult.DetailResult.RepartitionIncome.QuotaForSocialDeductions *
            (incomeDomicileResult.DetailResult.RepartitionIncome.SocialDeductionsTotal +
             incomeDomicileResult.DetailResult.RepartitionIncome.OtherDeductionsTotal);
    }

    /// <summary>
    /// Builds an insurance deduction through IncomeTaxCalculator.CreateInsuranceDeduction and
    /// returns its components summed and sign-flipped. Premium amounts, the lump-sum flag and
    /// savings interests come from the main domicile. Only the canton and the end date depend on
    /// incomeDomicile.
    /// </summary>
    private static decimal CalculateInsuranceDeduction( IncomeDomicile incomeDomicile, IncomeDomicileResult incomeDomicileResult,
                                                        IncomeDomicile incomeDomicileCanton, IncomeDomicileResult incomeDomicileResultCanton,
                                                        int liveYear, PartnershipType partnershipType,
                                                        IEnumerable<ChildParameter> childPrams, int age,
                                                        bool isPartnershipDenominatorOneHalf, DateTime? dateOfBirthLeading, DateTime? dateOfBirthSecond, bool detailFederal = false )
    {
        // With detailFederal false the canton is null; with true it is the domicile's canton.
        CantonType? canton = detailFederal ? (CantonType?)incomeDomicile.DomicileData.Canton : (CantonType?)null;

        // Pillar 3b payments of the leading and second person are summed into one amount before
        // the call.
        var value = IncomeTaxCalculator.CreateInsuranceDeduction( liveYear, canton, partnershipType
                                                                , incomeDomicileResultCanton.DetailResult.VariousResult.WithSocialDeduction
                                                                , incomeDomicileCanton.IncomeDetails.Various.InsuranceDeductionsLumpsum
                                                                , incomeDomicileCanton.IncomeDetails.Various.Payment3BLeading +
                                                                  incomeDomicileCanton.IncomeDetails.Various.Payment3BSecond
                                                                , incomeDomicileCanton.IncomeDetails.Various.OtherInsurancePrimes
                                                                , incomeDomicileCanton.IncomeDetails.Various.HealthInsurancePrimes, incomeDomicileCanton.IncomeDetails.Various.HealthInsurancePrimesReduction
                                                                , incomeDomicileResultCanton.DetailResult.SavingInterests, dateOfBirthLeading
                                                                , dateOfBirthSecond, childPrams, incomeDomicile.EndDate, age, isPartnershipDenominatorOneHalf );
        // Missing optional parts count as zero, and the sum is negated. For example, combined
        // 3000, interests 200, 3b null and health 1000 return -4200.
        return ( value.CombinedDeduction + ( value.InterestsOnSavings ?? 0 ) + ( value.Primes3B ?? 0 ) + ( value.PrimesHealthInsurance ?? 0 ) ) * -1;
    }

    #endregion
}
