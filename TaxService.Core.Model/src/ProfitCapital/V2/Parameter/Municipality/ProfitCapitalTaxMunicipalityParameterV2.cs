using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Common;
using TaxService.Core.Model.ProfitCapital.V2.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V2.Parameter.Municipality;

/// <summary>
///     All the necessary values to calculate how much tax a company pays
/// </summary>
public class ProfitCapitalTaxMunicipalityParameterV2 : ProfitCapitalTaxAfterBaseParameterV2, ICantonMunicipalityFraction
{
    /// <summary>
    ///     Acronym from the canton
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string ShortnameCanton { get; set; }

    /// <summary>
    ///     Name from the municipality, without whitespace
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string NameMunicipality { get; set; }

    /// <summary>
    ///     The submunicipality fraction
    /// </summary>
    public string Fraction { get; set; }
}
