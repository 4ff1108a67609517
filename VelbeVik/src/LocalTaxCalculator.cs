using System;
using System.Xml.Linq;
using VelbeVik;

/// <summary>
/// Calculator of canton OW: income, pension capital and inheritance from the canton's scales,
/// assets, profit and capital at the flat rates of its tax parameters.
/// </summary>
internal class LocalTaxCalculator : CantonTaxBase
{
    public LocalTaxCalculator(int year, XElement data, bool usesExtendedDateRange, TaxCalculator calculator)
        : base("OW", year, data, usesExtendedDateRange, calculator)
    {
    }

    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams parameters, EnmTariffIncomeAssets tariff, int numPersons, decimal income, int numChildren, int numChildrenHalf, bool rateOnly)
    {
        // Rounding comes before the zero check, so an amount that rounds to zero returns zero and
        // the rate branch never divides by zero.
        income = ApplyScaleRounding(income, EnmScaleType.Income);
        if (income <= decimal.Zero)
        {
            return decimal.Zero;
        }

        // Only the reduced tariff picks the married scale; any other value uses the unmarried one.
        var maritalStatus = tariff == EnmTariffIncomeAssets.Reduced ? EnmScaleMaritalStatus.Married : EnmScaleMaritalStatus.Unmarried;
        decimal tax = ScaleData.FindBracketScale(EnmScaleType.Income, string.Empty, maritalStatus, TaxYear, true).CalculateTax(income, 1.0m, false);
        return rateOnly ? Math.Round(tax / income, 6, MidpointRounding.AwayFromZero) : Math.Round(tax, 1, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int numPersons, decimal assets, int numChildren, bool rateOnly = false)
    {
        assets = ApplyScaleRounding(assets, EnmScaleType.Assets);
        if (assets <= decimal.Zero)
        {
            return decimal.Zero;
        }

        decimal rate = CantonParams.WealthTaxRateAlt;
        // The flat rate does not depend on the amount, so the rate branch returns the parameter as
        // it is.
        return rateOnly ? rate : Math.Round(assets * rate, 1, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int numPersons, decimal capital, string specialValue, bool rateOnly = false)
    {
        capital = ApplyScaleRounding(capital, EnmScaleType.PensionCapital);
        if (capital <= decimal.Zero)
        {
            return decimal.Zero;
        }

        decimal tax = ScaleData.FindBracketScale(EnmScaleType.PensionCapital, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(capital, 1.0m, false);
        return rateOnly ? Math.Round(tax / capital, 6, MidpointRounding.AwayFromZero) : Math.Round(tax, 1, MidpointRounding.AwayFromZero);
    }

    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal ratedefProfit, decimal ratedefCapital, decimal amount3, decimal amount4, bool rateOnly)
    {
        profit = ApplyScaleRounding(profit, EnmScaleType.Profit);
        if (profit <= decimal.Zero || IsWithinLimit(parameters.IdealPurpose, profit))
        {
            return decimal.Zero;
        }

        decimal rate = CantonParams.ProfitTaxRate;
        // Profit and capital amounts are returned unrounded, unlike the scale-based amounts above.
        return rateOnly ? rate : profit * rate;
    }

    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m, decimal amount5 = 0m, int period = -1, bool rateOnly = false)
    {
        capital = ApplyScaleRounding(capital, EnmScaleType.Capital);
        if (capital <= decimal.Zero)
        {
            return decimal.Zero;
        }

        decimal rate = CantonParams.CapitalTaxRate;
        return rateOnly ? rate : capital * rate;
    }

    public override decimal CalculateScaledAmountWithFlag(decimal gain, int holdingYears, int holdingMonths = 0, bool flag = false, int numPersons = 0, decimal factor1 = 1m, decimal factor2 = 1m, bool rateOnly = false)
    {
        gain = ApplyScaleRounding(gain, EnmScaleType.PropertyGain);
        if (gain <= decimal.Zero)
        {
            return decimal.Zero;
        }

        decimal tax = ScaleData.FindBracketScale(EnmScaleType.PropertyGain, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(gain, 1.0m, false);
        // The factors scale only the amount, not the rate, so rate times gain equals the amount
        // only when both factors are one. Holding time plays no part here.
        return rateOnly ? Math.Round(tax / gain, 6, MidpointRounding.AwayFromZero) : tax * factor1 * factor2;
    }

    public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string municipalityName, decimal amount, EnmDegreeOfRelationship degreeOfRelationship, decimal additionalAmount = 0m)
    {
        // Returns zero unless the canton is a payee, the amount is positive and the kind includes
        // gift or heritage. Both kinds share one scale, and the degree of relationship plays no
        // part.
        if (!taxPayee.HasFlag(EnmTaxPayee.Canton) || amount <= decimal.Zero || !(taxKind.HasFlag(EnmTaxKind.Gift) || taxKind.HasFlag(EnmTaxKind.Heritage)))
        {
            return decimal.Zero;
        }

        return ScaleData.FindBracketScale(EnmScaleType.Inheritance, string.Empty, EnmScaleMaritalStatus.All, TaxYear, true).CalculateTax(amount, 1.0m, false);
    }
}
