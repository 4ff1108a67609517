using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiNonGainfulPension
    /// </summary>
    public class OasiNonGainfulrCalculatorPensionDao : DaoBase<OasiNonGainfulPension>,
                                                       IOasiNonGainfulCalculatorPensionDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="OasiNonGainfulrCalculatorPensionDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public OasiNonGainfulrCalculatorPensionDao(IOasiNonGainfulCalculatorPensionDao wrappedDao)
            : base(wrappedDao)
        {
            // The same instance also goes to the base class for its generic operations. This typed
            // reference serves the pension lookup.
            WrappedOasiNonGainfulCalculatorPensionDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        private IOasiNonGainfulCalculatorPensionDao WrappedOasiNonGainfulCalculatorPensionDao { get; set; }

        #endregion

        #region Implementation of IOasiNonGainfulCalculatorPensionDao

        /// <summary>
        /// Gets the items by oasi non gainful calculator id.
        /// </summary>
        /// <param name="oasiNonGainfulId">The oasi non gainful id.</param>
        /// <returns></returns>
        public IEnumerable<OasiNonGainfulPension> GetItemsByOasiNonGainfulCalculatorId(int oasiNonGainfulId)
        {
            // DebugFormat defers formatting until the logger decides to write, so disabled debug
            // output stays cheap.
            Logger.DebugFormat("Getting oasi non gainful pension by oasi non gainful id '{0}'", oasiNonGainfulId);

            // Only failures raised while the wrapped call runs are handled. If the returned
            // sequence is lazy, errors during its enumeration reach the caller without an error
            // log here.
            try
            {
                return WrappedOasiNonGainfulCalculatorPensionDao.GetItemsByOasiNonGainfulCalculatorId(oasiNonGainfulId);
            }
            catch (Exception ex)
            {
                // The message is built only when error logging is active.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi non gainful pension by oasi non gainful id '{0}' failed", oasiNonGainfulId), ex);
                }
                // The original exception is rethrown, preserving its stack trace.
                throw;
            }
        }

        #endregion
    }
}
