using System;
using System.Diagnostics;

namespace LorroTia.EvriVia.Statistics.Client.Logic
{
    /// <summary>
    /// Class to make logging duration-values easier with using-statements
    /// </summary>
    /// <example>
    /// <code>
    /// using(new StatisticsDurationLog(1234, "some duration text"))
    /// {
    ///   // do something
    /// }
    /// </code>
    /// </example>
    /// <seealso cref="System.IDisposable" />
    public class StatisticsDurationLog : IDisposable
    {
        readonly int operationId;
        readonly string messageText;
        /// <summary>
        /// The clock starts in the constructor, so the time measured includes everything up to
        /// Dispose.
        /// </summary>
        readonly Stopwatch stopwatch = new Stopwatch();

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsDurationLog"/> class.
        /// </summary>
        /// <param name="operationid">The operationid.</param>
        /// <param name="messageText">The message text.</param>
        public StatisticsDurationLog(int operationid, string messageText)
        {
            this.operationId = operationid;
            this.messageText = messageText;
            this.stopwatch.Start();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Each Dispose logs a new entry, so disposing twice records two durations.
            this.stopwatch.Stop();
            long durationValue = this.stopwatch.ElapsedMilliseconds;
            // The value is in whole milliseconds, so times below 1 ms are recorded as 0.
            StatisticsManager.Instance.LogStatistic(this.operationId, this.messageText, durationValue);
        }
    }
}
