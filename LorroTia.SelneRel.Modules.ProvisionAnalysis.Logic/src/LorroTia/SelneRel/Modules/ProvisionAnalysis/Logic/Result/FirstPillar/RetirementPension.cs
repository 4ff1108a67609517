/*
 * Holds one retirement pension over a date range: its type, pension, base pension and a spouse
 * flag. It has no [Serializable] attribute.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar
{
    public class RetirementPension
    {
        [ExportableValue("startDate")]
        public DateTime StartDate { get; set; }

        [ExportableValue("endDate")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Unlike the other enum properties in these results, this one has no ExportableEnumKey,
        /// only a single export key.
        /// </summary>
        [ExportableValue("pensionType")]
        public RetirementPensionType PensionType { get; set; }

        [ExportableValue("pension")]
        public Decimal Pension { get; set; }

        [ExportableValue("basePension")]
        public Decimal BasePension { get; set; }

        [ExportableValue("forSpouse")]
        public Boolean ForSpouse { get; set; }
    }
}
