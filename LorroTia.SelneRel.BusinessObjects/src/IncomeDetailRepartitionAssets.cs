/*
 * Carries the manually entered asset allocation amounts and an optional repartition factor for one
 * income detail, each with its own export key.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeDetailRepartitionAssets : IncomeDetailObjectBase, IBusinessObject
    {
        [ExportableValue("manualAllocationAssetsTotal")]
        public decimal ManualAllocationAssetsTotal { get; set; }
        [ExportableValue("manualAllocationNetAssets")]
        public decimal ManualAllocationNetAssets { get; set; }
        [ExportableValue("manualAllocationTaxableAssets")]
        public decimal ManualAllocationTaxableAssets { get; set; }
        /// <summary>
        /// The factor is nullable, so an unset factor stays null and can be told apart from an
        /// entered zero. The three totals above are plain decimals and read 0 when nothing was
        /// entered.
        /// </summary>
        [ExportableValue("repartitionFactor")]
        public Nullable<decimal> RepartitionFactor { get; set; }
    }
}
