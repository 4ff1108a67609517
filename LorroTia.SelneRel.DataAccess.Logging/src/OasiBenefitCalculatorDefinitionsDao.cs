/*
 * Wraps another definitions dao and adds logging around its one query by benefits id. The
 * constructor passes the wrapped dao to DaoBase and also keeps it under its own interface type,
 * because the query method is called through that interface. Each call writes a debug entry and
 * then returns the wrapped dao's result unchanged. If the call throws, the exception is written to
 * the error log and rethrown, so callers see the same exception they would get without this layer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiBenefitCalculatorDefinition
    /// </summary>
    public class OasiBenefitCalculatorDefinitionsDao : DaoBase<OasiBenefitCalculatorDefinition>,
                                                        IOasiBenefitCalculatorDefinitionsDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="OasiBenefitCalculatorDefinitionsDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public OasiBenefitCalculatorDefinitionsDao(IOasiBenefitCalculatorDefinitionsDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedOasiBenefitCalculatorDefinitionsDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        /// <summary>
        /// Set only in the constructor; it holds the same instance that was given to the base
        /// class, typed so that GetItemsByOasiBenefitsId can be called on it.
        /// </summary>
        private IOasiBenefitCalculatorDefinitionsDao WrappedOasiBenefitCalculatorDefinitionsDao { get; set; }

        #endregion

        #region Implementation of IOasiBenefitCalculatorDefinitionsDao

        /// <summary>
        /// Gets the items by oasi benefits id.
        /// </summary>
        /// <param name="benefitsId">The benefits id.</param>
        /// <returns></returns>
        public IEnumerable<OasiBenefitCalculatorDefinition> GetItemsByOasiBenefitsId(int benefitsId)
        {
            Logger.DebugFormat("Getting oasi non gainful definitions by benefits id '{0}'", benefitsId);

            try
            {
                return WrappedOasiBenefitCalculatorDefinitionsDao.GetItemsByOasiBenefitsId(benefitsId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    // The IsErrorEnabled check means the message string is built only when error
                    // logging is on; the id is formatted with the invariant culture.
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi non gainful definitions by benefits id  '{0}' failed", benefitsId), ex);
                }
                throw;
            }
        }

        #endregion
    }
}
