using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for ProfitCapitalTaxPayer
    /// </summary>
    public class ProfitCapitalTaxPayerDao : DaoBase<ProfitCapitalTaxPayer>,
                                            IProfitCapitalTaxPayerDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfitCapitalTaxPayerDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public ProfitCapitalTaxPayerDao(IProfitCapitalTaxPayerDao wrappedDao)
            : base(wrappedDao)
        {
            // The base class receives the same instance. This typed reference is needed to forward
            // the lookup by variant id.
            WrappedProfitCapitalTaxPayerDao = wrappedDao;
        }

        #endregion

        /// <summary>
        /// The wrapped dao is assigned once, in the constructor.
        /// </summary>
        private IProfitCapitalTaxPayerDao WrappedProfitCapitalTaxPayerDao { get; set; }

        #region Implementation of IProfitCapitalTaxPayerDao

        /// <summary>
        /// Gets the items by profit capital variant id.
        /// </summary>
        /// <param name="profitCapitalVariantId">The profit capital variant id.</param>
        /// <returns></returns>
        public IEnumerable<ProfitCapitalTaxPayer> GetItemsByProfitCapitalVariantId(int profitCapitalVariantId)
        {
            // The variant id is logged before the call, so the attempt is recorded even if it
            // fails.
            Logger.DebugFormat("Getting profit capital tax payer by profit capital variant id '{0}'", profitCapitalVariantId);

            // This catches failures raised during the call only. Deferred enumeration of a lazy
            // result happens outside this block.
            try
            {
                return WrappedProfitCapitalTaxPayerDao.GetItemsByProfitCapitalVariantId(profitCapitalVariantId);
            }
            catch (Exception ex)
            {
                // The error message is built only when error logging is enabled.
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting profit capital tax payer by profit capital variant id '{0}' failed", profitCapitalVariantId), ex);
                }
                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        #endregion
    }
}
