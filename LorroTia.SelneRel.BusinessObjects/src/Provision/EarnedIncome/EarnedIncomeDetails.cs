/*
 * Groups the employments of one provision. The constructor starts Employments empty so it can be
 * filled at once, though its public setter can still replace it.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome {
  [Serializable]
  public class EarnedIncomeDetails : IBusinessObject {
    public EarnedIncomeDetails() {
      Employments = new Collection<Employment>();
    }

    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int ProvisionId { get; set; }
    [ExportableChildList("employments", "employment")]
    public Collection<Employment> Employments { get; set; }
  }
}
