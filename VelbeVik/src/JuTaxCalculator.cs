/*
 * Computes the "JU" tax amounts by overriding CantonTaxBase hooks for income, wealth, pension
 * capital, property gains, real-estate transfer, legal-body profit and capital, insurance and
 * partnership deductions, and gift or heritage tax. Most scale methods walk a BracketScale from
 * ScaleData band by band, where X is a band width and Y its rate. The wrapper methods multiply
 * these plain amounts by CantonParams.NaturalPersonRate and a municipal factor from
 * CalculateKindedAmount or CalculateLegalTaxByKind. CalculateLegalBodyTaxH calls
 * CalculateLegalBodyTaxG twice to get the profit tax that may be credited against capital tax. All
 * methods read inherited state such as TaxYear, ScaleData, CantonParams, DeductionData and
 * BaseRateValue.
 */
using System;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Models;

internal class JuTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// Passes the fixed code "JU" with the year, scale tables, logging flag and calling calculator
    /// to the base, which sets up the shared state.
    /// </summary>
    public JuTaxCalculator(int vintYear, XElement xTables, bool intLogErrors, VelbeVik.TaxCalculator CallingCalculator)
        : base("JU", vintYear, xTables, intLogErrors, CallingCalculator)
    {
    }

    /// <summary>
    /// Returns income tax for the earnings, or the average rate when blnSupplementary is set. The
    /// Reduced tariff uses the Married scale and every other tariff uses the Unmarried scale.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams objReliefTreatment, EnmTariffIncomeAssets enmTariff, int intTaxpayerAge, decimal dblEarnings, int intDisabledKind, int intLocalError, bool blnSupplementary)
    {
        BracketScale xTaxBase;
        decimal dblTax;

        // Rounding comes first so that the bracket walk and the rate divisor at the end both use
        // the same rounded earnings.
        dblEarnings = ApplyScaleRounding(dblEarnings, EnmScaleType.Income);

        // A zero or negative amount yields no tax, and this also keeps the divisor in the rate
        // branch above zero.
        if (dblEarnings <= 0)
            return 0.0m;

        decimal dblRemaining = dblEarnings;
        if (enmTariff == EnmTariffIncomeAssets.Reduced)
            xTaxBase = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
        else
            xTaxBase = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);

        dblTax = 0.0m;
        // Progressive walk: while the remainder covers a band of positive width X, the whole band
        // is taxed at Y and removed. A band of width 0 or less, or one wider than the remainder,
        // taxes the rest at Y and ends the loop. Example: bands (10000, 0.01), (20000, 0.02), (0,
        // 0.03) and earnings 35000 give 100 + 400 + 5000 * 0.03 = 650.
        foreach (ScalePoint q in xTaxBase.Brackets)
        {
            if (dblRemaining >= q.X && 0 < q.X)
            {
                dblTax += q.X * q.Y;
                dblRemaining -= q.X;
            }
            else
            {
                dblTax += dblRemaining * q.Y;
                break;
            }
        }

        // From 2015, when the scale took effect in an earlier year, the tax drops by 100/95
        // percent for each year since then, counting years only up to 2020. Example: FromDate 2017
        // and TaxYear 2019 give 2 * 0.010526 = 2.105%, so 1000 becomes 978.95. For TaxYear 2023
        // the count is 2020 - 2017 = 3. Math.Max keeps the count at zero when FromDate is after
        // 2020.
        if (TaxYear > 2014)
        {
            DateTime dtiDateFrom = xTaxBase.FromDate;
            if (dtiDateFrom.Year < TaxYear)
            {
                dblTax = dblTax - dblTax * 0.01m * 100 / 95 * Math.Max(0, Math.Min(2020, TaxYear) - dtiDateFrom.Year);
            }
        }

        // The amount is rounded to one decimal place. The supplementary result is the rate to six
        // decimals, divided by the rounded earnings.
        if (!blnSupplementary)
            return Math.Round(dblTax, 1, MidpointRounding.AwayFromZero);

        return Math.Round(dblTax / dblEarnings, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Profit tax for one legal body. It returns the tax amount, or the rate on dblProfit before
    /// the exempt share when blnReturnBefore is set. CalculateLegalBodyTaxH and
    /// CalculateLegalBodyTaxA both call it.
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams objCalcData, EnmLegalBodyType enmBody, decimal dblProfit, decimal sngCapital, decimal sngProfitTotal, decimal sngCapitalTotal, decimal sngExemptShare, decimal sngReliefShare, bool blnReturnBefore)
    {
        decimal dblTax;

        // The exemption limit is tested on the unrounded total profit, before scale rounding.
        if (IsWithinLimit(objCalcData.IdealPurpose, sngProfitTotal))
            return 0.0m;

        dblProfit = ApplyScaleRounding(dblProfit, EnmScaleType.Profit);
        sngProfitTotal = ApplyScaleRounding(sngProfitTotal, EnmScaleType.Profit);

        // This guard also keeps the divisors sngProfitTotal and dblProfit, used below, above zero.
        if (dblProfit <= 0 || sngProfitTotal <= 0)
            return 0.0m;

        switch (enmBody)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // The flat-rate amount is handed over as a delegate, so CalculateWithPeriodFactor
                // decides when and whether it is evaluated.
                dblTax = CalculateWithPeriodFactor(dblProfit, () => dblProfit * CantonParams.ProfitTaxRate);
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                dblTax = dblProfit * CantonParams.ProfitTaxRate;
                break;
            case EnmLegalBodyType.HoldingCompany:
                dblTax = 0.0m;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                // The total profit less MinProfitAssociation is taxed, then shared out in
                // proportion to this profit. Example: total 50000, minimum 5000, rate 0.04, profit
                // 20000 gives 45000 * 0.04 = 1800, then 1800 / 50000 * 20000 = 720. From 2018 an
                // ideal-purpose body pays half, which is 360.
                dblTax = (sngProfitTotal - (decimal)CantonParams.MinProfitAssociation) * CantonParams.ProfitTaxRate;
                dblTax = dblTax / sngProfitTotal * dblProfit;
                if (TaxYear >= 2018 && objCalcData.IdealPurpose)
                    dblTax /= 2;
                break;
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // This follows the association formula but at one third of the profit rate, with
                // the same proportional split and the same halving from 2018.
                dblTax = (sngProfitTotal - (decimal)CantonParams.MinProfitAssociation) * CantonParams.ProfitTaxRate / 3;
                dblTax = dblTax / sngProfitTotal * dblProfit;
                if (TaxYear >= 2018 && objCalcData.IdealPurpose)
                    dblTax /= 2;
                break;
            default:
                dblTax = 0.0m;
                break;
        }

        // A total profit below MinProfitAssociation makes the formulas negative, so the tax is
        // floored at zero.
        if (dblTax < 0)
            dblTax = 0.0m;

        // This rate is taken before the exempt share is applied. In the association example it is
        // 720 / 20000 = 0.036.
        if (blnReturnBefore)
            return dblTax / dblProfit;

        // The exempt share reduces every body type except LegalBodyAtSpecialRate. Example: a share
        // of 0.25 turns 720 into 540.
        if (enmBody != EnmLegalBodyType.LegalBodyAtSpecialRate)
            dblTax *= 1 - sngExemptShare;

        return dblTax;
    }

    /// <summary>
    /// Property-gain tax: the scale rate found for the gain is reduced for long holding and raised
    /// for short holding. It returns the rate times sngBase, or the adjusted rate alone when
    /// blnReturnBefore is set.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal sngBase, int intHoldingYears, int intYearPurchase = 0, bool blnRelatives = false, int intOwnershipTime = 0, decimal sngPropertyUsageTime = 1m, decimal sngLandNonConstruction = 1m, bool blnReturnBefore = false)
    {
        decimal sngReduction = 0m;
        decimal sngIncrement;

        if (sngBase <= 0.0m)
            return 0.0m;

        decimal sngRate = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(sngBase);

        // Under 10 years there is no reduction. From 2020 each year from 10 to 40 takes off 1% and
        // each year past 40 takes off 2%, capped at 50%. Example: 45 years gives 0.30 + 0.10 =
        // 0.40, and 50 years hits the cap. Before 2020 each year over 10 takes off 1%, capped at
        // 30%.
        if (intHoldingYears < 10)
        {
            sngReduction = 0.0m;
        }
        else if (TaxYear >= 2020)
        {
            if (intHoldingYears >= 40)
                sngReduction = (intHoldingYears - 40) * 0.02m;
            sngReduction += (Math.Min(intHoldingYears, 40) - 10) * 0.01m;
            if (sngReduction > 0.5m)
                sngReduction = 0.5m;
        }
        else
        {
            sngReduction = (intHoldingYears - 10) * 0.01m;
            if (sngReduction > 0.3m)
                sngReduction = 0.3m;
        }

        // Under 5 years, and not between relatives, a surcharge is read from the
        // PropertyGainIncrement scale using the holding years as the lookup key.
        if (intHoldingYears < 5 && !blnRelatives)
            sngIncrement = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(intHoldingYears);
        else
            sngIncrement = 0.0m;

        // Example: rate 0.10, reduction 0.40 and no surcharge give 0.10 * 0.6 = 0.06, so a gain of
        // 100000 yields 6000.
        sngRate = sngRate * (1 - sngReduction) * (1 + sngIncrement);

        if (!blnReturnBefore)
            return sngRate * sngBase;

        return sngRate;
    }

    /// <summary>
    /// Real-estate transfer tax uses either the flat CantonParams.RealEstateRate or the
    /// RealestateTransfer scale, chosen by isInflationOk. The result never falls below
    /// RealEstateTaxMin, so even a zero base returns that minimum.
    /// </summary>
    public override decimal CalculateAdjustedAmount(decimal sngBase, bool isInflationOk, bool blnUnused)
    {
        decimal sngTax;

        if (isInflationOk)
        {
            decimal sngRate = CantonParams.RealEstateRate;
            sngTax = sngBase * sngRate;
        }
        else
        {
            sngTax = ScaleData.FindBracketScale(EnmScaleType.RealestateTransfer, "", EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(sngBase, 1.0m, false);
        }

        decimal sngMinimum = CantonParams.RealEstateTaxMin;
        if (sngTax >= sngMinimum)
            return sngTax;

        return sngMinimum;
    }

    /// <summary>
    /// Capital tax for one legal body. The base amount is worked out per body type. It is then
    /// adjusted for relief share, days in the period and the capital share. A minimum is applied,
    /// and the profit tax may be credited against it.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams objCalcData, EnmLegalBodyType enmBody, decimal dblProfit, decimal sngCapital, decimal sngProfitSpecialRate = 0m, decimal sngProfitTotal = 0m, decimal sngCapitalTotal = 0m, decimal sngExemptShare = 0m, decimal sngReliefShare = 0m, int intDays = -1, bool blnReturnBefore = false)
    {
        decimal sngBase;
        decimal sngProfitTax;

        // The limit test uses total capital, or the body's own capital when no total is given, and
        // it runs before rounding.
        if (IsWithinSecondLimit(objCalcData.IdealPurpose, sngCapitalTotal == 0 ? sngCapital : sngCapitalTotal))
            return 0.0m;

        sngCapital = ApplyScaleRounding(sngCapital, EnmScaleType.Capital);
        sngCapitalTotal = ApplyScaleRounding(sngCapitalTotal, EnmScaleType.Capital);
        decimal sngDeduction = GetClampedAmount(objCalcData.IdealPurpose);
        decimal sngMinimum = 0.0m;

        switch (enmBody)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                sngBase = (sngCapitalTotal - sngDeduction) * CantonParams.CapitalTaxRate;
                break;

            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                // Above 100,000,000 of total capital, a fixed 15000 is charged plus 0.05 per
                // thousand on the excess. Otherwise the rate is 0.15 per thousand on capital less
                // the deduction. With no deduction the two formulas meet at 15000 on the boundary.
                // Example: 120,000,000 gives 15000 + 20,000,000 * 0.00005 = 16000.
                if (sngCapitalTotal > 100000000)
                    sngBase = 15000.00m + (sngCapitalTotal - 100000000) * 0.05m / 1000;
                else
                    sngBase = (sngCapitalTotal - sngDeduction) * 0.15m / 1000;
                // Only these three body types have a minimum, and only when they are not
                // ideal-purpose bodies.
                if (!objCalcData.IdealPurpose)
                    sngMinimum = CantonParams.MinTaxCompany;
                break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // Math.Max keeps this base from going negative. A negative result from the first
                // group is lifted to zero later by the minimum check, because sngMinimum stays 0
                // for it.
                sngBase = Math.Max(0m, sngCapitalTotal - (decimal)CantonParams.MinCapitalAssociation - sngDeduction) * CantonParams.CapitalTaxRate;
                break;

            default:
                sngBase = 0.0m;
                break;
        }

        // The rate is measured on total capital before relief, day proration, minimum and credit.
        // A zero total gives a rate of 0 instead of dividing.
        if (blnReturnBefore)
        {
            if (sngCapitalTotal != 0)
                sngBase /= sngCapitalTotal;
            else
                sngBase = 0m;
            return sngBase;
        }

        // Only the relief-share part of the base is cut by BaseRateValue. Example: a base of 1000,
        // share 0.4 and BaseRateValue 0.5 give 600 + 400 * 0.5 = 800.
        if (BaseRateValue > 0)
        {
            sngBase = sngBase * (1 - sngReliefShare) +
                sngBase * sngReliefShare * (1 - BaseRateValue);
        }

        // The default of -1 means no proration. A value of 0 gives a zero base, and 180 days of a
        // 360-day fiscal year halves it.
        if (intDays >= 0)
        {
            sngBase = sngBase / (decimal)GetDaysInFiscalYear() * intDays;
        }

        // The tax on total capital is split in proportion to this body's capital. A zero total
        // leaves the amount unsplit.
        if (sngCapitalTotal != 0)
            sngBase = sngBase / sngCapitalTotal * sngCapital;

        // Profit tax is the regular profit under this body type, plus the special-rate profit
        // taxed as LegalBodyAtSpecialRate with that profit used as its own total. Both results are
        // final amounts, not rates.
        sngProfitTax = CalculateLegalBodyTaxG(objCalcData, enmBody, dblProfit, sngCapital, sngProfitTotal, sngCapitalTotal, sngExemptShare, sngReliefShare, false);
        sngProfitTax = sngProfitTax + CalculateLegalBodyTaxG(objCalcData, EnmLegalBodyType.LegalBodyAtSpecialRate, sngProfitSpecialRate, sngCapital, sngProfitSpecialRate, sngCapitalTotal, sngExemptShare, sngReliefShare, false);

        // The minimum is applied after sharing but before the credit, so the profit-tax credit can
        // still take the result below the minimum.
        if (sngBase < sngMinimum)
            sngBase = sngMinimum;

        // When CreditProfitAgainstCapitalTax is set, profit tax is subtracted from capital tax,
        // and the result is floored at zero.
        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            sngBase = sngBase - sngProfitTax;
            if (sngBase < 0)
                sngBase = 0.0m;
        }

        return sngBase;
    }

    /// <summary>
    /// Wealth tax on the Assets scale. The result is zero when the rounded base is zero or below
    /// WealthExemptionLimit. Otherwise the whole base, not just the excess, goes through the band
    /// walk.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets enmTariff, int intTaxpayerAge, decimal sngBase, int intLocalError, bool blnSupplementary = false)
    {
        decimal sngBaseAfterExemptions;

        sngBase = ApplyScaleRounding(sngBase, EnmScaleType.Assets);

        if (sngBase <= 0)
            return 0.0m;

        var dblEarnings = sngBase;
        sngBaseAfterExemptions = 0.0m;
        if (sngBase < CantonParams.WealthExemptionLimit)
        {
            sngBaseAfterExemptions = 0.0m;
        }
        else
        {
            var xBanding = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
            // This is the same band walk as the income tax, using X as a width and Y as a rate.
            // Despite its name, sngBaseAfterExemptions accumulates the tax.
            foreach (ScalePoint q in xBanding.Brackets)
            {
                if (dblEarnings >= q.X && 0 < q.X)
                {
                    sngBaseAfterExemptions += q.X * q.Y;
                    dblEarnings = dblEarnings - q.X;
                }
                else
                {
                    sngBaseAfterExemptions += dblEarnings * q.Y;
                    break;
                }
            }
        }

        // The amount is rounded to one decimal place, or the rate to six decimals when
        // blnSupplementary is set. The divisor is the rounded base, which the earlier guard keeps
        // above zero.
        if (!blnSupplementary)
            return Math.Round(sngBaseAfterExemptions, 1, MidpointRounding.AwayFromZero);

        return Math.Round(sngBaseAfterExemptions / sngBase, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Pension-capital tax. Earlier payouts parsed from strPayouts are added to fix the rate, then
    /// the tax is scaled back to sngBase. No scale rounding is applied to the base here.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets enmTariff, int intPersons, decimal sngBase, string strPayouts, bool blnReturnRate = false)
    {
        BracketScale xBanding;

        if (sngBase <= 0)
            return 0.0m;

        var dblEarnings = sngBase;
        // The first payout value is added when PensionCumulativeYears is positive. The second is
        // added only for two persons when PensionCumulativeCouple is set.
        if (CantonParams.PensionCumulativeYears > 0)
            dblEarnings += CantonTaxBase.ParseAuszahlungsParam(strPayouts, Level.Two, 1);
        if (intPersons == 2 && CantonParams.PensionCumulativeCouple)
            dblEarnings += CantonTaxBase.ParseAuszahlungsParam(strPayouts, Level.Two, 2);

        var dblRemaining = dblEarnings;
        if (enmTariff == EnmTariffIncomeAssets.Reduced)
            xBanding = ScaleData.FindBracketScale(EnmScaleType.PensionCapital, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
        else
            xBanding = ScaleData.FindBracketScale(EnmScaleType.PensionCapital, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true);

        var uq = 0.0m;
        foreach (ScalePoint q in xBanding.Brackets)
        {
            if (dblRemaining >= q.X && 0 < q.X)
            {
                uq += q.X * q.Y;
                dblRemaining = dblRemaining - q.X;
            }
            else
            {
                uq += dblRemaining * q.Y;
                break;
            }
        }

        // The tax on the combined amount is reduced to the share of sngBase. Example: base 100000
        // plus earlier payouts of 50000, with tax 6000 on 150000, gives 6000 / 150000 * 100000 =
        // 4000.
        uq = uq / dblEarnings * sngBase;

        // The amount is rounded to two decimals, or the rate to six decimals when blnReturnRate is
        // set.
        if (!blnReturnRate)
            return Math.Round(uq, 2, MidpointRounding.AwayFromZero);

        return Math.Round(uq / sngBase, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Multiplies the plain income tax by NaturalPersonRate and the municipal income factor for the
    /// denomination. For two persons it uses the mean of both denominations' factors. Example:
    /// factors 1.8 and 2.0 give 1.9.
    /// </summary>
    public override decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams objReliefTreatment, EnmTariffIncomeAssets enmTariff, int intPersons, decimal sngBase, string strMunicipality, EnmDenomination enmDenomination1, EnmDenomination enmDenomination2, int intDisabledKind, int intLocalError, bool blnSupplementary, bool blnReturnBefore, string strDate1 = null, string strDate2 = null)
    {
        decimal dblIncome2;

        var dblIncome1 = CalculateKindedAmount(strMunicipality, enmDenomination1, strDate1, EnmTaxKind.Income);

        if (intPersons != 2)
            return CalculateAdditionalIncomeC(objReliefTreatment, enmTariff, intPersons, sngBase, intDisabledKind, intLocalError, false) * CantonParams.NaturalPersonRate * dblIncome1;

        dblIncome2 = CalculateKindedAmount(strMunicipality, enmDenomination2, strDate2, EnmTaxKind.Income);

        return CalculateAdditionalIncomeC(objReliefTreatment, enmTariff, intPersons, sngBase, intDisabledKind, intLocalError, false) * CantonParams.NaturalPersonRate * ((dblIncome1 + dblIncome2) / 2);
    }

    /// <summary>
    /// This follows the same pattern as the method above, but the plain tax comes from the
    /// inherited CalculateTariffWithFlag. The second factor is looked up only for two persons.
    /// </summary>
    public override decimal CalculateIncomeTariffWithDenominations(EnmTariffIncomeAssets enmTariff, int intPersons, decimal sngBase, string strMunicipality, EnmDenomination enmDenomination1, EnmDenomination enmDenomination2, int intLocalError, string strDate1 = null, string strDate2 = null)
    {
        decimal dblIncome2;

        var dblIncome1 = CalculateKindedAmount(strMunicipality, enmDenomination1, strDate1, EnmTaxKind.Income);

        if (intPersons != 2)
            return CalculateTariffWithFlag(enmTariff, intPersons, sngBase, intLocalError, false) * CantonParams.NaturalPersonRate * dblIncome1;

        dblIncome2 = CalculateKindedAmount(strMunicipality, enmDenomination2, strDate2, EnmTaxKind.Income);

        return CalculateTariffWithFlag(enmTariff, intPersons, sngBase, intLocalError, false) * CantonParams.NaturalPersonRate * ((dblIncome1 + dblIncome2) / 2);
    }

    public override bool ShouldUseFlatCoefficients()
    {
        return true;
    }

    /// <summary>
    /// Legal bodies use the municipal profits factor, and everyone else uses the income factor for
    /// the denomination. Either way the property-gain amount is multiplied by NaturalPersonRate.
    /// </summary>
    public override decimal CalculateFullDenominatedAmount(string strMunicipality, EnmDenomination enmDenomination, decimal sngBase, int intHoldingYears, int intMonths = 0, bool intIsRelatives = false, int intOwnershipTime = 0, decimal sngPropertyUsageTime = 1m, decimal sngLandNonConstruction = 1m, string strDate = null, bool blnLegalBody = false)
    {
        if (blnLegalBody)
            return CalculateScaledAmountWithFlag(sngBase, intHoldingYears, intMonths, intIsRelatives, intOwnershipTime, sngPropertyUsageTime, sngLandNonConstruction, false) * CantonParams.NaturalPersonRate * CalculateLegalTaxByKind(strMunicipality, EnmTaxKindLegal.Profits);

        decimal qlh = CalculateKindedAmount(strMunicipality, enmDenomination, strDate, EnmTaxKind.Income);
        return CalculateScaledAmountWithFlag(sngBase, intHoldingYears, intMonths, intIsRelatives, intOwnershipTime, sngPropertyUsageTime, sngLandNonConstruction, false) * CantonParams.NaturalPersonRate * qlh;
    }

    /// <summary>
    /// Returns the mean of the index ratio and 1, rounded to four decimals. Example: index 100 in
    /// the pay year and 120 in the tax year gives (1.2 + 1) / 2 = 1.1. A missing scale or a zero
    /// pay-year index returns 1.
    /// </summary>
    public override decimal CalculateAgeBasedAmount(int intPayYear, bool isInflationOk)
    {
        var eqIndexes = decimal.One;

        BracketScale eqScales = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIndex, string.Empty, EnmScaleMaritalStatus.All, TaxYear, false);
        if (eqScales != null)
        {
            decimal n = eqScales.FindRate(intPayYear);
            decimal index = eqScales.FindRate(TaxYear);

            eqIndexes = n == 0 ? decimal.One : Math.Round((index / n + decimal.One) / 2, 4, MidpointRounding.AwayFromZero);
        }
        return eqIndexes;
    }

    /// <summary>
    /// Profit tax times NaturalPersonRate and the municipal profits factor. The exempt share has
    /// already been applied inside CalculateLegalBodyTaxG.
    /// </summary>
    public override decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams objCalcData, EnmLegalBodyType enmBody, decimal dblProfit, decimal sngCapital, string strMunicipality, decimal sngProfitTotal = 0m, decimal sngCapitalTotal = 0m, decimal sngExemptShare = 0m, decimal sngReliefShare = 0m)
    {
        return CalculateLegalBodyTaxG(objCalcData, enmBody, dblProfit, sngCapital, sngProfitTotal, sngCapitalTotal, sngExemptShare, sngReliefShare, false) * CantonParams.NaturalPersonRate * CalculateLegalTaxByKind(strMunicipality, EnmTaxKindLegal.Profits);
    }

    /// <summary>
    /// Both branches multiply the capital tax by LegalPersonCapitalRate. Holding, domiciliary and
    /// management companies skip NaturalPersonRate, which matches the rate of 1 returned for them
    /// by the two rate getters.
    /// </summary>
    public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams objCalcData, EnmLegalBodyType enmBody, decimal dblProfit, decimal sngCapital, string strMunicipality, decimal sngProfitSpecialRate = 0m, decimal sngProfitTotal = 0m, decimal sngCapitalTotal = 0m, decimal sngExemptShare = 0m, decimal sngReliefShare = 0m, int intDays = -1)
    {
        switch (enmBody)
        {
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                return CalculateLegalBodyTaxH(objCalcData, enmBody, dblProfit, sngCapital, sngProfitSpecialRate, sngProfitTotal, sngCapitalTotal, sngExemptShare, sngReliefShare, intDays, false) * CantonParams.LegalPersonCapitalRate;
        }
        return CalculateLegalBodyTaxH(objCalcData, enmBody, dblProfit, sngCapital, sngProfitSpecialRate, sngProfitTotal, sngCapitalTotal, sngExemptShare, sngReliefShare, intDays, false) * CantonParams.NaturalPersonRate * CantonParams.LegalPersonCapitalRate;
    }

    /// <summary>
    /// For capital tax these three body types get a rate of 1. Every other combination is left to
    /// the base.
    /// </summary>
    public override decimal GetLegalBodyTaxRate(EnmTaxKindLegal enmTaxType, EnmLegalBodyType enmBody)
    {
        if (enmTaxType == EnmTaxKindLegal.Capital)
        {
            switch (enmBody)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    return decimal.One;
            }
        }
        return base.GetLegalBodyTaxRate(enmTaxType, enmBody);
    }

    /// <summary>
    /// Builds the label from the municipality record found by name and the current tax year.
    /// </summary>
    public override string FormatText(string strMunicipality, bool isInflationOk = false)
    {
        return FormatCoefficientLabel(CantonData.FindByName(strMunicipality), TaxYear);
    }

    /// <summary>
    /// Pension-capital tax times NaturalPersonRate and the income factor for enmDenomination1.
    /// </summary>
    public override decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets enmTariff, int intPersons, decimal sngBase, string strMunicipality, EnmDenomination enmDenomination1, EnmDenomination enmDenomination2, string strPayouts, string strDate1 = null, string strDate2 = null)
    {
        decimal dblIncome1 = CalculateKindedAmount(strMunicipality, enmDenomination1, strDate1, EnmTaxKind.Income);

        return CalculateTariffByCode(enmTariff, intPersons, sngBase, strPayouts, false) * CantonParams.NaturalPersonRate * dblIncome1;
    }

    /// <summary>
    /// Wealth tax times NaturalPersonRate and the municipal factor. For two persons it uses the
    /// mean of both denominations' factors.
    /// </summary>
    public override decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets enmTariff, int intPersons, decimal sngBase, string strMunicipality, EnmDenomination enmDenomination1, EnmDenomination enmDenomination2, int intLocalError, string strDate1 = null, string strDate2 = null)
    {
        decimal dblIncome2;

        var dblIncome1 = CalculateKindedAmount(strMunicipality, enmDenomination1, strDate1, EnmTaxKind.Income);

        if (intPersons != 2)
            return CalculateTariffWithOption(enmTariff, intPersons, sngBase, intLocalError, false) * CantonParams.NaturalPersonRate * dblIncome1;

        dblIncome2 = CalculateKindedAmount(strMunicipality, enmDenomination2, strDate2, EnmTaxKind.Income);

        return CalculateTariffWithOption(enmTariff, intPersons, sngBase, intLocalError, false) * CantonParams.NaturalPersonRate * (dblIncome1 + dblIncome2) / 2.0m;
    }

    /// <summary>
    /// This mirrors GetLegalBodyTaxRate: capital for these three body types gives a municipal rate
    /// of 1, and everything else goes to the base.
    /// </summary>
    public override decimal GetLegalBodyRate(string strMunicipality, EnmTaxKindLegal enmTaxKind = EnmTaxKindLegal.Profits, EnmLegalBodyType enmBody = EnmLegalBodyType.CorporateEntity)
    {
        if (enmTaxKind == EnmTaxKindLegal.Capital)
        {
            switch (enmBody)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    return decimal.One;
            }
        }
        return base.GetLegalBodyRate(strMunicipality, enmTaxKind, enmBody);
    }

    /// <summary>
    /// Pension capital taxed at source. Before 2005 it returns -1 instead of an amount. From then
    /// on it walks the unrounded base through the bands of the PensionCapitalSource scale.
    /// </summary>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets enmTariff, decimal sngBase)
    {
        if (TaxYear < 2005)
        {
            return -1.0m;
        }

        BracketScale xCapitalScale = ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
        var n = sngBase;
        var amount = 0.0m;
        foreach (ScalePoint q in xCapitalScale.Brackets)
        {
            if (n >= q.X && q.X > 0.0m)
            {
                amount += q.X * q.Y;
                n = n - q.X;
            }
            else
            {
                amount += n * q.Y;
                break;
            }
        }
        return amount;
    }

    /// <summary>
    /// The base call gets true for the skip flag and zeros in place of x2ndEmployerEmpl and
    /// xAdditionalInsurance. Those two amounts are then added here at ExtraRate. The cap is applied
    /// once, after the addition, and only when limits are not skipped and the insurance deduction
    /// is not flat-rate.
    /// </summary>
    public override VelbeVik.Interface.DeductionInsurance CalculateInsuranceDeduction(EnmPartnership entityType, EnmWithSecondPillar secondPillarState, bool blnSkipLimit, decimal sngEmployeeBase, decimal sngDPMS, decimal sngSP, decimal x3rdInsurance, decimal x3rdEmployerCont, decimal x2ndInsuranceAll, decimal x2ndEmployerAll, decimal x2ndInsuranceEmpl, decimal x2ndEmployerEmpl, decimal xAdditionalInsurance)
    {
        VelbeVik.Interface.DeductionInsurance insuranceDeductionCalc = base.CalculateInsuranceDeduction(entityType, secondPillarState, true, sngEmployeeBase, sngDPMS, sngSP, x3rdInsurance, x3rdEmployerCont, x2ndInsuranceAll, x2ndEmployerAll, x2ndInsuranceEmpl, 0m, 0m);

        insuranceDeductionCalc.CombinedDeduction += (x2ndEmployerEmpl + xAdditionalInsurance) * DeductionData.Insurance.ExtraRate;
        if (!blnSkipLimit)
        {
            if (!DeductionData.Insurance.IsFlatRate)
            {
                insuranceDeductionCalc.CombinedDeduction = Math.Min(insuranceDeductionCalc.CombinedDeduction, sngSP - x3rdInsurance + sngEmployeeBase + sngDPMS + x3rdEmployerCont);
            }
        }
        return insuranceDeductionCalc;
    }

    /// <summary>
    /// Returns a deduction that starts at a year-dependent amount t. It is reduced by limit for
    /// every started step by which income exceeds maxLimit, and floored at zero. When there are no
    /// earners the result is 0.
    /// </summary>
    public override decimal CalculatePartnershipAmount(EnmPartnership entityType, decimal sngSP, decimal sngInterest, decimal sngDonations, decimal sngIncome, decimal sngSecondIncome = 0m, int intEarners = 0)
    {
        decimal step, t, maxLimit = default, income, result;

        if (intEarners == 0)
            return 0.0m;

        var limit = 1200.0m;
        step = 1200.0m;
        t = 0.0m;
        income = sngIncome;

        bool blnCouple = entityType == EnmPartnership.Married || entityType == EnmPartnership.RegisteredPartnership;

        // From 2016 income also includes 3% of the second income above twice the second-earner
        // limit. Couples use the limit's Maximum and others its Minimum. Example: a limit of 5000
        // and a second income of 30000 add 0.03 * 20000 = 600.
        if (TaxYear >= 2016)
        {
            decimal sngSecondEarnerLimit = blnCouple ? DeductionData.SecondEarner.Maximum : DeductionData.SecondEarner.Minimum;
            income += 0.03m * Math.Max(0m, sngSecondIncome - sngSecondEarnerLimit * 2);
        }

        // The branches are checked in year order, so each one covers the years its predecessors
        // leave. Before 2016 the reduction equals the step, at 1100 before 2005 and 1200
        // otherwise. From 2016 the reduction is smaller than the step. For couples, t uses the
        // one-earner value only when intEarners is 1.
        if (TaxYear < 2005)
        {
            limit = 1100.0m;
            step = 1100.0m;
            maxLimit = 25000.0m;
            if (blnCouple)
            {
                maxLimit = 32000.0m;
                t = intEarners == 1 ? 7700.0m : 8900.0m;
            }
            else if (intEarners > 0)
            {
                t = 7700.0m;
            }
        }
        else if (TaxYear <= 2008)
        {
            maxLimit = 25400.0m;
            if (blnCouple)
            {
                maxLimit = 32500.0m;
                t = intEarners == 1 ? 7800.0m : 9000.0m;
            }
            else if (intEarners > 0)
            {
                t = 7800.0m;
            }
        }
        else if (TaxYear == 2009)
        {
            maxLimit = 27300.0m;
            if (blnCouple)
            {
                maxLimit = 35700.0m;
                t = intEarners == 1 ? 8400.0m : 9700.0m;
            }
            else if (intEarners > 0)
            {
                t = 8400.0m;
            }
        }
        else if (TaxYear == 2010)
        {
            maxLimit = 27100.0m;
            if (blnCouple)
            {
                maxLimit = 34700.0m;
                t = intEarners == 1 ? 8300.0m : 9600.0m;
            }
            else if (intEarners > 0)
            {
                t = 8300.0m;
            }
        }
        else if (TaxYear == 2011)
        {
            maxLimit = 27200.0m;
            if (blnCouple)
            {
                maxLimit = 34800.0m;
                t = intEarners == 1 ? 8400.0m : 9700.0m;
            }
            else if (intEarners > 0)
            {
                t = 8400.0m;
            }
        }
        else if (TaxYear == 2012)
        {
            maxLimit = 27200.0m;
            if (blnCouple)
            {
                maxLimit = 34900.0m;
                t = intEarners == 1 ? 8400.0m : 9700.0m;
            }
            else if (intEarners > 0)
            {
                t = 8400.0m;
            }
        }
        else if (TaxYear < 2016)
        {
            maxLimit = 27100.0m;
            if (blnCouple)
            {
                maxLimit = 34700.0m;
                t = intEarners == 1 ? 8300.0m : 9600.0m;
            }
            else if (intEarners > 0)
            {
                t = 8300.0m;
            }
        }
        else if (TaxYear < 2017)
        {
            limit = 500m;
            step = 800m;
            maxLimit = 26800m;
            if (blnCouple)
            {
                maxLimit = 34300m;
                t = intEarners == 1 ? 8200.0m : 9500.0m;
            }
            else if (intEarners > 0)
            {
                t = 8200.0m;
            }
        }
        else if (TaxYear < 2020)
        {
            limit = 500m;
            step = 800m;
            maxLimit = 26800m;
            if (blnCouple)
            {
                maxLimit = 34400m;
                t = intEarners == 1 ? 8300.0m : 9500m;
            }
            else if (intEarners > 0)
            {
                t = 8300.0m;
            }
        }
        else if (TaxYear < 2023)
        {
            limit = 510m;
            step = 810m;
            maxLimit = 27400m;
            if (blnCouple)
            {
                maxLimit = 35100m;
                t = intEarners == 1 ? 8400.0m : 9700m;
            }
            else if (intEarners > 0)
            {
                t = 8400.0m;
            }
        }
        else if (TaxYear < 2024)
        {
            limit = 520m;
            step = 830m;
            maxLimit = 28100m;
            if (blnCouple)
            {
                maxLimit = 36000m;
                t = intEarners == 1 ? 8700.0m : 10000m;
            }
            else if (intEarners > 0)
            {
                t = 8700.0m;
            }
        }
        else if (TaxYear < 2025)
        {
            limit = 530m;
            step = 850m;
            maxLimit = 28600m;
            if (blnCouple)
            {
                maxLimit = 36600m;
                t = intEarners == 1 ? 8800.0m : 10200m;
            }
            else if (intEarners > 0)
            {
                t = 8800.0m;
            }
        }
        else
        {
            limit = 540m;
            step = 860m;
            maxLimit = 29000m;
            if (blnCouple)
            {
                maxLimit = 37100m;
                t = intEarners == 1 ? 8900m : 10300m;
            }
            else if (intEarners > 0)
            {
                t = 8900m;
            }
        }

        result = t + sngSP * 0.0m;
        // Example for 2025, single, one earner: t is 8900, maxLimit 29000, step 860 and reduction
        // 540. Income of 30000 exceeds the limit by 1000, which gives floor(1000 / 860) + 1 = 2
        // steps and 8900 - 1080 = 7820. Income of exactly 29000 keeps the full 8900.
        if (income > maxLimit)
        {
            result -= (Math.Floor((income - maxLimit) / step) + 1) * limit;
            if (result < 0)
                result = 0.0m;
        }
        return result;
    }

    /// <summary>
    /// Gift or heritage tax, and only for the canton payee. From 2007 a flat rate by degree of
    /// relationship applies to the whole base. Earlier years first subtract small exemptions, then
    /// scale a degree rate by a factor based on the size of the base.
    /// </summary>
    public override decimal CalculatePayeeTax(EnmTaxKind enmEntity, EnmTaxPayee enmPayee, string strDate, decimal dblBase, EnmDegreeOfRelationship enmDegree, decimal sngDeaths = 0)
    {
        decimal result = 0.0m;
        decimal sngRate;

        if (!enmPayee.HasFlag(EnmTaxPayee.Canton))
            return result;

        if (!enmEntity.HasFlag(EnmTaxKind.Gift) && !enmEntity.HasFlag(EnmTaxKind.Heritage))
            return result;

        // The flat rates run from 0 for spouses and descendants up to 35% for the default group.
        // Example: 100000 to a sibling gives 14000.
        if (TaxYear >= 2007)
        {
            switch (enmDegree)
            {
                case EnmDegreeOfRelationship.Spouse:
                case EnmDegreeOfRelationship.RegisteredPartner:
                case EnmDegreeOfRelationship.Child:
                case EnmDegreeOfRelationship.Grandchild:
                case EnmDegreeOfRelationship.GreatGrandchild:
                    sngRate = 0.0m;
                    break;
                case EnmDegreeOfRelationship.Parent:
                case EnmDegreeOfRelationship.Grandparent:
                case EnmDegreeOfRelationship.GreatGrandparent:
                case EnmDegreeOfRelationship.Stepchild:
                case EnmDegreeOfRelationship.FosterChild:
                    sngRate = 0.07m;
                    break;
                case EnmDegreeOfRelationship.Sibling:
                case EnmDegreeOfRelationship.HalfSibling:
                case EnmDegreeOfRelationship.Stepparent:
                case EnmDegreeOfRelationship.ChildInLaw:
                case EnmDegreeOfRelationship.LifePartner:
                    sngRate = 0.14m;
                    break;
                case EnmDegreeOfRelationship.Nephew:
                case EnmDegreeOfRelationship.SiblingInLaw:
                case EnmDegreeOfRelationship.Uncle:
                case EnmDegreeOfRelationship.Grandnephew:
                    sngRate = 0.21m;
                    break;
                default:
                    sngRate = 0.35m;
                    break;
            }
            result += dblBase * sngRate;
            return result;
        }

        // Exemptions apply only to small bases: a larger base gets no deduction at all. Gift is
        // checked first, so a value carrying both flags follows the gift rules. Example: a 4000
        // gift to a child leaves 2000 taxable.
        decimal sngTaxable = dblBase;
        if (enmEntity.HasFlag(EnmTaxKind.Gift))
        {
            if (enmDegree == EnmDegreeOfRelationship.Child && dblBase <= 5000.0m)
                sngTaxable -= 2000m;
            else if (dblBase <= 2000.0m)
                sngTaxable -= 500.0m;
        }
        else if (enmEntity.HasFlag(EnmTaxKind.Heritage))
        {
            if ((enmDegree == EnmDegreeOfRelationship.Child || enmDegree == EnmDegreeOfRelationship.Spouse) && dblBase <= 20000.0m)
                sngTaxable -= 5000.0m;
            else if (dblBase <= 2000.0m)
                sngTaxable -= 500.0m;
        }

        switch (enmDegree)
        {
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
                sngRate = 0.01m;
                break;
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
                sngRate = 0.01m;
                break;
            case EnmDegreeOfRelationship.Parent:
            case EnmDegreeOfRelationship.Stepchild:
                sngRate = 0.05m;
                break;
            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.HalfSibling:
                sngRate = 0.075m;
                break;
            case EnmDegreeOfRelationship.ParentInLaw:
            case EnmDegreeOfRelationship.ChildInLaw:
            case EnmDegreeOfRelationship.LifePartner:
            case EnmDegreeOfRelationship.GreatGrandparent:
            case EnmDegreeOfRelationship.Stepparent:
            case EnmDegreeOfRelationship.StepGrandchild:
            case EnmDegreeOfRelationship.FosterChild:
            case EnmDegreeOfRelationship.Employee:
                sngRate = 0.10m;
                break;
            case EnmDegreeOfRelationship.Nephew:
            case EnmDegreeOfRelationship.Uncle:
                sngRate = 0.12m;
                break;
            case EnmDegreeOfRelationship.Grandnephew:
            case EnmDegreeOfRelationship.Cousin:
            case EnmDegreeOfRelationship.GrandUncle:
                sngRate = 0.15m;
                break;
            default:
                sngRate = 0.20m;
                break;
        }

        // The multiplier depends on the full dblBase, not on the amount after exemptions, and the
        // first tier that matches from the top wins. Close family has tiers up to three times the
        // rate. Example: a 250000 gift to a child gives 0.01 * 2.0 = 0.02, which is 5000. 80000 to
        // a nephew gives 0.12 * 1.75 = 0.21, which is 16800.
        switch (enmDegree)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
                if (dblBase > 800000.0m)
                    sngRate *= 3.0m;
                else if (dblBase > 600000.0m)
                    sngRate *= 2.75m;
                else if (dblBase > 400000.0m)
                    sngRate *= 2.5m;
                else if (dblBase > 300000.0m)
                    sngRate *= 2.25m;
                else if (dblBase > 200000.0m)
                    sngRate *= 2.0m;
                else if (dblBase > 150000.0m)
                    sngRate *= 1.75m;
                else if (dblBase > 100000.0m)
                    sngRate *= 1.5m;
                else if (dblBase > 50000.0m)
                    sngRate *= 1.25m;
                break;
            default:
                if (dblBase > 100000.0m)
                    sngRate *= 2.0m;
                else if (dblBase > 75000.0m)
                    sngRate *= 1.75m;
                else if (dblBase > 50000.0m)
                    sngRate *= 1.5m;
                else if (dblBase > 25000.0m)
                    sngRate *= 1.25m;
                break;
        }

        // An exemption larger than a small base would make the taxable amount negative, so it is
        // floored at zero.
        if (sngTaxable < 0)
            sngTaxable = 0.0m;
        result += sngTaxable * sngRate;
        return result;
    }
}
