using TaxService.Core.Model.Enums.InheritanceGift;

namespace TaxService.Core.Model.InheritanceGift.V1;

/// <summary>
///     Object used to represent all the information related to how much taxes an heir will have to pay
/// </summary>
public class InheritanceGiftTaxCalculationResult : ResultBase<InheritanceGiftTaxStatusCode>
{

    /// <summary>
    ///     Canton Acronym
    /// </summary>
    public string ShortnameCanton { get; set; }

    /// <summary>
    ///     Name of the municipality
    /// </summary>
    public string NameMunicipality { get; set; }

    /// <summary>
    ///     The Fso identifier
    /// </summary>
    public int FsoNumber { get; set; }

    /// <summary>
    ///     Value indicating whether the domicile is capital.
    /// </summary>
    public bool IsCapital { get; set; }

    /// <summary>
    ///     The exemption amount
    /// </summary>
    public decimal AllowanceAmount { get; set; }

    /// <summary>
    ///     The net amount
    /// </summary>
    public decimal NetAmount { get; set; }

    /// <summary>
    ///     The cantonal unitary tax
    /// </summary>
    public decimal CantonUnitaryTax { get; set; }
    
    /// <summary>
    ///     The cantonal tax
    /// </summary>
    public decimal CantonTax { get; set; }

    /// <summary>
    ///     The rate for the cantonal tax
    /// </summary>
    public decimal CantonTaxRate { get; set; }

    /// <summary>
    ///     The municipality tax
    /// </summary>
    public decimal MunicipalityTax { get; set; }

    /// <summary>
    ///     The rate for the municipality tax
    /// </summary>
    public decimal MunicipalityTaxRate { get; set; }

    /// <summary>
    ///     The cantonal estate tax
    /// </summary>
    public decimal CantonEstateTax { get; set; }

    /// <summary>
    ///     The rate for the cantonal estate tax
    /// </summary>
    public decimal CantonEstateTaxRate { get; set; }

    /// <summary>
    ///     The total amount of the taxes
    /// </summary>
    public decimal TotalTax { get; set; }

    /// <summary>
    ///     The rate for the total amount of the taxes
    /// </summary>
    public decimal TotalTaxRate { get; set; }
}
