/// <summary>
/// Holds two settable decimal values, which are filled in together through the constructor.
/// </summary>
internal class DecimalPair
{
    public DecimalPair(decimal val1, decimal val2)
    {
        this.FirstValue = val1;
        this.SecondValue = val2;
    }

    public decimal FirstValue { get; set; }

    public decimal SecondValue { get; set; }
}
