using System;
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Implements real estate result of income calculation
/// </summary>
internal class CalculationUtility
{
    /// <summary>
    /// Calculates the real estate results.
    /// </summary>
    /// <param name="declaration">The declaration of current <see cref="IncomeDomicile"/>.</param>
    /// <param name="dualisticType">Type of the dualistic.</param>
    /// <param name="domicilePeriod">The current <see cref="IncomeDomicile"/>.</param>
    /// <param name="includedInMainDomicile">if set to <c>true</c> real estate is included in main domicile.</param>
    /// <param name="daysInCalendarYear">The days in calendar year.</param>
    /// <param name="total">The remaining mortgage interest deductions of both persons, updated by this calculation.</param>
    /// <returns>Real estate results of current domicile period.</returns>
    public List<DetailRealEstateResult> CalculateRealEstateResults(IncomeVariant declaration, PartnershipType dualisticType, IncomeDomicile domicilePeriod, bool includedInMainDomicile, decimal daysInCalendarYear, DecimalPair total)
    {
        var remainingMortgageInterestsPerson1 = total.FirstValue;
        var remainingMortgageInterestsPerson2 = total.SecondValue;
        var result = new List<DetailRealEstateResult>();
        // Properties are handled in list order and each one uses up the remaining deduction left
        // by the one before, so reordering the list changes how the deduction is spread.
        foreach (var realEstate in domicilePeriod.IncomeDetails.RealEstates)
        {
            var detailCalculation = new TaxInputBase<IncomeDetailRealEstate> { Detail = realEstate, Partnership = dualisticType, Year = declaration.Year };
            var periodResult = this.CalculateRealEstateTaxResultForDomicilePeriod(
                detailCalculation,
                domicilePeriod,
                includedInMainDomicile,
                daysInCalendarYear,
                remainingMortgageInterestsPerson1,
                remainingMortgageInterestsPerson2);
            remainingMortgageInterestsPerson1 = periodResult.remainingPerson1;
            remainingMortgageInterestsPerson2 = periodResult.remainingPerson2;
            result.Add(periodResult.result);
        }

        // The remaining amounts are written back into the shared pair, so the caller can pass what
        // is left on to the next domicile period.
        total.FirstValue = remainingMortgageInterestsPerson1;
        total.SecondValue = remainingMortgageInterestsPerson2;
        return result;
    }

