/*
 * Holds a set of decimal amounts and boolean flags read from the attributes of one XML element.
 * Each value sits in a private field behind a property whose setter is private, so the values are
 * fixed once the constructor has run.
 */
using System.Xml.Linq;

internal class FamilyBenefitRates
{
    private decimal m_singleAmount;
    private decimal m_marriedAmount;
    private decimal m_singleParentAmount;
    private bool m_singleParentUnder18;
    private decimal m_perChildAmount;
    private bool m_isProvisional;
    private bool m_childUnder18;
    private bool m_cohabitingLikeSingleParent;

    public decimal SingleAmount
    {
        get { return m_singleAmount; }
        private set { m_singleAmount = value; }
    }

    public decimal MarriedAmount
    {
        get { return m_marriedAmount; }
        private set { m_marriedAmount = value; }
    }

    public decimal SingleParentAmount
    {
        get { return m_singleParentAmount; }
        private set { m_singleParentAmount = value; }
    }

    public bool SingleParentUnder18
    {
        get { return m_singleParentUnder18; }
        private set { m_singleParentUnder18 = value; }
    }

    public decimal PerChildAmount
    {
        get { return m_perChildAmount; }
        private set { m_perChildAmount = value; }
    }

    public bool IsProvisional
    {
        get { return m_isProvisional; }
        private set { m_isProvisional = value; }
    }

    public bool ChildUnder18
    {
        get { return m_childUnder18; }
        private set { m_childUnder18 = value; }
    }

    public bool CohabitingLikeSingleParent
    {
        get { return m_cohabitingLikeSingleParent; }
        private set { m_cohabitingLikeSingleParent = value; }
    }

    /// <summary>
    /// Every attribute is optional: a missing amount gets the fallback 0 and a missing flag gets
    /// false. An element with no attributes therefore still builds an instance, and a stored 0 can
    /// come either from the XML or from the fallback.
    /// </summary>
    public FamilyBenefitRates(XElement xFamilyBenefitRates)
    {
        SingleAmount = AttributeReader.GetDecimalOrDefault(xFamilyBenefitRates, "ledig", 0.0m);
        MarriedAmount = AttributeReader.GetDecimalOrDefault(xFamilyBenefitRates, "verheiratet", 0.0m);
        SingleParentAmount = AttributeReader.GetDecimalOrDefault(xFamilyBenefitRates, "eineltern", 0.0m);
        // Flags are read between the amounts, but the order of reading has no effect here because
        // no value depends on another.
        SingleParentUnder18 = AttributeReader.GetBoolOrDefault(xFamilyBenefitRates, "einelternBis18", false);
        PerChildAmount = AttributeReader.GetDecimalOrDefault(xFamilyBenefitRates, "proKind", 0.0m);
        IsProvisional = AttributeReader.GetBoolOrDefault(xFamilyBenefitRates, "prov", false);
        ChildUnder18 = AttributeReader.GetBoolOrDefault(xFamilyBenefitRates, "kindBis18", false);
        CohabitingLikeSingleParent = AttributeReader.GetBoolOrDefault(xFamilyBenefitRates, "konkubinatWieEineltern", false);
    }
}
