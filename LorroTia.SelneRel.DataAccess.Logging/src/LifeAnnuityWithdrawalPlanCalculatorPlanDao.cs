/*
 * Adds logging around a data-access object that returns plans by calculator id: the request is
 * written at debug level, the wrapped object answers it, and any exception is logged with the id
 * and rethrown unchanged.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class LifeAnnuityWithdrawalPlanCalculatorPlanDao : DaoBase<LifeAnnuityWithdrawalPlanCalculatorPlan>, ILifeAnnuityWithdrawalPlanCalculatorPlanDao
{
    ILifeAnnuityWithdrawalPlanCalculatorPlanDao WrappedLifeAnnuityWithdrawalPlanCalculatorPlanDao { get; set; }

    public LifeAnnuityWithdrawalPlanCalculatorPlanDao(ILifeAnnuityWithdrawalPlanCalculatorPlanDao wrappedDao) : base(wrappedDao)
    {
        WrappedLifeAnnuityWithdrawalPlanCalculatorPlanDao = wrappedDao;
    }

    public IEnumerable<LifeAnnuityWithdrawalPlanCalculatorPlan> GetItemsByCalculatorId(
        int calculatorId)
    {
        Logger.DebugFormat
        (
            "Getting Life annuity with drawal plan by Plans id '{0}'",
            calculatorId
        );

        try
        {
            // The sequence is returned as the wrapped object produced it; this method does not
            // copy, filter or check it for null or emptiness.
            return WrappedLifeAnnuityWithdrawalPlanCalculatorPlanDao.GetItemsByCalculatorId(calculatorId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting Life annuity with drawal plan by Plans id '{0}' failed", calculatorId), ex);
            }
            throw;
        }
    }
}
