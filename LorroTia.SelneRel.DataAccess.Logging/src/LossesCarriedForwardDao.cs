/*
 * Wraps a data-access object for losses carried forward, logging each query by profit-capital
 * details id at debug level and logging any failure as an error before rethrowing it.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class LossesCarriedForwardDao : DaoBase<LossCarriedForward>, ILossesCarriedForwardDao
{
    /// <summary>
    /// Stores the same object handed to the base class, typed to the interface that offers the
    /// profit-capital details query.
    /// </summary>
    ILossesCarriedForwardDao WrappedLossesCarriedForwardDao { get; set; }

    public LossesCarriedForwardDao(ILossesCarriedForwardDao wrappedDao) : base(wrappedDao)
    {
        WrappedLossesCarriedForwardDao = wrappedDao;
    }

    public IEnumerable<LossCarriedForward> GetItemsByProfitCapitalDetailsId(
        int profitCapitalDetailsId)
    {
        Logger.DebugFormat
        (
            "Getting losses carried forward by profit capital details id'{0}'",
            profitCapitalDetailsId
        );

        try
        {
            return WrappedLossesCarriedForwardDao.GetItemsByProfitCapitalDetailsId(profitCapitalDetailsId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                // Formatted with the invariant culture, so the logged id text does not vary with
                // the thread's culture.
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting losses carried forward by profit capital details id '{0}' failed", profitCapitalDetailsId), ex);
            }
            throw;
        }
    }
}
