using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IAssetMiscellaneousDao"/> that has logging applied whilst dealing with <see cref="AssetMiscellaneous"/>
    /// </summary>
    public class AssetMiscellaneousDao : DaoBase<AssetMiscellaneous>, IAssetMiscellaneousDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetMiscellaneousDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrappedDao.</param>
        public AssetMiscellaneousDao(IAssetMiscellaneousDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByAssetDetailId, which the base IDao<T> does not
            // expose.
            WrappedProvisionDao = wrappedDao;
        }

        private IAssetMiscellaneousDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by asset detail id.
        /// </summary>
        /// <param name="assetDetailId">
        /// The asset detail id.
        /// </param>
        /// <returns>The items by asset detail id.</returns>
        public IEnumerable<AssetMiscellaneous> GetItemsByAssetDetailId(int assetDetailId)
        {
            Logger.DebugFormat("Getting asset miscellanous for asset detail '{0}'", assetDetailId);
            try
            {
                // Only exceptions thrown by this call itself are logged; errors raised during
                // later enumeration of the result are not.
                return WrappedProvisionDao.GetItemsByAssetDetailId(assetDetailId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting asset miscellanous for asset detail '{0}' failed", assetDetailId), exception);
                }
                // The bare throw keeps the original stack trace for callers.
                throw;
            }
        }
    }
}
