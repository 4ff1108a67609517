/*
 * Decorates a domicile data-access object with logging: a debug entry is written for each
 * tax-payer lookup, the call is forwarded, and failures are logged as errors without being
 * swallowed.
 */
namespace LorroTia.SelneRel.DataAccess.Logging;

using System;
using System.Collections.Generic;
using System.Globalization;

using BusinessObjects;

public class InheritanceGiftDomicileDao : DaoBase<InheritanceGiftDomicile>, IInheritanceGiftDomicileDao
{
    IInheritanceGiftDomicileDao WrappedInheritanceGiftDomicileDao { get; set; }

    public InheritanceGiftDomicileDao(IInheritanceGiftDomicileDao wrappedDao) : base(wrappedDao)
    {
        WrappedInheritanceGiftDomicileDao = wrappedDao;
    }

    public IEnumerable<InheritanceGiftDomicile> GetItemsByInheritanceGiftTaxPayer(
        int taxPayerId)
    {
        Logger.DebugFormat
        (
            "Getting inheritance - gift domiciles by tax payer id '{0}'",
            taxPayerId
        );

        try
        {
            return WrappedInheritanceGiftDomicileDao.GetItemsByInheritanceGiftTaxPayer(taxPayerId);
        }
        catch (Exception ex)
        {
            // The check skips building the formatted message when error logging is off.
            if (Logger.IsErrorEnabled)
            {
                Logger.Error(string.Format(CultureInfo.InvariantCulture, "Getting inheritance - gift domiciles for tax payer id '{0}' failed", taxPayerId), ex);
            }
            // A bare throw rethrows the original exception with its stack trace intact, so callers
            // see the same failure they would get without this wrapper.
            throw;
        }
    }
}
