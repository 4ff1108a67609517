/*
 * Adds logging around third pillar policy lookups by wrapping another dao that implements the same
 * interface. The query writes a debug entry with the third pillar id and then returns the wrapped
 * dao's result as it is. When that call throws, it logs the id and the exception at error level
 * and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Dao to get third pillar policy
    /// </summary>
    public class ThirdPillarPolicyDao : DaoBase<ThirdPillarPolicy>, IThirdPillarPolicyDao
    {
        public ThirdPillarPolicyDao(IThirdPillarPolicyDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        private IThirdPillarPolicyDao WrappedProvisionDao { get; }


        /// <summary>
        /// Gets third pillar policy by third pillar details
        /// </summary>
        /// <param name="thirdPillarId">The third pillar details</param>
        /// <returns>A collection of third pillar policy</returns>
        public IEnumerable<ThirdPillarPolicy> GetItemsByThirdPillarId(
            int thirdPillarId)
        {
            Logger.DebugFormat(
                "Getting third pillar policy for third pillar details '{0}'",
                thirdPillarId);

            try
            {
                // No check or change is applied here, so an empty or null result from the wrapped
                // dao reaches the caller unchanged.
                return WrappedProvisionDao.GetItemsByThirdPillarId(thirdPillarId);
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Getting third pillar policy for third pillar details '{0}' failed",
                            thirdPillarId),
                        e);
                }

                // Rethrowing with a bare throw keeps the original exception and its stack trace
                // for the caller.
                throw;
            }
        }
    }
}
