using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    /// <summary>
    /// Fully qualified, since no using here imports the Provision namespace.
    /// </summary>
    public interface IProvisionDao : IDao<BusinessObjects.Provision.Provision>
    {
        /// <summary>
        /// Provisions are listed per provision variant id.
        /// </summary>
        IEnumerable<BusinessObjects.Provision.Provision> GetItemsByProvisionVariantId(int provisionVariantId);
    }
}
