/*
 * Works out the taxes of one domicile and fills in its result object. CalculateDomicileTaxes fixes
 * the order: income taxes first, then the income split into normal and privileged parts, then
 * asset taxes, totals, credit sums, due taxes, and last the asset split. Income and asset taxes
 * come from the shared TaxWrapper.Instance. Later steps read values that earlier steps stored on
 * the result, so the steps cannot be reordered freely. DomicileResultBuilder turns domicile/result
 * pairs into DomicileCalculationContext objects, which hold a domicile, its result and its taxable
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;

/// <summary>
/// Holds one domicile, its result object and the taxable values used for it; DomicileResultBuilder
/// sets only the first two and leaves CalculationData null.
/// </summary>
internal class DomicileCalculationContext
{
    public TaxableValueHolder CalculationData
    {
        get
        {
            return this.calculationData;
        }
        set
        {
            this.calculationData = value;
        }
    }

    public LorroTia.SelneRel.BusinessObjects.IncomeDomicile Domicile
    {
        get
        {
            return this.domicile;
        }
        set
        {
            this.domicile = value;
        }
    }

    public LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult DomicileResult
    {
        get
        {
            return this.domicileResult;
        }
        set
        {
            this.domicileResult = value;
        }
    }

    private TaxableValueHolder calculationData;

    private LorroTia.SelneRel.BusinessObjects.IncomeDomicile domicile;

    private LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult;
}

internal class DomicileTaxCalculator
{
    /// <summary>
    /// Writes every computed figure into the domicileResult that is passed in and returns that same
    /// object. Its TariffCanton must already be set, because both tax calculations read it.
    /// </summary>
    public LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult CalculateDomicileTaxes(LorroTia.SelneRel.BusinessObjects.IncomeVariant variant, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeVariantResult variantResult, LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults.IntermediateIncomeTaxPayerResult taxPayerResult, LorroTia.SelneRel.BusinessObjects.IncomeDomicile domicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult, TaxableValueHolder taxableValues, bool firstOption, bool secondOption, bool thirdOption, bool fourthOption)
    {
        // This must run first: ApplyNormalTaxationIncome can fall back to the privileged amounts
        // on IncomeTaxesResult, and CalculateAssetTaxes passes on its
        // CantonMunicipalityParishTaxTotal.
        domicileResult.IncomeTaxesResult = this.CalculateIncomeTaxes(variant, taxPayerResult, domicile, domicileResult, taxableValues, firstOption, secondOption, thirdOption, fourthOption);
        this.ApplyNormalTaxationIncome(domicile, domicileResult, taxableValues);
        domicileResult.AssetTaxesResult = this.CalculateAssetTaxes(variant, variantResult, taxPayerResult, domicile, domicileResult, taxableValues);
        // Needs both IncomeTaxesResult and AssetTaxesResult to be non-null, because
        // CalculateTaxesTotal reads TaxTotal from each.
        domicileResult.TaxesTotal = new decimal?(this.CalculateTaxesTotal(domicileResult));
        // Lifted nullable subtraction, so TaxesTotalWithoutFederal is null whenever TaxesTotal is
        // null.
        domicileResult.TaxesTotalWithoutFederal = domicileResult.TaxesTotal - domicileResult.IncomeTaxesResult.FederalTax;

        // Each credit category sums one field over all CreditsPayments entries; an empty
        // collection gives 0 rather than null.
        domicileResult.CreditsFederation = new decimal?(this.SumCreditsFederation(domicile.CreditsPayments));
        domicileResult.CreditsCanton = new decimal?(this.SumCreditsCanton(domicile.CreditsPayments));
        domicileResult.CreditsMunicipality = new decimal?(this.SumCreditsMunicipality(domicile.CreditsPayments));
        domicileResult.CreditsParish = new decimal?(this.SumCreditsParish(domicile.CreditsPayments));
        domicileResult.CreditsNotAssigned = new decimal?(this.SumCreditsNotAssigned(domicile.CreditsPayments));

        // All five sums above are non-null here. Example: canton 100, municipality 50, parish 10,
        // not assigned 5 and federation 20 give 160 here, 165 on the next line, 180 assigned and
        // 185 in total.
        domicileResult.CreditsCantonMunicipalityParish = domicileResult.CreditsCanton + domicileResult.CreditsMunicipality + domicileResult.CreditsParish;
        domicileResult.CreditsCantonMunicipalityParishNotAssigned = domicileResult.CreditsCantonMunicipalityParish + domicileResult.CreditsNotAssigned;
        domicileResult.CreditsTotalAssigned = domicileResult.CreditsFederation + domicileResult.CreditsCantonMunicipalityParish;
        domicileResult.TotalCredits = domicileResult.CreditsTotalAssigned + domicileResult.CreditsNotAssigned;

        // Both due-tax values must be computed after the credit sums and TaxesTotal, because they
        // read them; both are null when the domicile has a Country.
        domicileResult.DueTaxes = this.CalculateDueTaxes(domicileResult, domicile.DomicileData.Country != null);
        domicileResult.DueTaxesFederal = this.CalculateDueTaxesFederal(domicileResult, domicile.DomicileData.Country != null);
        // Lifted subtraction, so DueTaxesWithoutFederal is null if either operand is null.
        domicileResult.DueTaxesWithoutFederal = domicileResult.DueTaxes - domicileResult.DueTaxesFederal;
        this.ApplyNormalTaxationAssets(domicile, domicileResult, taxableValues);
        return domicileResult;
    }

    /// <summary>
    /// Normal-taxed assets are the taxable assets minus the privileged part, floored at zero. A
    /// PrivilegedAssets value entered on the domicile takes priority over the
    /// CantonTaxablePrivileged figure from the asset result. Example: taxable 500000 with
    /// privileged 600000 gives -100000, which is stored as 0.
    /// </summary>
    private void ApplyNormalTaxationAssets(LorroTia.SelneRel.BusinessObjects.IncomeDomicile domicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult, TaxableValueHolder taxableValues)
    {
        // With no asset result there is no fallback privileged figure, so NormalTaxationAssets
        // keeps whatever value it had.
        if (domicileResult.AssetTaxesResult == null)
        {
            return;
        }
        decimal privileged = (domicile.TaxableValues.PrivilegedAssets != null) ? domicile.TaxableValues.PrivilegedAssets.Value : domicileResult.AssetTaxesResult.CantonTaxablePrivileged;
        decimal normal = taxableValues.TaxableValueResult.TaxableAssets - privileged;
        domicileResult.TaxableValueResult.NormalTaxationAssets = (normal < decimal.Zero) ? decimal.Zero : normal;
    }

    /// <summary>
    /// Does the same split for income, once for the canton and once for the federation. Each level
    /// has its own domicile override and its own fallback on IncomeTaxesResult. Example: canton
    /// taxable 80000 with privileged 30000 gives 50000; privileged 90000 would give 0.
    /// </summary>
    private void ApplyNormalTaxationIncome(LorroTia.SelneRel.BusinessObjects.IncomeDomicile domicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult, TaxableValueHolder taxableValues)
    {
        // The fallback reads IncomeTaxesResult, so this method needs CalculateIncomeTaxes to have
        // produced a result unless the domicile supplies the override.
        decimal privilegedCanton = (domicile.TaxableValues.PrivilegedIncomeCanton != null) ? domicile.TaxableValues.PrivilegedIncomeCanton.Value : domicileResult.IncomeTaxesResult.CantonTaxablePrivileged;
        decimal normalCanton = taxableValues.TaxableValueResult.TaxableIncomeCanton - privilegedCanton;
        domicileResult.TaxableValueResult.NormalTaxationIncomeCanton = (normalCanton < decimal.Zero) ? decimal.Zero : normalCanton;
        decimal privilegedFederation = (domicile.TaxableValues.PrivilegedIncomeFederation != null) ? domicile.TaxableValues.PrivilegedIncomeFederation.Value : domicileResult.IncomeTaxesResult.FederalTaxablePrivileged;
        decimal normalFederation = taxableValues.TaxableValueResult.TaxableIncomeFederation - privilegedFederation;
        domicileResult.TaxableValueResult.NormalTaxationIncomeFederal = (normalFederation < decimal.Zero) ? decimal.Zero : normalFederation;
    }

    /// <summary>
    /// Due taxes are TaxesTotal minus federal, canton/municipality/parish and not-assigned credits,
    /// with a missing credit counted as 0. The result is not floored: TaxesTotal 1000 with credits
    /// 185 gives 815, and credits 1200 give -200. It returns null when the domicile has a Country
    /// or no total exists.
    /// </summary>
    private decimal? CalculateDueTaxes(LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult, bool hasCountry)
    {
        if (hasCountry || domicileResult.TaxesTotal == null)
        {
            return null;
        }
        decimal credits = domicileResult.CreditsFederation.GetValueOrDefault() + domicileResult.CreditsCantonMunicipalityParish.GetValueOrDefault() + domicileResult.CreditsNotAssigned.GetValueOrDefault();
        return new decimal?(domicileResult.TaxesTotal.Value - credits);
    }

    /// <summary>
    /// Federal due tax is the federal income tax minus federal credits only, again without a floor.
    /// It is null when the domicile has a Country or there is no income result.
    /// </summary>
    private decimal? CalculateDueTaxesFederal(LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult, bool hasCountry)
    {
        if ((hasCountry || domicileResult.IncomeTaxesResult == null))
        {
            return null;
        }
        decimal federalTax = domicileResult.IncomeTaxesResult.FederalTax;
        decimal? creditsFederation = domicileResult.CreditsFederation;
        return new decimal?(federalTax - creditsFederation.GetValueOrDefault());
    }

    /// <summary>
    /// This and the next four helpers each pick one credit field and add it up with Enumerable.Sum;
    /// payments must not be null, and no entries yield 0.
    /// </summary>
    private decimal SumCreditsNotAssigned(IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments> payments)
    {
        return payments.Sum((LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments payment) => payment.CreditNotAssigned);
    }

    private decimal SumCreditsCanton(IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments> payments)
    {
        return payments.Sum((LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments payment) => payment.CreditCanton);
    }

    private decimal SumCreditsMunicipality(IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments> payments)
    {
        return payments.Sum((LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments payment) => payment.CreditMunicipality);
    }

    private decimal SumCreditsParish(IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments> payments)
    {
        return payments.Sum((LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments payment) => payment.CreditParish);
    }

    private decimal SumCreditsFederation(IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments> payments)
    {
        return payments.Sum((LorroTia.SelneRel.BusinessObjects.IncomeCreditsPayments payment) => payment.CreditFederation);
    }

    /// <summary>
    /// The plain sum of the income and asset TaxTotal values; both results must be non-null.
    /// </summary>
    private decimal CalculateTaxesTotal(LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult)
    {
        decimal incomeTaxTotal = domicileResult.IncomeTaxesResult.TaxTotal;
        decimal assetTaxTotal = domicileResult.AssetTaxesResult.TaxTotal;
        return incomeTaxTotal + assetTaxTotal;
    }

    /// <summary>
    /// Returns null for a domicile whose DomicileData has a Country. Otherwise it delegates to the
    /// wrapper with the federal and canton taxable, rate-determining and privileged income, the
    /// household size and the period length.
    /// </summary>
    private LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeTaxesResult CalculateIncomeTaxes(LorroTia.SelneRel.BusinessObjects.IncomeVariant variant, LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults.IntermediateIncomeTaxPayerResult taxPayerResult, LorroTia.SelneRel.BusinessObjects.IncomeDomicile domicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult, TaxableValueHolder taxableValues, bool firstOption, bool secondOption, bool thirdOption, bool fourthOption)
    {
        if (domicile.DomicileData.Country != null)
        {
            return null;
        }
        // TariffCanton.Value throws InvalidOperationException when TariffCanton is null; the four
        // option flags are passed through unchanged.
        return LorroTia.SelneRel.TaxCalculation.Wrapper.TaxWrapper.Instance.CalculateIncomeTaxesForDomicile(variant, taxPayerResult.TaxPayerResult, domicile, domicileResult.TariffCanton.Value, taxableValues.TaxableValueResult.TaxableIncomeFederation, taxableValues.TaxableValueResult.RatedefIncomeFederation, taxableValues.TaxableValueResult.PrivilegedIncomeTotalFederation, taxableValues.TaxableValueResult.TaxableIncomeCanton, taxableValues.TaxableValueResult.RatedefIncomeCanton, taxableValues.TaxableValueResult.PrivilegedIncomeTotalCanton, taxableValues.OptionalAmount, taxableValues.TaxableValueResult.SecondIncome, taxPayerResult.NumPersons, domicileResult.PeriodLength, firstOption, secondOption, thirdOption, fourthOption, taxableValues.TaxableValueResult.MovablePropertyIncome);
    }

    /// <summary>
    /// Fails early with an ArgumentNullException, which names no parameter, when no canton tariff
    /// is set; no wrapper call is made in that case.
    /// </summary>
    private LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.AssetTaxesResult CalculateAssetTaxes(LorroTia.SelneRel.BusinessObjects.IncomeVariant variant, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeVariantResult variantResult, LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults.IntermediateIncomeTaxPayerResult taxPayerResult, LorroTia.SelneRel.BusinessObjects.IncomeDomicile domicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult domicileResult, TaxableValueHolder taxableValues)
    {
        LorroTia.SelneRel.BusinessObjects.TariffType? tariffType = domicileResult.TariffCanton;
        if (tariffType == null)
        {
            throw new ArgumentNullException();
        }
        // A missing privileged dividend is sent to the wrapper as 0.
        decimal privilegedDividend = taxableValues.TaxableValueResult.PrivilegedDividend.GetValueOrDefault();
        decimal privilegedTotalAssets = taxableValues.TaxableValueResult.PrivilegedTotalAssets;
        // The canton/municipality/parish income tax total is passed in, so this call depends on
        // IncomeTaxesResult being non-null.
        return LorroTia.SelneRel.TaxCalculation.Wrapper.TaxWrapper.Instance.CalculateAssetTaxesForDomicile(variant, variantResult, taxPayerResult.TaxPayerResult, domicile, tariffType.Value, taxPayerResult.TaxPayerResult.DenominationLeading, taxPayerResult.TaxPayerResult.DenominationSecond, taxableValues.TaxableValueResult.TaxableAssets, taxableValues.TaxableValueResult.InvestmentIncome, privilegedDividend, taxableValues.TaxableValueResult.NetIncome, taxableValues.TaxableValueResult.RatedefIncomeCanton, taxableValues.TaxableValueResult.TotalSocialDeductions, taxableValues.TaxableValueResult.TaxableIncomeCanton, taxPayerResult.NumPersons, domicileResult.PeriodLength, taxableValues.TaxableValueResult.RatedefAssets, domicileResult.IncomeTaxesResult.CantonMunicipalityParishTaxTotal, privilegedTotalAssets, taxableValues.TaxableValueResult.NetIncomeDeducted);
    }
}

/// <summary>
/// Prepares one context per domicile for a single taxpayer result; both properties can only be set
/// in the constructor.
/// </summary>
internal class DomicileResultBuilder
{
    public DomicileResultBuilder(LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults.IntermediateIncomeTaxPayerResult taxPayerResult, IEnumerable<KeyValuePair<LorroTia.SelneRel.BusinessObjects.IncomeDomicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult>> domicileResults)
    {
        this.TaxPayerResult = taxPayerResult;
        // ToList enumerates the given pairs once, here, so entries added to the source later are
        // not picked up. The resulting list stays open to changes through ICollection.
        this.DomicileResults = domicileResults.Select((KeyValuePair<LorroTia.SelneRel.BusinessObjects.IncomeDomicile, LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeDomicileResult> pair) => new DomicileCalculationContext
        {
            Domicile = pair.Key,
            DomicileResult = pair.Value
        }).ToList();
    }

    public ICollection<DomicileCalculationContext> DomicileResults
    {
        get
        {
            return this.domicileResults;
        }
        private set
        {
            this.domicileResults = value;
        }
    }

    public LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults.IntermediateIncomeTaxPayerResult TaxPayerResult
    {
        get
        {
            return this.taxPayerResult;
        }
        private set
        {
            this.taxPayerResult = value;
        }
    }

    private ICollection<DomicileCalculationContext> domicileResults;

    private LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults.IntermediateIncomeTaxPayerResult taxPayerResult;
}
