/*
 * Holds one children's pension over a date range: the relevant income, pension, base pension and a
 * spouse flag. It has no [Serializable] attribute, unlike its parent FirstPillarDetailResult.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar
{
    public class RetirementChildPension
    {
        [ExportableValue("startDate")]
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Nullable, so a pension can be recorded without an end date.
        /// </summary>
        [ExportableValue("endDate")]
        public DateTime? EndDate { get; set; }

        [ExportableValue("relevantIncome")]
        public Decimal RelevantIncome { get; set; }

        [ExportableValue("pension")]
        public Decimal Pension { get; set; }

        [ExportableValue("basePension")]
        public Decimal BasePension { get; set; }

        [ExportableValue("forSpouse")]
        public Boolean ForSpouse { get; set; }
    }
}
