/*
 * Holds the daily allowance insurance terms for one employment, linked through EmploymentId, with
 * each value exported under its attribute key. The rates and day counts are nullable, so null
 * keeps an unset value apart from zero.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome {
  [Serializable]
  public class DailyAllowanceInsurance : IBusinessObject {
    [ExportableValuePrimaryKey]
    public int Id { get; set; }
    [ExportableValue("employmentId")]
    public int EmploymentId { get; set; }
    [ExportableValue("dailyAllowanceInsuranceRateIllness")]
    public decimal? DailyAllowanceInsuranceRateIllness { get; set; }
    [ExportableValue("dailyAllowanceInsuranceRateAccident")]
    public decimal? DailyAllowanceInsuranceRateAccident { get; set; }
    [ExportableValue("dailyAllowanceWaitingPeriodDays")]
    public int? DailyAllowanceWaitingPeriodDays { get; set; }
    [ExportableValue("dailyAllowancePaymentDurationDays")]
    public int? DailyAllowancePaymentDurationDays { get; set; }
  }
}
