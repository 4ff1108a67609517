namespace LorroTia.EvriVia.Logging
{
    using System;

    /// <summary>
    /// Hands out loggers named after a type, backed by log4net.
    /// </summary>
    public static class LogManager
    {
        public static ILogger GetLogger(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException(nameof(type));
            }

            return new Logger(log4net.LogManager.GetLogger(type));
        }
    }
}
