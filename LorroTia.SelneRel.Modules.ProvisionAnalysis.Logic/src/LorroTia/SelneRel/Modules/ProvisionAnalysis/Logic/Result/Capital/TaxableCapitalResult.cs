/*
 * Adds to a capital and its expiration date the net capital and the taxes, which stay null unless
 * set.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital
{
    [Serializable]
    public class TaxableCapitalResult : CapitalResult
    {
        [ExportableValue("netCapital")]
        public decimal NetCapital { get; set; }

        [ExportableValue("taxes")]
        public decimal? Taxes { get; set; }
    }
}
