/*
 * Analysis-wide options: whether offers are included, and how and until which age the retirement
 * gap is computed.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Request.Settings
{
    public class ProvisionGeneralSettings
    {
        public bool? WithOffers { get; set; }
        public GapCalculationTypeRetirement? GapCalculationTypeRetirement { get; set; }
        public int? GapCalculationRetirementUntilAge { get; set; }
    }
}
