using System;
using System.Globalization;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Models;

/// <summary>
/// Tax calculation for the canton SZ.
/// </summary>
internal class SchwyzCalculator : CantonTaxBase
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="canton">The canton number.</param>
    /// <param name="rootTaxInformation">The root tax information node in the config file.</param>
    /// <param name="isPerson">Flag for person vs. corporation.</param>
    /// <param name="drivingCalculator">Reference to the TaxCalculator object passed in.</param>
    public SchwyzCalculator(int canton, XElement rootTaxInformation, bool isPerson, TaxCalculator drivingCalculator)
        : base("SZ", canton, rootTaxInformation, isPerson, drivingCalculator)
    {
    }

    /// <summary>
    /// The method is used to calculate the cantonal income tax.
    /// </summary>
    /// <param name="additionalParams">The additional params.</param>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="taxType">The tax type.</param>
    /// <param name="municipalIndex">The municipal index.</param>
    /// <param name="returnRate">Flag to determine if the function should return an amount or rate.</param>
    /// <returns>Return the tax income amount.</returns>
    public override decimal CalculateAdditionalIncomeC(
            TaxesIncomeAdditionalParams additionalParams,
            EnmTariffIncomeAssets assetsType,
            int angleAssetDefined,
            decimal taxAmount,
            int taxType,
            int municipalIndex,
            bool returnRate)
    {
        return CalculateProgressiveIncomeTax(assetsType, angleAssetDefined, taxAmount, taxType, true, returnRate);
    }

    /// <summary>
    /// Calculates the income tax according to the progressive scale.
    /// </summary>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="taxType">The tax type.</param>
    /// <param name="isCantonal">Flag to select the cantonal or the municipal scale.</param>
    /// <param name="returnRate">Flag to determine if the function should return an amount or rate.</param>
    /// <returns>Return the tax amount or rate.</returns>
    public decimal CalculateProgressiveIncomeTax(EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, int taxType, bool isCantonal, bool returnRate)
    {
        taxAmount = ApplyScaleRounding(taxAmount, EnmScaleType.Income);

        if (taxAmount <= decimal.Zero)
        {
            return 0.0M;
        }

        decimal rateDeterminingIncome = taxAmount;

        if (assetsType == EnmTariffIncomeAssets.Reduced && angleAssetDefined == 2)
        {
            // For couples on the reduced tariff, the rate comes from the income divided by the
            // splitting divisor. With a divisor of 2, an income of 100 000 is rated as 50 000. The
            // quotient is rounded to the scale steps again.
            rateDeterminingIncome = ApplyScaleRounding(rateDeterminingIncome / CantonParams.SplittingDivisor, EnmScaleType.Income);
        }

        // Only the bracket walk uses this whole-unit value. The flat-rate branch and the rate
        // division use the unrounded rate-determining income.
        decimal remaining = Math.Round(rateDeterminingIncome, MidpointRounding.AwayFromZero);

        // Checked again after the split, because the division and rounding can bring the value
        // down to zero. This also keeps the later divisions from dividing by zero.
        if (rateDeterminingIncome <= decimal.Zero)
        {
            return 0.0M;
        }

        decimal tax = 0.0M;
        BracketScale scale;

        // From 2015 on, the cantonal and municipal scales are looked up separately. For earlier
        // years one scale serves both, so isCantonal has no effect there.
        if (TaxYear >= 2015)
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, isCantonal ? "Kanton" : "Gemeinde", EnmScaleMaritalStatus.All, TaxYear, true);
        }
        else
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
        }

        // Each point is one bracket: X is its width and Y its marginal rate. Full brackets are
        // taxed whole and taken off the remainder. The first bracket that is not filled takes the
        // rest, and the walk stops there. With brackets (10 000, 0.01) and (20 000, 0.02), an
        // income of 25 000 gives 100 + 15 000 × 0.02 = 400.
        foreach (ScalePoint point in scale.Brackets)
        {
            // A bracket filled exactly is still taxed in full and the walk goes on, so the next
            // bracket adds 0 × Y.
            if (remaining >= point.X && decimal.Zero < point.X)
            {
                tax += point.X * point.Y;
                remaining -= point.X;
                continue;
            }

            // A bracket of width zero stands for a flat rate on the whole rate-determining income.
            // It replaces whatever the earlier brackets added, rather than adding to it.
            if (point.X == 0.0M)
            {
                tax = rateDeterminingIncome * point.Y;
            }
            else
            {
                tax += remaining * point.Y;
            }

            break;
        }

        if (returnRate)
        {
            // The rate is taken on the rate-determining income and is not scaled back to the full
            // amount.
            tax = Math.Round(tax / rateDeterminingIncome, 6, MidpointRounding.AwayFromZero);
        }
        else if (assetsType == EnmTariffIncomeAssets.Reduced && tax > decimal.Zero && rateDeterminingIncome > decimal.Zero)
        {
            // The rate found on the split income is applied to the full amount. A tax of 2 000 on
            // 50 000 (4 %) becomes 4 000 on 100 000. Without splitting, both incomes are equal and
            // the factor is 1.
            tax = tax / rateDeterminingIncome * taxAmount;
        }

        return tax;
    }

    /// <summary>
    /// The method is used to calculate the legal body profit tax.
    /// </summary>
    /// <param name="additionalParams">The tax additional params.</param>
    /// <param name="legalBodyType">The legal body type.</param>
    /// <param name="profit">The profit.</param>
    /// <param name="capital">The capital.</param>
    /// <param name="equity">The equity.</param>
    /// <param name="taxableCapital">The taxable capital.</param>
    /// <param name="participationReduction">The participation reduction.</param>
    /// <param name="reliefShare">The relief share.</param>
    /// <param name="returnRate">Flag to determine if the function should return an amount or rate.</param>
    /// <returns>Return the tax burden amount.</returns>
    public override decimal CalculateLegalBodyTaxG(
            TaxesLegalBodiesParams additionalParams,
            EnmLegalBodyType legalBodyType,
            decimal profit,
            decimal capital,
            decimal equity,
            decimal taxableCapital,
            decimal participationReduction,
            decimal reliefShare,
            bool returnRate)
    {
        // The limit is checked on the unrounded equity.
        if (IsWithinLimit(additionalParams.IdealPurpose, equity))
        {
            return 0.0M;
        }

        profit = ApplyScaleRounding(profit, EnmScaleType.Profit);
        equity = ApplyScaleRounding(equity, EnmScaleType.Profit);

        // A zero or negative equity gives no profit tax for any body type.
        if (profit <= 0 || equity <= 0)
        {
            return 0.0M;
        }

        decimal finalTax;

        switch (legalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // Only special-rate profit goes through the period factor.
                finalTax = this.CalculateWithPeriodFactor(profit, () => this.CalculateTieredProfitTax(profit, equity));
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                finalTax = this.CalculateTieredProfitTax(profit, equity);
                break;
            case EnmLegalBodyType.HoldingCompany:
                finalTax = 0.0M;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                // These bodies pay a flat rate on the profit, but only once equity reaches the
                // level. Below it they pay nothing.
                if (equity >= CantonParams.CapitalTaxLimit)
                {
                    finalTax = profit * CantonParams.CapitalTaxRate;
                }
                else
                {
                    finalTax = 0.0M;
                }

                break;
            default:
                finalTax = 0.0M;
                break;
        }

        if (returnRate)
        {
            // Profit is positive here, so the division is defined. The rate leaves out the
            // participation reduction.
            finalTax /= profit;
        }
        else
        {
            if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
            {
                // participationReduction is a fraction: 0.25 cuts the tax by a quarter.
                // Special-rate profit is never reduced.
                finalTax *= 1 - participationReduction;
            }
        }

        return finalTax;
    }

    /// <summary>
    /// Used to calculate the profit tax with a tiered rate depending on the equity.
    /// </summary>
    /// <param name="profit">The profit.</param>
    /// <param name="equity">The equity.</param>
    /// <returns>Return the tax payable amount.</returns>
    private decimal CalculateTieredProfitTax(decimal profit, decimal equity)
    {
        decimal tax;

        if (equity > CantonParams.ProfitTaxLimit)
        {
            // The equity up to the limit is taxed at the low rate and the rest at the high rate.
            // The blended rate over the equity is then applied to the profit. With a limit of 100
            // 000, rates of 0.02 and 0.04 and an equity of 300 000, the rate is 10 000 / 300 000 =
            // 3.33 %, so a profit of 60 000 pays 2 000.
            tax = (CantonParams.ProfitTaxLimit * CantonParams.ProfitTaxRate) + ((equity - CantonParams.ProfitTaxLimit) * CantonParams.ProfitTaxRateHigh);
            tax = tax / equity * profit;
        }
        else
        {
            tax = profit * CantonParams.ProfitTaxRate;
        }

        return tax;
    }

    /// <summary>
    /// Calculates the property gains tax with the reduction and increment for the holding period.
    /// </summary>
    /// <param name="gain">The gain.</param>
    /// <param name="holdingYears">The holding period in years.</param>
    /// <param name="ownershipYears">Not used by this canton.</param>
    /// <param name="isBusinessProperty">Not used by this canton.</param>
    /// <param name="saleYear">Not used by this canton.</param>
    /// <param name="ownershipShare">Not used by this canton.</param>
    /// <param name="taxRateFactor">Not used by this canton.</param>
    /// <param name="returnRate">Flag to determine if the function should return an amount or rate.</param>
    /// <returns>Return the tax amount or rate.</returns>
    public override decimal CalculateScaledAmountWithFlag(decimal gain, int holdingYears, int ownershipYears = 0, bool isBusinessProperty = false, int saleYear = 0, decimal ownershipShare = 1m, decimal taxRateFactor = 1m, bool returnRate = false)
    {
        // Also keeps the average-rate division below from dividing by zero.
        if (gain <= decimal.Zero)
        {
            return 0.0M;
        }

        // Average rate of the scale over the whole gain.
        decimal rate = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(gain, 1.0M, false) / gain;
        decimal reduction;
        decimal increment;

        // The reduction applies only from 5 holding years and the increment only below 4. A
        // holding of exactly 4 years gets neither.
        if (holdingYears < 5)
        {
            reduction = 0.0M;
        }
        else
        {
            reduction = ScaleData.FindBracketScale(EnmScaleType.PropertyGainReduction, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(holdingYears);
        }

        if (holdingYears < 4)
        {
            increment = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(holdingYears);
        }
        else
        {
            increment = 0.0M;
        }

        // Both adjustments multiply the average rate. A rate of 0.2 with a 0.3 reduction becomes
        // 0.14, and with a 0.25 increment it becomes 0.25.
        rate = rate * (decimal.One - reduction) * (decimal.One + increment);

        if (!returnRate)
        {
            return rate * gain;
        }

        return rate;
    }

    /// <summary>
    /// The method is used to calculate the legal body capital tax.
    /// </summary>
    /// <param name="additionalParams">The tax additional params.</param>
    /// <param name="legalBodyType">The legal body type.</param>
    /// <param name="profit">The profit.</param>
    /// <param name="capital">The capital.</param>
    /// <param name="specialRateProfit">The profit taxed at the special rate.</param>
    /// <param name="equity">The equity.</param>
    /// <param name="taxableCapital">The taxable capital.</param>
    /// <param name="participationReduction">The participation reduction.</param>
    /// <param name="reliefShare">The relief share.</param>
    /// <param name="days">The number of tax days, or a negative value for the full year.</param>
    /// <param name="returnRate">Flag to determine if the function should return an amount or rate.</param>
    /// <returns>Return the tax burden amount.</returns>
    public override decimal CalculateLegalBodyTaxH(
            TaxesLegalBodiesParams additionalParams,
            EnmLegalBodyType legalBodyType,
            decimal profit,
            decimal capital,
            decimal specialRateProfit = 0m,
            decimal equity = 0m,
            decimal taxableCapital = 0m,
            decimal participationReduction = 0m,
            decimal reliefShare = 0m,
            int days = -1,
            bool returnRate = false)
    {
        // The limit is checked on the unrounded value, using the capital when no taxable capital
        // is given.
        if (IsWithinSecondLimit(additionalParams.IdealPurpose, taxableCapital == decimal.Zero ? capital : taxableCapital))
        {
            return 0.0M;
        }

        capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
        taxableCapital = ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);

        decimal tax;
        decimal minimumTax;

        switch (legalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                tax = taxableCapital * CantonParams.CapitalTaxRate;
                minimumTax = CantonParams.MinTaxCompany;
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                tax = taxableCapital * CantonParams.CapitalTaxRateHolding;
                minimumTax = CantonParams.MinTaxHolding;
                break;
            case EnmLegalBodyType.Association:
                tax = (taxableCapital - CantonParams.MinCapitalAssociation) * CantonParams.CapitalTaxRateAssociation;
                // Associations have a minimum tax only before 2018.
                minimumTax = TaxYear < 2018 ? CantonParams.MinTaxAssociation : 0.0M;

                // For associations the year decides the rule. Before 2010 the whole capital is
                // taxed once it reaches the exemption, and nothing below it. From 2010 only the
                // part above the exemption is taxed. From 2020, capital below the exemption gives
                // zero.
                if (TaxYear < 2010)
                {
                    tax = taxableCapital * CantonParams.CapitalTaxRateAssociation;

                    if (taxableCapital < CantonParams.MinCapitalAssociation)
                    {
                        tax = 0.0M;
                    }
                }
                else if (TaxYear >= 2020 && taxableCapital < CantonParams.MinCapitalAssociation)
                {
                    tax = 0.0M;
                }

                break;
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                tax = taxableCapital * CantonParams.CapitalTaxRateAssociation;
                minimumTax = 0.0M;

                // Foundations and other bodies pay nothing below the exemption and on the whole
                // capital at or above it.
                if (taxableCapital < CantonParams.MinCapitalAssociation)
                {
                    tax = 0.0M;
                }

                break;
            case EnmLegalBodyType.HoldingRegular:
            default:
                tax = 0.0M;
                minimumTax = 0.0M;
                break;
        }

        // The rate is returned before relief, pro rata, capital scaling, minimum tax and offset. A
        // zero taxable capital gives a rate of zero.
        if (returnRate)
        {
            if (taxableCapital != decimal.Zero)
            {
                tax /= taxableCapital;
            }
            else
            {
                tax = decimal.Zero;
            }

            return tax;
        }

        if (BaseRateValue > decimal.Zero)
        {
            // Only the relief share of the tax is reduced by the base rate. With a tax of 1 000, a
            // relief share of 0.4 and a base rate of 0.5, the result is 600 + 200 = 800.
            tax = (tax * (decimal.One - reliefShare)) + (tax * reliefShare * (decimal.One - BaseRateValue));
        }

        if (days >= 0)
        {
            // A negative days value means a full year. With 360 fiscal days, 180 days halve the
            // tax.
            tax = tax / (decimal)GetDaysInFiscalYear() * days;
        }

        // The profit tax is only needed for the offset below. The special-rate profit is passed as
        // both profit and equity, so its equity check passes whenever it is positive.
        decimal profitTax = CalculateLegalBodyTaxG(additionalParams, legalBodyType, profit, capital, equity, taxableCapital, participationReduction, reliefShare, false);
        profitTax += CalculateLegalBodyTaxG(additionalParams, EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, capital, specialRateProfit, taxableCapital, participationReduction, reliefShare, false);

        // The tax so far is on the taxable capital and is scaled to the capital. A tax of 500 on
        // 100 000 taxable capital becomes 400 for a capital of 80 000.
        if (taxableCapital != decimal.Zero)
        {
            tax = tax / taxableCapital * capital;
        }

        // The minimum is applied after pro rata and scaling but before the offset. The profit tax
        // offset can therefore take the result below the minimum, down to zero.
        if (tax < minimumTax)
        {
            tax = minimumTax;
        }

        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            tax -= profitTax;

            if (tax < decimal.Zero)
            {
                tax = 0.0M;
            }
        }

        return tax;
    }

    /// <summary>
    /// The method is used to calculate the assets tax.
    /// </summary>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="taxType">The tax type.</param>
    /// <param name="returnRate">Flag to determine if the function should return an amount or rate.</param>
    /// <returns>Returns the tax amount or rate.</returns>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, int taxType, bool returnRate = false)
    {
        taxAmount = ApplyScaleRounding(taxAmount, EnmScaleType.Assets);

        if (taxAmount <= 0)
        {
            return 0.0M;
        }

        if (!returnRate)
        {
            // Flat rate; the amount is rounded to one decimal. The returned rate does not depend
            // on the amount once it is positive.
            return Math.Round(taxAmount * CantonParams.WealthTaxRateAlt, 1, MidpointRounding.AwayFromZero);
        }

        return CantonParams.WealthTaxRateAlt;
    }

    /// <summary>
    /// The method is used to calculate the cantonal tax on payouts.
    /// </summary>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="payoutParameters">The payout parameters.</param>
    /// <param name="returnRate">Flag to determine if the function should return an amount or rate.</param>
    /// <returns>Returns the tax amount or rate.</returns>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, string payoutParameters, bool returnRate = false)
    {
        return CalculateWealthTax(assetsType, angleAssetDefined, taxAmount, payoutParameters, true, returnRate);
    }

    /// <summary>
    /// Calculates the tax on payouts at the rate of a fraction of the amount.
    /// </summary>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="payoutParameters">The payout parameters.</param>
    /// <param name="isCantonal">Flag to select the cantonal or the municipal scale.</param>
    /// <param name="returnRate">Flag to determine if the function should return an amount or rate.</param>
    /// <returns>Returns the tax amount or rate.</returns>
    public decimal CalculateWealthTax(EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, string payoutParameters, bool isCantonal, bool returnRate = false)
    {
        if (taxAmount <= decimal.Zero)
        {
            return 0.0M;
        }

        decimal totalPayout = taxAmount;

        // Further payouts from the parameter string only raise the rate. Only taxAmount is taxed
        // at the end.
        if (CantonParams.PensionCumulativeYears > 0)
        {
            totalPayout += CantonTaxBase.ParseAuszahlungsParam(payoutParameters, Level.Three, 1);
        }

        // The partner's payouts count only for couples and only when the canton parameters ask for
        // it.
        if (angleAssetDefined == 2 && CantonParams.PensionCumulativeCouple)
        {
            totalPayout += CantonTaxBase.ParseAuszahlungsParam(payoutParameters, Level.Three, 2);
        }

        // The rate is found on one twenty-fifth of all payouts. A total of 250 000 is rated as 10
        // 000 on the income scale.
        decimal rateDeterminingAmount = totalPayout / 25M;
        rateDeterminingAmount = ApplyScaleRounding(rateDeterminingAmount, EnmScaleType.Income);

        if (rateDeterminingAmount <= decimal.Zero)
        {
            return 0.0M;
        }

        // The income method rounds and, for couples on the reduced tariff, splits the amount again
        // before rating it.
        decimal rate = CalculateProgressiveIncomeTax(assetsType, angleAssetDefined, rateDeterminingAmount, 0, isCantonal, false) / rateDeterminingAmount;

        // The rate is capped, not the amount.
        if (rate > CantonParams.MaxPensionRate)
        {
            rate = CantonParams.MaxPensionRate;
        }

        if (!returnRate)
        {
            // Amounts are rounded to two decimals and rates to six.
            return Math.Round(taxAmount * rate, 2, MidpointRounding.AwayFromZero);
        }

        return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// The method is used to calculate the municipal income tax.
    /// </summary>
    /// <param name="additionalParams">The additional params.</param>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="pension">The pension.</param>
    /// <param name="taxType">The tax type.</param>
    /// <param name="municipalIndex">The municipal index.</param>
    /// <param name="isRareValues">The is rare values.</param>
    /// <returns>Returns the tax amount.</returns>
    public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, string pension, int taxType, int municipalIndex, bool isRareValues)
    {
        // The simple tax on the municipal scale is rounded to whole units before the multiplier
        // taken from pension is applied.
        decimal canton = Math.Round(CalculateProgressiveIncomeTax(assetsType, angleAssetDefined, taxAmount, taxType, false, false), 0, MidpointRounding.AwayFromZero);
        decimal taxRate = CalculateTaxByKind(pension, EnmTaxKind.Income);

        return canton * taxRate;
    }

    /// <summary>
    /// The method is used to calculate the cantonal income tax.
    /// </summary>
    /// <param name="additionalParams">The additional params.</param>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="pension">The pension.</param>
    /// <param name="taxType">The tax type.</param>
    /// <param name="municipalIndex">The municipal index.</param>
    /// <param name="isRareValues">The is rare values.</param>
    /// <returns>Returns the tax amount.</returns>
    public override decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, string pension, int taxType, int municipalIndex, bool isRareValues)
    {
        // The simple tax on the cantonal scale is rounded to whole units and multiplied by the
        // cantonal tariff. The supplement is added only when isRareValues is set.
        decimal canton = Math.Round(CalculateProgressiveIncomeTax(assetsType, angleAssetDefined, taxAmount, taxType, true, false), 0, MidpointRounding.AwayFromZero);
        decimal taxRate = CantonParams.NaturalPersonRate;
        decimal supplement = GetFixedTax(angleAssetDefined);

        return (canton * taxRate) + (isRareValues ? supplement : decimal.Zero);
    }

    /// <summary>
    /// The method is used to calculate the church income tax.
    /// </summary>
    /// <param name="additionalParams">The additional params.</param>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="pension">The pension.</param>
    /// <param name="denominationFirst">The denomination of the first person.</param>
    /// <param name="denominationSecond">The denomination of the second person.</param>
    /// <param name="taxType">The tax type.</param>
    /// <param name="municipalIndex">The municipal index.</param>
    /// <param name="isRareValues">The is rare values.</param>
    /// <param name="isSpecial">Not used by this canton.</param>
    /// <param name="firstParameters">The parameters of the first person.</param>
    /// <param name="secondParameters">The parameters of the second person.</param>
    /// <returns>Returns the tax amount.</returns>
    public override decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, string pension, EnmDenomination denominationFirst, EnmDenomination denominationSecond, int taxType, int municipalIndex, bool isRareValues, bool isSpecial, string firstParameters = null, string secondParameters = null)
    {
        decimal canton = Math.Round(CalculateProgressiveIncomeTax(assetsType, angleAssetDefined, taxAmount, taxType, false, false), 0, MidpointRounding.AwayFromZero);
        decimal firstTaxRate = CalculateKindedAmount(pension, denominationFirst, firstParameters, EnmTaxKind.Income);

        // A single person pays at the first denomination's rate. Couples pay the mean of both
        // rates, so 0.2 and 0.3 give 0.25.
        if (angleAssetDefined == 1)
        {
            return canton * firstTaxRate;
        }

        decimal secondTaxRate = CalculateKindedAmount(pension, denominationSecond, secondParameters, EnmTaxKind.Income);

        return canton * ((firstTaxRate + secondTaxRate) / 2.0M);
    }

    /// <summary>
    /// The method is used to calculate the cantonal tax on payouts.
    /// </summary>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="pension">The pension.</param>
    /// <param name="payoutParameters">The payout parameters.</param>
    /// <returns>Returns the tax amount.</returns>
    public override decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, string pension, string payoutParameters)
    {
        return CalculateWealthTax(assetsType, angleAssetDefined, taxAmount, payoutParameters, true, false) * CantonParams.NaturalPersonRate;
    }

    /// <summary>
    /// The method is used to calculate the municipal tax on payouts.
    /// </summary>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="pension">The pension.</param>
    /// <param name="payoutParameters">The payout parameters.</param>
    /// <returns>Returns the tax amount.</returns>
    public override decimal CalculateTariffByText(EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, string pension, string payoutParameters)
    {
        return CalculateWealthTax(assetsType, angleAssetDefined, taxAmount, payoutParameters, false, false) * CalculateTaxByKind(pension, EnmTaxKind.Income);
    }

    /// <summary>
    /// The method is used to calculate the church tax on payouts.
    /// </summary>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="angleAssetDefined">The angle asset defined.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="pension">The pension.</param>
    /// <param name="denominationFirst">The denomination of the first person.</param>
    /// <param name="denominationSecond">The denomination of the second person.</param>
    /// <param name="payoutParameters">The payout parameters.</param>
    /// <param name="firstParameters">The parameters of the first person.</param>
    /// <param name="secondParameters">The parameters of the second person.</param>
    /// <returns>Returns the tax amount.</returns>
    public override decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets assetsType, int angleAssetDefined, decimal taxAmount, string pension, EnmDenomination denominationFirst, EnmDenomination denominationSecond, string payoutParameters, string firstParameters = null, string secondParameters = null)
    {
        decimal firstTaxRate = CalculateKindedAmount(pension, denominationFirst, firstParameters, EnmTaxKind.Income);

        // Same averaging as for income: the first rate alone for one person, the mean of both for
        // a couple.
        if (angleAssetDefined == 1)
        {
            return CalculateWealthTax(assetsType, angleAssetDefined, taxAmount, payoutParameters, false, false) * firstTaxRate;
        }

        decimal secondTaxRate = CalculateKindedAmount(pension, denominationSecond, secondParameters, EnmTaxKind.Income);

        return CalculateWealthTax(assetsType, angleAssetDefined, taxAmount, payoutParameters, false, false) * (firstTaxRate + secondTaxRate) / 2.0M;
    }

    /// <summary>
    /// Calculates the tax on the amount rounded down to whole thousands, plus the federal tax on the remainder.
    /// </summary>
    /// <param name="assetsType">The assets type.</param>
    /// <param name="amount">The amount.</param>
    /// <returns>Returns the tax amount.</returns>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets assetsType, decimal amount)
    {
        // The whole thousands are taxed at the canton's rate. The remainder is taxed as the
        // difference of the federal tax between the full and the floored amount. For 12 345, 12
        // 000 is taxed at the thousands rate, plus federal(12 345) − federal(12 000).
        decimal roundedAmount = Math.Floor(amount / 1000M) * 1000M;
        CantonTaxBase federalCalculator = TaxCalculator.GetCantonData(TaxYear, "CH");
        decimal remainderTax = federalCalculator.CalculatePensionCapitalSource(assetsType, amount) - federalCalculator.CalculatePensionCapitalSource(assetsType, roundedAmount);

        return (roundedAmount * CantonParams.WealthTaxRateAlt) + remainderTax;
    }

    /// <summary>
    /// Formats the tax rate of a municipality as text.
    /// </summary>
    /// <param name="municipalityName">The municipality name.</param>
    /// <param name="useSecondaryRate">Flag to select the secondary rate.</param>
    /// <returns>Returns the formatted rate, or an empty string if the municipality is unknown.</returns>
    public override string FormatText(string municipalityName, bool useSecondaryRate = false)
    {
        MunicipalityData municipality = CantonData.FindByName(municipalityName);

        if (municipality == null)
        {
            return string.Empty;
        }

        decimal factor = CantonParams.RateInPercent ? 100.0M : 1.0M;
        decimal rate;

        if (useSecondaryRate)
        {
            rate = municipality.TaxRates.ProfitRate * factor;
        }
        else
        {
            rate = municipality.TaxRates.IncomeRate * factor;
        }

        // The invariant culture keeps the decimal point independent of the machine's settings.
        string text = NumberStringExtensions.TrimTrailingZeros(rate.ToString(CultureInfo.InvariantCulture));

        // A provisional rate is marked with two stars and takes precedence. A rate from a year
        // before the tax year is marked with one star.
        if (municipality.TaxRates.IsProvisional)
        {
            text += "**";
        }
        else if (municipality.TaxRates.ToYear < TaxYear)
        {
            text += "*";
        }

        return text;
    }

    /// <summary>
    /// Calculates the child deduction and, from 2022 on, the low income deduction.
    /// </summary>
    /// <param name="partnership">The partnership.</param>
    /// <param name="supportedPersons">The supported persons.</param>
    /// <param name="assets">Not used by this canton.</param>
    /// <param name="netIncome">The net income.</param>
    /// <param name="grossIncome">Not used by this canton.</param>
    /// <param name="netWealth">The net wealth.</param>
    /// <param name="children">The number of children.</param>
    /// <returns>Returns the deduction amount.</returns>
    public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal supportedPersons, decimal assets, decimal netIncome, decimal grossIncome, decimal netWealth = 0m, int children = 0)
    {
        bool isCouple = partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership;
        decimal childDeduction = decimal.Zero;

        if (TaxYear < 2022)
        {
            // Before 2022, a fixed amount per child is granted: 3 000 before 2010 and 3 200 from
            // then on.
            childDeduction = TaxYear < 2010 ? children * 3000 : children * 3200;
        }
        else if (isCouple)
        {
            // For couples from 2022, each child's deduction tapers with half the net income and is
            // capped at 4 000. A net income of 100 000 gives 0.2 × (60 000 − 50 000) = 2 000 per
            // child.
            childDeduction = children * Math.Min(4000M, 0.2M * Math.Max(decimal.Zero, 60000M - (netIncome / 2M)));
        }
        else if (children > 0)
        {
            // Single persons use the same cap and taper on the full net income.
            childDeduction = children * Math.Min(4000M, 0.2M * Math.Max(decimal.Zero, 60000M - netIncome));
        }

        decimal lowIncomeDeduction = decimal.Zero;

        if (TaxYear >= 2022)
        {
            // Wealth is the net wealth adjusted by the asset deduction, never below zero.
            decimal wealth = Math.Max(decimal.Zero, netWealth + CalculateDeductionAmount(EnmDeductionKind.Assets, partnership, 0, supportedPersons, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero));
            decimal baseAmount = isCouple ? 70000M : 35000M;

            // The low income deduction is 30 % of what the base amount, plus 25 000 per supported
            // person, exceeds net income plus a tenth of wealth. For a single person with an
            // income of 20 000 and wealth of 50 000, this gives 0.3 × (35 000 − 20 000 − 5 000) =
            // 3 000. A negative income counts as zero.
            lowIncomeDeduction = Math.Max(decimal.Zero, 0.3M * (baseAmount - Math.Max(decimal.Zero, netIncome) - (0.1M * wealth) + (supportedPersons * 25000M)));
        }

        return childDeduction + lowIncomeDeduction;
    }

    /// <summary>
    /// This canton levies no tax by payee.
    /// </summary>
    /// <param name="taxKind">The tax kind.</param>
    /// <param name="taxPayee">The tax payee.</param>
    /// <param name="pension">The pension.</param>
    /// <param name="taxAmount">The tax amount.</param>
    /// <param name="relationship">The relationship.</param>
    /// <param name="maintenancePercentage">The maintenance percentage.</param>
    /// <returns>Returns zero.</returns>
    public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string pension, decimal taxAmount, EnmDegreeOfRelationship relationship, decimal maintenancePercentage = 0m)
    {
        return 0.0M;
    }
}
