/*
 * One benefit in a calculated result: its pillar, provider and kind, amounts and pensions split by
 * illness and accident, dates, index rate, owner and periodic payouts.
 */
#region Using Directives

using System;
using System.Collections.ObjectModel;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{

    [Serializable]
    public class Benefit
    {
        #region public properties

        public PillarType PillarType { get; set; }

        public ProviderType ProviderType { get; set; }

        public BenefitType BenefitType { get; set; }

        public string Description { get; set; }

        public decimal Amount { get; set; }

        public decimal AmountIllness { get; set; }

        public decimal AmountAccident { get; set; }

        public bool IsCapital { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public decimal IndexRate { get; set; }

        public bool IsFollowUp { get; set; }

        public decimal Pension { get; set; }

        public decimal PensionIllness { get; set; }

        public decimal PensionAccident { get; set; }

        public Guid? OwnerId{ get; set; }

        /// <summary>
        /// No initializer, so PeriodicBenefits is null until a collection is assigned, and adding
        /// to it before then throws.
        /// </summary>
        public Collection<PeriodicBenefit> PeriodicBenefits { get; set; }

        public bool IsExisting { get; set; }

        #endregion
    }
}
