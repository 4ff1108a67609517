namespace LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Logic
{
    using System;
    using System.Globalization;
    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
    using LorroTia.EvriVia.UtilitiesStandard.Logging;

    /// <summary>
    /// Reports the problems of one read both to the technical log (English text from the format)
    /// and to the caller's error logger, if any (the user's message).
    /// </summary>
    public class DataModelSerializerErrorHandler
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DataModelSerializerErrorHandler));

        private readonly IDeserializeErrorLogger errorLogger;

        public DataModelSerializerErrorHandler(IDeserializeErrorLogger errorLogger)
        {
            this.errorLogger = errorLogger;
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so the caller decides where to throw.
        /// </summary>
        public Exception LogErrorAndCreateException(string errorMessage, string logFormat, params object[] args)
        {
            return this.LogErrorExceptionAndCreateException(errorMessage, null, logFormat, args);
        }

        public Exception LogErrorExceptionAndCreateException(string errorMessage, Exception exception, string logFormat, params object[] args)
        {
            // The log text is formatted with the invariant culture from logFormat; errorMessage
            // goes to the caller's logger and into the exception unchanged. Without an error
            // logger, only the technical log and the exception carry the error.
            Logger.Error(string.Format(CultureInfo.InvariantCulture, logFormat, args), exception);
            this.errorLogger?.LogError(errorMessage);
            return new SerializeException(errorMessage, exception);
        }

        /// <summary>
        /// Warnings are only reported, never thrown, so the read goes on past the value.
        /// </summary>
        public void Warn(object dataObject, PropertyInfo property, string warningMessage, string logFormat, params object[] args)
        {
            this.WarnException(dataObject, property, warningMessage, null, logFormat, args);
        }

        public void WarnException(object dataObject, PropertyInfo property, string warningMessage, Exception exception, string logFormat, params object[] args)
        {
            Logger.Warn(string.Format(CultureInfo.InvariantCulture, logFormat, args), exception);
            // A null property reports the warning with a null reflected property instead of
            // failing.
            this.errorLogger?.LogWarning(dataObject, property?.Property, warningMessage);
        }
    }
}
