/*
 * Logging wrapper for a taxable-value data-access object: the query by domicile id is announced at
 * debug level and delegated, and on exception it is recorded as an error with the id before the
 * exception propagates.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class InheritanceGiftTaxableValueDao : DaoBase<InheritanceGiftTaxableValue>, IInheritanceGiftTaxableValueDao
{
    IInheritanceGiftTaxableValueDao WrappedInheritanceGiftTaxableValueDao { get; set; }

    public InheritanceGiftTaxableValueDao(IInheritanceGiftTaxableValueDao wrappedDao) : base(wrappedDao)
    {
        WrappedInheritanceGiftTaxableValueDao = wrappedDao;
    }

    public IEnumerable<InheritanceGiftTaxableValue> GetItemsByInheritanceGiftDomicile(
        int domicileId)
    {
        Logger.DebugFormat
        (
            "Getting inheritance - gift taxable values by domicile id '{0}'",
            domicileId
        );

        try
        {
            return WrappedInheritanceGiftTaxableValueDao.GetItemsByInheritanceGiftDomicile(domicileId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                // The id is formatted with the invariant culture, so the error text does not
                // depend on the current thread's culture, and the exception is passed as a
                // separate argument rather than folded into the text.
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting inheritance - gift taxable values for domicile id '{0}' failed", domicileId), ex);
            }
            throw;
        }
    }
}
