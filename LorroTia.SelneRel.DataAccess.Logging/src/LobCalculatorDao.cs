/*
 * Decorates a Lob calculator data-access object so that its dossier query is logged at debug level
 * and any failure is logged as an error, then rethrown.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class LobCalculatorDao : DaoBase<LobCalculator>, ILobCalculatorDao
{
    ILobCalculatorDao WrappedLobCalculatorDao { get; set; }

    public LobCalculatorDao(ILobCalculatorDao wrappedDao) : base(wrappedDao)
    {
        WrappedLobCalculatorDao = wrappedDao;
    }

    public IEnumerable<LobCalculator> GetItemsByDossierId(
        int dossierId)
    {
        Logger.DebugFormat
        (
            "Getting Lob calculator by dossier id '{0}'",
            dossierId
        );

        try
        {
            return WrappedLobCalculatorDao.GetItemsByDossierId(dossierId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting Lob calculator by dossier id '{0}' failed", dossierId), ex);
            }
            // Rethrowing with a bare throw keeps the original stack trace; the caller still
            // receives the exception after it has been logged.
            throw;
        }
    }
}
