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
    }
}
