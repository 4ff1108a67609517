using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Enums.InheritanceGift;

namespace TaxService.Core.Model.InheritanceGift.V1;

/// <summary>
///     All necessary values to calculate how much an heir should pay based on how much it inherited and the place of its
///     domicile
/// </summary>
public class InheritanceGiftTaxParameters
{
    /// <summary>
    ///     The type of the tax: Return of a otherwise paid inheritance tax or an inheritance tax
    /// </summary>
    public InheritanceGiftTaxType InheritanceGiftTaxType { get; set; }

    /// <summary>
    ///     The tax year (calendar year)
    /// </summary>
    public int Year { get; set; }

    /// <summary>
    ///     Abbreviation of the cantonal name
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string ShortnameCanton { get; set; }

    /// <summary>
    ///     Name from the municipality, without whitespace 
    /// </summary>
    /// <remarks>The municipality(this could be null if the tax is of the mandatory type)</remarks>
    [Required(AllowEmptyStrings = false)]
    public string NameMunicipality { get; set; }

    /// <summary>
    ///     Degree of relationship of the beneficiary with the deceased
    /// </summary>
    public DegreeOfRelationship BeneficiaryDegree { get; set; }

    /// <summary>
    ///     The gross amount of the inheritance or gift
    /// </summary>
    public decimal GrossAmount { get; set; }

    /// <summary>
    ///     Your own liabilities, e.g. companions' private debt
    /// </summary>
    public decimal? NetAmount { get; set; }

    /// <summary>
    ///     Proceeds of a sale of a higher valued, previous property
    /// </summary>
    public decimal? RatedefAmount { get; set; }

    /// <summary>
    ///     The total amount of the inheritance
    /// </summary>
    public decimal? TotalEstate { get; set; }
}
