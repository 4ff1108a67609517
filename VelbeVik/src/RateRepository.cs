/// <summary>
/// Holds a process-wide list of YearlyRate entries, one per child of the element given to
/// LoadRates, which replaces any earlier list. GetRates returns a new list on each call, so
/// LoadRates must run first; callers can reorder the copy without touching the stored list.
/// </summary>
internal static class RateRepository
{
    public static void LoadRates(System.Xml.Linq.XElement n)
    {
        m_taxRates = new System.Collections.Generic.List<YearlyRate>();

        foreach (System.Xml.Linq.XElement element in n.Elements())
        {
            m_taxRates.Add(new YearlyRate(element));
        }
    }

    private static System.Collections.Generic.List<YearlyRate> m_taxRates;

    public static System.Collections.Generic.List<YearlyRate> GetRates()
    {
        return new System.Collections.Generic.List<YearlyRate>(m_taxRates);
    }
}
