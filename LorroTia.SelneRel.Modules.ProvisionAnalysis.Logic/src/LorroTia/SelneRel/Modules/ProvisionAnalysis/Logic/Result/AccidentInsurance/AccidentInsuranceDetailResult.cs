/*
 * Groups the per-insurance accident results of one record under an export primary key and a child
 * list of accidentInsurance items.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance
{
    [Serializable]
    public class AccidentInsuranceDetailResult : IBusinessResultObject
    {
        public AccidentInsuranceDetailResult()
        {
            // Starts empty rather than null so results can be added at once.
            AccidentInsuranceResults = new Collection<AccidentInsuranceResult>();
        }

        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        [ExportableChildList("accidentInsurances", "accidentInsurance")]
        public Collection<AccidentInsuranceResult> AccidentInsuranceResults { get; set; }
    }
}
