using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.EvriVia.Logging;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IDao{T}"/> that has logging applied
    /// </summary>
    public abstract class DaoBase<T> : IDao<T>
    {
        /// <summary>
        /// The logger.
        /// </summary>
        protected static readonly ILogger Logger = LogManager.GetLogger(typeof(DaoBase<T>));

        /// <summary>
        /// Initializes a new instance of the <see cref="DaoBase{T}"/> class.
        /// </summary>
        /// <param name="wrappedDao">
        /// The wrapped Dao.
        /// </param>
        protected DaoBase(IDao<T> wrappedDao)
        {
            // The wrapped dao is rejected here so that a missing dependency fails at construction
            // rather than at the first data call.
            if (wrappedDao == null)
            {
                throw new ArgumentNullException("wrappedDao");
            }
            // Every operation below delegates to this instance; the wrapper adds only logging and
            // never changes arguments or results.
            WrappedDao = wrappedDao;
        }

        /// <summary>
        /// Gets the wrapped <see cref="IDao{T}"/>.
        /// </summary>
        public IDao<T> WrappedDao { get; private set; }

        /// <summary>
        /// Creates an <see cref="T"/> item.
        /// </summary>
        public T CreateItem()
        {
            // The debug line is written before delegating, so a call that fails still leaves its
            // request in the log.
            Logger.Debug("Creating item");
            try
            {
                return WrappedDao.CreateItem();
            }
            catch (Exception exception)
            {
                Logger.Error("Creating item failed", exception);
                // A bare throw rethrows the same exception with its stack trace, so callers handle
                // the wrapped dao's failure directly.
                throw;
            }
        }

        /// <summary>
        /// Saves the item.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        public void SaveItem(T item)
        {
            Logger.Debug("Saving item");
            try
            {
                WrappedDao.SaveItem(item);
            }
            catch (Exception exception)
            {
                // On failure the item itself is dumped with the error, so the log shows the data
                // that could not be saved.
                Logger.ErrorDumpObject("Saving item failed", item, exception);
                throw;
            }
        }

        /// <summary>
        /// Saves the items.
        /// </summary>
        /// <param name="items">
        /// The items.
        /// </param>
        public void SaveItems(ICollection<T> items)
        {
            Logger.Debug("Saving items");
            try
            {
                WrappedDao.SaveItems(items);
            }
            catch (Exception exception)
            {
                // The whole collection is dumped, so one failure can log every item in the batch.
                Logger.ErrorDumpObject("Saving item failed", items, exception);
                throw;
            }
        }

        /// <summary>
        /// Deletes the item.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        public void DeleteItem(T item)
        {
            Logger.Debug("Deleting item");
            try
            {
                WrappedDao.DeleteItem(item);
            }
            catch (Exception exception)
            {
                Logger.ErrorDumpObject("Deleting item failed", item, exception);
                throw;
            }
        }

        /// <summary>
        /// Deletes the items.
        /// </summary>
        /// <param name="ids">
        /// The ids.
        /// </param>
        public void DeleteItems(ICollection<int> ids)
        {
            Logger.Debug("Deleting items");
            try
            {
                WrappedDao.DeleteItems(ids);
            }
            catch (Exception exception)
            {
                // Only the exception is logged here; the ids are not written to the log.
                Logger.Error("Deleting items failed", exception);
                throw;
            }
        }

        /// <summary>
        /// Gets a <typeparam name="T" /> item.
        /// </summary>
        /// <param name="id">The identifier.</param>
        public T GetItem(int id)
        {
            Logger.DebugFormat("Getting item '{0}'", id);
            try
            {
                // The identifier goes into both the debug and the error message, so a failed
                // lookup can be traced.
                return WrappedDao.GetItem(id);
            }
            catch (Exception exception)
            {
                // The guard avoids the string.Format cost when error logging is off.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting item '{0}' failed", id), exception);
                }
                throw;
            }
        }

        /// <summary>
        /// Gets .<typeparam name="T" /> items.
        /// </summary>
        public IEnumerable<T> GetItems()
        {
            Logger.Debug("Getting all items");
            try
            {
                // If the wrapped dao returns a deferred sequence, failures during later
                // enumeration are not caught or logged here.
                return WrappedDao.GetItems();
            }
            catch (Exception exception)
            {
                Logger.Error("Getting all items failed", exception);
                throw;
            }
        }

        /// <summary>
        /// Gets <typeparam name="T" /> .items.
        /// </summary>
        /// <param name="ids">The ids.</param>
        public IEnumerable<T> GetItems(IEnumerable<int> ids)
        {
            Logger.DebugFormat("Get Items '{0}'", ids);
            try
            {
                // The ids sequence is passed through as given; the wrapper neither copies nor
                // enumerates it.
                return WrappedDao.GetItems(ids);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Get Items '{0}' failed", ids), exception);
                }
                throw;
            }
        }
    }
}
