using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IAccidentInsuranceDao"/> that has logging applied whilst dealing with <see cref="AccidentInsurance"/>
    /// </summary>
    public class AccidentInsuranceDao : DaoBase<AccidentInsurance>, IAccidentInsuranceDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccidentInsuranceDao"/> class.
        /// </summary>
        /// <param name="wrappedDao"></param>
        public AccidentInsuranceDao(IAccidentInsuranceDao wrappedDao) : base(wrappedDao)
        {
            // Kept as the specific interface because the base class stores only IDao<T>, which
            // lacks GetItemsByAccidentInsuranceDetailsId.
            WrappedProvisionDao = wrappedDao;
        }

        private IAccidentInsuranceDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by accident insurance details id.
        /// </summary>
        /// <param name="accidentInsuranceId">
        /// The accident insurance identifier.
        /// </param>
        /// <returns>The items by accident insurance details id.</returns>
        public IEnumerable<AccidentInsurance> GetItemsByAccidentInsuranceDetailsId(
            int accidentInsuranceId)
        {
            // Logged before the call so the request shows in the log even if the wrapped dao never
            // returns.
            Logger.DebugFormat("Getting accidentInsuranceID for acccident insurance details '{0}'", accidentInsuranceId);
            try
            {
                return WrappedProvisionDao.GetItemsByAccidentInsuranceDetailsId(accidentInsuranceId);
            }
            catch (Exception exception)
            {
                // The guard skips building the formatted message when error logging is off.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting accidentInsuranceID for accident insurance details '{0}' failed", accidentInsuranceId), exception);
                }
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers see the wrapped dao's failure unchanged.
                throw;
            }
        }
    }
}
