/*
 * Logs calls to a DAO that returns the payments for a providence capital domicile. The domicile id
 * is logged, the query is delegated, and any exception is logged and then propagated unchanged.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class ProvidenceCapitalPaymentDao : DaoBase<ProvidenceCapitalPayment>, IProvidenceCapitalPaymentDao
    {
        #region Properties

        /// <summary>
        /// This is the wrapped DAO, also passed to the base. Only this typed reference gives access
        /// to the domicile-based payment query.
        /// </summary>
        private IProvidenceCapitalPaymentDao WrappedProvidencecapitalPaymentDao { get; set; }

        #endregion Properties

        #region Constructors

        public ProvidenceCapitalPaymentDao(IProvidenceCapitalPaymentDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidencecapitalPaymentDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidenceCapitalPaymentDao Members

        public IEnumerable<ProvidenceCapitalPayment> GetItemsByProvidencecapitalDomicile(
            int providencecapitalDomicileId)
        {
            // Written before the call, so the id is visible in debug output even for failing
            // lookups.
            Logger.DebugFormat("Getting providence capital payments for domicile '{0}'", providencecapitalDomicileId);
            try
            {
                // The returned sequence is the wrapped DAO's own result. If it is evaluated
                // lazily, any failure during enumeration happens outside this try block.
                return WrappedProvidencecapitalPaymentDao.GetItemsByProvidencecapitalDomicile(
                    providencecapitalDomicileId);
            }
            catch (Exception ex)
            {
                // The error entry includes the domicile id and the exception. It is built only
                // when error logging is enabled.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting providence capital payments for domicile '{0}' failed",
                                      providencecapitalDomicileId), ex);

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
