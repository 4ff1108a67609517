/*
 * Decorates a dao that returns domicile data by profit capital domicile id with logging. The
 * constructor passes the wrapped dao to DaoBase and also keeps it in a private property of the
 * specific interface type, which is needed to call GetItemsByProfitCapitalDomicile. Each call logs
 * the id, delegates, and returns the wrapped result unchanged. When the wrapped call throws, an
 * error entry is written with the id and the exception, and the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for DomicileData
    /// </summary>
    public class ProfitCapitalDomicileDataDao : DaoBase<DomicileData>,
                                                IProfitCapitalDomicileDataDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfitCapitalDomicileDataDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public ProfitCapitalDomicileDataDao(IProfitCapitalDomicileDataDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProfitCapitalDomicileDataDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        /// <summary>
        /// Only the constructor assigns this property; it holds the same instance that the base
        /// class received.
        /// </summary>
        private IProfitCapitalDomicileDataDao WrappedProfitCapitalDomicileDataDao { get; set; }

        #endregion

        #region Implementation of IProfitCapitalDomicileDataDao

        /// <summary>
        /// Gets the items by profit capital domicile.
        /// </summary>
        /// <param name="profitCapitalDomicileId">The profit capital domicile id.</param>
        /// <returns></returns>
        public IEnumerable<DomicileData> GetItemsByProfitCapitalDomicile(int profitCapitalDomicileId)
        {
            Logger.DebugFormat("Getting domicile data by profit capital domicile id '{0}'", profitCapitalDomicileId);

            // The handler covers only the call itself; if the wrapped dao returns a lazily
            // evaluated sequence, errors raised while the caller enumerates it are not logged
            // here.
            try
            {
                return WrappedProfitCapitalDomicileDataDao.GetItemsByProfitCapitalDomicile(profitCapitalDomicileId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting domicile data by profit capital domicile id '{0}' failed", profitCapitalDomicileId), ex);
                }
                throw;
            }
        }

        #endregion
    }
}
