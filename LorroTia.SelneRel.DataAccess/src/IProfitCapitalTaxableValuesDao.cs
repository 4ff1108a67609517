using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProfitCapitalTaxableValuesDao : IDao<ProfitCapitalTaxableValue>
    {
        /// <summary>
        /// Lists taxable values belonging to one profit capital domicile id.
        /// </summary>
        IEnumerable<ProfitCapitalTaxableValue> GetItemsByProfitCapitalDomicileId(int profitCapitalDomicileId);
    }
}