    /// <summary>
    /// Calculates the real estate tax result for domicile period.
    /// </summary>
    /// <param name="realEstateObject">The current real estate object.</param>
    /// <param name="period">The current <see cref="IncomeDomicile"/>.</param>
    /// <param name="includedInMainDomicile">if set to <c>true</c> [included in main domicile].</param>
    /// <param name="daysInCalendarYear">The days in calendar year.</param>
    /// <param name="remainingPerson1">The remaining mortgage interest deduction of the first person.</param>
    /// <param name="remainingPerson2">The remaining mortgage interest deduction of the second person.</param>
    /// <returns>The result of the real estate and the remaining deductions of both persons.</returns>
    private (DetailRealEstateResult result, decimal remainingPerson1, decimal remainingPerson2) CalculateRealEstateTaxResultForDomicilePeriod(TaxInputBase<IncomeDetailRealEstate> realEstateObject, IncomeDomicile period, bool includedInMainDomicile, decimal daysInCalendarYear, decimal remainingPerson1, decimal remainingPerson2)
    {
        var realEstate = realEstateObject.Detail;
        var revocationYear = TaxWrapper.Instance.GetYearOfAbolitionNotionalRentalValue();
        // The notional rental value is kept only for periods that end before the configured
        // abolition year. From that year on it is zero, both as income and as part of the lumpsum
        // base.
        var revocationYearNotionalRentalValueFederal = revocationYear > period.EndDate.Year ? realEstate.NotionalRentalValueFederal : decimal.Zero;
        var revocationYearNotionalRentalValueCanton = revocationYear > period.EndDate.Year ? realEstate.NotionalRentalValueCanton : decimal.Zero;
        // The owner-occupied share comes from the stated value, resolved together with rental
        // income. Only a positive share allows the extra mortgage interest deduction further down.
        var shareOfPropertyOccupiedByOwner = IncomeTaxCalculator.ResolveOverriddenValue(realEstate.ShareOfPropertyOccupiedByOwner, realEstate.RentalIncome);
        var detailRealEstateResult = new DetailRealEstateResult
        {
            Id = realEstate.Id,
            Mortgage = realEstate.Mortgage * decimal.MinusOne,
            NotionalRentalValueCanton = revocationYearNotionalRentalValueCanton,
            RentalIncomeCanton = realEstate.RentalIncome,
            TaxablePropertyValue = realEstate.TaxablePropertyValue,
            NotionalRentalValueFederal = revocationYearNotionalRentalValueFederal,
            RentalIncomeFederal = realEstate.RentalIncome,
            ShareOfPropertyOccupiedByOwner = shareOfPropertyOccupiedByOwner,
        };
        (decimal? shareOfPropertyPerson1, decimal? shareOfPropertyPerson2) = this.SharePercentage(realEstate.ShareOfPropertyPerson1, realEstateObject.Partnership);
        detailRealEstateResult.ShareOfPropertyPerson1 = shareOfPropertyPerson1;
        detailRealEstateResult.ShareOfPropertyPerson2 = shareOfPropertyPerson2;
        this.CalculatePeriodTaxResult(detailRealEstateResult, realEstateObject, period, includedInMainDomicile, daysInCalendarYear, revocationYearNotionalRentalValueFederal, revocationYearNotionalRentalValueCanton);
        this.AssetProperty(detailRealEstateResult, realEstateObject, period);
        // The period length is worked out from the buy and sell dates clipped to the period, using
        // the year and canton of the input.
        detailRealEstateResult.PeriodLength = CommonLogic.CalculateDifferenceInDaysBetweenToAndFromDateInPeriod(realEstateObject.Year, realEstateObject.Canton, realEstate.BuyDate, realEstate.SellDate, period.StartDate, period.EndDate);

        // A person only takes part in the extra mortgage interest step when they hold a positive
        // share and still have deduction left; a null share compares as false, so it counts as no
        // share.
        bool hasRemainingDeduction = (shareOfPropertyPerson1 > decimal.Zero && remainingPerson1 > decimal.Zero)
                                     || (shareOfPropertyPerson2 > decimal.Zero && remainingPerson2 > decimal.Zero);
        var newRemainingPerson1 = remainingPerson1;
        var newRemainingPerson2 = remainingPerson2;
        if (shareOfPropertyOccupiedByOwner > decimal.Zero && hasRemainingDeduction)
        {
            var mortgageInterestsOccupiedByOwner = realEstate.MortgageInterests * shareOfPropertyOccupiedByOwner;
            var mortgageInterests = realEstate.MortgageInterests;
            // Person 1 runs first and changes MortgageInterestsCanton, so person 2's
            // already-deducted amount includes person 1's deduction. Swapping the two calls
            // changes how the cap in LimitDeduction is shared out.
            newRemainingPerson1 = this.CalculateBaseForMortgageInterestsDeduction(detailRealEstateResult, shareOfPropertyPerson1, remainingPerson1, mortgageInterestsOccupiedByOwner, mortgageInterests, includedInMainDomicile);
            newRemainingPerson2 = this.CalculateBaseForMortgageInterestsDeduction(detailRealEstateResult, shareOfPropertyPerson2, remainingPerson2, mortgageInterestsOccupiedByOwner, mortgageInterests, includedInMainDomicile);
        }

        return (detailRealEstateResult, newRemainingPerson1, newRemainingPerson2);
    }

