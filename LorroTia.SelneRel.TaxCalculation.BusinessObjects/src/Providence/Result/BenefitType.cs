using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result
{
    /// <summary>
    /// Kind of a benefit in the provision result.
    /// </summary>
    [Serializable]
    public enum BenefitType
    {
        /// <summary>
        /// NotSet is first, so an unset benefit reads as NotSet; VestedBenefitPolicyBenefit uses a
        /// nullable BenefitType instead.
        /// </summary>
        NotSet,
        Asset,
        BankAccount,
        DisabilityPension,
        DisabilityChildrenPension,
        DeathCapital,
        DisabilityCapital,
        Income,
        LobMinimalPension,
        OrphanPension,
        RetirementCapital,
        RetirementChildrenPension,
        RetirementPension,
        SurvivorIndemnification,
        SurvivorPension,
        WageContinuation,
        DailyAllowance,
        AssetIncome,
        SurrenderValue,
        BridgingPension
    }
}
