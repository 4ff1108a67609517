using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for ProfitCapitalDomicile
    /// </summary>
    public class ProfitCapitalDomicileDao : DaoBase<ProfitCapitalDomicile>,
                                            IProfitCapitalDomicileDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfitCapitalDomicileDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public ProfitCapitalDomicileDao(IProfitCapitalDomicileDao wrappedDao)
            : base(wrappedDao)
        {
            // The same instance also goes to the base class for its generic operations. This typed
            // reference exposes the lookup by tax payer id.
            WrappedProfitCapitalDomicileDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        private IProfitCapitalDomicileDao WrappedProfitCapitalDomicileDao { get; set; }

        #endregion

        #region Implementation of IProfitCapitalDomicileDao

        /// <summary>
        /// Gets the items by profit capital tax payer id.
        /// </summary>
        /// <param name="profitCapitalTaxPayerId">The profit capital tax payer id.</param>
        /// <returns></returns>
        public IEnumerable<ProfitCapitalDomicile> GetItemsByProfitCapitalTaxPayerId(int profitCapitalTaxPayerId)
        {
            // DebugFormat formats only when debug logging is on, keeping the disabled path cheap.
            Logger.DebugFormat("Getting profit capital domicile by profit capital tax payer id '{0}'", profitCapitalTaxPayerId);

            // Only exceptions thrown during the call are handled. A lazy result that fails when
            // enumerated surfaces in the caller without this error log.
            try
            {
                return WrappedProfitCapitalDomicileDao.GetItemsByProfitCapitalTaxPayerId(profitCapitalTaxPayerId);
            }
            catch (Exception ex)
            {
                // The check skips building the message when error logging is disabled.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting profit capital domicile by profit capital tax payer id '{0}' failed", profitCapitalTaxPayerId), ex);
                }
                // The exception is rethrown with its original stack trace, and nothing is
                // swallowed.
                throw;
            }
        }

        #endregion
    }
}
