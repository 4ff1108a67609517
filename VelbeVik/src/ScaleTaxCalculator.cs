/*
 * Applies one canton's income, wealth, pension-capital, legal-body, church and gift or inheritance
 * tax rules on top of CantonTaxBase, passing the code "UR" to the base. Many calculations branch
 * on TaxYear: older years use bracket scales looked up through ScaleData, and newer years use flat
 * rates from CantonParams. Amounts usually go through ApplyScaleRounding first. A scale or rate
 * then gives either an amount or, when the unit-case flag is set, a rate per unit of amount.
 * Municipal and church variants multiply these canton results by place multipliers from
 * CalculateTaxByKind or CalculateKindedAmount, so several methods call one another. For example,
 * CalculateLegalBodyTaxE calls CalculateLegalBodyTaxG, and CalculatePensionCapitalSource calls the
 * text and denomination tariffs.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik;
using VelbeVik.Models;

/// <summary>
/// Rules here are selected by TaxYear and read canton constants from CantonParams and scales from
/// ScaleData.
/// </summary>
internal class ScaleTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// One logger for this type, shared by all instances.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(ScaleTaxCalculator));

    public ScaleTaxCalculator(int p_intCalcYear, XElement p_XCustomData, bool p_blnBefore2009Valid, TaxCalculator calculator)
        : base("UR", p_intCalcYear, p_XCustomData, p_blnBefore2009Valid, calculator)
    {
    }

    /// <summary>
    /// Rounds the amount according to the scale type <paramref name="p_eScale"/>.
    /// </summary>
    /// <param name="p_decAmount">Amount to modify.</param>
    /// <param name="p_eScale">Scale type the amount belongs to.</param>
    public override decimal ApplyScaleRounding(decimal p_decAmount, EnmScaleType p_eScale)
    {
        // Negative amounts become zero before any other rule, so callers can treat the result as
        // non-negative.
        if (p_decAmount < 0m)
            return decimal.Zero;

        // With a flat rate no rounding is applied at all, including for property gains.
        if (IsFlatRate)
            return p_decAmount;

        // Property gains are floored to a multiple of 100, e.g. 12,345 becomes 12,300; every other
        // scale type falls through to the base rounding.
        if (p_eScale == EnmScaleType.PropertyGain)
            return DateMath.FloorToMultiple(p_decAmount, 100);

        return base.ApplyScaleRounding(p_decAmount, p_eScale);
    }

    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams p_objParams, EnmTariffIncomeAssets p_eOption, int p_intTableCode, decimal p_decIncome,
      int p_intCourtMembers, int p_intDependents, bool blnResultByUnitCase)
    {
        BracketScale objScale;

        // Rounding first turns a negative income into zero and applies the income rule of
        // ApplyScaleRounding.
        p_decIncome = ApplyScaleRounding(p_decIncome, EnmScaleType.Income);

        // A zero or negative rounded income yields zero tax before any scale lookup.
        if (p_decIncome <= 0m)
            return 0.0m;

        // Before 2009 the tax is computed progressively from a bracket scale; from 2009 on a
        // single flat pension rate from CantonParams applies, as in the last return.
        if (TaxYear < 2009)
        {
            decimal decRemaining = p_decIncome;
            decimal decTaxable = p_decIncome;

            // The reduced option uses the married scale and may lower the taxable amount by a
            // second-earner discount; every other option uses the unmarried scale.
            if (p_eOption == EnmTariffIncomeAssets.Reduced)
            {
                objScale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);

                // When the second earner's income reaches the discount limit, 35% of it is removed
                // from the taxable amount, e.g. income 100,000 with a second income of 40,000
                // gives 86,000 taxable. A null params object skips the discount.
                if (p_objParams != null && p_objParams.IncomeSecondEarner.HasValue
                    && p_objParams.IncomeSecondEarner.Value >= CantonParams.DiscountTwoParentsIncomeLimit)
                    decTaxable -= p_objParams.IncomeSecondEarner.Value * 0.35m;

                // The bracket walk must start from the reduced amount, otherwise the discount
                // would have no effect on the progressive sum.
                decRemaining = decTaxable;
            }
            else
                objScale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);

            // The discount can push the taxable amount to zero or below, which would also make it
            // an invalid divisor further down.
            if (decTaxable <= 0m)
                return 0.0m;

            decimal decTax = 0.0m;

            // Each point is a bracket width X and a rate Y, consumed in order. Full brackets add
            // X*Y and shrink the remainder; the first bracket that doesn't fit taxes the rest at
            // its rate. Example with points (1000, 0.01), (2000, 0.02): 2,500 gives 10 +
            // 1,500*0.02 = 40.
            foreach (ScalePoint objPoint in objScale.Brackets)
            {
                if (decRemaining >= objPoint.X && decimal.Zero < objPoint.X)
                {
                    decTax += objPoint.X * objPoint.Y;
                    decRemaining -= objPoint.X;
                    continue;
                }

                // A point with width zero ends the scale flatly: the whole taxable amount is taxed
                // at its rate, replacing what earlier brackets added.
                if (objPoint.X == 0.0m)
                {
                    decTax = decTaxable * objPoint.Y;
                    break;
                }

                decTax += decRemaining * objPoint.Y;
                break;
            }

            if (!blnResultByUnitCase)
            {
                // Without a discount the bracket tax is returned rounded to one decimal. With a
                // discount the average rate on the reduced amount is applied to the full income:
                // if 86,000 taxable bears 4,300 (5%), the result is 5% of 100,000 = 5,000.
                if (!(decTaxable < p_decIncome))
                    return Math.Round(decTax, 1, MidpointRounding.AwayFromZero);

                return Math.Round(decTax / decTaxable * p_decIncome, 1, MidpointRounding.AwayFromZero);
            }

            // The unit-case result is the average rate on the taxable amount, to six decimals.
            return Math.Round(decTax / decTaxable, 6, MidpointRounding.AwayFromZero);
        }

        // From 2009 the result is the rounded income times the pension rate, or the bare rate for
        // the unit case.
        return (!blnResultByUnitCase) ? p_decIncome * CantonParams.PensionTaxRate : CantonParams.PensionTaxRate;
    }

    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams p_objParams, EnmLegalBodyType p_eTypeEntity, decimal p_decTaxableIncome,
      decimal p_decMinorAmountCollect, decimal p_decTariffMinorAmount, decimal p_decIncome, decimal p_decOwnershipPercentage, decimal p_decPowerRate, bool blnResultByUnitCase)
    {
        // ComputeRateTax captures this variable, not its current value, so it sees the rounding
        // applied further down; a call made before that reassignment would use the unrounded
        // profit.
        decimal decProfit = p_decTaxableIncome;

        decimal ComputeRateTax() => decProfit * CantonParams.ProfitTaxRate;

        // The exemption limit is rounded with the base rule directly, bypassing this class's
        // negative, flat-rate and property-gain handling.
        decimal decLimitAmount = base.ApplyScaleRounding(p_decTariffMinorAmount, EnmScaleType.Profit);

        // The ideal-purpose check is made against the rounded tariff amount, not against the
        // profit.
        if (IsWithinLimit(p_objParams.IdealPurpose, decLimitAmount))
            return 0.0m;

        decProfit = ApplyScaleRounding(decProfit, EnmScaleType.Profit);
        p_decTariffMinorAmount = ApplyScaleRounding(p_decTariffMinorAmount, EnmScaleType.Profit);

        // Both rounded values must be positive; a zero tariff amount stops the calculation even
        // when there is profit.
        if (decProfit <= 0.0m || p_decTariffMinorAmount <= 0.0m)
            return 0.0m;

        decimal decCollect = default(decimal);

        switch (p_eTypeEntity)
        {
            // The special-rate type runs the flat rate through CalculateWithPeriodFactor and later
            // skips the ownership reduction.
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                decCollect = CalculateWithPeriodFactor(decProfit, ComputeRateTax);
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                decCollect = ComputeRateTax();
                break;
            case EnmLegalBodyType.HoldingCompany:
                decCollect = 0.0m;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // These types are taxed only on profit above MinProfitAssociation. The reduced
                // profit stays in decProfit, so the zero check and the unit-case division below
                // both use it: profit 30,000 with a minimum of 10,000 leaves 20,000.
                decProfit = decProfit - (decimal)CantonParams.MinProfitAssociation;

                if (decProfit > decimal.Zero)
                {
                    // Before 2009 the excess goes through the unmarried income scale instead of
                    // the flat profit rate.
                    if (TaxYear < 2009)
                        decCollect = CalculateAdditionalIncomeC(null, EnmTariffIncomeAssets.Normal, 1, decProfit, 0, 0, false);
                    else
                        decCollect = decProfit * CantonParams.ProfitTaxRate;
                }
                break;
            default:
                decCollect = 0.0m;
                break;
        }

        // Catches association types whose profit fell to zero or below after the minimum, and
        // guards the division for the unit case.
        if (decProfit <= 0.0m)
            return 0.0m;

        // The unit case returns tax per unit of profit. Otherwise the amount is reduced by the
        // ownership share, e.g. 0.4 keeps 60%; the special-rate type is left unchanged.
        if (blnResultByUnitCase)
            decCollect /= decProfit;
        else if (p_eTypeEntity != EnmLegalBodyType.LegalBodyAtSpecialRate)
            decCollect *= (decimal.One - p_decOwnershipPercentage);

        return decCollect;
    }

    public override decimal CalculateScaledAmountWithFlag(decimal p_decAssets, int p_intTariff, int p_intValue = 0, bool p_blnFlag = false, int p_intPeriod = 0,
      decimal p_decFactor = 1m, decimal p_decShare = 1m, bool p_blnResultByUnitCase = false)
    {
        decimal decCollect;

        // Uses the property-gain rounding, which floors to hundreds. An amount below 100 becomes
        // zero here, so the check below returns before that zero is used as a divisor.
        p_decAssets = ApplyScaleRounding(p_decAssets, EnmScaleType.PropertyGain);

        if (p_decAssets <= 0m)
            return 0.0m;

        // The property-gain scale is loaded for every year, because from 2011 the rate is read
        // from it directly.
        BracketScale objScale = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);

        // From 2011 the rate comes straight from the scale by tariff code, with no reduction or
        // increment.
        if (TaxYear >= 2011)
        {
            decCollect = objScale.FindRate(p_intTariff);
        }
        else
        {
            // Older years start from the average scale rate on the rounded gain; p_decAssets is
            // non-zero here because of the check above.
            decCollect = objScale.CalculateTax(p_decAssets, 1.0m, false) / p_decAssets;

            decimal decReduction;

            // Tariff codes 6 and above get a reduction from a separate scale; lower codes get
            // none.
            if (p_intTariff < 6)
                decReduction = 0.0m;
            else
            {
                objScale = ScaleData.FindBracketScale(EnmScaleType.PropertyGainReduction, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
                decReduction = objScale.FindRate(p_intTariff);
            }

            decimal decRefactor;

            // Tariff codes below 5 get an increment from a third scale, so code 5 is the only one
            // with neither adjustment.
            if (p_intTariff < 5)
            {
                objScale = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
                decRefactor = objScale.FindRate(p_intTariff);
            }
            else
                decRefactor = 0.0m;

            // Example: an average rate of 0.20 with a 0.30 reduction and no increment gives 0.20 *
            // 0.70 = 0.14; with a 0.10 increment and no reduction it gives 0.22.
            decCollect = decCollect * (decimal.One - decReduction) * (decimal.One + decRefactor);
        }

        // The rate is turned into an amount using the rounded gain, not the original argument.
        if (!p_blnResultByUnitCase)
            return decCollect * p_decAssets;

        return decCollect;
    }

    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams p_objParams, EnmLegalBodyType p_eTypeEntity, decimal p_decTaxableIncome,
      decimal p_decMinorAmountCollect, decimal p_decTariffMinorAmount = 0m, decimal p_decIncome = 0m, decimal p_decManagementPortion = 0m,
      decimal p_decCareerManagement = 0m, decimal p_decOwnershipPercentage = 0m, int p_intMonthNumber = -1, bool blnResultByUnitCase = false)
    {
        // No tax of this kind is computed for this canton; every input yields zero.
        return 0.0m;
    }

    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decAssets, int p_intMembers, bool p_blnResultByUnitCase = false)
    {
        // Assets pass through the negative and flat-rate checks of ApplyScaleRounding before the
        // base rounding for their scale type.
        p_decAssets = ApplyScaleRounding(p_decAssets, EnmScaleType.Assets);

        if (p_decAssets <= 0m)
            return 0.0m;

        decimal decRate;

        if (TaxYear < 2009)
        {
            BracketScale objScale = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
            decimal decRemaining = p_decAssets;
            decimal decTax = 0.0m;

            // This is the same progressive walk as the income scale, but without the zero-width
            // flat case: the first bracket that doesn't fit, or a zero-width one, taxes only the
            // remainder at its rate.
            foreach (ScalePoint objPoint in objScale.Brackets)
            {
                if (decRemaining >= objPoint.X && decimal.Zero < objPoint.X)
                {
                    decTax += objPoint.X * objPoint.Y;
                    decRemaining -= objPoint.X;
                    continue;
                }

                decTax += decRemaining * objPoint.Y;
                break;
            }

            // Amounts round to one decimal; the unit rate keeps seven decimals, one more than the
            // income method.
            if (!p_blnResultByUnitCase)
                return Math.Round(decTax, 1, MidpointRounding.AwayFromZero);

            return Math.Round(decTax / p_decAssets, 7, MidpointRounding.AwayFromZero);
        }

        // From 2009 wealth is taxed at the single rate WealthTaxRateAlt.
        decRate = CantonParams.WealthTaxRateAlt;

        if (!p_blnResultByUnitCase)
            return Math.Round(p_decAssets * decRate, 1, MidpointRounding.AwayFromZero);

        return decRate;
    }

    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decIncome, string p_xIncome, bool p_blnResultByUnitCase = false)
    {
        // The positive-income check also guarantees the divisor used for the unit-case rate at the
        // end.
        if (p_decIncome <= 0m)
            return 0.0m;

        decimal decCollect;

        if (TaxYear < 2009)
        {
            // Before 2009 the rate is set by a combined total, which is the income plus amounts
            // parsed from p_xIncome, but only p_decIncome is charged.
            decimal decTotal = p_decIncome;

            // The first parsed value is added only when cumulative years are configured; the
            // second is added only for tariff code 2 with couple cumulation.
            if (CantonParams.PensionCumulativeYears > 0)
                decTotal += ParseAuszahlungsParam(p_xIncome, Level.One, 1);

            if (p_intTariffCode == 2 && CantonParams.PensionCumulativeCouple)
                decTotal += ParseAuszahlungsParam(p_xIncome, Level.One, 2);

            if (TaxYear < 2007)
            {
                // Before 2007 two fifths of the income tariff on the total is charged in
                // proportion. For example, an income of 50,000 with 50,000 added gives a total of
                // 100,000, so half of 2/5 of that tariff is charged. The tariff arrives already
                // rounded to one decimal.
                decCollect = CalculateAdditionalIncomeC(null, p_eOption, p_intTariffCode, decTotal, 0, 0, false) * 2 / 5 / decTotal * p_decIncome;
            }
            else
            {
                BracketScale objScale;

                // From 2007 the pension capital scale applies, married for the reduced option and
                // unmarried otherwise, and its average rate on the total is applied to the income.
                if (p_eOption == EnmTariffIncomeAssets.Reduced)
                    objScale = ScaleData.FindBracketScale(EnmScaleType.PensionCapital, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
                else
                    objScale = ScaleData.FindBracketScale(EnmScaleType.PensionCapital, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);

                decCollect = objScale.CalculateTax(decTotal, 1.0m, false) / decTotal * p_decIncome;
            }
        }
        else
        {
            // From 2009 a fixed 1.9% of the income applies, and nothing from p_xIncome is added.
            decCollect = p_decIncome * 0.019m;
        }

        // Amounts round to two decimals, unit rates to six.
        if (!p_blnResultByUnitCase)
            return Math.Round(decCollect, 2, MidpointRounding.AwayFromZero);

        return Math.Round(decCollect / p_decIncome, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal GetCapitalBaseRate(string p_strPlace)
    {
        return 0.0m;
    }

    public override string FormatDenominatedLabel(string p_strPlace, EnmDenomination p_eDenomination, string p_strParish = null, bool p_blnLongFormat = false)
    {
        string strResult = null;
        // Rates are stored as fractions; with RateInPercent set they are shown multiplied by 100,
        // e.g. 0.125 becomes 12.5.
        decimal decFactor = CantonParams.RateInPercent ? 100.0m : 1.0m;
        decimal decRate;

        // The long format ignores the denomination and returns the place's legal-body profit and
        // capital multipliers as "profit/capital".
        if (p_blnLongFormat)
        {
            decRate = CalculateLegalTaxByKind(p_strPlace, EnmTaxKindLegal.Profits) * decFactor;
            // Invariant culture keeps '.' as the decimal separator whatever the current culture
            // is.
            string strProfits = NumberStringExtensions.TrimTrailingZeros(decRate.ToString(CultureInfo.InvariantCulture));
            decRate = CalculateLegalTaxByKind(p_strPlace, EnmTaxKindLegal.Capital) * decFactor;
            return strProfits + "/" + NumberStringExtensions.TrimTrailingZeros(decRate.ToString(CultureInfo.InvariantCulture));
        }

        MunicipalityData objMunicipality = CantonData.FindByName(p_strPlace);

        // An unknown place gives null here, whereas FormatText gives an empty string.
        if (objMunicipality == null)
            return null;

        // The church period is chosen by tax year and by whether this calculator handles legal
        // bodies; when there is no period the method also returns null.
        ReligiousPeriod objPeriod = objMunicipality.ChurchFor(p_eDenomination).FindPeriod(TaxYear, IsLegalBody);

        if (objPeriod != null)
        {
            decRate = CalculateKindedAmount(p_strPlace, p_eDenomination, p_strParish, EnmTaxKind.Income) * decFactor;
            strResult = NumberStringExtensions.TrimTrailingZeros(decRate.ToString(CultureInfo.InvariantCulture));

            // Markers depend on the parish entry: "**" for a provisional entry, otherwise "*" when
            // the period ended before the tax year. Without a matching entry the plain rate is
            // returned.
            ChurchEntry objEntry = objPeriod.Entries.FindEntry(p_strParish, p_strPlace);

            if (objEntry != null)
            {
                if (objEntry.IsProvisional)
                    strResult += "**";
                else if (objPeriod.ToYear < TaxYear)
                    strResult += "*";
            }

            return strResult;
        }

        return null;
    }

    public override decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams p_objParams, EnmLegalBodyType p_eTypeEntity, decimal p_decMinorAmountCollect,
      decimal p_decCapital, string p_strPlace, decimal p_decTaxableIncome = 0m, decimal p_decManagementPortion = 0m, decimal p_decOwnershipPercentage = 0m,
      decimal p_decPowerRate = 0m)
    {
        // This tax starts in 2009; earlier years owe nothing.
        if (TaxYear < 2009)
            return 0.0m;

        p_decMinorAmountCollect = ApplyScaleRounding(p_decMinorAmountCollect, EnmScaleType.Profit);
        p_decTaxableIncome = ApplyScaleRounding(p_decTaxableIncome, EnmScaleType.Profit);

        // Both the collected amount and the taxable income must be positive after rounding.
        if (p_decMinorAmountCollect <= 0.0m || p_decTaxableIncome <= 0.0m)
            return 0.0m;

        // The limit is tested with the taxable income, while the tax is computed on the collected
        // amount.
        if (IsWithinLimit(p_objParams.IdealPurpose, p_decTaxableIncome))
            return 0.0m;

        // Association-like types are taxed only above MinProfitAssociation, and holding companies
        // not at all; other types keep the full amount.
        switch (p_eTypeEntity)
        {
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                p_decMinorAmountCollect -= CantonParams.MinProfitAssociation;
                break;
            case EnmLegalBodyType.HoldingCompany:
                p_decMinorAmountCollect = decimal.Zero;
                break;
        }

        if (p_decMinorAmountCollect <= 0.0m)
            return 0.0m;

        // The special-rate type uses a fixed 0.2% instead of the canton profit rate and skips the
        // ownership reduction.
        decimal decDiscuss = p_eTypeEntity == EnmLegalBodyType.LegalBodyAtSpecialRate ? 0.002m : CantonParams.ProfitTaxRate;

        // The canton amount is scaled by the place's legal-body profit multiplier, e.g. 100,000 at
        // 4% with a multiplier of 1.2 gives 4,800.
        decimal decCollect = p_decMinorAmountCollect * decDiscuss * CalculateLegalTaxByKind(p_strPlace, EnmTaxKindLegal.Profits);

        if (p_eTypeEntity != EnmLegalBodyType.LegalBodyAtSpecialRate)
            decCollect *= (decimal.One - p_decOwnershipPercentage);

        return decCollect;
    }

    public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams p_objParams, EnmLegalBodyType p_eTypeEntity, decimal p_decMinorAmountCollect,
      decimal p_decCapital, string p_strPlace, decimal p_decTaxableIncome = 0m, decimal p_decManagementPortion = 0m, decimal p_decCapitalBase = 0m,
      decimal p_decOwnershipPercentage = 0m, decimal p_decPowerRate = 0m, int p_intDays = -1)
    {
        // No tax of this kind is computed for this canton; every input yields zero.
        return 0.0m;
    }

    public override decimal CalculateTariffByText(EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decIncome, string p_strPlace, string p_xIncome)
    {
        // Before 2007 the income is taxed at the place multiplier times two fifths, with no tariff
        // lookup.
        if (TaxYear < 2007)
            return p_decIncome * CalculateTaxByKind(p_strPlace, EnmTaxKind.Income) * 2.0m / 5.0m;

        // From 2007 to 2008 the tariff amount is scaled by 5/18 (divided by 3, then by 6, then
        // multiplied by 5), e.g. 1,800 becomes 500.
        if (TaxYear < 2009)
        {
            return Math.Round(CalculateTariffByCode(p_eOption, p_intTariffCode, p_decIncome, p_xIncome, false) / 3.0m / 6.0m * 5.0m, 1, MidpointRounding.AwayFromZero);
        }

        // From 2009 the canton tariff amount is multiplied by the place's income multiplier.
        return CalculateTariffByCode(p_eOption, p_intTariffCode, p_decIncome, p_xIncome, false) * CalculateTaxByKind(p_strPlace, EnmTaxKind.Income);
    }

    public override decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decIncome, string p_strPlace, string p_xIncome)
    {
        // This variant uses NaturalPersonRate instead of a place multiplier, both before 2007 and
        // from 2009 on.
        if (TaxYear < 2007)
            return CalculateTariffByCode(p_eOption, p_intTariffCode, p_decIncome, p_xIncome, false) * CantonParams.NaturalPersonRate;

        // From 2007 to 2008 two thirds of the tariff amount is kept, e.g. 1,800 becomes 1,200.
        // This Math.Round has no MidpointRounding argument, so midpoints round to even, unlike the
        // other roundings in this class.
        if (TaxYear < 2009)
            return Math.Round(CalculateTariffByCode(p_eOption, p_intTariffCode, p_decIncome, p_xIncome, false) / 3.0m * 2.0m, 1);

        return CalculateTariffByCode(p_eOption, p_intTariffCode, p_decIncome, p_xIncome, false) * CantonParams.NaturalPersonRate;
    }

    public override decimal GetLegalBodyAdjustment(EnmLegalBodyType p_eTypeEntity, bool p_blnExempt)
    {
        // Exempt entities get zero whatever their type.
        if (p_blnExempt)
            return decimal.Zero;

        decimal decResult = default(decimal);

        // Only the listed types get MinTaxCompany; every other type, including holdings and
        // associations, gets zero.
        switch (p_eTypeEntity)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                decResult = CantonParams.MinTaxCompany;
                break;
        }

        return decResult;
    }

    public override decimal ApplyCapitalRate(decimal p_decAmount, EnmLegalBodyType p_eTypeEntity)
    {
        return 0.0m;
    }

    public override string FormatDefaultText(bool p_blnLongFormat = false)
    {
        string strResult;
        decimal decAmount;

        // The long format shows corporate profit and capital rates from GetLegalBodyTaxRate,
        // without any place data.
        if (p_blnLongFormat)
        {
            decAmount = GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
            string strProfits = NumberStringExtensions.TrimTrailingZeros(decAmount.ToString(CultureInfo.InvariantCulture));
            decAmount = GetLegalBodyTaxRate(EnmTaxKindLegal.Capital, EnmLegalBodyType.CorporateEntity) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
            return strProfits + "/" + NumberStringExtensions.TrimTrailingZeros(decAmount.ToString(CultureInfo.InvariantCulture));
        }

        // The short format shows the canton's natural-person rate.
        decAmount = CantonParams.NaturalPersonRate * (CantonParams.RateInPercent ? 100.0m : 1.0m);
        strResult = NumberStringExtensions.TrimTrailingZeros(decAmount.ToString(CultureInfo.InvariantCulture));

        // "*" is added when RateValidUntil is earlier than TaxYear and either ValidToYear is also
        // earlier or RateValidUntil is positive. With RateValidUntil at 0 and ValidToYear not yet
        // passed, no "*" is added and the provisional check decides.
        if (CantonParams.RateValidUntil < TaxYear && (CantonParams.ValidToYear < TaxYear || CantonParams.RateValidUntil > 0))
            strResult += "*";
        else if (CantonParams.ProvisionRateApplies)
            strResult += "**";

        return strResult;
    }

    public override decimal CalculateLegalBodyTaxD(TaxesLegalBodiesParams p_objParams, EnmLegalBodyType p_eTypeEntity, decimal p_decMinorAmountCollect,
      decimal p_decCapital, decimal p_decTariffMinorAmount = 0m, decimal p_decIncome = 0m, decimal p_decCapitalBase = 0m, decimal p_decManagementPortion = 0m,
      decimal p_decOwnershipPercentage = 0m, int p_intDays = -1)
    {
        // A zero capital base falls back to the capital, so the two are equal unless a separate
        // base is given.
        if (p_decCapitalBase == 0.0m)
            p_decCapitalBase = p_decCapital;

        p_decCapital = ApplyScaleRounding(p_decCapital, EnmScaleType.Capital);
        p_decCapitalBase = ApplyScaleRounding(p_decCapitalBase, EnmScaleType.Capital);

        // The limit test uses the base, or the capital when the rounded base is zero.
        if (IsWithinSecondLimit(p_objParams.IdealPurpose, (p_decCapitalBase == decimal.Zero) ? p_decCapital : p_decCapitalBase))
            return 0.0m;

        decimal decCollect = 0.0m;
        decimal decMinimum = 0.0m;

        // Corporations, cooperatives and investment companies owe nothing here. Only the
        // holding-like types produce an amount, and so do association types above CapitalTaxLimit
        // before 2009.
        switch (p_eTypeEntity)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                decCollect = 0.0m;
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                // Holding-like types pay the holding rate on the base, with MinTaxHolding as a
                // floor unless they have an ideal purpose.
                decCollect = p_decCapitalBase * CantonParams.CapitalTaxRateHolding;

                if (!p_objParams.IdealPurpose)
                    decMinimum = CantonParams.MinTaxHolding;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (p_decCapitalBase >= CantonParams.CapitalTaxLimit && TaxYear < 2009)
                    decCollect = CalculateIncomeTariffC(EnmTariffIncomeAssets.Normal, 1, p_decCapitalBase, "", 0);
                break;
            default:
                decCollect = 0.0m;
                break;
        }

        // A non-negative day count prorates by the days in the fiscal year, and the default of -1
        // skips this step. For example, 1,000 in a 360-day year with 90 days gives 250.
        if (p_intDays >= 0)
        {
            decCollect = decCollect / (decimal)GetDaysInFiscalYear() * p_intDays;
        }

        // The amount computed on the base is carried over to the capital: 1,000 on a base of
        // 200,000 with a capital of 100,000 gives 500. A zero base yields zero.
        if (p_decCapitalBase != decimal.Zero)
        {
            decCollect = decCollect / p_decCapitalBase * p_decCapital;
        }
        else
            decCollect = 0.0m;

        // The minimum is applied last, so it holds even after proration and even when the computed
        // amount is zero.
        return (decCollect < decMinimum) ? decMinimum : decCollect;
    }

    public override string FormatText(string p_strPlace, bool p_blnLongFormat = false)
    {
        decimal decFactor = CantonParams.RateInPercent ? 100.0m : 1.0m;

        // The long format shows the place's corporate profit and capital rates from
        // GetLegalBodyRate.
        if (p_blnLongFormat)
        {
            return NumberStringExtensions.TrimTrailingZeros((GetLegalBodyRate(p_strPlace, EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity) * decFactor).ToString(CultureInfo.InvariantCulture))
              + "/" + NumberStringExtensions.TrimTrailingZeros((GetLegalBodyRate(p_strPlace, EnmTaxKindLegal.Capital, EnmLegalBodyType.CorporateEntity) * decFactor).ToString(CultureInfo.InvariantCulture));
        }

        MunicipalityData objMunicipality = CantonData.FindByName(p_strPlace);

        if (objMunicipality == null)
            return string.Empty;

        // The short format shows the municipality income rate, marked "**" when provisional, or
        // "*" when its validity ended before the tax year.
        decimal decAmount = objMunicipality.TaxRates.IncomeRate * (CantonParams.RateInPercent ? 100.0m : 1.0m);
        string strResult = NumberStringExtensions.TrimTrailingZeros(decAmount.ToString(CultureInfo.InvariantCulture));

        if (objMunicipality.TaxRates.IsProvisional)
            strResult += "**";
        else if (objMunicipality.TaxRates.ToYear < TaxYear)
            strResult += "*";

        return strResult;
    }

    public override decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decIncome, string p_strPlace,
      EnmDenomination p_eDenomination, EnmDenomination p_eDenominationPartner, string p_xIncome, string p_strParish = null, string p_strParishPartner = null)
    {
        decimal decRate = CalculateKindedAmount(p_strPlace, p_eDenomination, p_strParish, EnmTaxKind.Income);

        // Before 2007 the church amount is the income times the church rate times two fifths.
        if (TaxYear < 2007)
            return p_decIncome * decRate * 2.0m / 5.0m;

        // From 2007 to 2008 the church rate only acts as a switch: a positive rate gives one
        // eighteenth of the tariff amount, and anything else gives zero. E.g. a tariff of 1,800
        // gives 100.
        if (TaxYear < 2009)
        {
            decRate = 0.0m;

            if (CalculateKindedAmount(p_strPlace, p_eDenomination, p_strParish, EnmTaxKind.Income) > decimal.Zero)
                decRate = 1.0m;

            return Math.Round(CalculateTariffByCode(p_eOption, p_intTariffCode, p_decIncome, p_xIncome, false) / 3.0m / 6.0m * decRate, 1, MidpointRounding.AwayFromZero);
        }

        if (TaxYear >= 2009)
        {
            // From 2009 half the income is charged at the church rate. Tariff code 2 uses the mean
            // of both partners' rates, e.g. 10,000 with rates 0.2 and 0.1 gives 10,000*0.5*0.15 =
            // 750.
            if (p_intTariffCode != 2)
                return p_decIncome * 0.5m * decRate;

            decimal decRatePartner = CalculateKindedAmount(p_strPlace, p_eDenominationPartner, p_strParishPartner, EnmTaxKind.Income);

            return p_decIncome * 0.5m * (decRate + decRatePartner) / 2.0m;
        }

        return 0.0m;
    }

    public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams p_objParams, EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decIncome,
      string p_strPlace, int p_intMembers, int p_intDependents, bool p_blnResultByUnitCase)
    {
        if (p_decIncome <= 0m)
            return 0.0m;

        if (TaxYear < 2009)
        {
            // Before 2009 non-flat incomes are cut down to whole hundreds, e.g. 12,345 to 12,300,
            // then multiplied by the place multiplier directly, with no tariff.
            if (!IsFlatRate)
                p_decIncome -= p_decIncome % 100;

            return p_decIncome * CalculateTaxByKind(p_strPlace, EnmTaxKind.Income);
        }

        // From 2009 the canton amount from CalculateAdditionalIncomeC, which is the flat pension
        // rate on the rounded income, is multiplied by the place multiplier.
        return CalculateAdditionalIncomeC(p_objParams, p_eOption, p_intTariffCode, p_decIncome, p_intMembers, p_intDependents, false) * CalculateTaxByKind(p_strPlace, EnmTaxKind.Income);
    }

    public override decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams p_objParams, EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decIncome,
      string p_strPlace, EnmDenomination p_eDenomination, EnmDenomination p_eDenominationPartner, int p_intMembers, int p_intDependents,
      bool p_blnAddChurchAmount, bool p_blnAddPartnerChurchAmount, string p_strParish = null, string p_strParishPartner = null)
    {
        decimal decRate = CalculateKindedAmount(p_strPlace, p_eDenomination, p_strParish, EnmTaxKind.Income);

        // The church amount is computed even when it isn't added, and it is halved for tariff code
        // 2 inside CalculateDenominatedAmountA.
        decimal decChurchAmount = CalculateDenominatedAmountA(p_strPlace, p_intTariffCode, p_eDenomination, p_strParish);

        // Outside tariff code 2 only the payer's rate and church amount count.
        if (p_intTariffCode != 2)
            return p_decIncome * decRate + (p_blnAddChurchAmount ? decChurchAmount : decimal.Zero);

        decimal decPartnerChurchAmount = CalculateDenominatedAmountB(p_strPlace, p_intTariffCode, p_eDenominationPartner, p_strParish);
        decimal decRatePartner = CalculateKindedAmount(p_strPlace, p_eDenominationPartner, p_strParishPartner, EnmTaxKind.Income);

        // For tariff code 2 the income is taxed at the mean of both rates, and each church amount
        // is added only when its own flag is set.
        return p_decIncome * (decRate + decRatePartner) / 2.0m + (p_blnAddChurchAmount ? decChurchAmount : decimal.Zero)
          + (p_blnAddPartnerChurchAmount ? decPartnerChurchAmount : decimal.Zero);
    }

    public override decimal CalculateDenominatedAmountA(string p_strPlace, int p_intTariffCode, EnmDenomination p_eDenomination, string p_strParish)
    {
        // Only the two listed denominations carry the fixed church tax, and for tariff code 2 it
        // is halved, e.g. 40 becomes 20. The base lookup amount for the place and tariff is added
        // for every denomination.
        decimal decAmount = p_eDenomination == EnmDenomination.RomanCatholic || p_eDenomination == EnmDenomination.ChristianCatholic
          ? CantonParams.FixedChurchTax : 0.0m;
        decimal decShare = p_intTariffCode == 2 ? decAmount / 2 : decAmount;
        decimal decLookup = base.CalculateLookupAmount(p_strPlace, p_intTariffCode);

        return decShare + decLookup;
    }

    public override decimal CalculateDenominatedAmountB(string p_strPlace, int p_intTariffCode, EnmDenomination p_eDenomination, string p_strParish)
    {
        // The partner's amount exists only for tariff code 2, where it equals the payer-side
        // calculation for the given denomination.
        if (p_intTariffCode == 2)
            return CalculateDenominatedAmountA(p_strPlace, p_intTariffCode, p_eDenomination, p_strParish);

        return decimal.Zero;
    }

    public override decimal CalculateIncomeTariffD(EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decAssets, string p_strPlace, int p_intMembers)
    {
        // Before 2009 a tenth of the assets is multiplied by the place multiplier and
        // IncomeFactor; from 2009 the wealth tariff amount is multiplied by the place multiplier.
        if (TaxYear < 2009)
            return p_decAssets / 10.0m * CalculateTaxByKind(p_strPlace, EnmTaxKind.Income) * CantonParams.IncomeFactor;

        return CalculateTariffWithOption(p_eOption, p_intTariffCode, p_decAssets, p_intMembers, false) * CalculateTaxByKind(p_strPlace, EnmTaxKind.Income);
    }

    public override decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets p_eOption, int p_intTariffCode, decimal p_decAssets, string p_strPlace,
      EnmDenomination p_eDenomination, EnmDenomination p_eDenominationPartner, int p_intMembers, string p_strParish = null, string p_strParishPartner = null)
    {
        decimal decRate = CalculateKindedAmount(p_strPlace, p_eDenomination, p_strParish, EnmTaxKind.Income);

        // Church tax on wealth is assets times WealthTaxRateAlt times the church rate, times 100;
        // tariff code 2 uses the mean of both partners' rates.
        if (p_intTariffCode != 2)
            return p_decAssets * CantonParams.WealthTaxRateAlt * decRate * 100;

        decimal decRatePartner = CalculateKindedAmount(p_strPlace, p_eDenominationPartner, p_strParishPartner, EnmTaxKind.Income);

        return p_decAssets * CantonParams.WealthTaxRateAlt * (decRate + decRatePartner) * 100 / 2.0m;
    }

    public override decimal CalculateLegalBodyTaxE(TaxesLegalBodiesParams p_objParams, EnmLegalBodyType p_eTypeEntity, decimal p_decMinorAmountCollect,
      decimal p_decCapital, string p_strPlace, decimal p_decTaxableIncome = 0m, decimal p_decManagementPortion = 0m, decimal p_decOwnershipPercentage = 0m,
      decimal p_decPowerRate = 0m)
    {
        // Non-flat amounts are cut to whole hundreds before the zero check, so anything under 100
        // returns zero.
        if (!IsFlatRate)
            p_decMinorAmountCollect -= p_decMinorAmountCollect % 100;

        if (p_decMinorAmountCollect <= 0.0m)
            return 0.0m;

        p_decMinorAmountCollect = ApplyScaleRounding(p_decMinorAmountCollect, EnmScaleType.Profit);
        p_decTaxableIncome = ApplyScaleRounding(p_decTaxableIncome, EnmScaleType.Profit);

        if (IsWithinLimit(p_objParams.IdealPurpose, p_decTaxableIncome))
            return 0.0m;

        // Before 2009 profit-taxed types pay the canton profit rate. From 2009 they go through
        // CalculateLegalBodyTaxG, and the result is scaled by the place income multiplier.
        switch (p_eTypeEntity)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                if (TaxYear < 2009)
                    return p_decMinorAmountCollect * CantonParams.ProfitTaxRate;

                return CalculateLegalBodyTaxG(p_objParams, p_eTypeEntity, p_decMinorAmountCollect, p_decCapital, p_decTaxableIncome, p_decManagementPortion,
                  p_decOwnershipPercentage, p_decPowerRate, false) * CalculateTaxByKind(p_strPlace, EnmTaxKind.Income);
            case EnmLegalBodyType.HoldingCompany:
                return 0.0m;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // From 2009 association types take the same CalculateLegalBodyTaxG path. Before
                // that they pay income-style tax through CalculateAdditionalIncomeB, but only when
                // the amount reaches MinProfitAssociation. In that case the whole amount is taxed,
                // not just the excess.
                if (TaxYear >= 2009)
                    return CalculateLegalBodyTaxG(p_objParams, p_eTypeEntity, p_decMinorAmountCollect, p_decCapital, p_decTaxableIncome, p_decManagementPortion,
                      p_decOwnershipPercentage, p_decPowerRate, false) * CalculateTaxByKind(p_strPlace, EnmTaxKind.Income);

                if (p_decMinorAmountCollect >= CantonParams.MinProfitAssociation)
                    return CalculateAdditionalIncomeB(null, EnmTariffIncomeAssets.Normal, 1, p_decMinorAmountCollect, p_strPlace, 0, 0, false);

                return 0.0m;
            default:
                return 0.0m;
        }
    }

    public override decimal GetCapitalRate(string p_strPlace)
    {
        return 0.0m;
    }

    public override decimal CalculateLegalBodyTaxF(TaxesLegalBodiesParams p_objParams, EnmLegalBodyType p_eTypeEntity, decimal p_decMinorAmountCollect,
      decimal p_decCapital, string p_strPlace, decimal p_decTaxableIncome = 0m, decimal p_decManagementPortion = 0m, decimal p_decCapitalBase = 0m,
      decimal p_decOwnershipPercentage = 0m, decimal p_decPowerRate = 0m, int p_intDays = -1)
    {
        // A zero capital base falls back to the capital, as in CalculateLegalBodyTaxD.
        if (p_decCapitalBase == 0.0m)
            p_decCapitalBase = p_decCapital;

        p_decCapital = ApplyScaleRounding(p_decCapital, EnmScaleType.Capital);
        p_decCapitalBase = ApplyScaleRounding(p_decCapitalBase, EnmScaleType.Capital);

        // Unlike CalculateLegalBodyTaxD, the limit is tested with the rounded capital rather than
        // the base.
        if (IsWithinSecondLimit(p_objParams.IdealPurpose, p_decCapital))
            return 0.0m;

        MunicipalityData objMunicipality = CantonData.FindByName(p_strPlace);

        decimal decCollect = default(decimal);

        switch (p_eTypeEntity)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                // Capital tax is the capital times the municipality capital rate times 100,
                // reduced by the ownership share; e.g. 500,000 at a rate of 0.0005 with no
                // ownership gives 25,000.
                decCollect = p_decCapital * objMunicipality.TaxRates.CapitalRate * 100 * (1.0m - p_decOwnershipPercentage);
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                decCollect = 0.0m;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // Association types pay only when the base reaches CapitalTaxLimit. Before 2009
                // the amount comes from CalculateIncomeTariffD on the capital, and afterwards from
                // the municipal capital rate.
                if (TaxYear < 2009)
                {
                    if (p_decCapitalBase >= CantonParams.CapitalTaxLimit)
                        decCollect = CalculateIncomeTariffD(EnmTariffIncomeAssets.Normal, 1, p_decCapital, p_strPlace, 0);
                }
                else
                {
                    if (p_decCapitalBase >= CantonParams.CapitalTaxLimit)
                        decCollect = p_decCapital * objMunicipality.TaxRates.CapitalRate * 100 * (1.0m - p_decOwnershipPercentage);
                }
                break;
        }

        // Proration by days works as in CalculateLegalBodyTaxD, but here there is no carry-over
        // from base to capital and no minimum.
        if (p_intDays >= 0)
        {
            decCollect = decCollect / (decimal)GetDaysInFiscalYear() * p_intDays;
        }

        // From 2011 the result is also multiplied by the place income multiplier.
        if (TaxYear >= 2011)
            decCollect *= CalculateTaxByKind(p_strPlace, EnmTaxKind.Income);

        return decCollect;
    }

    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets p_eOption, decimal p_decIncome)
    {
        // Pension capital is taxed at MainLocation with tariff code 1. Before 2007 the result is
        // the municipal two-fifths share plus the canton tariff times NaturalPersonRate.
        if (TaxYear < 2007)
            return p_decIncome * CalculateTaxByKind(MainLocation, EnmTaxKind.Income) * 2.0m / 5.0m +
              CalculateTariffByCode(p_eOption, 1, p_decIncome, string.Empty, false) * CantonParams.NaturalPersonRate;

        // From 2007 to 2010 it sums the canton, municipal and church amounts, using
        // ChristianCatholic for both partners and no p_xIncome data; from 2011 a single flat
        // pension rate applies.
        if (TaxYear < 2011)
        {
            return CalculateTariffByTextAlt(p_eOption, 1, p_decIncome, MainLocation, string.Empty)
              + CalculateTariffByText(p_eOption, 1, p_decIncome, MainLocation, string.Empty)
              + CalculateTariffWithDenominationsByCode(p_eOption, 1, p_decIncome, MainLocation, EnmDenomination.ChristianCatholic, EnmDenomination.ChristianCatholic, string.Empty, null, null);
        }

        return p_decIncome * CantonParams.PensionTaxRate;
    }

    public override decimal CalculateSecondEarnerDeduction(EnmPartnership p_ePartnership, decimal p_decIncomeFirst, decimal p_decIncomeSecond, decimal p_decValue3,
      decimal p_decValue4, decimal p_decValue5, decimal p_decValue6, decimal p_decValue7, decimal p_decValue8)
    {
        // The deduction grows with the tax year and stays zero before 2009.
        decimal decDeduction = default(decimal);

        if (TaxYear >= 2023)
            decDeduction = 14900m;
        else if (TaxYear >= 2012)
            decDeduction = 14600m;
        else if (TaxYear >= 2009)
            decDeduction = 14500m;

        // It is taken from the lower income, and when the incomes are equal the second one is
        // reduced. For example, from 2012 incomes of 30,000 and 50,000 become 15,400 and 50,000
        // before the base calculation.
        if (p_decIncomeFirst < p_decIncomeSecond)
            p_decIncomeFirst -= decDeduction;
        else
            p_decIncomeSecond -= decDeduction;

        decimal decResult = base.CalculateSecondEarnerDeduction(p_ePartnership, p_decIncomeFirst, p_decIncomeSecond, p_decValue3, p_decValue4, p_decValue5,
          p_decValue6, p_decValue7, p_decValue8);

        // Before 2009 the deduction is zero, so this compares the raw incomes: when both reach
        // 15,000, the base result is discarded.
        if (TaxYear < 2009 && p_decIncomeFirst >= 15000.0m && p_decIncomeSecond >= 15000.0m)
            decResult = 0.0m;

        return decResult;
    }

    public override decimal CalculateFlaggedAmount(decimal p_decIncome, int p_intMembers, int p_intChildren, bool p_blnSingleParent = false,
      bool p_blnFee = false, bool p_blnIncrease = false)
    {
        decimal decReduction;

        // Only income above a threshold counts: 7,000 before 2011 and 10,000 afterwards. Below the
        // threshold the result is zero.
        if (TaxYear < 2011)
            decReduction = p_decIncome - 7000;
        else
            decReduction = p_decIncome - 10000;

        if (decReduction <= decimal.Zero)
            decReduction = default(decimal);

        // With p_blnFee the share of income above the threshold is returned instead, e.g. 25,000
        // from 2011 gives 15,000 / 25,000 = 0.6. A zero income yields zero rather than a division.
        if (p_blnFee)
            return p_decIncome != decimal.Zero ? decReduction / p_decIncome : decimal.Zero;

        return decReduction;
    }

    public override decimal CalculatePayeeTax(EnmTaxKind p_eTaxKind, EnmTaxPayee p_eTaxPayee, string p_strPlace, decimal p_decAmount,
      EnmDegreeOfRelationship p_eRelationship, decimal p_decValue = 0m)
    {
        decimal decTotal = 0.0m;

        if (p_eTaxPayee.HasFlag(EnmTaxPayee.Municipality))
            decTotal += 0.0m;

        // Only the canton part produces an amount; without the canton flag the total stays zero.
        if (!p_eTaxPayee.HasFlag(EnmTaxPayee.Canton))
            return decTotal;

        if (p_eTaxKind.HasFlag(EnmTaxKind.EstateOfInheritance))
            decTotal += 0.0m;

        // Only gifts and inheritances are taxed; any other tax kind returns here.
        if (!p_eTaxKind.HasFlag(EnmTaxKind.Gift) && !p_eTaxKind.HasFlag(EnmTaxKind.Heritage))
            return decTotal;

        decimal decTaxable = 0.0m;

        // From 2011 the full amount is the base for a flat rate chosen by relationship.
        if (TaxYear >= 2011)
        {
            decTaxable = p_decAmount;
        }
        else
        {
            // Before 2011 an inheritance scale first turns the amount into a progressive base,
            // using the same bracket walk as the income scale.
            decimal decRemaining = p_decAmount;
            BracketScale objScale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);

            foreach (ScalePoint objPoint in objScale.Brackets)
            {
                if (decRemaining >= objPoint.X && objPoint.X > 0.0m)
                {
                    decTaxable += objPoint.X * objPoint.Y;
                    decRemaining -= objPoint.X;
                    continue;
                }

                // Reaching the last point without filling it taxes the whole amount at that
                // point's rate, replacing the earlier bracket sums; a point that is not last and
                // doesn't fit takes only the remainder.
                if (ReferenceEquals(objPoint, objScale.Brackets.Last()))
                {
                    decTaxable = p_decAmount * objPoint.Y;
                    break;
                }

                decTaxable += decRemaining * objPoint.Y;
                break;
            }
        }

        decimal decRate;

        // Before 2011 the progressive base is multiplied by a factor of 0, 1, 1.5 or 3 by
        // relationship, with spouses, descendants and ascendants exempt.
        if (TaxYear < 2011)
        {
            switch (p_eRelationship)
            {
                case EnmDegreeOfRelationship.Spouse:
                case EnmDegreeOfRelationship.RegisteredPartner:
                case EnmDegreeOfRelationship.Child:
                case EnmDegreeOfRelationship.Grandchild:
                case EnmDegreeOfRelationship.GreatGrandchild:
                case EnmDegreeOfRelationship.Parent:
                case EnmDegreeOfRelationship.Grandparent:
                case EnmDegreeOfRelationship.GreatGrandparent:
                    decRate = 0.0m;
                    break;
                case EnmDegreeOfRelationship.Sibling:
                case EnmDegreeOfRelationship.Stepchild:
                case EnmDegreeOfRelationship.Stepparent:
                case EnmDegreeOfRelationship.Stepsibling:
                case EnmDegreeOfRelationship.StepGrandchild:
                case EnmDegreeOfRelationship.HalfSibling:
                    decRate = 1.0m;
                    break;
                case EnmDegreeOfRelationship.Nephew:
                case EnmDegreeOfRelationship.Uncle:
                    decRate = 1.5m;
                    break;
                default:
                    decRate = 3.0m;
                    break;
            }
        }
        else
        {
            // From 2011 the rates are 0%, 8%, 12% or 24% of the amount, and life partners and
            // stepchildren join the exempt group. For example, a 100,000 gift to a nephew gives
            // 12,000.
            switch (p_eRelationship)
            {
                case EnmDegreeOfRelationship.Spouse:
                case EnmDegreeOfRelationship.RegisteredPartner:
                case EnmDegreeOfRelationship.LifePartner:
                case EnmDegreeOfRelationship.Child:
                case EnmDegreeOfRelationship.Grandchild:
                case EnmDegreeOfRelationship.GreatGrandchild:
                case EnmDegreeOfRelationship.Parent:
                case EnmDegreeOfRelationship.Grandparent:
                case EnmDegreeOfRelationship.GreatGrandparent:
                case EnmDegreeOfRelationship.Stepchild:
                    decRate = 0.0m;
                    break;
                case EnmDegreeOfRelationship.Sibling:
                case EnmDegreeOfRelationship.Stepparent:
                case EnmDegreeOfRelationship.Stepsibling:
                case EnmDegreeOfRelationship.StepGrandchild:
                case EnmDegreeOfRelationship.HalfSibling:
                    decRate = 0.08m;
                    break;
                case EnmDegreeOfRelationship.Nephew:
                case EnmDegreeOfRelationship.Uncle:
                    decRate = 0.12m;
                    break;
                default:
                    decRate = 0.24m;
                    break;
            }
        }

        decTotal += decTaxable * decRate;

        return decTotal;
    }
}
