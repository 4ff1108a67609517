/*
 * Describes one Lob plan of an employment: a plan definition child, existing mandatory and
 * supplementary capital at a reporting date, lists of withdrawals and purchases, conversion rates
 * and retirement benefits at three retirement points, and risk benefits split into accident and
 * illness. Properties with export attributes carry their keys; the many without one are plain
 * stored values.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob {
  [Serializable]
  public class LobPlan : IBusinessObject {
    public LobPlan() {
      // Both lists start empty so callers can add entries without a null check, though the public
      // setters can still swap them out.
      Withdrawals = new Collection<LobWithdrawalEntry>();
      Purchases = new Collection<LobPurchaseEntry>();
    }

    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int LobDetailsId { get; set; }
    [ExportableValue("employmentId")]
    public int EmploymentId { get; set; }
    /// <summary>
    /// Object reference kept alongside EmploymentId; nothing in this class keeps the two in step,
    /// so set both when changing the employment.
    /// </summary>
    public Employment Employment { get; set; }
    [ExportableChildObject("planDefinition")]
    public LobPlanDefinition PlanDefinition { get; set; }
    [ExportableValue("lobPlanType", ExportableEnumKey = "lobPlanTypeCode")]
    public LobPlanType LobPlanType { get; set; }
    [ExportableValue("lobRegistrationType", ExportableEnumKey = "lobRegistrationTypeCode")]
    public LobRegistrationType LobRegistrationType { get; set; }
    [ExportableValue("insurer")]
    public string Insurer { get; set; }
    /// <summary>
    /// Nullable here, unlike the plain bool of the same name on LobPlanDefinition, so null can mark
    /// an unknown value.
    /// </summary>
    public bool? HasPremiumWaiver { get; set; }
    public decimal? InsuredSalaryRisk { get; set; }
    public decimal? InsuredSalaryAge { get; set; }
    [ExportableValue("reportingDate")]
    public DateTime ReportingDate { get; set; }
    /// <summary>
    /// Existing capital is non-nullable, so an unset amount reads as 0, unlike the nullable
    /// maximums below.
    /// </summary>
    [ExportableValue("existingCapitalMandatory")]
    public decimal ExistingCapitalMandatory { get; set; }
    [ExportableValue("existingCapitalSupplementary")]
    public decimal ExistingCapitalSupplementary { get; set; }
    [ExportableValue("withdrawalMaximum")]
    public decimal? WithdrawalMaximum { get; set; }
    [ExportableChildList("withdrawals", "Withdrawal")]
    public Collection<LobWithdrawalEntry> Withdrawals { get; set; }
    public decimal? PurchaseMaximum { get; set; }
    [ExportableValue("purchaseInvestementOfDivorce")]
    public decimal? PurchaseInvestementOfDivorce { get; set; }
    [ExportableChildList("purchases", "purchase")]
    public Collection<LobPurchaseEntry> Purchases { get; set; }
    /// <summary>
    /// Regular, first desired and final desired retirement each get a pair of mandatory and
    /// supplementary conversion rates, followed by a LobPlanRetirementBenefits child.
    /// </summary>
    public int? RetirementFinalDesiredAge { get; set; }
    public int? RetirementFirstDesiredAge { get; set; }
    public decimal? PensionConversionRateMandatoryAtRegularRetirement { get; set; }
    public decimal? PensionConversionRateSupplementaryAtRegularRetirement { get; set; }
    /// <summary>
    /// The three benefit children share one type and one ExcelExportName; they differ only in
    /// export name and in ExportSuffix (_regular, _firstDesired, _finalDesired).
    /// </summary>
    [ExportableChildObject("lobPlanRetirementBenefitRegular", ExportSuffix = "_regular", ExcelExportName = "lobPlanRetirementBenefit")]
    public LobPlanRetirementBenefits RetirementBenefitsAtRegularRetirement { get; set; }
    public decimal? PensionConversionRateMandatoryAtFirstDesiredRetirementAge { get; set; }
    public decimal? PensionConversionRateSupplementaryAtFirstDesiredRetirementAge { get; set; }
    [ExportableChildObject("lobPlanRetirementBenefitFirstDesired", ExportSuffix = "_firstDesired", ExcelExportName = "lobPlanRetirementBenefit")]
    public LobPlanRetirementBenefits RetirementBenefitsAtFirstDesiredRetirementAge { get; set; }
    public decimal? PensionConversionRateMandatoryAtFinalDesiredRetirementAge { get; set; }
    public decimal? PensionConversionRateSupplementaryAtFinalDesiredRetirementAge { get; set; }
    [ExportableChildObject("lobPlanRetirementBenefitFinalDesired", ExportSuffix = "_finalDesired", ExcelExportName = "lobPlanRetirementBenefit")]
    public LobPlanRetirementBenefits RetirementBenefitsAtFinalDesiredRetirementAge { get; set; }
    public decimal? DrawingRetirementBenefitsFirstDesiredRate { get; set; }
    public int? DisabilityPensionWaitingPeriodInDays { get; set; }
    /// <summary>
    /// Risk benefits come in an accident set and an illness set, each giving Total and Mandatory
    /// figures for disability, disability children, survivors and orphans pensions. Among these
    /// risk figures, only the two death capitals carry export attributes.
    /// </summary>
    public decimal? DisabilityPensionAccidentTotal { get; set; }
    public decimal? DisabilityPensionAccidentMandatory { get; set; }
    public decimal? DisabilityChildrenPensionAccidentTotal { get; set; }
    public decimal? DisabilityChildrenPensionAccidentMandatory { get; set; }
    public decimal? SurvivorsPensionAccidentTotal { get; set; }
    public decimal? SurvivorsPensionAccidentMandatory { get; set; }
    public decimal? OrphansPensionAccidentTotal { get; set; }
    public decimal? OrphansPensionAccidentMandatory { get; set; }
    [ExportableValue("deathCapitalAccidentTotal")]
    public decimal? DeathCapitalAccidentTotal { get; set; }
    public decimal? DisabilityPensionIllnessTotal { get; set; }
    public decimal? DisabilityPensionIllnessMandatory { get; set; }
    public decimal? DisabilityChildrenPensionIllnessTotal { get; set; }
    public decimal? DisabilityChildrenPensionIllnessMandatory { get; set; }
    public decimal? SurvivorsPensionIllnessTotal { get; set; }
    public decimal? SurvivorsPensionIllnessMandatory { get; set; }
    public bool NoLimitSurvivorsPension { get; set; }
    public decimal? OrphansPensionIllnessTotal { get; set; }
    public decimal? OrphansPensionIllnessMandatory { get; set; }
    [ExportableValue("deathCapitalIllnessTotal")]
    public decimal? DeathCapitalIllnessTotal { get; set; }
    [ExportableValue("benefitingPartnerInTheEventOfDeath")]
    public bool BenefitingPartnerInTheEventOfDeath { get; set; }
  }
}
