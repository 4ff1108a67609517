using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProfitCapitalTaxReformOasiFinancingDao : IDao<ProfitCapitalTaxReformOasiFinancing>
    {
        /// <summary>
        /// Filtered by profit capital domicile id, like the domicile data store.
        /// </summary>
        IEnumerable<ProfitCapitalTaxReformOasiFinancing> GetItemsByProfitCapitalDomicile(int profitCapitalDomicileId);
    }
}
