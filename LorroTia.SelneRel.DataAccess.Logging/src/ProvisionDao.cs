/*
 * Adds logging around a provision DAO. The lookup by provision variant id is forwarded to the
 * wrapped DAO, and failures are logged as errors and rethrown.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// The entity is written as BusinessObjects.Provision.Provision, which resolves through the
    /// enclosing LorroTia.SelneRel namespace because this file imports no namespace for it.
    /// </summary>
    public class ProvisionDao : DaoBase<BusinessObjects.Provision.Provision>, IProvisionDao
    {
        public ProvisionDao(IProvisionDao wrappedDao) : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        /// <summary>
        /// A get-only auto-property, so it can be set only in the constructor. It points to the
        /// same instance as the base.
        /// </summary>
        private IProvisionDao WrappedProvisionDao { get; }

        public IEnumerable<BusinessObjects.Provision.Provision> GetItemsByProvisionVariantId(int provisionVariant)
        {
            Logger.DebugFormat("Getting provision for provision variant '{0}'", provisionVariant);
            try
            {
                return WrappedProvisionDao.GetItemsByProvisionVariantId(provisionVariant);
            }
            catch (Exception ex)
            {
                // Formatted with the invariant culture and only when error logging is enabled.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting provision variants for provision variant '{0}' failed", provisionVariant),
                        ex);

                // Rethrows the original exception unchanged.
                throw;
            }
        }
    }
}
