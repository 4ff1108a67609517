/*
 * Forwards retirement-benefit lookups by lob plan id to a wrapped data-access object, logging each
 * request at debug level and each failure as an error.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects.Provision.Lob;

public class LobPlanRetirementBenefitsDao : DaoBase<LobPlanRetirementBenefits>, ILobPlanRetirementBenefitsDao
{
    /// <summary>
    /// Read-only after construction and shared with the base class, which receives the same object.
    /// </summary>
    ILobPlanRetirementBenefitsDao WrappedProvisionDao { get; }

    public LobPlanRetirementBenefitsDao(ILobPlanRetirementBenefitsDao wrappedDao) : base(wrappedDao)
    {
        WrappedProvisionDao = wrappedDao;
    }

    public IEnumerable<LobPlanRetirementBenefits> GetItemsByLobPlanId(int lobPlanId)
    {
        Logger.DebugFormat
        (
            "Getting lob plan retirement benefits for lob plan '{0}'",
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
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting lob plan retirement benefits for lob plan '{0}' failed", lobPlanId), ex);
            }
            // The exception is rethrown after logging, so the wrapper never swallows a failure.
            throw;
        }
    }
}
