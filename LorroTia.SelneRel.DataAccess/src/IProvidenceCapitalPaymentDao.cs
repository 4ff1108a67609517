using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidenceCapitalPaymentDao : IDao<ProvidenceCapitalPayment>
    {
        /// <summary>
        /// Payments are listed per providence capital domicile id.
        /// </summary>
        IEnumerable<ProvidenceCapitalPayment> GetItemsByProvidencecapitalDomicile(int providencecapitalDomicileId);
    }
}
