/*
 * Keeps waiting periods and benefit durations, entered in days, inside fixed limits. When both
 * values of a pair are known, it keeps the waiting period shorter than the duration. Each GetValid
 * method first raises negatives to zero and caps the value at its limit. It then settles null
 * inputs and any conflict between the pair. The remaining methods only return the default
 * constants.
 */
using System;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic
{
    static class WaitingPeriodHelper
    {
        /// <summary>
        /// The limits work out to 730 days for a daily-allowance waiting period, 720 for other
        /// waiting periods and 731 for a daily-allowance duration. That makes the duration limit
        /// one day longer than the longest daily-allowance wait.
        /// </summary>
        private const int MAX_VALID_DAILY_ALLOWANCE_WAITING_PERIOD_IN_DAYS = 2*365;
        private const int MAX_VALID_WAITING_PERIOD_IN_DAYS = 2*365 - 10;
        private const int MAX_VALID_DAILY_ALLOWANCE_DURATION = 2*365 + 1;

        private const int DEFAULT_THIRD_PLLAR_WAITING_PERIOD_IN_DAYS = 90;
        private const int DEFAULT_ACCIDENT_INSURANCE_WAITING_PERIOD_IN_DAYS = 3;

        /// <summary>
        /// Example with dayliAllowance true, waiting 800 and duration 400: the wait is capped to
        /// 730. Because 730 &gt;= 400, the result is min(400 - 1, 730) = 399.
        /// </summary>
        public static int? GetValidWaitingPeriodInDays(int? waitingPeriodIndays, int? relatedDurationInDays, bool hasDuration, bool dayliAllowance)
        {
            if (waitingPeriodIndays != null)
            {
                waitingPeriodIndays = Math.Max(0, waitingPeriodIndays.Value);
            }

            if (relatedDurationInDays != null)
            {
                relatedDurationInDays = Math.Max(0, relatedDurationInDays.Value);
            }

            int maxWaitingPeriod = dayliAllowance ? MAX_VALID_DAILY_ALLOWANCE_WAITING_PERIOD_IN_DAYS : MAX_VALID_WAITING_PERIOD_IN_DAYS;
            if (waitingPeriodIndays != null)
            {
                waitingPeriodIndays = Math.Min(waitingPeriodIndays.Value, maxWaitingPeriod);
            }

            // Without a duration, the related value is ignored and a missing wait becomes the
            // maximum.
            if (!hasDuration)
            {
                return waitingPeriodIndays.GetValueOrDefault(maxWaitingPeriod);
            }

            if (waitingPeriodIndays == null && relatedDurationInDays == null)
            {
                return maxWaitingPeriod;
            }
            if (waitingPeriodIndays == null)
            {
                // With no wait given, it is derived from the duration: one day shorter for daily
                // allowance, or GetDaysInMonths() days shorter otherwise, and never above the
                // maximum.
                return Math.Min(relatedDurationInDays.Value - (dayliAllowance ? 1 : UnitsJugglerWrapper.GetDaysInMonths()), maxWaitingPeriod);
            }

            if (relatedDurationInDays == null) 
            {
                return Math.Min(waitingPeriodIndays.Value, maxWaitingPeriod);
            }

            // A wait as long as or longer than the duration is replaced by the same derived value,
            // so the wait ends before the duration does.
            if (waitingPeriodIndays.Value >= relatedDurationInDays.Value) 
            {
                return Math.Min(relatedDurationInDays.Value - (dayliAllowance ? 1 : UnitsJugglerWrapper.GetDaysInMonths()), maxWaitingPeriod);
            }

            return Math.Min(waitingPeriodIndays.Value, maxWaitingPeriod);
        }

        /// <summary>
        /// Mirror of GetValidWaitingPeriodInDays for the benefit duration, capped at 731. With no
        /// related waiting period, a missing duration becomes 0, not the maximum.
        /// </summary>
        public static int? GetValidDailyAllowanceBenefitDurationInDays(int? durationDays, int? relatedWaitingPeriodInDays, bool hasWaitingPeriod)
        {
            if (durationDays != null)
            {
                durationDays = Math.Max(0, durationDays.Value);
            }

            if (relatedWaitingPeriodInDays != null)
            {
                relatedWaitingPeriodInDays = Math.Max(0, relatedWaitingPeriodInDays.Value);
            }

            int maxWaitingPeriod = MAX_VALID_DAILY_ALLOWANCE_DURATION;
            if (durationDays != null)
            {
                durationDays = Math.Min(durationDays.Value, maxWaitingPeriod);
            }

            if (!hasWaitingPeriod)
            {
                return durationDays.GetValueOrDefault();
            }

            if (durationDays == null && relatedWaitingPeriodInDays == null)
            {
                return maxWaitingPeriod;
            }

            if (durationDays == null)
            {
                return Math.Min(relatedWaitingPeriodInDays.Value + 1, maxWaitingPeriod);
            }

            if (relatedWaitingPeriodInDays == null)
            {
                return Math.Min(durationDays.Value, maxWaitingPeriod);
            }

            // Example: duration 10 with a wait of 30 gives 10 <= 30, so the result is min(30 + 1,
            // 731) = 31, one day past the wait.
            if (durationDays.Value <= relatedWaitingPeriodInDays.Value)
            {
                return Math.Min(relatedWaitingPeriodInDays.Value + 1, maxWaitingPeriod);
            }

            return Math.Min(durationDays.Value, maxWaitingPeriod);
        }

        /// <summary>
        /// Treats null as 3 days and raises anything below 3 to 3. For example, 1 becomes 3 and 5
        /// stays 5. There is no upper cap here.
        /// </summary>
        public static int? GetValidAccidenceInsuranceWaitingPeriodInDays(int? waitingPeriodIndays)
        {
            int waitingPeriod = waitingPeriodIndays.GetValueOrDefault(DEFAULT_ACCIDENT_INSURANCE_WAITING_PERIOD_IN_DAYS);
            return waitingPeriod < DEFAULT_ACCIDENT_INSURANCE_WAITING_PERIOD_IN_DAYS ? DEFAULT_ACCIDENT_INSURANCE_WAITING_PERIOD_IN_DAYS : waitingPeriod;
        }

        public static int GetDefaultThirdPillarWaitingPeriodInDays()
        {
            return DEFAULT_THIRD_PLLAR_WAITING_PERIOD_IN_DAYS;
        }

        public static int GetDefaultAccidentInsuranceWaitingPeriodInDays()
        {
            return DEFAULT_ACCIDENT_INSURANCE_WAITING_PERIOD_IN_DAYS;
        }

        public static int GetDefaultDailyAllowanceBenefitDurationInDays()
        {
            return MAX_VALID_DAILY_ALLOWANCE_DURATION;
        }

        public static int GetDefaultWaitingPeriodInDays(bool dailyAllowance)
        {
            return dailyAllowance ? MAX_VALID_DAILY_ALLOWANCE_WAITING_PERIOD_IN_DAYS : MAX_VALID_WAITING_PERIOD_IN_DAYS;
        }
    }
}
