namespace TaxService.Core.Model.ProvisionAnalysis
{
    // The enums of the provision analysis request and result; members and numbers as the program's
    // own enums of the same meaning (043, 007).

    public enum GenderType { Male, Female }

    /// <summary>As 043's PartnershipType.</summary>
    public enum PartnershipTypeProvisionAnalysis { Single = 0, Marriage = 2, Registered = 3, Concubinage = 4, Separated = 5 }

    public enum RiskBenefitBaseType { Salary = 0, RetirementCapital = 1 }

    public enum SalaryDefinitionType { AccordingToLob = 0, WithoutCoordinationDeduction = 1, WithoutSalaryLimitWithCoordinationDeduction = 2, WithoutSalaryLimitWithoutCoordinationDeduction = 3, SalaryLimitAccidentInsuranceWithCoordinationDeduction = 4, IndividualSalaryLimit = 5 }

    /// <summary>
    /// None is 4, not 0, so an unset method defaults to AverageIncome, not to None.
    /// </summary>
    public enum ProvisionOasiCalculationMethodType { AverageIncome = 0, MinimalIncome = 1, MaximalIncome = 2, IndividualAccount = 3, None = 4 }

    /// <summary>
    /// None is 0 here and in the other gap enums, so an unset gap type means no gap.
    /// </summary>
    public enum GapCalculationTypeRetirement { None = 0, AfterRetirement = 1, UntilCertainAge = 2, UntilCertainAgeOfSpouse = 3 }

    public enum GapCalculationTypeDisability { None = 0, UntilRetirement = 1, UntilCertainAge = 2, UntilEndOfChildrenPension = 3, UntilRetirementOfSpouse = 4 }

    public enum GapCalculationTypeDeath { None = 0, UntilCertainAgeOfSpouse = 1, UntilEndOfChildrenPension = 2, UntilRetirementOfSpouse = 3 }

    /// <summary>
    /// An unset employment type reads as Unemployed, its 0.
    /// </summary>
    public enum EmploymentType { Unemployed = 0, Employed = 1, SelfEmployed = 2, Mixed = 3 }

    /// <summary>As 007's FundingGapType.</summary>
    public enum ProvisionFundingGapResultType { None, UntilRetirement, UntilRetirementOfSpouse, UntilCertainAge, UntilCertainAgeOfSpouse, UntilEndOfChildrenPension, AfterRetirement }

    /// <summary>As 007's TotalType.</summary>
    public enum TotalisationResultType { Oasi = 1, OasiWm = 2, Iv = 3, IvWm = 4 }

    /// <summary>
    /// NotSet is 0 and so the default; the numbers leave gaps, so a new provider needs a number not
    /// yet used.
    /// </summary>
    public enum ProviderType { NotSet = 0, Oasi = 10, AccidentInsurance = 20, AdditionalAccidentInsurance = 30, AdditionalAccidentInsuranceWithMaxSalary = 31, Lob = 40, LobCadre = 50, Income = 80, LobEnclosing = 130, FinanceRealEstate = 160, FinanceSecurity = 170, FinanceMisc = 180, Policy = 190, Bank = 200, BridgingPension = 210 }

    /// <summary>
    /// NotSet is first and thus 0, the default, as in BenefitType.
    /// </summary>
    public enum PillarType { NotSet, FirstPillar, SecondPillar, ThirdPillar, Finance, Income }

    public enum BenefitType { NotSet, Asset, BankAccount, DisabilityPension, DisabilityChildrenPension, DeathCapital, DisabilityCapital, Income, LobMinimalPension, OrphanPension, RetirementCapital, RetirementChildrenPension, RetirementPension, SurvivorIndemnification, SurvivorPension, WageContinuation, DailyAllowance, AssetIncome, SurrenderValue, BridgingPension }

    /// <summary>
    /// Ok is 0, so an unset status reads as Ok.
    /// </summary>
    public enum ProvisionStatusCode { Ok, Error }
}
