/*
 * Computes Geneva cantonal taxes by overriding CantonTaxBase hooks for income, assets, legal-body
 * profit and capital, property gains, gifts and inheritances, pension capital and deductions.
 * Income tax splits by year: before 2010 a closed-form formula (CalculateFormulaTax) is applied to
 * both the income and a family rebate, and the difference is taxed; from 2010 bracket scales from
 * ScaleData are stretched by an index ratio. Most entry points funnel into
 * CalculateAdditionalIncomeC or the bracket walks, and the capital-tax methods call the profit tax
 * G to credit it. The formula's state (rate table, limits, cache) is built in the constructor only
 * for years before 2010, and the callers shown reach the formula only when TaxYear is before 2010.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using VelbeVik;
using VelbeVik.Interface;
using VelbeVik.Models;

internal class GenevaTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// Divisors of CantonParams.Index that turn into the factor for scale bracket limits; the one
    /// used depends on the scale's FromDate year, and IndexBaseLegacy is read only by
    /// CalculateAssetsSupplement.
    /// </summary>
    private const decimal IndexBaseLegacy = 105.8m;
    private const decimal IndexBaseBefore2010 = 111.5m;
    private const decimal IndexBaseFrom2010 = 102.9m;

    private static readonly ILogger Logger = LogManager.GetLogger(typeof(GenevaTaxCalculator));

    /// <summary>
    /// Set once per year by the constructor and multiplied by dUnits in ComputeChildrenAllowance.
    /// </summary>
    private readonly decimal SalaryMax;
    /// <summary>
    /// m_dVMax, m_dHMax, m_htCache and m_rateTable are assigned only when the year is before 2010;
    /// for later years the two doubles stay 0 and the references stay null.
    /// </summary>
    private readonly double m_dVMax;
    private readonly double m_dHMax;
    /// <summary>
    /// Maps an amount to its unrounded reduced-tariff formula result, so a repeat call for the same
    /// amount skips the per-unit loop; shared by all calls on this instance, hence concurrent.
    /// </summary>
    private readonly ConcurrentDictionary<decimal, decimal> m_htCache;
    private readonly TaxRateTable m_rateTable;

    public GenevaTaxCalculator(int year, XElement tables, bool blnTrial, TaxCalculator taxCalculator)
        : base("GE", year, tables, blnTrial, taxCalculator)
    {

        // Years before 2004 and after 2007 fall to the default, which equals the 2007 value.
        switch (year)
        {
            case 2004:
                SalaryMax = 25320;
                break;
            case 2005:
                SalaryMax = 25800;
                break;
            case 2006:
                SalaryMax = 25800;
                break;
            case 2007:
                SalaryMax = 26520;
                break;
            default:
                SalaryMax = 26520;
                break;
        }
        // Only the formula path of pre-2010 years needs the rate table, its limits and the cache.
        if (year < 2010)
        {
            m_rateTable = TaxRateTable.ForYear(year);
            // Stored as doubles because CalculateFormulaTax does its arithmetic in double
            // precision.
            m_dVMax = (double)m_rateTable.MaxBracketAmount;
            m_dHMax = (double)m_rateTable.BracketStepAmount;
            m_htCache = new ConcurrentDictionary<decimal, decimal>();
        }
    }

    /// <summary>
    /// Negative amounts become 0 and zero passes through; amounts of the four scale types listed,
    /// and every amount under a flat rate, come back unchanged, and only other scale types use the
    /// base rounding. Example: -5 gives 0, 1234.56 as Profit gives 1234.56.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal dCommunityIncome, EnmScaleType enmScaleType)
    {

        int nState = 0;
        if (dCommunityIncome >= 0)
        {
            nState = 1;
        }

        if (nState == 0)
        {
            return 0;
        }


        if (IsFlatRate)
        {
            return dCommunityIncome;
        }
        else
        {
            switch (enmScaleType)
            {
                case EnmScaleType.Income:
                case EnmScaleType.Assets:
                case EnmScaleType.Capital:
                case EnmScaleType.Profit:
                    return dCommunityIncome;
                default:
                    return base.ApplyScaleRounding(dCommunityIncome, enmScaleType);
            }
        }
    }

    /// <summary>
    /// Berechnet die Einkommenssteuer nach dem Genfer Tarif (bis 2009 nach Formel, danach nach Tarifstufen)
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams no, EnmTariffIncomeAssets sheetModus, int iPayroll, decimal taxableIncome, int iNumChilds, int iChildsSecondParent, bool blnRate)
    {
        decimal result;
        // Also keeps the later division by taxableIncome (rate mode and the from-2010 path) away
        // from zero.
        if (taxableIncome <= 0)
        {
            return 0;
        }
        if (TaxYear < 2010)
        {
            // A non-zero RebateGe supplied in the parameters wins over the family rebate built
            // from payroll and child count; rebate and income pass through the same formula, and
            // the tax is the difference floored at zero. Example: formula tax 300 on the rebate
            // and 1000 on the income gives 700; 1200 on the rebate gives 0.
            decimal dAmount = (no != null && no.RebateGe != null && no.RebateGe != 0) ? CalculateFormulaTax(sheetModus, no.RebateGe.Value) : CalculateFormulaTax(sheetModus, BuildRebateFamily(iPayroll, iNumChilds));

            var dIncome = CalculateFormulaTax(sheetModus, taxableIncome);

            if (dAmount <= dIncome)
            {
                result = dIncome - dAmount;
            }

            else
            {
                result = 0;
            }
        }
        else
        {
            decimal dtaxableIncomeSecondParent = taxableIncome;

            // Under the reduced (splitting) tariff the rate is taken at the income divided by
            // SplittingDivisor, rounded down, and then applied to the whole income; a divided
            // income of 0 or less yields no tax.
            if (sheetModus == EnmTariffIncomeAssets.Reduced && CantonParams.SplittingDivisor > 0)
            {
                dtaxableIncomeSecondParent = Math.Floor(taxableIncome / CantonParams.SplittingDivisor);
                if (dtaxableIncomeSecondParent <= 0)
                {
                    return 0;
                }
            }
            BracketScale currentSheet = ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);

            DateTime dt = currentSheet.FromDate;
            // The index base is chosen by the year the found scale starts, not by TaxYear.
            if (dt.Year >= 2010)
            {
                // Average rate at the divided income times the full income. Example: income
                // 100000, divisor 2, tax 5000 on 50000 gives 5000 / 50000 * 100000 = 10000.
                result = currentSheet.CalculateTax(dtaxableIncomeSecondParent, CantonParams.Index / IndexBaseFrom2010, true) / dtaxableIncomeSecondParent * taxableIncome;
            }
            else
            {
                result = currentSheet.CalculateTax(dtaxableIncomeSecondParent, CantonParams.Index / IndexBaseBefore2010, true) / dtaxableIncomeSecondParent * taxableIncome;
            }
        }
        if (!blnRate)
        {
            return result;
        }
        // Rate mode returns the average rate, rounded to 7 decimals.
        return Math.Round(result / taxableIncome, 7, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Berechnet die Gewinnsteuer der juristischen Personen
    /// </summary>
    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams pr, EnmLegalBodyType leg, decimal profit, decimal capital, decimal profitForRate, decimal capitalForRate, decimal reduction, decimal specialShare, bool blnRate)
    {
        // Bodies inside the ideal-purpose limit pay no profit tax.
        if (IsWithinLimit(pr.IdealPurpose, profitForRate))
        {
            return 0;
        }

        // For the Profit scale type this only turns negative amounts into 0.
        profit = ApplyScaleRounding(profit, EnmScaleType.Profit);
        profitForRate = ApplyScaleRounding(profitForRate, EnmScaleType.Profit);

        if (profit <= 0 || profitForRate <= 0)
        {
            return 0;
        }

        // Kept as a local function so the special-rate case can hand it to
        // CalculateWithPeriodFactor instead of computing it at once.
        decimal ProfitTax() => profit * CantonParams.ProfitTaxRate;

        decimal result;
        switch (leg)
        {
            case EnmLegalBodyType.LegalBodyAtSpecialRate:
                result = CalculateWithPeriodFactor(profit, ProfitTax);
                break;

            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                result = ProfitTax();
                break;

            case EnmLegalBodyType.HoldingCompany:
                result = 0;
                break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                // Before 2020 the bracket scale is evaluated at profitForRate and its average rate
                // applied to profit; from 2020 a flat rate is used. Example: tax 900 on
                // profitForRate 30000 and profit 20000 gives 900 / 30000 * 20000 = 600.
                if (TaxYear < 2020)
                {
                    result = ScaleData.FindBracketScale(EnmScaleType.ProfitAssociation, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody).CalculateTax(profitForRate, 10m, false);
                    result = result / profitForRate * profit;
                }
                else
                {
                    result = profit * CantonParams.ProfitTaxRateAssociation;
                }
                break;

            default:
                result = 0;
                break;
        }

        // Rate mode returns tax per unit of profit without the reduction; in amount mode every
        // type except the special-rate one keeps the share 1 - reduction, so reduction 0.2 leaves
        // 80 percent.
        if (blnRate)
        {
            result /= profit;
        }
        else if (leg != EnmLegalBodyType.LegalBodyAtSpecialRate)
        {
            result *= 1 - reduction;
        }

        return result;
    }

    /// <summary>
    /// Berechnet die Grundstückgewinnsteuer anhand der Besitzesdauer
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal gain, int years, int iMonths = 0, bool blnOption = false, int iDays = 0, decimal dShare = 1m, decimal dFactor = 1m, bool blnRate = false)
    {
        if (gain <= 0)
        {
            return 0;
        }

        // The rate comes from the PropertyGain scale by whole years of ownership and is applied
        // linearly to the gain.
        decimal dRate = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody).FindRate(years);

        if (blnRate)
        {
            return dRate;
        }
        return dRate * gain;
    }

    /// <summary>
    /// Berechnet die Kapitalsteuer der juristischen Personen mit Anrechnung der Gewinnsteuer
    /// </summary>
    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams pr, EnmLegalBodyType leg, decimal profit, decimal capital, decimal specialProfit = 0m, decimal profitForRate = 0m, decimal capitalForRate = 0m, decimal reduction = 0m, decimal specialShare = 0m, int days = -1, bool blnRate = false)
    {
        // The limit is tested on capitalForRate, or on capital when capitalForRate is 0.
        if (IsWithinSecondLimit(pr.IdealPurpose, capitalForRate == 0 ? capital : capitalForRate))
        {
            return 0;
        }

        capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
        capitalForRate = ApplyScaleRounding(capitalForRate, EnmScaleType.Capital);

        decimal dCapitalTax;
        decimal dMinimum;

        switch (leg)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
                // For these types the rate parameter depends on whether there is any profit for
                // the rate: none or negative selects LegalPersonMunicipalRate, a positive one
                // LegalPersonChurchRate.
                dCapitalTax = (profitForRate <= 0) ? capitalForRate * CantonParams.LegalPersonMunicipalRate : capitalForRate * CantonParams.LegalPersonChurchRate;
                dMinimum = 0;
                break;

            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
                dCapitalTax = capitalForRate * CantonParams.CapitalTaxRateHolding;
                // Only these three types have a minimum; it is applied after scaling to capital
                // and before the profit credit.
                dMinimum = CantonParams.MinTaxHolding;
                break;

            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                dCapitalTax = ScaleData.FindBracketScale(EnmScaleType.CapitalAssociation, string.Empty, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody).CalculateTax(capitalForRate, 10m, false);
                dMinimum = 0;
                break;

            default:
                dCapitalTax = 0;
                dMinimum = 0;
                break;
        }

        // Rate mode returns before the special share, proration, minimum and credit;
        // capitalForRate 0 yields rate 0 instead of a division by zero.
        if (blnRate)
        {
            if (capitalForRate != 0)
            {
                dCapitalTax /= capitalForRate;
            }
            else
            {
                dCapitalTax = 0;
            }
            return dCapitalTax;
        }

        if (BaseRateValue > 0)
        {
            // The special share of the tax is cut by BaseRateValue. Example: tax 1000,
            // specialShare 0.4, BaseRateValue 0.5 gives 600 + 400 * 0.5 = 800.
            dCapitalTax = dCapitalTax * (1 - specialShare) + dCapitalTax * specialShare * (1 - BaseRateValue);
        }
        // The default days of -1 leaves a full year; 0 or more prorates by the days of the fiscal
        // year.
        if (days >= 0)
        {
            dCapitalTax = dCapitalTax / GetDaysInFiscalYear() * days;
        }

        // Profit tax for the credit below, including special profit taxed at the special rate;
        // with specialProfit 0 the second call returns 0 because its profit is not positive.
        decimal dProfitTax = CalculateLegalBodyTaxG(pr, leg, profit, capital, profitForRate, capitalForRate, reduction, specialShare, false);
        dProfitTax += CalculateLegalBodyTaxG(pr, EnmLegalBodyType.LegalBodyAtSpecialRate, specialProfit, capital, specialProfit, capitalForRate, reduction, specialShare, false);

        if (capitalForRate != 0)
        {
            // Moves the tax from the rate-determining capital to the actual capital.
            dCapitalTax = dCapitalTax / capitalForRate * capital;
        }
        // Because the credit comes after this step, a credit can bring the tax below the minimum.
        if (dCapitalTax < dMinimum)
        {
            dCapitalTax = dMinimum;
        }

        // From 2020, when enabled, the profit tax is credited against capital tax: in 2020 up to
        // 8500, then 25, 50 and 75 percent in 2021 to 2023, and in full from 2024 on; the result
        // never falls below 0. Example: 2022, capital tax 4000, profit tax 6000 gives 4000 - 3000
        // = 1000.
        if (CantonParams.CreditProfitAgainstCapitalTax && TaxYear >= 2020)
        {
            decimal dCreditFactor = 1;
            if (TaxYear == 2020)
            {
                dCapitalTax -= Math.Min(dProfitTax, 8500m);
                if (dCapitalTax < 0)
                {
                    dCapitalTax = 0;
                }
            }
            else
            {
                if (TaxYear == 2021)
                {
                    dCreditFactor = 0.25m;
                }
                else if (TaxYear == 2022)
                {
                    dCreditFactor = 0.5m;
                }
                else if (TaxYear == 2023)
                {
                    dCreditFactor = 0.75m;
                }
                dCapitalTax -= dProfitTax * dCreditFactor;
                if (dCapitalTax < 0)
                {
                    dCapitalTax = 0;
                }
            }
        }
        return dCapitalTax;
    }

    /// <summary>
    /// Berechnet die Vermögenssteuer nach dem Vermögenstarif
    /// </summary>
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets typeOfIncomeAssets, int iPayroll, decimal assets, int iChildren, bool blnRate = false)
    {
        if (assets <= 0)
        {
            return 0;
        }

        decimal dTax = 0;
        // Progressive walk over the TarifVermoegen1 scale: each bracket's width is stretched by
        // the index factor and rounded to a whole amount, taxed at its rate, and the rest taxed at
        // the first bracket it does not fill; a bracket whose rounded width is 0 or less takes the
        // whole remainder.
        BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.Assets, "TarifVermoegen1", EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);
        decimal dRemainder = assets;
        decimal dFactor;
        if (scale.FromDate.Year < 2010)
        {
            dFactor = CantonParams.Index / IndexBaseBefore2010;
        }
        else
        {
            dFactor = CantonParams.Index / IndexBaseFrom2010;
        }

        foreach (ScalePoint point in scale.Brackets)
        {
            // Example with factor 1 and brackets (100, 0.001), (200, 0.002): assets 250 give 100 *
            // 0.001 + 150 * 0.002 = 0.4.
            decimal dBracket = Math.Round(point.X * dFactor, MidpointRounding.AwayFromZero);
            if (dRemainder >= dBracket && 0 < dBracket)
            {
                dTax += dBracket * point.Y;
                dRemainder -= dBracket;
            }
            else
            {
                dTax += dRemainder * point.Y;
                break;
            }
        }

        // Rate mode keeps 7 decimals; the amount is rounded to one decimal.
        dTax = blnRate ? Math.Round(dTax / assets, 7, MidpointRounding.AwayFromZero) : Math.Round(dTax, 1, MidpointRounding.AwayFromZero);
        return dTax;
    }

    /// <summary>
    /// Taxes a capital amount at one fifth of the income-tax rate found for a rate base that may
    /// include earlier payouts; the rate is applied only to the amount itself.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets sheetModus, int iPayroll, decimal assets, string strCurrency, bool blnRate = false)
    {
        if (assets <= 0)
        {
            return 0;
        }
        decimal result = assets;
        // Earlier payouts of the cumulation years, and for couples the spouse's payouts, are added
        // to the assets to find the rate-determining base.
        if (CantonParams.PensionCumulativeYears > 0)
        {
            result += ParseAuszahlungsParam(strCurrency, Level.One, 1);
        }

        if (iPayroll == 2 && CantonParams.PensionCumulativeCouple)
        {
            result += ParseAuszahlungsParam(strCurrency, Level.One, 2);
        }

        decimal dcur;
        if (TaxYear < 2010)
        {
            // Before 2010 the average rate of the normal-tariff formula; from 2010
            // CalculateAdditionalIncomeC in rate mode, already rounded to 7 decimals.
            dcur = CalculateFormulaTax(EnmTariffIncomeAssets.Normal, result) / result;
        }
        else
        {
            dcur = CalculateAdditionalIncomeC(null, sheetModus, iPayroll, result, 0, 0, true);
        }

        if (blnRate)
        {
            // Example: a rate of 0.15 at the base gives 0.03, and assets of 100000 give 3000.00.
            return Math.Round(dcur / 5, 6, MidpointRounding.AwayFromZero);
        }
        return Math.Round(dcur / 5 * assets, 2, MidpointRounding.AwayFromZero);
    }

    /// <summary>
    /// Berechnet die Einkommenssteuer nach der Genfer Tarifformel (bis 2009)
    /// </summary>
    private decimal CalculateFormulaTax(EnmTariffIncomeAssets typeOfIncomeAssets, decimal assets)
    {
        // Normal tariff: closed-form blend of two terms; reduced tariff: a table value at a step
        // boundary plus per-unit increments summed up to the amount, or a linear extension above
        // the table's maximum. Results are rounded to the nearest 0.05.
        if (assets <= 0)
        {
            return 0;
        }

        bool blnReduced = typeOfIncomeAssets == EnmTariffIncomeAssets.Reduced;

        // Only reduced-tariff results are cached; a hit is rounded to 0.05 the same way as a fresh
        // result.
        if (blnReduced && m_dVMax > 0)
        {
            decimal dCached;
            if (m_htCache.TryGetValue(assets, out dCached))
            {
                return Math.Round(dCached * 20, 0, MidpointRounding.AwayFromZero) / 20;
            }
        }

        // Shape parameter for every power term below: a fixed constant scaled by
        // CantonParams.Index / 105.8 and rounded to a whole number.
        double dTaxSchedule = Math.Round(5.482429E7 * ((double)CantonParams.Index / 105.8), 0, MidpointRounding.AwayFromZero);

        double dStep = m_dHMax;

        double x = (double)assets;

        double dStart = 0d;

        double result;

        if (!blnReduced)
        {
            // Each term is a linear part plus a power part in x; the two are mixed in the fixed
            // proportions 0.647 and 0.353.
            double a1 = 0.0022 * x + 0.1878 * (x - dTaxSchedule / -6499d * Math.Pow(1d + x / dTaxSchedule, -6499d)) + 0.1878 * (dTaxSchedule / -6499d);

            double a2 = 0.0022 * x + 0.1878 * (x - dTaxSchedule / -349.618 * Math.Pow(1d + x / dTaxSchedule, -349.618)) + 0.1878 * (dTaxSchedule / -349.618);

            result = 0.647 * a1 + 0.353 * a2;
        }
        else
        {
            double dFrom;

            // The start point is the table maximum for amounts above it, otherwise the largest
            // step multiple below the amount when positive, otherwise 0. Example: step 100 and
            // amount 1234 give 1200.
            if (x >= dStart)
            {
                if (x > m_dVMax)
                {
                    dFrom = m_dVMax;
                }
                else if (Math.Floor(x / m_dHMax) * m_dHMax > dStart)
                {
                    dFrom = Math.Floor(x / m_dHMax) * m_dHMax;
                }
                else
                {
                    dFrom = dStart;
                }
            }
            else
            {
                dFrom = Math.Floor(x / dStep) * dStep;
            }

            // Below the maximum the table value at the start point seeds the loop; at or above it
            // the tax is the table value plus (x - dFrom) / step * BracketBaseAmount, returned at
            // once without caching.
            if (Math.Floor(dFrom) < m_dVMax && m_dVMax > 0)
            {
                result = (double)m_rateTable.RateForIncome((decimal)dFrom);
            }
            else
            {
                result = (double)m_rateTable.RateForIncome((decimal)dFrom) + (x - dFrom) / (double)m_rateTable.BracketStepAmount * (double)m_rateTable.BracketBaseAmount;

                return (decimal)Math.Round(result * 20d, 0, MidpointRounding.AwayFromZero) / 20;
            }

            double dLastKey = dStart;

            // Adds one marginal amount per whole unit from dFrom + 1 to x, so the loop runs fewer
            // times than one step; each term mixes the marginal amount at the full value with that
            // at half the value, weighted by n, which depends on d.
            for (double d = dFrom + 1d; d <= x; d++)
            {
                double a1 = 0.0022 + 0.1878 * (1d - Math.Pow(1d + (d - 0.5) / dTaxSchedule, -6500d));
                double a2 = 0.0022 + 0.1878 * (1d - Math.Pow(1d + (d - 0.5) / dTaxSchedule, -350.618));
                double yFull = 0.647 * a1 + 0.353 * a2;

                double h1 = 0.0022 + 0.1878 * (1d - Math.Pow(1d + (Math.Floor((d + 1d) / 2d) - 0.5) / dTaxSchedule, -6500d));
                double h2 = 0.0022 + 0.1878 * (1d - Math.Pow(1d + (Math.Floor((d + 1d) / 2d) - 0.5) / dTaxSchedule, -350.618));
                double yHalf = 0.647 * h1 + 0.353 * h2;

                double n = Math.Pow(1d - Math.Pow(1d + d / (2d * dTaxSchedule), -6000d), 70d);

                result += n * yFull + (1d - n) * yHalf;

                if (d > dLastKey && d % dStep == 0d)
                {
                    m_htCache.TryAdd((decimal)d, (decimal)result);
                    dLastKey = d;
                }
            }

            // Stores the unrounded result under the requested amount; TryAdd keeps an entry
            // already present.
            m_htCache.TryAdd(assets, (decimal)result);
        }

        // Rounds to the nearest 0.05: times 20, rounded away from zero, divided by 20.
        return (decimal)Math.Round(result * 20d, 0, MidpointRounding.AwayFromZero) / 20;
    }

    /// <summary>
    /// Builds the display text of a municipality's income rate, multiplied by 100 when rates are
    /// shown in percent; "**" marks provisional rates and takes precedence over "*", which marks
    /// rates whose ToYear is before the tax year.
    /// </summary>
    public override string FormatText(string typeOfCommunity, bool blnMinMax = false)
    {
        decimal dfact = CantonParams.RateInPercent ? 100.0m : 1.0m;
        if (blnMinMax)
        {
            // In min/max mode the corporate profit rate from GetLegalBodyRate is shown instead of
            // the municipality's income rate.
            return NumberStringExtensions.TrimTrailingZeros((GetLegalBodyRate(typeOfCommunity, EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity) * dfact).ToString(CultureInfo.InvariantCulture));
        }
        MunicipalityData communityData = CantonData.FindByName(typeOfCommunity);
        if (communityData == null)
        {
            // An unknown municipality name yields an empty string.
            return string.Empty;
        }
        string result = NumberStringExtensions.TrimTrailingZeros((communityData.TaxRates.IncomeRate * dfact).ToString(CultureInfo.InvariantCulture));

        if (communityData.TaxRates.IsProvisional)
        {
            result += "**";
        }
        else if (communityData.TaxRates.ToYear < TaxYear)
        {
            result += "*";
        }

        return result;
    }

    public override string FormatDefaultText(bool blnMinMax = false)
    {
        decimal dfact = CantonParams.RateInPercent ? 100.0m : 1.0m;

        if (blnMinMax)
        {
            // Min/max mode shows the natural-person and legal-person rates as "natural/legal".
            return NumberStringExtensions.TrimTrailingZeros((CantonParams.NaturalPersonRate * dfact).ToString(CultureInfo.InvariantCulture)) + "/" + NumberStringExtensions.TrimTrailingZeros((CantonParams.LegalPersonRate * dfact).ToString(CultureInfo.InvariantCulture));
        }

        string result = NumberStringExtensions.TrimTrailingZeros((CantonParams.NaturalPersonRate * dfact).ToString(CultureInfo.InvariantCulture));

        // "*" when RateValidUntil is before the tax year and either ValidToYear is before it too
        // or RateValidUntil is set (above 0); otherwise "**" when a provisional rate applies.
        if (CantonParams.RateValidUntil < TaxYear && (CantonParams.ValidToYear < TaxYear || CantonParams.RateValidUntil > 0))
        {
            result += "*";
        }
        else if (CantonParams.ProvisionRateApplies)
        {
            result += "**";
        }

        return result;
    }

    public override decimal CalculateLegalBodyTaxD(TaxesLegalBodiesParams pr, EnmLegalBodyType leg, decimal profit, decimal capital, decimal specialProfit = 0m, decimal profitForRate = 0m, decimal capitalForRate = 0m, decimal reduction = 0m, decimal specialShare = 0m, int days = -1)
    {
        decimal result = base.CalculateLegalBodyTaxD(pr, leg, profit, capital, specialProfit, profitForRate, capitalForRate, reduction, specialShare, days);

        // Before 2020 the profit tax, capped at 8500 and weighted by LegalPersonRate, is credited
        // against the base result, never below 0; from 2020 the credit is made in
        // CalculateLegalBodyTaxH instead. Example: profit tax 10000 and rate 0.5 subtract 8500 *
        // 0.5 = 4250.
        if (CantonParams.CreditProfitAgainstCapitalTax && TaxYear < 2020)
        {
            decimal dProfitTax = CalculateLegalBodyTaxG(pr, leg, profit, capital, profitForRate, capitalForRate, reduction, specialShare, false);
            dProfitTax += CalculateLegalBodyTaxG(pr, EnmLegalBodyType.LegalBodyAtSpecialRate, specialProfit, capital, specialProfit, capitalForRate, reduction, specialShare, false);

            if (dProfitTax > 8500m)
            {
                dProfitTax = 8500m;
            }
            dProfitTax *= CantonParams.LegalPersonRate;
            result -= dProfitTax;
            if (result < 0)
            {
                result = 0;
            }
        }
        return result;
    }

    /// <summary>
    /// Berechnet die Reduktion nach dem Steuerschild (Belastungsgrenze 60 % des Nettoeinkommens)
    /// </summary>
    public override decimal CalculateAssetsDeduction(TaxesAssetsParams pr, TaxesAssetsResults res, decimal dDeduction)
    {
        // Caps income plus assets tax at 60 percent of an adjusted net income and spreads the
        // excess, as negative reductions, over canton, municipality and parish; returns 0 when any
        // required input is missing, before 2011 or when there is no tax to reduce.
        decimal dReduction = 0;
        if (pr.AdditionalParams == null)
        {
            return dReduction;
        }
        if (TaxYear < 2011 || !pr.AdditionalParams.InvestmentIncome.HasValue || !pr.AdditionalParams.NetIncomeDeducted.HasValue)
        {
            return dReduction;
        }

        decimal dTotalTax = res.CantonTax + res.MunicipalityTax + res.ParishTaxTotal;
        // Also keeps the share division below away from zero.
        if (dTotalTax == 0)
        {
            return dReduction;
        }

        decimal dNetIncome = pr.AdditionalParams.NetIncomeDeducted.GetValueOrDefault();
        // Two persons or any children select the married deduction.
        EnmPartnership partnership = (pr.NumPersons == 2 || pr.NumChildren > 0) ? EnmPartnership.Married : EnmPartnership.Single;

        decimal dAssets = pr.RatedefAssets + dDeduction + CalculateDeductionAmount(EnmDeductionKind.Assets, partnership, 0, pr.NumChildren, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero);

        // If investment income is below MaxIncomeRatioRate times the assets base, net income is
        // raised by the shortfall. Example: rate 0.01, assets 1000000, investment income 4000 add
        // 6000.
        if (Math.Max(decimal.Zero, pr.AdditionalParams.InvestmentIncome.Value) < CantonParams.MaxIncomeRatioRate * dAssets)
        {
            dNetIncome += CantonParams.MaxIncomeRatioRate * dAssets - pr.AdditionalParams.InvestmentIncome.Value;
        }

        // Rate-determining income when given, else taxable income, else 0.
        decimal dIncome = pr.AdditionalParams.RatedefIncome ?? pr.AdditionalParams.TaxableIncome.GetValueOrDefault();

        TaxesIncomeParams incomeParams = new TaxesIncomeParams(pr.Year, pr.ShortnameCanton, pr.NameMunicipality, pr.NumPersons, pr.Tariff, pr.Tariff, decimal.Zero, dIncome, pr.NumChildrenHalf, pr.Denomination, pr.DenominationSpouse, pr.NameParish, pr.NameParishSpouse, pr.NumChildren, 0m, (TaxesIncomeAdditionalParams)null, false, decimal.Zero, dIncome, decimal.Zero, decimal.Zero, true, (int?)null, true, true, false, false, EnmTaxPayee.All);
        decimal dIncomeTax = TaxCalculator.TaxesIncome(incomeParams).CantonMunicipalityParishTaxTotal;

        // The assets tax is recomputed on a clone taxed on the rate-determining assets; with
        // AdditionalParams null this method returns 0 at its first check if the nested call
        // reaches it again.
        TaxesAssetsParams assetsParams = Cloneable.Clone(pr);
        assetsParams.TaxableAssets = pr.RatedefAssets;
        assetsParams.AdditionalParams = null;
        decimal dAssetsTax = TaxCalculator.TaxesAssets(assetsParams).CantonMunicipalityParishTaxTotal;

        // The excess is stored as a negative number. Example: net income 100000 gives a cap of
        // 60000; taxes of 70000 give -10000.
        if (dIncomeTax + dAssetsTax > dNetIncome * 0.6m)
        {
            dReduction = dNetIncome * 0.6m - dIncomeTax - dAssetsTax;
        }
        if (dReduction > 0)
        {
            return 0;
        }

        // Scales the reduction from rate-determining to taxable assets. Example: 800000 of 1000000
        // turns -10000 into -8000.
        decimal dRatio = 1;
        if (pr.RatedefAssets > 0)
        {
            dRatio = pr.TaxableAssets / pr.RatedefAssets;
        }
        dReduction *= dRatio;

        // Each tax gets the same share of the reduction, rounded to one decimal, and is lowered
        // but never below zero; the returned total is the sum of the rounded reductions.
        decimal dShare = dReduction / dTotalTax;

        res.CantonReduction = Math.Round(dShare * res.CantonTax, 1, MidpointRounding.AwayFromZero);
        res.CantonTax += Math.Max(-res.CantonTax, res.CantonReduction);

        res.MunicipalityReduction = Math.Round(dShare * res.MunicipalityTax, 1, MidpointRounding.AwayFromZero);
        res.MunicipalityTax += Math.Max(-res.MunicipalityTax, res.MunicipalityReduction);

        res.ParishReduction = Math.Round(dShare * res.ParishTaxTotal, 1, MidpointRounding.AwayFromZero);
        res.ParishTaxTotal += Math.Max(-res.ParishTaxTotal, res.ParishReduction);

        dReduction = res.CantonReduction + res.MunicipalityReduction + res.ParishReduction;
        return dReduction;
    }

    /// <summary>
    /// Berechnet die Erbschafts- und Schenkungssteuer nach Verwandtschaftsgrad
    /// </summary>
    public override decimal CalculatePayeeTax(EnmTaxKind enmKind, EnmTaxPayee payee, string municipalityName, decimal value, EnmDegreeOfRelationship typeDegreeOfRelationship, decimal dMix = 0m)
    {
        decimal dResult = decimal.Zero;

        // Only the cantonal part is computed, and only for gifts or inheritances; when both flags
        // are set the gift scale is used.
        if (!payee.HasFlag(EnmTaxPayee.Canton))
        {
            return dResult;
        }

        if (!enmKind.HasFlag(EnmTaxKind.Gift) && !enmKind.HasFlag(EnmTaxKind.Heritage))
        {
            return dResult;
        }

        bool blnGift = enmKind.HasFlag(EnmTaxKind.Gift);
        string strScale;
        decimal dFactor;

        // The relationship picks a scale group (digit) with S for gift or E for inheritance, and a
        // multiplier for the bracket sum; the direct-line group has multiplier 0, so it always
        // yields 0.
        switch (typeDegreeOfRelationship)
        {
            case EnmDegreeOfRelationship.Spouse:
            case EnmDegreeOfRelationship.RegisteredPartner:
            case EnmDegreeOfRelationship.Parent:
            case EnmDegreeOfRelationship.Child:
            case EnmDegreeOfRelationship.Grandchild:
            case EnmDegreeOfRelationship.GreatGrandchild:
            case EnmDegreeOfRelationship.Grandparent:
            case EnmDegreeOfRelationship.GreatGrandparent:
                strScale = blnGift ? "1S" : "1E";
                dFactor = 0;
                break;

            case EnmDegreeOfRelationship.ParentInLaw:
            case EnmDegreeOfRelationship.ChildInLaw:
            case EnmDegreeOfRelationship.Stepchild:
            case EnmDegreeOfRelationship.Stepparent:
                strScale = blnGift ? "1S" : "1E";
                dFactor = 20;
                break;

            case EnmDegreeOfRelationship.Sibling:
            case EnmDegreeOfRelationship.HalfSibling:
                strScale = blnGift ? "3S" : "3E";
                dFactor = 21;
                break;

            case EnmDegreeOfRelationship.SiblingInLaw:
                strScale = blnGift ? "3S" : "3E";
                dFactor = 42;
                break;

            case EnmDegreeOfRelationship.Nephew:
            case EnmDegreeOfRelationship.Grandnephew:
            case EnmDegreeOfRelationship.Uncle:
            case EnmDegreeOfRelationship.GrandUncle:
                strScale = blnGift ? "4S" : "4E";
                dFactor = 21;
                break;

            default:
                strScale = blnGift ? "5S" : "5E";
                dFactor = 21;
                break;
        }

        BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.Inheritance, strScale, EnmScaleMaritalStatus.All, TaxYear, IsLegalBody);

        decimal dTax = 0;
        decimal dRemainder = value;
        // Same progressive walk as the assets tariff but with unscaled, unrounded widths; a
        // bracket width of 0 or less takes the whole remainder.
        foreach (ScalePoint point in scale.Brackets)
        {
            if (dRemainder >= point.X && point.X > 0)
            {
                dTax += point.X * point.Y;
                dRemainder -= point.X;
            }
            else
            {
                dTax += dRemainder * point.Y;
                break;
            }
        }

        // Example: a bracket sum of 50 for a sibling gives 50 * 21 = 1050.
        dResult += dTax * dFactor;

        return dResult;
    }

    /// <summary>
    /// Berechnet die Einkommenssteuer inklusive Steuerfuss und Personalsteuer
    /// </summary>
    public override decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams no, EnmTariffIncomeAssets tax, int iPayroll, decimal dIncome, string municipalityName, EnmDenomination den, EnmDenomination denspouse, int iNumChilds, int iChildsSecondParent, bool blnPersonalTax, bool blnPersonalTaxSpouse, string mun = null, string alias = null)
    {
        decimal dRateSpouse;
        decimal dResult;
        // Single taxpayers multiply the base tax by their own rate; couples multiply by the sum of
        // both rates divided by 20. Example: base 1000 and rates 0.45 each give 1000 * 0.9 / 20 =
        // 45.
        decimal dRate = CalculateKindedAmount(municipalityName, den, mun, EnmTaxKind.Income);

        if (iPayroll == 2)
        {
            dRateSpouse = CalculateKindedAmount(municipalityName, denspouse, alias, EnmTaxKind.Income);
            dResult = CalculateAdditionalIncomeC(no, tax, iPayroll, dIncome, iNumChilds, iChildsSecondParent, false) * (dRate + dRateSpouse) / 20;
        }
        else
        {
            dRateSpouse = 0;
            dResult = CalculateAdditionalIncomeC(no, tax, iPayroll, dIncome, iNumChilds, iChildsSecondParent, false) * dRate;
        }

        // The fixed personal tax is added once per person whose rate is positive and whose flag is
        // set; for a single taxpayer the spouse rate is 0, so the spouse's tax is never added.
        if (dRate > 0 && blnPersonalTax)
        {
            dResult += CantonParams.FixedTax;
        }
        if (dRateSpouse > 0 && blnPersonalTaxSpouse)
        {
            dResult += CantonParams.FixedTax;
        }
        return dResult;
    }

    public override decimal CalculateIncomeTariffD(EnmTariffIncomeAssets tax, int iPayroll, decimal assets, string municipalityName, int iChildren)
    {
        if (assets <= 0)
        {
            return 0;
        }
        // Assets tariff amount times the municipality's income-kind rate.
        return CalculateTariffWithOption(tax, iPayroll, assets, iChildren, false) * CalculateTaxByKind(municipalityName, EnmTaxKind.Income);
    }

    public override decimal CalculateIncomeTariffC(EnmTariffIncomeAssets tax, int iPayroll, decimal assets, string municipalityName, int iChildren)
    {
        if (assets <= 0)
        {
            return 0;
        }
        // Assets tariff amount times IncomeFactor plus the supplement from the second assets
        // scale.
        return CalculateTariffWithOption(tax, iPayroll, assets, iChildren, false) * CantonParams.IncomeFactor + CalculateAssetsSupplement(tax, assets, iChildren);
    }

    public override decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets tax, int iPayroll, decimal assets, string municipalityName, EnmDenomination den, EnmDenomination denspouse, int iChildren, string mun = null, string alias = null)
    {
        if (assets <= 0)
        {
            return 0;
        }

        // Church rates per denomination; couples use the sum of both rates divided by 20, as in
        // CalculateAdditionalIncomeFull.
        decimal dRate = GetChurchRate(municipalityName, den, mun);

        if (iPayroll != 2)
        {
            return CalculateTariffWithOption(tax, iPayroll, assets, iChildren, false) * dRate;
        }

        decimal dRateSpouse = GetChurchRate(municipalityName, denspouse, alias);
        return CalculateTariffWithOption(tax, iPayroll, assets, iChildren, false) * (dRate + dRateSpouse) / 20;
    }

    public override decimal GetLegalBodyRate(string nameMunicipality, EnmTaxKindLegal kind = EnmTaxKindLegal.Profits, EnmLegalBodyType leg = EnmLegalBodyType.CorporateEntity)
    {
        // Fixed 80/20 blend of the municipality's income rate and LegalPersonChurchRate. Example:
        // 0.5 and 0.3 give 0.4 + 0.06 = 0.46.
        return 0.8m * CalculateTaxByKind(nameMunicipality, EnmTaxKind.Income) + 0.2m * CantonParams.LegalPersonChurchRate;
    }

    /// <summary>
    /// Berechnet die Steuer auf Kapitalleistungen aus Vorsorge
    /// </summary>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal capital)
    {
        decimal dTax;
        decimal dCapital = capital;
        // Before 2023 only the first 2000000 is taxed by the rate path; the excess is taxed at
        // MaxPensionSourceRate below.
        if (capital > 2000000.0m && TaxYear < 2023)
        {
            dCapital = 2000000.0m;
        }

        decimal dRate;
        if (TaxYear < 2010)
        {
            // Below the entry thresholds (8500 before 2010, 17500 from 2010) the rate is 0, which
            // also avoids dividing by a zero capital.
            dRate = dCapital >= 8500 ? CalculateFormulaTax(EnmTariffIncomeAssets.Normal, dCapital) / dCapital : 0;
        }
        else
        {
            dRate = dCapital >= 17500 ? CalculateAdditionalIncomeC(null, tariff, 1, dCapital, 0, 0, false) / dCapital : 0;
        }

        int iDecimals = TaxYear < 2023 ? 7 : 4;

        // One fifth of the average rate, times the summed rates, rounded to 7 decimals before 2023
        // and to 4 from 2023; the tax is rounded to a whole amount.
        dRate = dRate / 5.0m * (CantonParams.NaturalPersonRate + CantonParams.LegalPersonChurchRate);
        dRate = Math.Round(dRate, iDecimals, MidpointRounding.AwayFromZero);
        dTax = Math.Round(dRate * dCapital, 0, MidpointRounding.AwayFromZero);

        // Example for 2020: capital 2500000 pays the rate-path tax on 2000000 plus 500000 *
        // MaxPensionSourceRate. From 2023 the whole tax is capped at MaxPensionSourceRate times
        // capital.
        if (capital > 2000000.0m && TaxYear < 2023)
        {
            dTax = Math.Round(dTax + (capital - 2000000.0m) * CantonParams.MaxPensionSourceRate, 0, MidpointRounding.AwayFromZero);
        }
        else if (dRate > CantonParams.MaxPensionSourceRate && TaxYear >= 2023)
        {
            dTax = Math.Round(CantonParams.MaxPensionSourceRate * dCapital, 0, MidpointRounding.AwayFromZero);
        }
        return dTax;
    }

    protected override decimal CalculatePensionCapitalFromCantonCh(EnmTariffIncomeAssets tariff, decimal amount)
    {
        decimal dResult;
        // Reduced tariff: the rate is the withholding on half the amount minus the federal tax on
        // that half, floored at 0, divided by the half; it is applied to the full amount, plus the
        // federal reduced-tariff tax on the full amount. Example: 200000 gives half 100000;
        // withholding 8000 and federal tax 3000 give rate 0.05, so 10000 plus the federal part.
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            // Also keeps the division by dHalf away from zero.
            if (amount <= 0)
            {
                return 0;
            }

            decimal dHalf = amount / 2;
            CantonTaxBase federal = TaxCalculator.GetCantonData(TaxYear, "CH");
            decimal dFederalTax = federal.CalculatePensionCapitalSource(EnmTariffIncomeAssets.Normal, dHalf);
            decimal? dWithholding = WithholdingCalculator.Instance.CalculateWithholding(TaxYear, CantonName, EnmTariffIncomeAssets.Normal, dHalf);
            decimal dRate = Math.Max(dWithholding.GetValueOrDefault() - dFederalTax, decimal.Zero) / dHalf;
            dResult = amount * dRate + federal.CalculatePensionCapitalSource(EnmTariffIncomeAssets.Reduced, amount);
        }
        else
        {
            // Normal tariff: withholding on the full amount, with a null result counted as 0; the
            // result is never negative.
            dResult = WithholdingCalculator.Instance.CalculateWithholding(TaxYear, CantonName, EnmTariffIncomeAssets.Normal, amount).GetValueOrDefault();
        }
        return Math.Max(decimal.Zero, dResult);
    }

    public override decimal GetFixedTax(int n)
    {
        return CantonParams.FixedTax;
    }

    public override decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal dIncome, decimal dIncomeSpouse, decimal dAssets, decimal dNetIncome, decimal dExtra = 0m, int iPers = 0)
    {
        // From 2010 and with at least one person, the amount is a rate looked up by net income:
        // married, registered partners and single parents use the married scale, V1 for one person
        // and V2 otherwise; everyone else uses the unmarried scale. In all other cases 0.
        if (TaxYear >= 2010)
        {
            if (iPers > 0)
            {
                BracketScale c;
                if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership || partnership == EnmPartnership.SingleParent)
                {
                    c = ScaleData.FindBracketScale(EnmScaleType.DeductionLowIncomes, (iPers == 1) ? "V1" : "V2", EnmScaleMaritalStatus.Married, TaxYear, IsLegalBody);
                }
                else
                {
                    c = ScaleData.FindBracketScale(EnmScaleType.DeductionLowIncomes, string.Empty, EnmScaleMaritalStatus.Unmarried, TaxYear, IsLegalBody);
                }
                decimal dRateBase = dNetIncome;
                return c.FindRate(dRateBase);
            }
        }
        return 0;
    }

    public override DeductionInsurance CalculateInsuranceDeduction(EnmPartnership partnership, EnmWithSecondPillar secondPillar, bool blnWithoutLimit, decimal dIncome, decimal dIncomeSpouse, decimal dMaxDeduction, decimal dPaidDeduction, decimal dValue, decimal dYoungAdults, decimal dAdults, decimal dChildren, decimal dYoungAdultsSpouse, decimal dAdultsSpouse)
    {
        // The base computation runs with maximum and paid deduction set to 0; the health-premium
        // part is then replaced by per-head amounts for each age group of both persons, capped at
        // dMaxDeduction - dPaidDeduction unless blnWithoutLimit. Example: 2 adults at 3000 and 1
        // child at 1000 give 7000, capped at 8000 - 2000 = 6000.
        DeductionInsurance deductionInsurance = base.CalculateInsuranceDeduction(partnership, secondPillar, blnWithoutLimit, dIncome, dIncomeSpouse, decimal.Zero, decimal.Zero, dValue, dYoungAdults, dAdults, dChildren, dYoungAdultsSpouse, dAdultsSpouse);

        decimal incomePrimeHealthInsurance = dAdults * DeductionData.Insurance.ChildCareAdult;
        incomePrimeHealthInsurance += dYoungAdults * DeductionData.Insurance.ChildCareUpTo25;
        incomePrimeHealthInsurance += dChildren * DeductionData.Insurance.ChildCareUpTo18;
        incomePrimeHealthInsurance += dYoungAdultsSpouse * DeductionData.Insurance.ChildCareUpTo25;
        incomePrimeHealthInsurance += dAdultsSpouse * DeductionData.Insurance.ChildCareAdult;

        if (!blnWithoutLimit)
        {
            incomePrimeHealthInsurance = Math.Min(incomePrimeHealthInsurance, dMaxDeduction - dPaidDeduction);
        }
        deductionInsurance.PrimesHealthInsurance = incomePrimeHealthInsurance;
        return deductionInsurance;
    }

    /// <summary>
    /// Berechnet den Familienabzug (Rabatt) bis 2009
    /// </summary>
    public decimal ComputeChildrenAllowance(int year, int iPersons, EnmSecondEarner secondEarner, int iChildren, int iChildrenHalf, bool blnSingleParent, decimal dUnits, decimal dIncome)
    {
        // Returns 0 from 2010 on, regardless of the year argument.
        if (TaxYear > 2009)
        {
            return 0;
        }

        decimal dRebate = 0;
        // Base rebate: for two persons it depends on the second earner (No, YesOver50K, anything
        // else); one person with children gets DiscountOneParent, otherwise DiscountSingle.
        if (iPersons == 2)
        {
            if (secondEarner == EnmSecondEarner.No)
            {
                dRebate += CantonParams.DiscountMarried;
            }
            else if (secondEarner == EnmSecondEarner.YesOver50K)
            {
                dRebate += CantonParams.DiscountTwoParentsUnder50K;
            }
            else
            {
                dRebate += CantonParams.DiscountTwoParents;
            }
        }
        else if (iChildren + iChildrenHalf > 0)
        {
            dRebate += CantonParams.DiscountOneParent;
        }
        else
        {
            dRebate += CantonParams.DiscountSingle;
        }

        // Each full child adds DiscountChildren and each half child half of it. Example: 2
        // children and 1 half child add 2.5 times DiscountChildren.
        if (iChildren > 0)
        {
            dRebate = dRebate + CantonParams.DiscountChildren + (iChildren - 1) * CantonParams.DiscountChildren + iChildrenHalf * CantonParams.DiscountChildren / 2;
        }
        else if (iChildrenHalf > 0)
        {
            dRebate = dRebate + CantonParams.DiscountChildren / 2 + (iChildrenHalf - 1) * CantonParams.DiscountChildren / 2;
        }

        // Single parents with children get DiscountOneParent again, so one person with children
        // receives it twice.
        if (blnSingleParent && iChildren + iChildrenHalf > 0)
        {
            dRebate += CantonParams.DiscountOneParent;
        }

        // With units, a share of units times SalaryMax is added: 30 percent above twice that base,
        // 40 percent above 1.5 times, else 50 percent. Example: 1 unit, SalaryMax 26520 and income
        // 60000 exceed 53040, adding 7956.
        if (dUnits > 0)
        {
            decimal dBase = dUnits * SalaryMax;
            if (dIncome > 2 * dBase)
            {
                dRebate += dBase * 0.3m;
            }
            else if (dIncome > 1.5m * dBase)
            {
                dRebate += dBase * 0.4m;
            }
            else
            {
                dRebate += dBase * 0.5m;
            }
        }
        return dRebate;
    }

    private decimal GetChurchRate(string municipalityName, EnmDenomination denomination, string parishName = "")
    {
        // Takes the denomination's church period for the tax year; a single entry with no parish
        // name is used directly, otherwise the entry is looked up by parish and municipality. No
        // period gives 0.
        ReligiousPeriod period = CantonData.FindByName(municipalityName).ChurchFor(denomination).FindPeriod(TaxYear, IsLegalBody);
        if (period != null)
        {
            ChurchEntry entry;
            if (period.Entries.Count() == 1 && string.IsNullOrEmpty(parishName))
            {
                entry = period.Entries.First();
            }
            else
            {
                entry = period.Entries.FindEntry(parishName, municipalityName);
            }
            return entry.Wealth;
        }
        return 0;
    }

    /// <summary>
    /// Supplementary progressive walk over TarifVermoegen2, looked up with the legal-body flag set;
    /// unlike TarifVermoegen1 its bracket widths are not rounded and the result is not rounded.
    /// </summary>
    private decimal CalculateAssetsSupplement(EnmTariffIncomeAssets tax, decimal assets, int iChildren)
    {
        if (assets <= 0)
        {
            return 0;
        }

        decimal dTax = 0;
        BracketScale scale = ScaleData.FindBracketScale(EnmScaleType.Assets, "TarifVermoegen2", EnmScaleMaritalStatus.All, TaxYear, true);
        decimal dRemainder = assets;
        decimal dFactor;
        if (scale.FromDate.Year < 2010)
        {
            dFactor = CantonParams.Index / IndexBaseLegacy;
        }
        else
        {
            dFactor = CantonParams.Index / IndexBaseFrom2010;
        }

        foreach (ScalePoint point in scale.Brackets)
        {
            decimal dBracket = point.X * dFactor;
            if (dRemainder >= dBracket && 0 < dBracket)
            {
                dTax += dBracket * point.Y;
                dRemainder -= dBracket;
            }
            else
            {
                dTax += dRemainder * point.Y;
                break;
            }
        }
        return dTax;
    }

    /// <summary>
    /// Rebate for the pre-2010 formula: YesOver50K as second earner, no half children, the
    /// single-parent flag set and no units, so the units-based part never applies.
    /// </summary>
    private decimal BuildRebateFamily(int iPayroll, int iNumChilds)
    {
        return ComputeChildrenAllowance(TaxYear, iPayroll, EnmSecondEarner.YesOver50K, iNumChilds, 0, true, decimal.Zero, decimal.Zero);
    }
}
