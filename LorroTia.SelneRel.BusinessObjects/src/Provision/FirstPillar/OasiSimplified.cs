/*
 * Holds the simplified Oasi inputs: income sums before marriage, during marriage and until
 * retirement, a correction for educational credits and the effective admission year, all nullable
 * and each exported under its key.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar {
  [Serializable]
  public class OasiSimplified : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    public int FirstPillarId { get; set; }
    [ExportableValue("oasiIncomeBeforeMarriage")]
    public decimal? OasiIncomeBeforeMarriage { get; set; }
    [ExportableValue("oasiIncomeDuringMarriage")]
    public decimal? OasiIncomeDuringMarriage { get; set; }
    [ExportableValue("oasiIncomeUntilRetirement")]
    public decimal? OasiIncomeUntilRetirement { get; set; }
    [ExportableValue("correctionEducationalCredits")]
    public decimal? CorrectionEducationalCredits { get; set; }
    [ExportableValue("admissionYearEffective")]
    public int? AdmissionYearEffective { get; set; }
    /// <summary>
    /// The two missing-year counts are non-nullable ints, so an unset count and a count of zero
    /// missing years look the same.
    /// </summary>
    [ExportableValue("missingYearsBefore1979")]
    public int MissingYearsBefore1979 { get; set; }
    [ExportableValue("missingYearsAfter1979")]
    public int MissingYearsAfter1979 { get; set; }
  }
}
