namespace VelbeVik.Interface.Enum
{
    public enum TaxableEntityType
    {
        NaturalPerson,
        CorporateEntity,
        Association
    }

    public enum RealEstateUsageType
    {
        ForOwnUse,
        InvestmentProperty,
        CommercialProperty,
        ProductionProperty
    }

    public enum ChildrenResponsibilityType
    {
        None,
        Full,
        Half,
        Mixed
    }

    public enum ChildrenHabitationType
    {
        Home,
        External
    }

    /// <summary>
    /// Fixed social insurance values by year.
    /// </summary>
    public enum FixValueType
    {
        OasiPensionMaxSingle,
        OasiPensionMaxCouple,
        DeductionSmall3A,
        DeductionLarge3A,
        LobCoordinationDeduction,
        LobMaximumCoordinatedWage,
        LobMinimumAnnualSalary,
        LobMinimumCoordinatedWage
    }
}

namespace VelbeVik.Interface
{
    /// <summary>
    /// Where the tax data files were found.
    /// </summary>
    public enum TaxDataLocationType
    {
        ApplicationDirectory
    }
}
