using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for ProfitCapitalDetail
    /// </summary>
    public class ProfitCapitalDetailsDao : DaoBase<ProfitCapitalDetail>,
                                           IProfitCapitalDetailsDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfitCapitalDetailsDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public ProfitCapitalDetailsDao(IProfitCapitalDetailsDao wrappedDao)
            : base(wrappedDao)
        {
            // The base class is given the same instance. This typed reference is needed for the
            // lookup by domicile id, which the base does not offer.
            WrappedProfitCapitalDetailsDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        private IProfitCapitalDetailsDao WrappedProfitCapitalDetailsDao { get; set; }

        #endregion

        #region Implementation of IProfitCapitalDetailsDao

        /// <summary>
        /// Gets the items by profit capital domicile id.
        /// </summary>
        /// <param name="profitCapitalDomicileId">The profit capital domicile id.</param>
        /// <returns></returns>
        public IEnumerable<ProfitCapitalDetail> GetItemsByProfitCapitalDomicileId(int profitCapitalDomicileId)
        {
            // The id is logged before delegating, so the attempted query is on record even if the
            // call never completes.
            Logger.DebugFormat("Getting profit capital details by profit capital domicile id '{0}'", profitCapitalDomicileId);

            // This catches failures raised while the call runs. Errors from deferred enumeration
            // of a lazy sequence occur after return and are not logged here.
            try
            {
                return WrappedProfitCapitalDetailsDao.GetItemsByProfitCapitalDomicileId(profitCapitalDomicileId);
            }
            catch (Exception ex)
            {
                // The error text is formatted only when the error level is enabled.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting profit capital details by profit capital domicile id '{0}' failed", profitCapitalDomicileId), ex);
                }
                // A bare throw keeps the original exception type and stack trace.
                throw;
            }
        }

        #endregion
    }
}
