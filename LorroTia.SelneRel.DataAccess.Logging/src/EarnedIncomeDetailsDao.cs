using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IEarnedIncomeDetailsDao"/> that has logging applied whilst dealing with <see cref="EarnedIncomeDetails"/>
    /// </summary>
    public class EarnedIncomeDetailsDao : DaoBase<EarnedIncomeDetails>, IEarnedIncomeDetailsDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EarnedIncomeDetailsDao"/> class.
        /// </summary>
        /// <param name="wrappedDao"></param>
        public EarnedIncomeDetailsDao(IEarnedIncomeDetailsDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByProvisionId, which the base IDao<T> does not
            // expose.
            WrappedProvisionDao = wrappedDao;
        }

        private IEarnedIncomeDetailsDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by provision id.
        /// </summary>
        /// <param name="provision">
        /// The provision.
        /// </param>
        /// <returns>The items by provision id.</returns>
        public IEnumerable<EarnedIncomeDetails> GetItemsByProvisionId(int provision)
        {
            Logger.DebugFormat("Getting provision for provision '{0}'", provision);
            try
            {
                // Only exceptions from this call are logged, not those raised while the caller
                // enumerates a deferred result.
                return WrappedProvisionDao.GetItemsByProvisionId(provision);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting provision for earned income details '{0}' failed", provision), exception);
                }
                // Rethrown unchanged after logging.
                throw;
            }
        }
    }
}
