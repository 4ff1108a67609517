namespace LorroTia.EvriVia.Math
{
    using System.Globalization;
    using System.Resources;

    /// <summary>The exception messages of <see cref="Financial"/>, read from Resource.resx.</summary>
    internal static class Resource
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ??= new ResourceManager("LorroTia.EvriVia.Math.Resource", typeof(Resource).Assembly);

        internal static CultureInfo Culture { get; set; }

        /// <summary>Looks up a localized string similar to Even without payments the end amount is already larger or smaller than the desired end amount.</summary>
        internal static string AlreadyWithoutPaymentsTooLargeOrTooSmallEndAmountExceptionMessage => ResourceManager.GetString("AlreadyWithoutPaymentsTooLargeOrTooSmallEndAmountExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The desired end amount must not be negative.</summary>
        internal static string DesiredEndAmountIsNotAllowedToBeNegativeExceptionMessage => ResourceManager.GetString("DesiredEndAmountIsNotAllowedToBeNegativeExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The payment must not be negative.</summary>
        internal static string NegativePaymentExceptionMessage => ResourceManager.GetString("NegativePaymentExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to No solution was found within the maximum number of bisection iterations.</summary>
        internal static string NoSolutionFoundWithinMaxBisectionIterationsExceptionMessage => ResourceManager.GetString("NoSolutionFoundWithinMaxBisectionIterationsExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to No solution was found within the maximum number of years.</summary>
        internal static string NoSolutionFoundWithinMaxNumberOfYearsExceptionMessage => ResourceManager.GetString("NoSolutionFoundWithinMaxNumberOfYearsExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The value must be a fraction between 0 and 1.</summary>
        internal static string NotAFractionExceptionMessage => ResourceManager.GetString("NotAFractionExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The number of years must not be negative.</summary>
        internal static string NumerOfYearsIsNotAllowedToBeNegativeExceptionMessage => ResourceManager.GetString("NumerOfYearsIsNotAllowedToBeNegativeExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The number of years must be larger than zero.</summary>
        internal static string NumerOfYearsNeedsToBeLargerThanZeroExceptionMessage => ResourceManager.GetString("NumerOfYearsNeedsToBeLargerThanZeroExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The start amount must not be negative.</summary>
        internal static string StartAmountIsNotAllowedToBeNegativeExceptionMessage => ResourceManager.GetString("StartAmountIsNotAllowedToBeNegativeExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The two bounds are too close to each other.</summary>
        internal static string TheTwoBoundsAreTooCloseExceptionMessage => ResourceManager.GetString("TheTwoBoundsAreTooCloseExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The value is larger than the upper limit.</summary>
        internal static string ValueLargerThanUpperLimitExceptionMessage => ResourceManager.GetString("ValueLargerThanUpperLimitExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The value is smaller than the lower limit.</summary>
        internal static string ValueSmallerThanLowerLimitExceptionMessage => ResourceManager.GetString("ValueSmallerThanLowerLimitExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The yearly interest rate must not be negative.</summary>
        internal static string YearlyInterestRateIsNotAllowedToBeNegativeExceptionMessage => ResourceManager.GetString("YearlyInterestRateIsNotAllowedToBeNegativeExceptionMessage", Culture);

        /// <summary>Looks up a localized string similar to The yearly interest rate must not be negative for the amount to increase.</summary>
        internal static string YearlyInterestRateIsNotAllowedToBeNegativeToHaveAnIncreasingAmouontExceptionMessage => ResourceManager.GetString("YearlyInterestRateIsNotAllowedToBeNegativeToHaveAnIncreasingAmouontExceptionMessage", Culture);
    }
}
