/*
 * Adds logging around another income-variant data-access object's dossier query: the call is
 * logged at debug level, forwarded unchanged, and any exception is logged as an error and
 * rethrown.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class IncomeVariantDao : DaoBase<IncomeVariant>, IIncomeVariantDao
{
    /// <summary>
    /// The same object given to the base class, kept under its specific interface so the dossier
    /// query can be forwarded.
    /// </summary>
    IIncomeVariantDao WrappedIncomeVariantDao { get; set; }

    public IncomeVariantDao(IIncomeVariantDao wrappedDao) : base(wrappedDao)
    {
        WrappedIncomeVariantDao = wrappedDao;
    }

    public IEnumerable<IncomeVariant> GetItemsByDossierId(
        int dossierId)
    {
        Logger.DebugFormat(
            "Getting income variants by dossier '{0}'", dossierId);

        try
        {
            return WrappedIncomeVariantDao.GetItemsByDossierId(dossierId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture,
                    "Getting income variants for dossier '{0}' failed", dossierId), ex);
            }
            throw;
        }
    }
}
