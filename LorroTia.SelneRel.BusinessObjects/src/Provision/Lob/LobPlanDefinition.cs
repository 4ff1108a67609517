/*
 * Defines the rules of a Lob plan: coordination deduction, salary definitions for age and risk, a
 * list of saving contribution steps, and interest and conversion rates for the mandatory and
 * supplementary parts. For disability, disability children, survivors and orphans pensions, and
 * for death capital, it gives a benefit base with illness and accident rates, plus premium waiver
 * settings. The constructor starts the contribution list empty.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob {
  [Serializable]
  public class LobPlanDefinition : IBusinessObject {
    public LobPlanDefinition() {
      // Starts empty so steps can be added directly; the public setter may still replace it.
      SavingContributions = new Collection<SavingContribution>();
    }

    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int LobPlanId { get; set; }
    [ExportableValue("description")]
    public string Description { get; set; }
    /// <summary>
    /// Each IsXxxLaw flag is exported next to unexported nullable figures (CoordinationDeduction,
    /// the two interest rates, the two conversion rates), so only the flag carries an export key,
    /// not the custom figure.
    /// </summary>
    [ExportableValue("isCoordinationDeductionLaw")]
    public bool IsCoordinationDeductionLaw { get; set; }
    public decimal? CoordinationDeduction { get; set; }
    /// <summary>
    /// Age and risk salary each pair an exported SalaryDefinitionType with an unexported nullable
    /// amount.
    /// </summary>
    [ExportableValue("salaryDefinitionTypeAgeType", ExportableEnumKey = "salaryDefinitionTypeAgeTypeCode")]
    public SalaryDefinitionType SalaryDefinitionTypeAge { get; set; }
    public decimal? SalaryDefinitionAge { get; set; }
    [ExportableValue("salaryDefinitionTypeRiskType", ExportableEnumKey = "salaryDefinitionTypeRiskTypeCode")]
    public SalaryDefinitionType SalaryDefinitionTypeRisk { get; set; }
    public decimal? SalaryDefinitionRisk { get; set; }
    [ExportableChildList("savingContributions", "savingContribution")]
    public Collection<SavingContribution> SavingContributions { get; set; }
    public decimal? InterestRateMandatory { get; set; }
    public decimal? InterestRateSupplementary { get; set; }
    [ExportableValue("isInterestRateLaw")]
    public bool IsInterestRateLaw { get; set; }
    public decimal? ConversionRateMandatory { get; set; }
    [ExportableValue("isConversionRateLaw")]
    public bool IsConversionRateLaw { get; set; }
    public decimal? ConversionRateSupplementary { get; set; }
    [ExportableValue("disabilityPensionBenefitBaseType", ExportableEnumKey = "disabilityPensionBenefitBaseTypeCode")]
    public RiskBenefitBaseType DisabilityPensionBenefitBase { get; set; }
    /// <summary>
    /// Illness rates are nullable and carry no export attribute. The accident rates are
    /// non-nullable decimals that are exported and read as 0 when unset.
    /// </summary>
    public decimal? DisabilityPensionRateIllness { get; set; }
    [ExportableValue("disabilityPensionRateAccident")]
    public decimal DisabilityPensionRateAccident { get; set; }
    [ExportableValue("disabilityPensionWaitingPeriodInDays")]
    public int? DisabilityPensionWaitingPeriodInDays { get; set; }
    [ExportableValue("disabilityChildrenPensionBenefitBaseType", ExportableEnumKey = "disabilityChildrenPensionBenefitBaseTypeCode")]
    public RiskBenefitBaseType DisabilityChildrenPensionBenefitBase { get; set; }
    public decimal? DisabilityChildrenPensionRateIllness { get; set; }
    [ExportableValue("disabilityChildrenPensionRateAccident")]
    public decimal DisabilityChildrenPensionRateAccident { get; set; }
    [ExportableValue("survivorsPensionBenefitBaseType", ExportableEnumKey = "survivorsPensionBenefitBaseTypeCode")]
    public RiskBenefitBaseType SurvivorsPensionBenefitBase { get; set; }
    public decimal? SurvivorsPensionRateIllness { get; set; }
    [ExportableValue("survivorsPensionRateAccident")]
    public decimal SurvivorsPensionRateAccident { get; set; }
    [ExportableValue("noLimitSurvivorsPension")]
    public bool NoLimitSurvivorsPension { get; set; }
    [ExportableValue("orphansPensionBenefitBase")]
    public RiskBenefitBaseType OrphansPensionBenefitBase { get; set; }
    public decimal? OrphansPensionRateIllness { get; set; }
    [ExportableValue("orphansPensionRateAccident")]
    public decimal OrphansPensionRateAccident { get; set; }
    public decimal? DeathCapitalRateIllness { get; set; }
    [ExportableValue("deathCapitalRateAccident")]
    public decimal DeathCapitalRateAccident { get; set; }
    /// <summary>
    /// Plain bool flags such as HasPremiumWaiver and HasRiskLaw default to false, while the premium
    /// waiver waiting period stays null when not given.
    /// </summary>
    [ExportableValue("hasPremiumWaiver")]
    public bool HasPremiumWaiver { get; set; }
    [ExportableValue("premiumWaiverWaitingPeriod")]
    public int? PremiumWaiverWaitingPeriod { get; set; }
    [ExportableValue("hasRiskLaw")]
    public bool HasRiskLaw { get; set; }
  }
}
