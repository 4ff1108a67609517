/*
 * Carries the optional gross income total and the employment type, whose enum value is exported
 * with the employmentTypeCode enum key.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.EarnedIncome
{
    [Serializable]
    public class EarnedIncomeTotalResult
    {
        [ExportableValue("grossIncomeTotal")]
        public decimal? GrossIncomeTotal { get; set; }

        [ExportableValue("employmentType", ExportableEnumKey = "employmentTypeCode")]
        public EmploymentType EmploymentType { get; set; }
    }
}
