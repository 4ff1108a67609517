using System;

namespace VelbeVik.Calculations.Common {
    public static class HelperMethods {
        public const int AGE_OF_MAJORITY = 18;

        /// <summary>
        /// Child became major (according Swiss law)
        /// or by default only when child finished education (but still counted a major anyway maybe in calculations..) 
        /// </summary>
        public static (DateTime from, DateTime until) GetTaxRelevantDatesOfChildCausedByMajorityOrEndOfEducation(DateTime dateOfBirth, int educationUntilAge) {
            DateTime from, until;


            var majoryDay = dateOfBirth.AddYears(AGE_OF_MAJORITY);
            var endOfEducationDay = dateOfBirth.AddYears(educationUntilAge);
            // The later of majority and end of education wins, so a value below 18 still ends at
            // majority.
            var getsSelfsufficientDay = endOfEducationDay > majoryDay ? endOfEducationDay : majoryDay;

            
            //from = getsSelfsufficientDay - gets taken into the virtual apartment when he is self sufficient
            //until = child looses finiancial value (e.g. first day of next monh)
            ///until will also be calculated with the from-date for the children - so +1 month 
            from = new DateTime(getsSelfsufficientDay.Year, getsSelfsufficientDay.Month, 1);
            until = from.AddMonths(1);

            // Both dates derive from the first of that month, so "from" is always the day before
            // "until".
            return (until.AddDays(-1), until);
        }

        /// <summary>
        /// Years before 2004 are looked up with 2004 data; later years pass through unchanged.
        /// </summary>
        public static int GetYearForLookingUpTaxDataOrdinaryTaxes(int taxYear) {
            var tmpYear = taxYear;
            if(tmpYear < 2004) {
                tmpYear = 2004;
            }
            return tmpYear;

        }

    }

}
