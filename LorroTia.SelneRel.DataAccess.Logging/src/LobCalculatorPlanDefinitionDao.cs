/*
 * Wraps a plan-definition data-access object, logging each lookup by calculator-data id at debug
 * level and logging any exception as an error with that id before rethrowing it; the result itself
 * passes through untouched.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class LobCalculatorPlanDefinitionDao : DaoBase<LobCalculatorPlanDefinition>, ILobCalculatorPlanDefinitionDao
{
    ILobCalculatorPlanDefinitionDao WrappedLobCalculatorPlanDefinitionDao { get; set; }

    public LobCalculatorPlanDefinitionDao(ILobCalculatorPlanDefinitionDao wrappedDao) : base(wrappedDao)
    {
        WrappedLobCalculatorPlanDefinitionDao = wrappedDao;
    }

    public IEnumerable<LobCalculatorPlanDefinition> GetItemsByLobCalculatorDataId(
        int lobCalculatorDataId)
    {
        Logger.DebugFormat
        (
            "Getting Lob calculator plan definition by lob calculator data id '{0}'",
            lobCalculatorDataId
        );

        try
        {
            // Exceptions are caught only while this call runs; a lazily evaluated sequence that
            // fails during the caller's enumeration bypasses the error log.
            return WrappedLobCalculatorPlanDefinitionDao.GetItemsByLobCalculatorDataId(lobCalculatorDataId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting Lob calculator plan definition by lob calculator data id '{0}' failed", lobCalculatorDataId), ex);
            }
            throw;
        }
    }
}
