using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IVestedBenefitsAccountDao : IDao<VestedBenefitsAccount>
    {
        /// <summary>
        /// UnitOfWork hands this store out without a logging wrapper.
        /// </summary>
        IEnumerable<VestedBenefitsAccount> GetItemsByLobDetailsId(int lobDetailsId);
    }
}
