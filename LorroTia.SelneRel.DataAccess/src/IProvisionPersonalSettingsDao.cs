using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvisionPersonalSettingsDao : IDao<ProvisionPersonalSettings>
    {
        /// <summary>
        /// Personal settings hang off a provision, unlike general settings per variant.
        /// </summary>
        IEnumerable<ProvisionPersonalSettings> GetItemsByProvisionId(int provisionId);
    }
}
