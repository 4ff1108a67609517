/*
 * After-tax profit and capital request that adds City and Zip, for IZipCity, to the after-tax base
 * parameters.
 */
using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Common;
using TaxService.Core.Model.ProfitCapital.V2.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V2.Parameter.ZipCity;

public class ProfitCapitalTaxCityParameterV2 : ProfitCapitalTaxAfterBaseParameterV2, IZipCity
{
    /// <summary>
    /// With AllowEmptyStrings set to false, validation rejects a null, empty or whitespace-only
    /// city name.
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string City { get; set; }

    [Required(AllowEmptyStrings = false)]
    public int Zip { get; set; }
}
