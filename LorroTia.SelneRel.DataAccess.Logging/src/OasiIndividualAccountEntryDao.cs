/*
 * Logging wrapper for the lookup of account entries by individual account id. It logs the id,
 * calls the wrapped dao kept from the constructor, and returns that result. On an exception it
 * writes an error entry and rethrows, so behaviour for the caller stays that of the wrapped dao.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiIndividualAccountEntry
    /// </summary>
    public class OasiIndividualAccountEntryDao : DaoBase<OasiIndividualAccountEntry>, IOasiIndividualAccountEntryDao
    {
        private IOasiIndividualAccountEntryDao WrappedProvisionDao { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OasiIndividualAccountEntryDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public OasiIndividualAccountEntryDao(IOasiIndividualAccountEntryDao wrappedDao) : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        /// <summary>
        /// The id is passed through unchecked; any validation, and the result for an id with no
        /// entries, is left to the wrapped dao.
        /// </summary>
        public IEnumerable<OasiIndividualAccountEntry> GetItemsByOasiIndividualAccountId(int oasiIndividualAccountId)
        {
            Logger.DebugFormat("Getting oasi individual account entry for oasi individual account '{0}'", oasiIndividualAccountId);

            try
            {
                return WrappedProvisionDao.GetItemsByOasiIndividualAccountId(oasiIndividualAccountId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    // The exception object is passed along with the message so that its details
                    // reach the log.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi individual account entry for oasi individual account '{0}' failed", oasiIndividualAccountId), ex);
                }
                throw;
            }
        }
    }
}
