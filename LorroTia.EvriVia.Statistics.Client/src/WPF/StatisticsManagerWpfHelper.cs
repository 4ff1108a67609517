using System;
using System.Diagnostics;
using System.Windows.Threading;

namespace LorroTia.EvriVia.Statistics.Client.WPF
{
    /// <summary>
    /// Times user actions of WPF views up to the moment the view has finished updating.
    /// </summary>
    public class StatisticsManagerWpfHelper
    {
        private static readonly Lazy<StatisticsManagerWpfHelper> LazyInstance = new Lazy<StatisticsManagerWpfHelper>(() => new StatisticsManagerWpfHelper());

        public static StatisticsManagerWpfHelper Instance => LazyInstance.Value;

        /// <summary>
        /// Logs the time from now until, after disposal, the dispatcher of the calling thread is
        /// idle again, so the rendering the action caused is included.
        /// </summary>
        public IDisposable LogStatisticsWpfDurationTimeSpan(int operationId, string messageText)
        {
            return new WpfDurationLog(operationId, messageText);
        }

        private sealed class WpfDurationLog : IDisposable
        {
            private readonly int operationId;
            private readonly string messageText;
            private readonly Stopwatch stopwatch = Stopwatch.StartNew();

            public WpfDurationLog(int operationId, string messageText)
            {
                this.operationId = operationId;
                this.messageText = messageText;
            }

            public void Dispose()
            {
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
                {
                    stopwatch.Stop();
                    StatisticsManager.Instance.LogStatistic(operationId, messageText, stopwatch.ElapsedMilliseconds);
                }));
            }
        }
    }
}
