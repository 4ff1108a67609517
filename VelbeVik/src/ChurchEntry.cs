using System.Xml.Linq;

/// <summary>
/// Container with a single church entry
/// </summary>
internal class ChurchEntry
{
    /// <summary>
    /// Gets Designation
    /// </summary>
    public string Designation { get; private set; }

    /// <summary>
    /// Gets Income
    /// </summary>
    public decimal Income { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the entry is provisional
    /// </summary>
    public bool IsProvisional { get; private set; }

    /// <summary>
    /// Gets Wealth
    /// </summary>
    public decimal Wealth { get; private set; }

    /// <summary>
    /// Gets FixedAmount
    /// </summary>
    public decimal FixedAmount { get; private set; }

    /// <summary>
    /// Gets DeductionKind
    /// </summary>
    public decimal DeductionKind { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChurchEntry"/> class.
    /// </summary>
    /// <param name="element">Element for Xml</param>
    /// <param name="isGermany">Is germany switch</param>
    public ChurchEntry(XElement element, bool isGermany)
    {
        // For Germany the rates in the file are percentages and become fractions, so an eink of 9
        // becomes 0.09; other data is used as stored.
        decimal scale = isGermany ? 0.01m : 1.0m;

        Designation = AttributeReader.GetRequiredAttribute(element, "bez");
        IsProvisional = AttributeReader.GetBoolOrDefault(element, "prov", false);
        // Only the income rate is required; a missing verm means a wealth rate of zero.
        Income = AttributeReader.GetRequiredDecimal(element, "eink") * scale;
        Wealth = AttributeReader.GetDecimalOrDefault(element, "verm", 0.0m) * scale;
        // The fixed amount and the deduction are never scaled, even for Germany.
        FixedAmount = AttributeReader.GetDecimalOrDefault(element, "fix", 0.0m);
        DeductionKind = AttributeReader.GetDecimalOrDefault(element, "abzugkind", 0.0m);
    }
}
