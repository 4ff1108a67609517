using System;
using System.Reflection;
using System.Diagnostics;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Statistics.Client.Logic;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.Statistics.Client
{
    /// <summary>
    /// Process-wide singleton that tags every entry with the host application's product version. If
    /// the constructor fails, the controller stays null and every logging call quietly does
    /// nothing.
    /// </summary>
    public class StatisticsManager
    {
        /// <summary>
        /// ExecutionAndPublication runs the constructor once even when several threads ask for
        /// Instance at the same moment, so only one controller is ever created.
        /// </summary>
        private static readonly Lazy<StatisticsManager> lazyInstance = new Lazy<StatisticsManager>(() => new StatisticsManager(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        private static readonly ILogger logger = LogManager.GetLogger(typeof(StatisticsManager));

        private readonly StatisticsController controller;
        private readonly string version;

        /// <summary>
        /// Eine Instanz von <see cref="StatisticsManager"/> abrufen.
        /// </summary>
        public static StatisticsManager Instance => lazyInstance.Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsManager" /> class.
        /// </summary>
        private StatisticsManager()
        {
            try
            {
                // GetEntryAssembly can return null, for example when the entry point is unmanaged
                // code. In that case the stack is walked to find the caller.
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly == null)
                {
                    StackTrace trace = new StackTrace();
                    if (trace != null)
                    {
                        StackFrame[] frames = trace.GetFrames();
                        if (frames != null)
                        {
                            Assembly statisticsAssembly = Assembly.GetExecutingAssembly();

                            // Frames run from innermost to outermost. Every frame inside this
                            // library resets the candidate, so the one that is kept is the first
                            // foreign assembly found above the last frame of this library.
                            foreach (StackFrame stackFrame in frames)
                            {
                                MethodBase method = stackFrame.GetMethod();
                                if (method != null)
                                {
                                    // ReflectedType can be null for global or dynamic methods. The
                                    // catch below would then leave the controller null.
                                    Assembly calleeAssembly = method.ReflectedType.Assembly;
                                    if (calleeAssembly != statisticsAssembly)
                                    {
                                        if (assembly == null)
                                        {
                                            assembly = calleeAssembly;
                                        }
                                    }
                                    else
                                    {
                                        assembly = null;
                                    }
                                }
                            }
                        }
                    }
                }

                // If no assembly was found, version stays null and entries are stored without a
                // version.
                if (assembly != null)
                {
                    version = AssemblyHelper.GetProductVersion(assembly).ToString();
                }
                // The controller is created last, so a failure while reading the version also
                // leaves it null.
                controller = new StatisticsController();
            }
            catch (Exception ex)
            {
                logger.Error("cannot use statistics controller, StatisticManager constructor failed", ex);
            }
        }

        /// <summary>
        /// Protokollierung einer Statistikabfrage
        /// </summary>
        /// <param name="operationId">Die Id für die Operation, die als Statistik protokolliert werden soll</param>
        /// <param name="messageText">Ein zusätzlicher Text, der im Rahmen der <paramref name="operationId"/> protokolliert werden soll, kann null sein</param>
        /// <param name="duration">Optional: Der Statistikwert für die Dauer</param>
        public void LogStatistic(int operationId, string messageText, long? duration = null)
        {
            // The setting is read on every call, so turning statistics off takes effect at once
            // without a restart.
            if (StatisticsSettings.Instance.IsStatisticsEnabled && this.controller != null)
            {
                this.controller.LogStatistic(operationId, messageText, duration, version);
            }
        }

        /// <summary>
        /// Protokollierung einer Statistikabfrage
        /// </summary>
        /// <param name="operationId">Die Id für die Operation, die als Statistik protokolliert werden soll</param>
        /// <param name="messageText">Ein zusätzlicher Text, der im Rahmen der <paramref name="operationId"/> protokolliert werden soll</param>
        /// <returns><see cref="StatisticsDurationLog"/>, der eine Protokollierung mit einem Messwert für die <paramref name="operationId"/> durchführt. Die Messung startet mit Erstellung der Instanz und die Auswertung erfolgt nach dem Dispose-Aufruf</returns>
        public IDisposable LogStatisticsDuration(int operationId, string messageText)
        {
            // Nothing is checked here. The enabled check happens when the returned object is
            // disposed.
            return new StatisticsDurationLog(operationId, messageText);
        }

        /// <summary>
        /// Protokollierung eines Fehlers
        /// </summary>
        /// <param name="ex">Eine Exception, die protokolliert werden soll</param>
        /// <param name="errorMessage">Eine zusätzliche Fehlermeldung, die protokolliert werden soll</param>
        public void LogError(Exception ex, string errorMessage)
        {
            if (StatisticsSettings.Instance.IsStatisticsEnabled && this.controller != null)
            {
                this.controller.LogError(ex, errorMessage, version);
            }
        }
    }
}
