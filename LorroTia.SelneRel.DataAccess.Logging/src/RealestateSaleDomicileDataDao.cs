using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Dao to get realestate sale domicile data
    /// </summary>
    public class RealestateSaleDomicileDataDao : DaoBase<DomicileData>, IRealestateSaleDomicileDataDao
    {
        /// <summary>
        /// The wrapped dao to decorate
        /// </summary>
        private IRealestateSaleDomicileDataDao WrappedRealestateSaleDomicileDataDao { get; set; }

        /// <summary>
        /// Initializes a new instance of the RealestateSaleDomicileDataDao class
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao to decorate</param>
        public RealestateSaleDomicileDataDao(IRealestateSaleDomicileDataDao wrappedDao)
            : base(wrappedDao)
        {
            // The same instance goes to the base class and to this property, so this lookup and
            // the inherited members reach one underlying dao.
            WrappedRealestateSaleDomicileDataDao = wrappedDao;
        }

        /// <summary>
        /// Gets realestate sale domicile data by domicile id
        /// </summary>
        /// <param name="realestateSaleDomicileId">The domicile id</param>
        /// <returns>A collection of realestate sale domicile data</returns>
        public IEnumerable<DomicileData> GetItemsByRealestateSaleDomicile(int realestateSaleDomicileId)
        {
            // This is logged before the call, so the requested id is in the log even when the
            // lookup fails.
            Logger.DebugFormat("Getting realestate sale domicile data by domicile id '{0}'", realestateSaleDomicileId);

            try
            {
                return WrappedRealestateSaleDomicileDataDao.GetItemsByRealestateSaleDomicile(realestateSaleDomicileId);
            }
            catch (Exception e)
            {
                // The check skips building the message string when error logging is off.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(
                        CultureInfo.InvariantCulture,
                        "Getting realestate sale domicile data for domicile id '{0}' failed",
                        realestateSaleDomicileId), e);
                }

                // A bare rethrow passes the original exception and stack trace on to the caller
                // unchanged.
                throw;
            }
        }
    }
}
