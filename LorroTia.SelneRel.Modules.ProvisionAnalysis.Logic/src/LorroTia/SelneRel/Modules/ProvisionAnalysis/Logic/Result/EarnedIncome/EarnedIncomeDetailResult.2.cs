/*
 * Groups one result per employment under the id of the earned income details. The constructor
 * creates the empty list, so callers can add to it at once.
 */
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome
{
    [Serializable]
    public class EarnedIncomeDetailResult
    {
        public int Id { get; set; }

        public Collection<EmploymentResult> EmploymentResults { get; set; }

        public EarnedIncomeDetailResult()
        {
            EmploymentResults = new Collection<EmploymentResult>();
        }
    }
}
