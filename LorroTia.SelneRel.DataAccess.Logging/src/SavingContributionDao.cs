/*
 * Adds logging around saving contribution lookups by wrapping another dao that implements the same
 * interface. The query method writes a debug entry with the lob plan definition id and then passes
 * the call to the wrapped dao unchanged. If that call throws, it writes an error entry with the id
 * and the exception and rethrows, so callers get the same result or failure as without the
 * wrapper.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Dao to get saving contribution
    /// </summary>
    public class SavingContributionDao : DaoBase<SavingContribution>, ISavingContributionDao
    {
        public SavingContributionDao(ISavingContributionDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvisionDao = wrappedDao;
        }

        private ISavingContributionDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets saving contributions by lob plan definition
        /// </summary>
        /// <param name="lobPlanDefinitionId">The lobPlanDefinition</param>
        /// <returns>A collection of saving contributions</returns>
        public IEnumerable<SavingContribution> GetItemsByLobPlanDefinitionId(int lobPlanDefinitionId)
        {
            Logger.DebugFormat(
                "Getting saving contribution for lob plan definition '{0}'",
                lobPlanDefinitionId);

            try
            {
                return WrappedProvisionDao.GetItemsByLobPlanDefinitionId(lobPlanDefinitionId);
            }
            catch (Exception e)
            {
                // Checking the level first means the message is only formatted when error logging
                // is on.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(
                        CultureInfo.InvariantCulture,
                        "Getting saving contribution for lob plan definition  '{0}' failed",
                        lobPlanDefinitionId), e);
                }

                // A bare throw rethrows the original exception with its stack trace intact, so
                // logging never swallows the failure.
                throw;
            }
        }
    }
}
