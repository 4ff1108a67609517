using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IAssetDetailDao"/> that has logging applied whilst dealing with <see cref="AssetsDetail"/>
    /// </summary>
    public class AssetDetailDao : DaoBase<AssetsDetail>, IAssetDetailDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetDetailDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public AssetDetailDao(IAssetDetailDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByProvisionId, which the base IDao<T> does not
            // expose.
            WrappedProvisionDao = wrappedDao;
        }

        private IAssetDetailDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by provision identifier.
        /// </summary>
        /// <param name="provisionId">
        /// The provision identifier.
        /// </param>
        /// <returns>The items by provision identifier.</returns>
        public IEnumerable<AssetsDetail> GetItemsByProvisionId(int provisionId)
        {
            Logger.DebugFormat("Getting provisionId for asset detail '{0}'", provisionId);
            try
            {
                // Failures that occur while the caller enumerates a deferred result are not caught
                // here.
                return WrappedProvisionDao.GetItemsByProvisionId(provisionId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    // Formatting happens only inside the IsErrorEnabled guard, so it costs nothing
                    // when error logging is disabled.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting provisionId for asset detail '{0}' failed", provisionId), exception);
                }
                throw;
            }
        }
    }
}
