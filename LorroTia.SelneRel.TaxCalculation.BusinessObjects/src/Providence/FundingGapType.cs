using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    /// <summary>
    /// Until when a funding gap is covered.
    /// </summary>
    [Serializable]
    public enum FundingGapType
    {
        None,
        UntilRetirement,
        UntilRetirementOfSpouse,
        UntilCertainAge,
        UntilCertainAgeOfSpouse,
        UntilEndOfChildrenPension,
        AfterRetirement
    }
}
