/*
 * The four risk pensions are non-nullable and default to zero. The two retirement pensions, single
 * and both, are nullable and may stay unset.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Result.FirstPillar
{
    public class FirstPillarResult
    {
        public decimal DisabilityPension { get; set; }
        public decimal DisabilityChildrenPension { get; set; }
        public decimal SurvivorsPension { get; set; }
        public decimal OrphansPension { get; set; }
        public decimal? RetirementPensionSingle { get; set; }
        public decimal? RetirementPensionBoth { get; set; }
    }
}
