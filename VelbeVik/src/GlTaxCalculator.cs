/*
 * Computes one canton's tax amounts and rates for a single tax year by overriding hooks of
 * CantonTaxBase, reading fixed values from CantonParams and bracket scales from ScaleData. Most
 * legal-body methods first check the tax year and entity type, returning zero or a flat factor for
 * holding, domiciliary and management companies from 2011 on, and otherwise defer to the base
 * class or to CalculateLegalBodyTaxG. CalculateLegalBodyTaxC routes into CalculateLegalBodyTaxG,
 * and CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG twice to get the profit tax it may
 * credit against capital tax. Income, capital, wealth and profit inputs pass through
 * ApplyScaleRounding before any scale or rate is applied.
 */
using Providence.Calculation.Data;
using System;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Models;

/// <summary>
/// Canton-specific calculator; every override reads TaxYear, so one instance serves exactly one
/// year.
/// </summary>
internal class GlTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// Hands the fixed canton code "GL" and all other arguments unchanged to the base constructor.
    /// </summary>
    public GlTaxCalculator(int taxYear, XElement taxRateData, bool is_test, TaxCalculator taxCalculator)
        : base("GL", taxYear, taxRateData, is_test, taxCalculator)
    {
    }

    /// <summary>
    /// The result depends only on year and entity type: from 2011 the three listed company types
    /// get a factor of 1, and every other case gets CantonParams.LegalPersonRate.
    /// </summary>
    public override decimal GetLegalBodyTaxRate(EnmTaxKindLegal taxKind, EnmLegalBodyType entityType)
    {
        if (TaxYear >= 2011)
        {
            switch (entityType)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    return 1m;
            }
        }

        return CantonParams.LegalPersonRate;
    }

    /// <summary>
    /// From 2011 the three listed company types get a rate of zero; all other year and type
    /// combinations use the base class rate.
    /// </summary>
    public override decimal GetLegalBodyRate(string taxSubKind, EnmTaxKindLegal taxKind = EnmTaxKindLegal.Profits, EnmLegalBodyType entityType = EnmLegalBodyType.CorporateEntity)
    {
        if (TaxYear >= 2011)
        {
            switch (entityType)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    return 0m;
            }
        }

        return base.GetLegalBodyRate(taxSubKind, taxKind, entityType);
    }

    /// <summary>
    /// From 2011 this tax is zero for the three listed company types; otherwise the base class
    /// computes it with every argument passed through.
    /// </summary>
    public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams taxParams, EnmLegalBodyType entityType, decimal increaseTaxRate, decimal incomePreinferiorLoss, string progressType, decimal incomeSpecialYearPart = 0, decimal incomePPP = 0, decimal incomePPW = 0, decimal assetsRevaluation = 0, decimal accruedIncome = 0, int age = -1)
    {
        if (TaxYear >= 2011)
        {
            switch (entityType)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    return 0m;
            }
        }

        return base.CalculateLegalBodyTaxB(taxParams, entityType, increaseTaxRate, incomePreinferiorLoss, progressType, incomeSpecialYearPart, incomePPP, incomePPW, assetsRevaluation, accruedIncome, age);
    }

    /// <summary>
    /// Picks an income scale by tariff and year, taxes the rate-determining amount and turns the
    /// result into an average rate. The reduced tariff from 2010 uses splitting: for income 100000
    /// and a divisor of 2, the rate comes from tax on 50000, and if that tax is 4000 the rate is
    /// 0.08 and the result is 8000.0.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams taxParams, EnmTariffIncomeAssets tariff, int numberOfDependents, decimal increaseTaxRate, int applicableYears, int taxedYears, bool isTestTaxPayer)
    {
        // Every branch below assigns a scale, so this default value is never used for the
        // calculation.
        BracketScale scale = default(BracketScale);
        increaseTaxRate = ApplyScaleRounding(increaseTaxRate, EnmScaleType.Income);
        if (increaseTaxRate <= 0m)
        {
            return 0.0m;
        }

        decimal incomePartTaxRated = increaseTaxRate;

        // The non-reduced tariff uses the unmarried scale before 2010 and the all-status scale
        // from 2010; the reduced tariff uses the married scale before 2010.
        if (tariff != EnmTariffIncomeAssets.Reduced)
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, TaxYear < 2010 ? EnmScaleMaritalStatus.Unmarried : EnmScaleMaritalStatus.All, TaxYear, true);
        }
        else if (TaxYear >= 2010)
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
            // Dividing and then rounding can bring a small positive income down to zero, so this
            // is checked again to avoid dividing by zero below.
            incomePartTaxRated = ApplyScaleRounding(increaseTaxRate / CantonParams.SplittingDivisor, EnmScaleType.Income);
            if (incomePartTaxRated <= 0m)
            {
                return 0.0m;
            }
        }
        else
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
        }

        decimal tax = scale.CalculateTax(incomePartTaxRated, 1.0m, false);
        if (!isTestTaxPayer)
        {
            // The average rate from the rate-determining amount is applied to the full income and
            // rounded to one decimal.
            return Math.Round(tax / incomePartTaxRated * increaseTaxRate, 1, MidpointRounding.AwayFromZero);
        }

        // Test taxpayers get the average rate itself, to six decimals, and not an amount.
        return Math.Round(tax / incomePartTaxRated, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Computes profit tax for one entity type. Exempt cases and non-positive profits return zero
    /// before the switch. The rate is based on profitForRate and applied to profit. The result is
    /// either the amount, reduced by reductionShare, or the ratio of tax to profit when returnRate
    /// is set.
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams taxParams, EnmLegalBodyType entityType, decimal profit, decimal capital, decimal profitForRate, decimal taxableCapital, decimal reductionShare, decimal participationShare, bool returnRate)
    {
        profit = ApplyScaleRounding(profit, EnmScaleType.Profit);
        profitForRate = ApplyScaleRounding(profitForRate, EnmScaleType.Profit);
        // The ideal-purpose exemption is tested on the rounded rate-determining profit, so the
        // exemption takes precedence over every entity type.
        if (IsWithinLimit(taxParams.IdealPurpose, profitForRate))
        {
            return 0.0m;
        }

        if (profit <= 0m || profitForRate <= 0m)
        {
            return 0.0m;
        }

        decimal tax;

        switch (entityType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // The progressive tax is passed as a deferred computation, together with profit,
                // to the base method CalculateWithPeriodFactor.
                tax = CalculateWithPeriodFactor(profit, () => CalculateProgressiveProfitTax(profit, profitForRate));
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                tax = CalculateProgressiveProfitTax(profit, profitForRate);
                break;
            case EnmLegalBodyType.HoldingCompany:
                tax = 0.0m;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                // Below MinProfitAssociation the whole tax is zero, not only the part under the
                // threshold; at or above it, all of profit is taxed at the flat rate.
                if (profitForRate >= CantonParams.MinProfitAssociation)
                {
                    tax = profit * CantonParams.ProfitTaxRate;
                }
                else
                {
                    tax = 0.0m;
                }

                break;
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                tax = profit * CantonParams.ProfitTaxRate;
                break;
            default:
                tax = 0.0m;
                break;
        }

        if (returnRate)
        {
            // profit is above zero here, because the earlier guard returns for zero or negative
            // profit, so this division cannot divide by zero.
            tax /= profit;
        }
        else if (entityType != EnmLegalBodyType.LegalBodyAtSpecialRate)
        {
            // The reduction share scales the tax down proportionally (a share of 0.3 keeps 70
            // percent); tax at the special rate is not reduced here.
            tax *= decimal.One - reductionShare;
        }

        return tax;
    }

    /// <summary>
    /// Two-bracket profit tax whose rate is set by profitForRate and applied to profit. Example:
    /// limit 100000, rates 0.05 and 0.1, profitForRate 150000 gives 5000 + 5000 = 10000, an average
    /// of about 0.0667; applied to a profit of 120000 this gives 8000.
    /// </summary>
    private decimal CalculateProgressiveProfitTax(decimal profit, decimal profitForRate)
    {
        if (profitForRate > CantonParams.ProfitTaxLimit)
        {
            decimal tax = (decimal)CantonParams.ProfitTaxLimit * CantonParams.ProfitTaxRate + (profitForRate - (decimal)CantonParams.ProfitTaxLimit) * CantonParams.ProfitTaxRateHigh;

            return tax / profitForRate * profit;
        }

        // At or below the limit, the lower rate applies to the whole profit.
        return profit * CantonParams.ProfitTaxRate;
    }

    /// <summary>
    /// Property gain tax. The scale's average rate for the gain is lowered by a holding-period
    /// reduction (at least 5 years) or raised by an increment (under 4 years). A holding period of
    /// exactly 4 years gets neither. Example: base rate 0.2 with a reduction of 0.3 gives 0.14;
    /// with an increment of 0.25 it gives 0.25.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal gain, int holdingYears, int holdingMonths = 0, bool isBusinessProperty = false, int ownerCount = 0, decimal ownershipShare = 1m, decimal taxableShare = 1m, bool returnRate = false)
    {
        if (gain <= 0m)
        {
            return 0.0m;
        }

        decimal rate = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(gain, 1.0m, false) / gain;

        decimal reduction;
        if (holdingYears < 5)
        {
            reduction = 0.0m;
        }
        else
        {
            reduction = ScaleData.FindBracketScale(EnmScaleType.PropertyGainReduction, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(holdingYears);
        }

        decimal increment;
        if (holdingYears < 4)
        {
            increment = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(holdingYears);
        }
        else
        {
            increment = 0.0m;
        }

        // Both factors are applied to the rate, so the returned amount is this adjusted rate times
        // the gain.
        rate = rate * (decimal.One - reduction) * (decimal.One + increment);
        if (!returnRate)
        {
            return rate * gain;
        }

        return rate;
    }

    /// <summary>
    /// Capital tax. Rate-based tax on capitalForRate, then the participation adjustment and day
    /// proration, then scaling to actual capital and the minimum tax. Finally the optional credit
    /// of profit tax from CalculateLegalBodyTaxG. With returnRate the plain rate is returned before
    /// any of these adjustments.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams taxParams, EnmLegalBodyType entityType, decimal profit, decimal capital, decimal specialRateProfit = 0m, decimal profitForRate = 0m, decimal capitalForRate = 0m, decimal reductionShare = 0m, decimal participationShare = 0m, int days = -1, bool returnRate = false)
    {
        capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
        capitalForRate = ApplyScaleRounding(capitalForRate, EnmScaleType.Capital);
        // When no separate rate base is given, the rounded capital itself determines the rate and
        // exemption.
        if (capitalForRate == 0m)
        {
            capitalForRate = capital;
        }

        // capitalForRate already holds capital at this point if no rate base was given, so the
        // exemption is tested on the same base as the rate.
        if (IsWithinSecondLimit(taxParams.IdealPurpose, capitalForRate == 0m ? capital : capitalForRate))
        {
            return 0.0m;
        }

        decimal minimumTax;
        decimal tax;

        switch (entityType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                tax = capitalForRate * CantonParams.CapitalTaxRate;
                minimumTax = 0.0m;
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                tax = capitalForRate * CantonParams.CapitalTaxRateMixed;
                minimumTax = CantonParams.MinTaxCompany;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // Below MinCapitalAssociation the whole capital tax is zero; this group also never
                // gets a minimum tax.
                if (capitalForRate >= CantonParams.MinCapitalAssociation)
                {
                    tax = capitalForRate * CantonParams.CapitalTaxRate;
                }
                else
                {
                    tax = 0.0m;
                }

                minimumTax = 0.0m;
                break;
            default:
                tax = 0.0m;
                minimumTax = 0.0m;
                break;
        }

        if (returnRate)
        {
            if (capitalForRate != 0.0m)
            {
                tax /= capitalForRate;
            }
            else
            {
                tax = 0.0m;
            }

            return tax;
        }

        if (BaseRateValue > 0m)
        {
            // The participation share of the tax is reduced by BaseRateValue. Example: tax 1000,
            // share 0.4, BaseRateValue 0.5 gives 600 + 200 = 800.
            tax = tax * (decimal.One - participationShare) + tax * participationShare * (decimal.One - BaseRateValue);
        }

        // A negative days value (the default -1) skips proration. Otherwise tax and minimum are
        // both scaled by days over the fiscal year length, so 90 days of a 360-day year keep a
        // quarter.
        if (days >= 0)
        {
            tax = tax / GetDaysInFiscalYear() * days;
            minimumTax = minimumTax / GetDaysInFiscalYear() * days;
        }

        // Profit tax is computed whether or not the credit below applies. The special-rate amount
        // serves as its own rate base, so a zero specialRateProfit adds nothing, because
        // CalculateLegalBodyTaxG returns zero for it.
        decimal profitTax = CalculateLegalBodyTaxG(taxParams, entityType, profit, capital, profitForRate, capitalForRate, reductionShare, participationShare, false);
        profitTax += CalculateLegalBodyTaxG(taxParams, EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, capital, specialRateProfit, capitalForRate, reductionShare, participationShare, false);

        if (capitalForRate != 0m)
        {
            // The tax was computed on the rate base, so this rescales it to the actual capital.
            tax = tax / capitalForRate * capital;
        }

        // The floor is applied after proration and rescaling, so a prorated period is compared
        // with a prorated minimum.
        if (tax < minimumTax)
        {
            tax = minimumTax;
        }

        // Profit tax is subtracted from capital tax and floored at zero; for example, capital tax
        // 3000 against profit tax 5000 gives 0.
        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            tax -= profitTax;
            if (tax < 0m)
            {
                tax = 0.0m;
            }
        }

        return tax;
    }

    /// <summary>
    /// Wealth tax at the flat rate CantonParams.WealthTaxRateAlt; tariff, dependents and years do
    /// not affect it. The amount is rounded to one decimal, while the rate is returned unrounded.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int numberOfDependents, decimal assets, int applicableYears, bool returnRate = false)
    {
        assets = ApplyScaleRounding(assets, EnmScaleType.Assets);
        if (assets <= 0.0m)
        {
            return 0.0m;
        }

        decimal rate = CantonParams.WealthTaxRateAlt;
        if (!returnRate)
        {
            return Math.Round(assets * rate, 1, MidpointRounding.AwayFromZero);
        }

        return rate;
    }

    /// <summary>
    /// Amounts below 5000 are dropped entirely rather than reduced; from 5000 up they pass
    /// unchanged. With isGrantedAspect1 the ratio is returned instead: 1 from 5000 up, 0 below it
    /// or when baseAmount is zero.
    /// </summary>
    public override decimal CalculateFlaggedAmount(decimal baseAmount, int typeYearWorked, int seniorityBonusYears, bool toBeSoldInMonth = false, bool isGrantedAspect1 = false, bool isWorkingForADay = false)
    {
        decimal amount = baseAmount;
        if (amount < 5000.0m)
        {
            amount = 0.0m;
        }

        if (isGrantedAspect1)
        {
            return baseAmount != 0m ? amount / baseAmount : 0.0m;
        }

        return amount;
    }

    /// <summary>
    /// Delegates to CalculateLegalBodyTaxG with the arguments in position order.
    /// incomeSpecialYearIncomePPP becomes profitForRate and incomeSpecialYearPart becomes the
    /// reduction share, so omitting PPP yields zero. The three listed company types (from 2011) and
    /// the association group keep the full result; all others are multiplied by LegalPersonRate.
    /// </summary>
    public override decimal CalculateLegalBodyTaxC(TaxesLegalBodiesParams taxParams, EnmLegalBodyType entityType, decimal incomePreinferiorLoss, decimal incomeSpecialYearIncome, decimal incomeSpecialYearIncomePPP = 0m, decimal incomeSpecialYearIncomePPW = 0m, decimal incomeSpecialYearPart = 0m, decimal incomeSpecialYearPart3 = 0m)
    {
        if (TaxYear >= 2011)
        {
            switch (entityType)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.ManagementCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                    return CalculateLegalBodyTaxG(taxParams, entityType, incomePreinferiorLoss, incomeSpecialYearIncome, incomeSpecialYearIncomePPP, incomeSpecialYearIncomePPW, incomeSpecialYearPart, incomeSpecialYearPart3, false);
            }
        }

        if (entityType == EnmLegalBodyType.Association || entityType == EnmLegalBodyType.Foundation || entityType == EnmLegalBodyType.CollectiveCapitalInvestments || entityType == EnmLegalBodyType.OtherLegalBody)
        {
            return CalculateLegalBodyTaxG(taxParams, entityType, incomePreinferiorLoss, incomeSpecialYearIncome, incomeSpecialYearIncomePPP, incomeSpecialYearIncomePPW, incomeSpecialYearPart, incomeSpecialYearPart3, false);
        }

        return CalculateLegalBodyTaxG(taxParams, entityType, incomePreinferiorLoss, incomeSpecialYearIncome, incomeSpecialYearIncomePPP, incomeSpecialYearIncomePPW, incomeSpecialYearPart, incomeSpecialYearPart3, false) * CantonParams.LegalPersonRate;
    }

    /// <summary>
    /// Zero for the three listed company types from 2011 and for the association group in every
    /// year; otherwise the base class computes it.
    /// </summary>
    public override decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams taxParams, EnmLegalBodyType entityType, decimal incomePreinferiorLoss, decimal incomeSpecialYearIncome, string progressType, decimal incomeSpecialYearIncomePPP = 0m, decimal incomeSpecialYearIncomePPW = 0m, decimal incomeSpecialYearPart = 0m, decimal incomeSpecialYearPart3 = 0m)
    {
        if (TaxYear >= 2011)
        {
            switch (entityType)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    return 0m;
            }
        }

        if (entityType == EnmLegalBodyType.Association || entityType == EnmLegalBodyType.Foundation || entityType == EnmLegalBodyType.CollectiveCapitalInvestments || entityType == EnmLegalBodyType.OtherLegalBody)
        {
            return 0m;
        }

        return base.CalculateLegalBodyTaxA(taxParams, entityType, incomePreinferiorLoss, incomeSpecialYearIncome, progressType, incomeSpecialYearIncomePPP, incomeSpecialYearIncomePPW, incomeSpecialYearPart, incomeSpecialYearPart3);
    }

    /// <summary>
    /// Same routing as CalculateLegalBodyTaxA: zero for the excluded types, otherwise the base
    /// class result.
    /// </summary>
    public override decimal CalculateLegalBodyTaxE(TaxesLegalBodiesParams taxParams, EnmLegalBodyType entityType, decimal incomePreinferiorLoss, decimal incomeSpecialYearIncome, string progressType, decimal incomeSpecialYearIncomePPP = 0m, decimal incomeSpecialYearIncomePPW = 0m, decimal incomeSpecialYearPart = 0m, decimal incomeSpecialYearPart3 = 0m)
    {
        if (TaxYear >= 2011)
        {
            switch (entityType)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    return 0m;
            }
        }

        if (entityType == EnmLegalBodyType.Association || entityType == EnmLegalBodyType.Foundation || entityType == EnmLegalBodyType.CollectiveCapitalInvestments || entityType == EnmLegalBodyType.OtherLegalBody)
        {
            return 0m;
        }

        return base.CalculateLegalBodyTaxE(taxParams, entityType, incomePreinferiorLoss, incomeSpecialYearIncome, progressType, incomeSpecialYearIncomePPP, incomeSpecialYearIncomePPW, incomeSpecialYearPart, incomeSpecialYearPart3);
    }

    /// <summary>
    /// Pension capital tax. From 2010 a flat MinPensionRate applies. Earlier years build an average
    /// rate from one-twentieth of the payout through the income brackets, floored at
    /// MinPensionRate. The rate is applied only to incomeTaxableAccruals and rounded to 2 decimals,
    /// or returned to 6 decimals when which is set.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int numberOfDependents, decimal incomeTaxableAccruals, string payoutKey, bool which = false)
    {
        if (incomeTaxableAccruals <= 0m)
        {
            return 0.0m;
        }

        decimal innerResult = 0.0m;

        if (TaxYear >= 2010)
        {
            innerResult = CantonParams.MinPensionRate;
        }
        else
        {
            decimal payoutAmount = incomeTaxableAccruals;
            // Earlier payouts read from payoutKey raise the amount that sets the rate, but not the
            // amount the rate is finally applied to.
            if (CantonParams.PensionCumulativeYears > 0)
            {
                payoutAmount += ParseAuszahlungsParam(payoutKey, Level.Three, 1);
            }

            if (numberOfDependents == 2 && CantonParams.PensionCumulativeCouple)
            {
                payoutAmount += ParseAuszahlungsParam(payoutKey, Level.Three, 2);
            }

            decimal annualAmount = payoutAmount / 20m;
            decimal remaining = annualAmount;

            BracketScale scale;
            if (tariff != EnmTariffIncomeAssets.Reduced)
            {
                scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);
            }
            else
            {
                scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
            }

            // Each point is a bracket of width X taxed at rate Y; a bracket that cannot be filled,
            // or one with width 0, takes the remainder and ends the loop. Example: (10000, 0),
            // (20000, 0.02), (0, 0.05) with 45000 gives 0 + 400 + 750 = 1150.
            foreach (ScalePoint point in scale.Brackets)
            {
                if (remaining >= point.X && point.X > 0.0m)
                {
                    innerResult += point.X * point.Y;
                    remaining -= point.X;
                    continue;
                }

                innerResult += remaining * point.Y;
                break;
            }

            // Turns the bracket tax into an average rate; a zero annual amount leaves innerResult
            // at zero, and the floor below then sets it.
            if (annualAmount > 0m)
            {
                innerResult /= annualAmount;
            }

            if (innerResult < CantonParams.MinPensionRate)
            {
                innerResult = CantonParams.MinPensionRate;
            }
        }

        if (!which)
        {
            return Math.Round(innerResult * incomeTaxableAccruals, 2, MidpointRounding.AwayFromZero);
        }

        return Math.Round(innerResult, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Flat PensionTaxRate on the given amount; the tariff does not affect the result.
    /// </summary>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal incomePartTaxRated)
    {
        return incomePartTaxRated * CantonParams.PensionTaxRate;
    }

    /// <summary>
    /// Looks up taxRateKey in CantonData and formats the label for the current tax year;
    /// isLowerIncome is not used.
    /// </summary>
    public override string FormatText(string taxRateKey, bool isLowerIncome = false)
    {
        return FormatCoefficientLabel(CantonData.FindByName(taxRateKey), TaxYear);
    }

    /// <summary>
    /// Before 2005, married and registered partners or non-positive gains get zero only when months
    /// is also zero or less. Otherwise the amount comes from the low-income deduction scale. From
    /// 2005 it is a fixed 2000 for unpartnered cases with positive months and
    /// incomeSpecialYearPart3 of at most 30000. In both periods nothing is given when
    /// incomePartTaxRated6 is above 300000; exactly 300000 still qualifies.
    /// </summary>
    public override decimal CalculatePartnershipAmount(EnmPartnership partners, decimal incomeRealizationGains, decimal incomePreinferiorLoss, decimal incomeSpecialYearPart, decimal incomeSpecialYearPart3, decimal incomePartTaxRated6 = 0m, int months = 0)
    {
        if (TaxYear < 2005)
        {
            if ((partners == EnmPartnership.Married || partners == EnmPartnership.RegisteredPartnership || incomeRealizationGains <= decimal.Zero) && months <= 0)
            {
                return 0.0m;
            }

            if (incomePartTaxRated6 > 300000.0m)
            {
                return 0.0m;
            }

            return ScaleData.FindBracketScale(EnmScaleType.DeductionLowIncomes, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody).FindRate(incomeSpecialYearPart3);
        }

        if (partners == EnmPartnership.Married || partners == EnmPartnership.RegisteredPartnership)
        {
            return 0.0m;
        }

        if (months <= 0 || incomePartTaxRated6 > 300000.0m)
        {
            return 0.0m;
        }

        if (incomeSpecialYearPart3 <= 30000.0m)
        {
            return 2000.0m;
        }

        return 0.0m;
    }

    /// <summary>
    /// Fixed deductions by relationship: 50000 for a parent, 100000 for a stepchild or foster
    /// child, and 10000 for every other relationship, including spouse and child.
    /// </summary>
    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship relationship, bool isLowerIncome = false)
    {
        if (relationship == EnmDegreeOfRelationship.Parent)
        {
            return 50000.0m;
        }

        if (relationship == EnmDegreeOfRelationship.Stepchild || relationship == EnmDegreeOfRelationship.FosterChild)
        {
            return 100000.0m;
        }

        return 10000.0m;
    }

    /// <summary>
    /// Gift and inheritance tax. Zero unless the canton payee flag and a gift or heritage flag are
    /// set. A relationship rate, multiplied by an amount tier, applies to the whole declared
    /// amount; the result then gets the InheritanceBaseTax surcharge. Example: sibling 0.04 on
    /// 500000 doubles to 0.08, giving 40000 before the surcharge.
    /// </summary>
    public override decimal CalculatePayeeTax(EnmTaxKind taxType, EnmTaxPayee taxPayee, string bfi, decimal donationDeclaredProperty, EnmDegreeOfRelationship relationship, decimal donationDeclaredProcedure = decimal.Zero)
    {
        decimal tax = 0.0m;

        if (!taxPayee.HasFlag(EnmTaxPayee.Canton))
        {
            // tax is still zero here, so the surcharge factor leaves the result at zero.
            return tax * (decimal.One + CantonParams.InheritanceBaseTax);
        }

        if (!taxType.HasFlag(EnmTaxKind.Gift) && !taxType.HasFlag(EnmTaxKind.Heritage))
        {
            return tax * (decimal.One + CantonParams.InheritanceBaseTax);
        }

        decimal rate;
        switch (relationship)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
                // Close family pays nothing, because a zero rate stays zero under every tier
                // multiplier.
                rate = 0.0m;
                break;
            case EnmDegreeOfRelationship.Parent:
            case EnmDegreeOfRelationship.Grandparent:
                rate = 0.025m;
                break;
            case EnmDegreeOfRelationship.LifePartner:
            case EnmDegreeOfRelationship.Sibling:
                rate = 0.04m;
                break;
            case EnmDegreeOfRelationship.HalfSibling:
                rate = 0.05m;
                break;
            case EnmDegreeOfRelationship.ParentInLaw:
            case EnmDegreeOfRelationship.SiblingInLaw:
            case EnmDegreeOfRelationship.ChildInLaw:
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.Stepparent:
            case EnmDegreeOfRelationship.FosterChild:
            case EnmDegreeOfRelationship.FosterParent:
                rate = 0.06m;
                break;
            case EnmDegreeOfRelationship.Nephew:
            case EnmDegreeOfRelationship.Uncle:
                rate = 0.07m;
                break;
            case EnmDegreeOfRelationship.StepUncle:
            case EnmDegreeOfRelationship.StepNephew:
                rate = 0.08m;
                break;
            case EnmDegreeOfRelationship.Grandnephew:
            case EnmDegreeOfRelationship.Cousin:
                rate = 0.09m;
                break;
            case EnmDegreeOfRelationship.Relationship14:
            case EnmDegreeOfRelationship.Relationship15:
            case EnmDegreeOfRelationship.Relationship16:
            case EnmDegreeOfRelationship.Relationship17:
            case EnmDegreeOfRelationship.Relationship18:
            case EnmDegreeOfRelationship.Stepsibling:
            case EnmDegreeOfRelationship.StepGrandchild:
            default:
                rate = 0.1m;
                break;
        }

        // The tiers use strict comparisons, so exactly 400000 gets the 1.5 multiplier and exactly
        // 200000 none; the chosen multiplier applies to the whole amount, not only the part above
        // the threshold.
        if (donationDeclaredProperty > 2000000.0m)
        {
            rate *= 2.5m;
        }
        else if (donationDeclaredProperty > 400000.0m)
        {
            rate *= 2.0m;
        }
        else if (donationDeclaredProperty > 200000.0m)
        {
            rate *= 1.5m;
        }

        tax += donationDeclaredProperty * rate;
        // The surcharge is applied on top of the computed tax, so a base tax of 0.1 gives a total
        // of 1.1 times the tax.
        return tax * (decimal.One + CantonParams.InheritanceBaseTax);
    }
}
