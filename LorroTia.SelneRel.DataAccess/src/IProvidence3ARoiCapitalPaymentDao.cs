using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidence3ARoiCapitalPaymentDao : IDao<Providence3ARoiCapitalPayment>
    {
        /// <summary>
        /// Filtered by Providence3ARoi person id; note the lower-case method name.
        /// </summary>
        IEnumerable<Providence3ARoiCapitalPayment> GetItemsByprovidencec3ARoiPerson(int providence3ARoiPersonId);
    }
}
