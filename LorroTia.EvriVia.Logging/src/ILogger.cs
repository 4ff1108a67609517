namespace LorroTia.EvriVia.Logging
{
    using System;

    /// <summary>
    /// A named logger with the shape of log4net's ILog, plus object dumps and performance entries.
    /// </summary>
    public interface ILogger
    {
        bool IsDebugEnabled { get; }

        bool IsInfoEnabled { get; }

        bool IsWarnEnabled { get; }

        bool IsErrorEnabled { get; }

        bool IsFatalEnabled { get; }

        void Debug(object message);

        void Debug(object message, Exception exception);

        void DebugFormat(string format, params object[] args);

        void DebugFormat(IFormatProvider provider, string format, params object[] args);

        void Info(object message);

        void Info(object message, Exception exception);

        void InfoFormat(string format, params object[] args);

        void InfoFormat(IFormatProvider provider, string format, params object[] args);

        void Warn(object message);

        void Warn(object message, Exception exception);

        void WarnFormat(string format, params object[] args);

        void WarnFormat(IFormatProvider provider, string format, params object[] args);

        void Error(object message);

        void Error(object message, Exception exception);

        void ErrorFormat(string format, params object[] args);

        void ErrorFormat(IFormatProvider provider, string format, params object[] args);

        void Fatal(object message);

        void Fatal(object message, Exception exception);

        void FatalFormat(string format, params object[] args);

        void FatalFormat(IFormatProvider provider, string format, params object[] args);

        /// <summary>
        /// Logs the message as an error, followed by the public properties of the object.
        /// </summary>
        void ErrorDumpObject(object message, object objectToDump, Exception exception);

        /// <summary>
        /// Logs the message as a warning, followed by the public properties of the object.
        /// </summary>
        void WarnDumpObject(object message, object objectToDump, Exception exception);

        /// <summary>
        /// Records how long something took in the performance log.
        /// </summary>
        void Performance(string message, TimeSpan duration);

        /// <summary>
        /// Starts a stopwatch; disposing the result records the elapsed time with the message.
        /// </summary>
        IDisposable PerformanceTime(string message);
    }
}
