using System;
using Providence.Calculation.Data.BusinessObjects;

namespace Providence.Calculation.Logic
{
    /// <summary>
    /// Determines the age at a certain date.
    /// </summary>
    public static class AgeLogic
    {
        #region Methods

        /// <summary>
        /// gets the persons age at a certain duedate
        /// </summary>
        /// <param name="dueDate">DueDate for the age to calculate.</param>
        /// <param name="dateOfBirth">Date of Birth.</param>
        /// <returns>Age at due date.</returns>
        public static int GetAge(DateTime dueDate, DateTime dateOfBirth)
        {
            // Start from the plain year difference; this is the age once the birthday in the due
            // year has been reached.
            var age = dueDate.Year - dateOfBirth.Year;
            // AddYears moves a 29 February birthday to 28 February in non-leap years, so such a
            // person counts a year older from 28 February.
            var birthDayThisYear = dateOfBirth.AddYears(age);
            var diff = (birthDayThisYear - dueDate);
            // If the birthday in the due year still lies after the due date, one year is taken
            // off; a due date on the birthday itself counts as reached. Example: born 15.6.1980,
            // due 14.6.2020 gives 39, due 15.6.2020 gives 40.
            if (diff.TotalDays > 0)
                return age - 1;
            return age;
        }

        /// <summary>
        /// gets the persons age at a certain duedate in years and months left to the next birthday.
        /// </summary>
        /// <param name="dueDate">DueDate for the age to calculate.</param>
        /// <param name="dateOfBirth">Date of Birth.</param>
        /// <returns>Age at due date.</returns>
        public static PensionAge GetAgeWithMonths(DateTime dueDate, DateTime dateOfBirth)
        {
            var age = dueDate.Year - dateOfBirth.Year;
            var months = dueDate.Month - dateOfBirth.Month;

            // A due month earlier in the year than the birth month means the birthday of the due
            // year is still to come, so one year is borrowed as twelve months.
            if (months < 0)
            {
                months += 12;
                age--;
            }

            // Build the date on which the person reaches exactly this many years and months, to
            // test whether the day of month is reached yet.
            var birthDayThisYear = dateOfBirth.AddYears(age).AddMonths(months);
            var diff = (birthDayThisYear - dueDate);
            // The day in the month is not reached yet, so one month is taken off, borrowing from
            // the years again if months drop below zero. Example: born 20.5.1980, due 10.3.2020
            // first gives 39 years 10 months, then 39 years 9 months.
            if (diff.TotalDays > 0)
            {
                months--;
                if (months < 0)
                {
                    months += 12;
                    age--;
                }
            }

            return new PensionAge(age, months);
        }

        /// <summary>
        /// Calculatesthe age in Year by a certain due date 
        /// </summary>
        /// <param name="dueDate">to calculate</param>
        /// <param name="dateOfBirth">of the </param>
        /// <returns></returns>
        public static int GetAgeInYear(DateTime dueDate, DateTime dateOfBirth)
        {
            // Only the years count; month and day are ignored, so the result can be one higher
            // than GetAge before the birthday.
            return GetAgeInYear(dueDate.Year, dateOfBirth.Year);
        }

        /// <summary>
        /// Calculatesthe age in Year by a certain due date 
        /// </summary>
        /// <param name="dueYear">the year on duedate</param>
        /// <param name="yearOfBirth">the year of birth </param>
        /// <returns></returns>
        public static int GetAgeInYear(int dueYear, int yearOfBirth)
        {
            return dueYear - yearOfBirth;
        }

        /// <summary>
        /// returns the start date of the compensation 
        /// an allover around - DateOfMonthlyPayment
        /// </summary>
        /// <param name="startDate">occurred / event start date</param>
        /// <returns>date of monthly payment (next month)</returns>
        public static DateTime GetBenefitStartDate( DateTime startDate)
        {
            // Payment starts on the first of the month after the event, even when the event falls
            // on the first of a month. Example: 1.3. or 17.3. both give 1.4.
            DateTime monthlyPaymentDate = new DateTime(startDate.Year, startDate.Month, 1);
            monthlyPaymentDate= monthlyPaymentDate.AddMonths(1);
            return monthlyPaymentDate;
        }


        /// <summary>
        /// returns the end date of the compensation 
        /// (last day of the month of the given date)
        /// </summary>
        /// <param name="endDate">occurred / event end date</param>
        /// <returns>last day of the month</returns>
        public static DateTime GetBenefitEndDate(this DateTime endDate)
        {
            // Step to the first of the next month and back one day, so the result is the month's
            // last day whatever its length or a leap year. Example: 10.2.2024 gives 29.2.2024.
            DateTime monthlyPaymentDate = new DateTime(endDate.Year, endDate.Month, 1);
            monthlyPaymentDate = monthlyPaymentDate.AddMonths(1);
            monthlyPaymentDate = monthlyPaymentDate.AddDays(-1);
            return monthlyPaymentDate;
        }

        /// <summary>
        /// returns the end date of the compensation 
        /// (last day of the month of the given date)
        /// </summary>
        /// <param name="endDate">occurred / event end date</param>
        /// <returns>last day of the month or null</returns>
        public static Nullable<DateTime> GetBenefitEndDateNullable(Nullable<DateTime> endDate)
        {
            // No end date stays open-ended rather than being turned into a month end.
            if (!endDate.HasValue)
            {
                return null;
            }
            return GetBenefitEndDate(endDate.Value);
        }
        #endregion
    }
}
