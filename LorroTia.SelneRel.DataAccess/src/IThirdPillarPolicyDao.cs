using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IThirdPillarPolicyDao : IDao<ThirdPillarPolicy>
    {
        /// <summary>
        /// Listed per third pillar id; failures are error-logged, then rethrown.
        /// </summary>
        IEnumerable<ThirdPillarPolicy> GetItemsByThirdPillarId(int thirdPillarId);
    }
}
