/*
 * Logging wrapper for plan-definition lookups by lob plan id: each call is recorded at debug level
 * and delegated, and failures are logged as errors, then rethrown.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects.Provision.Lob;

public class LobPlanDefinitionDao : DaoBase<LobPlanDefinition>, ILobPlanDefinitionDao
{
    public LobPlanDefinitionDao(ILobPlanDefinitionDao wrappedDao) : base(wrappedDao)
    {
        WrappedProvisionDao = wrappedDao;
    }

    ILobPlanDefinitionDao WrappedProvisionDao { get; }

    public IEnumerable<LobPlanDefinition> GetItemsByLobPlanId(int lobPlanId)
    {
        Logger.DebugFormat
        (
            "Getting lob plan definition for lob plan '{0}'",
            lobPlanId
        );

        try
        {
            return WrappedProvisionDao.GetItemsByLobPlanId(lobPlanId);
        }
        catch (Exception ex)
        {
            // The message is built only when error logging is on, and the original exception is
            // passed to the logger along with it.
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting lob plan definition for lob plan '{0}' failed", lobPlanId), ex);
            }
            throw;
        }
    }
}
