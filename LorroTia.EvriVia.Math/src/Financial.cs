namespace LorroTia.EvriVia.Math
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Static helpers for savings and loan sums on decimal. Each year interest on the previous
    /// balance is booked first and that year's payments are booked after it; payments are added for
    /// an investment and subtracted for a loan.
    /// </summary>
    public static class Financial
    {
        /// <summary>
        /// Caps the year search in CalculateMinimumNumberOfYears. ApproximateYearlyPaidAmount also
        /// uses it as the first payment guess, so changing it moves both.
        /// </summary>
        private const int MAX_NUMBER_OF_YEARS = 1000;

        /// <summary>
        /// A hard stop for the bisection loop, so a pair of bounds that never meets the tolerance
        /// ends in an exception instead of looping forever.
        /// </summary>
        private const int MAX_BISECTION_ITERATIONS = 256;

        /// <summary>
        /// The base tolerance of 1e-13. CalculateRelativeTolerance scales it by the size of the
        /// target, so a target of 1,000,000 is accepted within 1e-7.
        /// </summary>
        private static readonly decimal AbsoluteTolerance = (decimal)Math.Pow(10, -13);

        /// <summary>
        /// Sets how close bisection bounds may come: the rate or payment times 1e-20. At a rate of
        /// 0.05 the bounds must stay at least 5e-22 apart.
        /// </summary>
        private static readonly decimal DecimalAccuracy = (decimal)Math.Pow(10, -20);

        /// <summary>
        /// The upper limit for a rate or payment while the search range is widened. Going past it
        /// throws instead of growing toward decimal overflow.
        /// </summary>
        private static readonly decimal TenToThePowerOfTen = (decimal)Math.Pow(10, 10);

        /// <summary>
        /// Used twice: as the lower limit while the search range is narrowed, and as the size below
        /// which a target counts as zero for the tolerance.
        /// </summary>
        private static readonly decimal TenToThePowerOfMinusTen = (decimal)Math.Pow(10, -10);

        /// <summary>
        /// Equals 1/360. Returned as the year fraction when a loan with payments at the start of
        /// the year is paid off by that year's first payment.
        /// </summary>
        private static readonly decimal ONE_DAY = 0.0027777777777777777777777778M;

        private static readonly decimal FIRST_GUESS_FOR_YEARLY_PAYMENT = 1000M;

        private static readonly decimal DEFAULT_YEARLY_INTEREST_RATE = 0.1M;

        private static readonly decimal FACTOR_2 = 2M;

        private static readonly decimal FACTOR_0_25 = 0.25M;

        private static readonly decimal FACTOR_4 = 4M;

        /// <summary>
        /// The most negative rate the negative search will try. At -1 every balance would drop to
        /// zero, and below -1 the balance would change sign.
        /// </summary>
        private static readonly decimal NEGATIVE_MIN_RATE = -0.99M;

        /// <summary>
        /// Calculate the end amount of an investment or a loan
        /// </summary>
        /// <param name="numberOfYears">Number of years for that investment or loan (can be a fraction of a year).</param>
        /// <param name="yearlyPaidAmount">The yearly amount that is paid in or that is repaid at every end of the year.</param>
        /// <param name="yearlyInterestRate">Nominal yearly interest rate:
        /// The effective interest rate should be converted to a nominal interest rate first, here it is assumed that the
        /// DueDateEndOfPeriod determines whether interest is paid (see below). Nominal and effective interest rates are
        /// explained at: https://en.wikipedia.org/wiki/Effective_interest_rate.</param>
        /// <param name="currentAmount">The amount that is invested already or the still to be repaid amount of a loan.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the period or at the begin.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <returns>Calculated number investment end amount or loan end amount.</returns>
        /// <exception cref="ArgumentException">Thrown if the number of years is negative.</exception>
        public static decimal CalculateEndAmount(
            decimal numberOfYears,
            decimal yearlyPaidAmount,
            decimal yearlyInterestRate,
            decimal currentAmount = 0,
            bool dueDateEndOfPeriod = true,
            bool isLoan = false)
        {
            // A single payment with no year range counts in every year.
            var payments = ConvertYearlyPaidAmountToListOfPayments(yearlyPaidAmount);

            return CalculateEndAmount(
                numberOfYears,
                payments,
                yearlyInterestRate,
                currentAmount,
                dueDateEndOfPeriod,
                isLoan);
        }

        /// <summary>
        /// Calculate the end amount of an investment or a loan
        /// </summary>
        /// <param name="numberOfYears">Number of years for that investment or loan (can be a fraction of a year).</param>
        /// <param name="payments">The payments.</param>
        /// <param name="yearlyInterestRate">Nominal yearly interest rate:
        /// The effective interest rate should be converted to a nominal interest rate first, here it is assumed that the
        /// DueDateEndOfPeriod determines whether interest is paid (see below). Nominal and effective interest rates are
        /// explained at: https://en.wikipedia.org/wiki/Effective_interest_rate.</param>
        /// <param name="currentAmount">The amount that is invested already or the still to be repaid amount of a loan.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the period or at the begin.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <returns>Calculated number investment end amount or loan end amount.</returns>
        /// <exception cref="ArgumentException">Thrown if the number of years is negative.</exception>
        public static decimal CalculateEndAmount(
            decimal numberOfYears, 
            IList<Payment> payments,
            decimal yearlyInterestRate,
            decimal currentAmount = 0,
            bool dueDateEndOfPeriod = true,
            bool isLoan = false)
        {
            // A fraction of a year is allowed here. Zero returns currentAmount unchanged, because
            // the loop does not run and the fraction is zero.
            if (numberOfYears < 0)
            {
                throw new ArgumentException(
                    Resource.NumerOfYearsIsNotAllowedToBeNegativeExceptionMessage,
                    nameof(numberOfYears));
            }

            // Example: 3.25 gives 3 full years and a fraction of 0.25.
            var (numberOfFullYears, fractionOfYear) = CalculateFullNumberOfYearsAndFractionOfYear(numberOfYears);

            for (int year = 0; year < numberOfFullYears; year++)
            {
                // First the interest is calculated based on the invested amount in the year before
                decimal currentYearInterest = currentAmount * yearlyInterestRate;

                // Secondly, the additional amount that must be added at current year is determined
                decimal paymentsInCurrentYear = CalculatePaymentsInSpecificYear(payments, year);
                // With payments at the end of the year, a payment earns no interest in the year it
                // is made.
                decimal additionalInterestFromAdditionAmount = 0;
                if (!dueDateEndOfPeriod)
                {
                    // With payments at the start of the year, a payment earns a full year of
                    // interest in that same year.
                    additionalInterestFromAdditionAmount = paymentsInCurrentYear * yearlyInterestRate;
                }

                // Use the addition yearlyInvestedAmount to make the calculation further in time
                currentAmount += currentYearInterest;

                // For an investment this is the payment plus its own interest. For a loan the sum
                // is subtracted by the next call.
                decimal additionalAmount = paymentsInCurrentYear + additionalInterestFromAdditionAmount;

                // Remember that for a loan, the additional amounts need to be subtracted instead of added
                currentAmount = AddOrSubtractAmountDependingOnIsLoan(currentAmount, additionalAmount, isLoan);
            }

            // When the numberOfYear is a fraction, a part of the first year pricipal and accompanied interest needs 
            // to be neglected. A part of the calculation for a full first year has already been done above.
            if (fractionOfYear == 0)
            {
                // Whole years need no part-year step. CalculateAdditionalAmountFromFractionOfYear
                // would throw on a fraction of 0.
                return currentAmount;
            }

            // The final additional calculations are for the remaining fraction of a year
            var paymentsInSpecificYear =
                CalculatePaymentsInSpecificYear(payments, numberOfFullYears);

            // The part year uses simple interest, fraction times rate, not compound interest. It
            // uses the payments of the year that follows the full years.
            return currentAmount + CalculateAdditionalAmountFromFractionOfYear(
                yearlyInterestRate,
                dueDateEndOfPeriod,
                isLoan,
                currentAmount,
                paymentsInSpecificYear,
                fractionOfYear);
        }

        /// <summary>
        /// Approximates the rate from the number of years, the yearly invested amount and the investment start amount.
        /// The strating point is determined at ApproximateRate(x, x, x, x).
        /// </summary>
        /// <param name="numberOfYears">Number of years for that investment or loan (can be a fraction of a year).</param>
        /// <param name="yearlyPaidAmount">The yearly amount that is paid in or that is repaid at every end of the year.</param>
        /// <param name="startAmount">The amount that is invested already or the still to be repaid amount of a loan.</param>
        /// <param name="desiredEndAmount">The amount that you wish to have at the end. This amount must be larger than the 
        /// startAmount when an investment is made while it must be smaller than the startAmount when a loan is made.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the year or at the begin of the year.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <param name="guessedRate">A guessed rate that can be used to skip some of the iteration process that is used
        /// to find the approximation.</param>
        /// <returns>An approximation of the yearly need for receiving the desiredEndAmount.</returns>
        public static decimal ApproximateRate(
            decimal numberOfYears,
            decimal yearlyPaidAmount,
            decimal startAmount,
            decimal desiredEndAmount,
            bool dueDateEndOfPeriod = true,
            bool isLoan = false,
            decimal guessedRate = 0.1m)
        {
            var payments = ConvertYearlyPaidAmountToListOfPayments(yearlyPaidAmount);

            return ApproximateRate(
                numberOfYears, 
                payments,
                startAmount,
                desiredEndAmount,
                dueDateEndOfPeriod,
                isLoan,
                guessedRate);
        }

        /// <summary>
        /// Approximates the rate from the number of years, the yearly invested amount and the investment start amount.
        /// The strating point is determined at ApproximateRate(x, x, x, x).
        /// </summary>
        /// <param name="numberOfYears">Number of years for that investment or loan (can be a fraction of a year).</param>
        /// <param name="payments">The payments.</param>
        /// <param name="startAmount">The amount that is invested already or the still to be repaid amount of a loan.</param>
        /// <param name="desiredEndAmount">The amount that you wish to have at the end. This amount must be larger than the 
        /// startAmount when an investment is made while it must be smaller than the startAmount when a loan is made.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the year or at the begin of the year.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <param name="guessedRate">A guessed rate that can be used to skip some of the iteration process that is used
        /// to find the approximation.</param>
        /// <returns>An approximation of the yearly need for receiving the desiredEndAmount.</returns>
        public static decimal ApproximateRate(
            decimal numberOfYears, 
            IList<Payment> payments,
            decimal startAmount,
            decimal desiredEndAmount,
            bool dueDateEndOfPeriod = true,
            bool isLoan = false,
            decimal guessedRate = 0.1m)
        {
            // Only the size of the guess is used, so a negative guess is flipped. A guess above 1
            // (100%) is replaced by 10%.
            guessedRate = Math.Abs(guessedRate);
            if (guessedRate > 1)
            {
                guessedRate = 0.1M;
            }

            if (numberOfYears <= 0)
            {
                throw new ArgumentException(Resource.NumerOfYearsNeedsToBeLargerThanZeroExceptionMessage, nameof(numberOfYears));
            }

            if (desiredEndAmount < 0)
            {
                throw new ArgumentException(Resource.DesiredEndAmountIsNotAllowedToBeNegativeExceptionMessage, nameof(desiredEndAmount));
            }

             // The checks on numberOfYears, amounts and payments come before any calculation, so a
             // bad input throws before the search begins.
             if (startAmount < 0)
            {
                throw new ArgumentException(Resource.StartAmountIsNotAllowedToBeNegativeExceptionMessage, nameof(startAmount));
            }

            CheckIfAllPaymentsAreNonNegative(payments);

            // One tolerance for the whole search, scaled to the target. A target of 0 keeps the
            // absolute 1e-13.
            decimal relativeTolerancePositive = CalculateRelativeTolerance(desiredEndAmount);

            // The end amount at a 0% rate decides which way to search. If it does not go past the
            // target, a rate of zero or more is needed; if it goes past, only a negative rate can
            // bring it down.
            decimal endAmountWithZeroRate = CalculateEndAmount(
                numberOfYears, 
                payments, 
                0m, 
                startAmount, 
                dueDateEndOfPeriod, 
                isLoan);

            // This test does not depend on isLoan. For a loan, a balance at 0% that is already at
            // or below the target also goes to the positive search.
            if (endAmountWithZeroRate <= desiredEndAmount)
            {
                // The 0% end amount is passed on so the positive search can return 0 without
                // computing it again.
                return ApproximatePositiveRate(
                   numberOfYears,
                   payments,
                   startAmount,
                   desiredEndAmount,
                    dueDateEndOfPeriod,
                    isLoan,
                    guessedRate,
                    relativeTolerancePositive,
                    endAmountWithZeroRate);
            }
            else
            {
                return ApproximateNegativeRate(
                   numberOfYears,
                   payments,
                   startAmount,
                   desiredEndAmount,
                    dueDateEndOfPeriod,
                    isLoan,
                    guessedRate,
                    relativeTolerancePositive);
            }
        }

        /// <summary>
        /// Calculate the start amount that would be required to receive the desired end amount even when there 
        /// the investment cannot be completely made at the start. 
        /// </summary>
        /// <param name="numberOfYears">Number of years for that investment or loan (can be a fraction of a year).</param>
        /// <param name="yearlyPaidAmount">The yearly amount that is paid in or that is repaid at every end of the year.</param>
        /// <param name="yearlyInterestRate">Nominal yearly interest rate:
        /// The effective interest rate should be converted to a nominal interest rate first, here it is assumed that the
        /// DueDateEndOfPeriod determines whether interest is paid (see below). Nominal and effective interest rates are
        /// explained at: https://en.wikipedia.org/wiki/Effective_interest_rate.</param>
        /// <param name="desiredEndAmount">The amount that you wish to have at the end. This amount must be larger than the 
        /// startAmount when an investment is made while it must be smaller than the startAmount when a loan is made.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the year or at the begin of the year.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <returns>The required start amount.</returns>
        /// <exception cref="ArgumentException">Thrown if the number of years is negative or the yearly interest rate is negative.</exception>
        public static decimal CalculateStartAmount(
            decimal numberOfYears, 
            decimal yearlyPaidAmount,
            decimal yearlyInterestRate, 
            decimal desiredEndAmount,
            bool dueDateEndOfPeriod = true,
            bool isLoan = false)
        {
            var payments = ConvertYearlyPaidAmountToListOfPayments(yearlyPaidAmount);

            return CalculateStartAmount(
                numberOfYears, 
                payments, 
                yearlyInterestRate, 
                desiredEndAmount,
                dueDateEndOfPeriod,
                isLoan);
        }

        /// <summary>
        /// Calculate the start amount that would be required to receive the desired end amount even when there 
        /// the investment cannot be completely made at the start. 
        /// </summary>
        /// <param name="numberOfYears">Number of years for that investment or loan (can be a fraction of a year).</param>
        /// <param name="payments">The payments.</param>
        /// <param name="yearlyInterestRate">Nominal yearly interest rate:
        /// The effective interest rate should be converted to a nominal interest rate first, here it is assumed that the
        /// DueDateEndOfPeriod determines whether interest is paid (see below). Nominal and effective interest rates are
        /// explained at: https://en.wikipedia.org/wiki/Effective_interest_rate.</param>
        /// <param name="desiredEndAmount">The amount that you wish to have at the end. This amount must be larger than the 
        /// startAmount when an investment is made while it must be smaller than the startAmount when a loan is made.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the year or at the begin of the year.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <returns>The required start amount.</returns>
        /// <exception cref="ArgumentException">Thrown if the number of years is negative or the yearly interest rate is negative.</exception>
        public static decimal CalculateStartAmount(
            decimal numberOfYears, 
            IList<Payment> payments,
            decimal yearlyInterestRate,
            decimal desiredEndAmount,
            bool dueDateEndOfPeriod = true,
            bool isLoan = false)
        {
            // Zero years returns desiredEndAmount itself, because no discounting step runs.
            if (numberOfYears < 0)
            {
                throw new ArgumentException(
                    Resource.NumerOfYearsIsNotAllowedToBeNegativeExceptionMessage, 
                    nameof(numberOfYears));
            }

            if (yearlyInterestRate < 0)
            {
                throw new ArgumentException(
                    Resource.YearlyInterestRateIsNotAllowedToBeNegativeExceptionMessage, 
                    nameof(yearlyInterestRate));
            }

            // This works backwards from the target: first the part year is removed, then the full
            // years from the last one back to the first.
            var (numberOfFullYears, fractionOfYear) = CalculateFullNumberOfYearsAndFractionOfYear(numberOfYears);

            // The running value starts as the target and is discounted step by step into the
            // needed start amount.
            decimal startAmount = desiredEndAmount;

            // When the numberOfYear is a fraction, a part of the first year pricipal and accompanied interest needs 
            // to be neglected.
            decimal yearlyInterestRateMultiplyFactor;
            // The part year is undone first, because in the forward calculation it is the last
            // step. Its payments are those of year numberOfFullYears, just as in
            // CalculateEndAmount.
            if (fractionOfYear > 0)
            {
                decimal paymentsInSpecificYear = CalculatePaymentsInSpecificYear(payments, numberOfFullYears);

                // Simple interest for the part year. For example, a fraction of 0.5 at a rate of
                // 4% gives a factor of 1.02.
                yearlyInterestRateMultiplyFactor = 1 + (fractionOfYear * yearlyInterestRate);
                if (!dueDateEndOfPeriod)
                {
                    // This multiplies the payment by the part-year factor, which is not the same
                    // as the amount the forward step adds for the part year.
                    decimal additionalInterestFromAdditionAmount = paymentsInSpecificYear * yearlyInterestRateMultiplyFactor;
                    if (isLoan)
                    {
                        startAmount += additionalInterestFromAdditionAmount;
                    }
                    else
                    {
                        startAmount -= additionalInterestFromAdditionAmount;
                    }
                }

                // This divides by the same simple factor that the forward step applies in the part
                // year.
                startAmount = startAmount / yearlyInterestRateMultiplyFactor;
            }

            // From here the factor means a full year of compound interest.
            yearlyInterestRateMultiplyFactor = 1 + yearlyInterestRate;
            for (int year = 0; year < numberOfFullYears; year++)
            {
                // Goes through the years from last to first. The year index is numberOfFullYears -
                // year - 1, so payments that hold only for some years are matched to the right
                // year.
                decimal paymentsInCurrentYear = CalculatePaymentsInSpecificYear(payments, numberOfFullYears - year - 1);

                // Remember that for a loan, the additional amounts need to be subtracted instead of added
                if (!isLoan)
                {
                    // The sign is flipped so the step below takes away an investment payment, or
                    // adds back a loan payment, before the year's interest is undone.
                    paymentsInCurrentYear *= -1;
                }

                if (!dueDateEndOfPeriod)
                {
                    // A payment at the start of the year grew by one year of interest in the
                    // forward step, so it is grown the same way before the year is undone.
                    paymentsInCurrentYear *= yearlyInterestRateMultiplyFactor;
                }

                // This reverses one forward year. Forward: B1 = B0(1+r) ± P. For example, B1 = 110
                // with r = 10% and P = 0 gives B0 = 100.
                startAmount = (startAmount + paymentsInCurrentYear) / yearlyInterestRateMultiplyFactor;
            }

            return startAmount;
        }

        /// <summary>
        /// Calculates the minimum number of years for investing a given [yearlyPaidAmount] starting at a given 
        /// [startAmount] with a fixed [yearlyInterestRate] which is enough to reach the [desiredEndAmount].
        /// </summary>
        /// <param name="yearlyPaidAmount">The yearly amount that is paid in or that is repaid at every end of the 
        /// year.</param>
        /// <param name="yearlyInterestRate">
        /// Nominal yearly interest rate:
        /// The effective interest rate should be converted to a nominal interest rate first, here it is assumed that the
        /// DueDateEndOfPeriod determines whether interest is paid (see below). Nominal and effective interest rates are
        /// explained at: https://en.wikipedia.org/wiki/Effective_interest_rate.
        /// </param>
        /// <param name="startAmount">The amount that is invested already or the still to be repaid amount of a loan.</param>
        /// <param name="desiredEndAmount">The amount that you wish to have at the end. This amount must be larger than the 
        /// startAmount when an investment is made while it must be smaller than the startAmount when a loan is made.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the year
        /// or at the begin of the year.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <returns>The calculated number of years.</returns>
        public static decimal CalculateMinimumNumberOfYears(
            decimal yearlyPaidAmount,
            decimal yearlyInterestRate,
            decimal startAmount,
            decimal desiredEndAmount,
            bool dueDateEndOfPeriod = true,
            bool isLoan = false)
        {
            var payments = ConvertYearlyPaidAmountToListOfPayments(yearlyPaidAmount);
            return CalculateMinimumNumberOfYears(
                payments, 
                yearlyInterestRate, 
                startAmount, 
                desiredEndAmount, 
                dueDateEndOfPeriod,
                isLoan);
        }

        /// <summary>
        /// Calculates the minimum number of years for investing a given [yearlyPaidAmount] starting at a given 
        /// [startAmount] with a fixed [yearlyInterestRate] which is enough to reach the [desiredEndAmount].
        /// </summary>
        /// <param name="payments">The payments.</param>
        /// <param name="yearlyInterestRate">
        /// Nominal yearly interest rate:
        /// The effective interest rate should be converted to a nominal interest rate first, here it is assumed that the
        /// DueDateEndOfPeriod determines whether interest is paid (see below). Nominal and effective interest rates are
        /// explained at: https://en.wikipedia.org/wiki/Effective_interest_rate.
        /// </param>
        /// <param name="startAmount">The amount that is invested already or the still to be repaid amount of a loan.</param>
        /// <param name="desiredEndAmount">The amount that you wish to have at the end. This amount must be larger than the 
        /// startAmount when an investment is made while it must be smaller than the startAmount when a loan is made.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the year
        /// or at the begin of the year.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <returns>The calculated number of years.</returns>
        public static decimal CalculateMinimumNumberOfYears(
            IList<Payment> payments,
            decimal yearlyInterestRate,
            decimal startAmount,
            decimal desiredEndAmount,
            bool dueDateEndOfPeriod = true,
            bool isLoan = false)
        {
            // A negative rate is rejected here, even though ApproximateRate can return one.
            if (yearlyInterestRate < 0)
            {
                throw new ArgumentException(
                    Resource.YearlyInterestRateIsNotAllowedToBeNegativeToHaveAnIncreasingAmouontExceptionMessage, 
                    nameof(yearlyInterestRate));
            }

            if (desiredEndAmount < 0)
            {
                throw new ArgumentException(
                    Resource.DesiredEndAmountIsNotAllowedToBeNegativeExceptionMessage, 
                    nameof(desiredEndAmount));
            }

            if (startAmount < 0)
            {
                throw new ArgumentException(
                    Resource.StartAmountIsNotAllowedToBeNegativeExceptionMessage, 
                    nameof(startAmount));
            }
            
            CheckIfAllPaymentsAreNonNegative(payments);

            int numberOfYears = 0;
            // If the start already reaches the target, zero years is enough: for an investment at
            // or above it, for a loan at or below it.
            if ((!isLoan && startAmount >= desiredEndAmount) || (isLoan && startAmount <= desiredEndAmount))
            {
                return numberOfYears;
            }

            // endAmountI_0 holds the balance at the start of the year being tested, and endAmountI
            // holds the balance at its end.
            decimal endAmountI_0 = startAmount;
            decimal endAmountI;
            decimal paymentI;
            decimal relativeTolerance = CalculateRelativeTolerance(desiredEndAmount);
            decimal endAmountFractionOfYear;

            int yearlyIterationNumber = 1;
            // Steps forward one whole year at a time until the target is reached within the year.
            // Each step computes again from year 0, so the cost grows with the square of the
            // number of years.
            while (true)
            {
                // Computes the balance after numberOfYears + 1 whole years, using the same
                // payments and rate as the final answer.
                endAmountI = CalculateEndAmount(numberOfYears + 1, payments, yearlyInterestRate, startAmount, 
                    dueDateEndOfPeriod, isLoan);
                paymentI = CalculatePaymentsInSpecificYear(payments, numberOfYears);
                // For an investment, stop at the first year whose end reaches the target, less
                // half the tolerance.
                if (!isLoan && endAmountI >= desiredEndAmount - (relativeTolerance / 2))
                {
                    break;
                }

                // For a loan with payments at the end of the year, the balance at the start of a
                // year is tested, so the answer is a whole number of years.
                if (isLoan & dueDateEndOfPeriod && endAmountI_0 <= desiredEndAmount + (relativeTolerance / 2))
                {
                    return numberOfYears;
                }

                // For a loan with payments at the start of the year, the first payment of the year
                // clears the balance. The answer is that year plus one day.
                if (isLoan && !dueDateEndOfPeriod && endAmountI_0 - paymentI <= 
                                                                              desiredEndAmount + (relativeTolerance / 2))
                {
                    return numberOfYears + ONE_DAY;
                }

                numberOfYears += 1;
                endAmountI_0 = endAmountI;

                // Throws after MAX_NUMBER_OF_YEARS tries. The parameter name points to that limit,
                // not to an input.
                if (yearlyIterationNumber == MAX_NUMBER_OF_YEARS)
                {
                    throw new ArgumentException(Resource.NoSolutionFoundWithinMaxNumberOfYearsExceptionMessage, nameof(MAX_NUMBER_OF_YEARS));
                }

                yearlyIterationNumber++;
            }

            // The target is reached by the end of this year within the tolerance, so the full year
            // is returned.
            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountI, relativeTolerance))
            {
                return numberOfYears + 1;
            }

            if (dueDateEndOfPeriod)
            {
                // This is the balance just before the end-of-year payment, which is this year's
                // payment taken from the end amount.
                decimal endAmountI_pre = endAmountI - paymentI;

                // If the target is not reached before the payment, only the payment at the end of
                // the year reaches it, so the full year is needed.
                if ((desiredEndAmount) >= endAmountI_pre)
                {
                    return numberOfYears + 1;
                }

                // Otherwise interest inside the year reaches the target earlier, and the part of
                // the year is worked out from the balance at the start of the year.
                var additionalFractionOfYear = CalculateAdditionalFractionOfYear(yearlyInterestRate, desiredEndAmount,
                    endAmountI_0, paymentI, dueDateEndOfPeriod, isLoan);

                return numberOfYears + additionalFractionOfYear;
            }
            else
            {
                // With payments at the start of the year, the balance right after that payment
                // decides whether a part year is enough.
                endAmountFractionOfYear = endAmountI_0 + paymentI;
                if (desiredEndAmount > endAmountFractionOfYear)
                {
                    var additionalFractionOfYear = CalculateAdditionalFractionOfYear(yearlyInterestRate, desiredEndAmount,
                        endAmountI_0, paymentI, dueDateEndOfPeriod, isLoan);

                    return numberOfYears + additionalFractionOfYear;
                }
                else
                {
                    // The payment at the start of the year reaches the target at once, so one day
                    // is returned.
                    return numberOfYears + ONE_DAY;
                }
            }
        }

        /// <summary>
        /// Approximates the yearly paid amount.
        /// </summary>
        /// <param name="numberOfYears">Number of years.</param>
        /// <param name="yearlyInterestRate">The yearly interest rate.</param>
        /// <param name="startAmount">The amount that is invested already or the still to be repaid amount of a loan.</param>
        /// <param name="desiredEndAmount">The amount that you wish to have at the end. This amount must be larger than the 
        /// startAmount when an investment is made while it must be smaller than the startAmount when a loan is made.</param>
        /// <param name="dueDateEndOfPeriod">A flag indicating whether the investment or the loan expires at the end of the year
        /// or at the begin of the year.</param>
        /// <param name="isLoan">A flag indicating whether the calculations are for a loan.</param>
        /// <returns>The approximated payment that are required.</returns>
        public static decimal ApproximateYearlyPaidAmount(
            decimal numberOfYears, 
            decimal yearlyInterestRate, 
            decimal startAmount, 
            decimal desiredEndAmount, 
            bool dueDateEndOfPeriod, 
            bool isLoan)
        {
            // The payment is searched for, not computed directly, so it works with the part-year
            // rules of CalculateEndAmount.
            if (numberOfYears <= 0)
            {
                throw new ArgumentException(Resource.NumerOfYearsNeedsToBeLargerThanZeroExceptionMessage, nameof(numberOfYears));
            }

            if (yearlyInterestRate < 0)
            {
                throw new ArgumentException(Resource.YearlyInterestRateIsNotAllowedToBeNegativeExceptionMessage, nameof(yearlyInterestRate));
            }

            if (desiredEndAmount < 0)
            {
                throw new ArgumentException(Resource.DesiredEndAmountIsNotAllowedToBeNegativeExceptionMessage, nameof(desiredEndAmount));
            }

             if (startAmount < 0)
            {
                throw new ArgumentException(Resource.StartAmountIsNotAllowedToBeNegativeExceptionMessage, nameof(startAmount));
            }

            // The end amount with no payments tells whether any payment of zero or more can reach
            // the target.
            var endAmountWithoutPayment = CalculateEndAmount(
                numberOfYears, 
                0, 
                yearlyInterestRate, 
                startAmount,
                dueDateEndOfPeriod,
                isLoan);
            
            // Payments can only move the end amount one way: up for an investment, down for a
            // loan. A target on the other side cannot be reached.
            if ((!isLoan && desiredEndAmount < endAmountWithoutPayment) || (isLoan && desiredEndAmount > endAmountWithoutPayment))
            {
                throw new ArgumentException(Resource.AlreadyWithoutPaymentsTooLargeOrTooSmallEndAmountExceptionMessage);
            }

            decimal relativeTolerance = CalculateRelativeTolerance(desiredEndAmount);
            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountWithoutPayment, relativeTolerance))
            {
                return 0;
            }

            // The search starts at a payment of 1000, the same number as MAX_NUMBER_OF_YEARS,
            // which is used here as a starting value.
            decimal paymentMax = MAX_NUMBER_OF_YEARS;
            decimal endAmountPayMax = CalculateEndAmount(
                numberOfYears, 
                paymentMax, 
                yearlyInterestRate, 
                startAmount,
                dueDateEndOfPeriod,
                isLoan);
            
            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountPayMax, relativeTolerance))
            {
                return MAX_NUMBER_OF_YEARS;
            }

            // Two test payments are kept: paymentAlpha with endAmountPayMax, and endAmountAlpha
            // with endAmount. Despite its name, endAmountAlpha holds a payment. The loops below
            // widen or narrow them until the target lies between their end amounts.
            decimal paymentAlpha = MAX_NUMBER_OF_YEARS;
            decimal endAmountAlpha;
            if ((!isLoan && endAmountPayMax < desiredEndAmount) || (isLoan && endAmountPayMax > desiredEndAmount))
            {
                // If 1000 is too small the second guess is 2000, otherwise it is 500.
                endAmountAlpha = paymentAlpha * 2;
            }
            else
            {
                endAmountAlpha = paymentAlpha / 2;
            }

            decimal endAmount = CalculateEndAmount(
                numberOfYears, 
                endAmountAlpha, 
                yearlyInterestRate, 
                startAmount,
                dueDateEndOfPeriod,
                isLoan);

            // While both guesses fall short of the target, the larger guess is multiplied by 4.
            while ((!isLoan && endAmountPayMax < desiredEndAmount && endAmount < desiredEndAmount) || 
                   (isLoan && endAmountPayMax > desiredEndAmount && endAmount > desiredEndAmount))
            {
                if (paymentAlpha < endAmountAlpha)
                {
                    endAmountPayMax = CalculateNewPaymentAndCorrespondingEndAmount(
                        numberOfYears,
                        ref paymentAlpha,
                        startAmount,
                        yearlyInterestRate,
                        FACTOR_4,
                        dueDateEndOfPeriod,
                        isLoan);
                }
                else
                {
                    endAmount = CalculateNewPaymentAndCorrespondingEndAmount(
                        numberOfYears,
                        ref endAmountAlpha,
                        startAmount,
                        yearlyInterestRate,
                        FACTOR_4,
                        dueDateEndOfPeriod,
                        isLoan);
                }

                // Only paymentAlpha is checked against the limit, so growth of endAmountAlpha
                // alone is not capped here.
                if (paymentAlpha > TenToThePowerOfTen)
                {
                    throw new ArgumentException(Resource.ValueLargerThanUpperLimitExceptionMessage, nameof(paymentAlpha));
                }
            }

            // While both guesses go past the target, the guess with the smaller end amount is
            // multiplied by 0.25.
            while ((!isLoan && (endAmountPayMax > desiredEndAmount && endAmount > desiredEndAmount)) || (isLoan && (endAmountPayMax < desiredEndAmount && endAmount < desiredEndAmount)))
            {
                if (endAmountPayMax < endAmount)
                {
                    endAmount = CalculateNewPaymentAndCorrespondingEndAmount(
                        numberOfYears,
                        ref endAmountAlpha,
                        startAmount,
                        yearlyInterestRate,
                        FACTOR_0_25,
                        dueDateEndOfPeriod,
                        isLoan);
                }
                else
                {
                    endAmountPayMax = CalculateNewPaymentAndCorrespondingEndAmount(
                        numberOfYears,
                        ref paymentAlpha,
                        startAmount,
                        yearlyInterestRate,
                        FACTOR_0_25,
                        dueDateEndOfPeriod,
                        isLoan);
                }

                // Throws once paymentAlpha falls below 1e-10.
                if (paymentAlpha < TenToThePowerOfMinusTen)
                {
                    throw new ArgumentException(Resource.ValueSmallerThanLowerLimitExceptionMessage, nameof(paymentAlpha));
                }
            }

            // One of the two guesses may already be within the tolerance, which saves the
            // bisection.
            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountPayMax, relativeTolerance))
            {
                return paymentAlpha;
            }

            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmount, relativeTolerance))
            {
                return endAmountAlpha;
            }

            (decimal lowerBound, decimal upperBound) =
                paymentAlpha < endAmountAlpha
                ? (paymentAlpha, endAmountAlpha)
                : (endAmountAlpha, paymentAlpha);

            // Bisection between the two payments. For an investment a larger payment gives a
            // larger end amount, and for a loan a smaller one. shouldMoveUpperBound follows that
            // direction.
            return ApproximateWithBisection(
                lowerBound,
                upperBound,
                desiredEndAmount,
                relativeTolerance: CalculateRelativeTolerance(desiredEndAmount),
                calculateEndAmount: (paymentApproximation) => CalculateEndAmount(
                    numberOfYears,
                    paymentApproximation,
                    yearlyInterestRate,
                    startAmount,
                    dueDateEndOfPeriod,
                    isLoan),
                shouldMoveUpperBound: (endAmountApproximation) =>
                    (!isLoan && endAmountApproximation > desiredEndAmount) || (isLoan && endAmountApproximation < desiredEndAmount),
                calculateBoundsTolerance: (paymentApproximation) => DecimalAccuracy * paymentApproximation,
                boundsToleranceParameterName: "relativeTolerancePayment",
                returnMidpointIfBoundsAreTooClose: false);
        }

        private static void CheckIfAllPaymentsAreNonNegative(IEnumerable<Payment> payments)
        {
            // Enumerates payments directly, so a null list throws before the amount checks.
            if (payments.Any(p => p.Amount < 0))
            {
                throw new ArgumentException(
                    Resource.NegativePaymentExceptionMessage, 
                    nameof(payments));
            }
        }

        /// <summary>
        /// Scales the rate in place and returns the new end amount, so the caller keeps each rate
        /// paired with its end amount.
        /// </summary>
        private static decimal CalculateNewRateAndCorrespondingEndAmount(
            decimal numberOfYears, 
            IList<Payment> payments,
            decimal startAmount,
            ref decimal rate, 
            decimal multiplicationFactorRate,
            bool dueDateEndOfPeriod,
            bool isLoan)
        {
            rate = rate * multiplicationFactorRate;
            return CalculateEndAmount(
                numberOfYears,
                payments,
                rate,
                startAmount,
                dueDateEndOfPeriod,
                isLoan);
        }

        /// <summary>
        /// The same as the rate version, but scales a single yearly payment.
        /// </summary>
        private static decimal CalculateNewPaymentAndCorrespondingEndAmount(
            decimal numberOfYears,
            ref decimal payment,
            decimal startAmount,
            decimal rate,
            decimal multiplicationFactorPayment,
            bool dueDateEndOfPeriod,
            bool isLoan)
        {
            payment = payment * multiplicationFactorPayment;
            return CalculateEndAmount(
                numberOfYears,
                payment,
                rate,
                startAmount,
                dueDateEndOfPeriod,
                isLoan);
        }

        private static decimal ApproximatePositiveRate(
            decimal numberOfYears,
            IList<Payment> payments,
            decimal startAmount,
            decimal desiredEndAmount,
            bool dueDateEndOfPeriod,
            bool isLoan,
            decimal guessedRate,
            decimal relativeTolerancePositive,
            decimal endAmountWithZeroRate)
        {
            // A rate of 0 already meets the target within the tolerance.
            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountWithZeroRate, relativeTolerancePositive))
            {
                return 0;
            }

            // A zero guess cannot be widened or narrowed by multiplying, so 10% is used instead.
            if (guessedRate == 0)
            {
                guessedRate = DEFAULT_YEARLY_INTEREST_RATE;
            }

            decimal endAmountGuessedRate = CalculateEndAmount(
                numberOfYears, 
                payments,
                guessedRate, 
                startAmount,
                dueDateEndOfPeriod, 
                isLoan);

            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountGuessedRate, relativeTolerancePositive))
            {
                return guessedRate;
            }

            decimal rateAlpha = guessedRate;
            // The second rate is twice the guess if the guess falls short, or half the guess
            // otherwise. The loops below assume a higher rate gives a higher end amount.
            decimal rateOmega = endAmountGuessedRate < desiredEndAmount ? rateAlpha * FACTOR_2 : rateAlpha / FACTOR_2;

            decimal endAmount = CalculateEndAmount(
                numberOfYears,
                payments,
                rateOmega,
                startAmount,
                dueDateEndOfPeriod,
                isLoan);

            // While both rates fall short, the larger one is multiplied by 4 until one of them
            // passes the target.
            while (endAmountGuessedRate < desiredEndAmount && endAmount < desiredEndAmount)
            {
                if (rateAlpha < rateOmega)
                {
                    endAmountGuessedRate = CalculateNewRateAndCorrespondingEndAmount(
                        numberOfYears,
                        payments,
                        startAmount,
                        ref rateAlpha,
                        FACTOR_4,
                        dueDateEndOfPeriod,
                        isLoan);
                }
                else
                {
                    endAmount = CalculateNewRateAndCorrespondingEndAmount(
                        numberOfYears,
                        payments,
                        startAmount,
                        ref rateOmega,
                        FACTOR_4,
                        dueDateEndOfPeriod,
                        isLoan);
                }

                if (rateAlpha > TenToThePowerOfTen)
                {
                    throw new ArgumentException(Resource.ValueLargerThanUpperLimitExceptionMessage, nameof(rateAlpha));
                }
            }

            // While both rates go past, the smaller one is multiplied by 0.25. Both stay above 0,
            // and the target is not below the 0% end amount.
            while (endAmountGuessedRate > desiredEndAmount && endAmount > desiredEndAmount)
            {
                if (rateAlpha < rateOmega)
                {
                    endAmount = CalculateNewRateAndCorrespondingEndAmount(
                        numberOfYears,
                        payments,
                        startAmount,
                        ref rateOmega,
                        FACTOR_0_25,
                        dueDateEndOfPeriod,
                        isLoan);
                }
                else
                {
                    endAmountGuessedRate = CalculateNewRateAndCorrespondingEndAmount(
                        numberOfYears,
                        payments,
                        startAmount,
                        ref rateAlpha,
                        FACTOR_0_25,
                        dueDateEndOfPeriod,
                        isLoan);
                }

                // Throws once rateAlpha falls below 1e-10.
                if (rateAlpha < TenToThePowerOfMinusTen)
                {
                    throw new ArgumentException(Resource.ValueSmallerThanLowerLimitExceptionMessage, nameof(rateAlpha));
                }
            }

            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountGuessedRate, relativeTolerancePositive))
            {
                return rateAlpha;
            }

            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmount, relativeTolerancePositive))
            {
                return rateOmega;
            }

            // Bisection between a rate that falls short and a rate that goes past. If the end
            // amounts are equal, the two bounds stay in the order they came in.
            var (lowerBound, upperBound) =
                rateAlpha < rateOmega
                ? (rateAlpha, rateOmega)
                : (rateOmega, rateAlpha);

            return ApproximateWithBisection(
                lowerBound,
                upperBound,
                desiredEndAmount,
                relativeTolerance: relativeTolerancePositive,
                calculateEndAmount: (rateApproximation) => CalculateEndAmount(
                    numberOfYears,
                    payments,
                    rateApproximation,
                    startAmount,
                    dueDateEndOfPeriod,
                    isLoan),
                shouldMoveUpperBound: (endAmountApproximation) => endAmountApproximation > desiredEndAmount,
                calculateBoundsTolerance: (rateApproximation) => DecimalAccuracy * rateApproximation,
                boundsToleranceParameterName: nameof(relativeTolerancePositive),
                returnMidpointIfBoundsAreTooClose: false);
        }

        /// <summary>
        /// Used when the 0% end amount already goes past the target. The rate is searched between a
        /// negative rate and 0.
        /// </summary>
        private static decimal ApproximateNegativeRate(
            decimal numberOfYears,
            IList<Payment> payments,
            decimal startAmount,
            decimal desiredEndAmount,
            bool dueDateEndOfPeriod,
            bool isLoan,
            decimal guessedRate,
            decimal relativeToleranceNegative)
        {
            // The upper bound stays at 0%, which is known to go past the target.
            decimal rateOmega = default;
            // The size of the guess is made negative. For example, a guess of 0.1 starts at -0.1.
            decimal rateAlpha = -(guessedRate == 0 ? DEFAULT_YEARLY_INTEREST_RATE : guessedRate);

            var endAmountWithNegativeRate = CalculateEndAmount(
                numberOfYears,
                payments,
                rateAlpha,
                startAmount,
                dueDateEndOfPeriod,
                isLoan);
            
            // Doubles the negative rate until the end amount no longer goes past the target,
            // stopping at -0.99. For example: -0.1, -0.2, -0.4, -0.8, -0.99.
            while (endAmountWithNegativeRate > desiredEndAmount && rateAlpha > NEGATIVE_MIN_RATE)
            {
                rateAlpha =
                    Math.Max(
                        rateAlpha * FACTOR_2,
                        NEGATIVE_MIN_RATE);

                endAmountWithNegativeRate = CalculateEndAmount(
                    numberOfYears,
                    payments,
                    rateAlpha,
                    startAmount,
                    dueDateEndOfPeriod,
                    isLoan);
            }

            // Even -0.99 still goes past the target. -0.99 is returned as the closest rate
            // allowed, not as a solution.
            if (endAmountWithNegativeRate > desiredEndAmount)
            {
                return rateAlpha;
            }

            if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountWithNegativeRate, relativeToleranceNegative))
            {
                return rateAlpha;
            }

            // The bound tolerance here is a fixed 1e-20, not one scaled by the rate, because the
            // rate can be near 0. If the bounds meet, the midpoint is returned instead of
            // throwing.
            return ApproximateWithBisection(
                rateAlpha,
                rateOmega,
                desiredEndAmount,
                relativeToleranceNegative,
                calculateEndAmount: (rateMid) => CalculateEndAmount(
                    numberOfYears,
                    payments,
                    rateMid,
                    startAmount,
                    dueDateEndOfPeriod,
                    isLoan),
                shouldMoveUpperBound: (endAmountMid) => endAmountMid > desiredEndAmount,
                calculateBoundsTolerance: (_) => DecimalAccuracy,
                boundsToleranceParameterName: nameof(relativeToleranceNegative),
                returnMidpointIfBoundsAreTooClose: true);
        }

        /// <summary>
        /// Shared bisection. calculateEndAmount must move one way across the bounds, and
        /// shouldMoveUpperBound says which half holds the target. It returns the first midpoint
        /// within relativeTolerance.
        /// </summary>
        private static decimal ApproximateWithBisection(
            decimal lowerBound,
            decimal upperBound,
            decimal desiredEndAmount,
            decimal relativeTolerance,
            Func<decimal, decimal> calculateEndAmount,
            Func<decimal, bool> shouldMoveUpperBound,
            Func<decimal, decimal> calculateBoundsTolerance,
            string boundsToleranceParameterName,
            bool returnMidpointIfBoundsAreTooClose
            )
        {
            int i = 0;
            // We have a check in rateAlpha = rateOmega, but there can still be a cycle
            // where distance between bounds drops to some small value, and then drops even lower
            // but with fewer decimal places, thus ending on rateAlpha = rateOmega
            //
            // Eg, (0.010000000000000000000 and 0.010000000000000000099) -> (0.01 and 0.0100000000000001)
            // This could be fixed by doing the calculations in double and then converting to decimal
            // as the last step, but it seems very unnecessary
            while (i < MAX_BISECTION_ITERATIONS)
            {
                ++i;
                // Bisection method approximation end
                decimal midpoint = (upperBound + lowerBound) / FACTOR_2;

                decimal endAmountAtMidpoint = calculateEndAmount(midpoint);
                // Accuracy is checked on the end amount before the bounds change, so an exact
                // midpoint is returned at once.
                if (CheckIfAccuracyIsReached(desiredEndAmount, endAmountAtMidpoint, relativeTolerance))
                {
                    return midpoint;
                }

                if (shouldMoveUpperBound(endAmountAtMidpoint))
                {
                    upperBound = midpoint;
                }
                else
                {
                    lowerBound = midpoint;
                }

                // The bound tolerance is measured at the new midpoint, so the callers can scale it
                // with the size of the rate or payment.
                decimal boundsTolerance = calculateBoundsTolerance(midpoint);
                if (Math.Abs(upperBound - lowerBound) < boundsTolerance)
                {
                    if (returnMidpointIfBoundsAreTooClose)
                    {
                        return (upperBound + lowerBound) / FACTOR_2;
                    }
                    
                    // When the bounds meet without reaching the target accuracy, this throws
                    // unless the caller asked for the midpoint instead.
                    throw new ArgumentException(
                        Resource.TheTwoBoundsAreTooCloseExceptionMessage, 
                        boundsToleranceParameterName);
                }
            }
            
            // In theory we should never get here since program should return during the iterations
            string exParamName = nameof(MAX_BISECTION_ITERATIONS);
            throw new ArgumentException(
                Resource.NoSolutionFoundWithinMaxBisectionIterationsExceptionMessage, 
                exParamName);
        }

        private static bool CheckIfAccuracyIsReached(decimal desiredEndAmount, decimal endAmountApproximation, decimal tolerance)
        {
            // A strict less-than: a difference exactly equal to the tolerance does not count as
            // reached.
            return Math.Abs(endAmountApproximation - desiredEndAmount) < tolerance;
        }

        private static List<Payment> ConvertYearlyPaidAmountToListOfPayments(decimal yearlyPaidAmount)
        {
            return new List<Payment>
            {
                new Payment
                {
                    Amount = yearlyPaidAmount
                }
            };
        }

        /// <summary>
        /// Sums every payment whose year range holds this year. A missing start or end leaves that
        /// side open. A year that no payment covers sums to 0.
        /// </summary>
        private static decimal CalculatePaymentsInSpecificYear(IEnumerable<Payment> payments, int year)
        {
            return payments
                .Where(p =>
                    (!p.RelativeYearFrom.HasValue || p.RelativeYearFrom.Value <= year)
                    && (!p.RelativeYearTo.HasValue || p.RelativeYearTo.Value >= year))
                .Sum(p => p.Amount);
        }

        // Fractions of the year count for fractions of that year
        private static (int NumberOfWholeYears, decimal FractionOfYear)
            CalculateFullNumberOfYearsAndFractionOfYear(decimal numberOfYears)
        {
            // Floor on a non-negative value drops the fraction. A value above int.MaxValue makes
            // the int cast overflow.
            int numberOfFullYears = (int)Math.Floor(numberOfYears);
            decimal fractionOfYear = numberOfYears - numberOfFullYears;

            return (numberOfFullYears, fractionOfYear);
        }

        private static decimal CalculateAdditionalAmountFromFractionOfYear(
            decimal yearlyInterestRate,
            bool dueDateEndOfPeriod,
            bool isLoan,
            decimal endAmountOld,
            decimal paymentsInCurrentYear,
            decimal fractionOfYear)
        {
            // Called only for a fraction strictly between 0 and 1. Whole years have to be handled
            // before this call.
            if (fractionOfYear <= 0 || fractionOfYear >= 1)
            {
                throw new ArgumentException(Resource.NotAFractionExceptionMessage, nameof(fractionOfYear));
            }

            // Additional amount adjusted by a factor that describes what part of the new year it covers
            decimal additionalEndAmount = endAmountOld;
            // With payments at the start of the year, the payment is booked before the part-year
            // interest, so it earns interest too.
            if (!dueDateEndOfPeriod)
            {
                additionalEndAmount = AddOrSubtractAmountDependingOnIsLoan(additionalEndAmount, paymentsInCurrentYear, isLoan);
            }

            // Simple interest for the part year. For example, a balance of 1000 at 6% over 0.5 of
            // a year gives 30.
            additionalEndAmount *= fractionOfYear * yearlyInterestRate;

            if (dueDateEndOfPeriod)
            {
                // With payments at the end of the year, only the interest counts, because the
                // year's payment falls after the end of the part year.
                return additionalEndAmount;
            }

            // The payment itself is booked after its interest, so the result is the change to add
            // to the balance.
            additionalEndAmount = AddOrSubtractAmountDependingOnIsLoan(
                additionalEndAmount,
                paymentsInCurrentYear, 
                isLoan);

            return additionalEndAmount;
        }

        /// <summary>
        /// Determines the addition or subtraction of an amount to a current amount.
        /// </summary>
        /// <param name="currentAmount">The current amount.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="isLoan">A flag whether the current amount is subtracted from the given amount (which is the case for a loan).</param>
        /// <returns></returns>
        private static decimal AddOrSubtractAmountDependingOnIsLoan(decimal currentAmount, decimal amount, bool isLoan)
        {
            if (isLoan)
            {
                currentAmount -= amount;
            }
            else
            {
                currentAmount += amount;
            }

            return currentAmount;
        }

        /// <summary>
        /// Scales the tolerance to the size of the target. Targets at or below 1e-10 keep the
        /// absolute 1e-13, so a target of 0 still has a tolerance above zero.
        /// </summary>
        private static decimal CalculateRelativeTolerance(decimal comparedAmount)
        {
            decimal relativeTolerance = AbsoluteTolerance;
            decimal absComparedAmount = Math.Abs(comparedAmount);
            if (absComparedAmount > TenToThePowerOfMinusTen)
            {
                relativeTolerance *= absComparedAmount;
            }

            return relativeTolerance;
        }

        /// <summary>
        /// Calculate an optional additional fraction of a year. This is done to determine the precise time of a year
        /// at which the desired amount is reached. The starting point is an known loan balance 
        /// 'endAmountAtBeginOfYear' and paymentsInCurrentYear that will lead to the desired end amount on a point of 
        /// the year that is not the exact end of the year. (X: additional fraction of a year, Y: fraction of a year based on
        /// endAmountX and pmX that lead to the desired end amount)
        /// (Y - X) * YearlyInterestRate * (endAmountX + pmX) + endAmountX = DesiredEndAmount
        /// This can be rewritten to make X dependent of all other factors.
        /// </summary>
        private static decimal CalculateAdditionalFractionOfYear(
            decimal yearlyInterestRate,
            decimal desiredEndAmount,
            decimal endAmountAtBeginOfYear,
            decimal paymentsInCurrentYear,
            bool dueDateEndOfPeriod,
            bool isLoan)
        {
            // Solves simple part-year interest for the time: X = (target - start) / (start ×
            // rate). With payments at the start of the year, the start balance includes the
            // payment.
            decimal numerator = desiredEndAmount - endAmountAtBeginOfYear;
            decimal denominator = endAmountAtBeginOfYear;

            if (!dueDateEndOfPeriod)
            {
                if (isLoan)
                {
                    numerator += paymentsInCurrentYear;
                    denominator -= paymentsInCurrentYear;
                }
                else
                {
                    numerator -= paymentsInCurrentYear;
                    denominator += paymentsInCurrentYear;
                }
            }

            denominator *= yearlyInterestRate;

            // A zero rate or balance gives no interest growth, so the result is 0 instead of
            // dividing by zero.
            if (Math.Abs(denominator) < AbsoluteTolerance)
            {
                return 0;
            }

            decimal additionalFractionOfYear = numerator / denominator;
            // An answer outside (0, 1) is not a part of a year. The result is 0, so the caller
            // returns whole years only.
            if (additionalFractionOfYear <= 0 || additionalFractionOfYear >= 1)
            {
                return 0;
            }


            return additionalFractionOfYear;
        }
    }
}
