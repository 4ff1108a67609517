/*
 * Carries one serializable result row with an Id marked as the export primary key and two optional
 * ages, each exported under the name given in its attribute.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    /// <summary>
    /// The Lob Pension e.g., bridging Pension
    /// </summary>
    [Serializable()]
    public class BridgingPensionResult : IBusinessResultObject
    {
        /// <summary>
        /// Id
        /// </summary>
        [ExportableValuePrimaryKey()]
        public int Id { get; set; }

        /// <summary>
        /// This is nullable, so a row can have no end age. Nothing here ties it to StartAge.
        /// </summary>
        [ExportableValue("endAge")]
        public int? EndAge { get; set; }

        /// <summary>
        /// This is also nullable and is set independently of EndAge.
        /// </summary>
        [ExportableValue("startAge")]
        public int? StartAge { get; set; }
    }
}
