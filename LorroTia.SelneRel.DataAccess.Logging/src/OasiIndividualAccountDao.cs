/*
 * Logging wrapper for the query that returns individual accounts by first pillar id: it writes a
 * debug entry, delegates to the wrapped dao and passes its result through. Failures are logged
 * with the exception and rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiIndividualAccount
    /// </summary>
    public class OasiIndividualAccountDao: DaoBase<OasiIndividualAccount>, IOasiIndividualAccountDao
    {
        /// <summary>
        /// Getter-only, so it can be assigned only in the constructor; it holds the same instance
        /// that is passed to DaoBase.
        /// </summary>
        private IOasiIndividualAccountDao WrappedProvisionDao { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OasiIndividualAccountDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public OasiIndividualAccountDao(IOasiIndividualAccountDao wrappedDao) : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        public IEnumerable<OasiIndividualAccount> GetItemsByFirstPillarId(int provisionVariant)
        {
            Logger.DebugFormat("Getting oasi individual account for first pillar '{0}'", provisionVariant);

            try
            {
                return WrappedProvisionDao.GetItemsByFirstPillarId(provisionVariant);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi individual account for first pillar '{0}' failed", provisionVariant), ex);
                }
                throw;
            }

        }
    }
}
