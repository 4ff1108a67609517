/*
 * Wraps the personal provision settings DAO with logging. The lookup by provision id is delegated,
 * its result is returned unchanged, and any exception is logged as an error before it propagates.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class ProvisionPersonalSettingsDao : DaoBase<ProvisionPersonalSettings>, IProvisionPersonalSettingsDao
    {
        public ProvisionPersonalSettingsDao(IProvisionPersonalSettingsDao wrappedDao) : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        /// <summary>
        /// A get-only auto-property, so it is fixed after construction. It is the same object
        /// passed to the base.
        /// </summary>
        private IProvisionPersonalSettingsDao WrappedProvisionDao { get; }

        public IEnumerable<ProvisionPersonalSettings> GetItemsByProvisionId(int provisionId)
        {
            Logger.DebugFormat("Getting provisionId for provision settings'{0}'", provisionId);
            try
            {
                // The wrapped result goes straight back to the caller, including an empty
                // sequence.
                return WrappedProvisionDao.GetItemsByProvisionId(provisionId);
            }
            catch (Exception ex)
            {
                // Built with the invariant culture, only when error logging is on, and with the
                // exception attached.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting provisionId for provision settings '{0}' failed", provisionId),
                        ex);

                // Rethrows without changing the exception.
                throw;
            }
        }
    }
}
