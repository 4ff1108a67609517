namespace VelbeVik.Models
{
    /// <summary>
    /// Civil status of the tax payer, as the tariffs and deductions tell them apart.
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
        Cohabiting = 7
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

    public enum EnmGender
    {
        Male = 0,
        Female = 1
    }
}
