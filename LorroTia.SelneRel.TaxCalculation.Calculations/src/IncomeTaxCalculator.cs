using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Class which contains useful methods for IncomeAsset calculation.
/// </summary>
internal static class IncomeTaxCalculator
{
    /// <summary>
    /// Calculates the second pillar coverage for the purchase income.
    /// </summary>
    /// <param name="taxPayer">The tax payer.</param>
    /// <param name="detailPurchaseResult">The detail purchase result.</param>
    /// <param name="detailPurchase">The detail purchase.</param>
    /// <param name="detailVarious">The detail various.</param>
    /// <returns>The second pillar coverage of the tax payers.</returns>
    /// <exception cref="ArgumentNullException">
    /// detailPurchase
    /// or
    /// detailVarious
    /// </exception>
    public static WithSecondPillarType CalculateSecondPillarType(LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer taxPayer, DetailPurchaseResult detailPurchaseResult, LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase detailPurchase, LorroTia.SelneRel.BusinessObjects.IncomeDetailVarious detailVarious)
    {
        // Only these two are checked; taxPayer and detailPurchaseResult are dereferenced below
        // without a guard, so a null there fails with a NullReferenceException instead.
        // detailPurchase is checked but not otherwise read.
        if (detailPurchase == null)
        {
            throw new ArgumentNullException(nameof(detailPurchase));
        }

        if (detailVarious == null)
        {
            throw new ArgumentNullException(nameof(detailVarious));
        }

        // Each spouse is judged separately: leading passes true and second passes false to the
        // same helpers, so swapping a flag swaps the spouses.
        var hasLobLeading = HasActivity(taxPayer, true);
        var hasLobSecond = HasActivity(taxPayer, false);
        var hasPayment3ALeading = HasPayment3A(taxPayer, true);
        var hasPayment3ASecond = HasPayment3A(taxPayer, false);

        // A spouse counts as covered if any one source shows it: a lob in the purchase result, a
        // business activity with lob, a 3a payment, or a positive lob payment.
        var isSecondPillarLeading = IsSecondPillarQualified(detailPurchaseResult.HasLobLeading, hasLobLeading, hasPayment3ALeading, detailVarious.PaymentLobLeading);
        var isSecondPillarSecond = IsSecondPillarQualified(detailPurchaseResult.HasLobSecond, hasLobSecond, hasPayment3ASecond, detailVarious.PaymentLobSecond);

        // Two covered spouses give BothLoB, one gives OneLoB, none gives WithoutLoB.
        return CoverageTypeForTaxPayer(isSecondPillarLeading, isSecondPillarSecond);
    }

    /// <summary>
    /// Calculates the sum of the business profits belonging to the designated person (leading or second).
    /// </summary>
    /// <param name="targetPerson">The target person.</param>
    /// <param name="detailBusiness">The detail business.</param>
    /// <returns>The sum.</returns>
    public static decimal SumBusinessProfit(TargetPersonType targetPerson, IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeDetailBusiness> detailBusiness)
    {
        // A business row is counted for exactly one person by its IsLeading flag; rows of the
        // other person add zero, and an empty sequence sums to zero.
        return detailBusiness.Sum((detailBusinessResult) =>
        {
            if ((detailBusinessResult.IsLeading && targetPerson == TargetPersonType.Leading) || (!detailBusinessResult.IsLeading && targetPerson == TargetPersonType.Second))
            {
                return detailBusinessResult.Profit;
            }

            return decimal.Zero;
        });
    }

    /// <summary>
    /// Sums the given amounts, i.e. max(0, sum of the amounts).
    /// </summary>
    /// <param name="debtInterest">The debt interest.</param>
    /// <param name="realEstateInterest">The real estate interest.</param>
    /// <param name="otherRealEstateIncome">The other real estate income.</param>
    /// <param name="additionalAmount">The additional amount.</param>
    /// <returns>The non negative sum.</returns>
    public static decimal SumNonNegativeTotal(decimal debtInterest, decimal realEstateInterest, decimal otherRealEstateIncome, decimal additionalAmount)
    {
        // Negative parts offset positive ones before the floor is applied, so 100 + (-300) + 50 +
        // 0 gives 0, not 150.
        return Math.Max(debtInterest + realEstateInterest + otherRealEstateIncome + additionalAmount, decimal.Zero);
    }

    /// <summary>
    /// Sums the debt interest.
    /// </summary>
    /// <param name="detailDebtResult">The detail debt result.</param>
    /// <param name="detailRealEstateResult">The detail real estate result.</param>
    /// <param name="useFederalInterest">True if must be calculated for federal level, otherwise for cantonal level</param>
    /// <returns>The sum of the interests.</returns>
    public static decimal SumDebtAndRealEstateInterest(IEnumerable<DetailDebtResult> detailDebtResult, IEnumerable<DetailRealEstateResult> detailRealEstateResult, bool useFederalInterest)
    {
        // The federal values are nullable and a missing one counts as zero; the cantonal values
        // are summed as they are.
        var debtInterest = detailDebtResult.Sum((x) => useFederalInterest ? x.InterestsFederal.GetValueOrDefault() : x.InterestsCanton);
        var realEstateInterest = detailRealEstateResult.Sum((x) => useFederalInterest ? x.MortgageInterestsFederal.GetValueOrDefault() : x.MortgageInterestsCanton);

        return debtInterest + realEstateInterest;
    }

