using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.ThirdPillar;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IThirdPillarDetailsDao : IDao<ThirdPillarDetails>
    {
        /// <summary>
        /// Listed per provision id; the logging wrapper logs that id first.
        /// </summary>
        IEnumerable<ThirdPillarDetails> GetItemsByProvisionId(int provisionId);
    }
}
