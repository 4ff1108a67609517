/*
 * Result for one third pillar account: only its retirement capital.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Result.ThirdPillar
{
    public class ThirdPillarAccountResult
    {
        public decimal RetirementCapital { get; set; }
    }
}
