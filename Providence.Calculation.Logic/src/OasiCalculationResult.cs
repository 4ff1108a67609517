/// <summary>
/// Holds the figures that CalculateOasiResult produces: the entry year, four relevant-income
/// amounts, two variants of each missing-year count, and the covered, gap and excess year counts.
/// Every property is a plain settable value with no logic.
/// </summary>
internal class OasiCalculationResult
{
    #region Properties

    public int StartYear { get; set; }
    public decimal RelevantIncomeBeforeMarriage { get; set; }
    public decimal RelevantIncomeDuringMarriage { get; set; }
    public decimal RelevantIncomeUntilRetirement { get; set; }
    public decimal RelevantIncomeAfterRetirement { get; set; }
    public int MissingBefore1979 { get; set; }
    public int MissingBefore1979Second { get; set; }
    public int MissingSince1979 { get; set; }
    public int MissingSince1979Second { get; set; }
    public int GapYears { get; set; }
    public int CoveredYears { get; set; }
    public int ExcessYears { get; set; }

    #endregion Properties
}
