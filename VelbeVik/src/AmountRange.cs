/// <summary>
/// Range of amounts with lower and upper bound
/// </summary>
internal class AmountRange
{
    private readonly decimal lower;
    private readonly decimal upper;

    public AmountRange(decimal lower, decimal upper)
    {
        this.lower = lower;
        this.upper = upper;
    }

    public decimal Lower
    {
        get { return this.lower; }
    }

    public decimal Upper
    {
        get { return this.upper; }
    }
}
