namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Strongly typed access to the texts of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager =>
            resourceManager ?? (resourceManager = new ResourceManager("LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Properties.Resources", typeof(Resources).Assembly));

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        /// Looks up a localized string similar to Interest rate calculator (standard)
        /// </summary>
        internal static string DataProcessorNameDefault => ResourceManager.GetString("DataProcessorNameDefault", Culture);

        /// <summary>
        /// Looks up a localized string similar to The unit of the periodic payment gives an invalid number of days.
        /// </summary>
        internal static string ExceptionTextInvalidDayOfPeriodicPayment => ResourceManager.GetString("ExceptionTextInvalidDayOfPeriodicPayment", Culture);

        /// <summary>
        /// Looks up a localized string similar to The interest rate {0} lies outside the range {1} to {2}.
        /// </summary>
        internal static string ExceptionTextOutOfRange => ResourceManager.GetString("ExceptionTextOutOfRange", Culture);

        /// <summary>
        /// Looks up a localized string similar to The duration must not be less than 0.
        /// </summary>
        internal static string ExceptionTextZeroLengthOfDurationException => ResourceManager.GetString("ExceptionTextZeroLengthOfDurationException", Culture);

        /// <summary>
        /// Looks up a localized string similar to Interest rate calculator
        /// </summary>
        internal static string InRtReportingLogicName => ResourceManager.GetString("InRtReportingLogicName", Culture);
    }
}
