/*
 * A logging decorator over the DAO that returns DomicileData for a provision variant. The variant
 * id is logged, the query is delegated, and failures are logged and rethrown.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Shares the DomicileData entity type with ProvidenceCapitalDomicileDataDao but implements
    /// IProvisionDomicileDataDao, so it forwards a different lookup.
    /// </summary>
    public class ProvisionVariantDomicileDataDao : DaoBase<DomicileData>, IProvisionDomicileDataDao
    {
        public ProvisionVariantDomicileDataDao(IProvisionDomicileDataDao wrappedDao) : base(wrappedDao)
        {
            WrappedProvisionVariantDao = wrappedDao;
        }

        /// <summary>
        /// Get-only and assigned in the constructor. It is the same object the base receives.
        /// </summary>
        private IProvisionDomicileDataDao WrappedProvisionVariantDao { get; }

        public IEnumerable<DomicileData> GetItemsByProvisionVariant(int variantId)
        {
            Logger.DebugFormat("Getting domicile data by variant '{0}'", variantId);
            try
            {
                // The result is returned directly. Deferred enumeration failures surface at the
                // caller without an error entry here.
                return WrappedProvisionVariantDao.GetItemsByProvisionVariant(variantId);
            }
            catch (Exception ex)
            {
                // Formatted with the invariant culture only when error logging is on.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting domicile data for variant '{0}' failed", variantId), ex);

                // Rethrows the original exception.
                throw;
            }
        }
    }
}
