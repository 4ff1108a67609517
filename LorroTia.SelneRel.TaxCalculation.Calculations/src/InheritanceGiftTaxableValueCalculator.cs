/*
 * Builds and fills the per-domicile taxable value result for an inheritance or gift case.
 * CreateTaxableValueResult seeds the result with its id and inherited amount.
 * FillTaxableValueResult then sets allowance, net amount and taxable value in that order. The
 * allowance comes from TaxWrapper's exemption lookup and, unless entered manually, is shared among
 * domiciles of the same canton by inherited amount. This relies on other results in the shared
 * collection already holding their inherited amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Calculation of InheritanceGift TaxableValue
/// </summary>
internal class InheritanceGiftTaxableValueCalculator
{
    /// <summary>
    /// Calculation TaxableValue Result
    /// </summary>
    /// <param name="taxableValue">TaxableValue</param>
    /// <returns>TaxableValue Result</returns>
    public InheritanceGiftTaxableValueResult CreateTaxableValueResult(InheritanceGiftTaxableValue taxableValue)
    {
        if (taxableValue == null)
            throw new ArgumentNullException("taxableValue");

        // IsAllowance starts as true, so ComputeTaxableValue subtracts the allowance if it is
        // called before FillTaxableValueResult.
        InheritanceGiftTaxableValueResult taxableValueResult = new InheritanceGiftTaxableValueResult
        {
            TaxableValueId = taxableValue.Id,
            IsAllowance = true,
            InheritedAmount = GetInheritedAmount(taxableValue)
        };

        return taxableValueResult;
    }

    /// <summary>
    /// Calculate TaxableValue Result of Domiciles
    /// </summary>
    /// <param name="taxableValueResult">taxableValue Result</param>
    /// <param name="variant">InheritanceGiftVariant</param>
    /// <param name="taxPayer">InheritanceGiftTaxPayer</param>
    /// <param name="domicile">InheritanceGiftDomicile</param>
    /// <param name="domicileResult">InheritanceGiftDomicileResult</param>
    /// <param name="domicileResults">InheritanceGiftDomicileResult List</param>
    public void FillTaxableValueResult(InheritanceGiftTaxableValueResult taxableValueResult, InheritanceGiftVariant variant, InheritanceGiftTaxPayer taxPayer, InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domicileResult, ICollection<InheritanceGiftDomicileResult> domicileResults)
    {
        // This must run first, because ComputeTaxableValue reads the IsAllowance and Allowance
        // values that it sets.
        SetAllowanceWhenCalculateTaxableValueResult(variant, domicile, domicileResult, taxPayer, domicileResults, taxableValueResult);

        taxableValueResult.NetAmountAfterTaxes = GetNetAmountAfterTaxes(domicile.TaxableValue);
        taxableValueResult.TaxableValue = ComputeTaxableValue(domicile, domicileResult, taxableValueResult, domicileResults);
    }

    /// <summary>
    /// Calculate Taxable Value (CI_METSK)
    /// </summary>
    /// <param name="domicile">Domicile</param>
    /// <param name="domicileResult">Domicile Result</param>
    /// <param name="taxableValueResult">taxableValue Result</param>
    /// <param name="domicileResults">Domicile Result List</param>
    /// <returns>Taxable Value</returns>
    public decimal ComputeTaxableValue(InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domicileResult, InheritanceGiftTaxableValueResult taxableValueResult, ICollection<InheritanceGiftDomicileResult> domicileResults)
    {
        // A taxable value entered on the input takes priority over any computed one, even when it
        // is zero.
        decimal? deduction = domicile.TaxableValue.TaxableValue;
        if (deduction.HasValue)
            return deduction.Value;

        if (!taxableValueResult.IsAllowance)
        {
            // In threshold mode, every result in the canton, including this one if it is in the
            // collection, is added up. Either the whole amount is taxed or none of it. For
            // example, a threshold of 50,000 and amounts of 30,000 and 40,000 give a total of
            // 70,000, so each result returns its own amount.
            decimal totalAmount = domicileResults.
                Where(x => x.Canton == domicileResult.Canton).
                Sum(x => x.TaxableValueResult.InheritedAmount);

            if (totalAmount > taxableValueResult.Allowance)
                return taxableValueResult.InheritedAmount;
            else
                return decimal.Zero;
        }
        else
        {
            // Here the allowance is deducted, and the result cannot go below zero. For example,
            // 100,000 minus 40,000 gives 60,000, while 30,000 minus 40,000 gives 0.
            return Math.Max(decimal.Zero, taxableValueResult.InheritedAmount - taxableValueResult.Allowance);
        }
    }

    /// <summary>
    /// Get Net Amount After Taxes
    /// </summary>
    /// <param name="taxableValue">taxableValue</param>
    /// <returns>Net Amount After Taxes</returns>
    private decimal GetNetAmountAfterTaxes(InheritanceGiftTaxableValue taxableValue)
    {
        // A missing net amount becomes zero.
        decimal result = decimal.Zero;

        if (taxableValue.NetAmountAfterTaxes != null)
            result = taxableValue.NetAmountAfterTaxes.Value;

        return result;
    }

    /// <summary>
    /// Set "Allowance"/"Abzug" when calculate TaxableValue Result
    /// </summary>
    /// <param name="variant">InheritanceGiftVariant</param>
    /// <param name="domicile">InheritanceGiftDomicile</param>
    /// <param name="domicileResult">InheritanceGiftDomicileResult</param>
    /// <param name="taxPayer">InheritanceGiftTaxPayer</param>
    /// <param name="domicileResults">InheritanceGiftDomicileResult List</param>
    /// <param name="taxableValueResult">taxableValue Result</param>
    private void SetAllowanceWhenCalculateTaxableValueResult(InheritanceGiftVariant variant, InheritanceGiftDomicile domicile, InheritanceGiftDomicileResult domicileResult, InheritanceGiftTaxPayer taxPayer, IEnumerable<InheritanceGiftDomicileResult> domicileResults, InheritanceGiftTaxableValueResult taxableValueResult)
    {
        int year = variant.Year;
        // The domicile's canton, when set, overrides the variant's canton for the exemption
        // lookup.
        CantonType canton = domicile.Canton.HasValue ? domicile.Canton.Value : variant.Canton;
        BeneficiaryType relationshipType = taxPayer.RelationshipType;
        bool isHeritage = variant.IsGift;
        decimal allowance = TaxWrapper.Instance.ExcemptionGiftHeritage(year, canton, relationshipType, isHeritage);

        // The sign chooses the mode: a non-negative exemption is deducted, while a negative one
        // acts as a threshold on the canton total.
        taxableValueResult.IsAllowance = allowance >= decimal.Zero;

        if (taxableValueResult.IsAllowance)
        {
            if (domicile.TaxableValue.Allowance == null)
            {
                // Other domiciles are matched by the canton of domicileResult, and the current
                // domicile is left out by its id.
                var canton_Other = domicileResults.
                    Where(x => x.DomicileId != domicile.Id && x.Canton == domicileResult.Canton).
                    ToList();

                decimal totalTaxableValueInOtherTaxableValue = canton_Other.Sum(x => x.TaxableValueResult.InheritedAmount);
                if (totalTaxableValueInOtherTaxableValue > decimal.Zero)
                {
                    decimal totalTaxableValueInCurrentTaxableValue = totalTaxableValueInOtherTaxableValue + taxableValueResult.InheritedAmount;
                    // This gives a pro-rata share. For example, an allowance of 60,000 with 40,000
                    // here and 80,000 elsewhere gives 60,000 × 40,000 / 120,000 = 20,000. If the
                    // other domiciles add up to zero, the full allowance is kept.
                    allowance = allowance * taxableValueResult.InheritedAmount / totalTaxableValueInCurrentTaxableValue;
                }
            }
        }
        // A manual allowance replaces the computed one in either mode. Math.Abs turns a negative
        // threshold into the positive figure that ComputeTaxableValue compares against.
        taxableValueResult.Allowance = (domicile.TaxableValue.Allowance == null) ? Math.Abs(allowance) : domicile.TaxableValue.Allowance.Value;
    }

    /// <summary>
    /// Get Inherited Amount  (CI_NETSU)
    /// </summary>
    /// <param name="taxableValue">taxableValue</param>
    /// <returns>Inherited Amount</returns>
    private decimal GetInheritedAmount(InheritanceGiftTaxableValue taxableValue)
    {
        // A missing amount counts as zero, so the canton sums stay defined.
        if (taxableValue.InheritedAmount == null)
            return decimal.Zero;

        return taxableValue.InheritedAmount.Value;
    }
}
