namespace LorroTia.EvriVia.Logging
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Text;
    using LorroTia.EvriVia.Logging.Appender;
    using LorroTia.EvriVia.Logging.PerformanceLogging;
    using log4net;

    /// <summary>
    /// ILogger over a log4net ILog.
    /// </summary>
    internal sealed class Logger : ILogger
    {
        private readonly ILog log;

        public Logger(ILog log)
        {
            this.log = log;
        }

        public bool IsDebugEnabled => this.log.IsDebugEnabled;

        public bool IsInfoEnabled => this.log.IsInfoEnabled;

        public bool IsWarnEnabled => this.log.IsWarnEnabled;

        public bool IsErrorEnabled => this.log.IsErrorEnabled;

        public bool IsFatalEnabled => this.log.IsFatalEnabled;

        public void Debug(object message) => this.log.Debug(message);

        public void Debug(object message, Exception exception) => this.log.Debug(message, exception);

        /// <summary>
        /// The invariant culture makes numbers and dates format the same on every machine.
        /// </summary>
        public void DebugFormat(string format, params object[] args) => this.log.DebugFormat(CultureInfo.InvariantCulture, format, args);

        public void DebugFormat(IFormatProvider provider, string format, params object[] args) => this.log.DebugFormat(provider, format, args);

        public void Info(object message) => this.log.Info(message);

        public void Info(object message, Exception exception) => this.log.Info(message, exception);

        public void InfoFormat(string format, params object[] args) => this.log.InfoFormat(CultureInfo.InvariantCulture, format, args);

        public void InfoFormat(IFormatProvider provider, string format, params object[] args) => this.log.InfoFormat(provider, format, args);

        public void Warn(object message) => this.log.Warn(message);

        public void Warn(object message, Exception exception) => this.log.Warn(message, exception);

        public void WarnFormat(string format, params object[] args) => this.log.WarnFormat(CultureInfo.InvariantCulture, format, args);

        public void WarnFormat(IFormatProvider provider, string format, params object[] args) => this.log.WarnFormat(provider, format, args);

        public void Error(object message) => this.log.Error(message);

        public void Error(object message, Exception exception) => this.log.Error(message, exception);

        public void ErrorFormat(string format, params object[] args) => this.log.ErrorFormat(CultureInfo.InvariantCulture, format, args);

        public void ErrorFormat(IFormatProvider provider, string format, params object[] args) => this.log.ErrorFormat(provider, format, args);

        public void Fatal(object message) => this.log.Fatal(message);

        public void Fatal(object message, Exception exception) => this.log.Fatal(message, exception);

        public void FatalFormat(string format, params object[] args) => this.log.FatalFormat(CultureInfo.InvariantCulture, format, args);

        public void FatalFormat(IFormatProvider provider, string format, params object[] args) => this.log.FatalFormat(provider, format, args);

        public void ErrorDumpObject(object message, object objectToDump, Exception exception)
        {
            // The check skips the reflection dump when the error would be dropped anyway.
            if (this.log.IsErrorEnabled)
            {
                // String concatenation treats a null message as empty, so the text then starts
                // with the newline.
                this.log.Error(message + Environment.NewLine + DumpObject(objectToDump), exception);
            }
        }

        public void WarnDumpObject(object message, object objectToDump, Exception exception)
        {
            // As with errors, the dump is built only when warnings are enabled.
            if (this.log.IsWarnEnabled)
            {
                this.log.Warn(message + Environment.NewLine + DumpObject(objectToDump), exception);
            }
        }

        public void Performance(string message, TimeSpan duration)
        {
            // The cast cuts the milliseconds off instead of rounding: 12.9 ms gives "12 ms". The
            // message goes directly before the number, so the caller supplies any separator.
            string text = string.Format(CultureInfo.InvariantCulture, "{0}{1} ms", message, (long)duration.TotalMilliseconds);
            // The entry goes to the normal log at debug level, and also to the performance
            // appender, which keeps it only while enabled.
            this.log.Debug(text);
            PerformanceLogAppender.Default.Add(this.log.Logger.Name, text);
        }

        public IDisposable PerformanceTime(string message)
        {
            // Dispose the result, for example with a using block; a timer that is never disposed
            // records nothing.
            return new PerformanceTimer(this, message);
        }

        /// <summary>
        /// One line per readable public property, "Name: value"; collections give their item count,
        /// properties marked ObjectDumpIgnore are left out, and a failing getter shows its error.
        /// </summary>
        internal static string DumpObject(object value)
        {
            if (value == null)
            {
                return "<null>";
            }

            Type type = value.GetType();
            // Simple values are printed as they are, in the invariant culture, instead of listing
            // their properties.
            if (type.IsPrimitive || value is string || value is decimal || value is DateTime || type.IsEnum)
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            StringBuilder dump = new StringBuilder(type.FullName);
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Write-only properties and indexers are skipped, since neither can be read
                // without arguments.
                if (!property.CanRead || property.GetIndexParameters().Length > 0 || property.IsDefined(typeof(ObjectDumpIgnoreAttribute), true))
                {
                    continue;
                }

                string text;
                try
                {
                    // Values are not dumped recursively; a nested object shows only its ToString
                    // text.
                    object propertyValue = property.GetValue(value, null);
                    // Collections show only their count, so a large list does not flood the log.
                    ICollection collection = propertyValue as ICollection;
                    text = collection != null
                        ? string.Format(CultureInfo.InvariantCulture, "{0} items", collection.Count)
                        : Convert.ToString(propertyValue, CultureInfo.InvariantCulture) ?? "<null>";
                }
                catch (Exception ex)
                {
                    // Reflection wraps an exception thrown by a getter, so the inner exception's
                    // message is shown when there is one.
                    text = "<" + (ex.InnerException ?? ex).Message + ">";
                }

                // Each property goes on its own line, indented two spaces under the type name.
                dump.AppendLine().Append("  ").Append(property.Name).Append(": ").Append(text);
            }

            return dump.ToString();
        }

        private sealed class PerformanceTimer : IDisposable
        {
            private readonly Logger logger;

            private readonly string message;

            /// <summary>
            /// The stopwatch starts when the timer is created, so the time runs from the
            /// PerformanceTime call.
            /// </summary>
            private readonly Stopwatch stopwatch = Stopwatch.StartNew();

            public PerformanceTimer(Logger logger, string message)
            {
                this.logger = logger;
                this.message = message;
            }

            public void Dispose()
            {
                // Only the first Dispose records; a second call finds the stopwatch stopped and
                // does nothing.
                if (this.stopwatch.IsRunning)
                {
                    this.stopwatch.Stop();
                    // The ": " separator makes the text read, for example, "Load: 12 ms".
                    this.logger.Performance(this.message + ": ", this.stopwatch.Elapsed);
                }
            }
        }
    }
}
