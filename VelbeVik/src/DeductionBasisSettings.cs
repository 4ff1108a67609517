/*
 * Four settings classes each take one XElement and copy its attributes into typed properties
 * through AttributeReader, with a fallback value wherever an attribute may be absent. Each
 * constructor does all the reading in one pass, so an instance is complete as soon as it is built.
 * Only the constructor assigns the private setters, so the values cannot change afterwards. The
 * classes share no state; a caller builds each one from an element carrying its attribute names,
 * and each property maps to exactly one fixed attribute name.
 */
using System.Xml.Linq;
using VelbeVik;

/// <summary>
/// Holds a base amount, a factor, a basis type, lower and upper bounds, a provision flag and travel
/// costs, all taken from one element.
/// </summary>
internal class DeductionBasisSettings
{
    public decimal BaseAmount { get; private set; }
    public decimal Factor { get; private set; }
    public enmAbzugBasislohn BasisType { get; private set; }
    public decimal MinAmount { get; private set; }
    public decimal MaxAmount { get; private set; }
    public bool IncludesProvision { get; private set; }
    public decimal TravelCosts { get; private set; }

    /// <summary>
    /// Every attribute here is optional. A missing decimal becomes 0, a missing "prov" becomes
    /// false and a missing "basislohn" becomes enmAbzugBasislohn.Brutto, so an empty element still
    /// yields a usable instance.
    /// </summary>
    public DeductionBasisSettings(XElement xml)
    {
        BaseAmount = AttributeReader.GetDecimalOrDefault(xml, "grundbetrag", 0.0m);
        Factor = AttributeReader.GetDecimalOrDefault(xml, "faktor", 0.0m);
        BasisType = AttributeReader.GetEnumOrDefault(xml, "basislohn", enmAbzugBasislohn.Brutto);
        MinAmount = AttributeReader.GetDecimalOrDefault(xml, "min", 0.0m);
        MaxAmount = AttributeReader.GetDecimalOrDefault(xml, "max", 0.0m);
        IncludesProvision = AttributeReader.GetBoolOrDefault(xml, "prov", false);
        // Unlike the other decimals, this one defaults to -1 rather than 0. A caller can therefore
        // tell an absent "fahrkosten" attribute apart from one explicitly set to 0.
        TravelCosts = AttributeReader.GetDecimalOrDefault(xml, "fahrkosten", -1.0m);
    }
}

/// <summary>
/// Groups health costs, four asset-management values and two education values read from a single
/// element.
/// </summary>
internal class CostDeductionSettings
{
    public decimal HealthCosts { get; private set; }
    public decimal AssetManagementLimit { get; private set; }
    public decimal AssetManagementRate { get; private set; }
    public decimal AssetManagementMax { get; private set; }
    public decimal AssetManagementRateCap { get; private set; }
    public decimal Education { get; private set; }
    public decimal EducationMin { get; private set; }

    public CostDeductionSettings(XElement xml)
    {
        HealthCosts = AttributeReader.GetDecimalOrDefault(xml, "gesundheitsKosten", decimal.Zero);
        // The four asset-management values default to -1, while the health and education values
        // default to zero. A missing asset-management attribute can thus be told apart from an
        // explicit 0; a missing health or education attribute cannot.
        AssetManagementLimit = AttributeReader.GetDecimalOrDefault(xml, "vermverwgrenze", -1.0m);
        AssetManagementRate = AttributeReader.GetDecimalOrDefault(xml, "vermverwsatz", -1.0m);
        AssetManagementMax = AttributeReader.GetDecimalOrDefault(xml, "vermverwmax", -1.0m);
        AssetManagementRateCap = AttributeReader.GetDecimalOrDefault(xml, "vermverwsatzuebergrenze", -1.0m);
        Education = AttributeReader.GetDecimalOrDefault(xml, "ausbildung", decimal.Zero);
        EducationMin = AttributeReader.GetDecimalOrDefault(xml, "ausbildungMin", decimal.Zero);
    }

}

