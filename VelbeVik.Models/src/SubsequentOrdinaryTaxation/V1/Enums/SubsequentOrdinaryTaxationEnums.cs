namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums
{
    public enum SubsequentOrdinaryTaxationRelevanceType
    {
        Relevant,
        ConditionallyRelevant,
        NotRelevant
    }

    public enum SubsequentOrdinaryTaxationNonRelevanceReasonType
    {
        None,
        Unconditional,
        Conditional
    }

    /// <summary>
    /// Country of origin as the permit C durations in the tax data name it (attribute CountryCode).
    /// </summary>
    public enum SubsequentOrdinaryTaxationCountryOfOriginType
    {
        EuEfta,
        OtherCountryOfOrigin
    }

    /// <summary>
    /// Country of domicile; the neighbouring countries are the cross-border commuters' origins.
    /// </summary>
    public enum SubsequentOrdinaryTaxationDomicileCountryType
    {
        CH,
        DE,
        FR,
        ITA,
        AUT,
        LIE
    }

    public enum SubsequentOrdinaryTaxationIncomeType
    {
        Wealth,
        SocialBenefit,
        Compensation,
        RatedefCantonal,
        Subletted,
        RealestatePrivate
    }

    public enum SubsequentOrdinaryTaxationAssetType
    {
        Securities,
        Realestate,
        Bullion,
        Decrease,
        DecreaseSamePeriod
    }

    public enum SubsequentOrdinaryTaxationFutureEventType
    {
        Child,
        Divorce,
        Death,
        NewDomicile,
        ChangeGainfulEmploymentAndPension,
        DisabilityInsurance,
        CommutingHomeWorkCosts,
        InstructionCosts,
        ProfessionalInstructionCosts,
        Pillar3aContributions,
        DebtInterests,
        ExistingMaintenanceContributions,
        OtherDeductions
    }
}
