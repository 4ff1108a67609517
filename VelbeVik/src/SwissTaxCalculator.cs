/*
 * Computes Swiss tax amounts for one tax year on top of CantonTaxBase, reading bracket scales from
 * ScaleData and rates and limits from CantonParams, both inherited from the base class. The
 * income, profit and tariff-by-code methods pass their inputs through the ApplyScaleRounding
 * override before applying any scale, so negatives become zero and amounts are rounded by scale
 * type. Income paths pick the Married scale for the Reduced tariff and the Unmarried scale
 * otherwise. They return either an amount or, in aliquot mode, a rate per unit of base rounded to
 * six places. Most other overrides return zero or an empty string.
 */
using System;
using VelbeVik;
using VelbeVik.Models;

internal class SwissTaxCalculator : CantonTaxBase
{
    /// <summary>
    /// Passes the fixed code "CH" to the base together with the year, the XML root, the logging
    /// flag and the owning TaxCalculator.
    /// </summary>
    public SwissTaxCalculator(int year, System.Xml.Linq.XElement xRoot, bool fullLog, TaxCalculator taxCalculator) : base("CH", year,
        xRoot, fullLog, taxCalculator)
    {
    }

    /// <summary>
    /// Rules are applied in order: a negative amount becomes zero before the flat-rate check, so
    /// even flat-rate amounts are never negative. Pension capital goes through
    /// DateMath.FloorToMultiple with a step of 100. Every other scale type falls back to the base
    /// rounding.
    /// </summary>
    public override decimal ApplyScaleRounding(decimal amount, EnmScaleType scaleType)
    {
        if (amount < 0)
            return decimal.Zero;

        if (IsFlatRate)
            return amount;

        if (scaleType == EnmScaleType.PensionCapital)
            return DateMath.FloorToMultiple(amount, 100);

        return base.ApplyScaleRounding(amount, scaleType);
    }

