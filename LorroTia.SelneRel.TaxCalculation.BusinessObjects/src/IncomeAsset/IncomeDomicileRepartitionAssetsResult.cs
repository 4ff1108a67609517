/*
 * Holds the figures of an asset repartition as plain settable properties with no logic and no
 * export attributes. They run from allocation and movable-property amounts through debts and net
 * assets to social deductions and taxable assets. IncomeDetailResult refers to it through
 * RepartitionAssets. Nothing here enforces how the figures relate, so the code doing the
 * repartition must set each one consistently.
 */
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    [Serializable]
    public class IncomeDomicileRepartitionAssetsResult
    {
        public RepartitionDomicileType DomicileType { get; set; }

        /// <summary>
        /// A bool that defaults to false when not set.
        /// </summary>
        public bool AreRecoveryLossesIncurredAbroad { get; set; }

        public decimal RepartitionValueTwo { get; set; }

        public decimal RepartitionFactor { get; set; }

        public decimal RepartitionValueOne { get; set; }

        public decimal AllocationPurchaseWithoutRepartition { get; set; }

        public decimal AllocationPurchase { get; set; }

        public decimal AllocationSaleWithoutRepartition { get; set; }

        public decimal AllocationSaleFromThePerspectiveOfTheMainTaxDomicile { get; set; }

        public decimal AllocationSale { get; set; }

        public decimal AssetAdjustment { get; set; }

        public decimal TaxableValuePerspectiveOfCanton { get; set; }

        #region MovableProperty

        /// <summary>
        /// Non-nullable and starting at 0. Nothing here makes it equal the sum of the nullable
        /// categories below, so it must be set alongside them.
        /// </summary>
        public decimal MovablePropertyTotal { get; set; }

        /// <summary>
        /// The movable-property categories are nullable, so a null category means no value was set,
        /// which differs from an explicit 0.
        /// </summary>
        public decimal? MovablePropertyAccounts { get; set; }

        public decimal? MovablePropertyLifeInsurance { get; set; }

        public decimal? MovablePropertySecuritiesWithoutQualifiedParticipations { get; set; }

        public decimal? MovablePropertyQualifiedParticipations { get; set; }

        public decimal? MovablePropertyVehicles { get; set; }

        public decimal? MovablePropertyUndistributedInheritances { get; set; }

        public decimal? MovablePropertyOtherAssets { get; set; }

        #endregion MovableProperty

        #region Business

        public decimal BusinessTotal { get; set; }

        #endregion Business

        #region RealEstate

        public decimal RealEstatesTotal { get; set; }

        #endregion RealEstate

        #region QualifiedParticipationBusinessAssets

        /// <summary>
        /// Nullable, like the movable-property breakdown, and kept apart from
        /// MovablePropertyQualifiedParticipations above. Setting one does not touch the other.
        /// </summary>
        public decimal? MovablePropertyQualifiedParticipationsBusinessAssets { get; set; }

        #endregion QualifiedParticipationBusinessAssets

        #region SecuritiesBusinessAssets

        public decimal? MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets { get; set; }

        #endregion SecuritiesBusinessAssets

        #region BusinessAllocation

        /// <summary>
        /// Non-nullable, so both allocation figures read 0 when the repartition never sets them.
        /// </summary>
        public decimal BusinessAllocationCommencement { get; set; }

        public decimal BusinessAllocationClosure { get; set; }

        #endregion BusinessAllocation

        #region Assets

        public decimal AssetsTotal { get; set; }

        public decimal AssetsWithoutRepartitionTotal { get; set; }

        public decimal AssetsQuotaIntraCantonal { get; set; }

        public decimal AssetsQuotaInterCantonal { get; set; }

        #endregion Assets

        #region Debt

        public decimal DebtsForDomicile { get; set; }

        public decimal DebtsTotal { get; set; }

        public decimal OutsideCapitalTotal { get; set; }

        #endregion Debt

        /// <summary>
        /// The net asset figures are independent stored values. For example, setting NetAssetsTwo
        /// to -500 leaves NetAssetsTwoPositive unchanged until it is assigned itself.
        /// </summary>
        public decimal NetAssetsOne { get; set; }

        public decimal RepartitionDifference { get; set; }

        public decimal SeparateAssetsCollective { get; set; }

        public decimal NetAssetsTwo { get; set; }

        public decimal NetAssetsTwoPositive { get; set; }

        public decimal NetAssetsTwoQuota { get; set; }

        public decimal NetAssetsTwoQuotaDomicileView { get; set; }

        /// <summary>
        /// Each social deduction stage is a separate field. A correction or after-quota value must
        /// be written explicitly, because nothing recomputes it from the others.
        /// </summary>
        public decimal SocialDeductionsByQuota { get; set; }

        public decimal SocialDeductionsForCanton { get; set; }

        public decimal SocialDeductionsCorrection { get; set; }

        public decimal SocialDeductionsDeductionAfterQuota { get; set; }

        public decimal ReductionsForQualifiedParticipations { get; set; }

        public decimal TaxableAssetsBeforeReductionsForQualifiedParticipations { get; set; }

        /// <summary>
        /// Stored separately from TaxableAssetsBeforeReductionsForQualifiedParticipations and
        /// ReductionsForQualifiedParticipations. Changing either of those does not update this
        /// value.
        /// </summary>
        public decimal TaxableAssets { get; set; }
    }
}
