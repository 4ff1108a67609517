/*
 * Adds logging to the lookup of partial retirement records by employment id. It writes a debug
 * entry, delegates to the wrapped dao kept from the constructor, and returns that result. A
 * failing call is logged with its exception and rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for PartialRetirement
    /// </summary>
    public class PartialRetirementDao: DaoBase<PartialRetirement>, IPartialRetirementDao
    {
        /// <summary>
        /// Getter-only, so it can be set only in the constructor, and it is read only by
        /// GetItemsByEmploymentId.
        /// </summary>
        private IPartialRetirementDao WrappedPartialRetirementDao { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PartialRetirementDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public PartialRetirementDao(IPartialRetirementDao wrappedDao) : base(wrappedDao)
        {
            WrappedPartialRetirementDao = wrappedDao;
        }

        public IEnumerable<PartialRetirement> GetItemsByEmploymentId(int employmentId)
        {
            Logger.DebugFormat("Getting partial retirement for employment '{0}'", employmentId);

            try
            {
                return WrappedPartialRetirementDao.GetItemsByEmploymentId(employmentId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    // The exception is attached to the entry, and the same id as in the debug
                    // entry is formatted into the message.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting partial retirement for employment '{0}' failed", employmentId), ex);
                }
                throw;
            }
        }
    }
}