    /// <summary>
    /// Calculates the period tax result.
    /// </summary>
    /// <param name="detailRealEstateResult">The real estate tax result.</param>
    /// <param name="realEstateObject">The current real estate object.</param>
    /// <param name="period">The current <see cref="IncomeDomicile"/>.</param>
    /// <param name="includedInMainDomicile">if set to <c>true</c> [included in main domicile].</param>
    /// <param name="daysInCalendarYear">The days in calendar year.</param>
    /// <param name="notionalRentalValueFederal">The federal notional rental value.</param>
    /// <param name="notionalRentalValueCanton">The cantonal notional rental value.</param>
    private void CalculatePeriodTaxResult(DetailRealEstateResult detailRealEstateResult, TaxInputBase<IncomeDetailRealEstate> realEstateObject, IncomeDomicile period, bool includedInMainDomicile, decimal daysInCalendarYear, decimal notionalRentalValueFederal, decimal notionalRentalValueCanton)
    {
        var realEstate = realEstateObject.Detail;
        var buyDate = realEstate.BuyDate;
        var sellDate = realEstate.SellDate;
        var startDate = period.StartDate;
        var endDate = period.EndDate;
        // The property counts in this period if it is held for any part of it. An undated buy or
        // sell side is treated as open-ended, and a property with neither date is always counted.
        if ((buyDate is null && sellDate is null)
            || (sellDate <= endDate && sellDate >= startDate)
            || (buyDate <= endDate && buyDate >= startDate)
            || (buyDate <= endDate && sellDate is null)
            || (sellDate >= startDate && buyDate is null)
            || (buyDate <= startDate && sellDate >= endDate))
        {
            // The federal lumpsum factor is looked up without a canton, which is why null is
            // passed; the result is negated into a deduction.
            detailRealEstateResult.ExpensesFederal = this.CalculateMaintenanceLumpsum(realEstate.ExpensesFederalLumpsum, notionalRentalValueFederal, realEstate.ExpensesFederal, realEstateObject.Year, realEstate.ConstructionYear, null, realEstate.RentalIncome) * decimal.MinusOne;
            // The interest is scaled by daysInCalendarYear and negated, so it is stored as a
            // deduction. The same figure is used for both federal and cantonal amounts.
            var mortgageInterests = realEstate.MortgageInterests * -daysInCalendarYear;
            detailRealEstateResult.MortgageInterestsFederal = mortgageInterests;
            detailRealEstateResult.GroundRentFederal = realEstate.GroundRent * decimal.MinusOne;
            detailRealEstateResult.ExpensesCanton = this.CalculateMaintenanceLumpsum(realEstate.ExpensesCantonLumpsum, notionalRentalValueCanton, realEstate.ExpensesCanton, realEstateObject.Year, realEstate.ConstructionYear, period.DomicileData.Canton, realEstate.RentalIncome) * decimal.MinusOne;
            detailRealEstateResult.MortgageInterestsCanton = mortgageInterests;
            detailRealEstateResult.GroundRentCanton = realEstate.GroundRent * decimal.MinusOne;

            bool isRealEstateGainDualistic = TaxWrapper.Instance.IsRealEstateGainDualistic(realEstateObject.Year, period.DomicileData.Canton);
            bool isSoldInPeriod = sellDate.HasValue && sellDate.Value >= startDate && sellDate.Value <= endDate;
            // The value-gain correction applies only to business property sold within this period,
            // and only where the canton does not tax real estate gains dualistically. The stored
            // increase is subtracted, and null counts as zero.
            if (!isRealEstateGainDualistic && realEstate.IsBusiness && isSoldInPeriod)
            {
                detailRealEstateResult.PropertyValueGainIncreaseCorrectionCanton = -(realEstate.IncreaseInPropertyValueGain ?? decimal.Zero);
            }

            // All the parts are summed with their signs: expenses, interest and ground rent are
            // already negative here, so adding them gives net income.
            detailRealEstateResult.TotalIncomeCanton = detailRealEstateResult.ExpensesCanton + detailRealEstateResult.NotionalRentalValueCanton + detailRealEstateResult.RentalIncomeCanton + detailRealEstateResult.MortgageInterestsCanton + detailRealEstateResult.GroundRentCanton + detailRealEstateResult.PropertyValueGainIncreaseCorrectionCanton;
            // The federal total is only built when the property is not part of the main domicile;
            // otherwise it is left untouched.
            if (!includedInMainDomicile)
            {
                detailRealEstateResult.TotalIncomeFederal = (detailRealEstateResult.ExpensesFederal ?? decimal.Zero)
                                                         + (detailRealEstateResult.NotionalRentalValueFederal ?? decimal.Zero)
                                                         + (detailRealEstateResult.RentalIncomeFederal ?? decimal.Zero)
                                                         + (detailRealEstateResult.MortgageInterestsFederal ?? decimal.Zero)
                                                         + (detailRealEstateResult.GroundRentFederal ?? decimal.Zero);
            }
        }
        else
        {
            detailRealEstateResult.ExpensesCanton = decimal.Zero;
            detailRealEstateResult.NotionalRentalValueCanton = decimal.Zero;
            detailRealEstateResult.RentalIncomeCanton = decimal.Zero;
            detailRealEstateResult.MortgageInterestsCanton = decimal.Zero;
            detailRealEstateResult.GroundRentCanton = decimal.Zero;
            detailRealEstateResult.TotalIncomeCanton = decimal.Zero;
            // When the property is included in the main domicile, the federal figures are returned
            // as set in the initializer and not zeroed.
            if (includedInMainDomicile)
            {
                return;
            }

            detailRealEstateResult.ExpensesFederal = decimal.Zero;
            detailRealEstateResult.NotionalRentalValueFederal = decimal.Zero;
            detailRealEstateResult.RentalIncomeFederal = decimal.Zero;
            detailRealEstateResult.MortgageInterestsFederal = decimal.Zero;
            detailRealEstateResult.GroundRentFederal = decimal.Zero;
            detailRealEstateResult.TotalIncomeFederal = decimal.Zero;
        }
    }

