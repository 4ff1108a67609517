/*
 * Holds the expected accident insurance figures of a test case: a list of result records, created
 * empty by the constructor, plus nullable totals for the insured salary and the supplementary
 * insured salary.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.TestSupport.BusinessObjects
{
    [Serializable]
    public class AccidentInsuranceDetailTest
    {
        public AccidentInsuranceDetailTest()
        {
            AccidentInsuranceResults = new Collection<AccidentInsuranceResult>();
        }

        public Collection<AccidentInsuranceResult> AccidentInsuranceResults { get; set; }
        public decimal? AccidentInsuranceInsuredSalaryTotal { get; set; }
        public decimal? AccidentInsuranceSupplementaryInsuredSalaryTotal { get; set; }
    }
}
