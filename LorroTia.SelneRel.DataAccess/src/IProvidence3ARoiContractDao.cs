using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvidence3ARoiContractDao : IDao<Providence3ARoiContract>
    {
        /// <summary>
        /// Lists contracts belonging to one Providence3ARoi person id.
        /// </summary>
        IEnumerable<Providence3ARoiContract> GetItemsByProvidence3ARoiPerson(int providence3ARoiPersonId);
    }
}
