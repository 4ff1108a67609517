/*
 * A logging decorator for a tax payer DAO. The variant-based lookup is passed to the wrapped
 * instance, with a debug entry before the call and an error entry when it throws.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class ProvidenceCapitalTaxPayerDao : DaoBase<ProvidenceCapitalTaxPayer>, IProvidenceCapitalTaxPayerDao
    {
        #region Properties

        /// <summary>
        /// Assigned only in the constructor. It refers to the same object the base holds and is
        /// typed so the variant query can be reached.
        /// </summary>
        private IProvidenceCapitalTaxPayerDao WrappedProvidencecapitalTaxPayerDao { get; set; }

        #endregion Properties

        #region Constructors

        public ProvidenceCapitalTaxPayerDao(IProvidenceCapitalTaxPayerDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidencecapitalTaxPayerDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidenceCapitalTaxPayerDao Members

        public IEnumerable<ProvidenceCapitalTaxPayer> GetItemsByProvidencecapitalVariant(
            int providencecapitalVariantId)
        {
            // Logged first so that a trace shows which variant id was requested, even if the call
            // fails.
            Logger.DebugFormat("Getting tax payers by providence capital variant '{0}'", providencecapitalVariantId);
            try
            {
                // The result is returned as the wrapped DAO produced it, with nothing added or
                // removed.
                return WrappedProvidencecapitalTaxPayerDao.GetItemsByProvidencecapitalVariant(
                    providencecapitalVariantId);
            }
            catch (Exception ex)
            {
                // The invariant culture and the IsErrorEnabled check make the message
                // culture-independent and avoid formatting when the level is off.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting tax payers by providence capital variant '{0}' failed",
                                      providencecapitalVariantId), ex);

                // Rethrows so the caller sees the original failure.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