    /// <summary>
    /// Sums the real estate earnings.
    /// </summary>
    /// <param name="detailAsset">The asset.</param>
    /// <param name="detailRealEstate">Real estate.</param>
    /// <returns>The real estate earnings.</returns>
    public static decimal SumCantonIncome(IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeDetailAsset> detailAsset, IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeDetailRealEstate> detailRealEstate)
    {
        // Asset income is the same at both levels; only the notional rental value differs between
        // this and the federal sum.
        return detailAsset.Sum((x) => x.Income) + detailRealEstate.Sum((x) => x.NotionalRentalValueCanton + x.RentalIncome);
    }

    /// <summary>
    /// Sums the real estate earnings (federal).
    /// </summary>
    /// <param name="detailAsset">The asset.</param>
    /// <param name="detailRealEstate">Real estate.</param>
    /// <returns>The real estate earnings.</returns>
    public static decimal SumFederalIncome(IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeDetailAsset> detailAsset, IEnumerable<LorroTia.SelneRel.BusinessObjects.IncomeDetailRealEstate> detailRealEstate)
    {
        return detailAsset.Sum((x) => x.Income) + detailRealEstate.Sum((x) => x.NotionalRentalValueFederal + x.RentalIncome);
    }

    /// <summary>
    /// Calculates the interests exceeding the deductible net debt interests.
    /// </summary>
    /// <param name="realEstateInterest">Interest of the real estate.</param>
    /// <param name="netDebtInterest">Net interest of the debt.</param>
    /// <param name="taxYear">The tax year.</param>
    /// <returns>The exceeding interests of the debt.</returns>
    public static decimal CalculateUnusedDebtInterest(decimal netDebtInterest, decimal realEstateInterest, int taxYear)
    {
        // The allowed deduction depends on the tax year, so the same inputs can give different
        // results in different years.
        var maximalInterest = LorroTia.SelneRel.TaxCalculation.Wrapper.TaxWrapper.Instance.GetMaximumNetDebtInterestDeduction(taxYear);
        // A negative net debt interest is floored to zero, so it never lowers the allowance.
        var netDebtBalance = Math.Max(decimal.Zero, netDebtInterest) + maximalInterest;

        // realEstateInterest is treated as negative when it is a charge. With netDebtInterest
        // 10000, an allowance of 50000 and realEstateInterest -70000, the balance is 60000 and the
        // excess returned is 10000; at -60000 or above the result is zero.
        if (realEstateInterest < -netDebtBalance)
        {
            return -realEstateInterest - netDebtBalance;
        }

        return decimal.Zero;
    }

    /// <summary>
    /// Calculate the deductible amount for the insurance.
    /// </summary>
    /// <param name="taxPeriod">The tax period.</param>
    /// <param name="cantonType">The canton.</param>
    /// <param name="partnershipType">Type of the partnership.</param>
    /// <param name="withSecondPillarType">Type of the with second pillar.</param>
    /// <param name="has3AEligibleLeading">if set to <c>true</c> [has3. a eligib leading].</param>
    /// <param name="firstPillar">The first pillar.</param>
    /// <param name="secondPillarLeading">The second pillar leading.</param>
    /// <param name="secondPillarSecond">The second pillar second.</param>
    /// <param name="lobLeading">The lob leading.</param>
    /// <param name="lobSecond">The lob second.</param>
    /// <param name="dateOfBirthLeading">The date of birth leading.</param>
    /// <param name="dateOfBirthSecond">The date of birth second.</param>
    /// <param name="children">The children.</param>
    /// <param name="referenceDate">The reference date.</param>
    /// <param name="numberOfDependant">The number of dependant.</param>
    /// <param name="isDivorced">if set to <c>true</c> [is divorced].</param>
    /// <returns>The insurance deductible.</returns>
    public static LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects.DeductionInsurance CreateInsuranceDeduction(int taxPeriod, LorroTia.SelneRel.BusinessObjects.CantonType? cantonType, LorroTia.SelneRel.BusinessObjects.PartnershipType partnershipType, WithSecondPillarType withSecondPillarType, bool has3AEligibleLeading, decimal firstPillar, decimal secondPillarLeading, decimal secondPillarSecond, decimal lobLeading, decimal lobSecond, DateTime? dateOfBirthLeading, DateTime? dateOfBirthSecond, IEnumerable<LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects.ChildParameter> children, DateTime referenceDate, int numberOfDependant, bool isDivorced)
    {
        // The dependant count goes to one spouse only: to the second when not divorced, to the
        // leading when divorced.
        var dependantSecond = isDivorced ? 0 : numberOfDependant;
        var dependantLeading = isDivorced ? numberOfDependant : 0;

        // With a children list, the per-child overload is used and the dependant counts are
        // ignored. Without one, the total count (always numberOfDependant) and the leading share
        // are passed instead.
        return children != null ? LorroTia.SelneRel.TaxCalculation.Wrapper.TaxWrapper.Instance.DeductionInsurance(taxPeriod, cantonType, partnershipType, withSecondPillarType, has3AEligibleLeading, firstPillar, secondPillarLeading, secondPillarSecond, lobLeading, lobSecond, dateOfBirthLeading, dateOfBirthSecond, children, referenceDate) : LorroTia.SelneRel.TaxCalculation.Wrapper.TaxWrapper.Instance.DeductionInsurance(taxPeriod, cantonType, partnershipType, withSecondPillarType, has3AEligibleLeading, firstPillar, secondPillarLeading, secondPillarSecond, lobLeading, lobSecond, dateOfBirthLeading, dateOfBirthSecond, dependantSecond + dependantLeading, dependantLeading, referenceDate);
    }

