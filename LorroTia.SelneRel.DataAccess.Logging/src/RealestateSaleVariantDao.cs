using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Dao to get realestate sale variant
    /// </summary>
    public class RealestateSaleVariantDao : DaoBase<RealestateSaleVariant>, IRealestateSaleVariantDao
    {
        /// <summary>
        /// The wrapped dao to decorate
        /// </summary>
        private IRealestateSaleVariantDao WrappedRealestateSaleVariantDao { get; set; }

        /// <summary>
        /// Initializes a new instance of the RealestateSaleVariantDao class
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao to decorate</param>
        public RealestateSaleVariantDao(IRealestateSaleVariantDao wrappedDao)
            : base(wrappedDao)
        {
            // The same wrapped dao serves the inherited members and this dossier lookup.
            WrappedRealestateSaleVariantDao = wrappedDao;
        }

        /// <summary>
        /// Gets realestate sale variants by dossier id
        /// </summary>
        /// <param name="dossierId">The dossier id</param>
        /// <returns>A collection of realestate sale variants</returns>
        public IEnumerable<RealestateSaleVariant> GetItemsByDossierId(int dossierId)
        {
            // The debug entry comes before the call, so a failing dossier id still shows up in the
            // log.
            Logger.DebugFormat("Getting realestate sale variants by dossier id '{0}'", dossierId);

            try
            {
                return WrappedRealestateSaleVariantDao.GetItemsByDossierId(dossierId);
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    // The invariant culture keeps the logged id free of locale-specific
                    // formatting.
                    Logger.Error(string.Format(
                        CultureInfo.InvariantCulture,
                        "Getting realestate sale variants for dossier id '{0}' failed",
                        dossierId), e);
                }

                // The original exception goes on to the caller after it has been logged.
                throw;
            }
        }
    }
}
