using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Dao to get realestate sale tax payer
    /// </summary>
    public class RealestateSaleTaxPayerDao : DaoBase<RealestateSaleTaxPayer>, IRealestateSaleTaxPayerDao
    {
        /// <summary>
        /// The wrapped dao to decorate
        /// </summary>
        private IRealestateSaleTaxPayerDao WrappedRealestateSaleTaxPayerDao { get; set; }

        /// <summary>
        /// Initializes a new instance of the RealestateSaleTaxPayerDao class
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao to decorate</param>
        public RealestateSaleTaxPayerDao(IRealestateSaleTaxPayerDao wrappedDao)
            : base(wrappedDao)
        {
            // The wrapped dao is kept both here and in the base class, so all calls go to one
            // instance.
            WrappedRealestateSaleTaxPayerDao = wrappedDao;
        }

        /// <summary>
        /// Gets realestate sale tax payers by variant id
        /// </summary>
        /// <param name="realestateSaleVariantId">The variant id</param>
        /// <returns>A collection of realestate sale tax payers</returns>
        public IEnumerable<RealestateSaleTaxPayer> GetItemsByRealestateSaleVariant(int realestateSaleVariantId)
        {
            // The debug entry is written before the lookup, so the variant id is logged whether or
            // not the call succeeds.
            Logger.DebugFormat("Getting realestate sale tax payers by variant id '{0}'", realestateSaleVariantId);

            try
            {
                return WrappedRealestateSaleTaxPayerDao.GetItemsByRealestateSaleVariant(realestateSaleVariantId);
            }
            catch (Exception e)
            {
                if (Logger.IsErrorEnabled)
                {
                    // The error is logged only when that level is enabled, and the exception is
                    // attached.
                    Logger.Error(string.Format(
                        CultureInfo.InvariantCulture,
                        "Getting realestate sale tax payers for variant id '{0}' failed",
                        realestateSaleVariantId), e);
                }

                // The original exception is rethrown with its stack trace intact.
                throw;
            }
        }
    }
}
