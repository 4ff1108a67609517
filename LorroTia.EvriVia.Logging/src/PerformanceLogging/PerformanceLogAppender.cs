namespace LorroTia.EvriVia.Logging.PerformanceLogging
{
    using System;
    using LorroTia.EvriVia.Logging.Appender;

    /// <summary>
    /// Collects the entries of ILogger.Performance and PerformanceTime while IsEnabled is set.
    /// </summary>
    public class PerformanceLogAppender : MemoryLogAppender
    {
        private static readonly PerformanceLogAppender DefaultInstance = new PerformanceLogAppender();

        /// <summary>
        /// new hides the base Default, so this instance and MemoryLogAppender.Default keep separate
        /// entries.
        /// </summary>
        public static new PerformanceLogAppender Default => DefaultInstance;

        public bool IsEnabled { get; set; }

        internal void Add(string loggerName, string message)
        {
            // IsEnabled starts false, so entries are dropped until it is set.
            if (this.IsEnabled)
            {
                // The time stamp is taken here in local time, not from a log4net event.
                this.AddEntry(new LogEntry { TimeStamp = DateTime.Now, Level = "PERFORMANCE", LoggerName = loggerName, Message = message });
            }
        }
    }
}
