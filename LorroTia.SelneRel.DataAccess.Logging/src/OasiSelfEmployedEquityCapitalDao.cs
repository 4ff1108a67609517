/*
 * Logging wrapper for the equity capital query by self-employed id. It writes a debug entry with
 * the id, calls the wrapped dao stored at construction, and returns that result directly. If the
 * call fails, the error is logged with the exception and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiSelfEmployedEquityCapital
    /// </summary>
    public class OasiSelfEmployedEquityCapitalDao : DaoBase<OasiSelfEmployedEquityCapital>, IOasiSelfEmployedEquityCapitalDao
    {
        /// <summary>
        /// Readonly and assigned once in the constructor; it is the same instance that is handed to
        /// DaoBase.
        /// </summary>
        private readonly IOasiSelfEmployedEquityCapitalDao wrappedDao;

        public OasiSelfEmployedEquityCapitalDao(IOasiSelfEmployedEquityCapitalDao wrappedDao) : base(wrappedDao)
        {
            this.wrappedDao = wrappedDao;
        } 

        #region Implementation of IOasiSelfEmployedEquityCapitalDao

        /// <summary>
        /// Gets the by oasi self employed id.
        /// </summary>
        /// <param name="oasiSelfEmployedId">The oasi self employed id.</param>
        /// <returns></returns>
        public IEnumerable<OasiSelfEmployedEquityCapital> GetByOasiSelfEmployedId(int oasiSelfEmployedId)
        {
            Logger.DebugFormat("Getting oasi self employed for oasiSelfEmployedId '{0}'", oasiSelfEmployedId);

            try
            {
                return wrappedDao.GetByOasiSelfEmployedId(oasiSelfEmployedId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    // The IsErrorEnabled check skips building the message when error logging is
                    // off; either way the exception still propagates through the rethrow below.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi self employed for oasiSelfEmployedId '{0}'", oasiSelfEmployedId), ex);
                }
                throw;
            }
        }

        #endregion
    }
}
