using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel
{
    /// <summary>
    /// Pillar of a benefit as the analysis shows it; mirrors the calculation's PillarType.
    /// </summary>
    [Serializable]
    public enum PillarType
    {
        NotSet,
        FirstPillar,
        SecondPillar,
        ThirdPillar,
        Finance,
        Income
    }

    /// <summary>
    /// Kind of a benefit as the analysis shows it; mirrors the calculation's BenefitType. The
    /// members after BridgingPension are the kinds the reports filter on; the calculation gives none.
    /// </summary>
    [Serializable]
    public enum BenefitType
    {
        NotSet,
        Asset,
        BankAccount,
        DisabilityPension,
        DisabilityChildrenPension,
        DeathCapital,
        DisabilityCapital,
        Income,
        LobMinimalPension,
        OrphanPension,
        RetirementCapital,
        RetirementChildrenPension,
        RetirementPension,
        SurvivorIndemnification,
        SurvivorPension,
        WageContinuation,
        DailyAllowance,
        AssetIncome,
        SurrenderValue,
        BridgingPension,
        Pension,
        CompanyInsurance,
        RetirementCredits,
        Participation,
        AdditionalIncome
    }

    /// <summary>
    /// Provider of a benefit; the calculation's additional accident insurance with and without
    /// maximal salary both become AdditionalAccidentInsurance. FamilyMember is named by the test
    /// support only.
    /// </summary>
    [Serializable]
    public enum ProviderType
    {
        NotSet,
        Oasi,
        AccidentInsurance,
        AdditionalAccidentInsurance,
        Lob,
        LobCadre,
        Income,
        LobEnclosing,
        FinanceRealEstate,
        FinanceSecurity,
        FinanceMisc,
        Policy,
        Bank,
        BridgingPension,
        FamilyMember
    }

    /// <summary>
    /// Event an analysis result belongs to: death and disability are split into illness and
    /// accident; a disability event also holds the short-term disability before the long-term
    /// benefits start. The overview compares a result of every event but None.
    /// </summary>
    [Serializable]
    public enum EventType
    {
        None,
        Retirement,
        DisabilityIllness,
        DisabilityAccident,
        DeathIllness,
        DeathAccident
    }

    /// <summary>
    /// Period a funding gap covers; mirrors the calculation's FundingGapType.
    /// </summary>
    [Serializable]
    public enum FundingGapResultType
    {
        None,
        UntilRetirement,
        UntilRetirementOfSpouse,
        UntilCertainAge,
        UntilCertainAgeOfSpouse,
        UntilEndOfChildrenPension,
        AfterRetirement
    }

    /// <summary>
    /// Point in time a total is taken at: today, after the children's pensions end, at retirement
    /// of the person or of both persons.
    /// </summary>
    [Serializable]
    public enum TotalisationType
    {
        Today,
        AfterChildren,
        Retirement,
        RetirementBoth
    }

    /// <summary>
    /// Whether a periodic benefit is paid yearly or monthly.
    /// </summary>
    [Serializable]
    public enum PeriodicBenefitType
    {
        Year,
        Month
    }

    /// <summary>
    /// Outcome of checking a variant's data before the analysis.
    /// </summary>
    [Serializable]
    public enum ProvisionAnalysisValidationStatusCode
    {
        Ok,
        MissingGenderType,
        DateOfBirthInvalid,
        InvalidPartnershipSince,
        MarriageAgeInvalid
    }

    /// <summary>
    /// Special event a benefit belongs to; the analysis marks none, so results carry the default.
    /// </summary>
    [Serializable]
    public enum SpecialEventType
    {
        None
    }

    /// <summary>
    /// Whose figures a report shows: the leading person, the second person or both.
    /// </summary>
    [Serializable]
    public enum PersonSelectionType
    {
        Leading,
        Second,
        Both
    }
}
