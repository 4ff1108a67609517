using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidence3ARoiPersonDao : IDao<Providence3ARoiPerson>
    {
        /// <summary>
        /// Parent key parameter is named ixsaNiaVariantId; persons are listed per variant.
        /// </summary>
        IEnumerable<Providence3ARoiPerson> GetItemsByIxsaNiaVariant(int ixsaNiaVariantId);
    }
}
