using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidenceCapitalTaxableValueDao : IDao<ProvidenceCapitalTaxableValue>
    {
        /// <summary>
        /// Listed per domicile id; UnitOfWork wraps it in ProvidenceCapitalDomicileRatedefDao.
        /// </summary>
        IEnumerable<ProvidenceCapitalTaxableValue> GetItemsByProvidencecapitalDomicile(int providencecapitalDomicileId);
    }
}
