namespace LorroTia.EvriVia.Logging.PerformanceLogging
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// Hardware and operating system details of the machine, as read by the statistics client.
    /// </summary>
    public class DetailSystemInfo
    {
        public string OsCaption { get; set; }

        public string OsVersion { get; set; }

        public string OsArchitecture { get; set; }

        public string OsLanguage { get; set; }

        public long TotalPhysicalMemory { get; set; }

        public long FreePhysicalMemory { get; set; }

        public string ProcessorName { get; set; }

        public int NumberOfCores { get; set; }

        public int NumberOfLogicalProcessor { get; set; }

        public string DisplayCaption { get; set; }

        public Collection<string> DiskCaptions { get; set; }
    }
}
