namespace LorroTia.EvriVia.Logging.Appender
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using log4net.Appender;
    using log4net.Core;

    /// <summary>
    /// Keeps the last MaxLogSize log events in memory, oldest first.
    /// </summary>
    public class MemoryLogAppender : AppenderSkeleton
    {
        /// <summary>
        /// One shared instance per process, read through Default; other instances keep their own
        /// separate queues.
        /// </summary>
        private static readonly MemoryLogAppender DefaultInstance = new MemoryLogAppender();

        private readonly Queue<LogEntry> entries = new Queue<LogEntry>();

        private int maxLogSize = 1000;

        public static MemoryLogAppender Default => DefaultInstance;

        /// <summary>
        /// The number of entries kept; older ones are dropped.
        /// </summary>
        public int MaxLogSize
        {
            get
            {
                return this.maxLogSize;
            }

            set
            {
                // The entries lock also guards maxLogSize, so a size change and an append never
                // trim against different limits.
                lock (this.entries)
                {
                    this.maxLogSize = value;
                    // Lowering the size drops the oldest entries at once instead of waiting for
                    // the next event.
                    this.Trim();
                }
            }
        }

        public IList<LogEntry> GetLogEntries()
        {
            lock (this.entries)
            {
                // A copy taken under the lock, so callers can enumerate it while logging goes on;
                // events added later do not appear in it.
                return new Collection<LogEntry>(new List<LogEntry>(this.entries));
            }
        }

        protected override void Append(LoggingEvent loggingEvent)
        {
            // The level and the exception may be absent from the event, so both are null-checked
            // and stored as text.
            this.AddEntry(new LogEntry
            {
                TimeStamp = loggingEvent.TimeStamp,
                Level = loggingEvent.Level?.Name,
                LoggerName = loggingEvent.LoggerName,
                Message = loggingEvent.RenderedMessage,
                Exception = loggingEvent.ExceptionObject?.ToString()
            });
        }

        protected void AddEntry(LogEntry entry)
        {
            lock (this.entries)
            {
                this.entries.Enqueue(entry);
                this.Trim();
            }
        }

        private void Trim()
        {
            // A size of zero or less empties the queue; the Count > 0 test keeps Dequeue from
            // running on an empty queue.
            while (this.entries.Count > 0 && this.entries.Count > this.maxLogSize)
            {
                this.entries.Dequeue();
            }
        }
    }
}
