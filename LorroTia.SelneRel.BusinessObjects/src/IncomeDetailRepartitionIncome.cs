/*
 * Carries the manually entered income allocations of one income detail: net yield, debt interest,
 * earned income, three pure income variants and social deductions. Every property is a
 * non-nullable decimal whose export key is its camel-cased name, so an amount that was never
 * entered reads as 0, not as missing.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeDetailRepartitionIncome : IncomeDetailObjectBase, IBusinessObject
    {
        [ExportableValue("manualAllocationNetYieldAssetsOne")]
        public decimal ManualAllocationNetYieldAssetsOne { get; set; }
        [ExportableValue("manualAllocationFirstRepartitionInterestsOnDebt")]
        public decimal ManualAllocationFirstRepartitionInterestsOnDebt { get; set; }
        [ExportableValue("manualAllocationNetYieldAssetsTwo")]
        public decimal ManualAllocationNetYieldAssetsTwo { get; set; }
        [ExportableValue("manualAllocationEarnedIncome")]
        public decimal ManualAllocationEarnedIncome { get; set; }
        [ExportableValue("manualAllocationPureIncome")]
        public decimal ManualAllocationPureIncome { get; set; }
        [ExportableValue("manualAllocationPureIncomeBusiness")]
        public decimal ManualAllocationPureIncomeBusiness { get; set; }
        [ExportableValue("manualAllocationPureIncomeRealestate")]
        public decimal ManualAllocationPureIncomeRealestate { get; set; }
        /// <summary>
        /// Social deductions are also allocated on IncomeTaxPayerRepartitionIncome, which has a
        /// property with the same name and the same export key.
        /// </summary>
        [ExportableValue("manualAllocationSocialDeductions")]
        public decimal ManualAllocationSocialDeductions { get; set; }
    }
}
