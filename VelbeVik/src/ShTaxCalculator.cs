/*
 * Computes the cantonal taxes for canton "SH" by overriding the calculation hooks of
 * CantonTaxBase: income and asset tariffs, pension payouts, legal-body profit and capital tax,
 * property gains, partnership deductions, and inheritance and gift tax. Most methods round the
 * base with ApplyScaleRounding, fetch a BracketScale from ScaleData for TaxYear and a scale type,
 * and apply it, returning an amount or, when a surtax flag is set, an average rate. Several
 * methods chain: CalculateAdditionalIncomeB and CalculateTariffByCode reuse
 * CalculateAdditionalIncomeC, and CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG twice so
 * that profit tax can feed the minimum tax and crediting rules. Shared state read from the base
 * includes TaxYear, CantonParams, ScaleData, CantonData and BaseRateValue.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Models;

class ShTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// The canton code "SH" is fixed here; every other argument is passed through to the base
    /// unchanged.
    /// </summary>
    public ShTaxCalculator(int indYear, XElement elTaxesCanton, bool isAccidentalDeceased, TaxCalculator taxCalcCommon)
        : base("SH", indYear, elTaxesCanton, isAccidentalDeceased, taxCalcCommon)
    {
    }

    /// <summary>
    /// Calculates income tax by specified cantonal tariffs.
    /// </summary>
    /// <param name="valAdditionalPars">Additional input data for tax base tariff.</param>
    /// <param name="valIncomeAssetsScale">Specifies what type of scale is used.</param>
    /// <param name="ntValMaritalStatus">Indication of marital status.</param>
    /// <param name="dValTaxBase">Tax base.</param>
    /// <param name="ntValNumberOfChildren">Number of dependent children.</param>
    /// <param name="ntValTotalTaxBase">Overall tax base.</param>
    /// <param name="bValIsSurtax">If <c>true</c>, the tax rate is returned instead of the tax amount.</param>
    /// <returns>Calculated tax received from specified tax base, or its rate.</returns>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams valAdditionalPars, EnmTariffIncomeAssets valIncomeAssetsScale, int ntValMaritalStatus, decimal dValTaxBase, int ntValNumberOfChildren, int ntValTotalTaxBase, bool bValIsSurtax)
    {
        // The default value is never used for a calculation, because each branch below assigns a
        // scale before CalculateTax is called.
        BracketScale taResolver = default(BracketScale);

        // Rounding comes before the zero check, so a base that rounds down to zero or below
        // returns 0 without any scale lookup.
        dValTaxBase = ApplyScaleRounding(dValTaxBase, EnmScaleType.Income);
        if (dValTaxBase <= 0) { return 0.0m; }
        // dBase is only the point at which the tariff is gauged; dValTaxBase stays the amount the
        // resulting average rate is applied to at the return.
        decimal dBase = dValTaxBase; // Base for gauging a tariff

        if (valIncomeAssetsScale == EnmTariffIncomeAssets.Reduced)
        {
            // For the reduced scale, from 2006 the common scale is used with splitting, while
            // earlier years use the married scale on the full base.
            if (TaxYear >= 2006)
            {
                taResolver = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
                // Splitting applies only up to SplittingLimit; above it the full base gauges the
                // tariff. For example, a base of 100000 with a divisor of 2 gauges the tariff at
                // 50000, and that average rate is then applied to all 100000.
                if (dValTaxBase <= CantonParams.SplittingLimit)
                {
                    dBase = ApplyScaleRounding(dValTaxBase / CantonParams.SplittingDivisor, EnmScaleType.Income);
                }
            }
            else
            {
                taResolver = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, true);
            }
        }
        else if (TaxYear < 2006)
        {
            taResolver = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, true); // Tariff for unmarried taxpayers
        }
        else
        {
            taResolver = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
        }

        // The division and rounding above can push dBase to zero, and this guard keeps the
        // divisions by dBase in the return from failing.
        if (dBase <= 0) { return 0.0m; }

        decimal dTaxIncome = taResolver.CalculateTax(dBase, 1.0m, false);

        // The surtax result is the average rate at 6 decimals; otherwise rate times full base is
        // rounded to 1 decimal. Without splitting dBase equals dValTaxBase, so the amount is
        // simply the scale tax rounded.
        return bValIsSurtax ? Math.Round(dTaxIncome / dBase, 6, MidpointRounding.AwayFromZero) : Math.Round(dTaxIncome / dBase * dValTaxBase, 1, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Computes profit tax, with rates gauged on the total profit and then applied in proportion to
    /// the taxable profit; valAdditionalPars is dereferenced, so it must not be null.
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams valAdditionalPars, EnmLegalBodyType valLegalBodyType, decimal dValTaxBase, decimal dValCapitalTotal,
        decimal dValTaxBaseTotal, decimal dValCapital, decimal dValParticipationReduction, decimal dValReliefShare, bool bValIsSurtax)
    {
        decimal dValTariffOutPureApple = 0;

        dValTaxBase = ApplyScaleRounding(dValTaxBase, EnmScaleType.Profit); // Taxable profit
        dValTaxBaseTotal = ApplyScaleRounding(dValTaxBaseTotal, EnmScaleType.Profit); // Profit determining the rate

        // Uses the rounded total profit, so the limit test follows the profit that sets the rate,
        // not the local share.
        if (IsWithinLimit(valAdditionalPars.IdealPurpose, dValTaxBaseTotal)) { return 0.0m; }
        // Besides skipping non-taxable cases, this guard keeps the divisions by dValTaxBaseTotal
        // and dValTaxBase below from hitting zero.
        if (dValTaxBase <= 0 || dValTaxBaseTotal <= 0) { return 0.0m; }

        // Start Tariffs for each legal body
        switch (valLegalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // The lambda captures the already rounded bases, so CalculateWithPeriodFactor sees
                // the same values as the other branches.
                dValTariffOutPureApple = CalculateWithPeriodFactor(dValTaxBase, () => FTariffProfitSch(dValTaxBase, dValTaxBaseTotal));
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                dValTariffOutPureApple = FTariffProfitSch(dValTaxBase, dValTaxBaseTotal);
                break;
            case EnmLegalBodyType.HoldingCompany:
                dValTariffOutPureApple = 0M;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                // Associations pay a flat rate on total profit above MinProfitAssociation, scaled
                // to the taxable share. For example, total 50000, share 20000, minimum 5000 and
                // rate 0.1 give 4500, then 4500 / 50000 × 20000 = 1800.
                dValTariffOutPureApple = (dValTaxBaseTotal - CantonParams.MinProfitAssociation) * CantonParams.ProfitTaxRateAssociation;
                dValTariffOutPureApple = dValTariffOutPureApple / dValTaxBaseTotal * dValTaxBase;
                // A total below the minimum makes the product negative, so it is clamped to zero.
                if (dValTariffOutPureApple < 0) { dValTariffOutPureApple = 0; }
                break;
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                dValTariffOutPureApple = dValTaxBase * CantonParams.ProfitTaxRateKkdg;
                break;
            default:
                dValTariffOutPureApple = 0.0M;
                break;
        }
        // End Tariffs for each legal body.

        if (bValIsSurtax)
        {
            // In surtax mode the tax is turned into a rate on the taxable profit, and the
            // participation reduction is not applied.
            dValTariffOutPureApple /= dValTaxBase;
        }
        else if (valLegalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
        {
            // The reduction is a fraction of the tax; a value of 0.4 keeps 60 percent.
            // Special-rate profit is left out of it.
            dValTariffOutPureApple *= Decimal.One - dValParticipationReduction;
        }

        return dValTariffOutPureApple;
    }

    private decimal FTariffProfitSch(decimal dValTaxBase, decimal dValTaxBaseTotal)
    {
        var taResolver = ScaleData.FindBracketScale(EnmScaleType.Profit, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true); // Tariff for profit scale
        decimal dTax = taResolver.CalculateTax(dValTaxBaseTotal, 1.0M, false);
        decimal dValTariffOut = dTax / dValTaxBaseTotal * dValTaxBase;
        return dValTariffOut;
    }

    /// <summary>
    /// Computes capital tax and then combines it with profit tax from CalculateLegalBodyTaxG for
    /// the minimum tax and the optional credit of profit against capital tax.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams valAdditionalPars, EnmLegalBodyType valLegalBodyType, decimal dValTaxBase, decimal dValCapitalTotal, decimal dValTaxBaseSpecialRate = 0m, decimal dValTaxBaseTotal = 0m, decimal dValCapital = 0m, decimal dValParticipationReduction = 0m, decimal dValReliefShare = 0m, int inttValNumberOfDays = -1, bool bValIsSurtax = false)
    {
        dValCapitalTotal = ApplyScaleRounding(dValCapitalTotal, EnmScaleType.Capital);
        dValCapital = ApplyScaleRounding(dValCapital, EnmScaleType.Capital);

        // The minimum amount of the taxable capital is not subject to cantonal tax
        if (IsWithinSecondLimit(valAdditionalPars.IdealPurpose, dValCapital == 0m ? dValCapitalTotal : dValCapital)) { return 0.0M; }

        decimal dValBase = 0;

        // Holds the minimum tax amount; it stays zero for ideal-purpose bodies and for body types
        // without a minimum.
        decimal dInflationRemission = 0.0m;

        switch (valLegalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.InvestmentCompany:
                dValBase = dValCapital * CantonParams.CapitalTaxRate;
                if (!valAdditionalPars.IdealPurpose)
                {
                    dInflationRemission = CantonParams.MinTaxCompany;
                }
                break;
            case EnmLegalBodyType.Cooperative:
                dValBase = dValCapital * CantonParams.CapitalTaxRate;
                if (!valAdditionalPars.IdealPurpose)
                {
                    dInflationRemission = CantonParams.MinTaxCooperative;
                }
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                dValBase = dValCapital * CantonParams.CapitalTaxRateHolding;
                if (!valAdditionalPars.IdealPurpose)
                {
                    dInflationRemission = CantonParams.MinTaxHolding;
                }
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                // Only capital above MinCapitalAssociation is taxed, and a smaller capital gives
                // zero after the clamp.
                dValBase = (dValCapital - CantonParams.MinCapitalAssociation) * CantonParams.CapitalTaxRateAssociation;
                if (dValBase < 0) { dValBase = 0.0m; }
                break;
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                dValBase = dValCapital * CantonParams.CapitalTaxRateKkdg;
                break;
            default:
                dValBase = 0.0m;
                break;
        }

        // The surtax rate is taken before relief, proration, minimum tax and crediting, and zero
        // capital yields 0 so no division by zero occurs.
        if (bValIsSurtax)
        {
            if (dValCapital != 0)
            {
                dValBase /= dValCapital;
            }
            else
            {
                dValBase = 0.0m;
            }
            return dValBase;
        }

        if (BaseRateValue > 0)
        {
            // The ReliefShare part of the tax is reduced by BaseRateValue. For example, tax 1000,
            // share 0.5 and BaseRateValue 0.2 give 500 + 500 × 0.8 = 900.
            dValBase = dValBase * (decimal.One - dValReliefShare) + dValBase * dValReliefShare * (decimal.One - BaseRateValue);
        }

        // The default of -1 means a full year; any non-negative day count prorates both the tax
        // and the minimum tax by days over GetDaysInFiscalYear.
        if (inttValNumberOfDays >= 0)
        {
            dValBase = dValBase / GetDaysInFiscalYear() * inttValNumberOfDays;
            dInflationRemission = dInflationRemission / GetDaysInFiscalYear() * inttValNumberOfDays;
        }

        // Profit is passed unrounded here because CalculateLegalBodyTaxG rounds it itself; the
        // second call uses the special-rate profit as both taxable and total base, and a zero
        // special-rate base returns 0 through that method's guard.
        decimal dIncomeTariff = CalculateLegalBodyTaxG(valAdditionalPars, valLegalBodyType, dValTaxBase, dValCapitalTotal, dValTaxBaseTotal, dValCapital, dValParticipationReduction, dValReliefShare, false);
        dIncomeTariff += CalculateLegalBodyTaxG(valAdditionalPars, EnmLegalBodyType.LegalBodyAtSpecialRate, dValTaxBaseSpecialRate, dValCapitalTotal, dValTaxBaseSpecialRate, dValCapital, dValParticipationReduction, dValReliefShare, false);
        // Converts the capital tax from the local capital to the total capital by multiplying its
        // rate per unit of capital by dValCapitalTotal.
        if (dValCapital != 0) { dValBase = (dValBase / dValCapital) * dValCapitalTotal; }
        // Minimum tax applies to capital and profit tax together.
        if ((dValBase + dIncomeTariff) < dInflationRemission) { dValBase = dInflationRemission - dIncomeTariff; }
        // Crediting runs after the minimum adjustment and floors the capital tax at zero.
        if (CantonParams.CreditProfitAgainstCapitalTax) { dValBase -= dIncomeTariff; if (dValBase < 0) { dValBase = 0.0m; } }
        return dValBase;
    }

    public override decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams valAdditionalPars, EnmTariffIncomeAssets valIncomeAssetsScale, int ntValMaritalStatus, decimal dValTaxBase, string strValIdentNo, int ntValNumberOfChildren, int ntValTotalTaxBase, bool bValIsSurtax)
    {
        // The base result is reduced by a fixed credit per child and floored at zero; for example
        // 3 children with a credit of 100 remove 300.
        decimal dTax = base.CalculateAdditionalIncomeA(valAdditionalPars, valIncomeAssetsScale, ntValMaritalStatus, dValTaxBase, strValIdentNo, ntValNumberOfChildren, ntValTotalTaxBase, bValIsSurtax);
        dTax -= ntValNumberOfChildren * CantonParams.ChildReduction; // Tax credit per child
        if (dTax < 0) { dTax = 0.0m; }
        return dTax;
    }

    public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams valAdditionalPars, EnmTariffIncomeAssets valIncomeAssetsScale, int ntValMaritalStatus, decimal dValTaxBase, string strValIdentNo, int ntValNumberOfChildren, int ntValTotalTaxBase, bool bValWithPersonalTax)
    {
        // Takes the income tariff amount, not the rate, scales it by the multiplier
        // CalculateTaxByKind returns for the identity, and adds the fixed personal tax only when
        // requested.
        decimal dTax = CalculateAdditionalIncomeC(valAdditionalPars, valIncomeAssetsScale, ntValMaritalStatus, dValTaxBase, ntValNumberOfChildren, ntValTotalTaxBase, false);
        decimal dMultiplier = CalculateTaxByKind(strValIdentNo, EnmTaxKind.Income);
        decimal dPersonalTax = GetFixedTax(ntValMaritalStatus);
        return dTax * dMultiplier + (bValWithPersonalTax ? dPersonalTax : decimal.Zero);
    }

    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets valIncomeAssetsScale, int ntValMaritalStatus, decimal dValTaxBase, int ntValNumberOfChildren, bool bValIsSurtax = false)
    {
        // The asset scale is applied to the rounded base; the amount is rounded to 1 decimal, or
        // the surtax rate to 7 decimals.
        dValTaxBase = ApplyScaleRounding(dValTaxBase, EnmScaleType.Assets);
        if (dValTaxBase <= 0) { return 0.0m; }

        decimal dTax = ScaleData.FindBracketScale(EnmScaleType.Assets, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(dValTaxBase, 1.0m, false);

        if (!bValIsSurtax)
        {
            return Math.Round(dTax, 1, MidpointRounding.AwayFromZero);
        }
        return Math.Round(dTax / dValTaxBase, 7, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets valIncomeAssetsScale, int ntValMaritalStatus, decimal dValTaxBase, string identity, bool bValIsSurtax = false)
    {
        // No rounding is applied here; CalculateAdditionalIncomeC rounds the gauging base itself.
        if (dValTaxBase <= 0) { return 0.0m; }

        decimal dBase = dValTaxBase; // Base for gauging a tariff
        // When cumulative years are configured, earlier payouts parsed from the identity raise the
        // base used to gauge the rate, but not the amount that is taxed.
        if (CantonParams.PensionCumulativeYears > 0)
        {
            dBase += ParseAuszahlungsParam(identity, Level.Three, 1);
        }
        // Only for marital status code 2 is a second payout figure added to the gauging base, and
        // only when PensionCumulativeCouple is set.
        if (ntValMaritalStatus == 2)
        {
            if (CantonParams.PensionCumulativeCouple)
            {
                dBase += ParseAuszahlungsParam(identity, Level.Three, 2);
            }
        }

        // Passes null for the additional parameters, which CalculateAdditionalIncomeC does not
        // read. For example, tax 20000 on a gauge base of 200000 gives an average of 0.1, so the
        // rate is 0.02.
        decimal dRate = CalculateAdditionalIncomeC(null, valIncomeAssetsScale, ntValMaritalStatus, dBase, 0, 0, false) / dBase * 0.2m; // One fifth of the income tax rate

        if (!bValIsSurtax)
        {
            // The rate applies only to the current payout; continuing the example, a payout of
            // 100000 gives 2000.
            return Math.Round(dValTaxBase * dRate, 2, MidpointRounding.AwayFromZero);
        }
        return Math.Round(dRate, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateScaledAmountWithFlag(decimal dValSalesPrice, int inttValNumberOfYears, int inttValNumberOfMonths = 0, bool bValOption = false, int ntValOption = 0, decimal dValFactor = 1m, decimal dValShare = 1m, bool bValIsSurtax = false)
    {
        if (dValSalesPrice <= 0) { return 0.0M; }

        // The average rate of the property gain scale is taken at the given amount, and the
        // ownership period then adjusts that rate.
        decimal dTax = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(dValSalesPrice, 1.0M, false) / dValSalesPrice;
        decimal dDecrement0 = 0; // Increase of tax for a short period of ownership
        decimal dDecrement1 = 0; // Reduction of tax for a long period of ownership

        // Reductions start at 6 years and increases stop at 5, so exactly 5 years gets neither.
        if (inttValNumberOfYears < 6)
        {
            dDecrement1 = 0.0m;
        }
        else
        {
            dDecrement1 = ScaleData.FindBracketScale(EnmScaleType.PropertyGainReduction, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(inttValNumberOfYears);
        }
        if (inttValNumberOfYears >= 5)
        {
            dDecrement0 = 0.0m;
        }
        else
        {
            // The increase scale is looked up in months, so 3 years and 4 months look up 40.
            dDecrement0 = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(inttValNumberOfYears * 12 + inttValNumberOfMonths);
        }
        // For example, a rate of 0.2 with a reduction of 0.1 and no increase becomes 0.2 × 0.9 =
        // 0.18.
        dTax = dTax * (1 - dDecrement1) * (1 + dDecrement0);

        if (!bValIsSurtax)
        {
            return dTax * dValSalesPrice;
        }
        return dTax;
    }

    public override decimal CalculateLookupAmount(string strValKID, int ntValMaritalStatus)
    {
        // The KID is ignored; only the fixed tax for the marital status is returned.
        return GetFixedTax(ntValMaritalStatus);
    }

    public override decimal CalculateLegalBodyAmount(decimal dValTaxBase, string strValKID, EnmLegalBodyType valLegalBodyType)
    {
        CantonTaxBase taCant = TaxCalculator.GetCantonData(TaxYear, "SH");
        // The base amount is multiplied by the sum of the SH profit rate for this body type from
        // freshly loaded canton data and this instance's rate for the KID, which always uses the
        // CorporateEntity type.
        return base.CalculateLegalBodyAmount(dValTaxBase, strValKID, valLegalBodyType) * (taCant.GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, valLegalBodyType) + GetLegalBodyRate(strValKID, EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity));
    }

    public override bool ShouldUseFlatCoefficients()
    {
        return true;
    }

    public override string FormatText(string strValName, bool bValUseAlternativeRate = false)
    {
        string sOut;
        decimal dRate;
        MunicipalityData municipality = CantonData.FindByName(strValName);
        if (municipality == null) { return string.Empty; }

        // When rates are stored as fractions and shown in percent, the factor is 100.
        decimal dFactor = CantonParams.RateInPercent ? 100.0m : 1.0m;
        if (bValUseAlternativeRate)
        {
            dRate = municipality.TaxRates.ProfitRate * dFactor;
        }
        else
        {
            dRate = municipality.TaxRates.IncomeRate * dFactor;
        }
        // Invariant culture forces a decimal point, and trailing zeros are removed, so a stored
        // 0.0850 shown in percent becomes "8.5".
        sOut = NumberStringExtensions.TrimTrailingZeros(dRate.ToString(CultureInfo.InvariantCulture));

        // A provisional rate gets "**", which takes precedence over the single "*" for a rate
        // whose validity ended before TaxYear.
        if (municipality.TaxRates.IsProvisional)
        {
            sOut += "**";
        }
        else if (municipality.TaxRates.ToYear < TaxYear)
        {
            sOut += "*";
        }
        return sOut;
    }

    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets valIncomeAssetsScale, decimal dValTaxBase)
    {
        CantonTaxBase taCant = TaxCalculator.GetCantonData(TaxYear, "CH");
        // The flat PensionTaxRate amount is reduced by what the "CH" calculator for the same year
        // computes on the same base.
        return dValTaxBase * CantonParams.PensionTaxRate - taCant.CalculatePensionCapitalSource(valIncomeAssetsScale, dValTaxBase);
    }

    public override decimal CalculatePartnershipAmount(EnmPartnership valPartnership, decimal dValTaxBase, decimal dValSocContribution, decimal dValIncome, decimal dValPensionContribution, decimal dValRelief = 0m, int ntValNumberOfChildren = 0)
    {
        decimal dValPsPCS;
        decimal dValBaseLimit;
        decimal restDeduction;

        // Each year band sets three numbers: the step size per 800 of income, the starting
        // deduction, and the income limit. Inside a band, couples (married or registered
        // partners) get the higher deduction, and before 2010 also the higher limit, while every
        // other partnership gets half the deduction.
        if (TaxYear < 2010)
        {
            if (ntValNumberOfChildren > 0)
            {
                dValPsPCS = 200.0m;
                if (valPartnership == EnmPartnership.Married || valPartnership == EnmPartnership.RegisteredPartnership)
                {
                    restDeduction = 9000.0m;
                    dValBaseLimit = 24000.0m;
                }
                else
                {
                    restDeduction = 4500.0m;
                    dValBaseLimit = 16000.0m;
                }
            }
            else
            {
                dValPsPCS = 100.0m;
                if (valPartnership == EnmPartnership.Married || valPartnership == EnmPartnership.RegisteredPartnership)
                {
                    restDeduction = 4500.0m;
                    dValBaseLimit = 24000.0m;
                }
                else
                {
                    restDeduction = 2250.0m;
                    dValBaseLimit = 16000.0m;
                }
            }
        }
        else
        {
            if (TaxYear >= 2022)
            {
                if (ntValNumberOfChildren > 0)
                {
                    dValPsPCS = 300.0m;
                    restDeduction = 14100.0m;
                    dValBaseLimit = 25200.0m;
                    if (valPartnership != EnmPartnership.Married && valPartnership != EnmPartnership.RegisteredPartnership)
                    {
                        restDeduction = 7050.0m;
                        dValBaseLimit = 16800.0m;
                    }
                }
                else
                {
                    dValPsPCS = 150.0m;
                    restDeduction = 7050.0m;
                    dValBaseLimit = 25200.0m;

                    if (valPartnership != EnmPartnership.Married && valPartnership != EnmPartnership.RegisteredPartnership)
                    {
                        restDeduction = 3525.0m;
                        dValBaseLimit = 16800.0m;
                    }
                }

            }
            else
            {
                if (ntValNumberOfChildren > 0)
                {
                    dValPsPCS = 200.0m;
                    restDeduction = 9400.0m;
                    dValBaseLimit = 25200.0m;
                    if (valPartnership != EnmPartnership.Married && valPartnership != EnmPartnership.RegisteredPartnership)
                    {
                        restDeduction = 4700.0m;
                        dValBaseLimit = 16800.0m;
                    }
                }
                else
                {
                    dValPsPCS = 100.0m;
                    restDeduction = 4700.0m;
                    dValBaseLimit = 25200.0m;
                    if (valPartnership != EnmPartnership.Married && valPartnership != EnmPartnership.RegisteredPartnership)
                    {
                        restDeduction = 2350.0m;
                        dValBaseLimit = 16800.0m;
                    }
                }
            }
        }

        // The tax base is multiplied by zero, so the starting value is always restDeduction.
        decimal dValTaxPartIncome = restDeduction + dValTaxBase * 0.0m;

        // Each started 800 above the limit removes one step. For example, in 2022 a couple with
        // children and income 27000 is 1800 over 25200: floor(2.25) + 1 = 3 steps × 300 = 900,
        // leaving 13200. Income exactly at the limit loses nothing.
        if (dValIncome > dValBaseLimit) { dValTaxPartIncome = dValTaxPartIncome - (System.Math.Floor((dValIncome - dValBaseLimit) / 800.0m) + decimal.One) * dValPsPCS; }
        // The deduction is never negative, however high the income.
        if (dValTaxPartIncome < 0) { dValTaxPartIncome = 0.0m; }
        return dValTaxPartIncome;
    }

    /// <summary>
    /// Returns the tax-free amount per degree of relationship
    /// </summary>
    /// <param name="ntValDegreeOfRelationship">Degree of relationship between benefactor and beneficiary</param>
    /// <param name="bValIsDiscountApplied">Not used by this canton</param>
    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship ntValDegreeOfRelationship, bool bValIsDiscountApplied = false)
    {
        // Parents and stepparents get 30000, every other degree gets 10000, and the discount flag
        // has no effect.
        if (ntValDegreeOfRelationship == EnmDegreeOfRelationship.Parent || ntValDegreeOfRelationship == EnmDegreeOfRelationship.Stepparent)
            return 30000.0m;
        return 10000.0m;
    }

    public override decimal CalculatePayeeTax(EnmTaxKind valTaxKind, EnmTaxPayee valTaxPayee, string strValKID, decimal dValMoney, EnmDegreeOfRelationship ntValDegreeOfRelationship, decimal dValRelatedMoney = 0m)
    {
        // Inheritance & gifts
        decimal dHG = 0.0m;

        // Only the cantonal payee with gift or heritage kinds produces tax; every other
        // combination returns 0.
        if (valTaxPayee.HasFlag(EnmTaxPayee.Canton))
        {
            if (valTaxKind.HasFlag(EnmTaxKind.Gift) || valTaxKind.HasFlag(EnmTaxKind.Heritage))
            {
                // The amount is passed to the scale as given, and the IsLegalBody flag selects the
                // scale variant.
                BracketScale taResolver = ScaleData.FindBracketScale(EnmScaleType.Inheritance, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
                decimal dTax = taResolver.CalculateTax(dValMoney, 1.0m, false);
                decimal relate4tax;

                // The multiplier scales the scale tax by closeness of relationship: the descendant
                // and spouse group pays nothing, and unlisted degrees pay five times the scale
                // tax.
                switch (ntValDegreeOfRelationship)
                {
                    case EnmDegreeOfRelationship.Child:
                    case EnmDegreeOfRelationship.Grandchild:
                    case EnmDegreeOfRelationship.GreatGrandchild:
                    case EnmDegreeOfRelationship.Spouse:
                    case EnmDegreeOfRelationship.ChildInLaw:
                    case EnmDegreeOfRelationship.RegisteredPartner:
                    case EnmDegreeOfRelationship.Stepchild:
                    case EnmDegreeOfRelationship.StepGrandchild:
                    case EnmDegreeOfRelationship.FosterChild:
                        relate4tax = 0.0m;
                        break;

                    case EnmDegreeOfRelationship.Parent:
                    case EnmDegreeOfRelationship.ParentInLaw:
                    case EnmDegreeOfRelationship.Stepparent:
                        relate4tax = 1.0m;
                        break;

                    case EnmDegreeOfRelationship.Sibling:
                    case EnmDegreeOfRelationship.SiblingInLaw:
                    case EnmDegreeOfRelationship.HalfSibling:
                    case EnmDegreeOfRelationship.Grandparent:
                        relate4tax = 2.0m;
                        break;

                    case EnmDegreeOfRelationship.Nephew:
                    case EnmDegreeOfRelationship.Grandnephew:
                        relate4tax = 3.0m;
                        break;

                    case EnmDegreeOfRelationship.Uncle:
                    case EnmDegreeOfRelationship.Cousin:
                        relate4tax = 4.0m;
                        break;

                    default:
                        relate4tax = 5.0m;
                        break;
                }
                // For example, a scale tax of 1000 for a nephew becomes 3000; dValRelatedMoney and
                // the KID do not enter the result.
                dHG += dTax * relate4tax;
            }
        }

        return dHG;
    }
}
