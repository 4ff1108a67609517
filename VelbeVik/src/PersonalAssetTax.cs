/*
 * Computes one canton's taxes, identified by the fixed code "AI", by overriding CantonTaxBase
 * hooks for income, assets, pension capital, property gains, legal-body profit and capital, and
 * gift or inheritance. Most methods first pass inputs through ApplyScaleRounding. They then either
 * walk a progressive bracket scale that ScaleData returns for TaxYear, or multiply by a rate from
 * CantonParams. A calculatePercentage flag makes many methods return the effective rate instead of
 * the amount. CalculateTariffByCode reuses CalculateAdditionalIncomeC from 2007 on, and
 * CalculateLegalBodyTaxH calls CalculateLegalBodyTaxG twice to get a profit tax it may credit
 * against the capital tax.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik;

class PersonalAssetTax : CantonTaxBase
{
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(PersonalAssetTax));

    /// <summary>
    /// Forwards every argument unchanged to the base constructor, adding only the fixed code "AI".
    /// </summary>
    public PersonalAssetTax(int year, XElement scales, bool fromOldDb, TaxCalculator tax)
        : base("AI", year, scales, fromOldDb, tax)
    {
    }

    /// <summary>
    /// The negative check comes first, so even flat-rate setups clamp below zero to 0. Profit and
    /// Capital amounts otherwise pass through unchanged, and only the other scale types reach the
    /// base rounding.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal input, EnmScaleType type)
    {
        if (input < 0)
            return 0;
        if (IsFlatRate)
            return input;
        if (type == EnmScaleType.Profit || type == EnmScaleType.Capital)
            return input;
        return base.ApplyScaleRounding(input, type);
    }

    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams n, EnmTariffIncomeAssets scaleType, int years, decimal income, int revenueHistoryFromSavings,
        int totalAccountHistoryYears, bool calculatePercentage)
    {
        // The income scale is used whatever scaleType says; scaleType only decides the halving
        // below.
        var scale = ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.All, TaxYear, true);
        income = ApplyScaleRounding(income, EnmScaleType.Income);
        if (income <= 0.0M)
            return 0.0M;
        var incomeRevised = income;
        // The reduced tariff taxes half the income, truncated to whole units, so 10001 becomes
        // 5000.
        if (scaleType == EnmTariffIncomeAssets.Reduced)
            incomeRevised = Math.Truncate(incomeRevised / 2.0M);
        var incomeForCalculation = incomeRevised;
        // Guards the final division by incomeRevised; an income of 1 under the reduced tariff
        // truncates to 0 here.
        if (incomeRevised <= 0.0M)
            return 0.0M;
        var tax = 0.0M;
        // Each bracket of positive width X that the remainder fully covers adds X*Y and shrinks
        // the remainder. The first bracket not fully covered taxes the rest at its Y and stops.
        // With brackets (1000, 0.01) and (2000, 0.02), an income of 2500 gives 10 + 1500*0.02 =
        // 40.
        foreach (var scaleItem in scale.Brackets)
        {
            if (incomeForCalculation >= scaleItem.X && scaleItem.X > 0.0M)
            {
                tax += scaleItem.X * scaleItem.Y;
                incomeForCalculation -= scaleItem.X;
                continue;
            }
            // A zero-width bracket applies its rate to the whole revised income and replaces any
            // tax accumulated so far.
            if (scaleItem.X == 0)
                tax = incomeRevised * scaleItem.Y;
            else
                tax += incomeForCalculation * scaleItem.Y;
            break;
        }
        // The rate found on the halved income is applied to the full income. For 10000 reduced,
        // the rate on 5000 is multiplied by 10000 and rounded to one decimal; the percentage is
        // rounded to six decimals.
        if (!calculatePercentage)
            return Math.Round((tax / incomeRevised) * income, 1, MidpointRounding.AwayFromZero);
        return Math.Round(tax / incomeRevised, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams n, EnmLegalBodyType legalBodyType, decimal totalRevenues, decimal profitOriginal, decimal dividends,
        decimal socialOutlays, decimal shareCapital, decimal reserveFund, bool calculatePercentage)
    {
        // The exemption check runs on the raw dividends, before the clamping below.
        if (IsWithinLimit(n.IdealPurpose, dividends))
            return 0.0M;
        totalRevenues = ApplyScaleRounding(totalRevenues, EnmScaleType.Profit);
        dividends = ApplyScaleRounding(dividends, EnmScaleType.Profit);
        // Both values must be positive; this also keeps the later division by dividends and
        // totalRevenues away from zero.
        if (totalRevenues <= 0 || dividends <= 0)
            return 0.0M;
        var dividendPayment = 0M;
        // From 2011 the next-year dividend is split off and capped at totalRevenues, so the
        // undistributed part in CalculateCompanies cannot go negative. Before 2011 it stays 0 and
        // everything is taxed at the full rate.
        if (TaxYear >= 2011)
        {
            dividendPayment = n.DividendNextYear;
            if (dividendPayment > totalRevenues)
                dividendPayment = totalRevenues;
        }

        if (TaxYear >= 2024)
        {
            // From 2024, associations, foundations and other legal bodies with revenues under 5000
            // owe nothing.
            if (totalRevenues < 5000 && (legalBodyType == EnmLegalBodyType.Association || legalBodyType == EnmLegalBodyType.Foundation ||
                legalBodyType == EnmLegalBodyType.OtherLegalBody))
                return 0.0M;
        }
        decimal result;
        switch (legalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                result = CalculateWithPeriodFactor(totalRevenues, () => CalculateCompanies(totalRevenues, dividendPayment));
                break;

            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.HoldingRegular:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                result = CalculateCompanies(totalRevenues, dividendPayment);
                break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
                // Before 2017 MinProfitAssociation is deducted, and the resulting effective rate
                // is scaled by totalRevenues. With dividends 20000, a deduction of 5000, a rate of
                // 0.05 and revenues of 30000: 15000*0.05/20000*30000 = 1125.
                int deduct = TaxYear < 2017 ? CantonParams.MinProfitAssociation : 0;
                result = (dividends - deduct) * CantonParams.ProfitTaxRate / dividends * totalRevenues;
                break;
            case EnmLegalBodyType.HoldingCompany:
                result = 0M;
                break;
            default:
                result = 0.0M;
                break;
        }

        // Catches a deduction larger than dividends.
        if (result < 0)
            result = 0.0M;
        // The rate is returned before the shareCapital factor is applied.
        if (calculatePercentage)
        {
            result /= totalRevenues;
            return result;
        }
        if (legalBodyType == EnmLegalBodyType.LegalBodyAtSpecialRate)
            return result;
        // shareCapital acts as a fraction here, so 0.25 keeps 75% of the tax. The special-rate
        // type returns just above and skips this factor.
        result *= 1 - shareCapital;

        return result;
    }

    /// <summary>
    /// The undistributed profit is taxed at the full rate, and the distributed part at 75% of it
    /// from 2020 or 50% before. With a profit of 100000, a dividend of 40000 and a rate of 0.1,
    /// that gives 6000 + 3000 = 9000, or 8000 before 2020.
    /// </summary>
    private decimal CalculateCompanies(decimal profit, decimal divident)
    {
        decimal result = (profit - divident) * CantonParams.ProfitTaxRate;
        if (TaxYear >= 2020)
        {
            result += divident * CantonParams.ProfitTaxRate * 0.75M;
        }
        else
        {
            result += divident * CantonParams.ProfitTaxRate * 0.5M;
        }
        return result;
    }

    public override decimal CalculateScaledAmountWithFlag(decimal input, int yearsInPossession, int totalAccountHistoryYears = 0, bool isProfitType = false,
        int monthsPartOfTheYearCadastralValueIsLess = 0, decimal divisionRate = 1, decimal partOfTheSurroundingHousingStock = 1, bool calculatePercentage = false)
    {
        if (input <= 0.0M)
            return 0.0M;
        // Gets the effective rate of the PropertyGain scale as its tax divided by input; input is
        // positive by the guard above.
        decimal percent = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, null, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(input, 1.0M, false) / input;

        var scaleProperty = ScaleData.FindBracketScale(EnmScaleType.PropertyGainReduction, null, EnmScaleMaritalStatus.All, TaxYear, true);
        decimal waterlineMovePercent = scaleProperty.FindRate(yearsInPossession);
        // A surcharge applies only under three years of possession. With yearsInPossession 1 and
        // totalAccountHistoryYears 6, the surcharge is (36-12-6)*0.01 = 0.18. An effective rate of
        // 0.2 with a reduction of 0.1 then becomes 0.2*0.9*1.18 = 0.2124.
        decimal converter = yearsInPossession < 3 ? ((36 - yearsInPossession * 12 - totalAccountHistoryYears) * 0.01M) : 0.0M;
        percent = percent * (1 - waterlineMovePercent) * (1 + converter);
        if (calculatePercentage)
            return percent;
        return percent * input;
    }

    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams n, EnmLegalBodyType legalBodyType, decimal profitOriginal, decimal shareCapital, decimal reserveFund = 0,
        decimal percentMoveDate = 0, decimal percentIdealPurposes = 0, decimal dividends = 0, decimal profit = 0, int year = -1, bool atState = false)
    {
        // The limit is tested against percentIdealPurposes, or against shareCapital when that is
        // zero, before any clamping.
        if (IsWithinSecondLimit(n.IdealPurpose, percentIdealPurposes == 0 ? shareCapital : percentIdealPurposes))
            return 0.0M;

        shareCapital = ApplyScaleRounding(shareCapital, EnmScaleType.Capital);
        percentIdealPurposes = ApplyScaleRounding(percentIdealPurposes, EnmScaleType.Capital);
        decimal result;
        decimal tempResult;
        decimal reduction = 0.0M;

        // The base tax uses percentIdealPurposes at the normal or the domicile capital rate. The
        // association group is taxed only from MinCapitalAssociation upward.
        switch (legalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                result = percentIdealPurposes * CantonParams.CapitalTaxRate;
                break;

            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                result = percentIdealPurposes * CantonParams.CapitalTaxRateDomicile;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (percentIdealPurposes >= CantonParams.MinCapitalAssociation)
                    result = percentIdealPurposes * CantonParams.CapitalTaxRate;
                else
                    result = 0.0M;
                break;
            case EnmLegalBodyType.HoldingRegular:
            default:
                result = 0.0M;
                break;
        }
        // Listed company types without an ideal purpose get RealEstateTaxMin as a floor, which is
        // applied after proration.
        if (!n.IdealPurpose)
        {
            if (legalBodyType == EnmLegalBodyType.CorporateEntity ||
                legalBodyType == EnmLegalBodyType.Cooperative ||
                legalBodyType == EnmLegalBodyType.InvestmentCompany ||
                legalBodyType == EnmLegalBodyType.HoldingCompany ||
                legalBodyType == EnmLegalBodyType.DomiciliaryCompany ||
                legalBodyType == EnmLegalBodyType.ManagementCompany)
            {

                reduction = CantonParams.RealEstateTaxMin;
            }
        }
        // Returns the rate per unit of percentIdealPurposes, before the base-rate split,
        // proration, the minimum and the credit.
        if (atState)
        {
            if (percentIdealPurposes != 0)
                result /= percentIdealPurposes;
            else
                result = 0.0M;
            return result;
        }
        // The profit share of the tax is cut by BaseRateValue. With profit 0.4 and BaseRateValue
        // 0.5, the result keeps 0.6 + 0.2 = 0.8 of itself.
        if (BaseRateValue > 0)
            result = result * (1 - profit) + result * profit * (1 - BaseRateValue);
        // The default of -1 disables proration. Otherwise the tax and the minimum are both scaled
        // by year over the fiscal-year days, so 180 of 360 halves them.
        if (year >= 0)
        {
            result = result / GetDaysInFiscalYear() * year;
            reduction = reduction / GetDaysInFiscalYear() * year;
        }
        // Moves the tax from the percentIdealPurposes base onto shareCapital; the step is skipped
        // when that base is zero.
        if (percentIdealPurposes != 0)
        {
            result = result / percentIdealPurposes * shareCapital;
        }
        // The second call uses the special-rate type, so its part skips the (1 - shareCapital)
        // factor inside CalculateLegalBodyTaxG.
        tempResult = CalculateLegalBodyTaxG(n, legalBodyType, profitOriginal, shareCapital, percentMoveDate, percentIdealPurposes, dividends, profit, false);
        tempResult += CalculateLegalBodyTaxG(n, EnmLegalBodyType.LegalBodyAtSpecialRate, reserveFund, shareCapital, reserveFund, percentIdealPurposes, dividends, profit, false);

        // The minimum is applied before the credit, so the credit can still take the result below
        // the minimum, down to zero.
        if (result < reduction)
            result = reduction;

        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            result -= tempResult;

            if (result < 0)
                result = 0.0M;
        }
        return result;
    }


    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets scaleType, int totalAccountHistoryYears, decimal cost, int totalAccountHistoryYearsOriginal, bool calculatePercentage = false)
    {
        // Only negatives are clamped to zero before the guard; flat rates and positive amounts
        // follow ApplyScaleRounding's rules.
        cost = ApplyScaleRounding(cost, EnmScaleType.Assets);
        if (cost <= 0.0m)
            return 0.0m;
        var scale = ScaleData.FindBracketScale(EnmScaleType.Assets, null, EnmScaleMaritalStatus.All, TaxYear, true);
        var income = cost;
        decimal tax = 0.0M;
        // This is the same bracket walk as the income tariff, without the zero-width special case:
        // a zero-width bracket simply taxes the remainder at its rate. The amount is rounded to
        // one decimal and the percentage to seven.
        foreach (var scaleItem in scale.Brackets)
        {
            if (income >= scaleItem.X && scaleItem.X > 0)
            {
                tax += scaleItem.X * scaleItem.Y;
                income -= scaleItem.X;
                continue;
            }
            tax += income * scaleItem.Y;
            break;
        }
        if (!calculatePercentage)
            return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
        return Math.Round(tax / cost, 7, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets scaleType, int totalAccountHistoryYears, decimal totalGrossIncome,
        string totalGrossIncomeText, bool calculatePercentage = false)
    {
        if (totalGrossIncome <= 0)
            return 0.0M;
        decimal capital;
        decimal rate;
        // Without a positive NotUsedInCalculation, capital stays 0. From 2007 no tax is then
        // due.
        capital = CantonParams.PensionCumulativeYears > 0 ? totalGrossIncome + ParseAuszahlungsParam(totalGrossIncomeText, Level.Three, 1) : 0.0M;
        if (TaxYear < 2007)
        {
            // Before 2007, the values parsed at Level.Two and Level.One must be 1 or 2 and at
            // least 1. Capital times the table deduction is read per thousand, so a capital of
            // 200000 with a deduction of 50 gives 10000, which is then rounded as income.
            int gender = (int)ParseAuszahlungsParam(totalGrossIncomeText, Level.Two, 1);
            int age = (int)ParseAuszahlungsParam(totalGrossIncomeText, Level.One, 1);
            if (gender < 1 || gender > 2 || age < 1)
                return 0.0M;
            rate = 0;
            var amount = ApplyScaleRounding(capital * PensionDeductionRegistry.FindYear(CantonParams.PensionRateTable).GetDeduction(age, gender == 1 ? EnmGender.Male : EnmGender.Female) / 1000,
                EnmScaleType.Income);
            if (amount <= 0)
                return 0.0M;
            var remaining = amount;
            foreach (var scaleItem in ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.All, TaxYear, true).Brackets)
            {
                if (remaining >= scaleItem.X && scaleItem.X > 0)
                {
                    rate += scaleItem.X * scaleItem.Y;
                    remaining -= scaleItem.X;
                    continue;
                }
                rate += remaining * scaleItem.Y;
                break;
            }
            // The bracket tax on that amount becomes a rate, rounded to six decimals and floored
            // at MinPensionRate.
            rate = Math.Round(rate / amount, 6, MidpointRounding.AwayFromZero);
            if (rate < CantonParams.MinPensionRate)
                rate = CantonParams.MinPensionRate;
        }
        else
        {
            if (capital <= 0)
                return 0.0M;
            // From 2007 the rate is the additional-income tax on the capital, divided by 3 before
            // 2011 or by 4 from then on, per unit of capital. A tax of 30000 on 300000, divided by
            // 4, gives 0.025. The null argument is harmless because CalculateAdditionalIncomeC
            // never reads n.
            int divisor = TaxYear < 2011 ? 3 : 4;
            rate = CalculateAdditionalIncomeC(null, scaleType, totalAccountHistoryYears, capital, 0, 0, false) / divisor / capital;
            if (rate < CantonParams.MinPensionRate)
                rate = CantonParams.MinPensionRate;
        }
        // The rate is applied to totalGrossIncome rather than to capital, and rounded to two
        // decimals.
        if (!calculatePercentage)
            return Math.Round(totalGrossIncome * rate, 2, MidpointRounding.AwayFromZero);
        return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets scaleType, decimal cadastralValue)
    {
        // A flat product with no rounding and no check for negatives.
        return cadastralValue * CantonParams.PensionTaxRate;
    }

    public override string FormatDefaultText(bool showUah = false)
    {
        // Picks the legal-person or natural-person rate, and multiplies it by 100 when
        // RateInPercent is set. The invariant-culture string is then passed through
        // TrimTrailingZeros.
        decimal result = (showUah ? CantonParams.LegalPersonRate : CantonParams.NaturalPersonRate) * (CantonParams.RateInPercent ? 100.0M : 1.0M);
        string text = NumberStringExtensions.TrimTrailingZeros(result.ToString(CultureInfo.InvariantCulture));
        // An expired rate gets a single star and returns early, so it never also gets the double
        // star. With RateValidUntil and ValidToYear both 0, any positive TaxYear takes this
        // branch.
        if (CantonParams.RateValidUntil < TaxYear &&
            (CantonParams.ValidToYear < TaxYear || CantonParams.RateValidUntil > 0))
        {
            text += "*";
            return text;
        }
        if (CantonParams.ProvisionRateApplies)
            text += "**";
        return text;
    }

    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship inputEnum, bool exemptIrrevocableTransfer = false)
    {
        // Parents get a fixed 20000, and any relationship not listed gets 5000. The descendant
        // amount rises by tax year: 50000 before 2007, 100000 through 2010, and 300000 from 2011.
        switch (inputEnum)
        {
            case EnmDegreeOfRelationship.Parent:
                return 20000.0M;
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.FosterChild:
                if (TaxYear < 2007)
                    return 50000.0M;
                if (TaxYear < 2011)
                    return 100000.0M;
                return 300000.0M;
            default:
                return 5000.0M;
        }
    }

    public override decimal CalculatePayeeTax(EnmTaxKind taxType, EnmTaxPayee payee, string payeeId, decimal value, EnmDegreeOfRelationship family,
        decimal cost = 0)
    {
        decimal tax = 0.0M;
        // Tax is due only when the payee flags include Canton and the tax kind includes Gift or
        // Heritage; otherwise 0 is returned.
        if (!payee.HasFlag(EnmTaxPayee.Canton))
            return tax;
        if (!taxType.HasFlag(EnmTaxKind.Gift) && !taxType.HasFlag(EnmTaxKind.Heritage))
            return tax;
        decimal taxPercentage;
        // One flat rate per relationship applies to the whole value, with no deduction here.
        // Spouses and partners pay 0, children 1.5% before 2007 and 1% from then on, and unlisted
        // relationships 20%.
        switch (family)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
                taxPercentage = 0.0M;
                break;
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.Stepchild:
                taxPercentage = TaxYear < 2007 ? 0.015M : 0.01M;
                break;
            case EnmDegreeOfRelationship.Parent:
            case EnmDegreeOfRelationship.Grandparent:
                taxPercentage = 0.04M;
                break;
            case EnmDegreeOfRelationship.Sibling:
                taxPercentage = 0.06M;
                break;
            case EnmDegreeOfRelationship.Nephew:
                taxPercentage = 0.09M;
                break;
            case EnmDegreeOfRelationship.Uncle:
            case EnmDegreeOfRelationship.Stepparent:
            case EnmDegreeOfRelationship.FosterChild:
                taxPercentage = 0.12M;
                break;
            default:
                taxPercentage = 0.2M;
                break;
        }
        tax += value * taxPercentage;
        return tax;
    }
}
