/*
 * Describes a vested benefits policy in Lob details: contract number, retirement capital, separate
 * expiry dates for retirement, disability and death cover, and disability and death benefits split
 * by accident and illness. Every field except LobDetailsId carries an export attribute.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob {
  [Serializable]
  public class VestedBenefitsPolicy : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int LobDetailsId { get; set; }
    [ExportableValue("description")]
    public string Description { get; set; }
    [ExportableValue("contractNumber")]
    public string ContractNumber { get; set; }
    [ExportableValue("retirementCapital")]
    public decimal? RetirementCapital { get; set; }
    /// <summary>
    /// There are three expiry dates, one per risk; all are nullable, and nothing here checks their
    /// order.
    /// </summary>
    [ExportableValue("expirationDateRetirement")]
    public DateTime? ExpirationDateRetirement { get; set; }
    [ExportableValue("expirationDateDisability")]
    public DateTime? ExpirationDateDisability { get; set; }
    [ExportableValue("expirationDateDeath")]
    public DateTime? ExpirationDateDeath { get; set; }
    [ExportableValue("disabilityPensionWaitingPeriodInDays")]
    public int? DisabilityPensionWaitingPeriodInDays { get; set; }
    /// <summary>
    /// Disability is given both as pensions and as capitals, each nullable and split into accident
    /// and illness, so a policy can hold either form or both.
    /// </summary>
    [ExportableValue("disabilityPensionAccident")]
    public decimal? DisabilityPensionAccident { get; set; }
    [ExportableValue("disabilityPensionIllness")]
    public decimal? DisabilityPensionIllness { get; set; }
    [ExportableValue("disabilityCapitalIllness")]
    public decimal? DisabilityCapitalIllness { get; set; }
    [ExportableValue("disabilityCapitalAccident")]
    public decimal? DisabilityCapitalAccident { get; set; }
    [ExportableValue("deathCapitalAccident")]
    public decimal? DeathCapitalAccident { get; set; }
    [ExportableValue("deathCapitalIllness")]
    public decimal? DeathCapitalIllness { get; set; }
  }
}
