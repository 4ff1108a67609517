/// <summary>
/// Turns an income amount into a rate by splitting it into 1000-wide steps and reading that slot of
/// RateTable, which subclasses supply; ForYear picks which subclass singleton serves a tax year.
/// </summary>
internal abstract class TaxRateTable
{
    protected const decimal ThresholdLimit = 2000000.0m;
    protected const decimal StepSize = 1000.0m;
    protected const decimal BaseIncrement = 190.0m;

    public decimal MaxBracketAmount { get { return ThresholdLimit; } }
    public decimal BracketStepAmount { get { return StepSize; } }
    public decimal BracketBaseAmount { get { return BaseIncrement; } }
    protected decimal[] RateTable;
    public decimal RateForIncome(decimal amount)
    {
        // Amounts above 2,000,000 return -1 instead of a rate, while exactly 2,000,000 passes and
        // reads slot 2000.
        if (amount > ThresholdLimit)
        {
            return decimal.MinusOne;
        }

        // The int cast truncates, so 2,999.99 / 1000 = 2.99999 reads slot 2.
        int idx = (int)(amount / StepSize); //the idx of where we should retrieve the value from

        return RateTable[idx];
    }

    public static TaxRateTable ForYear(int year)
    {

        switch (year)
        {
            case 2004:
                return LookupTable.Instance;

            case 2005:
                return RangeTable.Instance;

            case 2006:
                return ThresholdTable.Instance;

            case 2007:
                return ValueTable.Instance;

            case 2008:
                return ScheduleTable.Instance;


            // Every year outside 2004 to 2008, earlier or later, lands here.
            default:
                return ValueTable2.Instance;
        }
    }



}
