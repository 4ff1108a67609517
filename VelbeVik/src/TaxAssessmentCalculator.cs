/*
 * Computes a canton's income, assets, property gain, legal body profit and capital, and gift and
 * inheritance taxes by overriding CantonTaxBase hooks. Rates come from CantonParams and bracket
 * scales from ScaleData. Several methods first round the input through ApplyScaleRounding and
 * return zero for non-positive amounts. They then return either the tax amount or, when a flag
 * asks for it, the tax divided by the base as a factor. CalculateTariffByCode reuses the income
 * factor from CalculateAdditionalIncomeC. CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG to
 * offset profit tax against capital tax, and CalculatePeriodAmount delegates to
 * CalculateScaledAmountWithFlag.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Models;

// Calculations
internal class TaxAssessmentCalculator : CantonTaxBase
{
    public TaxAssessmentCalculator(int nTaxYear, XElement xCantonData, bool bIsLegalBody, TaxCalculator oTaxCalculator)
        : base("ZH", nTaxYear, xCantonData, bIsLegalBody, oTaxCalculator)
    {
    }

    /// <summary>
    /// Method for calculating income tax triples.
    /// </summary>
    /// <param name="eNotionalRent">Reduced or full tariff</param>
    /// <param name="nMaritalStatus">Marital status enumeration</param>
    /// <param name="nLiableIncome">Liable income to calculate</param>
    /// <param name="bRoundIncome">Return the tax factor instead of the tax</param>
    /// <returns>Tax</returns>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams nTaxesAdditionalParams, EnmTariffIncomeAssets eNotionalRent, int nMaritalStatus, decimal nLiableIncome,
                                              int nChurchProfitDeducted, int nChurchProfitTotal, bool bRoundIncome)
    {
        // The amount is rounded by the income scale rules before the zero check, so an amount that
        // rounds to zero or below yields no tax.
        nLiableIncome = ApplyScaleRounding(nLiableIncome, EnmScaleType.Income);
        if (nLiableIncome <= 0)
            return 0.0m;

        // The reduced tariff uses the married scale and any other tariff uses the unmarried one.
        // The bracket tax is divided by the income and the rate is truncated to five decimals.
        // Example: a tax of 1234.567 on 50000 gives 0.02469134, truncated to 0.02469.
        decimal nTaxes = Math.Floor(ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, (eNotionalRent == EnmTariffIncomeAssets.Reduced) ? EnmScaleMaritalStatus.Married : EnmScaleMaritalStatus.Unmarried, TaxYear, true)
                               .CalculateTax(nLiableIncome, 1.0m, false) / nLiableIncome * 1000 * 100) / 1000 / 100;

        // Without the flag, the truncated rate is applied back and floored to whole units, so the
        // example returns floor(0.02469 × 50000) = 1234.
        if (!bRoundIncome)
            return Math.Floor(nTaxes * nLiableIncome);

        // With the flag set the caller gets the five-decimal rate itself; CalculateTariffByCode
        // relies on this.
        return nTaxes;
    }

    /// <summary>
    /// Method for calculating the legal body profit tax.
    /// </summary>
    /// <param name="nPercentChurchTotal">Church part</param>
    /// <param name="bRounding">Return the tax factor instead of the tax</param>
    /// <returns>Tax</returns>
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams nTaxesLegalParams, EnmLegalBodyType eBodyType, decimal nLiableProfit, decimal nTotalCapital, decimal nLiableCapital, decimal nTaxCompany,
                                                   decimal nPercentChurchTotal, decimal nPercentOfProfitDeducted, bool bRounding)
    {
        // Local function that captures nLiableProfit, so when invoked after the rounding below it
        // sees the rounded value.
        decimal fncLegalBodyAtSpecialRate()
        {
            return nLiableProfit * CantonParams.ProfitTaxRate;
        }

        // Limit input data
        nLiableProfit = ApplyScaleRounding(nLiableProfit, EnmScaleType.Profit);
        nLiableCapital = ApplyScaleRounding(nLiableCapital, EnmScaleType.Profit);

        // A body whose ideal-purpose figure and rounded capital pass the base IsWithinLimit check
        // pays no profit tax; this runs before the positivity check.
        if (IsWithinLimit(nTaxesLegalParams.IdealPurpose, nLiableCapital))
            return 0.0m;

        // Both profit and capital must be positive; this also ensures the division by
        // nLiableProfit further down never sees zero.
        if ((nLiableProfit <= 0) || (nLiableCapital <= 0))
            return 0.0m;

        decimal nTaxes;
        switch (eBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                {
                    // The special-rate case hands the profit and the local function to the base
                    // CalculateWithPeriodFactor instead of using the flat result directly.
                    nTaxes = CalculateWithPeriodFactor(nLiableProfit, fncLegalBodyAtSpecialRate);
                } break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                {
                    // Ordinary companies pay the flat ProfitTaxRate on profit, e.g. 100000 at 0.08
                    // gives 8000, without the period factor step.
                    nTaxes = fncLegalBodyAtSpecialRate();
                } break;
            case EnmLegalBodyType.HoldingCompany:
                {
                    nTaxes = 0.0m;
                } break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                {
                    // These bodies are taxed only when their rounded capital reaches
                    // MinProfitAssociation.
                    if (nLiableCapital >= CantonParams.MinProfitAssociation)
                    {
                        nTaxes = nLiableProfit * CantonParams.ProfitTaxRateAssociation;
                    }
                    else
                    {
                        nTaxes = 0.0m;
                    }
                } break;
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                {
                    nTaxes = nLiableProfit * CantonParams.ProfitTaxRateKkdg;
                } break;
            default:
                {
                    nTaxes = 0.0m;
                } break;
        }

        // In factor mode the tax is returned per unit of profit before any church deduction, so
        // the 8000 example yields 0.08.
        if (bRounding)
        {
            nTaxes /= nLiableProfit;
            return nTaxes;
        }

        // Special-rate tax is returned without the church share reduction applied below.
        if (eBodyType == EnmLegalBodyType.LegalBodyAtSpecialRate)
            return nTaxes;

        // Only the share left after church tax is kept: with nPercentChurchTotal 0.1 the 8000
        // example becomes 7200.
        nTaxes *= 1 - nPercentChurchTotal;
        return nTaxes;
    }

    /// <summary>
    /// Property gain tax with reduction for long and surcharge for short ownership.
    /// </summary>
    /// <returns>Tax or tax factor</returns>
    public override decimal CalculateScaledAmountWithFlag(decimal nTotalProfit, int nYearsOfOwnership, int nAge = 0, bool bIsBuilding = false, int nQal = 0,
                                                          decimal nImprovedRegMunRate = 1.0m, decimal nConstructionTimeRate = 1.0m, bool bRestrictionlessReturn = false)
    {
        // Non-positive gains return zero before any scale is consulted, which also keeps the
        // division below away from zero.
        if (nTotalProfit <= 0)
            return 0.0m;

        // Turns the bracket tax into an average rate on the whole gain, so the ownership
        // adjustments can scale it as a factor.
        decimal nTax = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true)
                                .CalculateTax(nTotalProfit, 1.0m, false) / nTotalProfit;

        decimal fYearForReduceProfit;
        // The reduction scale applies only from five years of ownership and is looked up by the
        // number of years.
        if (nYearsOfOwnership >= 5)
        {
            fYearForReduceProfit = ScaleData.FindBracketScale(EnmScaleType.PropertyGainReduction, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true)
                                            .FindRate(nYearsOfOwnership);
        }
        else
        {
            fYearForReduceProfit = 0.0m;
        }

        decimal fIncreasedProfit;
        // The surcharge scale applies only under two years; from two to four years neither
        // adjustment is made.
        if (nYearsOfOwnership < 2)
        {
            fIncreasedProfit = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true)
                                        .FindRate(nYearsOfOwnership);
        }
        else
        {
            fIncreasedProfit = 0.0m;
        }

        // Example: base rate 0.2 with a 0.1 reduction gives 0.2 × 0.9 × 1 = 0.18, i.e. 18000 on a
        // gain of 100000 when the amount is returned.
        nTax = nTax * (1.0m - fYearForReduceProfit) * (1.0m + fIncreasedProfit);

        // Here false returns the tax amount and true the adjusted rate; CalculatePeriodAmount
        // passes false.
        if (!bRestrictionlessReturn)
            return nTax * nTotalProfit;

        return nTax;
    }

    /// <summary>
    /// Legal body capital tax.
    /// </summary>
    /// <returns>Tax or tax factor</returns>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams nTaxesLegalParams, EnmLegalBodyType eLegalBodyType, decimal nIncomeRate, decimal nTotalCapital, decimal nLiableProfit = 0.0m,
                                                   decimal nTaxCompany = 0.0m, decimal nLiableCapital = 0.0m, decimal nPercentChurchTotal = 0.0m, decimal nPercentImmovableTimeUtilization = 0.0m, int nEndOverlayOverPeriods = -1, bool bReturnValue = false)
    {
        // Both local functions capture nLiableCapital, so they read the value rounded below.
        decimal fncCorporateEntityCooperativeInvestmentCompany()
        {
            return nLiableCapital * CantonParams.CapitalTaxRate;
        }

        decimal fncHoldingCompanyDomiciliaryCompanyManagementCompany()
        {
            return nLiableCapital * CantonParams.CapitalTaxRateHolding;
        }

        nTotalCapital = ApplyScaleRounding(nTotalCapital, EnmScaleType.Capital);
        nLiableCapital = ApplyScaleRounding(nLiableCapital, EnmScaleType.Capital);

        // When no liable capital is given, the total capital is tested against the base
        // IsWithinSecondLimit instead; a pass means no capital tax.
        if (IsWithinSecondLimit(nTaxesLegalParams.IdealPurpose, (nLiableCapital == 0) ? nTotalCapital : nLiableCapital))
            return 0.0m;

        decimal nNormLiableCapital;
        decimal nNormLiableCapitalMin;
        // Each branch sets the capital tax on liable capital and a minimum; every branch here sets
        // the minimum to zero.
        switch (eLegalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                {
                    nNormLiableCapital = fncCorporateEntityCooperativeInvestmentCompany();
                    nNormLiableCapitalMin = 0.0m;
                } break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                {
                    nNormLiableCapital = fncHoldingCompanyDomiciliaryCompanyManagementCompany();
                    nNormLiableCapitalMin = 0.0m;
                } break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                {
                    // These bodies use the ordinary capital rate, but only once rounded liable
                    // capital reaches MinCapitalAssociation.
                    if (nLiableCapital >= CantonParams.MinCapitalAssociation)
                    {
                        nNormLiableCapital = fncCorporateEntityCooperativeInvestmentCompany();
                    }
                    else
                    {
                        nNormLiableCapital = 0.0m;
                    }
                    nNormLiableCapitalMin = 0.0m;
                } break;
            default:
                {
                    nNormLiableCapital = 0.0m;
                    nNormLiableCapitalMin = 0.0m;
                } break;
        }

        // Factor mode returns the tax per unit of liable capital before proration, offsets and
        // minimums; with zero liable capital it returns zero instead of dividing.
        if (bReturnValue)
        {
            if (nLiableCapital != 0)
            {
                nNormLiableCapital /= nLiableCapital;
            }
            else
            {
                nNormLiableCapital = 0.0m;
            }

            return nNormLiableCapital;
        }

        // When BaseRateValue is positive, the part of the tax for the share
        // nPercentImmovableTimeUtilization is reduced by it: tax 1000, share 0.4 and base rate 0.5
        // give 600 + 400 × 0.5 = 800.
        if (BaseRateValue > 0)
        {
            nNormLiableCapital = nNormLiableCapital * (1.0m - nPercentImmovableTimeUtilization) +
                                 nNormLiableCapital * nPercentImmovableTimeUtilization * (1.0m - BaseRateValue);
        }

        // A non-negative day count prorates the tax over the fiscal year length from the base,
        // e.g. 800 with 365 days and 73 days gives 160; the default -1 skips this.
        if (nEndOverlayOverPeriods >= 0)
        {
            nNormLiableCapital = nNormLiableCapital / GetDaysInFiscalYear() * nEndOverlayOverPeriods;
        }

        // The tax is rescaled from liable to total capital at the same rate per unit; this is
        // skipped when liable capital is zero.
        if (nLiableCapital != 0)
        {
            nNormLiableCapital = nNormLiableCapital / nLiableCapital * nTotalCapital;
        }

        // Collects profit-side tax from CalculateLegalBodyTaxG, once for the body's own type and
        // once at the special rate, both as amounts since bRounding is false.
        decimal nNormLiableCapitalClosure = CalculateLegalBodyTaxG(nTaxesLegalParams, eLegalBodyType, nIncomeRate, nTotalCapital, nTaxCompany, nLiableCapital,
                                                                   nPercentChurchTotal, nPercentImmovableTimeUtilization, false);
        nNormLiableCapitalClosure += CalculateLegalBodyTaxG(nTaxesLegalParams, EnmLegalBodyType.LegalBodyAtSpecialRate, nLiableProfit, nTotalCapital, nLiableProfit, nLiableCapital,
                                                            nPercentChurchTotal, nPercentImmovableTimeUtilization, false);

        // With crediting enabled, profit tax is subtracted from the capital tax, and the result is
        // floored at zero.
        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            nNormLiableCapital -= nNormLiableCapitalClosure;

            if (nNormLiableCapital < 0)
                nNormLiableCapital = 0;
        }

        // If capital and profit tax together fall under the minimum, the capital tax is set to
        // whatever tops the sum up to it.
        if ((nNormLiableCapital + nNormLiableCapitalClosure) < nNormLiableCapitalMin)
            nNormLiableCapital = nNormLiableCapitalMin - nNormLiableCapitalClosure;

        return nNormLiableCapital;
    }

    /// <summary>
    /// Method for calculating assets tax factor.
    /// </summary>
    /// <param name="eNotionalRent">Reduced or full tariff</param>
    /// <param name="nMaritalStatus">Marital status enumeration</param>
    /// <param name="nTaxableAmount">Taxable assets to calculate</param>
    /// <param name="bCorrectedTaxableAmount">Return the tax factor instead of the tax</param>
    /// <returns>Tax</returns>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets eNotionalRent, int nMaritalStatus, decimal nTaxableAmount, int nPeriod, bool bCorrectedTaxableAmount = false)
    {
        // The amount is rounded with the assets scale rules; a result at or below zero gives no
        // tax.
        nTaxableAmount = ApplyScaleRounding(nTaxableAmount, EnmScaleType.Assets);

        if (nTaxableAmount <= 0)
            return 0.0m;

        // Same approach as the income factor, but truncated to six decimals: a ratio of
        // 0.0012345678 becomes 0.001234.
        decimal nFactor = Math.Floor(
            ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, (eNotionalRent == EnmTariffIncomeAssets.Reduced) ? EnmScaleMaritalStatus.Married : EnmScaleMaritalStatus.Unmarried, TaxYear, true)
                  .CalculateTax(nTaxableAmount, 1.0m, false) / nTaxableAmount * 1000 * 1000) / 1000 / 1000;

        // Without the flag, the six-decimal factor times the amount is floored to whole units.
        if (!bCorrectedTaxableAmount)
            return Math.Floor(nFactor * nTaxableAmount);

        return nFactor;
    }

    /// <summary>
    /// Method for calculating real estate gain tax triples.
    /// </summary>
    /// <param name="nTaxableAmount">Taxable amount to calculate</param>
    /// <returns>Tax</returns>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets eNotionalRent, int nMaritalStatus, decimal nTaxableAmount, string sPermanently, bool bCorrectedTaxableAmount = false)
    {
        // The original amount is kept for the final multiplication, while a separate value gathers
        // pension entries used only to pick the rate.
        if (nTaxableAmount <= 0)
            return 0.0m;

        decimal nRealEstateWealthValue = nTaxableAmount;

        if (CantonParams.PensionCumulativeYears > 0)
        {
            // Adds the value ParseAuszahlungsParam returns for index 1 at Level.Three when
            // PensionCumulativeYears is positive.
            nRealEstateWealthValue += ParseAuszahlungsParam(sPermanently, Level.Three, 1);
        }

        // For marital status 2 the index 2 value is also added, but only when
        // PensionCumulativeCouple is set.
        if (nMaritalStatus == 2)
        {
            if (CantonParams.PensionCumulativeCouple)
                nRealEstateWealthValue += ParseAuszahlungsParam(sPermanently, Level.Three, 2);
        }

        // Example: 400000 in 2022 is rated as an income of 20000; for 2021 it would be rated as
        // 40000.
        decimal nMultiplier = TaxYear < 2022 ? 10 : 20;  // За 2022 г. е променена основата за изчисляване на данък върху недвижимите имоти

        // Asks for the five-decimal income rate (flag true) on the reduced value; the override in
        // this class never reads its first argument, so null is passed.
        decimal nFactor = CalculateAdditionalIncomeC(null, eNotionalRent, nMaritalStatus, nRealEstateWealthValue / nMultiplier, 0, 0, true);

        // The rate is never allowed below MinPensionRate.
        if (nFactor < CantonParams.MinPensionRate)
            nFactor = CantonParams.MinPensionRate;

        // The rate is applied to the original amount, not to the value enlarged by pension
        // entries, and floored.
        if (!bCorrectedTaxableAmount)
            return Math.Floor(nTaxableAmount * nFactor);

        // Factor mode rounds the possibly raised rate to six places, with midpoints rounded away
        // from zero.
        return Math.Round(nFactor, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Taxes Income exemption calculation
    /// </summary>
    /// <returns></returns>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets eTaxesKind, decimal sIncomeTotal)
    {
        // Totals under 1000 yield zero; otherwise the result of DateMath.FloorToMultiple on the
        // total with 1000 is multiplied by PensionTaxRate.
        return sIncomeTotal >= 1000
            ? DateMath.FloorToMultiple(sIncomeTotal, 1000) * CantonParams.PensionTaxRate
            : 0;
    }

    /// <summary>
    /// Taxes property gain
    /// </summary>
    /// <returns></returns>
    public override decimal CalculatePeriodAmount(string sRSD, decimal nTotalProfit, int nYearsOfOwnership, int nAge = 0, bool bIsBuilding = false, int nQal = 0,
                                                  decimal nImprovedRegMunRate = 1.0m, decimal nConstructionTimeRate = 1.0m)
    {
        // Passes false so the caller receives the tax amount rather than the adjusted rate.
        return CalculateScaledAmountWithFlag(nTotalProfit, nYearsOfOwnership, nAge, bIsBuilding, nQal, nImprovedRegMunRate, nConstructionTimeRate, false);
    }

    public override decimal CalculateScaledAmount(decimal nTotalProfit, int nYearsOfOwnership, int nAge = 0, bool bIsBuilding = false, int nQal = 0,
                                                  decimal nImprovedRegMunRate = 1.0m, decimal nConstructionTimeRate = 1.0m)
    {
        // Returns zero for every input.
        return 0.0m;
    }

    /// <summary>
    /// Real estate gain tax coefficients
    /// </summary>
    /// <returns>Tax coefficients</returns>
    public override TaxCoefficientsRealestateGain BuildRealestateGainCoefficients(string sRSD, EnmDenomination? iTaxpayerType = null, string sPermanetlyLiving = "")
    {
        // Starts from the base coefficients and changes only the two factors: the canton factor
        // becomes zero and the municipality factor 1.
        var oResult = base.BuildRealestateGainCoefficients(sRSD, iTaxpayerType, sPermanetlyLiving);
        oResult.Canton.Factor = 0.0m;
        oResult.Municipality.Factor = 1;
        return oResult;
    }

    /// <summary>
    /// Taxes gift and inheritance tax indication
    /// </summary>
    /// <returns>Tax indication</returns>
    public override string FormatText(string sPurpose, bool bReturnDescription = false)
    {
        // Looks up the CantonData entry named by sPurpose and formats it with the tax year through
        // FormatCoefficientLabel.
        return FormatCoefficientLabel(CantonData.FindByName(sPurpose), TaxYear);
    }

    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship eDOR, bool bCorrectYearExemption = false)
    {
        // Fixed deductions by degree of relationship; any degree not listed falls through to
        // -5000.
        switch (eDOR)
        {
            case EnmDegreeOfRelationship.Parent:
                return 200000.0m;
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
                return 50000.0m;
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.HalfSibling:
            case EnmDegreeOfRelationship.FosterChild:
                return 15000.0m;
        }

        return -5000.0m;
    }

    public override decimal CalculatePayeeTax(EnmTaxKind eTaxKind, EnmTaxPayee eTaxPayee, string sPurpose, decimal nPartialTotal, EnmDegreeOfRelationship eDOR, decimal nBoundaryTax = 0.0m)
    {
        decimal nCommonTariffValue = 0.0m;
        if (eTaxPayee.HasFlag(EnmTaxPayee.Municipality))
        {
            nCommonTariffValue += 0.0m;
        }

        // Without the canton flag, the value accumulated so far, zero here, is returned.
        if (!eTaxPayee.HasFlag(EnmTaxPayee.Canton))
            return nCommonTariffValue;

        if (eTaxKind.HasFlag(EnmTaxKind.EstateOfInheritance))
        {
            nCommonTariffValue += 0.0m;
        }

        // Only gifts and inheritances go on to the scale; other kinds return the value accumulated
        // so far.
        if (!eTaxKind.HasFlag(EnmTaxKind.Gift) && !eTaxKind.HasFlag(EnmTaxKind.Heritage))
            return nCommonTariffValue;

        // Calculate scale
        decimal nScaleValue = 0.0m;
        // nRemaining tracks how much of the total is still untaxed as each bracket width X is used
        // up in order.
        decimal nRemaining = nPartialTotal;
        BracketScale oScale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
        // Example with brackets (10000, 0.02), (20000, 0.03), (0, 0.05): a total of 25000 adds
        // 200, then 15000 × 0.03 = 450, and stops at 650.
        foreach (ScalePoint oRow in oScale.Brackets)
        {
            // A bracket is fully taxed only when the remainder covers its positive width; a width
            // of zero always goes to the else branch.
            if ((nRemaining >= oRow.X) && (oRow.X > 0))
            {
                nScaleValue += oRow.X * oRow.Y;
            }
            else
            {
                // Last treatment
                if (oRow == oScale.Brackets.Last())
                {
                    // Reaching the last bracket replaces the accumulated sum with the whole total
                    // at that rate, so 40000 in the example gives 40000 × 0.05 = 2000.
                    nScaleValue = nPartialTotal * oRow.Y;
                }
                else
                {
                    nScaleValue += nRemaining * oRow.Y;
                }
                break;
            }

            nRemaining -= oRow.X;
        }

        decimal nMultiplier;
        // The scale result is multiplied by a factor set by relationship: 0 for spouses, partners
        // and direct descendants, rising to 6 for anyone not listed. For example, a sibling with
        // 650 pays 1950.
        switch (eDOR)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
                nMultiplier = 0.0m;
                break;
            case EnmDegreeOfRelationship.Parent:
                nMultiplier = 1.0m;
                break;
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.Stepchild:
                nMultiplier = 2.0m;
                break;
            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.HalfSibling:
                nMultiplier = 3.0m;
                break;
            case EnmDegreeOfRelationship.Stepparent:
                nMultiplier = 4.0m;
                break;
            case EnmDegreeOfRelationship.Nephew:
            case EnmDegreeOfRelationship.Grandnephew:
            case EnmDegreeOfRelationship.Uncle:
                nMultiplier = 5.0m;
                break;
            default:
                nMultiplier = 6.0m;
                break;
        }

        nCommonTariffValue += nScaleValue * nMultiplier;
        return nCommonTariffValue;
    }
}
