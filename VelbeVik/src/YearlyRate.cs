/// <summary>
/// Holds one rate with its year range, read from the required 'Rate', 'YearFrom' and 'YearTo'
/// attributes of a single element; RateRepository creates one per child element. Private setters
/// mean the values change only in the constructor, and no scaling or range check is applied.
/// </summary>
internal class YearlyRate
{
    public YearlyRate(System.Xml.Linq.XElement element)
    {
        Rate = AttributeReader.GetRequiredDecimal(element, "Rate");
        YearFrom = AttributeReader.GetRequiredInt(element, "YearFrom");
        YearTo = AttributeReader.GetRequiredInt(element, "YearTo");
    }

    private decimal rate;

    public decimal Rate
    {
        get
        {
            return rate;
        }
        private set
        {
            rate = value;
        }
    }

    private int yearFrom;

    public int YearFrom
    {
        get
        {
            return yearFrom;
        }
        private set
        {
            yearFrom = value;
        }
    }

    private int yearTo;

    public int YearTo
    {
        get
        {
            return yearTo;
        }
        private set
        {
            yearTo = value;
        }
    }
}
