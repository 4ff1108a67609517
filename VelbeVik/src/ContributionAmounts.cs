/// <summary>
/// Holds one contribution amount plus optional widowed and alternative variants.
/// </summary>
internal class ContributionAmounts
{
    public decimal Amount { get; set; }

    public decimal? AmountWidowed { get; set; }

    public decimal? AmountAlternative { get; set; }
}
