/*
 * Holds the rules for one range of years, from a start year to an end year. These cover a
 * privilege flag, switches for whether income and assets are assessed, a minimum amount and share,
 * a further flag, and three fixed amounts. The constructor reads them all from one XML element,
 * and private setters keep them unchanged afterwards.
 */
using System.Xml.Linq;

internal class PeriodAssessmentRules
{
    private int m_fromYear;
    private int m_toYear;
    private bool m_isPrivileged;
    private bool m_assessesIncome;
    private bool m_assessesAssets;
    private decimal m_minimumAmount;
    private decimal m_minimumShare;
    private bool m_isSwissOnly;
    private decimal m_determinedIncome;
    private decimal m_determinedIncomeG;
    private decimal m_determinedAssets;

    public int FromYear
    {
        get { return m_fromYear; }
        private set { m_fromYear = value; }
    }

    public int ToYear
    {
        get { return m_toYear; }
        private set { m_toYear = value; }
    }

    public bool IsPrivileged
    {
        get { return m_isPrivileged; }
        private set { m_isPrivileged = value; }
    }

    public bool AssessesIncome
    {
        get { return m_assessesIncome; }
        private set { m_assessesIncome = value; }
    }

    public bool AssessesAssets
    {
        get { return m_assessesAssets; }
        private set { m_assessesAssets = value; }
    }

    public decimal MinimumAmount
    {
        get { return m_minimumAmount; }
        private set { m_minimumAmount = value; }
    }

    public decimal MinimumShare
    {
        get { return m_minimumShare; }
        private set { m_minimumShare = value; }
    }

    public bool IsSwissOnly
    {
        get { return m_isSwissOnly; }
        private set { m_isSwissOnly = value; }
    }

    public decimal DeterminedIncome
    {
        get { return m_determinedIncome; }
        private set { m_determinedIncome = value; }
    }

    public decimal DeterminedIncomeG
    {
        get { return m_determinedIncomeG; }
        private set { m_determinedIncomeG = value; }
    }

    public decimal DeterminedAssets
    {
        get { return m_determinedAssets; }
        private set { m_determinedAssets = value; }
    }

    /// <summary>
    /// The year range and the privilege flag are the only attributes read as required. The other
    /// eight use fallbacks, so a minimal element needs just von, bis and privilegierung.
    /// </summary>
    public PeriodAssessmentRules(XElement xPeriodAssessmentRules)
    {
        FromYear = AttributeReader.GetRequiredInt(xPeriodAssessmentRules, "von");
        ToYear = AttributeReader.GetRequiredInt(xPeriodAssessmentRules, "bis");
        IsPrivileged = AttributeReader.GetRequiredBool(xPeriodAssessmentRules, "privilegierung");
        // From here on, each missing flag becomes false and each missing amount, share or fixed
        // value becomes 0. For example, an element without mindestBetrag and mindestAnteil yields
        // 0 for both minimums.
        AssessesIncome = AttributeReader.GetBoolOrDefault(xPeriodAssessmentRules, "bemessungEink", false);
        AssessesAssets = AttributeReader.GetBoolOrDefault(xPeriodAssessmentRules, "bemessungVerm", false);
        MinimumAmount = AttributeReader.GetDecimalOrDefault(xPeriodAssessmentRules, "mindestBetrag", 0.0m);
        MinimumShare = AttributeReader.GetDecimalOrDefault(xPeriodAssessmentRules, "mindestAnteil", 0.0m);
        IsSwissOnly = AttributeReader.GetBoolOrDefault(xPeriodAssessmentRules, "nurCH", false);
        // The three fixed amounts are read independently: DeterminedIncomeG has its own attribute
        // and does not fall back to DeterminedIncome.
        DeterminedIncome = AttributeReader.GetDecimalOrDefault(xPeriodAssessmentRules, "bestEink", 0.0m);
        DeterminedIncomeG = AttributeReader.GetDecimalOrDefault(xPeriodAssessmentRules, "bestEinkG", 0.0m);
        DeterminedAssets = AttributeReader.GetDecimalOrDefault(xPeriodAssessmentRules, "bestVerm", 0.0m);
    }
}
