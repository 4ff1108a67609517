/*
 * Logs lob-plan lookups by lob-details id, forwards them to a wrapped data-access object, and
 * logs, then rethrows, any exception.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects.Provision.Lob;

public class LobPlanDao : DaoBase<LobPlan>, ILobPlanDao
{
    public LobPlanDao(ILobPlanDao wrappedDao) : base(wrappedDao)
    {
        WrappedProvisionDao = wrappedDao;
    }

    /// <summary>
    /// Assigned only in the constructor; it holds the same object given to the base class, typed to
    /// the interface that declares the lob-details query.
    /// </summary>
    ILobPlanDao WrappedProvisionDao { get; }

    public IEnumerable<LobPlan> GetItemsByLobDetailsId(int lobDetailsId)
    {
        Logger.DebugFormat
        (
            "Getting lob plan for lob details '{0}'",
            lobDetailsId
        );

        try
        {
            return WrappedProvisionDao.GetItemsByLobDetailsId(lobDetailsId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting lob plan for lob details '{0}' failed", lobDetailsId), ex);
            }
            throw;
        }
    }
}
