/*
 * Saving contribution entry with an optional start From, a special-rate flag, and mandatory and
 * supplementary parts.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Request.Lob;

public class SavingContribution
{
    public int? From { get; set; }
    public bool? IsSpecialRateAfterRegularRetirement { get; set; }
    public decimal? MandatoryPart { get; set; }
    public decimal? SupplementaryPart { get; set; }
}
