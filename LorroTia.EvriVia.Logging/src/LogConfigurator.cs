namespace LorroTia.EvriVia.Logging
{
    using System;
    using System.Reflection;
    using log4net.Appender;
    using log4net.Repository.Hierarchy;

    /// <summary>
    /// Sets up log4net for the repository of an assembly.
    /// </summary>
    public static class LogConfigurator
    {
        /// <summary>
        /// Reads the log4net section of the application's configuration file.
        /// </summary>
        public static void ConfigureFromAppConfig(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            log4net.Config.XmlConfigurator.Configure(log4net.LogManager.GetRepository(assembly));
        }

        /// <summary>
        /// Adds the appender to the root logger; an appender already there is not added twice.
        /// </summary>
        public static void AddAppender(IAppender appender, Assembly assembly)
        {
            if (appender == null)
            {
                throw new ArgumentNullException(nameof(appender));
            }

            if (assembly == null)
            {
                throw new ArgumentNullException(nameof(assembly));
            }

            Hierarchy hierarchy = (Hierarchy)log4net.LogManager.GetRepository(assembly);
            if (!hierarchy.Root.Appenders.Contains(appender))
            {
                hierarchy.Root.AddAppender(appender);
            }

            hierarchy.Configured = true;
        }
    }
}
