using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Dao to get realestate sale taxable values
    /// </summary>
    public class RealestateSaleTaxableValueDao : DaoBase<RealestateSaleTaxableValue>, IRealestateSaleTaxableValueDao
    {
        /// <summary>
        /// The wrapped dao to decorate
        /// </summary>
        private IRealestateSaleTaxableValueDao WrappedRealestateSaleTaxableValueDao { get; set; }

        /// <summary>
        /// Initializes a new instance of the RealestateSaleTaxableValueDao class
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao to decorate</param>
        public RealestateSaleTaxableValueDao(IRealestateSaleTaxableValueDao wrappedDao)
            : base(wrappedDao)
        {
            // The base class and this wrapper hold the same dao, so every call is forwarded to one
            // object.
            WrappedRealestateSaleTaxableValueDao = wrappedDao;
        }

        /// <summary>
        /// Gets realestate sale taxable values by domicile id
        /// </summary>
        /// <param name="realestateSaleDomicileId">The domicile id</param>
        /// <returns>A collection of realestate sale taxable values</returns>
        public IEnumerable<RealestateSaleTaxableValue> GetItemsByRealestateSaleDomicile(int realestateSaleDomicileId)
        {
            // The debug entry comes first, so the id of the lookup is recorded even if the wrapped
            // call throws.
            Logger.DebugFormat("Getting realestate sale taxable values by domicile id '{0}'", realestateSaleDomicileId);

            // The result is returned as the wrapped dao produced it; this class only adds logging.
            try
            {
                return WrappedRealestateSaleTaxableValueDao.GetItemsByRealestateSaleDomicile(realestateSaleDomicileId);
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    // The invariant culture keeps the id format the same on every machine locale.
                    Logger.Error(string.Format(
                        CultureInfo.InvariantCulture,
                        "Getting realestate sale taxable values for domicile id '{0}' failed",
                        realestateSaleDomicileId), e);
                }

                throw;
            }
        }
    }
}
