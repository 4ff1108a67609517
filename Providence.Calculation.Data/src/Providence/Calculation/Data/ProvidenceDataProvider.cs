using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using Providence.Calculation.Data.BusinessObjects;

namespace Providence.Calculation.Data
{
    /// <summary>
    /// Provides access to provision value.
    /// </summary>
    public class ProvidenceDataProvider
    {
        private const string PROVISION_DATA_PATH = "ProvisionData";
        private const string PROVISION_DATA_FILE = "ProvisionData.json";
        
        private readonly ProvisionData provisionData;
        private readonly DataCache dataCache;

        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// ExecutionAndPublication runs the constructor once even if several threads touch Instance
        /// at the same time. If loading fails, Lazy keeps the exception and throws it again on
        /// every later access.
        /// </summary>
        private static readonly Lazy<ProvidenceDataProvider> LazyInstance =
            new Lazy<ProvidenceDataProvider>(() => new ProvidenceDataProvider(), LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Provides access to the <see cref="ProvidenceDataProvider"/> instance.
        /// </summary>
        public static ProvidenceDataProvider Instance => LazyInstance.Value;

        private ProvidenceDataProvider()
        {
            try
            {
                // The file is read from a ProvisionData folder beside the assembly, so it has to
                // be deployed with it.
                var provisionDataSting = File.ReadAllText(Path.Combine(AssemblyHelper.GetAssemblyPath(GetType().Assembly), PROVISION_DATA_PATH, PROVISION_DATA_FILE));
                provisionData = JsonSerializer.Deserialize<ProvisionData>(provisionDataSting);
                // The cache is built from the data that was just loaded, so it has to come after
                // the deserialization.
                dataCache = new DataCache(provisionData);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to load or deserialize provision data file.", ex);
                // The error is logged and then rethrown, so Instance never hands out a half-loaded
                // provider.
                throw;
            }
        }

        #region OASI

        /// <summary>
        /// Gets value of pension multiplier fix low of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiPensionMultiplierFixLow(int year)
        {
            // Many getters take a year but return one fixed value from the file, whatever year is
            // passed.
            return provisionData.BenefitFixParameters.Oasi.PensionMultiplierFixLow;
        }
        
        /// <summary>
        /// Gets value of pension multiplier fix high of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiPensionMultiplierFixHigh(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.PensionMultiplierFixHigh;
        }
        
        /// <summary>
        /// Gets value of variable multiplier low of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiPensionMultiplierVarLow(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.PensionMultiplierVarLow;
        }
        
