using TaxService.Core.Model.Common;
using TaxService.Core.Model.ProfitCapital.V1.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V1.Parameter.ZipCity;

/// <summary>
///     The object to compute the "City" version of the "Before Tax" for Profit and Capital
/// </summary>
public class ProfitCapitalBeforeTaxCityParameter : ProfitCapitalTaxBeforeBaseParameter, IZipCity
{
    /// <summary>
    ///     City name without whitespace
    /// </summary>
    public string City { get; set; }

    /// <summary>
    ///     ZIP of the city
    /// </summary>
    public int Zip { get; set; }
}
