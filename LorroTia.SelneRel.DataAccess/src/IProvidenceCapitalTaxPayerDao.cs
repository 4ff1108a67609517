using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidenceCapitalTaxPayerDao : IDao<ProvidenceCapitalTaxPayer>
    {
        /// <summary>
        /// Tax payers are listed per providence capital variant id.
        /// </summary>
        IEnumerable<ProvidenceCapitalTaxPayer> GetItemsByProvidencecapitalVariant(int providencecapitalVariantId);
    }
}
