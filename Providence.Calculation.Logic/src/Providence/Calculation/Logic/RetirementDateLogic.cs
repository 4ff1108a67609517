using System;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using Providence.Calculation.Data;
using Providence.Calculation.Data.BusinessObjects;

namespace Providence.Calculation.Logic
{
    /// <summary>
    /// Retirement ages and dates of the OASI (AHV) and the LOB (BVG). The OASI reference age is read
    /// from the provision data by year of birth, so it follows the AHV 21 reform: women born in 1961,
    /// 1962 and 1963 reach it at 64 and 3, 6 and 9 months, women born from 1964 on at 65, like men.
    /// A retirement date is the first day of the month after the birthday at that age.
    /// </summary>
    public static class RetirementDateLogic
    {
        /// <summary>
        /// AHV 21: women of the transition generation (born 1961 to 1969) may still draw from 62.
        /// </summary>
        private const int TransitionalCohortMinimalAge = 62;

        public static PensionAge GetOasiRetirementAge(GenderType gender, int yearOfBirth, int year)
        {
            return ProvidenceDataProvider.Instance.GetBenefitRetirementAge(gender == GenderType.Male, yearOfBirth, year);
        }

        /// <summary>
        /// The reference age in whole years, without the months the AHV 21 transition adds; a desired
        /// age, when given, is returned instead. With roundUp an age with months counts as the next year.
        /// </summary>
        [Obsolete]
        public static int GetOasiRetirementAgeIgnoringOasi21(GenderType gender, int? yearOfBirth, int year, bool roundUp = false, int? desiredAge = null)
        {
            if (desiredAge.HasValue)
            {
                return desiredAge.Value;
            }

            PensionAge age = ProvidenceDataProvider.Instance.GetBenefitRetirementAge(gender == GenderType.Male, yearOfBirth, year);
            return roundUp && age.Month > 0 ? age.Year + 1 : age.Year;
        }

        public static DateTime GetOasiRetirementDate(GenderType gender, DateTime dateOfBirth, int year)
        {
            PensionAge age = GetOasiRetirementAge(gender, dateOfBirth.Year, year);
            return GetRetirementDate(dateOfBirth, age.Year, age.Month);
        }

        /// <summary>
        /// The date of a desired early or deferred retirement, kept between the earliest and the
        /// latest OASI retirement age. Without a desired age it is the regular date; without a desired
        /// month the regular months count at the regular age and none at any other.
        /// </summary>
        public static DateTime GetDesiredOasiRetirementDate(GenderType gender, DateTime dateOfBirth, int year, int? desiredAge, int? desiredMonth)
        {
            PensionAge regular = GetOasiRetirementAge(gender, dateOfBirth.Year, year);
            if (!desiredAge.HasValue)
            {
                return GetRetirementDate(dateOfBirth, regular.Year, regular.Month);
            }

            int month = desiredMonth ?? (desiredAge.Value == regular.Year ? regular.Month : 0);
            DateTime referenceDate = new DateTime(year, 1, 1);
            PensionAge minimal = GetMinimalOasiRetirementAge(referenceDate, gender, dateOfBirth);
            PensionAge maximal = GetMaximalOasiRetirementAge(referenceDate, gender, dateOfBirth);
            DateTime desired = GetRetirementDate(dateOfBirth, desiredAge.Value, month);
            return DateTimeHelper.Max(GetRetirementDate(dateOfBirth, minimal.Year, minimal.Month),
                DateTimeHelper.Min(desired, GetRetirementDate(dateOfBirth, maximal.Year, maximal.Month)));
        }

        /// <summary>
        /// The earliest age of an early OASI pension: the reference age less the years of the
        /// anticipation, or 62 for a woman of the AHV 21 transition generation.
        /// </summary>
        public static PensionAge GetMinimalOasiRetirementAge(DateTime dateOfAnalysis, GenderType gender, DateTime dateOfBirth)
        {
            if (OasiPensionCalculations.IsTransitionalCohort(dateOfAnalysis, gender, dateOfBirth))
            {
                return new PensionAge(TransitionalCohortMinimalAge, 0);
            }

            PensionAge regular = GetOasiRetirementAge(gender, dateOfBirth.Year, dateOfAnalysis.Year);
            return new PensionAge(regular.Year - ProvidenceDataProvider.Instance.GetOasiAnticipatedRetirementMaximumYears(dateOfAnalysis.Year), regular.Month);
        }

        /// <summary>
        /// The latest age of a deferred OASI pension: the reference age plus the years of deferral.
        /// </summary>
        public static PensionAge GetMaximalOasiRetirementAge(DateTime dateOfAnalysis, GenderType gender, DateTime dateOfBirth)
        {
            PensionAge regular = GetOasiRetirementAge(gender, dateOfBirth.Year, dateOfAnalysis.Year);
            return new PensionAge(regular.Year + ProvidenceDataProvider.Instance.GetOasiDeferredRetirementMaximumYears(dateOfAnalysis.Year), regular.Month);
        }

        /// <summary>
        /// The LOB retirement date: at the OASI reference age, or at the given age kept between the
        /// LOB's minimal and maximal retirement ages.
        /// </summary>
        public static DateTime GetLobRetirementDate(GenderType gender, DateTime dateOfBirth, int year, int? retirementAge)
        {
            if (!retirementAge.HasValue)
            {
                return GetOasiRetirementDate(gender, dateOfBirth, year);
            }

            int age = Math.Max(ProvidenceDataProvider.Instance.GetLobRetirementMinAge(year),
                Math.Min(ProvidenceDataProvider.Instance.GetLobRetirementMaxAge(year), retirementAge.Value));
            return GetRetirementDate(dateOfBirth, age, 0);
        }

        /// <summary>
        /// The date at the given age and months as entered, or the OASI retirement date without an age.
        /// </summary>
        public static DateTime GetRetirementDateWithoutValidation(GenderType gender, DateTime dateOfBirth, int? age, int? month, int year)
        {
            if (!age.HasValue)
            {
                return GetOasiRetirementDate(gender, dateOfBirth, year);
            }

            return GetRetirementDate(dateOfBirth, age.Value, month.GetValueOrDefault());
        }

        private static DateTime GetRetirementDate(DateTime dateOfBirth, int years, int months)
        {
            return AgeLogic.GetBenefitStartDate(dateOfBirth.AddYears(years).AddMonths(months));
        }
    }
}
