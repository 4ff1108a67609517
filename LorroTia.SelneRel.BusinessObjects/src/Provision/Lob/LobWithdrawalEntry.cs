/*
 * One withdrawal from a Lob plan: a non-nullable amount that reads 0 when unset, and an optional
 * date that stays null when not known.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob {
  [Serializable]
  public class LobWithdrawalEntry : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int LobPlanId { get; set; }
    [ExportableValue("withdrawal")]
    public decimal Withdrawal { get; set; }
    [ExportableValue("withdrawalDate")]
    public DateTime? WithdrawalDate { get; set; }
  }
}
