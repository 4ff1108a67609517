/*
 * Computes canton-specific tax amounts and rates by overriding CantonTaxBase. It covers income and
 * pension rates from bracket scales chosen by tax year and marital status, wealth, inheritance and
 * gift tax built by walking bracket points, and profit and capital tax for legal bodies. It also
 * formats municipal rate text with footnote markers and works out several deductions. Most methods
 * read shared configuration from CantonParams, ScaleData, CantonData and DeductionData, and
 * TaxYear decides which rule applies. Several methods reuse each other:
 * CalculateScaledAmountWithFlag, CalculateTariffByCode and CalculateAdditionalIncomeB take their
 * tax from CalculateAdditionalIncomeC, and CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG
 * twice to get a profit tax it may credit against capital tax.
 */
using LorroTia.EvriVia.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models;

/// <summary>
/// Every calculation here depends on TaxYear and on the configuration loaded by the base class, so
/// one instance serves one year.
/// </summary>
internal class TaxTariffCalculator : CantonTaxBase
{
    private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    public TaxTariffCalculator(int lYear, XElement xSource, bool bState, TaxCalculator oCalc)
        : base("SO", lYear, xSource, bState, oCalc)
    { }

    /// <summary>
    /// Only clamps negative amounts to zero and ignores nType, so 1234.56 stays 1234.56 and -500
    /// becomes 0.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal dAmount, EnmScaleType nType)
    {
        return dAmount >= 0 ? dAmount : 0;
    }

