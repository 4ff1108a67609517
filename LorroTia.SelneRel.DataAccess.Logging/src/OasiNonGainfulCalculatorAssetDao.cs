using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiNonGainfulAsset
    /// </summary>
    public class OasiNonGainfulCalculatorAssetDao : DaoBase<OasiNonGainfulAsset>,
                                                    IOasiNonGainfulCalculatorAssetDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="OasiNonGainfulCalculatorAssetDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public OasiNonGainfulCalculatorAssetDao(IOasiNonGainfulCalculatorAssetDao wrappedDao)
            : base(wrappedDao)
        {
            // The same instance is passed to the base class for its generic operations. This typed
            // reference is kept for the interface-specific query.
            WrappedOasiNonGainfulCalculatorAssetDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        private IOasiNonGainfulCalculatorAssetDao WrappedOasiNonGainfulCalculatorAssetDao { get; set; }

        #endregion

        #region Implementation of IOasiNonGainfulCalculatorAssetDao

        /// <summary>
        /// Gets the items by oasi non gainful calculator id.
        /// </summary>
        /// <param name="oasiNonGainfulId">The oasi non gainful id.</param>
        /// <returns></returns>
        public IEnumerable<OasiNonGainfulAsset> GetItemsByOasiNonGainfulCalculatorId(int oasiNonGainfulId)
        {
            // DebugFormat formats lazily, so a disabled debug level costs only the level check.
            Logger.DebugFormat("Getting oasi non gainful assets by oasi non gainful id '{0}'", oasiNonGainfulId);

            // Failures are caught only while the wrapped call runs. A lazily produced sequence
            // that throws during enumeration surfaces in the caller unlogged.
            try
            {
                return WrappedOasiNonGainfulCalculatorAssetDao.GetItemsByOasiNonGainfulCalculatorId(oasiNonGainfulId);
            }
            catch (Exception ex)
            {
                // Formatting the error text is skipped unless error logging is enabled.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi non gainful assets by oasi non gainful id '{0}' failed", oasiNonGainfulId), ex);
                }
                // The original exception is rethrown with its stack trace intact.
                throw;
            }
        }

        #endregion
    }
}
