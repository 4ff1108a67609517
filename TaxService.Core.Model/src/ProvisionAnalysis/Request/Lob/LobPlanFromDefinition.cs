/*
 * Plan input holding a plan definition, a minimal-plan flag, and optional existing mandatory and
 * supplementary capital, all nullable.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Request.Lob;

public class LobPlanFromDefinition
{
    public LobPlanDefinition? PlanDefinition { get; set; }
    public bool? UseMinimalLobPlan { get; set; }
    public decimal? ExistingCapitalMandatory { get; set; }
    public decimal? ExistingCapitalSupplementary { get; set; }
}