    /// <summary>
    /// Returns either a tax amount rounded to 0.1 or an average rate rounded to six places. The
    /// rate is taken from the income bracket scale at a base amount and then applied to the full
    /// dAmount.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams oParams, EnmTariffIncomeAssets nTariffType, int iYear, decimal dAmount, int iPeriodBegin, int iPeriodEnd, bool bRate)
    {
        if (dAmount <= 0)
            return 0.0m;

        BracketScale scale;
        decimal dBase = dAmount;
        // For the reduced tariff before 2008 a separate married scale is used. From 2008 one
        // shared scale is used with splitting: with a divisor of 2, an amount of 100000 is rated
        // at 50000 and that rate is applied to all 100000.
        if (nTariffType == EnmTariffIncomeAssets.Reduced)
        {
            if (TaxYear < 2008)
            {
                scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
            }
            else
            {
                scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
                dBase = dAmount / CantonParams.SplittingDivisor;
            }
        }
        else if (TaxYear < 2008)
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);
        }
        else
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
        }

        // The scale's tax at dBase divided by dBase gives the average rate, which makes the
        // splitting above work.
        decimal dRate = scale.CalculateTax(dBase, 1.0m, false) / dBase;
        if (!bRate)
            return Math.Round(dRate * dAmount, 1, MidpointRounding.AwayFromZero);
        return Math.Round(dRate, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams oParams, EnmLegalBodyType nLegalBody, decimal dProfit, decimal dCapital, decimal dBase, decimal dTaxAdvance, decimal dUsedIncomes, decimal dInterests, bool bRate)
    {
        // The local function reads dProfit when it is invoked, so it sees the value already
        // clamped by ApplyScaleRounding below.
        decimal ComputeRateAmount() => dProfit * CantonParams.ProfitTaxSpecialRate;

        // Ideal-purpose bodies within the limit pay nothing, and this check runs before any
        // clamping.
        if (IsWithinLimit(oParams.IdealPurpose, dBase))
            return 0.0m;

        dProfit = ApplyScaleRounding(dProfit, EnmScaleType.Profit);
        dBase = ApplyScaleRounding(dBase, EnmScaleType.Profit);
        // Clamping turns negative values into zero, so a loss or a negative base ends here with no
        // tax.
        if (dProfit <= 0 || dBase <= 0)
            return 0.0m;

        decimal dValue;
        switch (nLegalBody)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                dValue = CalculateWithPeriodFactor(dProfit, ComputeRateAmount);
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                // Bases above the limit are taxed in two tiers and the blended rate is then
                // applied to dProfit. With a limit of 100000, rates of 0.04 and 0.08 and a base of
                // 150000, this gives 4000 + 4000 = 8000, so the rate is 8000/150000.
                if (dBase > CantonParams.ProfitTaxLimit)
                {
                    dValue = (decimal)CantonParams.ProfitTaxLimit * CantonParams.ProfitTaxRate + (dBase - (decimal)CantonParams.ProfitTaxLimit) * CantonParams.ProfitTaxRateHigh;
                    dValue = dValue / dBase * dProfit;
                }
                else
                    dValue = dProfit * CantonParams.ProfitTaxRate;
                break;
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                dValue = ComputeRateAmount();
                break;
            case EnmLegalBodyType.HoldingCompany:
                dValue = 0.0m;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // Associations and similar bodies are taxed only once the base reaches the
                // minimum, and then on the whole profit.
                if (dBase >= CantonParams.MinProfitAssociation)
                    dValue = dProfit * CantonParams.ProfitTaxRateAssociation;
                else
                    dValue = 0.0m;
                break;
            default:
                dValue = 0.0m;
                break;
        }

        // In rate mode the result is tax per unit of profit and dUsedIncomes is not applied.
        // Otherwise the dUsedIncomes share is removed from the amount, except for the special-rate
        // body type.
        if (bRate)
            dValue /= dProfit;
        else if (nLegalBody != EnmLegalBodyType.LegalBodyAtSpecialRate)
            dValue *= decimal.One - dUsedIncomes;
        return dValue;
    }

    /// <summary>
    /// Uses the normal income tariff through CalculateAdditionalIncomeC as a six-place rate and
    /// leaves the product with dValue unrounded. Most of the other parameters do not affect the
    /// result.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal dValue, int iMonths, int iYear = 0, bool bEftBr = false, int iTariff = 0, decimal dFactor = 1m, decimal dRelevantFactor = 1m, bool bRate = false)
    {
        if (dValue <= 0)
            return 0.0m;

        decimal dRate = CalculateAdditionalIncomeC(null, EnmTariffIncomeAssets.Normal, 1, dValue, 0, 0, true);
        if (!bRate)
            return dRate * dValue;
        return dRate;
    }

    /// <summary>
    /// Computes capital tax for a legal body. dInterests serves as the taxed capital and
    /// dCapitalIncome as the share to which the tax is finally scaled.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams oParams, EnmLegalBodyType nLegalBody, decimal dGross, decimal dCapitalIncome, decimal dAmountGross = 0m, decimal dBase = 0m, decimal dInterests = 0m, decimal dCapitalGain = 0m, decimal dUsedIncomes = 0m, int iLossMonth = -1, bool bRate = false)
    {
        // The exemption test uses dInterests, or dCapitalIncome when dInterests is zero.
        if (IsWithinSecondLimit(oParams.IdealPurpose, dInterests == 0 ? dCapitalIncome : dInterests))
            return 0.0m;

        dCapitalIncome = ApplyScaleRounding(dCapitalIncome, EnmScaleType.Capital);
        dInterests = ApplyScaleRounding(dInterests, EnmScaleType.Capital);

        decimal dPrice;
        decimal dMinimum;
        switch (nLegalBody)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                dPrice = dInterests * CantonParams.CapitalTaxRate;
                dMinimum = CantonParams.MinTaxCompany;
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                // Holding-type bodies take their capital tax from a dedicated bracket scale
                // instead of a flat rate.
                dPrice = ScaleData.FindBracketScale(EnmScaleType.CapitalHolding, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(dInterests, 1.0m, false);
                dMinimum = CantonParams.MinTaxHolding;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (dInterests >= CantonParams.MinCapitalAssociation)
                    dPrice = dInterests * CantonParams.CapitalTaxRateAssociation;
                else
                    dPrice = 0.0m;
                dMinimum = 0.0m;
                break;
            default:
                dPrice = 0.0m;
                dMinimum = 0.0m;
                break;
        }

        // Rate mode returns before base-rate relief, pro-rating, the minimum and the profit
        // credit. A zero dInterests gives a rate of 0 rather than dividing by zero.
        if (bRate)
        {
            if (dInterests != 0)
                dPrice /= dInterests;
            else
                dPrice = 0.0m;
            return dPrice;
        }

        // The dUsedIncomes share is charged at only (1 - BaseRateValue). For a price of 1000, a
        // share of 0.4 and a BaseRateValue of 0.5, this gives 600 + 400 × 0.5 = 800.
        if (BaseRateValue > 0)
            dPrice = dPrice * (decimal.One - dUsedIncomes) + dPrice * dUsedIncomes * (decimal.One - BaseRateValue);

        // The price and the minimum are both scaled by iLossMonth / GetDaysInFiscalYear(), and a
        // negative iLossMonth skips this step.
        if (iLossMonth >= 0)
        {
            dPrice = dPrice / (decimal)GetDaysInFiscalYear() * iLossMonth;
            dMinimum = dMinimum / (decimal)GetDaysInFiscalYear() * iLossMonth;
        }

        // Arguments are passed by position into CalculateLegalBodyTaxG's parameters, so dGross
        // acts as the profit and dBase as the profit base.
        decimal dProfitTax = CalculateLegalBodyTaxG(oParams, nLegalBody, dGross, dCapitalIncome, dBase, dInterests, dCapitalGain, dUsedIncomes, false);
        // The special-rate portion uses dAmountGross as both profit and base. It has no effect
        // when dAmountGross is not positive.
        dProfitTax += CalculateLegalBodyTaxG(oParams, EnmLegalBodyType.LegalBodyAtSpecialRate, dAmountGross, dCapitalIncome, dAmountGross, dInterests, dCapitalGain, dUsedIncomes, false);

        // Converts the tax from the dInterests base to the dCapitalIncome share, keeping the same
        // rate.
        if (dInterests != 0)
            dPrice = dPrice / dInterests * dCapitalIncome;

        // The minimum is applied after pro-rating but before the credit, so the credit can still
        // lower the result below the minimum, down to zero.
        if (dPrice < dMinimum)
            dPrice = dMinimum;

        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            dPrice -= dProfitTax;
            if (dPrice < 0)
                dPrice = 0m;
        }
        return dPrice;
    }

    /// <summary>
    /// Walks the assets bracket points, where X is the width of a bracket and Y its rate, and a
    /// point with X of 0 or less takes the whole remainder. For points (50000, 0.001), (50000,
    /// 0.0015) and (0, 0.002), an amount of 120000 gives 50 + 75 + 40 = 165. If the points run out
    /// before the loop breaks, the remainder adds nothing.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets nTariffType, int iYear, decimal dAmount, int iMonths, bool bRate = false)
    {
        if (dAmount <= 0)
            return 0.0m;

        decimal dRemaining = dAmount;
        BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
        decimal dTax = 0.0m;
        foreach (ScalePoint point in scale.Brackets)
        {
            if (dRemaining >= point.X && 0 < point.X)
            {
                dTax += point.X * point.Y;
                dRemaining -= point.X;
                continue;
            }
            dTax += dRemaining * point.Y;
            break;
        }

        if (!bRate)
            return Math.Round(dTax, 1, MidpointRounding.AwayFromZero);
        // The rate is rounded to seven places, where the amount is rounded to one.
        return Math.Round(dTax / dAmount, 7, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// The tax is computed on dAmount plus the values read from sNBS by ParseAuszahlungsParam, and
    /// dAmount then carries its proportional share.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets nTariffType, int iTariff, decimal dAmount, string sNBS, bool bRate = false)
    {
        if (dAmount <= 0)
            return 0.0m;

        decimal dSum = dAmount;
        if (CantonParams.PensionCumulativeYears > 0)
            dSum += ParseAuszahlungsParam(sNBS, Level.Two, 1);
        if (iTariff == 2 && CantonParams.PensionCumulativeCouple)
            dSum += ParseAuszahlungsParam(sNBS, Level.Two, 2);

        // The annual tax on the combined sum is divided by 4 and then scaled by dAmount/dSum. With
        // 40000 now and 60000 added, the tax T on 100000 gives T/4 × 0.4. iTariff is passed into
        // CalculateAdditionalIncomeC's year slot.
        decimal dValue = CalculateAdditionalIncomeC(null, nTariffType, iTariff, dSum, 0, 0, false) / 4.0m / dSum * dAmount;
        if (!bRate)
            return Math.Round(dValue, 2, MidpointRounding.AwayFromZero);
        return Math.Round(dValue / dAmount, 6, MidpointRounding.AwayFromZero);
    }

    public override string FormatDefaultText(bool bAlternative = false)
    {
        // The canton-wide rate becomes percent text when RateInPercent is set, and trailing zeros
        // are trimmed.
        decimal result = (bAlternative ? CantonParams.LegalPersonRate : CantonParams.NaturalPersonRate) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
        string sResult = NumberStringExtensions.TrimTrailingZeros(result.ToString(CultureInfo.InvariantCulture));

        // A single star marks an expired rate: RateValidUntil must be before TaxYear, and either
        // ValidToYear is also earlier or RateValidUntil is set. When RateValidUntil is 0, only an
        // earlier ValidToYear adds the star. Provisional rates get two stars only when the rate
        // has not expired.
        if ((CantonParams.ValidToYear < TaxYear || CantonParams.RateValidUntil > 0) && CantonParams.RateValidUntil < TaxYear)
            sResult += "*";
        else if (CantonParams.ProvisionRateApplies)
            sResult += "**";

        return sResult;
    }

    public override string FormatText(string sNBS, bool bAlternative = false)
    {
        // An unknown municipality name yields empty text instead of a number.
        MunicipalityData oMunicipality = CantonData.FindByName(sNBS);
        if (oMunicipality == null)
            return string.Empty;

        decimal dFactor = CantonParams.RateInPercent ? 100.0m : 1.0m;
        decimal dValue;
        if (bAlternative)
            dValue = oMunicipality.TaxRates.ProfitRate * dFactor;
        else
            dValue = oMunicipality.TaxRates.IncomeRate * dFactor;
        string sResult = NumberStringExtensions.TrimTrailingZeros(dValue.ToString(CultureInfo.InvariantCulture));

        // For municipalities the provisional marker takes precedence over the expired one.
        if (oMunicipality.TaxRates.IsProvisional)
            sResult += "**";
        else if (oMunicipality.TaxRates.ToYear < TaxYear)
            sResult += "*";

        return sResult;
    }

    public override bool ShouldUseFlatCoefficients()
        => true;

    /// <summary>
    /// Adds the municipality's fixed amount only when bAddSurcharge is set and the municipality is
    /// found.
    /// </summary>
    public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams oParams, EnmTariffIncomeAssets nTariffType, int iYear, decimal dAmount, string sNBS, int iPeriodBegin, int iPeriodEnd, bool bAddSurcharge)
    {
        decimal result = CalculateAdditionalIncomeC(oParams, nTariffType, iYear, dAmount, iPeriodBegin, iPeriodEnd, false);
        // The canton income tax is multiplied by the factor CalculateTaxByKind returns for sNBS.
        decimal dFactor = CalculateTaxByKind(sNBS, EnmTaxKind.Income);
        MunicipalityData oMunicipality = CantonData.FindByName(sNBS);
        decimal dSurcharge = oMunicipality == null ? 0.0m : oMunicipality.TaxRates.FixedAmount;
        return result * dFactor + (bAddSurcharge ? dSurcharge : decimal.Zero);
    }

    public override decimal CalculateLookupAmount(string sNBS, int iTariff)
    {
        MunicipalityData oMunicipality = CantonData.FindByName(sNBS);
        if (oMunicipality == null)
            return decimal.Zero;
        // From 2017 the fixed amount is doubled for tariff 2. Earlier years return it unchanged.
        if (TaxYear < 2017)
            return oMunicipality.TaxRates.FixedAmount;
        return oMunicipality.TaxRates.FixedAmount * (iTariff == 2 ? 2.0m : 1.0m);
    }

    public override decimal GetLegalBodyRate(string sNBS, EnmTaxKindLegal nTax = EnmTaxKindLegal.Profits, EnmLegalBodyType nLegalBody = EnmLegalBodyType.CorporateEntity)
    {
        // Holding, domiciliary and management companies read HoldingTax from the municipality
        // found by name. All other body types defer to the base class.
        if (nLegalBody == EnmLegalBodyType.HoldingCompany || nLegalBody == EnmLegalBodyType.DomiciliaryCompany || nLegalBody == EnmLegalBodyType.ManagementCompany)
            return CantonData.FindByName(sNBS).TaxRates.HoldingTax;
        return base.GetLegalBodyRate(sNBS, nTax, nLegalBody);
    }

    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets nTariffType, decimal dAmount)
    {
        // Amounts below 2000 carry no tax. Larger amounts are floored to whole thousands, so 12345
        // is rated as 12000.
        if (dAmount < 2000.0m)
            return 0.0m;

        decimal dRounded = Math.Floor(dAmount / 1000m) * 1000m;

        EnmScaleMaritalStatus nStatus;
        // From 2021 the scale depends on the tariff, while earlier years use the shared scale.
        if (TaxYear < 2021)
            nStatus = EnmScaleMaritalStatus.All;
        else if (nTariffType == EnmTariffIncomeAssets.Reduced)
            nStatus = EnmScaleMaritalStatus.Married;
        else
            nStatus = EnmScaleMaritalStatus.Unmarried;

        BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, nStatus, TaxYear, IsLegalBody);
        CantonTaxBase oFederal = TaxCalculator.GetCantonData(TaxYear, "CH");
        // The result is a difference: the amount from the "CH" data's
        // CalculatePensionCapitalSource, computed on the unrounded dAmount, is subtracted.
        return scale.CalculateTax(dRounded, 1.0m, false) - oFederal.CalculatePensionCapitalSource(nTariffType, dAmount);
    }

    public override decimal CalculateChildrenDeductionTotal(DateTime dtDate, EnmPartnership nPartnership, int iChildren, decimal dAmount, IList<Child> oChildren, decimal dIncome, decimal dNetIncome)
    {
        decimal result = base.CalculateChildrenDeductionTotal(dtDate, nPartnership, iChildren, dAmount, oChildren, dIncome, dNetIncome);
        // The base deduction is doubled only when net income is positive and below 200000, and
        // income is under 24000 for single or separated people or under 32000 for others.
        if (dNetIncome > 0 && dNetIncome < 200000m)
        {
            if (nPartnership == EnmPartnership.Single || nPartnership == EnmPartnership.Separated)
            {
                if (dIncome < 24000m)
                    result *= 2.0m;
            }
            else if (dIncome < 32000m)
            {
                result *= 2.0m;
            }
        }
        return result;
    }

    public override decimal CalculateFullDenominatedAmount(string sNBS, EnmDenomination nDenomination, decimal dValue, int iMonths, int iYear = 0, bool bEftBr = false, int iTariff = 0, decimal dFactor = 1m, decimal dRelevantFactor = 1m, string sCurrency = null, bool bUseTariff = false)
    {
        if (bUseTariff)
            return CalculateScaledAmountWithFlag(dValue, iMonths, iYear, bEftBr, iTariff, dFactor, dRelevantFactor, false) * CalculateLegalTaxByKind(sNBS, EnmTaxKindLegal.Profits);
        return base.CalculateFullDenominatedAmount(sNBS, nDenomination, dValue, iMonths, iYear, bEftBr, iTariff, dFactor, dRelevantFactor, sCurrency, bUseTariff);
    }

    /// <summary>
    /// Each count above 5 reduces the amount by 2 percent, capped at 50 percent. A count of 10
    /// gives a factor of 0.90, and 30 or more gives 0.50.
    /// </summary>
    public override decimal CalculateFlaggedAmount(decimal dAmount, int iCount, int iYear, bool bMtd = false, bool bFactorOnly = false, bool bFlag = false)
    {
        decimal dReduction;
        if (iCount >= 5)
        {
            dReduction = (iCount - 5) * 0.02m;
            if (dReduction > 0.5m)
                dReduction = 0.5m;
        }
        else
            dReduction = 0.0m;

        if (bFactorOnly)
            return decimal.One - dReduction;
        return dAmount * (decimal.One - dReduction);
    }

    public override decimal CalculatePartnershipAmount(EnmPartnership nPartnership, decimal dChildren, decimal dGross, decimal dIncome, decimal dNet, decimal dOther = 0m, int iCount = 0)
    {
        // A count of zero means no deduction at all.
        if (iCount == 0)
            return 0.0m;

        decimal dLimit;
        if (nPartnership == EnmPartnership.Married || nPartnership == EnmPartnership.RegisteredPartnership || nPartnership == EnmPartnership.Cohabiting)
            dLimit = 32000.0m;
        else
            dLimit = 24000.0m;

        decimal result = DeductionData.Occupation.BaseAmount + dChildren * 0.0m;
        if (dIncome > dLimit)
        {
            // Every full unit of income above the limit, plus one, comes off the base amount. A
            // single person with 24000.5 loses 1 and one with 30000 loses 6001, and the result
            // never drops below zero.
            result -= (Math.Floor((dIncome - dLimit) / 1.0m) + decimal.One) * 1.0m;
            if (result < 0)
                result = 0.0m;
        }
        return result;
    }

    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship nRelationship, bool bApply = false)
    {
        // The relationship itself does not change the amount. Only bApply and TaxYear do.
        if (!bApply)
            return 0.0m;
        if (TaxYear < 2006)
            return 13100.0m;
        if (TaxYear < 2025)
            return 14100m;
        return 15200m;
    }

    public override decimal CalculatePayeeTax(EnmTaxKind nTax, EnmTaxPayee nPayee, string sNBS, decimal dAmount, EnmDegreeOfRelationship nRelationship, decimal dEstate = 0m)
    {
        decimal result = 0.0m;
        // The municipality contributes nothing, and without the Canton flag the result stays 0.
        if (nPayee.HasFlag(EnmTaxPayee.Municipality))
            result += 0.0m;

        if (!nPayee.HasFlag(EnmTaxPayee.Canton))
            return result;

        if (nTax.HasFlag(EnmTaxKind.EstateOfInheritance))
        {
            // The estate is at least the amount received, so the share dAmount/dEstate below never
            // exceeds 1.
            if (dEstate < dAmount)
                dEstate = dAmount;

            decimal dRemaining = dEstate;
            decimal dTax = 0.0m;
            BracketScale estateScale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, "Nachlass", EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
            foreach (ScalePoint point in estateScale.Brackets)
            {
                if (dRemaining >= point.X && point.X > 0.0m)
                {
                    dTax += point.X * point.Y;
                    dRemaining -= point.X;
                    continue;
                }
                // Reaching the last point replaces everything accumulated so far with the whole
                // estate taxed at that point's rate. Earlier points instead add only the remainder
                // at their rate.
                if (point == estateScale.Brackets.Last())
                    dTax = dEstate * point.Y;
                else
                    dTax += dRemaining * point.Y;
                break;
            }

            // The recipient pays the estate's average rate on dAmount, and a zero estate adds
            // nothing.
            if (dEstate > 0)
                result += dTax / dEstate * dAmount;
        }

        if (nTax.HasFlag(EnmTaxKind.Gift) || nTax.HasFlag(EnmTaxKind.Heritage))
        {
            decimal dRemaining = dAmount;
            decimal dTax = 0.0m;
            BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
            foreach (ScalePoint point in scale.Brackets)
            {
                if (dRemaining >= point.X && point.X > 0.0m)
                {
                    dTax += point.X * point.Y;
                    dRemaining -= point.X;
                    continue;
                }
                // As with the estate, when the walk ends on the last point the whole amount is
                // taxed flat at that point's rate.
                if (point == scale.Brackets.Last())
                    dTax = dAmount * point.Y;
                else
                    dTax += dRemaining * point.Y;
                break;
            }

            // The relationship multiplies the scale tax. Spouses, children and grandchildren pay
            // nothing, and parents pay only before 2011. Life partners drop from factor 6 to 3
            // from 2025, and any relationship not listed pays the full factor of 6.
            decimal dFactor;
            switch (nRelationship)
            {
                case EnmDegreeOfRelationship.Spouse:
                case EnmDegreeOfRelationship.ChildInLaw:
                case EnmDegreeOfRelationship.RegisteredPartner:
                case EnmDegreeOfRelationship.Child:
                case EnmDegreeOfRelationship.Grandchild:
                case EnmDegreeOfRelationship.GreatGrandchild:
                    dFactor = 0.0m;
                    break;
                case EnmDegreeOfRelationship.Parent:
                    dFactor = TaxYear < 2011 ? 1.0m : 0.0m;
                    break;
                case EnmDegreeOfRelationship.Stepchild:
                case EnmDegreeOfRelationship.Stepparent:
                case EnmDegreeOfRelationship.StepGrandchild:
                case EnmDegreeOfRelationship.FosterChild:
                case EnmDegreeOfRelationship.FosterParent:
                    dFactor = 1.0m;
                    break;
                case EnmDegreeOfRelationship.SiblingInLaw:
                case EnmDegreeOfRelationship.Sibling:
                case EnmDegreeOfRelationship.HalfSibling:
                    dFactor = 2.0m;
                    break;
                case EnmDegreeOfRelationship.ParentInLaw:
                case EnmDegreeOfRelationship.Grandparent:
                    dFactor = 3.0m;
                    break;
                case EnmDegreeOfRelationship.LifePartner:
                    dFactor = TaxYear < 2025 ? 6.0m : 3.0m;
                    break;
                case EnmDegreeOfRelationship.Nephew:
                case EnmDegreeOfRelationship.Uncle:
                    dFactor = 4.5m;
                    break;
                default:
                    dFactor = 6.0m;
                    break;
            }
            // Both an estate charge and a gift or heritage charge can add to the same result when
            // several flags are set in nTax.
            result += dTax * dFactor;
        }

        return result;
    }
}
