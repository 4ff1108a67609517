/*
 * Pension amounts taken from a certificate. Disability, survivors' and orphans' pensions are split
 * into accident and illness cases, and retirement and disability each have a children variant.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Request.Lob;

public class LobPlanFromCertificate
{
    /// <summary>
    /// Every amount is nullable, so any may be left out.
    /// </summary>
    public decimal? RetirementPension { get; set; }
    public decimal? RetirementChildrenPension { get; set; }
    public decimal? DisabilityPensionAccident { get; set; }
    public decimal? DisabilityChildrenPensionAccident { get; set; }
    public decimal? SurvivorsPensionAccident { get; set; }
    public decimal? OrphansPensionAccident { get; set; }
    public decimal? DisabilityPensionIllness { get; set; }
    public decimal? DisabilityChildrenPensionIllness { get; set; }
    public decimal? SurvivorsPensionIllness { get; set; }
    public decimal? OrphansPensionIllness { get; set; }
}
