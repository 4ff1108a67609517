using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Common;
using TaxService.Core.Model.ProfitCapital.V1.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V1.Parameter.Municipality;

/// <summary>
///     The object to compute how much a company should pay in profit and capital for a given Municipality
/// </summary>
public class ProfitCapitalTaxMunicipalityParameter : ProfitCapitalTaxAfterBaseParameter, ICantonMunicipalityFraction
{
    /// <summary>
    ///     Shortname from canton
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string ShortnameCanton { get; set; }

    /// <summary>
    ///     Name from municipality without whitespace 
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string NameMunicipality { get; set; }

    /// <summary>
    ///     The submunicipality fraction
    /// </summary>
    public string Fraction { get; set; }
}
