using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidenceCapitalDomicileDao : IDao<ProvidenceCapitalDomicile>
    {
        /// <summary>
        /// Lists domiciles per providence capital tax payer id.
        /// </summary>
        IEnumerable<ProvidenceCapitalDomicile> GetItemsByProvidencecapitalTaxPayer(int providencecapitalTaxPayerId);
    }
}
