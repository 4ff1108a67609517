/*
 * Forwards age-group lookups by calculator definition id to a wrapped data-access object, with a
 * debug entry for each call and an error entry for each failure before the exception propagates.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class LobCalculatorAgeGroupDao : DaoBase<LobCalculatorAgeGroup>, ILobCalculatorAgeGroupDao
{
    ILobCalculatorAgeGroupDao WrappedLobCalculatorAgeGroupDao { get; set; }

    public LobCalculatorAgeGroupDao(ILobCalculatorAgeGroupDao wrappedDao) : base(wrappedDao)
    {
        WrappedLobCalculatorAgeGroupDao = wrappedDao;
    }

    public IEnumerable<LobCalculatorAgeGroup> GetItemsByLobCalculatorDefinitionId(
        int lobCalculatorDefinition)
    {
        Logger.DebugFormat
        (
            "Getting items Lob calculator by definition '{0}'",
            lobCalculatorDefinition
        );

        try
        {
            return WrappedLobCalculatorAgeGroupDao.GetItemsByLobCalculatorDefinitionId(lobCalculatorDefinition);
        }
        catch (Exception ex)
        {
            // Guarding on IsErrorEnabled avoids the string.Format work when error logging is
            // disabled; the exception is still rethrown either way.
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting items Lob calculator by definition '{0}' failed", lobCalculatorDefinition), ex);
            }
            throw;
        }
    }
}
