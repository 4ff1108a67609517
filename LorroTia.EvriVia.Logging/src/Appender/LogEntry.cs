namespace LorroTia.EvriVia.Logging.Appender
{
    using System;

    /// <summary>
    /// One log event as kept in memory, for example to attach it to a feedback ticket.
    /// </summary>
    [Serializable]
    public class LogEntry
    {
        public DateTime TimeStamp { get; set; }

        public string Level { get; set; }

        public string LoggerName { get; set; }

        public string Message { get; set; }

        public string Exception { get; set; }
    }
}
