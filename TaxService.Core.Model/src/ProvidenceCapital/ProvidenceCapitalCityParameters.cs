/*
 * Capital request located by City and Zip for IZipCity, built on the tariff and person-count
 * parameters.
 */
using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Common;
namespace TaxService.Core.Model.ProvidenceCapital;
public class ProvidenceCapitalCityParameters : ProvidenceCapitalTariffNumPersonParameter, IZipCity
{
    /// <summary>
    /// Validation rejects a null, empty or whitespace-only City.
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string City { get; set; }
    [Required(AllowEmptyStrings = false)]
    public int Zip { get; set; }
}
