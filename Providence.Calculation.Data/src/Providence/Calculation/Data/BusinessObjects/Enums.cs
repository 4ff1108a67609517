namespace Providence.Calculation.Data.BusinessObjects
{
    /// <summary>
    /// Court scales of salary payment during illness.
    /// </summary>
    public enum WageContinuationScaleType
    {
        I,
        II,
        III
    }

    /// <summary>
    /// Income band of an OASI 21 transition-generation woman for her pension addition.
    /// </summary>
    public enum BasicAdditionHeightType
    {
        Unknown,
        LowIncomeAddition,
        MiddleIncomeAddition,
        HighIncomeAddition
    }

    /// <summary>
    /// Income band of an OASI 21 transition-generation woman for her early-retirement reduction.
    /// </summary>
    public enum PensionShortageRateHeightType
    {
        Unknown,
        LowIncomeRate,
        MiddleIncomeRate,
        HighIncomeRate
    }
}
