/*
 * Wraps the relevant income query by self-employed id with logging. The wrapped dao is kept in a
 * readonly field and also passed to DaoBase. Each call logs the id, delegates, and returns the
 * result unchanged; a failure is logged with its exception and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiSelfEmployedRelevantIncome
    /// </summary>
    public class OasiSelfEmployedRelevantIncomeDao : DaoBase<OasiSelfEmployedRelevantIncome>, IOasiSelfEmployedRelevantIncomeDao
    {
        /// <summary>
        /// Readonly and set only in the constructor.
        /// </summary>
        private readonly IOasiSelfEmployedRelevantIncomeDao wrappedDao;

        public OasiSelfEmployedRelevantIncomeDao(IOasiSelfEmployedRelevantIncomeDao wrappedDao) : base(wrappedDao)
        {
            this.wrappedDao = wrappedDao;
        } 

        #region Implementation of IOasiSelfEmployedRelevantIncomeDao

        /// <summary>
        /// Gets the by oasi self employed id.
        /// </summary>
        /// <param name="oasiSelfEmployedId">The oasi self employed id.</param>
        /// <returns></returns>
        public IEnumerable<OasiSelfEmployedRelevantIncome> GetByOasiSelfEmployedId(int oasiSelfEmployedId)
        {
            // Logged before the call, so an entry appears even when the wrapped dao then fails.
            Logger.DebugFormat("Getting oasi self employed equity capital for oasiSelfEmployedId '{0}'", oasiSelfEmployedId);

            try
            {
                return wrappedDao.GetByOasiSelfEmployedId(oasiSelfEmployedId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi self employed equity capital for oasiSelfEmployedId '{0}'", oasiSelfEmployedId), ex);
                }
                throw;
            }
        }

        #endregion
    }
}
