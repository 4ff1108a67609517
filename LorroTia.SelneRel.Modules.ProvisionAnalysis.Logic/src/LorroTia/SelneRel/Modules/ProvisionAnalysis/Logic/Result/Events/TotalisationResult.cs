/*
 * Holds one total at a due date, classified by TotalisationType, as an amount together with a
 * coverage ratio.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events
{
    [Serializable]
    public class TotalisationResult
    {
        [ExportableValue("dueDate")]
        public DateTime DueDate { get; set; }

        [ExportableValue("totalisationType", ExportableEnumKey = "totalisationTypeCode")]
        public TotalisationType TotalisationType { get; set; }

        [ExportableValue("amount")]
        public Decimal Amount { get; set; }

        /// <summary>
        /// Stored as given; the class enforces no range, so values above one or below zero are
        /// possible.
        /// </summary>
        [ExportableValue("coverageRatio")]
        public Decimal CoverageRatio { get; set; }
    }
}
