/*
 * Decorates a withdrawal-entry data-access object with logging for its query by lob plan id,
 * returning the wrapped result unchanged and letting any exception propagate after it is logged.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects.Provision.Lob;

public class LobWithdrawalEntryDao : DaoBase<LobWithdrawalEntry>, ILobWithdrawalEntryDao
{
    public LobWithdrawalEntryDao(ILobWithdrawalEntryDao wrappedDao) : base(wrappedDao)
    {
        WrappedProvisionDao = wrappedDao;
    }

    ILobWithdrawalEntryDao WrappedProvisionDao { get; }

    public IEnumerable<LobWithdrawalEntry> GetItemsByLobPlanId(int lobPlanId)
    {
        Logger.DebugFormat
        (
            "Getting lob withdrawal entry for lob plan '{0}'",
            lobPlanId
        );

        try
        {
            // Only this call is covered; if the wrapped object returns a deferred sequence, errors
            // during later enumeration are not logged here.
            return WrappedProvisionDao.GetItemsByLobPlanId(lobPlanId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting lob withdrawal entry for lob plan '{0}' failed", lobPlanId), ex);
            }
            throw;
        }
    }
}
