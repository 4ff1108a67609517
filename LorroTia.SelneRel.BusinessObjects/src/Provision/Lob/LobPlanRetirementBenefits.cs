/*
 * Holds retirement capital and pensions for one retirement point of a Lob plan, with the point
 * named by an exported enum. LobPlan keeps three of these: for regular, first desired and final
 * desired retirement.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob {
  [Serializable]
  public class LobPlanRetirementBenefits : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int LobPlanId { get; set; }
    [ExportableValue("lobPlanRetirementBenefitsType", ExportableEnumKey = "lobPlanRetirementBenefitsTypeCode")]
    public LobPlanRetirementBenefitsType LobPlanRetirementBenefitsType { get; set; }
    /// <summary>
    /// The figures form a grid of capital, pension and children pension, each as Mandatory or Total
    /// and each with and without interests. That gives twelve nullable amounts, none with an export
    /// attribute.
    /// </summary>
    public decimal? RetirementCapitalMandatoryWithoutInterests { get; set; }
    public decimal? RetirementCapitalMandatoryWithInterests { get; set; }
    public decimal? RetirementCapitalTotalWithoutInterests { get; set; }
    public decimal? RetirementCapitalTotalWithInterests { get; set; }
    public decimal? RetirementPensionMandatoryWithoutInterests { get; set; }
    public decimal? RetirementPensionMandatoryWithInterests { get; set; }
    public decimal? RetirementPensionTotalWithoutInterests { get; set; }
    public decimal? RetirementPensionTotalWithInterests { get; set; }
    public decimal? RetirementChildrenPensionMandatoryWithoutInterests { get; set; }
    public decimal? RetirementChildrenPensionMandatoryWithInterests { get; set; }
    public decimal? RetirementChildrenPensionTotalWithoutInterests { get; set; }
    public decimal? RetirementChildrenPensionTotalWithInterests { get; set; }
  }
}
