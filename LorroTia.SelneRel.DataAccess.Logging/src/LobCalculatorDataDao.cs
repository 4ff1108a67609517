/*
 * Adds logging to a calculator-data lookup by calculator id: the wrapped data-access object does
 * the work, and this class records each request at debug level and each failure as an error before
 * rethrowing.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class LobCalculatorDataDao : DaoBase<LobCalculatorData>, ILobCalculatorDataDao
{
    /// <summary>
    /// Kept in addition to the base class's reference, typed to the specific interface so the
    /// calculator-id query can be forwarded.
    /// </summary>
    ILobCalculatorDataDao WrappedLobCalculatorDataDao { get; set; }

    public LobCalculatorDataDao(ILobCalculatorDataDao wrappedDao) : base(wrappedDao)
    {
        WrappedLobCalculatorDataDao = wrappedDao;
    }

    public IEnumerable<LobCalculatorData> GetItemsByLobCalculatorId(
        int lobCalculatorId)
    {
        Logger.DebugFormat
        (
            "Getting Lob calculator data by lob calculator id '{0}'",
            lobCalculatorId
        );

        try
        {
            return WrappedLobCalculatorDataDao.GetItemsByLobCalculatorId(lobCalculatorId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting Lob calculator by lob calculator id '{0}' failed", lobCalculatorId), ex);
            }
            throw;
        }
    }
}
