/*
 * Bundles the simplified and the individual account Oasi data as exportable child objects, next to
 * a retirement age and month that carry no export attribute.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar {
  [Serializable]
  public class FirstPillarDetails : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int ProvisionId { get; set; }
    [ExportableChildObject("oasiSimplified")]
    public OasiSimplified SimplifiedData { get; set; }
    [ExportableChildObject("oasiIndividualAccount")]
    public OasiIndividualAccount IndividualAccountData { get; set; }
    public int? RetirementAge { get; set; }
    public int? RetirementMonth { get; set; }
  }
}
