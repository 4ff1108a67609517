namespace VelbeVik.Models
{
    /// <summary>
    /// Civil status of the tax payer, as the tariffs and deductions tell them apart, and the forms of
    /// partnership (companies and communities) that own real estate.
    /// </summary>
    public enum EnmPartnership
    {
        Single = 0,
        Married = 1,
        RegisteredPartnership = 2,
        SingleParent = 3,
        Divorced = 4,
        Separated = 5,
        Widowed = 6,
        Cohabiting = 7,
        ENUM_KOLLEKTIV = 10,
        ENUM_KOMMANDIT = 11,
        ENUM_ERBENGEMEINSCHAFT = 12,
        ENUM_EINFACHE_GESELLSCHAFT = 13,
        ENUM_WG = 14
    }

    /// <summary>
    /// Church denomination; it chooses the parish tax rate of a municipality.
    /// </summary>
    public enum EnmDenomination
    {
        None = 0,
        Protestant = 1,
        RomanCatholic = 2,
        ChristianCatholic = 3,
        Jewish = 4
    }
}
