/*
 * Wraps a DAO for ProvidenceCapitalTaxableValue records so that its domicile-based lookup is
 * logged. The call is forwarded to the wrapped instance, its result is returned directly, and
 * failures are logged as errors and rethrown.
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
    /// The type parameter and the interface both name ProvidenceCapitalTaxableValue, so the base
    /// and the wrapped DAO operate on that entity.
    /// </summary>
    public class ProvidenceCapitalDomicileRatedefDao : DaoBase<ProvidenceCapitalTaxableValue>,
                                                       IProvidenceCapitalTaxableValueDao
    {
        #region Properties

        /// <summary>
        /// Set once in the constructor to the instance the base also receives. It exposes the
        /// domicile lookup of the taxable value interface.
        /// </summary>
        private IProvidenceCapitalTaxableValueDao WrappedProvidencecapitalDomicileRatedefDao { get; set; }

        #endregion Properties

        #region Constructors

        public ProvidenceCapitalDomicileRatedefDao(IProvidenceCapitalTaxableValueDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidencecapitalDomicileRatedefDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidenceCapitalTaxableValueDao Members

        public IEnumerable<ProvidenceCapitalTaxableValue> GetItemsByProvidencecapitalDomicile(
            int providencecapitalDomicileId)
        {
            // The debug entry is written before delegating, so it is recorded whether or not the
            // query succeeds.
            Logger.DebugFormat("Getting providence capital domicileData for providencecapitalDomicile '{0}'",
                               providencecapitalDomicileId);
            try
            {
                // No filtering or copying is done here, so an empty result passes straight
                // through.
                return WrappedProvidencecapitalDomicileRatedefDao.GetItemsByProvidencecapitalDomicile(
                    providencecapitalDomicileId);
            }
            catch (Exception ex)
            {
                // The invariant culture makes the id formatting independent of thread settings,
                // and the guard skips the work when error logging is off.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting providence capital domicileData for providencecapitalDomicile '{0}' failed",
                                      providencecapitalDomicileId), ex);

                // Rethrows unchanged.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
