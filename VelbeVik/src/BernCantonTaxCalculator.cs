/*
 * Computes one canton's taxes by overriding CantonTaxBase, passing the canton code "BE" to it. It
 * covers income, wealth, pension capital, property gains, legal-body profit and capital, gifts and
 * inheritance, and several deductions. Most progressive calculations fetch a bracket scale from
 * ScaleData for TaxYear and walk it: each bracket uses up X of the remaining amount at rate Y
 * until the amount runs out. Inputs usually pass through ApplyScaleRounding first, and a flag such
 * as baseInNull, baseOnNull, base_ or returnValueAsTemporal switches the result from an amount to
 * a rate on the base. CalculateLegalBodyTaxB chains BuildProfitCapitalCoefficients and
 * CalculateLegalBodyTaxH, which calls CalculateLegalBodyTaxG twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VelbeVik;
using VelbeVik.Models;
using LorroTia.EvriVia.Logging;
using VelbeVik.Interface;
using System.Diagnostics.CodeAnalysis;

[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name should match first type name", Justification = "clarity not respected by plugin rules")]
internal class BernCantonTaxCalculator : CantonTaxBase
{

    /// <summary>
    /// One logger, shared by every instance of the calculator.
    /// </summary>
    private static readonly ILogger _logger = LogManager.GetLogger(typeof(BernCantonTaxCalculator));

    /// <summary>
    /// Forwards every argument unchanged to the base together with the fixed canton code "BE"; no
    /// state of its own is set.
    /// </summary>
    public BernCantonTaxCalculator(int kitaDomicileID, XElement xscale, Boolean epNotNecessaryConformToArticle253, TaxCalculator taxCalculator)
            : base("BE", kitaDomicileID, xscale, epNotNecessaryConformToArticle253, taxCalculator)
    {
    }

    /// <summary>
    /// Rounds a tax base according to its scale type; each public calculation below calls this
    /// before using the base.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal baseValue, EnmScaleType scaleType)
    {
        // A negative base becomes 0 for every scale type, so callers' "<= 0" checks then return a
        // zero tax.
        if (baseValue < 0) return 0;
        // Flat-rate calculators skip the per-scale rounding, even for pension capital and property
        // gains.
        if (IsFlatRate) return baseValue;

        switch (scaleType)
        {
            case EnmScaleType.PensionCapital:
                // Pension capital and property gains are passed to DateMath.FloorToMultiple with
                // 100; profit and capital go through unchanged, and any other type uses the base
                // rule.
                return DateMath.FloorToMultiple(baseValue, 100);
            case EnmScaleType.PropertyGain:
                return DateMath.FloorToMultiple(baseValue, 100);
            case EnmScaleType.Profit:
            case EnmScaleType.Capital:
                return baseValue;
            default:
                return base.ApplyScaleRounding(baseValue, scaleType);
        }
    }

    /// <summary>
    /// Progressive income tax on the Income scale: the Reduced tariff selects the Married scale and
    /// every other tariff selects the Unmarried one. The result is either the tax rounded to 2
    /// decimals or the average rate.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams addParams, EnmTariffIncomeAssets tariffId, int socialSecTaxPunishment, decimal taxableIncome, int nbMonths, int months, bool baseInNull)
    {
        // Rounding runs before the zero check, so negative income also returns 0 and the rate
        // division below never sees zero.
        taxableIncome = ApplyScaleRounding(taxableIncome, EnmScaleType.Income);
        if (taxableIncome <= 0.0M) return 0.0M;

        decimal remainingIncome = taxableIncome;

        var taxRates = tariffId == EnmTariffIncomeAssets.Reduced
            ? ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.Married, TaxYear, true)
            : ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.Unmarried, TaxYear, true);

        decimal tax = 0.0M;

        // Bracket walk. With brackets (10,000 at 0.01), (20,000 at 0.02), (0 at 0.03) and income
        // 35,000, the first two add 100 and 400. The bracket with X 0 then takes the remaining
        // 5,000 at 0.03, adding 150, for a total of 650. A bracket with X 0, or one wider than the
        // remainder, ends the walk.
        foreach (var r in taxRates.Brackets)
        {
            if (remainingIncome >= r.X && r.X > 0.0M)
            {
                tax += r.X * r.Y;
                remainingIncome -= r.X;
            }
            else
            {
                tax += remainingIncome * r.Y;
                break;
            }
        }

        // With baseInNull the average rate is returned instead, rounded to 6 decimals: 650 /
        // 35,000 gives 0.018571.
        if (!baseInNull)
            return Math.Round(tax, 2, MidpointRounding.AwayFromZero);
        else
            return Math.Round(tax / taxableIncome, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Legal-body profit tax. It picks the method by body type, clamps the result at zero, then
    /// returns either the rate per unit of profit or the amount scaled by (1 - capitalSection2_46).
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams taxLegalParams, EnmLegalBodyType legalBodyType, decimal profit, decimal section1_44, decimal profitSection2_37, decimal capital, decimal capitalSection2_46, decimal pricePaymentSection2_46bis, bool baseOnNull)
    {
        // The limit test uses the unrounded section2_37 profit; when it holds, no further work is
        // done.
        if (IsWithinLimit(taxLegalParams.IdealPurpose, profitSection2_37)) return 0.0M;

        profit = ApplyScaleRounding(profit, EnmScaleType.Profit);
        profitSection2_37 = ApplyScaleRounding(profitSection2_37, EnmScaleType.Profit);

        // Both profits must be positive. This also keeps CalculateProfitTax's division by
        // section2_37 and the division by profit below from hitting zero.
        if (profit <= 0 || profitSection2_37 <= 0) return 0.0M;

        decimal taxLegalBody;

        switch (legalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // Special-rate bodies hand profit and a deferred tiered-profit calculation to
                // CalculateWithPeriodFactor.
                taxLegalBody = CalculateWithPeriodFactor(profit, () => CalculateProfitTax(profit, profitSection2_37));
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                taxLegalBody = CalculateProfitTax(profit, profitSection2_37);
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                // Associations, foundations and other bodies pay the flat ProfitTaxRateAssociation
                // on profit, but only once section2_37 profit reaches MinProfitAssociation; below
                // that they pay 0.
                if (profitSection2_37 >= CantonParams.MinProfitAssociation)
                    taxLegalBody = profit * CantonParams.ProfitTaxRateAssociation;
                else
                    taxLegalBody = 0.0M;
                break;
            // Holding companies carry no profit tax here; their burden comes from the capital side
            // in CalculateLegalBodyTaxH.
            case EnmLegalBodyType.HoldingCompany:
                taxLegalBody = 0;
                break;
            default:
                taxLegalBody = 0;
                break;
        }

        if (taxLegalBody < 0) taxLegalBody = 0.0M;

        // The rate result skips the capitalSection2_46 factor.
        if (baseOnNull)
        {
            taxLegalBody /= profit;
        }
        else if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
        {
            // E.g. capitalSection2_46 = 0.25 keeps 75% of the tax. Special-rate bodies are not
            // scaled this way.
            taxLegalBody *= 1 - capitalSection2_46;
        }
        return taxLegalBody;
    }

    /// <summary>
    /// Three-tier profit tax computed on section2_37, whose average rate is then applied to profit.
    /// Before TaxYear 2024 with section2_37 = 100,000: 20,000 at ST1 gives 310, then 50,000 at ST2
    /// gives 1,550, then 30,000 at ST3 gives 1,380. That totals 3,240, a rate of 0.0324 times
    /// profit. Callers guarantee section2_37 &gt; 0.
    /// </summary>
    private decimal CalculateProfitTax(decimal profit, decimal section2_37)
    {
        // baseValue caps the first tier and VT2 is the width of the second tier; both rise from
        // TaxYear 2024.
        decimal baseValue = 10000;

        //Calculo do imposto
        decimal taxLegalBody;

        decimal ST1 = 0.0155M;
        decimal RG = 0.2M;
        decimal VT2 = 50000;
        decimal ST2 = 0.031M;
        decimal ST3 = 0.046M;
        if (TaxYear >= 2024)
        {
            baseValue = 11100;
            VT2 = 55700;
        }

        decimal lucroT3;
        decimal lucroT2;
        // Below baseValue the whole amount is taxed at ST1 and nothing moves on to the higher
        // tiers.
        if (section2_37 < baseValue)
        {
            lucroT3 = section2_37 * ST1;
            lucroT2 = 0.0M;
        }
        else if (RG * section2_37 < baseValue)
        {
            // Reached when the RG share of the amount is below baseValue. E.g. 30,000 before 2024:
            // 6,000 < 10,000, so the first 10,000 gives 155 at ST1 and 20,000 moves on.
            lucroT3 = baseValue * ST1;
            lucroT2 = section2_37 - baseValue;
        }
        else
        {
            // Otherwise the RG share is taxed at ST1 and the remaining (1 - RG) share moves on.
            lucroT3 = section2_37 * RG * ST1;
            lucroT2 = section2_37 * (1 - RG);
        }

        // Up to VT2 of the rest is taxed at ST2; anything beyond VT2 is taxed at ST3 below.
        if (lucroT2 <= VT2)
        {
            lucroT3 += lucroT2 * ST2;
            lucroT2 = 0;
        }
        else
        {
            lucroT3 += VT2 * ST2;
            lucroT2 -= VT2;
        }

        if (lucroT2 > 0)
        {
            lucroT3 += lucroT2 * ST3;
        }

        // Converts the tier sum to an average rate on section2_37 and applies it to profit.
        taxLegalBody = lucroT3 / section2_37 * profit;
        return taxLegalBody;
    }

    /// <summary>
    /// Property-gain tax. It takes the average rate of the PropertyGain scale and raises it by (1 +
    /// increment) for holdings under 5 years, unless the exemption is permanent. E.g. a rate of
    /// 0.10 with increment 0.25 gives 0.125; on a gain of 200,000 that is 25,000, or 0.125 when
    /// returnValueAsTemporal is set.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal propertyGain, int yearsSinceAcquisition,
        int minimumExemptYears = 0, bool isMinimumExemptYearsPermanent = false, int yearOfChangeForDetermination = 0, decimal grandFatherValueForPreAcquisition = 1,
        decimal grandFatherValueForPostAcquisition = 1, bool returnValueAsTemporal = false)
    {
        // Also prevents the division by propertyGain below.
        if (propertyGain <= 0.0M) return 0.0M;

        var taxRates = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, null, EnmScaleMaritalStatus.All, TaxYear, true);

        decimal tax = taxRates.CalculateTax(propertyGain, 1.0M, false) / propertyGain;

        decimal dailyRate;
        if (yearsSinceAcquisition < 5 && !isMinimumExemptYearsPermanent)
        {
            // The increment rate is looked up by the number of years held on the
            // PropertyGainIncrement scale.
            dailyRate = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, null, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(yearsSinceAcquisition);
        }
        else
        {
            dailyRate = 0.0M;
        }
        tax *= (1 + dailyRate);


        if (!returnValueAsTemporal)
        {
            return tax * propertyGain;
        }

        return tax;
    }

    /// <summary>
    /// Legal-body capital tax. It is computed on equitygEuroBuilding, adjusted for BaseRateValue
    /// and the imputation period, and rescaled to capitalCV. Unless baseOnNull is set, it is then
    /// reduced by the profit taxes from CalculateLegalBodyTaxG.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams taxLegalParams, EnmLegalBodyType legalBodyType, decimal equity, decimal capitalCV,
        decimal equityInvestmentCompanies = 0,
        decimal equityHoldingInvestiment = 0,
        decimal equitygEuroBuilding = 0,
        decimal price = 0,
        decimal investimentTotalCost = 0,
        int numberOfImputationYears = -1,
        bool baseOnNull = false)
    {
        // The second-limit test uses equitygEuroBuilding, or capitalCV when equitygEuroBuilding is
        // 0.
        if (IsWithinSecondLimit(taxLegalParams.IdealPurpose, equitygEuroBuilding == 0 ? capitalCV : equitygEuroBuilding)) return 0.0M;

        capitalCV = ApplyScaleRounding(capitalCV, EnmScaleType.Capital);
        equitygEuroBuilding = ApplyScaleRounding(equitygEuroBuilding, EnmScaleType.Capital);

        decimal taxRate;

        switch (legalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                // Corporate, cooperative and investment companies pay a flat CapitalTaxRate on
                // equitygEuroBuilding.
                taxRate = equitygEuroBuilding * CantonParams.CapitalTaxRate;
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                // Holding, domiciliary and management companies use the progressive CapitalHolding
                // scale.
                taxRate = ScaleData.FindBracketScale(EnmScaleType.CapitalHolding, null, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(equitygEuroBuilding, 1.0M, false);
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // These bodies are taxed at CapitalTaxRate only at or above CapitalTaxLimit; below
                // it the tax is 0.
                if (equitygEuroBuilding >= CantonParams.CapitalTaxLimit)
                    taxRate = equitygEuroBuilding * CantonParams.CapitalTaxRate;
                else
                    taxRate = 0.0M;
                break;
            case EnmLegalBodyType.HoldingRegular:
                taxRate = 0.0M;
                break;
            default:
                taxRate = 0.0M;
                break;
        }

        // The rate path returns before any adjustment or profit credit, and gives 0 when
        // equitygEuroBuilding is 0.
        if (baseOnNull)
        {
            if (equitygEuroBuilding != 0)
                taxRate /= equitygEuroBuilding;
            else
                taxRate = 0;
            return taxRate;
        }

        // The investimentTotalCost share of the tax is cut by BaseRateValue. E.g. tax 1,000, share
        // 0.4 and BaseRateValue 0.5 give 600 + 200 = 800.
        if (BaseRateValue > 0) taxRate = taxRate * (1 - investimentTotalCost) + taxRate * investimentTotalCost * (1 - BaseRateValue);
        // Prorates by days when numberOfImputationYears is non-negative; the default -1 skips this
        // step.
        if (numberOfImputationYears >= 0) taxRate = taxRate / GetDaysInFiscalYear() * numberOfImputationYears;
        if (equitygEuroBuilding != 0)
        {
            // Rescales from the equitygEuroBuilding base to capitalCV.
            taxRate = taxRate / equitygEuroBuilding * capitalCV;
        }

        // The arguments are positional: G receives equity as profit, equityHoldingInvestiment as
        // section2_37 profit and price as its capitalSection2_46 factor.
        var taxExpenses = CalculateLegalBodyTaxG(taxLegalParams, legalBodyType, equity, capitalCV, equityHoldingInvestiment, equitygEuroBuilding, price, investimentTotalCost, false);
        // Adds the special-rate profit tax, with equityInvestmentCompanies used as both profit
        // values.
        taxExpenses += CalculateLegalBodyTaxG(taxLegalParams, EnmLegalBodyType.LegalBodyAtSpecialRate, equityInvestmentCompanies, capitalCV, equityInvestmentCompanies, equitygEuroBuilding, price, investimentTotalCost, false);
        if (CantonParams.CreditProfitAgainstCapitalTax
            && legalBodyType != EnmLegalBodyType.HoldingCompany
            && legalBodyType != EnmLegalBodyType.DomiciliaryCompany
            && legalBodyType != EnmLegalBodyType.ManagementCompany)
        {
            // The profit tax is credited against the capital tax and floored at zero, except for
            // holding, domiciliary and management companies.
            taxRate = taxRate - taxExpenses;
            if (taxRate < 0) taxRate = 0.0M;
        }
        // Keeps capital plus profit tax from going below zero by offsetting a negative total.
        if (taxRate + taxExpenses < 0.0M)
            taxRate = 0.0M - taxExpenses;
        return taxRate;
    }

    /// <summary>
    /// Progressive wealth tax on the Assets scale. It is only charged at or above
    /// WealthExemptionLimit, and is returned rounded to 1 decimal or as a rate rounded to 7
    /// decimals.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets factorValue, int rentalPeriod, decimal assetsBalance, int nbMonths, bool baseOnNull = false)
    {
        assetsBalance = ApplyScaleRounding(assetsBalance, EnmScaleType.Assets);
        // Besides ending early, this keeps the rate division below away from zero.
        if (assetsBalance <= 0) return 0.0M;
        decimal assetsValue = assetsBalance;
        decimal tax = 0.0M;

        if (assetsBalance >= CantonParams.WealthExemptionLimit)
        {
            // Same bracket walk as the income tax: X is consumed at rate Y until a bracket with X
            // 0, or one wider than the remainder, ends it.
            foreach (var bracket in ScaleData.FindBracketScale(EnmScaleType.Assets, null, EnmScaleMaritalStatus.All, TaxYear, true).Brackets)
            {
                if (assetsValue >= bracket.X && bracket.X > 0.0M)
                {
                    tax += bracket.X * bracket.Y;
                    assetsValue -= bracket.X;
                }
                else
                {
                    tax += assetsValue * bracket.Y;
                    break;
                }
            }
        }
        if (!baseOnNull)
            return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
        else
            return Math.Round(tax / assetsBalance, 7, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Caps the combined canton, municipal and parish tax. Each tax is cut proportionally, the cut
    /// is written into results, and the summed cut is returned as a negative number. With
    /// investment income 10,000 and MaxIncomeRatioRate 0.5 the cap is 5,000. Taxes of 4,000, 3,000
    /// and 1,000 total 8,000, so the reduction is -3,000 at -0.375: the three taxes become 2,500,
    /// 1,875 and 625.
    /// </summary>
    public override decimal CalculateAssetsDeduction(TaxesAssetsParams taxLegalParams, TaxesAssetsResults results, decimal profit)
    {
        decimal reduction = 0;

        if (taxLegalParams.AdditionalParams == null) return decimal.Zero;

        if (taxLegalParams.AdditionalParams.InvestmentIncome == null) return decimal.Zero;

        decimal __reductionsTotal = results.CantonTax + results.MunicipalityTax + results.ParishTaxTotal;

        // A zero total returns at once and also guards the percentage division below.
        if (__reductionsTotal == 0) return decimal.Zero;

        // Below the income-ratio cap no reduction applies.
        if (!(__reductionsTotal > CantonParams.MaxIncomeRatioRate * taxLegalParams.AdditionalParams.InvestmentIncome.Value)) return reduction;

        decimal __maxReduction = CantonParams.MaxIncomeRatioRate * taxLegalParams.AdditionalParams.InvestmentIncome.Value;
        // The cap is the larger of the income-based and the wealth-based limit (taxable assets
        // plus profit).
        if (__maxReduction < CantonParams.MaxWealthRate * (taxLegalParams.TaxableAssets + profit))
            __maxReduction = CantonParams.MaxWealthRate * (taxLegalParams.TaxableAssets + profit);

        if (!(__maxReduction <= __reductionsTotal && __maxReduction > 0)) return decimal.Zero;

        reduction = __maxReduction - __reductionsTotal;
        if (reduction > 0) return decimal.Zero;

        // The share is not positive here, so adding each rounded reduction lowers the tax it
        // belongs to.
        decimal _percentagem = reduction / __reductionsTotal;

        results.CantonReduction = Math.Round(_percentagem * results.CantonTax, 1, MidpointRounding.AwayFromZero);
        results.CantonTax += results.CantonReduction;

        results.MunicipalityReduction = Math.Round(_percentagem * results.MunicipalityTax, 1, MidpointRounding.AwayFromZero);
        results.MunicipalityTax += results.MunicipalityReduction;

        results.ParishReduction = Math.Round(_percentagem * results.ParishTaxTotal, 1, MidpointRounding.AwayFromZero);
        results.ParishTaxTotal += results.ParishReduction;

        reduction = results.CantonReduction + results.MunicipalityReduction + results.ParishReduction;
        return reduction;
    }

    /// <summary>
    /// Pension-capital tax. Earlier payouts parsed from annuityReceivedDate are added to the
    /// balance for progression, and the resulting average rate is applied to the current balance
    /// only. E.g. balance 100,000 plus 50,000 earlier with 9,000 of tax on 150,000 gives 0.06, so
    /// 6,000.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets factorValue, int annuitantsQuantity, decimal annuityBalance, string annuityReceivedDate, bool baseInNull = false)
    {
        annuityBalance = ApplyScaleRounding(annuityBalance, EnmScaleType.PensionCapital);
        if (annuityBalance <= 0) return 0.0M;

        // __annuityAvalue stays fixed as the divisor, while the copy made below is consumed by the
        // bracket walk.
        decimal __annuityAvalue = annuityBalance;

        if (CantonParams.PensionCumulativeYears > 0)
        {
            __annuityAvalue += CantonTaxBase.ParseAuszahlungsParam(annuityReceivedDate, Level.Three, 1);
        }

        if (annuitantsQuantity == 2 && CantonParams.PensionCumulativeCouple)
        {
            // A second earlier amount is added only for two annuitants when
            // PensionCumulativeCouple is set.
            __annuityAvalue += CantonTaxBase.ParseAuszahlungsParam(annuityReceivedDate, Level.Three, 2);
        }
        var annuityAvalue = __annuityAvalue;
        decimal taxAmmount = 0.0M;
        // Below CapitalExemptionLimit the tax stays 0, so both return paths give 0.
        if (annuityAvalue >= CantonParams.CapitalExemptionLimit)
        {
            var taxRates = factorValue == EnmTariffIncomeAssets.Reduced
                ? ScaleData.FindBracketScale(EnmScaleType.PensionCapital, null, EnmScaleMaritalStatus.Married, TaxYear, true)
                : ScaleData.FindBracketScale(EnmScaleType.PensionCapital, null, EnmScaleMaritalStatus.Unmarried, TaxYear, true);

            foreach (var r in taxRates.Brackets)
            {
                if (annuityAvalue >= r.X && 0.0M < r.X)
                {
                    taxAmmount += r.X * r.Y;
                    annuityAvalue -= r.X;
                }
                else
                {
                    taxAmmount += annuityAvalue * r.Y;
                    break;
                }
            }
        }
        if (!baseInNull)
            return Math.Round((taxAmmount / __annuityAvalue) * annuityBalance, 2, MidpointRounding.AwayFromZero);
        else
            return Math.Round((taxAmmount / __annuityAvalue), 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariffId, decimal noeSemTaxa)
    {
        // Flat source tax: e.g. 50,000 at a PensionTaxRate of 0.05 gives 2,500.
        return noeSemTaxa * CantonParams.PensionTaxRate;
    }
    /// <summary>
    /// Returns a progressive amount from the PropertyGainIncrement step scale, but only for TaxYear
    /// 2008; every other year gives 0.
    /// </summary>
    public decimal CalculateIncrement(decimal taxableAmount)
    {
        if (TaxYear != 2008) return 0.0M;

        return ScaleData.FindStepScale(EnmScaleType.PropertyGainIncrement, null, EnmScaleMaritalStatus.All, TaxYear, false).CalculateProgressiveAmount(taxableAmount);
    }

    /// <summary>
    /// This canton always reports that flat coefficients apply.
    /// </summary>
    public override bool ShouldUseFlatCoefficients() => true;

    /// <summary>
    /// For capital tax, holding, domiciliary and management companies get a rate of 1 here, so
    /// their parish factor from BuildProfitCapitalCoefficients is used unchanged; everything else
    /// uses the base rate.
    /// </summary>
    public override decimal GetLegalBodyRate(string h, EnmTaxKindLegal taxType = EnmTaxKindLegal.Profits, EnmLegalBodyType pessoaIndicador = EnmLegalBodyType.CorporateEntity)
    {
        if (taxType == EnmTaxKindLegal.Capital)
        {
            switch (pessoaIndicador)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    {
                        return 1;
                    }
                default:
                    break;
            }
        }

        return base.GetLegalBodyRate(h, taxType, pessoaIndicador);
    }

    /// <summary>
    /// Capital tax net of profit credit from CalculateLegalBodyTaxH, in amount mode, multiplied by
    /// the parish capital factor. A null factor yields 0.
    /// </summary>
    public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams taxLegalParams, EnmLegalBodyType legalBodyType, decimal equity, decimal capitalCV, string nomeFreguesia,
        decimal equityInvestmentCompanies = 0, decimal equityHoldingInvestiment = 0, decimal equitygEuroBuilding = 0, decimal price = 0, decimal investimentTotalCost = 0, int numberOfImputationYears = -1)
    {
        var coef = this.BuildProfitCapitalCoefficients(nomeFreguesia, legalBodyType);
        var __ret = CalculateLegalBodyTaxH(taxLegalParams, legalBodyType, equity, capitalCV, equityInvestmentCompanies, equityHoldingInvestiment,
            equitygEuroBuilding, price, investimentTotalCost, numberOfImputationYears);
        var baseParish = coef.ParishCapital.Factor ?? 0;
        return __ret * baseParish;
    }

    /// <summary>
    /// Mirrors GetLegalBodyRate: a capital-tax rate of 1 for holding, domiciliary and management
    /// companies, otherwise the base rate.
    /// </summary>
    public override decimal GetLegalBodyTaxRate(EnmTaxKindLegal taxType, EnmLegalBodyType legalBodyType)
    {
        if (taxType == EnmTaxKindLegal.Capital)
        {
            switch (legalBodyType)
            {
                case EnmLegalBodyType.HoldingCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.ManagementCompany:
                    {
                        return 1;
                    }
                default:
                    break;
            }
        }

        return base.GetLegalBodyTaxRate(taxType, legalBodyType);

    }

    /// <summary>
    /// Starts from the base coefficients and overwrites ParishCapital.Factor. It is a fixed 0.08
    /// for holding, domiciliary and management companies, otherwise the profit coefficient of the
    /// given freguesia; CalculateLegalBodyTaxB multiplies by it.
    /// </summary>
    public override TaxCoefficientsProfitCapital BuildProfitCapitalCoefficients(string freguesia, EnmLegalBodyType pessoaIndicador)
    {
        var resultado = base.BuildProfitCapitalCoefficients(freguesia, pessoaIndicador);

        switch (pessoaIndicador)
        {
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                resultado.ParishCapital.Factor = 0.08M;
                break;
            default:
                resultado.ParishCapital.Factor = CalculateLegalTaxByKind(freguesia, EnmTaxKindLegal.Profits);
                break;
        }

        return resultado;
    }

    /// <summary>
    /// Second-earner deduction for married or registered partners only, 0 for everyone else. It
    /// starts from ClampDeduction of both parts, caps that at the smaller reduced part and drops it
    /// to 0 below Minimum. E.g. clamp 8,000 with reduced parts 6,000 and 9,000 gives 6,000, which
    /// becomes 0 if Minimum is 7,000.
    /// </summary>
    public override decimal CalculateSecondEarnerDeduction(VelbeVik.Models.EnmPartnership partnerType, decimal profitPart, decimal profitSection2_37, decimal profitPartFromPartialExemption, decimal profitSection2_37FromPartialExemption, decimal profitPartFromCapitalGains, decimal profitSection2_37FromCapitalGains, decimal capitalPart, decimal section2_46Capital)
    {
        decimal amount = default;

        if (partnerType == VelbeVik.Models.EnmPartnership.RegisteredPartnership || partnerType == VelbeVik.Models.EnmPartnership.Married)
        {
            // The loop runs once and only serves as a block that break can leave early.
            do
            {
                if (profitPart <= 0 || profitSection2_37 <= 0)
                    break;

                // The clamp uses the sums before any of the subtractions below.
                amount = ClampDeduction(profitPart + profitSection2_37);

                profitPart -= profitPartFromPartialExemption;
                profitSection2_37 -= profitSection2_37FromPartialExemption;

                // Capital-gain and capital parts are removed only when the corresponding IsWithout
                // flag is false.
                if (!DeductionData.SecondEarner.IsWithoutS3a)
                {
                    profitPart -= profitPartFromCapitalGains;
                    profitSection2_37 -= profitSection2_37FromCapitalGains;
                }

                if (!DeductionData.SecondEarner.IsWithoutS2)
                {
                    profitPart -= capitalPart;
                    profitSection2_37 -= section2_46Capital;
                }

                var _mn = (profitPart > profitSection2_37) ? profitSection2_37 : profitPart;
                amount = System.Math.Min(amount, _mn);

                if (amount >= DeductionData.SecondEarner.Minimum)
                    break;

                amount = 0;

            } while (false);
        }

        return amount;
    }

    /// <summary>
    /// With returnValueWithBase, the property-gain amount is multiplied by the profit coefficient
    /// for country; otherwise the base handles the call. The call is positional: baseAno becomes
    /// yearsSinceAcquisition and returnValueAsTemporal becomes isMinimumExemptYearsPermanent, so
    /// true here drops the short-holding increment. The final false requests an amount rather than
    /// a rate.
    /// </summary>
    public override decimal CalculateFullDenominatedAmount(string country, EnmDenomination denominacaoTipoRenda, decimal value, int baseAno, int incrementType = 0, bool returnValueAsTemporal = false,
        int minimumExemptYears = 0, decimal grandFatherValueForPreAcquisition = 1, decimal grandFatherValueForPostAcquisition = 1, string saleDate = null, bool returnValueWithBase = false)
    {
        if (returnValueWithBase)
            return CalculateScaledAmountWithFlag(value, baseAno, incrementType, returnValueAsTemporal, minimumExemptYears, grandFatherValueForPreAcquisition, grandFatherValueForPostAcquisition, false)
                * CalculateLegalTaxByKind(country, EnmTaxKindLegal.Profits);

        return base.CalculateFullDenominatedAmount(country, denominacaoTipoRenda, value, baseAno, incrementType, returnValueAsTemporal, minimumExemptYears, grandFatherValueForPreAcquisition, grandFatherValueForPostAcquisition, saleDate, returnValueWithBase);
    }

    /// <summary>
    /// Taxable property gain after a holding-period reduction, returned as an amount or, with
    /// base_, as a share of the original gain. E.g. 150,000 held 20 years gives a reduction of 0.4,
    /// so 90,000.
    /// </summary>
    public override decimal CalculateFlaggedAmount(decimal propertyGain, int yearsSinceAcquisition,
        int minimumExemptYears, bool isMinimumExemptYearsPermanent = false, bool base_ = false, bool economicalyDependent = false)
    {
        decimal reduction = 0;
        if (propertyGain <= 0.0M) return 0.0M;

        decimal taxable = propertyGain;
        // A gain under MunicipalAllowance is zeroed as a whole, not just the part below it.
        if (propertyGain < CantonParams.MunicipalAllowance) taxable = 0.0M;

        taxable = ApplyScaleRounding(taxable, EnmScaleType.PropertyGain);

        if (yearsSinceAcquisition < 5)
        {
            reduction = 0.0M;
        }
        else
        {
            // 2% per year from year 5 on (10% at 5 years), reaching the 70% cap at 35 years.
            reduction = (decimal)yearsSinceAcquisition * 0.02M;
            if (reduction > 0.7M) reduction = 0.7M;
        }

        if (base_) return taxable * (1 - reduction) / propertyGain;
        else return taxable * (1 - reduction);

    }

    /// <summary>
    /// Partnership amount: a base plus amountPerChild times profitPart, reduced by reductionPerStep
    /// for each started incomeStep above incomeLimit and floored at 0. Income counts
    /// section2_46CapitalPart fully and 10% of the partial part. E.g. from TaxYear 2024, married
    /// with profitPart 2 gives 3,400. With income 26,000, (3,700 / 2,000) floors to 1, plus 1 makes
    /// 2 steps, so 600 less gives 2,800.
    /// </summary>
    public override decimal CalculatePartnershipAmount(VelbeVik.Models.EnmPartnership partnerType, decimal profitPart, decimal profitSection2_37, decimal profitPartPartial, decimal section2_46CapitalPart, decimal section2_46CapitalPartPartial = 0, int workingType = 0)
    {
        decimal income = section2_46CapitalPart + 0.1M * section2_46CapitalPartPartial;

        bool partialPartnershipsType = (partnerType == VelbeVik.Models.EnmPartnership.Married || partnerType == VelbeVik.Models.EnmPartnership.RegisteredPartnership);

        decimal baseAmount;
        decimal amountPerChild;
        decimal incomeLimit;
        decimal incomeStep;
        decimal reductionPerStep;
        if (TaxYear < 2024)
        {
            if (partialPartnershipsType)
            {
                baseAmount = 2000;
                incomeLimit = 20000;
                incomeStep = 2000;
                reductionPerStep = 300;
                amountPerChild = 500;
            }
            else
            {
                baseAmount = 1000;
                incomeLimit = 15000;
                incomeStep = 2000;
                reductionPerStep = 150;
                amountPerChild = 500;
            }
        }
        else
        {
            if (partialPartnershipsType)
            {
                baseAmount = 2200;
                incomeLimit = 22300;
                incomeStep = 2000;
                reductionPerStep = 300;
                amountPerChild = 600;
            }
            else
            {
                baseAmount = 1100;
                incomeLimit = 16700;
                incomeStep = 2000;
                reductionPerStep = 150;
                amountPerChild = 600;
            }
        }

        decimal amount = baseAmount + profitPart * amountPerChild;

        if (income > incomeLimit)
        {
            // The +1 means any income above the limit already costs one step; income exactly at
            // the limit costs nothing.
            amount = Math.Max(amount - (Math.Floor((income - incomeLimit) / incomeStep) + 1) * reductionPerStep, 0);
        }

        return amount;
    }

    /// <summary>
    /// Child-line relations get 100,000 before TaxYear 2006 and 0 afterwards; every other relation
    /// gets 10,000 before 2008 and 12,000 from then on.
    /// </summary>
    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship degreeOfRelationshipTaxableIncome, bool cV = false)
    {
        switch (degreeOfRelationshipTaxableIncome)
        {
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.FosterChild:
                if (TaxYear < 2006) return 100000.0M;
                return 0.0M;
            default:
                if (TaxYear < 2008) return 10000.0M;
                return 12000.0M;
        }
    }

    /// <summary>
    /// Gift and inheritance tax. Only the canton part with Gift or Heritage flags adds anything:
    /// the Inheritance bracket sum is multiplied by a factor chosen by relationship. E.g. a bracket
    /// sum of 1,000 for a sibling gives 6,000. Setting both flags still adds it once.
    /// </summary>
    public override decimal CalculatePayeeTax(EnmTaxKind taxType, EnmTaxPayee taxRecipient, string freguesia, decimal taxableValue, EnmDegreeOfRelationship degreeOfRelationshipInheritedValue, decimal onerousChargesFromParish = 0)
    {
        decimal tax = 0.0M;

        // The municipal share and the EstateOfInheritance share contribute 0.
        if (taxRecipient.HasFlag(EnmTaxPayee.Municipality))
        {
            tax += 0.0M;
        }
        if (taxRecipient.HasFlag(EnmTaxPayee.Canton))
        {
            if (taxType.HasFlag(EnmTaxKind.EstateOfInheritance))
            {
                tax += 0.0M;
            }
            if (taxType.HasFlag(EnmTaxKind.Gift) || taxType.HasFlag(EnmTaxKind.Heritage))
            {
                decimal baseValue = 0.0M;
                var taxableValueWork = taxableValue;
                // The scale is selected by IsLegalBody; the walk is the same X-at-Y consumption as
                // elsewhere.
                foreach (var r in ScaleData.FindBracketScale(EnmScaleType.Inheritance, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody).Brackets)
                {
                    if (taxableValueWork >= r.X && r.X > 0.0M)
                    {
                        baseValue += r.X * r.Y;
                        taxableValueWork -= r.X;
                    }
                    else
                    {
                        baseValue += taxableValueWork * r.Y;
                        break;
                    }
                }

                decimal rate;
                switch (degreeOfRelationshipInheritedValue)
                {
                    case EnmDegreeOfRelationship.Spouse:
                    case EnmDegreeOfRelationship.RegisteredPartner:
                        rate = 0.0M;
                        break;
                    case EnmDegreeOfRelationship.Child:
                    case EnmDegreeOfRelationship.Grandchild:
                    case EnmDegreeOfRelationship.GreatGrandchild:
                    case EnmDegreeOfRelationship.Stepchild:
                    case EnmDegreeOfRelationship.StepGrandchild:
                    case EnmDegreeOfRelationship.FosterChild:
                        // Descendants pay the factor 1 before TaxYear 2006 and nothing afterwards.
                        rate = TaxYear < 2006 ? 1.0M : 0.0M;
                        break;
                    case EnmDegreeOfRelationship.LifePartner:
                    case EnmDegreeOfRelationship.Parent:
                    case EnmDegreeOfRelationship.Sibling:
                    case EnmDegreeOfRelationship.Grandparent:
                    case EnmDegreeOfRelationship.Stepparent:
                    case EnmDegreeOfRelationship.Stepsibling:
                    case EnmDegreeOfRelationship.HalfSibling:
                    case EnmDegreeOfRelationship.FosterParent:
                        rate = 6.0M;
                        break;
                    case EnmDegreeOfRelationship.ParentInLaw:
                    case EnmDegreeOfRelationship.ChildInLaw:
                    case EnmDegreeOfRelationship.Nephew:
                    case EnmDegreeOfRelationship.Uncle:
                    case EnmDegreeOfRelationship.StepUncle:
                    case EnmDegreeOfRelationship.StepNephew:
                        rate = 11.0M;
                        break;
                    default:
                        rate = 16.0M;
                        break;
                }

                tax += baseValue * rate;
            }
        }
        return tax;
    }

    /// <summary>
    /// Splits investment-related taxable properties across this canton's domiciles in proportion to
    /// their percentage (Item1). It returns null when the canton has no domicile list or the
    /// percentages sum to 0.
    /// </summary>
    internal override Dictionary<int, decimal> GetInvestmentIncomeMap(InvestmentIncomeParams args)
    {
        if (!args.CantonDomicileId.TryGetValue(CantonName, out List<int> domicileIds)) return null;
        var validKitas = args.DomicileIdTaxableValues.Where(x => domicileIds.Contains(x.Key)).ToList();
        var totalTaxablePercentage = validKitas.Sum(x => x.Value.Item1);
        var totalTaxablePropperties = validKitas.Sum(x => x.Value.Item2);
        if (totalTaxablePercentage == 0) return null;
        var taxables = new Dictionary<int, decimal>();
        foreach (var domicile in validKitas)
        {
            // The property total is divided by the count of all listed domicile ids, not only
            // those found. E.g. ids {1, 2} with (0.6, 300) and (0.4, 200) give 250 per id, then
            // 150 and 100.
            var actaualTaxablePropperties = totalTaxablePropperties / domicileIds.Count;
            decimal taxable = actaualTaxablePropperties / totalTaxablePercentage * domicile.Value.Item1;
            taxables.Add(domicile.Key, taxable);
        }

        return taxables;
    }
}
