using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProfitCapitalDomicileDao : IDao<ProfitCapitalDomicile>
    {
        /// <summary>
        /// Lists domiciles by parent tax payer id; wrapped for logging by UnitOfWork.
        /// </summary>
        IEnumerable<ProfitCapitalDomicile> GetItemsByProfitCapitalTaxPayerId(int profitCapitalTaxPayerId);
    }
}
