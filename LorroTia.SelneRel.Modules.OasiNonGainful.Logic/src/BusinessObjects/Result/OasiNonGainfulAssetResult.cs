/*
 * Result for one asset: its id, the due date, the total, and whether that total was overridden.
 */
using System;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result
{
    public class OasiNonGainfulAssetResult
    {
        public int AssetId { get; set; }
        public DateTime DueDate { get; set; }
        public decimal Total { get; set; }
        public bool IsTotalOverriden { get; set; }
    }
}
