using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Common;
using TaxService.Core.Model.ProfitCapital.V1.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V1.Parameter.ZipCity;

/// <summary>
///     The object to calculate how much a company should pay in profit and capital for a given tax location. This is the
///     "City" version of the calculation.
/// </summary>
public class ProfitCapitalTaxCityParameter : ProfitCapitalTaxAfterBaseParameter, IZipCity
{
    /// <summary>
    ///     City name without whitespace
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string City { get; set; }

    /// <summary>
    ///     ZIP of the city
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public int Zip { get; set; }
}
