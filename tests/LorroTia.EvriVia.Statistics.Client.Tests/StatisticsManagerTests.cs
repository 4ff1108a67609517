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
            Environment.SetEnvironmentVariable("localappdata", folder);
            StatisticsSettings.Instance.IsStatisticsEnabled = true;

            StatisticsManager.Instance.LogStatistic(4711, "opened the ranking list", 12);

            StatisticEntry entry = null;
            var watch = Stopwatch.StartNew();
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
    }
}
