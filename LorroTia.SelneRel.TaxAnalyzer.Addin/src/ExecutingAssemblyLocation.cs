/*
 * Exposes the directory of the executing assembly and logs it at debug level on every read.
 */
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin
{
    internal static class ExecutingAssemblyLocation
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ExecutingAssemblyLocation));

        /// <summary>
        /// Computed again on each access; nothing is cached.
        /// </summary>
        public static string Directory
        {
            get
            {
                var directory = AssemblyHelper.GetAssemblyPath(Assembly.GetExecutingAssembly());
                Logger.DebugFormat("Executing Assembly Directory: {0}", directory);
                return directory;
            }
        }
    }
}
