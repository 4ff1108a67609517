/*
 * One yearly row of an Oasi individual account. Year is a non-nullable int that defaults to 0,
 * while Amount and the educational credit correction stay null when unset.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar {
  [Serializable]
  public class OasiIndividualAccountEntry : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int OasiIndividualAccountId { get; set; }
    [ExportableValue("year")]
    public int Year { get; set; }
    [ExportableValue("amount")]
    public decimal? Amount { get; set; }
    [ExportableValue("correctionEducationalCredits")]
    public decimal? CorrectionEducationalCredits { get; set; }
    [ExportableValue("remarks")]
    public string Remarks { get; set; }
  }
}
