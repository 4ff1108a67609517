using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IDailyAllowanceInsuranceDao"/> that has logging applied whilst dealing with <see cref="DailyAllowanceInsurance"/>
    /// </summary>
    public class DailyAllowanceInsuranceDao : DaoBase<DailyAllowanceInsurance>, IDailyAllowanceInsuranceDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DailyAllowanceInsuranceDao"/> class.
        /// </summary>
        /// <param name="wrappedDao"></param>
        public DailyAllowanceInsuranceDao(IDailyAllowanceInsuranceDao wrappedDao) : base(wrappedDao)
        {
            // Typed reference needed for GetItemsByEmploymentId, which the base IDao<T> does not
            // expose.
            WrappedProvisionDao = wrappedDao;
        }

        private IDailyAllowanceInsuranceDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by employment id.
        /// </summary>
        /// <param name="employmentId">
        /// The employment identifier.
        /// </param>
        /// <returns>The items by employment id.</returns>
        public IEnumerable<DailyAllowanceInsurance> GetItemsByEmploymentId(int employmentId)
        {
            Logger.DebugFormat("Getting daily allowance insurance for employment '{0}'", employmentId);
            try
            {
                // Only exceptions from this call are logged, not those raised during later
                // enumeration of a deferred result.
                return WrappedProvisionDao.GetItemsByEmploymentId(employmentId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    // Formatted with the invariant culture, and only when error logging is
                    // enabled.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting daily allowance insurance for employment '{0}' failed", employmentId), exception);
                }
                // The bare throw preserves the original stack trace.
                throw;
            }
        }
    }
}
