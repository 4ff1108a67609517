/*
 * Computes the tax amounts for the canton coded "VS" in one tax year, overriding the shared hooks
 * of CantonTaxBase. It covers income, pension and withholding, assets, legal-body profit and
 * capital, property gains, real estate transfers and gifts or inheritances. Most income paths run
 * through ComputeBracketedTax. That method interpolates a rate between two bracket points whose
 * thresholds are scaled by an indexation factor. ApplyCantonTaxLimits then clamps the rate, and
 * municipal or church results multiply it by the municipality's IncomeRate or by
 * CalculateKindedAmount factors. All methods read the inherited CantonParams, ScaleData,
 * CantonData, TaxYear and IsFlatRate. Only CalculateAssetsDeduction writes back, into the results
 * object it receives.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using VelbeVik;
using VelbeVik.Exceptions;
using VelbeVik.Interface;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;

/// <summary>
/// Holds no fields besides the logger, so each calculation depends only on its arguments and the
/// inherited year data; BuildProfitCapitalCoefficients and CalculateAssetsDeduction change objects
/// they are given or obtain, not this instance.
/// </summary>
internal class VsTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// Logger keyed by the declaring type, which is resolved through reflection when the type is
    /// initialized.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Passes the fixed canton code "VS" to the base together with the year, the XML data, the
    /// flat-rate flag and the owning calculator.
    /// </summary>
    public VsTaxCalculator(int year, XElement data, bool isFlatRate, TaxCalculator calculator)
        : base("VS", year, data, isFlatRate, calculator)
    {
    }

    /// <summary>
    /// Negative amounts become 0 before any other check, e.g. -5 returns 0. Flat-rate mode, and the
    /// profit and capital scales, keep the exact amount. Only other scale types in normal mode get
    /// the base class rounding.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal amount, EnmScaleType scaleType)
    {
        if (amount < 0m)
        {
            return 0m;
        }
        if (IsFlatRate)
        {
            return amount;
        }
        if (scaleType == EnmScaleType.Profit || scaleType == EnmScaleType.Capital)
        {
            return amount;
        }
        return base.ApplyScaleRounding(amount, scaleType);
    }

    /// <summary>
    /// Canton-level counterpart that uses the canton index. It returns either the tax or, with
    /// returnRate, the effective rate from ComputeBracketedTax; additionalParams and
    /// numChildrenHalf do not affect the result.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int numPersons, decimal amount, int numChildren, int numChildrenHalf, bool returnRate)
    {
        decimal indexFactor = GetIndexationFactor(CantonParams.Index);
        return ComputeBracketedTax(tariff, numPersons, amount, numChildren, true, indexFactor, returnRate);
    }

    /// <summary>
    /// Finds the highest bracket point below the amount and interpolates the rate linearly toward
    /// the next point. That rate then applies to the whole amount, not marginally. The scale
    /// depends only on isCanton and TaxYear. Example with points (10000, 0.02) and (20000, 0.04),
    /// indexFactor 1 and amount 15000: rate = 5000/10000 × 0.02 + 0.02 = 0.03, so the tax is 450.
    /// </summary>
    public decimal ComputeBracketedTax(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, int numChildren, bool isCanton, decimal indexFactor, bool returnRate)
    {
        // Rounds per the income scale first, so the bracket search and the final division use the
        // rounded amount; the check below also keeps the returnRate division away from zero.
        amount = ApplyScaleRounding(amount, EnmScaleType.Income);
        if (amount <= 0.0m)
        {
            return 0.0m;
        }
        string scaleName = isCanton ? "Kanton" : "Gemeinde";
        BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.Income, scaleName, EnmScaleMaritalStatus.All, TaxYear, true);
        decimal tax = 0.0m;
        // Starts at the second-to-last point so that index + 1 always exists. Amounts above the
        // last threshold therefore extrapolate along the final segment.
        for (int index = scale.Brackets.Count - 2; index >= 0; index--)
        {
            // A point with threshold 0 is never a lower bound, so amounts at or below the first
            // nonzero indexed threshold leave tax at 0. The break keeps only the highest matching
            // segment.
            if (scale.Brackets[index].X != 0.0m && amount > scale.Brackets[index].X * indexFactor)
            {
                decimal lower = scale.Brackets[index].X * indexFactor;
                decimal upper = scale.Brackets[index + 1].X * indexFactor;
                decimal rate = (amount - lower) / (upper - lower) * (scale.Brackets[index + 1].Y - scale.Brackets[index].Y) + scale.Brackets[index].Y;
                tax = amount * rate;
                break;
            }
        }
        // The rate is tax divided by the rounded amount, kept to 6 decimals; the tax itself is
        // rounded to one decimal place.
        tax = returnRate
            ? Math.Round(tax / amount, 6, MidpointRounding.AwayFromZero)
            : Math.Round(tax, 1, MidpointRounding.AwayFromZero);
        return tax;
    }

    /// <summary>
    /// Canton profit tax for legal bodies. Ideal-purpose bodies within the inherited limit pay
    /// nothing. Regular company types use the profit scale, holding companies pay 0, and
    /// associations and similar bodies pay a flat rate. That flat rate applies only once the
    /// rate-determining profit reaches MinProfitAssociation; any type not listed keeps 0.
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, decimal ratedefProfit, decimal ratedefCapital, decimal participationReduction, decimal capitalReduction, bool returnRate)
    {
        if (IsWithinLimit(parameters.IdealPurpose, ratedefProfit))
        {
            return 0.0m;
        }
        // For the profit scale ApplyScaleRounding only turns negative values into 0, so the check
        // below also guarantees a nonzero divisor for the returnRate branch.
        taxableProfit = ApplyScaleRounding(taxableProfit, EnmScaleType.Profit);
        ratedefProfit = ApplyScaleRounding(ratedefProfit, EnmScaleType.Profit);
        if (taxableProfit <= 0.0m || ratedefProfit <= 0.0m)
        {
            return 0.0m;
        }
        decimal tax = 0m;
        switch (legalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                // Wraps the profit-scale computation in a delegate and hands it, together with the
                // taxable profit, to the inherited CalculateWithPeriodFactor.
                tax = CalculateWithPeriodFactor(taxableProfit, () => ComputeProfitTax(taxableProfit, ratedefProfit, true));
                break;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                tax = ComputeProfitTax(taxableProfit, ratedefProfit, true);
                break;
            case EnmLegalBodyType.HoldingCompany:
                tax = 0m;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (ratedefProfit >= CantonParams.MinProfitAssociation)
                {
                    tax = taxableProfit * CantonParams.ProfitTaxRateAssociation;
                }
                break;
        }
        // The rate path returns tax over taxable profit before the participation reduction. On the
        // amount path every type except the special-rate one is cut by that fraction: tax 1000
        // with participationReduction 0.4 becomes 600.
        if (returnRate)
        {
            tax /= taxableProfit;
        }
        else if (legalBodyType != EnmLegalBodyType.LegalBodyAtSpecialRate)
        {
            tax *= 1m - participationReduction;
        }
        return tax;
    }

    /// <summary>
    /// Looks up the rate from the rate-determining profit, then applies it proportionally to the
    /// taxable profit. For example, if ratedef profit 200000 yields 20000 on the scale and taxable
    /// profit is 100000, the result is 10000. The scale names differ from the income scale names
    /// used in ComputeBracketedTax.
    /// </summary>
    private decimal ComputeProfitTax(decimal taxableProfit, decimal ratedefProfit, bool isCanton = true)
    {
        decimal tax = ScaleData.FindBracketScale(EnmScaleType.Profit, isCanton ? "Canton" : "Municipality", EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(ratedefProfit, 1.0m, false);
        // Checked after the scale lookup but before the division, so a zero ratedef profit cannot
        // divide by zero.
        if (ratedefProfit == 0m || taxableProfit == 0m)
        {
            return 0m;
        }
        tax = tax / ratedefProfit * taxableProfit;
        return tax;
    }

    /// <summary>
    /// Property gain tax computed as an effective rate on the whole gain. Holdings of 25 years or
    /// more use a separate scale instead of the base one. Years 6 to 24 cut the base rate by 4% per
    /// year beyond 5. Holdings under 5 years add a surcharge looked up by year count. Exactly 5
    /// years gets neither the cut nor the surcharge.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal gain, int yearsOfOwnership, int extraPeriod = 0, bool flag = false, int partCount = 0, decimal shareFactor = 1m, decimal gainFactor = 1m, bool returnRate = false)
    {
        if (gain <= 0m)
        {
            return 0.0m;
        }
        decimal rate;
        BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, "TarifGGS", EnmScaleMaritalStatus.All, TaxYear, true);
        // Both scale results are divided by gain, which the guard above keeps positive.
        rate = scale.CalculateTax(gain, 1.0m, false) / gain;
        if (yearsOfOwnership >= 25)
        {
            scale = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, "TarifGGS25", EnmScaleMaritalStatus.All, TaxYear, true);
            rate = scale.CalculateTax(gain, 1.0m, false) / gain;
        }
        else if (yearsOfOwnership >= 6)
        {
            // Example: 10 years gives (10 - 5) × 0.04 = 0.20, so the rate is multiplied by 0.8; 24
            // years gives 0.76, so it keeps 24%.
            decimal reduction = (yearsOfOwnership - 5) * 0.04m;
            rate *= 1m - reduction;
        }
        scale = ScaleData.FindBracketScale(EnmScaleType.PropertyGainIncrement, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true);
        decimal increment = yearsOfOwnership < 5 ? scale.FindRate(yearsOfOwnership) : 0.0m;
        rate *= 1m + increment;
        // When the resulting tax would be under 100 the rate becomes 0, so both the rate and the
        // amount come back as 0.
        if (rate * gain < 100m)
        {
            rate = 0.0m;
        }
        if (returnRate)
        {
            return rate;
        }
        return rate * gain;
    }

    /// <summary>
    /// Real estate transfer tax from the transfer scale on the price; a scale result of exactly 0
    /// is replaced by 20. Neither option flag changes the result.
    /// </summary>
    public override decimal CalculateAdjustedAmount(decimal price, bool firstOption, bool secondOption)
    {
        decimal tax = ScaleData.FindBracketScale(EnmScaleType.RealestateTransfer, "", EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(price, 1.0m, false);
        return tax + (tax == 0m ? 20 : 0);
    }

    /// <summary>
    /// Municipal share of the transfer tax, computed as the transfer tax times MainShare percent.
    /// An unknown municipality returns 0 instead of throwing.
    /// </summary>
    public override decimal CalculateNamedAmount(string municipality, decimal price, bool firstOption, bool secondOption)
    {
        decimal tax = CalculateAdjustedAmount(price, firstOption, secondOption);
        MunicipalityData location = CantonData.FindByName(municipality);
        if (location == null)
        {
            return 0.0m;
        }
        return tax * location.TaxRates.MainShare / 100m;
    }

    /// <summary>
    /// Takes the base legal-body result and floors it at MinTaxCompany for the six listed company
    /// types without ideal purpose. For every other case the floor is 0, which still lifts a
    /// negative base result to 0.
    /// </summary>
    public override decimal CalculateLegalBodyTaxD(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, decimal specialRateProfit = 0m, decimal ratedefProfit = 0m, decimal ratedefCapital = 0m, decimal participationReduction = 0m, decimal capitalReduction = 0m, int days = -1)
    {
        decimal tax = base.CalculateLegalBodyTaxD(parameters, legalBodyType, taxableProfit, taxableCapital, specialRateProfit, ratedefProfit, ratedefCapital, participationReduction, capitalReduction, days);
        decimal minimumTax = 0m;
        if (!parameters.IdealPurpose)
        {
            if (legalBodyType == EnmLegalBodyType.Cooperative || legalBodyType == EnmLegalBodyType.CorporateEntity || legalBodyType == EnmLegalBodyType.DomiciliaryCompany || legalBodyType == EnmLegalBodyType.HoldingCompany || legalBodyType == EnmLegalBodyType.InvestmentCompany || legalBodyType == EnmLegalBodyType.ManagementCompany)
            {
                minimumTax = CantonParams.MinTaxCompany;
            }
        }
        return Math.Max(tax, minimumTax);
    }

    /// <summary>
    /// Canton capital tax. Capital is reduced by the relief, taxed by legal-body type, optionally
    /// prorated by days and scaled from the rate-determining to the taxable capital. Finally, if
    /// the canton allows it, the result is offset by the profit tax from CalculateLegalBodyTaxG.
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, decimal specialRateProfit = 0m, decimal ratedefProfit = 0m, decimal ratedefCapital = 0m, decimal participationReduction = 0m, decimal capitalReduction = 0m, int days = -1, bool returnRate = false)
    {
        // The limit test falls back to the taxable capital when no rate-determining capital was
        // given.
        if (IsWithinSecondLimit(parameters.IdealPurpose, ratedefCapital == 0m ? taxableCapital : ratedefCapital))
        {
            return 0.0m;
        }
        decimal minimumTax = 0.0m;
        decimal tax = 0.0m;
        taxableCapital = ApplyScaleRounding(taxableCapital, EnmScaleType.Capital);
        ratedefCapital = ApplyScaleRounding(ratedefCapital, EnmScaleType.Capital);
        // Relief is taxableCapital × capitalReduction × BaseRateValue, and the same absolute
        // amount is removed from both the taxable and the rate-determining capital.
        if (BaseRateValue > 0m)
        {
            decimal relief = taxableCapital * capitalReduction * BaseRateValue;
            taxableCapital -= relief;
            ratedefCapital -= relief;
        }
        switch (legalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                // Two-tier rate: the part up to the limit uses CapitalTaxRate and the rest
                // CapitalTaxRateHigh. For example, a limit of 500000 with rates 0.001 and 0.002 on
                // 800000 gives 500 + 300000 × 0.002 = 1100.
                if (ratedefCapital > CantonParams.CapitalTaxLimit)
                {
                    tax = (decimal)CantonParams.CapitalTaxLimit * CantonParams.CapitalTaxRate + (ratedefCapital - (decimal)CantonParams.CapitalTaxLimit) * CantonParams.CapitalTaxRateHigh;
                }
                else
                {
                    tax = ratedefCapital * CantonParams.CapitalTaxRate;
                }
                break;
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                tax = ratedefCapital * CantonParams.CapitalTaxRateHolding;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (ratedefCapital >= CantonParams.MinCapitalAssociation)
                {
                    // Associations and similar bodies use the assets scale through
                    // CalculateTariffWithOption, once they reach MinCapitalAssociation.
                    tax = CalculateTariffWithOption(EnmTariffIncomeAssets.Normal, 1, ratedefCapital, 0, false);
                }
                break;
        }
        // The rate path returns before proration and crediting, and yields 0 instead of dividing
        // when the rate-determining capital is 0.
        if (returnRate)
        {
            if (ratedefCapital != 0m)
            {
                tax /= ratedefCapital;
            }
            else
            {
                tax = 0.0m;
            }
            return tax;
        }
        // A negative days value means no proration; otherwise tax is scaled by days over
        // GetDaysInFiscalYear.
        if (days >= 0)
        {
            tax = tax / GetDaysInFiscalYear() * days;
        }
        if (ratedefCapital != 0m)
        {
            tax = tax / ratedefCapital * taxableCapital;
        }
        // Both the regular profit and the special-rate profit are priced through
        // CalculateLegalBodyTaxG. For the special-rate call, specialRateProfit serves as both
        // taxable and rate-determining profit.
        decimal profitTax = CalculateLegalBodyTaxG(parameters, legalBodyType, taxableProfit, taxableCapital, ratedefProfit, ratedefCapital, participationReduction, capitalReduction, false);
        profitTax += CalculateLegalBodyTaxG(parameters, EnmLegalBodyType.LegalBodyAtSpecialRate, specialRateProfit, taxableCapital, specialRateProfit, ratedefCapital, participationReduction, capitalReduction, false);
        // When profit tax is credited, capital tax shrinks by it but never below 0.
        if (CantonParams.CreditProfitAgainstCapitalTax)
        {
            tax -= profitTax;
            if (tax < 0.0m)
            {
                tax = 0.0m;
            }
        }
        if (tax + profitTax < minimumTax)
        {
            tax = minimumTax - profitTax;
        }
        return tax;
    }

    /// <summary>
    /// Wealth tax from the assets scale. The matched point's Y is a flat rate on all of the
    /// (rounded) assets, not a marginal rate. The tariff, person count and child count do not
    /// change the result.
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, int numChildren, bool returnRate = false)
    {
        decimal assets = amount;
        if (!IsFlatRate)
        {
            // Rounds down to a whole thousand: 12345 becomes 12000. The 0.001 nudge lifts values
            // just under a boundary, so 1999.999 becomes 2000.
            assets = Math.Truncate((assets + 0.001m) / 1000.0m) * 1000.0m;
        }
        if (assets <= 0m)
        {
            return 0.0m;
        }
        // FindLast returns the last point in list order whose threshold does not exceed the
        // assets, so point order decides which rate applies.
        ScalePoint point = ScaleData.FindBracketScale(EnmScaleType.Assets, null, EnmScaleMaritalStatus.All, TaxYear, true).Brackets.FindLast(p => assets >= p.X);
        if (!returnRate)
        {
            return Math.Round(point.Y * assets, 1, MidpointRounding.AwayFromZero);
        }
        return point.Y;
    }

    /// <summary>
    /// Canton pension tax using the canton index; see ComputePersonalIncomeTax.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string payoutParams, bool returnRate = false)
    {
        decimal indexFactor = GetIndexationFactor(CantonParams.Index);
        return ComputePersonalIncomeTax(tariff, numPersons, amount, payoutParams, true, indexFactor, returnRate);
    }

    /// <summary>
    /// Converts a capital payout into a notional annual amount and taxes it at its income-scale
    /// rate. That rate is then clamped and applied to the paid amount. Example: capital 200000 with
    /// a conversion value of 60 gives 200000 × 60 / 1000 = 12000 to rate. A Level.Two value other
    /// than 1 or 2 returns 0.
    /// </summary>
    public decimal ComputePersonalIncomeTax(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string payoutParams, bool isCanton, decimal indexFactor, bool returnRate = false)
    {
        if (amount <= 0.0m)
        {
            return 0.0m;
        }
        int genderCode = (int)ParseAuszahlungsParam(payoutParams, Level.Two, 1);
        int age = (int)ParseAuszahlungsParam(payoutParams, Level.One, 1);
        if (genderCode < 1 || genderCode > 2)
        {
            return 0.0m;
        }
        EnmGender gender = genderCode == 1 ? EnmGender.Male : EnmGender.Female;
        // The Level.Three value read with argument 1 is added to the amount; for two persons the
        // one read with argument 2 is added as well.
        decimal capital = amount + ParseAuszahlungsParam(payoutParams, Level.Three, 1);
        decimal conversionRate = PensionDeductionRegistry.FindYear(TaxYear).GetDeduction(age, gender);
        if (numPersons == 2)
        {
            capital += ParseAuszahlungsParam(payoutParams, Level.Three, 2);
        }
        decimal pension = ApplyScaleRounding(capital * conversionRate / 1000m, EnmScaleType.Income);
        // Rate is the bracketed tax on the notional amount divided by that amount, rounded to 5
        // decimals; a nonpositive notional amount gives rate 0.
        decimal rate = pension <= 0m ? 0m : ComputeBracketedTax(EnmTariffIncomeAssets.Normal, numPersons, pension, 0, isCanton, indexFactor, false) / pension;
        rate = Math.Round(rate, 5, MidpointRounding.AwayFromZero);
        decimal maximumRate;
        // From 2006 the rate is capped only at 100%. Earlier years cap it at half the average rate
        // for 1000000.
        if (TaxYear >= 2006)
        {
            maximumRate = 1m;
        }
        else
        {
            maximumRate = ComputeBracketedTax(EnmTariffIncomeAssets.Normal, numPersons, 1000000.0m, 0, isCanton, indexFactor, false) / 1000000.0m / 2m;
        }
        // The else-if means the MinPensionRate floor wins if it ever exceeds the cap.
        if (rate < CantonParams.MinPensionRate)
        {
            rate = CantonParams.MinPensionRate;
        }
        else if (rate > maximumRate)
        {
            rate = maximumRate;
        }
        if (returnRate)
        {
            return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
        }
        // The clamped rate applies to the original amount, not to the capital including the extra
        // Level.Three values, and is rounded to cents.
        return Math.Round(amount * rate, 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Canton income tax through the rate limits using the canton index.
    /// </summary>
    public override decimal CalculateTariffWithFlag(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, int numChildren, bool returnRate = false)
    {
        decimal indexFactor = GetIndexationFactor(CantonParams.Index);
        return ApplyCantonTaxLimits(tariff, numPersons, amount, numChildren, true, indexFactor, returnRate);
    }

    /// <summary>
    /// Clamps the effective rate before applying it to the whole amount. The cap applies only when
    /// MaxPensionRate is positive. The floor applies after the cap, so it wins. A positive
    /// PensionQuotient then scales the rate. Example: rate 0.12, cap 0.10, quotient 0.5 and amount
    /// 50000 give 0.05 × 50000 = 2500.
    /// </summary>
    public decimal ApplyCantonTaxLimits(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, int numChildren, bool isCanton, decimal indexFactor, bool returnRate = false)
    {
        decimal rate = ComputeBracketedTax(tariff, numPersons, amount, numChildren, isCanton, indexFactor, true);
        if (CantonParams.MaxPensionRate > 0m)
        {
            if (rate > CantonParams.MaxPensionRate)
            {
                rate = CantonParams.MaxPensionRate;
            }
        }
        if (rate < CantonParams.MinPensionRate)
        {
            rate = CantonParams.MinPensionRate;
        }
        if (CantonParams.PensionQuotient > 0m)
        {
            rate *= CantonParams.PensionQuotient;
        }
        if (returnRate)
        {
            return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
        }
        return Math.Round(rate * amount, 1, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Same canton result as CalculateTariffWithFlag without the rate option; municipality and
    /// tariff play no part beyond being passed on.
    /// </summary>
    public override decimal CalculateIncomeTariffB(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, int numChildren)
    {
        decimal indexFactor = GetIndexationFactor(CantonParams.Index);
        return ApplyCantonTaxLimits(tariff, numPersons, amount, numChildren, true, indexFactor, false);
    }

    /// <summary>
    /// Municipal income tax: uses the municipality scale indexed by the municipality's Industry
    /// value, then multiplies by its IncomeRate. Unknown names throw InvalidMunicipalityException.
    /// </summary>
    public override decimal CalculateIncomeTariffA(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, int numChildren)
    {
        decimal indexFactor = GetIndexationFactor(GetMunicipalityIndex(municipality));
        MunicipalityData location = CantonData.FindByName(municipality);
        if (location == null)
        {
            throw new InvalidMunicipalityException(municipality, "VS");
        }
        return ApplyCantonTaxLimits(tariff, numPersons, amount, numChildren, false, indexFactor, false) * location.TaxRates.IncomeRate;
    }

    /// <summary>
    /// Church tax on income, computed as the municipal-scale result times the denomination factor.
    /// For exactly two persons the two factors are averaged. An unknown municipality is not
    /// rejected here; its index becomes 0 through GetMunicipalityIndex.
    /// </summary>
    public override decimal CalculateIncomeTariffWithDenominations(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, EnmDenomination denomination1, EnmDenomination denomination2, int numChildren, string parish1 = null, string parish2 = null)
    {
        decimal indexFactor = GetIndexationFactor(GetMunicipalityIndex(municipality));
        decimal factor1 = CalculateKindedAmount(municipality, denomination1, parish1, EnmTaxKind.Income);
        if (numPersons != 2)
        {
            return ApplyCantonTaxLimits(tariff, numPersons, amount, numChildren, false, indexFactor, false) * factor1;
        }
        decimal factor2 = CalculateKindedAmount(municipality, denomination2, parish2, EnmTaxKind.Income);
        return ApplyCantonTaxLimits(tariff, numPersons, amount, numChildren, false, indexFactor, false) * ((factor1 + factor2) / 2m);
    }

    /// <summary>
    /// Church tax on assets: the municipal assets tax from CalculateIncomeTariffD times the factor.
    /// Only numPersons == 1 uses a single factor; any other count averages both.
    /// </summary>
    public override decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, EnmDenomination denomination1, EnmDenomination denomination2, int numChildren, string parish1 = null, string parish2 = null)
    {
        decimal factor1 = CalculateKindedAmount(municipality, denomination1, parish1, EnmTaxKind.Income);
        if (numPersons == 1)
        {
            return CalculateIncomeTariffD(tariff, numPersons, amount, municipality, numChildren) * factor1;
        }
        decimal factor2 = CalculateKindedAmount(municipality, denomination2, parish2, EnmTaxKind.Income);
        return CalculateIncomeTariffD(tariff, numPersons, amount, municipality, numChildren) * (factor1 + factor2) / 2.0m;
    }

    /// <summary>
    /// Canton wealth tax without any municipal multiplier.
    /// </summary>
    public override decimal CalculateIncomeTariffC(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, int numChildren)
    {
        return CalculateTariffWithOption(tariff, numPersons, amount, numChildren, false);
    }

    /// <summary>
    /// Canton income tax with adjustments. For the Reduced tariff a discount applies. If
    /// DiscountRate × tax falls below DiscountMin, DiscountMin is subtracted; above DiscountMax,
    /// DiscountMax is subtracted; otherwise the tax is multiplied by 1 - DiscountRate. Each child
    /// then reduces the tax by ChildReduction, and the result never drops below MinTax.
    /// </summary>
    public override decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, int numChildren, int numChildrenHalf, bool option)
    {
        decimal indexFactor = GetIndexationFactor(CantonParams.Index);
        decimal tax = ComputeBracketedTax(tariff, numPersons, amount, numChildren, true, indexFactor, false);
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            if (tax * CantonParams.DiscountRate < CantonParams.DiscountMin)
            {
                tax -= CantonParams.DiscountMin;
            }
            else if (tax * CantonParams.DiscountRate > CantonParams.DiscountMax)
            {
                tax -= CantonParams.DiscountMax;
            }
            else
            {
                tax *= 1m - CantonParams.DiscountRate;
            }
        }
        tax -= (decimal)(numChildren * CantonParams.ChildReduction);
        tax = Math.Max(tax, (decimal)CantonParams.MinTax);
        return tax;
    }

    /// <summary>
    /// Municipal income tax: uses the municipality scale and Industry index, times IncomeRate, with
    /// the same three-way Reduced discount as the canton version. It has no child reduction and is
    /// floored at MinTax; unknown names throw.
    /// </summary>
    public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, int numChildren, int numChildrenHalf, bool option)
    {
        MunicipalityData location = CantonData.FindByName(municipality);
        if (location == null)
        {
            throw new InvalidMunicipalityException(municipality, "VS");
        }
        decimal indexFactor = GetIndexationFactor(location.TaxRates.Industry);
        decimal tax = ComputeBracketedTax(tariff, numPersons, amount, numChildren, false, indexFactor, false) * location.TaxRates.IncomeRate;
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            if (tax * CantonParams.DiscountRate < CantonParams.DiscountMin)
            {
                tax -= CantonParams.DiscountMin;
            }
            else if (tax * CantonParams.DiscountRate > CantonParams.DiscountMax)
            {
                tax -= CantonParams.DiscountMax;
            }
            else
            {
                tax *= 1.0m - CantonParams.DiscountRate;
            }
        }
        if (tax < CantonParams.MinTax)
        {
            tax = CantonParams.MinTax;
        }
        return tax;
    }

    /// <summary>
    /// Municipal wealth tax, computed as the canton assets result times the municipality's
    /// IncomeRate; unknown names throw.
    /// </summary>
    public override decimal CalculateIncomeTariffD(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, int numChildren)
    {
        MunicipalityData location = CantonData.FindByName(municipality);
        if (location == null)
        {
            throw new InvalidMunicipalityException(municipality, "VS");
        }
        return CalculateTariffWithOption(tariff, numPersons, amount, numChildren, false) * location.TaxRates.IncomeRate;
    }

    /// <summary>
    /// Builds the label "coefficient/index%" in invariant culture, with the coefficient shown in
    /// percent when RateInPercent is set. One star marks a rate whose validity year lies before
    /// TaxYear under the stated conditions. Two stars mark a provisional rate; the two markers
    /// never appear together.
    /// </summary>
    public override string FormatDefaultText(bool isSimple = false)
    {
        if (isSimple)
        {
            return "1";
        }
        decimal coefficient = CantonParams.NaturalPersonRate * (CantonParams.RateInPercent ? 100.0m : 1.0m);
        string text = NumberStringExtensions.TrimTrailingZeros(coefficient.ToString(CultureInfo.InvariantCulture)) + "/" + NumberStringExtensions.TrimTrailingZeros(CantonParams.Index.ToString(CultureInfo.InvariantCulture)) + "%";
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
    /// Gift and inheritance tax: a flat rate on the whole amount, chosen by relationship group. For
    /// example, 100000 to a cousin gives 15000. Results are nonzero only for Gift or Heritage kinds
    /// with the Canton payee flag; municipality and additionalAmount do not affect it.
    /// </summary>
    public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee payee, string municipality, decimal amount, EnmDegreeOfRelationship relationship, decimal additionalAmount = 0m)
    {
        decimal tax = 0.0m;
        if (!payee.HasFlag(EnmTaxPayee.Canton))
        {
            return tax;
        }
        if (!taxKind.HasFlag(EnmTaxKind.Gift) && !taxKind.HasFlag(EnmTaxKind.Heritage))
        {
            return tax;
        }
        decimal rate;
        switch (relationship)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.Relationship14:
            case EnmDegreeOfRelationship.Relationship15:
            case EnmDegreeOfRelationship.Relationship16:
            case EnmDegreeOfRelationship.Parent:
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.GreatGrandparent:
                rate = 0.0m;
                break;
            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.Nephew:
            case EnmDegreeOfRelationship.Grandnephew:
            case EnmDegreeOfRelationship.GreatGrandnephew:
            case EnmDegreeOfRelationship.Relationship26:
            case EnmDegreeOfRelationship.Relationship27:
            case EnmDegreeOfRelationship.Relationship28:
            case EnmDegreeOfRelationship.HalfSibling:
                rate = 0.10m;
                break;
            case EnmDegreeOfRelationship.Uncle:
            case EnmDegreeOfRelationship.Cousin:
            case EnmDegreeOfRelationship.SmallCousin:
            case EnmDegreeOfRelationship.Relationship35:
            case EnmDegreeOfRelationship.Relationship36:
            case EnmDegreeOfRelationship.Relationship37:
            case EnmDegreeOfRelationship.Relationship38:
                rate = 0.15m;
                break;
            case EnmDegreeOfRelationship.GrandUncle:
            case EnmDegreeOfRelationship.SecondCousin:
            case EnmDegreeOfRelationship.Relationship44:
            case EnmDegreeOfRelationship.Relationship45:
            case EnmDegreeOfRelationship.Relationship46:
            case EnmDegreeOfRelationship.Relationship47:
            case EnmDegreeOfRelationship.Relationship48:
                rate = 0.20m;
                break;
            default:
                rate = 0.25m;
                // Any relationship not listed gets 25%, except LifePartner, which is exempt from
                // tax year 2025.
                if (TaxYear > 2024 && relationship == EnmDegreeOfRelationship.LifePartner)
                {
                    rate = 0.0m;
                }
                break;
        }
        tax += amount * rate;
        return tax;
    }

    /// <summary>
    /// Municipal profit tax from CalculateLegalBodyTaxE, weighted by the Roman Catholic income
    /// factor of the municipality.
    /// </summary>
    public override decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, string municipality, decimal ratedefProfit = 0m, decimal ratedefCapital = 0m, decimal participationReduction = 0m, decimal capitalReduction = 0m)
    {
        decimal tax = CalculateLegalBodyTaxE(parameters, legalBodyType, taxableProfit, taxableCapital, municipality, ratedefProfit, ratedefCapital, participationReduction, capitalReduction);
        decimal factor = CalculateKindedAmount(municipality, EnmDenomination.RomanCatholic, string.Empty, EnmTaxKind.Income);
        return tax * factor;
    }

    /// <summary>
    /// Municipal capital tax from CalculateLegalBodyTaxF, weighted by the same Roman Catholic
    /// income factor.
    /// </summary>
    public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, string municipality, decimal specialRateProfit = 0m, decimal ratedefProfit = 0m, decimal ratedefCapital = 0m, decimal participationReduction = 0m, decimal capitalReduction = 0m, int days = -1)
    {
        decimal tax = CalculateLegalBodyTaxF(parameters, legalBodyType, taxableProfit, taxableCapital, municipality, specialRateProfit, ratedefProfit, ratedefCapital, participationReduction, capitalReduction, days);
        decimal factor = CalculateKindedAmount(municipality, EnmDenomination.RomanCatholic, string.Empty, EnmTaxKind.Income);
        return tax * factor;
    }

    /// <summary>
    /// Starts from the base coefficients. It replaces the parish profit factor with the Roman
    /// Catholic income factor and copies that factor to the canton capital entry.
    /// </summary>
    public override TaxCoefficientsProfitCapital BuildProfitCapitalCoefficients(string municipality, EnmLegalBodyType legalBodyType)
    {
        TaxCoefficientsProfitCapital coefficients = base.BuildProfitCapitalCoefficients(municipality, legalBodyType);
        coefficients.ParishProfit.Factor = CalculateKindedAmount(municipality, EnmDenomination.RomanCatholic, string.Empty, EnmTaxKind.Income);
        coefficients.CantonCapital.Factor = coefficients.ParishProfit.Factor;
        return coefficients;
    }

    /// <summary>
    /// Municipal pension tax. It caps the effective rate at MaxPensionRate and grants a
    /// Reduced-tariff rebate from 2016. The early return for amount 0 keeps the tax / amount test
    /// from dividing by zero.
    /// </summary>
    public override decimal CalculateTariffByText(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, string payoutParams)
    {
        if (amount == 0.0m)
        {
            return 0.0m;
        }
        decimal tax;
        // This special name skips the municipality lookup and instead uses the canton index,
        // scaled by PensionSourceRate.
        if (municipality == "DurchschnittQuellensteuer")
        {
            decimal averageFactor = GetIndexationFactor(CantonParams.Index);
            tax = ComputePersonalIncomeTax(tariff, numPersons, amount, payoutParams, false, averageFactor, false) * CantonParams.PensionSourceRate;
        }
        else
        {
            MunicipalityData location = CantonData.FindByName(municipality);
            if (location == null)
            {
                throw new InvalidMunicipalityException(municipality, "VS");
            }
            decimal indexFactor = GetIndexationFactor(location.TaxRates.Industry);
            // For a real municipality the rate uses the municipal scale with its Industry index
            // and is multiplied by CalculateTaxByKind for income; unknown names throw.
            tax = ComputePersonalIncomeTax(tariff, numPersons, amount, payoutParams, false, indexFactor, false) * CalculateTaxByKind(municipality, EnmTaxKind.Income);
        }
        // This cap is applied without checking that MaxPensionRate is positive.
        if (tax / amount > CantonParams.MaxPensionRate)
        {
            tax = amount * CantonParams.MaxPensionRate;
        }
        decimal reduction = 0m;
        if (tariff == EnmTariffIncomeAssets.Reduced && TaxYear >= 2016)
        {
            // The rebate is 2% of the tax but at most half of DiscountMax: a tax of 40000 gives
            // 800 unless DiscountMax / 2 is smaller.
            reduction = Math.Min(tax * 0.02m, (decimal)(CantonParams.DiscountMax / 2));
        }
        return tax - reduction;
    }

    /// <summary>
    /// Canton pension tax with the same cap and 2016 Reduced rebate as CalculateTariffByText, on
    /// the canton scale and canton index.
    /// </summary>
    public override decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, string payoutParams)
    {
        if (amount == 0.0m)
        {
            return 0.0m;
        }
        decimal indexFactor = GetIndexationFactor(CantonParams.Index);
        decimal tax = ComputePersonalIncomeTax(tariff, numPersons, amount, payoutParams, true, indexFactor, false);
        if (tax / amount > CantonParams.MaxPensionRate)
        {
            tax = amount * CantonParams.MaxPensionRate;
        }
        decimal reduction = 0m;
        if (tariff == EnmTariffIncomeAssets.Reduced && TaxYear >= 2016)
        {
            reduction = Math.Min(tax * 0.02m, (decimal)(CantonParams.DiscountMax / 2));
        }
        return tax - reduction;
    }

    /// <summary>
    /// Municipal label "coefficient/index%". The index is formatted with ToString() in the current
    /// culture, and an unknown municipality passes null to FormatCoefficientLabel with index 0.
    /// </summary>
    public override string FormatText(string municipality, bool isSimple = false)
    {
        if (isSimple)
        {
            return "1";
        }
        return FormatCoefficientLabel(CantonData.FindByName(municipality), TaxYear) + "/" + GetMunicipalityIndex(municipality).ToString() + "%";
    }

    /// <summary>
    /// Adds canton and municipality index entries as fractions marked as percent, for example index
    /// 160 becomes factor 1.6. The canton index takes its status from the canton income entry.
    /// </summary>
    public override TaxCoefficientsIncomeAsset BuildIncomeAssetCoefficients(string municipality, EnmDenomination? denomination1 = null, EnmDenomination? denomination2 = null, string parish1 = "", string parish2 = "")
    {
        TaxCoefficientsIncomeAsset coefficients = base.BuildIncomeAssetCoefficients(municipality, denomination1, denomination2, parish1, parish2);
        coefficients.CantonIndex.Factor = CantonParams.Index / 100m;
        coefficients.CantonIndex.IsPercent = true;
        coefficients.CantonIndex.Status = coefficients.CantonIncome.Status;
        coefficients.MunicipalityIndex.Factor = GetMunicipalityIndex(municipality) / 100m;
        coefficients.MunicipalityIndex.IsPercent = true;
        coefficients.MunicipalityIndex.Status = coefficients.MunicipalityIndex.Status;
        return coefficients;
    }

    /// <summary>
    /// Canton pension tax times the denomination factor, averaging both factors for exactly two
    /// persons.
    /// </summary>
    public override decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, EnmDenomination denomination1, EnmDenomination denomination2, string payoutParams, string parish1 = null, string parish2 = null)
    {
        decimal factor1 = CalculateKindedAmount(municipality, denomination1, parish1, EnmTaxKind.Income);
        if (numPersons != 2)
        {
            return CalculateTariffByCode(tariff, numPersons, amount, payoutParams, false) * factor1;
        }
        decimal factor2 = CalculateKindedAmount(municipality, denomination2, parish2, EnmTaxKind.Income);
        return CalculateTariffByCode(tariff, numPersons, amount, payoutParams, false) * (factor1 + factor2) / 2.0m;
    }

    /// <summary>
    /// Church-weighted municipal income tax from CalculateAdditionalIncomeB. For the Reduced tariff
    /// the weighted amount is discounted again: DiscountMax when the rate-based discount would
    /// exceed it, otherwise by DiscountRate. This step has no DiscountMin branch.
    /// </summary>
    public override decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams additionalParams, EnmTariffIncomeAssets tariff, int numPersons, decimal amount, string municipality, EnmDenomination denomination1, EnmDenomination denomination2, int numChildren, int numChildrenHalf, bool firstOption, bool secondOption, string parish1 = null, string parish2 = null)
    {
        decimal tax;
        decimal factor1 = CalculateKindedAmount(municipality, denomination1, parish1, EnmTaxKind.Income);
        if (numPersons != 2)
        {
            tax = CalculateAdditionalIncomeB(additionalParams, tariff, numPersons, amount, municipality, numChildren, numChildrenHalf, false) * factor1;
        }
        else
        {
            decimal factor2 = CalculateKindedAmount(municipality, denomination2, parish2, EnmTaxKind.Income);
            tax = CalculateAdditionalIncomeB(additionalParams, tariff, numPersons, amount, municipality, numChildren, numChildrenHalf, false) * (factor1 + factor2) / 2.0m;
        }
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            if (tax * CantonParams.DiscountRate > CantonParams.DiscountMax)
            {
                tax -= CantonParams.DiscountMax;
            }
            else
            {
                tax *= 1.0m - CantonParams.DiscountRate;
            }
        }
        return tax;
    }

    /// <summary>
    /// Pension capital withholding for canton and municipality. A rate is built on a bracket amount
    /// from canton, average-municipality and federal ("CH") tax. It is applied to the real amount,
    /// and the federal tax on that real amount is subtracted.
    /// </summary>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal amount)
    {
        if (amount == 0.0m)
        {
            return 0.0m;
        }
        CantonTaxBase federal = TaxCalculator.GetCantonData(TaxYear, "CH");
        // The amount is mapped to a step of 5000 through FloorToMultiple and raised to at least
        // 25000 before any rate is computed.
        decimal bracketAmount = DateMath.FloorToMultiple(amount - 1m, 5000) + 5000m;
        if (bracketAmount < 25000m)
        {
            bracketAmount = 25000m;
        }
        decimal federalTax = federal.CalculatePensionCapitalSource(tariff, bracketAmount);
        // Before 2021 the canton and municipal parts always use the Normal tariff; the federal
        // part always uses the given tariff.
        EnmTariffIncomeAssets cantonTariff = TaxYear < 2021 ? EnmTariffIncomeAssets.Normal : tariff;
        // Both cantonal parts use a single person and the same fixed payout parameter string, and
        // each is rounded to cents before the rate is formed.
        decimal cantonTax = Math.Round(CalculateTariffByTextAlt(cantonTariff, 1, bracketAmount, MainLocation, "65,1"), 2, MidpointRounding.AwayFromZero);
        decimal municipalityTax = Math.Round(CalculateTariffByText(cantonTariff, 1, bracketAmount, "DurchschnittQuellensteuer", "65,1"), 2, MidpointRounding.AwayFromZero);
        decimal rate = (cantonTax + municipalityTax + federalTax) / bracketAmount;
        // Adds 0.000001 before rounding the rate to 4 decimals, then rounds the final difference
        // to whole units.
        rate = Math.Round(rate + 0.000001m, 4, MidpointRounding.AwayFromZero);
        return Math.Round(amount * rate - federal.CalculatePensionCapitalSource(tariff, amount), 0, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Second-earner deduction for couples. It starts at DeductionData.SecondEarner.Maximum and
    /// loses one step for each started increment of net income above that same maximum. For
    /// example, from 2023 with a maximum of 5000 and net income 8000: (floor(3000 / 1550) + 1) ×
    /// 2075 = 4150, leaving 850. It never goes below 0.
    /// </summary>
    public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal firstIncome, decimal secondIncome, decimal taxableIncome, decimal netIncome, decimal otherAmount = 0m, int option = 0)
    {
        if (partnership == EnmPartnership.Single || partnership == EnmPartnership.SingleParent || partnership == EnmPartnership.Separated)
        {
            return 0.0m;
        }
        decimal maximumDeduction = DeductionData.SecondEarner.Maximum;
        decimal threshold = maximumDeduction;
        decimal step;
        if (TaxYear >= 2023)
        {
            step = 2075m;
        }
        else if (TaxYear >= 2020)
        {
            step = 2000m;
        }
        else
        {
            // Before 2020 step and increment are derived from the maximum, as a twelfth and a
            // sixth of it.
            step = maximumDeduction / 12.0m;
        }
        decimal increment = TaxYear >= 2023 ? 1550m : TaxYear >= 2020 ? 1500m : maximumDeduction / 6.0m;
        decimal deduction = maximumDeduction;
        if (netIncome > threshold)
        {
            deduction -= (Math.Floor((netIncome - threshold) / increment) + 1m) * step;
            if (deduction < 0m)
            {
                deduction = 0.0m;
            }
        }
        return deduction;
    }

    /// <summary>
    /// Returns the deduction as a negative amount; the relationship value does not matter. Through
    /// 2024 it is -2000 when reduced and -10000 otherwise; from 2025 it is -10000 and -20000.
    /// </summary>
    public override decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship relationship, bool isReduced = false)
    {
        if (isReduced)
        {
            if (TaxYear <= 2024)
            {
                return -2000m;
            }
            return -10000m;
        }
        if (TaxYear <= 2024)
        {
            return -10000m;
        }
        return -20000m;
    }

    /// <summary>
    /// Caps the combined wealth and investment-income tax at MaxWealthRate of taxable income. It
    /// returns a negative reduction and writes the canton and municipal reductions into results,
    /// lowering their taxes. It does nothing before 2012, when income data or additional params are
    /// missing, or when the wealth tax or rate-determining assets are not positive.
    /// </summary>
    public override decimal CalculateAssetsDeduction(TaxesAssetsParams parameters, TaxesAssetsResults results, decimal additionalAssets)
    {
        decimal reduction = 0m;
        if (parameters.AdditionalParams == null)
        {
            return reduction;
        }
        if (TaxYear < 2012 || !parameters.AdditionalParams.InvestmentIncome.HasValue || !parameters.AdditionalParams.TaxableIncome.HasValue)
        {
            return reduction;
        }
        decimal assetsTax = results.CantonTax + results.MunicipalityTax;
        if (assetsTax == 0m)
        {
            return reduction;
        }
        decimal ratedefAssets = parameters.RatedefAssets + additionalAssets;
        if (ratedefAssets <= 0m)
        {
            return reduction;
        }
        decimal allowance = parameters.Year >= 2016 ? 10000m : 0m;
        decimal taxableIncome = Math.Max(0m, parameters.AdditionalParams.TaxableIncome.Value);
        decimal investmentIncome = parameters.AdditionalParams.InvestmentIncome.Value;
        // When rate-determining and taxable assets differ, the wealth tax is restated on the
        // rate-determining basis, so it can be compared with income.
        if (parameters.RatedefAssets != parameters.TaxableAssets)
        {
            if (parameters.TaxableAssets + additionalAssets != 0m)
            {
                assetsTax = assetsTax / (parameters.TaxableAssets + additionalAssets) * (parameters.RatedefAssets + additionalAssets);
            }
        }
        // Runs a separate income-tax calculation with investmentIncome and the RatedefIncome of
        // the additional params (0 when null). It takes the canton, municipality and parish total
        // as the income part.
        decimal incomeTax = TaxCalculator.TaxesIncome(new TaxesIncomeParams(parameters.Year, parameters.ShortnameCanton, parameters.NameMunicipality, parameters.NumPersons, parameters.Tariff, parameters.Tariff, 0m, investmentIncome, parameters.NumChildrenHalf, EnmDenomination.None, EnmDenomination.None, string.Empty, string.Empty, 0, 0.0m, null, false, 0m, parameters.AdditionalParams.RatedefIncome.GetValueOrDefault(), 0m, 0m, true, null, false, false, false, false, EnmTaxPayee.All)).CantonMunicipalityParishTaxTotal;
        decimal totalTax = assetsTax + incomeTax;
        decimal limit = CantonParams.MaxWealthRate * taxableIncome;
        if (totalTax < limit)
        {
            return reduction;
        }
        // Removes the excess over the limit from the wealth tax and converts it back to the
        // taxable-assets basis. It never drops below the MinIncomeFromWealth share of the wealth
        // tax.
        decimal cappedTax = assetsTax - (totalTax - limit);
        cappedTax = Math.Max(CantonParams.MinIncomeFromWealth * assetsTax / ratedefAssets * (parameters.TaxableAssets + additionalAssets), cappedTax / ratedefAssets * (parameters.TaxableAssets + additionalAssets));
        reduction = cappedTax - assetsTax / ratedefAssets * (parameters.TaxableAssets + additionalAssets);
        // A positive value means the cap would raise the tax, so no reduction is granted.
        if (reduction > 0m)
        {
            return 0m;
        }
        decimal reductionRate = reduction / (assetsTax / ratedefAssets * (parameters.TaxableAssets + additionalAssets));
        // Each level's reduction is rateShare × its tax, plus half the allowance (5000 from 2016),
        // capped at 0. The tax it is applied to never drops below 0.
        results.CantonReduction = Math.Min(0m, Math.Round(reductionRate * results.CantonTax, 1, MidpointRounding.AwayFromZero) + allowance / 2m);
        results.CantonTax += Math.Max(-results.CantonTax, results.CantonReduction);
        results.MunicipalityReduction = Math.Min(0m, Math.Round(reductionRate * results.MunicipalityTax, 1, MidpointRounding.AwayFromZero) + allowance / 2m);
        results.MunicipalityTax += Math.Max(-results.MunicipalityTax, results.MunicipalityReduction);
        reduction = results.CantonReduction + results.MunicipalityReduction;
        return reduction;
    }

    /// <summary>
    /// Municipal profit tax. The special-rate type pays a flat 2% of taxable profit. Regular
    /// company types use the municipality profit scale reduced by the participation fraction, and
    /// other types use the base rules. Profits are not passed through ApplyScaleRounding here.
    /// </summary>
    public override decimal CalculateLegalBodyTaxE(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal taxableProfit, decimal taxableCapital, string municipality, decimal ratedefProfit = 0m, decimal ratedefCapital = 0m, decimal participationReduction = 0m, decimal capitalReduction = 0m)
    {
        if (IsWithinLimit(parameters.IdealPurpose, ratedefProfit))
        {
            return 0.0m;
        }
        switch (legalBodyType)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                return 0.02m * taxableProfit;
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                return ComputeProfitTax(taxableProfit, ratedefProfit, false) * (1m - participationReduction);
            default:
                return base.CalculateLegalBodyTaxE(parameters, legalBodyType, taxableProfit, taxableCapital, municipality, ratedefProfit, ratedefCapital, participationReduction, capitalReduction);
        }
    }

    /// <summary>
    /// Rate for the real estate entry: applies only when the property is neither exempt nor for own
    /// use. Natural persons get LgsRateNatural and every other entity LgsRateLegal.
    /// </summary>
    internal override decimal GetRealEstateEntryRate(TaxableEntityType entityType, RealEstateUsageType usageType, MunicipalityData municipality, bool isExempt)
    {
        if (!isExempt && usageType != RealEstateUsageType.ForOwnUse)
        {
            if (entityType != TaxableEntityType.NaturalPerson)
            {
                return CantonParams.LgsRateLegal;
            }
            return CantonParams.LgsRateNatural;
        }
        return 0m;
    }

    /// <summary>
    /// Only corporate entities with non-exempt property that is not for own use get LgsRateLegal;
    /// every other case yields 0.
    /// </summary>
    internal override decimal GetRealEstateRate(TaxableEntityType entityType, RealEstateUsageType usageType, bool isExempt)
    {
        if (!isExempt && entityType == TaxableEntityType.CorporateEntity && usageType != RealEstateUsageType.ForOwnUse)
        {
            return CantonParams.LgsRateLegal;
        }
        return 0m;
    }

    /// <summary>
    /// Compounds 10% for each full 10 points above 100, then adds the remainder as a percentage.
    /// Index 125 gives 1.1² × 1.05 = 1.2705. Index 95 gives a truncated exponent of 0 and a
    /// remainder of -5, so the factor is 0.95.
    /// </summary>
    private decimal GetIndexationFactor(decimal index)
    {
        return (decimal)Math.Pow(1.1, (int)((index - 100m) / 10m)) * (1m + (index - 100m) % 10m / 100m);
    }

    /// <summary>
    /// Returns the municipality's Industry rate as its index, or 0 when the name is not found.
    /// </summary>
    private decimal GetMunicipalityIndex(string municipality)
    {
        MunicipalityData location = CantonData.FindByName(municipality);
        if (location != null)
        {
            return location.TaxRates.Industry;
        }
        return 0.0m;
    }
}
