using System.Collections.Generic;

namespace Providence.Calculation.Data.BusinessObjects
{
    /// <summary>
    /// Root of ProvisionData/ProvisionData.json: the Swiss social-insurance parameters that
    /// ProvidenceDataProvider serves. Lists with a ValidFrom are read as "latest ValidFrom not
    /// after the year".
    /// </summary>
    public class ProvisionData
    {
        public BenefitFixParameters BenefitFixParameters { get; set; }
        /// <summary>
        /// This class does not sort these lists, so their order need not follow ValidFrom.
        /// </summary>
        public List<BenefitVariableParameters> BenefitVariableParameters { get; set; }
        public List<PensionConversionRates> PensionConversionRates { get; set; }
        public List<ContributionRate> ContributionRates { get; set; }
        public List<LobPlanDefinition> LobPlanDefinitions { get; set; }
        public Oasi21 Oasi21 { get; set; }
        public List<OasiAppreciationMultipliers> OasiAppreciationMultipliers { get; set; }
        public List<BenefitRetirementAge> BenefitRetirementAge { get; set; }
    }

    /// <summary>
    /// Yearly amounts that change with the minimal OASI pension.
    /// </summary>
    public class BenefitVariableParameters
    {
        public int ValidFrom { get; set; }
        public decimal OasiMinimalPension { get; set; }
        public decimal ThirdPillarContributionWithoutLob { get; set; }
        public decimal ThirdPillarContributionWithLob { get; set; }
        public decimal LobInterestRate { get; set; }
        public decimal AccidentInsuranceMaximalInsuredSalary { get; set; }
    }

    public class PensionConversionRates
    {
        public int ValidFrom { get; set; }
        public List<PensionConversionRate> Rates { get; set; }
    }

    public class PensionConversionRate
    {
        public int Age { get; set; }
        public decimal RateFemales { get; set; }
        public decimal RateMales { get; set; }
    }

    /// <summary>
    /// Contribution rates (as fractions) and the contribution table of non-employed persons
    /// for the years from ValidFrom on.
    /// </summary>
    public class ContributionRate
    {
        public int ValidFrom { get; set; }
        public decimal OasiMinContribution { get; set; }
        public decimal OasiMaxContribution { get; set; }
        /// <summary>
        /// This is the only nullable amount here. When absent it stays null instead of defaulting
        /// to 0 like the other decimals, so 0 and "not set" remain distinguishable.
        /// </summary>
        public decimal? OasiMaxContributionFromAmount { get; set; }
        public decimal OasiMinContributionFromAmount { get; set; }
        public decimal OasiStartContribution { get; set; }
        public decimal OasiIncrementAmount { get; set; }
        public decimal OasiContributionIncrementLow { get; set; }
        public decimal OasiContributionIncrementHigh { get; set; }
        public decimal OasiIncrementHighFromAmount { get; set; }
        public decimal OasiInterestRateEquityCapital { get; set; }
        public decimal OasiContributionRate { get; set; }
        public decimal InvalidityInsuranceRate { get; set; }
        public decimal IncomeCompensationRate { get; set; }
        public decimal LossOfAquisitionInsuranceRate { get; set; }
        public decimal LossOfAquisitionInsuranceSolidarityRate { get; set; }
        public decimal MaximalAdministrationCostsRate { get; set; }
        public decimal AverageFamilyCompensationRate { get; set; }
        public decimal PensionersAllowance { get; set; }
        public List<SelfEmployedContribution> SelfEmployedContributions { get; set; }
        public List<FakContribution> FakContributionNonGainful { get; set; }
    }

    public class SelfEmployedContribution
    {
        public decimal FromIncome { get; set; }
        public decimal Rate { get; set; }
    }

    /// <summary>
    /// Family compensation fund contribution rate of non-employed persons in one canton.
    /// </summary>
    public class FakContribution
    {
        /// <summary>
        /// A plain string with no check, so two entries for the same canton are both kept.
        /// </summary>
        public string CantonShortName { get; set; }
        public decimal Rate { get; set; }
    }

    public class OasiAppreciationMultipliers
    {
        public int ValidFrom { get; set; }
        public List<OasiAppreciation> OasiAppreciations { get; set; }
    }

    public class OasiAppreciation
    {
        public int EntryYearFrom { get; set; }
        public decimal Multiplier { get; set; }
    }

    /// <summary>
    /// The minimal LOB (BVG) plan for the years from ValidFrom on.
    /// </summary>
    public class LobPlanDefinition
    {
        public int ValidFrom { get; set; }
        public decimal RetirementPensionConversionRate { get; set; }
        /// <summary>
        /// Nothing here keeps SavingContributionsMinimalStartAge at or below
        /// SavingContributionsStartAge, or that at or below SavingContributionsMaximalEndAge. The
        /// values are taken as given.
        /// </summary>
        public int SavingContributionsStartAge { get; set; }
        public int SavingContributionsMinimalStartAge { get; set; }
        public int SavingContributionsMaximalEndAge { get; set; }
        /// <summary>
        /// Declared as ICollection instead of List, so this property offers no index access to the
        /// entries.
        /// </summary>
        public ICollection<SavingContribution> SavingContributions { get; set; }
        public decimal DisabilityPensionRate { get; set; }
        /// <summary>
        /// Waiting periods in this plan are counted in days, while OasiParameters keeps its
        /// disability waiting period in months.
        /// </summary>
        public int DisablityPensionWaitingPeriodInDays { get; set; }
        public decimal DisabilityChildrenPensionRate { get; set; }
        public decimal SurvivorsPensionRate { get; set; }
        public decimal OrphansPensionRate { get; set; }
        public int PremiumWaverWaitingPeriodInDays { get; set; }
    }

    public class SavingContribution
    {
        public int FromAge { get; set; }
        public decimal ContributionRate { get; set; }
        public bool IsSpecialRateAfterRetirement { get; set; }
    }

    /// <summary>
    /// Reference age by year of birth for one sex (from 2022 on).
    /// </summary>
    public class BenefitRetirementAge
    {
        public bool IsMale { get; set; }
        public List<RetirementAge> RetirementAge { get; set; }
    }

    public class RetirementAge
    {
        public int FromYearOfBirth { get; set; }
        /// <summary>
        /// Years and Months together give the age: Years 65 and Months 3 stand for 65 years and 3
        /// months.
        /// </summary>
        public int Years { get; set; }
        public int Months { get; set; }
    }

    /// <summary>
    /// An age in whole years and months.
    /// </summary>
    public class PensionAge
    {
        /// <summary>
        /// Neither value is checked, so a month outside 0 to 11 or a negative year is kept as
        /// passed.
        /// </summary>
        public PensionAge(int year, int month)
        {
            Year = year;
            Month = month;
        }

        /// <summary>
        /// Both properties are get-only, so an instance cannot change after construction.
        /// </summary>
        public int Year { get; }
        public int Month { get; }
    }
}
