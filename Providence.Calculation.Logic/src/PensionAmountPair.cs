/// <summary>
/// Yearly totals of one period: FirstPensionAmounts holds what the pensions and the capital paid
/// out cover, SecondPensionAmounts what they cover with capital counted as pension.
/// </summary>
internal class PensionAmountPair
{
    public PensionAmounts FirstPensionAmounts { get; } = new PensionAmounts();
    public PensionAmounts SecondPensionAmounts { get; } = new PensionAmounts();
}

/// <summary>
/// Pension amounts of a period by cause.
/// </summary>
internal class PensionAmounts
{
    public decimal AmountPensionRetirement { get; set; }
    public decimal AmountPensionAccident { get; set; }
    public decimal AmountPensionIllness { get; set; }
}
