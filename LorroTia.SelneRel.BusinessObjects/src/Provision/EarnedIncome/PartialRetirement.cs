/*
 * Records one partial retirement of an Employment, linked by EmploymentId, with an int
 * EmploymentFrom and a nullable EmploymentRate that is not marked for export.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome
{
    [Serializable]
    public class PartialRetirement : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        [ExportableValue("employmentId")]
        public int EmploymentId { get; set; }
        public decimal? EmploymentRate { get; set; }
        [ExportableValue("employmentFrom")]
        public int EmploymentFrom { get; set; }
    }
}
