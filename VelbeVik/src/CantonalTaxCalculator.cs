/*
 * Computes the canton's tax amounts through overrides of CantonTaxBase. It covers income and asset
 * tariffs from bracket scales, legal-body profit and capital tax, real-estate gain rates that fall
 * with the holding period, a cap on asset tax against investment income, pension capital tax, and
 * gift and heritage tax. Most methods first pass their base through ApplyScaleRounding, then read
 * a scale from ScaleData or rates from CantonParams, and branch on TaxYear (2008, 2010, 2019,
 * 2023) to pick a rule set. Municipal variants compare the municipality name with MainLocation and
 * return the full amount, zero or a scaled amount. CalculateLegalBodyTaxH calls
 * CalculateLegalBodyTaxG for profit tax, CalculateScaledAmountWithFlag calls
 * CalculateFlaggedAmount for a factor, and CalculateAssetsDeduction calls back into TaxCalculator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models;

internal class CantonalTaxCalculator : CantonTaxBase
{
    private readonly static ILogger Log = LogManager.GetLogger(typeof(CantonalTaxCalculator));

    /// <summary>
    /// Passes the fixed code "BS" to the base with the year, config, aliquot flag and calculator;
    /// ScaleData, CantonParams, CantonData and TaxYear are all read from the base.
    /// </summary>
    public CantonalTaxCalculator(int year, XElement config, bool aliquot, TaxCalculator calculator) : base("BS", year, config,
        aliquot, calculator)
    {
    }

    /// <summary>
    /// Negative bases become 0 before the flat-rate check, so a flat-rate canton also never gets a
    /// negative base. Property gains go to DateMath.FloorToMultiple with step 100, and every other
    /// scale type goes to the base rounding.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal baseValue, EnmScaleType scaleType)
    {
        if (baseValue < 0) return 0;

        if (this.IsFlatRate) return baseValue;

        if (scaleType == EnmScaleType.PropertyGain)
            return DateMath.FloorToMultiple(baseValue, 100);

        return base.ApplyScaleRounding(baseValue, scaleType);
    }

    /// <summary>
    /// Picks the Married income scale for the Reduced tariff and the Unmarried scale otherwise,
    /// then multiplies the scale's tax by NaturalPersonRate. The amount is rounded to 1 decimal;
    /// with rateOnly the method returns tax per unit of base, rounded to 6 decimals. Example: a
    /// scale tax of 5,000 on a base of 50,000 with a rate of 1.0 gives 5,000.0, or 0.1 as a rate.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams additionalParam, EnmTariffIncomeAssets taxType,
        int index, decimal baseValue, int numChildren, int numPeriods, bool rateOnly)
    {
        baseValue = this.ApplyScaleRounding(baseValue, EnmScaleType.Income);

        // The check comes after rounding, so a base that rounds to zero returns 0 here and the
        // division by baseValue at the end never sees zero.
        if (baseValue <= 0) return 0;

        BracketScale scale;
        if (taxType == EnmTariffIncomeAssets.Reduced)
            scale = this.ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.Married, this.TaxYear, true);
        else
            scale = this.ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.Unmarried, this.TaxYear, true);

        var ret = scale.CalculateTax(baseValue, 1.0m, false) * this.CantonParams.NaturalPersonRate;

        if (!rateOnly)
            return Math.Round(ret, 1, MidpointRounding.AwayFromZero);

        return Math.Round(ret / baseValue, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Profit and equity are both rounded with the Profit scale. An ideal-purpose body within the
    /// IsWithinLimit bound for its equity pays nothing, and so does zero or negative profit or
    /// equity. Each legal form then picks its rule. The result is clamped at 0. With rateOnly it is
    /// divided by profit, which the earlier check keeps positive, and the late-filing reduction is
    /// skipped. Otherwise every form except the special-rate one is multiplied by 1 -
    /// rateLateFiling.
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams param, EnmLegalBodyType legalBodyType, decimal taxableProfit,
        decimal taxableCapital, decimal equity, decimal totalCapital,
        decimal rateLateFiling, decimal participationRate, bool rateOnly)
    {
        taxableProfit = this.ApplyScaleRounding(taxableProfit, EnmScaleType.Profit);
        equity = this.ApplyScaleRounding(equity, EnmScaleType.Profit);

        if (this.IsWithinLimit(param.IdealPurpose, equity)) return 0;

        if (taxableProfit <= 0 || equity <= 0) return 0;

        decimal numPayable;
        switch (legalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // The special-rate profit is routed through the base CalculateWithPeriodFactor,
                // which receives the standard computation as a delegate instead of its value.
                numPayable = this.CalculateWithPeriodFactor(taxableProfit, () => this.TaxesLegalBodyStd(param, taxableProfit, equity));

                break;

            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.HoldingRegular:
            case EnmLegalBodyType.CollectiveCapitalInvestments:

                // Equity, not taxableCapital, is passed as the amount that TaxesLegalBodyStd
                // splits into rate tiers.
                numPayable = this.TaxesLegalBodyStd(param, taxableProfit, equity);
                break;

            // Holding companies get no profit tax from this method; their capital tax in
            // CalculateLegalBodyTaxH carries the MinTaxCompany floor.
            case EnmLegalBodyType.HoldingCompany:

                numPayable = 0;
                break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:

                // Before 2019, tax on equity above MinProfitAssociation is spread over profit in
                // proportion. Example: equity 50,000, minimum 10,000 and rate 0.1 give 4,000;
                // 4,000 / 50,000 = 0.08, times a profit of 20,000 gives 1,600. Equity below the
                // minimum gives a negative value, which is clamped to 0 below.
                if (this.TaxYear < 2019)
                {
                    numPayable = (equity - this.CantonParams.MinProfitAssociation) *
                                 this.CantonParams.ProfitTaxRate;

                    numPayable = (numPayable / equity) * taxableProfit;
                }
                else
                {
                    numPayable = this.TaxesLegalBodyStd(param, taxableProfit, equity);
                }

                break;

            default:

                numPayable = 0;

                break;
        }

        if (numPayable < 0) numPayable = 0;

        if (rateOnly)
            numPayable /= taxableProfit;
        else if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
            numPayable *= 1 - rateLateFiling;

        return numPayable;
    }

    /// <summary>
    /// Standard Legal body calculation
    /// </summary>
    private decimal TaxesLegalBodyStd(TaxesLegalBodiesParams param, decimal taxableProfit, decimal taxableCapital)
    {
        // Splits the tier base at ProfitTaxLimit, taxes the lower part at ProfitTaxRate and the
        // rest at ProfitTaxRateHigh, and applies the blended rate to profit. Example: a base of
        // 150,000, a limit of 100,000 and rates 0.1 and 0.2 give (10,000 + 10,000) / 150,000 ≈
        // 0.1333 times profit. Callers pass only a positive base, so the division is defined.
        var rateCompanies = this.CantonParams.ProfitTaxRate;
        var rateUpperTier = this.CantonParams.ProfitTaxRateHigh;
        int thresholdUpperTier = this.CantonParams.ProfitTaxLimit;

        // Before 2019 the rate depends on param.LegalForm, not on the legalBodyType the caller
        // switched on. Except for the two listed forms, capital / ProportionalCapital is added to
        // the rate, and the sum is cut to 4 decimals. A tiny 0.000001 is added before the cut, so
        // a value that falls a hair below a four-decimal step is not cut to the step below.
        // Example: 0.05 + 200,000 / 4,000,000 gives 0.1. A result above MaxProfitTaxRate, or a
        // ProportionalCapital of zero, is set to that maximum.
        if (this.TaxYear < 2019)
        {
            var legalForm = param.LegalForm;

            if (legalForm != EnmLegalBodyType.OtherLegalBody &&
                legalForm != EnmLegalBodyType.CollectiveCapitalInvestments)
            {
                if (param.ProportionalCapital > 0)
                    rateCompanies = Math.Floor((rateCompanies +
                                                taxableCapital / param.ProportionalCapital + 0.000001m) * 10000) / 10000;

                if (rateCompanies > this.CantonParams.MaxProfitTaxRate ||
                    param.ProportionalCapital == 0)
                    rateCompanies = this.CantonParams.MaxProfitTaxRate;
            }

            // Both tiers get the same rate before 2019, so the tier split below changes nothing
            // and the result is profit times rateCompanies.
            rateUpperTier = rateCompanies;
        }

        var amountLowerTier = Math.Min(taxableCapital, thresholdUpperTier);
        var amountUpperTier = Math.Max(0, taxableCapital - amountLowerTier);
        var averageRate = (amountLowerTier * rateCompanies + amountUpperTier * rateUpperTier) / taxableCapital;

        return taxableProfit * averageRate;
    }

    /// <summary>
    /// Returns the real-estate gain rate, or rate times the rounded gain. relativeBase compares the
    /// gain with the value CalculateFlaggedAmount gives for 1,000. From 2023 that value is 1,000
    /// itself, so relativeBase is the gain / 1,000. Before 2023 it is the reduced value; for
    /// example, 10 held years give 850. relativeBase only weakens the child reduction as gains
    /// grow.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal param, int numYears, int numMonths = 0,
        bool minToTax = false, int numChildrenFromFirst = 0, decimal numPersons = 1, decimal numAllChildren = 1, bool rateOnly = false)
    {
        decimal rate = 0;

        param = this.ApplyScaleRounding(param, EnmScaleType.PropertyGain);

        if (param <= 0) return 0;

        var reductionFactor = this.CalculateFlaggedAmount(1000, numYears, numMonths, false, false, false);
        var relativeBase = reductionFactor != 0 ? param / reductionFactor : param;

        // Before 2023 the standard rate starts at 0.6 and, from 3 years on, drops 0.005 for each
        // month beyond 36, with a floor of 0.3. Example: 5 years 6 months is 66 - 36 = 30 months,
        // so 0.6 - 0.15 = 0.45. Holding under 3 years keeps 0.6, and minToTax fixes 0.3.
        if (this.TaxYear < 2023)
        {
            if (minToTax)
            {
                rate = 0.3m;
            }
            else
            {
                rate = 0.6m;

                if (numYears >= 3)
                {
                    rate -= (numYears * 12 + numMonths - 36) * 0.005m;

                    if (rate < 0.3m) rate = 0.3m;
                }

                // Children lower the rate by their share of persons + children + relativeBase,
                // weighted by 1.5 from 2008. Example: rate 0.45, 1 person, 1 child and a
                // relativeBase of 98 give 1 / 100 × 1.5 × 0.45 = 0.00675, so the rate is 0.44325.
                // The result never goes below 0.3, and a rate already at 0.3 is left alone.
                if (numPersons + numAllChildren + relativeBase > 0 && rate > 0.3m)
                {
                    decimal share;

                    if (this.TaxYear < 2008)
                        share = numAllChildren / (numPersons + numAllChildren + relativeBase) * rate;
                    else
                        share = numAllChildren / (numPersons + numAllChildren + relativeBase) * 1.5m * rate;

                    rate -= share;

                    if (rate < 0.3m) rate = 0.3m;
                }
            }
        }
        else if (minToTax)
        {
            // From 2023, with minToTax: 0.3 under 5 years, then 0.009 less for each year from 5
            // through numYears, and a flat 0.12 from 24 years on. Example: 10 years is 6 steps, so
            // 0.3 - 0.054 = 0.246.
            if (numYears < 5)
            {
                rate = 0.3m;
            }
            else if (numYears < 24)
            {
                rate = 0.3m;

                for (var year = 5; year <= numYears; year++)
                    rate -= 0.009m;
            }
            else
            {
                rate = 0.12m;
            }
        }
        else
        {
            // From 2023, the standard rate starts at 0.6. It drops 0.039 for each year from 5 to
            // 14 and 0.009 for each year from 15 on. Example: 10 years give 0.6 - 6 × 0.039 =
            // 0.366, and 23 years give 0.6 - 0.39 - 0.081 = 0.129. From 24 years the rate is 0.12.
            if (numYears < 5)
            {
                rate = 0.6m;
            }
            else if (numYears < 24)
            {
                rate = 0.6m;

                var yearlyReduction = 0.039m;

                for (var year = 5; year <= numYears; year++)
                {
                    if (year == 15) yearlyReduction = 0.009m;

                    rate -= yearlyReduction;
                }
            }
            else
            {
                rate = 0.12m;
            }

            // Only rates above 0.3 get the child reduction. That holds below 12 years, since 11
            // years give 0.327 and 12 years give 0.288. The reduced rate is floored at 0.3.
            if (rate > 0.3m)
            {
                var share = numAllChildren / (numPersons + numAllChildren + relativeBase) * 1.5m * rate;

                rate -= share;

                if (rate < 0.3m) rate = 0.3m;
            }
        }

        if (!rateOnly)
            return rate * param;

        return rate;
    }

    /// <summary>
    /// Computes capital tax, then nets it against profit tax. Capital amounts are rounded first.
    /// The ideal-purpose exemption tests totalCapital, or taxableCapital when the total is zero.
    /// With rateOnly the method returns tax per unit of total capital before any participation, day
    /// or profit adjustment. In that case CalculateLegalBodyTaxG is never called.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams param, EnmLegalBodyType legalBodyType, decimal taxableProfit,
        decimal taxableCapital, decimal taxableProfitSpecialRate = 0, decimal equity = 0, decimal totalCapital = 0,
        decimal rateLateFiling = 0, decimal participationRate = 0, int numDays = -1, bool rateOnly = false)
    {
        taxableCapital = this.ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);
        totalCapital = this.ApplyScaleRounding(totalCapital, EnmScaleType.Capital);

        if (this.IsWithinSecondLimit(param.IdealPurpose, totalCapital == 0 ? taxableCapital : totalCapital))
            return 0;

        decimal numPayable;
        decimal minTax;
        switch (legalBodyType)
        {
            // All three branches tax the rounded total capital at CapitalTaxRate. They differ only
            // in the minimum tax and, for the last group, in the CapitalTaxLimit threshold, where
            // capital at or above the limit is taxed in full and below it pays nothing.
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:

                numPayable = totalCapital * this.CantonParams.CapitalTaxRate;
                minTax = 0;
                break;

            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:

                numPayable = totalCapital * this.CantonParams.CapitalTaxRate;
                minTax = this.CantonParams.MinTaxCompany;
                break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:

                if (totalCapital >= this.CantonParams.CapitalTaxLimit)
                    numPayable = totalCapital * this.CantonParams.CapitalTaxRate;
                else
                    numPayable = 0;

                minTax = 0;
                break;

            default:
                numPayable = 0;
                minTax = 0;
                break;
        }

        if (rateOnly)
        {
            if (totalCapital != 0)
                numPayable /= totalCapital;
            else
                numPayable = 0;

            return numPayable;
        }

        // Reduces the participation share of the tax by BaseRateValue, which comes to numPayable ×
        // (1 - participationRate × BaseRateValue). Example: 10,000 with a participation rate of
        // 0.4 and a BaseRateValue of 0.5 gives 6,000 + 2,000 = 8,000.
        if (this.BaseRateValue > 0)
            numPayable = numPayable * (1 - participationRate) + numPayable * participationRate * (1 - this.BaseRateValue);

        // The default numDays of -1 skips pro-rating. Zero days gives zero capital tax, which the
        // minimum-tax step below can still raise.
        if (numDays >= 0)
            numPayable = numPayable / this.GetDaysInFiscalYear() * numDays;

        // The tax is computed on total capital and then allocated to the share given by
        // taxableCapital / totalCapital.
        if (totalCapital != 0)
            numPayable = numPayable / totalCapital * taxableCapital;

        // The second call taxes the special-rate profit, with that profit also passed as its
        // equity. Its result is added to the regular profit tax, so the credit and the minimum
        // below see both.
        var profitTax = this.CalculateLegalBodyTaxG(param, legalBodyType, taxableProfit, taxableCapital, equity,
            totalCapital, rateLateFiling, participationRate, false);
        profitTax += this.CalculateLegalBodyTaxG(param, EnmLegalBodyType.LegalBodyAtSpecialRate, taxableProfitSpecialRate,
            taxableCapital, taxableProfitSpecialRate, totalCapital, rateLateFiling, participationRate, false);

        if (this.CantonParams.CreditProfitAgainstCapitalTax)
        {
            numPayable -= profitTax;

            if (numPayable < 0) numPayable = 0;
        }

        // The minimum applies to capital plus profit tax together, so only the capital part is
        // raised. Example: a minimum of 500 and a profit tax of 300 raise a capital tax of 50 to
        // 200.
        if (numPayable + profitTax < minTax)
            numPayable = minTax - profitTax;

        return numPayable;
    }

    /// <summary>
    /// Mirrors CalculateAdditionalIncomeC on the Assets scale, with no NaturalPersonRate factor.
    /// With rateOnly the result is rounded to 7 decimals.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets taxType, int index, decimal baseValue, int numChildren, bool rateOnly = false)
    {
        baseValue = this.ApplyScaleRounding(baseValue, EnmScaleType.Assets);

        if (baseValue <= 0) return 0;

        BracketScale scale;
        if (taxType == EnmTariffIncomeAssets.Reduced)
            scale = this.ScaleData.FindBracketScale(EnmScaleType.Assets, null, EnmScaleMaritalStatus.Married, this.TaxYear, true);
        else
            scale = this.ScaleData.FindBracketScale(EnmScaleType.Assets, null, EnmScaleMaritalStatus.Unmarried, this.TaxYear, true);

        var ret = scale.CalculateTax(baseValue, 1.0m, false);

        if (!rateOnly)
            return Math.Round(ret, 1, MidpointRounding.AwayFromZero);

        return Math.Round(ret / baseValue, 7, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Two reductions are applied to the canton and municipality asset taxes already held in
    /// results, which are changed in place; the return value is their sum as a negative amount. The
    /// first is low-income relief. The second caps asset plus income tax against investment income,
    /// and it reads the CantonTax already lowered by the first. Each stage returns early when a
    /// value it needs is missing.
    /// </summary>
    public override decimal CalculateAssetsDeduction(TaxesAssetsParams param, TaxesAssetsResults results, decimal additionalAssets)
    {
        decimal ret = 0;

        if (param.AdditionalParams == null) return ret;

        var assets = param.RatedefAssets + additionalAssets;

        if (assets <= 0) return ret;

        if (!param.AdditionalParams.RatedefIncome.HasValue) return ret;

        decimal personReduction = 0;
        // The income limit is 20,000 for the Reduced tariff and 14,000 otherwise. Assets up to
        // 100,000, 200,000 and 400,000 cut the tax by 75%, 50% and 25%; higher assets keep a
        // reduction of 0, which is still written to results. Example: a CantonTax of 1,200 with
        // assets of 150,000 gives a reduction of -600.0, leaving 600.
        decimal incomeLimit = param.Tariff == EnmTariffIncomeAssets.Reduced ? 20000 : 14000;

        if (param.AdditionalParams.RatedefIncome <= incomeLimit)
        {
            if (assets <= 100000)
                personReduction = 0.75m;
            else if (assets <= 200000)
                personReduction = 0.5m;
            else if (assets <= 400000)
                personReduction = 0.25m;

            results.CantonReduction = Math.Round(-results.CantonTax * personReduction, 1, MidpointRounding.AwayFromZero);
            results.CantonTax += results.CantonReduction;
            results.MunicipalityReduction = Math.Round(-results.MunicipalityTax * personReduction, 1, MidpointRounding.AwayFromZero);
            results.MunicipalityTax += results.MunicipalityReduction;

            ret = results.CantonReduction + results.MunicipalityReduction;
        }

        if (!param.AdditionalParams.InvestmentIncome.HasValue) return ret;

        if (!param.AdditionalParams.SocialDeductionsIncome.HasValue) return ret;

        var taxableAssets = param.TaxableAssets + additionalAssets;

        if (taxableAssets == 0) return ret;

        // Recomputes the combined asset tax on the rate-defining assets. A null additional-params
        // argument is passed, so this nested call cannot apply this method's own reductions again.
        var assetsTax = this.TaxCalculator.TaxesAssets(new TaxesAssetsParams(param.Year, param.ShortnameCanton,
            this.MainLocation, param.NumPersons, param.Tariff, assets, param.NumChildrenHalf,
            (TaxesAssetsAdditionalParams)null, EnmDenomination.None, EnmDenomination.None, "", "", param.NumChildren, 0m,
            false, assets, 0m, true, (int?)null, EnmTaxPayee.All)).CantonMunicipalityParishTaxTotal;

        if (assetsTax == 0) return ret;

        var ratedefIncome = param.AdditionalParams.RatedefIncome.Value;
        var socialDeductions = param.AdditionalParams.SocialDeductionsIncome.Value;

        // The part of the privileged dividend given by 1 - CalculateBaseDeduction(false) is
        // removed from investment income. The remainder then loses its share of social deductions.
        // Example: income 80,000, social deductions 20,000 and investment income 10,000 give
        // 20,000 / 100,000 × 10,000 = 2,000, leaving 8,000.
        var investmentIncome = param.AdditionalParams.InvestmentIncome.Value -
                               param.AdditionalParams.PrivilegedDividend.GetValueOrDefault() *
                               (1 - this.CalculateBaseDeduction(false));

        decimal socialShare = 0;

        if (ratedefIncome + socialDeductions != 0)
            socialShare = socialDeductions / (ratedefIncome + socialDeductions) * investmentIncome;

        investmentIncome -= socialShare;

        var incomeTax = this.TaxCalculator.TaxesIncome(new TaxesIncomeParams(param.Year, param.ShortnameCanton,
            this.MainLocation, param.NumPersons, param.Tariff, param.Tariff, 0m, investmentIncome, param.NumChildrenHalf,
            EnmDenomination.None, EnmDenomination.None, param.NameParish, param.NameParishSpouse, param.NumChildren, 0m,
            (TaxesIncomeAdditionalParams)null, false, 0m, ratedefIncome, 0m, 0m, true, (int?)null, false, false, false,
            false, EnmTaxPayee.All)).CantonMunicipalityParishTaxTotal;

        var totalTax = assetsTax + incomeTax;
        // The cap uses the gross investment income, not the net figure used for the income tax
        // above.
        var maxTax = this.CantonParams.MaxWealthRate * param.AdditionalParams.InvestmentIncome.Value;

        if (totalTax < maxTax) return ret;

        // Lowers the asset tax by the amount over the cap, but not below MinIncomeFromWealth ×
        // assets. Example: an asset tax of 3,000, an income tax of 2,000 and a cap of 4,000 give
        // 2,000; a floor of 2,500 raises it back to 2,500, a reduction of -500. When the floor
        // exceeds the current asset tax, nothing is reduced.
        var reducedAssetsTax = assetsTax - (totalTax - maxTax);
        reducedAssetsTax = Math.Max(this.CantonParams.MinIncomeFromWealth * assets, reducedAssetsTax);

        if (reducedAssetsTax > assetsTax) return ret;

        // The reduction is computed on rate-defining assets and scaled to the taxable share.
        // Outside MainLocation, the canton part is multiplied by
        // MunicipalityTaxAddOtherMunicipality and a municipal part is added with the
        // municipality's asset factor. At MainLocation the whole reduction goes to the canton.
        var reduction = (reducedAssetsTax - assetsTax) / assets * taxableAssets;
        var cantonReduction = reduction;
        decimal municipalityReduction = 0;

        if (param.NameMunicipality != this.MainLocation)
        {
            cantonReduction *= this.CantonParams.MunicipalityTaxAddOtherMunicipality;
            municipalityReduction = reduction * this.CalculateTaxByKind(param.NameMunicipality, EnmTaxKind.Asset);
        }

        results.CantonReduction = Math.Round(cantonReduction, 1, MidpointRounding.AwayFromZero);
        // The tax added to is clamped so it cannot drop below zero, but the stored and returned
        // reduction stays the unclamped rounded value.
        results.CantonTax += Math.Max(-results.CantonTax, results.CantonReduction);
        results.MunicipalityReduction = Math.Round(municipalityReduction, 1, MidpointRounding.AwayFromZero);
        results.MunicipalityTax += Math.Max(-results.MunicipalityTax, results.MunicipalityReduction);

        ret += results.CantonReduction + results.MunicipalityReduction;

        return ret;
    }

    /// <summary>
    /// Prior payouts read by ParseAuszahlungsParam are added to the base when cumulation applies:
    /// the first person's payouts when PensionCumulativeYears is positive, and also the second
    /// person's for index 2 when PensionCumulativeCouple is set. Tax on the cumulated total is then
    /// reduced to the current payout's share.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets taxType, int index, decimal baseValue, string payoutParam, bool rateOnly = false)
    {
        if (baseValue <= 0) return 0;

        var total = baseValue;

        if (this.CantonParams.PensionCumulativeYears > 0)
            total += ParseAuszahlungsParam(payoutParam, Level.Three, 1);

        if (index == 2 && this.CantonParams.PensionCumulativeCouple)
            total += ParseAuszahlungsParam(payoutParam, Level.Three, 2);

        var scale = this.ScaleData.FindBracketScale(EnmScaleType.PensionCapital, null, EnmScaleMaritalStatus.All, this.TaxYear, true);

        var remaining = total;
        decimal ret = 0;

        // Each bracket point's X is a band width taxed at rate Y. Full bands are used while the
        // remainder covers them; a band the remainder doesn't fill, or any point with X of 0,
        // takes the rest and ends the walk. Example: bands (100,000, 0.02), (100,000, 0.03), (0,
        // 0.04) on 250,000 give 2,000 + 3,000 + 2,000 = 7,000. Then 7,000 / 250,000 × a current
        // payout of 200,000 gives 5,600.
        foreach (var point in scale.Brackets)
        {
            if (remaining >= point.X && point.X > 0)
            {
                ret += point.X * point.Y;
                remaining -= point.X;
                continue;
            }

            ret += remaining * point.Y;
            break;
        }

        ret = ret / total * baseValue;

        if (!rateOnly)
            return Math.Round(ret, 2, MidpointRounding.AwayFromZero);

        return Math.Round(ret / baseValue, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// The key form is always "1". Otherwise the text is the other-municipality factor, multiplied
    /// by 100 when RateInPercent is set and passed through TrimTrailingZeros. A single "*" is added
    /// when RateValidUntil is before TaxYear and either ValidToYear is before TaxYear or
    /// RateValidUntil is set; failing that, "**" is added when ProvisionRateApplies.
    /// </summary>
    public override string FormatDefaultText(bool showKey = false)
    {
        if (showKey) return "1";

        var newRate = this.CantonParams.MunicipalityTaxAddOtherMunicipality *
                      (this.CantonParams.RateInPercent ? 100.0m : 1.0m);

        var ret = NumberStringExtensions.TrimTrailingZeros(newRate.ToString(CultureInfo.InvariantCulture));

        if ((this.CantonParams.ValidToYear < this.TaxYear || this.CantonParams.RateValidUntil > 0) &&
            this.CantonParams.RateValidUntil < this.TaxYear)
            ret += "*";
        else if (this.CantonParams.ProvisionRateApplies)
            ret += "**";

        return ret;
    }

    /// <summary>
    /// This gives the municipal share of the real-estate gain tax, using the named municipality's
    /// RealEstateGainRate. CalculateScaledAmount gives the canton share with 1 minus MainLocation's
    /// rate.
    /// </summary>
    public override decimal CalculatePeriodAmount(string shortnameMunicipality, decimal param, int numYears, int numMonths = 0,
        bool minToTax = false, int numChildrenFromFirst = 0, decimal numPersons = 1, decimal numAllChildren = 1)
    {
        var municipality = this.CantonData.FindByName(shortnameMunicipality);

        return this.CalculateScaledAmountWithFlag(param, numYears, numMonths, minToTax, numChildrenFromFirst, numPersons,
            numAllChildren, false) * municipality.TaxRates.RealEstateGainRate;
    }

    public override decimal CalculateScaledAmount(decimal param, int numYears, int numMonths = 0, bool minToTax = false,
        int numChildrenFromFirst = 0, decimal numPersons = 1, decimal numAllChildren = 1)
    {
        var municipality = this.CantonData.FindByName(this.MainLocation);

        return this.CalculateScaledAmountWithFlag(param, numYears, numMonths, minToTax, numChildrenFromFirst,
            numPersons, numAllChildren, false) * (1 - municipality.TaxRates.RealEstateGainRate);
    }

    /// <summary>
    /// The canton and municipality factors follow the same split as the two methods above. When
    /// MainLocation is not found, the base coefficients are kept.
    /// </summary>
    public override TaxCoefficientsRealestateGain BuildRealestateGainCoefficients(string nameMunicipality,
        EnmDenomination? denomination = null, string nameParish = "")
    {
        var ret = base.BuildRealestateGainCoefficients(nameMunicipality, denomination, nameParish);
        var municipality = this.CantonData.FindByName(this.MainLocation);

        if (municipality != null)
        {
            ret.Canton.Factor = 1 - municipality.TaxRates.RealEstateGainRate;
            ret.Municipality.Factor = municipality.TaxRates.RealEstateGainRate;
        }

        return ret;
    }

    /// <summary>
    /// Uses the asset tariff path, CalculateTariffWithOption. The amount is full at MainLocation
    /// and is multiplied by MunicipalityTaxAddOtherMunicipality elsewhere.
    /// </summary>
    public override decimal CalculateIncomeTariffC(EnmTariffIncomeAssets taxType, int index, decimal baseValue,
        string nameMunicipality, int numChildren)
    {
        if (nameMunicipality == this.MainLocation)
            return this.CalculateTariffWithOption(taxType, index, baseValue, numChildren, false);

        return this.CalculateTariffWithOption(taxType, index, baseValue, numChildren, false) *
               this.CantonParams.MunicipalityTaxAddOtherMunicipality;
    }

    /// <summary>
    /// The same main-location split on the income amount, plus GetFixedTax for the index in both
    /// cases.
    /// </summary>
    public override decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams additionalParam, EnmTariffIncomeAssets taxType,
        int index, decimal baseValue, string nameMunicipality, int numChildren, int numPeriods, bool rateOnly)
    {
        decimal ret;

        if (nameMunicipality == this.MainLocation)
            ret = this.CalculateAdditionalIncomeC(additionalParam, taxType, index, baseValue, numChildren, numPeriods, false);
        else
            ret = this.CalculateAdditionalIncomeC(additionalParam, taxType, index, baseValue, numChildren, numPeriods, false) *
                  this.CantonParams.MunicipalityTaxAddOtherMunicipality;

        return ret + this.GetFixedTax(index);
    }

    /// <summary>
    /// Only MainLocation uses this class's cumulated pension capital tax; other municipalities fall
    /// back to the base computation.
    /// </summary>
    public override decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets taxType, int index, decimal baseValue,
        string nameMunicipality, string payoutParam)
    {
        if (nameMunicipality == this.MainLocation)
            return this.CalculateTariffByCode(taxType, index, baseValue, payoutParam, false);

        return base.CalculateTariffByTextAlt(taxType, index, baseValue, nameMunicipality, payoutParam);
    }

    public override decimal CalculateTariffByText(EnmTariffIncomeAssets taxType, int index, decimal baseValue,
        string nameMunicipality, string payoutParam)
    {
        if (nameMunicipality == this.MainLocation)
            return 0;

        return base.CalculateTariffByText(taxType, index, baseValue, nameMunicipality, payoutParam);
    }

    public override decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets taxType, int index, decimal baseValue,
        string nameMunicipality, EnmDenomination denomination, EnmDenomination denominationSpouse, string nameParish,
        string nameParishSpouse = null, string nameParishOther = null)
    {
        return 0;
    }

    /// <summary>
    /// Gives MainLocation zero and gives other municipalities the income tax times their income
    /// factor from CalculateTaxByKind.
    /// </summary>
    public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams additionalParam, EnmTariffIncomeAssets taxType,
        int index, decimal baseValue, string nameMunicipality, int numChildren, int numPeriods, bool rateOnly)
    {
        if (nameMunicipality == this.MainLocation)
            return 0;

        var ret = this.CalculateAdditionalIncomeC(additionalParam, taxType, index, baseValue, numChildren, numPeriods, false);

        return this.CalculateTaxByKind(nameMunicipality, EnmTaxKind.Income) * ret;
    }

    /// <summary>
    /// For other municipalities, years before 2008 use 1 minus the other-municipality factor; from
    /// 2008 the municipality's asset factor from CalculateTaxByKind is used.
    /// </summary>
    public override decimal CalculateIncomeTariffD(EnmTariffIncomeAssets taxType, int index, decimal baseValue,
        string nameMunicipality, int numChildren)
    {
        if (nameMunicipality == this.MainLocation)
            return 0;

        if (this.TaxYear < 2008)
            return this.CalculateTariffWithOption(taxType, index, baseValue, numChildren, false) *
                   (1 - this.CantonParams.MunicipalityTaxAddOtherMunicipality);

        return this.CalculateTariffWithOption(taxType, index, baseValue, numChildren, false) *
               this.CalculateTaxByKind(nameMunicipality, EnmTaxKind.Asset);
    }

    public override decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets taxType, int index, decimal baseValue,
        string nameMunicipality, EnmDenomination denomination, EnmDenomination denominationSpouse, int numChildren,
        string nameParish = null, string nameParishSpouse = null)
    {
        return 0;
    }

    /// <summary>
    /// Uses the PensionCapitalSource scale with an empty code, and IsLegalBody decides the last
    /// lookup argument; the base is not rounded first.
    /// </summary>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets taxType, decimal baseValue)
    {
        return this.ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, EnmScaleMaritalStatus.All,
            this.TaxYear, this.IsLegalBody).CalculateTax(baseValue, 1.0m, false);
    }

    /// <summary>
    /// Before 2008, when income is below 70,000, each child gets an extra social deduction. It is
    /// weighted by the child's DeductionPart, and the total is recomputed from all social and care
    /// deductions.
    /// </summary>
    public override ChildrenDeduction CalculateChildrenDeduction(DateTime birthday, int index, decimal maintAlimony, IList<Child> children, decimal totalReal)
    {
        var ret = base.CalculateChildrenDeduction(birthday, index, maintAlimony, children, totalReal);

        var numChildren = ret.DeductionChildList.Count;

        if (numChildren <= 0 || this.TaxYear >= 2008 || totalReal >= 70000)
            return ret;

        // Income is raised to the next multiple of 2,000 strictly above it, and 100 is granted for
        // each 2,000 step left below 70,000, capped at 2,500. Example: 60,500 becomes 62,000,
        // giving 4 × 100 = 400; 40,000 becomes 42,000, giving 1,400, capped to 2,500. Incomes from
        // 68,000 up give 0.
        var r = Math.Floor(totalReal / 2000 + 1) * 2000;
        r = (70000 - r) / 2000 * 100;

        if (r > 2500) r = 2500;

        foreach (var child in ret.DeductionChildList)
            child.SocialDeduction += r * child.DeductionPart;

        ret.Total = ret.DeductionChildList.Sum(n => n.SocialDeduction + n.CareDeduction);

        return ret;
    }

    /// <summary>
    /// From 2023 the base passes through unchanged. Before that, a base under 500 becomes 0 and the
    /// rest is rounded as a property gain. Any started month counts as a full year, and each year
    /// beyond 5 cuts 3%, up to 60% at 25 years. Example: 7 years 2 months count as 8, so a rounded
    /// 12,300 becomes 12,300 × 0.91 = 11,193.
    /// </summary>
    public override decimal CalculateFlaggedAmount(decimal baseParam, int numYears, int numMonths, bool minToTax = false,
        bool rateOnly = false, bool rounded = false)
    {
        if (this.TaxYear >= 2023) return baseParam;

        if (baseParam <= 0) return 0;

        decimal deduction;

        var param = baseParam;

        if (param < 500) param = 0;

        param = this.ApplyScaleRounding(param, EnmScaleType.PropertyGain);

        if (numMonths > 0)
            numYears++;

        if (numYears > 5)
        {
            deduction = (numYears - 5) * 0.03m;
            if (deduction > 0.6m) deduction = 0.6m;
        }
        else
        {
            deduction = 0;
        }

        // The rate form divides by the unrounded base, so both the rounding and the under-500 rule
        // show up in the returned rate.
        if (rateOnly)
            return (param * (1 - deduction)) / baseParam;

        return (param * (1 - deduction));
    }

    public override decimal CalculatePartnershipAmount(EnmPartnership precondition, decimal assets, decimal minTaxableBase,
        decimal contributionOwner, decimal contributionPublic, decimal minTaxableBasePublic = 0,
        int moneyValue = 0)
    {
        // Communities of heirs and simple partnerships get no amount, and neither does a moneyValue
        // of zero or less; otherwise a fixed amount by year is returned.
        if (precondition == EnmPartnership.ENUM_ERBENGEMEINSCHAFT || precondition == EnmPartnership.ENUM_EINFACHE_GESELLSCHAFT)
            return 0;

        if (moneyValue <= 0)
            return 0;

        if (this.TaxYear < 2010)
            return 31000;

        return 33000;
    }

    /// <summary>
    /// A usufruct yields -10,000 whatever the relationship; otherwise every relationship gets
    /// 2,000.
    /// </summary>
    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship degreeOfRelationship, bool usufruct = false)
    {
        if (usufruct)
            return -10000.0m;

        return 2000.0m;
    }

    /// <summary>
    /// Only the canton's part of a gift or heritage tax is computed; any other payee or tax kind
    /// gives 0. The relationship picks a base rate, and the tax-base band then multiplies it.
    /// </summary>
    public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee,
        string nameMunicipality, decimal taxBase,
        EnmDegreeOfRelationship degreeOfRelationship, decimal usufructValue = 0)
    {
        if (!taxPayee.HasFlag(EnmTaxPayee.Canton))
            return 0;

        if (!taxKind.HasFlag(EnmTaxKind.Gift) && !taxKind.HasFlag(EnmTaxKind.Heritage))
            return 0;

        decimal rate;

        switch (degreeOfRelationship)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.FosterChild:
                rate = 0;
                break;

            case EnmDegreeOfRelationship.Parent:
                rate = 0.04m;
                break;

            case EnmDegreeOfRelationship.ParentInLaw:
            case EnmDegreeOfRelationship.ChildInLaw:
            case EnmDegreeOfRelationship.LifePartner:
            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.Stepparent:
            case EnmDegreeOfRelationship.StepGrandchild:
            case EnmDegreeOfRelationship.HalfSibling:
                rate = 0.06m;
                break;

            case EnmDegreeOfRelationship.Nephew:
                rate = 0.08m;
                break;

            case EnmDegreeOfRelationship.SiblingInLaw:
            case EnmDegreeOfRelationship.Uncle:
                rate = 0.1m;
                break;

            case EnmDegreeOfRelationship.Grandnephew:
            case EnmDegreeOfRelationship.Cousin:
            case EnmDegreeOfRelationship.StepNephew:
            case EnmDegreeOfRelationship.GreatGrandparent:
            case EnmDegreeOfRelationship.GrandUncle:
            case EnmDegreeOfRelationship.SecondCousin:
                rate = 0.14m;
                break;

            default:
                rate = 0.18m;
                break;
        }

        // The multiplied rate applies to the whole base, not per band, and the bounds are strict.
        // Example: a nephew's 0.08 on 300,000 becomes 0.14, giving 42,000, while exactly 200,000
        // falls in the 1.5 band.
        if (taxBase > 3000000)
        {
            rate *= 2.75m;
        }
        else if (taxBase > 2000000)
        {
            rate *= 2.5m;
        }
        else if (taxBase > 1000000)
        {
            rate *= 2.25m;
        }
        else if (taxBase > 500000)
        {
            rate *= 2.0m;
        }
        else if (taxBase > 200000)
        {
            rate *= 1.75m;
        }
        else if (taxBase > 100000)
        {
            rate *= 1.5m;
        }
        else
        {
            rate *= 1.25m;
        }

        return taxBase * rate;
    }
}
