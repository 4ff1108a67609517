/*
 * Computes the canton-level taxes for the canton code "BL" by overriding CantonTaxBase: income,
 * wealth, pension capital and property-gain tariffs, church taxes, profit and capital tax for
 * legal bodies, gift and inheritance tax, and rate labels. Most methods pick a scale from
 * ScaleData or rates from CantonData by TaxYear and then branch on year thresholds such as 2007,
 * 2008, 2014, 2020 and 2023. The church-tax methods call the income, wealth and pension tariffs
 * here and multiply them by per-person denomination rates, halving each share when there are two
 * payers. CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG twice to get a profit tax it may
 * credit against capital tax, and CalculateLegalBodyTaxE also calls G for special-rate bodies. The
 * only state they share is inherited (TaxYear, CantonParams, BaseRateValue) plus stepDivisor,
 * which is fixed once at construction.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;

/// <summary>
/// Canton calculator derived from CantonTaxBase. Every public member overrides a base member, and
/// several of them fall back to the base implementation for newer tax years.
/// </summary>
internal class LegalBodyTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// Divisor for the lower steps of the pre-2007 income scale in CalculateAdditionalIncomeC. It
    /// is set once per instance from TaxYear and is zero for years other than 2004 to 2006.
    /// </summary>
    private readonly decimal stepDivisor;
    /// <summary>
    /// Passes the canton code "BL" and the caller's law source, XML input, verbosity flag and
    /// calculator on to the base class. The body reads TaxYear afterwards, so it depends on the
    /// base constructor having set the year first.
    /// </summary>
    public LegalBodyTaxCalculator(
        int lawSourceId, 
        XElement input, 
        bool verbose, 
        TaxCalculator taxCalculator)
        : base("BL", lawSourceId, input, verbose, taxCalculator)
    {
        // Chained conditional that picks one of three fixed divisors by tax year, with 0.0m for
        // any other year.
        stepDivisor =
            TaxYear == 2004
            ? 180.619m
            : 
            TaxYear == 2005
            ? 182.633m
            : 
            TaxYear == 2006
            ? 183.872m
            : 0.0m;
    }
    /// <summary>
    /// Applies no rounding step; the only change is clamping at zero.
    /// </summary>
    public override decimal ApplyScaleRounding(
        decimal amount,
        EnmScaleType scaleType)
    {
        // Negative amounts become zero and all others pass through unchanged, e.g. -12.34 gives 0
        // and 12.34 gives 12.34.
        return amount < 0.0m ? 0.0m : amount;
    }
    /// <summary>
    /// Returns the cantonal income tax on baseTaxableIncome, or the average rate when returnRate is
    /// set. Before 2007 a step scale sets the rate from an income that is reduced by second-earner
    /// income. From 2007 an item scale with a logarithmic formula is used, together with
    /// half-income splitting for the reduced tariff, a minimum rate and a child reduction.
    /// CalculateTariffByCode calls it with a null input and no kids; the church-tax methods call it
    /// with real parameters.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(
        TaxesIncomeAdditionalParams input,
        EnmTariffIncomeAssets EnumTariffIncomeAssets,
        int numberOfIncomePayers,
        decimal baseTaxableIncome,
        int numberOfKids,
        int numberOfYears,
        bool returnRate)
    {
        // A non-positive income returns zero before any scale lookup. It also keeps every later
        // division by baseTaxableIncome away from zero.
        if (baseTaxableIncome <= 0.0m)
        {
            return 0.0m;
        }

        // maxIncome only decides the rate. The tax is applied to the full baseTaxableIncome
        // afterwards, so the two can differ.
        var maxIncome = baseTaxableIncome;
        if (TaxYear < 2007)
        {
            // Holds the step scale for the chosen marital status. It is used only in this pre-2007
            // branch.
            StepScale partnerForFlatTaxRate;
            if (EnumTariffIncomeAssets == EnmTariffIncomeAssets.Reduced)
            {
                // Only the reduced tariff deducts second-earner income, capped at
                // SecondEarnerLimit. With a limit of 7000, a second income of 9000 lowers
                // maxIncome by 7000, one of 3000 lowers it by 3000, and a null input or a zero
                // second income lowers nothing.
                if (
                    input != null && 
                    input.IncomeSecondEarner != null && 
                    input.IncomeSecondEarner.Value > CantonParams.SecondEarnerLimit)
                    maxIncome -= CantonParams.SecondEarnerLimit;
                else if (
                    input != null && 
                    input.IncomeSecondEarner != null && 
                    input.IncomeSecondEarner.Value > 0.0m
                    )
                    maxIncome -= input.IncomeSecondEarner.Value;

                // The reduced tariff reads the married step scale; any other tariff reads the
                // unmarried one.
                partnerForFlatTaxRate = ScaleData.FindStepScale(
                    EnmScaleType.Income,
                    null,
                    EnmScaleMaritalStatus.Married,
                    TaxYear,
                    true);
            }
            else
                partnerForFlatTaxRate = ScaleData.FindStepScale(
                    EnmScaleType.Income,
                    null,
                    EnmScaleMaritalStatus.Unmarried,
                    TaxYear,
                    true);
            // Deducting the second earner can push the rate income to zero or below, which yields
            // no tax.
            if (maxIncome <= 0.0m)
            {
                return 0.0m;
            }

            // If no step matches, because maxIncome is below every non-zero X, the rate stays 0
            // and so does the tax.
            decimal rate = 0.0m;
            // Walks the steps from the top down. The first step whose non-zero threshold X is at
            // or below maxIncome decides the rate, and the loop breaks there.
            for (
                var root = partnerForFlatTaxRate.Steps.Count - 1;
                root >= 0; 
                root--)
            {
                var rateRow = partnerForFlatTaxRate.Steps[root];
                if (rateRow.X != 0.0m && 
                    maxIncome >= rateRow.X)
                {
                    // The top step gives a blended average rate: Y1 on the part up to X, plus Y2
                    // per whole unit above X, divided by maxIncome. With X=100000, Y1=0.1, Y2=0.15
                    // and maxIncome=120000.5, the rate is (10000+0.15*20000)/120000.5 ≈ 0.10833.
                    if (root == partnerForFlatTaxRate.Steps.Count - 1)
                    {
                        rate =
                        ((
                                (rateRow.Y1 * rateRow.X)
                                +
                                (rateRow.Y2 * (int)(maxIncome - rateRow.X))
                            ) 
                            /
                            maxIncome);

                        break;
                    }
                    else
                    {
                        // A lower step raises Y1 by Y2 for each whole stepDivisor above X, with
                        // the fraction truncated by the int cast. With the 2005 divisor 182.633
                        // and an income 1000 above X, 1000/182.633 ≈ 5.48 becomes 5, so the rate
                        // is Y1+5*Y2.
                        rate = rateRow.Y1 +
                    rateRow.Y2 * 
                    (int)((maxIncome - rateRow.X) / stepDivisor);
                        break;
                    }
                }
            }
            // Multiplies by 20, rounds to a whole number and divides by 20, so the tax lands on
            // the nearest 0.05. For example 1234.567 becomes 24691.34, then 24691, then 1234.55.
            if (
                !returnRate)
            {
                return Math.Round(baseTaxableIncome * rate * 
                        20.0m, 0, MidpointRounding.AwayFromZero) / 20.0m;
            }
            else
            {
                // In rate mode the rate is rounded to six decimals and no 0.05 rounding is
                // applied.
                return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
            }
        }
        else
        {
            // From 2007 the reduced tariff takes its rate from half the income, floored. An income
            // of 85001 is rated at 42500, and that rate is then applied to the whole income
            // further down.
            if (EnumTariffIncomeAssets == EnmTariffIncomeAssets.Reduced)
                maxIncome = Math.Floor(maxIncome / 2.0m);

            if (maxIncome <= 0.0m)
            {
                return 0.0m;
            }
            // Unlike the earlier branch, one item scale serves all marital statuses.
            var scaleRow = ScaleData.FindItemScale(
                EnmScaleType.Income,
                null,
                EnmScaleMaritalStatus.All,
                TaxYear,
                true);

            decimal incomeTaxAsset = 0.0m;

            // Searches top down for the first item whose X is strictly below maxIncome. If none
            // qualifies, the tax stays 0 and the minimum-rate rule below takes over.
            for (var i = scaleRow.Items.Count - 1; i >= 0; i--)
            {
                var scaleRowLoop = scaleRow.Items[i];
                if (maxIncome > scaleRowLoop.X)
                {
                    // The top item is linear: base tax Y1 plus marginal rate Y2 on the part above
                    // X.
                    if (i == scaleRow.Items.Count - 1)
                    {
                        incomeTaxAsset =
                            scaleRowLoop.Y1 + scaleRowLoop.Y2 * (maxIncome - scaleRowLoop.X);
                        break;
                    }
                    else
                    {
                        var baseTax = scaleRowLoop.Y1;
                        var percentageFraction = scaleRowLoop.Y2;
                        var logarithmicElement = scaleRowLoop.Y3;

                        // Lower items use Y1*m + Y2*m*(ln m − 1) + Y3 with m = maxIncome. The
                        // natural logarithm is computed in double precision and converted back to
                        // decimal.
                        incomeTaxAsset =
                            baseTax * maxIncome + 
                            percentageFraction * maxIncome * 
                            ((decimal)Math.Log((double)maxIncome) - 1.0m) + 
                            logarithmicElement;

                        break;
                    }
                }
            }
            // Turns the tax on maxIncome into an average rate and applies it to the full base,
            // rounded to 0.05. With maxIncome 42500, a tax of 3400 and a base of 85001: the rate
            // is 0.08, 85001*0.08 = 6800.08, times 20 is 136001.6, which rounds to 136002, giving
            // 6800.10.
            incomeTaxAsset =
                Math.Round(
                        (incomeTaxAsset / maxIncome) * baseTaxableIncome * 20.0m,
                        0,
                        MidpointRounding.AwayFromZero)
                        / 20.0m;
            // Floors the effective rate at CantonParams.MinIncomeRate and recomputes the tax as
            // base times that rate, again rounded to 0.05.
            if (incomeTaxAsset / baseTaxableIncome < CantonParams.MinIncomeRate)
            {
                incomeTaxAsset =
                        Math.Round(
                            baseTaxableIncome * CantonParams.MinIncomeRate * 20.0m,
                            0,
                            MidpointRounding.AwayFromZero)
                            / 20.0m;
            }
            // A base below the first item's threshold owes nothing, even when the minimum rate
            // raised the tax above. The test uses baseTaxableIncome, not the halved maxIncome.
            if (baseTaxableIncome < scaleRow.Items[0].X)
            {
                incomeTaxAsset = 0.0m;
            }
            // Rate mode divides the rounded tax by the base and skips the child reduction. Amount
            // mode subtracts it.
            if (returnRate)
            {
                incomeTaxAsset = Math.Round(incomeTaxAsset / baseTaxableIncome, 6, MidpointRounding.AwayFromZero);
            }
            else
            {
                // Each child lowers the tax by ChildReduction, with the product converted to
                // decimal. The result is floored at zero, so the reduction can never produce a
                // negative tax.
                incomeTaxAsset -= (decimal)(numberOfKids * CantonParams.ChildReduction);
                if (incomeTaxAsset < 0.0m)
                {
                    incomeTaxAsset = 0.0m;
                }
            }
            return incomeTaxAsset;
        }
    }
    /// <summary>
    /// Profit tax for a legal body. cashCapitalGain is the taxed profit and proportionalCapital is
    /// the capital base that several rules test. The rate depends on the body type. In amount mode,
    /// ordinary bodies are then reduced by (1 − baseRateTax).
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(
        TaxesLegalBodiesParams input,
        EnmLegalBodyType type,
        decimal cashCapitalGain,
        decimal totalCapitalGain,
        decimal proportionalCapital,
        decimal totalCapitalRecordedInBusinessAssets,
        decimal baseRateTax,
        decimal specialRate,
        bool returnRate)
    {
        var taxableAmount = cashCapitalGain;
        var capitalBase = proportionalCapital;

        // Reads input.IdealPurpose, so input must not be null. The method exits with zero when
        // IsWithinLimit accepts the flag together with the capital base.
        if (IsWithinLimit(input.IdealPurpose, capitalBase)) 
        {
            return 0.0m;
        }
        // A non-positive profit or base means no tax. This also keeps taxableAmount non-zero for
        // the rate division further down.
        if (
            taxableAmount <= 0.0m ||
            capitalBase <= 0.0m)
        {
            return 0.0m;
        }

        decimal calculatedTax;
        switch (type)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // Special-rate bodies hand the calcPt1 result to CalculateWithPeriodFactor as a
                // deferred lambda, together with the taxable amount.
                calculatedTax = this.CalculateWithPeriodFactor(taxableAmount, () => calcPt1(input, taxableAmount, capitalBase));

                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                // In calcPt1, the taxable profit fills the proportionalCapital parameter and the
                // capital base fills totalCapitalRecordedInBusinessAssets.
                calculatedTax = this.calcPt1(input,
                    taxableAmount,
                    capitalBase);

                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // Associations and similar bodies pay the flat ProfitTaxRateAssociation on the
                // whole profit, but only once the capital base reaches MinProfitAssociation; below
                // it they pay zero.
                calculatedTax = 
                    capitalBase >= CantonParams.MinProfitAssociation
                    ? taxableAmount * CantonParams.ProfitTaxRateAssociation
                    : 0.0m;

                break;
            // Holding companies and any type not listed above get no profit tax here.
            case EnmLegalBodyType.HoldingCompany:
            default:
                calculatedTax = 0.0m;

                break;
        }

        // The rate is tax divided by profit; the early guard keeps the profit positive.
        if (returnRate)
            calculatedTax /= taxableAmount;
        else
        {
            if (type != EnmLegalBodyType.LegalBodyAtSpecialRate)
            {
                // Ordinary bodies keep the (1 − baseRateTax) share, e.g. baseRateTax 0.2 leaves
                // 80% of the tax. Special-rate bodies skip this reduction.
                calculatedTax *= 1.0m - baseRateTax;
            }
        }

        return calculatedTax;
    }
    /// <summary>
    /// Computes profit tax for ordinary bodies. The first amount parameter is the taxed profit and
    /// the second is the base that decides the rate, as G passes them. From 2008 a two-tier rate
    /// applies with a break at ProfitTaxLimit; before 2008 the rate is a ratio clamped between 6.5%
    /// and 20%.
    /// </summary>
    private decimal calcPt1(
        TaxesLegalBodiesParams input,
        decimal proportionalCapital, 
        decimal totalCapitalRecordedInBusinessAssets)
    {
        decimal result;

        if (TaxYear >= 2008)
        {
            if (totalCapitalRecordedInBusinessAssets > CantonParams.ProfitTaxLimit)
            {
                // Two-tier tax on the second parameter, turned into an average rate and applied to
                // the first. With a limit of 100, rates of 0.06 and 0.1, a base of 250 and a
                // profit of 200: 6+15 = 21, 21/250 = 0.084, and 0.084*200 = 16.8.
                result =
                    CantonParams.ProfitTaxLimit * CantonParams.ProfitTaxRate
                    + (totalCapitalRecordedInBusinessAssets - CantonParams.ProfitTaxLimit)
                    * CantonParams.ProfitTaxRateHigh;
                result = result / totalCapitalRecordedInBusinessAssets * proportionalCapital;
            }
            else
            {
                // A base at or below the limit uses the lower rate alone, applied directly to the
                // profit.
                result =
                    proportionalCapital
                    * CantonParams.ProfitTaxRate;
            }
        }
        else
        {
            // Before 2008 the rate is the second parameter divided by input.ProportionalCapital.
            // When that input value is not positive the rate is set to 1, which the upper clamp
            // then cuts to 0.2.
            result =
                input.ProportionalCapital > 0.0m
                ? totalCapitalRecordedInBusinessAssets / input.ProportionalCapital
                : 1.0m;

            // Clamps the rate into [0.065, 0.2]: 0.05 becomes 0.065, 0.13 stays, and 0.3 becomes
            // 0.2.
            if (result < 0.065m)
            {
                result = 0.065m;
            }

            if (result > 0.2m)
            {
                result = 0.2m;
            }

            result = proportionalCapital * result;
        }

        return result;
    }
    /// <summary>
    /// Property-gain tax from the PropertyGain step scale. The local propertyGainTax holds a rate.
    /// The rate gets a surcharge when the holding period is under five years, and amount mode
    /// multiplies it by taxableIncome.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(
        decimal taxableIncome,
        int numberOfYearsIncomeReceived,
        int monthsIncomeReceived = 0,
        bool hasIncomeBeforeFiftyFive = false,
        int numberOfYears = 0,
        decimal TaxProgressionRate = 1.0m,
        decimal proratedPensionRate = 1.0m,
        bool returnRate = false)
    {
        if (taxableIncome <= 0.0m)
        {
            return 0.0m;
        }

        var propertyGainTax = 0.0m;
        var scaleRow = ScaleData.FindStepScale(
            EnmScaleType.PropertyGain,
            null,
            EnmScaleMaritalStatus.All,
            TaxYear,
            true);

        // The first step from the top with X at or below the gain sets the rate: Y1 plus Y2 per
        // whole unit above X, truncated by the int cast. With no matching step the rate stays 0.
        for (var i = scaleRow.Steps.Count - 1; i >= 0; i--)
        {
            var scaleRowLoop = scaleRow.Steps[i];
            if (taxableIncome >= scaleRowLoop.X)
            {
                propertyGainTax =
                    scaleRowLoop.Y1 +
                    (scaleRowLoop.Y2 *
                        (int)(taxableIncome - scaleRowLoop.X));
                break;
            }
        }
        if (numberOfYearsIncomeReceived < 5)
        {
            // The surcharge is 5/300 for each month short of 60. With 2 years and 3 months (27
            // months), 33 months are missing, so 33*5/300 = 0.55 and the rate is multiplied by
            // 1.55. With 0 years and 0 months the rate doubles.
            var additionalRate = (60.0m - (numberOfYearsIncomeReceived * 12.0m + monthsIncomeReceived)) * 5.0m / 300.0m;
            propertyGainTax = propertyGainTax * (1.0m + additionalRate);
        }
        if (!returnRate)
        {
            // Amount mode returns rate times gain, unrounded.
            return propertyGainTax * taxableIncome;
        }
        return propertyGainTax;
    }
    /// <summary>
    /// Capital tax for a legal body. proportionalProfit serves as the capital base. The steps run
    /// in order: a per-type rate, an early exit for rate mode, the loss blend, scaling by the
    /// period, rescaling to totalProfit and a minimum fee. Last, for qualifying types, it may
    /// credit the profit tax from two CalculateLegalBodyTaxG calls against the capital tax.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(
        TaxesLegalBodiesParams input,
        EnmLegalBodyType type,
        decimal taxableProfit,
        decimal totalProfit,
        decimal profitAtSpecialRate = 0.0m,
        decimal capitalBase = 0.0m,
        decimal proportionalProfit = 0.0m,
        decimal baseRateTax = 0.0m,
        decimal lossPreviousYearsNet = 0.0m,
        int numberOfMonths = -1,
        bool returnRate = false)
    {

        var calculatedTax = 0.0m;
        // Dereferences input, so a null input is not accepted.
        var _idealPurpose = input.IdealPurpose;

        // IsWithinSecondLimit is given proportionalProfit, or totalProfit when proportionalProfit
        // is zero. When it accepts, the tax is zero.
        if (IsWithinSecondLimit(_idealPurpose, proportionalProfit == 0.0m ? totalProfit : proportionalProfit))
        {
            return 0.0m;
        }
      
        var minimumFee = 0.0m;
        switch (type)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                if (TaxYear < 2008)
                {
                    // Before 2008 the base is divided by 1.433 before CapitalTaxRate is applied.
                    // From 2008 the rate applies directly.
                    calculatedTax = proportionalProfit / 1.433m * CantonParams.CapitalTaxRate;
                }
                else
                {
                    calculatedTax = proportionalProfit * CantonParams.CapitalTaxRate;
                }
                if (!_idealPurpose)
                {
                    // Ordinary companies without an ideal purpose get MinTaxCompany as a minimum
                    // fee only from 2020 on.
                    minimumFee = TaxYear < 2020 ? 0.0m : CantonParams.MinTaxCompany;
                }
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                // Holding companies use CapitalTaxRateHolding and the other two types use
                // CapitalTaxRateDomicile. For all three the minimum fee applies in every year
                // unless the purpose is ideal.
                if (type == EnmLegalBodyType.HoldingCompany)
                {
                    calculatedTax = proportionalProfit * CantonParams.CapitalTaxRateHolding;
                }
                else
                {
                    calculatedTax = proportionalProfit * CantonParams.CapitalTaxRateDomicile;
                }
                if (!_idealPurpose)
                {
                    minimumFee = CantonParams.MinTaxCompany;
                }
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // Associations and similar bodies are taxed only from MinCapitalAssociation
                // upward, and no minimum fee applies to them.
                if (proportionalProfit >= CantonParams.MinCapitalAssociation)
                {
                    calculatedTax = proportionalProfit * CantonParams.CapitalTaxRate;
                }
                else
                {
                    calculatedTax = 0.0m;
                }
                break;
            default:
                calculatedTax = 0.0m;
                break;
        }
        // Rate mode returns tax divided by capital before the loss blend, the period scaling, the
        // minimum fee and the crediting. It returns zero when the capital is zero.
        if (returnRate)
        {
            if (proportionalProfit != 0.0m)
                calculatedTax = calculatedTax / proportionalProfit;
            else
                calculatedTax = default(decimal);

            return calculatedTax;
        }
        if (BaseRateValue > 0.0m)
        {
            // Treats lossPreviousYearsNet as a share of the tax and cuts that share by
            // BaseRateValue. With a tax of 1000, a share of 0.4 and BaseRateValue 0.25: 600 +
            // 1000*0.4*0.75 = 900.
            calculatedTax =
                calculatedTax * (1.0m - lossPreviousYearsNet) +
                (calculatedTax * lossPreviousYearsNet * (1.0m - BaseRateValue));
        }
        // The default of -1 skips pro-rating. Otherwise the tax and the minimum fee are both
        // multiplied by numberOfMonths/GetDaysInFiscalYear(), so a ratio of 0.5 halves both.
        if (numberOfMonths >= 0)
        {
            calculatedTax = (calculatedTax / GetDaysInFiscalYear() * numberOfMonths);
            minimumFee = (minimumFee / GetDaysInFiscalYear() * numberOfMonths);
        }
        if (proportionalProfit != 0.0m)
        {
            // Rescales from the proportional base to totalProfit. A tax of 500 on 100000 is a rate
            // of 0.005, which gives 750 on a total of 150000.
            calculatedTax = (calculatedTax / proportionalProfit) * totalProfit;
        }
        // The minimum fee is applied after the period and total scaling. The fee itself scales
        // only with the period, never to the total.
        if (calculatedTax < minimumFee)
        {
            calculatedTax = minimumFee;
        }
        // In this call, taxableProfit becomes G's taxed profit and capitalBase becomes G's capital
        // base. G returns zero when either is not positive.
        var corporatePartnershipTax = CalculateLegalBodyTaxG(
            input,
            type,
            taxableProfit,
            totalProfit,
            capitalBase,
            proportionalProfit,
            baseRateTax,
            lossPreviousYearsNet,
            false);
        // Adds the special-rate profit tax. profitAtSpecialRate serves as both profit and base
        // here, so a value of zero or less adds nothing.
        corporatePartnershipTax += CalculateLegalBodyTaxG(
            input,
            EnmLegalBodyType.LegalBodyAtSpecialRate,
            profitAtSpecialRate,
            totalProfit,
            profitAtSpecialRate,
            proportionalProfit,
            baseRateTax,
            lossPreviousYearsNet,
            false);
        // Without the CreditProfitAgainstCapitalTax switch, or for holding, domiciliary and
        // management companies, the capital tax is returned unreduced, even though the profit tax
        // was computed above.
        if (!CantonParams.CreditProfitAgainstCapitalTax || !(type == EnmLegalBodyType.CorporateEntity ||
                         type == EnmLegalBodyType.Cooperative ||
                         type == EnmLegalBodyType.InvestmentCompany ||
                         type == EnmLegalBodyType.Association ||
                         type == EnmLegalBodyType.Foundation ||
                         type == EnmLegalBodyType.OtherLegalBody ||
                         type == EnmLegalBodyType.CollectiveCapitalInvestments
                         ))
        {
            return calculatedTax;
        }
        // Credits the profit tax against the capital tax, floored at zero. A capital tax of 800
        // with a profit tax of 1000 gives 0.
        calculatedTax -= corporatePartnershipTax;
        if (calculatedTax < 0.0m)
        {
            calculatedTax = 0.0m;
        }
        return calculatedTax;
    }
    /// <summary>
    /// Wealth tax on assetsTax, which is the taxable wealth, taken from the Assets bracket scale.
    /// From 2023 the scale's CalculateTax is used above the exemption limit. Before 2023, wealth
    /// above WealthUpperLimit pays the flat MaxWealthRate, wealth below the exemption pays zero,
    /// and wealth in between gets an interpolated rate.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets EnumTariffIncomeAssets, int numberOfMonths, decimal assetsTax, int numberOfKids, bool returnRate = false)
    {
        // Non-positive wealth returns zero, which also keeps the rate division at the end away
        // from zero.
        if (assetsTax <= 0.0m)
        {
            return 0.0m;
        }
        decimal wealthTax = 0.0m;
        var assetsTaxRow = ScaleData.FindBracketScale(
            EnmScaleType.Assets,
            null,
            EnmScaleMaritalStatus.All,
            TaxYear,
            true);
        // From 2023 the upper-limit rule no longer applies and the scale handles all wealth above
        // the exemption.
        if (TaxYear >= 2023)
        {
            if (assetsTax < CantonParams.WealthExemptionLimit)
            {
                wealthTax = default(decimal);
            }
            else
            {
                wealthTax = assetsTaxRow.CalculateTax(assetsTax, 1.0m, false);
            }
        }
        else if (assetsTax > CantonParams.WealthUpperLimit)
        {
            wealthTax = assetsTax * CantonParams.MaxWealthRate;
        }
        else if (assetsTax < CantonParams.WealthExemptionLimit)
        {
            wealthTax = default(decimal);
        }
        else
        {
            // Starts at the second-to-last bracket so that bracket i+1 always exists. The first
            // bracket from the top with a non-zero X at or below the wealth is used. With no match
            // the tax stays 0.
            for (var i = assetsTaxRow.Brackets.Count - 2; i >= 0; i--)
            {
                var rate = assetsTaxRow.Brackets[i];
                if (rate.X != 0.0m && assetsTax >= rate.X)
                {
                    var powerTax = assetsTaxRow.Brackets[i + 1];
                    var taxInterval = powerTax.Y - rate.Y;
                    var assetsInterval = powerTax.X - rate.X;
                    // Interpolates the rate linearly between the two brackets, rounds it to four
                    // decimals and multiplies by the wealth. With brackets (100000, 0.002) and
                    // (200000, 0.004), a wealth of 150000 gets 0.003 and a tax of 450.
                    wealthTax = assetsTax * 
                        Math.Round(
                            taxInterval / assetsInterval *
                            (assetsTax - rate.X) + rate.Y,
                            4,
                            MidpointRounding.AwayFromZero
                        );
                    break;
                }
            }
        }
        if (!returnRate)
        {
            // Amounts are rounded to one decimal and rates to seven.
            return Math.Round(wealthTax, 1, MidpointRounding.AwayFromZero);
        }
        return Math.Round(wealthTax / assetsTax, 7, MidpointRounding.AwayFromZero);
    }
    /// <summary>
    /// Pension capital tax. Before 2014 an average income-tax rate is taken at a derived base
    /// income, floored at MinPensionRate, and applied to the whole capital. From 2014 the
    /// PensionCapital bracket scale is used directly.
    /// </summary>
    public override decimal CalculateTariffByCode(
        EnmTariffIncomeAssets tariffType,
        int numberOfIncomePayers,
        decimal taxableIncome,
        string flatSpecialCantonIds, 
        bool returnRate = false)
    {
        if (taxableIncome <= 0.0m)
        {
            return 0.0m;
        }
        if (TaxYear < 2014)
        {
            if (TaxYear >= 2007)
            {
                // For 2007 to 2013 the caller's tariff and payer count are replaced by the normal
                // tariff and one payer.
                tariffType = EnmTariffIncomeAssets.Normal;
                numberOfIncomePayers = 1;
            }
            // The pension rate table entry derives baseIncome from the payer count, the capital
            // and flatSpecialCantonIds. When it is zero the method returns 0, which keeps the
            // division below away from zero.
            var baseIncome = PensionDeductionRegistry.FindYear(CantonParams.PensionRateTable).ComputeDeductionAmount(
                numberOfIncomePayers,
                taxableIncome,
                flatSpecialCantonIds,
                1.0m);
            if (baseIncome == 0.0m)
            {
                return 0.0m;
            }
            // Passing a null input skips the second-earner deduction, and zero kids skip the child
            // reduction. Dividing the tax by baseIncome turns it into an average rate.
            var incomeTax =
                CalculateAdditionalIncomeC(
                    null,
                    tariffType,
                    numberOfIncomePayers,
                    baseIncome,
                    0,
                    0,
                    false) / baseIncome;

            if (incomeTax < CantonParams.MinPensionRate)
            {
                incomeTax = CantonParams.MinPensionRate;
            }
            if (!returnRate)
            {
                // The rate is applied to the full taxableIncome, not to baseIncome, and rounded to
                // one decimal.
                return Math.Round(taxableIncome * incomeTax, 1, MidpointRounding.AwayFromZero);
            }
            else
            {
                return Math.Round(incomeTax, 6, MidpointRounding.AwayFromZero);
            }
        }
        // From 2014 the scale is looked up with IsLegalBody as its last key, and its tax is taken
        // at a factor of 1.0.
        var capitalTax = ScaleData.FindBracketScale(
            EnmScaleType.PensionCapital,
            string.Empty,
            EnmScaleMaritalStatus.All,
            TaxYear,
            IsLegalBody).CalculateTax(taxableIncome, 1.0m, false);
        if (!returnRate)
        {
            return Math.Round(capitalTax, 1, MidpointRounding.AwayFromZero);
        }
        // Rate mode divides by the capital, which the first guard keeps positive, and rounds to
        // six decimals.
        return Math.Round(capitalTax / taxableIncome, 6, MidpointRounding.AwayFromZero);
    }
    /// <summary>
    /// Returns 1 once TaxYear is at least 20 years past specialBookValueRateYear; for example, 2024
    /// against 2003 is 21 years. Otherwise it returns the base result, with a base result of zero
    /// also replaced by 1.
    /// </summary>
    public override decimal CalculateAgeBasedAmount(
        int specialBookValueRateYear,
        bool personInLegalForm)
    {
        if (TaxYear - specialBookValueRateYear >= 20)
        {
            return 1m;
        }
        var specialRate = base.CalculateAgeBasedAmount(specialBookValueRateYear, personInLegalForm);
        return specialRate != 0m ? specialRate : 1m;
    }
    /// <summary>
    /// Builds a rate label for the canton named by residenceTaxAllocation, or an empty string when
    /// no canton matches. The new system shows "profit/capital" and the old one shows the income
    /// rate, multiplied by 100 when RateInPercent is set. A star suffix marks provisional or
    /// outdated rates.
    /// </summary>
    public override string FormatText(
        string residenceTaxAllocation,
        bool incomeTaxNewSystem = false)
    {
        var canton = CantonData.FindByName(residenceTaxAllocation);
        if (canton == null)
        {
            return string.Empty;
        }
        string text;
        if (incomeTaxNewSystem)
        {
            decimal profitRate, capitalRate;
            // Before 2023 the rates come straight from the canton's TaxRates. From 2023 they go
            // through GetLegalBodyRate, which substitutes 0.55 when the canton's rates end before
            // 2023.
            if (TaxYear < 2023)
            {
                profitRate = canton.TaxRates.ProfitRate * (CantonParams.RateInPercent ? 100.0m : 1.0m);
                capitalRate = canton.TaxRates.CapitalRate * (CantonParams.RateInPercent ? 100.0m : 1.0m);
            }
            else
            {
                profitRate = GetLegalBodyRate(residenceTaxAllocation, EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
                capitalRate = GetLegalBodyRate(residenceTaxAllocation, EnmTaxKindLegal.Capital, EnmLegalBodyType.CorporateEntity) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
            }
            // Formats with the invariant culture so the separator is always a period. Multiplying
            // by 100.0m raises the decimal scale, so 0.085 prints as 8.5000 before
            // TrimTrailingZeros handles it.
            text = NumberStringExtensions.TrimTrailingZeros(profitRate.ToString(CultureInfo.InvariantCulture))
                + "/"
                + NumberStringExtensions.TrimTrailingZeros(capitalRate.ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            text = NumberStringExtensions.TrimTrailingZeros(
                (canton.TaxRates.IncomeRate * (CantonParams.RateInPercent ? 100.0m : 1.0m)).ToString(CultureInfo.InvariantCulture));
        }
        // The checks run in priority order. Provisional rates get "**". New-system labels from
        // 2023 whose rates end before 2023 also get "**". Any other rates ending before the tax
        // year get "*".
        if (canton.TaxRates.IsProvisional)
        {
            text += "**";
        }
        else if (canton.TaxRates.ToYear < TaxYear &&
                 canton.TaxRates.ToYear < 2023 &&
                 TaxYear >= 2023 &&
                 incomeTaxNewSystem)
        {
            text += "**";
        }
        else if (canton.TaxRates.ToYear < TaxYear)
        {
            text += "*";
        }
        return text;
    }
    /// <summary>
    /// Church tax on pension capital for one or two payers. Roman Catholic members pay a rate times
    /// the cantonal pension capital tax from CalculateTariffByCode. Christian Catholic and
    /// Protestant members pay their rate on a fifth of the capital. Other denominations add
    /// nothing.
    /// </summary>
    public override decimal CalculateTariffWithDenominationsByCode(
        EnmTariffIncomeAssets tariffType,
        int numberOfIncomePayers,
        decimal incomeCapital,
        string residenceTaxAllocation1,    
        EnmDenomination denominationResidenceTaxAllocation,
        EnmDenomination denominationPartnerResidenceTaxAllocation,
        string flatSpecialCantonIds,
        string residenceTaxAllocation2 = null,
        string partnerResidenceTaxAllocation = null)
    {
        decimal taxableIncome = 0.0m, inhabitableCantonalRate = 0.0m, partnerCantonalRate = 0.0m;
        // Both rates are computed up front, even for one payer. The first uses
        // residenceTaxAllocation2 and the second uses partnerResidenceTaxAllocation, each with its
        // own denomination.
        var flatCantonalRate1 = CalculateKindedAmount(residenceTaxAllocation1, denominationResidenceTaxAllocation, residenceTaxAllocation2, EnmTaxKind.Income);
        var flatCantonalRate2 = CalculateKindedAmount(residenceTaxAllocation1, denominationPartnerResidenceTaxAllocation, partnerResidenceTaxAllocation, EnmTaxKind.Income);
        if (numberOfIncomePayers == 1)
        {
            if (denominationResidenceTaxAllocation == EnmDenomination.RomanCatholic)
            {
                taxableIncome =
                    CalculateTariffByCode(
                        tariffType,
                        numberOfIncomePayers,
                        incomeCapital,
                        flatSpecialCantonIds,
                        false) *
                    flatCantonalRate1;
            }
            else if (denominationResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
                denominationResidenceTaxAllocation == EnmDenomination.Protestant)
            {
                // For example, a capital of 100000 gives a base of 20000, which is multiplied by
                // the rate.
                taxableIncome = incomeCapital / 5m * flatCantonalRate1;
            }
            // The single-payer result is returned here; any other denomination leaves it at 0.
            return taxableIncome;
        }

        // With two payers, each person owes half of their share at their own rate. For a
        // Protestant, a capital of 100000 gives a base of 100000/2/5 = 10000.
        if (denominationResidenceTaxAllocation == EnmDenomination.RomanCatholic)
        {
            inhabitableCantonalRate = CalculateTariffByCode(
                tariffType,
                numberOfIncomePayers,
                incomeCapital,
                flatSpecialCantonIds,
                false) / 2.0m * flatCantonalRate1;
        }
        else if (denominationResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
            denominationResidenceTaxAllocation == EnmDenomination.Protestant)
        {
            inhabitableCantonalRate = incomeCapital / 2m / 5m * flatCantonalRate1;
        }

        if (denominationPartnerResidenceTaxAllocation == EnmDenomination.RomanCatholic)
        {
            partnerCantonalRate = CalculateTariffByCode(
               tariffType,
               numberOfIncomePayers,
               incomeCapital,
               flatSpecialCantonIds,
               false)
                / 2.0m * flatCantonalRate2;
        }
        else if (denominationPartnerResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
            denominationPartnerResidenceTaxAllocation == EnmDenomination.Protestant)
        {
            partnerCantonalRate = 
                incomeCapital / 2m / 5m * 
                flatCantonalRate2;
        }
        return inhabitableCantonalRate + partnerCantonalRate;
    }

    /// <summary>
    /// Church tax on income. Roman Catholic members pay a rate times the cantonal income tax from
    /// CalculateAdditionalIncomeC. Christian Catholic and Protestant members pay a rate on the raw
    /// income minus a child amount. Any payer count other than 2 is treated as a single payer.
    /// </summary>
    public override decimal CalculateAdditionalIncomeFull(
        TaxesIncomeAdditionalParams input,
        EnmTariffIncomeAssets tariffType,
        int numberOfIncomePayers,
        decimal incomeCapital,
        string residenceTaxAllocation1,
        EnmDenomination denominationResidenceTaxAllocation,
        EnmDenomination denominationPartnerResidenceTaxAllocation,
        int numberOfKids,
        int numberOfYears,
        bool IsFamilyWithLessIncome,
        bool deductionPartnerIrrelevant,
        string partnerResidenceTaxAllocation = null,
        string residenceTaxAllocation2 = null)
    {
        // The first rate is keyed by partnerResidenceTaxAllocation. The second rate, further down,
        // is keyed by residenceTaxAllocation2.
        var flatCantonalRate1 = CalculateKindedAmount(residenceTaxAllocation1, denominationResidenceTaxAllocation, partnerResidenceTaxAllocation, EnmTaxKind.Income);
        if (numberOfIncomePayers != 2)
        {
            if (denominationResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
                denominationResidenceTaxAllocation == EnmDenomination.Protestant)
            {
                // The child amount is numberOfKids*ChildReduction/10. With 2 kids and a reduction
                // of 200 that is 40. This result is not floored at zero.
                return incomeCapital * flatCantonalRate1 - (decimal)(numberOfKids * CantonParams.ChildReduction) / 10.0m;
            }
            if (denominationResidenceTaxAllocation == EnmDenomination.RomanCatholic)
            {
                return CalculateAdditionalIncomeC(
                            input, 
                            tariffType, 
                            numberOfIncomePayers, 
                            incomeCapital, 
                            numberOfKids,                              
                            numberOfYears,
                            false) * flatCantonalRate1;
            }
            // Denominations other than the three named ones owe no church tax.
            return 0.0m;
        }

        var flatCantonalRate2 = CalculateKindedAmount(residenceTaxAllocation1, denominationPartnerResidenceTaxAllocation, residenceTaxAllocation2, EnmTaxKind.Income);
        decimal firstTax, secondTax;
        if (denominationResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
            denominationResidenceTaxAllocation == EnmDenomination.Protestant)
        {
            // With two payers each half uses /20 for the child amount, so the same 2 kids and 200
            // give 20 per person.
            firstTax = incomeCapital / 2m * flatCantonalRate1 - (decimal)(numberOfKids * CantonParams.ChildReduction) / 20.0m;
        }
        else if (denominationResidenceTaxAllocation == EnmDenomination.RomanCatholic)
        {
            firstTax = 
                CalculateAdditionalIncomeC(
                    input,
                    tariffType,
                    numberOfIncomePayers,
                    incomeCapital,
                    numberOfKids,
                    numberOfYears,
                    false) / 2.0m * flatCantonalRate1;
        }
        else
        {
            firstTax = 0.0m;
        }

        if (denominationPartnerResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
            denominationPartnerResidenceTaxAllocation == EnmDenomination.Protestant)
        {
            secondTax = incomeCapital / 2m * flatCantonalRate2 - (decimal)(numberOfKids * CantonParams.ChildReduction) / 20.0m;
        }
        else if (denominationPartnerResidenceTaxAllocation == EnmDenomination.RomanCatholic)
        {
            secondTax = CalculateAdditionalIncomeC(
                        input, 
                        tariffType, 
                        numberOfIncomePayers, 
                        incomeCapital, 
                        numberOfKids,                              
                        numberOfYears,
                        false) / 2.0m * flatCantonalRate2;
        }
        else
        {
            secondTax = 0.0m;
        }
        return firstTax + secondTax;
    }

    /// <summary>
    /// Church tax on wealth. Roman Catholic members pay a rate times the cantonal wealth tax from
    /// CalculateTariffWithOption. Christian Catholic and Protestant members pay a rate on the
    /// wealth itself. With two payers, each person is charged on half at their own rate.
    /// </summary>
    public override decimal CalculateIncomeTariffWithDenominationsByOption(
        EnmTariffIncomeAssets tariffType,
        int numberOfIncomePayers,
        decimal wealthTaxCapital,
        string residenceTaxAllocation1,
        EnmDenomination denominationResidenceTaxAllocation,
        EnmDenomination denominationPartnerResidenceTaxAllocation,
        int numberOfKids,
        string flatSpecialCantonId = null,
        string partnerResidenceTaxAllocation = null)
    {

        // GetDenominationRate returns the entry's Income field for Roman Catholic and its Wealth
        // field for the other denominations.
        var wealthTaxRate1 = GetDenominationRate(residenceTaxAllocation1, denominationResidenceTaxAllocation, flatSpecialCantonId);
        if (numberOfIncomePayers != 2)
        {
            if (denominationResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
                denominationResidenceTaxAllocation == EnmDenomination.Protestant)
            {
                return wealthTaxCapital * wealthTaxRate1;
            }
            if (denominationResidenceTaxAllocation == EnmDenomination.RomanCatholic)
            {
                return CalculateTariffWithOption(
                    tariffType, 
                    numberOfIncomePayers, 
                    wealthTaxCapital, 
                    numberOfKids,
                    false) * wealthTaxRate1;
            }
            return 0.0m;
        }

        var wealthTaxRate2 = GetDenominationRate(residenceTaxAllocation1, denominationPartnerResidenceTaxAllocation, flatSpecialCantonId);
        decimal wealthTaxAsset1, wealthTaxAsset2;
        if (denominationResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
            denominationResidenceTaxAllocation == EnmDenomination.Protestant)
        {
            // For example, a wealth of 500000 gives each person a base of 250000 at their own
            // rate.
            wealthTaxAsset1 = wealthTaxCapital / 2m * wealthTaxRate1;
        }
        else if (denominationResidenceTaxAllocation == EnmDenomination.RomanCatholic)
        {
            wealthTaxAsset1 = CalculateTariffWithOption(
                tariffType, 
                numberOfIncomePayers, 
                wealthTaxCapital, 
                numberOfKids,
                false) / 2.0m * wealthTaxRate1;
        }
        else
        {
            wealthTaxAsset1 = 0.0m;
        }

        if (denominationPartnerResidenceTaxAllocation == EnmDenomination.ChristianCatholic ||
            denominationPartnerResidenceTaxAllocation == EnmDenomination.Protestant)
        {
            wealthTaxAsset2 = wealthTaxCapital / 2.0m * wealthTaxRate2;
        }
        else if (denominationPartnerResidenceTaxAllocation == EnmDenomination.RomanCatholic)
        {
            wealthTaxAsset2 = CalculateTariffWithOption(
                tariffType, 
                numberOfIncomePayers, 
                wealthTaxCapital, 
                numberOfKids,
                false) / 2.0m * wealthTaxRate2;
        }
        else
        {
            wealthTaxAsset2 = 0.0m;
        }
        return wealthTaxAsset1 + wealthTaxAsset2;
    }

    /// <summary>
    /// Profit tax based on the canton's own ProfitRate. Before 2023 a per-type switch applies and
    /// the result is scaled by (1 − baseRateTax). From 2023 special-rate bodies pay the lower of
    /// the canton rate and 0.55 times the G result, and every other type goes to the base
    /// implementation.
    /// </summary>
    public override decimal CalculateLegalBodyTaxE(
        TaxesLegalBodiesParams input,
        EnmLegalBodyType type,
        decimal taxableProfit,
        decimal totalProfit,
        string residenceTaxAllocation,
        decimal capitalBase = 0.0m,
        decimal totalCapital = 0.0m,
        decimal baseRateTax = 0.0m,
        decimal specialRate = 0.0m)
    {
        // Non-positive profit or capital returns zero before the canton lookup.
        if (taxableProfit <= 0.0m || capitalBase <= 0.0m)
        {
            return 0.0m;
        }
        // The canton is looked up by name, and most branches below read its TaxRates without a
        // null check.
        var cantonalTax = CantonData.FindByName(residenceTaxAllocation);
        decimal flatTaxRate;
        if (TaxYear < 2023)
        {
            switch (type)
            {
                case EnmLegalBodyType.HoldingCompany:
                    flatTaxRate = 0.0m;
                    break;
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    flatTaxRate = taxableProfit * cantonalTax.TaxRates.ProfitRate;
                    break;
                case EnmLegalBodyType.Association:
                case EnmLegalBodyType.Foundation:
                case EnmLegalBodyType.OtherLegalBody:
                case EnmLegalBodyType.CollectiveCapitalInvestments:
                    if (capitalBase >= CantonParams.MinProfitAssociation)
                    {
                        flatTaxRate = taxableProfit * cantonalTax.TaxRates.ProfitRate;
                    }
                    else
                    {
                        flatTaxRate = 0.0m;
                    }
                    break;
                case EnmLegalBodyType.LegalBodyAtSpecialRate:
                    // Before 2023 special-rate bodies pay a fixed 0.00625 of profit. They return
                    // directly and skip the (1 − baseRateTax) factor.
                    return taxableProfit * 0.00625m;
                default:
                    flatTaxRate = taxableProfit * cantonalTax.TaxRates.ProfitRate;
                    break;
            }
            // For example, a profit tax of 1000 with baseRateTax 0.3 returns 700.
            return (1.0m - baseRateTax) * flatTaxRate;
        }
        else
        {
            if (type == EnmLegalBodyType.LegalBodyAtSpecialRate)
            {
                flatTaxRate = taxableProfit * 
                   cantonalTax.TaxRates.ProfitRate;
                // G receives taxableProfit as the profit and capitalBase as the base, so it
                // returns 0 when either is not positive. With a canton-rate tax of 500 against
                // 0.55*800 = 440, the result is 440.
                return Math.Min(
                    flatTaxRate,
                    0.55m * CalculateLegalBodyTaxG(
                        input,
                        type,
                        taxableProfit,
                        totalProfit,
                        capitalBase,
                        totalCapital,
                        baseRateTax,
                        specialRate,
                        false));
            }
            return base.CalculateLegalBodyTaxE(
                input,
                type,
                taxableProfit,
                totalProfit,
                residenceTaxAllocation,
                capitalBase,
                totalCapital,
                baseRateTax,
                specialRate);
        }
    }
    /// <summary>
    /// Canton profit or capital rate for legal bodies. It is zero before 2023. From 2023 it reads
    /// the canton's TaxRates and uses 0.55 instead when those rates end before 2023. Any other tax
    /// kind returns 0.
    /// </summary>
    public override decimal GetLegalBodyRate(
        string residenceTaxAllocation,
        EnmTaxKindLegal taxType = EnmTaxKindLegal.Profits,
        EnmLegalBodyType type = EnmLegalBodyType.CorporateEntity)
    {
        if (TaxYear < 2023)
        {
            return 0m;
        }

        decimal specialCantonalRate = 0.0m;
        var cantonalTax = CantonData.FindByName(residenceTaxAllocation);
        switch (taxType)
        {
            case EnmTaxKindLegal.Profits:
                specialCantonalRate = cantonalTax.TaxRates.ProfitRate;
                if (cantonalTax.TaxRates.ToYear < 2023)
                {
                    specialCantonalRate = 0.55m;
                }
                break;
            case EnmTaxKindLegal.Capital:
                specialCantonalRate = cantonalTax.TaxRates.CapitalRate;
                if (cantonalTax.TaxRates.ToYear < 2023)
                {
                    specialCantonalRate = 0.55m;
                }
                break;
        }

        return specialCantonalRate;
    }
    /// <summary>
    /// Capital tax based on canton rates before 2023. Holding, domiciliary and management companies
    /// go to CalculateLegalBodyTaxH, which receives capital in its totalProfit slot. Other types
    /// use an amount that depends on the year, followed by period scaling. From 2023 the base
    /// implementation is used.
    /// </summary>
    public override decimal CalculateLegalBodyTaxF(
        TaxesLegalBodiesParams input,
        EnmLegalBodyType type,
        decimal taxableProfit,
        decimal capital,
        string residenceTaxAllocation,
        decimal profitAtSpecialRate = 0.0m,
        decimal capitalBase = 0.0m,
        decimal proportionalProfit = 0.0m,
        decimal baseRateTax = 0.0m,
        decimal lossPreviousYearsNet = 0.0m,
        int numberOfMonths = -1)
    {
        if (TaxYear < 2023)
        {
            decimal tax;
            if (
                type == EnmLegalBodyType.HoldingCompany ||
                type == EnmLegalBodyType.DomiciliaryCompany ||
                type == EnmLegalBodyType.ManagementCompany)
            {
                tax = CalculateLegalBodyTaxH(
                    input, 
                    type, 
                    taxableProfit, 
                    capital,
                    profitAtSpecialRate,
                    capitalBase,
                    proportionalProfit, 
                    baseRateTax,
                    lossPreviousYearsNet,
                    numberOfMonths,
                    false);
            }
            else
            {
                var cantonalTax = CantonData.FindByName(residenceTaxAllocation);
                switch (type)
                {
                    case EnmLegalBodyType.Association:
                    case EnmLegalBodyType.Foundation:
                    case EnmLegalBodyType.OtherLegalBody:
                    case EnmLegalBodyType.CollectiveCapitalInvestments:
                        // Associations and similar bodies below MinCapitalAssociation return zero
                        // immediately, skipping the loss blend.
                        if (capital < 
                            CantonParams.MinCapitalAssociation)
                        {
                            return 0m;
                        }
                        break;
                }
                if (TaxYear < 2008)
                {
                    // Before 2008 the capital is divided by 1.433 before the rate is applied, and
                    // the canton rate is divided by 10 in both of the first two periods.
                    tax = capital / 
                        1.433m * cantonalTax.TaxRates.CapitalRate / 10.0m;
                }
                else if (TaxYear < 2020)
                {
                    tax = capital * cantonalTax.TaxRates.CapitalRate / 10.0m;
                }
                else
                {
                    // From 2020 the tax is 0.55 per thousand of capital with a floor of 165. A
                    // capital of 200000 gives 110, raised to 165, while 1000000 gives 550.
                    tax =
                        Math.Max(
                            capital * 0.55m / 1000m,
                            165m);
                }
                if (numberOfMonths >= 0)
                {
                    // Pro-rates by numberOfMonths/GetDaysInFiscalYear() when numberOfMonths is 0
                    // or more; the default of -1 skips this.
                    tax =
                        tax / GetDaysInFiscalYear() * numberOfMonths;
                }
            }
            if (BaseRateValue > 0m)
            {
                // Same loss blend as in CalculateLegalBodyTaxH, applied here to the tax from
                // either branch.
                tax = tax * (1m - lossPreviousYearsNet) +
                    tax * lossPreviousYearsNet * (1m - BaseRateValue);
            }
            return tax;
        }
        else
        {
            return base.CalculateLegalBodyTaxF(
                input,
                type,
                taxableProfit,
                capital,
                residenceTaxAllocation,
                profitAtSpecialRate,
                capitalBase,
                proportionalProfit,
                baseRateTax,
                lossPreviousYearsNet,
                numberOfMonths);
        }
    }
    public override decimal CalculateTariffWithFlag(
        EnmTariffIncomeAssets tariffType,
        int numberOfIncomePayers,
        decimal taxableIncome,
        int numberOfKids,
        bool returnRate = false)
    {
        // Always passes the normal tariff to the base, so a reduced tariff from the caller has no
        // effect here.
        return base.CalculateTariffWithFlag(
            EnmTariffIncomeAssets.Normal,
            numberOfIncomePayers,
            taxableIncome,
            numberOfKids,
            returnRate);
    }

    /// <summary>
    /// From 2021 the source-taxation scale for pension capital depends on marital status: married
    /// for the reduced tariff, unmarried otherwise. Before 2021 one scale serves all. The result is
    /// that scale's amount minus the federal calculator's amount for the same inputs.
    /// </summary>
    public override decimal CalculatePensionCapitalSource(
        EnmTariffIncomeAssets tariffType,
        decimal taxable)
    {
        EnmScaleMaritalStatus rateflat = EnmScaleMaritalStatus.All;
        if (TaxYear >= 2021)
        {
            if (tariffType == EnmTariffIncomeAssets.Reduced)
            {
                rateflat = EnmScaleMaritalStatus.Married;
            }
            else
            {
                rateflat = EnmScaleMaritalStatus.Unmarried;
            }
        }
        var scaleAmount =
            ScaleData.FindBracketScale(
                EnmScaleType.PensionCapitalSource, 
                string.Empty,
                rateflat, 
                TaxYear, IsLegalBody)
              .CalculateTax(taxable, 1.0m, false);
        // Gets the calculator for "CH" for the same year and subtracts its
        // CalculatePensionCapitalSource result. The difference is not floored, so it can be
        // negative.
        var federal = TaxCalculator.GetCantonData(TaxYear, "CH");
        return scaleAmount
            - federal.CalculatePensionCapitalSource(
                  tariffType,
                  taxable);
    }

    public override decimal CalculateRangeAmount(
        int OtherOwnerperChildCount,
        bool intOtherOwnerperChildCount,
        decimal childTaxRelevantPaymentsMaintenancePayments,
        decimal familyRelievesParameters,
        decimal baseAmountDistributionCalculationChildTaxRelevantPayments)
    {
        var result = base.CalculateRangeAmount(
             OtherOwnerperChildCount,
             intOtherOwnerperChildCount,
             childTaxRelevantPaymentsMaintenancePayments,
             familyRelievesParameters,
             baseAmountDistributionCalculationChildTaxRelevantPayments);
        var tax = default(decimal);
        // Adds 5000 for each count above 20, but only when the flag is set, capped at 50000. A
        // count of 23 adds 15000, and 35 would add 75000, which is capped to 50000. The cap is
        // reached at 30.
        if (OtherOwnerperChildCount > 20 && intOtherOwnerperChildCount)
        {
            tax = 5000.0m * (OtherOwnerperChildCount - 20);
            if (tax > 50000m)
            {
                tax = 50000m;
            }
        }
        return result + tax;
    }
    /// <summary>
    /// Returns an amount that depends on gross income and starts in 2007. It is zero when
    /// priorityWithoutSharingWickedTax is 10000 or more, or when there are too few earners: two for
    /// couples and cohabitants, one for others. For 2007 to 2013 a stepped amount is used; from
    /// 2014 it is a share of gross income that falls as income rises.
    /// </summary>
    public override decimal CalculatePartnershipAmount(
        EnmPartnership ownershipType,
        decimal netIncomeAllocation,
        decimal grossIncome,
        decimal directlyRecordedPerson,
        decimal interestIncome,
        decimal priorityWithoutSharingWickedTax = 0.0m,
        int numberOfEarningPersons = 0)
    {
        // All three locals start at zero and are set by the branch for the year.
        var (
            additionalFactor,
            taxableIncome,
            incomeAdjust) = (
            0.0m,
            0.0m,
            0.0m);
        if (TaxYear < 2007)
        {
            return 0.0m;
        }

        if (priorityWithoutSharingWickedTax >= 10000)
        {
            return 0.0m;
        }

        if (ownershipType == EnmPartnership.Married ||
                            ownershipType == EnmPartnership.RegisteredPartnership ||
                            ownershipType == EnmPartnership.Cohabiting)
        {
            // Married, registered and cohabiting households need at least two earners; everyone
            // else needs at least one.
            if (numberOfEarningPersons < 2)
            {
                return 0.0m;
            }
        }
        else
        {
            if (numberOfEarningPersons < 1)
            {
                return 0.0m;
            }
        }
        if (TaxYear < 2014)
        {
            if (
                ownershipType == EnmPartnership.Married ||
                ownershipType == EnmPartnership.RegisteredPartnership ||
                ownershipType == EnmPartnership.Cohabiting)
            {
                    // Couples, including cohabitants here, lose 500 for each started 1000 above
                    // 45000. Others lose 500 for each started 500 above 25000.
                    incomeAdjust = 45000m;
                    additionalFactor = 1000m;
                
            }
            else
            {
                    incomeAdjust = 25000m;
                    additionalFactor = 500m;

            }
            // The netIncomeAllocation term is multiplied by zero, so the amount always starts at
            // 7000.
            taxableIncome =
                7000m + (netIncomeAllocation * 0m);
            if (grossIncome > incomeAdjust)
            {
                // Counts started steps above incomeAdjust with floor((x−1)/factor)+1. A couple
                // with a gross of 47500 gets floor(2499/1000)+1 = 3 steps, so 7000 − 1500 = 5500.
                // A gross of 45001 costs one step and leaves 6500.
                taxableIncome -= (
                    Math.Floor(
                        (grossIncome - incomeAdjust - 1m) / additionalFactor
                    ) + 1m
                                    ) *
                    500m;
                if (taxableIncome < 0m)
                {
                    taxableIncome = 0.0m;
                }
            }

            // Households that are not married or registered and are reduced to zero still get 500
            // up to a gross of 32500. A single with a gross of 32000 loses 14 steps, reaching 0,
            // and then gets 500.
            if (taxableIncome == 0m)
            {
                if (
                    ownershipType != EnmPartnership.Married &&
                    ownershipType != EnmPartnership.RegisteredPartnership)
                {
                    if (grossIncome <= 32500m)
                    {
                        taxableIncome = 500m;
                    }
                }
            }
        }
        else
        {
            decimal priorityWithoutSharingAssistance;
            // From 2014 only married and registered couples use the couple values; cohabitants
            // fall to the single branch. incomeAdjust comes from the OASI pension maximum fixed
            // values for the year.
            if (ownershipType == 
                EnmPartnership.Married ||
                ownershipType == 
                EnmPartnership.RegisteredPartnership)
            {
                incomeAdjust = TaxCalculator.GetFixValue(
                    FixValueType.OasiPensionMaxCouple, TaxYear);
                additionalFactor = 250m;
                priorityWithoutSharingAssistance = 0.6m;
            }
            else
            {
                incomeAdjust = TaxCalculator.GetFixValue(
                    FixValueType.OasiPensionMaxSingle, TaxYear);
                additionalFactor = 100m;
                priorityWithoutSharingAssistance = 0.4m;

            }

            var interestRate = priorityWithoutSharingAssistance;
            if (grossIncome > incomeAdjust)
            {
                // Each started additionalFactor above incomeAdjust removes one percentage point
                // from the share, which is floored at 0. With an incomeAdjust of 30000, a single
                // with a gross of 30250 loses ceil(2.5) = 3 points, so the amount is 0.37*30250 =
                // 11192.5.
                var funkRate = Math.Ceiling((grossIncome - incomeAdjust) / additionalFactor) / 100m;
                interestRate = Math.Max(interestRate - funkRate, 0m);
            }
            taxableIncome = grossIncome * interestRate;
        }

        return taxableIncome;
    }
    /// <summary>
    /// Amount by degree of relationship for gift and inheritance. Before 2010 it is a flat -10000
    /// for every relationship. From 2010 there are five tiers: 0 for spouse, partner, descendants
    /// and parents, 50000 for step and foster children, then 30000 and 20000, and 10000 for
    /// everyone else.
    /// </summary>
    public override decimal CalculateRelationshipDeduction(
        EnmDegreeOfRelationship type,
        bool isChildWhichHasReachedMajority = false)
    {
        decimal tax; 
        if (TaxYear < 2010)
        {
            return -10000.0m;
        }

        switch (type)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.Parent:
                tax = 0.0m;
                break;
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.FosterChild:
                tax = 50000.0m;
                break;
            case EnmDegreeOfRelationship.ParentInLaw:
            case EnmDegreeOfRelationship.ChildInLaw:
            case EnmDegreeOfRelationship.LifePartner:
            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.GreatGrandparent:
            case EnmDegreeOfRelationship.Stepparent:
            case EnmDegreeOfRelationship.StepGrandchild:
            case EnmDegreeOfRelationship.HalfSibling:
                tax = 30000.0m;
                break;
            case EnmDegreeOfRelationship.Nephew:
            case EnmDegreeOfRelationship.Grandnephew:
            case EnmDegreeOfRelationship.Uncle:
            case EnmDegreeOfRelationship.Cousin:
            case EnmDegreeOfRelationship.GrandUncle:
                tax = 20000.0m;
                break;
            default:
                tax = 10000m;
                break;
        }
        return tax;
    }
    /// <summary>
    /// Cantonal gift and inheritance tax on value. Before 2010 a rate that falls with value is
    /// multiplied by a relationship factor, and 10000 of the value must remain after tax. From 2010
    /// a flat rate applies for each relationship group. The result is never negative.
    /// </summary>
    public override decimal CalculatePayeeTax(
        EnmTaxKind taxType,
        EnmTaxPayee taxPayee,
        string municip,
        decimal value,
        EnmDegreeOfRelationship familyRelation,
        decimal maxIncomeOld = 0.0m)
    {
        decimal tax = 0.0m;

        // Both tests use HasFlag. The method returns 0 unless the canton is among the payees and
        // the kind includes gift or heritage.
        if (!taxPayee.HasFlag(EnmTaxPayee.Canton))
        {
            return tax;
        }
        
        if (!taxType.HasFlag(EnmTaxKind.Gift) && !taxType.HasFlag(EnmTaxKind.Heritage))
        {
            return tax;
        }

        if (TaxYear < 2010)
        {
            decimal communeTax;
            if (familyRelation == EnmDegreeOfRelationship.LifePartner)
            {
                // Before 2010 a life partner is taxed on two thirds of the value, and this reduced
                // value is also used by the 10000 rule below.
                value = value * 2.0m / 3.0m;
            }

            // The base rate is (0.11v+800)/(v+50000). For v = 100000 that is 11800/150000 ≈
            // 0.0787. A sibling's factor of 1.5 turns it into 0.118, a tax of 11800.
            communeTax = ( 0.11m * value + 800.0m ) / (value + 50000m);
            switch (familyRelation)
            {
                case EnmDegreeOfRelationship.Spouse:
                case EnmDegreeOfRelationship.RegisteredPartner:
                case EnmDegreeOfRelationship.Child:
                case EnmDegreeOfRelationship.Grandchild:
                case EnmDegreeOfRelationship.GreatGrandchild:
                    // Before 2010 the closest relatives pay nothing, while parents and
                    // stepchildren pay the base rate. From 2010 parents move to the zero group and
                    // stepchildren share their rate with foster children.
                    communeTax = 0.0m;
                    break;
                case EnmDegreeOfRelationship.Parent:
                case EnmDegreeOfRelationship.Stepchild:
                    communeTax *= 1.0m;
                    break;
                case EnmDegreeOfRelationship.Sibling:
                case EnmDegreeOfRelationship.Grandparent:
                case EnmDegreeOfRelationship.StepGrandchild:
                case EnmDegreeOfRelationship.HalfSibling:
                    communeTax *= 1.5m;
                    break;
                case EnmDegreeOfRelationship.ParentInLaw:
                case EnmDegreeOfRelationship.ChildInLaw:
                case EnmDegreeOfRelationship.GreatGrandparent:
                case EnmDegreeOfRelationship.Stepparent:
                    communeTax *= 2.0m;
                    break;
                case EnmDegreeOfRelationship.Nephew:
                case EnmDegreeOfRelationship.Uncle:
                    communeTax *= 2.5m;
                    break;
                case EnmDegreeOfRelationship.Grandnephew:
                case EnmDegreeOfRelationship.Cousin:
                case EnmDegreeOfRelationship.GrandUncle:
                    communeTax *= 3.0m;
                    break;
                default:
                    communeTax *= 4.0m;
                    break;
            }
            tax += value * communeTax;
            // Makes at least 10000 remain after tax. For v = 11000 at the default factor of 4, the
            // tax is ≈ 1449.84, which would leave 9550.16, so the tax becomes 1000. For v below
            // 10000 the tax goes negative and the final floor turns it into 0.
            if (value - tax < 10000.0m)
            {
                tax = value - 10000.0m;
            }
        } 
        else
        {
            decimal municipRate;
            // From 2010 the rates run 0, 7.5%, 15%, 22.5% and 30% of the value. The groups match
            // the amounts in CalculateRelationshipDeduction.
            switch (familyRelation)
            {
                case EnmDegreeOfRelationship.Spouse:
                case EnmDegreeOfRelationship.RegisteredPartner:
                case EnmDegreeOfRelationship.Child:
                case EnmDegreeOfRelationship.Grandchild:
                case EnmDegreeOfRelationship.GreatGrandchild:
                case EnmDegreeOfRelationship.Parent:
                    municipRate = 0.0m;
                    break;
                case EnmDegreeOfRelationship.Stepchild:
                case EnmDegreeOfRelationship.FosterChild:
                    municipRate = 0.075m;
                    break;
                case EnmDegreeOfRelationship.ParentInLaw:
                case EnmDegreeOfRelationship.ChildInLaw:
                case EnmDegreeOfRelationship.LifePartner:
                case EnmDegreeOfRelationship.Sibling:
                case EnmDegreeOfRelationship.Grandparent:
                case EnmDegreeOfRelationship.GreatGrandparent:
                case EnmDegreeOfRelationship.Stepparent:
                case EnmDegreeOfRelationship.StepGrandchild:
                case EnmDegreeOfRelationship.HalfSibling:
                    municipRate = 0.15m;
                    break;
                case EnmDegreeOfRelationship.Nephew:
                case EnmDegreeOfRelationship.Grandnephew:
                case EnmDegreeOfRelationship.Uncle:
                case EnmDegreeOfRelationship.Cousin:
                case EnmDegreeOfRelationship.GrandUncle:
                    municipRate = 0.225m;
                    break;
                default:
                    municipRate = 0.3m;
                    break;
            }
            tax += value * municipRate;
        }
        
        if (tax < 0.0m)
        {
            tax = 0.0m;
        }
        return tax;
    }
    /// <summary>
    /// Finds a church rate for the year and IsLegalBody by chaining the canton, the denomination
    /// and the period. When no period exists it returns 0.
    /// </summary>
    private decimal GetDenominationRate(
        string residenceTaxAllocation,
        EnmDenomination residenceTaxAllocationDenominationType,
        string flatSpecialCantonId = "")
    {
        var generatedRate = CantonData
            .FindByName(residenceTaxAllocation)
            .ChurchFor(residenceTaxAllocationDenominationType)
            .FindPeriod(TaxYear, IsLegalBody);
        if (generatedRate != null)
        {
            ChurchEntry progressionRate;
            // A period with exactly one entry, used without a special canton id, takes that entry
            // directly. Otherwise FindEntry selects one by the id and the canton name;
            // IsNullOrEmpty treats null and the default "" alike.
            if ((generatedRate.Entries.Count() == 1) &&
                string.IsNullOrEmpty(flatSpecialCantonId))
                    progressionRate =
                    generatedRate.Entries.First();
            else
                progressionRate =
                    generatedRate.Entries.FindEntry(flatSpecialCantonId, residenceTaxAllocation);
            // Roman Catholic uses the entry's Income field and every other denomination uses
            // Wealth. CalculateIncomeTariffWithDenominationsByOption applies both kinds of rate to
            // wealth.
            if (residenceTaxAllocationDenominationType != EnmDenomination.RomanCatholic)
            {
                return progressionRate.Wealth;
            }
            return progressionRate.Income;
        }
        return 0.0m; 
    }
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(LegalBodyTaxCalculator));
}
