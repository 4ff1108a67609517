/*
 * Computes taxes for the canton code "FL" by overriding the calculation hooks of CantonTaxBase,
 * which receives the code, year, data element, flag and calculator. Only CalculateLegalBodyTaxG
 * produces a value. Every other override returns zero whatever its inputs. That method reads its
 * rate and minimum from CantonParams and switches between returning the tax and the rate.
 */
using System.Xml.Linq;
using VelbeVik;

/// <summary>
/// Tax calculation for FL
/// </summary>
internal class FlTaxCalculator : CantonTaxBase
{
    public FlTaxCalculator(int year, XElement data, bool flag, TaxCalculator calculator)
        : base("FL", year, data, flag, calculator)
    {
    }

    public override decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams parameters, EnmTariffIncomeAssets tariff, int value1, decimal amount, int value2, int value3, bool option)
    {
        return 0.0m;
    }

    public override decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal idealPurposeAmount, decimal additionalAmount1, decimal additionalAmount2, decimal additionalAmount3, bool rateOnly)
    {
        // Checked before body type and year, so an ideal-purpose amount within the IdealPurpose
        // limit always yields zero.
        if (IsWithinLimit(parameters.IdealPurpose, idealPurposeAmount))
        {
            return 0.0m;
        }

        decimal tax = 0m;
        if (legalBodyType == EnmLegalBodyType.LegalBodyAtSpecialRate)
        {
            return tax;
        }

        // For tax years before 2011, tax stays 0.
        if (TaxYear >= 2011)
        {
            decimal rate = CantonParams.LegalPersonRate;
            int minimumTax = CantonParams.MinTaxCompany;

            // Example: profit 10000 at rate 0.04 gives 400; with a minimum of 1200 the result is
            // raised to 1200.
            tax = profit * rate;
            if (tax < minimumTax)
            {
                tax = minimumTax;
            }

            // When rateOnly is set, the bare rate is returned, and the minimum-tax step has no
            // effect on it.
            tax = rateOnly ? rate : tax;
        }

        return tax;
    }

    public override decimal CalculateScaledAmountWithFlag(decimal amount, int scale, int value1 = 0, bool option1 = false, int value2 = 0, decimal factor1 = 1m, decimal factor2 = 1m, bool option2 = false)
    {
        return 0.0m;
    }

    public override decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m, decimal amount5 = 0m, int value = -1, bool option = false)
    {
        return 0.0m;
    }

    public override decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int value1, decimal amount, int value2, bool option = false)
    {
        return 0.0m;
    }

    public override decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int value, decimal amount, string code, bool option = false)
    {
        return 0.0m;
    }

    public override decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string code, decimal amount, EnmDegreeOfRelationship degreeOfRelationship, decimal additionalAmount = 0m)
    {
        return 0.0m;
    }
}
