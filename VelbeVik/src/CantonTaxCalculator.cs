/*
 * Computes one canton's tax figures by overriding hooks of CantonTaxBase, choosing branches by
 * TaxYear and reading bracket scales from ScaleData and constants from CantonParams. The income
 * amount from CalculateAdditionalIncomeC is reused by CalculateTariffByCode,
 * CalculateAdditionalIncomeFull and CalculateIncomeDeduction. Capital tax for legal bodies
 * (CalculateLegalBodyTaxH) calls the profit tax method CalculateLegalBodyTaxG twice, so it can
 * credit profit tax and apply a minimum tax. Several methods take a round flag that turns the
 * amount into a rate per unit of base. CalculateAssetsDeduction and CalculateIncomeDeduction
 * rewrite the results objects they are given, so those objects must already hold the canton,
 * municipality and parish taxes.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

using LorroTia.EvriVia.Logging;

using VelbeVik;
using VelbeVik.Exceptions;
using VelbeVik.Interface;
using VelbeVik.Models;

/// <summary>
/// Canton-specific calculator; anything not overridden here falls back to CantonTaxBase.
/// </summary>
internal class CantonTaxCalculator : CantonTaxBase
{
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(CantonTaxCalculator));

    /// <summary>
    /// Fixes the canton code handed to the base; year, XML root, flag and calculator pass through
    /// unchanged.
    /// </summary>
    public CantonTaxCalculator(int year, XElement root, bool flag, TaxCalculator taxCalculator)
        : base("AG", year, root, flag, taxCalculator)
    {
    }

    /// <summary>
    /// For earlier tax years the base rule applies. Otherwise the asset stays at its full amount
    /// unless it is a participation with IsCh set, in which case it is scaled by
    /// CalculateExtendedDeduction; e.g. asset 1000 with factor 0.6 gives 600.
    /// </summary>
    public override ParticipationAssetResult CalculateParticipationAsset(ParticipationParams @params)
    {
        if (TaxYear < 2007)
        {
            return base.CalculateParticipationAsset(@params);
        }

        var result = new ParticipationAssetResult { Asset = @params.AssetAmount, AssetReduced = decimal.Zero, PartialTaxation = false };
        if (@params.IsAssetTypeParticipation && @params.IsCh)
        {
            decimal partPage = CalculateExtendedDeduction(@params.IsBusiness);
            // Without a reduced capital rate, a factor below one does not shrink the asset: the
            // full amount is kept, AssetReduced is also set to it, and PartialTaxation is flagged.
            // A factor of one or more falls through to the multiplication.
            if (!HasReducedCapitalRate && partPage < decimal.One)
            {
                result.AssetReduced = @params.AssetAmount;
                result.Asset = @params.AssetAmount;
                result.PartialTaxation = true;
                return result;
            }

            result.Asset = @params.AssetAmount * partPage;
        }

        return result;
    }

    /// <summary>
    /// Negative values are clamped to zero before any other check, so flat-rate and profit or
    /// capital values are also never negative. Profit and Capital are otherwise left exact,
    /// PensionCapital goes to DateMath.FloorToMultiple with step 100, and every other type uses the
    /// base rounding.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal value, EnmScaleType type)
    {
        if (value < decimal.Zero)
        {
            return decimal.Zero;
        }

        if (IsFlatRate)
        {
            return value;
        }

        if (type != EnmScaleType.PensionCapital)
        {
            if (type == EnmScaleType.Profit || type == EnmScaleType.Capital)
            {
                return value;
            }

            return base.ApplyScaleRounding(value, type);
        }

        return DateMath.FloorToMultiple(value, 100);
    }

    /// <summary>
    /// Returns the DeductionLowIncomes scale amount for the base. With round set, the result is
    /// that amount divided by the base, a rate to 6 decimals; otherwise it is the amount rounded to
    /// 0.1.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(
        TaxesIncomeAdditionalParams taxesAdditionalParams,
        EnmTariffIncomeAssets tariff,
        int completeYears,
        decimal taxableBase,
        int numChildrenHalf,
        int numChildrenFull,
        bool round)
    {
        taxableBase = ApplyScaleRounding(taxableBase, EnmScaleType.Income);
        if (taxableBase <= decimal.Zero)
        {
            return decimal.Zero;
        }

        decimal aux = taxableBase;
        // The reduced tariff looks the scale up at half the base and scales back afterwards; e.g.
        // base 80000 is looked up at 40000, and a scale amount d becomes d / 40000 * 80000 = 2d.
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            aux = aux / 2m;
        }

        decimal deductione = ScaleData.FindBracketScale(EnmScaleType.DeductionLowIncomes, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(aux, 1.0m, false);
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            // aux is positive here because taxableBase passed the check above, so the division is
            // by a non-zero value.
            deductione = deductione / aux * taxableBase;
        }

        deductione = round
            ? Math.Round(deductione / taxableBase, 6, MidpointRounding.AwayFromZero)
            : Math.Round(deductione, 1, MidpointRounding.AwayFromZero);
        return deductione;
    }

    /// <summary>
    /// Profit tax for a legal body. Ideal-purpose bodies within the limit owe nothing, and a zero
    /// or negative taxable or ratedef profit after clamping also gives zero.
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(
        TaxesLegalBodiesParams taxesLegalBody,
        EnmLegalBodyType legalBodyType,
        decimal taxableProfit,
        decimal taxableCapital,
        decimal ratedefProfit,
        decimal ratedefCapital,
        decimal paymentsLocal,
        decimal participation,
        bool round)
    {
        if (IsWithinLimit(taxesLegalBody.IdealPurpose, ratedefProfit))
        {
            return decimal.Zero;
        }

        taxableProfit = ApplyScaleRounding(taxableProfit, EnmScaleType.Profit);
        ratedefProfit = ApplyScaleRounding(ratedefProfit, EnmScaleType.Profit);
        if (taxableProfit <= decimal.Zero || ratedefProfit <= decimal.Zero)
        {
            return 0.0m;
        }

        decimal result;
        switch (legalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
            // The special-rate case wraps the two-tier rate in CalculateWithPeriodFactor, and it
            // is exempt from the paymentsLocal reduction below.
            result = CalculateWithPeriodFactor(taxableProfit, () => GetCuotaIntegra(taxableProfit, ratedefProfit, ratedefCapital));
            break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
            result = GetCuotaIntegra(taxableProfit, ratedefProfit, ratedefCapital);
            break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            // Only the ratedef profit is tested against the threshold; the taxable profit minus
            // that threshold can still be negative, hence the floor at zero.
            if (ratedefProfit > CantonParams.MinProfitAssociation)
            {
                result = (taxableProfit - CantonParams.MinProfitAssociation) * CantonParams.ProfitTaxRateAssociation;
                result = Math.Max(result, decimal.Zero);
                break;
            }

            result = 0.0m;

            break;
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
            result = taxableProfit * CantonParams.ProfitTaxRateAssociation;
            break;
            case EnmLegalBodyType.HoldingCompany:
            result = 0.0m;
            break;
            default:
            result = 0.0m;
            break;
        }

        // The rate is taken before the paymentsLocal reduction; taxableProfit is positive here, so
        // the division is defined.
        if (round)
        {
            result /= taxableProfit;
            return result;
        }

        if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
        {
            // paymentsLocal is a fraction kept out of the tax; e.g. 0.25 leaves 75% of the result.
            result *= decimal.One - paymentsLocal;
        }

        return result;
    }

    /// <summary>
    /// Two-tier profit rate: below the limit the low rate applies to the taxable income. Above it,
    /// the blended rate of the ratedef profit is applied to the taxable income. For example, limit
    /// 100000, rates 0.05 and 0.08, ratedef 200000 give 5000 + 8000 = 13000, a rate of 0.065, so
    /// income 150000 yields 9750.
    /// </summary>
    private decimal GetCuotaIntegra(decimal income, decimal deductableIncome, decimal capital)
    {
        decimal tributeBase;
        decimal limit = 0.0m;
        // In earlier tax years, half the capital can raise the limit; ProfitTaxLimit is always the
        // lower bound.
        if (TaxYear < 2009)
        {
            limit = 0.5m * capital;
        }

        if (limit < CantonParams.ProfitTaxLimit)
        {
            limit = CantonParams.ProfitTaxLimit;
        }

        if (deductableIncome < limit)
        {
            tributeBase = income * CantonParams.ProfitTaxRate;
            return tributeBase;
        }

        tributeBase = limit * CantonParams.ProfitTaxRate + (deductableIncome - limit) * CantonParams.ProfitTaxRateHigh;
        // In calls from CalculateLegalBodyTaxG the ratedef profit is above zero, so this division
        // is by a positive number.
        tributeBase = tributeBase / deductableIncome * income;
        return tributeBase;
    }

    /// <summary>
    /// The rate comes from the PropertyGain scale looked up by months; the amortization,
    /// revaluation and period arguments do not enter the result. A non-positive amount gives zero
    /// even when rateOnly is set.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal amount, int months, int amortizationMonths = 0, bool amortizationsCase = false, int periodsNotAlienated = 0, decimal localRevaluationCoefficient = decimal.One, decimal revaluationMax = decimal.One, bool rateOnly = false)
    {
        if (amount <= 0.0m)
        {
            return 0.0m;
        }

        decimal result;
        decimal rate = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, null, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(months);
        if (rateOnly)
        {
            result = rate;
        }
        else
        {
            result = rate * amount;
        }

        return result;
    }

    /// <summary>
    /// Capital tax for a legal body, combined with its profit tax for the credit and the minimum
    /// tax. The ideal-purpose test falls back to the taxable capital when no ratedef capital is
    /// given.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(
        TaxesLegalBodiesParams taxesLegalBody,
        EnmLegalBodyType legalBodyType,
        decimal taxableProfit,
        decimal taxableCapital,
        decimal specialRateProfit = 0m,
        decimal ratedefProfit = 0m,
        decimal ratedefCapital = 0m,
        decimal paymentsLocal = 0m,
        decimal participation = 0m,
        int days = -1,
        bool round = false)
    {
        if (IsWithinSecondLimit(taxesLegalBody.IdealPurpose, (ratedefCapital == decimal.Zero) ? taxableCapital : ratedefCapital))
        {
            return 0.0m;
        }

        decimal minimumTax = default;
        decimal result = default;
        taxableCapital = ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);
        ratedefCapital = ApplyScaleRounding(ratedefCapital, EnmScaleType.Capital);
        // Each case sets the capital tax from the ratedef capital and, for non-ideal-purpose
        // companies, cooperatives and holding-type bodies, a minimum tax. Every other case keeps
        // minimumTax at zero.
        switch (legalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            result = ratedefCapital * CantonParams.CapitalTaxRate;
            if (taxesLegalBody.IdealPurpose)
            {
                break;
            }

            if (legalBodyType == EnmLegalBodyType.Cooperative)
            {
                minimumTax = CantonParams.MinTaxCooperative;
                break;
            }

            minimumTax = CantonParams.MinTaxCompany;
            break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            if (ratedefCapital > CantonParams.MinCapitalAssociation)
            {
                result = ratedefCapital * CantonParams.CapitalTaxRate;
            }

            break;

            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
            result = ratedefCapital * CantonParams.CapitalTaxRate;
            break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            result = ratedefCapital * CantonParams.CapitalTaxRateHolding;
            if (!taxesLegalBody.IdealPurpose)
            {
                minimumTax = CantonParams.MinTaxCompany;
            }

            break;
            default:
                break;
        }

        // The rate is taken before participation relief, proration and the minimum tax. Without a
        // ratedef capital the rate is zero, since the tax itself was based on that capital.
        if (round)
        {
            if (ratedefCapital != 0.0m)
            {
                result /= ratedefCapital;
            }
            else
            {
                result = 0.0m;
            }

            return result;
        }

        // The participation share of the tax is cut by BaseRateValue; e.g. tax 1000, participation
        // 0.4 and base rate 0.5 give 600 + 400 * 0.5 = 800.
        if (BaseRateValue > decimal.Zero)
        {
            if (legalBodyType == EnmLegalBodyType.Cooperative || legalBodyType == EnmLegalBodyType.CorporateEntity || legalBodyType == EnmLegalBodyType.InvestmentCompany)
            {
                result = result * (decimal.One - participation) + result * participation * (decimal.One - BaseRateValue);
            }
        }

        // A non-negative day count prorates both tax and minimum over the fiscal year; the default
        // of -1 skips this, and 0 zeroes both.
        if (days >= 0)
        {
            result = result / GetDaysInFiscalYear() * days;
            minimumTax = minimumTax / GetDaysInFiscalYear() * days;
        }

        // Moves the tax from the ratedef capital to the taxable capital; e.g. computed on
        // 2,000,000 with 1,000,000 taxable, it halves.
        if (ratedefCapital != decimal.Zero)
        {
            result = result / ratedefCapital * taxableCapital;
        }

        // Total profit tax is the regular profit plus the special-rate profit, the latter passed
        // as both taxable and ratedef profit, so zero special profit adds nothing.
        decimal profitTax = CalculateLegalBodyTaxG(taxesLegalBody, legalBodyType, taxableProfit, taxableCapital, ratedefProfit, ratedefCapital, paymentsLocal, participation, false);
        profitTax += CalculateLegalBodyTaxG(taxesLegalBody, EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, taxableCapital, specialRateProfit, ratedefCapital, paymentsLocal, participation, false);
        // When the canton credits profit against capital tax, the capital tax is reduced by the
        // profit tax but not below zero. Holding, domiciliary and management companies are
        // excluded.
        if (CantonParams.CreditProfitAgainstCapitalTax
            && legalBodyType != EnmLegalBodyType.HoldingCompany
            && legalBodyType != EnmLegalBodyType.DomiciliaryCompany
            && legalBodyType != EnmLegalBodyType.ManagementCompany)
        {
            result -= profitTax;
            if (result < decimal.Zero)
            {
                result = 0.0m;
            }
        }

        // Tops up only the capital part so that capital plus profit tax reach the minimum; e.g.
        // minimum 500, profit 200 and capital 100 give capital 300.
        if (result + profitTax < minimumTax)
        {
            result = minimumTax - profitTax;
        }

        return result;
    }

    /// <summary>
    /// Progressive assets tax: each scale point is a bracket width X taxed at rate Y, consumed from
    /// the bottom. A point with X of zero or less, or wider than what is left, taxes the remainder
    /// and stops. With points (100000, 0), (200000, 0.001), (0, 0.002), a valuation of 500000 gives
    /// 0 + 200 + 400 = 600, or rate 0.0012 when round is set.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int maritalStatus, decimal valuation, int year, bool round = false)
    {
        decimal tax = 0.0m;
        valuation = ApplyScaleRounding(valuation, EnmScaleType.Assets);
        if (valuation <= 0.0m)
        {
            return 0.0m;
        }

        BracketScale list = ScaleData.FindBracketScale(EnmScaleType.Assets, null, EnmScaleMaritalStatus.All, TaxYear, true);
        decimal remaining = valuation;
        foreach (ScalePoint item in list.Brackets)
        {
            if (remaining >= item.X && item.X > 0.0m)
            {
                tax += item.X * item.Y;
                remaining -= item.X;
                continue;
            }

            tax += remaining * item.Y;
            break;
        }

        tax = round
            ? Math.Round(tax / valuation, 7, MidpointRounding.AwayFromZero)
            : Math.Round(tax, 1, MidpointRounding.AwayFromZero);
        return tax;
    }

    /// <summary>
    /// Pension capital tax rate: the income amount of CalculateAdditionalIncomeC at the rate base,
    /// times a year-dependent factor, divided by the rate base, and never below MinPensionRate. The
    /// rate base may include further payouts, but without round the rate is applied only to the
    /// capital. For example, capital 200000 plus a payout of 100000 gives base 300000; an amount of
    /// 30000 gives 30000 * 0.3 / 300000 = 0.03, so the tax is 6000.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int numPersons, decimal capital, string payoutParams, bool round = false)
    {
        decimal factor;
        if (TaxYear < 2014)
        {
            factor = 0.4m;
        }
        else
        {
            factor = 0.3m;
        }

        if (capital <= decimal.Zero)
        {
            return 0.0m;
        }

        decimal rateBase = capital;
        if (CantonParams.PensionQuotient > 0.0m)
        {
            rateBase += ParseAuszahlungsParam(payoutParams, Level.Three, 1);
        }

        // For couples, a second payout value is added only when the canton cumulates couples'
        // pension capital.
        if (numPersons == 2 && CantonParams.PensionCumulativeCouple)
        {
            rateBase += ParseAuszahlungsParam(payoutParams, Level.Three, 2);
        }

        decimal rate = CalculateAdditionalIncomeC(null, tariff, numPersons, rateBase, 0, 0, false) * factor / rateBase;
        if (rate < CantonParams.MinPensionRate)
        {
            rate = CantonParams.MinPensionRate;
        }

        if (!round)
        {
            return capital * rate;
        }

        return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Scales the income amount by the coefficient from CalculateKindedAmount. Couples use the
    /// average of both spouses' coefficients; e.g. 1.1 and 0.9 give 1.0.
    /// </summary>
    public override decimal CalculateAdditionalIncomeFull(
        TaxesIncomeAdditionalParams taxesAdditionalParams,
        EnmTariffIncomeAssets tariff,
        int numPersons,
        decimal taxableBase,
        string nameMunicipality,
        EnmDenomination denomination,
        EnmDenomination denominationSpouse,
        int numChildrenHalf,
        int numChildrenFull,
        bool firstOption,
        bool secondOption,
        string nameParish = null,
        string nameParishSpouse = null)
    {
        decimal coefficient = CalculateKindedAmount(nameMunicipality, denomination, nameParish, EnmTaxKind.Income);
        if (numPersons != 2)
        {
            return CalculateAdditionalIncomeC(taxesAdditionalParams, tariff, numPersons, taxableBase, numChildrenHalf, numChildrenFull, false) * coefficient;
        }

        decimal coefficientSpouse = CalculateKindedAmount(nameMunicipality, denominationSpouse, nameParishSpouse, EnmTaxKind.Income);
        return CalculateAdditionalIncomeC(taxesAdditionalParams, tariff, numPersons, taxableBase, numChildrenHalf, numChildrenFull, false) * ((coefficient + coefficientSpouse) / 2m);
    }

    /// <summary>
    /// For couples the fixed tax doubles only when the canton levies it per person.
    /// </summary>
    public override decimal GetFixedTax(int numPersons)
    {
        decimal deduction = CantonParams.FixedTax;
        if (numPersons == 2 && CantonParams.FixedTaxPerPerson)
        {
            deduction *= 2m;
        }

        return deduction;
    }

    /// <summary>
    /// Formats the natural- or legal-person rate with invariant culture, times 100 when stored as a
    /// percent (0.115 becomes 11.500 before trimming).
    /// </summary>
    public override string FormatDefaultText(bool extended = false)
    {
        decimal value = (extended ? CantonParams.LegalPersonRate : CantonParams.NaturalPersonRate)
            * (CantonParams.RateInPercent ? 100.0m : 1.0m);
        string text = NumberStringExtensions.TrimTrailingZeros(value.ToString(CultureInfo.InvariantCulture));
        // One asterisk marks a lapsed rate. It is added when both validity years are before the
        // tax year, or when RateValidUntil is set and has passed. Otherwise two asterisks mark a
        // provisional rate.
        if (CantonParams.ValidToYear < TaxYear && CantonParams.RateValidUntil < TaxYear)
        {
            text += "*";
            return text;
        }

        if (CantonParams.RateValidUntil > 0 && CantonParams.RateValidUntil < TaxYear)
        {
            text += "*";
            return text;
        }

        if (CantonParams.ProvisionRateApplies)
        {
            text += "**";
        }

        return text;
    }

    /// <summary>
    /// Source tax on pension capital: a single bracket rate applies to the whole amount. The
    /// reduced tariff uses the married scale and others the unmarried one. The federal source tax
    /// from TaxCalculator for code "CH" is then subtracted, with the result never below zero.
    /// </summary>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal amount)
    {
        decimal tax = default;
        BracketScale scale;
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, EnmScaleMaritalStatus.Married, TaxYear, IsLegalBody);
        }
        else
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, IsLegalBody);
        }

        // A missing scale is logged with the year and raised as InvalidTaxDataException rather
        // than returning zero.
        if (scale == null)
        {
            Logger.ErrorFormat("Scale for pension capital source {0} not found", TaxYear);
            throw new InvalidTaxDataException("Scale for Pension capital source not found");
        }

        decimal thousands = amount / 1000m;
        tax = 0.0m;
        // In later years X is an upper bound in thousands: the first point with amount / 1000 at
        // or below X is used, or else the last point.
        if (TaxYear >= 2013)
        {
            for (int i = 0; i < scale.Brackets.Count; i++)
            {
                ScalePoint point = scale.Brackets[i];
                if (thousands <= point.X || i == scale.Brackets.Count - 1)
                {
                    tax = amount * point.Y;
                    break;
                }
            }
        }
        else
        {
            // In earlier years X is a lower bound on whole thousands of (amount - 1), searched
            // from the top. For example, 50000 gives 49, so a point at 40 wins over one at 50. If
            // no point matches, the tax stays zero.
            thousands = Math.Floor((amount - decimal.One) / 1000m);
            for (int i = scale.Brackets.Count - 1; i >= 0; i--)
            {
                ScalePoint point = scale.Brackets[i];
                if (thousands >= point.X)
                {
                    tax = amount * point.Y;
                    break;
                }
            }
        }

        CantonTaxBase federal = TaxCalculator.GetCantonData(TaxYear, "CH");
        return Math.Max(decimal.Zero, tax - federal.CalculatePensionCapitalSource(tariff, amount));
    }

    /// <summary>
    /// From the first year cutoff on, the result is the DeductionLowIncomes scale rate for the
    /// taxable base, and the other arguments do not enter it.
    /// </summary>
    public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal income, decimal incomeSpouse, decimal assets, decimal taxableBase, decimal additional = 0m, int count = 0)
    {
        if (TaxYear >= 2007)
        {
            return ScaleData.FindBracketScale(EnmScaleType.DeductionLowIncomes, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody).FindRate(taxableBase);
        }

        return base.CalculatePartnershipAmount(partnership, income, incomeSpouse, assets, taxableBase, additional, count);
    }

    /// <summary>
    /// Returns the inheritance allowance only when applies is set; degree does not change the
    /// result.
    /// </summary>
    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship degree, bool applies = false)
    {
        if (applies)
        {
            return CantonParams.InheritanceAllowance;
        }

        return decimal.Zero;
    }

    /// <summary>
    /// Gift or inheritance tax for the canton payee only. The relationship degree picks a rate
    /// column (step) of the multi-rate inheritance scale, and step 0 means no tax.
    /// </summary>
    public override decimal CalculatePayeeTax(
        EnmTaxKind taxKind,
        EnmTaxPayee payee,
        string nameCanton,
        decimal baseDeductionInheritance,
        EnmDegreeOfRelationship degree,
        decimal baseTaxReduction = 0m)
    {
        decimal result = 0.0m;
        if (payee.HasFlag(EnmTaxPayee.Canton) && (taxKind.HasFlag(EnmTaxKind.Gift) || taxKind.HasFlag(EnmTaxKind.Heritage)))
        {
            int step;
            switch (degree)
            {
                case EnmDegreeOfRelationship.Spouse:
                case EnmDegreeOfRelationship.ChildInLaw:
                case EnmDegreeOfRelationship.RegisteredPartner:
                case EnmDegreeOfRelationship.Child:
                case EnmDegreeOfRelationship.Grandchild:
                case EnmDegreeOfRelationship.GreatGrandchild:
                case EnmDegreeOfRelationship.Stepchild:
                case EnmDegreeOfRelationship.StepGrandchild:
                case EnmDegreeOfRelationship.FosterChild:
                    step = 0;
                    break;
                case EnmDegreeOfRelationship.Parent:
                case EnmDegreeOfRelationship.ParentInLaw:
                case EnmDegreeOfRelationship.Stepparent:
                case EnmDegreeOfRelationship.FosterParent:
                    // Parents and their equivalents pay at step 1 in earlier years and are exempt
                    // afterwards.
                    step = TaxYear < 2014 ? 1 : 0;
                    break;
                case EnmDegreeOfRelationship.LifePartner:
                    step = 1;
                    break;
                case EnmDegreeOfRelationship.Sibling:
                case EnmDegreeOfRelationship.SiblingInLaw:
                case EnmDegreeOfRelationship.Grandparent:
                case EnmDegreeOfRelationship.HalfSibling:
                    step = 2;
                    break;
                default:
                    step = 3;
                    break;
            }

            if (step > 0)
            {
                decimal preLimit = 0.0m;
                decimal remainder = baseDeductionInheritance;
                // Same bracket walk as the assets tariff, using the chosen column; e.g. base
                // 120000 with points (100000, 0.1) and (0, 0.15) gives 10000 + 3000 = 13000.
                foreach (MultiRateScalePoint element in
                         ScaleData.FindItemScale(EnmScaleType.Inheritance, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody)
                             .Items)
                {
                    if (remainder >= element.X && element.X > 0.0m)
                    {
                        preLimit += element.X * element.GetYValue(step);
                        remainder -= element.X;
                        continue;
                    }

                    preLimit += remainder * element.GetYValue(step);
                    break;
                }

                result += preLimit;
            }
        }

        // Totals under 50 are waived, and an untaxed case returns zero here as well.
        if (result < 50m)
        {
            return decimal.Zero;
        }

        return result;
    }

    /// <summary>
    /// Caps combined assets and income taxes against net income and spreads the resulting reduction
    /// over canton, municipality and parish assets taxes in results. It needs a later tax year, a
    /// net income, and either given income taxes or both taxable and ratedef income.
    /// </summary>
    public override decimal CalculateAssetsDeduction(TaxesAssetsParams @params, TaxesAssetsResults results, decimal taxableAssetsIndicator)
    {
        decimal result = decimal.Zero;
        if (@params.AdditionalParams == null)
        {
            return result;
        }

        if (TaxYear < 2014 || !@params.AdditionalParams.NetIncome.HasValue)
        {
            return result;
        }

        if (!@params.AdditionalParams.IncomeTaxes.HasValue
            && (!@params.AdditionalParams.TaxableIncome.HasValue || !@params.AdditionalParams.RatedefIncome.HasValue))
        {
            return result;
        }

        decimal assetsTaxes = results.CantonTax + results.MunicipalityTax + results.ParishTaxTotal;
        decimal ratedefAssetsTaxes = assetsTaxes;
        if (ratedefAssetsTaxes == decimal.Zero)
        {
            return decimal.Zero;
        }

        // Rescales assets taxes from the taxable to the ratedef assets, both shifted by the
        // indicator; equal bases or a zero divisor leave them unchanged.
        if (@params.RatedefAssets != @params.TaxableAssets && @params.TaxableAssets + taxableAssetsIndicator != decimal.Zero)
        {
            ratedefAssetsTaxes = ratedefAssetsTaxes / (@params.TaxableAssets + taxableAssetsIndicator) * (@params.RatedefAssets + taxableAssetsIndicator);
        }

        decimal incomeTaxes;
        if (!@params.AdditionalParams.IncomeTaxes.HasValue)
        {
            // Without given income taxes, they are computed through TaxCalculator.TaxesIncome from
            // the taxable and ratedef income with this request's place, tariff and family data.
            var incomeParams = new TaxesIncomeParams(@params.Year, @params.ShortnameCanton, @params.NameMunicipality, @params.NumPersons, @params.Tariff, @params.Tariff, decimal.Zero, @params.AdditionalParams.TaxableIncome.Value, @params.NumChildrenHalf, @params.Denomination, @params.DenominationSpouse, @params.NameParish, @params.NameParishSpouse, @params.NumChildren, 0.0m, null, false, decimal.Zero, @params.AdditionalParams.RatedefIncome.Value, decimal.Zero, decimal.Zero, true, null, false, false, false, false, EnmTaxPayee.All);
            incomeTaxes = TaxCalculator.TaxesIncome(incomeParams).CantonMunicipalityParishTaxTotal;
        }
        else
        {
            incomeTaxes = Math.Max(decimal.Zero, @params.AdditionalParams.IncomeTaxes.Value);
        }

        decimal ratedefIncomeTaxes = incomeTaxes;
        if (@params.AdditionalParams.TaxableIncome.GetValueOrDefault() != decimal.Zero && @params.AdditionalParams.RatedefIncome.GetValueOrDefault() != decimal.Zero)
        {
            ratedefIncomeTaxes = ratedefIncomeTaxes / @params.AdditionalParams.TaxableIncome.GetValueOrDefault() * @params.AdditionalParams.RatedefIncome.GetValueOrDefault();
        }

        // The cap is 70% of net income, raised to half the ratedef assets taxes. A cap at or above
        // the combined ratedef taxes, or a negative cap, gives no reduction.
        decimal limit = @params.AdditionalParams.NetIncome.Value * 0.7m;
        if (limit < ratedefAssetsTaxes * 0.5m)
        {
            limit = ratedefAssetsTaxes * 0.5m;
        }

        if (limit > ratedefAssetsTaxes + ratedefIncomeTaxes || limit < decimal.Zero)
        {
            return decimal.Zero;
        }

        // The result is zero or negative, the excess over the cap mapped onto actual taxes. For
        // example, net 10000 gives cap 7000; assets taxes 3000 and income taxes 6000 give -2000,
        // so the factor is about -0.667 and a canton tax of 1500 is reduced by 1000.
        result = (limit - ratedefAssetsTaxes - ratedefIncomeTaxes) / (ratedefAssetsTaxes + ratedefIncomeTaxes) * (assetsTaxes + incomeTaxes);
        decimal factor = result / assetsTaxes;
        results.CantonReduction = Math.Round(factor * results.CantonTax, 1, MidpointRounding.AwayFromZero);
        // Math.Max keeps each tax from going below zero, while the recorded reduction and the
        // returned sum keep the full rounded share.
        results.CantonTax += Math.Max(-results.CantonTax, results.CantonReduction);
        results.MunicipalityReduction = Math.Round(factor * results.MunicipalityTax, 1, MidpointRounding.AwayFromZero);
        results.MunicipalityTax += Math.Max(-results.MunicipalityTax, results.MunicipalityReduction);
        results.ParishReduction = Math.Round(factor * results.ParishTaxTotal, 1, MidpointRounding.AwayFromZero);
        results.ParishTaxTotal += Math.Max(-results.ParishTaxTotal, results.ParishReduction);
        result = results.CantonReduction + results.MunicipalityReduction + results.ParishReduction;
        return result;
    }

    /// <summary>
    /// Low-income relief, applied only when the canton's taxable and ratedef incomes are equal. It
    /// works out a capped total tax and distributes it over canton, municipality and parish by
    /// coefficient, returning the amount removed.
    /// </summary>
    public override decimal CalculateIncomeDeduction(TaxesIncomeParams @params, TaxesIncomeResults results, decimal estateBasis)
    {
        decimal result = 0.0m;
        if (@params.TaxableIncomeCanton != @params.RatedefIncomeCanton)
        {
            return result;
        }

        decimal number2 = results.CantonCoefficient + results.MunicipalityCoefficient;
        decimal parishCoefficient = CalculateCoefficientSum(@params.NameMunicipality, @params.NumPersons, @params.Denomination, @params.DenominationSpouse, @params.NameParish, @params.NameParishSpouse);
        number2 += parishCoefficient;
        // The lookup starts from taxable income plus estate basis, floored to 100. The upward
        // range then starts from the first range's Upper.
        TaxBaseRange range = CalculateEstateTaxBase(Math.Floor((@params.TaxableIncomeCanton + estateBasis) / 100m) * 100m, false);
        TaxBaseRange upperRange = CalculateEstateTaxBase(range.Upper, true);
        // Gives up when the two ranges do not step down, or either Upper is zero, as in earlier
        // years where CalculateEstateTaxBase returns zeros.
        if (upperRange.Lower >= range.Lower || range.Upper == decimal.Zero || upperRange.Upper == decimal.Zero)
        {
            return result;
        }

        decimal deduction = CalculateAdditionalIncomeC(@params.AdditionalParams, @params.Tariff, @params.NumPersons, upperRange.Upper, @params.NumChildren, 0, false);
        // Relief applies only when the unit tax above the deduction, times all coefficients,
        // exceeds the gap between the two range bounds. The capped total is then the deduction
        // times the coefficients plus that gap.
        if ((results.CantonUnitaryTax - deduction) * number2 > range.Lower - upperRange.Lower)
        {
            decimal total = Math.Round(deduction * number2 + range.Lower - upperRange.Lower, 1, MidpointRounding.AwayFromZero);
            // Each reduction is the new share, rounded to 0.1, minus the old tax, so it is
            // negative when tax falls.
            results.CantonReduction = Math.Round(total / number2 * results.CantonCoefficient, 1, MidpointRounding.AwayFromZero) - results.CantonTax;
            results.CantonTax += results.CantonReduction;
            results.MunicipalityReduction = Math.Round(total / number2 * results.MunicipalityCoefficient, 1, MidpointRounding.AwayFromZero) - results.MunicipalityTax;
            results.MunicipalityTax += results.MunicipalityReduction;
            results.ParishReduction = Math.Round(total / number2 * parishCoefficient, 1, MidpointRounding.AwayFromZero) - results.ParishTaxTotal;
            results.ParishTaxTotal += results.ParishReduction;
            result = Math.Round(results.CantonUnitaryTax * number2 - total, 1, MidpointRounding.AwayFromZero);
        }

        return result;
    }

    /// <summary>
    /// Looks up DeductionLowIncomes points with a positive Y. Downward: the first X with amount + Y
    /// at or below X gives Upper = amount and Lower = amount + Y. Upward: the last X below amount +
    /// Y gives Lower = X floored to 100 and Upper = Lower - Y. If nothing matches, both equal the
    /// amount. For example, 30000 with point (40000, 5000) downward gives Upper 30000 and Lower
    /// 35000.
    /// </summary>
    private TaxBaseRange CalculateEstateTaxBase(decimal taxableAmount, bool isUpward)
    {
        TaxBaseRange result = new TaxBaseRange(decimal.Zero, decimal.Zero);
        if (TaxYear < 2007)
        {
            return result;
        }

        BracketScale list = ScaleData.FindBracketScale(EnmScaleType.DeductionLowIncomes, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
        ScalePoint cNulleableData = isUpward
            ? list.Brackets.FindLast(n => taxableAmount + n.Y > n.X && n.Y > decimal.Zero)
            : list.Brackets.Find(n => taxableAmount + n.Y <= n.X && n.Y > decimal.Zero);
        if (cNulleableData != null)
        {
            if (isUpward)
            {
                result.Lower = Math.Floor(cNulleableData.X / 100m) * 100m;
                result.Upper = result.Lower - cNulleableData.Y;
            }
            else
            {
                result.Upper = taxableAmount;
                result.Lower = result.Upper + cNulleableData.Y;
            }
        }
        else
        {
            result.Lower = taxableAmount;
            result.Upper = taxableAmount;
        }

        return result;
    }

    /// <summary>
    /// Value pair returned by CalculateEstateTaxBase; Lower is set from the scale point and may
    /// exceed Upper.
    /// </summary>
    private struct TaxBaseRange
    {
        internal decimal Lower;
        internal decimal Upper;

        internal TaxBaseRange(decimal lower, decimal upper)
        {
            Lower = lower;
            Upper = upper;
        }
    }
}
