using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects.Provision.AccidentInsurance;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Provides a <see cref="IAccidentInsuranceDetailsDao"/> that has logging applied whilst dealing with <see cref="AccidentInsuranceDetails"/>
    /// </summary>
    public class AccidentInsuranceDetailsDao : DaoBase<AccidentInsuranceDetails>, IAccidentInsuranceDetailsDao
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AccidentInsuranceDetailsDao"/> class.
        /// </summary>
        /// <param name="wrappedDao"></param>
        public AccidentInsuranceDetailsDao(IAccidentInsuranceDetailsDao wrappedDao) : base(wrappedDao)
        {
            // Held separately from WrappedDao because only this interface offers
            // GetItemsByProvisionId.
            WrappedProvisionDao = wrappedDao;
        }

        private IAccidentInsuranceDetailsDao WrappedProvisionDao { get; }

        /// <summary>
        /// Gets the items by provision identifier.
        /// </summary>
        /// <param name="provisionId">
        /// The provision identifier.
        /// </param>
        /// <returns>The items by provision identifier.</returns>
        public IEnumerable<AccidentInsuranceDetails> GetItemsByProvisionId(int provisionId)
        {
            Logger.DebugFormat("Getting provisionId for acccident insurance details '{0}'", provisionId);
            try
            {
                // Only exceptions raised by this call are caught; if the returned sequence is
                // deferred, failures during later enumeration escape this logging.
                return WrappedProvisionDao.GetItemsByProvisionId(provisionId);
            }
            catch (Exception exception)
            {
                if (Logger.IsErrorEnabled)
                {
                    // Invariant culture keeps the identifier formatted the same regardless of the
                    // thread culture.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting provisionId for accident insurance details '{0}' failed", provisionId), exception);
                }
                // Rethrown after logging, so logging never hides a failure from the caller.
                throw;
            }
        }
    }
}
