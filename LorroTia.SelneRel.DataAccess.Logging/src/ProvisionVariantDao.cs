/*
 * Logs calls to the provision variant DAO. The dossier lookup is passed to the wrapped instance,
 * and its result or exception reaches the caller unchanged after logging.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// The interface is IProvsionVariantDao, and the constructor and the property take the same
    /// type.
    /// </summary>
    public class ProvisionVariantDao : DaoBase<ProvisionVariant>, IProvsionVariantDao
    {
        public ProvisionVariantDao(IProvsionVariantDao wrappedDao) : base(wrappedDao)
        {
            WrappedProvisionVariantDao = wrappedDao;
        }

        /// <summary>
        /// A get-only auto-property set in the constructor to the instance the base also holds.
        /// </summary>
        private IProvsionVariantDao WrappedProvisionVariantDao { get; }

        public IEnumerable<ProvisionVariant> GetItemsByDossierId(int dossierId)
        {
            Logger.DebugFormat("Getting provision variants by dossier '{0}'", dossierId);
            try
            {
                return WrappedProvisionVariantDao.GetItemsByDossierId(dossierId);
            }
            catch (Exception ex)
            {
                // The error entry is formatted only when that level is enabled, using the
                // invariant culture.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting provision variants for dossier '{0}' failed", dossierId), ex);

                // A bare throw preserves the stack trace.
                throw;
            }
        }
    }
}
