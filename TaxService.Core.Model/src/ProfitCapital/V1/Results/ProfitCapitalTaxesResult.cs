namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     Object used to represent all the information related to how much a company regarding profit and capital
/// </summary>
public class ProfitCapitalTaxesResult
{
    /// <summary>
    ///     The capital canton tax, this value is the actual amount (calculate based on the coefficient and the gross tax)
    /// </summary>
    public decimal CapitalCantonTax { get; set; }

    /// <summary>
    ///     The capital canton gross tax
    /// </summary>
    public decimal CapitalCantonGrossTax { get; set; }

    /// <summary>
    ///     The imputation amount between the gross amount and the amount.
    /// </summary>
    public decimal CapitalCantonImputationAmount { get; set; }

    /// <summary>
    ///     The capital canton rate
    /// </summary>
    public decimal CapitalCantonRate { get; set; }

    /// <summary>
    ///     The canton, district and municipality rate
    /// </summary>
    public decimal CapitalCantonMunicipalityParishRate { get; set; }

    /// <summary>
    ///     The capital canton effective rate
    /// </summary>
    public decimal CapitalCantonEffectiveRate { get; set; }

    /// <summary>
    ///     The effective rate of the canton district and municipality
    /// </summary>
    public decimal CapitalCantonMunicipalityParishEffectiveRate { get; set; }

    /// <summary>
    ///     The tax for the unique layer near capital
    /// </summary>
    public decimal CapitalUnitaryTax { get; set; }

    /// <summary>
    ///     Rate for the unique layer near capital
    /// </summary>
    public decimal CapitalUnitaryTaxRate { get; set; }

    /// <summary>
    ///     Effective rate near the unique layer
    /// </summary>
    public decimal CapitalUnitaryEffectiveRate { get; set; }

    /// <summary>
    ///     Participation deduction for the unique layer
    /// </summary>
    public decimal CapitalUnitaryParticipationDeduction { get; set; }

    /// <summary>
    ///     The capital municipality tax
    /// </summary>
    public decimal CapitalMunicipalityTax { get; set; }

    /// <summary>
    ///     The capital municipality gross tax
    /// </summary>
    public decimal CapitalMunicipalityGrossTax { get; set; }

    /// <summary>
    ///     The imputation amount between the gross amount and the amount near the capital municipality
    /// </summary>
    public decimal CapitalMunicipalityImputationAmount { get; set; }

    /// <summary>
    ///     The capital municipality rate
    /// </summary>
    public decimal CapitalMunicipalityRate { get; set; }

    /// <summary>
    ///     The capital municipality effective rate
    /// </summary>
    public decimal CapitalMunicipalityEffectiveRate { get; set; }

    /// <summary>
    ///     The capital district tax
    /// </summary>
    public decimal CapitalParishTax { get; set; }

    /// <summary>
    ///     The capital district gross tax
    /// </summary>
    public decimal CapitalParishGrossTax { get; set; }

    /// <summary>
    ///     The imputation amount between the gross amount and the amount near the capital district
    /// </summary>
    public decimal CapitalParishImputationAmount { get; set; }

    /// <summary>
    ///     The coefficient near the capital district
    /// </summary>
    public decimal CapitalParishCoefficient { get; set; }

    /// <summary>
    ///     The capital district rate
    /// </summary>
    public decimal CapitalParishRate { get; set; }

    /// <summary>
    ///     The capital district effective rate
    /// </summary>
    public decimal CapitalParishEffectiveRate { get; set; }

    /// <summary>
    ///     The capital total taxes
    /// </summary>
    public decimal CapitalTotalTaxes { get; set; }

    /// <summary>
    ///     Marginal tax rate near the capital
    /// </summary>
    public decimal CapitalMarginalTaxRate { get; set; }
    
    /// <summary>
    ///     The real estate tax
    /// </summary>
    public decimal MinimalTaxRealEstate { get; set; }

    /// <summary>
    ///     The imputation of things to gross income
    /// </summary>
    public decimal MinimalTaxGrossIncome { get; set; }

    /// <summary>
    ///     The imputation of things to net income
    /// </summary>
    public decimal MinimalTaxNet { get; set; }
}
