using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IThirdPillarAccountDao : IDao<ThirdPillarAccount>
    {
        /// <summary>
        /// Accounts are listed per third pillar id, like policies.
        /// </summary>
        IEnumerable<ThirdPillarAccount> GetItemsByThirdPillarId(int thirdPillarId);
    }
}
