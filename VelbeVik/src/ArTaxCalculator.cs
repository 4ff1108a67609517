/*
 * Computes canton-level tax amounts or rate coefficients for the code "AR" by overriding hooks of
 * CantonTaxBase for income, assets, pension capital, property gains, gifts and inheritances, and
 * legal-body profit and capital taxes. Many calculations first pass their inputs through
 * ApplyScaleRounding, then either walk a bracket scale from ScaleData for TaxYear or multiply by a
 * rate from CantonParams. Several methods take returnCoefficient and then return tax divided by
 * its base instead of an amount. The legal-body methods build on one another:
 * CalculateLegalBodyTaxH computes capital tax and calls CalculateLegalBodyTaxG for the profit tax
 * it may credit. CalculateLegalBodyTaxD and CalculateLegalBodyTaxF scale H's result by cantonal or
 * municipal rates, and CalculateLegalBodyTaxE scales G's result.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using VelbeVik;

internal class ArTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// The canton code "AR" is fixed here; year, scale changes, the conservative flag and the
    /// TaxCalculator pass straight to the base constructor.
    /// </summary>
    public ArTaxCalculator(int year, XElement scaleChanges, bool isConservativeCalculation, TaxCalculator taxCalculator)
        : base("AR", year, scaleChanges, isConservativeCalculation, taxCalculator)
    {
    }

    /// <summary>
    /// Negative amounts clamp to zero before any other rule, so callers that test for &lt;= 0
    /// afterward see 0 rather than a negative. Flat-rate setups keep the amount unrounded, pension
    /// capital goes to DateMath.FloorToMultiple with 100, and every other scale type defers to the
    /// base rounding.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal amount, EnmScaleType scaleType)
    {
        if (amount < 0)
        {
            return 0;
        }

        if (IsFlatRate)
        {
            return amount;
        }

        if (scaleType == EnmScaleType.PensionCapital)
        {
            return DateMath.FloorToMultiple(amount, 100);
        }

        return base.ApplyScaleRounding(amount, scaleType);
    }

    /// <summary>
    /// Progressive income tax over a bracket scale: the Reduced tariff selects the married scale,
    /// any other tariff the unmarried one.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int period, decimal taxBase, int numOfTaxpayers, int months, bool returnCoefficient)
    {
        taxBase = ApplyScaleRounding(taxBase, EnmScaleType.Income);

        if (taxBase <= 0)
        {
            return 0.0m;
        }

        decimal remaining = taxBase;

        BracketScale scale;
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.Married, TaxYear, true);
        }
        else
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.Unmarried, TaxYear, true);
        }

        decimal tax = 0.0m;
        // Each point gives a bracket width X and a rate Y. A full bracket adds X*Y and consumes X.
        // A point with X of zero replaces the running total with the whole base times Y and stops.
        // Otherwise the remainder is taxed at Y and the walk stops. Example: points (1000, 0.01)
        // and (2000, 0.02) with base 2500 give 1000*0.01 = 10, leaving 1500, then 1500*0.02 = 30,
        // so the tax is 40.
        foreach (ScalePoint point in scale.Brackets)
        {
            if (remaining >= point.X && 0 < point.X)
            {
                tax += point.X * point.Y;
                remaining -= point.X;
                continue;
            }

            if (point.X == 0)
            {
                tax = taxBase * point.Y;
                break;
            }

            tax += remaining * point.Y;
            break;
        }

        // Amounts round to one decimal place and coefficients to six, both away from zero. taxBase
        // is positive here, so the division is defined.
        if (!returnCoefficient)
        {
            return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
        }

        return Math.Round(tax / taxBase, 6, MidpointRounding.AwayFromZero);
    }

    //daň zo zisku
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType, decimal netProfit, decimal capital, decimal taxableProfit, decimal taxableCapital, decimal specialRateShare, decimal reducedShare, bool returnCoefficient)
    {
        // Both profit figures are rounded with the Profit scale first, so negatives become zero
        // before the ideal-purpose limit check on taxable profit.
        netProfit = ApplyScaleRounding(netProfit, EnmScaleType.Profit);
        taxableProfit = ApplyScaleRounding(taxableProfit, EnmScaleType.Profit);

        if (IsWithinLimit(taxesLegalBodiesParams.IdealPurpose, taxableProfit))
        {
            return 0.0m;
        }

        if (netProfit <= 0 || taxableProfit <= 0)
        {
            return 0.0m;
        }

        decimal result;
        // The rate applies to netProfit, not taxableProfit. taxableProfit only gates the limit
        // check and the association threshold.
        decimal taxBaseForProfitTaxMoney = netProfit * CantonParams.ProfitTaxRate;

        switch (legalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // Special-rate bodies route the same product through CalculateWithPeriodFactor,
                // which receives the profit and a deferred computation of the amount.
                result = CalculateWithPeriodFactor(netProfit, () => taxBaseForProfitTaxMoney);
                break;

            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                result = taxBaseForProfitTaxMoney;
                break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
                // Associations, foundations and other bodies pay only when taxable profit reaches
                // MinProfitAssociation. From 2019 they use the general rate; earlier years use
                // ProfitTaxRateAssociation.
                if (taxableProfit >= CantonParams.MinProfitAssociation)
                {
                    if (TaxYear >= 2019) //dane za rok 2019+
                    {
                        result = taxBaseForProfitTaxMoney;
                    }
                    else
                    {
                        result = netProfit * CantonParams.ProfitTaxRateAssociation;
                    }
                }
                else
                {
                    result = 0.0m;
                }
                break;

            case EnmLegalBodyType.HoldingCompany:
                result = 0.0m;
                break;

            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (TaxYear >= 2019) //dane za rok 2019+
                {
                    result = taxBaseForProfitTaxMoney;
                }
                else
                {
                    result = netProfit * CantonParams.ProfitTaxRateKkdg;
                }
                break;

            default:
                result = 0.0m;
                break;
        }

        // A coefficient divides by netProfit, which is positive at this point, and skips the share
        // reduction. Amounts for every type except the special-rate one keep only the normal part:
        // a tax of 10,000 with specialRateShare 0.25 gives 7,500. The special-rate amount stays
        // whole because CalculateLegalBodyTaxH calls this method a second time for the
        // special-rate profit.
        if (returnCoefficient)
        {
            result /= netProfit;
        }
        else if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
        {
            result *= 1 - specialRateShare; //normal part if special rate
        }

        return result;
    }

    /// <summary>
    /// Starts from a base rate of 0.3, lowers it for long ownership and raises it for short
    /// ownership. The result is either the rate or the rate times gain.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal gain, int ownershipYears, int ownershipMonths = 0, bool useAlternativeScale = false, int variant = 0, decimal correction = 1m, decimal discount = 1m, bool returnCoefficient = false)
    {
        if (gain <= 0)
        {
            return 0.0m;
        }

        decimal rate = 0.3m;

        // Reduction is 0.025 per full year beyond 10, capped at 0.5, so 14 years give 0.1 and 30
        // or more years hit the cap. With 14 years and no increment the rate is 0.3 * 0.9 = 0.27.
        decimal reduction;
        if (ownershipYears < 10)
        {
            reduction = 0.0m;
        }
        else
        {
            reduction = (ownershipYears - 10) * 0.025m;
            if (reduction > 0.5m)
            {
                reduction = 0.5m;
            }
        }

        // Under four years, the increment comes from the PropertyGainIncrement scale, looked up by
        // total months held; 2 years and 5 months look up 29.
        decimal increment;
        if (ownershipYears < 4)
        {
            increment = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, null, EnmScaleMaritalStatus.All, TaxYear, true).FindRate(ownershipYears * 12 + ownershipMonths);
        }
        else
        {
            increment = 0.0m;
        }

        rate = rate * (1 - reduction) * (1 + increment);

        if (!returnCoefficient)
        {
            return rate * gain;
        }

        return rate;
    }

    /// <summary>
    /// Returns zero for any input. The named variant below reaches the base implementation directly
    /// instead.
    /// </summary>
    public override decimal CalculateAdjustedAmount(decimal amount, bool isMarried, bool returnCoefficient)
    {
        return 0;
    }

    /// <summary>
    /// Delegates to the base CalculateAdjustedAmount, bypassing the zero override above, and always
    /// asks for an amount rather than a coefficient.
    /// </summary>
    public override decimal CalculateNamedAmount(string municipality, decimal amount, bool isMarried, bool returnCoefficient)
    {
        return base.CalculateAdjustedAmount(amount, isMarried, false);
    }

    /// <summary>
    /// Capital tax for legal bodies. The reduction, day proration, rescaling to capital, minimum
    /// tax and profit-tax credit are applied in that order. The ideal-purpose limit is checked
    /// against taxable capital, or against capital when taxable capital rounds to zero.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType, decimal netProfit, decimal capital, decimal netProfitAtSpecialRate = 0m, decimal taxableProfit = 0m, decimal taxableCapital = 0m, decimal specialRateShare = 0m, decimal reducedShare = 0m, int days = -1, bool returnCoefficient = false)
    {
        capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
        taxableCapital = ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);

        if (IsWithinSecondLimit(taxesLegalBodiesParams.IdealPurpose, taxableCapital == 0 ? capital : taxableCapital))
        {
            return 0.0m;
        }

        // Companies use CapitalTaxRate. Associations and similar bodies use the same rate only
        // from MinCapitalAssociation; below it they return zero at once, skipping the minimum tax.
        // Holding, domiciliary and management companies use CapitalTaxRateHolding.
        decimal capitalTax;
        switch (legalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                capitalTax = taxableCapital * CantonParams.CapitalTaxRate;
                break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (taxableCapital >= CantonParams.MinCapitalAssociation)
                {
                    capitalTax = taxableCapital * CantonParams.CapitalTaxRate;
                }
                else
                {
                    return 0.0m;
                }
                break;

            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                capitalTax = taxableCapital * CantonParams.CapitalTaxRateHolding;
                break;

            default:
                capitalTax = 0.0m;
                break;
        }

        // A minimum tax exists only from 2024. Earlier years start from zero, so the later floor
        // has no effect.
        decimal minimumTax;
        if (TaxYear >= 2024)
        {
            minimumTax = CantonParams.MinTaxCompany;
        }
        else
        {
            minimumTax = 0.0m;
        }

        // Coefficients return before reduction, proration, minimum and credit, so they reflect the
        // bare rate per unit of taxable capital. A zero taxable capital yields 0 instead of
        // dividing.
        if (returnCoefficient)
        {
            if (taxableCapital != 0.0m)
            {
                capitalTax /= taxableCapital;
            }
            else
            {
                capitalTax = 0;
            }
            return capitalTax;
        }

        // With a positive BaseRateValue, the reducedShare part of the tax is cut by that fraction:
        // tax 1,000, share 0.4 and value 0.5 give 600 + 200 = 800.
        if (BaseRateValue > 0)
        {
            capitalTax = capitalTax * (1 - reducedShare) + capitalTax * reducedShare * (1 - BaseRateValue);
        }

        // A non-negative days value prorates both the tax and the minimum over
        // GetDaysInFiscalYear; the default of -1 means a whole year. If that method returns 360,
        // then 180 days halve both.
        if (days >= 0)
        {
            capitalTax = capitalTax / GetDaysInFiscalYear() * days;
            minimumTax = minimumTax / GetDaysInFiscalYear() * days;
        }

        // Taxable capital is the rate base, and the result is rescaled to total capital: tax 500
        // on taxable 50,000 with capital 80,000 becomes 800.
        if (taxableCapital != 0)
        {
            capitalTax = capitalTax / taxableCapital * capital;
        }

        // Profit tax is computed twice. Normal profit uses the body's own type, and G removes the
        // special-rate share from it. netProfitAtSpecialRate uses the special-rate type and is
        // passed as both net and taxable profit.
        decimal profitTax = CalculateLegalBodyTaxG(taxesLegalBodiesParams, legalBodyType, netProfit, capital, taxableProfit, taxableCapital, specialRateShare, reducedShare, false);
        profitTax += CalculateLegalBodyTaxG(taxesLegalBodiesParams, EnmLegalBodyType.LegalBodyAtSpecialRate, netProfitAtSpecialRate, capital, netProfitAtSpecialRate, taxableCapital, specialRateShare, reducedShare, false);

        // The minimum is enforced before the credit. When CreditProfitAgainstCapitalTax is set,
        // profit tax can therefore reduce even the minimum, down to zero but not below.
        if (capitalTax < minimumTax)
        {
            capitalTax = minimumTax;
        }

        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            capitalTax -= profitTax;
            if (capitalTax < 0)
            {
                capitalTax = 0.0m;
            }
        }

        return capitalTax;
    }

    /// <summary>
    /// Asset tax from the single Assets scale for all marital statuses, so tariff, period and the
    /// number of taxpayers do not change the scale. Amounts round to one decimal place and
    /// coefficients to seven.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int period, decimal assets, int numOfTaxpayers, bool returnCoefficient = false)
    {
        assets = ApplyScaleRounding(assets, EnmScaleType.Assets);

        if (assets <= 0)
        {
            return 0.0m;
        }

        decimal tax = ScaleData.FindBracketScale(EnmScaleType.Assets, null, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(assets, 1.0m, false);

        if (!returnCoefficient)
        {
            return Math.Round(tax, 1, MidpointRounding.AwayFromZero);
        }

        return Math.Round(tax / assets, 7, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int numOfPersons, decimal pensionCapital, string payoutParameters, bool returnCoefficient = false)
    {
        // Pension capital is floored through the PensionCapital rounding. The Reduced tariff then
        // selects the married scale, and any other tariff the unmarried one.
        pensionCapital = ApplyScaleRounding(pensionCapital, EnmScaleType.PensionCapital);

        if (pensionCapital <= 0)
        {
            return 0.0m;
        }

        decimal tax;
        BracketScale scale;
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.PensionCapital, null, EnmScaleMaritalStatus.Married, TaxYear, true);
        }
        else
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.PensionCapital, null, EnmScaleMaritalStatus.Unmarried, TaxYear, true);
        }

        // Before 2008, a deduction base comes from the PensionRateTable entry, using persons,
        // capital and payout parameters, and a zero base means no tax. Unlike
        // CalculateAdditionalIncomeC, a zero-width point is not flat here: it taxes the whole
        // remainder at its rate and stops.
        if (TaxYear < 2008)
        {
            decimal deductionBase = PensionDeductionRegistry.FindYear(CantonParams.PensionRateTable).ComputeDeductionAmount(numOfPersons, pensionCapital, payoutParameters, 100.0m);
            if (deductionBase == 0.0m)
            {
                return 0.0m;
            }

            decimal rate = 0;
            decimal remaining = deductionBase;
            foreach (ScalePoint point in scale.Brackets)
            {
                if (remaining >= point.X && point.X > 0)
                {
                    rate += point.X * point.Y;
                    remaining -= point.X;
                    continue;
                }

                rate += remaining * point.Y;
                break;
            }

            // The bracket sum becomes an average rate for the whole capital: 450 over a base of
            // 10,000 gives 0.045, so capital of 50,000 bears 2,250.
            rate = Math.Round(rate / deductionBase, 6, MidpointRounding.AwayFromZero);
            tax = pensionCapital * rate;
        }
        else
        {
            // From 2008, earlier payouts read from payoutParameters can be added to widen the
            // amount the scale sees. This happens when cumulative years are configured and, for
            // two persons, under the couple setting. The scale tax is then scaled back to this
            // capital: with 100,000 plus 50,000 and a scale tax of 9,000 on 150,000, the result is
            // 9,000 / 150,000 * 100,000 = 6,000.
            decimal taxableAmount = pensionCapital;
            if (CantonParams.PensionCumulativeYears > 0)
            {
                taxableAmount += CantonTaxBase.ParseAuszahlungsParam(payoutParameters, Level.One, 1);
            }

            if (numOfPersons == 2 && CantonParams.PensionCumulativeCouple)
            {
                taxableAmount += CantonTaxBase.ParseAuszahlungsParam(payoutParameters, Level.One, 2);
            }

            tax = scale.CalculateTax(taxableAmount, 1.0m, false) / taxableAmount * pensionCapital;
        }

        // Amounts round to two decimal places and coefficients to six.
        if (!returnCoefficient)
        {
            return Math.Round(tax, 2, MidpointRounding.AwayFromZero);
        }

        return Math.Round(tax / pensionCapital, 6, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal amount)
    {
        // Source-taxed pension capital is a flat PensionTaxRate share of the amount, whatever the
        // tariff.
        return amount * CantonParams.PensionTaxRate;
    }

    public override decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType, decimal netProfit, decimal capital, string municipality, decimal taxableProfit = 0m, decimal taxableCapital = 0m, decimal specialRateShare = 0m, decimal reducedShare = 0m)
    {
        return 0.0m;
    }

    public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType, decimal netProfit, decimal capital, string municipality, decimal netProfitAtSpecialRate = 0m, decimal taxableProfit = 0m, decimal taxableCapital = 0m, decimal specialRateShare = 0m, decimal reducedShare = 0m, int days = -1)
    {
        return 0.0m;
    }

    public override decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets tariff, int numOfPersons, decimal pensionCapital, string municipality, string payoutParameters)
    {
        // Scales the pension capital amount from CalculateTariffByCode by the NaturalPersonRate
        // multiplier.
        return CalculateTariffByCode(tariff, numOfPersons, pensionCapital, payoutParameters, false) * CantonParams.NaturalPersonRate;
    }

    public override string FormatDefaultText(bool legalBodies = false)
    {
        string text = null;
        decimal value;

        // For legal bodies, the text is the corporate-entity profit rate and capital rate joined
        // by a slash, each multiplied by 100 when RateInPercent is set and passed through
        // TrimTrailingZeros.
        if (legalBodies)
        {
            value = GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
            string profitText = NumberStringExtensions.TrimTrailingZeros(value.ToString(CultureInfo.InvariantCulture));
            string separator = "/";
            value = GetLegalBodyTaxRate(EnmTaxKindLegal.Capital, EnmLegalBodyType.CorporateEntity) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
            return profitText + separator + NumberStringExtensions.TrimTrailingZeros(value.ToString(CultureInfo.InvariantCulture));
        }

        value = CantonParams.NaturalPersonRate * (CantonParams.RateInPercent ? 100.0m : 1.0m);
        text = NumberStringExtensions.TrimTrailingZeros(value.ToString(CultureInfo.InvariantCulture));

        // One asterisk is added when RateValidUntil is before the tax year and either ValidToYear
        // is also earlier or RateValidUntil is above zero. Two asterisks are added otherwise, when
        // ProvisionRateApplies. The two marks never combine, and a RateValidUntil of 0 counts only
        // when ValidToYear is before TaxYear.
        if (CantonParams.RateValidUntil < TaxYear && (CantonParams.ValidToYear < TaxYear || CantonParams.RateValidUntil > 0))
        {
            text += "*";
        }
        else if (CantonParams.ProvisionRateApplies)
        {
            text += "**";
        }

        return text;
    }

    /// <summary>
    /// Legal-body text uses GetLegalBodyRate for the given municipality. Natural-person text uses
    /// that municipality's IncomeRate, and an unknown name yields an empty string. The provisional
    /// mark is checked before the outdated one, the reverse of FormatDefaultText's order.
    /// </summary>
    public override string FormatText(string municipality, bool legalBodies = false)
    {
        if (legalBodies)
        {
            decimal profitRate = GetLegalBodyRate(municipality, EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
            decimal capitalRate = GetLegalBodyRate(municipality, EnmTaxKindLegal.Capital, EnmLegalBodyType.CorporateEntity) * (CantonParams.RateInPercent ? 100.0m : 1.0m);
            string profitText = NumberStringExtensions.TrimTrailingZeros(profitRate.ToString(CultureInfo.InvariantCulture));
            string capitalText = NumberStringExtensions.TrimTrailingZeros(capitalRate.ToString(CultureInfo.InvariantCulture));
            return profitText + "/" + capitalText;
        }

        MunicipalityData foundMunicipality = CantonData.FindByName(municipality);
        if (foundMunicipality == null)
        {
            return string.Empty;
        }

        decimal multiplier = foundMunicipality.TaxRates.IncomeRate * (CantonParams.RateInPercent ? 100.0m : 1.0m);
        string text = NumberStringExtensions.TrimTrailingZeros(multiplier.ToString(CultureInfo.InvariantCulture));

        if (foundMunicipality.TaxRates.IsProvisional)
        {
            text += "**";
        }
        else if (foundMunicipality.TaxRates.ToYear < TaxYear)
        {
            text += "*";
        }

        return text;
    }

    public override decimal ApplyCapitalRate(decimal amount, EnmLegalBodyType legalBodyType)
    {
        // Returns NaturalPersonRate regardless of amount and type.
        return CantonParams.NaturalPersonRate;
    }

    /// <summary>
    /// From 2008, companies and special-rate bodies get a multiplier of 1, and from 2019
    /// associations and similar bodies do too. Everything else, including holding companies, falls
    /// back to NaturalPersonRate. CalculateLegalBodyTaxE returns zero for the same type and year
    /// groups.
    /// </summary>
    public override decimal GetDefaultLegalRate(EnmLegalBodyType legalBodyType)
    {
        if (TaxYear >= 2008)
        {
            switch (legalBodyType)
            {
                case EnmLegalBodyType.CorporateEntity:
                case EnmLegalBodyType.Cooperative:
                case EnmLegalBodyType.InvestmentCompany:
                case EnmLegalBodyType.ManagementCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.LegalBodyAtSpecialRate:
                    return 1m;
            }
        }

        if (TaxYear >= 2019)
        {
            switch (legalBodyType)
            {
                case EnmLegalBodyType.Association:
                case EnmLegalBodyType.Foundation:
                case EnmLegalBodyType.OtherLegalBody:
                case EnmLegalBodyType.CollectiveCapitalInvestments:
                    return 1m;
            }
        }

        return CantonParams.NaturalPersonRate;
    }

    public override decimal CalculateLegalBodyTaxD(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType, decimal netProfit, decimal capital, decimal netProfitAtSpecialRate = 0m, decimal taxableProfit = 0m, decimal taxableCapital = 0m, decimal specialRateShare = 0m, decimal reducedShare = 0m, int days = -1)
    {
        // Cantonal capital tax is H's amount times NaturalPersonRate. H already applied the
        // minimum from 2024; this method adds its own minimum only before 2024, and never for
        // ideal-purpose bodies.
        decimal capitalTax = CalculateLegalBodyTaxH(taxesLegalBodiesParams, legalBodyType, netProfit, capital, netProfitAtSpecialRate, taxableProfit, taxableCapital, specialRateShare, reducedShare, days, false);

        switch (legalBodyType)
        {
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (taxableCapital < CantonParams.MinCapitalAssociation)
                {
                    return 0.0m;
                }
                break;
        }

        // The earlier-year minimum is prorated by days exactly as in H.
        decimal minimumTax = taxesLegalBodiesParams.IdealPurpose ? 0.0m : TaxYear < 2024 ? CantonParams.MinTaxCompany : 0m;
        if (days >= 0)
        {
            minimumTax = minimumTax / GetDaysInFiscalYear() * days;
        }

        // Holding, management and domiciliary companies take the larger of H's unscaled tax and
        // the minimum.
        switch (legalBodyType)
        {
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
                return Math.Max(capitalTax, minimumTax);
        }

        // Other bodies pay the whole minimum when the tax under both combined rates does not
        // exceed it. For example, tax 100 with rates 0.5 and 1.2 gives 170, which is under a
        // minimum of 200, so 200 is returned. CalculateLegalBodyTaxF makes the same comparison
        // with a strict bound and returns zero below it.
        if (capitalTax * (CantonParams.LegalPersonMunicipalRate + CantonParams.NaturalPersonRate) <= minimumTax)
        {
            return minimumTax;
        }

        return capitalTax * CantonParams.NaturalPersonRate;
    }

    public override decimal GetProfitRate(string municipality)
    {
        return 0.0m;
    }

    public override decimal CalculateLegalBodyTaxE(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType, decimal netProfit, decimal capital, string municipality, decimal taxableProfit = 0m, decimal taxableCapital = 0m, decimal specialRateShare = 0m, decimal reducedShare = 0m)
    {
        // Municipal profit tax is zero for the type and year groups that GetDefaultLegalRate maps
        // to 1. For other types, G's amount is multiplied by LegalPersonMunicipalRate.
        if (TaxYear >= 2008)
        {
            switch (legalBodyType)
            {
                case EnmLegalBodyType.CorporateEntity:
                case EnmLegalBodyType.Cooperative:
                case EnmLegalBodyType.InvestmentCompany:
                case EnmLegalBodyType.ManagementCompany:
                case EnmLegalBodyType.DomiciliaryCompany:
                case EnmLegalBodyType.LegalBodyAtSpecialRate:
                    return 0.0m;
            }
        }

        if (TaxYear >= 2019)
        {
            switch (legalBodyType)
            {
                case EnmLegalBodyType.Association:
                case EnmLegalBodyType.Foundation:
                case EnmLegalBodyType.OtherLegalBody:
                case EnmLegalBodyType.CollectiveCapitalInvestments:
                    return 0.0m;
            }
        }

        return CalculateLegalBodyTaxG(taxesLegalBodiesParams, legalBodyType, netProfit, capital, taxableProfit, taxableCapital, specialRateShare, reducedShare, false) * CantonParams.LegalPersonMunicipalRate;
    }

    public override decimal CalculateLegalBodyTaxF(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType, decimal netProfit, decimal capital, string municipality, decimal netProfitAtSpecialRate = 0m, decimal taxableProfit = 0m, decimal taxableCapital = 0m, decimal specialRateShare = 0m, decimal reducedShare = 0m, int days = -1)
    {
        // Municipal capital tax is H's amount times LegalPersonMunicipalRate, and zero for
        // holding, management and domiciliary companies. H runs twice with identical arguments,
        // once for the minimum comparison and once for the result.
        switch (legalBodyType)
        {
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
                return 0;
        }

        decimal minimumTax = taxesLegalBodiesParams.IdealPurpose ? 0.0m : TaxYear < 2024 ? CantonParams.MinTaxCompany : 0m;
        if (days >= 0)
        {
            minimumTax = minimumTax / GetDaysInFiscalYear() * days;
        }

        if (CalculateLegalBodyTaxH(taxesLegalBodiesParams, legalBodyType, netProfit, capital, netProfitAtSpecialRate, taxableProfit, taxableCapital, specialRateShare, reducedShare, days, false) * (CantonParams.LegalPersonMunicipalRate + CantonParams.NaturalPersonRate) < minimumTax)
        {
            return 0.0m;
        }

        return CalculateLegalBodyTaxH(taxesLegalBodiesParams, legalBodyType, netProfit, capital, netProfitAtSpecialRate, taxableProfit, taxableCapital, specialRateShare, reducedShare, days, false) * CantonParams.LegalPersonMunicipalRate;
    }

    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship degreeOfRelationship, bool isShared = false)
    {
        // Life and registered partners get 10,000; every other degree gets 5,000, whether or not
        // the deduction is shared.
        if (degreeOfRelationship == EnmDegreeOfRelationship.LifePartner || degreeOfRelationship == EnmDegreeOfRelationship.RegisteredPartner)
        {
            return 10000.0m;
        }

        return 5000.0m;
    }

    /// <summary>
    /// Gift or inheritance tax is charged only when the payee flags include Canton and the kind
    /// flags include Gift or Heritage. A flat rate by relationship multiplies the whole amount, so
    /// 50,000 to a sibling at 0.22 gives 11,000. Close family pay 0, life partners 0.12, and any
    /// degree not listed 0.32.
    /// </summary>
    public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string municipality, decimal amount, EnmDegreeOfRelationship degreeOfRelationship, decimal assets = 0m)
    {
        decimal tax = 0.0m;

        if (!taxPayee.HasFlag(EnmTaxPayee.Canton))
        {
            return tax;
        }

        if (!taxKind.HasFlag(EnmTaxKind.Gift) && !taxKind.HasFlag(EnmTaxKind.Heritage))
        {
            return tax;
        }

        decimal rate;
        switch (degreeOfRelationship)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.Parent:
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.FosterChild:
                rate = 0.0m;
                break;

            case EnmDegreeOfRelationship.LifePartner:
                rate = 0.12m;
                break;

            case EnmDegreeOfRelationship.ParentInLaw:
            case EnmDegreeOfRelationship.ChildInLaw:
            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.Stepparent:
            case EnmDegreeOfRelationship.HalfSibling:
                rate = 0.22m;
                break;

            default:
                rate = 0.32m;
                break;
        }

        tax += amount * rate;
        return tax;
    }

    /// <summary>
    /// Returns null when no widowed factor is given, or when the share on current income exceeds
    /// the previous income's share by less than 1. Otherwise it reports the current share, the
    /// previous share, and the increase times the factor: shares of 1,200 and 1,000 with factor 0.5
    /// give AmountWidowed 100.
    /// </summary>
    internal override ContributionAmounts CalculateFakContribution(decimal previousIncome, decimal income, decimal? widowedFactor, decimal contributionRate, decimal minimumContribution, decimal maximumContribution)
    {
        if (!widowedFactor.HasValue)
        {
            return null;
        }

        decimal share = CalculateFakShare(income, contributionRate, minimumContribution, maximumContribution);
        decimal previousShare = CalculateFakShare(previousIncome, contributionRate, minimumContribution, maximumContribution);

        if (share - previousShare < 1)
        {
            return null;
        }

        decimal difference = share - previousShare;

        return new ContributionAmounts
        {
            Amount = share,
            AmountWidowed = difference * widowedFactor,
            AmountAlternative = previousShare
        };
    }

    /// <summary>
    /// Returns a fixed resource key for this canton's contribution tooltip.
    /// </summary>
    internal override string GetTooltipKey()
    {
        return "TooltipFakContributionSolution_AR";
    }
}
