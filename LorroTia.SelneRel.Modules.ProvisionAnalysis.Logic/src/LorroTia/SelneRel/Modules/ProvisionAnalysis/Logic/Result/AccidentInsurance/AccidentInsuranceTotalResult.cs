using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance
{
    /// <summary>
    /// Totals across the accident insurances, with no key; both values are nullable so a missing
    /// total is not exported as zero.
    /// </summary>
    [Serializable]
    public class AccidentInsuranceTotalResult
    {
        [ExportableValue("accidentInsuranceInsuredSalaryTotal")]
        public decimal? AccidentInsuranceInsuredSalaryTotal { get; set; }

        [ExportableValue("accidentInsuranceSupplementaryInsuredSalaryTotal")]
        public decimal? AccidentInsuranceSupplementaryInsuredSalaryTotal { get; set; }

        /// <summary>
        /// The supplementary death capital of all accident insurances, up to and above the maximal
        /// insured salary; null when the provision has no accident insurance details.
        /// </summary>
        [ExportableValue("accidentInsuranceSupplementaryDeathCapital")]
        public decimal? AccidentInsuranceSupplementaryDeathCapital { get; set; }

        [ExportableValue("accidentInsuranceSupplementarySurvivorsPension")]
        public decimal? AccidentInsuranceSupplementarySurvivorsPension { get; set; }

        [ExportableValue("accidentInsuranceDisabilityCapital")]
        public decimal? AccidentInsuranceDisabilityCapital { get; set; }

        [ExportableValue("accidentInsuranceDisabilityPension")]
        public decimal? AccidentInsuranceDisabilityPension { get; set; }
    }
}
