/*
 * Wraps another IDbTaskManager and forwards each database task (type identifier, backup, restore,
 * clear, initialize) to it. Each method writes a debug entry before the call and, when error
 * logging is enabled, an error entry with the exception before rethrowing it. Return values and
 * exceptions pass through unchanged, so callers see the same behaviour as the wrapped manager,
 * plus log output.
 */
using System;
using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class DbTaskManager : IDbTaskManager
    {
        /// <inheritdoc />
        public DbTaskManager(IDbTaskManager wrapped)
        {
            // Every method delegates to this instance, so it must be set before any task is run.
            WrappedDbTaskManager = wrapped;
        }

        private IDbTaskManager WrappedDbTaskManager { get; set; }

        /// <inheritdoc />
        public Guid GetDbTypeIdentifier()
        {
            Logger.DebugFormat("Getting db type identifier");
            try
            {
                return WrappedDbTaskManager.GetDbTypeIdentifier();
            }
            catch (Exception exception)
            {
                // The messages here are constant strings, so the check only skips the logging call
                // rather than any formatting work.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Getting db type identifier failed", exception);
                }
                // A bare throw keeps the original exception and its stack trace, so logging does
                // not change what the caller catches.
                throw;
            }
        }

        /// <inheritdoc />
        public byte[] Backup()
        {
            Logger.DebugFormat("Getting backup");
            try
            {
                return WrappedDbTaskManager.Backup();
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Getting backup failed", exception);
                }
                throw;
            }
        }

        /// <inheritdoc />
        public void Restore(byte[] backup)
        {
            Logger.DebugFormat("Restoring backup");
            try
            {
                WrappedDbTaskManager.Restore(backup);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Restoring backup failed", exception);
                }
                throw;
            }
        }

        /// <inheritdoc />
        public void Clear()
        {
            Logger.DebugFormat("Clearing database");
            try
            {
                WrappedDbTaskManager.Clear();
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Clearing database failed", exception);
                }
                throw;
            }
        }

        /// <inheritdoc />
        public void Initialize()
        {
            Logger.DebugFormat("Initializing database");
            try
            {
                WrappedDbTaskManager.Initialize();
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error("Initializing database failed", exception);
                }
                throw;
            }
        }

        /// <summary>
        /// One static logger is shared by all instances and named after this class, which keeps its
        /// entries apart from the DAO wrappers that log under DaoBase.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(DbTaskManager));
    }
}
