/*
 * Adds logging to the lookup of self-employed records by dossier id. The method logs the id,
 * delegates to the wrapped dao held in a readonly field, and returns its result. Exceptions are
 * logged with the id and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiSelfEmployed
    /// </summary>
    public class OasiSelfEmployedDao : DaoBase<OasiSelfEmployed>, IOasiSelfEmployedDao
    {
        /// <summary>
        /// Readonly and set in the constructor; the same instance is also passed to DaoBase.
        /// </summary>
        private readonly IOasiSelfEmployedDao wrappedDao;

        public OasiSelfEmployedDao(IOasiSelfEmployedDao wrappedDao) : base(wrappedDao)
        {
            this.wrappedDao = wrappedDao;
        } 

        #region Implementation of IOasiSelfEmployedDao

        /// <summary>
        /// Gets by dossier id.
        /// </summary>
        /// <param name="dossierId">The dossier id.</param>
        /// <returns></returns>
        public IEnumerable<OasiSelfEmployed> GetByDossierId(int dossierId)
        {
            Logger.DebugFormat("Getting oasi self employed for dossierId '{0}'", dossierId);

            try
            {
                return wrappedDao.GetByDossierId(dossierId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi self employed for dossierId '{0}'", dossierId), ex);
                }
                // The rethrow keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        #endregion
    }
}
