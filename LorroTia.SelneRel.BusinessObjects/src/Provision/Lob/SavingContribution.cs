/*
 * One step of a plan definition's saving contribution scale: mandatory and supplementary parts,
 * both non-nullable, that apply from an optional From value, with a flag for a special rate after
 * regular retirement.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob {
  [Serializable]
  public class SavingContribution : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int LobPlanDefinitionId { get; set; }
    [ExportableValue("from")]
    public int? From { get; set; }
    [ExportableValue("isSpecialRateAfterRegularRetirement")]
    public bool IsSpecialRateAfterRegularRetirement { get; set; }
    [ExportableValue("mandatoryPart")]
    public decimal MandatoryPart { get; set; }
    [ExportableValue("supplementaryPart")]
    public decimal SupplementaryPart { get; set; }
  }
}
