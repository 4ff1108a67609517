/*
 * Keeps a local file cache of statistics and error entries and forwards it to the statistics
 * service. The constructor fills in a missing last-transmission time and user id. Then, if
 * statistics are enabled, it starts a background send that skips the cache-size check.
 * LogStatistic and LogError each queue a task that counts the call, sends the cache on every 200th
 * call if it holds at least 1000 entries, and then appends the new entry. All cache transactions
 * are serialized on one lock. Once a cache or settings failure clears isConfigurationValid, no
 * further entries are written or sent.
 */
using System;
using System.Threading.Tasks;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Statistics.Client.Exceptions;

namespace LorroTia.EvriVia.Statistics.Client.Logic
{
    internal class StatisticsController
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(StatisticsController));

        /// <summary>
        /// The send check runs when the call counter is a multiple of this, for example on the
        /// 200th and 400th logged entry.
        /// </summary>
        private const int MAX_LOG_CHECK_INTERVAL = 200;
        /// <summary>
        /// Entry count, statistics plus errors, at which a send goes ahead whatever the last
        /// transmission date is; also the value passed to DeleteOldValuesFromCache after a failed
        /// send.
        /// </summary>
        private const int CACHE_FILE_MAX_ENTRIES_THRESHOLD = 1000;
        /// <summary>
        /// When a send fails and more than this many entries were counted, the cache is trimmed
        /// instead of being kept whole.
        /// </summary>
        private const int MAX_LOG_ENTRIES = 5000;

        /// <summary>
        /// Serializes every StatisticsFileCacheTransaction opened by this instance; it is never
        /// held together with logCheckCounterLock.
        /// </summary>
        private readonly object fileCacheInUseLock = new object();
        private readonly object logCheckCounterLock = new object();

        /// <summary>
        /// Volatile because background tasks read and clear it; it is set to true only in the
        /// constructor, so once false the controller stays disabled.
        /// </summary>
        private volatile bool isConfigurationValid;
        private int sendLogCheckCounter;

        /// <summary>
        /// Initializes a new instance of the <see cref="StatisticsController"/> class.
        /// </summary>
        public StatisticsController()
        {
            this.isConfigurationValid = true;
            try
            {
                bool isConfigurationChanged = false;
                // LastTransmission reads as null when the stored date is unset, so seeding it with
                // the current time makes the start-up send below wait a day unless the cache is
                // already full.
                if (!StatisticsSettings.Instance.LastTransmission.HasValue)
                {
                    StatisticsSettings.Instance.LastTransmission = DateTime.Now;
                    isConfigurationChanged = true;
                }

                if (StatisticsSettings.Instance.UserId == Guid.Empty)
                {
                    StatisticsSettings.Instance.UserId = Guid.NewGuid();
                    isConfigurationChanged = true;
                }

                if (isConfigurationChanged)
                {
                    StatisticsSettings.Instance.Save();
                }
            }
            catch (Exception ex)
            {
                // A failure while reading or saving settings disables this controller instead of
                // reaching the caller.
                Logger.Error("Cannot create statistics controller, configuration is invalid", ex);
                this.isConfigurationValid = false;
            }
            
            if (this.isConfigurationValid)
            {
                // Runs on a background task and is skipped when statistics are disabled in
                // settings.
                SendAsyncStatistics();
            }
        }

        public void LogStatistic(int operationId, string messageText, long? duration, string applicationVersion)
        {
            if (!this.isConfigurationValid)
            {
                return;
            }
            // DateTime.Now is evaluated inside the lambda, so the recorded start-up time is when
            // the task runs, not when LogStatistic was called; the caller returns at once.
            Task.Factory.StartNew(() => this.LogStatisticsLocked(true, operationId, messageText, DateTime.Now, duration, applicationVersion, null, null));
        }

        public void LogError(Exception ex, string errorMessage, string applicationVersion)
        {
            if (!this.isConfigurationValid)
            {
                return;
            }
            // Error entries have no operation id or start time; StatisticsErrorEntry stamps its
            // own time when the task creates it.
            Task.Factory.StartNew(() => this.LogStatisticsLocked(false, null, null, null, null, applicationVersion, ex, errorMessage));
        }

        /// <summary>
        /// Sends the whole cache in one call; with checkIfCacheIsFull it sends only at 1000 or more
        /// entries, without it everything is sent, even an empty cache.
        /// </summary>
        private void SendStatistics(bool checkIfCacheIsFull)
        {
            lock (this.fileCacheInUseLock)
            {
                int logEntriesCount = 0;
                try
                {
                    // Checked inside the lock because another task may have disabled the
                    // controller while this one waited.
                    if (!this.isConfigurationValid)
                    {
                        return;
                    }

                    using (StatisticsFileCacheTransaction deleteCacheBackup = new StatisticsFileCacheTransaction())
                    {
                        Logger.Debug("Reading log entries");
                        var logEntries = deleteCacheBackup.GetEntries<StatisticEntry>();
                        Logger.Debug("Reading error entries");
                        var logErrors = deleteCacheBackup.GetEntries<StatisticsErrorEntry>();

                        if (checkIfCacheIsFull)
                        {
                            // The count is only computed on this path; otherwise it stays 0, so
                            // the trimming below can happen only for size-triggered sends.
                            logEntriesCount = logEntries.Count + logErrors.Count;
                            Logger.DebugFormat("Checking if statistics cache is full. Count: '{0}', Threshold '{1}'", logEntriesCount, CACHE_FILE_MAX_ENTRIES_THRESHOLD);
                            if (logEntriesCount < CACHE_FILE_MAX_ENTRIES_THRESHOLD)
                            {
                                return;
                            }
                        }

                        Logger.Debug("Starts the proxy connection");
                        StatisticsServiceSender statisticsServiceSender = new StatisticsServiceSender();
                        if (statisticsServiceSender.SendMessage(logEntries, logErrors))
                        {
                            Logger.DebugFormat("Messages has been sended, clearing cache");
                            // Cleared only after a successful send, so entries survive a failed
                            // attempt and go out with the next one.
                            deleteCacheBackup.ClearCache();

                            // Recording the time restarts the one-day wait checked in
                            // SendStatisticsIfRequired.
                            StatisticsSettings.Instance.LastTransmission = DateTime.Now;
                            StatisticsSettings.Instance.Save();
                        }
                        else
                        {
                            Logger.Error("Couldn't send the statistic messages");
                            // Example: 6000 counted entries and a failed send trim the cache with
                            // 1000 passed as the limit; with 3000 nothing is removed.
                            if (logEntriesCount > MAX_LOG_ENTRIES)
                            {
                                deleteCacheBackup.DeleteOldValuesFromCache(CACHE_FILE_MAX_ENTRIES_THRESHOLD);
                            }
                        }
                    }
                }
                catch (AquireLockException aquireLockException)
                {
                    Logger.Error("Send statistics: cannot aquire lock on statistics file, try to send later", aquireLockException);
                }
                catch (InvalidStatisticsCacheFileException invalidStatisticsCacheFileException)
                {
                    Logger.Error("cannot send statistics, statistics cache is invalid", invalidStatisticsCacheFileException);
                    // A corrupt cache file disables the controller for good; lock contention and
                    // other errors only skip this attempt.
                    this.isConfigurationValid = false;
                }
                catch (Exception ex)
                {
                    Logger.Error("Unkown exception, when trying to send statistics", ex);
                }
            }
        }

        /// <summary>
        /// Runs on a task thread: counts the call, may send, then appends one entry under the cache
        /// lock; the outer catch keeps exceptions from the send check inside the task.
        /// </summary>
        private void LogStatisticsLocked(bool isLogStatistics, int? operationId, string messageText, DateTime? startUpTime, long? duration, string applicationVersion, Exception errorException, string errorMessage)
        {
            Logger.Debug("logging statistics entries");
            try
            {
                lock (this.logCheckCounterLock)
                {
                    this.sendLogCheckCounter++;
                }

                // Keeps the interval gate but skips the date gate, so the 200th call sends only if
                // the cache already holds 1000 or more entries, before the new entry is written.
                SendStatisticsIfRequired(false, true);
                
                lock (this.fileCacheInUseLock)
                {
                    try
                    {
                        if (!this.isConfigurationValid)
                        {
                            return;
                        }
                        using (StatisticsFileCacheTransaction statisticFileCache = new StatisticsFileCacheTransaction())
                        {
                            if (isLogStatistics)
                            {
                                Logger.Debug("adding statistics entries to cache");
                                if (operationId != null && startUpTime != null)
                                {
                                    statisticFileCache.AddEntry(new StatisticEntry(operationId.Value, messageText, startUpTime.Value, duration, applicationVersion));
                                }
                            }
                            else
                            {
                                Logger.Debug("adding error entries to cache");
                                statisticFileCache.AddEntry(new StatisticsErrorEntry(errorException, errorMessage, applicationVersion));
                            }
                        }
                    }
                    catch (AquireLockException aquireLockException)
                    {
                        Logger.Error("cannot aquire lock for statistics cache ", aquireLockException);
                    }
                    catch (InvalidStatisticsCacheFileException ex)
                    {
                        Logger.Error("cannot send statistics, statistics cache is invalid, disabling statistics", ex);
                        this.isConfigurationValid = false;
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("failed to log statistics", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("couldn't add the entry", ex);
            }
        }

        /// <summary>
        /// Applies up to two gates, chosen by the flags, before calling SendStatistics: the
        /// every-200th-call gate, then the date gate.
        /// </summary>
        private void SendStatisticsIfRequired(bool ignoreCheckInterval, bool ignoreLastSendDateCheck)
        {
            // check to send log statements every n log entries
            lock (this.logCheckCounterLock)
            {
                // Example: a counter of 199 returns here and 200 continues; the counter lock is
                // released before the cache lock is taken.
                if (!ignoreCheckInterval && this.sendLogCheckCounter % MAX_LOG_CHECK_INTERVAL != 0)
                {
                    return;
                }
            }

            // don't lock if we don't have to send statistics
            if (!ignoreLastSendDateCheck)
            {
                // A null LastTransmission skips the date gate, so the send goes ahead.
                if (StatisticsSettings.Instance.LastTransmission.HasValue)
                {
                    DateTime lastSend = StatisticsSettings.Instance.LastTransmission.Value.Date;
                    lock (this.fileCacheInUseLock)
                    {
                        int logEntriesCount;
                        using (StatisticsFileCacheTransaction deleteCacheBackup = new StatisticsFileCacheTransaction())
                        {
                            Logger.Debug("Reading log entries");
                            var logEntries = deleteCacheBackup.GetEntries<StatisticEntry>();
                            Logger.Debug("Reading error entries");
                            var logErrors = deleteCacheBackup.GetEntries<StatisticsErrorEntry>();
                            logEntriesCount = logEntries.Count + logErrors.Count;
                        }

                        if (logEntriesCount < CACHE_FILE_MAX_ENTRIES_THRESHOLD)
                        {
                            // Example: a transmission today at 08:00 gives today 00:00, which is
                            // later than this time yesterday, so nothing is sent; a transmission
                            // yesterday gives yesterday 00:00, not later, so the send goes ahead.
                            if (lastSend.Date > DateTime.Now.AddDays(-1))
                            {
                                return;
                            }
                        }
                    }
                }
            }
            // The size check in SendStatistics is the inverse of ignoreCheckInterval: the start-up
            // send skips it, and logging-triggered sends require it.
            SendStatistics(!ignoreCheckInterval);
        }

        private void SendAsyncStatistics()
        {
            if (StatisticsSettings.Instance.IsStatisticsEnabled)
            {
                // The interval gate is ignored and the date gate applies, so this sends only if
                // the last transmission is absent or from an earlier day, or the cache holds 1000
                // or more entries.
                Task.Factory.StartNew(() => SendStatisticsIfRequired(true, false));
            }
        }
    }
}