        /// <summary>
        /// Gets value of variable multiplier high of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiPensionMultiplierVarHigh(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.PensionMultiplierVarHigh;
        }
        
        /// <summary>
        /// Gets value of oasi survivor pension multiplier of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiSurvivorPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.SurvivorPensionMultiplier;
        }
        
        /// <summary>
        /// Gets value of oasi additional suvivor pension multiplier of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiAdditionalSurvivorPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.AdditionalSurvivorPensionMultiplier;
        }
        
        /// <summary>
        /// Gets value of oasi children penion rate of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiChildrenPensionRate(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.ChildrenPensionRate;
        }
        
        /// <summary>
        /// Gets value of oasi children double pension multiplier of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiChildrenDoublePensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.ChildrenDoublePensionMultiplier;
        }
        
        /// <summary>
        /// Gets value of oasi additional pension multiplier of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiAdditionalPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.AdditionalPensionMultiplier;
        }
        
        /// <summary>
        /// Gets value of oasi couple pension ceiling multiplier of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiCouplePensionCeilingMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.CouplePensionCeilingMultiplier;
        }
        
        /// <summary>
        /// Gets value of disability pension waiting period months of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiDisabilityPensionWaitingPeriodMonths(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.DisabilityPensionWaitingPeriodMonths;
        }
        
        /// <summary>
        /// Gets value of oasi educational credits multiplier of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiEducationalCreditMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.EducationalCreditMultiplier;
        }

        /// <summary>
        /// Gets increase rate for deferred retirement pension.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiDeferredRetirementPensionIncreaseRate(int year, int deferredMonths)
        {
            // Same "latest ValidFrom not after the year" rule as the other tables; a year before
            // the first entry throws from Max.
            var validFrom = provisionData.Oasi21.IncreaseRates
                .Where(cr2 => cr2.ValidFrom <= year)
                .Max(cr3 => cr3.ValidFrom);

            var increaseRate = provisionData.Oasi21.IncreaseRates
                .Single(cr1 => cr1.ValidFrom == validFrom);

            // A month count with no matching row gives 0, so no increase is applied; a duplicated
            // month makes SingleOrDefault throw.
            var rate = increaseRate.Rates.SingleOrDefault(r => r.Month == deferredMonths)?.Amount ?? 0M;
            
            return rate;
        }

        /// <summary>
        /// Gets value of oasi anticipated retirement maximum years of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetOasiAnticipatedRetirementMaximumYears(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.AnticipatedRetirementMaximumYears;
        }
        
        /// <summary>
        /// Gets value of oasi deferred retirement maximum years of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetOasiDeferredRetirementMaximumYears(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.DeferredRetirementMaximumYears;
        }
        
        /// <summary>
        /// Gets value of oasi admission age of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetOasiAdmissionAge(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.AdmissionAge;
        }
        
        /// <summary>
        /// Gets value of oasi num youth years of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetOasiNumYouthYears(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.NumYouthYears;
        }
        
        /// <summary>
        /// Gets value of oasi year of reference ahvv art 52d of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetOasiYearOfReferenceAhvvArt52d(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.YearOfReferenceAhvvArt52d;
        }
        
        /// <summary>
        /// Gets value of oasi educational credits until age of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetOasiEducationalCreditsUntilAge(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.EducationalCreditsUntilAge;
        }
        
        /// <summary>
        /// Gets value of oasi children pension standard end age of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetOasiChildrenPensionStandardEndAge(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.ChildrenPensionStandardEndAge;
        }
        
        /// <summary>
        /// Gets value of oasi children pension maximal end age of AHV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetOasiChildrenPensionMaximalEndAge(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.ChildrenPensionMaximalEndAge;
        }

        /// <summary>
        /// Gets value of oasi career surcharge rate of AHV year.
        /// </summary>
        /// <param name="age">The age for which to return the data.</param>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiCareerSurchargeRate(int age, int year)
        {
            return GetCareerSurcharge(age).SurchargeRate;
        }

        /// <summary>
        /// Gets maximal pension multiplier.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetMaximalPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Oasi.MaximalPensionMultiplier;
        }

        /// <summary>
        /// Gets shortage rate for simple welfare pension (EL) according to the earlier retirement.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        /// <param name="earlierRetirementMonths"></param>
        public decimal GetOasi21PensionShortageRate(int year, int earlierRetirementMonths)
        {
            // The table is chosen by the latest ValidFrom not after the year; a year before all of
            // them throws.
            var validFrom = provisionData.Oasi21.ShortageRates
                .Where(cr2 => cr2.ValidFrom <= year)
                .Max(cr3 => cr3.ValidFrom);

            var increaseRate = provisionData.Oasi21.ShortageRates
                .Single(cr1 => cr1.ValidFrom == validFrom);

            // An exact month match is used first; two rows for one month throw.
            var rate = increaseRate.Rates.SingleOrDefault(r => r.Month == earlierRetirementMonths);
            if (rate != null)
                return rate.Amount;

            // No rate = retirement more than 5 year earlier
            // In this case the rate for five should returned
            return increaseRate.Rates.LastOrDefault()?.Amount ?? 0M;
        }

        /// <summary>
        /// Gets shortage rate for simple welfare pension (EL) transition to the pension for life.
        /// </summary>
        /// <param name="earlierRetirementMonths"></param>
        /// <param name="pensionShortageRateHeight"></param>
        public decimal? GetOasi21TransitionPensionShortageRate(int earlierRetirementMonths, PensionShortageRateHeightType pensionShortageRateHeight)
        {
            // There may be at most one transition scheme; a second one makes SingleOrDefault
            // throw.
            var scheme = provisionData.Oasi21.TransitionShortageRates.SingleOrDefault();
            // The month lookup runs before the null check on scheme; the null-conditional operator
            // keeps it from throwing when scheme is null.
            var rates = scheme?.TransitionRates.SingleOrDefault(r => r.Month == earlierRetirementMonths);

            // No scheme gives null for every height type.
            if (scheme == null || rates == null)
                return null;

            switch (pensionShortageRateHeight)
            {
                // rates is null when no row matches the month; that case returns null above.
                case PensionShortageRateHeightType.LowIncomeRate:
                    return rates.AmountLow;
                case PensionShortageRateHeightType.MiddleIncomeRate:
                    return rates.AmountMiddle;
                case PensionShortageRateHeightType.HighIncomeRate:
                    return rates.AmountHigh;
                // A height type outside the three handled values gives null, not an exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets basic addition for simple welfare pension (EL).
        /// </summary>
        /// <param name="basicAdditionHeight"></param>
        public decimal? GetOasi21PensionBasicAddition(BasicAdditionHeightType basicAdditionHeight)
        {
            BasicAddition additions = provisionData.Oasi21.PensionAddition.BasicAddition;

            switch (basicAdditionHeight)
            {
                case BasicAdditionHeightType.LowIncomeAddition:
                    return additions.LowIncomeAddition;

                case BasicAdditionHeightType.MiddleIncomeAddition:
                    return additions.MiddleIncomeAddition;

                case BasicAdditionHeightType.HighIncomeAddition:
                    return additions.HighIncomeAddition;

                // An unknown height type gives null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets factor of the basic addition for simple welfare pension (EL).
        /// </summary>
        /// <param name="yearOfBirth"></param>
        public decimal? GetOasi21FactorOfTheBasicPensionAddition(int yearOfBirth)
        {
            var additionFactors = provisionData.Oasi21.PensionAddition.FactorOfTheBasicAddition;
            // Only an exact birth year matches; any other year gives null. Two rows for one year
            // throw.
            var factor = additionFactors.SingleOrDefault(i => i.YearOfBirth == yearOfBirth);

            return factor?.Factor;
        }


        #endregion OASI

        #region LOB

        /// <summary>
        /// Gets value of lob savings contributions rate of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobSavingsContributionRate(int year)
        {
            return provisionData.BenefitFixParameters.Lob.SavingsContributionRate;
        }
        
        /// <summary>
        /// Gets value of lob coordination deduction multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobCoordinationDeductionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Lob.CoordinationDeductionMultiplier;
        }
        
        /// <summary>
        /// Gets value of lob minimal salary multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobMinimalSalaryMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Lob.MinimalSalaryMultiplier;
        }

        /// <summary>
        /// Gets value of lob minimal insured salary multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobMinimalInsuredSalaryMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Lob.MinimalInsuredSalaryMultiplier;
        }
        
        /// <summary>
        /// Gets value of lob maximal insured salary multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobMaximalInsuredSalaryMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Lob.MaximalInsuredSalaryMultiplier;
        }
        
        /// <summary>
        /// Gets value of lob survivor pension multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobSurvivorPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Lob.SurvivorPensionMultiplier;
        }
        
        /// <summary>
        /// Gets value of lob children pension multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobChildrenPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.Lob.ChildrenPensionMultiplier;
        }

        /// <summary>
        /// Gets value of lob retirement minimal age of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobRetirementMinAge(int year)
        {
            return provisionData.BenefitFixParameters.Lob.RetirementMinAge;
        }
        
        /// <summary>
        /// Gets value of lob retirement maximal age of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobRetirementMaxAge(int year)
        {
            return provisionData.BenefitFixParameters.Lob.RetirementMaxAge;
        }
        
        /// <summary>
        /// Gets value of lob num years of anticipated retreive 3a of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobNumYearsAnticipatedRetrieval3a(int year)
        {
            return provisionData.BenefitFixParameters.Lob.NumYearsAnticipatedRetrieval3a;
        }
        
        /// <summary>
        /// Gets value of lob num years of deferred retreive 3a of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobNumYearsDeferredRetrieval3a(int year)
        {
            return provisionData.BenefitFixParameters.Lob.NumYearsDeferredRetrieval3a;
        }

        /// <summary>
        /// Gets value of lob conversion rates of BV year.
        /// </summary>
        /// <param name="forMale">True to return the conversion rate for male, false for female.</param>
        /// <param name="forMandatory">True to return the conversion rate for mandatory savings, false to return the conversion rate for extended savings.</param>
        /// <param name="age">The insured person's age.</param>
        /// <param name="yearOfBirth">The year for which to return the data.</param>
        public decimal GetLobConversionRate(bool forMale, bool forMandatory, int age, int yearOfBirth)
        {
            // Keeps only rows for the given sex and savings kind whose Age and FromYearOfBirth are
            // both at or below the inputs.
            var rates = provisionData.BenefitFixParameters.Lob.ConversionRates
                .Where(lcr => lcr.IsMale == forMale
                    && lcr.IsMandatory == forMandatory
                    && lcr.Age <= age
                    && lcr.FromYearOfBirth <= yearOfBirth)
                .ToList();

            // Returns the row that has the greatest FromYearOfBirth and, at the same time, the
            // greatest Age in the filtered set. If no single row holds both maxima, for example
            // when the newest birth-year group has no row for the highest age found, the result is
            // 0. No match at all also gives 0. Both maxima are worked out again for each row.
            return rates.SingleOrDefault(r => r.FromYearOfBirth == rates.Max(r2 => r2.FromYearOfBirth)
                    && r.Age == rates.Max(r2 => r2.Age))?.ConversionRate ?? 0M;
        }

        /// <summary>
        /// Gets lob maximal insured salary.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobMaximalInsuredSalary(int year)
        {
            // Derived from the minimal OASI pension. Example: a minimal pension of 14,700 with a
            // multiplier of 6 gives 88,200.
            return GetOasiMinimalPension(year) * GetLobMaximalInsuredSalaryMultiplier(year);
        }

        /// <summary>
        /// Gets lob coordination deduction.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobCoordinationDeduction(int year)
        {
            // Same base as the maximal insured salary, with a different multiplier.
            return GetOasiMinimalPension(year) * GetLobCoordinationDeductionMultiplier(year);
        }

        /// <summary>
        /// Gets lob minimial salary.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobMinimalSalary(int year)
        {
            // Same base again, scaled by the minimal salary multiplier.
            return GetOasiMinimalPension(year) * GetLobMinimalSalaryMultiplier(year);
        }

        #endregion LOB

        #region Benefit limits
        
        /// <summary>
        /// Gets benefit limits including lob multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetBenefitLimitsIncludingLobMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.BenefitLimits.IncludingLobMultiplier;
        }
        
        /// <summary>
        /// Gets benefit limits including executive plan multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetBenefitLimitsIncludingExecutivePlanMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.BenefitLimits.IncludingExecutivePlanMultiplier;
        }
        
        /// <summary>
        /// Gets benefit limits including vested benefits multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetBenefitLimitsIncludingVestedBenefitsMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.BenefitLimits.IncludingVestedBenefitsMultiplier;
        }
        
        /// <summary>
        /// Gets benefit limits including additional accident insurance multiplier of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetBenefitLimitsIncludingAdditionalAccidentInsuranceMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.BenefitLimits.IncludingAdditionalAccidentInsuranceMultiplier;
        }
        
        /// <summary>
        /// Gets benefit limits third pillar contribution without lob max percentage of net income of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetThirdPillarContributionWithoutLobMaxPercentageOfNetIncome(int year)
        {
            return provisionData.BenefitFixParameters.BenefitLimits.ThirdPillarContributionWithoutLobMaxPercentageOfNetIncome;
        }
        
        /// <summary>
        /// Gets accident insurance survivor lumpsum multiplier.
        /// </summary>
        /// <param name="yearOfMarriage">The year of marriage.</param>
        /// <param name="year">The year</param>
        public decimal GetAccidentInsuranceSurvivorLumpsumMultiplier(int yearOfMarriage, int year)
        {
            return GetAccidentInsuranceSurvivorLumpsum(yearOfMarriage);
        }

        /// <summary>
        /// Gets minimal age for suvivor pension for childless widows.
        /// </summary>
        /// <param name="year">The year</param>
        public decimal GetAccidenceInsuranceMinAgeSurvivorPensionForChildlessWidows(int year)
        {
            return provisionData.BenefitFixParameters.AccidentInsurance.MinAgeSurvivorPensionForChildlessWidows;
        }

        /// <summary>
        /// Gets accident insurance disability pension multiplier for legacy benefit calculation.
        /// </summary>
        /// <param name="year">The year</param>
        public decimal GetAccidentInsuranceDisabilityPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.AccidentInsurance.DisabilityPensionMultiplier;
        }

        /// <summary>
        /// Gets accident insurance survivor pension multiplier for legacy benefit calculation.
        /// </summary>
        /// <param name="year">The year</param>
        public decimal GetAccidentInsuranceSurvivorPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.AccidentInsurance.SurvivorPensionMultiplier;
        }

        /// <summary>
        /// Gets accident insurance children pension multiplier for legacy benefit calculation.
        /// </summary>
        /// <param name="year">The year</param>
        public decimal GetAccidentInsuranceChildrenPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.AccidentInsurance.ChildrenPensionMultiplier;
        }

        /// <summary>
        /// Gets accident insurance children double pension multiplier for legacy benefit calculation.
        /// </summary>
        /// <param name="year">The year</param>
        public decimal GetAccidentInsuranceChildrenDoublePensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.AccidentInsurance.ChildrenDoublePensionMultiplier;
        }

        /// <summary>
        /// Gets accident insurance maximal survivor pension multiplier for legacy benefit calculation.
        /// </summary>
        /// <param name="year">The year</param>
        public decimal GetAccidentInsuranceMaximalSurvivorPensionMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.AccidentInsurance.MaximalSurvivorPensionMultiplier;
        }

        /// <summary>
        /// Gets accident insurance maximal benefits incl. Oasi multiplier for legacy benefit calculation.
        /// </summary>
        /// <param name="year">The year</param>
        public decimal GetAccidentInsuranceMaximalBenefitsInclOasiMultiplier(int year)
        {
            return provisionData.BenefitFixParameters.AccidentInsurance.MaximalBenefitsInclOasiMultiplier;
        }

        #endregion Benefit limits

        #region Wage continuation

        /// <summary>
        /// Gets value of wage continuation scale type of BV year.
        /// </summary>
        /// <param name="cantonShortSring">The short string of the canton.</param>
        public WageContinuationScaleType GetWageContinuationScaleType(string cantonShortSring)
        {
            // Canton codes are compared ignoring case. A canton that is in no scale, or in more
            // than one, makes Single throw.
            return provisionData.BenefitFixParameters.WageContinuation.WageContinuationScales
                                .Single(wcs => wcs.Cantons.Contains(cantonShortSring, StringComparer.OrdinalIgnoreCase)).ScaleType;
        }

        /// <summary>
        /// Gets value of wage continuation employment minimum months of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetWageContinuationEmploymentMinimumMonths(int year)
        {
            return provisionData.BenefitFixParameters.WageContinuation.EmploymentMinimumMonths;
        }

        /// <summary>
        /// Gets number of wage continiuation days.
        /// </summary>
        /// <param name="wageContinuationScaleType">Type of the continuation scale.</param>
        /// <param name="numYearsOfEmployment">Number of years of employment.</param>
        public int GetWageContinuationDays(WageContinuationScaleType wageContinuationScaleType, int numYearsOfEmployment)
        {
            // Each scale type must appear exactly once.
            WageContinuationScales continuationScale = provisionData.BenefitFixParameters.WageContinuation.WageContinuationScales
                .Single(wcs => wcs.ScaleType == wageContinuationScaleType);
            // Takes the highest threshold not above the years of employment. A value below the
            // smallest threshold leaves Max with nothing and it throws.
            int numYearsOfEmploymentMax = continuationScale.Scales.Where(wcs2 => wcs2.NumYearsOfEmployment <= numYearsOfEmployment)
                                                           .Max(wcs3 => wcs3.NumYearsOfEmployment);
            // The table holds weeks; the result is in days. Example: 3 weeks gives 21.
            return continuationScale.Scales.Single(wcs1 => wcs1.NumYearsOfEmployment == numYearsOfEmploymentMax).WageContinuationWeeks * 7;
        }

        #endregion Wage continuation

        #region Various parameters

        /// <summary>
        /// Gets value of daily allowance rate of BV year.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetDailyAllowanceRate(int year)
        {
            return provisionData.BenefitFixParameters.VariousParameters.DailyAllowanceRate;
        }
        
        #endregion Various parameters
        
        #region Benefit retirement age

        /// <summary>
        /// Gets benefit retirement age in years and months.
        /// </summary>
        /// <param name="isMale">True if the insured person is a male, false if it's a woman.</param>
        /// <param name="yearOfBirth">Insured person's year of birth.</param>
        /// <param name="year">The year for which to return the data.</param>
        public PensionAge GetBenefitRetirementAge(bool isMale, int? yearOfBirth, int year)
        {
            // Before 2022 one fixed age per sex is used, in whole years. From 2022 the age comes
            // from a table keyed by year of birth.
            if (year < 2022)
            {
                int age = isMale ? provisionData.BenefitFixParameters.Oasi.RetirementAgeMales : 
                    provisionData.BenefitFixParameters.Oasi.RetirementAgeFemales;
                
                return new PensionAge(age, 0);
            }
            
            // Each sex must have exactly one entry. The list is sorted by FromYearOfBirth, then
            // the last row not after the birth year is taken. With no birth year, the calculation
            // year is used as the key. A key before the first row makes Last throw.
            var lastRetirementAge = provisionData.BenefitRetirementAge.Single(i => i.IsMale == isMale)
                .RetirementAge
                .OrderBy(i => i.FromYearOfBirth)
                .Last(i => i.FromYearOfBirth <= (yearOfBirth ?? year));
            
            return new PensionAge(lastRetirementAge.Years, lastRetirementAge.Months);
        }

        #endregion  Benefit retirement age

        #region Dynamic parameters

        /// <summary>
        /// Gets lowest possible pension according to the LAVS (annual).
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiMinimalPension(int year)
        {
            // The data is read through the cache for the given year; null handling in GetYear does
            // not apply here because the year is never null.
            return dataCache.GetBenefitVariableParameters(GetYear(year)).OasiMinimalPension;
        }

        /// <summary>
        /// Gets highest possible income eligible for pension (LAVS).
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiMaximalRelevantIncome(int year)
        {
            // This is the same product as GetLobMaximalInsuredSalary.
            return GetOasiMinimalPension(year) * GetLobMaximalInsuredSalaryMultiplier(year);
        }

        /// <summary>
        /// Gets third pillar contribution without lob.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetThirdPillarContributionWithoutLob(int year)
        {
            return dataCache.GetBenefitVariableParameters(GetYear(year)).ThirdPillarContributionWithoutLob;
        }

        /// <summary>
        /// Gets third pillar contribution with lob.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetThirdPillarContributionWithLob(int year)
        {
            return dataCache.GetBenefitVariableParameters(GetYear(year)).ThirdPillarContributionWithLob;
        }

        /// <summary>
        /// Gets interest rate for lob savings.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobInterestRate(int year)
        {
            return dataCache.GetBenefitVariableParameters(GetYear(year)).LobInterestRate;
        }

        /// <summary>
        /// Gets maximal insured salary according to the contemporaneous legislation of volatile accident insurance
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetAccidentInsuranceMaximalInsuredSalary(int year)
        {
            return dataCache.GetBenefitVariableParameters(GetYear(year)).AccidentInsuranceMaximalInsuredSalary;
        }

        #endregion Dynamic parameters

        #region Contribution rates

        /// <summary>
        /// Gets first year contributions.
        /// </summary>
        public int GetFirstYearContributions()
        {
           // Throws on an empty contribution list.
           return provisionData.ContributionRates.Min(contribution => contribution.ValidFrom);
        }

        /// <summary>
        /// Gets AHV min. contribution rates for an employed person.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiMinContribution(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiMinContribution;
        }

        /// <summary>
        /// Gets AHV max. contribution rates for an employed person.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiMaxContribution(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiMaxContribution;
        }

        /// <summary>
        /// Gets AHV max. contribution rates from amount.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal? GetOasiMaxContributionFromAmount(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiMaxContributionFromAmount;
        }

        /// <summary>
        /// Gets AHV min. contribution rates from amount.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiMinContributionFromAmount(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiMinContributionFromAmount;
        }

        /// <summary>
        /// Gets AHV start contribution rates.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiStartContribution(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiStartContribution;
        }

        /// <summary>
        /// Gets AHV increment amount rates.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiIncrementAmount(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiIncrementAmount;
        }

        /// <summary>
        /// Gets AHV increment contribution low rates.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiContributionIncrementLow(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiContributionIncrementLow;
        }

        /// <summary>
        /// Gets AHV increment contribution high rates.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiContributionIncrementHigh(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiContributionIncrementHigh;
        }

        /// <summary>
        /// Gets AHV increment high from amount rates.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiIncrementHighFromAmount(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiIncrementHighFromAmount;
        }

        /// <summary>
        /// Gets AHV interest rate equity capital rates.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiInterestRateEquityCapital(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiInterestRateEquityCapital;
        }

        /// <summary>
        /// Gets AHV total contribution rates for an employed person.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetOasiContributionRate(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.OasiContributionRate;
        }

        /// <summary>
        /// Gets IV total contribution rates for an employed person.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetInvalidityInsuranceRate(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.InvalidityInsuranceRate;
        }

        /// <summary>
        /// Gets EO total contribution rates for an employed person.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetIncomeCompensationRate(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.IncomeCompensationRate;
        }

        /// <summary>
        /// Gets ALV total contribution rates for an employed person.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLossOfAquisitionInsuranceRate(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.LossOfAquisitionInsuranceRate;
        }

        /// <summary>
        /// Gets ALV total contribution rates solidarity for an employed person.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLossOfAquisitionInsuranceSolidarityRate(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.LossOfAquisitionInsuranceSolidarityRate;
        }

        /// <summary>
        /// Gets maximum administration cost rate.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetMaximalAdministrationCostsRate(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.MaximalAdministrationCostsRate;
        }

        /// <summary>
        /// Gets FAK total contribution rates for an employed person.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetAverageFamilyCompensationRate(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.AverageFamilyCompensationRate;
        }

        /// <summary>
        /// Gets the pensioners allowance.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetPensionersAllowance(int year)
        {
            var contributionRates = GetContributionRate(year);
            return contributionRates.PensionersAllowance;
        }

        /// <summary>
        /// Gets contribution rate values of the year
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public (decimal oasiContributionRate, decimal invalidityInsuranceRate, decimal incomeCompensationRate, decimal lossOfAquisitionInsuranceRate) GetContributionRateValuesOfYear(int year)
        {
            var contributionRates = GetContributionRate(year);
            return (contributionRates.OasiContributionRate, contributionRates.InvalidityInsuranceRate, contributionRates.IncomeCompensationRate, contributionRates.LossOfAquisitionInsuranceRate);
        }

        /// <summary>
        /// Gets the rate of self employed contribution.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        /// <param name="income">the income for which this data should be returned.</param>
        public decimal GetSelfEmployedContributionRate(int year, decimal income)
        {
            var selfEmployedContributions = GetContributionRate(year).SelfEmployedContributions;

            // Negative incomes are treated as 0. The row used is the one with the highest
            // FromIncome not above the income. A table with no row at 0 or below, together with a
            // low income, makes Max throw.
            return selfEmployedContributions.Single(sec1 => sec1.FromIncome ==
                                                   selfEmployedContributions.Where(sec2 => sec2.FromIncome <= Math.Max(0, income)).Max(sec3 => sec3.FromIncome))
                .Rate;
        }
        
        /// <summary>
        /// Gets smallest possible rate of self employed contribution.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetMinimalSelfEmployedContributionRate(int year)
        {
            var selfEmployedContributions = GetContributionRate(year).SelfEmployedContributions;

            // Rows that start at 0 or below are skipped, so this is the rate of the first positive
            // income band. A table with no positive band throws from Min.
            var minimalFromIncome = selfEmployedContributions.Where(sec2 => sec2.FromIncome > 0).Min(sec3 => sec3.FromIncome);
            return selfEmployedContributions.SingleOrDefault(sec1 => sec1.FromIncome == minimalFromIncome)?.Rate ?? 0M;
        }

        /// <summary>
        /// Gets the Oasi appreciation multipliers for self-employed and entered later in the contribution system.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal? GetOasiAppreciationMultiplier(int entryYear, int year)
        {
            // The appreciation table is chosen by year. A year before all tables throws.
            var oasiAppreciations = GetOasiAppreciationMultipliers(year).OasiAppreciations;

            var osasiAppreciationsFiltered = oasiAppreciations.Where(am2 => am2.EntryYearFrom <= entryYear).ToList();

            // An entry year before every EntryYearFrom gives null, not an exception.
            if (!osasiAppreciationsFiltered.Any())
                return null;
            
            // Takes the row with the highest EntryYearFrom not above the entry year; duplicates of
            // that value throw.
            return osasiAppreciationsFiltered.Single(am1 => am1.EntryYearFrom == osasiAppreciationsFiltered.Max(am3 => am3.EntryYearFrom)).Multiplier;
        }

        /// <summary>
        /// Gets the pension conversion rate.
        /// </summary>
        /// <param name="age">The age to which to return the data.</param>
        /// <param name="rateForFemale">True for female, false for male rate.</param>
        /// <param name="year">The year in which to return the data.</param>
        public decimal GetPensionConversionRate(int age, bool rateForFemale, int year)
        {
            var dataYear = GetYear(year);
            return dataCache.GetPensionConversionRate(age, rateForFemale, dataYear);
        }

        /// <summary>
        /// Gets the default retirement pension conversion rate for LOB insurance.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobRetirementPensionConversionRateDefault(int year)
        {
            return GetLobPlanDefinition(year).RetirementPensionConversionRate;
        }

        #endregion
        
        #region LOB parameters

        /// <summary>
        /// Gets the starting age for LOB savings contributions.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobSavingContributionsStartAge(int year)
        {
            // GetYear is applied here and again inside GetLobPlanDefinition; applying it twice
            // changes nothing.
            return GetLobPlanDefinition(GetYear(year)).SavingContributionsStartAge;
        }

        /// <summary>
        /// Gets the saving contribution rate for LOB insurance.
        /// </summary>
        /// <param name="age">The age to which to return the data.</param>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobSavingContributionRate(int age, int year)
        {
            var savingContributionRates = GetLobPlanDefinition(year).SavingContributions;

            // Takes the rate from the highest FromAge not above the age. An age below the first
            // band makes Max throw.
            return savingContributionRates.Single(scr1 => scr1.FromAge ==
                    savingContributionRates.Where(pcr2 => pcr2.FromAge <= age).Max(scr3 => scr3.FromAge))
                                                .ContributionRate;
        }

        /// <summary>
        /// Gets the LOB saving contribution rates.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public ICollection<SavingContribution> GetLobSavingContributionRates(int year)
        {
            return GetLobPlanDefinition(year).SavingContributions;
        }

        /// <summary>
        /// Gets the minimal age for mandatory LOB savings contributions.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobSavingContributionMinimalStartAge(int year)
        {
            return GetLobPlanDefinition(year).SavingContributionsMinimalStartAge;
        }

        /// <summary>
        /// Gets the maximum age for LOB savings contributions.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobSavingContributionMaximalEndAge(int year)
        {
            return GetLobPlanDefinition(year).SavingContributionsMaximalEndAge;
        }

        /// <summary>
        /// Gets the LOB disability pension rate.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobDisabilityPensionRate(int year)
        {
            return GetLobPlanDefinition(year).DisabilityPensionRate;
        }

        /// <summary>
        /// Gets the LOB disability pension Waiting period in days.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobDisablityPensionWaitingPeriodInDays(int year)
        {
            return GetLobPlanDefinition(year).DisablityPensionWaitingPeriodInDays;
        }

        /// <summary>
        /// Gets the LOB disability pension rate.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobDisabilityChildrenPensionRate(int year)
        {
            return GetLobPlanDefinition(year).DisabilityChildrenPensionRate;
        }

        /// <summary>
        /// Gets the LOB survivor pension rate.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobSurvivorsPensionRate(int year)
        {
            return GetLobPlanDefinition(year).SurvivorsPensionRate;
        }

        /// <summary>
        /// Gets the LOB orphans pension rate.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public decimal GetLobOrphansPensionRate(int year)
        {
            return GetLobPlanDefinition(year).OrphansPensionRate;
        }

        /// <summary>
        /// Gets the LOB premium waiver Waiting period in days.
        /// </summary>
        /// <param name="year">The year for which to return the data.</param>
        public int GetLobPremiumWaverWaitingPeriodInDays(int year)
        {
            return GetLobPlanDefinition(year).PremiumWaverWaitingPeriodInDays;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets the <see cref="ContributionRate"/> object based on provided year.
        /// </summary>
        private ContributionRate GetContributionRate(int? year)
        {
            // Picks the newest entry whose ValidFrom is not after the year, so a rate set stays in
            // force until a later one starts. Example: entries from 2020 and 2023, year 2022 gives
            // the 2020 set, 2024 gives the 2023 set. A year before every ValidFrom leaves Max with
            // an empty sequence, which throws InvalidOperationException; two entries with the same
            // ValidFrom make the Single below throw.
            var validFrom = provisionData.ContributionRates
                                         .Where(cr2 => cr2.ValidFrom <= GetYear(year))
                                         .Max(cr3 => cr3.ValidFrom);
            // Single relies on each ValidFrom appearing only once in the contribution data.
            return provisionData.ContributionRates
                                .Single(cr1 => cr1.ValidFrom == validFrom);
        }

        /// <summary>
        /// Gets the <see cref="OasiAppreciationMultipliers"/> object based on provided year.
        /// </summary>
        private OasiAppreciationMultipliers GetOasiAppreciationMultipliers(int? year)
        {
            var validFrom = provisionData.OasiAppreciationMultipliers
                                         .Where(am2 => am2.ValidFrom <= GetYear(year))
                                         .Max(am3 => am3.ValidFrom);
            return provisionData.OasiAppreciationMultipliers
                                .Single(am1 => am1.ValidFrom == validFrom);
        }

        /// <summary>
        /// Gets the <see cref="CareerSurcharge"/> object based on provided age.
        /// </summary>
        private CareerSurcharge GetCareerSurcharge(int age)
        {
            // The surcharge band is chosen the same way. An age below the lowest FromAge throws,
            // and the year passed to GetOasiCareerSurchargeRate has no effect on the result.
            int fromAge = provisionData.BenefitFixParameters.Oasi.CareerSurcharges.Where(sc2 => sc2.FromAge <= age)
                                       .Max(sc3 => sc3.FromAge);
            return provisionData.BenefitFixParameters.Oasi.CareerSurcharges.Single(sc1 => sc1.FromAge == fromAge);
        }
        
        /// <summary>
        /// Gets the <see cref="LobPlanDefinition"/> object based on provided year.
        /// </summary>
        private LobPlanDefinition GetLobPlanDefinition(int? year)
        {
            // The plan definition is chosen by the latest ValidFrom not after the year; the same
            // empty and duplicate rules apply as for the contribution rates.
            var validFrom = provisionData.LobPlanDefinitions
                                         .Where(lpd2 => lpd2.ValidFrom <= GetYear(year))
                                         .Max(lpd3 => lpd3.ValidFrom);
            return provisionData.LobPlanDefinitions
                                .Single(lpd1 => lpd1.ValidFrom == validFrom);
        }

        /// <summary>
        /// Gets the year
        /// </summary>
        private static int GetYear(int? year)
        {
            // A null year falls back to the current calendar year, so the result depends on the
            // date when the call runs.
            if (year == null)
            {
                return DateTime.Today.Year;
            }

            return (int)year;
        }
        

        /// <summary>
        /// Get the provision value of accident insurance survivor lumpsum multiplier
        /// </summary>
        /// <param name="yearsOfMarriage"></param>
        /// <returns>the provision value of accident insurance survivor lumpsum multiplier</returns>
        private decimal GetAccidentInsuranceSurvivorLumpsum(int yearsOfMarriage)
        {
            // Takes the row with the greatest YearsOfMarriage not above the argument. Fewer years
            // than any row gives 0. The public wrapper passes its yearOfMarriage argument here as
            // a count of years.
            return provisionData.BenefitFixParameters.AccidentInsurance.SurvivorLumpsums
                .Where(sc2 => sc2.YearsOfMarriage <= yearsOfMarriage)
                .OrderByDescending(i => i.YearsOfMarriage)
                .FirstOrDefault()?.Multiplier ?? 0;
        }

        /// <summary>
        /// Gets the contribution rate for non-Gainfully employed person.
        /// </summary>
        public decimal? GetFakContributionNonGainfulRate(int yearOfAnalyse, string shortNameCanton)
        {
            // Canton names must match exactly, including case, unlike the wage-continuation
            // lookup. An unknown canton gives null, and a duplicate throws.
            return GetContributionRate(yearOfAnalyse).FakContributionNonGainful
                .Where(f => f.CantonShortName == shortNameCanton).SingleOrDefault()?.Rate;
        }
        #endregion
    }
}
