/*
 * Computes inheritance and gift tax results for one taxpayer, with one result per domicile.
 * CalculateInheritanceGift builds a result for each domicile and fills in its taxable values. It
 * then sets each domicile's rate-defining amount from sums taken over all the domicile results.
 * CalculateTotalTax runs afterwards on a taxpayer result whose DomicileResults hold one entry per
 * domicile id. For each domicile it gets the inheritance or gift taxes from TaxWrapper, adds any
 * real estate transfer tax and stores the sum as TotalTax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

internal class InheritanceGiftCalculator
{
    /// <summary>
    /// Tolerance for the donor-pays search; the loop ends once the net amount is within 0.01 of the
    /// target or the step has shrunk to 0.01 or less.
    /// </summary>
    private static readonly decimal TaxCalcPrecision = 0.01M;
    private static readonly ILogger _logger = LogManager.GetLogger(typeof(InheritanceGiftCalculator));

    public IEnumerable<InheritanceGiftDomicileResult> CalculateInheritanceGift(InheritanceGiftVariant variant, InheritanceGiftVariantResult variantResult, InheritanceGiftTaxPayer taxPayer)
    {
        if (taxPayer == null)
        {
            throw new ArgumentNullException(nameof(taxPayer));
        }

        if (variantResult == null)
        {
            throw new ArgumentNullException(nameof(variantResult));
        }

        // Keyed by the domicile object; a domicile equal to an earlier key makes Add throw.
        var domiciles = new Dictionary<InheritanceGiftDomicile, InheritanceGiftDomicileResult>();
        var taxable = new InheritanceGiftTaxableValueCalculator();
        foreach (var domicile in taxPayer.Domiciles)
        {
            var domResult = new InheritanceGiftDomicileResult
            {
                DomicileId = domicile.Id,
                Canton = domicile.Canton ??  variant.Canton,
                Municipality = domicile.Municipality
            };

            if (string.IsNullOrEmpty(domicile.Municipality))
            {
                domResult.Municipality = variant.Municipality;
            }

            domResult.TaxableValueResult = taxable.CreateTaxableValueResult(domicile.TaxableValue);

            domiciles.Add(domicile, domResult);
        }

        // Filling runs as a separate pass so every domicile result exists before any is filled,
        // since each fill is handed the whole set of results.
        foreach (var domicile in domiciles)
        {
            taxable.FillTaxableValueResult(domicile.Value.TaxableValueResult, variant, taxPayer, domicile.Key, domicile.Value, domiciles.Values);
        }

        foreach (var domicile in domiciles)
        {
            // Same-canton results include the current domicile itself.
            var switzerlandData = domiciles.Values.Where(d => d.Canton == domicile.Value.Canton);
            var otherCantonsData = domiciles.Values.Where(d => d.Canton != domicile.Value.Canton);

            var switzerlandTaxValue = switzerlandData.Sum(d => d.TaxableValueResult.TaxableValue);
            var otherCantonInheritedValue = otherCantonsData.Sum(d => d.TaxableValueResult.InheritedAmount);

            // Example: A and B in canton X with taxable values 100 and 50, C in canton Y with
            // inherited amount 80; for A this gives 150 + 80 = 230.
            var switzerlandInheritedValue = switzerlandTaxValue + otherCantonInheritedValue;
            SetRatedefiningAmount(domicile.Key, domicile.Value, switzerlandInheritedValue);
        }

        return domiciles.Values;
    }

    public void CalculateTotalTax(InheritanceGiftVariant variant, InheritanceGiftVariantResult variantResult, InheritanceGiftTaxPayer taxPayer, InheritanceGiftTaxPayerResult taxPayerResult)
    {
        foreach (var domicile in taxPayer.Domiciles)
        {
            // Single throws if no result, or more than one, carries this domicile's id.
            var domicileResult = taxPayerResult.DomicileResults.Single(f => f.DomicileId == domicile.Id);

            domicileResult.InheritanceGiftTaxes = CalculateTaxPayerDomicile(variant, variantResult, taxPayer, taxPayerResult, domicile, domicileResult);

            // Transfer taxes are computed after the inheritance taxes because in the donor-pays
            // case that step overwrites the computed inherited amount, which is used here when no
            // inherited amount was given as input.
            domicileResult.RealestateTransferTaxes = CalculateRealestateTransferTaxes(variant, domicile, domicileResult);

            var transferTaxes = 0M;
            if (domicileResult.RealestateTransferTaxes != null)
            {
                transferTaxes = domicileResult.RealestateTransferTaxes.TotalTax;
            }

            domicileResult.TotalTax = domicileResult.InheritanceGiftTaxes.TotalTaxes + transferTaxes;
        }
    }

    /// <summary>
    /// An explicitly given rate-defining value always wins over the computed amount.
    /// </summary>
    private static void SetRatedefiningAmount(InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domResult, decimal switzerlandInheritedValue)
    {
        if (domicile.TaxableValue.RatedefiningValue.HasValue)
        {
            domResult.TaxableValueResult.RatedefiningValue = domicile.TaxableValue.RatedefiningValue.Value;
        }
        else
        {
            domResult.TaxableValueResult.RatedefiningValue = switzerlandInheritedValue;
        }
    }

    private InheritanceGiftTaxesResult CalculateTaxPayerDomicile(InheritanceGiftVariant variant, InheritanceGiftVariantResult variantResult, InheritanceGiftTaxPayer taxPayer, InheritanceGiftTaxPayerResult taxPayerResult, InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domicileResult)
    {
        // Donor-pays needs an iterative search for the inherited amount; otherwise one tax lookup
        // suffices.
        if (domicile.TaxableValue.DonatorPaysTaxes)
        {
            return CalculateWithDonatorsPaysTaxes(variant, variantResult, taxPayer, taxPayerResult, domicile, domicileResult);
        }

        return CalculateWithoutDonatorsPaysTaxes(variant, variantResult, taxPayer, domicile, domicileResult);
    }

    /// <summary>
    /// Here the net amount is an output, so an input value for it is rejected with
    /// InvalidDataException.
    /// </summary>
    private static InheritanceGiftTaxesResult CalculateWithoutDonatorsPaysTaxes(InheritanceGiftVariant variant, InheritanceGiftVariantResult variantResult, InheritanceGiftTaxPayer taxPayer, InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domicileResult)
    {
        if (domicile.TaxableValue.NetAmountAfterTaxes.HasValue)
        {
            _logger.Error("Net amount after taxes must not be set in case the taxes are paid by the donator");
            throw new InvalidDataException("Net amount after taxes must not be set in case the taxes are paid by the donator");
        }

        var inheritanceGiftTaxes = TaxWrapper.Instance.GetInheritanceTaxes(variant.Year, domicileResult.Canton, domicileResult.Municipality, taxPayer.RelationshipType, domicileResult.TaxableValueResult.InheritedAmount, domicileResult.TaxableValueResult.TaxableValue, domicileResult.TaxableValueResult.RatedefiningValue, variant.IsGift, variantResult.TotalSuccession);
        // Example: inherited 100000 and total taxes 12000 give a net amount of 88000.
        domicileResult.TaxableValueResult.NetAmountAfterTaxes = domicileResult.TaxableValueResult.InheritedAmount - inheritanceGiftTaxes.TotalTaxes;
        return inheritanceGiftTaxes;
    }

    private RealestateSaleTransferTaxesResult CalculateRealestateTransferTaxes(InheritanceGiftVariant variant, InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domicileResult)
    {
        // The input inherited amount is preferred over the computed one when present.
        var value = domicile.TaxableValue.InheritedAmount.HasValue ? domicile.TaxableValue.InheritedAmount.Value : domicileResult.TaxableValueResult.InheritedAmount;
        if (!domicile.IsRealEstate || domicile.RealestateTransferTaxType == RealestateSaleTransferTaxTariffType.NoTax)
        {
            // An empty result is returned rather than null, so its TotalTax is whatever the
            // default-constructed result holds.
            return new RealestateSaleTransferTaxesResult();
        }

        // ReducedTax is passed to the wrapper as the capital-gains flag; any other taxed type
        // passes false.
        var isCapitalGainsTax = (domicile.RealestateTransferTaxType == RealestateSaleTransferTaxTariffType.ReducedTax);
        return TaxWrapper.Instance.GetTaxesRealestateTransfer(domicileResult.Canton, variant.Year, domicileResult.Municipality, value, isCapitalGainsTax, domicile.IsSelfHabitated);
    }

    private InheritanceGiftTaxesResult CalculateWithDonatorsPaysTaxes(InheritanceGiftVariant variant, InheritanceGiftVariantResult variantResult, InheritanceGiftTaxPayer taxPayer, InheritanceGiftTaxPayerResult taxPayerResult, InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domicileResult)
    {
        // The search mutates the single domicile result and the variant's total succession, so it
        // is limited to one taxpayer with one domicile.
        if (variant.TaxPayers.Count > 1 || taxPayer.Domiciles.Count > 1)
        {
            _logger.Error("'Donator pays taxes' only supported for one taxpayer and one domicile");
            throw new InvalidDataException("'Donator pays taxes' only supported for one taxpayer and one domicile");
        }

        // The inherited amount is what the search solves for, so it must not be given as input.
        if (domicile.TaxableValue.InheritedAmount != null)
        {
            _logger.Error("Inherited amount must not be set in case the taxes are paid by the donator");
            throw new InvalidDataException("Inherited amount must not be set in case the taxes are paid by the donator");
        }

        var taxablVal = new InheritanceGiftTaxableValueCalculator();
        var variantResultMapper = new InheritanceGiftVariantResultMapper();
        // A missing target net amount is treated as 0.
        var targetNetAmount = domicile.TaxableValue.NetAmountAfterTaxes ?? 0M;

        // The first guess assumes no tax at all, so the inherited amount equals the target net.
        var nextEstimatedInheritedAmount = targetNetAmount;
        var inheritanceGiftTaxes = DoModificationAttempt(variant, variantResult, taxPayer, taxPayerResult, domicile, domicileResult, taxablVal, variantResultMapper, nextEstimatedInheritedAmount);
        var calculatedNetAmount = nextEstimatedInheritedAmount - inheritanceGiftTaxes.TotalTaxes;
        // Initial step is twice the target, but at least 1, so a zero target still searches.
        var deviation = Math.Max(1M, targetNetAmount * 2);

        // The step halves on every pass, so the loop always ends. From a step of 2000 it falls to
        // 0.01 or less after 18 halvings, and the taxes of the last attempt are then returned even
        // if not within tolerance.
        while (Math.Abs(calculatedNetAmount - targetNetAmount) > TaxCalcPrecision && Math.Abs(deviation) > TaxCalcPrecision)
        {
            // A net amount above target means the inherited amount is too high, so the guess moves
            // down.
            if (calculatedNetAmount > targetNetAmount)
            {
                nextEstimatedInheritedAmount -= deviation;
            }
            else
            {
                // Example: target 1000 with taxes of 100 at the first guess gives net 900, so the
                // guess becomes 3000 and the step drops to 1000.
                nextEstimatedInheritedAmount += deviation;
            }

            inheritanceGiftTaxes = DoModificationAttempt(variant, variantResult, taxPayer, taxPayerResult, domicile, domicileResult, taxablVal, variantResultMapper, nextEstimatedInheritedAmount);
            calculatedNetAmount = nextEstimatedInheritedAmount - inheritanceGiftTaxes.TotalTaxes;

            deviation /= 2;
        }

        return inheritanceGiftTaxes;
    }

    /// <summary>
    /// Writes the guess into the domicile and variant results in place, so after the search they
    /// hold the last attempt's values. The order matters: the taxable value feeds the rate-defining
    /// amount, and the total succession must be updated before it is passed to the tax lookup.
    /// </summary>
    private static InheritanceGiftTaxesResult DoModificationAttempt(InheritanceGiftVariant variant, InheritanceGiftVariantResult variantResult, InheritanceGiftTaxPayer taxPayer, InheritanceGiftTaxPayerResult taxPayerResult, InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domicileResult, InheritanceGiftTaxableValueCalculator taxablVal, InheritanceGiftVariantResultMapper variantResultMapper, decimal nextEstimationInheritedAmount)
    {
        domicileResult.TaxableValueResult.InheritedAmount = nextEstimationInheritedAmount;
        domicileResult.TaxableValueResult.TaxableValue = taxablVal.ComputeTaxableValue(domicile, domicileResult, domicileResult.TaxableValueResult, taxPayerResult.DomicileResults);
        // Without an explicit rate-defining value, the taxable value of this single domicile is
        // used as the rate-defining amount.
        SetRatedefiningAmount(domicile, domicileResult, domicileResult.TaxableValueResult.TaxableValue);
        variantResultMapper.SetTotalSuccession(variant, variantResult, domicileResult.TaxableValueResult.InheritedAmount);

        return TaxWrapper.Instance.GetInheritanceTaxes(variant.Year, domicileResult.Canton, domicileResult.Municipality, taxPayer.RelationshipType, domicileResult.TaxableValueResult.InheritedAmount, domicileResult.TaxableValueResult.TaxableValue, domicileResult.TaxableValueResult.RatedefiningValue, variant.IsGift, variantResult.TotalSuccession);
    }
}
