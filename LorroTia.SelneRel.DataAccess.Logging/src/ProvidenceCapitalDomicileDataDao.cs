/*
 * A logging wrapper over a DAO that loads DomicileData entries for a providence capital domicile.
 * The lookup is forwarded to the wrapped instance, and each call writes a debug entry, plus an
 * error entry if it fails.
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
    /// The entity type is DomicileData, the same type that ProvisionVariantDomicileDataDao uses,
    /// but the two classes are bound to different DAO interfaces and therefore different lookups.
    /// </summary>
    public class ProvidenceCapitalDomicileDataDao : DaoBase<DomicileData>, IProvidenceCapitalDomicileDataDao
    {
        #region Properties

        /// <summary>
        /// The same instance as the base receives, kept typed so the domicile query can be called.
        /// </summary>
        private IProvidenceCapitalDomicileDataDao WrappedProvidencecapitalDomicileDataDao { get; set; }

        #endregion Properties

        #region Constructors

        public ProvidenceCapitalDomicileDataDao(IProvidenceCapitalDomicileDataDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidencecapitalDomicileDataDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidenceCapitalDomicileDataDao Members

        public IEnumerable<DomicileData> GetItemsByProvidencecapitalDomicile(int providencecapitalDomicileId)
        {
            Logger.DebugFormat("Getting providence capital domicileData for providencecapitalDomicile '{0}'",
                               providencecapitalDomicileId);
            try
            {
                // Only exceptions raised by this call are caught. Errors during later enumeration
                // of a deferred result are not logged here.
                return WrappedProvidencecapitalDomicileDataDao.GetItemsByProvidencecapitalDomicile(
                    providencecapitalDomicileId);
            }
            catch (Exception ex)
            {
                // Guarded by IsErrorEnabled so the message is formatted only when it will be
                // written.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting providence capital domicileData for providencecapitalDomicile '{0}' failed",
                                      providencecapitalDomicileId), ex);

                // The exception is rethrown with its stack trace.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
