/*
 * Computes this canton's taxes and rates for individuals' income and assets, legal bodies' profit
 * and capital, pension capital payouts, property gains, and inheritance and gift transfers, by
 * overriding hooks of CantonTaxBase. Most methods first normalise an amount through
 * ApplyScaleRounding, then look up a bracket scale from ScaleData by scale type and TaxYear, and
 * run CalculateTax with the indexation factor read at construction. The result is then scaled by
 * rates from CantonParams. Branches on TaxYear thresholds (2008, 2009, 2010, 2016, 2018, 2021)
 * select which rule set applies. The legal-body entry points B and D multiply the result of H,
 * which calls G twice to obtain the profit tax it credits and compares against the minimum.
 */
using System;
using System.Globalization;
using System.Linq;

internal class GraubundenTaxCalculation : CantonTaxBase
{
    /// <summary>
    /// Income limit for the pre-2008 ordinary tariff in CalculateAdditionalIncomeC: a rounded
    /// income below it yields no tax. The limit is also subtracted in that method's maximum-rate
    /// cap. It is not multiplied by the indexation factor.
    /// </summary>
    private const decimal ZeroTaxLimit = 10000;

    /// <summary>
    /// Counterpart of ZeroTaxLimit for the pre-2008 reduced tariff, used the same way in both the
    /// zero check and the cap.
    /// </summary>
    private const decimal ReducedZeroTaxLimit = 12000;

    /// <summary>
    /// Read once from CantonParams.Index in the constructor. It multiplies the fixed thresholds
    /// throughout this class and is passed to every CalculateTax call, so scale limits and
    /// hard-coded amounts shift by the same factor.
    /// </summary>
    private readonly decimal indexationFactor;

    /// <summary>
    /// Divisor for the reduced tariff from 2008 on. The income is divided by it to get the
    /// rate-determining amount, so a zero value would make decimal division throw
    /// DivideByZeroException.
    /// </summary>
    private readonly decimal reducedTariffDivisor;

    /// <summary>
    /// Passes the canton code and tariff inputs to the base constructor. Both fields are then read
    /// from CantonParams, which must already be populated by the time the base constructor returns.
    /// </summary>
    public GraubundenTaxCalculation(int tariffYear, System.Xml.Linq.XElement tariffData, bool preliminary, VelbeVik.TaxCalculator launch) :
            base("GR", tariffYear, tariffData, preliminary, launch)
    {
        indexationFactor = CantonParams.Index;
        reducedTariffDivisor = CantonParams.SplittingDivisor;
    }

    /// <summary>
    /// Negative amounts become 0 before any other rule, so even the flat-rate path never returns a
    /// negative value. Flat-rate calculations keep the amount unchanged. Asset scales go through
    /// DateMath.FloorToMultiple with 100, and every other scale type uses the base rounding.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal capital, VelbeVik.EnmScaleType scaleType)
    {
        if ((capital < 0))
        {
            return 0;
        }
        if ((IsFlatRate))
        {
            return capital;
        }
        if ((scaleType == VelbeVik.EnmScaleType.Assets || scaleType == VelbeVik.EnmScaleType.AssetsAdditional))
        {
            return DateMath.FloorToMultiple(capital, 100);
        }
        return base.ApplyScaleRounding(capital, scaleType);
    }

