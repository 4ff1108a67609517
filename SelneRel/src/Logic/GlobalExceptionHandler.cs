/*
 * Reports a crash: sends the exception to statistics and the log, then shows a modal feedback
 * window built from the in-memory log entries. Returns true only when the dialog closes with a
 * true result.
 */
using System;
using System.Windows;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Views.Feedback;

namespace LorroTia.SelneRel.Logic
{
    using LorroTia.EvriVia.Logging.Appender;
    using LorroTia.EvriVia.Statistics.Client;
    using LorroTia.SelneRel.ViewModel.Feedback;

    public static class GlobalExceptionHandler
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(GlobalExceptionHandler));

        public static bool HandleException(object exception)
        {
            // An argument that is not an Exception becomes null and is still reported.
            var ex = exception as Exception;

            StatisticsManager.Instance.LogError(ex, "SelneRel crashed");
            Logger.Fatal("SelneRel crashed", ex);

            var window = new UnhandledExceptionWindow(new FeedbackViewModel(MemoryLogAppender.Default.GetLogEntries(), ex));

            // When no main window exists yet, WPF makes the first window created the main window,
            // which may be this one. A window cannot own itself, so Owner is set only in the other
            // case.
            if (!Equals(Application.Current.MainWindow, window))
            {
                window.Owner = Application.Current.MainWindow;
            }

            var result = window.ShowDialog();

            return result.HasValue && result.Value;
        }
    }
}
