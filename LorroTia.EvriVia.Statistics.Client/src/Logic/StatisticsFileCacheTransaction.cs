using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using LorroTia.EvriVia.Statistics.Client.Exceptions;

namespace LorroTia.EvriVia.Statistics.Client.Logic
{
    /// <summary>
    /// The cache file of the entries not yet sent (in the folder of the setting FilePath), held
    /// locked against other processes from construction until disposal; changes are written on
    /// disposal.
    /// </summary>
    internal sealed class StatisticsFileCacheTransaction : IDisposable
    {
        private const string CACHE_FILE_NAME = "StatisticsCache.xml";
        private const int LOCK_ATTEMPTS = 10;

        private readonly FileStream stream;
        private readonly StatisticsCache cache;
        private bool changed;

        public StatisticsFileCacheTransaction()
        {
            // Expands %...% variables and turns backslashes into the platform separator, so a
            // Windows-style path setting also works where the separator is '/'.
            string folder = Environment.ExpandEnvironmentVariables(StatisticsSettings.Instance.FilePath).Replace('\\', Path.DirectorySeparatorChar);
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            stream = OpenLocked(Path.Combine(folder, CACHE_FILE_NAME));

            // A file just made by OpenOrCreate is empty and would fail to deserialize, so an empty
            // file counts as an empty cache.
            if (stream.Length == 0)
            {
                cache = new StatisticsCache();
                return;
            }

            try
            {
                cache = (StatisticsCache)new DataContractSerializer(typeof(StatisticsCache)).ReadObject(stream);
            }
            catch (Exception ex)
            {
                // A throwing constructor leaves the caller nothing to dispose, so the lock is
                // released here.
                stream.Dispose();
                throw new InvalidStatisticsCacheFileException(ex);
            }
        }

        public List<T> GetEntries<T>()
        {
            // Every T other than StatisticsErrorEntry reads the entries, and Cast throws when T
            // fits neither list. The result is a new list, so changing it leaves the cache
            // untouched.
            return (typeof(T) == typeof(StatisticsErrorEntry) ? cache.Errors.Cast<T>() : cache.Entries.Cast<T>()).ToList();
        }

        public void AddEntry(StatisticEntry entry)
        {
            cache.Entries.Add(entry);
            changed = true;
        }

        public void AddEntry(StatisticsErrorEntry entry)
        {
            cache.Errors.Add(entry);
            changed = true;
        }

        public void ClearCache()
        {
            cache.Entries.Clear();
            cache.Errors.Clear();
            changed = true;
        }

        /// <summary>
        /// Keeps the newest entries and errors, up to the given number of each.
        /// </summary>
        public void DeleteOldValuesFromCache(int entriesToKeep)
        {
            // Keeps the newest by time: 5 entries and entriesToKeep 3 keep the 3 latest. Zero or a
            // negative number empties both lists.
            cache.Entries = cache.Entries.OrderByDescending(e => e.StartUpTime).Take(entriesToKeep).ToList();
            cache.Errors = cache.Errors.OrderByDescending(e => e.TimeStamp).Take(entriesToKeep).ToList();
            changed = true;
        }

        public void Dispose()
        {
            try
            {
                if (changed)
                {
                    // Truncating first keeps a shorter cache from leaving a tail of the old XML,
                    // and also moves the position back to the start.
                    stream.SetLength(0);
                    new DataContractSerializer(typeof(StatisticsCache)).WriteObject(stream, cache);
                }
            }
            finally
            {
                // Releases the lock even when writing fails.
                stream.Dispose();
            }
        }

        private static FileStream OpenLocked(string path)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    // FileShare.None makes every other open of the file fail with IOException
                    // until this stream is disposed.
                    return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException ex) when (!(ex is FileNotFoundException || ex is DirectoryNotFoundException))
                {
                    // Ten attempts with 100 ms sleeps between them, about 900 ms of waiting in
                    // all. A missing file or folder is not retried.
                    if (attempt == LOCK_ATTEMPTS)
                        throw new AquireLockException(ex);

                    Thread.Sleep(100);
                }
            }
        }

        [DataContract]
        private class StatisticsCache
        {
            [DataMember]
            public List<StatisticEntry> Entries { get; set; } = new List<StatisticEntry>();

            [DataMember]
            public List<StatisticsErrorEntry> Errors { get; set; } = new List<StatisticsErrorEntry>();
        }
    }
}
