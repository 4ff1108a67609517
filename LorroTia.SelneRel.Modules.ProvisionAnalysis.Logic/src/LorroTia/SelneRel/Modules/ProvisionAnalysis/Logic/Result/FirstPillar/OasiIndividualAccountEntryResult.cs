/*
 * Holds one row of an individual account for a given age: the educational credits for that row, a
 * running or total figure beside them, and a mark type.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar
{
    [Serializable]
    public class OasiIndividualAccountEntryResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public Int32 Id { get; set; }

        [ExportableValue("age")]
        public Int32 Age { get; set; }

        [ExportableValue("educationalCredits")]
        public Decimal EducationalCredits { get; set; }

        [ExportableValue("totalEducationalCredits")]
        public Decimal TotalEducationalCredits { get; set; }

        /// <summary>
        /// The export key is spelled "iKItemMarkType" while the property is named ItemMarkType.
        /// </summary>
        [ExportableValue("iKItemMarkType", ExportableEnumKey = "iKItemMarkTypeCode")]
        public IKItemMarkType ItemMarkType { get; set; }
    }
}
