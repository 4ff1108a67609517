/*
 * Capital request located by canton short name and municipality name; each name must be non-empty
 * and not only whitespace.
 */
using System.ComponentModel.DataAnnotations;
namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalMunicipalityParameters : ProvidenceCapitalTariffNumPersonParameter
{
    [Required(AllowEmptyStrings = false)]
    public string ShortnameCanton { get; set; }
    [Required(AllowEmptyStrings = false)]
    public string NameMunicipality { get; set; }
}