    /// <summary>
    /// Gets the overridden value or, if the overriden value is null, one when the specified default value is zero and zero otherwise.
    /// </summary>
    /// <param name="overriddenValue">The overridden value.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <returns>The calculted value.</returns>
    internal static decimal ResolveOverriddenValue(decimal? overriddenValue, decimal defaultValue)
    {
        // The fallback is not defaultValue itself: a zero default falls back to one, and any other
        // default falls back to zero.
        return Utilities.GetValueFromOverriddenOrDefaultValue(overriddenValue, defaultValue == 0 ? 1 : decimal.Zero);
    }

    /// <summary>
    /// Determines whether the specified tax payer has an activity as indepedant.
    /// </summary>
    /// <param name="taxPayer">The tax payer.</param>
    /// <param name="isLeading">if set to <c>true</c> [is leading] otherwise second.</param>
    /// <returns>
    ///   <c>true</c> if the specified tax payer has an activity; otherwise, <c>false</c>.
    /// </returns>
    private static bool HasActivity(LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer taxPayer, bool isLeading)
    {
        // The search stops at the first matching business in any domicile; domiciles without
        // income details are skipped.
        foreach (var domicile in taxPayer.Domiciles)
        {
            if (domicile.IncomeDetails != null)
            {
                // Business is read without a null check once IncomeDetails is present.
                using (var enumerator = domicile.IncomeDetails.Business.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var business = enumerator.Current;
                        if (business.IsLeading == isLeading && business.HasLob)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether the specified tax payer has a 3a.
    /// </summary>
    /// <param name="taxPayer">The tax payer.</param>
    /// <param name="isLeading">if set to <c>true</c> [is leading] otherwise second.</param>
    /// <returns>
    ///   <c>true</c> if the specified tax payer has a 3a; otherwise, <c>false</c>.
    /// </returns>
    private static bool HasPayment3A(LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer taxPayer, bool isLeading)
    {
        foreach (var domicile in taxPayer.Domiciles)
        {
            if (domicile.IncomeDetails != null)
            {
                // Only a strictly positive 3a payment counts; zero or a negative amount does not.
                if (isLeading && domicile.IncomeDetails.Various.Payment3ALeading > 0)
                {
                    return true;
                }

                if (!isLeading && domicile.IncomeDetails.Various.Payment3ASecond > 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Determines whether a person is covered by a second pillar.
    /// </summary>
    /// <param name="hasLobInPurchase">if set to <c>true</c> the purchase result has a lob.</param>
    /// <param name="hasActivity">if set to <c>true</c> the person has an activity with lob.</param>
    /// <param name="hasPayment3A">if set to <c>true</c> the person has a 3a payment.</param>
    /// <param name="paymentLob">The lob payment.</param>
    /// <returns><c>true</c> if the person is covered; otherwise, <c>false</c>.</returns>
    private static bool IsSecondPillarQualified(bool hasLobInPurchase, bool hasActivity, bool hasPayment3A, decimal paymentLob)
    {
        // Non-short-circuit operators are used here, but all operands are plain booleans, so the
        // result equals the short-circuit form.
        return (hasLobInPurchase | hasActivity | hasPayment3A) || paymentLob > decimal.Zero;
    }

    /// <summary>
    /// Coverages the type for tax payer.
    /// </summary>
    /// <param name="isSecondPillarLeading">if set to <c>true</c> [is second pillar leading].</param>
    /// <param name="isSecondPillarSecond">if set to <c>true</c> [is second pillar second].</param>
    /// <returns>The coverage type.</returns>
    private static WithSecondPillarType CoverageTypeForTaxPayer(bool isSecondPillarLeading, bool isSecondPillarSecond)
    {
        // The both-spouses case must be tested before the either case, or BothLoB would never be
        // returned.
        if (isSecondPillarLeading && isSecondPillarSecond)
        {
            return WithSecondPillarType.TwoPartners;
        }

        if (isSecondPillarLeading || isSecondPillarSecond)
        {
            return WithSecondPillarType.OnePartnerOrSingle;
        }

        return WithSecondPillarType.None;
    }
}
