/*
 * A logging wrapper for the DAO that loads general provision settings by provision variant id. The
 * query is forwarded to the wrapped instance, a debug entry is written before it, and an error
 * entry is written if it fails.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class ProvisionGeneralSettingsDao : DaoBase<ProvisionGeneralSettings>, IProvisionGeneralSettingsDao
    {
        public ProvisionGeneralSettingsDao(IProvisionGeneralSettingsDao wrappedDao) : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        /// <summary>
        /// A get-only auto-property, assignable only in the constructor. It refers to the instance
        /// the base also receives.
        /// </summary>
        private IProvisionGeneralSettingsDao WrappedProvisionDao { get; }

        public IEnumerable<ProvisionGeneralSettings> GetItemsByProvisionVariantId(int provisionVariant)
        {
            Logger.DebugFormat("Getting provision variant for general settings'{0}'", provisionVariant);
            try
            {
                // Only exceptions thrown by this call are caught. Failures during later
                // enumeration of a deferred result are not logged here.
                return WrappedProvisionDao.GetItemsByProvisionVariantId(provisionVariant);
            }
            catch (Exception ex)
            {
                // The IsErrorEnabled guard avoids formatting the message when the error level is
                // off.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting provision variants for general settings '{0}' failed",
                                      provisionVariant),
                        ex);

                // A bare throw keeps the original stack trace for callers.
                throw;
            }
        }
    }
}
