/*
 * Logs each request for inheritance-gift variants of a dossier, forwards it to a wrapped
 * data-access object and returns that object's result unchanged; a failing call is logged as an
 * error and rethrown.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class InheritanceGiftVariantDao : DaoBase<InheritanceGiftVariant>, IInheritanceGiftVariantDao
{
    /// <summary>
    /// Holds the wrapped object under its specific interface; the constructor also passes it to the
    /// base class.
    /// </summary>
    IInheritanceGiftVariantDao WrappedInheritanceGiftVariantDao { get; set; }

    public InheritanceGiftVariantDao(IInheritanceGiftVariantDao wrappedDao) : base(wrappedDao)
    {
        WrappedInheritanceGiftVariantDao = wrappedDao;
    }

    public IEnumerable<InheritanceGiftVariant> GetItemsByDossierId(
        int dossierId)
    {
        Logger.DebugFormat
        (
            "Getting inheritance - gift variants by dossier id '{0}'",
            dossierId
        );

        try
        {
            return WrappedInheritanceGiftVariantDao.GetItemsByDossierId(dossierId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting inheritance - gift variants for dossier id '{0}' failed", dossierId), ex);
            }
            throw;
        }
    }
}