    /// <summary>
    /// In aliquot mode the result is tax divided by the rounded base, so MinTax and the child
    /// reduction apply only to the amount branch.
    /// </summary>
    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams taxesIncomeAdditionalParams,
        EnmTariffIncomeAssets tariffSaving, int numberOfWorkers, decimal taxPerMonthItem, int propertyDeduction, int specialDeduction, bool countAliquoteTaxation)
    {
        // Rounding runs before the zero check, so a negative input becomes zero here and the
        // method returns zero.
        taxPerMonthItem = ApplyScaleRounding(taxPerMonthItem, EnmScaleType.Income);

        if (taxPerMonthItem <= 0.0M)
            return 0.0M;

        BracketScale tariffs;
        // The Reduced tariff maps to the Married income scale and every other tariff maps to
        // Unmarried, both for TaxYear.
        if (tariffSaving == EnmTariffIncomeAssets.Reduced)
            tariffs = ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.Married, TaxYear, true);
        else
            tariffs = ScaleData.FindBracketScale(EnmScaleType.Income, null, EnmScaleMaritalStatus.Unmarried, TaxYear, true);

        // The scale is applied with a factor of 1.0, so the base is taxed as a single unit.
        var tax = tariffs.CalculateTax(taxPerMonthItem, 1.0M, false);

        if (countAliquoteTaxation)
            tax = Math.Round(tax / taxPerMonthItem, 6, MidpointRounding.AwayFromZero);
        else
        {
            // A tax below the canton minimum is dropped entirely rather than reduced. Otherwise it
            // is rounded to one decimal with midpoints away from zero, so 123.45 becomes 123.5.
            if (tax < CantonParams.MinTax)
                tax = 0.0M;
            else
                tax = Math.Round(tax, 1, MidpointRounding.AwayFromZero);

            // Only the Reduced tariff subtracts propertyDeduction times ChildReduction: with 2 and
            // 10, 123.5 becomes 103.5. A larger reduction would go negative, which the next check
            // clamps to zero.
            if (tariffSaving == EnmTariffIncomeAssets.Reduced)
                tax -= (decimal)(propertyDeduction * CantonParams.ChildReduction);

            if (tax < 0.0M)
                tax = 0.0M;
        }

        return tax;
    }

    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType,
        decimal taxPerMonth, decimal months, decimal periodsCount, decimal totalDebit, decimal totalCredit,
        decimal accountsReceivable, bool hasIdealPurposeData)
    {
        // Both the monthly amount and the period count use Profit rounding, so a negative period
        // count becomes zero before the limit check sees it.
        taxPerMonth = ApplyScaleRounding(taxPerMonth, EnmScaleType.Profit);
        periodsCount = ApplyScaleRounding(periodsCount, EnmScaleType.Profit);
        // When IsWithinLimit reports true for the ideal-purpose parameters and this count, the
        // result is zero before any rate is chosen.
        if (IsWithinLimit(taxesLegalBodiesParams.IdealPurpose, periodsCount))
            return 0.0M;

        if (taxPerMonth <= 0.0M || periodsCount <= 0.0M)
            return 0.0M;
        
        decimal rate;
        // Company-type bodies use the general profit rate. Associations, foundations, other legal
        // bodies and collective investments get the association rate only from
        // MinProfitAssociation upward, and zero below it. Unlisted types get zero.
        switch (legalBodyType)
        {
            case EnmLegalBodyType.CorporateEntity:
            case EnmLegalBodyType.Cooperative:
            case EnmLegalBodyType.InvestmentCompany:
            case EnmLegalBodyType.HoldingCompany:
            case EnmLegalBodyType.DomiciliaryCompany:
            case EnmLegalBodyType.ManagementCompany:
            case EnmLegalBodyType.HoldingRegular:
                rate = CantonParams.ProfitTaxRate;
                break;
            case EnmLegalBodyType.Association:
            case EnmLegalBodyType.Foundation:
            case EnmLegalBodyType.OtherLegalBody:
            case EnmLegalBodyType.CollectiveCapitalInvestments:
                if (periodsCount >= CantonParams.MinProfitAssociation)
                    rate = CantonParams.ProfitTaxRateAssociation;
                else
                    rate = 0.0M;
                break;
            default:
                rate = 0.0M;
                break;
        }

        // Without ideal-purpose data the amount is taxPerMonth × rate × (1 − totalCredit): 10000
        // at 0.085 with a credit of 0.2 gives 680. With that data the bare rate is returned
        // instead of an amount.
        if (!hasIdealPurposeData)
            return taxPerMonth * rate * (1 - totalCredit);

        return rate;
    }

    /// <summary>
    /// Always returns zero, whatever the arguments.
    /// </summary>
    public override decimal CalculateScaledAmountWithFlag(decimal itemWage, int numberOfWorkers, int propertyDeduction = 0,
        bool hasTaxPayment = false, int childrenOver3YearsCaringLastMonth = 0, decimal numberOfChildrenDevCapacity = 1m, decimal numberOfChildrenLimitedDevCapacity = 1m, bool isMothersDayIncome = false)
    {
        return 0.0M;
    }

    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType,
        decimal taxBase, decimal nonTaxable, decimal nonTaxableLastMonth = 0, decimal deductedTax = 0,
        decimal donationsSum = 0, decimal insufficientDonationsSum = 0, decimal undevelopedTerrainSum = 0,
        int minimumRequirements = -1, bool hasAdvancePayments = false)
    {
        return 0.0M;
    }
    
    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariffEgf, int numberOfWorkers, decimal itemWage,
        int children, bool countAliquoteTaxation = false)
    {
        return 0.0M;
    }
    
    /// <summary>
    /// The children string carries the extra bases read by ParseAuszahlungsParam at Level.Three,
    /// index 1 for the first person and index 2 for the partner.
    /// </summary>
    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariffEgf, int numberOfWorkers, decimal itemWage,
        string children, bool countAliquoteTaxation = false)
    {
        var taxBase = 0.0M;

        if (itemWage <= 0.0M)
            return 0.0M;

        BracketScale tariffs;
        // Years before 2012 use the Income scale and later years the MonthlyIncomeSmallFarmer
        // scale. The marital status follows the tariff as in the other income paths.
        if (tariffEgf == EnmTariffIncomeAssets.Reduced)
            tariffs = ScaleData.FindBracketScale(TaxYear < 2012 ? EnmScaleType.Income : EnmScaleType.MonthlyIncomeSmallFarmer, null,
                EnmScaleMaritalStatus.Married, TaxYear, true);
        else
            tariffs = ScaleData.FindBracketScale(TaxYear < 2012 ? EnmScaleType.Income : EnmScaleType.MonthlyIncomeSmallFarmer, null,
                EnmScaleMaritalStatus.Unmarried, TaxYear, true);

        // Pension-capital rounding is used for the wage here, so the same rounding applies to it
        // as to pension capital.
        itemWage = ApplyScaleRounding(itemWage, EnmScaleType.PensionCapital);
        // The base stays zero unless PensionCumulativeYears is positive. The parsed amount is
        // truncated to whole hundreds: 1250 gives (int)12.5 = 12, so 1200 is added.
        if (CantonParams.PensionCumulativeYears > 0)
            taxBase = itemWage + (int)(CantonTaxBase.ParseAuszahlungsParam(children, Level.Three, 1) / 100) * 100;

        // The partner's parsed amount is added with the same truncation only for exactly two
        // workers when the canton counts couples together.
        if (numberOfWorkers == 2 && CantonParams.PensionCumulativeCouple)
            taxBase += (int)(CantonTaxBase.ParseAuszahlungsParam(children, Level.Three, 2) / 100) * 100;

        // The scale tax on the combined base is divided by 5 and then scaled to this wage's share
        // of the base. A base of 50000 taxed 5000 gives 1000, and a wage of 40000 then carries
        // 800.
        var tax = tariffs.CalculateTax(taxBase, 1.0M, false) / 5;
        if (taxBase != 0)
            tax = tax / taxBase * itemWage;
        else
            tax = 0;

        // In aliquot mode the result is a rate per unit of wage, rounded to 6 places, not an
        // amount. A wage below 100 is floored to zero, and then the rate is zero.
        if (countAliquoteTaxation)
            tax = itemWage != 0 ? Math.Round(tax / itemWage, 6, MidpointRounding.AwayFromZero) : 0;
        else
            tax = Math.Round(tax, 2, MidpointRounding.AwayFromZero);

        // Outside aliquot mode the amount has been rounded to two decimals.
        return tax;
    }
    
    /// <summary>
    /// Always returns zero for every legal body type.
    /// </summary>
    public override decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType,
        decimal taxBaseWithoutTax, decimal amount, string itemContent, decimal nonTaxable = 0, decimal nonTaxableLastMonth = 0, decimal deductedTax = 0, decimal donationsSum = 0)
    {
        return 0.0M;
    }

    public override decimal CalculatePeriodAmount(string periodicity, decimal taxableAmount, int numberOfWorkers,
        int minimumRequirements = 0, bool hasAdvancePayments = false, int propertyDeduction = 0, decimal ratio = 1m, decimal monthRatio = 1m)
    {
        return 0.0M;
    }
    
    public override decimal CalculateScaledAmount(decimal itemWage, int numberOfWorkers, int propertyDeduction = 0,
        bool hasTaxPayment = false, int childrenOver3YearsCaringLastMonth = 0, decimal numberOfChildrenDevCapacity = 1m, decimal numberOfChildrenLimitedDevCapacity = 1m)
    {
        return 0.0M;
    }

    public override decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType,
        decimal taxBaseWithoutTax, decimal amount, string itemContent, decimal nonTaxable = 0, decimal nonTaxableLastMonth = 0,
        decimal deductedTax = 0, decimal donationsSum = 0, decimal insufficientDonationsSum = 0, int minimumRequirements = -1)
    {
        return 0.0M;
    }

    /// <summary>
    /// Always returns zero for every denomination and tax kind.
    /// </summary>
    public override decimal CalculateKindedAmount(string itemContent, EnmDenomination denomination, string children,
        EnmTaxKind taxKind = EnmTaxKind.Income)
    {
        return 0.0M;
    }

    /// <summary>
    /// Always returns an empty string, so callers receive no label from this calculator.
    /// </summary>
    public override string FormatDenominatedLabel(string text, EnmDenomination denomination, string children = null,
        bool shortForm = false)
    {
        return string.Empty;
    }

    public override decimal CalculateTariffByText(EnmTariffIncomeAssets tariffEgf, int numberOfWorkers, decimal itemWage,
        string children, string itemContent)
    {
        return 0.0M;
    }

    public override decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets tariffEgf, int numberOfWorkers, decimal itemWage,
        string children, string itemContent)
    {
        return 0.0M;
    }

    public override decimal CalculateLegalBodyTaxC(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType,
        decimal taxBase, decimal amount, decimal nonTaxable = 0, decimal nonTaxableLastMonth = 0, decimal deductedTax = 0,
        decimal donationsSum = 0)
    {
        return 0.0M;
    }

    public override decimal CalculateLegalBodyTaxD(TaxesLegalBodiesParams taxesLegalBodiesParams, EnmLegalBodyType legalBodyType,
        decimal taxBase, decimal amount, decimal nonTaxable = 0, decimal nonTaxableLastMonth = 0, decimal deductedTax = 0,
        decimal donationsSum = 0, decimal insufficientDonationsSum = 0, int minimumRequirements = -1)
    {
        return 0.0M;
    }

    public override decimal CalculateIncomeTariffC(EnmTariffIncomeAssets tariffEgf, int numberOfWorkers, decimal itemWage,
        string children, int childrenCount)
    {
        return 0.0M;
    }

    public override decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams taxesIncomeAdditionalParams,
        EnmTariffIncomeAssets tariffSaving, int numberOfWorkers, decimal taxPerMonthItem, string children, int propertyDeduction,
        int specialDeduction, bool countAliquoteTaxation)
    {
        return 0.0M;
    }

    /// <summary>
    /// Returns an empty string regardless of the text or short-form flag.
    /// </summary>
    public override string FormatText(string text, bool shortForm = false)
    {
        return string.Empty;
    }

    public override decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets tariffEgf, int numberOfWorkers, decimal itemWage,
        string children, EnmDenomination denomination, EnmDenomination partnerDenomination, string itemContent,
        string firstText = null, string secondText = null)
    {
        return 0.0M;
    }

    public override decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams taxesIncomeAdditionalParams,
        EnmTariffIncomeAssets tariffSaving, int numberOfWorkers, decimal taxPerMonthItem, string children, int propertyDeduction,
        int specialDeduction, bool countAliquoteTaxation)
    {
        return 0.0M;
    }

    public override decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams taxesIncomeAdditionalParams,
        EnmTariffIncomeAssets tariffSaving, int numberOfWorkers, decimal taxPerMonthItem, string children,
        EnmDenomination denomination, EnmDenomination partnerDenomination, int propertyDeduction, int specialDeduction,
        bool hasTaxPayment, bool countAliquoteTaxation, string firstText = null, string secondText = null)
    {
        return 0.0M;
    }

    public override decimal CalculateIncomeTariffD(EnmTariffIncomeAssets tariffEgf, int numberOfWorkers, decimal itemWage,
        string children, int childrenCount)
    {
        return 0.0M;
    }

    public override decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets tariffEgf, int numberOfWorkers, decimal itemWage,
        string children, EnmDenomination denomination, EnmDenomination partnerDenomination, int childrenCount,
        string firstText = null, string secondText = null)
    {
        return 0.0M;
    }

    /// <summary>
    /// Unlike the other pension path, the wage is not rounded here. The scale is applied to it as
    /// given.
    /// </summary>
    public override decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariffEgf, decimal itemWage)
    {
        EnmScaleMaritalStatus childCountType = default;
        if (itemWage <= 0.0M)
            return 0.0M;

        // Any wage below 1000, including the non-positive ones caught above, yields zero tax.
        if (itemWage < 1000.0M)
            return 0.0M;

        // Before 2021 the status starts as All. The Married or Unmarried mapping below replaces it
        // when the year is 2021 or later, or when All differs from the enum default.
        if (TaxYear < 2021)
            childCountType = EnmScaleMaritalStatus.All;

        if (TaxYear >= 2021 || childCountType != default)
        {
            switch (tariffEgf)
            {
                case EnmTariffIncomeAssets.Reduced:
                    childCountType = EnmScaleMaritalStatus.Married;
                    break;
                default:
                    childCountType = EnmScaleMaritalStatus.Unmarried;
                    break;
            }
        }

        // The lookup uses an empty string where the income lookups pass null, and the inherited
        // IsLegalBody flag in place of the fixed true they use.
        return ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, childCountType, TaxYear, IsLegalBody).CalculateTax(itemWage, 1.0M, false);
    }

    /// <summary>
    /// Returns zero for every tariff and wage.
    /// </summary>
    protected override decimal CalculatePensionCapitalFromCantonCh(EnmTariffIncomeAssets tariffEgf, decimal itemWage)
    {
        return decimal.Zero;
    }

    /// <summary>
    /// Returns zero for every tax kind, payee, country and sum.
    /// </summary>
    public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string donorCountryCode, decimal grandSum,
        EnmDegreeOfRelationship degreeOfRelationship, decimal numberOfTransactions = 0)
    {
        return 0.0M;
    }
}
