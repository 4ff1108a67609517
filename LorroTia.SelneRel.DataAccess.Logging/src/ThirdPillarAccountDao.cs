/*
 * Adds logging around third pillar account lookups by wrapping another dao that implements the
 * same interface. The query writes a debug entry with the third pillar id and then returns
 * whatever the wrapped dao returns. A failure from that call is logged at error level with the id
 * and then rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Dao to get third pillar account
    /// </summary>
    public class ThirdPillarAccountDao : DaoBase<ThirdPillarAccount>, IThirdPillarAccountDao
    {
        /// <summary>
        /// The same wrapped instance is passed to the base constructor and also kept for the
        /// delegating call below.
        /// </summary>
        public ThirdPillarAccountDao(IThirdPillarAccountDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        private IThirdPillarAccountDao WrappedProvisionDao { get; }


        /// <summary>
        /// Gets third pillar account by third pillar details
        /// </summary>
        /// <param name="thirdPillarId">The third pillar details</param>
        /// <returns>A collection of third pillar account</returns>
        public IEnumerable<ThirdPillarAccount> GetItemsByThirdPillarId(
            int thirdPillarId)
        {
            Logger.DebugFormat(
                "Getting third pillar account for third pillar details '{0}'",
                thirdPillarId);

            // Only exceptions thrown by the call itself are caught here; a returned sequence that
            // fails later, while being enumerated, is not logged by this method.
            try
            {
                return WrappedProvisionDao.GetItemsByThirdPillarId(thirdPillarId);
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Getting third pillar account for third pillar details '{0}' failed",
                            thirdPillarId),
                        e);
                }

                throw;
            }
        }
    }
}
