namespace TaxService.Core.Model.IncomeAssetTax.V2;

/// <summary>
/// Object used to represent the results of the calculation of the assets tax
/// </summary>
public class AssetTaxResultV2
{
    /// <summary>
    ///     Total Federal, Cantonal and Communal business taxes on the net wealth.
    /// </summary>
    public decimal CantonMunicipalityParishTaxTotal { get; set; }

    /// <summary>
    ///     Tax on the net wealth .
    /// </summary>
    public decimal TaxTotal { get; set; }

    /// <summary>
    ///     Unique cantonal tax on the net wealth.
    /// </summary>
    public decimal CantonUnitaryTax { get; set; }

    /// <summary>
    ///     Tax rate (%) of the unique cantonal tax on net wealth.
    /// </summary>
    public decimal CantonUnitaryTaxRate { get; set; }

    /// <summary>
    ///     The cantonal taxes.
    /// </summary>
    public decimal CantonTax { get; set; }

    /// <summary>
    ///     Cantonal tax rate.
    /// </summary>
    public decimal CantonRate { get; set; }

    /// <summary>
    ///     Factors that indicate how many percent of the Cantonal tax rate the individual taxes are.
    /// </summary>
    public decimal CantonCoefficient { get; set; }

    /// <summary>
    ///     Cantonal coefficient (Text).
    /// </summary>
    public string CantonCoefficientText { get; set; }

    /// <summary>
    ///     Principle of accessory taxation. It is proved by this value that the rates and surcharges are level with one another.
    /// </summary>
    public decimal CantonIndex { get; set; }
    
    /// <summary>
    ///     Communal tax.
    /// </summary>
    public decimal MunicipalityTax { get; set; }

    /// <summary>
    ///     Communal coefficient.
    /// </summary>
    public decimal MunicipalityCoefficient { get; set; }
    
    /// <summary>
    ///     Principle of accessory taxation. It is proved by this value that the rates and surcharges are level with one another.
    /// </summary>
    public decimal MunicipalityIndex { get; set; }

    /// <summary>
    ///     Parish tax.
    /// </summary>
    public decimal ParishTaxTotal { get; set; }

    /// <summary>
    ///     Parish coefficient.
    /// </summary>
    public decimal ParishCoefficient { get; set; }

    /// <summary>
    ///     Parish coefficient for the spouse (if any).
    /// </summary>
    public decimal ParishCoefficientSpouse { get; set; }

    /// <summary>
    ///     Marginal tax rate.
    /// </summary>
    public decimal MarginalTaxRate { get; set; }
}
