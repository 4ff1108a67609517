/*
 * Adds debug and error logging around a lob-details data-access object's query by provision id,
 * returning its result unchanged and rethrowing any failure.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects.Provision.Lob;

public class LobDetailsDao : DaoBase<LobDetails>, ILobDetailsDao
{
    public LobDetailsDao(ILobDetailsDao wrappedDao) : base(wrappedDao)
    {
        WrappedProvisionDao = wrappedDao;
    }

    /// <summary>
    /// Get-only, so it is assigned once in the constructor and cannot be swapped later; it refers
    /// to the same object passed to the base class.
    /// </summary>
    ILobDetailsDao WrappedProvisionDao { get; }

    public IEnumerable<LobDetails> GetItemsByProvisionId(int provisionId)
    {
        Logger.DebugFormat
        (
            "Getting provisionId for lob details '{0}'",
            provisionId
        );

        try
        {
            return WrappedProvisionDao.GetItemsByProvisionId(provisionId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting provisionId for lob details '{0}' failed", provisionId), ex);
            }
            throw;
        }
    }
}