    /// <summary>
    /// Calculates the base for mortgage interests deduction.
    /// </summary>
    /// <param name="detailRealEstateResult">A result object for detailed real estate.</param>
    /// <param name="shareOfProperty">The share of property of the person.</param>
    /// <param name="remainingAmount">The remaining deduction amount of the person.</param>
    /// <param name="mortgageInterestsOccupiedByOwner">The mortgage interests of the part occupied by the owner.</param>
    /// <param name="mortgageInterests">The mortgage interests.</param>
    /// <param name="includedInMainDomicile">if set to <c>true</c> [included in main domicile].</param>
    /// <returns>The remaining deduction amount of the person.</returns>
    private decimal CalculateBaseForMortgageInterestsDeduction(DetailRealEstateResult detailRealEstateResult, decimal? shareOfProperty, decimal remainingAmount, decimal mortgageInterestsOccupiedByOwner, decimal mortgageInterests, bool includedInMainDomicile)
    {
        if (!(shareOfProperty.HasValue && shareOfProperty.Value > decimal.Zero))
        {
            return remainingAmount;
        }

        // The owner-occupied interest is multiplied by the person's share, then capped by the
        // person's remaining amount. For example, with owner-occupied interest 6000, a share of
        // 0.5 and 2000 remaining, the deduction is 2000.
        var shareOfMortgageInterests = mortgageInterestsOccupiedByOwner * shareOfProperty.Value;
        var deduction = Math.Min(remainingAmount, Math.Min(shareOfMortgageInterests, mortgageInterestsOccupiedByOwner));
        // MortgageInterestsCanton is stored as a negative amount, so flipping the sign gives what
        // has been deducted so far; a positive value is read as zero.
        var alreadyDeducted = Math.Max(detailRealEstateResult.MortgageInterestsCanton * decimal.MinusOne, decimal.Zero);
        deduction = this.LimitDeduction(deduction, alreadyDeducted, mortgageInterests);
        this.CorrectResultData(detailRealEstateResult, deduction, includedInMainDomicile);
        return this.SubtractNotBelowZero(remainingAmount, deduction);
    }

    /// <summary>
    /// Limits the deduction to the mortgage interests not yet deducted.
    /// </summary>
    /// <param name="deduction">The deduction.</param>
    /// <param name="alreadyDeducted">The amount already deducted.</param>
    /// <param name="mortgageInterests">The mortgage interests.</param>
    /// <returns>The limited deduction.</returns>
    private decimal LimitDeduction(decimal deduction, decimal alreadyDeducted, decimal mortgageInterests)
    {
        // A single deduction can never be larger than the property's whole mortgage interest,
        // whatever has been deducted before.
        if (mortgageInterests < deduction)
        {
            return mortgageInterests;
        }

        // This caps the total deducted on this property at the mortgage interest itself. For
        // example, with interest 10000, 7000 already deducted and a requested 5000, only 3000 is
        // granted.
        if (alreadyDeducted + deduction > mortgageInterests)
        {
            return Math.Min(mortgageInterests - alreadyDeducted, deduction);
        }

        return deduction;
    }

    /// <summary>
    /// Subtracts the deduction from the remaining amount, not going below zero.
    /// </summary>
    /// <param name="remainingAmount">The remaining amount.</param>
    /// <param name="deduction">The deduction.</param>
    /// <returns>The new remaining amount.</returns>
    private decimal SubtractNotBelowZero(decimal remainingAmount, decimal deduction)
    {
        remainingAmount -= deduction;
        if (remainingAmount < decimal.Zero)
        {
            remainingAmount = decimal.Zero;
        }

        return remainingAmount;
    }

    /// <summary>
    /// Corrects the result data for the mortgage interest deduction.
    /// </summary>
    /// <param name="detailRealEstateResult">The detail real estate result.</param>
    /// <param name="mortgageInterestsFederal">The deducted mortgage interests.</param>
    /// <param name="includedInMainDomicile">if set to <c>true</c> [included in main domicile].</param>
    private void CorrectResultData(DetailRealEstateResult detailRealEstateResult, decimal mortgageInterestsFederal, bool includedInMainDomicile)
    {
        // The deduction moves the interest figures and totals further negative. Federal figures
        // are only adjusted when the property is not included in the main domicile, which matches
        // when CalculatePeriodTaxResult fills TotalIncomeFederal.
        detailRealEstateResult.MortgageInterestsCanton -= mortgageInterestsFederal;
        if (includedInMainDomicile is false)
        {
            detailRealEstateResult.MortgageInterestsFederal -= mortgageInterestsFederal;
            detailRealEstateResult.TotalIncomeFederal -= mortgageInterestsFederal;
        }

        detailRealEstateResult.TotalIncomeCanton -= mortgageInterestsFederal;
    }

