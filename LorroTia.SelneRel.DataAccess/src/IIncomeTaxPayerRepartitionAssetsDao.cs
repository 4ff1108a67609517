/*
 * Adds to IDao a listing of IncomeTaxPayerRepartitionAssets items that belong to one tax payer id.
 */
using LorroTia.SelneRel.BusinessObjects;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IIncomeTaxPayerRepartitionAssetsDao : IDao<IncomeTaxPayerRepartitionAssets>
    {
        IEnumerable<IncomeTaxPayerRepartitionAssets> GetItemsByTaxPayer(int taxPayerId);
    }
}
