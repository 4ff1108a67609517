using System;
using System.Collections.ObjectModel;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Partitions and details of assets.
    /// </summary>
    [Serializable]
    public class IncomeTaxPayerRepartitionAssetsResult
    {
        /// <summary>
        /// Initializes a new instance of the IncomeTaxPayerRepartitionAssetsResult class.
        /// </summary>
        public IncomeTaxPayerRepartitionAssetsResult()
        {
            // The constructor creates an empty credit payment collection, so a freshly built
            // result can be enumerated or appended to without a null check. The property keeps a
            // public setter, so a caller or deserializer can still replace it, or set it to null,
            // after construction. All decimal amounts on this class start at zero and the flag
            // starts false until the calculation assigns them. A zero therefore cannot be told
            // apart from a value that was never computed. The numbered names (one, two) and the
            // quota fields are plain stored values; nothing in this class links them or checks
            // their ranges.
            CreditPaymentResults = new Collection<CreditPaymentResult>();
        }

        /// <summary>
        /// Gets or sets the are recovery losses incurred abroad.
        /// </summary>
        /// <value>
        /// <c>true</c> if incurred losses should be credited; otherwise, <c>false</c>.
        /// </value>
        public bool AreRecoveryLossesIncurredAbroad { get; set; }

        /// <summary>
        /// Gets or sets the repartition value two.
        /// </summary>
        /// <value>
        /// The repartition value two.
        /// </value>
        public decimal RepartitionValueTwo { get; set; }

        /// <summary>
        /// Gets or sets the repartition value one.
        /// </summary>
        /// <value>
        /// The repartition value one.
        /// </value>
        public decimal RepartitionValueOne { get; set; }

        /// <summary>
        /// Gets or sets the taxable value perspective of canton.
        /// </summary>
        /// <value>
        /// The taxable value perspective of canton.
        /// </value>
        public decimal TaxableValuePerspectiveOfCanton { get; set; }

        /// <summary>
        /// Gets or sets the movable property total canton.
        /// </summary>
        /// <value>
        /// The movable property total canton.
        /// </value>
        public decimal MovablePropertyTotalCanton { get; set; }

        /// <summary>
        /// Gets or sets the movable property life insurance.
        /// </summary>
        /// <value>
        /// The movable property life insurance.
        /// </value>
        public decimal MovablePropertyLifeInsurance { get; set; }

        /// <summary>
        /// Gets or sets the movable property securities without qualified participations.
        /// </summary>
        /// <value>
        /// The movable property securities without qualified participations.
        /// </value>
        public decimal MovablePropertySecuritiesWithoutQualifiedParticipations { get; set; }

        /// <summary>
        /// Gets or sets the movable property qualified participations.
        /// </summary>
        /// <value>
        /// The movable property qualified participations.
        /// </value>
        public decimal MovablePropertyQualifiedParticipations { get; set; }

        /// <summary>
        /// Gets or sets the movable property vehicles.
        /// </summary>
        /// <value>
        /// The movable property vehicles.
        /// </value>
        public decimal MovablePropertyVehicles { get; set; }

        /// <summary>
        /// Gets or sets the movable property undistributed inheritances.
        /// </summary>
        /// <value>
        /// The movable property undistributed inheritances.
        /// </value>
        public decimal MovablePropertyUndistributedInheritances { get; set; }

        /// <summary>
        /// Gets or sets the movable property other assets.
        /// </summary>
        /// <value>
        /// The movable property other assets.
        /// </value>
        public decimal MovablePropertyOtherAssets { get; set; }

        /// <summary>
        /// Gets or sets the business total.
        /// </summary>
        /// <value>
        /// The business total.
        /// </value>
        public decimal BusinessTotal { get; set; }

        /// <summary>
        /// Gets or sets the business allocation commencement.
        /// </summary>
        /// <value>
        /// The business allocation commencement.
        /// </value>
        public decimal BusinessAllocationCommencement { get; set; }

        /// <summary>
        /// Gets or sets the business allocation closure.
        /// </summary>
        /// <value>
        /// The business allocation closure.
        /// </value>
        public decimal BusinessAllocationClosure { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation assets total.
        /// </summary>
        /// <value>
        /// The manual allocation assets total.
        /// </value>
        public decimal ManualAllocationAssetsTotal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation net assets.
        /// </summary>
        /// <value>
        /// The manual allocation net assets.
        /// </value>
        public decimal ManualAllocationNetAssets { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation taxable assets.
        /// </summary>
        /// <value>
        /// The manual allocation taxable assets.
        /// </value>
        public decimal ManualAllocationTaxableAssets { get; set; }

        /// <summary>
        /// Gets or sets the assets without repartition total.
        /// </summary>
        /// <value>
        /// The assets without repartition total.
        /// </value>
        public decimal AssetsWithoutRepartitionTotal { get; set; }

        #region Asset calculation

        /// <summary>
        /// Gets or sets the assets total.
        /// </summary>
        /// <value>
        /// The assets total.
        /// </value>
        public decimal AssetsTotal { get; set; }

        /// <summary>
        /// Gets or sets the assets quota intra cantonal.
        /// </summary>
        /// <value>
        /// The assets quota intra cantonal.
        /// </value>
        public decimal AssetsQuotaIntraCantonal { get; set; }

        /// <summary>
        /// Gets or sets the debts total.
        /// </summary>
        /// <value>
        /// The debts total.
        /// </value>
        public decimal DebtsTotal { get; set; }

        /// <summary>
        /// Gets or sets the outside capital total.
        /// </summary>
        /// <value>
        /// The outside capital total.
        /// </value>
        public decimal OutsideCapitalTotal { get; set; }

        /// <summary>
        /// Gets or sets the net assets one.
        /// </summary>
        /// <value>
        /// The net assets one.
        /// </value>
        public decimal NetAssetsOne { get; set; }

        /// <summary>
        /// Gets or sets the repartition difference.
        /// </summary>
        /// <value>
        /// The repartition difference.
        /// </value>
        public decimal RepartitionDifference { get; set; }

        /// <summary>
        /// Gets or sets the separate assets collective.
        /// </summary>
        /// <value>
        /// The separate assets collective.
        /// </value>
        public decimal SeparateAssetsCollective { get; set; }

        /// <summary>
        /// Gets or sets the net assets two.
        /// </summary>
        /// <value>
        /// The net assets two.
        /// </value>
        public decimal NetAssetsTwo { get; set; }

        /// <summary>
        /// Gets or sets the net assets two positive.
        /// </summary>
        /// <value>
        /// The net assets two positive.
        /// </value>
        public decimal NetAssetsTwoPositive { get; set; }

        /// <summary>
        /// Gets or sets the net assets two quota.
        /// </summary>
        /// <value>
        /// The net assets two quota.
        /// </value>
        public decimal NetAssetsTwoQuota { get; set; }

        /// <summary>
        /// Gets or sets the social deductions by quota.
        /// </summary>
        /// <value>
        /// The social deductions by quota.
        /// </value>
        public decimal SocialDeductionsByQuota { get; set; }

        /// <summary>
        /// Gets or sets the reductions for qualified participations.
        /// </summary>
        /// <value>
        /// The reductions for qualified participations.
        /// </value>
        public decimal ReductionsForQualifiedParticipations { get; set; }

        /// <summary>
        /// Gets or sets the taxable assets before reductions for qualified participations.
        /// </summary>
        /// <value>
        /// The taxable assets before reductions for qualified participations.
        /// </value>
        public decimal TaxableAssetsBeforeReductionsForQualifiedParticipations { get; set; }

        /// <summary>
        /// Gets or sets the taxable assets.
        /// </summary>
        /// <value>
        /// The taxable assets.
        /// </value>
        public decimal TaxableAssets { get; set; }

        #endregion

        #region Asset calculation rendering

        /// <summary>
        /// Gets or sets the movable property accounts.
        /// </summary>
        /// <value>
        /// The movable property accounts.
        /// </value>
        public decimal MovablePropertyAccounts { get; set; }

        /// <summary>
        /// Gets or sets the movable property qualified participations business assets.
        /// </summary>
        /// <value>
        /// The movable property qualified participations business assets.
        /// </value>
        public decimal MovablePropertyQualifiedParticipationsBusinessAssets { get; set; }

        /// <summary>
        /// Gets or sets the movable property securities without qualified participations business assets.
        /// </summary>
        /// <value>
        /// The movable property securities without qualified participations business assets.
        /// </value>
        public decimal MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the credit payment results.
        /// </summary>
        /// <value>
        /// The credit payment results.
        /// </value>
        public Collection<CreditPaymentResult> CreditPaymentResults { get; set; }
    }
}
