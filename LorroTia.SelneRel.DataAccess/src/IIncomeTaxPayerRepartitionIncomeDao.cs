/*
 * Adds to IDao a listing of IncomeTaxPayerRepartitionIncome items that belong to one tax payer id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeTaxPayerRepartitionIncomeDao : IDao<IncomeTaxPayerRepartitionIncome>
    {
        IEnumerable<IncomeTaxPayerRepartitionIncome> GetItemsByTaxPayer(int taxPayerId);
    }
}
