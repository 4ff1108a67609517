/*
 * Logging wrapper for the simplified records query by first pillar id. It logs the id, delegates
 * to the wrapped dao from the constructor, and passes the result through. Exceptions are logged
 * and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiSimplified
    /// </summary>
    public class OasiSimplifiedDao : DaoBase<OasiSimplified>, IOasiSimplifiedDao
    {
        /// <summary>
        /// Getter-only and assigned in the constructor; it holds the same instance that is given to
        /// DaoBase.
        /// </summary>
        private IOasiSimplifiedDao WrappedProvisionDao { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="OasiSimplifiedDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public OasiSimplifiedDao(IOasiSimplifiedDao wrappedDao) : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        public IEnumerable<OasiSimplified> GetItemsByFirstPillarId(int firstPillarId)
        {
            Logger.DebugFormat("Getting oasi simplified for first pillar '{0}'", firstPillarId);

            try
            {
                // Returns whatever the wrapped dao yields, without copying or filtering it.
                return WrappedProvisionDao.GetItemsByFirstPillarId(firstPillarId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting provision simplified for first pillar '{0}' failed", firstPillarId), ex);
                }
                throw;
            }
        }
    }
}
