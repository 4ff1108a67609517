using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IEmploymentDao"/> that has logging applied whilst dealing with <see cref="Employment"/>
    /// </summary>
    public class EmploymentDao : DaoBase<Employment>, IEmploymentDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmploymentDao"/> class.
        /// </summary>
        /// <param name="wrappedDao"></param>
        public EmploymentDao(IEmploymentDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByEarnedIncomeDetailsId, which the base IDao<T>
            // does not expose.
            WrappedProvisionDao = wrappedDao;
        }

        private IEmploymentDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by provision variant id.
        /// </summary>
        /// <param name="earnedIncomeDetailsId">
        /// The provision variant id.
        /// </param>
        /// <returns>The items by provision variant id.</returns>
        public IEnumerable<Employment> GetItemsByEarnedIncomeDetailsId(int earnedIncomeDetailsId)
        {
            Logger.DebugFormat("Getting provision for provision variant '{0}'", earnedIncomeDetailsId);
            try
            {
                // Failures during later enumeration of a deferred sequence bypass this catch.
                return WrappedProvisionDao.GetItemsByEarnedIncomeDetailsId(earnedIncomeDetailsId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting provision variants for provision variant '{0}' failed", earnedIncomeDetailsId), exception);
                }
                // The bare throw preserves the original stack trace.
                throw;
            }
        }
    }
}
