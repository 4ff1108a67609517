using System;
using LorroTia.EvriVia.Statistics.Client.Properties;

namespace LorroTia.EvriVia.Statistics.Client.Exceptions
{
    /// <summary>
    /// The statistics cache file stayed locked by another process.
    /// </summary>
    [Serializable]
    public class AquireLockException : Exception
    {
        public AquireLockException(Exception innerException)
            : base(Resources.AquireLockExceptionMessage, innerException)
        {
        }
    }

    /// <summary>
    /// The statistics cache file cannot be read.
    /// </summary>
    [Serializable]
    public class InvalidStatisticsCacheFileException : Exception
    {
        public InvalidStatisticsCacheFileException(Exception innerException)
            : base(Resources.InvalidStatisticsCacheFileExceptionMessage, innerException)
        {
        }
    }
}
