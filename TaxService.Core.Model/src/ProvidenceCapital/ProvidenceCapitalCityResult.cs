/*
 * Capital result extended with the canton and municipality names.
 */
namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalCityResult : ProvidenceCapitalResult
{
    public string Canton { get; set; }
    public string Municipality { get; set; }
}
