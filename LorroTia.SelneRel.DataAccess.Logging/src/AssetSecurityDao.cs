using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IAssetSecurityDao"/> that has logging applied whilst dealing with <see cref="AssetSecurity"/>
    /// </summary>
    public class AssetSecurityDao : DaoBase<AssetSecurity>, IAssetSecurityDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetSecurityDao"/> class.
        /// </summary>
        /// <param name="wrappedDao"></param>
        public AssetSecurityDao(IAssetSecurityDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByAssetDetailId, which the base IDao<T> does not
            // expose.
            WrappedProvisionDao = wrappedDao;
        }

        private IAssetSecurityDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by asset detail id.
        /// </summary>
        /// <param name="assetDetailId">
        /// The asset detail id.
        /// </param>
        /// <returns>The items by asset detail id.</returns>
        public IEnumerable<AssetSecurity> GetItemsByAssetDetailId(int assetDetailId)
        {
            Logger.DebugFormat("Getting asset real estate for asset detail '{0}'", assetDetailId);
            try
            {
                // Only exceptions thrown by this call itself are logged, not those raised during
                // later enumeration.
                return WrappedProvisionDao.GetItemsByAssetDetailId(assetDetailId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting asset real estate for asset detail '{0}' failed", assetDetailId), exception);
                }
                // The bare throw preserves the original exception and stack trace.
                throw;
            }
        }
    }
}
