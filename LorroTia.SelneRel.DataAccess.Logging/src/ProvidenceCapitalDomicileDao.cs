/*
 * Adds logging to a DAO that returns the domiciles of a tax payer. The tax payer id is logged, the
 * query is passed to the wrapped instance, and any exception is logged as an error before being
 * rethrown.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class ProvidenceCapitalDomicileDao : DaoBase<ProvidenceCapitalDomicile>, IProvidenceCapitalDomicileDao
    {
        #region Properties

        /// <summary>
        /// The reference is assigned only in the constructor and is the same one passed to the
        /// base. It is used for the tax-payer query that the interface adds.
        /// </summary>
        private IProvidenceCapitalDomicileDao WrappedProvidencecapitalDomicileDao { get; set; }

        #endregion Properties

        #region Constructors

        public ProvidenceCapitalDomicileDao(IProvidenceCapitalDomicileDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidencecapitalDomicileDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidenceCapitalDomicileDao Members

        public IEnumerable<ProvidenceCapitalDomicile> GetItemsByProvidencecapitalTaxPayer(
            int providencecapitalTaxPayerId)
        {
            // Logged before the call, so a debug trace shows the id even when the lookup then
            // fails.
            Logger.DebugFormat("Getting providence capital domiciles for tax payer '{0}'", providencecapitalTaxPayerId);
            try
            {
                // The result is not inspected or copied and goes back to the caller as the wrapped
                // DAO produced it.
                return WrappedProvidencecapitalDomicileDao.GetItemsByProvidencecapitalTaxPayer(
                    providencecapitalTaxPayerId);
            }
            catch (Exception ex)
            {
                // Formatting happens only when error logging is on, using the invariant culture so
                // the id looks the same everywhere.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting providence capital domiciles for tax payer '{0}' failed",
                                      providencecapitalTaxPayerId), ex);

                // Rethrows the original exception unchanged.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
