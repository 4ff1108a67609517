/*
 * Adds the person count and the tariff to the base capital request. The city and municipality
 * requests build on this class.
 */
using System.ComponentModel.DataAnnotations;
using TaxService.Core.Model.Enums;
namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalTariffNumPersonParameter : ProvidenceCapitalParameters
{
    [Required(AllowEmptyStrings = false)]
    public int NumPersons { get; set; }
    [Required(AllowEmptyStrings = false)]
    public Tariff Tariff { get; set; }
}
