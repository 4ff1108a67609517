/*
 * Wraps a data-access object for life-annuity withdrawal plan calculators, adding debug logging
 * for each dossier query and error logging for failed ones; the exception is always rethrown, so
 * callers handle failures exactly as they would without the wrapper.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class LifeAnnuityWithdrawalPlanCalculatorDao : DaoBase<LifeAnnuityWithdrawalPlanCalculator>, ILifeAnnuityWithdrawalPlanCalculatorDao
{
    ILifeAnnuityWithdrawalPlanCalculatorDao WrappedLifeAnnuityWithdrawalPlanCalculatorDao { get; set; }

    public LifeAnnuityWithdrawalPlanCalculatorDao(ILifeAnnuityWithdrawalPlanCalculatorDao wrappedDao) : base(wrappedDao)
    {
        WrappedLifeAnnuityWithdrawalPlanCalculatorDao = wrappedDao;
    }

    public IEnumerable<LifeAnnuityWithdrawalPlanCalculator> GetItemsByDossierId(
        int dossierId)
    {
        // Written before the try, so the request is logged even when the forwarded call then
        // fails.
        Logger.DebugFormat
        (
            "Getting Life annuity with drawal plan calculator by dossier id '{0}'",
            dossierId
        );

        try
        {
            return WrappedLifeAnnuityWithdrawalPlanCalculatorDao.GetItemsByDossierId(dossierId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting Life annuity with drawal plan calculator by dossier id '{0}' failed", dossierId), ex);
            }
            throw;
        }
    }
}
