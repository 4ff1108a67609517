/*
 * Adds to IDao a listing of AssetSecurity items that belong to one AssetsDetail id.
 */
using LorroTia.SelneRel.BusinessObjects.Provision.Assets;
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IAssetSecurityDao : IDao<AssetSecurity>
    {
        IEnumerable<AssetSecurity> GetItemsByAssetDetailId(int assetDetailid);
    }
}
