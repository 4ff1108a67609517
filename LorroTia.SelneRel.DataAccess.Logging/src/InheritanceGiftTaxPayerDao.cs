/*
 * Passes tax-payer lookups by variant id through to a wrapped data-access object, logging each
 * request at debug level and logging, then rethrowing, any exception it raises.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class InheritanceGiftTaxPayerDao : DaoBase<InheritanceGiftTaxPayer>, IInheritanceGiftTaxPayerDao
{
    IInheritanceGiftTaxPayerDao WrappedInheritanceGiftTaxPayerDao { get; set; }

    public InheritanceGiftTaxPayerDao(IInheritanceGiftTaxPayerDao wrappedDao) : base(wrappedDao)
    {
        WrappedInheritanceGiftTaxPayerDao = wrappedDao;
    }

    public IEnumerable<InheritanceGiftTaxPayer> GetItemsByInheritanceGiftVariant(
        int variantId)
    {
        Logger.DebugFormat
        (
            "Getting inheritance - gift tax payers by variant id '{0}'",
            variantId
        );

        // The try covers only the forwarded call; if the wrapped object returns a lazily evaluated
        // sequence, errors raised while the caller enumerates it are not caught or logged here.
        try
        {
            return WrappedInheritanceGiftTaxPayerDao.GetItemsByInheritanceGiftVariant(variantId);
        }
        catch (Exception ex)
        {
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting inheritance - gift tax payers for variant id '{0}' failed", variantId), ex);
            }
            throw;
        }
    }
}
