/*
 * Wraps a profit capital variant DAO so that its dossier lookup is logged. A debug entry precedes
 * the delegated call, and on failure an error entry is written before the exception propagates.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class ProfitCapitalVariantDao : DaoBase<ProfitCapitalVariant>, IProfitCapitalVariantDao
    {
        #region Properties

        /// <summary>
        /// The base receives the same wrapped instance. This typed copy is what lets the dossier
        /// query be forwarded.
        /// </summary>
        private IProfitCapitalVariantDao WrappedProfitCapitalVariantDao { get; set; }

        #endregion Properties

        #region Constructors

        public ProfitCapitalVariantDao(IProfitCapitalVariantDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedProfitCapitalVariantDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IProfitCapitalVariantDao Members

        public IEnumerable<ProfitCapitalVariant> GetItemsByDossierId(int dossierId)
        {
            Logger.DebugFormat("Getting profit capital variant by dossier id '{0}'", dossierId);
            try
            {
                // The caller gets exactly what the wrapped DAO returns, including an empty
                // sequence when no variants exist for the dossier.
                return WrappedProfitCapitalVariantDao.GetItemsByDossierId(dossierId);
            }
            catch (Exception ex)
            {
                // The error is logged only if that level is enabled, with the dossier id and the
                // exception attached.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting profit capital variant by dossier id '{0}' failed", dossierId),
                        ex);

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
