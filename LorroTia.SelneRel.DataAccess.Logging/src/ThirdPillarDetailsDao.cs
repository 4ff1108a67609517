/*
 * Adds logging around lookups of third pillar details by provision id, wrapping another dao that
 * implements the same interface. Each call writes a debug entry with the id and then delegates
 * unchanged. A thrown exception is logged at error level together with the id and then rethrown,
 * so the failure still reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Dao to get third pillar details
    /// </summary>
    public class ThirdPillarDetailsDao : DaoBase<ThirdPillarDetails>, IThirdPillarDetailsDao
    {
        public ThirdPillarDetailsDao(IThirdPillarDetailsDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        /// <summary>
        /// It is set only in the constructor and has no setter, so the wrapped dao stays the same
        /// for the object's lifetime.
        /// </summary>
        private IThirdPillarDetailsDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets third pillar details through provision belonging to pension
        /// </summary>
        /// <param name="provisionId">The provision</param>
        /// <returns>A collection of third pillar details</returns>
        public IEnumerable<ThirdPillarDetails> GetItemsByProvisionId(int provisionId)
        {
            Logger.DebugFormat(
                "Getting provisionId for lob details '{0}'",
                provisionId);

            try
            {
                return WrappedProvisionDao.GetItemsByProvisionId(provisionId);
            }
            catch (Exception e)
            {
                // The string is formatted with the invariant culture, so the id appears in the log
                // the same way whatever the thread's culture is.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Getting provisionId for lob details '{0}' failed",
                            provisionId),
                        e);
                }

                throw;
            }
        }
    }
}
