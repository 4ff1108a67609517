/*
 * Points the process configuration at the add-in's own .config file and sets up logging from it.
 * Configure swaps the AppDomain's config path, resets ConfigurationManager's cached state through
 * reflection so the next read loads the new file, then configures logging from that config, adds
 * an in-memory log appender and enables performance logging. The initialized flag is set only at
 * the end, so when a step throws the next call tries again.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Logging.Appender;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin
{
    internal class ConfigurationHandler
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ConfigurationHandler));
        private static ConfigurationHandler instance;
        private readonly object lockObject = new object();
        private bool initialized;

        private ConfigurationHandler()
        {
        }

        public static ConfigurationHandler Instance => instance ?? (instance = new ConfigurationHandler());

        public void Configure()
        {
            lock (this.lockObject)
            {
                if (this.initialized)
                {
                    return;
                }

                // CodeBase is the assembly's URI; appending ".config" names a file such as
                // Addin.dll.config beside it, and LocalPath turns the URI into a file-system path.
                this.ChangeAppConfig(new System.IO.FileInfo(new Uri(Assembly.GetExecutingAssembly().CodeBase + ".config").LocalPath).FullName);

                var calledAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                // Must follow the config swap, because logging reads its settings from the
                // application config.
                LogConfigurator.ConfigureFromAppConfig(calledAssembly);

                LogConfigurator.AddAppender(MemoryLogAppender.Default, calledAssembly);

                LorroTia.EvriVia.Logging.PerformanceLogging.PerformanceLogAppender.Default.IsEnabled = true;

                Logger.Debug("TaxAnalyzer has been configured");

                if (Logger.IsInfoEnabled)
                {
                    var versionCurrentAssembly = AssemblyHelper.GetFileVersion(System.Reflection.Assembly.GetExecutingAssembly());
                    Logger.InfoFormat("TaxAnalyzer version '{0}'", versionCurrentAssembly);
                }

                this.initialized = true;
            }
        }

        /// <summary>
        /// Setting APP_CONFIG_FILE alone does not change a ConfigurationManager that has already
        /// initialized; clearing its private static init state, config system and the
        /// ClientConfigPaths current instance makes it reinitialize from the new path. Missing
        /// fields are skipped through the null-conditional calls, while First throws if the
        /// ClientConfigPaths type is absent.
        /// </summary>
        private void ChangeAppConfig(string path)
        {
            try
            {
                AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", path);

                var configInitStateField = typeof(ConfigurationManager).GetField("s_initState", BindingFlags.NonPublic | BindingFlags.Static);
                configInitStateField?.SetValue(null, 0);

                var configSystemField = typeof(ConfigurationManager).GetField("s_configSystem", BindingFlags.NonPublic | BindingFlags.Static);
                configSystemField?.SetValue(null, null);

                var clientConfigPathType = typeof(ConfigurationManager).Assembly.GetTypes().First(x => x.FullName == "System.Configuration.ClientConfigPaths");
                var configPathsField = clientConfigPathType.GetField("s_current", BindingFlags.NonPublic | BindingFlags.Static);
                configPathsField?.SetValue(null, null);
            }
            catch (Exception ex)
            {
                Logger.Error("Failed to change config.", ex);
                // Rethrowing stops Configure before the initialized flag is set.
                throw;
            }
        }
    }
}
