/*
 * Describes one pension fund policy of an employment: desired retirement ages, premium waivers,
 * capital quota, waiting period, death capitals, salary and partner flags, plus nested figure sets
 * for retirement, disability, orphan and death benefits.
 */
#region Using Directives

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class PensionFundPolicy
    {
        #region public properties

        public string Description { get; set; }

        public PensionFundPolicyType PensionFundPolicyType { get; set; }

        /// <summary>
        /// Null means no desired age was entered for this policy.
        /// </summary>
        public int? FinalDesiredAgeOfRetirement { get; set; }

        public int? FirstDesiredAgeOfRetirement { get; set; }

        public bool PremiumWaiverIllness { get; set; }

        public bool PremiumWaiverAccident { get; set; }

        public decimal RetirementCapitalQuota { get; set; }

        public int DisabilityPensionWaitingPeriod { get; set; }

        public decimal DeathCapitalIllness { get; set; }

        public decimal DeathCapitalAccident { get; set; }

        public decimal GrossSalary { get; set; }

        public bool BenefitingPartnerInTheEventOfDeath { get; set; }

        public bool NoLimitSurvivorsPension { get; set; }

        /// <summary>
        /// Every figure set starts as a new instance whose decimals are 0, so reading e.g.
        /// RetirementPension.RegularRetirement never fails on a fresh policy; the public setters
        /// still allow assigning null.
        /// </summary>
        public PensionFundPolicyRetirementBenefit RetirementCapital { get; set; }= new PensionFundPolicyRetirementBenefit();

        public PensionFundPolicyRetirementBenefit RetirementPension { get; set; }  = new PensionFundPolicyRetirementBenefit();

        public PensionFundPolicyRetirementBenefit RetirementCapitalWithInterests { get; set; }  = new PensionFundPolicyRetirementBenefit();

        public PensionFundPolicyRetirementBenefit RetirementPensionWithInterests { get; set; } = new PensionFundPolicyRetirementBenefit();

        public PensionFundPolicyRetirementBenefit RetirementChildrenPension { get; set; } = new PensionFundPolicyRetirementBenefit();

        public PensionFundPolicyRetirementBenefit RetirementChildrenPensionWithInterests { get; set; } = new PensionFundPolicyRetirementBenefit();

        /// <summary>
        /// Pension sets split each amount into illness and accident, each mandatory or
        /// supplementary, giving four separate values.
        /// </summary>
        public PensionFundPolicyPension DisabilityPension { get; set; } = new PensionFundPolicyPension();

        public PensionFundPolicyPension OrphanPension { get; set; } = new PensionFundPolicyPension();

        public PensionFundPolicyPension DisabilityChildrenPension { get; set; } = new PensionFundPolicyPension();

        public PensionFundPolicyPension DeathPension { get; set; } = new PensionFundPolicyPension();
        #endregion
    }
}
