using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Common;
using TaxService.Core.Model.ProfitCapital.V1.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V1.Parameter.Municipality;

/// <summary>
///     The object to compute the "Municipality" version of the "Before Tax" for Profit And Capital
/// </summary>
public class ProfitCapitalBeforeTaxMunicipalityParameter : ProfitCapitalTaxBeforeBaseParameter, ICantonMunicipalityFraction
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
