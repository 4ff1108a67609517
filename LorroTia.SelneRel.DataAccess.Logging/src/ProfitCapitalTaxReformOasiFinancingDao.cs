/*
 * Logs calls to a DAO that reads financing records by profit capital domicile id. The lookup goes
 * to the wrapped DAO, its result is returned unchanged, and any exception is logged and rethrown.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Declared internal, so it can be created only from code in the same assembly, while the
    /// interface it implements is what callers use.
    /// </summary>
    internal class ProfitCapitalTaxReformOasiFinancingDao : DaoBase<ProfitCapitalTaxReformOasiFinancing>, IProfitCapitalTaxReformOasiFinancingDao
    {
        #region Properties

        /// <summary>
        /// Set once in the constructor to the same instance the base receives. It exposes the
        /// domicile-based query that is specific to this interface.
        /// </summary>
        private IProfitCapitalTaxReformOasiFinancingDao WrappedProfitCapitalDomicileDataDao { get; set; }

        #endregion Properties

        #region Constructors

        public ProfitCapitalTaxReformOasiFinancingDao(IProfitCapitalTaxReformOasiFinancingDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProfitCapitalDomicileDataDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProfitCapitalTaxReformOasiFinancingDao Members

        public IEnumerable<ProfitCapitalTaxReformOasiFinancing> GetItemsByProfitCapitalDomicile(
            int profitCapitalDomicileId)
        {
            Logger.DebugFormat("Getting tax reform oasi financing by profit capital domicile id '{0}'",
                               profitCapitalDomicileId);
            try
            {
                // Only a failure raised by this call is logged here. Exceptions from enumerating a
                // deferred result later escape without an error entry.
                return WrappedProfitCapitalDomicileDataDao.GetItemsByProfitCapitalDomicile(profitCapitalDomicileId);
            }
            catch (Exception ex)
            {
                // The invariant culture keeps the id formatting independent of the current thread.
                // The IsErrorEnabled guard avoids building the string when it would be discarded.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting tax reform oasi financing by profit capital domicile id '{0}' failed",
                                      profitCapitalDomicileId), ex);

                // Rethrows the caught exception as is.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
