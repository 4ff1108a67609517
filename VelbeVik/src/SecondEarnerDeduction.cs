/*
 * Holds the settings for one deduction, all read from one XML element in the constructor. These
 * are a factor with minimum and maximum amounts, the basis it applies to, a free-text special
 * value, and three flags.
 */
using System.Xml.Linq;
using VelbeVik;

internal class SecondEarnerDeduction
{
    private decimal m_factor;
    private decimal m_minimum;
    private decimal m_maximum;
    private enmAbzugBasisZweitverdiener m_basis;
    private string m_special;
    private bool m_isProvisional;
    private bool m_isWithoutS3a;
    private bool m_isWithoutS2;

    public decimal Factor
    {
        get { return m_factor; }
        private set { m_factor = value; }
    }

    public decimal Minimum
    {
        get { return m_minimum; }
        private set { m_minimum = value; }
    }

    public decimal Maximum
    {
        get { return m_maximum; }
        private set { m_maximum = value; }
    }

    public enmAbzugBasisZweitverdiener Basis
    {
        get { return m_basis; }
        private set { m_basis = value; }
    }

    public string Special
    {
        get { return m_special; }
        private set { m_special = value; }
    }

    public bool IsProvisional
    {
        get { return m_isProvisional; }
        private set { m_isProvisional = value; }
    }

    public bool IsWithoutS3a
    {
        get { return m_isWithoutS3a; }
        private set { m_isWithoutS3a = value; }
    }

    public bool IsWithoutS2
    {
        get { return m_isWithoutS2; }
        private set { m_isWithoutS2 = value; }
    }

    /// <summary>
    /// No attribute is required; each falls back to a fixed value. An empty element therefore gives
    /// a factor, minimum and maximum of 0, all flags false and Special equal to string.Empty.
    /// </summary>
    public SecondEarnerDeduction(XElement xSecondEarnerDeduction)
    {
        Factor = AttributeReader.GetDecimalOrDefault(xSecondEarnerDeduction, "faktor", 0.0m);
        Minimum = AttributeReader.GetDecimalOrDefault(xSecondEarnerDeduction, "min", 0.0m);
        Maximum = AttributeReader.GetDecimalOrDefault(xSecondEarnerDeduction, "max", 0.0m);
        // An absent basis attribute explicitly selects Brutto2, whichever member the enum lists
        // first.
        Basis = AttributeReader.GetEnumOrDefault<enmAbzugBasisZweitverdiener>(xSecondEarnerDeduction, "basis", enmAbzugBasisZweitverdiener.Brutto2);
        Special = AttributeReader.GetAttributeOrDefault(xSecondEarnerDeduction, "spez", string.Empty);
        IsProvisional = AttributeReader.GetBoolOrDefault(xSecondEarnerDeduction, "prov", false);
        IsWithoutS3a = AttributeReader.GetBoolOrDefault(xSecondEarnerDeduction, "ohneS3a", false);
        IsWithoutS2 = AttributeReader.GetBoolOrDefault(xSecondEarnerDeduction, "ohneS2", false);
    }
}