    /// <summary>
    /// Calculates the total asset of real estate.
    /// </summary>
    /// <param name="realEstate">The real estate result.</param>
    /// <param name="realEstateObject">The current real estate object.</param>
    /// <param name="domicile">The domicile.</param>
    private void AssetProperty(DetailRealEstateResult realEstate, TaxInputBase<IncomeDetailRealEstate> realEstateObject, IncomeDomicile domicile)
    {
        var buyDate = realEstateObject.Detail.BuyDate;
        var sellDate = realEstateObject.Detail.SellDate;
        var endDate = domicile.EndDate;
        // Asset value is judged at the period end date only. The property must already be bought
        // by that date and not sold before it.
        if ((buyDate is null && sellDate is null)
            || (buyDate != null && sellDate is null && endDate >= buyDate)
            || (buyDate is null && endDate <= sellDate)
            || (buyDate != null && sellDate != null && buyDate <= endDate && sellDate >= endDate))
        {
            // Mortgage was negated earlier, so this gives the taxable value minus the debt.
            realEstate.TotalAsset = realEstate.Mortgage + realEstate.TaxablePropertyValue;
        }
        else
        {
            // When the property is not held at the period end, mortgage and property value are
            // cleared as well, so that no asset figures remain.
            realEstate.TotalAsset = decimal.Zero;
            realEstate.Mortgage = decimal.Zero;
            realEstate.TaxablePropertyValue = decimal.Zero;
        }
    }

    /// <summary>
    /// Calculates the maintenance lumpsum amount for federal and cantonal purposes.
    /// </summary>
    /// <param name="isLumpsum">if set to <c>true</c> [is lumpsum].</param>
    /// <param name="notionalRentalValue">The notional rental value.</param>
    /// <param name="actualExpenses">The actual expenses.</param>
    /// <param name="year">The year.</param>
    /// <param name="constructionYear">The construction year.</param>
    /// <param name="cantonType">The canton for cantonal maintenance lumpsum.</param>
    /// <param name="rentalIncome">The rental income.</param>
    /// <returns>
    /// Returns the maintenance lumpsum which should be subtracted or the actual expenses.
    /// </returns>
    private decimal CalculateMaintenanceLumpsum(bool isLumpsum, decimal notionalRentalValue, decimal actualExpenses, int year, int? constructionYear, CantonType? cantonType, decimal rentalIncome)
    {
        decimal expenses = decimal.Zero;
        // The lumpsum is based on rental income plus notional rental value. A base of zero or less
        // gives no lumpsum.
        var lumpsumBase = rentalIncome + notionalRentalValue;
        if (isLumpsum)
        {
            if (lumpsumBase > decimal.Zero)
            {
                var maintenanceLumpsumFactor = TaxWrapper.Instance.RealEstateMaintenanceLumpsumFactor(year, cantonType, constructionYear);
                expenses = lumpsumBase * maintenanceLumpsumFactor;
            }
        }
        else
        {
            expenses = actualExpenses;
        }

        // The larger of the lumpsum and the actual expenses is always taken, so a lumpsum never
        // lowers the deduction below the actual costs.
        return Math.Max(expenses, actualExpenses);
    }

    /// <summary>
    /// Sets the share percentage.
    /// </summary>
    /// <param name="shareOfProperty">The share of property.</param>
    /// <param name="dualisticType">Type of the dualistic.</param>
    private (decimal? shareOfPropertyPerson1, decimal? shareOfPropertyPerson2) SharePercentage(decimal? shareOfProperty, PartnershipType dualisticType)
    {
        bool isDualistic = CommonHelper.IsSecondPersonActive(dualisticType);
        // With no share given, the property is split half and half when a second person is active;
        // otherwise the first person holds it all. For example, with a share of 0.7 the result is
        // (0.7, 0.3).
        shareOfProperty ??= isDualistic ? (decimal)0.5 : 1;
        // Without an active second person, the second share is null, so no mortgage interest
        // deduction is taken for that person.
        decimal? secondPersonFactor = isDualistic ? decimal.One - shareOfProperty.Value : (decimal?)null;
        return (shareOfProperty, secondPersonFactor);
    }
}
