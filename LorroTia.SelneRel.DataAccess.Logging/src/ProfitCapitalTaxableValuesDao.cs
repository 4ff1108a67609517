/*
 * Logging decorator for the query that returns taxable values by profit capital domicile id. The
 * wrapped dao is given to DaoBase and also stored under its own interface type, and
 * GetItemsByProfitCapitalDomicileId calls it through that interface. The method writes a debug
 * entry, forwards the call and returns the result as is. On an exception it writes an error entry
 * with the id and the exception, then rethrows so the caller still receives the failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for ProfitCapitalTaxableValue
    /// </summary>
    public class ProfitCapitalTaxableValuesDao : DaoBase<ProfitCapitalTaxableValue>,
                                                 IProfitCapitalTaxableValuesDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfitCapitalTaxableValuesDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public ProfitCapitalTaxableValuesDao(IProfitCapitalTaxableValuesDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProfitCapitalTaxableValuesDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        /// <summary>
        /// Assigned once in the constructor and read only by GetItemsByProfitCapitalDomicileId.
        /// </summary>
        private IProfitCapitalTaxableValuesDao WrappedProfitCapitalTaxableValuesDao { get; set; }

        #endregion

        #region Implementation of IProfitCapitalTaxableValuesDao

        /// <summary>
        /// Gets the items by profit capital domicile id.
        /// </summary>
        /// <param name="profitCapitalDomicileId">The profit capital domicile id.</param>
        /// <returns></returns>
        public IEnumerable<ProfitCapitalTaxableValue> GetItemsByProfitCapitalDomicileId(int profitCapitalDomicileId)
        {
            Logger.DebugFormat("Getting profit capital taxable values by profit capital domicile id '{0}'", profitCapitalDomicileId);

            try
            {
                return WrappedProfitCapitalTaxableValuesDao.GetItemsByProfitCapitalDomicileId(profitCapitalDomicileId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting profit capital taxable values by profit capital domicile id '{0}' failed", profitCapitalDomicileId), ex);
                }
                // A bare throw rethrows the original exception with its stack trace intact;
                // without it the failure would be swallowed and this path would return no value,
                // which does not compile.
                throw;
            }
        }

        #endregion
    }
}