    public override decimal CalculateAdditionalIncomeC(VelbeVik.TaxesIncomeAdditionalParams parameter, VelbeVik.EnmTariffIncomeAssets tariffVariant, int kindOfTaxpayer, decimal income, int numberOfChildren, int numberOfChurch, bool asRate)
    {
        decimal UpperLimitZeroTax;
        decimal toZeroTax;
        // Income is rounded before any branch, so an amount that rounds to zero or below returns 0
        // without touching the scale.
        income = ApplyScaleRounding(income, VelbeVik.EnmScaleType.Income);
        if ((income <= 0))
        {
            return 0.0M;
        }
        // toZeroTax ends up as the rate-determining base fed to the income scale.
        // UpperLimitZeroTax is the rounded income below which nothing is owed.
        if ((tariffVariant == VelbeVik.EnmTariffIncomeAssets.Reduced))
        {
            if ((TaxYear < 2008))
            {
                // Before 2008 the reduced tariff taxes 40% of income, but the part left out
                // (income - toZeroTax) is clamped to between 6000 and 30000 times the index. With
                // index 1 and income 100000: 40000 would leave out 60000, which exceeds 30000, so
                // toZeroTax becomes 70000.
                UpperLimitZeroTax = ReducedZeroTaxLimit;
                toZeroTax = (income * 0.4M);
                if ((income - toZeroTax < (6000M * indexationFactor)))
                {
                    toZeroTax = (income - (6000M * indexationFactor));
                }
                else if ((income - toZeroTax > (30000M * indexationFactor)))
                {
                    toZeroTax = (income - (30000M * indexationFactor));
                }
            }
            else
            {
                // From 2008 the reduced tariff has no zero-tax limit. Because income is already
                // positive here, the check at the income limit never returns early on this path.
                UpperLimitZeroTax = 0;
                toZeroTax = (income / reducedTariffDivisor);
            }
        }
        else
        {
            if ((TaxYear < 2008))
            {
                // Before 2008 the ordinary tariff taxes 97% of income, and the part left out is
                // capped at 2000 times the index. With index 1 and income 100000: 3% is 3000,
                // which exceeds 2000, so toZeroTax becomes 98000.
                UpperLimitZeroTax = ZeroTaxLimit;
                toZeroTax = (income * 0.97M);
                if ((income - toZeroTax > (2000M * indexationFactor)))
                {
                    toZeroTax = (income - (2000M * indexationFactor));
                }
            }
            else
            {
                UpperLimitZeroTax = 0;
                toZeroTax = income;
            }
        }
        // The limit is compared with the rounded full income, not with the reduced base toZeroTax.
        if ((income < UpperLimitZeroTax))
        {
            return 0.0M;
        }
        decimal income2 = toZeroTax;
        // The tax is taken from the income scale on the reduced base, not on the full income.
        decimal tax = ScaleData.FindBracketScale(VelbeVik.EnmScaleType.Income, string.Empty, VelbeVik.EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(income2, indexationFactor, true);
        decimal centRateIncome;
        if ((asRate))
        {
            // As a rate, the result is the average scale rate on the reduced base, rounded to 6
            // decimals, with no coefficient and no cap applied.
            centRateIncome = Math.Round((tax / toZeroTax), 6, MidpointRounding.AwayFromZero);
        }
        else
        {
            // The average rate on the reduced base is multiplied by NaturalPersonRate, rounded to
            // 6 decimals, divided back, and then applied to the full income. Rounding therefore
            // happens at the coefficient-applied level. For example, tax 5000 on a base of 100000
            // gives 0.05, so income 100000 yields 5000 when the rate is 1.
            centRateIncome = (Math.Round((tax / toZeroTax * CantonParams.NaturalPersonRate), 6, MidpointRounding.AwayFromZero) / CantonParams.NaturalPersonRate * income);
            // Caps the amount at MaxIncomeRate percent of (income - limit + 100). With
            // MaxIncomeRate 10 and a pre-2008 ordinary income of 10000, the cap is 100/100 × 10 =
            // 10, which smooths the jump just above the zero-tax limit.
            if ((centRateIncome > ((income - UpperLimitZeroTax + 100M) / 100M * ((decimal)(CantonParams.MaxIncomeRate)))))
            {
                centRateIncome = ((income - UpperLimitZeroTax + 100M) / 100M * ((decimal)(CantonParams.MaxIncomeRate)));
            }
        }
        return centRateIncome;
    }

    public override decimal CalculateLegalBodyTaxG(VelbeVik.TaxesLegalBodiesParams parameter, VelbeVik.EnmLegalBodyType bodyType, decimal profit, decimal capital, decimal correctedProfit, decimal taxCapital, decimal participationReduction, decimal holdingShare, bool asRate)
    {
        decimal profitsTax;

        // Both profits are rounded with the Profit scale before the limit test, so the test and
        // every later step see the rounded values.
        profit = ApplyScaleRounding(profit, VelbeVik.EnmScaleType.Profit);
        correctedProfit = ApplyScaleRounding(correctedProfit, VelbeVik.EnmScaleType.Profit);
        // When the base reports that the corrected profit falls within the limit for the
        // IdealPurpose setting, no profit tax is due.
        if ((IsWithinLimit(parameter.IdealPurpose, correctedProfit)))
        {
            return 0.0M;
        }
        // Requiring both values to be positive also guarantees that the later divisions by
        // correctedProfit and by profit are by non-zero numbers.
        if ((profit <= 0 || correctedProfit <= 0))
        {
            return 0.0M;
        }
        // The profit scale is fetched once and shared by the branches. It is only evaluated for
        // years before 2010.
        var scale = ScaleData.FindBracketScale(VelbeVik.EnmScaleType.Profit, string.Empty, VelbeVik.EnmScaleMaritalStatus.All, TaxYear, true);
        switch (bodyType) {
            case VelbeVik.EnmLegalBodyType.LegalBodyAtSpecialRate:
                {
                    // Special-rate profit uses the same formula as ordinary entities, wrapped by
                    // the base's CalculateWithPeriodFactor. It is also exempt from the
                    // participation reduction applied further down.
                    profitsTax = CalculateWithPeriodFactor(profit, () => CalculateProfitTaxForOthers(profit, correctedProfit, scale));
                    break;
                }
            case VelbeVik.EnmLegalBodyType.CorporateEntity:
            case VelbeVik.EnmLegalBodyType.Cooperative:
            case VelbeVik.EnmLegalBodyType.InvestmentCompany:
            case VelbeVik.EnmLegalBodyType.DomiciliaryCompany:
            case VelbeVik.EnmLegalBodyType.ManagementCompany:
            case VelbeVik.EnmLegalBodyType.HoldingRegular:
                {
                    profitsTax = CalculateProfitTaxForOthers(profit, correctedProfit, scale);
                    break;
                }
            case VelbeVik.EnmLegalBodyType.Association:
            case VelbeVik.EnmLegalBodyType.Foundation:
            case VelbeVik.EnmLegalBodyType.OtherLegalBody:
            case VelbeVik.EnmLegalBodyType.CollectiveCapitalInvestments:
                {
                    // Associations, foundations and similar bodies pay only when the corrected
                    // profit reaches MinProfitAssociation times the index. Below that threshold
                    // nothing is due. Above it the computation matches
                    // CalculateProfitTaxForOthers.
                    if ((correctedProfit >= (indexationFactor * (decimal)CantonParams.MinProfitAssociation)))
                    {
                        if ((TaxYear < 2010))
                        {
                            profitsTax = scale.CalculateTax(correctedProfit, indexationFactor, false);
                            profitsTax = profitsTax / correctedProfit * profit;
                        }
                        else
                        {
                            profitsTax = (profit * CantonParams.ProfitTaxRate);
                        }
                    }
                    else
                    {
                        profitsTax = 0.0M;
                    }
                    break;
                }
            case VelbeVik.EnmLegalBodyType.HoldingCompany:
                {
                    // Holding companies and any type not listed here get no profit tax from this
                    // method.
                    profitsTax = 0.0M;
                    break;
                }
            default:
                {
                    profitsTax = 0.0M;
                    break;
                }
        }
        if ((asRate))
        {
            // As a rate, the result is the tax per unit of profit. The participation reduction is
            // not applied to rates.
            if ((profit != 0))
            {
                profitsTax = (profitsTax / profit);
            }
        }
        else if ((bodyType != VelbeVik.EnmLegalBodyType.LegalBodyAtSpecialRate))
        {
            // The amount keeps only the share not covered by participationReduction. For example,
            // a reduction of 0.3 leaves 70% of the tax.
            profitsTax = (profitsTax * (1.0M - participationReduction));
        }
        return profitsTax;
    }

    /// <summary>
    /// Before 2010, the progressive scale is applied to the corrected profit and the resulting
    /// average rate is applied to the actual profit. For example, scale tax 8000 on a corrected
    /// profit of 100000 with a profit of 80000 gives 6400. From 2010 the tax is a flat
    /// ProfitTaxRate times profit. Callers pass a correctedProfit above zero, which keeps the
    /// division defined.
    /// </summary>
    private decimal CalculateProfitTaxForOthers(decimal profit, decimal correctedProfit, BracketScale scale)
    {
        decimal profitsTax;
        if ((TaxYear < 2010))
        {
            profitsTax = scale.CalculateTax(correctedProfit, indexationFactor, false);
            profitsTax = (profitsTax / correctedProfit * profit);
        }
        else
        {
            profitsTax = (profit * CantonParams.ProfitTaxRate);
        }
        return profitsTax;
    }

    /// <summary>
    /// Property gain tax: the average rate from the PropertyGain scale is reduced for long holding
    /// periods and raised for short ones, then applied to the gain unless asRate is set. A
    /// non-positive gain returns 0 and also keeps the division in the scale step defined.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal gain, int yearsHeld, int monthsHeld = 0, bool reinvestment = false, int kind = 0, decimal shareFactor = 1m, decimal ownershipFactor = 1m, bool asRate = false)
    {
        if ((gain <= 0.0M))
        {
            return 0.0M;
        }
        decimal rateOfTax = ScaleData.FindBracketScale(VelbeVik.EnmScaleType.PropertyGain, string.Empty, VelbeVik.EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(gain, indexationFactor, false) / gain;
        decimal minusPercent;
        // From 10 years on, the rate drops by 1.5 points per year beyond 10, capped at 51%. For
        // example, 20 years gives 0.15, and 44 or more years gives 0.51.
        if ((yearsHeld < 10))
        {
            minusPercent = 0.0M;
        }
        else
        {
            minusPercent = (yearsHeld - 10) * 0.015M;
            if ((minusPercent > 0.51M))
            {
                minusPercent = 0.51M;
            }
        }
        decimal extra;
        // Holdings under two years pay a 2% surcharge per month short of 24. For example, 1 year
        // and 3 months is 24 - 12 - 3 = 9 months, giving 0.18. A zero holding period gives 0.48.
        if ((yearsHeld < 2))
        {
            extra = (24 - yearsHeld * 12 - monthsHeld) * 0.02M;
        }
        else
        {
            extra = 0.0M;
        }
        // Both factors multiply the rate, but they never act together, because the reduction is
        // zero below 10 years.
        rateOfTax = rateOfTax * (1M - minusPercent) * (1M + extra);
        if ((!asRate))
        {
            return rateOfTax * gain;
        }
        return rateOfTax;
    }

    /// <summary>
    /// Adds exactly 1 to whatever the base computes for the same arguments.
    /// </summary>
    public override decimal CalculateAgeBasedAmount(int numberOfChildren, bool flag)
    {
        return base.CalculateAgeBasedAmount(numberOfChildren, flag) + 1M;
    }

    /// <summary>
    /// Capital tax for legal bodies. The capital tax is computed per body type, optionally returned
    /// as a rate, otherwise adjusted for holding share and days, converted to the capital basis,
    /// and then checked against a minimum tax together with the profit tax obtained from
    /// CalculateLegalBodyTaxG.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(VelbeVik.TaxesLegalBodiesParams parameter, VelbeVik.EnmLegalBodyType bodyType, decimal profit, decimal capital, decimal specialRateProfit = 0m, decimal correctedProfit = 0m, decimal taxCapital = 0m, decimal participationReduction = 0m, decimal holdingShare = 0m, int days = -1, bool asRate = false)
    {
        decimal minimumTax = 0.0M;
        // Both capitals are rounded with the Capital scale before the limit test and the
        // deduction.
        capital = ApplyScaleRounding(capital, VelbeVik.EnmScaleType.Capital);
        taxCapital = ApplyScaleRounding(taxCapital, VelbeVik.EnmScaleType.Capital);
        // The limit test uses taxCapital, or capital when taxCapital is zero.
        if ((IsWithinSecondLimit(parameter.IdealPurpose, taxCapital == 0 ? capital : taxCapital)))
        {
            return 0.0M;
        }
        // The same deduction from the base is taken off both capitals, so their ratio, used at the
        // conversion step below, reflects the reduced values.
        decimal deduction = GetClampedAmount(parameter.IdealPurpose);
        taxCapital -= deduction;
        capital -= deduction;
        minimumTax = 0.0M;
        decimal capitalTax;
        switch (bodyType)
        {
            case VelbeVik.EnmLegalBodyType.CorporateEntity:
            case VelbeVik.EnmLegalBodyType.Cooperative:
            case VelbeVik.EnmLegalBodyType.InvestmentCompany:
                {
                    // From 2021, entities whose legacy legal form is domiciliary company pay a
                    // flat CapitalTaxRateDomicile instead of the scale. Non-ideal-purpose bodies
                    // are given the company minimum.
                    if ((parameter.LegalFormLegacy == VelbeVik.EnmLegalBodyType.DomiciliaryCompany && TaxYear >= 2021))
                    {
                        capitalTax = taxCapital * CantonParams.CapitalTaxRateDomicile;
                        if ((!parameter.IdealPurpose))
                        {
                            minimumTax = CantonParams.MinTaxCompany;
                        }
                        break;
                    }
                    // Ordinary entities use the Capital scale on taxCapital and carry the company
                    // minimum unless they are ideal-purpose bodies.
                    capitalTax = ScaleData.FindBracketScale(VelbeVik.EnmScaleType.Capital, string.Empty, VelbeVik.EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(taxCapital, indexationFactor, false);
                    if ((!parameter.IdealPurpose))
                    {
                        minimumTax = CantonParams.MinTaxCompany;
                    }
                    break;
                }
            case VelbeVik.EnmLegalBodyType.HoldingCompany:
            case VelbeVik.EnmLegalBodyType.DomiciliaryCompany:
            case VelbeVik.EnmLegalBodyType.ManagementCompany:
                {
                    // Holding, domiciliary and management companies pay a flat mixed rate on
                    // taxCapital.
                    capitalTax = taxCapital * CantonParams.CapitalTaxRateMixed;
                    if ((!parameter.IdealPurpose))
                    {
                        minimumTax = CantonParams.MinTaxCompany;
                    }
                    break;
                }
            case VelbeVik.EnmLegalBodyType.Association:
            case VelbeVik.EnmLegalBodyType.Foundation:
            case VelbeVik.EnmLegalBodyType.OtherLegalBody:
            case VelbeVik.EnmLegalBodyType.CollectiveCapitalInvestments:
                {
                    // Associations and similar bodies are taxed only on the capital above
                    // MinCapitalAssociation times the index, using the CapitalAssociation scale.
                    // They never get a minimum tax, because minimumTax stays 0 on this path.
                    if ((taxCapital > indexationFactor * (decimal)CantonParams.MinCapitalAssociation))
                    {
                        capitalTax = ScaleData.FindBracketScale(VelbeVik.EnmScaleType.CapitalAssociation, string.Empty, VelbeVik.EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(taxCapital - indexationFactor * (decimal)CantonParams.MinCapitalAssociation, indexationFactor, false);
                    }
                    else
                    {
                        capitalTax = 0.0M;
                    }
                    break;
                }
            case VelbeVik.EnmLegalBodyType.HoldingRegular:
                {
                    capitalTax = 0.0M;
                    break;
                }
            default:
                {
                    capitalTax = 0.0M;
                    break;
                }
        }
        // As a rate, the result is the capital tax per unit of taxCapital, taken before the
        // holding share, days, minimum and profit credit are applied. A zero taxCapital yields 0.
        if ((asRate))
        {
            if ((taxCapital != 0.0M))
            {
                capitalTax /= taxCapital;
            }
            else
            {
                capitalTax = 0;
            }
            return capitalTax;
        }
        // The holdingShare fraction of the tax is reduced by BaseRateValue. For example, tax 1000,
        // share 0.4 and base rate 0.5 give 600 + 400 × 0.5 = 800.
        if ((BaseRateValue > 0))
        {
            capitalTax = capitalTax * (1M - holdingShare) + capitalTax * holdingShare * (1M - BaseRateValue);
        }
        // A non-negative days value pro-rates both the tax and the minimum by days over the fiscal
        // year. The default of -1 means the full year. For example, 73 of 365 days keeps one
        // fifth.
        if ((days >= 0))
        {
            capitalTax = capitalTax / (decimal)GetDaysInFiscalYear() * days;
            minimumTax = minimumTax / (decimal)GetDaysInFiscalYear() * days;
        }
        // Moves the tax from the taxCapital basis to the capital basis. For example, tax 1500 on a
        // taxCapital of 1000000 with a capital of 600000 becomes 900.
        if ((taxCapital != 0))
        {
            capitalTax = capitalTax / taxCapital * capital;
        }
        // Profit tax comes from G with asRate false, so the participation reduction is applied.
        // The second call adds special-rate profit. G returns 0 when that profit is zero or below,
        // so it then adds nothing.
        decimal profitTax = CalculateLegalBodyTaxG(parameter, bodyType, profit, capital, correctedProfit, taxCapital, participationReduction, holdingShare, false);
        profitTax += CalculateLegalBodyTaxG(parameter, VelbeVik.EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, capital, specialRateProfit, taxCapital, participationReduction, holdingShare, false);
        // For holding, domiciliary and management companies, the minimum applies to the capital
        // tax alone.
        if ((bodyType == VelbeVik.EnmLegalBodyType.HoldingCompany
                    || bodyType == VelbeVik.EnmLegalBodyType.DomiciliaryCompany
                    || bodyType == VelbeVik.EnmLegalBodyType.ManagementCompany))
        {
            if ((capitalTax < minimumTax))
            {
                capitalTax = minimumTax;
            }
        }
        // Legacy domiciliary companies from 2021 also have their minimum applied to the capital
        // tax alone.
        if ((parameter.LegalFormLegacy == VelbeVik.EnmLegalBodyType.DomiciliaryCompany && TaxYear >= 2021))
        {
            if ((capitalTax < minimumTax))
            {
                capitalTax = minimumTax;
            }
        }
        // Profit tax is credited against capital tax, floored at 0. Because this runs after the
        // minimum check for the types above, the credit can take their capital tax below the
        // minimum.
        if ((CantonParams.CreditProfitAgainstCapitalTax))
        {
            capitalTax -= profitTax;
            if ((capitalTax < 0))
            {
                capitalTax = 0.0M;
            }
        }
        // For all other cases, the minimum applies to capital and profit tax together. The capital
        // tax is raised to cover the gap. For example, a minimum of 300, profit tax 100 and
        // capital tax 50 give a capital tax of 200.
        if ((bodyType != VelbeVik.EnmLegalBodyType.HoldingCompany
                    && bodyType != VelbeVik.EnmLegalBodyType.DomiciliaryCompany
                    && bodyType != VelbeVik.EnmLegalBodyType.ManagementCompany))
        {
            if ((parameter.LegalFormLegacy != VelbeVik.EnmLegalBodyType.DomiciliaryCompany || TaxYear < 2021))
            {
                if ((capitalTax + profitTax < minimumTax))
                {
                    capitalTax = minimumTax - profitTax;
                }
            }
        }
        return capitalTax;
    }

    /// <summary>
    /// Wealth tax: assets are rounded with the Assets scale type, which passes them to
    /// FloorToMultiple with 100. Non-positive assets give 0. Otherwise the Assets scale is applied.
    /// An amount is rounded to one decimal and a rate to nine decimals.
    /// </summary>
    public override decimal CalculateTariffWithOption(VelbeVik.EnmTariffIncomeAssets tariffVariant, int kindOfTaxpayer, decimal assets, int numberOfChildren, bool asRate = false)
    {
        assets = ApplyScaleRounding(assets, VelbeVik.EnmScaleType.Assets);
        if ((assets <= 0))
        {
            return 0.0M;
        }
        decimal tax = ScaleData.FindBracketScale(VelbeVik.EnmScaleType.Assets, string.Empty, VelbeVik.EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(assets, indexationFactor, false);
        if ((!asRate))
        {
            return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
        }
        return Math.Round(tax / assets, 9, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Tax on a pension capital payout. The rate is found from one fifteenth of the total payout,
    /// run through the income tariff, clamped to the limits for the tariff variant, and then
    /// applied to the current payout only.
    /// </summary>
    public override decimal CalculateTariffByCode(VelbeVik.EnmTariffIncomeAssets tariffVariant, int kindOfTaxpayer, decimal payout, string payoutParams, bool asRate = false)
    {
        decimal incomeTax = 0.0M;
        decimal rateOfTax = 0.0M;
        if ((payout <= 0))
        {
            return 0.0M;
        }
        decimal totalPayout = payout;
        // When cumulative years are configured, the value ParseAuszahlungsParam returns for index
        // 1 is added to the total used for the rate.
        if ((CantonParams.PensionCumulativeYears > 0))
        {
            totalPayout += ParseAuszahlungsParam(payoutParams, Level.One, 1);
        }
        // For kindOfTaxpayer 2, the value for index 2 is added as well, when couple accumulation
        // is enabled.
        if ((kindOfTaxpayer == 2))
        {
            if ((CantonParams.PensionCumulativeCouple))
            {
                totalPayout += ParseAuszahlungsParam(payoutParams, Level.One, 2);
            }
        }
        // The rate-determining income is one fifteenth of the total. For example, a total of
        // 300000 gives 20000, which is then rounded as income.
        decimal rateDeterminingIncome = ApplyScaleRounding(totalPayout / 15M, VelbeVik.EnmScaleType.Income);
        // The null parameter is not read by this class's CalculateAdditionalIncomeC. The result is
        // an amount on the rate-determining income, which is divided back into an average rate
        // below.
        incomeTax = CalculateAdditionalIncomeC(null, tariffVariant, kindOfTaxpayer, rateDeterminingIncome, 0, 0, false);
        rateOfTax = 0.0M;
        if ((rateDeterminingIncome > 0))
        {
            rateOfTax = incomeTax / rateDeterminingIncome;
        }
        // The reduced tariff is clamped to MinPensionRate and MaxPensionRate, and every other
        // variant to the single-person limits.
        if ((tariffVariant == VelbeVik.EnmTariffIncomeAssets.Reduced))
        {
            if ((rateOfTax < CantonParams.MinPensionRate))
            {
                rateOfTax = CantonParams.MinPensionRate;
            }
            else if ((rateOfTax > CantonParams.MaxPensionRate))
            {
                rateOfTax = CantonParams.MaxPensionRate;
            }
        }
        else
        {
            if ((rateOfTax < CantonParams.MinPensionRateSingle))
            {
                rateOfTax = CantonParams.MinPensionRateSingle;
            }
            else if ((rateOfTax > CantonParams.MaxPensionRateSingle))
            {
                rateOfTax = CantonParams.MaxPensionRateSingle;
            }
        }
        if ((!asRate))
        {
            // The exemption limit is compared with the total including the added payouts, but the
            // tax is charged on the current payout only, rounded to 2 decimals.
            if ((totalPayout >= CantonParams.CapitalExemptionLimit))
            {
                return Math.Round(payout * rateOfTax, 2, MidpointRounding.AwayFromZero);
            }
            return 0.0M;
        }
        // The rate is returned even when the total is below the exemption limit.
        return Math.Round(rateOfTax, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculatePensionCapitalSource(VelbeVik.EnmTariffIncomeAssets tariffVariant, decimal assets)
    {
        // Multiplies the assets by WealthTaxRateAlt directly, with no rounding, no scale, and no
        // distinction by tariff variant.
        return assets * CantonParams.WealthTaxRateAlt;
    }

    public override decimal CalculatePeriodAmount(string code, decimal gain, int yearsHeld, int monthsHeld = 0, bool reinvestment = false, int kind = 0, decimal shareFactor = 1m, decimal ownershipFactor = 1m)
    {
        // The code is not used. The call always requests an amount rather than a rate.
        return CalculateScaledAmountWithFlag(gain, yearsHeld, monthsHeld, reinvestment, kind, shareFactor, ownershipFactor, false);
    }

    public override decimal CalculateLegalBodyTaxA(VelbeVik.TaxesLegalBodiesParams parameter, VelbeVik.EnmLegalBodyType bodyType, decimal profit, decimal capital, string code, decimal specialRateProfit = 0m, decimal correctedProfit = 0m, decimal taxCapital = 0m, decimal participationReduction = 0m)
    {
        // The base result is kept except from 2016 on, when holding, domiciliary and management
        // companies get 0.
        decimal tax = base.CalculateLegalBodyTaxA(parameter, bodyType, profit, capital, code, specialRateProfit, correctedProfit, taxCapital, participationReduction);
        if ((TaxYear >= 2016
                    && (bodyType == VelbeVik.EnmLegalBodyType.HoldingCompany
                    || bodyType == VelbeVik.EnmLegalBodyType.DomiciliaryCompany
                    || bodyType == VelbeVik.EnmLegalBodyType.ManagementCompany)))
        {
            return 0.0M;
        }
        return tax;
    }

    public override decimal CalculateLegalBodyTaxB(VelbeVik.TaxesLegalBodiesParams parameter, VelbeVik.EnmLegalBodyType bodyType, decimal profit, decimal capital, string code, decimal specialRateProfit = 0m, decimal correctedProfit = 0m, decimal taxCapital = 0m, decimal participationReduction = 0m, decimal holdingShare = 0m, int days = -1)
    {
        // The church tax is 0 for holding, domiciliary and management companies. For every other
        // type it is the capital-tax result of H multiplied by LegalPersonChurchRate.
        if ((bodyType == VelbeVik.EnmLegalBodyType.HoldingCompany
                    || bodyType == VelbeVik.EnmLegalBodyType.DomiciliaryCompany
                    || bodyType == VelbeVik.EnmLegalBodyType.ManagementCompany))
        {
            return 0.0M;
        }
        return CalculateLegalBodyTaxH(parameter, bodyType, profit, capital, specialRateProfit, correctedProfit, taxCapital, participationReduction, holdingShare, days, false) * CantonParams.LegalPersonChurchRate;
    }

    public override decimal CalculateLegalBodyTaxD(VelbeVik.TaxesLegalBodiesParams parameter, VelbeVik.EnmLegalBodyType bodyType, decimal profit, decimal capital, decimal specialRateProfit = 0m, decimal correctedProfit = 0m, decimal taxCapital = 0m, decimal participationReduction = 0m, decimal holdingShare = 0m, int days = -1)
    {
        // Without a taxCapital, capital is dropped too, so neither H nor the pre-2008 surcharge
        // apportions anything to it.
        if ((taxCapital == 0.0M))
        {
            capital = 0.0M;
        }
        if ((bodyType == VelbeVik.EnmLegalBodyType.HoldingCompany
                    || bodyType == VelbeVik.EnmLegalBodyType.DomiciliaryCompany
                    || bodyType == VelbeVik.EnmLegalBodyType.ManagementCompany))
        {
            // Holding, domiciliary and management companies get the result of H without the
            // municipal rate.
            return CalculateLegalBodyTaxH(parameter, bodyType, profit, capital, specialRateProfit, correctedProfit, taxCapital, participationReduction, holdingShare, days, false);
        }
        // For every other type, the result of H is multiplied by LegalPersonMunicipalRate.
        decimal tax = CalculateLegalBodyTaxH(parameter, bodyType, profit, capital, specialRateProfit, correctedProfit, taxCapital, participationReduction, holdingShare, days, false) * CantonParams.LegalPersonMunicipalRate;
        if ((TaxYear < 2008))
        {
            // Before 2008, the additional assets tax on the part of taxCapital above the
            // association threshold is added, apportioned by capital over taxCapital. The 0.0001
            // added to both keeps the division defined and makes the ratio 1 when both are zero.
            tax += CalculateAdditionalAssetsTax(taxCapital - indexationFactor * (decimal)CantonParams.MinCapitalAssociation) / (taxCapital + 0.0001M) * (capital + 0.0001M);
        }
        return tax;
    }

    public override decimal CalculateIncomeTariffC(VelbeVik.EnmTariffIncomeAssets tariffVariant, int kindOfTaxpayer, decimal assets, string code, int numberOfChildren)
    {
        // The wealth tax amount is multiplied by NaturalPersonRate. The pre-2008 additional assets
        // tax is added without that multiplier.
        return CalculateTariffWithOption(tariffVariant, kindOfTaxpayer, assets, numberOfChildren, false) * CantonParams.NaturalPersonRate + CalculateAdditionalAssetsTax(assets);
    }

    public override string FormatText(string code, bool asCoefficient = false)
    {
        // As a coefficient, the result is NaturalPersonRate in percent, formatted with the
        // invariant culture and passed to TrimTrailingZeros. For example, 1.05 × 100 is formatted
        // as 105.00 before trimming.
        if ((asCoefficient))
        {
            return NumberStringExtensions.TrimTrailingZeros((CantonParams.NaturalPersonRate * 100M).ToString(CultureInfo.InvariantCulture));
        }
        return FormatCoefficientLabel(CantonData.FindByName(code), TaxYear);
    }

    public override decimal GetLegalBodyRate(string code, VelbeVik.EnmTaxKindLegal taxKind = VelbeVik.EnmTaxKindLegal.Profits, VelbeVik.EnmLegalBodyType bodyType = VelbeVik.EnmLegalBodyType.CorporateEntity)
    {
        // For capital tax in any year, and for any tax kind from 2016, holding, domiciliary and
        // management companies get rate 0. Everything else falls through to the base.
        if ((taxKind == VelbeVik.EnmTaxKindLegal.Capital || TaxYear >= 2016))
        {
            if ((bodyType == VelbeVik.EnmLegalBodyType.HoldingCompany
                        || bodyType == VelbeVik.EnmLegalBodyType.DomiciliaryCompany
                        || bodyType == VelbeVik.EnmLegalBodyType.ManagementCompany))
            {
                return 0.0M;
            }
        }
        return base.GetLegalBodyRate(code, taxKind, bodyType);
    }

    public override decimal CalculateFlaggedAmount(decimal income, int kind, int numberOfChildren, bool residualTax = false, bool asRate = false, bool municipalityTax = false)
    {
        // Before 2008, an income below 3000 times the index has a taxable part of 0, but as a rate
        // that gives 0 only through the ratio. From 2008, an income below 4200 times the index
        // returns 0 directly. Otherwise the whole income is taxable, so the rate is 1. With index
        // 1 and income 4000, 2010 gives 0 and 2005 gives 4000.
        decimal taxable = income;
        if ((TaxYear < 2008))
        {
            if ((income < 3000M * indexationFactor))
            {
                taxable = 0.0M;
            }
        }
        else
        {
            if ((income < 4200M * indexationFactor))
            {
                return 0.0M;
            }
        }
        if ((asRate))
        {
            return income == 0 ? 0.0M : taxable / income;
        }
        return taxable;
    }

    public override decimal CalculateRelationshipDeduction(VelbeVik.EnmDegreeOfRelationship relationship, bool simulation = false)
    {
        // Before 2021 there is no deduction. From 2021, 7000 times the index is rounded up to the
        // next 100. For example, index 1.013 gives 7091, which becomes 7100. The relationship does
        // not change the result.
        if ((TaxYear < 2021))
        {
            return 0;
        }
        return Math.Ceiling(7000M * indexationFactor / 100M) * 100M;
    }

    /// <summary>
    /// Inheritance and gift tax. The municipal and cantonal parts are added separately according to
    /// the payee flags, so setting both flags sums the two. Before 2009 municipal rules are
    /// hard-coded per municipality name, and from 2009 they come from the rates of the named
    /// municipality.
    /// </summary>
    public override decimal CalculatePayeeTax(VelbeVik.EnmTaxKind taxKind, VelbeVik.EnmTaxPayee payee, string code, decimal amount, VelbeVik.EnmDegreeOfRelationship relationship, decimal estate = 0m)
    {
        decimal exemption = 0.0M;
        decimal tax = 0.0M;
        decimal progression = 0.0M;
        decimal taxable;
        decimal rate;
        if ((payee.HasFlag(VelbeVik.EnmTaxPayee.Municipality)))
        {
            tax += 0.0M;
            if ((taxKind.HasFlag(VelbeVik.EnmTaxKind.Heritage) || taxKind.HasFlag(VelbeVik.EnmTaxKind.Gift)))
            {
                if ((TaxYear < 2009))
                {
                    // Names are matched exactly. A name not listed here adds no municipal tax
                    // before 2009.
                    switch (code)
                    {
                        case "Chur":
                            {
                                tax += 0.0M;
                                switch (relationship)
                                {
                                    case VelbeVik.EnmDegreeOfRelationship.Spouse:
                                    case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                                    case VelbeVik.EnmDegreeOfRelationship.Child:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                                    case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                                        rate = 0.0M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Parent:
                                        rate = 0.02M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.LifePartner:
                                    case VelbeVik.EnmDegreeOfRelationship.Sibling:
                                    case VelbeVik.EnmDegreeOfRelationship.Nephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandnephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandparent:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandparent:
                                        rate = 0.05M;
                                        break;
                                    default:
                                        rate = 0.15M;
                                        break;
                                }
                                // Chur exempts the first 15000 and adds 10% progression per full
                                // 40000 of the amount, up to 100%. For a parent receiving 100000:
                                // 85000 × 0.02 × 1.2 = 2040.
                                if ((amount < 15000.0M))
                                {
                                    taxable = 0.0M;
                                }
                                else
                                {
                                    taxable = amount - 15000.0M;
                                }
                                if ((taxable < 0))
                                {
                                    taxable = 0;
                                }
                                // Subtracting 0.01 puts exact multiples into the lower step. For
                                // example, 80000 gives floor(79999.99 / 40000) = 1, so the
                                // progression is 0.1.
                                progression = Math.Floor((amount - 0.01M) / 40000.0M) / 10.0M;
                                if ((progression > 1M))
                                {
                                    progression = 1.0M;
                                }
                                tax += taxable * rate * (1M + progression);
                                break;
                            }
                        case "Igis":
                            {
                                switch (relationship)
                                {
                                    case VelbeVik.EnmDegreeOfRelationship.Spouse:
                                    case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                                    case VelbeVik.EnmDegreeOfRelationship.Child:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                                    case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                                        rate = 0.0M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Parent:
                                        rate = 0.02M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Sibling:
                                    case VelbeVik.EnmDegreeOfRelationship.Nephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandnephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandparent:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandparent:
                                        rate = 0.03M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Uncle:
                                    case VelbeVik.EnmDegreeOfRelationship.Cousin:
                                        rate = 0.06M;
                                        break;
                                    default:
                                        rate = 0.1M;
                                        break;
                                }
                                // Igis exempts 5000, or 10000 for an Employee, and adds 10%
                                // progression per full 50000, up to 100%. For a sibling receiving
                                // 60000: 55000 × 0.03 × 1.1 = 1815.
                                taxable = amount - 5000.0M;
                                if ((relationship == VelbeVik.EnmDegreeOfRelationship.Employee))
                                {
                                    taxable = amount - 10000.0M;
                                }
                                progression = Math.Floor((amount - 0.01M) / 50000.0M) / 10.0M;
                                if ((progression > 1.0M))
                                {
                                    progression = 1.0M;
                                }
                                if ((taxable < 0))
                                {
                                    taxable = 0.0M;
                                }
                                tax += taxable * rate * (1.0M + progression);
                                break;
                            }
                        case "Klosters-Serneus":
                            {
                                // Klosters-Serneus exempts 5000 times the index by default, and
                                // 10000 times the index for descendants and parents. Progression
                                // is 10% per full 200000, capped at 50%. For a cousin receiving
                                // 250000 with index 1: 245000 × 0.08 × 1.1 = 21560.
                                taxable = amount - Math.Round(indexationFactor * 5000.0M, 0, MidpointRounding.AwayFromZero);
                                switch (relationship)
                                {
                                    case VelbeVik.EnmDegreeOfRelationship.Spouse:
                                    case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                                        rate = 0.0M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Child:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                                    case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                                        rate = TaxYear < 2008 ? 0.005M : 0.0M;
                                        taxable = amount - Math.Round(indexationFactor * 10000.0M, 0, MidpointRounding.AwayFromZero);
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Parent:
                                        rate = 0.03M;
                                        taxable = amount - Math.Round(indexationFactor * 10000.0M, 0, MidpointRounding.AwayFromZero);
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Sibling:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandparent:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandparent:
                                    case VelbeVik.EnmDegreeOfRelationship.Stepparent:
                                    case VelbeVik.EnmDegreeOfRelationship.FosterParent:
                                        rate = 0.03M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.ParentInLaw:
                                    case VelbeVik.EnmDegreeOfRelationship.ChildInLaw:
                                    case VelbeVik.EnmDegreeOfRelationship.Nephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandnephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Uncle:
                                        rate = 0.05M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Cousin:
                                        rate = 0.08M;
                                        break;
                                    default:
                                        rate = 0.15M;
                                        break;
                                }
                                progression = Math.Floor((amount - 0.01M) / 200000.0M) / 10.0M;
                                if ((progression > 0.5M))
                                {
                                    progression = 0.5M;
                                }
                                if ((taxable < 0))
                                {
                                    taxable = 0.0M;
                                }
                                tax += taxable * rate * (1.0M + progression);
                                break;
                            }
                        case "Davos":
                            {
                                // Davos has no progression. It exempts 5000, or 10000 for
                                // descendants. For a nephew receiving 30000: 25000 × 0.02 = 500.
                                taxable = amount - 5000.0M;
                                switch (relationship)
                                {
                                    case VelbeVik.EnmDegreeOfRelationship.Spouse:
                                    case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                                    case VelbeVik.EnmDegreeOfRelationship.Child:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                                    case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                                        rate = TaxYear < 2008 ? 0.01M : 0.0M;
                                        taxable = amount - 10000.0M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Parent:
                                    case VelbeVik.EnmDegreeOfRelationship.Sibling:
                                    case VelbeVik.EnmDegreeOfRelationship.Nephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandnephew:
                                        rate = 0.02M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Grandparent:
                                    case VelbeVik.EnmDegreeOfRelationship.Uncle:
                                    case VelbeVik.EnmDegreeOfRelationship.Cousin:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandparent:
                                        rate = 0.05M;
                                        break;
                                    default:
                                        rate = 0.1M;
                                        break;
                                }
                                if ((taxable < 0))
                                {
                                    taxable = 0.0M;
                                }
                                tax += taxable * rate;
                                break;
                            }
                        case "Domat/Ems":
                            {
                                // Domat/Ems has no exemption and no progression, so the rate
                                // applies to the full amount.
                                taxable = amount;
                                switch (relationship)
                                {
                                    case VelbeVik.EnmDegreeOfRelationship.Spouse:
                                    case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                                    case VelbeVik.EnmDegreeOfRelationship.Child:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                                    case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                                        rate = 0.0M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Parent:
                                    case VelbeVik.EnmDegreeOfRelationship.Stepparent:
                                    case VelbeVik.EnmDegreeOfRelationship.FosterParent:
                                        rate = 0.02M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Sibling:
                                    case VelbeVik.EnmDegreeOfRelationship.Nephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandnephew:
                                        rate = 0.04M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.ParentInLaw:
                                    case VelbeVik.EnmDegreeOfRelationship.ChildInLaw:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandparent:
                                    case VelbeVik.EnmDegreeOfRelationship.Uncle:
                                    case VelbeVik.EnmDegreeOfRelationship.Cousin:
                                        rate = 0.08M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandparent:
                                    case VelbeVik.EnmDegreeOfRelationship.GrandUncle:
                                    case VelbeVik.EnmDegreeOfRelationship.SecondCousin:
                                        rate = 0.08M;
                                        break;
                                    default:
                                        rate = 0.15M;
                                        break;
                                }
                                if ((taxable < 0))
                                {
                                    taxable = 0.0M;
                                }
                                tax += taxable * rate;
                                break;
                            }
                        case "Thusis":
                            {
                                switch (relationship)
                                {
                                    case VelbeVik.EnmDegreeOfRelationship.Spouse:
                                    case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                                    case VelbeVik.EnmDegreeOfRelationship.Child:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                                    case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                                    case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                                        rate = 0.0M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Parent:
                                        rate = 0.04M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Sibling:
                                    case VelbeVik.EnmDegreeOfRelationship.Nephew:
                                    case VelbeVik.EnmDegreeOfRelationship.Grandnephew:
                                        rate = 0.06M;
                                        break;
                                    case VelbeVik.EnmDegreeOfRelationship.Grandparent:
                                    case VelbeVik.EnmDegreeOfRelationship.Uncle:
                                    case VelbeVik.EnmDegreeOfRelationship.Cousin:
                                    case VelbeVik.EnmDegreeOfRelationship.GreatGrandparent:
                                        rate = 0.12M;
                                        break;
                                    default:
                                        rate = 0.15M;
                                        break;
                                }
                                // Thusis exempts only an Employee's first 10000. Its progression
                                // steps up at fixed amounts and stays 0 below 100000. For a
                                // grandparent receiving 300000: 300000 × 0.12 × 1.5 = 54000.
                                taxable = amount;
                                if ((relationship == VelbeVik.EnmDegreeOfRelationship.Employee))
                                {
                                    taxable = amount - 10000.0M;
                                }
                                if ((amount >= 1000000.0M))
                                {
                                    progression = 1.0M;
                                }
                                else if ((amount >= 500000.0M))
                                {
                                    progression = 0.75M;
                                }
                                else if ((amount >= 200000.0M))
                                {
                                    progression = 0.5M;
                                }
                                else if ((amount >= 100000.0M))
                                {
                                    progression = 0.25M;
                                }
                                if ((taxable < 0))
                                {
                                    taxable = 0.0M;
                                }
                                tax += taxable * rate * (1.0M + progression);
                                // The tax is capped so that at least 6000 of the amount is left
                                // over. For an amount below 6000 this leaves no tax.
                                if ((amount - tax < 6000.0M))
                                {
                                    tax = Math.Max(amount - 6000.0M, 0.0M);
                                }
                                break;
                            }
                    }
                }
                else
                {
                    // From 2009, rates come from the named municipality's TaxRates. An unknown
                    // name adds no municipal tax.
                    var municipality = CantonData.FindByName(code);
                    if ((municipality != null))
                    {
                        // The default exemption is ForeignOtherTax before 2021 and 0 from then on.
                        // The parent group replaces it with ForeignEarningsTax.
                        exemption = TaxYear < 2021 ? municipality.TaxRates.ForeignOtherTax : 0;
                        switch (relationship)
                        {
                            case VelbeVik.EnmDegreeOfRelationship.Spouse:
                            case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                            case VelbeVik.EnmDegreeOfRelationship.Child:
                            case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                            case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                            case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                            case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                            case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                                rate = 0.0M;
                                break;
                            case VelbeVik.EnmDegreeOfRelationship.LifePartner:
                                // From 2021, life partners and the parent group pay nothing. The
                                // other relationship groups still read their municipality rates
                                // with no year gate.
                                rate = TaxYear < 2021 ? municipality.TaxRates.EstateConsumptionTax : 0;
                                break;
                            case VelbeVik.EnmDegreeOfRelationship.Parent:
                            case VelbeVik.EnmDegreeOfRelationship.Stepparent:
                            case VelbeVik.EnmDegreeOfRelationship.FosterParent:
                                rate = TaxYear < 2021 ? municipality.TaxRates.EstateIncomeTax : 0;
                                exemption = TaxYear < 2021 ? municipality.TaxRates.ForeignEarningsTax : 0;
                                break;
                            case VelbeVik.EnmDegreeOfRelationship.Sibling:
                            case VelbeVik.EnmDegreeOfRelationship.Nephew:
                            case VelbeVik.EnmDegreeOfRelationship.Grandnephew:
                            case VelbeVik.EnmDegreeOfRelationship.GreatGrandnephew:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship26:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship27:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship28:
                            case VelbeVik.EnmDegreeOfRelationship.Stepsibling:
                            case VelbeVik.EnmDegreeOfRelationship.StepNephew:
                            case VelbeVik.EnmDegreeOfRelationship.HalfSibling:
                                rate = municipality.TaxRates.EstateIncomeSurcharge;
                                break;
                            case VelbeVik.EnmDegreeOfRelationship.Grandparent:
                                rate = municipality.TaxRates.EstateGiftTax;
                                break;
                            case VelbeVik.EnmDegreeOfRelationship.Uncle:
                            case VelbeVik.EnmDegreeOfRelationship.Cousin:
                            case VelbeVik.EnmDegreeOfRelationship.SmallCousin:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship35:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship36:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship37:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship38:
                                rate = municipality.TaxRates.EstateGiftSurcharge;
                                break;
                            case VelbeVik.EnmDegreeOfRelationship.GreatGrandparent:
                                rate = municipality.TaxRates.EstateUnityTax;
                                break;
                            case VelbeVik.EnmDegreeOfRelationship.GrandUncle:
                            case VelbeVik.EnmDegreeOfRelationship.SecondCousin:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship44:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship45:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship46:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship47:
                            case VelbeVik.EnmDegreeOfRelationship.Relationship48:
                                rate = municipality.TaxRates.EstateUnitySurcharge;
                                break;
                            default:
                                rate = municipality.TaxRates.EstateOtherTax;
                                break;
                        }
                        // These municipality overrides run after the generic switch, so they
                        // replace the rate or exemption it chose.
                        if ((code == "Trimmis"))
                        {
                            if ((TaxYear < 2021 && (relationship == VelbeVik.EnmDegreeOfRelationship.ParentInLaw || relationship == VelbeVik.EnmDegreeOfRelationship.ChildInLaw)))
                            {
                                rate = municipality.TaxRates.EstateGiftSurcharge;
                            }
                        }
                        else if ((code == "Jenaz"))
                        {
                            if ((relationship == VelbeVik.EnmDegreeOfRelationship.LifePartner))
                            {
                                exemption = TaxYear < 2021 ? 50000 : 0;
                            }
                        }
                        else if ((code == "Bergün/Bravuogn"))
                        {
                            // Before 2018, Bergün/Bravuogn raises the rate by 20%, 30% or 40%
                            // above 300000, 400000 and 500000. For example, 450000 uses rate × 13
                            // / 10.
                            if ((TaxYear < 2018))
                            {
                                if ((amount > 500000M))
                                {
                                    rate = rate * 7M / 5M;
                                }
                                else if ((amount > 400000M))
                                {
                                    rate = rate * 13M / 10M;
                                }
                                else if ((amount > 300000M))
                                {
                                    rate = rate * 6M / 5M;
                                }
                            }
                        }
                        if ((municipality.TaxRates.IsForeignIncluded))
                        {
                            // When IsForeignIncluded is set, the exemption is indexed and rounded
                            // up to 100. For example, 50000 × 1.013 = 50650 becomes 50700.
                            exemption = Math.Ceiling(exemption * indexationFactor / 100M) * 100M;
                        }
                        // The municipal rate is flat on the amount above the exemption, with no
                        // progression.
                        taxable = amount - exemption;
                        if ((taxable < 0))
                        {
                            taxable = 0.0M;
                        }
                        tax += taxable * rate;
                    }
                }
            }
        }
        if ((payee.HasFlag(VelbeVik.EnmTaxPayee.Canton)))
        {
            // The estate part has three year ranges. Before 2008 it uses a progressive scale over
            // the whole estate. From 2008 to 2020 it charges a flat 10% above the exemption. From
            // 2021 nothing is charged here, because Heritage is taxed in the gift block below.
            if ((taxKind.HasFlag(VelbeVik.EnmTaxKind.EstateOfInheritance)))
            {
                if ((TaxYear < 2008))
                {
                    // The estate is never smaller than the share being taxed.
                    if ((estate < amount))
                    {
                        estate = amount;
                    }
                    switch (relationship)
                    {
                        case VelbeVik.EnmDegreeOfRelationship.Child:
                        case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                        case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                        case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                            exemption = Math.Round(indexationFactor * 10000.0M, 0, MidpointRounding.AwayFromZero);
                            break;
                        default:
                            exemption = 0.0M;
                            break;
                    }
                    // A share at or below the exemption is zeroed. A larger share is not reduced
                    // by the exemption. This reassignment of amount is also seen by the gift block
                    // below when both flags are set.
                    if ((amount <= exemption))
                    {
                        amount = 0.0M;
                    }
                    decimal remaining = estate;
                    decimal estateTax = 0.0M;
                    var scale = ScaleData.FindBracketScale(VelbeVik.EnmScaleType.Inheritance, string.Empty, VelbeVik.EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
                    // Each bracket with a positive X that the remaining estate fully covers adds X
                    // × Y and consumes X. The first bracket not fully covered adds the remaining
                    // amount × Y. If that is the last bracket, the whole estate × Y replaces the
                    // sum instead. For example, brackets (100000, 0.02) and (200000, 0.03) on an
                    // estate of 250000 give 2000 + 4500 = 6500.
                    foreach (var point in scale.Brackets)
                    {
                        if ((remaining >= point.X))
                        {
                            if ((point.X > 0.0M))
                            {
                                estateTax += point.X * point.Y;
                                remaining -= point.X;
                                continue;
                            }
                        }
                        if ((point == scale.Brackets.Last()))
                        {
                            estateTax = estate * point.Y;
                            break;
                        }
                        estateTax += remaining * point.Y;
                        break;
                    }
                    // Spouses pay nothing. Every other heir pays the estate tax in proportion to
                    // their share of the estate.
                    if ((relationship != VelbeVik.EnmDegreeOfRelationship.Spouse))
                    {
                        if ((estate > 0.0M))
                        {
                            tax += estateTax / estate * amount;
                        }
                    }
                }
                else if ((TaxYear < 2021))
                {
                    // From 2008 to 2020, relationships whose exemption equals the amount pay
                    // nothing. Parents exempt 100000 times the index and everyone else 7000 times
                    // the index, both rounded up to 100.
                    switch (relationship)
                    {
                        case VelbeVik.EnmDegreeOfRelationship.Spouse:
                        case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                        case VelbeVik.EnmDegreeOfRelationship.LifePartner:
                        case VelbeVik.EnmDegreeOfRelationship.Child:
                        case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                        case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                        case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                            exemption = amount;
                            break;
                        case VelbeVik.EnmDegreeOfRelationship.Parent:
                            exemption = Math.Ceiling(100000M * indexationFactor / 100M) * 100M;
                            break;
                        default:
                            exemption = Math.Ceiling(7000M * indexationFactor / 100M) * 100M;
                            break;
                    }
                    decimal taxableEstate = amount - exemption;
                    if ((taxableEstate < 0))
                    {
                        taxableEstate = 0;
                    }
                    tax += taxableEstate * 0.1M;
                }
            }
            // Gifts are taxed in every year. Heritage is also taxed here from 2021, replacing the
            // estate block.
            if ((taxKind.HasFlag(VelbeVik.EnmTaxKind.Gift) || (taxKind.HasFlag(VelbeVik.EnmTaxKind.Heritage) && TaxYear >= 2021)))
            {
                if ((TaxYear < 2008))
                {
                    // Before 2008 the exemption is 10000 or 5000 times the index, rounded. The
                    // excess is taxed at 5%, and spouses are excluded.
                    switch (relationship)
                    {
                        case VelbeVik.EnmDegreeOfRelationship.Child:
                        case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                        case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.Parent:
                        case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                        case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                            exemption = Math.Round(indexationFactor * 10000.0M, 0, MidpointRounding.AwayFromZero);
                            break;
                        default:
                            exemption = Math.Round(indexationFactor * 5000.0M, 0, MidpointRounding.AwayFromZero);
                            break;
                    }
                    if ((amount <= exemption))
                    {
                        amount = 0.0M;
                    }
                    else
                    {
                        amount -= exemption;
                    }
                    if ((relationship != VelbeVik.EnmDegreeOfRelationship.Spouse))
                    {
                        tax += amount * 0.05M;
                    }
                }
                else if ((TaxYear < 2021))
                {
                    // Gifts from 2008 to 2020 follow the estate rules, except that stepparents and
                    // foster parents join the parent exemption.
                    switch (relationship)
                    {
                        case VelbeVik.EnmDegreeOfRelationship.Spouse:
                        case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                        case VelbeVik.EnmDegreeOfRelationship.LifePartner:
                        case VelbeVik.EnmDegreeOfRelationship.Child:
                        case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                        case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                        case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                            exemption = amount;
                            break;
                        case VelbeVik.EnmDegreeOfRelationship.Parent:
                        case VelbeVik.EnmDegreeOfRelationship.Stepparent:
                        case VelbeVik.EnmDegreeOfRelationship.FosterParent:
                            exemption = Math.Ceiling(100000M * indexationFactor / 100M) * 100M;
                            break;
                        default:
                            exemption = Math.Ceiling(7000M * indexationFactor / 100M) * 100M;
                            break;
                    }
                    decimal taxableGift = amount - exemption;
                    if ((taxableGift < 0))
                    {
                        taxableGift = 0;
                    }
                    tax += taxableGift * 0.1M;
                }
                else
                {
                    // From 2021 there is no exemption, only rates of 0, 5% or 15% by relationship.
                    // For example, a sibling receiving 100000 pays 5000.
                    decimal giftRate;
                    switch (relationship)
                    {
                        case VelbeVik.EnmDegreeOfRelationship.Spouse:
                        case VelbeVik.EnmDegreeOfRelationship.RegisteredPartner:
                        case VelbeVik.EnmDegreeOfRelationship.LifePartner:
                        case VelbeVik.EnmDegreeOfRelationship.Child:
                        case VelbeVik.EnmDegreeOfRelationship.Grandchild:
                        case VelbeVik.EnmDegreeOfRelationship.GreatGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.Parent:
                        case VelbeVik.EnmDegreeOfRelationship.Stepchild:
                        case VelbeVik.EnmDegreeOfRelationship.Stepparent:
                        case VelbeVik.EnmDegreeOfRelationship.StepGrandchild:
                        case VelbeVik.EnmDegreeOfRelationship.FosterChild:
                        case VelbeVik.EnmDegreeOfRelationship.FosterParent:
                            giftRate = 0;
                            break;
                        case VelbeVik.EnmDegreeOfRelationship.Sibling:
                        case VelbeVik.EnmDegreeOfRelationship.Nephew:
                        case VelbeVik.EnmDegreeOfRelationship.Grandnephew:
                        case VelbeVik.EnmDegreeOfRelationship.GreatGrandnephew:
                        case VelbeVik.EnmDegreeOfRelationship.Relationship26:
                        case VelbeVik.EnmDegreeOfRelationship.Relationship27:
                        case VelbeVik.EnmDegreeOfRelationship.Relationship28:
                        case VelbeVik.EnmDegreeOfRelationship.Stepsibling:
                        case VelbeVik.EnmDegreeOfRelationship.StepNephew:
                        case VelbeVik.EnmDegreeOfRelationship.HalfSibling:
                            giftRate = 0.05M;
                            break;
                        default:
                            giftRate = 0.15M;
                            break;
                    }
                    tax += amount * giftRate;
                }
            }
        }
        return tax;
    }

    /// <summary>
    /// Additional assets tax, charged only up to 2007. Brackets of the Additional assets scale are
    /// scanned from the last one down. The first bracket whose X times the index the assets reach
    /// applies its Y to the whole asset amount rather than to a marginal part. If none matches, the
    /// result is 0.
    /// </summary>
    private decimal CalculateAdditionalAssetsTax(decimal assets)
    {
        if ((assets <= 0.0M || TaxYear > 2007))
        {
            return 0.0M;
        }
        var scale = ScaleData.FindBracketScale(VelbeVik.EnmScaleType.Assets, "Additional", VelbeVik.EnmScaleMaritalStatus.All, TaxYear, true);
        for (int i = scale.Brackets.Count - 1; i >= 0; i--)
        {
            var point = scale.Brackets[i];
            if ((assets >= point.X * indexationFactor))
            {
                return point.Y * assets;
            }
        }
        return 0.0M;
    }
}
