/*
 * Describes one partial retirement step: an employment rate with a retirement age and date,
 * exported under the same keys that EmploymentResult uses for its own rate, age and date.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome
{
    [Serializable]
    public class PartialRetirementResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        [ExportableValue("employmentRate")]
        public decimal EmploymentRate { get; set; }

        [ExportableValue("retirementAge")]
        public int RetirementAge { get; set; }

        [ExportableValue("retirementDate")]
        public DateTime RetirementDate { get; set; }
    }
}
