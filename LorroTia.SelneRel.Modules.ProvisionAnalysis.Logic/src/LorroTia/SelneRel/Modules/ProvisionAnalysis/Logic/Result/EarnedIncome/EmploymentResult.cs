/*
 * Holds the results of one employment: wage continuation days, daily allowance insurances, an
 * employment rate with retirement age and date, a final retirement age and date, and a list of
 * partial retirement steps whose items repeat the rate, age and date fields.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome
{
    [Serializable]
    public class EmploymentResult : IBusinessResultObject
    {
        public EmploymentResult()
        {
            // Both child lists start empty so results can be appended right away.
            DailyAllowanceInsuranceResults = new Collection<DailyAllowanceInsuranceResult>();
            PartialRetirementResults = new Collection<PartialRetirementResult>();
        }

        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        [ExportableValue("wageContinuationDays")]
        public int WageContinuationDays { get; set; }

        [ExportableChildList("dailyAllowanceInsurances", "dailyAllowanceInsurance")]
        public Collection<DailyAllowanceInsuranceResult> DailyAllowanceInsuranceResults { get; set; }

        [ExportableValue("finalRetirementAge")]
        public int FinalRetirementAge { get; set; }

        /// <summary>
        /// Unlike its neighbours this date carries no export attribute, while FinalRetirementAge
        /// next to it does.
        /// </summary>
        public DateTime FinalRetirementDate { get; set; }

        [ExportableChildList("partialRetirements", "partialRetirement")]
        public Collection<PartialRetirementResult> PartialRetirementResults { get; set; }

        [ExportableValue("employmentRate")]
        public decimal EmploymentRate { get; set; }

        [ExportableValue("retirementAge")]
        public int RetirementAge { get; set; }

        [ExportableValue("retirementDate")]
        public DateTime RetirementDate { get; set; }
    }
}