/// <summary>
/// The widest of the four classes. Besides the standard and childcare amounts, it holds four
/// numbered amount/age pairs, per-child deductions, day and week values, and limits, and it carries
/// two flags of its own at the end.
/// </summary>
internal class ChildcareSettings
{
    public decimal ExternalChildcare { get; private set; }
    public decimal Standard { get; private set; }
    public decimal StandardAge { get; private set; }
    public decimal Childcare { get; private set; }
    public decimal Amount1 { get; private set; }
    public decimal Age1 { get; private set; }
    public decimal Amount2 { get; private set; }
    public decimal Age2 { get; private set; }
    public decimal Amount3 { get; private set; }
    public decimal Age3 { get; private set; }
    public decimal Amount4 { get; private set; }
    public decimal Age4 { get; private set; }
    public decimal ChildcareMaxAge { get; private set; }
    public decimal Kind2Deduction { get; private set; }
    public decimal Kind3Deduction { get; private set; }
    public bool Kind3ForAll { get; private set; }
    public decimal ForeignDays { get; private set; }
    public decimal ForeignWeeks { get; private set; }
    public decimal ChildcareLimit { get; private set; }
    public decimal IncomeLimit { get; private set; }
    public decimal IncomeLimitPerChild { get; private set; }
    public bool ProvisionEnabled { get; private set; }
    public bool SpecialCalculation { get; private set; }

    public ChildcareSettings(XElement xml)
    {
        // These first two properties are the only ones in the file read with GetRequiredDecimal
        // instead of a fallback. Every later attribute in this constructor, and every attribute in
        // the other classes, may be left out.
        ExternalChildcare = AttributeReader.GetRequiredDecimal(xml, "extBetreuung");
        Standard = AttributeReader.GetRequiredDecimal(xml, "standard");
        StandardAge = AttributeReader.GetDecimalOrDefault(xml, "standardAlter", 0.0m);
        Childcare = AttributeReader.GetDecimalOrDefault(xml, "betreuung", 0.0m);
        // The pairs stay in step by prefix: Amount1 comes from "ag1Betrag" and Age1 from
        // "ag1Alter", and likewise up to "ag4". A pair absent from the element reads as amount 0
        // and age 0.
        Amount1 = AttributeReader.GetDecimalOrDefault(xml, "ag1Betrag", 0.0m);
        Age1 = AttributeReader.GetDecimalOrDefault(xml, "ag1Alter", 0.0m);
        Amount2 = AttributeReader.GetDecimalOrDefault(xml, "ag2Betrag", 0.0m);
        Age2 = AttributeReader.GetDecimalOrDefault(xml, "ag2Alter", 0.0m);
        Amount3 = AttributeReader.GetDecimalOrDefault(xml, "ag3Betrag", 0.0m);
        Age3 = AttributeReader.GetDecimalOrDefault(xml, "ag3Alter", 0.0m);
        Amount4 = AttributeReader.GetDecimalOrDefault(xml, "ag4Betrag", 0.0m);
        Age4 = AttributeReader.GetDecimalOrDefault(xml, "ag4Alter", 0.0m);
        ChildcareMaxAge = AttributeReader.GetDecimalOrDefault(xml, "betreuungBisAlter", 0.0m);
        Kind2Deduction = AttributeReader.GetDecimalOrDefault(xml, "abKind2", 0.0m);
        Kind3Deduction = AttributeReader.GetDecimalOrDefault(xml, "abKind3", 0.0m);
        // A missing "ab3fuerAlle" attribute reads as false. Kind3Deduction, just above, keeps its
        // own 0 default regardless of this flag.
        Kind3ForAll = AttributeReader.GetBoolOrDefault(xml, "ab3fuerAlle", false);
        ForeignDays = AttributeReader.GetDecimalOrDefault(xml, "auswaertigTag", 0.0m);
        ForeignWeeks = AttributeReader.GetDecimalOrDefault(xml, "auswaertigWoche", 0.0m);
        ChildcareLimit = AttributeReader.GetDecimalOrDefault(xml, "grenzeBetreuung", 0.0m);
        IncomeLimit = AttributeReader.GetDecimalOrDefault(xml, "grenzeEinkommen", 0.0m);
        IncomeLimitPerChild = AttributeReader.GetDecimalOrDefault(xml, "grenzeEinkommenProKind", 0.0m);
        ProvisionEnabled = AttributeReader.GetBoolOrDefault(xml, "prov", false);
        SpecialCalculation = AttributeReader.GetBoolOrDefault(xml, "spezCalc", false);
    }

}

