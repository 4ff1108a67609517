/// <summary>
/// Immutable pair of integers with value equality, so it can serve as a dictionary or set key; the
/// hash XORs the two values' hashes.
/// </summary>
internal class IntPair
{
    private readonly int _firstValue;

    private readonly int _secondValue;

    public int FirstValue
    {
        get
        {
            return this._firstValue;
        }
    }

    public int SecondValue
    {
        get
        {
            return this._secondValue;
        }
    }

    public IntPair(int firstValue, int secondValue)
    {
        this._firstValue = firstValue;
        this._secondValue = secondValue;
    }

    public override bool Equals(object obj)
    {
        IntPair intPair = (IntPair)obj;
        if (intPair == null)
        {
            // A null argument compares unequal.
            return false;
        }
        return this.FirstValue == intPair.FirstValue && this.SecondValue == intPair.SecondValue;
    }

    public override int GetHashCode()
    {
        return this.FirstValue.GetHashCode() ^ this.SecondValue.GetHashCode();
    }
}
