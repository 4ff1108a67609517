/*
 * Describes a vested benefits account in Lob details: description, account number, balance,
 * closure date, interest rate, and whether it pays out on disability from accident or from
 * illness.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob {
  [Serializable]
  public class VestedBenefitsAccount : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int LobDetailsId { get; set; }
    [ExportableValue("description")]
    public string Description { get; set; }
    [ExportableValue("accountNumber")]
    public string AccountNumber { get; set; }
    /// <summary>
    /// Only ReportingDate and LobDetailsId lack an export attribute, so the reporting date is
    /// stored but not marked for export.
    /// </summary>
    public DateTime? ReportingDate { get; set; }
    [ExportableValue("balance")]
    public decimal? Balance { get; set; }
    [ExportableValue("closureDate")]
    public DateTime? ClosureDate { get; set; }
    [ExportableValue("interestRate")]
    public decimal? InterestRate { get; set; }
    [ExportableValue("hasDisabilityPayoutAccident")]
    public bool HasDisabilityPayoutAccident { get; set; }
    [ExportableValue("hasDisabilityPayoutIllness")]
    public bool HasDisabilityPayoutIllness { get; set; }
  }
}
