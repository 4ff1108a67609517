/*
 * Holds the taxpayer-level manual income allocations as three decimals whose export keys match
 * same-named properties on IncomeDetailRepartitionIncome. Id here is not marked as export primary
 * key, and IncomeTaxPayerId has no export attribute.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeTaxPayerRepartitionIncome : IBusinessObject
    {
        public int Id { get; set; }
        public int IncomeTaxPayerId { get; set; }
        [ExportableValue("manualAllocationNetYieldAssetsOne")]
        public decimal ManualAllocationNetYieldAssetsOne { get; set; }
        [ExportableValue("manualAllocationEarnedIncome")]
        public decimal ManualAllocationEarnedIncome { get; set; }
        [ExportableValue("manualAllocationSocialDeductions")]
        public decimal ManualAllocationSocialDeductions { get; set; }
    }
}
