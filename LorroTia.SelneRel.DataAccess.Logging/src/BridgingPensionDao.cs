using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IBridgingPensionDao"/> that has logging applied whilst dealing with <see cref="BridgingPension"/>
    /// </summary>
    public class BridgingPensionDao : DaoBase<BridgingPension>, IBridgingPensionDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BridgingPensionDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public BridgingPensionDao(IBridgingPensionDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByLobDetailsId, which the base IDao<T> does not
            // expose.
            WarppedBridgingPensionDao = wrappedDao;
        }

        private IBridgingPensionDao WarppedBridgingPensionDao { get; }

        /// <summary>
        /// Gets the items by lob details id.
        /// </summary>
        /// <param name="lobDetailsId">
        /// The lob details identifier.
        /// </param>
        /// <returns>The items by lob details id.</returns>
        public IEnumerable<BridgingPension> GetItemsByLobDetailsId(int lobDetailsId)
        {
            Logger.DebugFormat("Getting bridging pension for lob details '{0}'", lobDetailsId);
            try
            {
                // A deferred result that fails during later enumeration is not logged here.
                return WarppedBridgingPensionDao.GetItemsByLobDetailsId(lobDetailsId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting bridging pension for lob details '{0}' failed", lobDetailsId), exception);
                }
                // Rethrown after logging, so the caller sees the same exception.
                throw;
            }
        }
    }
}
