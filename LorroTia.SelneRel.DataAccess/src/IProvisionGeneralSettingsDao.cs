using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IProvisionGeneralSettingsDao : IDao<ProvisionGeneralSettings>
    {
        /// <summary>
        /// General settings are listed per provision variant, personal ones per provision.
        /// </summary>
        IEnumerable<ProvisionGeneralSettings> GetItemsByProvisionVariantId(int provisionVariantId);
    }
}
