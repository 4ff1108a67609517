/*
 * Collects the results of each employment of one record under an export primary key, exported as a
 * list of employment items.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome
{
    [Serializable]
    public class EarnedIncomeDetailResult : IBusinessResultObject
    {
        public EarnedIncomeDetailResult()
        {
            // Starts empty so employment results can be added without a null check.
            EmploymentResults = new Collection<EmploymentResult>();
        }

        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        [ExportableChildList("employments", "employment")]
        public Collection<EmploymentResult> EmploymentResults { get; set; }
    }
}
