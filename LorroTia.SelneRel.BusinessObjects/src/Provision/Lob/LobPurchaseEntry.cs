/*
 * One purchase amount for a Lob plan with an optional year range. Nothing here checks that
 * FromYear comes before ToYear, and Purchase reads 0 when unset.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Lob {
  [Serializable]
  public class LobPurchaseEntry : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int LobPlanId { get; set; }
    [ExportableValue("purchase")]
    public decimal Purchase { get; set; }
    [ExportableValue("fromYear")]
    public int? FromYear { get; set; }
    [ExportableValue("toYear")]
    public int? ToYear { get; set; }
  }
}
