/*
 * Puts logging around a DAO that loads variants for a dossier. The dossier id is logged, the query
 * is delegated to the wrapped DAO, and an error entry is added before any exception is propagated.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class IxsaNiaVariantDao : DaoBase<Providence3ARoiVariant>, IProvidence3ARoiCapitalVariantDao
    {
        #region Properties

        /// <summary>
        /// Same reference as the one handed to the base constructor, needed to reach the dossier
        /// query declared on the specific interface.
        /// </summary>
        private IProvidence3ARoiCapitalVariantDao WrappedProvidencecapitalVariantDao { get; set; }

        #endregion Properties

        #region Constructors

        public IxsaNiaVariantDao(IProvidence3ARoiCapitalVariantDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProvidencecapitalVariantDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProvidence3ARoiCapitalVariantDao Members

        public IEnumerable<Providence3ARoiVariant> GetItemsByDossierId(int dossierId)
        {
            Logger.DebugFormat("Getting providence 3a capital variants by dossier '{0}'", dossierId);
            try
            {
                // The wrapped result is returned directly, so this class adds no behaviour beyond
                // logging.
                return WrappedProvidencecapitalVariantDao.GetItemsByDossierId(dossierId);
            }
            catch (Exception ex)
            {
                // The message is formatted with the invariant culture only when error logging is
                // enabled, and the exception is attached.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting providence capital 3a roi variants for dossier '{0}' failed", dossierId),
                        ex);

                // The original exception propagates with its stack trace intact.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
