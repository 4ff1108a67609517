/*
 * Computes LOB salary limits, insured salaries, projected retirement capital and pensions from
 * yearly parameters read from ProvidenceDataProvider.Instance. CalculateLobRetirementCapital walks
 * yearly periods up to the day before the desired retirement date and calls CalculateYearlySavings
 * for each one. CalculateYearlySavings uses CalculateRelatedDates to pick the income date, the end
 * of contributions and an age shift. It splits the insured income with
 * GetMandatoryAndSupplementaryIncome and picks rates with GetContributionRateShare. The prorata it
 * returns also scales that year's interest. The class keeps no state apart from the logger used by
 * the two pension switches.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Exceptions;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;
using Providence.Calculation.Data;
using Providence.Calculation.Logic.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static LorroTia.EvriVia.UtilitiesStandard.Extensions.DateTimeHelper;
using static Providence.Calculation.Logic.AgeLogic;
using static Providence.Calculation.Logic.Logic.ProrataCalculator;
using static Providence.Calculation.Logic.RetirementDateLogic;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper
{
    public static class LobHelper
    {
        /// <summary>
        /// Used only by the default branches of the two pension switches, which log before they
        /// throw.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Each of these four limits is the OASI minimal pension for the date's year times a LOB
        /// multiplier for that same year, so only the year of the date matters.
        /// </summary>
        public static decimal GetCoordinationDeduction(DateTime date)
        {
            return ProvidenceDataProvider.Instance.GetOasiMinimalPension(date.Year)
                * ProvidenceDataProvider.Instance.GetLobCoordinationDeductionMultiplier(date.Year);
        }

        public static decimal GetMinSalary(DateTime date)
        {
            return ProvidenceDataProvider.Instance.GetOasiMinimalPension(date.Year)
                * ProvidenceDataProvider.Instance.GetLobMinimalSalaryMultiplier(date.Year);
        }

        public static decimal GetMaxSalary(DateTime date)
        {
            return ProvidenceDataProvider.Instance.GetOasiMinimalPension(date.Year)
                * ProvidenceDataProvider.Instance.GetLobMaximalInsuredSalaryMultiplier(date.Year);
        }

        public static decimal GetInsuranceSalaryMin(DateTime date)
        {
            return ProvidenceDataProvider.Instance.GetOasiMinimalPension(date.Year)
                * ProvidenceDataProvider.Instance.GetLobMinimalInsuredSalaryMultiplier(date.Year);
        }

        /// <summary>
        /// Returns one entry per gross income with the same FromAge, in enumeration order. An empty
        /// input gives an empty list.
        /// </summary>
        public static ICollection<IncomeFromAge> GetInsuredSalariesAccordingToMandatoryLob(DateTime dateOfBirth, ICollection<IncomeFromAge> grossIncomes, bool onlyFutureValues, DateTime dateOfAnalysis)
        {
            var salaryList = new List<IncomeFromAge>();
            foreach (var grossIncome in grossIncomes)
            {
                // With onlyFutureValues every salary uses the limits of the analysis year;
                // otherwise each uses the year in which the person reaches its FromAge, e.g. born
                // 1980 with FromAge 30 uses 2010.
                var dateForCalculation = dateOfAnalysis;
                if (!onlyFutureValues)
                {
                    dateForCalculation = dateOfBirth.AddYears(grossIncome.FromAge);
                }

                var salaryAccordingToLobMax = LobPlanCalculator.GetInsuredSalaryAccordingToMandatoryLob(grossIncome.Income, dateForCalculation);

                salaryList.Add(new IncomeFromAge(grossIncome.FromAge, salaryAccordingToLobMax));
            }

            return salaryList;
        }

        public static
            (decimal existingLobCapitalAtRetirement,
            decimal supplementaryLobCapitalAtRetirement,
            decimal totalLobCapitalAtRetirement) CalculateLobRetirementCapital
            (
                DateTime dateOfAnalysis,
                GenderType gender,
                DateTime birthDate,
                DateTime reportingDate,
                DateTime desiredRetirementDate,
                DateTime employmentWorkUntilDate,
                ICollection<IncomeFromAge> insuredSalaryLob,
                ICollection<IncomeFromAge> insuredSalaryAccordingToCurrentPlan,
                decimal existingCapitalLob,
                decimal existingCapitalLobSupplementary,
                ICollection<SavingContribution> contributionRates,
                decimal interestRateCapitalLobCurrentPlan,
                decimal interestRateCapitalSupplementaryCurrentPlan,
                bool calculateLastYearLikeRealRetirement = true
            )
        {
            // Entries without From are ignored here. If none remain the minimum is 0, which makes
            // startAge 0 whenever the yearly start age is positive.
            var contributionsWithFrom = contributionRates.Where(x => x.From != null).ToList();
            var minContributionAge = contributionsWithFrom.Any() ? contributionsWithFrom.Min(x => x.From!.Value) : 0;
            var startAgeLob = ProvidenceDataProvider.Instance.GetLobSavingContributionsStartAge(dateOfAnalysis.Year);
            var startAge = Math.Min(startAgeLob, minContributionAge);
            // Savings never start before 1 January of the start-age year, nor before the benefit
            // start derived from the reporting date; the later of the two wins.
            var dateOfAnalysisWithAge = new DateTime(birthDate.Year + startAge, 1, 1);
            var benefitStartDateMax = GetBenefitStartDate(reportingDate);
            benefitStartDateMax = benefitStartDateMax.Max(dateOfAnalysisWithAge);
            var lobRetirementCapital = existingCapitalLob;
            var lobRetirementCapitalSupplementary = existingCapitalLobSupplementary;
            var dateOfStartOfBenefitYear = new DateTime(benefitStartDateMax.Year, 1, 1);
            // Only the regular LOB retirement date, shifted one day back, reaches the yearly step
            // as the regular work-until date. The projection end is the desired retirement date
            // minus one day.
            var retirementDateMax = GetLobRetirementDate(gender, birthDate, dateOfAnalysis.Year, null);
            var retirementDateMaxMinusOneDay = desiredRetirementDate.AddDays(-1);
            var retirementDateMaxMinusOneDayTemp = retirementDateMax.AddDays(-1);

            // Each yielded period is handed to CalculateYearlySavings; its prorata scales both
            // contributions and interest for partial years.
            var years = Periodicity.Yearly(dateOfStartOfBenefitYear, benefitStartDateMax, retirementDateMaxMinusOneDay);
            foreach (var y in years)
            {
                var valuesForOneYear = CalculateYearlySavings
                    (dateOfAnalysis, gender, birthDate, employmentWorkUntilDate, insuredSalaryLob, insuredSalaryAccordingToCurrentPlan, contributionRates, calculateLastYearLikeRealRetirement, retirementDateMaxMinusOneDay, retirementDateMaxMinusOneDayTemp, y);
                var newLobRetirementCapital = lobRetirementCapital + valuesForOneYear.yearlyLobCapital;

                var newLobRetirementCapitalSupplementary = lobRetirementCapitalSupplementary
                    + valuesForOneYear.yearlyLobCapitalSupplementary;
                // Opening capital earns a full year's rate times prorata, while this year's
                // contributions earn half the rate, as if paid mid-year. For example, an opening
                // capital of 100000, contributions of 5000, a rate of 0.01 and prorata 1 give 1000
                // + 25 interest, ending at 106025.
                var supplementaryLobRetirementCapitalInterest = lobRetirementCapitalSupplementary * interestRateCapitalSupplementaryCurrentPlan * valuesForOneYear.prorata;
                supplementaryLobRetirementCapitalInterest += valuesForOneYear.yearlyLobCapitalSupplementary * (interestRateCapitalSupplementaryCurrentPlan / 2) * valuesForOneYear.prorata;
                newLobRetirementCapitalSupplementary += supplementaryLobRetirementCapitalInterest;
                lobRetirementCapitalSupplementary = newLobRetirementCapitalSupplementary;

                // Same interest rule as the supplementary part, using the LOB rate. The two
                // capitals are updated independently of each other.
                var lobRetirementCapitalInterest = lobRetirementCapital * interestRateCapitalLobCurrentPlan * valuesForOneYear.prorata;
                lobRetirementCapitalInterest += valuesForOneYear.yearlyLobCapital * (interestRateCapitalLobCurrentPlan / 2) * valuesForOneYear.prorata;

                newLobRetirementCapital += lobRetirementCapitalInterest;
                lobRetirementCapital = newLobRetirementCapital;
            }

            // The total is simply the sum of the two final capitals; an empty period sequence
            // returns the existing capitals unchanged.
            var lobRetirementCapitalTotal = lobRetirementCapital + lobRetirementCapitalSupplementary;

            return (lobRetirementCapital, lobRetirementCapitalSupplementary, lobRetirementCapitalTotal);
        }

        /// <summary>
        /// Yearly contribution = insured income × contribution share × prorata, once for the
        /// mandatory part and once for the supplementary part.
        /// </summary>
        public static (decimal yearlyLobCapital, decimal yearlyLobCapitalSupplementary, decimal prorata)
            CalculateYearlySavings(DateTime dateOfAnalysis, GenderType gender, DateTime birthDate,
                DateTime employmentWorkUntilDate,
                ICollection<IncomeFromAge> insuredSalaryLob,
                ICollection<IncomeFromAge> insuredSalaryAccordingToCurrentPlan,
                ICollection<SavingContribution> contributionRates,
                bool calculateLastYearLikeRealRetirement,
                DateTime desiredWorkUntilDate,
                DateTime regularWorkUntilDate,
                Period period)
        {
            // Age is a difference of calendar years, so it is the age reached during the period's
            // year, regardless of the birthday.
            var age = period.PeriodStart.Year - birthDate.Year;
            var ageForContributionRate = age;
            var benefitStart = period.PeriodStart;

            var relatedDatesMax = CalculateRelatedDates(period, desiredWorkUntilDate,
                calculateLastYearLikeRealRetirement, regularWorkUntilDate, employmentWorkUntilDate);
            // In a final working year this is the period start and the age drops by one; otherwise
            // it is the period end with no shift.
            var incomeDate = relatedDatesMax.periodStart;
            var benefitEnd = relatedDatesMax.periodEnd;
            ageForContributionRate += relatedDatesMax.ageForContributionRate;

            (decimal yearlyLobCapitalMax, decimal yearlyLobCapitalMaxSupplementary) = GetMandatoryAndSupplementaryIncome(birthDate, incomeDate, insuredSalaryLob, insuredSalaryAccordingToCurrentPlan);

            //contribution prior to retirement
            var contributionShareMax = GetContributionRateShare(gender, birthDate, ageForContributionRate, contributionRates, dateOfAnalysis.Year);
            // The flag selects SupplementaryPart of the same rate entry; the line above uses
            // MandatoryPart.
            var contributionShareLobMax = GetContributionRateShare(gender, birthDate, ageForContributionRate, contributionRates, dateOfAnalysis.Year, true);

            // A benefit end before the start means no contributing days in this period, so the
            // prorata is forced to zero.
            var prorata = CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, benefitStart, benefitEnd, 1M);
            if (benefitStart > benefitEnd)
            {
                prorata = 0;
            }

            var yearlyLobCapital = yearlyLobCapitalMax * contributionShareMax * prorata;
            var yearlyLobCapitalSupplementary = yearlyLobCapitalMaxSupplementary * contributionShareLobMax * prorata;

            // The main part above ends at the earliest end date. Here the stretch from the next
            // day up to the desired work-until date is added. It uses the unshifted age and the
            // income valid at the period end.
            if (calculateLastYearLikeRealRetirement)
            {
                if (period.PeriodDateOfAnalysisStart.Year == regularWorkUntilDate.Year || period.PeriodDateOfAnalysisStart.Year == employmentWorkUntilDate.Year)
                {
                    var benefitEndAgeLast = period.PeriodEnd.Min(desiredWorkUntilDate);
                    // Only a positive remaining stretch is added. Its prorata is summed into the
                    // returned prorata, so the caller's interest covers it too.
                    if (benefitEndAgeLast > benefitEnd)
                    {
                        var contributionShareMaxLast = GetContributionRateShare(gender, birthDate, age, contributionRates, dateOfAnalysis.Year);
                        var contributionShareLobMaxLast = GetContributionRateShare(gender, birthDate, age, contributionRates, dateOfAnalysis.Year, true);
                        var prorataLast = CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, benefitEnd.AddDays(1), benefitEndAgeLast, 1M);
                        (decimal yearlyLobCapitalMaxLast, decimal yearlyLobCapitalMaxLastSupplementary) = GetMandatoryAndSupplementaryIncome(birthDate, period.PeriodEnd, insuredSalaryLob, insuredSalaryAccordingToCurrentPlan);
                        var yearlyLobCapitalLast = yearlyLobCapitalMaxLast * contributionShareMaxLast * prorataLast;
                        yearlyLobCapital += yearlyLobCapitalLast;
                        yearlyLobCapitalSupplementary += yearlyLobCapitalMaxLastSupplementary * contributionShareLobMaxLast * prorataLast;
                        prorata += prorataLast;
                    }
                }
            }

            return (yearlyLobCapital, yearlyLobCapitalSupplementary, prorata);
        }

        /// <summary>
        /// Returns the date at which the insured income is read, the last contributing day, and an
        /// adjustment added to the age used for contribution rates.
        /// </summary>
        public static (DateTime periodStart, DateTime periodEnd, int ageForContributionRate) CalculateRelatedDates(
            Period period,
            DateTime desiredWorkUntilDate,
            bool calculateLastYearLikeRealRetirement,
            DateTime regularWorkUntilDate,
            DateTime employmentWorkUntilDate)
        {
            // Contributions never run past the period end or the desired work-until date.
            var benefitEnd = period.PeriodEnd.Min(desiredWorkUntilDate);
            switch (period.PeriodDateOfAnalysisStart.Year)
            {
                // Case order matters: with the flag off, no year gets last-year handling, even a
                // retirement year.
                case var _ when !calculateLastYearLikeRealRetirement:
                    return (period.PeriodEnd, benefitEnd, 0);
                // In a year containing any end date, the end is also clamped by the regular and
                // employment dates when their year matches. The income is read at the period start
                // and the rate age is lowered by one, e.g. 64 instead of 65.
                case var p when p == regularWorkUntilDate.Year || p == desiredWorkUntilDate.Year || p == employmentWorkUntilDate.Year:
                    {
                        if (period.PeriodDateOfAnalysisStart.Year == regularWorkUntilDate.Year)
                        {
                            benefitEnd = benefitEnd.Min(regularWorkUntilDate);
                        }
                        if (period.PeriodDateOfAnalysisStart.Year == employmentWorkUntilDate.Year)
                        {
                            benefitEnd = benefitEnd.Min(employmentWorkUntilDate);
                        }

                        return (period.PeriodStart, benefitEnd, -1);
                    }
                default:
                    {
                        // Ordinary year: income is read at the period end and the age is not
                        // shifted.
                        return (period.PeriodEnd, benefitEnd, 0);
                    }
            }
        }

        /// <summary>
        /// Retirement pension of a plan: the drawn capital without or with interest, as the kind
        /// says, times the conversion rate. Any other kind is logged and then thrown.
        /// </summary>
        internal static decimal GetLobPlanRetirementPension(PensionKind pensionKind, decimal capitalWithoutInterests, decimal capitalWithInterests, decimal conversionRate, int year)
        {
            switch (pensionKind)
            {
                case PensionKind.WithoutInterests:
                    return capitalWithoutInterests * conversionRate;

                case PensionKind.WithInterests:
                    return capitalWithInterests * conversionRate;

                default:
                    Logger.ErrorFormat("Cannot calculate lob retirement pension for {0}, pension type '{1}' is invalid", year, pensionKind);
                    throw new InvalidProvisionAnalysisCalculationException(Resources.ExceptionTextInvalidPensionType);
            }
        }

        /// <summary>
        /// Old-age pensions use the retirement basis and all risk pensions use the risk basis.
        /// Orphan and partner pensions are further scaled by an age-dependent multiplier, and age
        /// is used only for those. Any other kind is logged and thrown.
        /// </summary>
        internal static decimal GetLobPensionCalculation(PensionKind pensionKind, decimal riskBasis, decimal retirementBasis, decimal factor, int age)
        {
            switch (pensionKind)
            {
                case PensionKind.OldAgePension:
                    return retirementBasis * factor;

                case PensionKind.SurvivorsPension:
                    return riskBasis * factor;

                case PensionKind.DisabilityPension:
                    return riskBasis * factor;

                case PensionKind.OrphanPension:
                    return riskBasis * factor * ProvidenceDataProvider.Instance.GetLobChildrenPensionMultiplier(age);

                case PensionKind.PartnerPension:
                    return riskBasis * factor * ProvidenceDataProvider.Instance.GetLobSurvivorPensionMultiplier(age);

                default:
                    Logger.ErrorFormat("Cannot calculate lob pension, pension type '{0}' is invalid", pensionKind);
                    throw new InvalidProvisionAnalysisCalculationException(Resources.ExceptionTextInvalidPensionType);
            }
        }

        /// <summary>
        /// Picks one SavingContribution for the age and returns its MandatoryPart, or its
        /// SupplementaryPart when lob is set. It returns zero when no entry applies.
        /// </summary>
        private static decimal GetContributionRateShare(GenderType gender, DateTime birthDate, int age, ICollection<SavingContribution> contributionRates, int customYear, bool lob = false)
        {
            // Only entries with a From age take part in the age lookups; the special
            // post-retirement entry is searched in the full collection.
            var contribution = contributionRates.Where(x => x.From != null).ToList();
            int oasiRetirementAge = GetOasiRetirementAgeIgnoringOasi21(gender, birthDate.Year, customYear);
            SavingContribution? savingContribution;
            if (age >= oasiRetirementAge)
            {
                // At or above the OASI retirement age the special entry is the default.
                // SingleOrDefault throws if more than one entry carries that flag.
                savingContribution = contributionRates.SingleOrDefault(x => x.IsSpecialRateAfterRegularRetirement);
                // An entry starting strictly after the retirement age overrides the special one
                // when its From is at most the current age; the highest such From wins. With
                // retirement age 65, an entry From 66 beats the special rate at age 66, but one
                // From 65 does not.
                var contributionAboveRetirement = contribution.Where(x => x.From > oasiRetirementAge);
                var contributionAboveRetirementMax = contributionAboveRetirement.OrderByDescending(x => x.From);
                if (contributionAboveRetirementMax.Any(x => x.From <= age))
                {
                    savingContribution = contributionAboveRetirementMax.First(x => x.From <= age);
                }
                // Without a special or override entry, the latest applicable entry of any kind is
                // used, e.g. From 55 at age 67.
                savingContribution ??= contribution.OrderByDescending(x => x.From).FirstOrDefault(x => x.From <= age);
            }
            else
            {
                // Before retirement, special entries are skipped and the entry with the highest
                // From not above the age applies, e.g. From 45 at age 50 when entries start at 25,
                // 35, 45 and 55.
                savingContribution = contribution.OrderByDescending(x => x.From).FirstOrDefault(x => x.From <= age && !x.IsSpecialRateAfterRegularRetirement);
            }

            if (savingContribution == null)
            {
                return decimal.Zero;
            }

            return lob ? savingContribution.SupplementaryPart : savingContribution.MandatoryPart;
        }

        /// <summary>
        /// Each list yields the income valid at the date. The part within the LOB salary is
        /// mandatory and only the plan's excess is supplementary.
        /// </summary>
        private static (decimal mandatoryInsuredIncome, decimal supplementaryInsuredIncome) GetMandatoryAndSupplementaryIncome(
            DateTime birthDate,
            DateTime date,
            ICollection<IncomeFromAge> insuredSalaryLob,
            ICollection<IncomeFromAge> insuredSalaryAccordingToCurrentPlan)
        {
            var incomeLob = IncomeProjection.GetLatestIncome(insuredSalaryLob, birthDate, date);
            var incomeCurrentPlan = IncomeProjection.GetLatestIncome(insuredSalaryAccordingToCurrentPlan, birthDate, date);
            // For example, LOB 60000 and plan 80000 give 60000 and 20000. If the plan salary is
            // lower, it is all mandatory and the supplementary part is zero, never negative.
            var mandatoryIncome = Math.Min(incomeLob, incomeCurrentPlan);
            var supplementaryIncome = incomeCurrentPlan - mandatoryIncome;
            return (mandatoryIncome, supplementaryIncome);
        }
    }
}
