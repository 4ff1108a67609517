using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IVestedBenefitsPolicyDao : IDao<VestedBenefitsPolicy>
    {
        /// <summary>
        /// Also passed through unlogged by UnitOfWork; listed per lob details id.
        /// </summary>
        IEnumerable<VestedBenefitsPolicy> GetItemsByLobDetailsId(int lobDetailsId);
    }
}
