using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using LorroTia.EvriVia.Statistics.Client.Logic;
using Xunit;

namespace LorroTia.EvriVia.Statistics.Client.Tests
{
    public class StatisticsManagerTests
    {
        /// <summary>
        /// The cache folder setting starts with %localappdata%, pointed here at a temporary folder.
        /// </summary>
        [Fact]
        public void LoggedStatisticIsCachedUntilSent()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // Affects only this process. Windows names are case-insensitive, so this overrides
            // LOCALAPPDATA.
            Environment.SetEnvironmentVariable("localappdata", folder);
            // Turned on before logging; the test expects the entry to reach the cache.
            StatisticsSettings.Instance.IsStatisticsEnabled = true;

            StatisticsManager.Instance.LogStatistic(4711, "opened the ranking list", 12);

            StatisticEntry entry = null;
            var watch = Stopwatch.StartNew();
            // The entry reaches the cache later, so this polls for up to 10 s, opening a fresh
            // transaction each time.
            while (entry == null && watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                Thread.Sleep(50);
                using (var cache = new StatisticsFileCacheTransaction())
                    entry = cache.GetEntries<StatisticEntry>().SingleOrDefault(e => e.OperationId == 4711);
            }

            Assert.NotNull(entry);
            Assert.Equal("opened the ranking list", entry.Description);
            Assert.Equal(12, entry.Duration);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// At start a batch older than a day is due: the controller posts it to the service that the
        /// setting BaseUrl names (the stand-in on this machine), which stores it, and the cache is cleared.
        /// </summary>
        [Fact]
        public void ADueBatchIsReceivedByTheStatisticsService()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Environment.SetEnvironmentVariable("localappdata", folder);
            using (var cache = new StatisticsFileCacheTransaction())
                cache.AddEntry(new StatisticEntry(4712, "printed the ranking report", DateTime.Now.AddDays(-2), 30, "1.0.0.0"));
            // A last transmission two days back makes the batch due at start.
            StatisticsSettings.Instance.LastTransmission = DateTime.Now.AddDays(-2);

            string prefix = new Uri(Properties.Settings.Default.BaseUrl).GetLeftPart(UriPartial.Authority) + "/";
            using (var service = new StatisticsService.Server.StatisticsServer(prefix, Path.Combine(folder, "received")))
            {
                // Constructing the controller starts the upload; the instance is not kept.
                new StatisticsController();

                string[] batches = new string[0];
                var watch = Stopwatch.StartNew();
                while (batches.Length == 0 && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Thread.Sleep(50);
                    batches = Directory.GetFiles(service.Folder, "*.json");
                }

                string batch = File.ReadAllText(Assert.Single(batches));
                Assert.Contains("printed the ranking report", batch);
                Assert.Contains("4712", batch);

                // the service's answer clears the cache
                bool cleared = false;
                // The cache clears only after the service answers, so this polls again on its own
                // clock.
                for (watch.Restart(); !cleared && watch.Elapsed < TimeSpan.FromSeconds(20); Thread.Sleep(50))
                    using (var cache = new StatisticsFileCacheTransaction())
                        cleared = cache.GetEntries<StatisticEntry>().Count == 0;
                Assert.True(cleared);
            }

            Directory.Delete(folder, true);
        }
    }
}
