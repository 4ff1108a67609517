/*
 * Wraps a DAO that returns the domiciles of a real estate sale tax payer. The lookup is logged at
 * debug level and delegated, and failures are logged as errors before the same exception
 * propagates.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

#endregion

namespace LorroTia.SelneRel.DataAccess.Logging
{
    public class RealestateSaleDomicileDao : DaoBase<RealestateSaleDomicile>, IRealestateSaleDomicileDao
    {
        #region Properties

        /// <summary>
        /// Holds the instance passed to the base, typed for the tax payer query. It is set only in
        /// the constructor.
        /// </summary>
        private IRealestateSaleDomicileDao WrappedRealestateSaleDomicileDao { get; set; }

        #endregion Properties

        #region Constructors

        public RealestateSaleDomicileDao(IRealestateSaleDomicileDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedRealestateSaleDomicileDao = wrappedDao;
        }

        #endregion Constructors

        #region Methods

        #region IRealestateSaleDomicileDao Members

        public IEnumerable<RealestateSaleDomicile> GetItemsByRealestateSaleTaxPayer(int realestateSaleTaxPayerId)
        {
            // Written first, so the tax payer id appears in debug output whether or not the call
            // succeeds.
            Logger.DebugFormat("Getting realestate sale domiciles by tax payer id '{0}'", realestateSaleTaxPayerId);
            try
            {
                // The caller receives exactly the wrapped DAO's sequence, including an empty one.
                return WrappedRealestateSaleDomicileDao.GetItemsByRealestateSaleTaxPayer(realestateSaleTaxPayerId);
            }
            catch (Exception ex)
            {
                // The message is formatted with the invariant culture only when error logging is
                // enabled, and the exception is passed along with it.
                if (Logger.IsErrorEnabled)
                    Logger.Error(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Getting realestate sale domiciles for tax payer id '{0}' failed",
                                      realestateSaleTaxPayerId), ex);

                // A bare throw keeps the caller's view of the failure identical to an unwrapped
                // call.
                throw;
            }
        }

        #endregion

        #endregion Methods
    }
}
