using System.Collections.Generic;

namespace Providence.Calculation.Data.BusinessObjects
{
    /// <summary>
    /// Parameters that hold for every year.
    /// </summary>
    public class BenefitFixParameters
    {
        /// <summary>
        /// Each section is null until assigned. Nothing in this class creates them, so a reader has
        /// to handle a missing section.
        /// </summary>
        public OasiParameters Oasi { get; set; }
        public LobParameters Lob { get; set; }
        public AccidentInsuranceParameters AccidentInsurance { get; set; }
        public BenefitLimits BenefitLimits { get; set; }
        public WageContinuation WageContinuation { get; set; }
        public VariousParameters VariousParameters { get; set; }
    }

    public class OasiParameters
    {
        public decimal PensionMultiplierFixLow { get; set; }
        public decimal PensionMultiplierFixHigh { get; set; }
        public decimal PensionMultiplierVarLow { get; set; }
        public decimal PensionMultiplierVarHigh { get; set; }
        public decimal SurvivorPensionMultiplier { get; set; }
        public decimal AdditionalSurvivorPensionMultiplier { get; set; }
        public decimal ChildrenPensionRate { get; set; }
        public decimal ChildrenDoublePensionMultiplier { get; set; }
        public decimal AdditionalPensionMultiplier { get; set; }
        public decimal CouplePensionCeilingMultiplier { get; set; }
        /// <summary>
        /// Unlike the ages and year counts below, this waiting period is a decimal, so it can hold
        /// a fractional number of months.
        /// </summary>
        public decimal DisabilityPensionWaitingPeriodMonths { get; set; }
        public decimal EducationalCreditMultiplier { get; set; }
        public decimal MaximalPensionMultiplier { get; set; }
        public int AnticipatedRetirementMaximumYears { get; set; }
        public int DeferredRetirementMaximumYears { get; set; }
        public int AdmissionAge { get; set; }
        public int NumYouthYears { get; set; }
        public int YearOfReferenceAhvvArt52d { get; set; }
        public int EducationalCreditsUntilAge { get; set; }
        public int ChildrenPensionStandardEndAge { get; set; }
        public int ChildrenPensionMaximalEndAge { get; set; }
        public int RetirementAgeMales { get; set; }
        public int RetirementAgeFemales { get; set; }
        /// <summary>
        /// Null until assigned, like every list in these classes. An empty list and a missing one
        /// are different states.
        /// </summary>
        public List<CareerSurcharge> CareerSurcharges { get; set; }
    }

    public class CareerSurcharge
    {
        public int FromAge { get; set; }
        public decimal SurchargeRate { get; set; }
    }

    public class LobParameters
    {
        public decimal SavingsContributionRate { get; set; }
        public decimal CoordinationDeductionMultiplier { get; set; }
        public decimal MinimalSalaryMultiplier { get; set; }
        public decimal MinimalInsuredSalaryMultiplier { get; set; }
        public decimal MaximalInsuredSalaryMultiplier { get; set; }
        public decimal SurvivorPensionMultiplier { get; set; }
        public decimal ChildrenPensionMultiplier { get; set; }
        public int RetirementMinAge { get; set; }
        public int RetirementMaxAge { get; set; }
        public int NumYearsAnticipatedRetrieval3a { get; set; }
        public int NumYearsDeferredRetrieval3a { get; set; }
        public List<LobConversionRate> ConversionRates { get; set; }
    }

    /// <summary>
    /// Only sex, mandatory flag, age and FromYearOfBirth together tell entries apart. Nothing here
    /// rejects two entries with the same combination.
    /// </summary>
    public class LobConversionRate
    {
        public bool IsMale { get; set; }
        public bool IsMandatory { get; set; }
        public int Age { get; set; }
        public int FromYearOfBirth { get; set; }
        public decimal ConversionRate { get; set; }
    }

    public class AccidentInsuranceParameters
    {
        /// <summary>
        /// This age is a decimal, unlike the int ages elsewhere in these parameters.
        /// </summary>
        public decimal MinAgeSurvivorPensionForChildlessWidows { get; set; }
        public decimal DisabilityPensionMultiplier { get; set; }
        public decimal SurvivorPensionMultiplier { get; set; }
        public decimal ChildrenPensionMultiplier { get; set; }
        public decimal ChildrenDoublePensionMultiplier { get; set; }
        public decimal MaximalSurvivorPensionMultiplier { get; set; }
        public decimal MaximalBenefitsInclOasiMultiplier { get; set; }
        public List<SurvivorLumpsum> SurvivorLumpsums { get; set; }
    }

    public class SurvivorLumpsum
    {
        public int YearsOfMarriage { get; set; }
        public decimal Multiplier { get; set; }
    }

    public class BenefitLimits
    {
        public decimal IncludingLobMultiplier { get; set; }
        public decimal IncludingExecutivePlanMultiplier { get; set; }
        public decimal IncludingVestedBenefitsMultiplier { get; set; }
        public decimal IncludingAdditionalAccidentInsuranceMultiplier { get; set; }
        public decimal ThirdPillarContributionWithoutLobMaxPercentageOfNetIncome { get; set; }
    }

    public class WageContinuation
    {
        public int EmploymentMinimumMonths { get; set; }
        /// <summary>
        /// Scales are grouped by court scale type. Nothing here keeps a canton from appearing under
        /// more than one type.
        /// </summary>
        public List<WageContinuationScales> WageContinuationScales { get; set; }
    }

    /// <summary>
    /// One court scale (Basel, Bern or Zurich) of salary payment during illness, with the
    /// cantons that apply it.
    /// </summary>
    public class WageContinuationScales
    {
        public WageContinuationScaleType ScaleType { get; set; }
        public List<string> Cantons { get; set; }
        public List<WageContinuationScale> Scales { get; set; }
    }

    public class WageContinuationScale
    {
        /// <summary>
        /// Nothing here keeps the entries unique or ordered by years of employment.
        /// </summary>
        public int NumYearsOfEmployment { get; set; }
        public int WageContinuationWeeks { get; set; }
    }

    public class VariousParameters
    {
        public decimal DailyAllowanceRate { get; set; }
    }
}
