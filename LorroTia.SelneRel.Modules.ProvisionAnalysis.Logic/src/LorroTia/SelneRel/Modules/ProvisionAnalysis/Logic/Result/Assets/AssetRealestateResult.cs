/*
 * Result for one real estate asset: its export primary key and an optional liquidation age, null
 * until set.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Assets
{
    [Serializable]
    public class AssetRealestateResult : IBusinessResultObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }

        [ExportableValue("liquidationAge")]
        public int? LiquidationAge { get; set; }
    }
}
