/*
 * Adds logging around an Oasi benefit calculator data-access object: dossier queries are recorded
 * at debug level and forwarded, and exceptions are logged as errors with the dossier id, then
 * rethrown.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class OasiBenefitCalculatorDao : DaoBase<OasiBenefitCalculator>, IOasiBenefitCalculatorDao
{
    IOasiBenefitCalculatorDao WrappedOasiBenefitCalculatorDao { get; set; }

    public OasiBenefitCalculatorDao(IOasiBenefitCalculatorDao wrappedDao) : base(wrappedDao)
    {
        WrappedOasiBenefitCalculatorDao = wrappedDao;
    }

    public IEnumerable<OasiBenefitCalculator> GetItemsByDossierId(
        int dossierId)
    {
        Logger.DebugFormat
        (
            "Getting oasi benefits by dossier id '{0}'",
            dossierId
        );

        try
        {
            return WrappedOasiBenefitCalculatorDao.GetItemsByDossierId(dossierId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                // The exception object goes to the logger along with the message, and the bare
                // throw then hands that same exception, with its original stack trace, to the
                // caller.
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting oasi benefits by dossier id '{0}' failed", dossierId), ex);
            }
            throw;
        }
    }
}
