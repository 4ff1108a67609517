/*
 * Logs each purchase-entry lookup by lob plan id, delegates it to a wrapped data-access object,
 * and logs, then rethrows, any exception.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects.Provision.Lob;

public class LobPurchaseEntryDao : DaoBase<LobPurchaseEntry>, ILobPurchaseEntryDao
{
    public LobPurchaseEntryDao(ILobPurchaseEntryDao wrappedDao) : base(wrappedDao)
    {
        WrappedProvisionDao = wrappedDao;
    }

    ILobPurchaseEntryDao WrappedProvisionDao { get; }

    public IEnumerable<LobPurchaseEntry> GetItemsByLobPlanId(int lobPlanId)
    {
        // Logged before the try, so a request that fails still leaves a debug entry with the same
        // plan id ahead of the error entry.
        Logger.DebugFormat
        (
            "Getting lob purchase entry for lob plan '{0}'",
            lobPlanId
        );

        try
        {
            return WrappedProvisionDao.GetItemsByLobPlanId(lobPlanId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting lob purchase entry for lob plan '{0}' failed", lobPlanId), ex);
            }
            throw;
        }
    }
}
