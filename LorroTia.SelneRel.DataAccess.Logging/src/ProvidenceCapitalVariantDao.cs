/*
 * Wraps a providence capital variant DAO with logging. The dossier lookup is forwarded to the
 * wrapped instance, and each call is logged at debug level, with an error entry if the call
 * throws.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class ProvidenceCapitalVariantDao : DaoBase<ProvidenceCapitalVariant>, IProvidenceCapitalVariantDao
    {
        #region Properties

        /// <summary>
        /// Same reference as the one given to the base, kept for the dossier query on the specific
        /// interface.
        /// </summary>
        private IProvidenceCapitalVariantDao WrappedProvidencecapitalVariantDao { get; set; }

        #endregion Properties

        #region Constructors

        public ProvidenceCapitalVariantDao(IProvidenceCapitalVariantDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidencecapitalVariantDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidenceCapitalVariantDao Members

        public IEnumerable<ProvidenceCapitalVariant> GetItemsByDossierId(int dossierId)
        {
            Logger.DebugFormat("Getting providence capital variants by dossier '{0}'", dossierId);
            try
            {
                // The caller receives exactly the wrapped DAO's result, including an empty
                // sequence.
                return WrappedProvidencecapitalVariantDao.GetItemsByDossierId(dossierId);
            }
            catch (Exception ex)
            {
                // The message is formatted only when error logging is on, with the invariant
                // culture, and the exception is attached.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting providence capital variants for dossier '{0}' failed", dossierId),
                        ex);

                // Propagates the original exception and its stack trace.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
