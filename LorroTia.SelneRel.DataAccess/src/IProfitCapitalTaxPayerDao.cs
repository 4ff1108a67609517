using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProfitCapitalTaxPayerDao : IDao<ProfitCapitalTaxPayer>
    {
        /// <summary>
        /// Lists tax payers of one profit capital variant, by its id.
        /// </summary>
        IEnumerable<ProfitCapitalTaxPayer> GetItemsByProfitCapitalVariantId(int profitCapitalVariantId);
    }
}
