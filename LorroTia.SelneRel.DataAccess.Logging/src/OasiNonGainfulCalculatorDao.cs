/*
 * Decorates a dao that returns non-gainful records by dossier id with logging. The constructor
 * stores the wrapped dao for DaoBase and in a typed private property. GetItemsByDossierId logs the
 * id at debug level, forwards the call and returns its result unchanged. When the wrapped call
 * throws, an error entry with the id and the exception is written, and the exception is rethrown
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiNonGainful
    /// </summary>
    public class OasiNonGainfulCalculatorDao : DaoBase<OasiNonGainful>,
                                               IOasiNonGainfulCalculatorDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="OasiNonGainfulCalculatorDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public OasiNonGainfulCalculatorDao(IOasiNonGainfulCalculatorDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedOasiNonGainfulCalculatorDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        /// <summary>
        /// Assigned once in the constructor and read only by GetItemsByDossierId.
        /// </summary>
        private IOasiNonGainfulCalculatorDao WrappedOasiNonGainfulCalculatorDao { get; set; }

        #endregion

        #region Implementation of IOasiNonGainfulCalculatorDao

        /// <summary>
        /// Gets the items by dossier id.
        /// </summary>
        /// <param name="dossierId">The dossier id.</param>
        /// <returns></returns>
        public IEnumerable<OasiNonGainful> GetItemsByDossierId(int dossierId)
        {
            Logger.DebugFormat("Getting oasi non gainful by dosser id '{0}'", dossierId);

            // Only exceptions thrown by the call itself reach this handler; a deferred sequence
            // that fails later, while it is being enumerated, bypasses it.
            try
            {
                return WrappedOasiNonGainfulCalculatorDao.GetItemsByDossierId(dossierId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi non gainful by dosser id '{0}' failed", dossierId), ex);
                }
                throw;
            }
        }

        #endregion
    }
}
