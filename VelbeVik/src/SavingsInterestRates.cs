/*
 * Holds a table of amounts read from one XML element. It splits amounts by marital status and by
 * an S3 variant (with, half or without), and adds per-child amounts, three amounts split by age
 * band, upper limits and two flags. The constructor fills every property once, and private setters
 * keep them fixed for callers afterwards. Six base amounts must be present, while the rest fall
 * back to 0 or false. The one exception is the over-18 child amount, which falls back to the
 * per-child amount read just before it.
 */
using System.Xml.Linq;

internal class SavingsInterestRates
{
    private decimal m_marriedWithS3;
    private decimal m_marriedHalfS3;
    private decimal m_marriedWithoutS3;
    private decimal m_singleWithS3;
    private decimal m_singleWithoutS3;
    private decimal m_perChild;
    /// <summary>
    /// Unlike the other optional per-child variants, this value does not become 0 when its
    /// attribute is absent; it copies PerChild instead.
    /// </summary>
    private decimal m_perChildOver18;
    private bool m_isFlatRate;
    private decimal m_perChildHalfS3;
    private decimal m_perChildWithoutS3;
    private decimal m_childCareUpTo18;
    private decimal m_childCareUpTo25;
    private decimal m_childCareAdult;
    private decimal m_max3b;
    private decimal m_maxSavingsInterest;
    private decimal m_maxSavingsInterestMarried;
    private decimal m_maxSavingsInterestPerChild;
    private bool m_isProvisional;

    public decimal MarriedWithS3
    {
        get { return m_marriedWithS3; }
        private set { m_marriedWithS3 = value; }
    }

    public decimal MarriedHalfS3
    {
        get { return m_marriedHalfS3; }
        private set { m_marriedHalfS3 = value; }
    }

    public decimal MarriedWithoutS3
    {
        get { return m_marriedWithoutS3; }
        private set { m_marriedWithoutS3 = value; }
    }

    public decimal SingleWithS3
    {
        get { return m_singleWithS3; }
        private set { m_singleWithS3 = value; }
    }

    public decimal SingleWithoutS3
    {
        get { return m_singleWithoutS3; }
        private set { m_singleWithoutS3 = value; }
    }

    public decimal PerChild
    {
        get { return m_perChild; }
        private set { m_perChild = value; }
    }

    public decimal PerChildOver18
    {
        get { return m_perChildOver18; }
        private set { m_perChildOver18 = value; }
    }

    public bool IsFlatRate
    {
        get { return m_isFlatRate; }
        private set { m_isFlatRate = value; }
    }

    public decimal PerChildHalfS3
    {
        get { return m_perChildHalfS3; }
        private set { m_perChildHalfS3 = value; }
    }

    public decimal PerChildWithoutS3
    {
        get { return m_perChildWithoutS3; }
        private set { m_perChildWithoutS3 = value; }
    }

    public decimal ChildCareUpTo18
    {
        get { return m_childCareUpTo18; }
        private set { m_childCareUpTo18 = value; }
    }

    public decimal ChildCareUpTo25
    {
        get { return m_childCareUpTo25; }
        private set { m_childCareUpTo25 = value; }
    }

    public decimal ChildCareAdult
    {
        get { return m_childCareAdult; }
        private set { m_childCareAdult = value; }
    }

    public decimal Max3b
    {
        get { return m_max3b; }
        private set { m_max3b = value; }
    }

    public decimal MaxSavingsInterest
    {
        get { return m_maxSavingsInterest; }
        private set { m_maxSavingsInterest = value; }
    }

    public decimal MaxSavingsInterestMarried
    {
        get { return m_maxSavingsInterestMarried; }
        private set { m_maxSavingsInterestMarried = value; }
    }

    public decimal MaxSavingsInterestPerChild
    {
        get { return m_maxSavingsInterestPerChild; }
        private set { m_maxSavingsInterestPerChild = value; }
    }

    public bool IsProvisional
    {
        get { return m_isProvisional; }
        private set { m_isProvisional = value; }
    }

    /// <summary>
    /// Share at which employer contributions and additional insurance count towards the deduction.
    /// </summary>
    public decimal ExtraRate { get; private set; }

    public SavingsInterestRates(XElement xSavingsInterestRates)
    {
        // These six amounts are read as required. Married has three S3 variants here while single
        // has only two, with and without.
        MarriedWithS3 = AttributeReader.GetRequiredDecimal(xSavingsInterestRates, "verhMitS3");
        MarriedHalfS3 = AttributeReader.GetRequiredDecimal(xSavingsInterestRates, "verhHalbS3");
        MarriedWithoutS3 = AttributeReader.GetRequiredDecimal(xSavingsInterestRates, "verhOhneS3");
        SingleWithS3 = AttributeReader.GetRequiredDecimal(xSavingsInterestRates, "ledigMitS3");
        SingleWithoutS3 = AttributeReader.GetRequiredDecimal(xSavingsInterestRates, "ledigOhneS3");
        PerChild = AttributeReader.GetRequiredDecimal(xSavingsInterestRates, "proKind");
        // This line must stay after the PerChild read, since PerChild is the fallback. With
        // proKind 700 and no proKindAb18 the over-18 amount is 700, while with proKindAb18 500 it
        // is 500. Moved above the PerChild read, it would pass the property's initial 0 instead.
        PerChildOver18 = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "proKindAb18", PerChild);
        // The half-S3 and without-S3 child amounts fall back to 0, not to PerChild, so an element
        // carrying only proKind gives 0 for both.
        PerChildHalfS3 = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "proKindHalbS3", 0.0m);
        PerChildWithoutS3 = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "proKindOhneS3", 0.0m);
        IsFlatRate = AttributeReader.GetBoolOrDefault(xSavingsInterestRates, "IstPauschal", false);
        ChildCareUpTo18 = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "kkBis18", 0.0m);
        ChildCareUpTo25 = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "kkBis25", 0.0m);
        ChildCareAdult = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "kkErw", 0.0m);
        // The four limits all fall back to 0, so a 0 read here cannot be told apart from an absent
        // limit attribute.
        Max3b = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "max3b", 0.0m);
        MaxSavingsInterest = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "maxSparzins", 0.0m);
        MaxSavingsInterestMarried = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "maxSparzinsVerheiratet", 0.0m);
        MaxSavingsInterestPerChild = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "maxSparzinsProKind", 0.0m);
        IsProvisional = AttributeReader.GetBoolOrDefault(xSavingsInterestRates, "prov", false);
        // ExtraRate is an auto-property rather than a field-backed one, but it is set the same
        // way: last, and with a fallback of 0.
        ExtraRate = AttributeReader.GetDecimalOrDefault(xSavingsInterestRates, "satzZusatz", 0.0m);
    }
}
