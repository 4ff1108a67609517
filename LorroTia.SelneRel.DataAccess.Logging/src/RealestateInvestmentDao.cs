/*
 * Adds logging to a DAO that loads real estate investments by taxable value id. The id is logged
 * at debug level, the query is forwarded to the wrapped instance, and any exception is logged as
 * an error and rethrown.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class RealestateInvestmentDao : DaoBase<RealestateInvestment>, IRealestateInvestmentDao
    {
        #region Properties

        /// <summary>
        /// This is the wrapped DAO, also given to the base, kept typed so that the taxable value
        /// query can be forwarded. It is assigned only in the constructor.
        /// </summary>
        private IRealestateInvestmentDao WrappedRealestateInvestmentDao { get; set; }

        #endregion Properties

        #region Constructors

        public RealestateInvestmentDao(IRealestateInvestmentDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedRealestateInvestmentDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IRealestateInvestmentDao Members

        public IEnumerable<RealestateInvestment> GetItemsByRealestateTaxableValues(int realestateTaxableValuesId)
        {
            // Logged before the call, so debug output shows the requested id even when the lookup
            // fails.
            Logger.DebugFormat("Getting realestate investments by taxable value id '{0}'", realestateTaxableValuesId);
            try
            {
                // The result passes through unchanged. If it is lazily evaluated, failures during
                // enumeration are outside this try block.
                return WrappedRealestateInvestmentDao.GetItemsByRealestateTaxableValues(realestateTaxableValuesId);
            }
            catch (Exception ex)
            {
                // The invariant culture keeps the id's text stable, and the guard skips formatting
                // when error logging is off.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting realestate investments for taxable value id '{0}' failed",
                                      realestateTaxableValuesId), ex);

                // Rethrows with the original stack trace.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
