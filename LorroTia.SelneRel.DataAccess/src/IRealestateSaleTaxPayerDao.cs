using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IRealestateSaleTaxPayerDao : IDao<RealestateSaleTaxPayer>
    {
        /// <summary>
        /// Tax payers are listed per real estate sale variant id.
        /// </summary>
        IEnumerable<RealestateSaleTaxPayer> GetItemsByRealestateSaleVariant(int realestateSaleVariantId);
    }
}
