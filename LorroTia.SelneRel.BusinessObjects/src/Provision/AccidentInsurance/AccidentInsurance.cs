/*
 * Holds one employment's accident insurance record: whether basic and supplementary cover exist,
 * the insured salaries, the insurer descriptions, and supplementary factors for death capital,
 * survivors' pension, disability capital, disability pension and daily allowance. Each factor
 * comes as a pair, one below max and one over max. All factors are nullable, so an unset factor
 * stays distinct from zero. Most properties carry camel-case ExportableValue keys, and Id is
 * marked as the primary key.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance
{
    [Serializable]
    public class AccidentInsurance : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        /// <summary>
        /// Links the record to its AccidentInsuranceDetails parent by Id; it carries no export
        /// attribute, so it is not among the marked values.
        /// </summary>
        public int AccidentInsuranceDetailsId { get; set; }
        [ExportableValue("employmentId")]
        public int EmploymentId { get; set; }
        /// <summary>
        /// Navigation object for the employment whose Id is held in EmploymentId. Only the Id is
        /// marked for export, and nothing in this class keeps the two in step.
        /// </summary>
        public Employment Employment { get; set; }
        [ExportableValue("hasAccidentInsurance")]
        public bool HasAccidentInsurance { get; set; }
        /// <summary>
        /// Unlike the supplementary insured salary below, this basic insured salary has no
        /// ExportableValue attribute.
        /// </summary>
        public decimal? AccidentInsuranceInsuredSalary { get; set; }
        [ExportableValue("accidentInsuranceInsurerDescription")]
        public string AccidentInsuranceInsurerDescription { get; set; }
        [ExportableValue("hasAccidentInsuranceSupplementary")]
        public bool HasAccidentInsuranceSupplementary { get; set; }
        [ExportableValue("accidentInsuranceSupplementaryInsuredSalary")]
        public decimal? AccidentInsuranceSupplementaryInsuredSalary { get; set; }
        [ExportableValue("accidentInsuranceSupplementaryInsurerDescription")]
        public string AccidentInsuranceSupplementaryInsurerDescription { get; set; }
        [ExportableValue("deathCapitalAccidentInsuranceSupplementaryFactorBelowMax")]
        public decimal? DeathCapitalAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        [ExportableValue("deathCapitalAccidentInsuranceSupplementaryFactorOverMax")]
        public decimal? DeathCapitalAccidentInsuranceSupplementaryFactorOverMax { get; set; }
        [ExportableValue("survivorsPensionAccidentInsuranceSupplementaryFactorBelowMax")]
        public decimal? SurvivorsPensionAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        [ExportableValue("survivorsPensionAccidentInsuranceSupplementaryFactorOverMax")]
        public decimal? SurvivorsPensionAccidentInsuranceSupplementaryFactorOverMax { get; set; }
        [ExportableValue("disabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax")]
        public decimal? DisabilityCapitalAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        [ExportableValue("disabilityCapitalAccidentInsuranceSupplementaryFactorOverMax")]
        public decimal? DisabilityCapitalAccidentInsuranceSupplementaryFactorOverMax { get; set; }
        [ExportableValue("disabilityPensionAccidentInsuranceSupplementaryFactorBelowMax")]
        public decimal? DisabilityPensionAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        [ExportableValue("disabilityPensionAccidentInsuranceSupplementaryFactorOverMax")]
        public decimal? DisabilityPensionAccidentInsuranceSupplementaryFactorOverMax { get; set; }
        [ExportableValue("dailyAllowanceWaitingPeriodAccidentInsuranceSupplementary")]
        public int? DailyAllowanceWaitingPeriodAccidentInsuranceSupplementary { get; set; }
        [ExportableValue("dailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax")]
        public decimal? DailyAllowanceAccidentInsuranceSupplementaryFactorBelowMax { get; set; }
        [ExportableValue("dailyAllowanceAccidentInsuranceSupplementaryFactorOverMax")]
        public decimal? DailyAllowanceAccidentInsuranceSupplementaryFactorOverMax { get; set; }
    }
}
