/*
 * Adds to IDao a listing of IncomeTaxPayer items that belong to one income variant id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeTaxPayerDao : IDao<IncomeTaxPayer>
    {
        IEnumerable<IncomeTaxPayer> GetItemsByIncomeVariant(int incomeVariantId);
    }
}
