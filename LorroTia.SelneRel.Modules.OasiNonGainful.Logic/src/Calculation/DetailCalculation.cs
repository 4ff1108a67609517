/*
 * Derives per-person figures for a non-gainful OASI contribution and hands them to the tax
 * wrapper, which produces the final result. Age, retirement date, pensioners allowance and
 * employment contribution are computed from plain inputs. Yearly rates and amounts come from the
 * ProvidenceDataProvider singleton, and contribution periods come from DueDateCalculation.
 * CalculateOasiNonGainful ties these together: it resolves gender and birth date from the case
 * record or its family record, builds a parameter set for the leading person and, when required,
 * for the second person, and passes both to TaxWrapper.Instance.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;
using Providence.Calculation.Data;
using Period = LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Period;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.Calculation
{
    using OasiNonGainful = LorroTia.SelneRel.BusinessObjects.OasiNonGainful;

    internal static class DetailCalculation
    {
        /// <summary>
        /// Age is the plain difference of calendar years, so the birthday within the year is
        /// ignored. A birth year of 1960 and an analysis year of 2024 give 64 whether or not the
        /// birthday has passed.
        /// </summary>
        public static int? CalculateAge(DateTime? dateOfBirth, int yearOfAnalyse)
        {
            if (dateOfBirth == null)
            {
                return null;
            }

            return yearOfAnalyse - dateOfBirth.Value.Year;
        }

        /// <summary>
        /// Returns null when gender or birth date is missing. The target is requested with the
        /// current year from DateTime.Today, not the year of analysis.
        /// </summary>
        public static DateTime? CalculateRetiredDate(GenderType? gender, DateTime? dateOfBirth)
        {
            if (gender == null || dateOfBirth == null)
            {
                return null;
            }

            var targetRetirementDate = Providence.Calculation.Logic.RetirementDateLogic.GetOasiRetirementDate(gender.Value, dateOfBirth.Value, DateTime.Today.Year);

            // the value of the target date contains the date of birth in the current year
            // the date of birth is included in the counting
            // so the retirement date should be the day before
            var date = targetRetirementDate.AddDays(-1);
            // Because of the one-day shift, a target on the first of a month becomes the last day
            // of the previous month.
            return date;
        }

        /// <summary>
        /// Returns result false with a zero allowance when no countable period exists. Unlike the
        /// asset and person-parameter calls, this period call passes true as its extra flag.
        /// </summary>
        public static (bool result, bool isAllowanceRetirementDesired, decimal allowanceRetirement) CalculateAllowance(int yearOfAnalyse, DateTime? arrivalChDate, DateTime? departureChDate, DateTime? deceaseDate, DateTime? dateOfRetirement, bool hasDomicileOutsideCh, bool? isAllowanceRetirementDesired)
        {
            // determine the relevant period
            var period = DueDateCalculation.CalculateCountablePeriod(yearOfAnalyse, arrivalChDate, departureChDate, deceaseDate, dateOfRetirement, hasDomicileOutsideCh, true);

            if (period != null)
            {
                // A missing preference counts as desired, so the allowance is applied unless
                // explicitly declined.
                var isPensionersAllowanceRetired = isAllowanceRetirementDesired ?? true;

                var pensionersAllowance = 0M;

                if (isPensionersAllowanceRetired)
                {
                    // The yearly amount is spread over twelve months and multiplied by the
                    // countable months. A yearly 16800 over 5 months gives 1400 × 5 = 7000.
                    pensionersAllowance = ProvidenceDataProvider.Instance.GetPensionersAllowance(yearOfAnalyse) / 12 * period.Months;
                }

                return (result: true, isAllowanceRetirementDesired: isPensionersAllowanceRetired, allowanceRetirement: pensionersAllowance);
            }

            return (result: false, isAllowanceRetirementDesired: false, allowanceRetirement: 0);
        }

        /// <summary>
        /// Income minus the allowance is multiplied by the sum of three yearly rates, rounded to
        /// the nearest 0.05 and floored at zero, so an allowance above the income yields 0.
        /// Example: income 50000, allowance 16800 and a combined rate of 0.1061 give 33200 × 0.1061
        /// = 3522.52, which rounds to 3522.50.
        /// </summary>
        public static decimal CalculateOasiContributionEmployment(int yearOfAnalyse, decimal grossIncome, decimal allowanceRetired)
        {
            var rate = ProvidenceDataProvider.Instance.GetOasiContributionRate(yearOfAnalyse)
                       + ProvidenceDataProvider.Instance.GetInvalidityInsuranceRate(yearOfAnalyse)
                       + ProvidenceDataProvider.Instance.GetIncomeCompensationRate(yearOfAnalyse);

            return Math.Max(0, Round((grossIncome - allowanceRetired) * rate));
        }

        public static OasiNonGainfulResult CalculateOasiNonGainful(
            OasiNonGainful oasiNonGainful,
            decimal relevantAssetsLeading,
            decimal? relevantAssetsWidowedLeading,
            decimal relevantPensionsLeading,
            decimal? relevantPensionsWidowedLeading,
            decimal? relevantAssetsSecond,
            decimal? relevantAssetsWidowedSecond,
            decimal? relevantPensionsSecond,
            decimal? relevantPensionsWidowedSecond,
            decimal contributionEmploymentLeading,
            decimal contributionEmploymentSecond,
            DateTime? dateOfRetirementLeading,
            DateTime? dateOfRetirementSecond,
            bool hasDomicileOutsideChLeading,
            bool hasDomicileOutsideChSecond,
            bool isSeconPersonRequired)
        {
            // A missing birth date falls back to today, and a missing gender falls back to the
            // enum's default value.
            var dateOfBirth = GetDateOfBirth(oasiNonGainful, leading: true) ?? DateTime.Today;

            var gender = GetGender(oasiNonGainful, leading: true).GetValueOrDefault();

            // The leading person's spouse flag follows isSeconPersonRequired, while the second
            // person's flag is always true. Each person receives the other's decease date as the
            // spouse's.
            var personParamLeading = GetPersonParam(
                oasiNonGainful.Year, dateOfBirth, gender, isSeconPersonRequired, oasiNonGainful.IsFullyEmployedLeading,
                relevantAssetsLeading, relevantAssetsWidowedLeading,
                relevantPensionsLeading, relevantPensionsWidowedLeading,
                contributionEmploymentLeading,
                oasiNonGainful.ArrivalChLeading, oasiNonGainful.DepartureChLeading, oasiNonGainful.DeceaseDateLeading, oasiNonGainful.DeceaseDateSecond,
                dateOfRetirementLeading, hasDomicileOutsideChLeading, oasiNonGainful.AdministrationCostRateLeading, oasiNonGainful.CantonLeading);

            OasiNonGainfulPersonParams personParamSecond = null;

            if (isSeconPersonRequired)
            {
                dateOfBirth = GetDateOfBirth(oasiNonGainful, leading: false) ?? DateTime.Today;

                var genderSpouse = GetGender(oasiNonGainful, leading: false).GetValueOrDefault();

                // relevantAssetsSecond and relevantPensionsSecond must have values whenever the
                // second person is required, because Value throws InvalidOperationException on
                // null.
                personParamSecond = GetPersonParam(
                    oasiNonGainful.Year, dateOfBirth, genderSpouse, true, oasiNonGainful.IsFullyEmployedSecond,
                    relevantAssetsSecond.Value, relevantAssetsWidowedSecond,
                    relevantPensionsSecond.Value, relevantPensionsWidowedSecond,
                    contributionEmploymentSecond,
                    oasiNonGainful.ArrivalChSecond, oasiNonGainful.DepartureChSecond, oasiNonGainful.DeceaseDateSecond, oasiNonGainful.DeceaseDateLeading,
                    dateOfRetirementSecond, hasDomicileOutsideChSecond, oasiNonGainful.AdministrationCostRateSecond, oasiNonGainful.CantonSecond);
            }

            var oasiNonGainfulParams = new OasiNonGainfulParams
            {
                Partnership = GetPartnership(oasiNonGainful.Family, oasiNonGainful.Partnership),
                YearOfAnalyse = oasiNonGainful.Year,
                PersonLeadingParams = personParamLeading,
                PersonSecondParams = personParamSecond,
            };

            // The wrapper receives the leading parameters and, for a single person, null for the
            // second.
            return TaxWrapper.Instance.CalculateOasiNonGainful(oasiNonGainfulParams);
        }

        /// <summary>
        /// This function checks if a person has deceased in the year of analysis
        /// </summary>
        public static bool HasDiedInYearOfAnalyse(int yearOfAnalyse, DateTime? deceaseDate)
        {
            if (deceaseDate.HasValue)
            {
                // there is a difference in the UI between deceased date and time period from ... to ...
                // in the UI it is possible to put in a decease date of 02.02.XX
                // in the time period we need the date of 02.03.XX, this is done by time period class functions

                // after a person is deceased, it is not possible to calculate a due date for this person in the year
                // of analysis. We depend here on functionality implemented in time period.
                var decreaseDateTime = deceaseDate.Value;
                // Moving back one day and then forward one month decides the year. A decease on 1
                // December gives 30 November, then 30 December, and stays in that year. A decease
                // on 15 December gives 14 December, then 14 January, and counts for the following
                // year.
                decreaseDateTime = decreaseDateTime.AddDays(-1);
                decreaseDateTime = decreaseDateTime.AddMonths(1);

                return decreaseDateTime.Year == yearOfAnalyse;
            }

            return false;
        }

        /// <summary>
        /// Returns the overridden value from tax detail or gets the necessary value from family record
        /// </summary>
        public static PartnershipType GetPartnership(Family family, PartnershipType? overridden)
        {
            // Without a family record, the value handed on as the fallback is the enum's default.
            var partnership = family?.Partnership ?? default(PartnershipType);

            return Utilities.GetValueFromOverriddenOrDefaultValue(overridden, partnership);
        }

        public static GenderType? GetGender(OasiNonGainful oasiNonGainful, bool leading)
        {
            // The value stored on the case record wins. The family record's person is consulted
            // only when that value is null and a family record exists.
            var gender = leading
                ? (oasiNonGainful.Family == null || oasiNonGainful.GenderLeading != null
                    ? oasiNonGainful.GenderLeading
                    : oasiNonGainful.Family.PersonLeading.Gender)
                : (oasiNonGainful.Family == null || oasiNonGainful.GenderSecond != null
                    ? oasiNonGainful.GenderSecond
                    : oasiNonGainful.Family.PersonSecond.Gender);

            return gender;
        }

        public static DateTime? GetDateOfBirth(OasiNonGainful oasiNonGainful, bool leading)
        {
            // Same precedence as for gender: the case record first, then the family record's
            // person.
            var dateOfBirth = leading
                ? (oasiNonGainful.Family == null || oasiNonGainful.DateOfBirthLeading != null
                    ? oasiNonGainful.DateOfBirthLeading
                    : oasiNonGainful.Family.PersonLeading.DateOfBirth)
                : (oasiNonGainful.Family == null || oasiNonGainful.DateOfBirthSecond != null
                    ? oasiNonGainful.DateOfBirthSecond
                    : oasiNonGainful.Family.PersonSecond.DateOfBirth);

            return dateOfBirth;
        }

        private static OasiNonGainfulPersonParams GetPersonParam(
            int yearOfAnalysis,
            DateTime dateOfBirth,
            GenderType gender,
            bool hasSpouse,
            bool isFullyEmployed,
            decimal relevantAssets,
            decimal? relevantAssetsWidowed,
            decimal relevantPensions,
            decimal? relevantPensionsWidowed,
            decimal contributionEmployment,
            DateTime? arrivalChDate,
            DateTime? departureChDate,
            DateTime? deceaseDate,
            DateTime? deceaseDateSpouse,
            DateTime? dateOfRetirement,
            bool hasDomicileOutsideCh,
            decimal? administrationCostRate,
            CantonType? canton)
        {
            // The countable period is split twice. The regular split gives full and half parts
            // whose months add up to ContributionMonths. The split with the widowed flag set keeps
            // only its full part, for ContributionMonthsWidowed. A missing part counts as zero
            // months.
            var period = DueDateCalculation.CalculateCountablePeriod(yearOfAnalysis, arrivalChDate, departureChDate, deceaseDate, dateOfRetirement, hasDomicileOutsideCh);
            var (periodFull, periodHalf) = DueDateCalculation.SplitPeriod(period, deceaseDateSpouse, hasSpouse);

            var (periodFullCalculateAsWidowed, _) = DueDateCalculation.SplitPeriod(period, deceaseDateSpouse, hasSpouse, true);

            return new OasiNonGainfulPersonParams
            {
                AdministrationCostRate = administrationCostRate,
                DateOfBirth = dateOfBirth,
                Gender = gender,
                IsFullyEmployed = isFullyEmployed,
                RelevantAssets = relevantAssets,
                RelevantAssetsWidowed = relevantAssetsWidowed,
                RelevantPensions = relevantPensions,
                RelevantPensionsWidowed = relevantPensionsWidowed,
                ContributionMonths = (periodFull?.Months ?? 0) + (periodHalf?.Months ?? 0),
                ContributionMonthsWidowed = (periodFullCalculateAsWidowed?.Months ?? 0),
                ContributionEmployment = contributionEmployment,
                Canton = canton,
            };
        }

        private static decimal Round(decimal value)
        {
            // Rounds to the nearest 0.05 by scaling by 20, rounding midpoints away from zero and
            // scaling back. For example, 12.325 becomes 246.5, then 247, then 12.35.
            return Math.Round(value * 20, MidpointRounding.AwayFromZero) / 20;
        }
    }
}
