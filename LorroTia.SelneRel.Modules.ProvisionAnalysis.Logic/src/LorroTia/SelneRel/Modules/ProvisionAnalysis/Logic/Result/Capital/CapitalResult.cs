/*
 * Pairs a capital amount with its expiration date; both are value types, so they default to zero
 * and DateTime.MinValue.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital
{
    [Serializable]
    public class CapitalResult
    {
        [ExportableValue("capital")]
        public decimal Capital { get; set; }

        [ExportableValue("expirationDate")]
        public DateTime ExpirationDate { get; set; }
    }
}
