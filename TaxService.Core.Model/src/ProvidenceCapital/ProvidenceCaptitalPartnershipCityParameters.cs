/*
 * Capital request located by City and Zip for IZipCity. It takes a Partnership directly on the
 * base parameters instead of a tariff and person count.
 */
using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Enums;
using TaxService.Core.Model.Common;
namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCaptitalPartnershipCityParameters : ProvidenceCapitalParameters, IZipCity
{
    public Partnership Partnership { get; set; }
    /// <summary>
    /// City must be non-empty and not only whitespace.
    /// </summary>
    [Required(AllowEmptyStrings = false)]
    public string City { get; set; }
    [Required(AllowEmptyStrings = false)]
    public int Zip { get; set; }
}
