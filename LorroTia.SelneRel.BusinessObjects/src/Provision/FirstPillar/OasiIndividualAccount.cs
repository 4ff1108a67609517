/*
 * Holds an Oasi individual account as a list of yearly entries plus totals. Only the entry list,
 * the effective admission year and the primary key carry export attributes; the constructor starts
 * the list empty.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar {
  [Serializable]
  public class OasiIndividualAccount : IBusinessObject {
    public OasiIndividualAccount() {
      IndividualAccountEntries = new Collection<OasiIndividualAccountEntry>();
    }

    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int FirstPillarId { get; set; }
    [ExportableChildList("oasiIndividualAccountEntries", "oasiIndividualAccountEntry")]
    public Collection<OasiIndividualAccountEntry> IndividualAccountEntries { get; set; }
    /// <summary>
    /// The three totals are stored values, and nothing in this class sums them from the entries, so
    /// they keep whatever was set.
    /// </summary>
    public decimal? IncomeUntilTodayTotal { get; set; }
    public decimal? EducationalCreditsUntilTodayTotal { get; set; }
    public decimal? EducationalCreditsCorrectionUntilTodayTotal { get; set; }
    [ExportableValue("admissionYearEffective")]
    public int? AdmissionYearEffective { get; set; }
  }
}
