using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IAssetRealEstateDao"/> that has logging applied whilst dealing with <see cref="AssetRealEstate"/>
    /// </summary>
    public class AssetRealEstateDao : DaoBase<AssetRealEstate>, IAssetRealEstateDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetRealEstateDao"/> class.
        /// </summary>
        /// <param name="wrappedDao"></param>
        public AssetRealEstateDao(IAssetRealEstateDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByAssetDetailId, which the base IDao<T> does not
            // expose.
            WrappedProvisionDao = wrappedDao;
        }

        private IAssetRealEstateDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by asset detail id.
        /// </summary>
        /// <param name="assetDetailId">
        /// The asset detail id.
        /// </param>
        /// <returns>The items by asset detail id.</returns>
        public IEnumerable<AssetRealEstate> GetItemsByAssetDetailId(int assetDetailId)
        {
            Logger.DebugFormat("Getting asset real estate for asset detail '{0}'", assetDetailId);
            try
            {
                // Errors raised while the caller later enumerates the sequence bypass this catch.
                return WrappedProvisionDao.GetItemsByAssetDetailId(assetDetailId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting asset real estate for asset detail '{0}' failed", assetDetailId), exception);
                }
                // Rethrown unchanged after logging, so callers still see the wrapped dao's
                // failure.
                throw;
            }
        }
    }
}
