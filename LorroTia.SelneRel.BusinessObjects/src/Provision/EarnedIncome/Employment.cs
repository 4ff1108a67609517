/*
 * Describes one employment under an earned income record: type, description, workplace canton,
 * start date, gross income and rates. It also holds child lists of partial retirements and daily
 * allowance insurances. The constructor creates both lists and sets two wage-continuation
 * defaults, so a new Employment needs no further setup before items are added.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome
{
    [Serializable]
    public class Employment : IBusinessObject
    {
        public Employment()
        {
            DailyAllowanceInsurances = new Collection<DailyAllowanceInsurance>();
            PartialRetirements = new Collection<PartialRetirement>();
            // A new employment starts as according to law, with a wage continuation rate of 1.
            // Both are plain settable defaults.
            IsAccordingToLaw = true;
            WageContinousRate = 1;
        }

        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int EarnedIncomeDetailsId { get; set; }
        [ExportableValue("employmentType", ExportableEnumKey = "employmentTypeCode")]
        public EmploymentType EmploymentType { get; set; }
        [ExportableValue("description")]
        public string Description { get; set; }
        [ExportableValue("cantonWorkplaceType", ExportableEnumKey = "cantonWorkplaceTypeCode")]
        public CantonType? CantonWorkplace { get; set; }
        [ExportableValue("employmentSince")]
        public DateTime? EmploymentSince { get; set; }
        /// <summary>
        /// Like EarnedIncomeDetailsId, this age carries no export attribute, and neither do the
        /// employment rate, the wage continuation days or the two defaults set in the constructor.
        /// </summary>
        public int? FinalRetirementAge { get; set; }
        [ExportableValue("grossIncome")]
        public decimal GrossIncome { get; set; }
        public decimal? EmploymentRate { get; set; }
        [ExportableChildList("partialRetirements", "partialRetirement")]
        public Collection<PartialRetirement> PartialRetirements { get; set; }
        [ExportableValue("scaleWageContinuationType", ExportableEnumKey = "scaleWageContinuationTypeCode")]
        public ScaleWageContinuationType? ScaleWageContinuationType { get; set; }
        public int? WageContinuationDays { get; set; }
        public bool IsAccordingToLaw { get; set; }
        public decimal WageContinousRate { get; set; }
        [ExportableChildList("dailyAllowanceInsurances", "dailyAllowanceInsurance")]
        public Collection<DailyAllowanceInsurance> DailyAllowanceInsurances { get; set; }
    }
}
