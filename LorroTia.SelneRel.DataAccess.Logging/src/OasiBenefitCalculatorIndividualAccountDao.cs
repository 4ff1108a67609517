/*
 * Adds debug and error logging to a dao that looks up individual accounts by calculator definition
 * id. The wrapped dao goes both to DaoBase and to a private property of the specific interface
 * type, and GetItemsByOasiBenefitCalculatorDefinitionId reads it from there. The method logs the
 * id, delegates, and hands back the result as is; an exception is logged together with the id and
 * then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess.Logging
{
    /// <summary>
    /// Logging dao for OasiBenefitCalculatorIndividualAccount
    /// </summary>
    public class OasiBenefitCalculatorIndividualAccountDao : DaoBase<OasiBenefitCalculatorIndividualAccount>,
                                                             IOasiBenefitCalculatorIndividualAccountDao
    {
        #region -- Constructor --

        /// <summary>
        /// Initializes a new instance of the <see cref="OasiBenefitCalculatorIndividualAccountDao"/> class.
        /// </summary>
        /// <param name="wrappedDao">The wrapped dao.</param>
        public OasiBenefitCalculatorIndividualAccountDao(IOasiBenefitCalculatorIndividualAccountDao wrappedDao)
            : base(wrappedDao)
        {
            WrappedOasiBenefitCalculatorIndividualAccountDao = wrappedDao;
        }

        #endregion

        #region -- Private properties --

        private IOasiBenefitCalculatorIndividualAccountDao WrappedOasiBenefitCalculatorIndividualAccountDao { get; set; }

        #endregion

        #region Implementation of IOasiBenefitCalculatorIndividualAccountDao

        /// <summary>
        /// Gets the items by oasi benefit calculator definition id.
        /// </summary>
        /// <param name="definitionId">The definition id.</param>
        /// <returns></returns>
        public IEnumerable<OasiBenefitCalculatorIndividualAccount> GetItemsByOasiBenefitCalculatorDefinitionId(int definitionId)
        {
            Logger.DebugFormat("Getting oasi individual account by definition id '{0}'", definitionId);

            // The try covers only the delegated call; if the wrapped dao returns a lazily
            // evaluated sequence, errors raised while the caller enumerates it are neither caught
            // nor logged here.
            try
            {
                return WrappedOasiBenefitCalculatorIndividualAccountDao.GetItemsByOasiBenefitCalculatorDefinitionId(definitionId);
            }
            catch (Exception ex)
            {
                if (Logger.IsErrorEnabled)
                {
                    Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi individual account by definition id '{0}' failed", definitionId), ex);
                }
                // A bare throw rethrows the original exception with its stack trace intact;
                // without it this path would also return no value, which does not compile.
                throw;
            }
        }

        #endregion
    }
}
