using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums
{
    /// <summary>
    /// Canton-specific input fields and rules; HasSpecialField tells whether a canton uses one in a year.
    /// </summary>
    [Serializable]
    public enum SpecialFieldType
    {
        // Input fields the tax data switches on per canton.
        Dividendnextyear,
        Proportionalcapital,
        Realestate,
        InvestmentIncome,
        MovablePropertyIncome,
        PureIncome,
        RebateGe,
        SecondaryIncome,
        SocialDeductions,
        TaxPrivilegedDividend,
        // Fields with a canton-specific tooltip text.
        Allowance,
        QualifiedParticipations,
        SecondEarnerDeduction,
        DeductionInstruction,
        DeductionAssets,
        DeductionChildren,
        DeductionOccupationalExpenses,
        DeductionPersonal,
        DeductionTargeted,
        HintOccupationalExpenses,
        // Calculation rules that only some cantons apply.
        AddFederal,
        AsGla,
        AsGlsa,
        AsSe,
        SourceTaxEquality,
        ReducedDueTax4PaymentPeriod,
        AssetPropRateAssetDisp,
        ReducedInvestmentInc,
        RepPureProfitTestIncome,
        NetProfitTotalIA,
        HalfTaxRateAssetAlimony,
        NetProfitReducedType,
        YieldShareCalcPrivatePart,
        BelowMinComputed
    }
}