/// <summary>
/// Reads allowance amounts for several household cases, together with a variable rate, its bounds
/// and two income limits. Every attribute falls back to 0 or false, so an empty element produces an
/// instance whose amounts are all zero.
/// </summary>
internal class FamilyAllowanceSettings
{
    public decimal General { get; private set; }
    public decimal SingleParent { get; private set; }
    public decimal SingleParentPerChild { get; private set; }
    public bool SingleParentIncludesCohabiting { get; private set; }
    public decimal MarriedPerChild { get; private set; }
    public decimal Pensioner { get; private set; }
    public decimal Modest { get; private set; }
    public decimal ModestPerChild { get; private set; }
    public decimal ModestPartnerSupplement { get; private set; }
    public decimal ModestSingleParentSupplement { get; private set; }
    public decimal Married { get; private set; }
    public decimal SingleAdult { get; private set; }
    public decimal VariableRate { get; private set; }
    public decimal VariableMin { get; private set; }
    public decimal VariableMax { get; private set; }
    public bool VariableSingleParentOnly { get; private set; }
    public decimal IncomeLimit1 { get; private set; }
    public decimal IncomeLimit2 { get; private set; }
    public bool ProvisionApplies { get; private set; }

    public FamilyAllowanceSettings(XElement xml)
    {
        General = AttributeReader.GetDecimalOrDefault(xml, "allgemein", 0.0m);
        SingleParent = AttributeReader.GetDecimalOrDefault(xml, "eineltern", 0.0m);
        SingleParentPerChild = AttributeReader.GetDecimalOrDefault(xml, "einelternProKind", 0.0m);
        SingleParentIncludesCohabiting = AttributeReader.GetBoolOrDefault(xml, "einelternAuchKonkubinat", false);
        MarriedPerChild = AttributeReader.GetDecimalOrDefault(xml, "verheiratetProKind", 0.0m);
        Pensioner = AttributeReader.GetDecimalOrDefault(xml, "rentner", 0.0m);
        Modest = AttributeReader.GetDecimalOrDefault(xml, "bescheiden", 0.0m);
        ModestPerChild = AttributeReader.GetDecimalOrDefault(xml, "bescheidenProKind", 0.0m);
        ModestPartnerSupplement = AttributeReader.GetDecimalOrDefault(xml, "bescheidenZusatzPartner", 0.0m);
        ModestSingleParentSupplement = AttributeReader.GetDecimalOrDefault(xml, "bescheidenZusatzAlleinerziehend", 0.0m);
        Married = AttributeReader.GetDecimalOrDefault(xml, "verheiratet", 0.0m);
        SingleAdult = AttributeReader.GetDecimalOrDefault(xml, "alleinstehend", 0.0m);
        // The variable rate, its minimum and its maximum are read independently, so nothing here
        // checks that VariableMin is at most VariableMax.
        VariableRate = AttributeReader.GetDecimalOrDefault(xml, "varSatz", 0.0m);
        VariableMin = AttributeReader.GetDecimalOrDefault(xml, "varMin", 0.0m);
        VariableMax = AttributeReader.GetDecimalOrDefault(xml, "varMax", 0.0m);
        VariableSingleParentOnly = AttributeReader.GetBoolOrDefault(xml, "varNurEineltern", false);
        IncomeLimit1 = AttributeReader.GetDecimalOrDefault(xml, "grenzeEinkommen1", 0.0m);
        IncomeLimit2 = AttributeReader.GetDecimalOrDefault(xml, "grenzeEinkommen2", 0.0m);
        // The same "prov" attribute name is also read by DeductionBasisSettings and
        // ChildcareSettings, under the property names IncludesProvision and ProvisionEnabled
        // there. Renaming the attribute means changing all three constructors.
        ProvisionApplies = AttributeReader.GetBoolOrDefault(xml, "prov", false);
    }

}
