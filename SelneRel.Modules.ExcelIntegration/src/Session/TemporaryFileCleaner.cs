using System;
using System.Collections.Generic;
using System.IO;
using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Session
{
    /// <summary>
    /// Removes temporary working directories; one still in use (a file locked by Excel) is tried again
    /// when the program ends.
    /// </summary>
    internal class TemporaryFileCleaner
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(TemporaryFileCleaner));

        private readonly List<string> directories = new List<string>();

        private TemporaryFileCleaner()
        {
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => directories.ForEach(directory => TryCleanTempDirectory(directory));
        }

        public static TemporaryFileCleaner Instance { get; } = new TemporaryFileCleaner();

        /// <summary>
        /// Deletes the directory with its files; false when it could not be deleted now.
        /// </summary>
        public static bool TryCleanTempDirectory(string directory)
        {
            try
            {
                if (Directory.Exists(directory))
                {
                    Directory.Delete(directory, true);
                }

                return true;
            }
            catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
            {
                Logger.Warn($"Temporary directory '{directory}' could not be deleted", exception);
                return false;
            }
        }

        public void AddDirectoryToCleanupList(string directory)
        {
            lock (directories)
            {
                directories.Add(directory);
            }
        }
    }
}
