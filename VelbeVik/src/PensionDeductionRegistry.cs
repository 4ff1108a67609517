using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

/// <summary>
/// Holds all yearly deduction rate tables
/// </summary>
internal static class PensionDeductionRegistry
{
    /// <summary>
    /// List of all deduction rate tables
    /// </summary>
    private static List<PensionDeductionYear> deductionsYears;


    /// <summary>
    /// Load all yearly deduction tables
    /// </summary>
    /// <param name="element">XML element Rentenabzugstabelle</param>
    public static void LoadYears(XElement element)
    {
        #region deduction tables year root element

        // Each load replaces all years read earlier, and FindYear fails until a load has been
        // done.
        deductionsYears = new List<PensionDeductionYear>();
        foreach (XElement qstDeductions in element.Elements())
        {
            deductionsYears.Add(new PensionDeductionYear(qstDeductions));
        }

        #endregion
    }

    /// <summary>
    /// Determine latest table valid up to the requested year
    /// </summary>
    /// <param name="year">tax year</param>
    /// <returns>deduction table or null</returns>
    public static PensionDeductionYear FindYear(int year)
    {
        // Takes the last table in file order whose year is not after the requested one, so the
        // tables must be listed in ascending year; null if none qualifies.
        return deductionsYears.LastOrDefault(n => n.Year <= year);
    }
}
